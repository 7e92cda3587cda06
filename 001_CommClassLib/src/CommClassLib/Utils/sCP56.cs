using System;
using System.Runtime.InteropServices;

namespace CommClassLib.Utils
{
    /// <summary>
    /// Время в формате CP56Time2a (7 байт): миллисекунды в минуте, минуты, часы, день, месяц, год от 2000
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sCP56
    {
        public UInt16 mSec;// 0
        public byte Min;// 2
        public byte Hour;// 3
        public byte Day;// 4
        public byte Month;// 5
        public byte Year;// 6
    }
}
