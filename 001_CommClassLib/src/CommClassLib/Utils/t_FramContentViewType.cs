/*
 * Four view formats with implicit values 0 through 3, t_Dec first.
 */
namespace CommClassLib.Utils
{
    public enum t_FramContentViewType
    {
        t_Dec,
        t_Hex,
        t_Bin,
        t_ASCII
    }
}
