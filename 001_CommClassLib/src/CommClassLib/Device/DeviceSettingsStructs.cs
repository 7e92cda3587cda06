/*
 * Keeps two sets of per-module settings, MM and ERM, and forwards each to a DeviceDataFlow for
 * saving to or loading from XML. The load methods pass the holder by ref, so the flow may replace
 * it.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace CommClassLib.Device {
    public class DeviceSettings {
        public MMSettingsByteArray mm_settings;
        public ERMSettingsByteArray erm_settings;

        public DeviceSettings() {
            mm_settings = new MMSettingsByteArray();
            erm_settings = new ERMSettingsByteArray();
        }

        public void ERMSettingsSave2Xml(SaveFileDialog save_file_dialog, DeviceDataFlow flow) {
            flow.Save2Xml(save_file_dialog, this.erm_settings);
        }
        public void ERMSettingsLoadFromXml(OpenFileDialog open_file_dialog, DeviceDataFlow flow) {
            flow.LoadFromXml(open_file_dialog, ref this.erm_settings);
        }

        public void MMSettingsSave2Xml(SaveFileDialog save_file_dialog, DeviceDataFlow flow) {
            flow.Save2Xml(save_file_dialog, this.mm_settings);
        }
        public void MMSettingsLoadFromXml(OpenFileDialog open_file_dialog, DeviceDataFlow flow) {
            flow.LoadFromXml(open_file_dialog, ref this.mm_settings);
        }
        public class MMSettingsByteArray {
            public Device_t.t_mm_settings_struct[] data;

            public MMSettingsByteArray() {
                // Twelve entries, each at the default value of its type until filled; the ERM
                // holder below has the same size.
                data = new Device_t.t_mm_settings_struct[12];
            }
        }
        public class ERMSettingsByteArray {
            public Device_t.t_erm_settings_struct[] data;

            public ERMSettingsByteArray() {
                data = new Device_t.t_erm_settings_struct[12];
            }
        }

        [System.Serializable]
        public struct CommonSettingSerializationStuct {
            /// <summary>
            /// Pairs a numeric ID with common device settings data in a serializable form.
            /// </summary>
            public uint ID;
            public Device_t.t_common_dev_settings_serializable data;
        }
    }
}
