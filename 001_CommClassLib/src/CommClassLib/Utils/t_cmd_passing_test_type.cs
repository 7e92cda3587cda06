/*
 * Test kinds; NONE is 0 and the default, SINGLE_CMD is 1.
 */
namespace CommClassLib.Utils
{
    public enum t_cmd_passing_test_type
    {
        NONE = 0,
        SINGLE_CMD
    }
}
