
/*
 * Declares a value report item that adds nothing to its base.
 */
namespace SimpleHID.Report
{
    public class ValueItem : ValueBaseItem
    {
    }
}
