/*
 * Collects shared limits, enums and lookup tables for the settings classes. OldSettingsNames maps
 * a settings type to a short name. The two description dictionaries map integer codes to Russian
 * display text for the settings sections.
 */
using System.Collections.Generic;

namespace CommClassLib.Device
{
    public static class Controller_61850_Constants
    {
        public const int MM_MAX_COUNT = 11;
        public const int MM_KEYS_ON_BOARD = 8;
        public const int ERM_MAX_COUNT = 12;
        public const int DS_SETTINGS_MAX_COUNT = 16;
        public const int REPORT_SETTINGS_MAX_COUNT = 12;
        /// <summary>
        /// Equals the largest number of entries that settings_mas in Controller61850_GCB_Settings
        /// returns: two blocks in the 64-command layout.
        /// </summary>
        public const int PUBLISHER_SETTINGS_MAX_COUNT = 2;
        public const int CMD_DIR_MOD_COUNT = 8;

        /// <summary>
        /// Holds 15 settings types. A type not listed here throws KeyNotFoundException when used
        /// with the indexer, while TryGetValue returns false instead. The publisher, configuration
        /// and dataset classes set settings_type to keys found here, which map to "publisher",
        /// "config" and "server61850_ds".
        /// </summary>
        public static Dictionary<Device_t.BI2_settings_types, string> OldSettingsNames = new Dictionary<Device_t.BI2_settings_types, string>()
        {
            { Device_t.BI2_settings_types.SETTINGS_TYPE_PUB_IEC61850, "publisher" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850, "reports" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_COMTRADE, "comtrade_settings" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_CONFIG, "config" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK, "network" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_KEYS_STATE, "keys_state" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_IEC101, "slave60870_101" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_IEC104, "slave60870_104" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_RS485, "rs485" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_RS232, "rs232" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_NMEA, "nmea" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_DEVICE_SPEC, "spec" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_DATASET_IEC61850, "server61850_ds" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_NTP, "ntp" },
            { Device_t.BI2_settings_types.SETTINGS_TYPE_COMMON_IEC61850, "server61850_common" }

        };
                /// <summary>
                /// Unnumbered members count on from the previous one. NONE through BI2_BOARD_TYPE
                /// are 0 to 5, CCC_V2_BRIDGE_TYPE is 6 and CCC_V3_BRIDGE_TYPE is 8. No member has
                /// the value 7, so casting 7 yields an unnamed value.
                /// </summary>
                public enum BridgeBoardTypes { NONE, STM32DISC_TYPE, PROTOTYPE_BOARD_TYPE, CPI_BOARD_TYPE, CCC_BRIDGE_TYPE, BI2_BOARD_TYPE, CCC_V2_BRIDGE_TYPE = 6, CCC_V3_BRIDGE_TYPE = 8 };
        /// <summary>
        /// Implicit values run from 0 (NONE) to 4 (CMT).
        /// </summary>
        public enum LogicalDeviceTypes     { NONE, SYS, RX, TX, CMT               };
        public enum DataSetElementTypes    { NONE };

        /// <summary>
        /// Keys 0 to 12 form a numbering separate from SettingsDescription. For example, network
        /// settings are 0 here but 1 there, so codes from one dictionary must not be used as keys
        /// into the other.
        /// </summary>
        public static Dictionary<int, string> SettingsSavedDescription = new Dictionary<int, string>()
        {
            {0,"Сетевые настройки" },
            {1,"Положение ключей" },
            {2,"GOOSE публикация (отправка)" },
            {3,"Сервер 61850. Общие" },
            {4,"Сервер 61850. Отчеты" },
            {5,"Осциллографирование (COMTRADE)" },
            {6,"Сервер 60870-5-101" },
            {7,"Сервер 60870-5-104" },
            {8,"Синхронизация времени: NTP" },
            {9,"Синхронизация времени: PTP" },
            {10,"Синхронизация времени: NMEA+PPS" },
            {11, "Состав модели устройства" },
            {12, "Таймауты включения/отключения виртуальных выходов" }
        };

        /// <summary>
        /// Keys follow the settings type numbers noted beside each entry and cover 1 to 21 once
        /// each, listed out of numeric order. Order does not matter for lookups, but a repeated key
        /// would make static initialization fail. Key 0 has no entry.
        /// </summary>
        public static Dictionary<int, string> SettingsDescription = new Dictionary<int, string>()
        {
            {1,"Сетевые настройки."},//SETTINGS_TYPE_NETWORK = 1
	        {4,"Положение ключей."},// SETTINGS_TYPE_KEYS_STATE,
	        {5,"Сервер 61850. GOOSE публикация (отправка)."},// SETTINGS_TYPE_PUB_IEC61850,
	        {3,"Сервер 61850. Общие."},//  SETTINGS_TYPE_COMMON_IEC61850,
	        {7,"Сервер 61850. Отчеты (Reports)."},// SETTINGS_TYPE_RCB_IEC61850,
            {8,"Осциллографирование (COMTRADE)."},// SETTINGS_TYPE_COMTRADE,
	        {12,"Сервер 60870-5-101."},// SETTINGS_TYPE_IEC101,
	        {13,"Сервер 60870-5-104."},//SETTINGS_TYPE_IEC104,
	        {2, "Синхронизация времени: NTP."},// SETTINGS_TYPE_NTP,
            {14,"Синхронизация времени: PTP."},//SETTINGS_TYPE_PTP,
	        {15,"Синхронизация времени: NMEA+PPS."},// SETTINGS_TYPE_NMEA,
	        {6,"Общая конфигурция устройства."},//SETTINGS_TYPE_CONFIG,
	        {9,"Отладочный MAC адрес."},// SETTINGS_TYPE_DEBUG_MAC                 
	        {10,"Порт RS485."},// SETTINGS_TYPE_RS485
	        {11,"Порт RS232."},// SETTINGS_TYPE_RS232
	        {16,"Состав модели устройства в АСУ ТП."},// SETTINGS_TYPE_DEVICE_SPEC,
	        {17,"Триггеры."},// SETTINGS_TYPE_TRIGGERS,
	        {18,"Клиент 60870-5-101."},// SETTINGS_TYPE_IEC101_CLIENT,
	        {19,"Сервер 60870-5-103."},//SETTINGS_TYPE_IEC103,
	        {20,"Сервер 61850. Наборы данных (DataSets)."},//SETTINGS_TYPE_DATASET_IEC61850		= 20,
            {21,"Виртуальные выходы (GOOSE). Таймауты."},//SETTINGS_TYPE_GOOSE_TIMEOUTS		= 21,
        };
    }
}
