/*
 * Defines managed mirrors of fixed-size binary settings blocks for a device controller that serves
 * IEC 61850, NTP, IEC 60870-5-101/104, serial ports, NMEA, COMTRADE and board specifications.
 * Classes with Sequential layout and Pack = 1 place their fields in declaration order with no
 * padding, so Marshal can map them byte for byte onto raw blocks. Most classes pair a null or
 * validity check with a DeepCopy that clones the object and then gives the copy its own arrays.
 * Where there are several versions of one block (v1, v2, v3), they are separate layouts of the
 * same kind of setting. The caller must pick the class that matches the data. Settings_61850_t
 * gathers the top-level settings objects, one per field, and SetValueByType replaces one of them
 * by matching its settings type.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Ports;
using System.IO.Compression;
using System.Windows.Forms;

using System.Net.NetworkInformation;
using System.Reflection;

using System.Security.Cryptography;


namespace CommClassLib
{
    namespace Device
    {
        public partial class Device_t
        {
            [Serializable]
            // Формат структуры для хранения настроек защиты МР771
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public partial class Settings_61850_t
            {
                /// <summary>
                /// Declaration order of these fields is a rule to keep. SetValueByType pairs the
                /// n-th field returned by reflection with entry n of SettingsAsList, so any field
                /// added, removed or reordered here must be mirrored in that list. Each field
                /// starts with a fresh default object, so none is null right after construction.
                /// </summary>
                public Controller_61850_Network_Settings                        network                     = new Controller_61850_Network_Settings();
                public Controller_61850_NTP_Settings                            ntp                         = new Controller_61850_NTP_Settings();
                public Controller_61850_Server_Common_Settings                  server61850_common          = new Controller_61850_Server_Common_Settings();
                public Controller61850_GCB_Settings                             publisher                   = new Controller61850_GCB_Settings();
                public Controller_61850_Config_Settings                         config                      = new Controller_61850_Config_Settings();
                public Controller_61850_Keys_Settings                           keys_state                  = new Controller_61850_Keys_Settings();
                public Controller_61850_RCB_Settings                            reports                     = new Controller_61850_RCB_Settings();
                public Controller_61850_Comtrade_Settings                       comtrade_settings           = new Controller_61850_Comtrade_Settings();
                public Controller_61850_SlaveIEC101_Settings                    slave60870_101              = new Controller_61850_SlaveIEC101_Settings();
                public Controller_61850_SlaveIEC104_Settings                    slave60870_104              = new Controller_61850_SlaveIEC104_Settings();
                /// <summary>
                /// rs485 and rs232 share one class and differ only by the settings-type value
                /// passed to the constructor, so code that picks between them has to look at that
                /// value, not at the runtime type.
                /// </summary>
                public Controller_61850_RS_Settings                             rs485                       = new Controller_61850_RS_Settings(BI2_settings_types.SETTINGS_TYPE_RS485);
                public Controller_61850_RS_Settings                             rs232                       = new Controller_61850_RS_Settings(BI2_settings_types.SETTINGS_TYPE_RS232);
                public Controller_61850_NMEA_Settings                           nmea                        = new Controller_61850_NMEA_Settings();
                public Controller_61850_Specification_Settings                  spec                        = new Controller_61850_Specification_Settings();
                public Controller_61850_DataSets_Settings                       server61850_ds              = new Controller_61850_DataSets_Settings();
                public Controller_61850_VirtualOuts_Settings                    virtual_outputs             = new Controller_61850_VirtualOuts_Settings();

                /// <summary>
                /// Replaces the one field whose paired SettingsAsList entry has the same
                /// SettingsType as the argument, keeping every other field. It walks the fields in
                /// reflection order with a parallel counter and stops at the first match. If
                /// nothing matches, no field changes.
                /// </summary>
                public bool SetValueByType(Controller_61850_Settings settings)
                {
                    int index = 0;
                    // index advances in step with the loop, so it always points at the
                    // SettingsAsList entry for the current field; the list must hold at least as
                    // many entries as fields are visited before a match.
                    foreach (FieldInfo fi in this.GetType().GetFields())
                    {
                        if (SettingsAsList[index].SettingsType == settings.SettingsType)
                        {
                            // FieldInfo.SetValue throws ArgumentException when the runtime type of
                            // settings cannot be assigned to this field's type, so the matched
                            // field's declared type must accept the object passed in.
                            fi.SetValue(this, settings);
                            break;
                        }
                        index++;
                    }
                    // The result is true in every case, whether or not a field was replaced, so
                    // callers cannot use it to tell a match from a miss.
                    return true;
                }
            }
            // Формат структуры для хранения настроек в типе 0
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_board_networkSettings
            {
                /// <summary>
                /// Network block in pack-1 layout: MAC (6 bytes), IP (4), gateway (4) and mask (4)
                /// in that order, 18 bytes in all, e.g. the gateway starts at offset 10.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
                public Byte[] self_mac_addr;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                public Byte[] self_ip_addr;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                public Byte[] self_gw_addr;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                public Byte[] self_mask_addr;
                /// <summary>
                /// True only when all four arrays exist; the array contents, including all-zero
                /// addresses, are not examined.
                /// </summary>
                public bool isNotNull()
                {
                    return (self_mac_addr != null) && (self_ip_addr != null) && (self_gw_addr != null) && (self_mask_addr != null);
                }
                // Только MAC адрес не нул
                public Boolean MACisNotNull()
                {
                    // Only the first MAC byte is tested. A MAC whose first byte is 0x00 counts as
                    // not set even if later bytes are non-zero, and the null test comes first so
                    // the indexer never runs on null.
                    if ((self_mac_addr == null) ||(self_mac_addr[0] == 0))
                        return false;
                    return true;
                }
                // Глубокое копирвание ссылочных типов
                public t_board_networkSettings DeepCopy()
                {
                    // Precondition: all four arrays must be non-null (see isNotNull), or Length
                    // throws. Each new array takes the source array's actual length, not the
                    // declared SizeConst, so a short source array gives a short copy.
                    t_board_networkSettings copy = (t_board_networkSettings)this.MemberwiseClone();
                    copy.self_ip_addr = new Byte[this.self_ip_addr.Length];
                    copy.self_gw_addr = new Byte[this.self_gw_addr.Length];
                    copy.self_mask_addr = new Byte[this.self_mask_addr.Length];
                    copy.self_mac_addr = new Byte[this.self_mac_addr.Length];
                    Array.Copy(this.self_ip_addr, copy.self_ip_addr, this.self_ip_addr.Length);
                    Array.Copy(this.self_gw_addr, copy.self_gw_addr, this.self_gw_addr.Length);
                    Array.Copy(this.self_mask_addr, copy.self_mask_addr, this.self_mask_addr.Length);
                    Array.Copy(this.self_mac_addr, copy.self_mac_addr, this.self_mac_addr.Length);
                    return copy;
                }
            }
            /// <summary>
            /// Version-1 NTP block with a single server address: address (4 bytes), interval (4),
            /// timezone (1), 9 bytes in pack-1 layout.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 1
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_ntp_settings_v1
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                public Byte[] ntp_ip_addr;        // Адрес сервера для синхронизации времени
                /// <summary>
                /// Held as an unsigned 32-bit count, so it cannot be negative; zero is not rejected
                /// by isNotNull.
                /// </summary>
                public UInt32 ntp_updtIntervalSec;     // Интервал обновления
                public byte timezone;           // Текущий часовой пояс
                public bool isNotNull()
                {
                    return ntp_ip_addr != null;
                }
                /// <summary>
                /// Returns object, so callers cast back to t_ntp_settings_v1. The address array
                /// must be non-null; the other fields are value types and are already copied by
                /// MemberwiseClone.
                /// </summary>
                public object DeepCopy()
                {
                    var copy = (t_ntp_settings_v1)this.MemberwiseClone();
                    copy.ntp_ip_addr = new Byte[this.ntp_ip_addr.Length];
                    Array.Copy(this.ntp_ip_addr, copy.ntp_ip_addr, this.ntp_ip_addr.Length);
                    return copy;
                }

            }
            /// <summary>
            /// Current NTP block: a 4-byte reserve address sits right after the main one. That
            /// moves the interval from offset 4 (in t_ntp_settings_v1) to offset 8 and makes the
            /// block 13 bytes, so a buffer must be read with the class that matches its version.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 1
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_ntp_settings
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                public Byte[] ntp_ip_addr;          // Основной адрес сервера для синхронизации времени
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                public Byte[] ntp_ip_addr_reserve;  // Резервный адрес сервера для синхронизации времени
                public UInt32 ntp_updtIntervalSec;  // Интервал обновления
                public byte timezone;               // Текущий часовой пояс
                /// <summary>
                /// Only the main address is required; a missing reserve address still counts as
                /// filled.
                /// </summary>
                public bool isNotNull()
                {
                    return ntp_ip_addr != null;
                }
                public object DeepCopy()
                {
                    var copy = (t_ntp_settings)this.MemberwiseClone();
                    copy.ntp_ip_addr = new Byte[this.ntp_ip_addr.Length];
                    Array.Copy(this.ntp_ip_addr, copy.ntp_ip_addr, this.ntp_ip_addr.Length);
                    // The reserve address is optional here. When it is null the copy keeps the
                    // null that MemberwiseClone already gave it, and a new array is made only when
                    // a source array exists.
                    if (this.ntp_ip_addr_reserve != null)
                    {
                        copy.ntp_ip_addr_reserve = new Byte[this.ntp_ip_addr_reserve.Length];
                        Array.Copy(this.ntp_ip_addr_reserve, copy.ntp_ip_addr_reserve, this.ntp_ip_addr_reserve.Length);
                    }
                    return copy;
                }

            }
            /// <summary>
            /// Older IEC 61850 server block in pack-1 layout: 64-byte command-name area at offset
            /// 0, 32-byte IED name at offset 64 and a 4-byte signed timezone at offset 96, 100
            /// bytes in all.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 2
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_server61850_settings
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public Byte[] iec61850_namCmd;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
                public Byte[] iec61850_iedName;
                public Int32 timezone;            // Текущий часовой пояс
                public bool isNotNull()
                {
                    // ASCII decoding yields one char per byte, so the length test holds whenever
                    // the array has at most 32 bytes: a 32-byte array passes and a 33-byte one
                    // fails. A zero first byte means an empty name and gives false.
                    if ((iec61850_iedName != null) && (Encoding.ASCII.GetString(iec61850_iedName).Length <= 32) && (iec61850_iedName[0] != 0))
                        return true;
                    return false;
                }
                // Получить IEDName не с хвостом 0
                public String GetIEDName()
                {
                    // Drops only the trailing NUL padding. Bytes "IED1" followed by 28 zeros give
                    // "IED1", while NULs inside the name are kept, and ASCII decoding turns bytes
                    // above 127 into '?'.
                    String strIED = Encoding.ASCII.GetString(iec61850_iedName).TrimEnd('\0');
                    return strIED;
                }
                public object DeepCopy()
                {
                    var copy = (t_server61850_settings)this.MemberwiseClone();
                    // Both byte arrays must be non-null. The copy gets arrays of the same length
                    // as the source, so later edits to either object's name buffers do not affect
                    // the other.
                    copy.iec61850_namCmd = new Byte[this.iec61850_namCmd.Length];
                    copy.iec61850_iedName = new Byte[this.iec61850_iedName.Length];
                    Array.Copy(this.iec61850_namCmd, copy.iec61850_namCmd, this.iec61850_namCmd.Length);
                    Array.Copy(this.iec61850_iedName, copy.iec61850_iedName, this.iec61850_iedName.Length);
                    return copy;
                }

            }
            /// <summary>
            /// Newer server block: a 4-byte flags area comes first and the command-name area is
            /// split into 64 bytes for inputs and 64 for outputs. This puts iedName at offset 132
            /// (4 + 64 + 64) and timezone at 164, 168 bytes in all.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 2
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_server61850_settings_v2
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                public Byte[]  flags;               // IED name length + flags 
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public Byte[] namCmd_inputs;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]        
                public Byte[] namCmd_outputs;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
                public Byte[] iedName;
                public Int32 timezone;              // Текущий часовой пояс
                public bool isNotNull()
                {
                    // Same name rules as the older block (at most 32 bytes, first byte non-zero),
                    // and the flags array must also exist.
                    if ((iedName != null) && (flags != null)  && (Encoding.ASCII.GetString(iedName).Length <= 32) && (iedName[0] != 0))
                        return true;
                    return false;
                }
                // Получить IEDName не с хвостом 0
                public String GetIEDName()
                {
                    // Trims trailing NULs exactly as in t_server61850_settings, so both layouts
                    // report the same name for the same stored bytes.
                    String strIED = Encoding.ASCII.GetString(iedName).TrimEnd('\0');
                    return strIED;
                }
                public object DeepCopy()
                {
                    var copy = (t_server61850_settings_v2)this.MemberwiseClone();
                    // All four arrays must be non-null. Each gets its own copy, so the clone
                    // shares no buffer with the source.
                    copy.flags = new Byte[this.flags.Length];
                    Array.Copy(this.flags, copy.flags, this.flags.Length);
                    copy.namCmd_inputs = new Byte[this.namCmd_inputs.Length];
                    Array.Copy(this.namCmd_inputs, copy.namCmd_inputs, this.namCmd_inputs.Length);
                    copy.namCmd_outputs = new Byte[this.namCmd_outputs.Length];
                    Array.Copy(this.namCmd_outputs, copy.namCmd_outputs, this.namCmd_outputs.Length);
                    copy.iedName = new Byte[this.iedName.Length];
                    Array.Copy(this.iedName, copy.iedName, this.iedName.Length);
                    return copy;
                }
            }
            /// <summary>
            /// One GOOSE control block. It is a struct, but plain assignment still shares dst_mac
            /// and goID between the copies because arrays are references; DeepCopy is what
            /// separates them.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 3 о 1-й GoCBSettings
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_one_gcb_settings
            {
                public UInt32 confRev;      // версия конфигурации 
                public Byte startConditions;// условия запуска GOOSE
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]            
                public Byte[] dst_mac;      // MAC адрес назначения
                public UInt16 appID;        // идентификатор приложения (для IEC 61850)
                public UInt16 tci;          // Tag Control Intormation
                public Byte ds_num;         // количество записей в наборе данных     
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 129)]            
                public Char[] goID;         // идентификатор публикатора
     
                /// <summary>
                /// Checks only that both arrays exist. Their lengths and contents are not checked,
                /// so an all-zero MAC or an empty goID still passes.
                /// </summary>
                public bool IsNotNull()
                {
                    return (goID != null) && (dst_mac != null);
                }
                // вывести MAC адрес с разделителем одним из трех вариантов _splitter = {"-", ":", " "}
                public String GetMAC(String _splitter)
                {
                    // Builds the text byte by byte and puts the splitter only between bytes. An
                    // empty splitter gives one unbroken hex string.
                    string st = string.Empty;
                    for (int i = 0; i < dst_mac.Length; i++)
                    {
                        string temp = dst_mac[i].ToString("X");
                        // ToString("X") gives one or two upper-case hex digits for a byte, so an
                        // odd length means one digit and a leading zero is added: 0x0A becomes
                        // "0A". With ":" the bytes 0x01, 0x1B, 0x00, 0xFF, 0x10, 0x2C give
                        // "01:1B:00:FF:10:2C".
                        temp = (temp.Length % 2 == 0 ? "" : "0") + temp;
                        st += temp;

                        if (i < (dst_mac.Length - 1))
                            st += _splitter;
                    }
                    return st;
                }
                public object DeepCopy()
                {
                    // On a struct, MemberwiseClone copies the boxed value. The new arrays then
                    // replace the shared ones, and the boxed copy is returned as object, so
                    // callers unbox it with a cast.
                    t_one_gcb_settings copy = (t_one_gcb_settings)this.MemberwiseClone();
                    copy.dst_mac = new Byte[this.dst_mac.Length];
                    copy.goID = new Char[this.goID.Length];
                    Array.Copy(this.dst_mac, copy.dst_mac, this.dst_mac.Length);
                    Array.Copy(this.goID, copy.goID, this.goID.Length);
                    return copy;
                }
            }
            /// <summary>
            /// Publisher block for 64 signals: two complete GOOSE control blocks stored one after
            /// the other, the first for signals 1 to 32 and the second for 33 to 64.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 3 для 64 сигналов
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_server61850_publisher_64cmd
            {
                public t_one_gcb_settings cmd_1_32;
                public t_one_gcb_settings cmd_33_64;
                /// <summary>
                /// Both halves must pass IsNotNull. A missing array in either makes the whole block
                /// count as empty.
                /// </summary>
                public bool isNotNull()
                {
                    return (cmd_1_32.IsNotNull() && cmd_33_64.IsNotNull());
                }
            }
            /// <summary>
            /// Publisher block for 32 signals, holding only the first GOOSE control block. It is
            /// the same layout as the first half of t_server61850_publisher_64cmd.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 3 для 32 сигналов
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_server61850_publisher_32cmd
            {
                public t_one_gcb_settings cmd_1_32;
                public bool isNotNull()
                {
                    return (cmd_1_32.IsNotNull());
                }
            }
            /// <summary>
            /// Version-1 configuration block: type (1 byte), functions_config (4), inputs_count
            /// (1), outputs_count (1), 7 bytes in pack-1 layout.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 4
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_server61850_config_v1
            {
                public Byte type;                   // тип работы
                public UInt32 functions_config;     // конфигурация объекта (Used зависит от типа объекта)
                public Byte inputs_count;           // количество входов/выходов к которым препендит функция логики
                public Byte outputs_count;          // количество входов/выходов к которым препендит функция логики
                public bool isNotNull()
                {
                    // A zero functions_config is read as "not filled", whatever the other fields
                    // hold.
                    return functions_config != 0;
                }
                /// <summary>
                /// Every field is a value type, so MemberwiseClone alone already gives a fully
                /// independent copy.
                /// </summary>
                public object DeepCopy()
                {
                    var copy = (t_server61850_config_v1)this.MemberwiseClone();
                    return copy;
                }
            }
            /// <summary>
            /// Version-2 configuration block: a 4-byte version is inserted after type, which moves
            /// functions_config from offset 1 to offset 5 and makes the block 11 bytes.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 4
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_server61850_config_v2
            {
                public Byte type;                   // тип работы
                public UInt32 version;              // версия формата данных
                public UInt32 functions_config;     // конфигурация объекта (Used зависит от типа объекта)
                public Byte inputs_count;           // количество входов/выходов к которым препендит функция логики
                public Byte outputs_count;          // количество входов/выходов к которым препендит функция логики
                public bool isNotNull()
                {
                    return functions_config != 0;
                }
                public object DeepCopy()
                {
                    var copy = (t_server61850_config_v2)this.MemberwiseClone();
                    return copy;
                }
            }
            /// <summary>
            /// Version-3 configuration block: same 11-byte size and offsets as version 2, but
            /// offset 1 holds controls instead of version. Size alone cannot tell v2 from v3, so
            /// the reader must know which version the data uses.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 4
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_server61850_config_v3
            {
                public Byte type;                   // тип работы
                public UInt32 controls;             // конфигурация управлений
                public UInt32 functions_config;     // конфигурация объекта (Used зависит от типа объекта)
                public Byte inputs_count;           // количество входов/выходов к которым препендит функция логики
                public Byte outputs_count;          // количество входов/выходов к которым препендит функция логики
                public bool isNotNull()
                {
                    return functions_config != 0;
                }
                public object DeepCopy()
                {
                    var copy = (t_server61850_config_v3)this.MemberwiseClone();
                    return copy;
                }
            }
            /// <summary>
            /// Key-state block: two single-byte keys, then 64 input command keys and 64 output
            /// command keys, 130 bytes in pack-1 layout.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 5
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_server61850_keys_state
            {
                public Byte TSAC_inputKey;                                      // Ключ разрешения формирования времени срабатывания
                public Byte RSAC_outputKey;                                     // Ключ сброса срабатываний выходных реле
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public Byte[] CMD_inputKey;                                     // Ключи разрешения выполнения управляющих команд
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public Byte[] CMD_outputKey;                                    // Ключи выходов выполнения управляющих команд
                /// <summary>
                /// Requires both key arrays to exist and to be non-empty. Their lengths are not
                /// compared with 64, and the two single-byte keys are not examined.
                /// </summary>
                public bool isNotNull()
                {
                    if ((CMD_inputKey != null) && (CMD_outputKey != null) && (CMD_inputKey.Length != 0) && (CMD_outputKey.Length != 0))
                        return true;
                    return false;
                }
                public object DeepCopy()
                {
                    var copy = (t_server61850_keys_state)this.MemberwiseClone();
                    copy.CMD_inputKey = new Byte[this.CMD_inputKey.Length];
                    Array.Copy(this.CMD_inputKey, copy.CMD_inputKey, this.CMD_inputKey.Length);
                    copy.CMD_outputKey = new Byte[this.CMD_outputKey.Length];
                    Array.Copy(this.CMD_outputKey, copy.CMD_outputKey, this.CMD_outputKey.Length);
                    return copy;
                }
            }
            /// <summary>
            /// IEC 60870-5-101 slave block in pack-1 layout: four 1-byte size fields, a 2-byte link
            /// address, two 4-byte timeouts and two 2-byte fields, 18 bytes in all.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 5
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_slave60870_101_settings
            {
                public Byte ll_link_address_size;
                public Byte al_ASDU_size;
                public Byte al_COT_size;
                public Byte al_IOA_size;
                public UInt16 link_address;
                public UInt32 ack_timeout;
                public UInt32 repeat_timeout;
                public UInt16 dataForSending;
                public UInt16 dataForInterrogation;
                /// <summary>
                /// Filled means both the link-address size and the ASDU size are non-zero. The COT
                /// and IOA sizes and the timeouts are not checked.
                /// </summary>
                public bool isNotNull()
                {
                    if ((ll_link_address_size != 0) && (al_ASDU_size != 0))
                        return true;
                    return false;
                }
                /// <summary>
                /// All fields are value types, so MemberwiseClone is already a full copy.
                /// </summary>
                public object DeepCopy()
                {
                    var copy = (t_slave60870_101_settings)this.MemberwiseClone();
                    return copy;
                }
            }
            /// <summary>
            /// IEC 60870-5-104 slave block: four 1-byte fields (COT size, flags, k, w), four 4-byte
            /// timers t0 to t3 and two 2-byte fields, 24 bytes in pack-1 layout.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 5
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_slave60870_104_settings
            {
                public Byte al_COT_size;
                public Byte common_flags;
                public Byte k;
                public Byte w;
                public UInt32 t0;
                public UInt32 t1;
                public UInt32 t2;
                public UInt32 t3;
                public UInt16 dataForSending;
                public UInt16 dataForInterrogation;
                /// <summary>
                /// Filled means both k and w are non-zero. The timers may be zero and the block
                /// still passes.
                /// </summary>
                public bool isNotNull()
                {
                    return (k != 0) && (w != 0);
                }
                public object DeepCopy()
                {
                    var copy = (t_slave60870_104_settings)this.MemberwiseClone();
                    return copy;
                }
            }
            /// <summary>
            /// Serial port block: 4-byte speed, then 1-byte parity and 1-byte stop-bit codes, 6
            /// bytes in pack-1 layout.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 5
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_serialPort_settings
            {
                public UInt32 speed;
                public Byte parity;
                public Byte stopbit;
                /// <summary>
                /// Only a zero speed makes the block invalid. The parity and stop-bit codes are
                /// accepted as they are.
                /// </summary>
                public bool isValid()
                {
                    if (speed == 0)
                        return false;
                    return true;
                }
                public object DeepCopy()
                {
                    var copy = (t_serialPort_settings)this.MemberwiseClone();
                    return copy;
                }
            }
            /// <summary>
            /// NMEA block: timezone (1 byte), PPS settings (1), 2-byte timeout in seconds and a
            /// 4-byte reserve, 8 bytes in pack-1 layout.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 15
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_nmea_settings
            {
                public Byte timezone;
                public Byte pps_settings;
                public UInt16 timeout_sec;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                public Byte[] reserve;
                /// <summary>
                /// Validity depends only on the reserve array existing, which is also what DeepCopy
                /// needs. No field value is range-checked.
                /// </summary>
                public bool isValid()
                {
                    if (reserve == null)
                        return false;
                    return true;
                }
                public object DeepCopy()
                {
                    var copy = (t_nmea_settings)this.MemberwiseClone();
                    copy.reserve = new Byte[this.reserve.Length];
                    Array.Copy(this.reserve, copy.reserve, this.reserve.Length);
                    return copy;
                }
            }
            /// <summary>
            /// Per-board channel description of four single bytes, 4 bytes in pack-1 layout. With
            /// only value fields, plain assignment already copies it fully, and DeepCopy returns
            /// the same value boxed as object.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 16
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_device_phy_settings
            {
                public Byte parameters;   // параметры платы
                public Byte model_num;   // Номер модели платы
                public Byte rx_count;   // количество аналов принятия платы
                public Byte tx_count;   // количество каналов передачи
                public object DeepCopy()
                {
                    t_device_phy_settings copy = (t_device_phy_settings)this.MemberwiseClone();
                    return copy; 
                }
            }
            /// <summary>
            /// Version-1 specification block: status (4 bytes), three 4-byte keys (12), two counts
            /// (1 each), 6-byte reserve, then six 4-byte board entries (24). That puts phy at
            /// offset 24 and makes the block 48 bytes.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 16
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_specification_settings_v1
            {
                public UInt32 status;  // Состояние устройства после последнего запуска 
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
                public UInt32[] mm_keys;     // Ключи подключения плат расширения (2 штуки в формате 0x89ABCDEF - первые 4 байта ключа)
                public Byte mm_count;   // количество подключенных плат
                public Byte erm_count;   // количество подключенных плат
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
                public Byte[] reserve;     // резерв
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
                public t_device_phy_settings[] phy;      // количество входов/выходов (элемент 0 = основная плата 6 = ERM) модели не как коды, а значения кол-ва каналов приема/передачи
                
                /// <summary>
                /// Only phy and mm_keys are checked. DeepCopy also reads reserve, so a block with a
                /// null reserve passes isValid but cannot be deep-copied.
                /// </summary>
                public bool isValid()
                {
                    if (phy == null)
                        return false;
                    if (mm_keys == null)
                        return false;
                    return true;
                }
                public object DeepCopy()
                {
                    var copy = (t_specification_settings_v1)this.MemberwiseClone();
                    // mm_keys, reserve and phy must all be non-null here; the copy takes each
                    // array's actual length.
                    copy.mm_keys = new uint[this.mm_keys.Length];
                    Array.Copy(this.mm_keys, copy.mm_keys, this.mm_keys.Length);
                    copy.reserve = new Byte[this.reserve.Length];
                    Array.Copy(this.reserve, copy.reserve, this.reserve.Length);
                    copy.phy = new t_device_phy_settings[this.phy.Length];
                    // Each board entry is copied through its own DeepCopy and unboxed back into
                    // the new array.
                    for (int i = 0; i < this.phy.Length; i++)
                        copy.phy[i] = (t_device_phy_settings)this.phy[i].DeepCopy();
                    return copy;
                }
               
            };
            /// <summary>
            /// Version-2 specification block: dir_keys takes one byte from the reserve (6 to 5), so
            /// phy stays at offset 24 as in version 1. An 8-byte dir_keys_cmd is added after phy,
            /// for 56 bytes in all.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 16
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_specification_settings_v2
            {
                public UInt32 status;  // Состояние устройства после последнего запуска 
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
                public UInt32[] mm_keys;     // Ключи подключения плат расширения (2 штуки в формате 0x89ABCDEF - первые 4 байта ключа)
                public Byte mm_count;   // количество подключенных плат
                public Byte erm_count;   // количество подключенных плат
                public Byte dir_keys;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
                public Byte[] reserve;     // резерв
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
                public t_device_phy_settings[] phy;      // количество входов/выходов (элемент 0 = основная плата 6 = ERM) модели не как коды, а значения кол-ва каналов приема/передачи
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
                public Byte[] dir_keys_cmd;
                public bool isValid()
                {
                    if (phy == null)
                        return false;
                    if (mm_keys == null)
                        return false;
                    return true;
                }
                public object DeepCopy()
                {
                    var copy = (t_specification_settings_v2)this.MemberwiseClone();
                    copy.mm_keys = new uint[this.mm_keys.Length];
                    Array.Copy(this.mm_keys, copy.mm_keys, this.mm_keys.Length);
                    // A null reserve does not stop the copy: the clone gets a new zeroed 5-byte
                    // array that matches the declared SizeConst.
                    if (this.reserve != null)
                    {
                        copy.reserve = new Byte[this.reserve.Length];
                        Array.Copy(this.reserve, copy.reserve, this.reserve.Length);
                    }
                    else
                    {
                        copy.reserve = new Byte[5];
                    }
                    copy.phy = new t_device_phy_settings[this.phy.Length];
                    for (int i = 0; i < this.phy.Length; i++)
                        copy.phy[i] = (t_device_phy_settings)this.phy[i].DeepCopy();
                    // Unlike reserve, dir_keys_cmd is not guarded, so it must be non-null, as must
                    // mm_keys and phy.
                    copy.dir_keys_cmd = new Byte[this.dir_keys_cmd.Length];
                    Array.Copy(this.dir_keys_cmd, copy.dir_keys_cmd, this.dir_keys_cmd.Length);
                    return copy;
                }

            };
            /// <summary>
            /// One report control block. Like the GOOSE struct, it holds two char arrays that plain
            /// assignment would share between copies, so DeepCopy is needed to separate them.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 13 о 1-й GoCBSettings
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_one_rcb_settings
            {
                public UInt32 confRev;      // версия конфигурации RCB
                public UInt32 bufTm;        // Время для 1 передачи
                public UInt32 intgPd;       // Период всех передач
                public Byte optFlds;        // Настройка передаваемых данных в RCB: SeqNum | TimeStamp | Reason | DataSet | DataReference | ConfRev | SegNum | RptId
                public Byte trgOpt;         // Настройка условий запуска RCB: DATA_UPDATE | QUALITY_CHANGE | GI | INTEGRITY
                public Byte startConditions;// условия запуска GOOSE
                public Byte ldeviceNumber;  // Номер LDevice
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 130)]
                public Char[] rptID;      // идентификатор  (1-130)
                public Byte dsetNumber;     // номер Dataset в массиве
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
                public Char[] rcbName;

                /// <summary>
                /// Checks only that rptID and rcbName exist, not their contents.
                /// </summary>
                public bool isNotNull()
                {
                    return (rptID != null) && (rcbName != null);
                }
                public object DeepCopy()
                {
                    // Boxed clone whose two char arrays are replaced with copies of the same
                    // length; callers unbox the returned object.
                    t_one_rcb_settings copy = (t_one_rcb_settings)this.MemberwiseClone();
                    copy.rptID = new Char[this.rptID.Length];
                    copy.rcbName = new Char[this.rcbName.Length];
                    Array.Copy(this.rptID, copy.rptID, this.rptID.Length);
                    Array.Copy(this.rcbName, copy.rcbName, this.rcbName.Length);
                    return copy;
                }
            }
            /// <summary>
            /// Report block set for the 64-signal layout: twelve report control blocks in a fixed
            /// order. Signal and sac come first, then 1-32 and 33-64 pairs for command receive,
            /// command transmit, outputs, output sa and inputs.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 4
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_server61850_rcb_settings_64cmd
            {
                public t_one_rcb_settings signal;
                public t_one_rcb_settings sac;
                public t_one_rcb_settings cmdRx_1_32;
                public t_one_rcb_settings cmdRx_33_64;
                public t_one_rcb_settings cmdTx_1_32;
                public t_one_rcb_settings cmdTx_33_64;
                public t_one_rcb_settings outputs_1_32;
                public t_one_rcb_settings outputs_33_64;
                public t_one_rcb_settings output_sa_1_32;
                public t_one_rcb_settings output_sa_33_64;
                public t_one_rcb_settings inputs_1_32;
                public t_one_rcb_settings inputs_33_64;

                /// <summary>
                /// Every one of the twelve blocks must pass isNotNull; one block missing an array
                /// marks the whole set as empty.
                /// </summary>
                public bool isNotNull()
                {
                    return (signal.isNotNull() && sac.isNotNull() &&
                            cmdRx_1_32.isNotNull() && cmdRx_33_64.isNotNull() &&
                            cmdTx_1_32.isNotNull() && cmdTx_33_64.isNotNull() &&
                            outputs_1_32.isNotNull() && outputs_33_64.isNotNull() &&
                            output_sa_1_32.isNotNull() && output_sa_33_64.isNotNull() &&
                            inputs_1_32.isNotNull() && inputs_33_64.isNotNull());
                }
            }
            /// <summary>
            /// Report block set for the 32-signal layout: eight blocks with no 33-64 halves. Unlike
            /// the 64-signal set, it ends with inputs_sa_1_32, so it is not simply the first part
            /// of that layout.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 4
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_server61850_rcb_settings_32cmd
            {
                public t_one_rcb_settings signal;
                public t_one_rcb_settings sac;
                public t_one_rcb_settings cmdRx_1_32;
                public t_one_rcb_settings cmdTx_1_32;
                public t_one_rcb_settings outputs_1_32;
                public t_one_rcb_settings output_sa_1_32;
                public t_one_rcb_settings inputs_1_32;
                public t_one_rcb_settings inputs_sa_1_32;
                public bool isNotNull()
                {
                    return (signal.isNotNull() && sac.isNotNull() &&
                            cmdRx_1_32.isNotNull() && cmdTx_1_32.isNotNull() &&
                            outputs_1_32.isNotNull() && output_sa_1_32.isNotNull() &&
                            inputs_1_32.isNotNull() && inputs_sa_1_32.isNotNull());
                }
            }
            /// <summary>
            /// Version-2 COMTRADE block: four fixed-length char identifiers followed by per-channel
            /// settings.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 7 в версии 2
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class t_comtrade_v2_settings
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public Char[] ID_station;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public Char[] ID_device;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
                public Char[] ID_panel;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
                public Char[] ID_fsk_division;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
                public t_comtrade_osc_channels_v2_settings[] Channels;
                /// <summary>
                /// Besides all arrays existing, Channels must have exactly EVENT_PA_ON entries, so
                /// a block whose channel count differs from that constant counts as empty.
                /// </summary>
                public bool isNotNull()
                {
                    return (ID_station!= null) && (ID_device != null) && (ID_panel != null)&(ID_fsk_division != null) && (Channels != null)&&(Channels.Length==EVENT_PA_ON);
                }
                public object DeepCopy()
                {
                    // All four identifiers and Channels must be non-null. Each identifier gets its
                    // own array of the source's length.
                    var copy = (t_comtrade_v2_settings)this.MemberwiseClone();
                    copy.ID_station = new Char[this.ID_station.Length];
                    Array.Copy(this.ID_station, copy.ID_station, this.ID_station.Length);
                    copy.ID_device = new Char[this.ID_device.Length];
                    Array.Copy(this.ID_device, copy.ID_device, this.ID_device.Length);
                    copy.ID_panel = new Char[this.ID_panel.Length];
                    Array.Copy(this.ID_panel, copy.ID_panel, this.ID_panel.Length);
                    copy.ID_fsk_division = new Char[this.ID_fsk_division.Length];
                    Array.Copy(this.ID_fsk_division, copy.ID_fsk_division, this.ID_fsk_division.Length);
                    copy.Channels = new t_comtrade_osc_channels_v2_settings[this.Channels.Length];
                    // Channel entries are structs that hold an array, so each one is copied
                    // through its own DeepCopy rather than by plain assignment.
                    for (int i = 0; i < this.Channels.Length; i++)
                        copy.Channels[i] = (t_comtrade_osc_channels_v2_settings)this.Channels[i].DeepCopy();
                    return copy;
                }
            }
            /// <summary>
            /// One COMTRADE channel entry. It has no explicit Pack, but its fields already sit on
            /// natural boundaries: Type at 0, reserve at 1 to 3, ChannelsMask at 4 and Edge at 8,
            /// 12 bytes in all.
            /// </summary>
            [Serializable]
            // Формат структуры для хранения настроек в типе 7 в версии 2
            public struct t_comtrade_osc_channels_v2_settings
            {
                public Byte Type;   // тип настройки аналоговый дискретный
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
                public Byte[] reserve;
                public UInt32 ChannelsMask;
                public UInt32 Edge; // фронт/спад для дискретных сигналов
                public object DeepCopy()
                {
                    var copy = (t_comtrade_osc_channels_v2_settings)this.MemberwiseClone();

                    // The reserve array is optional here. A null one stays null in the copy, so
                    // copying works even when the array was never set.
                    if (reserve!=null)
                    {
                        copy.reserve = new Byte[this.reserve.Length];
                        Array.Copy(this.reserve, copy.reserve, this.reserve.Length);
                    }
                    return copy;
                }

            }
            [Serializable]
            // Формат структуры для хранения настроек в типе 7 в версии 1
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public partial class t_comtrade_v1_settings
            {
                /// <summary>
                /// Version-1 COMTRADE block: the same four identifiers as version 2, then a 2-byte
                /// MaxChannels and seven channel entries of the version-1 channel type.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public Char[] ID_station;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public Char[] ID_device;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
                public Char[] ID_panel;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
                public Char[] ID_fsk_division;
                public UInt16 MaxChannels;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
                public t_comtrade_osc_channels_settings[] Channels;
                /// <summary>
                /// Only checks that the arrays exist. Unlike version 2, the Channels length is not
                /// compared with any constant.
                /// </summary>
                public bool isNotNull()
                {
                    return (ID_station != null) && (ID_device != null) && (ID_panel != null) & (ID_fsk_division != null) && (Channels != null);
                }
            }
        }
    }
}
