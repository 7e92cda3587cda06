/*
 * Declares the enums and fixed-layout structs that mirror the device's binary records for module
 * properties, settings and live state, for the partial Device_t class. Most structs use sequential
 * layout with Pack = 1, so each field sits directly after the previous one with no padding, and
 * the byte offsets and sizes follow from the field order alone. Settings fields carry attrFieldObj
 * and attrFieldDescription attributes, which tie each field to a value of an identity enum and to
 * a text label that reflection can read. The ERM and MM settings records share an embedded
 * t_profile_exe_pa_struct and end with the same common-part layout followed by a crc.
 */
using System;
using System.Runtime.InteropServices;
using CommClassLib.Utils;
using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// Four codes numbered 0 to 3 in declaration order, so a raw value of 2 selects
        /// COM_DRTN_D_CH_CONT.
        /// </summary>
        public enum t_com_drtn_d_ch
        {
            COM_DRTN_D_CH_50MS = 0,
            COM_DRTN_D_CH_100MS = 1,
            COM_DRTN_D_CH_CONT = 2,
            COM_DRTN_D_CH_RES = 3
        }

        /// <summary>
        /// Packed to 2 bytes: the receive LED count at offset 0 and the transmit LED count at
        /// offset 1.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_fpa_indi_props
        {
            public byte rx_cmd_leds_amnt;
            public byte tx_cmd_leds_amnt;
        }

        /// <summary>
        /// Packed size is 42 bytes: four 8-byte counters take offsets 0 to 31, the two cf bytes sit
        /// at 32 and 33, device_state at 34 and com_keys at 38.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_fpa_indi_state
        {
            public ulong tx_cmds;
            public ulong rx_cmds;
            public ulong disp_tx_cmds;
            public ulong disp_rx_cmds;
            public byte tx_cf;
            public byte rx_cf;
            public uint device_state;
            public uint com_keys;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_fpa_lcd_state
        {
            /// <summary>
            /// Signed bytes, so these readings can be negative and lie in the range -128 to 127,
            /// unlike the unsigned level, scale and count bytes that follow.
            /// </summary>
            public sbyte rx_guard_pow;
            public sbyte rx_guard_snr;
            public byte tx_out_lvl;
            public sbyte opp_rx_guard_snr;
            public sbyte opp_rx_guard_pow;
            public byte opp_tx_out_scale;
            public byte opp_last_rxd_com;
            public byte opp_last_txd_com;
            public byte opp_rxd_com_cnt;
            public byte opp_txd_com_cnt;
            /// <summary>
            /// Has no MarshalAs size, unlike the fixed-length arrays elsewhere in this file, so its
            /// length is not pinned by the layout.
            /// </summary>
            public ushort[] dbg_cntr;
        }

        /// <summary>
        /// Packed to 5 bytes: a 4-byte address followed by a single byte value.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_fram
        {
            public uint _addr;
            public byte _value;
        }

        /// <summary>
        /// Uses byte as its base type, so a value fits the one-byte fault_scenario fields of the
        /// ERM and MM settings records and converts to and from them with a plain cast.
        /// </summary>
        public enum t_fault_scenario : byte
        {
            FAULT_SCENARIO_NONE = 0,
            FAULT_SCENARIO_WITHDRAWAL_ALL = 1,
            FAULT_SCENARIO_WITHDRAWAL_IF_OWN_FAILURE = 2,
            FAULT_SCENARIO_3 = 3,
            FAULT_SCENARIO_4 = 4,
            FAULT_SCENARIO_5 = 5,
        }

        /// <summary>
        /// Packed to 7 bytes: five single-byte settings at offsets 0 to 4 and the crc at offset 5.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_iec101_settings
        {
            /// <summary>
            /// Each settings field pairs a description string with an enum_iec101_settings_identity
            /// value, so code using reflection can find a field by its identity instead of by its
            /// position.
            /// </summary>
            [attrFieldDescription("Адрес устройства")]
            [attrFieldObj(enum_iec101_settings_identity.ADDR)]
            public byte addr;
            [attrFieldDescription("Количество байт адреса устройства")]
            [attrFieldObj(enum_iec101_settings_identity.DATA_LINK_ADDR)]
            public byte data_link_addr;
            [attrFieldDescription("Количество байт общего адреса ASDU")]
            [attrFieldObj(enum_iec101_settings_identity.COMMON_ADDR)]
            public byte common_addr;
            [attrFieldDescription("Количество байт адреса объекта информации")]
            [attrFieldObj(enum_iec101_settings_identity.OBJECT_ADDR)]
            public byte object_addr;
            [attrFieldDescription("Количество байт причины передачи")]
            [attrFieldObj(enum_iec101_settings_identity.CAUSE_TRANSMISSION)]
            public byte cause_transmission;
            public ushort crc;
        }

        public enum t_input_for_selftest_settings_nt_enum
        {
            SLFTST_PERIOD = 0x00,
        }

        public enum t_input_state_scan_settings_nt_enum
        {
            ANTIBOUNCE_PERIOD = 0x00,
            DISA_PERIOD = 0x01
        }

        /// <summary>
        /// Identifiers 0x00 to 0x08 follow the field order of t_lpa_work_manager_settings_nt, from
        /// U_LPA_coeff first to LFVersion last.
        /// </summary>
        public enum t_lpa_work_manager_settings_nt_enum
        {
            U_LPA_coeff = 0x00,
            I_LPA_coeff = 0x01,
            U_LF_coeff_1 = 0x02,
            U_LF_coeff_2 = 0x03,
            I_LF_coeff = 0x04,
            I_LF_coeff_0 = 0x05,
            U_in_coeff = 0x06,
            U_in_coeff_0 = 0x07,
            LFVersion = 0x08,
        }

        /// <summary>
        /// The ON delays take 0x00 to 0x07 and the OFF delays take 0x08 to 0x0F, so an OFF
        /// identifier equals its ON identifier plus 8. For example, relay 3 maps to 0x03 for ON and
        /// 0x0B for OFF, and the self-test period follows at 0x10.
        /// </summary>
        public enum t_relay_driver_settings_nt_enum
        {
            RELAY_ON_DELAY_MS_0 = 0x00,
            RELAY_ON_DELAY_MS_1 = 0x01,
            RELAY_ON_DELAY_MS_2 = 0x02,
            RELAY_ON_DELAY_MS_3 = 0x03,
            RELAY_ON_DELAY_MS_4 = 0x04,
            RELAY_ON_DELAY_MS_5 = 0x05,
            RELAY_ON_DELAY_MS_6 = 0x06,
            RELAY_ON_DELAY_MS_7 = 0x07,

            RELAY_OFF_DELAY_MS_0 = 0x08,
            RELAY_OFF_DELAY_MS_1 = 0x09,
            RELAY_OFF_DELAY_MS_2 = 0x0A,
            RELAY_OFF_DELAY_MS_3 = 0x0B,
            RELAY_OFF_DELAY_MS_4 = 0x0C,
            RELAY_OFF_DELAY_MS_5 = 0x0D,
            RELAY_OFF_DELAY_MS_6 = 0x0E,
            RELAY_OFF_DELAY_MS_7 = 0x0F,

            RELAY_SELFTEST_PERIOD_MS = 0x10
        }

        /// <summary>
        /// The values count up from 0 without gaps, so COMTRADE_DATA_CHANNELS_MAX equals 7, the
        /// number of data types before it, and can serve as an array size or loop bound.
        /// </summary>
        public enum t_comtrade_ch_data_type
        {
            COMTRADE_DATA_VIRT_IN = 0,
            COMTRADE_DATA_VIRT_OUT,
            COMTRADE_DATA_PHY_IN,
            COMTRADE_DATA_PHY_OUT,
            COMTRADE_DATA_CH_IN,
            COMTRADE_DATA_CH_OUT,
            COMTRADE_DATA_SYS_SIGNALS,
            COMTRADE_DATA_CHANNELS_MAX
        }
        /// <summary>
        /// From 1 to 14, each signal group takes two values in a row: the odd value is the 1_32
        /// half and the next even value is the 33_64 half. For example, virtual inputs 1 to 32 are
        /// 1 and virtual inputs 33 to 64 are 2.
        /// </summary>
        public enum t_comtrade_data_by32bit_types
        {
            CH_DATATYPE_NONE = 0,
            CH_DATATYPE_VIRT_IN_1_32 = 1,
            CH_DATATYPE_VIRT_IN_33_64 = 2,
            CH_DATATYPE_VIRT_OUT_1_32 = 3,
            CH_DATATYPE_VIRT_OUT_33_64 = 4,
            CH_DATATYPE_PHY_IN_1_32 = 5,
            CH_DATATYPE_PHY_IN_33_64 = 6,
            CH_DATATYPE_PHY_OUT_1_32 = 7,
            CH_DATATYPE_PHY_OUT_33_64 = 8,
            CH_DATATYPE_CHANNEL_IN_1_32 = 9,
            CH_DATATYPE_CHANNEL_IN_33_64 = 10,
            CH_DATATYPE_CHANNEL_OUT_1_32 = 11,
            CH_DATATYPE_CHANNEL_OUT_33_64 = 12,
            CH_DATATYPE_KEYS_OUT_1_32 = 13,
            CH_DATATYPE_KEYS_OUT_33_64 = 14,
            CH_DATATYPE_SYS_SIGNALS = 15,
            /// <summary>
            /// Shares the value 15 with CH_DATATYPE_SYS_SIGNALS, so both names convert to the same
            /// number, a switch cannot have a case for each, and Enum.ToString on 15 can return
            /// either name.
            /// </summary>
            CH_DATATYPE_TOTAL_COUNT = 15
        }
        public enum t_comtrade_edge_type
        {
            COMTRADE_EDGE_NEGATIVE = 0,
            COMTRADE_EDGE_POSITIVE = 1
        }

        /// <summary>
        /// Packed to 18 bytes: 12 sw bytes, 3 relay bytes, a status byte and a 2-byte crc at offset
        /// 16. The arrays must have exactly their SizeConst lengths when marshaled.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_erm_pa_comm_mx_struct
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public byte[] sw;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] relay;
            public byte status;
            public ushort crc;
        }

        /// <summary>
        /// Packed to 69 bytes: one priority byte, a 66-byte sw_str block and the crc at offset 67.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_erm_pa_comm_mx_v2_struct
        {
            public byte priority;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 66)]
            public byte[] sw_str;
            public ushort crc;
        }

        /// <summary>
        /// Packed to 256 bytes. The crc sits at offset 254, and the 128-byte reserve takes offsets
        /// 121 to 248, in front of the common part at offsets 249 to 253.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct t_erm_settings_struct
        {
            [attrFieldDescription("Тип устройства")]
            [attrFieldObj(enum_erm_settings_identity.DEV_TYPE)]
            public byte t_erm_type; //C# в C enum спрятан в byte. проблем быть не должно, но есть риск потерять серьезные данные.
            /// <summary>
            /// Holds 24 two-byte values, which is 48 bytes, and the attribute links the whole array
            /// to the first ON identifier. The array must be created with exactly 24 elements
            /// before marshaling, or the fixed-length copy fails.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24, ArraySubType = UnmanagedType.U2)]
            [attrFieldDescription("Задержка на включение, реле")]
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0)]
            public ushort[] relay_on_delay_ms;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24, ArraySubType = UnmanagedType.U2)]
            [attrFieldDescription("Задержка на выключение, реле")]
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0)]
            public ushort[] relay_off_delay_ms;
            [attrFieldDescription("Версия")]
            [attrFieldObj(enum_erm_settings_identity.DEV_VERSION)]
            public ushort dev_version;
            [attrFieldDescription("Период самотестирования")]
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS)]
            public byte relay_self_test_period_ms;
            /// <summary>
            /// Embeds the 19-byte profile record, with its own crc, at offset 100 of the parent
            /// struct.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            [attrFieldDescription("Профиль исполнения ПА")]
            public t_profile_exe_pa_struct profile_exe_pa;
            [attrFieldDescription("Сценарий отработки неисправности")]
            [attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
            public byte fault_scenario;
            [attrFieldDescription("Местоположение")]
            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] reserve;
            /// <summary>
            /// cmds_process_scenario and global_alrm_sett take the same five bytes just before crc
            /// here and in t_mm_settings_struct, so the common part is found at crc offset minus 5
            /// in both records.
            /// </summary>
            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]      // start of Commom part
            public byte cmds_process_scenario;
            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public uint global_alrm_sett;   // end of Common part

            /// <summary>
            /// The crc carries attrFieldIgnoreWhenCompare(true), and so does key_state in the MM
            /// record.
            /// </summary>
            [attrFieldIgnoreWhenCompare(true)]
            public ushort crc;
        }

        /// <summary>
        /// Byte-based like the t_erm_type field it describes, so the values 0 to 2 fit that field
        /// directly.
        /// </summary>
        public enum t_erm_type_enum : byte
        {
            ERM_TYPE_NONE = 0,
            ERM_TYPE_LEFT = 1,
            ERM_TYPE_RIGHT = 2
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_input_for_selftest_properties
        {
            public byte inputs_for_selftest_amnt;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_input_for_selftest_settings_nt
        {
            [attrFieldObj(t_input_for_selftest_settings_nt_enum.SLFTST_PERIOD)]
            public ushort slftst_period;
        }

        /// <summary>
        /// The 32 flag bytes are followed by a 32-bit word, which has one bit for each flag entry.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_input_for_selftest_state
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] flags;
            public uint binary_err_indi;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_input_state_scan_properties
        {
            public byte inputs_for_state_scan_amnt;
        }

        /// <summary>
        /// Each array holds 64 two-byte values, so the struct takes 256 bytes, and each array must
        /// be allocated with exactly 64 elements.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_input_state_scan_settings_nt
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD)]
            public ushort[] Anti_bounce_period_ms;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(t_input_state_scan_settings_nt_enum.DISA_PERIOD)]
            public ushort[] Disa_period_ms;
        }

        /// <summary>
        /// Same shape as the self-test state: 32 flag bytes, then a 32-bit word, for 36 bytes in
        /// all.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_input_state_scan_state
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] flags;
            public uint binary_indication;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_input_vol_cntrl_properties
        {
            public byte inputs_for_vol_cntrl_amnt;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_inputs_short_circuit_cntrl_state
        {
            public byte flags;
        }

        /// <summary>
        /// Packed to 167 bytes: 32 flag bytes, 64 two-byte voltages taking 128 bytes, then the
        /// source voltage, the 32-bit error word and a final flags byte.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_inputs_vol_cntrl_state
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] inputs_flags;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public ushort[] inputs_voltage;
            public ushort source_voltage;
            public uint inputs_vol_err_bin_indi;
            public byte vol_source_flags;
        }

        /// <summary>
        /// Has no StructLayout attribute, so it gets the default sequential layout with default
        /// packing, and its offsets can differ from those of the Pack = 1 records.
        /// </summary>
        public struct t_logMsg
        {
            public ushort id;
            [MarshalAs(UnmanagedType.Struct)]
            public sCP56 time;
            public byte type;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public byte[] parameters;
        }

        /// <summary>
        /// Eight 4-byte floats and one byte, 33 bytes when packed. The first two fields take their
        /// identity from t_lpa_work_manager_settings_nt_enum and the rest from
        /// enum_lpa_work_manager_identity, so a lookup by identity has to handle both enum types.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_lpa_work_manager_settings_nt
        {
            [attrFieldObj(t_lpa_work_manager_settings_nt_enum.U_LPA_coeff)]
            public float U_LPA_coeff;
            [attrFieldObj(t_lpa_work_manager_settings_nt_enum.I_LPA_coeff)]
            public float I_LPA_coeff;
            [attrFieldObj(enum_lpa_work_manager_identity.U_LF_COEFF_1)]
            public float U_LF_coeff_1;
            [attrFieldObj(enum_lpa_work_manager_identity.U_LF_COEFF_2)]
            public float U_LF_coeff_2;
            [attrFieldObj(enum_lpa_work_manager_identity.I_LF_COEFF)]
            public float I_LF_coeff;
            [attrFieldObj(enum_lpa_work_manager_identity.I_LF_COEFF_0)]
            public float I_LF_coeff_0;
            [attrFieldObj(enum_lpa_work_manager_identity.U_IN_COEFF)]
            public float U_in_coeff;
            [attrFieldObj(enum_lpa_work_manager_identity.U_IN_COEFF_0)]
            public float U_in_coeff_0;
            [attrFieldObj(enum_lpa_work_manager_identity.LF_VERSION)]
            public byte LFVersion;
        }

        /// <summary>
        /// Packed to 194 bytes. The reserve takes offsets 59 to 186, the common part takes 187 to
        /// 191 and the crc sits at 192.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct t_mm_settings_struct
        {
            [attrFieldObj(enum_mm_settings_identity.DEV_TYPE)]
            public byte mm_type;
            /// <summary>
            /// The two key arrays hold 9 bytes each and the two upask arrays hold 8 bytes each;
            /// every length must match its SizeConst for marshaling.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            [attrFieldObj(enum_mm_settings_identity.KEY_ANTIBOUNCE)]
            public byte[] key_anti_bounce;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            [attrFieldObj(enum_mm_settings_identity.KEY_LOCK_PERIOD)]
            public byte[] key_lock_period;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            [attrFieldObj(enum_mm_settings_identity.UPASK_INPUT_ANTIBOUNCE)]
            public byte[] upask_input_anti_bounce;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            [attrFieldObj(enum_mm_settings_identity.UPASK_INPUT_LOCK_PERIOD)]
            public byte[] upask_input_lock_period;
            [attrFieldIgnoreWhenCompare(true)]
            public byte key_state;
            public ushort dev_version;
            /// <summary>
            /// The same 19-byte profile record as in the ERM settings, here at offset 38.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            [attrFieldObj(enum_mm_settings_identity.PROFILE_EXE_PA)]
            public t_profile_exe_pa_struct profile_exe_pa;
            [attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
            public byte fault_scenario;
            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] reserve;
            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]      // start of Commom part
            public byte cmds_process_scenario;
            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public uint global_alrm_sett;   // end of Common part

            [attrFieldIgnoreWhenCompare(true)]
            public ushort crc;

        }

        /// <summary>
        /// Byte-based to match the single-byte mm_type field.
        /// </summary>
        public enum t_mm_type_enum : byte
        {
            MM_TYPE_NONE = 0,
            MM_TYPE_BUTTON = 1,
            MM_TYPE_SWITCH = 2
        }

        /// <summary>
        /// Packed to 88 bytes: 64 cmd bytes followed by 24 relay bytes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_mx_reaction_struct
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] cmd;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public byte[] relay;
        }

        /// <summary>
        /// Packed to 19 bytes: a profile byte, an 8-byte mask, 8 reserved bytes and a 2-byte crc at
        /// offset 17. Both settings records embed it as a whole.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_profile_exe_pa_struct
        {
            [attrFieldObj(enum_profile_exe_pa_identity.DESC)]
            public byte profile;
            /// <summary>
            /// Eight bytes give 64 bits for the mask.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            [attrFieldObj(enum_profile_exe_pa_identity.BIT_MASK)]
            public byte[] pa_bit_mask;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] reserve;
            public ushort crc;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_relay_driver_properties
        {
            public byte relay_drivers_amnt;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_relay_driver_settings_nt
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0)]
            public ushort[][] relay_on_delay_ms;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0)]
            public ushort[][] relay_off_delay_ms;
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS)]
            public byte relay_self_test_period_ms;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_relay_driver_state
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[][] bRelay_state;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public ushort[][] relay_on_cnt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public ushort[][] relay_off_cnt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
            public byte[][] relay_flags;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] bCoil_state;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            public byte[] self_test_relay_alarm;
        }

        /// <summary>
        /// Eight 4-byte floats take offsets 0 to 31 and the two uint readings take 32 to 39. The
        /// size of the two enum fields after them depends on the base types of lpa_tx_state_e and
        /// lpa_state_e.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_lpa_work_manager_state
        {
            public float U_0;
            public float U_in;
            public float U_LPA;
            public float I_LPA;
            public float R_LPA;
            public float U_LF;
            public float I_LF;
            public float R_LF;
            public uint Freq;
            public uint Tempr;
            public lpa_tx_state_e TX_state;
            public lpa_state_e State;
            public ushort Flags;
        }

        /// <summary>
        /// Keeps register-message counters and interrupt counters for the same link events side by
        /// side, so the two sources can be compared for each port.
        /// </summary>
        public struct t_eth_port_link
        {
            public uint reg_fef_counter;//формируется при ошибке автосогласования пакетами. См. 3.45.1.9 e)
            public uint reg_link_up_counter;//число регистровых сообщений LINK_UP (по каждому каждому порту
            public uint reg_link_down_counter;//число регистровых сообщений LINK_DOWN (по каждому каждому порту
            public uint it_link_up_counter;//счетчик LINK_UP прерываний
            public uint it_link_down_counter;//счетчик LINK_DOWN прерываний
        }

        public struct t_eth_it_stats
        {
            public uint it_cntr;
            public uint it_R_cntrs;
            public uint it_RO_cntrs;
            public uint it_TU_cntrs;
            public uint it_TPS_cntrs;
            public uint it_RPS_cntrs;
            public uint it_ER_cntrs;
            public uint it_T_cntrs;
            public uint it_RBU_cntrs;
            public uint it_type1_cntrs;
            public uint it_type2_cntrs;
        }

        /// <summary>
        /// Like the other Ethernet statistics structs, it has no StructLayout attribute and relies
        /// on the default sequential layout.
        /// </summary>
        public struct t_eth_mac_stats
        {
            public Int32 total_rx;
            public Int32 total_tx;
            public Int32 total_overflow_rx_err;//счетчик переполнений прехватчика на приеме ING4_Q
            public uint last_overflow_tick;//фиксированное значение TickCounter по последнему переполнению
            /// <summary>
            /// Example: with total_rx at 990 and total_overflow_rx_err at 10, the expression gives
            /// 990 / 1000 × 100 = 99%.
            /// </summary>
            public float quality;//процентный показатель качества приема (близок к 100%). Рассчитывается
            //выражением (total_rx/(total_rx+total_overflow_rx_err))*100%
            public Int32 critical_err; // ошибка в регистре ERRSTAT !=0
        }

        /// <summary>
        /// Thirty-two uint counters with no padding between them, 128 bytes in all. The first 20
        /// count receive events and the last 12 count transmit events.
        /// </summary>
        public struct t_ksz8463_mib_regs_struct
        {
            public uint RxLoPriorityByte;
            public uint RxHiPriorityByte;
            public uint RxUndersizePkt;
            public uint RxFragments;
            public uint RxOversize;
            public uint RxJabbers;
            public uint RxSymbolError;
            public uint RxCRCError;
            public uint RxAlignmentError;
            public uint RxControl8808Pkts;
            public uint RxPausePkts;
            public uint RxBroadcast;
            public uint RxMulticast;
            public uint RxUnicast;
            public uint Rx64Octets;
            public uint Rx65to127Octets;
            public uint Rx128to255Octets;
            public uint Rx256to511Octets;
            public uint Rx512to1023Octets;
            public uint Rx1024to2000Octets;
            public uint TxLoPriorityByte;
            public uint TxHiPriorityByte;
            public uint TxLateCollision;
            public uint TxPausePkts;
            public uint TxBroadcastPkts;
            public uint TxMulticastPkts;
            public uint TxUnicastPkts;
            public uint TxDeferred;
            public uint TxTotalCollision;
            public uint TxExcessiveCollision;
            public uint TxSingleCollision;
            public uint TxMultipleCollision;
        }

        /// <summary>
        /// Both fields are declared without an access modifier, so they are private and cannot be
        /// set from outside the struct.
        /// </summary>
        public struct t_master101_server_ticks
        {
            UInt32 last_action_tick;//дата, когда последний раз был сервер iec101 в режиме разбора ASDU
            UInt32 last_gi_tick;//дата, когда последний раз проводился общий опрос - это равно 
            //указывать на последнюю дату определения неисправности НЕ-ТЗ из-за (ур 2,3)
        }

        /// <summary>
        /// Each req_* counter pairs with a sent_* counter for the same request type. The gap
        /// between them is the number of requests not confirmed; for example, req_gi 10 and sent_gi
        /// 8 leave 2.
        /// </summary>
        public struct t_master101_server_counters
        {
            public UInt32 rcv;      // received data user frames
            public UInt32 rcv_asdu_gi; // received general interrogation command frames
            public UInt32 rcv_asdu_sp; // received single point binary info objects with causecode=20        
            public UInt32 req_gi;   // sent interrogation command requests
            public UInt32 req_c2;   // sent test frame requests
            public UInt32 req_ts;   // sent time sync requests

            public UInt32 sent_gi;  // confirmed interrogation command requests
            public UInt32 sent_c2;  // confirmed test frame requests
            public UInt32 sent_ts;  // confirmed time sync requests

            public UInt32 err;      // total numder of errors (nack, timeouts etc)
        }

        /// <summary>
        /// Marked only with Serializable and given no layout attribute, it pairs a device
        /// description with the t_cmmn_dev_settings data it belongs to.
        /// </summary>
        [Serializable]
        public struct t_common_dev_settings_serializable
        {
            public CommonDevUtilityDesc.t_common_device_desc description;
            public t_cmmn_dev_settings data;
        }

        /// <summary>
        /// The MAX entry follows the valid codes, so here it equals 3, and a configured value is
        /// valid when it lies above NONE and below MAX.
        /// </summary>
        public enum t_d_ch_mstr_slv_conf : byte
        {
            S_PDH_MSTR_SLV_CONF_NONE = 0,
            S_PDH_MSTR_SLV_CONF_MSTR,    //МАСТЕР
            S_PDH_MSTR_SLV_CONF_SLAVE,   //ПОДЧИНЕННЫЙ
            S_PDH_MSTR_SLV_CONF_MAX	//для проверки готовности структуры
        };

        /// <summary>
        /// MAX equals 3 here, so only 1 (copper) and 2 (optic) pass a check that requires a value
        /// above NONE and below MAX.
        /// </summary>
        public enum t_d_ch_line_types : byte
        {
            S_PDH_LINE_TYPE_NONE = 0,
            S_PDH_LINE_TYPE_COOPPER = 1,
            S_PDH_LINE_TYPE_OPTIC = 2,
            S_PDH_LINE_TYPE_MAX	//для проверки готовности структуры
        };

        /// <summary>
        /// MAX equals 5, so the valid coding codes are 1 to 4.
        /// </summary>
        public enum t_d_ch_coding_types : byte
        {
            S_PDH_CODING_TYPE_NONE = 0,
            S_PDH_CODING_TYPE_HDB3 = 1,
            S_PDH_CODING_TYPE_AMI = 2,
            S_PDH_CODING_TYPE_CMI = 3,
            S_PDH_CODING_TYPE_NRZ = 4,
            S_PDH_CODING_TYPE_MAX	//для проверки готовности структуры
        };

        /// <summary>
        /// MAX equals 5, so the valid protocol codes are 1 to 4, and code 4 combines two protocols
        /// on two channels.
        /// </summary>
        public enum t_d_ch_proto : byte
        {
            DGTL_CH_PROTO_NONE = 0,
            DGTL_CH_CEDAR1DOCL_PROTO = 1,
            DGTL_CH_FRAMER_PROTO = 2,
            DGTL_CH_CEDAR2DOCL_PROTO = 3,
            DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO = 4,
            DGTL_CH_PROTO_MAX	//для проверки готовности структуры
        };

        /// <summary>
        /// Packed to 69 bytes: the current-message byte, two 32-byte arrays at offsets 1 and 33,
        /// and the 32-bit flags at offset 65.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_indi_list
        {
            public byte curr_mess;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public byte[] indi_mode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public byte[] indi_mess;
            public uint flags;
        }

        /// <summary>
        /// Holds the state, the link-layer address and the handler as plain 32-bit numbers, and
        /// embeds the counter and tick structs after them.
        /// </summary>
        public struct t_master101_server_info
        {
            public UInt32 state;            // enum master101_server_state 
            public UInt32 ll_address;       // ll address
            public UInt32 asduReceivedHandler; // callback for asdu reception 
          public t_master101_server_counters counters;
            public t_master101_server_ticks ticks;
        }

        /// <summary>
        /// Has no MarshalAs size on delay, so the array length is not fixed by the layout and is
        /// set by whoever creates it.
        /// </summary>
        public struct t_delay_struct
        {
            [attrFieldDescription("Задержка")]
            public UInt16[] delay;
        }
    }
}
