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

        /// <summary>
        /// Время строкой (через CommonUtils.TryParseTimeFromCP56); неверное время - значения полей
        /// </summary>
        public override string ToString()
        {
            DateTime time = DateTime.MinValue;
            if (CommonUtils.TryParseTimeFromCP56(this, ref time))
                return time.ToString();
            return string.Format("{0:D2}.{1:D2}.{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}", Day, Month, Year, Hour, Min, mSec / 1000, mSec % 1000);
        }
    }
}
