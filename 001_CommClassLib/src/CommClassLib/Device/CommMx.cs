/*
 * Holds a command matrix of 12 device rows by 64 entries, each a switch string with its priority
 * and a CRC16. The matrix starts in a default state where every string is empty, with the
 * terminator byte first. It is then filled from a ValbelorContainer or read from a device through
 * a DeviceDataFlow, and DeviceCommMxSet sends the current matrix to a device. Each path here that
 * changes a string recomputes its CRC over the priority byte followed by the whole string.
 */
using System;
using CommClassLib.ValbelorComponents;
using CommClassLib.Utils;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.Device {
    public class CommMx {
        #region public fields
        /// <summary>
        /// Матрица команд
        /// </summary>
        public Mx comm_mx;
        /// <summary>
        /// Терминатор строки скрипта матрицы команд
        /// </summary>
        public const byte COMM_MX_SW_STRING_TERMINATOR = 0xFF;
        /// <summary>
        /// признак того, что к МК подключен РДД
        /// </summary>
        public bool isRdd = false;
        #endregion
        #region methods
        public CommMx() {
            comm_mx = new Mx();
        }
        /// <summary>
        /// Установить параметры матрицы на основании данных расписаний Елис
        /// </summary>
        /// <param name="container">Данные расписаний</param>
        public void CommMxFromValbelorContainerSet(ValbelorContainer container) {
            // Walks all 12 rows and 64 entries. An entry with no schedule is reset to empty rather
            // than kept, so strings from earlier calls do not carry over.
            for (byte dev = 0; dev < 12; dev++) {
                for (byte idx = 0; idx < 64; idx++) {
                    byte[] sch = container.GetSch(idx, dev);
                    if (sch != null) {
                        byte[] arr = new byte[67];
                        byte[] sch_arr = new byte[130];
                        int sch_len = sch[0] & 0x3F;
                        if (sch_len != 0) {
                            Array.Copy(sch, sch_arr, sch_len + 1);
                        }
                        // The priority is kept as it is, and arr holds the priority followed by
                        // the new string as CRC input.
                        arr[0] = comm_mx.data[dev][idx].priority;
                        // Zeroing first keeps bytes from a longer previous string out of the new
                        // string and its CRC.
                        for (int i = 0; i < comm_mx.data[dev][idx].sw_str.Length; i++) {
                            comm_mx.data[dev][idx].sw_str[i] = 0x00;
                        }
                        // Bytes are copied one to one except 0xC0, which is stored as 0x80. For
                        // example, priority 5 and schedule {0x02, 0xC0, 0x11} give sw_str {0x02,
                        // 0x80, 0x11, 0, ...} and arr {5, 0x02, 0x80, 0x11, 0, ...}.
                        int jj = 0;
                        for (int i = 0; i < sch.Length; i++) {
                            if (sch[i] != 0xC0) {
                                comm_mx.data[dev][idx].sw_str[jj] = sch[i];
                                arr[jj + 1] = sch[i];
                                jj++;
                            } else {
                                comm_mx.data[dev][idx].sw_str[jj] = 0x80;
                                arr[jj + 1] = 0x80;
                                jj++;
                            }
                        }
                        // The CRC covers sw_str.Length + 1 bytes of arr, which is 67 for a 66-byte
                        // string, zero padding included.
                        comm_mx.data[dev][idx].crc = (ushort)CrcTool.CRC16ArrTable(arr, comm_mx.data[dev][idx].sw_str.Length + 1);
                    } else {
                        // Only entries whose string exists are reset: the first byte becomes the
                        // terminator, the rest are zeroed, and the CRC is recomputed as in the
                        // constructor.
                        if (comm_mx.data[dev][idx].sw_str != null) {
                            comm_mx.data[dev][idx].sw_str[0] = COMM_MX_SW_STRING_TERMINATOR;
                            for (int i = 1; i < comm_mx.data[dev][idx].sw_str.Length; i++) {
                                comm_mx.data[dev][idx].sw_str[i] = 0x00;
                            }
                            byte[] arr = new byte[comm_mx.data[dev][idx].sw_str.Length + 1];
                            arr[0] = comm_mx.data[dev][idx].priority;
                            Array.Copy(comm_mx.data[dev][idx].sw_str, 0, arr, 1, comm_mx.data[dev][idx].sw_str.Length);
                            comm_mx.data[dev][idx].crc = (ushort)CrcTool.CRC16ArrTable(arr, comm_mx.data[dev][idx].sw_str.Length + 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Установить матрицу команд (из конкретного прибора)
        /// </summary>
        public void CommMxFromDeviceSet(Device_t dev, DeviceDataFlow flow) {
            // The flow fills comm_mx by ref, and isRdd is then set just as IsRdd() does.
            flow.GetCommMxFromDevice(dev, ref comm_mx);
            isRdd = true;
        }
        /// <summary>
        /// Установить настройки расписаний Елис в конкретном приборе
        /// </summary>
        /// <param name="dev">Прибор</param>
        public void DeviceCommMxSet(Device_t dev, DeviceDataFlow flow) {
            flow.DeviceCommMxSet(ref dev, comm_mx);
        }
        /// <summary>
        /// Отметить, что к МК подключен РДД
        /// </summary>
        public void IsRdd() {
            isRdd = true;
        }
        #endregion
        #region types
        /// <summary>
        /// Матрица команд
        /// </summary>
        public class Mx {
            /// <summary>
            /// Indexed as data[row][entry], with 12 rows of 64 entries each; an entry's default
            /// priority equals its index.
            /// </summary>
            public Device_t.t_erm_pa_comm_mx_v2_struct[][] data;
            public Mx() {
                data = new t_erm_pa_comm_mx_v2_struct[12][];
                // tmp is reused for every entry as the priority byte plus 66 string bytes, and
                // each pass overwrites it fully.
                byte[] tmp = new byte[66 + 1];
                for (int j = 0; j < data.Length; j++) {
                    data[j] = new Device_t.t_erm_pa_comm_mx_v2_struct[64];
                    for (byte i = 0; i < 64; i++) {
                        data[j][i].sw_str = new byte[66];
                        data[j][i].priority = i;
                        data[j][i].sw_str[0] = COMM_MX_SW_STRING_TERMINATOR;
                        tmp[0] = data[j][i].priority;
                        for (int k = 0; k < 66; k++) {
                            tmp[k + 1] = data[j][i].sw_str[k];
                        }
                        data[j][i].crc = (ushort)CrcTool.CRC16ArrTable(tmp, data[j][i].sw_str.Length + 1);
                    }
                }
            }
            /// <summary>
            /// Resets one row to the constructor's default state with fresh string arrays. _idx
            /// must be 0 to 11, and the row array must already exist, which the constructor
            /// ensures.
            /// </summary>
            public void AddModule(int _idx) {
                byte[] tmp = new byte[66 + 1];
                for (byte i = 0; i < 64; i++) {
                    data[_idx][i].sw_str = new byte[66];
                    data[_idx][i].priority = i;
                    data[_idx][i].sw_str[0] = COMM_MX_SW_STRING_TERMINATOR;
                    tmp[0] = data[_idx][i].priority;
                    for (int k = 0; k < 66; k++) {
                        tmp[k + 1] = data[_idx][i].sw_str[k];
                    }
                    data[_idx][i].crc = (ushort)CrcTool.CRC16ArrTable(tmp, data[_idx][i].sw_str.Length + 1);
                }
            }
        }
        #endregion
    }
}
