/*
 * Builds a display name for a device type and a map from settings-type number to description. Each
 * falls back to the enum's name when its lookup table has no entry.
 */
using CommClassLib.Device;
using System.Collections.Generic;

namespace IEC61850App.UI
{
    /// <summary>
    /// Блок устройства и типы его настроек для Form_dictionarySelector
    /// </summary>
    public class DeviceForSettingsSelector
    {
        public string Description;
        /// <summary>
        /// (int)тип настроек -> описание
        /// </summary>
        public Dictionary<int, string> SettingsListDict = new Dictionary<int, string>();

        public DeviceForSettingsSelector(List<Device_t.BI2_settings_types> _types, Device_t.Controlle61850_DeviceTypes _dev_type)
        {
            if (!Device_t.Controlle61850_DeviceNames.TryGetValue(_dev_type, out Description))
                Description = _dev_type.ToString();
            foreach (Device_t.BI2_settings_types type in _types)
            {
                string desc;
                if (!Controller_61850_Constants.SettingsDescription.TryGetValue((int)type, out desc))
                    desc = type.ToString();
                // Uses indexer assignment rather than Add, so a type repeated in _types keeps one
                // entry instead of throwing.
                SettingsListDict[(int)type] = desc;
            }
        }
    }
}
