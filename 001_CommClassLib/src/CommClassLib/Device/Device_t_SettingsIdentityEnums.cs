/*
 * Declares, inside the partial Device_t class, the fixed-layout settings blocks and the enums that
 * number, flag or label device settings and states. Every struct here marked with StructLayout
 * uses sequential order and one-byte packing, so its marshalled image is its fields laid end to
 * end with no padding, and inline arrays take a fixed SizeConst length. Most fields carry an
 * attrFieldObj attribute that ties a position in a block to a settings identifier. Identifiers
 * with the same name have different numbers in different enums. Several digital-channel structs
 * are variants of one block that differ only in which fields are present, and container structs
 * embed two such blocks. The bit-flag enums for 61850 report and GOOSE control blocks give each
 * member its own bit so that members can be combined with OR.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Net.Sockets;
using CommClassLib;
using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// Per-channel settings block for a digital channel. After the embedded cmds_func_sett_t,
        /// its fields carry enum_rxtx_dgtl_settings_identity values 9 (CHN_TYPE) through 18
        /// (ALLWD2EXE_COM), in rising order with none skipped, so declaration order matches
        /// identifier order.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct dgtl_ch_sett_t
        {
            /// <summary>
            /// Embedded inline, so its 26 bytes come first in the image, ahead of channel_type. The
            /// field itself has no tag; its own fields carry RELAYING_MASK, RX_OWN_USE, TX_OWN_USE,
            /// RELAYING_DIR and RELAYING_SHIFT.
            /// </summary>
            public cmds_func_sett_t cmds_func_sett;

            /// <summary>
            /// One byte, because ch_service_usage_t is byte-based. It uses the four-value enum in
            /// which 0 means CH_DISABLED, not the v29 variant.
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public ch_service_usage_t channel_type;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_PROTO)]
            public t_d_ch_proto channel_proto;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE)]
            public t_d_ch_coding_types channel_coding_type;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.LINE_TYPE)]
            public t_d_ch_line_types line_type;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC)]
            public t_d_ch_mstr_slv_conf mstr_slv_conf;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD)]
            public byte rx_add;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD)]
            public byte tx_add;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE)]
            public byte rx_add_opposite;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE)]
            public byte tx_add_opposite;

            /// <summary>
            /// Nine uint values, 36 bytes inline. The array must hold exactly 9 elements before the
            /// struct is marshalled, for example new uint[9], or Marshal.StructureToPtr rejects it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM)]
            public uint[] allwd2exe_com;
        }
        /// <summary>
        /// Same fields and order as dgtl_ch_sett_t, but without line_type (identifier 12). Every
        /// field after mstr_slv_conf therefore sits earlier by the size of t_d_ch_line_types, and a
        /// byte image of one struct cannot be read as the other.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct dgtl_ch_sett_t_part
        {
            public cmds_func_sett_t cmds_func_sett;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public ch_service_usage_t channel_type;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_PROTO)]
            public t_d_ch_proto channel_proto;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE)]
            public t_d_ch_coding_types channel_coding_type;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC)]
            public t_d_ch_mstr_slv_conf mstr_slv_conf;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD)]
            public byte rx_add;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD)]
            public byte tx_add;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE)]
            public byte rx_add_opposite;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE)]
            public byte tx_add_opposite;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM)]
            public uint[] allwd2exe_com;
        }
        /// <summary>
        /// Byte-based values: CH_DISABLED 0, CH_RX_TX 1, CH_TX 2, CH_RX 3.
        /// </summary>
        public enum ch_service_usage_t : byte
        {
            CH_DISABLED,
            CH_RX_TX,
            CH_TX,
            CH_RX
        }
        /// <summary>
        /// Has no CH_DISABLED, so each remaining name is one lower than in ch_service_usage_t:
        /// CH_RX_TX is 0 here but 1 there. A plain numeric cast from this enum to that one turns
        /// CH_RX_TX (0) into CH_DISABLED. Conversion must go by name or add 1.
        /// </summary>
        public enum ch_service_usage_t_v29 : byte
        {
            CH_RX_TX,
            CH_TX,
            CH_RX
        }
        /// <summary>
        /// Stored as a byte, with 0xFF (255) as CMDX_PROCESS_SCENARIO_NONE. Bytes 7 to 254 have no
        /// name, and casting one gives an unnamed enum value rather than an error.
        /// </summary>
        public enum cmds_process_scenario_t : byte
        {
            ALL_CMDS_AND_IMPACTS_BY_OR = 0,  //это основной режим работы
            CMDS_16_HF_CH_AND_16_DGTL_CH = 1,
            CMDS_16_DGTL_CH_AND_16_HF_CH = 2,
            DIGITAL_RX_TX = 3,
            HF_RX_TX = 4,
            RX_IMPACTS_TO_TX_IMPACTS = 5,
            GOOSE2OUT_IN2GOOSE_IMPACTS = 6,
            CMDX_PROCESS_SCENARIO_NONE = 0xFF
        }

        /// <summary>
        /// Implicit values 0, 1 and 2, whereas enumBITS_GlobalAlarmSett below holds masks 0x01 and
        /// 0x02. Numeric 1 is ALL_WARNINGS_WITHOUT_CHECK_BACK_BIT here but ALARM_BIT there, so the
        /// two enums are not interchangeable.
        /// </summary>
        public enum glbl_alarm_bits
        {
            ALL_DEV_FAULTS_WITHOUT_CHECK_BACK_BIT,
            ALL_WARNINGS_WITHOUT_CHECK_BACK_BIT,
            ALL_CH_FAULTS_WITHOUT_CHCK_BCK_BIT
        }

        /// <summary>
        /// The masks combine with OR: 0x03 means both ALARM_BIT and WARNING_BIT. The enum has no
        /// [Flags] attribute, so ToString on 3 yields "3" rather than both names.
        /// </summary>
        public enum enumBITS_GlobalAlarmSett
        {
            ALARM_BIT = 0x01,//координируется с битом в данной реализации с битом F_BIT_ALARM в Programmer.cs ,вывод в состояние ALARM КР1 
            WARNING_BIT = 0x02//координируется с битом в данной реализации с битом F_BIT_NG_LAMP  в Programmer.cs ,вывод в состояние NG_LAMP КР1 

        }
        /*Общие настройки*/
        public enum enum_one_for_all_settings_identity
        {
            /// <summary>
            /// CMDS_PROCESS_SCENARIO is 0 and GLOBAL_ALRM_SETT is 1 here. The same names are 3 and
            /// 4 in enum_common_settings_identity, 5 and 6 in enum_ccm, 13 and 14 in enum_erm, 15
            /// and 16 in enum_mm, 20 and 21 in enum_rxtx_dgtl and 26 and 27 in enum_rxtx_hf. An
            /// identifier number means something only together with its enum.
            /// </summary>
            CMDS_PROCESS_SCENARIO,
            GLOBAL_ALRM_SETT
        }
        /*Общие настройки*/
        public enum enum_common_settings_error_marker
        {
            /// <summary>
            /// NONE is 0, so a default-initialised marker reads as no error.
            /// </summary>
            NONE,
            DATA_LENGTH_NOTVALID,
            CRC_NOTVALID,
            ANOTHER_ERROR
        }
        public enum enum_common_settings_identity
        {
            /// <summary>
            /// Implicit numbering from 0: DEV_VERSION 0 through DEV_STATE 5.
            /// </summary>
            DEV_VERSION,
            FAULT_SCENARIO,
            LOCATION_DESC,
            CMDS_PROCESS_SCENARIO,
            GLOBAL_ALRM_SETT,
            DEV_STATE
        }
        public enum enum_ccm_settings_identity
        {
            /// <summary>
            /// Starts at 1, so 0 has no name. LOCATION_IN_CBNT is 3, RESERVE 4,
            /// CMDS_PROCESS_SCENARIO 5 and EXT_KEY_ASSIGNMENT 9.
            /// </summary>
            DEV_VERSION = 1,
            FAULT_SCENARIO,
            LOCATION_IN_CBNT,
            RESERVE,
            CMDS_PROCESS_SCENARIO,
            GLOBAL_ALRM_SETT,
            DEV_STATE,
            ALARM_RELAY,
            EXT_KEY_ASSIGNMENT
        }
        public enum enum_erm_settings_identity
        {
            /// <summary>
            /// DEV_TYPE through PROFILE_EXE_PA run from 1 to 6. The explicit FAULT_SCENARIO = 9
            /// leaves 7 and 8 unnamed, and numbering continues from there: LOCATION 10, RESERVE 11,
            /// DEVSTATE 12, CMDS_PROCESS_SCENARIO 13, GLOBAL_ALRM_SETT 14.
            /// </summary>
            DEV_TYPE = 1,
            RELAY_ON_DELAY,
            RELAY_OFF_DELAY,
            DEV_VERSION,
            SELFTEST_PERIOD,
            PROFILE_EXE_PA,
            FAULT_SCENARIO = 9,
            LOCATION,
            RESERVE,
            DEVSTATE,
            CMDS_PROCESS_SCENARIO,
            GLOBAL_ALRM_SETT
        }
        public enum enum_mm_settings_identity
        {
            /// <summary>
            /// DEV_TYPE through PROFILE_EXE_PA run from 1 to 8. FAULT_SCENARIO_DESC = 11 leaves 9
            /// and 10 unnamed. MmPartSettingsV1 uses identifiers 1 to 5 for its fields.
            /// </summary>
            DEV_TYPE = 1,
            KEY_ANTIBOUNCE,
            KEY_LOCK_PERIOD,
            UPASK_INPUT_ANTIBOUNCE,
            UPASK_INPUT_LOCK_PERIOD,
            KEY_STATE,
            DEV_VERSION,
            PROFILE_EXE_PA,
            FAULT_SCENARIO_DESC = 11,
            LOCATION_DESC,
            RESERVE,
            DEVSTATE,
            CMDS_PROCESS_SCENARIO,
            GLOBAL_ALRM_SETT
        }
        public enum enum_lpa_work_manager_identity
        {
            /// <summary>
            /// Values 1 through 8, from U_LF_COEFF_1 to LF_VERSION. The trailing comma adds no
            /// member.
            /// </summary>
            U_LF_COEFF_1 = 1,
            U_LF_COEFF_2,
            I_LF_COEFF,
            I_LF_COEFF_0,
            U_IN_COEFF,
            U_IN_COEFF_0,
            DDS_FREQ,
            LF_VERSION,
        }
        public enum enum_lpa_work_manager_hwrp_identity
        {
            /// <summary>
            /// Values 1 and 2. The 0 value has no name.
            /// </summary>
            I_LPA_COEFF = 1,
            U_LPA_COEFF
        }
        public enum SavedSettingModules
        {
            /// <summary>
            /// Explicit values 0 to 12 with no gaps, one per module.
            /// </summary>
            SETTINGS_MODULE_NETWORK = 0,
            SETTINGS_MODULE_KEYS = 1,
            SETTINGS_MODULE_GOOSE_PUB = 2,
            SETTINGS_MODULE_SERVER61850_COMMON = 3,
            SETTINGS_MODULE_SERVER61850_REPORTS = 4,
            SETTINGS_MODULE_COMTRADE = 5,
            SETTINGS_MODULE_60870_101 = 6,
            SETTINGS_MODULE_60870_104 = 7,
            SETTINGS_MODULE_NTP = 8,
            SETTINGS_MODULE_PTP = 9,
            SETTINGS_MODULE_NMEA = 10,
            SETTINGS_MODULE_MODEL_ELEMENTS = 11,
            SETTINGS_MODULE_VIRTOUT = 12,
        }

        /// <summary>
        /// Fields carry enum_mm_settings_identity values 1 to 5 in declaration order. After
        /// mm_type, the four arrays take 9 + 9 + 8 + 8 = 34 bytes with no padding: the key arrays
        /// have 9 entries and the UPASK input arrays have 8.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct MmPartSettingsV1
        {
            [attrFieldObj(enum_mm_settings_identity.DEV_TYPE)]
            public t_mm_type_enum mm_type;

            /// <summary>
            /// As with every ByValArray here, the array must be allocated at its SizeConst length
            /// before marshalling, for example new byte[9] for this one and new byte[8] for the
            /// UPASK arrays.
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
        }
        //настройки РС КЦ 1.0 новые
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct RelaySpiPartSettingsV1
        {
            /// <summary>
            /// Both delay tables are declared as arrays of ushort arrays, and the attribute fixes
            /// only the outer length, 32.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0)]
            public ushort[][] relay_on_delay_ms;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0)]
            public ushort[][] relay_off_delay_ms;

            /// <summary>
            /// A single byte, so by its type the period ranges from 0 to 255.
            /// </summary>
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS)]
            public byte relay_self_test_period_ms;

        }

        /// <summary>
        /// Implicit values 0 to 5. The struct below uses this enum as its desc field.
        /// </summary>
        public enum RelayDriverStates_Desc
        {
            bRelay_state,
            relay_on_cnt,
            relay_off_cnt,
            relay_flags,
            bCoil_state,
            self_test_relay_alarm,
        }

        /// <summary>
        /// Pairs a RelayDriverStates_Desc member with two integer indices. A default instance is
        /// bRelay_state with index_i and index_j both 0.
        /// </summary>
        public struct RelayDriverStates_Desc_struct
        {
            public RelayDriverStates_Desc desc;
            public int index_i;
            public int index_j;
        }

        /// \brief  Структура для хранения настроек кабельного приемопередатчика 
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct RxTxHfPartSettingsV3
        {

            /// <summary>
            /// The byte layout follows declaration order, not identifier value: tx_com_flags_drtn
            /// (TX_COM_FLAGS_DRTN, 47) sits before transmission_level (15). Leaving out the two
            /// F_PLAN_NbrTypeDef fields, the sizes sum to 64+4+4+1+64+1+1+1+1+4+1+1 = 147 bytes.
            /// This first array holds 64 one-byte priorities.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO)]
            public byte[] tx_com_prio;

            /// <summary>
            /// Both frequencies are 4-byte unsigned values, so neither can hold a negative number.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_TX)]
            public uint frequency_tx;

            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_RX)]
            public uint frequency_rx;

            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_TRESHOLD)]
            public byte guard_treshold;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN)]
            public byte[] tx_com_flags_drtn;

            [attrFieldObj(enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL)]
            public byte transmission_level;

            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX)]
            public F_PLAN_NbrTypeDef frequency_plan_tx;

            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX)]
            public F_PLAN_NbrTypeDef frequency_plan_rx;

            [attrFieldObj(enum_rxtx_hf_settings_identity.CHANNEL_TYPE)]
            public byte ch_type;

            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN)]
            public byte guard_margin_warn;

            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT)]
            public byte guard_margin_fault;

            /// <summary>
            /// The only floating-point field in the block, 4 bytes. With one-byte packing it
            /// follows guard_margin_fault with no gap.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL)]
            public float rx_guard_pow_sense_lvl;

            [attrFieldObj(enum_rxtx_hf_settings_identity.PRG_ATT)]
            public byte rx_prg_att;

            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY)]
            public byte rxtx_mode_key;
        }

        /// <summary>
        /// Each member is a separate bit from 1 &lt;&lt; 0 to 1 &lt;&lt; 6 (1 to 64), and all seven
        /// together give 127. There is no [Flags] attribute, so ToString on a combination prints
        /// the number.
        /// </summary>
        public enum START_COND_RCB_61850  // Флаги запуска работы ф-и ReportCB (RCB)
        {
            /// Buffered flag available in RCB
            SERVER61850_RCB_FLAG_BUFFERED = 1 << 0,
            /// Dataset has hierarchy(LogicalDevice/LogicalNode.MMS_Item) and RCB flag available in RCB
            /// otherwise dataset doesn't have hierarchy (dataset name only) and RCB flag not available in RCB
            /// RCB flag "dataset has hierarchy" works only for non predef datasets
            /// for predef ones it should be always true
            SERVER61850_RCB_FLAG_DS_HIERARCHY = 1 << 1,
            /// Data Reference (attribute names) are available in reports
            SERVER61850_RCB_FLAG_DS_ATTRIBUTES = 1 << 2,
            /// Data Reference (object names) are available in reports
            SERVER61850_RCB_FLAG_DS_OBJECTS = 1 << 3,
            /// Configurable dataset available in RCB
            SERVER61850_RCB_FLAG_CONFIGURABLE_DS = 1 << 4,
            /// Unused
            SERVER61850_RCB_FLAG_UNUSED = 1 << 5,
            /// Data values are allowed in report
            SERVER61850_RCB_FLAG_CONFIGURABLE_DS_DATA = 1 << 6,
        }
        /// <summary>
        /// Bits 1, 2, 4, 8 and 16. For example, data change plus integrity is 1 | 8 = 9, and all
        /// five together give 31.
        /// </summary>
        public enum TRG_OPTS_61850  // битовое поле параметра TrgOps служит для указания условий отправки отчета
        {
            /// Data-change
            TRG_OPT_DATA_CHANGED = 1 << 0,
            /// Quality-change
            TRG_OPT_QUALITY_CHANGED = 1 << 1,
            /// Data-update
            TRG_OPT_DATA_UPDATE = 1 << 2,
            /// Integrity report by period
            TRG_OPT_INTEGRITY = 1 << 3,
            /// General interrogation request via client
            TRG_OPT_GI = 1 << 4
        }
        /// <summary>
        /// Bits 0 to 7 fill exactly one byte: RPT_OPT_CONF_REV is 128 and all eight together give
        /// 255.
        /// </summary>
        public enum RPT_OPTS_61850   // битовое поле параметра RptOpts служит для указания содержимого отправляемого репорта
        {
            /// Send sequence number
            RPT_OPT_SEQ_NUM = 1 << 0,
            /// Send time of entry
            RPT_OPT_TIME_STAMP = 1 << 1,
            /// Send reason of inclusion
            RPT_OPT_REASON_FOR_INCLUSION = 1 << 2,
            /// Send dataset
            RPT_OPT_DATA_SET = 1 << 3,
            /// Send data-reference (object-name) (in each entry)
            RPT_OPT_DATA_REFERENCE = 1 << 4,
            /// Send buffer overflow
            RPT_OPT_BUFFER_OVERFLOW = 1 << 5,
            /// Send EntryID (unique for each entry and incremented on each report)
            RPT_OPT_ENTRY_ID = 1 << 6,
            /// Send ConfRev
            RPT_OPT_CONF_REV = 1 << 7
        }
        /// <summary>
        /// Bits 1, 2, 4, 8 and 16, combined with OR like the other option enums.
        /// </summary>
        public enum START_COND_GCB_61850 // Флаги запуска работы ф-и GCB
        {
            /// GCB is enabled, must not be set for validation
            SERVER61850_PUB_GCB_FLAG_ENABLED = 1 << 0,
            /// GCB has external application
            SERVER61850_PUB_GCB_FLAG_OBJECT = 1 << 1,
            /// GCB has tagged VLAN
            SERVER61850_PUB_GCB_FLAG_USEVLAN = 1 << 2,
            /// GCB has dynamic dataset
            SERVER61850_PUB_GCB_FLAG_USE_DYNAMIC_DS = 1 << 3,
            /// unused
            SERVER61850_PUB_GCB_FLAG_UNUSED = 1 << 4
        }

        /// \brief  Структура для хранения настроек кабельного приемопередатчика 
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct RxTxDgtlPartSettingsV3
        {
            /// <summary>
            /// Two dgtl_ch_sett_t_part blocks sit inline, so this struct is twice that block's
            /// size. The array must be new dgtl_ch_sett_t_part[2] before marshalling. Its CHN_TYPE
            /// tag is the same identifier carried by channel_type inside each element.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public dgtl_ch_sett_t_part[] by_channel;
        }

        /// \brief  Структура для хранения настроек кабельного приемопередатчика 
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct RxTxDgtlPartSettingsV4
        {
            /// <summary>
            /// Same shape as the V3 settings, but its elements are dgtl_ch_sett_t_part_v4. Each
            /// such element ends in com_drtn and 18 reserve bytes instead of the 36-byte
            /// allwd2exe_com.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public dgtl_ch_sett_t_part_v4[] by_channel;
        }

        /// \brief  Структура для хранения калибровочных настроек кабельного приемопередатчика 
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct RxTxHfPartHWRParametersV1
        {
            /// <summary>
            /// Neither field carries an attrFieldObj tag. TX calibration comes first in the byte
            /// image and RX calibration second.
            /// </summary>
            public rxtx_hf_tx_calib_t tx_calib;
            public rxtx_hf_rx_calib_t rx_calib;
        }


        /* harware parameters for PEF2256 Device */
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct RxTxDgtlPef2256PartHWRParametersV1
        {
            /// <summary>
            /// Two line-type bytes, the same count as by_channel in the V3 and V4 settings, whose
            /// per-channel blocks have no line_type field.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.LINE_TYPE)]
            public byte[] ch_types;
        }

        public delegate void NameUpdatedDataSets(Device_t device, int ds_index); // определение метода для переименовния DataSet по событию

        public delegate void UpdateDataSetsOnUI(Device_t device); // определение метода для обновления значений Datasetов на ui    
        public enum hardware_version_enum
        {
            HWRendition, //0 - 'O'
            HWVersion,   //1 - '1.0'
        }
        // events
        /// <summary>
        /// Информация о всех измерения одного event, если есть
        /// </summary>
        public struct dev_info_where_events_from
        {
            /// <summary>
            /// минимальный индекс события в текущем устройстве
            /// </summary>
            public int min_index;
            /// <summary>
            /// максимальный индекс события в текущем устройстве
            /// </summary>
            public int max_index;
            /// <summary>
            /// строка с информацией об устройстве 
            /// </summary>
            public string dev_info_for_event;
            /// <summary>
            /// имя файла с которого будет считываться dev_info_for_event в последствии
            /// </summary>
            public string filename;
        }
        public enum SysPwrCntrlState_Desc // Текущие данные системного монитора напряжения
        {
            VOLTAGE_IN_MV,  // напряжение VP3v3
            STATE
        }
        /// <summary>
        /// PWR_UNDEF is 0, so a default value is undefined. Warnings run LOW (2) then HIGH (3), but
        /// faults run HIGH (4) then LOW (5). Mapping a warning to its fault by adding 2 would
        /// therefore swap sides: WARN_LOW 2 + 2 = 4 = FAULT_HIGH.
        /// </summary>
        public enum SysPwrState_TypeDef  // Состояние системного монитора напряжения
        {
            PWR_UNDEF,              // неопределенное состояние
            PWR_OK,                 // Нормальное состояние
            PWR_WARN_LOW,           // предупредительное состояние,напряжение меньше рабочего
            PWR_WARN_HIGH,           //предупредительное состояние,напряжение больше рабочего
            PWR_FAULT_HIGH, //напряжение больше нормы
            PWR_FAULT_LOW, //напряжение меньше нормы
        }
        public enum enum_eth_comm_identity
        {
            /// <summary>
            /// Values 0, 1 and 2.
            /// </summary>
            IP = 0,
            GW,
            MASK
        }
        public enum enum_profile_exe_pa_identity
        {
            /// <summary>
            /// Starts at 1: DESC 1, BIT_MASK 2, RESERVE 3.
            /// </summary>
            DESC = 1,
            BIT_MASK,
            RESERVE
        }
        public enum enum_fpa_identity
        {
            /// <summary>
            /// Values 1 to 4.
            /// </summary>
            FPA_INDI_SCENARIO = 1,
            CMDS_CS_INDI_ROUTE,
            FAULT_CURRENT,
            LOAD_CURRENT
        }
        /// <summary>
        /// Byte-based, with 26 members numbered 0 to 25. Unlike the HF enum it starts at 0. The
        /// channel block fields use 9 (CHN_TYPE) to 18 (ALLWD2EXE_COM), cmds_func_sett_t uses 2, 5,
        /// 6, 7 and 8, and COM_DRTN is 24.
        /// </summary>
        public enum enum_rxtx_dgtl_settings_identity : byte
        {
            DEV_VERSION = 0,
            LOCATION,
            RELAYING_MASK,
            SHOW_RETRANSL_CMD,
            TRANSL_DIR,
            RX_OWN_USE,
            TX_OWN_USE,
            RELAYING_SHIFT,
            RELAYING_DIR,
            CHN_TYPE,
            CHN_PROTO,
            CHN_CODING_TYPE,
            LINE_TYPE,
            MSTR_SLV_CONFC,
            RX_ADD,
            TX_ADD,
            RX_ADD_OPPOSITE,
            TX_ADD_OPPOSITE,
            ALLWD2EXE_COM,
            RESERVE,
            CMDS_PROCESS_SCENARIO,
            GLOBAL_ALRM_SETT,
            DEV_STATE,
            FAULT_SCENARIO,
            COM_DRTN,
            COM_DRTN_CRC
        }
        public enum enum_rxtx_hf_settings_identity
        {
            /// <summary>
            /// Starts at 1 and runs without gaps up to DSP_SETTINGS_STRUCT, which is 29. The
            /// explicit 31 leaves 30 unnamed, and numbering then continues to CHANNEL_TYPE_2 at 50.
            /// CHN_TYPE1 to CHN_TYPE4 (5 to 8), CHANNEL_TYPE (19) and CHANNEL_TYPE_1/_2 (49, 50)
            /// are all distinct identifiers.
            /// </summary>
            DEV_VERSION = 1,
            COMMAND_TX_PRIO,
            FAULT_SCENARIO,
            LOCATION,
            CHN_TYPE1,
            CHN_TYPE2,
            CHN_TYPE3,
            CHN_TYPE4,
            FREQUENCY_TX,
            FREQUENCY_RX,
            GUARD_TRESHOLD,
            COMMAND_DURATION,
            COMMAND_TYPE,
            COMMAND_LONG,
            TRANSMISSION_LEVEL,
            FREQ_PLAN_NUM,
            FREQ_PLAN_FUNC,
            DURATION_DELAY,
            CHANNEL_TYPE,
            CMD_ENA,
            GUARD_MARGIN_WARN,
            GUARD_MARGIN_FAULT,
            GUARD_POW_SENSE_LVL,
            PRG_ATT,
            RESERVE,
            CMDS_PROCESS_SCENARIO,
            GLOBAL_ALRM_SETT,
            DEV_STATE,
            DSP_SETTINGS_STRUCT,
            DSP_SETTINGS_RX_STRUCT = 31,
            RX_FREQ_SHIFT,
            RX_DDS_PHASE_REG0CORR,
            RX_DDS_PHASE_REG2CORR,
            DSP_SETTINGS_TX_STRUCT,
            TX_FREQ_SHIFT,
            TX_DDS_PHASE_REG0CORR,
            TX_DDS_PHASE_REG2CORR,
            TX_SCALE_I,
            TX_SCALE_Q,
            PERM_GUARD_MARGIN_DROP,
            GUARD_MARGIN,
            RX_COM_FLAG_SET,
            FREQUENCY_PLAN_TX,
            FREQUENCY_PLAN_RX,
            RX_TX_MODE_KEY,
            TX_COM_FLAGS_DRTN,
            FREQ_PLAN_NUM_DISP,
            CHANNEL_TYPE_1,
            CHANNEL_TYPE_2
        }
        /// <summary>
        /// Three 8-byte masks plus two single bytes give 26 bytes. Each mask has 64 bit positions,
        /// 0 to 63. relaying_dir (RELAYING_DIR, 8) is declared before relaying_shift
        /// (RELAYING_SHIFT, 7), so byte order and identifier order differ here.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct cmds_func_sett_t
        {
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RELAYING_MASK)]
            public ulong relaying_mask;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_OWN_USE)]
            public ulong rx_own_use_mask;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_OWN_USE)]
            public ulong tx_own_use_mask;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RELAYING_DIR)]
            public byte relaying_dir;

            /// <summary>
            /// Signed, so the shift ranges from -128 to 127, while relaying_dir is unsigned.
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT)]
            public sbyte relaying_shift;
        }

        /// <summary>
        /// Byte-based values 0 to 3. EXT_KEY_NONE is 0 and is the default.
        /// </summary>
        public enum ext_key_assgnmt_t : byte
        {
            EXT_KEY_NONE = 0,
            EXT_KEY_CABINET_DOOR,
            EXT_KEY_MANAGEMENT,
            EXT_KEY_GOOSE_ENABLE
        }

        /// <summary>
        /// Byte-based values 0 to 9. V7 to V10 take 6 to 9.
        /// </summary>
        public enum alarm_relay_scenario_t : byte
        {
            ANY_FAULT = 0,    // амя расширенного функционала для модулей питания и для системного модуля
            ANY_WARNING,        // амя расширенного функционала для модулей питания и для системного модуля
            TX_CMD,             // добавлено для алгоритмов ERM/ERC - сигнальное реле предупередит о выдаче в обратное плечо оптического канала управляющего сигнала, если не сработает постоянное реле (L3)
            RX_CMD,             // добавлено для алгоритмов ERM/ERC - сигнальное реле предупередит о приеме по оптоканалу управляющего сигнала, если не сработает постоянное реле (L2)   
            ANY_CMD,            // добавлено для алгоритмов ERC - сигнальное реле предупередит о выдаче в обратное плечо или приеме по оптоканалу управляющего сигнала, если не сработает постоянное реле (L2 или L3)
            RX_DISABLE,         // добавлено для алгоритмов ERC - сигнальное реле предупередит о выводе из обслуживания канала оптоканала управляющего сигнала, если на постоянном реле стоит условие срабатывания reaction_on_rx_blocking
            V7,
            V8,
            V9,
            V10
        }
        /// <summary>
        /// Has the same leading fields as dgtl_ch_sett_t, including line_type. In place of the
        /// 36-byte allwd2exe_com it ends with com_drtn and an 18-byte reserve, and neither of those
        /// carries an attrFieldObj tag.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct dgtl_ch_sett_t_3
        {
            public cmds_func_sett_t cmds_func_sett;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public ch_service_usage_t channel_type;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_PROTO)]
            public t_d_ch_proto channel_proto;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE)]
            public t_d_ch_coding_types channel_coding_type;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.LINE_TYPE)]
            public t_d_ch_line_types line_type;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC)]
            public t_d_ch_mstr_slv_conf mstr_slv_conf;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD)]
            public byte rx_add;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD)]
            public byte tx_add;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE)]
            public byte rx_add_opposite;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE)]
            public byte tx_add_opposite;

            public rxtx_d_ch_com_drtn_flags_t com_drtn;
            /// <summary>
            /// Must be allocated as new byte[18] before marshalling.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
            public byte[] reserve;
        }

        /// <summary>
        /// undef is -1, and none takes 0 by implicit numbering. So default(ds_binding_to_cb_types)
        /// is none, not undef. The rest follow as rigid_link 1, with_ld_and_ds_num 2, ds_only 3 and
        /// ds_only_with_def_num 4.
        /// </summary>
        public enum ds_binding_to_cb_types
        {
            undef = -1, //--
            none, //-
            rigid_link, // жесткая связь
            with_ld_and_ds_num, // облегчённая связь
            ds_only, // DataSet name без указания LD/DataSet num
            ds_only_with_def_num, // DataSet name + DataSet num без указания LD
        }
        /// <summary>
        /// Stands to dgtl_ch_sett_t_3 as dgtl_ch_sett_t_part stands to dgtl_ch_sett_t: the same
        /// fields without line_type, so com_drtn and reserve shift earlier by that field's size.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte))]
        public struct dgtl_ch_sett_t_part_v4
        {
            public cmds_func_sett_t cmds_func_sett;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public ch_service_usage_t channel_type;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_PROTO)]
            public t_d_ch_proto channel_proto;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE)]
            public t_d_ch_coding_types channel_coding_type;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC)]
            public t_d_ch_mstr_slv_conf mstr_slv_conf;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD)]
            public byte rx_add;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD)]
            public byte tx_add;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE)]
            public byte rx_add_opposite;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE)]
            public byte tx_add_opposite;

            public rxtx_d_ch_com_drtn_flags_t com_drtn;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
            public byte[] reserve;
        }

        /// <summary>
        /// Has no StructLayout attribute, so it gets the default sequential layout and packing.
        /// Every field here still starts at an even offset (0, 256, 288, 320, 352), so no padding
        /// appears and the marshalled size is 256 + 32 + 32 + 32 + 64 = 416 bytes. cmd_count holds
        /// 128 entries and every other array holds 32.
        /// </summary>
        public struct TestResults_t
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public ushort[] cmd_count;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] mean_time;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] min_time;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] max_time;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public ushort[] missed_cmd;
        }

        public enum enum_iec101_settings_identity
        {
            /// <summary>
            /// Values 0 to 4.
            /// </summary>
            ADDR = 0,
            DATA_LINK_ADDR,
            COMMON_ADDR,
            OBJECT_ADDR,
            CAUSE_TRANSMISSION
        }

        public enum lpa_state_e
        {
            /// <summary>
            /// Values 0 to 4. A default value is LPA_OFF_AFTER_FAULT, because it is 0.
            /// </summary>
            LPA_OFF_AFTER_FAULT = 0,
            LPA_TRIES_TO_TURN_ON,
            LPA_CHECKS_STATE_AFTER_FAULT,
            LPA_OK,
            LPA_WARN
        }

        /// <summary>
        /// Unlike the packed settings blocks, it declares no layout or packing and holds a string
        /// reference. In a default instance, firmware_version is null.
        /// </summary>
        [Serializable]
        public struct SingleSettingsWithType
        {
            public Controlle61850_DeviceTypes subdev_type;
            public string firmware_version;
            public Settings_61850_t settings;
        }
    }
}
