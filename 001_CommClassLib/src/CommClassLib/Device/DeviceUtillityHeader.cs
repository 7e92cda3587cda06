/*
 * Wraps the fixed header in front of a utility or settings data part: body size, part ID,
 * structure version and body CRC, packed with no padding. The constructor parses a byte array only
 * when its length equals the struct size exactly. SetCrc updates the CRC, and GetByteArray
 * serializes the current values back.
 */
using System.Runtime.InteropServices;

using CommClassLib.Utils;

namespace CommClassLib.Device {
    public class UtilityHeader {
        public bool IsParsed { get; }

        UtilityHeaderStruct header = new UtilityHeaderStruct();
        /// <summary>
        /// Returns a copy of the struct, so assigning to fields of the returned value leaves this
        /// header unchanged; SetCrc is how the CRC is changed.
        /// </summary>
        public UtilityHeaderStruct Data {
            get {
                return header;
            }
        }

        /// <summary> 
        /// Получить размер структуры UtilityHeader в виде байтов
        /// </summary>
        public static int GetHeaderStructLength() {
            // With Pack = 1 this is 4 + 4 + 4 + 2 = 14 bytes, since IdStruct is backed by uint.
            return Marshal.SizeOf(new UtilityHeaderStruct());
        }

        public UtilityHeader(byte[] _data) {
            // Any other length, even one byte longer, leaves IsParsed false and the header at its
            // default zero values.
            if (Marshal.SizeOf(header) == _data.Length) {
                header = (UtilityHeaderStruct)CommonUtils.MarshallArrayToStruct(_data, typeof(UtilityHeaderStruct));
                IsParsed = true;
            } else {
                IsParsed = false;
            }
        }

        public byte[] GetByteArray() {
            return CommonUtils.MarshallStructToArray(header);
        }

        public void SetCrc(ushort _crc) => header.part_crc_t = _crc;

        public enum IdStruct : uint {
            SETT_COMMON_PART_ID = 0xFFFFFFFD,

            SETT_SPECIFIC_PART_ERM_ID = 0xFFFFFFFC,
            SETT_SPECIFIC_PART_MM_ID = 0xFFFFFFFB,
            SETT_SPECIFIC_PART_RXTX_HF_ID = 0xFFFFFFFA,
            SETT_SPECIFIC_PART_RXTX_DGTL_ID = 0xFFFFFFF9,
            SETT_SPECIFIC_PART_CCM_ID = 0xFFFFFFF8,

            UTIL_RELAY_SPI_DRIVER = 0x00000004,
            UTIL_INPUTS_STATE_SCAN = 0x00000009,
            UTIL_INPUTS_SELFTEST = 0x0000000A,
            UTIL_FPA_INDI = 0x00000010,
            UTIL_LPA_WORK_MANAGER = 0x0000001B,
            UTIL_PEF2256 = 0x0000001F,
            UTIL_ETHERNET_COMM = 0x00000021,
            UTIL_KEDR2_RXTX_HF_CALIBRATION = 0x00000028
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [System.Serializable]
        public struct UtilityHeaderStruct {
            /// <summary> Размер тела данных утилиты </summary>
            public uint part_size_t;
            /// <summary> Идентификатор данных утилиты </summary>
            public IdStruct part_id_t;
            /// <summary> Версия структуры </summary>
            public uint part_ver_t;
            /// <summary> CRC тела данных утилиты </summary>
            public ushort part_crc_t;
        }
    }
}
