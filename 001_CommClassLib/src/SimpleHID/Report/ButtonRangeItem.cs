/*
 * Describes a button report item covering usages from UsageMin to UsageMax.
 */
using System;

namespace SimpleHID.Report
{
    public class ButtonRangeItem : ButtonBaseItem
    {
        public Int16 UsageMin { get; set; }
        public Int16 UsageMax { get; set; }
    }
}
