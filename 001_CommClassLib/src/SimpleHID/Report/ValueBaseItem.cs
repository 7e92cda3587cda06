using HidUsageTable;

namespace SimpleHID.Report
{
    public abstract class ValueBaseItem
    {
    }
}
