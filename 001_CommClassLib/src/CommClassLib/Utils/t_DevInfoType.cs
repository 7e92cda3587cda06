/*
 * Two kinds with implicit values: type_cbnt_ntwrk_stuct 0, type_tests 1.
 */
namespace CommClassLib.Utils
{
    public enum t_DevInfoType
    {
        type_cbnt_ntwrk_stuct,
        type_tests
    }
}
