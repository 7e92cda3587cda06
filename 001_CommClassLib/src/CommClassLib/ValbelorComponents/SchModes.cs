/*
 * Scheme display modes: View is 0, Edit is 1.
 */
namespace CommClassLib.ValbelorComponents
{
    public enum SchModes
    {
        View = 0, Edit = 1
    }
}
