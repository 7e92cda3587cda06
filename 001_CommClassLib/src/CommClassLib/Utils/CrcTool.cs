using System;

namespace CommClassLib.Utils
{
    /// <summary>
    /// Контрольные суммы: CRC-16/MODBUS (полином 0xA001 отраженный, начальное 0xFFFF, таблица)
    /// и CRC-32 по 32-битным словам как в аппаратном блоке CRC STM32 (CRC-32/MPEG-2: полином 0x04C11DB7, без отражения)
    /// </summary>
    public static class CrcTool
    {
        private static readonly UInt16[] crc16_table = CreateCRC16Table();

        private static UInt16[] CreateCRC16Table()
        {
            UInt16[] table = new UInt16[256];
            for (int i = 0; i < 256; i++)
            {
                UInt16 crc = (UInt16)i;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (UInt16)((crc >> 1) ^ 0xA001) : (UInt16)(crc >> 1);
                table[i] = crc;
            }
            return table;
        }

        public static int CRC16ArrTable(byte[] _arr, int _len)
        {
            return CRC16ArrTable(_arr, 0, _len);
        }

        private static int CRC16ArrTable(byte[] _arr, int _offset, int _len)
        {
            UInt16 crc = 0xFFFF;
            for (int i = _offset; i < _offset + _len; i++)
                crc = (UInt16)((crc >> 8) ^ crc16_table[(crc ^ _arr[i]) & 0xFF]);
            return crc;
        }

        /// <summary>
        /// CRC-16 участка массива [_offset, _offset + _len) совпадает с _crc
        /// </summary>
        public static bool CheckCRC(byte[] _arr, int _offset, int _len, UInt16 _crc)
        {
            return CRC16ArrTable(_arr, _offset, _len) == _crc;
        }

        /// <summary>
        /// Структура, в последних двух байтах которой лежит CRC-16 остальных байт
        /// </summary>
        public static bool CheckStructCRC(object _struct)
        {
            byte[] arr = CommonUtils.MarshallStructToArray(_struct);
            if (arr == null || arr.Length < 2)
                return false;
            return CheckCRC(arr, 0, arr.Length - 2, BitConverter.ToUInt16(arr, arr.Length - 2));
        }

        public static uint CRC32ArrayCalc(uint _crc, uint[] _words)
        {
            foreach (uint word in _words)
            {
                _crc ^= word;
                for (int bit = 0; bit < 32; bit++)
                    _crc = (_crc & 0x80000000) != 0 ? (_crc << 1) ^ 0x04C11DB7 : _crc << 1;
            }
            return _crc;
        }
    }
}
