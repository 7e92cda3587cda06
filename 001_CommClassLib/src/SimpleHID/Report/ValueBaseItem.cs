
/*
 * Declares an empty abstract base shared by the value report items.
 */
namespace SimpleHID.Report
{
    public abstract class ValueBaseItem
    {
    }
}
