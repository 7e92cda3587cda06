/*
 * Flags enum where Both equals Horizon | Vertical, that is 1 | 2 = 3.
 */
using System;

namespace CommClassLib.Utils
{
    [Flags]
    public enum DirectionHV
    {
        None = 0,
        Horizon = 1,
        Vertical = 2,
        Both = 3
    }
}
