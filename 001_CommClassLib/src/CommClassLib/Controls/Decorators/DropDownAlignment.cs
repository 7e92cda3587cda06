/*
 * Lists the four corners a drop-down can align to.
 */
namespace CommClassLib.Controls.Decorators
{
    public enum DropDownAlignment
    {
        TopLeft,
        BottomLeft,
        TopRight,
        BottomRight
    }
}
