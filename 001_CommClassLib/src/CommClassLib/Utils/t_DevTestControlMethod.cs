/*
 * Single-member enum; cntrl_command_passing is 0 and therefore the default.
 */
namespace CommClassLib.Utils
{
    public enum t_DevTestControlMethod
    {
        cntrl_command_passing
    }
}
