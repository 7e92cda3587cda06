
/*
 * Declares a value range report item with no members beyond its base.
 */
namespace SimpleHID.Report
{
    public class ValueRangeItem : ValueBaseItem
    {
    }
}
