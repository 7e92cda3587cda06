/*
 * Flags enum where TxRx is Rx | Tx (1 | 2 = 3); zero has no name.
 */
using System;
namespace CommClassLib.Utils
{
    [Flags]
    public enum Kedr2Direction
    {
        Rx = 1,
        Tx = 2,
        TxRx = 3
    }
}
