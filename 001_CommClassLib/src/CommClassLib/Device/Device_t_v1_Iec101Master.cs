/*
 * Holds Russian display strings for the IEC 101 settings as constants.
 */
using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// Because these are const, each string is copied into every compiled caller, so changing
        /// one means rebuilding the assemblies that use it.
        /// </summary>
        public static class DeviceIEC101SettingsDescStrings
        {
            public const string IEC101_SETTINGS_DEVADDR_DESC = "Адрес устройства";
            public const string IEC101_SETTINGS_DATALINK_ADDR_LENGTH_DESC = "Количество байт адреса устройства";
            public const string IEC101_SETTINGS_COMMON_ADDR_LENGTH_DESC = "Количество байт общего адреса ASDU";
            public const string IEC101_SETTINGS_OBJ_ADDR_LENGTH_DESC = "Количество байт адреса объекта информации";
            public const string IEC101_SETTINGS_TRANSMISSION_CAUSE_LENGTH_DESC = "Количество байт причины передачи";
        };
    }
}
