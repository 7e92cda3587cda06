using CommClassLib.Reflection;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        #region Основной IEC 61850 device settings
        public static class DeviceSettingsDescStrings
        {
            public const string COMMAND_BIT_MASK_DESC = "Битовая маска исполнения ПА";
            public const string COMMAND_INPUT_ANTIBOUNCE_DESC = "Задержка фиксации, ПА";
            public const string COMMAND_INPUT_LOCK_PERIOD_DESC = "Период блокировки, ПА";
            public const string PROFILE_EXE_PA_DESC = "Профиль исполнения ПА";
            public const string DEV_VERSION_DESC = "Версия";
            public const string FAULT_SCENARIO_DESC = "Сценарий отработки неисправности";
            public const string LOCATION_DESC = "Местоположение";

            public const string DEV_TYPE_DESC = "Тип устройства";

            public const string RELAY_ON_DELAY_DESC = "Задержка на включение, реле";
            public const string RELAY_OFF_DELAY_DESC = "Задержка на выключение, реле";
            public const string SELFTEST_PERIOD_DESC = "Период самотестирования";

            public const string DEVSTATE_DESC = "Состояние";
            public const string BUTTON_KEY_STATE = "Состояние кнопок/ключей";

            public const string UPASK_INPUT_ANTIBOUNCE_DESC = "Задержка фиксации, вход от УПАСК";
            public const string UPASK_INPUT_LOCKPERIOD_DESC = "Период блокировки, вход от УПАСК";
            public const string KEY_ANTIBOUNCE_DESC = "Задержка фиксации, ключ";
            public const string KEY_LOCKPERIOD_DESC = "Период блокировки, ключ";
            public const string DELAY_DESC = "Задержка";
            public const string INPUT_ANTIBOUNCE_DESC = "Задержка фиксации, вход";
            public const string INPUT_DISABLE_PREIOD_DESC = "Период блокировки, вход";
            public const string FREQUENCY_TX_DESC = "Частота ПРД";
            public const string FREQUENCY_RX_DESC = "Частота ПРМ";
            public const string GUARD_TRESHOLD_DESC = "Порог КЧ";
            public const string COMMAND_TRESHOLD_DESC = "Порог ПА";
            public const string TRANSMISSION_LEVEL_DESC = "Уровень передачи";
            public const string FREQ_PLAN_NUM_DESC = "Номер частотного плана";
            public const string COMMAND_TX_PRIO = "Приоритет, ПА";
            public const string COMMAND_DURATION = "Длительность, ПА";
            public const string CHANNEL_TYPE = "Тип канала";
            public const string COMMAND_FLAGS_SET = "Длительность задержки приема команды и флаги";

            public const string GUARD_MARGIN = "Номинальный уровень запаса КС";
            public const string PERM_GUARD_MARGIN_DROP = "Допустимое снижения запаса по КС (предупредительная сигнализация)";

            public const string GUARD_POW_SENSE_LVL = "Уровень чувствительности по КС";

            public const string PRG_ATT = "Программный аттенюатор";
        };
        #endregion

        #region Линейный порогово-адаптивный усилитель
        public static class DeviceLPASettingsDescStrings
        {
            public const string LPA_SETTINGS_U_LUM_COEF_DESC = "Коэффициент Ulum";
            public const string LPA_SETTINGS_I_LUM_COEF_DESC = "Коэффициент Ilum";
            public const string LPA_SETTINGS_U_LF_COEF_DESC = "Коэффициент Ulf";
            public const string LPA_SETTINGS_I_LF_COEF_DESC = "Коэффициент Ilf";

        };
        #endregion
        #region Состояния устройства
        /// <summary>
        /// With Pack = 1 sequential layout, field order and sizes define the byte image, so no
        /// field may be reordered or resized.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DevState_eth_Info_t
        {
            public t_eth_mac_stats mac_stats;

            /// <summary>
            /// The marshaled image always holds 2 entries, and ports_stat is null in a default
            /// instance.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public t_eth_port_link[] ports_stat;

            public uint ethernet_sw_status;
            public uint ethernet_sw_reg_error;
            public t_eth_it_stats it_stats;
        }
        #endregion

        #region Time settings
        /// <summary>
        /// There is no StructLayout attribute, so default sequential layout with natural alignment
        /// applies. Marshal.SizeOf is 12 (two 4-byte uints, one byte and three padding bytes),
        /// unlike the Pack = 1 structs here.
        /// </summary>
        public struct DevState_TimeSource_t
        {
            public uint available;

            public uint finded;

            public byte current;
        }
        #endregion

        #region IEC 61850 time masks
        /// <summary>
        /// Values are implicit, 0 to 21, and match the numbers in the comments. Inserting a member
        /// shifts every later value.
        /// </summary>
        public enum BI2_settings_types
        {
            /// <summary>
            /// 0 Неизвестный тип
            /// </summary>
            /// <remarks>
            /// В данный тип входят настойки для сервера 
            /// 0x61850 (программная реализация).
            /// 
            /// Данные настойки не может синхронизировать
            /// </remarks>
            SETTINGS_TYPE_UNKNOWN,

            /// <summary>
            /// 1 Настойки связи
            /// </summary>
            SETTINGS_TYPE_NETWORK,

            /// <summary>
            /// 2 Настройки NTP
            /// </summary>
            SETTINGS_TYPE_NTP,

            /// <summary>
            /// 3 Настойки работы IEC 61850, общие для всех моделей
            /// </summary>
            /// <remarks>
            /// В данный тип входят настройки, которые должны быть
            /// одинаковыми для всех моделей.
            /// 
            /// - настройки представления;
            /// - настройка структуры сигналов;
            /// - счетчики;
            /// - настройки управления;
            /// - tActivePhase;
            /// - и пр.
            /// </remarks>
            SETTINGS_TYPE_COMMON_IEC61850,

            /// <summary>
            /// 4 Состояния ключей
            /// </summary>
            SETTINGS_TYPE_KEYS_STATE,


            /// <summary>
            /// 5 Параметры работы IEC61850 на передачу
            /// </summary>
            /// <remarks>
            /// В данный тип входят настройки работы модели.
            /// 
            /// Joint модель: передача входных сигналов,
            /// кодов управления, сигналов сигнализации
            /// через GOOSE.
            /// </remarks>
            SETTINGS_TYPE_PUB_IEC61850,

            /// <summary>
            /// 6 Readonly настойки
            /// </summary>
            SETTINGS_TYPE_CONFIG,

            /// <summary>
            /// 7 Настойки работы IEC61850 на прием
            /// </summary>
            SETTINGS_TYPE_RCB_IEC61850,

            /// <summary>
            /// 8 Осциллограммы
            /// </summary>
            SETTINGS_TYPE_COMTRADE,

            /// <summary>
            /// 9 MAC настойки
            /// </summary>
            SETTINGS_TYPE_DEBUG_MAC,

            /// <summary>
            /// 10 Настойки интерфейса RS-485
            /// </summary>
            SETTINGS_TYPE_RS485,

            /// <summary>
            /// 11 Настойки интерфейса RS-232
            /// </summary>
            SETTINGS_TYPE_RS232,

            /// <summary>
            /// 12 Настойки работы IEC 870 Unbalanced Unidirectional (только slave)
            /// </summary>
            SETTINGS_TYPE_IEC101,

            /// <summary>
            /// 13 Настойки работы IEC 870 Unbalanced Bidirectional
            /// </summary>
            SETTINGS_TYPE_IEC104,

            /// <summary>
            /// 14 Настройки работы PTP
            /// </summary>
            SETTINGS_TYPE_PTP,

            /// <summary>
            /// 15 Настройки работы NMEA
            /// </summary>
            SETTINGS_TYPE_NMEA,

            /// <summary>
            /// 16 Настройки специфические для исполнений
            /// </summary>
            SETTINGS_TYPE_DEVICE_SPEC,

            /// <summary>
            /// 17 Запуск на основе данных ключевых сигналов, записанных в Ист. протокола модели
            /// </summary>
            SETTINGS_TYPE_TRIGGERED_VALUES,

            /// <summary>
            /// 18 IEC 870 Unbalanced Unidirectional master
            /// </summary>
            SETTINGS_TYPE_IEC101_MASTER,

            /// <summary>
            /// 19 Настойки работы IEC 870-5-103 (только slave)
            /// </summary>
            SETTINGS_TYPE_IEC103,

            /// <summary>
            /// 20 Наборы данных
            /// </summary>
            SETTINGS_TYPE_DATASET_IEC61850,

            /// <summary>
            /// 21 Виртуальные выходы
            /// </summary>
            SETTINGS_TYPE_VIRTUAL_OUTPUTS,

            /// <summary>
            /// Equals the number of types above. Keep it one past the last member when adding
            /// types.
            /// </summary>
            SETTINGS_TYPE_MAX = 22
        }
        /// <summary>
        /// Параметры работы устройства
        /// </summary>
        public enum CMD_BITS
        {
            /// <summary>
            /// флаг, отменяет ПРД текущей ПА на свободном канале
            /// </summary>
            CMD_CAN_INTERRUPT_FLAG = 0,

            /// <summary>
            /// флаг, непрерывная передача текущей ПА до окончания передачи другой ПА
            /// </summary>
            CMD_IS_CONTINUOUS_FLAG = 1,
        }

        /// <summary>
        /// Длительность команды
        /// </summary>
        private enum COM_DRTN
        {
            /// <summary>
            /// Codes are not in duration order: 0 is 50 ms, 1 to 4 are 10 to 40 ms, and 5 to 9 are
            /// 60 to 100 ms.
            /// </summary>
            COM_DRTN_50MS = 0,
            COM_DRTN_10MS = 1,
            COM_DRTN_20MS = 2,
            COM_DRTN_30MS = 3,
            COM_DRTN_40MS = 4,
            COM_DRTN_60MS = 5,
            COM_DRTN_70MS = 6,
            COM_DRTN_80MS = 7,
            COM_DRTN_90MS = 8,
            COM_DRTN_100MS = 9,
        }

        /// <summary>
        /// Номер частотного плана
        /// </summary>
        public enum F_PLAN_NbrTypeDef : byte
        {
            /// <summary>
            /// With a byte underlying type, a plan number takes one byte when marshaled.
            /// F_PLAN_MAX_NUM (15) is one past the last plan.
            /// </summary>
            NONE_PLAN = 0,
            CEDAR_base = 1,
            TRITON_base = 2,
            STO_004_base = 3,
            VCHTO1 = 4,
            VCHTO2 = 5,
            _2kBAND33COM_1 = 6,
            ANKA_AVPA_frwrd = 7,
            ANKA_AVPA_inv = 8,
            _4kBAND64COM_1 = 9,
            _3endTRITON16COM_1 = 10,
            _3endTRITON16COM_2 = 11,
            _3endTRITON8COM_1 = 12,
            _3endTRITON8COM_2 = 13,
            CEDAR_CS3600 = 14,
            F_PLAN_MAX_NUM = 15,
        }

        /// <summary>
        /// Описание события отказа для МЭК 61850
        /// </summary>
        public enum BI2_event_types
        {
            /// <summary>
            /// Values are explicit and not in declaration order (14 sits before 12 and 13). Values
            /// 68 to 69 and 78 to 99 are not assigned.
            /// </summary>
            EVENT_TYPE_SRV61850SUB_START_CMD_FROM_GOOSE = 1,
            EVENT_TYPE_SRV61850SUB_END_CMD_FROM_GOOSE = 2,
            EVENT_TYPE_SRV61850SUB_INVALID_STNUM_FROM_GOOSE = 3,
            EVENT_TYPE_SRV61850SUB_CMD_TO_DIGITAL_IF = 4,
            EVENT_TYPE_SRV61850SUB_RESET_SUB_TIMEALLOWEDTOLIVE_END = 5,
            EVENT_TYPE_SRV61850_PUB_CMD_UPDATE = 6,
            EVENT_TYPE_SRV61850PUB_START_CMD_IN_DIGITAL_IF = 7,
            EVENT_TYPE_SRV61850PUB_END_CMD_IN_DIGITAL_IF = 8,
            EVENT_TYPE_SRV61850SUB_RCV_NEW_GOOSE_MSG_IN_PROCCESS = 9,
            EVENT_TYPE_DIGITAL_IF_ADD_MSG_TO_QUEUE = 10,
            EVENT_TYPE_DIGITAL_IF_GET_MSG_FROM_QUEUE = 11,
            // возникновние переключения станции через watchdog
            EVENT_TYPE_SWITCH_INTERRUPTION = 14,
            // пропадание информации в GOOSE в течении предустановленного интервала
            EVENT_TYPE_SRV61850_SUB_LOSS_GOOSE = 12,
            // получение нового номера StNum
            EVENT_TYPE_SRV61850_SUB_NEW_STNUM = 13,
            // изменение данных
            EVENT_TYPE_SRV61850_SUB_FAIL_CHECK_INPUT_STATE_CHANGES = 15,
            // переход сетевой карты из состояния Link Down в Link Up
            EVENT_TYPE_ETH_PORT_CHNG_LINK_TO_UP = 16,
            // переход сетевой карты из состояния Link Up в Link Down
            EVENT_TYPE_ETH_PORT_CHNG_LINK_TO_DOWN = 17,
            // ошибка сетевого порта
            EVENT_TYPE_ETH_PORT_ERROR = 18,
            EVENT_TYPE_SRV61850_SUB_FAIL = 19,
            EVENT_TYPE_SW_TICK_ERROR = 20,
            EVENT_TYPE_HARD_FAULT = 21,
            EVENT_TYPE_ACTIVATE = 22,
            EVENT_TYPE_DEACTIVATE = 23,
            EVENT_TYPE_ETH_ERROR_CALLBACK = 24,
            // Режим работы ВУ выбравшегося на передачу
            EVENT_TYPE_SRV61850_PUB_BEH_MOD = 25,
            // Изменения состояния ключей отдаваемых в GOOSE
            EVENT_TYPE_SRV61850_KEYS_CMD_INPUT = 26,
            // Изменения состояния ключа выводимых в гшифт регистр
            EVENT_TYPE_SRV61850_KEYS_CMD_OUTPUT = 27,
            // Изменения состояния ключей отдаваемых в ССПА
            EVENT_TYPE_SRV61850_KEYS_LLN0_INPUT = 28,
            // Изменения состояния ключей вводимых в модель
            EVENT_TYPE_SRV61850_KEYS_LLN0_OUTPUT = 29,
            // valid        1 - в gseMng имеется ошибка по этому GOOSE повреждены данные
            EVENT_TYPE_SRV61850_SUB_PROCESSED_VALID = 30,
            // blocked         1 - получен GOOSE с признаком LLN0/LPHD/Beh = test
            EVENT_TYPE_SRV61850_SUB_PROCESSED_BLOCKED = 31,
            // invalid       1 - от publisher-а получен GOOSE с признаком LLN0/Beh/q = invalid.
            EVENT_TYPE_SRV61850_SUB_PROCESSED_INVALID = 32,
            // Всех ВУ
            EVENT_TYPE_SRV_61850_SUB_PROCESSED_NOT_PROCESSED = 33,
            // Первая синхронизация времени 
            EVENT_TYPE_NTP_TIME_SYNCHRONIZED = 34,
            // Сброс настроек подписки 
            EVENT_TYPE_SUBTAB_SET_DEFAULT = 35,
            // Успешное сохранения настроек подписки
            EVENT_TYPE_SUBTAB_WRITE_SUCCESS = 36,
            // Неуспешное сохранения настроек подписки
            EVENT_TYPE_SUBTAB_WRITE_ERROR = 37,
            // Вход АРМ в режим симуляции
            EVENT_TYPE_SRV61850_RCV_SIM_CONTROL = 38,
            // Сброс GOOSE что бы включился режим локал/старт
            EVENT_TYPE_SRV61850_LOCSTA_CONTROL = 39,
            // Смена второго флага состояния
            EVENT_TYPE_SRV61850_SIM_CHANGES = 40,
            // Сбой выполнения команды из АРМ
            EVENT_TYPE_SRV61850_FAIL_CMD_RESULT = 41,
            // Сбой выполнения команды от ключа/кнопки "Сброс" и таймер управления в течении предустановленного интервала
            EVENT_TYPE_KEYS_DENY = 42,
            // Переход локального ключа в непереключенное положение "Работа"
            EVENT_TYPE_SRV61850_LOCKEY = 43,
            // Установлено значение текущего времени
            EVENT_TYPE_SET_TIME_FROM_CP56 = 44,
            // Начало выдачи команды
            EVENT_TYPE_DEVICE_START_CMD = 45,
            // Конец выдачи команды
            EVENT_TYPE_DEVICE_END_CMD = 46,
            // Не выполнена из-за выключенного режима РСАС
            EVENT_TYPE_SRV61850_CMDFAIL_RSAC_OFF = 47,
            // Не выполнена получен отказ по GOOSE
            EVENT_TYPE_SRV61850_CMDFAIL_CMDKEY_OFF = 48,
            // Включено реле
            EVENT_TYPE_SRV61850_OUTPUT_START = 49,
            // Выключено реле
            EVENT_TYPE_SRV61850_OUTPUT_END = 50,
            // Вход в режим отладки
            EVENT_TYPE_TEST_ON = 51,
            // Выход из режима отладки
            EVENT_TYPE_TEST_OFF = 52,
            // Будет произведена синхронизация
            EVENT_TYPE_NTP_TIME_WILL_BE_SYNCH = 53,
            // Установлены настройки по умолчанию
            EVENT_TYPE_SET_DEF_SETTINGS = 54,
            // Изменилось состояние соединения с сервером синхронизации
            EVENT_TYPE_CHANGE_TIMESERVER_LINK_STATE = 55,
            // Осциллограмма готова
            EVENT_TYPE_COMTRADE_READY = 56,
            // Захват в зафиксированно положение - срабатывание пускового органа
            EVENT_TYPE_COMTRADE_OSC_START = 57,
            // Сброс фиксации и сохранение
            EVENT_TYPE_COMTRADE_OSC_SAVED = 58,
            // Получен новый GOOSE
            EVENT_TYPE_SRV61850_SUB_NEW_GOOSE_RCVED = 59,
            // изменение состояния выходов через LDevice
            EVENT_TYPE_SRV61850_LEDRS_CONTROL = 60,
            // Тип подчиненного борта 1 - BI2P, 2 - BI2S
            EVENT_TYPE_BOARD_TYPE_MASTER_SLAVE = 61,
            // Борт стартовал
            EVENT_TYPE_BOARD_START = 62,
            // Изменения состояния выводимых в ключей от МК
            EVENT_TYPE_DEVICE_KEYS_MM_CMDDIR = 63,
            // Изменения состояния ключей отдаваемых подчиннному борту
            EVENT_TYPE_FROM_MASTER_CTRL_KEYS_CMD_INPUT = 64,
            // Изменения состояния ключа выводимых в ккомандные ключи полученные от ведущего борта
            EVENT_TYPE_FROM_MASTER_CTRL_KEYS_CMD_OUTPUT = 65,
            // Изменения состояния ключей отдаваемых подчиннному борту
            EVENT_TYPE_FROM_MASTER_CTRL_KEYS_LSTX_INPUT = 66,
            // Изменения состояния ключа выводимых в ключи местного/телеуправления полученные от ведущего борта
            EVENT_TYPE_FROM_MASTER_CTRL_KEYS_LSRX_OUTPUT = 67,

            // Входящее соединение по МЭК 61850
            EVENT_TYPE_SRV61850_CONNECTION_REQUEST = 70,
            // Входящее соединение по МЭК 870 101
            EVENT_TYPE_SRV101_CONNECTION_REQUEST = 71,
            // Входящее соединение по МЭК 870 104
            EVENT_TYPE_SRV104_CONNECTION_REQUEST = 72,
            // PC протокол 11
            EVENT_TYPE_PC_PROTO_BASIC = 73,
            // Изменения состояния ключей отдаваемых в НИЦ ШИФТ
            EVENT_TYPE_KEYS_GOOSE_RCV_CONTROL = 74,
            // Дверь открылась/закрылась
            EVENT_TYPE_CABIDOOR_CHNG = 75,
            // Общее событие с номером аварии
            EVENT_TYPE_ALARM_EVENT = 76,
            // Изменения номера режима местного/дистанционного управления по GOOSE отлаженный клиентом
            EVENT_TYPE_SRV61850_KEYS_CMDDIRMOD = 77,

            // Последний полученный GOOSE пакет
            EVENT_TYPE_DBG_SRV61850_SUB_LAST_GOOSE_PCKT = 100,
            // Результат самотестирования МАС-адресов
            EVENT_TYPE_DBG_SRV61850_IIR_SELFTEST_RESULT = 101,
            // Результат самотестирования ключей линии
            EVENT_TYPE_DBG_SRV61850_SWITCH_SELFTEST_RESULT = 102,
            // Номер modified при получении нового StNum
            EVENT_TYPE_DBG_SRV61850_STNUM_CHANGES = 103,
            // Первый taken sqNum
            EVENT_TYPE_DBG_SRV61850_FIRST_SQNUM = 104,
            // Номер команды с firmware
            EVENT_TYPE_DBG_SRV61850_COMMAND_NUM = 105,
            // Номер пакета если к ошибку его разбора
            EVENT_TYPE_DBG_SRV61850_UNSUCCESS_PARSE_GOOSE = 106,
            // Номер нового StNum
            EVENT_TYPE_DBG_SRV61850_PUB_STNUM_CHANGE = 107,
            // Состояние меток для имитации передачи GOOSE
            EVENT_TYPE_DBG_SRV61850_SIM_CHANGES = 108,
            // Отладка: получен сигнал MAC Link Down
            EVENT_TYPE_DBG_SRV61850_MAC_LOST = 109,
            // Отладка: от соседа принят пакет GOOSE с номером меньше чем ожидалось; разница между текущим и ожидаемым номером пакета
            EVENT_TYPE_DBG_SRV61850_GOOSE_LOST_ONE = 110,
            // Производится соединение
            EVENT_TYPE_DBG_COMMON = 111,
            // Производится соединение
            EVENT_TYPE_DBG_COMMON2 = 112,
            // Обновление времени отладка
            EVENT_TYPE_DBG_DEVICE_TIME_UPDATE = 113,

            // Имена, под которыми события разбирает журнал событий программы
            AccessDenial = EVENT_TYPE_PC_PROTO_BASIC,
            /// <summary>
            /// These names, like AccessDenial, alias existing values. Enum.ToString and
            /// Enum.GetName may return either name for a shared value, so compare events by value,
            /// not by name.
            /// </summary>
            clockSync = EVENT_TYPE_CHANGE_TIMESERVER_LINK_STATE,
            Time_Synchronization = EVENT_TYPE_NTP_TIME_SYNCHRONIZED,
            Restarted = EVENT_TYPE_SET_DEF_SETTINGS,
            MMS_connstuchedSwitch = EVENT_TYPE_SWITCH_INTERRUPTION,
            IEC104ConnectionClose = EVENT_TYPE_SRV104_CONNECTION_REQUEST,
            ControlKeysSwitching = EVENT_TYPE_DEVICE_KEYS_MM_CMDDIR,
            AWP_Timer = EVENT_TYPE_SRV61850SUB_RESET_SUB_TIMEALLOWEDTOLIVE_END,
            Link_State_Change = EVENT_TYPE_ETH_PORT_CHNG_LINK_TO_UP,
            Link_State_Change_Two = EVENT_TYPE_ETH_PORT_CHNG_LINK_TO_DOWN,
            AWP_TimerStart = EVENT_TYPE_SRV61850_SUB_NEW_GOOSE_RCVED,
            AlarmIndication = EVENT_TYPE_ALARM_EVENT,
        }

        /// <summary>
        /// Исполненные аварии
        /// </summary>
        public enum BI2_event_alarm_params
        {
            /// <summary>
            /// 20% памяти занято
            /// </summary>
            ALARM_EVENT_PARAM_61850MEMORY_WARNING,

            /// <summary>
            /// 95% памяти занято
            /// </summary>
            ALARM_EVENT_PARAM_61850MEMORY_END_OF_MEM,

            /// <summary>
            /// Проблема при выделении памяти под ресурсы 61850
            /// </summary>
            ALARM_EVENT_PARAM_61850MEMORY_INIT_ERROR,


            /// <summary>
            /// Существует проблема приема GOOSE таблицы
            /// </summary>
            ALARM_EVENT_PARAM_GOOSE_RCV_FAULT,


            /// <summary>
            /// Существует проблема передачи GOOSE таблицы
            /// </summary>
            ALARM_EVENT_PARAM_GOOSE_SEND_FAULT,


            /// <summary>
            /// Данные от элемента GOOSE таблицы не обновлялись более 120 секунд.
            /// </summary>
            ALARM_EVENT_PARAM_GOOSE_RCV_WARNING,


            /// <summary>
            /// Данные GOOSE таблицы не обновлялись более 120 секунд.
            /// </summary>
            ALARM_EVENT_PARAM_GOOSE_SEND_WARNING,

            /// <summary>
            /// Существует проблема опроса ключей филичических входов
            /// </summary>
            ALARM_EVENT_PARAM_PHY_KEYS_POLLING_WARNING,

            /// <summary>
            /// These are aliases, as in BI2_event_types. The members above take implicit values 0
            /// to 7, so inserting one shifts later alarm codes.
            /// </summary>
            BOD_RX_Goose_Fault = ALARM_EVENT_PARAM_GOOSE_RCV_FAULT,
            BOD_TX_Goose_Fault = ALARM_EVENT_PARAM_GOOSE_SEND_FAULT,
            BOD_RX_Goose_Violation = ALARM_EVENT_PARAM_GOOSE_RCV_WARNING,
            BOD_TX_Goose_Violation = ALARM_EVENT_PARAM_GOOSE_SEND_WARNING,
            BOD_KC_Request_Violation = ALARM_EVENT_PARAM_PHY_KEYS_POLLING_WARNING
        }
        #endregion

        #region Состояния
        /// <summary>
        /// Six uints with Pack = 1 give 24 bytes, in this order.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DevState_pps_Info_t
        {
            public uint status;
            public uint pulse_counter;
            public uint last_diff;

            public uint fine_sec_counter;
            public uint below_sec_counter;
            public uint above_sec_counter;
        }


        public struct DevState_NTP_t
        {
            byte state;

            uint sent1;
            uint sent2;
            uint rcv;

            double last_offset;
            double offset_freq;

            int counter_total;
            int counter_500us;
            int counter_1000us;
            int counter_2000us;

            byte server;
        }
        #endregion

        #region rs232
        /// <summary>
        /// Seven uints with Pack = 1 give 28 bytes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DevState_rs_Info_t
        {
            public uint status;

            public uint rcvd_bytes;
            public uint sent_bytes;
            public uint rcvd_msgs;
            public uint sent_msgs;

            public uint err;
            public uint tx_err;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DevState_master60870_Info_t
        {
            /// <summary>
            /// The marshaled image always holds exactly 6 entries.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public t_master101_server_info[] info;
        }
        #endregion

        #region UID
        /// <summary>
        /// UID структура
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DevUID
        {
            /// <summary>
            /// UID
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public uint[] UID;

        }
        #endregion
        #region LOG
        /// <summary>
        /// This struct holds List references, so copies share the same lists, and a default
        /// instance has both lists null.
        /// </summary>
        public struct DevLog_t
        {
            public List<t_logMsg> debugLog;
            public bool debugLog_waitForUpd;
            public bool debugLog_finished;

            public List<t_logMsg> errorLog;
            public bool errorLog_waitForUpd;
            public bool errorLog_finished;
        }
        #endregion

        #region device info
        /// <summary>
        /// Values are implicit, 0 to 4.
        /// </summary>
        public enum Controlle61850_DeviceTypes
        {
            /// <summary>
            /// Undefined device
            /// </summary>
            CTRL_61850_DEVTYPE_UNDEF,

            /// <summary>
            /// BI2 device
            /// </summary>
            CTRL_61850_DEVTYPE_BI2,

            /// <summary>
            /// MASTER device of CCM
            /// </summary>
            CTRL_61850_DEVTYPE_MASTER_CCM,
            CTRL_61850_DEVTYPE_SLAVE_CCM,

            /// <summary>
            /// SINGLE device of CCM
            /// </summary>
            CTRL_61850_DEVTYPE_SINGLE_CCM
        }

        /// <summary>
        /// Тип блока (DevState_Device_Info_t.type)
        /// </summary>
        public enum Controller_61850_checkTypes
        {
            /// <summary>
            /// These are values of DevState_Device_Info_t.type, and 4 is not among them.
            /// </summary>
            MAIN_61850_TYPE_3 = 3,
            MAIN_61850_TYPE_3_1 = 5,
            MAIN_61850_TYPE_10 = 6
        }

        /// <summary>
        /// Номера битов DevState_Device_Info_t.status_flag ведущего блока
        /// </summary>
        public enum Controller_61850_Master_Status_flag
        {
            /// <summary>
            /// This is a bit number, not a mask: test status_flag &amp; (1 &lt;&lt; 4), which is
            /// 0x10.
            /// </summary>
            BOOTLOADER_MODE = 4     // блок в режиме загрузчика
        }

        public partial class sPACS_Info
        {
            /// <summary>
            /// Reads a fixed layout: 32 bytes, then 64 bytes, then EVENT_DEV_OUT_OF_ORDER_OFF bytes
            /// of version text. The array must hold at least 96 plus that many bytes, or Array.Copy
            /// throws.
            /// </summary>
            public sPACS_Info(byte[] array)
            {
                var offset = 0;
                byte[] bytes = new byte[32];
                Array.Copy(array, offset, bytes, 0, bytes.Length);
                // Each byte is formatted with "X" without padding and joined with dashes, so 0x0A
                // and 0xFF give "A-FF". Byte boundaries are therefore only recoverable from the
                // dashes. The += appends to whatever the property held, and null counts as empty.
                Stribog256 += bytes[0].ToString("X");
                for (int i = 1; i < bytes.Length; i++)
                {
                    Stribog256 += "-" + bytes[i].ToString("X");
                }

                offset += bytes.Length;
                bytes = new byte[64];
                Array.Copy(array, offset, bytes, 0, bytes.Length);
                Stribog512 += bytes[0].ToString("X");
                for (int i = 1; i < bytes.Length; i++)
                {
                    Stribog512 += "-" + bytes[i].ToString("X");
                }

                offset += bytes.Length;
                // Each byte becomes one char.
                char[] version = new char[EVENT_DEV_OUT_OF_ORDER_OFF];
                Array.Copy(array, offset, version, 0, version.Length);
                // offset is reused as an index into version. The text stops at the first zero char
                // or at the end of the buffer.
                offset = 0;
				while (offset < version.Length && version[offset] != 0x00)
				{
                    Version += version[offset++].ToString();
				}
            }
        }

        public struct DevState_Device_Info_t
        {
            public uint status_flag;
            public byte type;
        };
        #endregion

        #region FirmWare
        /// <summary>
        /// Удалены наборы данных
        /// </summary>
        /// <param name="device">устройство</param>
        /// <param name="ds_index">индекс набора данных</param>
        public delegate void DeletedDataSets(Device_t device, int ds_index);
        #endregion
    }
}
