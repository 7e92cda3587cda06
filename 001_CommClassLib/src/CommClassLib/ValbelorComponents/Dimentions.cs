/*
 * Names the four sides of a rectangle.
 */
namespace CommClassLib.ValbelorComponents
{
    public enum Dimentions
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
