/*
 * Flags enum; Good | Error yields 3, a value no member names.
 */
using System;

namespace CommClassLib.Utils
{
    [Flags]
    public enum t_ConnectionStat
    {
        No = 0,
        Good = 1,
        Error = 2
    }
}
