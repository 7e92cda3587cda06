/*
 * Enumerates three shapes with implicit values 0, 1 and 2.
 */
namespace CommClassLib.Utils
{
    public enum Shapes
    {
        Rectangle,
        Semicircle,
        Triangle
    }
}
