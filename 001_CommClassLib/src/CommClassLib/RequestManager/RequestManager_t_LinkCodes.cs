/*
 * Numeric codes for the PC-to-device exchange. Defs61850_2 holds public enums for file, command,
 * address, log and interface identifiers. The partial RequestManager_t holds nested enums and
 * constants for request addresses, reply types, status values, timeouts and the access-control
 * protocol. Several members are defined by casting another enum's member, so they are compile-time
 * aliases that follow their source. Nested types and constants without a modifier are private to
 * RequestManager_t, so only its partial parts can use them.
 */
namespace CommClassLib.RequestManager
{
    /// <summary>
    /// Коды протокола ПК - устройство МЭК 61850 (поля addr/param кадра comm_client.pc2device_frame)
    /// </summary>
    public static class Defs61850_2
    {
        /// <summary>
        /// Идентификаторы читаемых файлов (addr при type = FILE_REQUEST)
        /// </summary>
        public enum fileId : ushort
        {
            /// <summary>
            /// Values fill a 16-bit addr field. Every member has an explicit value, so declared
            /// order does not matter: the test-mode entries 0x12 to 0x14 come after 0x30 to 0x36.
            /// </summary>
            FILEID_BI2_SETTINGS = 0x30,
            FILEID_SUBSTITUTION = 0x31,
            FILEID_62351SUBS_COLL = 0x32,
            FILEID_UPDATE_FIRMWARE_INFO = 0x33,
            FILEID_STATISTICS = 0x34,
            FILEID_PROT_104_SETTINGS = 0x35,
            FILEID_SERVER_ANALOG_SIGNALS = 0x36,
            FILEID_TEST_MODE = 0x12,
            FILEID_TEST_MODE_SIM_PUB = 0x13,
            FILEID_TEST_MODE_SIM_RCV = 0x14,
        }

        public enum fileId_context : ushort
        {
            FILEID_SERVER = 0x37,
            /// <summary>
            /// This reuses fileId.FILEID_STATISTICS, so both enums name 0x34. FILEID_SERVER takes
            /// 0x37, the value after the last fileId entry, 0x36.
            /// </summary>
            FILEID_STATISTICS = (ushort)fileId.FILEID_STATISTICS,
        }

        public enum fileSubId_server : ushort
        {
            FILESUBID_SERVER_IMITATE_STATUS = 1,
        }

        /// <summary>
        /// Команды (addr при type = 0x8C)
        /// </summary>
        public enum command_type : ushort
        {
            COMMAND_TYPE_61850_SERVER_TEST_SET = 0x40,
            COMMAND_TYPE_61850_SERVER_TEST_CLEAR = 0x41,
            COMMAND_TYPE_61850_SERVER_SIM_PUB_SET = 0x42,
            COMMAND_TYPE_61850_SERVER_SIM_PUB_CLEAR = 0x43,
            COMMAND_TYPE_61850_CLIENT_SIM_RCV_WRITE = 0x44,
            COMMAND_TYPE_61850_CLIENT_SIM_RCV_CLEAR = 0x45,
        }

        /// <summary>
        /// Адреса узлов устройства
        /// </summary>
        public enum device_addrs : byte
        {
            /// <summary>
            /// The enum is byte-based, so each address fits a single byte of the frame.
            /// </summary>
            BRIDGE = 0x21,
            DEV_ADDR_CLOUD = 0xC0,
        }

        /// <summary>
        /// Журналы состояния (addr при type = LOG_REQUEST_EXT)
        /// </summary>
        public enum device_logs_types : ushort
        {
            LOG_T_STATE_MCU_COMM = 1,
            LOG_T_STATE_MCU_I2C_IO = 2,
            LOG_T_STATE_MCU_BI2_CMN = 3,
            LOG_T_STATE_MCU_BI2_SRV = 4,
            LOG_T_STATE_IEC60870_MASTER = 5,
            LOG_T_STATE_TIME_SRC_GNSS = 6,
            LOG_T_STATE_NTP = 7,
            /// <summary>
            /// Explicit values let source order differ from numeric order, which is why 10 stands
            /// between 7 and 9 here.
            /// </summary>
            LOG_T_STATE_BD_DEVIECES = 10,       // запрашивается при чтении версии (read_fw_version)
            LOG_T_STATE_RS485 = 9,
            LOG_T_STATE_RS232_M = 11,
            LOG_T_STATE_TIME_SRC_PPS = 12,
            LOG_T_STATE_ETH_PHY = 13,
        }

        public enum INTERFACE_STAT : ushort
        {
            /// <summary>
            /// These values overlap device_logs_types, where 13 is also LOG_T_STATE_ETH_PHY. The
            /// enums are separate types, and converting between them takes a cast.
            /// </summary>
            INTERFACE_STAT_NET_CONFIG = 13,
            INTERFACE_STAT_NET_ETH1_DIAG = 14,
            INTERFACE_STAT_NET_ETH2_DIAG = 15,
            INTERFACE_STAT_NET_SFP_DIAG = 16,
        }
    }

    public partial class RequestManager_t
    {
        /// <summary>
        /// Адреса чтения и команды протокола 61850
        /// </summary>
        public enum CmdType_t : ushort
        {
            PC_PROTO_REQ_READ = 0x00,
            /// <summary>
            /// These request addresses reuse fileId values, so PC_PROTO_CMD_REQ_SETTINGS equals
            /// 0x30. The install begin, install end and save commands take 0x50 to 0x52.
            /// </summary>
            PC_PROTO_CMD_REQ_SETTINGS = (ushort)Defs61850_2.fileId.FILEID_BI2_SETTINGS,
            PC_PROTO_CMD_REQ_INSTALL_SUBSCRIBES_EXISTS = (ushort)Defs61850_2.fileId.FILEID_SUBSTITUTION,
            PC_PROTO_CMD_REQ_CMD_DESCR_EXISTS = (ushort)Defs61850_2.fileId.FILEID_62351SUBS_COLL,
            PC_PROTO_CMD_REQ_FIRMWARE_VER = (ushort)Defs61850_2.fileId.FILEID_UPDATE_FIRMWARE_INFO,
            PC_PROTO_CMD_INSTALL_SUBSCRIBES_BEGIN = 0x50,
            PC_PROTO_CMD_INSTALL_SUBSCRIBES_END = 0x51,
            PC_PROTO_CMD_CONTEXT_SAVE = 0x52,
        }

        public enum AddrReadType_t : ushort
        {
            PC_PROTO_REQ_READ_SETTINGS_61850_LINK_TEST = 0x38,
        }

        public enum DebugAddr_t : ushort
        {
            PC_PROTO_REQ_DEBUG_ADDR_EMPTY_OUTPUT_STREAM = 0,
        }

        /// <summary>
        /// Номера типов настроек для чтения (param при чтении FILEID_BI2_SETTINGS)
        /// </summary>
        public enum BI2_settings_req_id : ushort
        {
            /// <summary>
            /// SETTINGS_TYPE_61850_SERVER_CTX is an alias of SETTINGS_TYPE_ALL, so both equal 0 and
            /// ToString on 0 may return either name; compare these by value, not by name.
            /// SETTINGS_TYPE_MODE takes its number from Device_t.BI2_settings_types.
            /// </summary>
            SETTINGS_TYPE_ALL = 0,
            SETTINGS_TYPE_MODE = (ushort)CommClassLib.Device.Device_t.BI2_settings_types.SETTINGS_TYPE_CONFIG,
            SETTINGS_TYPE_61850_SERVER_CTX = SETTINGS_TYPE_ALL,
        }

        public enum ASN1 : byte
        {
            /// <summary>
            /// These are byte-sized tags; 0x02 and 0x1A are the ASN.1 universal tags for INTEGER
            /// and VisibleString.
            /// </summary>
            TAG_ASN1_INTEGER = 0x02,
            TAG_ASN1_VISIBLE_STRING = 0x1A,
            TAG_ASN1_RELALIVE_TIME = 0x30,
        }

        /// <summary>
        /// Тип ответа устройства (поле type) в процедурах загрузки, журналов и часов
        /// </summary>
        enum t_req_res_type : byte
        {
            /// <summary>
            /// Codes for the type field of a device reply. 0x87 and 0x88 also appear in
            /// t_dboot_DEV2PC, so a raw reply byte is read with the enum of the procedure in
            /// progress.
            /// </summary>
            res_get_logs = 0x00,
            res_req_clock = 0x02,
            res_FlashData = 0x80,
            res_write_param = 0x81,
            res_FlashAddrSetup = 0x87,
            res_IMok = 0x88,
            res_get_events = 0x96,
            res_get_test_events = 0x97,
        }

        enum t_write_param_req_type : byte
        {
            w_p_status_com_command = 5,
        }

        enum t_dboot_DEV2PC : byte
        {
            read_flash_memory_size = 0x85,
            read_flash_memory_addr = 0x87,
            get_current_exe_area = 0x88,
            boot_begin = 0x83,
            get_current_exe_version = 0x8E,
        }

        enum t_dboot_PC2DEV : byte
        {
            read_fw_mem = 0x80,
        }

        enum t_PC2DEV : byte
        {
            disconn = 0x27,
            login = 0x2B,
            /// <summary>
            /// 0x8C is the same number as DefFrmTip_set below.
            /// </summary>
            set_set = 0x8C,
        }

        enum ver_frmwr_stage : byte
        {
            /// <summary>
            /// Success is 5 and failure 6 here, as in e_comm_answ_state and t_answ_state, but each
            /// is its own type.
            /// </summary>
            DEV_FWV_OK = 5,
            DEV_FWV_ERROR = 6,
        }

        enum e_req_answ_state : byte
        {
            REMS_ERR_OK = 0,
        }

        enum e_comm_answ_state : byte
        {
            RESERVE_OK = 5,
            RESERVE_TIMEOUT = 6,
        }

        enum t_answ_state : byte
        {
            exec_state_ok = 5,
            wrong_state = 6,
        }

        enum t9_t_commands : byte
        {
            t9c_comm = 0x09,
        }

        enum normal_work_mode : byte
        {
            start_test_mode = 1,
            end_test_mode_ok = 2,
            end_test_mode_fail = 3,
        }

        enum t26_t_commands : byte
        {
            t26c_activate = 0x26,
            /// <summary>
            /// 0x27 is also t_PC2DEV.disconn.
            /// </summary>
            t26c_write_one_dev_settings = 0x27,
        }

        enum t_erm_device_name : byte
        {
            ERM = 1,
        }

        enum write_to_dev_bit_mean : byte
        {
            /// <summary>
            /// This is a single bit tested with a mask: for a byte 0x03, 0x03 &amp; 0x01 is
            /// nonzero, so the flag is set.
            /// </summary>
            write_flg = 0x01,
        }

        /// <summary>
        /// Timeouts in milliseconds, named after their values.
        /// </summary>
        const int TIMEOUT_MSEC_400 = 400;
        const int TIMEOUT_MSEC_1000 = 1000;
        const int TIMEOUT_MSEC_1600 = 1600;

        /// <summary>
        /// Протокол СКУД (PACS): типы запросов, ответов и ошибок
        /// </summary>
        enum req_prot_PACS_req_type : byte
        {
            /// <summary>
            /// Request codes run from 0x50 to 0x68 with gaps. The reply codes in the MSTR and PACS
            /// answer enums run from 0x70 to 0x78 and do not overlap them.
            /// </summary>
            PACS_REQ_LOGIN = 0x50,
            PACS_REQ_LOGOUT = 0x51,
            PACS_REQ_CREATE_USER = 0x54,
            PACS_REQ_EDIT_USER = 0x55,
            PACS_REQ_DELETE_USER = 0x56,
            PACS_REQ_DB_RESTORE = 0x57,
            PACS_REQ_GET_USERS = 0x58,
            PACS_REQ_GET_EVENT = 0x60,
            PACS_REQ_CLEAR_LOG = 0x61,
            PACS_REQ_GET_LOG_INFO = 0x62,
            PACS_REQ_DEBUG_READ = 0x63,
            PACS_REQ_SETTINGS_READ = 0x64,
            PACS_REQ_SETTINGS_WRITE = 0x65,
            PACS_REQ_SETTINGS_RESTORE = 0x66,
            PACS_REQ_DEV_INFO = 0x67,
            PACS_REQ_RESTORE_DFLT_PRMTR = 0x68,
        }

        enum req_prot_MASTER_ans_type : byte
        {
            MSTR_ANS_OK = 0x70,
            MSTR_ANS_NOT_REALIZED = 0x71,
        }

        enum req_prot_PACS_ans_type : byte
        {
            PACS_ANS_OK = 0,
            PACS_ANS_GET_AUTH_TYPES = 0x72,
            PACS_ANS_GET_USERS = 0x73,
            PACS_ANS_READ_LOG_INFO = 0x74,
            PACS_ANS_GET_EVENT = 0x75,
            PACS_ANS_DEBUG_READ = 0x76,
            PACS_ANS_READ_SETTINGS = 0x77,
            PACS_ANS_DEV_INFO = 0x78,
        }

        enum req_prot_PACS_errors : byte
        {
            /// <summary>
            /// Only the first member has an explicit value, so the rest count up from it:
            /// PACS_ERR_FULL_MEM is 2 and PACS_ERR_UNKNWN_STAGE is 20. Inserting or reordering
            /// members renumbers every later error.
            /// </summary>
            PACS_ERR_USER_ALREADY_EXIST = 1,
            PACS_ERR_FULL_MEM,
            PACS_ERR_USER_NOT_FOUNT,
            PACS_ERR_LOGIN_FAIL,
            PACS_ERR_NO_ACCESS,
            PACS_ERR_SESSION_EXPIRED,
            PACS_ERR_NOT_SESSION_USER,
            PACS_ERR_USER_BUSY,
            PACS_ERR_EVENTS_CORRUPTED,
            PACS_ERR_EXT_MEM_ERR,
            PACS_ERR_AUTH_USER_BLOCKED,
            PACS_ERR_START_ACC,
            PACS_ERR_HRDWR_ERR,
            PACS_ERR_ZONE_NFND,
            PACS_ERR_FLASH_ERR,
            PACS_ERR_FLASH_ALREADY_INIT,
            PACS_ERR_FLASH_NOT_INIT,
            PACS_ERR_ERR_ID_DUPLICATION,
            PACS_ERR_ERR_CHECKSUM_FL,
            PACS_ERR_UNKNWN_STAGE,
        }

        // Протокол терминала шкафа (версия 5.3.8)
        const byte DefFrmTip_read = 0x00;
        /// <summary>
        /// Const values are copied into each use at compile time. DefFrmTip_read and
        /// DefFrmTip_cbnt_ntwrk_spec share 0x00, and the three DefFrmParam values share 5, so they
        /// cannot be told apart by value.
        /// </summary>
        const byte DefFrmTip_write = 0x29;
        const byte DefFrmTip_set = 0x8C;
        const byte DefFrmTip_cbnt_ntwrk_spec = 0x00;
        const byte DefFrmParam_write_context_response = 5;
        const byte DefFrmParam_set_responce_after_operation = 5;
        const byte DefFrmParam_answer_accept_cmd = 5;
        const ushort DefAddr_for_cbnt_ntwrk_common_context = 0x00;
        const ushort DefAddr_for_cbnt_ntwrk_spec = 0x02;
        const ushort DefAddr_for_cbnt_ntwrk_hardware_ver = 0x17;
        const ushort DefAddr_for_go2boot_supportedlinkver = 0x1A;
        const ushort DefAddr_for_dbg_read_command = 0x21;
        /// <summary>
        /// Unlike the other address constants, this one is a byte.
        /// </summary>
        const byte DefAddr_for_terminal = 0xF0;
        const ushort DefDevCmd_Operate = 0x1C;
        const ushort DefDeviceOperationalState_OPERATE = 0x0001;
        const byte DefDeviceFrmSession_Inactive = 0;
        const ushort DefPacketMaxDataSize = 48;
    }
}
