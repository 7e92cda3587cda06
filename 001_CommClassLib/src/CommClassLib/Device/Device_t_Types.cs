/*
 * Declares packed structures and helper classes for data exchanged with the device. The structs
 * use sequential layout with Pack = 1 and fixed ByValArray sizes, so each marshalled size equals
 * the running totals in the trailing comments and raw device bytes can map onto them field for
 * field. The helper classes keep state of the connected device, parse converter configuration, log
 * counters, event schemas and log events from raw bytes, and read or replace 61850 setting groups
 * through reflection. Each converter event reports its own byte size, which is the offset of the
 * next record when events lie back to back in one buffer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using CommClassLib.Reflection;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    /// <summary>
    /// Вложенные типы Device_t, которые используют части класса
    /// </summary>
    public partial class Device_t
    {
        /// <summary>
        /// Размер CRC в конце кадра/структуры
        /// </summary>
        public const int TRANSPORT_CRC_SIZE = 2;
        /// <summary>
        /// Количество записей матрицы команд ЭРМ (v2)
        /// </summary>
        public const int MAX_ERM_PA_MX_V2_SIZE = 64;

        //Общие настройки блока (списки УТ)
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cmmn_dev_settings
        {
            /// <summary>
            /// With no padding, the struct occupies exactly the byte count noted in the offset
            /// comments, and a buffer of that length marshals straight into it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = COMMON_UTIL_LIST_SIZE)]
            public byte[] Utilities_list;                       // 32
            [MarshalAs(UnmanagedType.Struct)]
            public t_CommonDevSettingUtility Utilities;         // 256     288
            /// <summary>
            /// The checksum occupies the last two bytes of the structure.
            /// </summary>
            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;                                  // 2       290
        }

        //Информация о сеансе связи
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_session_info_struct
        {
            public byte State;                                  // 1
            /// <summary>
            /// StructLayout defaults to the Ansi charset, so each char marshals to one byte, giving
            /// the 16 bytes counted.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_worker_surname;                  // 16      17
            [MarshalAs(UnmanagedType.Struct)]
            public sCP56 BeginTimeStamp;                        // 7       24
            public UInt16 crc;                                  // 2       26
        }

        //Структура настроек CCM модуля
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_ccm_settings
        {
            /// <summary>
            /// Filler that keeps the structure at its fixed size ahead of the checksum.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = CCM_DEV_SETTINGS_RESERVE_BYTE_SIZE)]
            public byte[] reserve;                              // 231
            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;                                  // 2       233
        }

        //Описание одного модуля в сетевой спецификации
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_unit_spec
        {
            /// <summary>
            /// Each unit record is 18 bytes: address, subtype, 4-byte status and three 4-byte ids.
            /// </summary>
            public byte dev_add;                                // 1
            public byte sub_type;                               // 1       2
            /// <summary>
            /// Bits are described by t_cbnt_ntwrk_unit_spec_status and
            /// t_cbnt_ntwrk_unit_status_bits.
            /// </summary>
            public UInt32 status;                               // 4       6
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public uint[] id;                                   // 12      18
        }

        //Сетевая спецификация v1: размер в начале, CRC в конце
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_spec_v1
        {
            /// <summary>
            /// In v1 the size comes first and the checksum last, for 524 bytes in all.
            /// </summary>
            public UInt16 size;                                 // 2
            public byte status;                                 // 1       3
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public byte[] add2distrib;                          // 5       8   (MM, ERM, RX, COMMON, CCM)
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public byte[] curr_dev;                             // 5       13
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public byte[] curr_nobody_dev;                      // 5       18
            /// <summary>
            /// Twelve 18-byte records make 216 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_erm;  // 216   234
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_mm;   // 216   450
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_rx;   // 36    486
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
            public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_cmmn; // 18    504
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
            public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_ccm;  // 18    522
            public UInt16 crc;                                  // 2       524
        }

        //Сетевая спецификация v2: заголовок 10 байт (size - размер после заголовка, crc - CRC после заголовка)
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_spec_v2
        {
            /// <summary>
            /// Unlike v1, the checksum sits right after the size with no trailing CRC. The RX,
            /// common and CCM arrays are also larger, so a v1 buffer cannot be read with this
            /// layout.
            /// </summary>
            public UInt16 size;                                 // 2
            public UInt16 crc;                                  // 2       4
            public byte status;                                 // 1       5
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public byte[] add2distrib;                          // 5       10  (MM, ERM, RX, COMMON, CCM)
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public byte[] curr_dev;                             // 5       15
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public byte[] curr_nobody_dev;                      // 5       20
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_erm;  // 216   236
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_mm;   // 216   452
            /// <summary>
            /// Four records of 18 bytes make 72 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_rx;   // 72    524
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_cmmn; // 72    596
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_ccm;  // 54    650
        }

        //Биты поля status модуля сетевой спецификации
        [Flags]
        public enum t_cbnt_ntwrk_unit_spec_status : uint
        {
            /// <summary>
            /// Flags combine bitwise. For example, a status of 3 means valid and present.
            /// </summary>
            UNIT_STTS_VALID = 0x00000001,
            UNIT_STTS_PRESENT = 0x00000002,
            UNIT_STTS_SERVICE = 0x00000004,
        }

        [Flags]
        public enum t_cbnt_ntwrk_unit_status_bits : uint
        {
            /// <summary>
            /// Value 0x8 does not overlap the three unit status bits, so both enums can be tested
            /// on the same status word.
            /// </summary>
            CBNT_NTWRK_UNIT_STATUS_LOST = 0x00000008,
        }

        #region Контекст сети модулей (размер в начале структуры)
        /// <summary>
        /// Each context variant starts with a size byte. The variants differ in their header fields
        /// and in how many per-unit state bytes follow.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_context_MAXmm_MAXerm
        {
            public byte size;                                   // 1
            public byte dev_add;                                // 1       2
            /// <summary>
            /// One state byte per unit: 12 MM entries followed by 12 ERM entries.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public byte[] dev_state;                            // 24      26  (12 MM + 12 ERM)
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_context_MAXmm_MAXerm_unfxd_size
        {
            public byte size;                                   // 1
            public byte dev_add;                                // 1       2
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public byte[] dev_state;                            // 24      26
            /// <summary>
            /// The extra byte makes this variant 27 bytes instead of 26.
            /// </summary>
            public byte reserve;                                // 1       27
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn
        {
            public byte size;                                   // 1
            public byte dev_add;                                // 1       2
            public byte dev_subtype;                            // 1       3
            public byte addr_cbnt_ntwrk_mstr;                   // 1       4
            /// <summary>
            /// The state byte counts add up as listed: 12 + 12 + 1 + 2 + 4 = 31.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 31)]
            public byte[] dev_state;                            // 31      35  (12 MM + 12 ERM + 1 CCM + 2 RX + 4 COMMON)
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn
        {
            public byte size;                                   // 1
            public byte dev_add;                                // 1       2
            public byte dev_subtype;                            // 1       3
            public byte addr_cbnt_ntwrk_mstr;                   // 1       4
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
            public byte[] dev_state;                            // 33      37  (12 MM + 12 ERM + 1 CCM + 4 RX + 4 COMMON)
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn
        {
            public byte size;                                   // 1
            public byte dev_add;                                // 1       2
            public byte dev_subtype;                            // 1       3
            public byte addr_cbnt_ntwrk_mstr;                   // 1       4
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 35)]
            public byte[] dev_state;                            // 35      39  (12 MM + 12 ERM + 3 CCM + 4 RX + 4 COMMON)
        }
        #endregion


        //Опции устройства
        public enum t_dev_opts
        {
        }

        //Режим управления ЖКИ УМУ
        public enum t_lcd_control_mode_UMU
        {
        }

        //Состояние подтверждения тестового режима
        public enum t_confirm_test_mode_state
        {
        }

        //Сценарий обработки неисправности
        public enum typeFaultScenario : byte
        {
            NOT_USE_OUTPUT = 0,
            USE_OUTPUT = 1,
        }

        //Типы событий нейтрального протокола цифрового канала
        public enum t_rxtx_dgtl_events_nt_enum : byte
        {
            COM_TX_GEN = 0x40,
            COM_TX_P1_GEN = 0x41,
            COM_RX_GEN = 0x42,
            COM_RX_P1_GEN = 0x43,
            COM_RX_ANSWER = 0x44,
            COM_RX_P1_ANSWER = 0x45,
            COM_RX_QUANT_ANSWER = 0x46,
            COM_RX_P1_QUANT_ANSWER = 0x47,
            BACKUP_TUNING_P0 = 0x48,
            BACKUP_TUNING_P1 = 0x49,
        }




        //Типы событий устройства
        public enum t_dev_event_type : byte
        {
            new_fault_state = EVENT_SIGNALIZATION_STATE,
        }


        //Номера команд IEC61850_CommandSend
        public enum CommandNum : ushort
        {
            SOFTWARE_RESET = 0x46,
            ONE_KEY_SET = 0x47,
            ONE_KEY_RESET = 0x48,
        }

        //Флаги параметра команды одного ключа (младший байт - номер ПА ПРМ)
        public enum OneKeyCmdNum : ushort
        {
            /// <summary>
            /// The flags occupy the high byte and leave the low byte free for the number. For
            /// example, KEY_TSA combined with 5 gives 0x0205.
            /// </summary>
            KEY_RSA = 0x0100,
            KEY_TSA = 0x0200,
            KEY_SA_NN = 0x0400,
        }

        /// <summary>
        /// Общая информация об устройстве, подключенном к ПК
        /// </summary>
        public class CommonDevInfo_t
        {
            /// <summary>
            /// Both connection properties have private setters, so outside code changes them only
            /// through Cnnctd2PCDevAddrSet and Cnnctd2PCDevInBootModeSet.
            /// </summary>
            public byte DevCnnctd2PCAddr { get; private set; }
            public bool isDevCnnctd2PCInBootMode { get; private set; }
            public t_app_type AppType { get; set; }
            public bool isSettingsWasChanged;
            public bool isCommMXWasChanged;
            public bool isMstrStoreBackUpNow;
            /// <summary>
            /// Адреса блоков, с которых прочитаны настройки / расширенные состояния
            /// </summary>
            private List<byte> settingsReaded = new List<byte>();
            private List<byte> advancedStatesReaded = new List<byte>();

            public CommonDevInfo_t()
            {
                SetDefault();
            }

            public void SetDefault()
            {
                // The constructor also calls SetDefault, so a new instance and a reset one start
                // in the same state with both address lists empty.
                DevCnnctd2PCAddr = 0x0F;
                isDevCnnctd2PCInBootMode = false;
                AppType = t_app_type.t_APP_TYPE_NONE;
                isSettingsWasChanged = false;
                isCommMXWasChanged = false;
                isMstrStoreBackUpNow = false;
                settingsReaded.Clear();
                advancedStatesReaded.Clear();
            }

            public void Cnnctd2PCDevAddrSet(byte _addr)
            {
                DevCnnctd2PCAddr = _addr;
            }

            public void Cnnctd2PCDevInBootModeSet(bool _state)
            {
                isDevCnnctd2PCInBootMode = _state;
            }

            public void AppTypeSet(t_cbnt_ntwrk_dev_type _dev_type)
            {
                AppType = t_app_type.t_APP_TYPE_NONE;
            }

            public void SettingsReadedFromDev(byte _addr)
            {
                // The Contains check keeps each address once, so repeated reads of the same block
                // add nothing. Order is the order of first reading.
                if (!settingsReaded.Contains(_addr)) settingsReaded.Add(_addr);
            }

            public void AdvancedStatesReadedFromDev(byte _addr)
            {
                if (!advancedStatesReaded.Contains(_addr)) advancedStatesReaded.Add(_addr);
            }
        }

        #region ConverterLink (конвертер Ese400-Регион)
        /// <summary>
        /// Настройки конвертера (хранятся как прочитаны)
        /// </summary>
        public class sConfig_ConverterLink
        {
            private byte[] data = new byte[0];

            public sConfig_ConverterLink()
            {
            }

            public sConfig_ConverterLink(byte[] _data)
            {
                // The input is cloned here and the output is cloned in ToByteArray, so later edits
                // to either array do not change the stored bytes. Null input leaves an empty
                // array.
                if (_data != null) data = (byte[])_data.Clone();
            }

            public byte[] ToByteArray()
            {
                return (byte[])data.Clone();
            }
        }

        /// <summary>
        /// Информация о журнале конвертера
        /// </summary>
        public class sLogInfo_ConverterLink
        {
            public ushort EventsCount;

            public sLogInfo_ConverterLink()
            {
            }

            public sLogInfo_ConverterLink(byte[] _data)
            {
                // Null input or fewer than two bytes leave EventsCount at 0. The first two bytes
                // are read in machine byte order.
                if (_data != null && _data.Length >= 2) EventsCount = BitConverter.ToUInt16(_data, 0);
            }
        }

        /// <summary>
        /// Схема события конвертера: "тип|строка формата"
        /// </summary>
        public class sSchema_ConverterLink
        {
            public ushort EventType;
            public string FormatedString = "";

            public sSchema_ConverterLink(string _schema)
            {
                // pos > 0 requires a non-empty type before '|'. For example, "12|Key %d" gives
                // EventType 12 and format "Key %d".
                int pos = _schema.IndexOf('|');
                // If the type part does not parse, TryParse sets EventType to 0 and the whole
                // string, minus trailing NULs, becomes the format.
                if (pos > 0 && ushort.TryParse(_schema.Substring(0, pos).Trim(), out EventType))
                    FormatedString = _schema.Substring(pos + 1).TrimEnd('\0');
                else
                    FormatedString = _schema.TrimEnd('\0');
            }
        }

        /// <summary>
        /// Событие журнала конвертера:
        /// номер u16 | тип u16 | время CP56 (7) | длина данных u8 | данные cp1251 | crc u16
        /// </summary>
        public class sEvent_ConverterLink
        {
            /// <summary>
            /// Header layout is 2 + 2 + 7 + 1 = 12 bytes: number, type, time and data length.
            /// </summary>
            private const int HEADER_SIZE = 12;
            public ushort EventNumber;
            public ushort EventType;
            public DateTime Time;
            public string Data = "";
            public bool CrcChecked;
            private int dataLength;

            public sEvent_ConverterLink(byte[] _data, int _offset)
            {
                EventNumber = BitConverter.ToUInt16(_data, _offset);
                EventType = BitConverter.ToUInt16(_data, _offset + 2);
                byte[] time = new byte[7];
                Array.Copy(_data, _offset + 4, time, 0, time.Length);
                Time = CommonUtils.GetDateTimeFromCP56((sCP56)CommonUtils.MarshallArrayToStruct(time, typeof(sCP56)));
                // The length byte at offset 11 limits the data to 255 bytes, and the data starts
                // right after the header.
                dataLength = _data[_offset + 11];
                // Data bytes are decoded as code page 1251.
                Data = Encoding.GetEncoding(1251).GetString(_data, _offset + HEADER_SIZE, dataLength);
                // The CRC covers the header plus the data, and the stored value follows directly.
                // For example, with 5 data bytes the check runs over 17 bytes and the CRC is read
                // at offset + 17. A buffer too short for the whole record makes the copy or read
                // throw.
                byte[] arr = new byte[HEADER_SIZE + dataLength];
                Array.Copy(_data, _offset, arr, 0, arr.Length);
                CrcChecked = CrcTool.CheckCRC(arr, 0, arr.Length, BitConverter.ToUInt16(_data, _offset + arr.Length));
            }

            public int GetSizeOfStruct()
            {
                // The full record is 12 + data + 2 bytes. For example, 5 data bytes give 19, the
                // offset of the next record.
                return HEADER_SIZE + dataLength + sizeof(UInt16);
            }
        }
        #endregion

        /// <summary>
        /// Группа типов событий (для фильтрации журнала)
        /// </summary>
        public class EventGroup
        {
            public t_event_group_type EvType;
            public string Description;
            public List<stFiltrationSet> Events = new List<stFiltrationSet>();
        }

        public partial class DeviceBlock_info
        {
            /// <summary>
            /// Every reference field is created with the object, so none is null at first.
            /// </summary>
            public Settings_61850_t settings = new Settings_61850_t();
            public Controller61850MainInfo service_functions_definitions = new Controller61850MainInfo();
            public bool info_has_gotten;
            public byte[] rd_MAC_addr = new byte[6];
            public bool MAC_was_loaded_from_file;
        }

        public partial class Settings_61850_t
        {
            /// <summary>
            /// Все группы настроек в порядке объявления полей
            /// </summary>
            public List<Controller_61850_Settings> SettingsAsList
            {
                get
                {
                    List<Controller_61850_Settings> ret = new List<Controller_61850_Settings>();
                    // Each public field is cast with as, so a field of another type adds a null
                    // entry. SetValueByIndex calls the same GetFields, so an index taken from this
                    // list addresses the same field there.
                    foreach (System.Reflection.FieldInfo fi in this.GetType().GetFields())
                        ret.Add(fi.GetValue(this) as Controller_61850_Settings);
                    return ret;
                }
            }

            public Settings_61850_t GetCopy()
            {
                // MemberwiseClone copies field references only, so the copy shares every group
                // object with the original. Replacing a field with SetValueByIndex affects just
                // one of them, while editing a shared group's contents affects both.
                return (Settings_61850_t)this.MemberwiseClone();
            }

            /// <summary>
            /// Заменить группу настроек с номером index (порядок SettingsAsList)
            /// </summary>
            public bool SetValueByIndex(Controller_61850_Settings settings, int index)
            {
                System.Reflection.FieldInfo[] fields = this.GetType().GetFields();
                // An out-of-range index returns false and changes nothing. A settings object that
                // does not fit the field's type makes SetValue throw.
                if (index < 0 || index >= fields.Length)
                    return false;
                fields[index].SetValue(this, settings);
                return true;
            }
        }
    }
}
