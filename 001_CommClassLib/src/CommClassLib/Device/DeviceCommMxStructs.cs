/*
 * Holds a table of 12 rows with 64 entries each, where every entry carries a priority, a 66-byte
 * sw_str and a CRC16 computed over both. The constructor fills each entry with defaults, and
 * AddModule resets one existing row the same way. The public methods hand comm_mx to a
 * DeviceDataFlow for XML save and load or for transfer to and from a device. Calls that pass
 * comm_mx by ref can replace the table object, so references taken earlier may go stale.
 */
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Device {
    public class DeviceCommMx {
        public CommMxByteArray comm_mx;
        /// <summary>
        /// Written to byte 0 of every default sw_str, so a fresh entry's string ends at its first
        /// byte.
        /// </summary>
        public const byte COMM_MX_SW_STRING_TERMINATOR = 255;
        XmlSerializer serializer;
        FileStream file_rd, file_wr;

        public DeviceCommMx() {
            comm_mx = new CommMxByteArray();
            serializer = new XmlSerializer(typeof(CommMxByteArray));
        }

        public void CommMxSave2Xml(SaveFileDialog save_file_dialog, DeviceDataFlow flow) {
            flow.Save2Xml(save_file_dialog, this.comm_mx);
        }
        public void CommMxLoadFromXml(OpenFileDialog open_file_dialog, DeviceDataFlow flow) {
            // By ref so the loader can swap in a whole new table.
            flow.LoadFromXml(open_file_dialog, ref this.comm_mx);
        }
        public void CommMxFromDeviceSet(Device_t dev, DeviceDataFlow flow) {
            flow.GetCommMxFromDevice(dev, ref this.comm_mx);
        }
        public void CommMxCopyFromDeviceSet(Device_t dev, DeviceDataFlow flow) {
            flow.GetCommMxCopyFromDevice(dev, ref this.comm_mx);
        }
        public void DeviceCommMxSet(Device_t dev, DeviceDataFlow flow) {
            flow.DeviceCommMxSet(ref dev, this.comm_mx);
        }

        [System.Serializable]
        public class CommMxByteArray {
            public Device_t.t_erm_pa_comm_mx_v2_struct[][] data;

            public CommMxByteArray() {
                data = new Device_t.t_erm_pa_comm_mx_v2_struct[12][];
                // One priority byte plus the 66 sw_str bytes. The buffer is reused for every
                // entry, and each entry overwrites all 67 bytes.
                byte[] crc_for_calc = new byte[66 + 1];
                for (int i = 0; i < data.Length; i++) {
                    data[i] = new Device_t.t_erm_pa_comm_mx_v2_struct[64];
                    for (byte j = 0; j < 64; j++) {
                        data[i][j].sw_str = new byte[66];
                        // The priority equals the slot index, 0 to 63.
                        data[i][j].priority = j;
                        data[i][j].sw_str[0] = COMM_MX_SW_STRING_TERMINATOR;
                        // calc crc from prio and sw_str
                        crc_for_calc[0] = data[i][j].priority;
                        for (int k = 0; k < 66; k++) {
                            crc_for_calc[k + 1] = data[i][j].sw_str[k];
                        }
                        // The CRC covers all 67 bytes. For example, slot 5 hashes 5, then 255,
                        // then 65 zero bytes.
                        data[i][j].crc = (ushort)CrcTool.CRC16ArrTable(crc_for_calc, data[i][j].sw_str.Length + 1);
                    }
                }
            }

            /// <summary>
            /// Allocates nothing for the row itself, so data[_idx] must already exist and _idx must
            /// be 0 to 11. Otherwise indexing throws.
            /// </summary>
            public void AddModule(int _idx) {
                byte[] crc_for_calc = new byte[66 + 1];
                for (byte j = 0; j < 64; j++) {
                    data[_idx][j].sw_str = new byte[66];
                    data[_idx][j].priority = j;
                    data[_idx][j].sw_str[0] = COMM_MX_SW_STRING_TERMINATOR;
                    // calc crc from prio and sw_str
                    crc_for_calc[0] = data[_idx][j].priority;
                    for (int k = 0; k < 66; k++) {
                        crc_for_calc[k + 1] = data[_idx][j].sw_str[k];
                    }
                    data[_idx][j].crc = (ushort)CrcTool.CRC16ArrTable(crc_for_calc, data[_idx][j].sw_str.Length + 1);
                }
            }
        }
    }
}
