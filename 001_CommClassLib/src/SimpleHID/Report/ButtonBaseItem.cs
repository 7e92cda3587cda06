/*
 * Abstract base for report button items; it declares no members.
 */
namespace SimpleHID.Report
{
    public abstract class ButtonBaseItem
    {
    }
}
