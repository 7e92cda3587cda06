/*
 * Flags enum of four single-bit sides; combined members are bitwise ORs, e.g. TopLeft = Top | Left
 * = 1 | 2 = 3, All = 15.
 */
using System;

namespace CommClassLib.Utils
{
    [Flags]
    public enum Direction8
    {
        None = 0,
        Top = 1,
        Left = 2,
        Bottom = 4,
        Right = 8,
        TopLeft = 3,
        TopRight = 9,
        BottomLeft = 6,
        BottomRight = 12,
        All = 15
    }
}
