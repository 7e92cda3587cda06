/*
 * Converts per-utility device records between a compact byte layout and typed fields, for both
 * writable settings and reported states. Each record starts with a utility-number byte and a
 * length byte. The length value counts those two header bytes plus the payload, so parsers compare
 * the payload size with Length minus 2. Settings classes fill their fields in TryParse, usually
 * from the constructor, and rebuild the record with ToArray into a buffer sized by GetLength.
 * Several parsers and serializers take counts from the device's parsed utility properties, found
 * by utility number in a shared CommonDevProperties list, so those properties must be parsed
 * first. CommonDevStates splits a whole state block into records and picks a state class by block
 * subtype and utility number.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using CommClassLib.Reflection;
using CommClassLib.Utils;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        public partial class InputStateScanSettings_nt_t : UtilitySettings_nt
        {
            /// <summary>
            /// Writes the header, then every anti-bounce period, then every disable period, each
            /// element as BitConverter bytes in machine byte order. The element count comes from
            /// the matching parsed properties, not from the array lengths. If no matching parsed
            /// entry exists, the zero-filled buffer of GetLength size is returned without even the
            /// header.
            /// </summary>
            public override byte[] ToArray()
            {
                Byte[] _res = new byte[GetLength()];
                int r_c = 0;

                try
                {
                    // Matches the properties entry that describes this same utility; List.Find
                    // returns the first match or null.
                    Predicate<UtilityProperties> findByUtilNum = delegate(UtilityProperties p)
                    {
                        return p.UtilityNum == this.UtilityNum;
                    };

                    // The direct cast expects the entry with this utility number to be an
                    // InputStateScanProps_t; any other type throws InvalidCastException, which the
                    // catch below turns into a message box.
                    InputStateScanProps_t _u_settings_n = (InputStateScanProps_t)DevProperties.BlockUtilityPropertiesLst.Find(findByUtilNum);
                    if ((_u_settings_n != null) && _u_settings_n.is_parsed)
                    {
                        // Overwrites the stored count with the device's reported count on every
                        // call.
                        inputs_for_state_scan_amnt = _u_settings_n.InputStateScan_prop.inputs_for_state_scan_amnt;

                        // Header: utility number at offset 0 and the Length byte at offset 1,
                        // written as held; the length byte is not recomputed from GetLength.
                        _res[r_c++] = this.UtilityNum;
                        _res[r_c++] = this.Length;

                        // Indexes the arrays by the properties count, so each array must hold at
                        // least that many entries or the indexer throws into the catch.
                        for (int i = 0; i < inputs_for_state_scan_amnt; i++)
                        {
                            Byte[] input_ary = BitConverter.GetBytes(InputStateScan_settings.Anti_bounce_period_ms[i]);
                            input_ary.CopyTo(_res, r_c);
                            r_c += input_ary.Length;
                        }

                        // The disable periods follow the complete anti-bounce block; they are not
                        // interleaved per input.
                        for (int i = 0; i < inputs_for_state_scan_amnt; i++)
                        {
                            Byte[] input_ary = BitConverter.GetBytes(InputStateScan_settings.Disa_period_ms[i]);
                            input_ary.CopyTo(_res, r_c);
                            r_c += input_ary.Length;
                        }
                    }
                }
                catch
                {
                    // Failures are reported to the user and the partly filled buffer is still
                    // returned, so callers never see an exception from this method.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return _res;
            }
            /// <summary>
            /// Size = 1-byte Length + 1-byte UtilityNum + each array's length times the marshaled
            /// size of its element type; an empty array contributes 0 without touching element 0.
            /// For example, four 2-byte entries in each array give 2 + 8 + 8 = 18 bytes.
            /// </summary>
            public override int GetLength()
            {
                int res = Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())
                    + InputStateScan_settings.Anti_bounce_period_ms.Length * (InputStateScan_settings.Anti_bounce_period_ms.Length != 0 ? Marshal.SizeOf(InputStateScan_settings.Anti_bounce_period_ms[0].GetType()) : 0)
                    + InputStateScan_settings.Disa_period_ms.Length * (InputStateScan_settings.Disa_period_ms.Length != 0 ? Marshal.SizeOf(InputStateScan_settings.Disa_period_ms[0].GetType()) : 0);

                return res;
            }
        }

        /// <summary>
        /// LPA work-manager settings: eight coefficient values and a version byte, parsed on
        /// construction and written back in the same order.
        /// </summary>
        public class LpaWorkManagerSettings_nt_t : UtilitySettings_nt
        {
            public t_lpa_work_manager_settings_nt LPA_Work_Manager_settings;
            /// <summary>
            /// Result of the constructor's parse; false means the settings fields may be unset or
            /// only partly read.
            /// </summary>
            private bool is_parsed;
            public bool IsParsed { get { return is_parsed; } }

            public LpaWorkManagerSettings_nt_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                Length = _length;
                data = _data;

                // Parses at once so IsParsed is valid as soon as the object exists.
                is_parsed = TryParse();
            }

            /// <summary>
            /// Returns false for null data, for a payload whose length is not Length minus the 2
            /// header bytes, or for any read failure. On success the fields are filled in the fixed
            /// order that ToArray writes them.
            /// </summary>
            public override bool TryParse()
            {
                bool ret_val = false;

                if (data != null)
                {
                    // Marshal.SizeOf of the byte type is 1, so this tests data.Length == Length -
                    // 2; with 4-byte coefficients a record of Length 35 carries 33 payload bytes.
                    if (data.Length == Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))
                    {
                        try
                        {
                            // The stream covers only the payload; the header bytes are not part of
                            // data.
                            using (MemoryStream mem_stream = new MemoryStream(data))
                            {
                                LPA_Work_Manager_settings = new t_lpa_work_manager_settings_nt();
                                LPA_Work_Manager_settings.U_LPA_coeff = MemStreamUtils.MemStreamReadFloat(mem_stream);
                                LPA_Work_Manager_settings.I_LPA_coeff = MemStreamUtils.MemStreamReadFloat(mem_stream);
                                LPA_Work_Manager_settings.U_LF_coeff_1 = MemStreamUtils.MemStreamReadFloat(mem_stream);
                                LPA_Work_Manager_settings.U_LF_coeff_2 = MemStreamUtils.MemStreamReadFloat(mem_stream);
                                LPA_Work_Manager_settings.I_LF_coeff = MemStreamUtils.MemStreamReadFloat(mem_stream);
                                LPA_Work_Manager_settings.I_LF_coeff_0 = MemStreamUtils.MemStreamReadFloat(mem_stream);
                                LPA_Work_Manager_settings.U_in_coeff = MemStreamUtils.MemStreamReadFloat(mem_stream);
                                LPA_Work_Manager_settings.U_in_coeff_0 = MemStreamUtils.MemStreamReadFloat(mem_stream);
                                // The version byte is the last payload byte, after the eight
                                // coefficients.
                                LPA_Work_Manager_settings.LFVersion = MemStreamUtils.MemStreamReadByte(mem_stream);
                            }

                            ret_val = true;
                        }
                        catch (Exception)
                        {
                            ret_val = false;
                        }
                    }
                }

                return ret_val;
            }

            /// <summary>
            /// Writes the header, then each coefficient via BitConverter in TryParse's read order,
            /// then LFVersion. No property lookup is needed because the layout is fixed.
            /// </summary>
            public override byte[] ToArray()
            {
                // GetLength reads the current field values only for their sizes, so the buffer
                // size does not depend on whether parsing succeeded.
                Byte[] _res = new byte[GetLength()];
                int r_c = 0;

                try
                {
                    _res[r_c++] = this.UtilityNum;
                    _res[r_c++] = this.Length;

                    Byte[] coeff = BitConverter.GetBytes(LPA_Work_Manager_settings.U_LPA_coeff);
                    coeff.CopyTo(_res, r_c);
                    r_c += coeff.Length;

                    coeff = BitConverter.GetBytes(LPA_Work_Manager_settings.I_LPA_coeff);
                    coeff.CopyTo(_res, r_c);
                    r_c += coeff.Length;

                    coeff = BitConverter.GetBytes(LPA_Work_Manager_settings.U_LF_coeff_1);
                    coeff.CopyTo(_res, r_c);
                    r_c += coeff.Length;

                    coeff = BitConverter.GetBytes(LPA_Work_Manager_settings.U_LF_coeff_2);
                    coeff.CopyTo(_res, r_c);
                    r_c += coeff.Length;

                    coeff = BitConverter.GetBytes(LPA_Work_Manager_settings.I_LF_coeff);
                    coeff.CopyTo(_res, r_c);
                    r_c += coeff.Length;

                    coeff = BitConverter.GetBytes(LPA_Work_Manager_settings.I_LF_coeff_0);
                    coeff.CopyTo(_res, r_c);
                    r_c += coeff.Length;

                    coeff = BitConverter.GetBytes(LPA_Work_Manager_settings.U_in_coeff);
                    coeff.CopyTo(_res, r_c);
                    r_c += coeff.Length;

                    coeff = BitConverter.GetBytes(LPA_Work_Manager_settings.U_in_coeff_0);
                    coeff.CopyTo(_res, r_c);
                    r_c += coeff.Length;

                    // With 4-byte coefficients this final byte lands at offset 34, the last index
                    // of a 35-byte buffer.
                    _res[r_c++] = LPA_Work_Manager_settings.LFVersion;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return _res;
            }

            /// <summary>
            /// Sums the marshaled sizes of the boxed field values: 2 header bytes, eight
            /// coefficients and one version byte. With 4-byte coefficients that is 2 + 32 + 1 = 35,
            /// which agrees with the size check in TryParse.
            /// </summary>
            public override int GetLength()
            {
                int res = Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())
                    + Marshal.SizeOf(LPA_Work_Manager_settings.U_LPA_coeff) + Marshal.SizeOf(LPA_Work_Manager_settings.I_LPA_coeff)
                    + Marshal.SizeOf(LPA_Work_Manager_settings.U_LF_coeff_1) + Marshal.SizeOf(LPA_Work_Manager_settings.U_LF_coeff_2)
                    + Marshal.SizeOf(LPA_Work_Manager_settings.I_LF_coeff) + Marshal.SizeOf(LPA_Work_Manager_settings.I_LF_coeff_0)
                    + Marshal.SizeOf(LPA_Work_Manager_settings.U_in_coeff) + Marshal.SizeOf(LPA_Work_Manager_settings.U_in_coeff_0)
                    + Marshal.SizeOf(LPA_Work_Manager_settings.LFVersion);

                return res;
            }
        }

        /// <summary>
        /// Relay driver settings: on and off delays for each relay of each driver, plus one
        /// self-test period byte. Instances come either from a received record, with counts taken
        /// from the device properties, or from a RelayDriverSettings_t copied in memory.
        /// </summary>
        public class RelayDriverSettings_nt_t : UtilitySettings_nt
        {
            /// <summary>
            /// Records which constructor built the object: NEW_TYPE for a received record, OLD_TYPE
            /// for a conversion.
            /// </summary>
            private t_cbnt_ntwrk_cmmn_dev_settings_ver cmmn_dev_settings_ver;

            public t_relay_driver_settings_nt Relay_driver_settings;
            
            /// <summary>
            /// Null when built from RelayDriverSettings_t; ToArray accepts that case and uses
            /// relay_drivers_amnt as already set.
            /// </summary>
            private CommonDevProperties DevProperties;
            /// <summary>
            /// Number of drivers, which is the outer length of both delay arrays; relay_on_driver,
            /// the inner length, is set only by the conversion constructor.
            /// </summary>
            public byte relay_drivers_amnt;
            public byte relay_on_driver;

            /// <summary>
            /// Parsing is skipped when the properties list is empty, because the driver count can
            /// only come from there; the TryParse result is not kept.
            /// </summary>
            public RelayDriverSettings_nt_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                UtilityNum = _util_num;
                Length = _length;
                data = _data;

                DevProperties = _dev_properties;

                if (DevProperties.BlockUtilityPropertiesLst.Count > 0)
                    TryParse();

                cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.NEW_TYPE;
            }

            /// <summary>
            /// Splits the flat delay arrays of the RelayDriverSettings_t into one row per driver.
            /// </summary>
            public RelayDriverSettings_nt_t(RelayDriverSettings_t data)
            {
                Relay_driver_settings = new t_relay_driver_settings_nt();
                relay_drivers_amnt = data.RelayDriverAmount;
                relay_on_driver = data.RelaysOnDriver;
                // Jagged arrays: the outer index is the driver, the inner index the relay on that
                // driver.
                Relay_driver_settings.relay_on_delay_ms = new UInt16[relay_drivers_amnt][];
                Relay_driver_settings.relay_off_delay_ms = new UInt16[relay_drivers_amnt][];

                for (int i = 0; i < relay_drivers_amnt; i++)
                {
                    Relay_driver_settings.relay_on_delay_ms[i] = new UInt16[relay_on_driver];
                    Relay_driver_settings.relay_off_delay_ms[i] = new UInt16[relay_on_driver];

                    // Driver i takes the slice starting at i times relay_on_driver; with 8 relays
                    // per driver, driver 1 gets source elements 8 to 15. The source arrays must
                    // hold at least relay_drivers_amnt times relay_on_driver entries.
                    Array.Copy(data.relay_on_delay_ms, i * relay_on_driver, Relay_driver_settings.relay_on_delay_ms[i], 0, relay_on_driver);
                    Array.Copy(data.relay_off_delay_ms, i * relay_on_driver, Relay_driver_settings.relay_off_delay_ms[i], 0, relay_on_driver);
                }

                Relay_driver_settings.relay_self_test_period_ms = data.relay_self_test_period_ms;

                // This constructor assigns neither UtilityNum nor Length, so ToArray writes
                // whatever values those fields hold.
                cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.OLD_TYPE;
            }
            /// <summary>
            /// Returns false only when something inside the try throws. Null data, a payload size
            /// other than Length minus 2, or missing or unparsed properties all leave the result
            /// true with Relay_driver_settings untouched.
            /// </summary>
            public override bool TryParse()
            {
                bool ret_val = true;

                if (data != null)
                {
                    // Only the header-adjusted size is checked here; the driver count from the
                    // properties decides how much of the payload is read.
                    if (data.Length == Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))
                    {
                        try
                        {
                            Predicate<UtilityProperties> findByUtilNum = delegate(UtilityProperties p)
                            {
                                return p.UtilityNum == this.UtilityNum;
                            };

                            RelayDriverProps_t _u_settings_n = (RelayDriverProps_t)DevProperties.BlockUtilityPropertiesLst.Find(findByUtilNum);
                            if ((_u_settings_n != null) && _u_settings_n.is_parsed)
                            {
                                // The driver count comes from the properties, while the relays per
                                // driver are read as a fixed 8.
                                relay_drivers_amnt = _u_settings_n.Relay_driver_prop.relay_drivers_amnt;
                                using (MemoryStream mem_stream = new MemoryStream(data))
                                {
                                    Relay_driver_settings = new t_relay_driver_settings_nt();
                                    Relay_driver_settings.relay_on_delay_ms = new UInt16[relay_drivers_amnt][];
                                    Relay_driver_settings.relay_off_delay_ms = new UInt16[relay_drivers_amnt][];

                                    // All on-delay rows come first, then all off-delay rows, then
                                    // the self-test byte. With 2 drivers that is 16 + 16 two-byte
                                    // values and one byte: 65 payload bytes, Length 67.
                                    for (int i = 0; i < relay_drivers_amnt; i++)
                                    {
                                        Relay_driver_settings.relay_on_delay_ms[i] = new UInt16[8];
                                        for (int j = 0; j < 8; j++)
                                        {
                                            Relay_driver_settings.relay_on_delay_ms[i][j] = MemStreamUtils.MemStreamReadUInt16(mem_stream);
                                        }
                                    }

                                    for (int i = 0; i < relay_drivers_amnt; i++)
                                    {
                                        Relay_driver_settings.relay_off_delay_ms[i] = new UInt16[8];
                                        for (int j = 0; j < 8; j++)
                                        {
                                            Relay_driver_settings.relay_off_delay_ms[i][j] = MemStreamUtils.MemStreamReadUInt16(mem_stream);
                                        }
                                    }

                                    // The self-test period is a single byte and is read last.
                                    Relay_driver_settings.relay_self_test_period_ms = MemStreamUtils.MemStreamReadByte(mem_stream);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            ret_val = false;
                        }
                    }
                }

                return ret_val;
            }

            /// <summary>
            /// Writes the header, each on-delay row, each off-delay row and the self-test byte, in
            /// TryParse's order. Row bytes come from ToByteArrayConv, and r_c advances by however
            /// many bytes each row yields.
            /// </summary>
            public override byte[] ToArray()
            {
                Byte[] _res = new byte[GetLength()];
                int r_c = 0;

                try
                {
                    Predicate<UtilityProperties> findByUtilNum = delegate(UtilityProperties p)
                    {
                        return p.UtilityNum == this.UtilityNum;
                    };

                    // When a properties object exists, the driver count is refreshed from its
                    // matching parsed entry. Without a properties object (conversion constructor),
                    // the stored count is used. A properties object with no matching parsed entry
                    // leaves the zero buffer.
                    RelayDriverProps_t _u_settings_n = (DevProperties != null) ? (RelayDriverProps_t)DevProperties.BlockUtilityPropertiesLst.Find(findByUtilNum) : null;
                    if (((_u_settings_n != null) && _u_settings_n.is_parsed) || (DevProperties == null))
                    {
                        if (_u_settings_n != null)
                            relay_drivers_amnt = _u_settings_n.Relay_driver_prop.relay_drivers_amnt;

                        _res[r_c++] = this.UtilityNum;
                        _res[r_c++] = this.Length;

                        for (int i = 0; i < relay_drivers_amnt; i++)
                        {
                            Byte[] input_ary = Relay_driver_settings.relay_on_delay_ms[i].ToByteArrayConv();
                            input_ary.CopyTo(_res, r_c);
                            r_c += input_ary.Length;
                        }

                        for (int i = 0; i < relay_drivers_amnt; i++)
                        {
                            Byte[] input_ary = Relay_driver_settings.relay_off_delay_ms[i].ToByteArrayConv();
                            input_ary.CopyTo(_res, r_c);
                            r_c += input_ary.Length;
                        }

                        // The self-test byte is the last byte when the row sizes agree with
                        // GetLength.
                        _res[r_c] = Relay_driver_settings.relay_self_test_period_ms;
                        r_c++;
                    }
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return _res;
            }
            /// <summary>
            /// 2 header bytes, plus rows × first-row length × 2 bytes per UInt16 for each delay
            /// array, plus 1 self-test byte. Every row is assumed to be as long as row 0. For 2
            /// drivers of 8 relays: 2 + 32 + 32 + 1 = 67.
            /// </summary>
            public override int GetLength()
            {
                int res = Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType());
                // The outer arrays must be non-null, since their Length is read unconditionally.
                // Only an empty outer array, a null first row or an empty first row makes a term
                // 0.
                res += Relay_driver_settings.relay_on_delay_ms.Length != 0 && Relay_driver_settings.relay_on_delay_ms[0] != null && Relay_driver_settings.relay_on_delay_ms[0].Length != 0 
                    ? (Relay_driver_settings.relay_on_delay_ms.Length * Relay_driver_settings.relay_on_delay_ms[0].Length * Marshal.SizeOf(Relay_driver_settings.relay_on_delay_ms[0][0].GetType()))
                    : 0;
                res += Relay_driver_settings.relay_off_delay_ms.Length != 0 && Relay_driver_settings.relay_off_delay_ms[0] != null && Relay_driver_settings.relay_off_delay_ms[0].Length != 0 
                    ? (Relay_driver_settings.relay_off_delay_ms.Length * Relay_driver_settings.relay_off_delay_ms[0].Length * Marshal.SizeOf(Relay_driver_settings.relay_off_delay_ms[0][0].GetType()))
                    : 0;
                // The self-test period is byte-typed (it is read with MemStreamReadByte and stored
                // into a byte slot), so this adds 1.
                res += Marshal.SizeOf(Relay_driver_settings.relay_self_test_period_ms);

                return res;
            }
        }

        /// <summary>
        /// Ethernet settings: IPv4 address, gateway and mask, each stored as four raw bytes in the
        /// payload.
        /// </summary>
        public class ETH_Comm_Settings_nt : UtilitySettings_nt
        {
            /// <summary>
            /// Sequential layout with Pack = 1 and three fixed 4-byte arrays gives a 12-byte
            /// marshaled size with no padding, which GetLength relies on.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_eth_comm_settings_nt
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                [attrFieldObj(enum_eth_comm_identity.IP)]
                public byte[] ip;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                [attrFieldObj(enum_eth_comm_identity.GW)]
                public byte[] gw;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                [attrFieldObj(enum_eth_comm_identity.MASK)]
                public byte[] mask;

            }
            /// <summary>
            /// Filled by TryParse; each array must stay exactly 4 bytes long for ToArray's output
            /// to match GetLength.
            /// </summary>
            public t_eth_comm_settings_nt Settings;

            private string Bytes_To_String(byte[] bytes_Input)
            {
                string Result = "";

                for (int i = 0; i <= bytes_Input.GetUpperBound(0); i++)
                {
                    Int32 temp = Int32.Parse(bytes_Input[i].ToString());
                    Result += temp.ToString().PadLeft(2, '0');
                    Result += ":";
                }

                return Result;
            }

            /// <summary>
            /// Wraps the raw bytes in an IPAddress; four bytes give an IPv4 address, and a null
            /// array makes the IPAddress constructor throw.
            /// </summary>
            public System.Net.IPAddress IPv4_Addr
            {
                get
                {
                    return new System.Net.IPAddress(Settings.ip);
                }
                set
                {
                    // GetAddressBytes yields 4 bytes only for an IPv4 address, which is the size
                    // the record layout holds.
                    Settings.ip = value.GetAddressBytes();
                }

            }
            public System.Net.IPAddress GW
            {
                get
                {
                    return new System.Net.IPAddress(Settings.gw);
                }
                set
                {
                    Settings.gw = value.GetAddressBytes();
                }

            }
            public System.Net.IPAddress Mask
            {
                get
                {
                    return new System.Net.IPAddress(Settings.mask);
                }
                set
                {
                    Settings.mask = value.GetAddressBytes();
                }

            }
            /// <summary>
            /// Writes the header, then the ip, gateway and mask bytes in order, 14 bytes in all.
            /// This method has no try/catch, so null arrays throw to the caller.
            /// </summary>
            public override byte[] ToArray()
            {
                Byte[] _res = new byte[GetLength()];
                int r_c = 0;

                _res[r_c++] = this.UtilityNum;
                _res[r_c++] = this.Length;

                Settings.ip.CopyTo(_res, r_c);
                r_c += Settings.ip.Length;

                Settings.gw.CopyTo(_res, r_c);
                r_c += Settings.gw.Length;

                Settings.mask.CopyTo(_res, r_c);
                r_c += Settings.mask.Length;

                return _res;
            }

            /// <summary>
            /// Requires a 12-byte payload (Length 14) and reads the ip, gateway and mask one byte
            /// at a time in that order. Returns false on null data, a wrong size or a read failure.
            /// </summary>
            public override bool TryParse()
            {
                bool ret_val = false;

                if (data != null)
                {
                    if (data.Length == Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))
                    {
                        try
                        {
                            // New arrays are allocated before reading, so a failed read leaves
                            // zeroed or partly filled arrays rather than the previous values.
                            Settings = new t_eth_comm_settings_nt();
                            Settings.ip = new byte[4];
                            Settings.gw = new byte[4];
                            Settings.mask = new byte[4];

                            using (MemoryStream mem_stream = new MemoryStream(data))
                            {
                                for (int i = 0; i < 4; i++)
                                    Settings.ip[i] = MemStreamUtils.MemStreamReadByte(mem_stream);

                                for (int i = 0; i < 4; i++)
                                    Settings.gw[i] = MemStreamUtils.MemStreamReadByte(mem_stream);

                                for (int i = 0; i < 4; i++)
                                    Settings.mask[i] = MemStreamUtils.MemStreamReadByte(mem_stream);
                            }

                            ret_val = true;
                        }
                        catch (Exception)
                        {
                            ret_val = false;
                        }
                    }
                }

                return ret_val;
            }
            /// <summary>
            /// Parses immediately; the TryParse result is not stored.
            /// </summary>
            public ETH_Comm_Settings_nt(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                Length = _length;
                data = _data;

                TryParse();
            }
            /// <summary>
            /// 1 + 1 + 12 = 14 bytes, independent of the current array contents.
            /// </summary>
            public override int GetLength()
            {
                int res = Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType()) +
                    Marshal.SizeOf(typeof(t_eth_comm_settings_nt));
                                
                return res;
            }
        }

        //{ Station States
        #region CommStationStates

        public class CommonDevStates
        {
            public t_cbnt_ntwrk_dev_subtype block_subtype;
            public t_cbnt_ntwrk_dev_type block_type;
            /// <summary>
            /// Parsed state records in stream order, one per recognized utility number.
            /// </summary>
            public List<UtilityStates> BlockUtilityStatesLst;
            public byte[] data;
            /// <summary>
            /// Passed to the state classes that need counts from the device properties.
            /// </summary>
            public CommonDevProperties DevProps;
            /// <summary>
            /// The block's leading UInt16 minus 1, set by TryParse and used as the loop bound.
            /// </summary>
            public UInt16 data_length;

            /// <summary>
            /// Parses immediately and discards the result; after a parse ended by an exception, the
            /// list keeps only the records read before it.
            /// </summary>
            public CommonDevStates(t_cbnt_ntwrk_dev_type _block_type, t_cbnt_ntwrk_dev_subtype _block_subtype, byte[] _data, CommonDevProperties _dev_properties)
            {
                block_subtype = _block_subtype;
                block_type = _block_type;
                data = _data;
                DevProps = _dev_properties;

                BlockUtilityStatesLst = new List<UtilityStates>();

                TryParse();
            }

            /// <summary>
            /// Reads a 2-byte count, then repeats: utility-number byte, length byte, payload of
            /// length minus 2 bytes, and a state object chosen by block subtype and utility number.
            /// Returns false if any read or constructor throws, including for null data.
            /// </summary>
            public bool TryParse()
            {
                bool ret_val = false;

                try
                {
                    using (MemoryStream mem_stream = new MemoryStream(data))
                    {
                        // The cast wraps, so a read value of 0 becomes 65535.
                        data_length = (UInt16)(MemStreamUtils.MemStreamReadUInt16(mem_stream) - 1);

                        // Example: a stored value of 20 gives data_length 19, so records are read
                        // while the position is below 18.
                        while (mem_stream.Position < data_length - 1)
                        {
                            byte util_num = MemStreamUtils.MemStreamReadByte(mem_stream);
                            byte util_length = MemStreamUtils.MemStreamReadByte(mem_stream);

                            // The position is already past the two header bytes, so this checks
                            // that the whole payload fits in the stream. If it does not, the loop
                            // stops and earlier records are kept.
                            if (mem_stream.Position + util_length - 2 > mem_stream.Length)
                                break;

                            // A length byte below 2 gives a negative size, which throws and ends
                            // the parse with false; a length of exactly 2 gives an empty payload.
                            byte[] util_data = new byte[util_length - 2];
                            for (int i = 0; i < util_data.Length; i++)
                                util_data[i] = MemStreamUtils.MemStreamReadByte(mem_stream);

                            // The payload is consumed before dispatch, so unknown subtypes or
                            // utility numbers are skipped without losing the stream position.
                            switch (block_subtype)
                            {
                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                                    break;

                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                                    switch ((t_CommonDevUtilityNum)util_num)
                                    {
                                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                                            BlockUtilityStatesLst.Add(new InputStateScanStates_t(util_num, util_length, util_data, DevProps));
                                            break;
                                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                                            BlockUtilityStatesLst.Add(new InputForSelftestStates_t(util_num, util_length, util_data, DevProps));
                                            break;
                                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_VOL_CNTRL:
                                            BlockUtilityStatesLst.Add(new InputVolCntrlStates_t(util_num, util_length, util_data, DevProps));
                                            break;
                                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_SHORT_CIRCUIT_CNTRL:
                                            BlockUtilityStatesLst.Add(new InputShortCircuitStates_t(util_num, util_length, util_data));
                                            break;
                                        case t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
                                            BlockUtilityStatesLst.Add(new SysPwrCntrlStates_t(util_num, util_length, util_data));
                                            break;
                                    }
                                    break;

                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                                    switch ((t_CommonDevUtilityNum)util_num)
                                    {
                                        case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                                            BlockUtilityStatesLst.Add(new RelayDriverStates_t(util_num, util_length, util_data, DevProps));
                                            break;
                                        case t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
                                            BlockUtilityStatesLst.Add(new SysPwrCntrlStates_t(util_num, util_length, util_data));
                                            break;
                                    }
                                    break;

                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                                    switch ((t_CommonDevUtilityNum)util_num)
                                    {
                                        case t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER:
                                            BlockUtilityStatesLst.Add(new LpaWorkManagerStates_t(util_num, util_length, util_data));
                                            break;
                                        case t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
                                            BlockUtilityStatesLst.Add(new SysPwrCntrlStates_t(util_num, util_length, util_data));
                                            break;
                                    }
                                    break;

                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                    switch ((t_CommonDevUtilityNum)util_num)
                                    {
                                        case t_CommonDevUtilityNum.U_ENUM_FPA_INDI:
                                            BlockUtilityStatesLst.Add(new FpaIndiDriverStates(util_num, util_length, util_data, DevProps));
                                            break;
                                        case t_CommonDevUtilityNum.U_ENUM_FPA_LCD:
                                            BlockUtilityStatesLst.Add(new FpaLcdDriverStates_t(util_num, util_length, util_data));
                                            break;
                                        case t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
                                            BlockUtilityStatesLst.Add(new SysPwrCntrlStates_t(util_num, util_length, util_data));
                                            break;
                                    }
                                    break;

                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                                    break;
                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                    break;
                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                    break;
                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                                    break;
                            }
                        }
                    }

                    // True means the walk ended without an exception, even when it stopped early
                    // at the size check.
                    ret_val = true;
                }
                catch
                {
                    ret_val = false;
                }

                return ret_val;
            }
        }

        /// <summary>
        /// Base for state records: holds the header values and raw payload, which subclasses decode
        /// in TryParse and encode in ToArray.
        /// </summary>
        public abstract class UtilityStates
        {
            public byte UtilityNum;
            public byte Length;
            public byte[] data;

            public abstract bool TryParse();
            public abstract byte[] ToArray();
        }

        //{ Fpa Indiscator
        public class FpaIndiSection
        {
            public UInt32[] Commands;
            public byte CS;

            /// <summary>
            /// Each section starts with two zero commands and a CS of 0.
            /// </summary>
            public FpaIndiSection()
            {
                Commands = new UInt32[2];
                CS = 0;
            }
        }

        /// <summary>
        /// Front-panel indicator driver state, decoded from a fixed sequence of UInt32 values:
        /// section commands, display words and a final state word.
        /// </summary>
        public class FpaIndiDriverStates : UtilityStates
        {
            public FpaIndiState State;
            /// <summary>
            /// A 2 × 3 grid, created in the constructor before any parsing.
            /// </summary>
            public FpaIndiSection[,] Section;
            /// <summary>
            /// 2 × 3 × 2 words, read in row-major order after all sections.
            /// </summary>
            public UInt32[,,] Display;

            /// <summary>
            /// Taken from the device properties when a matching parsed entry exists; parsing does
            /// not use them.
            /// </summary>
            public byte rx_cmd_leds_amnt;
            public byte tx_cmd_leds_amnt;
            private CommonDevProperties DevProperties;
            public bool Parsed;//< После парсинга принять во внимание

            protected void Sections_Create()
            {
                Section = new FpaIndiSection[2, 3];
                for (int i = 0; i < Section.GetLength(0); i++)
                    for (int j = 0; j < Section.GetLength(1); j++)
                        Section[i, j] = new FpaIndiSection();
            }
            protected void Display_Create()
            {
                Display = new UInt32[2, 3, 2];
            }

            /// <summary>
            /// Length is stored as the payload size, length minus 2, whereas the settings classes
            /// keep the full record length.
            /// </summary>
            public FpaIndiDriverStates(byte num, byte length, byte[] _data, CommonDevProperties prop)
            {
                UtilityNum = num;
                Length = (byte)(length - 2);
                data = _data;

                DevProperties = prop;

                Sections_Create();
                Display_Create();

                // Parsing needs a non-empty properties list; otherwise sections and display stay
                // zero and Parsed stays false.
                if (DevProperties.BlockUtilityPropertiesLst.Count > 0)
                    TryParse();
            }
            /// <summary>
            /// Reads each of the 6 sections in row-major order (two UInt32 commands, then an
            /// optional CS), then 12 display words, then one State word. Without CS that is 48 + 48
            /// + 4 = 100 bytes; a 4-byte CS adds 24 and a 1-byte CS adds 6.
            /// </summary>
            public override bool TryParse()
            {
                bool ret_val = false;

                // Created outside the try, so null data throws to the caller instead of returning
                // false.
                MemoryStream mem_stream = new MemoryStream(data);

                try
                {
                    Predicate<UtilityProperties> findByUtilNum = delegate(UtilityProperties p)
                    {
                        return p.UtilityNum == this.UtilityNum;
                    };

                    FpaIndiDriverProps_t _u_settings_n = (FpaIndiDriverProps_t)DevProperties.BlockUtilityPropertiesLst.Find(findByUtilNum);
                    // Missing or unparsed properties leave the LED counts unchanged, and parsing
                    // continues.
                    if ((_u_settings_n != null) && _u_settings_n.is_parsed)
                    {
                        rx_cmd_leds_amnt = _u_settings_n.FPA_Indi_driver_props.rx_cmd_leds_amnt;
                        tx_cmd_leds_amnt = _u_settings_n.FPA_Indi_driver_props.tx_cmd_leds_amnt;
                    }

                    for (int i = 0; i < Section.GetLength(0); i++)
                    {
                        for (int j = 0; j < Section.GetLength(1); j++)
                        {
                            FpaIndiSection section = Section[i, j];
                            for (int k = 0; k < section.Commands.Length; k++)
                                section.Commands[k] = MemStreamUtils.MemStreamReadUInt32(mem_stream);


                            // The CS width is chosen by comparing the payload length with two
                            // constants, and any other length reads no CS. The 4-byte form keeps
                            // only its low byte.
                            if (data.Length == EVENT_CLOCK_CORRECTED)
                                section.CS = (byte)MemStreamUtils.MemStreamReadUInt32(mem_stream);
                            else if (data.Length == EVENT_BLOCK_RX_OFF)
                                section.CS = MemStreamUtils.MemStreamReadByte(mem_stream);
                        }
                    }

                    for (int i = 0; i < Display.GetLength(0); i++)
                        for (int j = 0; j < Display.GetLength(1); j++)
                            for (int n = 0; n < Display.GetLength(2); n++)
                                Display[i, j, n] = MemStreamUtils.MemStreamReadUInt32(mem_stream);

                    // State is read last, as a UInt32 cast to FpaIndiState.
                    State = (FpaIndiState)MemStreamUtils.MemStreamReadUInt32(mem_stream);
                    
                    ret_val = true;
                }
                catch 
                {
                    
                }

                // Disposal comes after the catch, so the stream is released on both success and
                // failure.
                mem_stream.Dispose();
                // Parsed is false when any read failed; values read before the failure keep their
                // new contents.
                Parsed = ret_val;

                return ret_val;
            }

            public override byte[] ToArray()
            {
                Byte[] ret_val = new byte[5];

                return ret_val;
            }
        }

        public partial class FpaLcdDriverStates_t : UtilityStates
        {
            public t_fpa_lcd_state FPA_Lcd_driver_state;
        }
        #endregion
    }
}
