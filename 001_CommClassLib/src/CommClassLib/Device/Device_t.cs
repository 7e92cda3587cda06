/*
 * Reads and writes the state payloads of InputForSelftestStates_t, InputStateScanStates_t and
 * RelayDriverStates_t, and builds, reads and edits the common device descriptor, which lists a
 * device's utilities and gives each one a 16-byte description slot. Each states class finds its
 * properties entry in DevProperties.BlockUtilityPropertiesLst by UtilityNum. The input or driver
 * count from that entry fixes the payload layout both when TryParse reads data and when ToArray
 * writes it, so the matching properties must already be parsed. CommonDevUtilityDesc uses the
 * static Implemented_* arrays of UtilitiesListConsts to fill a default descriptor and to map each
 * utility to its slot. t_CommonDevSetting keeps a descriptor next to the read settings and a
 * backup of them.
 */
using CommClassLib.Utils;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        public partial class InputForSelftestStates_t : UtilityStates
        {
            /// <summary>
            /// Fills InputForSelftest_state from data: one flag byte per input, then an indicator
            /// whose width depends on the input count from the matching InputForSelftestProps_t. It
            /// returns false when data is null, when its length fails the header check or when
            /// anything throws. When no matching parsed properties entry exists, nothing is read
            /// and the method still returns true.
            /// </summary>
            public override bool TryParse()
            {
                bool is_ok = false;
                // Length counts the UtilityNum and Length header fields as well as the payload,
                // but data holds only the payload. The marshalled sizes of both field types are
                // therefore subtracted before comparing, and any mismatch returns false without
                // touching the state.
                if (this.data != null && this.data.Length == this.Length -
                   (Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())))
                {
                    try
                    {
                        Predicate<UtilityProperties> matchUtilName = p => p.UtilityNum == UtilityNum;
                        // A null result means no entry has this UtilityNum. If the matching entry
                        // is of a different properties type, the cast throws and the catch below
                        // turns that into false.
                        InputForSelftestProps_t current_driver_props = (InputForSelftestProps_t)DevProperties.BlockUtilityPropertiesLst.Find(matchUtilName);
                        if ((null != current_driver_props) && (true == current_driver_props.is_parsed))
                        {
                            // The count is refreshed from the properties on every parse, so the
                            // layout always follows the current properties rather than an earlier
                            // value.
                            this.inputs_for_selftest_amnt = current_driver_props.InputForSelftest_prop.inputs_for_selftest_amnt;

                            // Each MemStreamUtils read advances the stream position, so the reads
                            // must keep the same order in which ToArray writes the fields.
                            using (MemoryStream memoryStream = new MemoryStream(this.data))
                            {
                                this.InputForSelftest_state = new t_input_for_selftest_state();
                                // With 12 inputs, for example, 12 flag bytes are read here,
                                // followed by a 2-byte UInt16 indicator, 14 bytes in all.
                                this.InputForSelftest_state.flags = new byte[this.inputs_for_selftest_amnt];
                                for (int i = 0; i < this.inputs_for_selftest_amnt; i++)
                                {
                                    this.InputForSelftest_state.flags[i] = MemStreamUtils.MemStreamReadByte(memoryStream);
                                }
                                // The indicator width grows with the input count: up to 8 inputs
                                // gives 1 byte, 9 to 16 gives 2 and 17 to 32 gives 4. At 33 or
                                // more no indicator is read, and binary_err_indi keeps the default
                                // of the freshly created struct.
                                if (this.inputs_for_selftest_amnt < 9)
                                {
                                    this.InputForSelftest_state.binary_err_indi = MemStreamUtils.MemStreamReadByte(memoryStream);
                                }
                                else if (this.inputs_for_selftest_amnt < 17)
                                {
                                    this.InputForSelftest_state.binary_err_indi = MemStreamUtils.MemStreamReadUInt16(memoryStream);
                                }
                                else if (this.inputs_for_selftest_amnt < 33)
                                {
                                    this.InputForSelftest_state.binary_err_indi = MemStreamUtils.MemStreamReadUInt32(memoryStream);
                                }
                            }
                        }
                        // This is also reached when no matching parsed properties were found, in
                        // which case no bytes were consumed.
                        is_ok = true;
                    }
                    catch (Exception ex)
                    {
                        // Any exception, whether from the cast or from a stream read, leaves
                        // whatever was already filled in and yields false.
                        is_ok = false;
                    }
                }
                return is_ok;
            }

            /// <summary>
            /// Writes the state into a buffer sized Length plus both header sizes: UtilityNum,
            /// Length, the flag bytes, then the indicator cut to its width. Without matching parsed
            /// properties the all-zero buffer comes back. If anything throws, a message box appears
            /// and the partly filled buffer is still returned, so the result alone does not show
            /// failure.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[this.Length + Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())];
                int index = 0;
                try
                {
                    // получение длины части с состояниями входов
                    Predicate<UtilityProperties> matchUtilName = p => p.UtilityNum == UtilityNum;
                    InputForSelftestProps_t current_driver_props = (InputForSelftestProps_t)DevProperties.BlockUtilityPropertiesLst.Find(matchUtilName);
                    if ((null != current_driver_props) && (true == current_driver_props.is_parsed))
                    {
                        // The count is re-read here, so InputForSelftest_state.flags must hold at
                        // least this many entries; a prior TryParse against the same properties
                        // creates exactly that many.
                        this.inputs_for_selftest_amnt = current_driver_props.InputForSelftest_prop.inputs_for_selftest_amnt;

                        // Both header fields are cast to short, so each takes 2 bytes in machine
                        // byte order.
                        byte[] data_arr = BitConverter.GetBytes((short)UtilityNum);
                        data_arr.CopyTo(arr, index);
                        index += data_arr.Length;

                        data_arr = BitConverter.GetBytes((short)Length);
                        data_arr.CopyTo(arr, index);
                        index += data_arr.Length;

                        // Запись состояния входов
                        for (int i = 0; i < this.inputs_for_selftest_amnt; i++)
                        {
                            arr[index] = this.InputForSelftest_state.flags[i];
                            index += 1;
                        }
                        // BitConverter yields all bytes of binary_err_indi in machine order.
                        // Array.Resize below keeps only the first desired_data_arr_length of them,
                        // which on little-endian hardware are the low-order bytes.
                        data_arr = BitConverter.GetBytes(this.InputForSelftest_state.binary_err_indi);
                        int desired_data_arr_length = 0;
                        if (this.inputs_for_selftest_amnt < 9)
                        {
                            desired_data_arr_length = 1;
                        }
                        else if (this.inputs_for_selftest_amnt < 17)
                        {
                            desired_data_arr_length = 2;
                        }
                        else
                        {
                            // Every count of 17 or more writes 4 bytes here.
                            desired_data_arr_length = 4;
                        }
                        Array.Resize(ref data_arr, desired_data_arr_length);
                        data_arr.CopyTo(arr, index);
                        index += data_arr.Length;
                    }
                }
                catch
                {
                    // Failures are reported only through this message box, and the method goes on
                    // to return arr.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }

            /// <summary>
            /// Returns the stored Length, which includes the header fields and not just the payload
            /// bytes in data.
            /// </summary>
            public int GetLength()
            {
                int length = this.Length;
                return length;
            }
        }

        /// <summary>
        /// Same flow and layout as InputForSelftestStates_t, applied to binary_indication: one flag
        /// byte per scanned input, then an indicator sized by inputs_for_state_scan_amnt from the
        /// matching InputStateScanProps_t.
        /// </summary>
        public class InputStateScanStates_t : UtilityStates
        {
            public t_input_state_scan_state InputStateScan_state;

            /// <summary>
            /// Supplies the properties list that TryParse and ToArray search by UtilityNum to learn
            /// the payload size.
            /// </summary>
            private CommonDevProperties DevProperties;

            /// <summary>
            /// Copied from the properties in both TryParse and ToArray; it sets the number of flag
            /// bytes and the indicator width.
            /// </summary>
            public byte inputs_for_state_scan_amnt;

            /// <summary>
            /// Assigned only in the constructor. It stays false when the properties list was empty
            /// or parsing failed, and a later direct TryParse call does not change it.
            /// </summary>
            public readonly bool isParsed = false;

            public InputStateScanStates_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                this.UtilityNum = _util_num;
                this.Length = _length;
                this.data = _data;
                this.DevProperties = _dev_properties;
                // Parsing is skipped while no utility properties are loaded, because the payload
                // size cannot be known without them.
                if (this.DevProperties.BlockUtilityPropertiesLst.Count > 0)
                {
                    this.isParsed = this.TryParse();
                }
            }

            /// <summary>
            /// Mirrors the self-test TryParse: check the length against Length minus the header
            /// sizes, take the count from InputStateScanProps_t, read the flag bytes, then read an
            /// indicator of 1, 2 or 4 bytes for up to 8, 16 or 32 inputs. It also returns true when
            /// no matching parsed properties exist.
            /// </summary>
            public override bool TryParse()
            {
                bool is_ok = false;
                if (this.data != null && this.data.Length == this.Length -
                   (Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())))
                {
                    try
                    {
                        Predicate<UtilityProperties> matchUtilName = p => p.UtilityNum == UtilityNum;
                        // A different properties type under this UtilityNum makes the cast throw,
                        // which the catch turns into false.
                        InputStateScanProps_t current_driver_props = (InputStateScanProps_t)DevProperties.BlockUtilityPropertiesLst.Find(matchUtilName);
                        if ((null != current_driver_props) && (true == current_driver_props.is_parsed))
                        {
                            this.inputs_for_state_scan_amnt = current_driver_props.InputStateScan_prop.inputs_for_state_scan_amnt;

                            using (MemoryStream memoryStream = new MemoryStream(this.data))
                            {
                                this.InputStateScan_state = new t_input_state_scan_state();
                                this.InputStateScan_state.flags = new byte[this.inputs_for_state_scan_amnt];
                                for (int i = 0; i < this.inputs_for_state_scan_amnt; i++)
                                {
                                    this.InputStateScan_state.flags[i] = MemStreamUtils.MemStreamReadByte(memoryStream);
                                }
                                // With 20 inputs, for example, 20 flag bytes are followed by a
                                // 4-byte UInt32, 24 bytes in all. At 33 or more inputs
                                // binary_indication stays at its default.
                                if (this.inputs_for_state_scan_amnt < 9)
                                {
                                    this.InputStateScan_state.binary_indication = MemStreamUtils.MemStreamReadByte(memoryStream);
                                }
                                else if (this.inputs_for_state_scan_amnt < 17)
                                {
                                    this.InputStateScan_state.binary_indication = MemStreamUtils.MemStreamReadUInt16(memoryStream);
                                }
                                else if (this.inputs_for_state_scan_amnt < 33)
                                {
                                    this.InputStateScan_state.binary_indication = MemStreamUtils.MemStreamReadUInt32(memoryStream);
                                }
                            }
                        }
                        is_ok = true;
                    }
                    catch (Exception ex)
                    {
                        is_ok = false;
                    }
                }
                return is_ok;
            }

            /// <summary>
            /// Writes a 2-byte UtilityNum and a 2-byte Length, then the flags, then the indicator,
            /// as in the self-test variant. Failures show a message box and return the partly
            /// filled buffer.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[this.Length + Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())];
                int index = 0;
                try
                {
                    // получение длины части с состояниями входов
                    Predicate<UtilityProperties> matchUtilName = p => p.UtilityNum == UtilityNum;
                    InputStateScanProps_t current_driver_props = (InputStateScanProps_t)DevProperties.BlockUtilityPropertiesLst.Find(matchUtilName);
                    if ((null != current_driver_props) && (true == current_driver_props.is_parsed))
                    {
                        // InputStateScan_state.flags must already hold at least this many entries,
                        // or the loop below throws into the catch.
                        this.inputs_for_state_scan_amnt = current_driver_props.InputStateScan_prop.inputs_for_state_scan_amnt;

                        byte[] data_arr = BitConverter.GetBytes((short)UtilityNum);
                        data_arr.CopyTo(arr, index);
                        index += data_arr.Length;

                        data_arr = BitConverter.GetBytes((short)Length);
                        data_arr.CopyTo(arr, index);
                        index += data_arr.Length;

                        // Запись состояния входов
                        for (int i = 0; i < this.inputs_for_state_scan_amnt; i++)
                        {
                            arr[index] = this.InputStateScan_state.flags[i];
                            index += 1;
                        }
                        // Resize keeps the first bytes of the machine-order conversion, the
                        // low-order ones on little-endian hardware, so any bytes beyond the chosen
                        // width are dropped.
                        data_arr = BitConverter.GetBytes(this.InputStateScan_state.binary_indication);
                        int desired_data_arr_length = 0;
                        if (this.inputs_for_state_scan_amnt < 9)
                        {
                            desired_data_arr_length = 1;
                        }
                        else if (this.inputs_for_state_scan_amnt < 17)
                        {
                            desired_data_arr_length = 2;
                        }
                        else
                        {
                            desired_data_arr_length = 4;
                        }
                        Array.Resize(ref data_arr, desired_data_arr_length);
                        data_arr.CopyTo(arr, index);
                        index += data_arr.Length;
                    }
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }

            /// <summary>
            /// Returns Length, header fields included.
            /// </summary>
            public int GetLength()
            {
                int length = this.Length;
                return length;
            }
        }

        /// <summary>
        /// Relay driver states whose payload size scales with relay_drivers_amnt from the matching
        /// RelayDriverProps_t; TryParse and ToArray must agree on the block order.
        /// </summary>
        public class RelayDriverStates_t : UtilityStates
        {
            public t_relay_driver_state Relay_driver_state;

            /// <summary>
            /// Searched by UtilityNum to find the RelayDriverProps_t that gives the driver count.
            /// </summary>
            private CommonDevProperties DevProperties;

            public byte relay_drivers_amnt;

            /// <summary>
            /// Set only by the constructor; false when no properties were loaded or parsing failed.
            /// </summary>
            public readonly bool isParsed = false;

            public RelayDriverStates_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                this.UtilityNum = _util_num;
                this.Length = _length;
                this.data = _data;
                this.DevProperties = _dev_properties;
                // Without loaded properties the driver count is unknown, so no parse is attempted
                // and isParsed stays false.
                if (this.DevProperties.BlockUtilityPropertiesLst.Count > 0)
                {
                    this.isParsed = this.TryParse();
                }
            }

            /// <summary>
            /// Reads six blocks in a fixed order that ToArray writes back identically. For n
            /// drivers: 2n relay state bytes, 16n bytes of on-counters (8 UInt16 per driver), 16n
            /// bytes of off-counters, a fixed 8 by 5 block of flag bytes, n coil bytes and 2n+1
            /// self-test alarm bytes, 37n+41 in total. With n = 4 that is 8+64+64+40+4+9 = 189
            /// bytes.
            /// </summary>
            public override bool TryParse()
            {
                bool is_ok = false;
                if (this.data != null && this.data.Length == this.Length -
                   (Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())))
                {
                    try
                    {
                        Predicate<UtilityProperties> matchUtilName = p => p.UtilityNum == UtilityNum;
                        RelayDriverProps_t current_driver_props = (RelayDriverProps_t)DevProperties.BlockUtilityPropertiesLst.Find(matchUtilName);
                        if ((null != current_driver_props) && (true == current_driver_props.is_parsed))
                        {
                            this.relay_drivers_amnt = current_driver_props.Relay_driver_prop.relay_drivers_amnt;

                            using (MemoryStream memoryStream = new MemoryStream(this.data))
                            {
                                this.Relay_driver_state = new t_relay_driver_state();
                                this.Relay_driver_state.bRelay_state = new byte[this.relay_drivers_amnt][];
                                this.Relay_driver_state.relay_on_cnt = new ushort[this.relay_drivers_amnt][];
                                this.Relay_driver_state.relay_off_cnt = new ushort[this.relay_drivers_amnt][];
                                // relay_flags always has 8 rows of 5 bytes, whatever the driver
                                // count.
                                this.Relay_driver_state.relay_flags = new byte[8][];
                                this.Relay_driver_state.bCoil_state = new byte[this.relay_drivers_amnt];
                                // One byte more than twice the driver count, so 9 bytes for 4
                                // drivers.
                                this.Relay_driver_state.self_test_relay_alarm = new byte[this.relay_drivers_amnt * 2 + 1];

                                for (int i = 0; i < this.relay_drivers_amnt; i++)
                                {
                                    this.Relay_driver_state.bRelay_state[i] = new byte[2];
                                    for (int j = 0; j < 2; j++)
                                    {
                                        this.Relay_driver_state.bRelay_state[i][j] = MemStreamUtils.MemStreamReadByte(memoryStream);
                                    }
                                }
                                for (int i = 0; i < this.relay_drivers_amnt; i++)
                                {
                                    this.Relay_driver_state.relay_on_cnt[i] = new ushort[8];
                                    for (int j = 0; j < 8; j++)
                                    {
                                        // Counters are read as UInt16 here; ToArray turns each row
                                        // of 8 back into bytes with CommonUtils.ToByteArrayConv.
                                        this.Relay_driver_state.relay_on_cnt[i][j] = MemStreamUtils.MemStreamReadUInt16(memoryStream);
                                    }
                                }

                                for (int i = 0; i < this.relay_drivers_amnt; i++)
                                {
                                    this.Relay_driver_state.relay_off_cnt[i] = new ushort[8];
                                    for (int j = 0; j < 8; j++)
                                    {
                                        this.Relay_driver_state.relay_off_cnt[i][j] = MemStreamUtils.MemStreamReadUInt16(memoryStream);
                                    }
                                }

                                for (int i = 0; i < 8; i++)
                                {
                                    this.Relay_driver_state.relay_flags[i] = new byte[5];
                                    for (int j = 0; j < 5; j++)
                                    {
                                        this.Relay_driver_state.relay_flags[i][j] = MemStreamUtils.MemStreamReadByte(memoryStream);
                                    }
                                }

                                for (int i = 0; i < this.relay_drivers_amnt; i++)
                                {
                                    this.Relay_driver_state.bCoil_state[i] = MemStreamUtils.MemStreamReadByte(memoryStream);
                                }

                                // The bound is the array length set above, 2n+1, not the driver
                                // count.
                                for (int i = 0; i < this.Relay_driver_state.self_test_relay_alarm.Length; i++)
                                {
                                    this.Relay_driver_state.self_test_relay_alarm[i] = MemStreamUtils.MemStreamReadByte(memoryStream);
                                }
                            }
                        }
                        // This is also reached without a matching parsed properties entry, when no
                        // bytes were read.
                        is_ok = true;
                    }
                    catch (Exception ex)
                    {
                        is_ok = false;
                    }
                }
                return is_ok;
            }

            /// <summary>
            /// Writes UtilityNum and Length as 2-byte values, then the six blocks in the order
            /// TryParse reads them. Every jagged row must already exist with the sizes TryParse
            /// gives it, so this needs an earlier successful parse against the same driver count.
            /// Missing or short rows throw, and only a message box reports it.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[this.Length + Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())];
                int index = 0;
                try
                {
                    // получение длины части с состояниями драйвера реле
                    Predicate<UtilityProperties> matchUtilName = p => p.UtilityNum == UtilityNum;
                    RelayDriverProps_t current_driver_props = (RelayDriverProps_t)DevProperties.BlockUtilityPropertiesLst.Find(matchUtilName);
                    if ((null != current_driver_props) && (true == current_driver_props.is_parsed))
                    {
                        // If this count grew since parsing, indexing rows that TryParse never
                        // created throws into the catch.
                        this.relay_drivers_amnt = current_driver_props.Relay_driver_prop.relay_drivers_amnt;

                        byte[] data_arr = BitConverter.GetBytes((short)UtilityNum);
                        data_arr.CopyTo(arr, index);
                        index += data_arr.Length;

                        data_arr = BitConverter.GetBytes((short)Length);
                        data_arr.CopyTo(arr, index);
                        index += data_arr.Length;

                        // Запись состояний
                        for (int i = 0; i < this.relay_drivers_amnt; i++)
                        {
                            this.Relay_driver_state.bRelay_state[i].CopyTo(arr, index);
                            index += this.Relay_driver_state.bRelay_state[i].Length;
                        }

                        for (int i = 0; i < this.relay_drivers_amnt; i++)
                        {
                            // The index advances by whatever length ToByteArrayConv returns for
                            // each row of 8 counters.
                            data_arr = CommonUtils.ToByteArrayConv(this.Relay_driver_state.relay_on_cnt[i]);
                            data_arr.CopyTo(arr, index);
                            index += data_arr.Length;
                        }

                        for (int i = 0; i < this.relay_drivers_amnt; i++)
                        {
                            data_arr = CommonUtils.ToByteArrayConv(this.Relay_driver_state.relay_off_cnt[i]);
                            data_arr.CopyTo(arr, index);
                            index += data_arr.Length;
                        }

                        for (int i = 0; i < 8; i++)
                        {
                            this.Relay_driver_state.relay_flags[i].CopyTo(arr, index);
                            index += this.Relay_driver_state.relay_flags[i].Length;
                        }

                        // bCoil_state and self_test_relay_alarm are copied whole, so their
                        // lengths, not the current driver count, decide how many bytes are
                        // written.
                        this.Relay_driver_state.bCoil_state.CopyTo(arr, index);
                        index += this.Relay_driver_state.bCoil_state.Length;
                        this.Relay_driver_state.self_test_relay_alarm.CopyTo(arr, index);
                        index += this.Relay_driver_state.self_test_relay_alarm.Length;
                    }
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }

            /// <summary>
            /// Returns Length, which includes the header fields.
            /// </summary>
            public int GetLength()
            {
                int length = this.Length;
                return length;
            }
        }

        /// <summary>
        /// Per-subtype lists of utility numbers. CommonDevUtilityDesc reads the Implemented_*
        /// arrays, whose order sets the UtilitiesList order in a default descriptor and therefore
        /// which description slot each utility receives.
        /// </summary>
        public static class UtilitiesListConsts
        {
            // список возможных утилит
            public static t_CommonDevUtilityNum[] Desired_Output_Utilities = new t_CommonDevUtilityNum[0];

            public static t_CommonDevUtilityNum[] Desired_Input_Utilities = new t_CommonDevUtilityNum[0];

            public static t_CommonDevUtilityNum[] Desired_Amplifier_Utilities = new t_CommonDevUtilityNum[0];

            public static t_CommonDevUtilityNum[] Desired_FPA_Utilities = new t_CommonDevUtilityNum[0];

            public static t_CommonDevUtilityNum[] Desired_PowerSupply_Utilities = new t_CommonDevUtilityNum[0];

            public static t_CommonDevUtilityNum[] Desired_Dummy_Utilities = new t_CommonDevUtilityNum[0];

            // список реализованных в устройстве утилит
            public static t_CommonDevUtilityNum[] Implemented_Output_Utilities = new []
            {
                t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER
            };

            /// <summary>
            /// Order matters: STATE_SCAN comes first, so in a default input descriptor it takes
            /// slot 0 and SELFTEST takes slot 1.
            /// </summary>
            public static t_CommonDevUtilityNum[] Implemented_Input_Utilities = new []
            {
                t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN,
                t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST
            };

            public static t_CommonDevUtilityNum[] Implemented_Amplifier_Utilities = new []
            {
                t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER
            };

            /// <summary>
            /// Because this array is empty, a default FPA descriptor lists no utilities and
            /// isUtilityImplemented returns false for every utility under this subtype.
            /// </summary>
            public static t_CommonDevUtilityNum[] Implemented_FPA_Utilities = new t_CommonDevUtilityNum[0];

            public static t_CommonDevUtilityNum[] Implemented_PowerSupply_Utilities = new t_CommonDevUtilityNum[0];

            public static t_CommonDevUtilityNum[] Implemented_Dummy_Utilities = new t_CommonDevUtilityNum[0];
        }

        /// <summary>
        /// Wraps the marshalled common device descriptor: 32 utility-number bytes, 512 bytes
        /// holding up to 32 descriptions of 16 bytes each, and a trailing CRC16. The subtype picks
        /// the Implemented_* array that numbers the slots, so the same bytes read under another
        /// subtype can map utilities to different slots.
        /// </summary>
        public class CommonDevUtilityDesc
        {
            // описатель общего устройства 
            #region Описатель

            // размер массива описательных структур для каждой утилиты
            private const int UTILITIES_DESCRIPTION_TOTAL_BYTESIZE = 0x200;

            // размер описательной структуры для одной утилиты
            private const int UTILITY_DESCRIPTION_BYTESIZE = 0x10;

            // количество выходных драйверов реле для выходного устройства по умолчанию
            private const int DEFAULT_UTILITY_OUTPUT_RELAY_DRIVERS_COUNT = 4;

            // выходное реле на одном драйвере выходного устройства по умолчанию
            private const int DEFAULT_UTILITY_OUTPUT_RELAY_BY_DRIVER = 8;

            // количество входов входного устройства по умолчанию (желательно делать не меньше 16)
            private const int DEFAULT_UTILITY_INPUTS_AMOUNT = 16;

            /// <summary>
            /// With Pack = 1 the struct marshals to 32 + 512 + 2 = 546 bytes with crc in the last
            /// two; GetDefaultDesc relies on that when it strips two bytes before computing the
            /// CRC.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_common_device_desc
            {
                // перечень реализованных утилит
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32,
                    ArraySubType = UnmanagedType.U1)]
                public byte[] UtilitiesList;

                // описание реализованных утилит
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = UTILITIES_DESCRIPTION_TOTAL_BYTESIZE)]
                public byte[] UtilitiesDescriptions;

                // контрольная сумма
                public UInt16 crc;
            }

            // пустышка для утилит, не имеющих собственного описателя (для ICD-устройства, например)
            public struct t_util_desc_dummy
            {
                /// <summary>
                /// Exactly one 16-byte slot, so a utility without its own layout reads and writes
                /// its whole slot as raw bytes.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = UTILITY_DESCRIPTION_BYTESIZE)]
                public byte[] reserve;
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_util_desc_relay_spi_driver
            {
                // количество драйверов в системе
                public Byte RelayDriverAmount;
                // количество выходных реле на одном драйвере
                public Byte RelaysOnDriver;

                /// <summary>
                /// Two count bytes plus 14 reserved bytes fill exactly one 16-byte slot, as
                /// UtilDescriptionSet requires.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = UTILITY_DESCRIPTION_BYTESIZE - 2)]
                public Byte[] reserve;
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_util_desc_inputs_state_scan
            {
                // количество входов у входного устройства
                public byte InputsAmount;

                /// <summary>
                /// One count byte plus 15 reserved bytes fill exactly one 16-byte slot.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = UTILITY_DESCRIPTION_BYTESIZE - 1)]
                public byte[] reserve;
            }
            #endregion

            /// <summary>
            /// The arrays inside this struct are the ones UtilDescriptionSet writes into in place.
            /// Copies of the struct share those array objects, so writes through either copy are
            /// seen by both.
            /// </summary>
            private t_common_device_desc data;
            /// <summary>
            /// Chooses the Implemented_* array used by isUtilityImplemented, and through it the
            /// slot numbering in GetDescriptionIndex.
            /// </summary>
            private t_cbnt_ntwrk_dev_subtype subtype;

            /// <summary>
            /// The bool from TryParse is discarded, so the descriptor is built and usable even when
            /// the CRC does not match.
            /// </summary>
            public CommonDevUtilityDesc(byte[] _arr, t_cbnt_ntwrk_dev_subtype _subtype)
            {
                this.subtype = _subtype;
                this.TryParse(_arr);
            }

            /// <summary>
            /// Takes the struct as given, with no CRC check.
            /// </summary>
            public CommonDevUtilityDesc(t_common_device_desc _data, t_cbnt_ntwrk_dev_subtype _subtype)
            {
                this.data = _data;
                this.subtype = _subtype;
            }

            /// <summary>
            /// Метод, возвращающий дескриптор по умолчанию с заполненным перечнем реализованных утилит
            /// и их описаниями со значениями по умолчанию
            /// </summary>
            public static CommonDevUtilityDesc GetDefaultDesc(t_cbnt_ntwrk_dev_subtype _subtype)
            {
                // temp_data is a struct copy of ret_desc.data; its arrays are created here and
                // handed back so that both refer to the same arrays.
                CommonDevUtilityDesc ret_desc = new CommonDevUtilityDesc(new t_common_device_desc(), _subtype);
                t_common_device_desc temp_data = ret_desc.data;
                temp_data.UtilitiesList = new byte[32];
                temp_data.UtilitiesDescriptions = new byte[UTILITIES_DESCRIPTION_TOTAL_BYTESIZE];
                // From here on, ret_desc.data and temp_data share the same two arrays. The list
                // filled through temp_data is what UtilDescriptionSet on ret_desc sees, and the
                // descriptions it writes are part of the CRC computed over temp_data. Without this
                // assignment ret_desc.data would hold null arrays and UtilDescriptionSet would
                // write nothing.
                ret_desc.data = temp_data;

                // A subtype not handled here leaves both arrays zeroed, and the CRC is still
                // computed over them.
                switch (_subtype)
                {
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                        for (int i = 0; i < UtilitiesListConsts.Implemented_Output_Utilities.Length; i++)
                        {
                            // The list follows the order of Implemented_Output_Utilities; unused
                            // entries stay 0.
                            temp_data.UtilitiesList[i] = (byte)UtilitiesListConsts.Implemented_Output_Utilities[i];
                        }
                        t_util_desc_relay_spi_driver temp_desc = new t_util_desc_relay_spi_driver()
                        {
                            RelayDriverAmount = DEFAULT_UTILITY_OUTPUT_RELAY_DRIVERS_COUNT,
                            RelaysOnDriver = DEFAULT_UTILITY_OUTPUT_RELAY_BY_DRIVER,
                        };
                        // The relay driver is the first listed utility and so takes slot 0: bytes
                        // 0 and 1 of UtilitiesDescriptions receive 4 and 8.
                        ret_desc.UtilDescriptionSet(temp_desc, t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER);
                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                        for (int i = 0; i < UtilitiesListConsts.Implemented_Input_Utilities.Length; i++)
                        {
                            temp_data.UtilitiesList[i] = (byte)UtilitiesListConsts.Implemented_Input_Utilities[i];
                        }

                        t_util_desc_inputs_state_scan input_state_temp_desc = new t_util_desc_inputs_state_scan()
                        {
                            InputsAmount = DEFAULT_UTILITY_INPUTS_AMOUNT
                        };
                        // State scan goes to slot 0 with InputsAmount 16, and the self-test dummy
                        // goes to slot 1 at offset 16.
                        ret_desc.UtilDescriptionSet(input_state_temp_desc, t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN);
                        ret_desc.UtilDescriptionSet(new t_util_desc_dummy(), t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST);

                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                        for (int i = 0; i < UtilitiesListConsts.Implemented_Amplifier_Utilities.Length; i++)
                        {
                            temp_data.UtilitiesList[i] = (byte)UtilitiesListConsts.Implemented_Amplifier_Utilities[i];
                        }
                        ret_desc.UtilDescriptionSet(new t_util_desc_dummy(), t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER);
                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                        for (int i = 0; i < UtilitiesListConsts.Implemented_FPA_Utilities.Length; i++)
                        {
                            temp_data.UtilitiesList[i] = (byte)UtilitiesListConsts.Implemented_FPA_Utilities[i];
                        }
                        // U_ENUM_NONE is written only if its numeric value appears in the list;
                        // with an empty Implemented array every entry is 0.
                        ret_desc.UtilDescriptionSet(new t_util_desc_dummy(), t_CommonDevUtilityNum.U_ENUM_NONE);
                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                        for (int i = 0; i < UtilitiesListConsts.Implemented_PowerSupply_Utilities.Length; i++)
                        {
                            temp_data.UtilitiesList[i] = (byte)UtilitiesListConsts.Implemented_PowerSupply_Utilities[i];
                        }
                        ret_desc.UtilDescriptionSet(new t_util_desc_dummy(), t_CommonDevUtilityNum.U_ENUM_NONE);
                        break;
                }

                // расчет контрольной суммы
                byte[] arr_without_crc = CommonUtils.MarshallStructToArray(temp_data);
                // вырезаем последние два байта с размещенной в них контрольной суммой
                Array.Resize(ref arr_without_crc, arr_without_crc.Length - 2);

                // The CRC covers the first 544 marshalled bytes, everything before the crc field.
                temp_data.crc = (UInt16)CrcTool.CRC16ArrTable(arr_without_crc, arr_without_crc.Length);
                ret_desc.data = temp_data;

                return ret_desc;
            }

            /// <summary>
            /// Checks the Implemented_* array for this descriptor's subtype, not the descriptor's
            /// own UtilitiesList; any subtype not handled below yields false.
            /// </summary>
            public bool isUtilityImplemented(t_CommonDevUtilityNum _util)
            {
                bool ret_val = false;
                switch (this.subtype)
                {
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                        ret_val = Array.Exists<t_CommonDevUtilityNum>(UtilitiesListConsts.Implemented_Input_Utilities, x => x == _util); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                        ret_val = Array.Exists<t_CommonDevUtilityNum>(UtilitiesListConsts.Implemented_Output_Utilities, x => x == _util); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                        ret_val = Array.Exists<t_CommonDevUtilityNum>(UtilitiesListConsts.Implemented_Amplifier_Utilities, x => x == _util); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                        ret_val = Array.Exists<t_CommonDevUtilityNum>(UtilitiesListConsts.Implemented_FPA_Utilities, x => x == _util); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                        ret_val = Array.Exists<t_CommonDevUtilityNum>(UtilitiesListConsts.Implemented_PowerSupply_Utilities, x => x == _util); break;
                }
                return ret_val;
            }

            /// <summary>
            /// Метод для проверки наличия описания утилиты, если в массиве описаний находим, то ура, существует
            /// </summary>
            public bool ContainsDescription(t_CommonDevUtilityNum _util)
            {
                bool ret_val = false;
                // A descriptor created from a default struct has a null list and reports no
                // utilities.
                if (null != this.data.UtilitiesList)
                {
                    foreach (byte b in this.data.UtilitiesList)
                    {
                        if ((int)_util == b) { ret_val = true; break; }
                    }
                }
                return ret_val;
            }

            /// <summary>
            /// Метод для поиска описания утилиты в перечне имеющихся указателей
            /// </summary>
            public int GetDescriptionIndex(t_CommonDevUtilityNum _util)
            {
                // The slot index is the number of list entries before _util that are implemented
                // for this subtype; entries outside that Implemented_* array take no slot. For the
                // default input list [STATE_SCAN, SELFTEST, 0, ...], STATE_SCAN gives 0 and
                // SELFTEST gives 1. Returns -1 when _util is absent or either array is null.
                int ret_val = -1;
                if (ContainsDescription(_util))
                {
                    if ((null != this.data.UtilitiesDescriptions) && (null != this.data.UtilitiesList))
                    {
                        int index = 0;
                        foreach (byte b in data.UtilitiesList)
                        {
                            if ((int)_util == b) { ret_val = index; break; }
                            // The counter advances only after the match test, so the matched entry
                            // does not count itself.
                            if (isUtilityImplemented((t_CommonDevUtilityNum)b)) index++;
                        }
                    }
                }
                return ret_val;
            }

            public Type GetDescriptionStructType(t_CommonDevUtilityNum _util)
            {
                // Utilities not named below, such as U_ENUM_LPA_WORK_MANAGER, are treated as
                // t_util_desc_dummy.
                Type t = typeof(t_util_desc_dummy);
                switch (_util)
                {
                    case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER: t = typeof(t_util_desc_relay_spi_driver); break;
                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN: t = typeof(t_util_desc_inputs_state_scan); break;
                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST: t = typeof(t_util_desc_dummy); break;
                }
                return t;
            }

            /// <summary>
            /// Set-метод для описания указанной утилиты
            /// </summary>
            public void UtilDescriptionSet(object _desc, t_CommonDevUtilityNum _util)
            {
                // A utility missing from UtilitiesList is skipped without any error.
                if (ContainsDescription(_util))
                {
                    int data_index = this.GetDescriptionIndex(_util);

                    if (data_index >= 0)
                    {
                        byte[] desc_byte_arr = CommonUtils.MarshallStructToArray(_desc);
                        // Copies exactly 16 bytes into slot data_index, so for slot 1 they land at
                        // offsets 16 to 31. _desc must marshal to at least 16 bytes or Array.Copy
                        // throws; the three description structs here are exactly 16.
                        Array.Copy(desc_byte_arr, 0, this.data.UtilitiesDescriptions, data_index * UTILITY_DESCRIPTION_BYTESIZE, UTILITY_DESCRIPTION_BYTESIZE);
                    }
                }
            }

            /// <summary>
            /// Get-метод для описания указанной утилиты
            /// </summary>
            public object UtilDescriptionGet(t_CommonDevUtilityNum _util)
            {
                object ret_val = null;

                // Returns null when the utility has no slot. Otherwise it returns a boxed struct
                // of the type GetDescriptionStructType picks, which the caller must cast.
                int data_index = this.GetDescriptionIndex(_util);

                if (data_index >= 0)
                {
                    byte[] arr = new byte[UTILITY_DESCRIPTION_BYTESIZE];

                    Array.Copy(this.data.UtilitiesDescriptions, data_index * UTILITY_DESCRIPTION_BYTESIZE, arr, 0, UTILITY_DESCRIPTION_BYTESIZE);

                    ret_val = CommonUtils.MarshallArrayToStruct(arr, GetDescriptionStructType(_util));

                }
                return ret_val;
            }

            /// <summary>
            /// Returns a copy of the struct, but its arrays are the same objects held here, so
            /// writing into them changes this descriptor.
            /// </summary>
            public t_common_device_desc Data { get { return this.data; } }

            private bool TryParse(byte[] _arr)
            {
                bool is_ok = false;

                // The whole array is unmarshalled and stored before the CRC check, so data is
                // replaced even when the check fails.
                t_common_device_desc temp_data = (t_common_device_desc)CommonUtils.MarshallArrayToStruct(_arr, typeof(t_common_device_desc));
                this.data = temp_data;

                if (CrcTool.CheckStructCRC(temp_data))
                {
                    is_ok = true;
                }
                return is_ok;
            }
        }

        public partial class t_CommonDevSetting
        {
            #region Описатель

            /// <summary>
            /// Описатель данных с настройками Common-устройства
            /// </summary>
            private CommonDevUtilityDesc description;

            // Считанные данные с настройками
            private t_cmmn_dev_settings data;

            // BackUp считанных данных с настройками
            private t_cmmn_dev_settings data_rd;

            /// <summary>
            /// Null after the parameterless constructor or when a null descriptor was passed.
            /// </summary>
            public CommonDevUtilityDesc Description { get { return this.description; } }

            #endregion Описатель

            /// <summary>
            /// Leaves description, data and data_rd at their defaults.
            /// </summary>
            public t_CommonDevSetting()
            {
            }

            /// <param name="_arr">Входной массив</param>
            /// <param name="_desc">Описатель устройства</param>
            public t_CommonDevSetting(byte[] _arr, CommonDevUtilityDesc _desc)
            {
                // With a null descriptor nothing is parsed or stored, and description stays null.
                if (null != _desc)
                {
                    this.description = _desc;
                    // TryParse fills the settings; its result is not acted on here.
                    if (TryParse(_arr))
                    {
                    }
                }
            }

            /// <summary>
            /// Конструктор конфигуратора для последующего записи в устройство
            /// </summary>
            public t_CommonDevSetting(t_cmmn_dev_settings data, CommonDevUtilityDesc _desc)
            {
                // With a null descriptor neither the settings nor the backup are stored.
                if (null != _desc)
                {
                    this.description = _desc;
                    this.data = data;
                    // The backup starts equal to the supplied settings.
                    this.data_rd = data;
                }
            }
        }
    }
}
