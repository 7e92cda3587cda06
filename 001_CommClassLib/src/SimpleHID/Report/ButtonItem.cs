/*
 * Describes a button report item identified by a single 16-bit usage.
 */
using System;

namespace SimpleHID.Report
{
    public class ButtonItem : ButtonBaseItem
    {
        public Int16 Usage { get; set; }
    }
}
