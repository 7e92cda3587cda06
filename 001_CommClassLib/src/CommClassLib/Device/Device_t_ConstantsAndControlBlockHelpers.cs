/*
 * Declares the constants, display strings, event codes and per-device state of Device_t, together
 * with IEC 61850 helpers. The helpers work out which logical device and data set a report control
 * block (RCB) or GOOSE control block (GCB) refers to. GetBindingType_RCBtoDS classifies an RCB
 * using the firmware capabilities reported by mainInfo61850 and the bits of its startConditions;
 * RCB_getDevice, RCB_getDataSetName and ChangeRCB_after_DSdeleted branch on that class. The static
 * lookups all read the shared _logicalDeviceList, either by list index or through
 * GetRCBInfo_v1/GetRCBInfo_v3 from a 1-based RCB number. The GCB helpers join the IED name from
 * Settings_61850_rd with logical-device and data-set names into reference strings.
 */
using System;
using System.Collections.Generic;



using CommClassLib.Utils;
using CommClassLib.Bootload;
using System.Media;

using System.Windows.Forms;
using System.Runtime.Versioning;

using System.Xml.Serialization;
using System.Security.Cryptography;

namespace CommClassLib.Device
{
    /// <summary>
    /// Класс устройства
    /// </summary>
    public partial class Device_t
    {
        /// <summary>
        /// The bridge time is held twice, once in sCP56 form and once as a DateTime.
        /// </summary>
        public Utils.sCP56 bridge_time_BCD;
        public DateTime bridge_time;
        /// <summary>
        /// These data-set callbacks all start as null, so any code that invokes them must check for
        /// null first.
        /// </summary>
        public UpdateDataSetsOnUI update_DS_delegate = null;
        public DeletedDataSets delete_DS_delegate = null;
        public NameUpdatedDataSets nameUpdate_DS_delegate = null;

        /// <summary>
        /// Map err_mess and indi_mode codes to their display strings; devEventTypeGroups holds the
        /// event groups as a list.
        /// </summary>
        private IDictionary<err_mess, string> devErrMess;
        private IDictionary<indi_mode, string> devIndiMode;
        private List<EventGroup> devEventTypeGroups;

        #region Constants
        /// <summary>
        /// Kept as float so that arithmetic with them stays in floating point. MCU_ADCMaxValue 4095
        /// is the full-scale count of a 12-bit converter, and V3_3 holds 3.3.
        /// </summary>
        const float MCU_Voltage25C = 0.76f;
        const float MCU_AVGSlope = 0.0025f;
        const float MCU_ADCMaxValue = 4095f;
        const float T25C = 25f;
        const float V3_3 = 3.3f;

        /// <summary>
        /// Upper bounds on signal counts. The 61850 input and output counts equal the general
        /// INPUTS_MAX_COUNT and OUTPUTS_MAX_COUNT of 64.
        /// </summary>
        public const int SERVER61850_OUTPUTS_COUNT = 64;
        public const int SERVER61850_INPUTS_COUNT = 64;
        public const int INPUTS_MAX_COUNT = 64;
        public const int OUTPUTS_MAX_COUNT = 64;
        public const int DEVICE_PHY_MAX_COUNT = 6;

        #region Структура настройки COM канала
        /// <summary>
        /// A COM channel settings byte splits in two: the low nibble is taken with
        /// SET_COM_DRTN_MASK, and the upper bits are reached by shifting right by
        /// SET_COM_FLAGS_SHIFT. For example, 0x25 yields 5 and 2.
        /// </summary>
        public const byte SET_COM_DRTN_MASK = 0xF;
        public const byte SET_COM_FLAGS_SHIFT = 4;
        #endregion

        /// <summary>
        /// Fixed texts shown for fields the device does not support or whose value lies outside the
        /// allowed range, plus labels for receive command durations.
        /// </summary>
        public const string FIELD_NOT_SUPPORTED = "Поле не поддерживается";
        public const string FIELD_IS_OUT_OF_RANGE = "Поле вне границ диапазона";
        public const string STR_DGTL_RX_COM_DRTN_D_CH_50MS = "50 мс";
        public const string STR_DGTL_RX_COM_DRTN_D_CH_100MS = "100 мс";
        public const string STR_DGTL_COM_DRTN_D_CH_CONT = "Длительная";

        #region real-time data
        /// <summary>
        /// Sizes in bytes of reserved areas in settings structures; the v000 and V001 variants here
        /// all carry the same value of 88.
        /// </summary>
        private const int DEV_RX_HF_SETTINGS_RESERVE_BYTE_SIZE_v000 = 88;
        private const int DEV_RX_HF_SETTINGS_RESERVE_BYTE_SIZE_V001 = 88;
        private const int DEV_RXTX_DGTL_SETTINGS_RESERVE_BYTE_SIZE_V000 = 88;

        /// <summary>
        /// Digital channel limits: at most two channels and nine transmit entries per channel
        /// packet. Address periods are bounded by DGTL_RX_ADD_MIN_ADDR_PRD 1 and
        /// DGTL_RX_ADD_MAX_ADDR_PRD 9, and S_PDH_MSTR_SLV_CONF_MSTR 1 is the master setting value.
        /// </summary>
        public const int MAX_AMNT_OF_DGTL_CHANNELS = 2;
        public const int MAX_TX_AMNT_IN_DGTL_CH_PCKT = 9;
        public const byte S_PDH_MSTR_SLV_CONF_MSTR = 1;
        public const int DGTL_RX_ADD_MAX_ADDR_PRD = 9;
        public const int DGTL_RX_ADD_MIN_ADDR_PRD = 1;
        #region struct t_dev_rx_hf_settings_struct
        /// <summary>
        /// Display labels for the digital channel type, the relay direction, the line medium and
        /// the line coding.
        /// </summary>
        public const string DGTL_RX_CHN_TYPE_TRANSL_OFF = "Прием/передача команд выключена";
        public const string DGTL_RX_CHN_TYPE_RXTX = "Прием/Передача";
        public const string DGTL_RX_CHN_TYPE_RX = "Только прием";
        public const string DGTL_RX_CHN_TYPE_TX = "Только передача";

        public const string DGTL_RX_TRANSL_DIR_NONE = "НЕТ";
        public const string DGTL_RX_TRANSL_DIR_CH1 = "Цифровой канал №1";
        public const string DGTL_RX_TRANSL_DIR_CH2 = "Цифровой канал №2";

        //Протоколы
        public const string DGTL_RX_PROTO_STR_LINETYPE_OPTIC = "Оптический";
        public const string DGTL_RX_PROTO_STR_LINETYPE_COOPER = "Медный";
        //Кодирование
        public const string DGTL_RX_CODING_STR_HDB3 = "HDB3";
        public const string DGTL_RX_CODING_STR_AMI = "AMI";
        public const string DGTL_RX_CODING_STR_CMI = "CMI";
        public const string DGTL_RX_CODING_STR_NRZ = "NRZ";
        #endregion
        
        /// <summary>
        /// Reserve size of the version 1 digital receive settings, at 114 bytes, larger than the
        /// 88-byte HF reserve.
        /// </summary>
        private const int DEV_RX_DGTL_SETTINGS_RESERVE_BYTE_SIZE_V001 = 114;
        /// <summary>
        /// Резерв настроек модуля связи НЧ
        /// </summary>
        private const int DEV_RX_HF_SETTINGS_RESERVE_BYTE_SIZE = 88;

        //Структура пакета модуля связи ВЧ
        #region t_rxtx_hf_settings_struct
        //Структура байта настроек
        public const byte RXTXHF_FLAG_MASK = 0xF0;
        /// <summary>
        /// In the HF settings byte the flags occupy the upper nibble (RXTXHF_FLAG_MASK 0xF0), and
        /// the duration is taken with the low-nibble mask. The two *_FLAG_BITNUM values, 0x10 and
        /// 0x20, are single-bit masks inside that upper nibble.
        /// </summary>
        public const byte RXTXHF_DURATION_MASK = 0x0F;
        public const byte RXTXHF_DURATION_SHIFT = 4;
        public const byte RXTXHF_CMD_CAN_INTERRUPT_FLAG_BITNUM = 0x10;
        public const byte RXTXHF_CMD_IS_CONTINUOUS_FLAG_BITNUM = 0x20;
        /// <summary>
        /// For receive commands the two low bits hold the anti-bounce value (mask 0x3) and the
        /// flags start at bit 2. RXTXHF_RX_COM_ENA_FLAG 0x04 is therefore the first flag bit above
        /// that field.
        /// </summary>
        public const byte RXTXHF_SET_RX_COM_ANTIBOUNCE_MASK = 0x3;
        public const byte RXTXHF_SET_RX_COM_FLAGS_SHIFT = 2;
        public const byte RXTXHF_RX_COM_ENA_FLAG = 0x04;
        #endregion
        //Структура настройки ПА в модуле НЧ канала
        #region t_pa_in_rx_comm_settings


        public const byte MAX_PA_AMOUNT = 64;
        //Структура настроек модуля связи НЧ
        public t_rxtx_hf_settings_struct[] dev_rx_hf_settings;
        #endregion
        //Структура разъемов релейных выходов
        #region t_dev_relay_drv_port_pinout_settings_struct

        public const int MAX_RELAY_DRIVERS_AMOUNT = 4;
        /// <summary>
        /// Four relay drivers with eight relays each give at most 32 relay outputs.
        /// </summary>
        public const int RELAYS_ON_DRIVER = 8;
        public const int RELAY_STATE_BYTES_AMOUNT = 2;
        public const int RELAY_FLAGS_BYTES_AMOUNT = 5;
        //Структура результатов самотестирования
        public const int MAX_RELAY_SELF_TEST_STATE_BYTE_SIZE = 9;
        #endregion


        //Структура пакета матрицы команд на ПА
        #region t_erm_pa_comm_mx_struct
        public t_erm_pa_comm_mx_struct[] pa_comm_mx;
        public byte[] pa_comm_mx_write_to_dev_params;
        #endregion
        //Списки общеблочных УТ
        #region t_utilities_settings_struct
        private const int COMMON_UTIL_LIST_SIZE = 32; //Максимальное количество элементов в списке команд УТ
        
        //Структура настроек УТ
        #region t_util_items_v007
        private const int UTILITIES_SETTINGS_BYTESIZE = 256;
        #endregion

        #endregion

        #region Strings
        //Частотный план НЧ/ВЧ
        public const string USK_190_023_00 = "USK_190_023_00";
        public const string USK_190_023_00_01 = "USK_190_023_00_01";
        public const string USK_190_023_00_02 = "USK_190_023_00_02";


        /// <summary>
        /// Display names of the frequency plans and the digital line protocols as the user sees
        /// them.
        /// </summary>
        public const string FREQUENCY_PLAN_NONE = "Частотный план не выбран";
        public const string FREQUENCY_PLAN_CEDAR_BASE = "КЕДР1 базовый";
        public const string FREQUENCY_PLAN_TRITON_BASE = "ТРИТОН базовый";
        public const string FREQUENCY_PLAN_STO04 = "СТО04";
        public const string FREQUENCY_PLAN_VCHTO1 = "ВЧТО1";
        public const string FREQUENCY_PLAN_VCHTO2 = "ВЧТО2";
        public const string FREQUENCY_PLAN__2kBAND33COM_1 = "2+2 совмещенный";
        public const string FREQUENCY_PLAN_ANKA_AVPA_frwrd = "АНКА-АВПА прямой спектр";
        public const string FREQUENCY_PLAN_ANKA_AVPA_inv = "АНКА-АВПА инверсный спектр";
        public const string FREQUENCY_PLAN__4kBAND64COM_1 = "64 команды";
        public const string FREQUENCY_PLAN__3endTRITON16COM_1 = "ТРИТОН 3С/1";
        public const string FREQUENCY_PLAN__3endTRITON16COM_2 = "ТРИТОН 3С/2";
        public const string FREQUENCY_PLAN__3endTRITON8COM_1 = "ТРИТОН 3о/1";
        public const string FREQUENCY_PLAN__3endTRITON8COM_2 = "ТРИТОН 3о/2";
        public const string FREQUENCY_PLAN_CEDAR_CS3850 = "КЕДР1КС3850";
        public const string DGTL_RX_PROTO_STR_CEDAR1DOCL_PROTO = "КЕДР1ВОЛС";
        public const string DGTL_RX_PROTO_STR_FRAMER_PROTO = "СИНХРОННЫЙ(Е1/С37.94)";
        public const string DGTL_RX_PROTO_STR_CEDAR2DOCL_PROTO = "КЕДР2ВОЛС";
        public const string DGTL_RX_PROTO_STR_CH1CEDAR1DOCL_CH2FRAMER_PROTO = "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)";
        //Функциональное назначение
        public const string RXTXHF_FUNCTIONAL_OFF  = "ВЫКЛЮЧЕН";
        public const string RXTXHF_FUNCTIONAL_RX   = "ПРМ"; 
        public const string RXTXHF_FUNCTIONAL_TX   = "ПРД";     
        public const string RXTXHF_FUNCTIONAL_RXTX = "ПРД/ПРМ";
        //Сценарии ПА
        public const string STR_FPA_SCENATIO_1 = "Сценарий 1";
        public const string STR_FPA_SCENATIO_2 = "Сценарий 2";
        public const string STR_FPA_SCENATIO_3 = "Сценарий 3";
        public const string STR_FPA_SCENATIO_4 = "Сценарий 4";
        public const string STR_FPA_SCENATIO_5 = "Сценарий 5";
        public const string STR_FPA_SCENATIO_6 = "Сценарий 6";
        public const string STR_FPA_SCENATIO_7 = "Сценарий 7";
        public const string STR_FPA_SCENATIO_8 = "Сценарий 8";
        //Устройства ERM
        public const string STR_CCM_ANY_FAULT    = "Неисправность";
        public const string STR_CCM_ANY_WARNING  = "Предупреждение";
        public const string STR_CCM_TX_CMD       = "Команда ПРД";
        public const string STR_CCM_RX_CMD       = "Команда ПРМ";
        public const string STR_CCM_ANY_CMD      = "Команда";
        public const string STR_CCM_RX_DISABLE   = "ПРМ выведен";
        public const string STR_CCM_7  = "7";             
        public const string STR_CCM_8  = "8";             
        public const string STR_CCM_9  = "9";             
        public const string STR_CCM_10 = "10";               
        public const string STR_CCM_EXT_KEY_NONE       = "Не используется";             
        public const string STR_CCM_EXT_KEY_CABINET_DOOR = "Дверь шкафа";     
        public const string STR_CCM_EXT_KEY_MANAGEMENT    = "Управление местн./дист.";
        public const string STR_CCM_EXT_KEY_GOOSE_ENABLE  = "Запрет/Разреш. приема GOOSE";
        public const string STR_ERM_TYPE_NONE   = "Не определен";
        public const string STR_ERM_TYPE_LEFT   = "Левый"; 
        public const string STR_ERM_TYPE_RIGHT  = "Правый";
        //Устройства MM
        public const string STR_MM_TYPE_NONE   = "Не определен";
        public const string STR_MM_TYPE_BUTTON = "Кнопки"; 
        public const string STR_MM_TYPE_SWITCH = "Ключи";
        public const string STR_LINE_TYPE_NONE   = "Не определен";
        public const string STR_LINE_TYPE_COPPER = "8P8C (RJ45)";
        public const string STR_LINE_TYPE_OPTIC  = "Оптический модуль";
#endregion

        #region t_cbnt_ntwrk_spec_v1/t_cbnt_ntwrk_spec_v2
        /// <summary>
        /// Both network spec layouts are held per instance. The static specType that follows
        /// records which layout was detected and is shared by every Device_t instance.
        /// </summary>
        public t_cbnt_ntwrk_spec_v1 cbnt_ntwrk_spec_v1;
        public t_cbnt_ntwrk_spec_v2 cbnt_ntwrk_spec_v2;
        public DevUID MstrUID;

        #endregion

        //Список строк неисправностей/предупреждений устройства
        public const int INDI_LIST_MESS_AMOUNT = 32;
        //Вид обнаруженного Типа сетевой спецификации
        private static Type specType;
        #region Объявление констант - Смещение каждого устройства в команде сетевой спецификации 

        /// <summary>
        /// Position of each device type within a network specification command, from MM at 0 to CCM
        /// at 4.
        /// </summary>
        public const int MM_NTWRK_SPEC_OFFSET    = 0;
        public const int ERM_NTWRK_SPEC_OFFSET   = 1;
        public const int RX_NTWRK_SPEC_OFFSET    = 2;
        public const int COMMON_NTWRK_SPEC_OFFSET = 3;
        public const int CCM_NTWRK_SPEC_OFFSET   = 4;

        #endregion
        //Структура настроек CCM модуля
        #region t_ccm_settings
        private const int CCM_DEV_SETTINGS_RESERVE_BYTE_SIZE = 231;
        #endregion
        /// <summary>
        /// Reserve sizes of 128 bytes for the default device settings and 8 bytes for the PA
        /// execution profile.
        /// </summary>
        private const int DEFAULT_DEV_SETTINGS_RESERVE_BYTE_SIZE = 128;
        private const int PROFILE_PA_EXE_RESERVE_BYTE_SIZE = 8;

        #region Типы общих событий нейтрального протокола
        /// <summary>
        /// Event codes common to all modules. Module groups further down reuse the same numbers:
        /// 0x40 is EVENT_MM_UPASK_INPUT_ON, EVENT_HF_CH_TX_CMD_ON, EVENT_DGTL_CH_TX_CMD_ON,
        /// EVENT_IMPACT_STARTED_ON_INPUT, EVENT_CCM_VIRTUAL_INPUT_ON and
        /// EVENT_LPA_TEMPR_CAME_INTO_WARN_ZONE. A code can therefore be read only together with the
        /// module type that reported it.
        /// </summary>
        public const int EVENT_RST = 0x01;
        public const int EVENT_SIGNALIZATION_STATE = 0x02;
        public const int EVENT_DEV_OUT_OF_ORDER_ON = 0x09;
        public const int EVENT_DEV_OUT_OF_ORDER_OFF = 0x0A;
        public const int EVENT_DEV_WORK_PAUSE_IS_NOT_ALLOWED = 0x0B;
        public const int EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK = 0x0C;
        public const int EVENT_DEV_WAS_REPLACED = 0x0D;
        public const int EVENT_PA_ON = 0x10;
        public const int EVENT_PA_OFF = 0x11;
        public const int EVENT_PA_EXT_LOCK_IS_IN_WORK = 0x12;
        public const int EVENT_PA_EXT_LOCK_IS_NOT_IN_WORK = 0x13;
        public const int EVENT_PA_TEST_ENA_KEY_IS_TURNED_ON = 0x14;
        public const int EVENT_PA_TEST_ENA_KEY_IS_TURNED_OFF = 0x15;
        public const int EVENT_PA_FIXED_MORE_THAN_ALLOWED_PROFILE = 0x16;
        public const int EVENT_ALARM_WAS_RESET = 0x17;
        public const int EVENT_POWER_REDUCTION_ON = 0x50;
        public const int EVENT_POWER_REDUCTION_OFF = 0x51;
        public const int EVENT_COMM_MX_CHANGE_SUCC = 0x52;
        public const int EVENT_COMM_MX_CHANGE_FAIL = 0x53;
        public const int EVENT_ERM_DEV_WRONG_PA_COMM_MX = 0x54;
        public const int EVENT_DEV_WRONG_SETTINGS = 0x55;
        public const int EVENT_DEV_INFO_NOT_FILLED = 0x56;
        public const int EVENT_DEV_SETTINGS_CHANGE_SUCC = 0x57;
        public const int EVENT_DEV_SETTINGS_CHANGE_FAIL = 0x58;
        public const int EVENT_CBNT_NTWRK_RECEPTION_RESUMED = 0x59;
        public const int EVENT_DEV_INFO_FILLED = 0x5A;
        public const int EVENT_DEV_INFO_ERASED = 0x5B;
        public const int EVENT_LOST_RECEPTION_ON_CBNT_NTWRK = 0x60;
        public const int EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_ON  = 0x61;
        public const int EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_OFF = 0x62;
        public const int EVENT_CBNT_NTWRK_LOST_DEVICE = 0x63;
        public const int EVENT_CBNT_NTWRK_UNLOST_DEVICE = 0x64;
        public const int EVENT_CBNT_NTWRK_FIND_DEVICE_ON_FIRE = 0x65;
        public const int EVENT_BLOCK_RX_ON  = 0x69;
        public const int EVENT_BLOCK_RX_OFF = 0x6A;
        public const int EVENT_BLOCK_TX_ON  = 0x6B;
        public const int EVENT_BLOCK_TX_OFF = 0x6C;
        public const int EVENT_EXTERNAL_TEST_START = 0x70;
        public const int EVENT_EXTERNAL_TEST_END_OK = 0x71;
        public const int EVENT_EXTERNAL_TEST_END_FAIL = 0x72;
        public const int EVENT_LINK_SESSION_OPEN = 0x73;
        public const int EVENT_LINK_SESSION_CLOSE = 0x74;
        public const int EVENT_LINK_SESSION_ACCESS_RIGHTS_CHANGE = 0x75;
        public const int EVENT_LINK_PSSWRD_CHANGED = 0x76;
        public const int EVENT_LINK_PSSWRD_IS_INCORRECT = 0x77;
        public const int EVENT_LINK_PSSWRD_IS_CORRECT   = 0x78;
        public const int EVENT_LOG_READED = 0x79;
        public const int EVENT_LOG_SAVED_TO_FILE = 0x7A;
        public const int EVENT_FW_UPDATED = 0x7B;
        public const int EVENT_CLOCK_CORRECTED = 0x7C;

        #region Типы событий команд упр. ИСУ/ K101

        #endregion

        #region События модуля управления (МУ)
        /// <summary>
        /// MM key codes 0x30, 0x31, 0x35, 0x36 and 0x37 have the same values as the CCM key events
        /// further down.
        /// </summary>
        public const int EVENT_MM_KEY_ON  = 0x30;
        public const int EVENT_MM_KEY_OFF = 0x31;
        public const int EVENT_MM_KEY_FAIL = 0x32;
        public const int EVENT_MM_KEY_SELECTED = 0x33;
        public const int EVENT_MM_KEY_DESELECTED_BY_TIMEOUT = 0x34;
        public const int EVENT_MM_PERMIT_KEY_ON  = 0x35;
        public const int EVENT_MM_KEY_CHANGED_BY_IEC101 = 0x36;
        public const int EVENT_MM_PERMIT_KEY_OFF = 0x37;
        //ЗАГЛУШКА v2.96c
        public const int EVENT_MM_UPASK_INPUT_ON = 0x40;
        public const int EVENT_MM_UPASK_INPUT_OFF = 0x41;
        public const int EVENT_MM_UPASK_INPUT_FAIL = 0x43;
        #endregion
        
        #region События модуля выходных реле
        public const int EVENT_RELAY_SHORT_CIRCUIT = 0x20;
        public const int EVENT_RELAY_OPEN_LOOP = 0x21;
        public const int EVENT_PA_ISSUE2RELAY = 0x22;

        public const int EVENT_RELAY_CLOSE = 0x23;
        public const int EVENT_RELAY_OPEN = 0x24;
        #endregion

        #region События аналогового модуля с линуйным выходом
        public const int EVENT_HF_CH_TX_CMD_ON = 0x40;
        public const int EVENT_HF_CH_TX_CMD_OFF = 0x41;
        public const int EVENT_HF_RX_ON = 0x67;
        public const int EVENT_HF_RX_OFF = 0x68;
        #endregion
        
        #region События модуля цифрового модуля с линуйным выходом
        /// <summary>
        /// HF and digital channel modules share 0x40/0x41 for transmit command on/off and 0x67/0x68
        /// for receive on/off.
        /// </summary>
        public const int EVENT_DGTL_CH_TX_CMD_ON = 0x40;
        public const int EVENT_DGTL_CH_TX_CMD_OFF = 0x41;
        public const int EVENT_DGTL_NO_RX_SGNL = 0x66;
        public const int EVENT_DGTL_RX_ON = 0x67;
        public const int EVENT_DGTL_RX_OFF = 0x68;
        public const int EVENT_DGTL_CH_RX_OWN_CMD_ON = 0x42;
        public const int EVENT_DGTL_CH_RX_OWN_CMD_OFF = 0x43;
        public const int EVENT_DGTL_CH_RX_RELAYING_CMD_ON = 0x44;
        public const int EVENT_DGTL_CH_RX_RELAYING_CMD_OFF = 0x45;
        #endregion
        //События модуля выходных контактов
        #region События модуля выходных контактов
        //ВХОДЫ УПАСК
        public const int EVENT_IMPACT_STARTED_ON_INPUT = 0x40; //ДИСКРЕТНОЕ ВОЗДЕЙСТВИЕ НАЧАЛОСЬ.
        public const int EVENT_IMPACT_ENDED_ON_INPUT = 0x41; //ДИСКРЕТНОЕ ВОЗДЕЙСТВИЕ ЗАКОНЧИЛОСЬ.

        /// <summary>
        /// Self-test, leakage, voltage source and short-circuit conditions come in pairs from 0x44
        /// to 0x4B. In each pair the even code marks the start of a condition and the next odd code
        /// its end.
        /// </summary>
        public const int EVENT_UPASK_INPUTS_SLFTS_START_TO_FAIL=0x44;
        public const int EVENT_UPASK_INPUTS_SLFTS_END_TO_FAIL=0x45;
        public const int EVENT_UPASK_INPUTS_LEAKAGE_DETECTED        = 0x46;
        public const int EVENT_UPASK_INPUTS_LEAKAGE_VANISHED        = 0x47;
        public const int EVENT_UPASK_INPUTS_VOLT_SRC_ERROR_DETECTED = 0x48;
        public const int EVENT_UPASK_INPUTS_VOLT_SRC_ERROR_VANISHED = 0x49;
        public const int EVENT_UPASK_INPUTS_SHORT_CIRCUIT_OCCURED   = 0x4a;
        public const int EVENT_UPASK_INPUTS_SHORT_CIRCUIT_VANISHED  = 0x4b;

#endregion
        
        #region События модуля выходных реле для ретрансляции на ПА
        /// <summary>
        /// The EVENT_OUT_* values repeat the relay module codes 0x20 to 0x24 one for one.
        /// </summary>
        public const int EVENT_OUT_RELAY_SHORT_CIRCUIT = 0x20;
        public const int EVENT_OUT_RELAY_OPEN_LOOP = 0x21;
        public const int EVENT_OUT_PA_ISSUE2RELAY = 0x22;

        public const int EVENT_OUT_RELAY_CLOSE = 0x23;
        public const int EVENT_OUT_RELAY_OPEN = 0x24;
        #endregion
        
        #region Типы событий FPA
        /// <summary>
        /// 1_IN_FPA, кнопки на ПА
        /// </summary>
        public const int EVENT_BUTTON_ON_FPA_WAS_PRESSED = 0x30;
        #endregion
    
        #region Типы событий CCM
        public const int EVENT_CCM_KEY_SWITCHED_ON  = 0x30;
        public const int EVENT_CCM_KEY_SWITCHED_OFF = 0x31;
        public const int EVENT_CCM_MANAGEMENT_KEY_ON = 0x35;
        public const int EVENT_CCM_KEY_CHANGED_FROM_OUTSIDE = 0x36;
        public const int EVENT_CCM_MANAGEMENT_KEY_OFF = 0x37;
        public const int EVENT_CCM_VIRTUAL_INPUT_ON  = 0x40;
        public const int EVENT_CCM_VIRTUAL_INPUT_OFF = 0x41;
        #endregion

        #region Типы событий LPA
        /// <summary>
        /// Within the LPA codes, the output voltage, load and input voltage groups each run in the
        /// order low, high, normal.
        /// </summary>
        public const int EVENT_LPA_TEMPR_CAME_INTO_WARN_ZONE = 0x40;
        public const int EVENT_LPA_TEMPR_CAME_INTO_FAULT_ZONE = 0x41;
        public const int EVENT_LPA_TEMPR_CAME_INTO_NORMAL_ZONE = 0x42;
        public const int EVENT_LPA_VT_ERROR_APPEARED = 0x43;
        public const int EVENT_LPA_VT_ERROR_VANISHED = 0x44;
        public const int EVENT_LPA_FAULT_APPEARED = 0x45;
        public const int EVENT_LPA_FAULT_VANISHED = 0x46;

        public const int EVENT_LPA_OUT_VOLTAGE_BECAME_LOW = 0x47;
        public const int EVENT_LPA_OUT_VOLTAGE_BECAME_HIGH = 0x48;
        public const int EVENT_LPA_OUT_VOLTAGE_BECAME_NORMAL = 0x49;

        public const int EVENT_LPA_LOAD_BECAME_LOW = 0x4A;
        public const int EVENT_LPA_LOAD_BECAME_HIGH = 0x4B;
        public const int EVENT_LPA_LOAD_BECAME_NORMAL = 0x4C;

        public const int EVENT_LPA_INPUT_VOLTAGE_BECAME_LOW = 0x4D;
        public const int EVENT_LPA_INPUT_VOLTAGE_BECAME_HIGH = 0x4E;
        public const int EVENT_LPA_INPUT_VOLTAGE_BECAME_NORMAL = 0x4F;
        #endregion
        #region Типы событий оборудования

        /// <summary>
        /// EVENT_TEST_TYPE 0x80 is the only event code here with the top bit set.
        /// </summary>
        public const int EVENT_TEST_TYPE = 0x80;
        #endregion
        
        //Структура настроек IEC101
        #region t_iec101_settings
        #endregion

        #endregion
        #endregion

        #region Assemlies object
        public const Utils.t_lolevel_connection_type CONNECTION_TYPE = Utils.t_lolevel_connection_type.t_lolevel_connection_hid;
        #endregion
        #endregion Assemlies object
        public const string USBD_PRODUCT_STRING_FS = "UES Custom Human interface"; //Доступно для USB HID прошивок
        #region PACS
        /// <summary>
        /// Информация об устройстве, присутствующем в PACS
        /// </summary>
        public sLinkApp PACS_LinkApp;
        public sPACS_LoginInfo PACS_AuthInfo;
        public sPACS_User PACS_User;
        public sPACS_Settings PACS_Settings;
        public sPACS_Info PACS_Info;
        #endregion
        #region Initialization subroutines

        #endregion
        public LostDevices_t LostDevices;

        /// <summary>
        /// Структура информации для обновления устройства
        /// </summary>
        public Bootload.Firmware FirmwareInProcess;

        #region Состояния интерфейса RS-485 

        #region HID
        #endregion HID
        #endregion

        #region Для внутреннего использования

        public bool[] PwrState;   //Имеется ли питание на ПА

        //Буфера приема и передачи от данного прибора к мастеру для всех приборов
        public SynchList<t_fram>[] FRAM;



        #region Хранилище структур ERM
        /// <summary>
        /// devices_comm_mx is jagged, holding one array of command matrices per device.
        /// devices_comm_mx_for_compare has the same jagged type.
        /// </summary>
        public t_mx_reaction_struct[] erm_mx_reaction;
        public t_erm_pa_comm_mx_v2_struct[] current_dev_pa_comm_mx;
        /// <summary>
        /// Матрица команд для всех устройств
        /// </summary>
        public t_erm_pa_comm_mx_v2_struct[][] devices_comm_mx;
        /// <summary>
        /// Матрица команд для всех устройств
        /// </summary>
        public t_erm_pa_comm_mx_v2_struct[][] devices_comm_mx_for_compare;
        #endregion

        public t_cbnt_key_state_struct cbnt_key_state;
        #endregion

        #region </Device_ID_t>
        /// <summary>
        /// Device time in sCP56 and DateTime form, the master device ID, and the settings arrays
        /// per module type. The *_rd arrays that follow are a second set of the same types.
        /// </summary>
        public sCP56 dev_time_BCD;
        public DateTime dev_time;
        public DevID MstrDevID;
        public t_erm_settings_struct[] dev_erm_settings;
        public t_mm_settings_struct[] dev_mm_settings;
        public t_ccm_settings[] dev_ccm_settings;
        public t_erm_settings_struct[] dev_erm_settings_rd;
        public t_mm_settings_struct[] dev_mm_settings_rd;
        public t_rxtx_hf_settings_struct[] dev_rx_hf_settings_rd;
        public t_ccm_settings[] dev_ccm_settings_rd;
        #endregion

        #region </Device_Info_t>
        public t_cbnt_info_struct cbnt_info;
        public t_cbnt_session_info_struct session_info;
        public string ConnectionInfo;
        public string _pw;
        public string _login;
        #endregion


        #region
        public t_iec101_settings iec101_settings;
        #endregion

        #region Предопределенный аппаратный интерфейс для связи с модемом
        public t_rxtx_properties_struct rxtx_prop;
        #endregion


        #region Протокол IEC61850

        #region Set of logical device tables

        /// <summary>
        /// Reports whether an RCB is in use. Shift binds tighter than &amp;, so the test is
        /// startConditions &amp; 0x20. The result is true unless the firmware supports dynamic data
        /// sets and that bit is set. ChangeRCB_after_DSdeleted sets the bit when an RCB's data set
        /// is removed, which makes this method return false.
        /// </summary>
        public bool RCBisUsed(t_one_rcb_settings settings)
        {
            bool retval = true;
            if (mainInfo61850.FuncIsAvailableInFW_dynamicDS())
            {
                if ( (settings.startConditions & 1 << 5) != 0)
                    retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Resolves the logical device type by binding class. rigid_link uses the default mapping
        /// of the RCB number, and with_ld_and_ds_num takes ldeviceNumber as a list index. The two
        /// ds_only cases read the data set's 1-based ld_num and subtract 1. For none and undef the
        /// result stays NONE. An out-of-range index also yields NONE through
        /// GetDeviceDefaultType_byNum; for example, ld_num 0 gives index -1.
        /// </summary>
        public Controller_61850_Constants.LogicalDeviceTypes RCB_getDevice(t_one_rcb_settings settings, int rcb_index)
        {
            Controller_61850_Constants.LogicalDeviceTypes retval = Controller_61850_Constants.LogicalDeviceTypes.NONE;
            ds_binding_to_cb_types DSbinding_type = GetBindingType_RCBtoDS(settings);
            switch (DSbinding_type)
            {
                case ds_binding_to_cb_types.rigid_link:
                    retval = GetDeviceDefaultType_byRCB(rcb_index);
                    break;
                case ds_binding_to_cb_types.with_ld_and_ds_num:
                    retval = GetDeviceDefaultType_byNum(settings.ldeviceNumber);
                    break;
                case ds_binding_to_cb_types.ds_only:
                    // ds_list is indexed directly, so dsetNumber must be a valid position in
                    // server61850_ds.ds_list.
                    retval = GetDeviceDefaultType_byNum(Settings_61850.server61850_ds.ds_list[settings.dsetNumber].ld_num-1);
                    break;
                case ds_binding_to_cb_types.ds_only_with_def_num:
                    // Here the default data set number comes from GetRCBInfo_v3, not from the v1
                    // mapping that rigid_link uses.
                    retval = GetDeviceDefaultType_byNum(Settings_61850.server61850_ds.ds_list[GetDSDefaultNum_byRCB_v3(rcb_index)].ld_num-1);
                    break;
            }
            return retval;
        }

        /// <summary>
        /// Passes the type from RCB_getDevice to GetLDeviceName, so the same binding-class rules
        /// decide the name.
        /// </summary>
        public string RCB_getDeviceName(t_one_rcb_settings settings, int rcb_index)
        {
            return GetLDeviceName(RCB_getDevice(settings, rcb_index));
        }

        /// <summary>
        /// Chooses the data set name using the same binding classes as RCB_getDevice; none and
        /// undef give an empty string. For rigid_link the RCB's own startConditions go into the
        /// default mapping, whereas the type lookup in RCB_getDevice passes 0. The default-name
        /// helpers return null when a key is missing, so the result can be null as well as empty.
        /// </summary>
        public string RCB_getDataSetName(t_one_rcb_settings settings, int rcb_index)
        {
            string retval = "";
            ds_binding_to_cb_types DSbinding_type = GetBindingType_RCBtoDS(settings);
            switch (DSbinding_type)
            {
                case ds_binding_to_cb_types.rigid_link:
                    retval = GetDsDefaultName_v1(rcb_index, settings.startConditions);
                    break;
                case ds_binding_to_cb_types.with_ld_and_ds_num:
                    retval = GetDsDefaultName_v2(settings.ldeviceNumber, settings.dsetNumber);
                    break;
                case ds_binding_to_cb_types.ds_only:
                    retval = Settings_61850.server61850_ds.ds_list[settings.dsetNumber].GetDataSetName();
                    break;
                case ds_binding_to_cb_types.ds_only_with_def_num:
                    retval = Settings_61850.server61850_ds.ds_list[GetDSDefaultNum_byRCB_v3(rcb_index)].GetDataSetName();
                    break;
            }
            return retval;
        }

        /// <summary>
        /// Classifies how an RCB is tied to its data set. With dynamic data sets, a set 0x10 bit
        /// (the value of EVENT_PA_ON) gives ds_only when ldeviceNumber is 255 and
        /// with_ld_and_ds_num otherwise; a clear bit gives ds_only_with_def_num. With only
        /// configurable DS in RCB, a set bit gives with_ld_and_ds_num, or none when ldeviceNumber
        /// is 255; a clear bit gives rigid_link. Firmware with neither capability gives rigid_link.
        /// </summary>
        public ds_binding_to_cb_types GetBindingType_RCBtoDS(t_one_rcb_settings settings)
        {
            ds_binding_to_cb_types retval = ds_binding_to_cb_types.undef;
            if (mainInfo61850.FuncIsAvailableInFW_dynamicDS())
            {
                if ( (settings.startConditions & EVENT_PA_ON) != 0)
                {
                    if (settings.ldeviceNumber == 255)
                        retval = ds_binding_to_cb_types.ds_only;
                    else
                        retval = ds_binding_to_cb_types.with_ld_and_ds_num;
                }
                else
                    retval = ds_binding_to_cb_types.ds_only_with_def_num;
            }
            else
            if (mainInfo61850.FuncIsAvailableInFW_confDSinRCB())
            {
                if ( (settings.startConditions & EVENT_PA_ON) != 0)
                {
                    if (settings.ldeviceNumber != 255)
                        retval = ds_binding_to_cb_types.with_ld_and_ds_num;
                    else
                        retval = ds_binding_to_cb_types.none;
                }
                else
                    retval = ds_binding_to_cb_types.rigid_link;
            }
            else
                retval = ds_binding_to_cb_types.rigid_link;

            // Shows a message box if no branch assigned a type; the undef value is still returned.
            if (retval == ds_binding_to_cb_types.undef)
                MessageBox.Show("Ошибка определения типа привязки DS в RCB");
            return retval;
        }

        /// <summary>
        /// Returns adjusted settings after data set ds_index is removed, and only ds_only bindings
        /// are changed. Conditions are tested on the incoming settings, while all edits go to the
        /// DeepCopy result.
        /// </summary>
        public t_one_rcb_settings ChangeRCB_after_DSdeleted(t_one_rcb_settings settings, int ds_index)
        {
            t_one_rcb_settings retval = (t_one_rcb_settings)settings.DeepCopy();
            if (GetBindingType_RCBtoDS(settings) == ds_binding_to_cb_types.ds_only)
            {
                // An RCB whose data set was removed is marked unused through bit 5, the bit
                // RCBisUsed tests, and its number is reset to 0.
                if (settings.dsetNumber == ds_index)
                {
                    retval.startConditions |= (1 << 5);
                    retval.dsetNumber = 0;
                }
                else if (settings.dsetNumber > ds_index)
                {
                    // Data sets after the removed one shift down by one, so the number follows
                    // them: with ds_index 3, dsetNumber 5 becomes 4 and dsetNumber 2 stays 2.
                    retval.dsetNumber--;
                }
            }
            return retval;
        }

        /// <summary>
        /// Picks the data set a GCB publishes. Without dynamic data set support, or when bit 3
        /// (0x08) of startConditions is clear, it builds the default sets with CreateDefDataSets on
        /// every call. It then offsets index by 6 if bit 1 (0x02) is set and by 8 otherwise, so
        /// index 1 gives 7 or 9. In any other case it reads entry ds_num from Settings_61850_rd.
        /// </summary>
        public t_one_DS_settings GCB_GetDS(t_one_gcb_settings gcb, int index)
        {
            t_one_DS_settings retval;
            if (!mainInfo61850.FuncIsAvailableInFW_dynamicDS() || (gcb.startConditions & (1<<3)) == 0)
            {
                t_server61850_DS_settings ds = CreateDefDataSets();
                int dataset_index = index + (((gcb.startConditions & (1<<1)) != 0) ? (5+1) : (7+1));
                retval = ds.ds_list[dataset_index];
            }
            else
            {
                retval = Settings_61850_rd.server61850_ds.ds_list[gcb.ds_num];
            }
            return retval;
        }
        
        /// <summary>
        /// Joins IED name, logical device name, "/LLN0$" and data set name, with no separator
        /// between the IED and device names. IED "IED1", device "RX01" and data set "DS1" give
        /// "IED1RX01/LLN0$DS1". Because ld_num is 1-based, a value of 0 gives the device name NONE.
        /// </summary>
        public string GCB_Get_datSet(t_one_gcb_settings gcb, int index)
        {
            t_one_DS_settings ds = GCB_GetDS(gcb, index);
            string ldname = GetDeviceDefaultName_byNum(ds.ld_num - 1);
            string retval = Settings_61850_rd.server61850_common.GetIEDName() + ldname + "/LLN0$" + ds.GetDataSetName();
            return retval;
        }

        /// <summary>
        /// With dynamic data sets, the device name comes from the GCB's data set and the block is
        /// numbered index+1, so index 0 ends in "/LLN0$GO$gcb1". Otherwise the device is fixed as
        /// RX01: index 1 gives gcb_33_64 and every other index gives gcb_1_32.
        /// </summary>
        public string GCB_Get_gocbRef(t_one_gcb_settings gcb, int index)
        {
            string retval = Settings_61850_rd.server61850_common.GetIEDName();
            if (mainInfo61850.FuncIsAvailableInFW_dynamicDS())
            {
                t_one_DS_settings ds = GCB_GetDS(gcb, index);
                string ldname = GetDeviceDefaultName_byNum(ds.ld_num - 1);
                retval += ldname + "/LLN0$GO$gcb" + (index+1);
            } else
            {
                retval += "RX01/LLN0$GO$";
                if (index == 1) retval += "gcb_33_64";
                else            retval += "gcb_1_32";
            }
            return retval;
        }
       
        /// <summary>
        /// Maps a 0-based RCB index to its default data set name. GetRCBInfo_v1 gets the 1-based
        /// number and startcond and fills ld_num and the data set key, which are then used to index
        /// _logicalDeviceList and its dset_def_names. ld_num must be a valid list index, and a
        /// missing key leaves null.
        /// </summary>
        public static string GetDsDefaultName_v1(int rcb_index, byte startcond)
        {
            int ds_def_key = 0;
            int ld_num = 0;
            Device_t.GetRCBInfo_v1(ref ld_num, ref ds_def_key, rcb_index + 1, startcond);
            string retval;
            _logicalDeviceList[ld_num].dset_def_names.TryGetValue(ds_def_key, out retval);
            return retval;
        }

        /// <summary>
        /// Looks up a default data set name directly by device index and key. devnum must lie
        /// within _logicalDeviceList, and a missing key returns null.
        /// </summary>
        public static string GetDsDefaultName_v2(byte devnum, byte dsnum)
        {
            string retval;
            _logicalDeviceList[devnum].dset_def_names.TryGetValue(dsnum, out retval);
            return retval;
        }

        /// <summary>
        /// The three _byRCB helpers call GetRCBInfo_v1 with startcond 0; each one keeps a single
        /// output: the device name, the device type, or the data set key.
        /// </summary>
        public static string GetDeviceDefaultName_byRCB(int rcb_index)
        {
            int ds_def_key = 0;
            int ld_num = 0;
            Device_t.GetRCBInfo_v1(ref ld_num, ref ds_def_key, rcb_index + 1, 0);
            return _logicalDeviceList[ld_num].name;
        }
                
        public static Controller_61850_Constants.LogicalDeviceTypes GetDeviceDefaultType_byRCB(int rcb_index)
        {
            int ds_def_key = 0;
            int ld_num = 0;
            Device_t.GetRCBInfo_v1(ref ld_num, ref ds_def_key, rcb_index + 1, 0);
            return _logicalDeviceList[ld_num].type;
        }


        public static int GetDSDefaultNum_byRCB(int rcb_index)
        {
            int ds_def_key = 0;
            int ld_num = 0;
            Device_t.GetRCBInfo_v1(ref ld_num, ref ds_def_key, rcb_index + 1, 0);
            return ds_def_key;
        }

        /// <summary>
        /// Uses GetRCBInfo_v3, which supplies only the data set key. The ds_only_with_def_num cases
        /// of RCB_getDevice and RCB_getDataSetName rely on it.
        /// </summary>
        public static int GetDSDefaultNum_byRCB_v3(int rcb_index)
        {
            int ds_def_key = 0;
            Device_t.GetRCBInfo_v3(ref ds_def_key, rcb_index + 1, 0);
            return ds_def_key;
        }


        /// <summary>
        /// Bounds-checked lookup by 0-based index: any index outside 0 to Count-1 gives "NONE"
        /// instead of throwing. Callers pass ld_num - 1, so ld_num 0 ends up here.
        /// </summary>
        public static string GetDeviceDefaultName_byNum(int ld)
        {
            if (ld < _logicalDeviceList.Count && ld >= 0)
                return _logicalDeviceList[ld].name;
            else
                return "NONE";
        }

        /// <summary>
        /// Applies the same bounds check as GetDeviceDefaultName_byNum and returns
        /// LogicalDeviceTypes.NONE when the index is out of range.
        /// </summary>
        public static Controller_61850_Constants.LogicalDeviceTypes GetDeviceDefaultType_byNum(int ld)
        {
            if (ld < _logicalDeviceList.Count && ld >= 0)
                return _logicalDeviceList[ld].type;
            else
                return Controller_61850_Constants.LogicalDeviceTypes.NONE;
        }

        /// <summary>
        /// Collects dset_names values, not dset_def_names, from every logical device whose name
        /// matches device_name with ordinal comparison. If several devices share the name, their
        /// lists are concatenated; no match gives an empty list.
        /// </summary>
        public static List<string> Get_DSlist(string device_name)
        {
            List<string> retval = new List<string>();
            foreach (t_lDevice ld in _logicalDeviceList)
            {
                if (device_name == ld.name)
                {
                    foreach (KeyValuePair<int, string> ds in ld.dset_names)
                        retval.Add(ds.Value);
                }
            }
            return retval;
        }

        /// <summary>
        /// Reverse lookup from a default data set name to its device index and key. Both outputs
        /// are zeroed first, so they read 0 on false. Otherwise the first match in list order wins
        /// and the search stops; String.Equals here is ordinal and case-sensitive.
        /// </summary>
        public static bool Get_LD_defaultDSparams(ref int ld_num, ref int ds_num, string ds_name)
        {
            ld_num = 0;
            ds_num = 0;
            for (int i = 0; i < _logicalDeviceList.Count; i++)
                foreach (KeyValuePair<int, string> ds in _logicalDeviceList[i].dset_def_names)
                {
                    if (String.Equals(ds.Value, ds_name))
                    {
                        ld_num = i;
                        ds_num = ds.Key;
                        return true;
                    }
                }
            return false;
        }
        #endregion

        #endregion
    }
}
