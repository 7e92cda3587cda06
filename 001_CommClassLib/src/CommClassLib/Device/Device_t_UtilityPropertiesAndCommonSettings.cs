/*
 * Decodes and re-encodes binary device utility records and common device settings blocks for a
 * Windows Forms client. Each property class holds a utility number, a length byte and a raw
 * payload. Its constructor parses that payload into a small struct, and ToArray rebuilds a
 * [number, length, payload] record. CommonDevSettings_nt checks a settings buffer's length and
 * CRC, then reads a run of utility records into UtilitySettings_nt subclasses chosen by device
 * subtype and utility number. GetByteArray rebuilds that layout with a fresh CRC, and IsChanged
 * compares the result with the stored buffer. Input-state-scan settings read their input count
 * from a matching, already parsed InputStateScanProps_t in the CommonDevProperties passed in, so
 * properties must be parsed before settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CommClassLib.Reflection;
using CommClassLib.Utils;
namespace CommClassLib.Device
{
    public partial class Device_t
    {
       
        #region Input state scan props

        public partial class InputForSelftestProps_t : UtilityProperties
        {
            /// <summary>
            /// Decodes data, which must hold exactly Length bytes, into InputForSelftest_prop,
            /// reading only its first byte. parse_succ starts true, so the result turns false only
            /// when the stream read throws; a null or differently sized buffer leaves the struct as
            /// it was.
            /// </summary>
            public override bool TryParse()
            {
                bool parse_succ = true;
                if ((data != null) && (data.Length == this.Length))
                    try
                    {
                        using (MemoryStream memstream = new MemoryStream(data))
                        {
                            this.InputForSelftest_prop = new t_input_for_selftest_properties();
                            this.InputForSelftest_prop.inputs_for_selftest_amnt = MemStreamUtils.MemStreamReadByte(memstream);
                        }
                    }
                    catch (Exception)
                    {
                        parse_succ = false;
                    }
                return parse_succ;
            }

            /// <summary>
            /// Builds the record [UtilityNum, Length, count] in a buffer of Length plus one byte
            /// for each header field (Marshal.SizeOf of byte is 1). With Length 1 the buffer is
            /// exactly three bytes. A larger Length leaves zero bytes after the count. With Length
            /// 0 the third write does not fit the two-byte buffer, so control lands in the catch
            /// and the partly filled array is returned.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[this.Length + Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())];
                int offset = 0;
                try
                {
                    var bytes = new byte[] { this.UtilityNum };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;

                    bytes = new byte[] { this.Length };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;

                    // The cast keeps only the low eight bits of the stored count.
                    bytes = new byte[] { (byte)this.InputForSelftest_prop.inputs_for_selftest_amnt };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;
                }
                catch
                {
                    // Failures are shown to the user rather than thrown, so callers always get an
                    // array back, filled only up to the step that failed.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }
            /// <summary>
            /// Returns the payload size exactly as stored in Length, without the two header bytes.
            /// </summary>
            public int GetLength()
            {
                int size = this.Length;
                return size;
            }
        }

        /// <summary>
        /// Property record for the input-state-scan utility. The first payload byte is the number
        /// of scanned inputs, which InputStateScanSettings_nt_t copies to size its two period
        /// arrays.
        /// </summary>
        public class InputStateScanProps_t : UtilityProperties
        {
            public t_input_state_scan_properties InputStateScan_prop;
            public bool is_parsed = false;
            /// <summary>
            /// _length counts the two header bytes, so Length keeps only the payload size: _length
            /// 3 gives Length 1. A _length below 2 wraps in the byte cast (1 gives 255), which then
            /// fails the size check in TryParse. Parsing runs immediately and is_parsed keeps its
            /// outcome for later lookups.
            /// </summary>
            public InputStateScanProps_t(byte _util_num, byte _length, byte[] _data)
            {
                this.UtilityNum = _util_num;
                this.Length = (byte)(_length - (Marshal.SizeOf(this.UtilityNum.GetType()) + Marshal.SizeOf(this.Length.GetType())));
                this.data = _data;
                this.is_parsed = this.TryParse();
            }
            /// <summary>
            /// Reads the scanned-input count from the first byte of a payload that must be exactly
            /// Length bytes long. A new struct is created on each parse. The result is false only
            /// if the read throws.
            /// </summary>
            public override bool TryParse()
            {
                bool parse_succ = true;
                if ((this.data != null) && (this.data.Length == this.Length))
                    try
                    {
                        using (MemoryStream memstream = new MemoryStream(data))
                        {
                            this.InputStateScan_prop = new t_input_state_scan_properties();
                            this.InputStateScan_prop.inputs_for_state_scan_amnt = MemStreamUtils.MemStreamReadByte(memstream);
                        }
                    }
                    catch (Exception)
                    {
                        parse_succ = false;
                    }
                return parse_succ;
            }

            /// <summary>
            /// The second byte written is Length as stored, which is the payload size after the
            /// constructor's subtraction. A record built from _length 3 therefore serializes as
            /// [number, 1, count].
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[this.Length + Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())];
                int offset = 0;
                try
                {
                    var bytes = new byte[] { this.UtilityNum };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;

                    bytes = new byte[] { this.Length };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;

                    bytes = new byte[] { (byte)this.InputStateScan_prop.inputs_for_state_scan_amnt };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }
            public int GetLength()
            {
                int size = this.Length;
                return size;
            }
        }

        #endregion

        #region Device utilities properties
        /// <summary>
        /// Common shape of a utility property record: the utility number, a length byte and the raw
        /// payload. Subclasses differ in whether Length holds the whole record size or only the
        /// payload size, so check the constructor before comparing lengths.
        /// </summary>
        public abstract class UtilityProperties
        {
            public byte UtilityNum;
            public byte Length;
            public byte[] data;

            public abstract bool TryParse();
            public abstract byte[] ToArray();
            protected UtilityProperties()
            { }

        }
        public class FpaIndiDriverProps_t : UtilityProperties
        {
            public t_fpa_indi_props FPA_Indi_driver_props;
            public bool is_parsed = false;
            /// <summary>
            /// Unlike the input-scan and relay records, this constructor keeps _length as given, so
            /// Length here includes the two header bytes.
            /// </summary>
            public FpaIndiDriverProps_t(byte _util_num, byte _length, byte[] _data)
            {
                this.UtilityNum = _util_num;
                this.Length = _length;
                this.data = _data;
                this.is_parsed = this.TryParse();
            }
            /// <summary>
            /// Because Length includes the header, the payload must be Length minus 2 bytes. The rx
            /// LED count is read first and the tx count second; ToArray writes them back in the
            /// same order.
            /// </summary>
            public override bool TryParse()
            {
                bool parse_succ = true;
                if ((this.data != null) && (this.data.Length == (this.Length - (Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())))))
                    try
                    {
                        using (MemoryStream memstream = new MemoryStream(data))
                        {
                            // Fields are written into the existing FPA_Indi_driver_props value
                            // instead of a freshly created one, as the other records do.
                            this.FPA_Indi_driver_props.rx_cmd_leds_amnt = MemStreamUtils.MemStreamReadByte(memstream);
                            this.FPA_Indi_driver_props.tx_cmd_leds_amnt = MemStreamUtils.MemStreamReadByte(memstream);
                        }
                    }
                    catch (Exception)
                    {
                        parse_succ = false;
                    }
                return parse_succ;
            }
            /// <summary>
            /// The buffer is Length plus 2 bytes, and Length already counts the header here. For
            /// example, Length 4 (two header bytes and two counts) gives a six-byte array whose
            /// last two bytes stay zero.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[this.Length + Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())];
                int offset = 0;
                try
                {
                    var bytes = new byte[] { this.UtilityNum };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;

                    bytes = new byte[] { this.Length };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;

                    bytes = new byte[] { (byte)this.FPA_Indi_driver_props.rx_cmd_leds_amnt };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;

                    bytes = new byte[] { (byte)this.FPA_Indi_driver_props.tx_cmd_leds_amnt };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }
            /// <summary>
            /// Static and independent of any instance: returns the marshalled size of
            /// t_fpa_indi_props, not the Length of a parsed record.
            /// </summary>
            public static int GetLength()
            {
                int size = Marshal.SizeOf(new t_fpa_indi_props());
                return size;
            }
        }

        public class RelayDriverProps_t : UtilityProperties
        {
            public t_relay_driver_properties Relay_driver_prop;
            public bool is_parsed = false;
            /// <summary>
            /// Like InputStateScanProps_t, Length becomes the payload size: _length minus the two
            /// header bytes, wrapping in the byte cast when _length is below 2.
            /// </summary>
            public RelayDriverProps_t(byte _util_num, byte _length, byte[] _data)
            {
                this.UtilityNum = _util_num;
                this.Length = (byte)(_length - (Marshal.SizeOf(this.UtilityNum.GetType()) + Marshal.SizeOf(this.Length.GetType())));
                this.data = _data;
                this.is_parsed = this.TryParse();
            }
            /// <summary>
            /// Reads the relay driver count from the first payload byte. The payload must be
            /// exactly Length bytes, and the result is false only when the read throws.
            /// </summary>
            public override bool TryParse()
            {
                bool parse_succ = true;
                if ((this.data != null) && (this.data.Length == this.Length))
                    try
                    {
                        using (MemoryStream memstream = new MemoryStream(data))
                        {
                            this.Relay_driver_prop = new t_relay_driver_properties();
                            this.Relay_driver_prop.relay_drivers_amnt = MemStreamUtils.MemStreamReadByte(memstream);
                        }
                    }
                    catch (Exception)
                    {
                        parse_succ = false;
                    }
                return parse_succ;
            }

            /// <summary>
            /// Same record layout as the input-scan property: [UtilityNum, payload Length, relay
            /// count], padded with zeros when Length exceeds 1.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[this.Length + Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())];
                int offset = 0;
                try
                {
                    var bytes = new byte[] { this.UtilityNum };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;

                    bytes = new byte[] { this.Length };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;

                    bytes = new byte[] { (byte)this.Relay_driver_prop.relay_drivers_amnt };
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }
            public int GetLength()
            {
                int size = this.Length;
                return size;
            }
        }
        #endregion

        #region Common device settings
        /// <summary>
        /// Holds one device's common settings block. A block parsed from raw bytes (isParsed true)
        /// can be rebuilt with GetByteArray and checked with IsChanged. A block built from an older
        /// settings struct only fills BlockUtilitySettingsLst and serializes to an empty array.
        /// </summary>
        public class CommonDevSettings_nt
        {
            /// <summary>
            /// TryParse sets this to NONE on success, CRC_NOTVALID on a checksum mismatch,
            /// DATA_LENGTH_NOTVALID when the buffer size disagrees with its length field, and
            /// ANOTHER_ERROR when any exception occurs.
            /// </summary>
            public enum_common_settings_error_marker ErrorMarker = enum_common_settings_error_marker.NONE;
            #region old settings type block
            private const int COMMON_OLD_UTIL_LIST_SIZE = 32; // block position:settings area of erm consts
            private const int OLD_UTILITIES_SETTINGS_BYTESIZE = 256; //settings bytearray size;
            /// <summary>
            /// Holds the struct given to the old-type constructor, whose utility list is converted
            /// there.
            /// </summary>
            private t_CommonDevSetting Settings;

            #endregion



            public CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype block_subtype;
            public CommClassLib.Utils.t_cbnt_ntwrk_dev_type block_type;
            public byte dev_addr;
            public CommClassLib.Utils.t_cbnt_ntwrk_cmmn_dev_settings_ver cmmn_dev_settings_ver;
            /// <summary>
            /// Entries keep the order in which they were read from the buffer, and GetByteArray
            /// writes them back in the same order.
            /// </summary>
            public List<UtilitySettings_nt> BlockUtilitySettingsLst;
            /// <summary>
            /// Raw settings buffer. After a successful parse it is replaced by GetByteArray's
            /// output, which is the baseline that IsChanged compares against.
            /// </summary>
            public byte[] data;
            /// <summary>
            /// Passed on to the input-scan and relay settings constructors, which need the device's
            /// parsed utility properties.
            /// </summary>
            public CommonDevProperties DevProps;
            /// <summary>
            /// Total buffer size computed from the header's length field. TryParse requires it to
            /// equal data.Length.
            /// </summary>
            public long Calc_data_length = 0;
            #region new type settings block
            /// <summary>
            /// Size of the utility records area only. The stored field is two larger because it
            /// counts its own two bytes.
            /// </summary>
            public ushort data_length;
            [attrFieldObj(enum_erm_settings_identity.DEV_VERSION)]
            public UInt16 dev_version;

            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public byte cmds_process_scenario;

            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public uint global_alrm_sett;
            /// <summary>
            /// Checksum taken from the last two bytes of the buffer. Calc_crc is the value
            /// recomputed over everything before those bytes.
            /// </summary>
            public ushort Crc;
            public ushort Calc_crc;
            #endregion

            #region NORMAL COMMON DEV SETT
            /// <summary>
            /// TryParse allocates mask and reserve as 8-byte arrays each. GetByteArray sizes the
            /// header from their actual lengths, so replacing them with other sizes changes the
            /// output layout.
            /// </summary>
            public t_profile_exe_pa_struct profile_exe_pa;
            [attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
            public byte fault_scenario;
            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;
            #endregion

            #region NORMAL IO devices
            #region IO_INPUT COMMON
            public byte utility_amnt;
            public byte[] utility_type_lst;
            #endregion
            #endregion
            /// <summary>
            /// Set only by the byte-array constructor. It stays false for the old-type constructor,
            /// which makes GetByteArray return an empty array and IsChanged return false.
            /// </summary>
            public readonly bool isParsed;
            /// <summary>
            /// TryParse rethrows any exception it catches, so a malformed buffer that throws while
            /// being read makes this constructor throw instead of yielding an unparsed object.
            /// </summary>
            public CommonDevSettings_nt(byte _dev_addr, t_cbnt_ntwrk_dev_type _block_type, t_cbnt_ntwrk_dev_subtype _block_subtype, byte[] _data, CommonDevProperties _dev_properties)
            {
                this.block_subtype = _block_subtype;
                this.block_type = _block_type;
                this.dev_addr = _dev_addr;
                this.data = _data;
                this.DevProps = _dev_properties;
                this.BlockUtilitySettingsLst = new List<UtilitySettings_nt>();
                this.isParsed = TryParse();
                // Storing the regenerated bytes means a later IsChanged compares against output
                // from the same serializer. Records this class does not decode, and any padding,
                // are not reproduced by GetByteArray, so comparing against the received buffer
                // would report a change.
                if (this.isParsed)
                {
                    cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.NEW_TYPE;
                    this.data = GetByteArray();
                }
            }
            /// <summary>
            /// Returns true at the first byte where a fresh GetByteArray differs from data. data
            /// must be at least as long as the new array, or indexing past its end throws. An empty
            /// array (unparsed block) gives false.
            /// </summary>
            public bool IsChanged()
            {
                bool changed = false;
                var b = this.GetByteArray();
                for (int i = 0;i<b.Length;i++)
                {
                    if(b[i]!=this.data[i])
                    {
                        changed = true;
                        break;
                    }
                }
                return changed;
            }
            /// <summary>
            /// Converts an older settings struct: only relay SPI driver and input state scan
            /// utilities become list entries, and every other utility type is dropped. dev_addr,
            /// data and DevProps are left unset.
            /// </summary>
            public CommonDevSettings_nt( t_cbnt_ntwrk_dev_type _block_type, t_cbnt_ntwrk_dev_subtype _block_subtype, t_CommonDevSetting _settings)
            {
                this.block_subtype = _block_subtype;
                this.block_type = _block_type;

                this.Settings = _settings;
                var CommonDevUtilitySettings = this.Settings.GetUtilities();
                this.BlockUtilitySettingsLst = new List<UtilitySettings_nt>();
                for (int i = 0; i < CommonDevUtilitySettings.Count; i++)
                {
                    switch (CommonDevUtilitySettings[i].Type)
                    {
                        // The cast of Data to RelayDriverSettings_t throws if an entry tagged as a
                        // relay driver carries another type.
                        case Device_t.t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                            Device_t.RelayDriverSettings_nt_t relay_driver_settings_nt = new Device_t.RelayDriverSettings_nt_t((Device_t.RelayDriverSettings_t)CommonDevUtilitySettings[i].Data);
                            this.BlockUtilitySettingsLst.Add(relay_driver_settings_nt);
                            break;
                        case Device_t.t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                            Device_t.InputStateScanSettings_nt_t InputStateScanSettings_nt = new Device_t.InputStateScanSettings_nt_t((Device_t.InputsStateScanSettings)CommonDevUtilitySettings[i].Data);
                            this.BlockUtilitySettingsLst.Add(InputStateScanSettings_nt);
                            break;
                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                            break;
                        case t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER:
                            break;
                        default: break;
                    }
                }
                this.cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.OLD_TYPE;
            }

            /// <summary>
            /// Rebuilds the buffer as header, utility records area, scenario byte, four-byte alarm
            /// word and CRC16. This is the same order TryParse reads.
            /// </summary>
            public byte[] GetByteArray()
            {
                int offset = 0;
                int whole_block_size = 0;
                byte[] result = new byte[0];

                if (this.isParsed)
                {
                    for (int i = 0; i < BlockUtilitySettingsLst.Count; i++)
                    {
                        whole_block_size += BlockUtilitySettingsLst[i].GetLength();
                    }
                    // The records area is exactly data_length bytes. Records are copied back to
                    // back, and any space left at the end stays zero. If the records' combined
                    // size exceeds data_length, CopyTo throws and the exception leaves this
                    // method.
                    byte[] result_data = new byte[this.data_length];

                    for (int i = 0; i < BlockUtilitySettingsLst.Count; i++)
                    {
                        var buff_util = BlockUtilitySettingsLst[i].ToArray();
                        buff_util.CopyTo(result_data, offset);
                        offset += buff_util.Length;
                    }
                    offset = 0;
                    // The header size is the sum of the fields TryParse reads before the records
                    // area, including the two-byte length field itself.
                    int cmmndevsettings_length = Marshal.SizeOf(dev_version.GetType()) +
                                                 Marshal.SizeOf(profile_exe_pa.profile.GetType()) +
                                                 profile_exe_pa.pa_bit_mask.Length +
                                                 profile_exe_pa.reserve.Length +
                                                 Marshal.SizeOf(profile_exe_pa.crc.GetType()) +
                                                 Marshal.SizeOf(fault_scenario.GetType()) +
                                                 Marshal.SizeOf(location_in_cbnt.GetType()) +
                                                 Marshal.SizeOf(data_length.GetType());

                    byte[] cmmndevsettings_data = new byte[cmmndevsettings_length];

                    // BitConverter writes in machine byte order, which is little-endian on the
                    // usual Windows platforms and matches how the values are read back here.
                    var bytes_buff = BitConverter.GetBytes(dev_version);
                    bytes_buff.CopyTo(cmmndevsettings_data, offset);
                    offset += bytes_buff.Length;

                    // profile and the following single-byte fields are stored directly; only the
                    // multi-byte fields go through BitConverter.
                    cmmndevsettings_data[offset] = profile_exe_pa.profile;
                    offset += 1;
                    profile_exe_pa.pa_bit_mask.CopyTo(cmmndevsettings_data, offset);
                    offset += profile_exe_pa.pa_bit_mask.Length;
                    profile_exe_pa.reserve.CopyTo(cmmndevsettings_data, offset);
                    offset += profile_exe_pa.reserve.Length;
                    bytes_buff = BitConverter.GetBytes(profile_exe_pa.crc);
                    bytes_buff.CopyTo(cmmndevsettings_data, offset);
                    offset += bytes_buff.Length;

                    cmmndevsettings_data[offset] = fault_scenario;
                    offset += 1;
                    cmmndevsettings_data[offset] = location_in_cbnt;
                    offset += 1;
                    // Adds back the two bytes that TryParse subtracted. For example, a stored
                    // field of 12 gives data_length 10, which is written out again as 12.
                    bytes_buff = BitConverter.GetBytes((ushort)(data_length + Marshal.SizeOf(data_length.GetType())));
                    bytes_buff.CopyTo(cmmndevsettings_data, offset);
                    offset += bytes_buff.Length;

                    // Adds one byte for cmds_process_scenario, four for global_alrm_sett and two
                    // for the CRC to the header and records area.
                    result = new byte[result_data.Length + cmmndevsettings_data.Length +
                                     Marshal.SizeOf(cmds_process_scenario.GetType()) +
                                     Marshal.SizeOf(global_alrm_sett.GetType()) +
                                     Marshal.SizeOf(Crc.GetType())];


                    cmmndevsettings_data.CopyTo(result, 0);
                    result_data.CopyTo(result, cmmndevsettings_data.Length);
                    // offset now points just past the records area, where the trailer begins.
                    offset = cmmndevsettings_data.Length + result_data.Length;

                    result[offset] = cmds_process_scenario;
                    offset += 1;

                    bytes_buff = BitConverter.GetBytes(global_alrm_sett);
                    bytes_buff.CopyTo(result, offset);
                    offset += bytes_buff.Length;

                    //// CRC16 append
                    ushort crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(result, result.Length - 2);
                    // The checksum covers every byte except the last two and is then written into
                    // them, the same span TryParse verifies.
                    bytes_buff = BitConverter.GetBytes(crc);
                    bytes_buff.CopyTo(result, offset);
                    offset += bytes_buff.Length;
                }
                return result;
            }
            /// <summary>
            /// Reads the fixed header, checks that the buffer length matches the header's length
            /// field, and verifies the trailing CRC16. It then walks the utility records and
            /// finally reads the trailer. Each failure sets ErrorMarker and returns false, but an
            /// exception is rethrown after marking ANOTHER_ERROR.
            /// </summary>
            public bool TryParse()
            {
                bool parse_succ = false;
                try
                {
                    using (MemoryStream memstream = new MemoryStream(data))
                    {
                        this.dev_version = MemStreamUtils.MemStreamReadUInt16(memstream);
                        this.profile_exe_pa = new t_profile_exe_pa_struct();
                        this.profile_exe_pa.profile = MemStreamUtils.MemStreamReadByte(memstream);
                        // The mask and reserve are always read as exactly eight bytes each, so the
                        // header layout is fixed.
                        this.profile_exe_pa.pa_bit_mask = new byte[8];
                        for (int i = 0; i < profile_exe_pa.pa_bit_mask.Length; i++)
                        {
                            this.profile_exe_pa.pa_bit_mask[i] = MemStreamUtils.MemStreamReadByte(memstream);
                        }
                        this.profile_exe_pa.reserve = new byte[8];
                        for (int i = 0; i < profile_exe_pa.reserve.Length; i++)
                        {
                            this.profile_exe_pa.reserve[i] = MemStreamUtils.MemStreamReadByte(memstream);
                        }
                        this.profile_exe_pa.crc = MemStreamUtils.MemStreamReadUInt16(memstream);
                        this.fault_scenario = MemStreamUtils.MemStreamReadByte(memstream);
                        this.location_in_cbnt = MemStreamUtils.MemStreamReadByte(memstream);
                        // The stored length counts its own two bytes, so they are removed. A
                        // stored value below 2 wraps the ushort (0 gives 65534), and the length
                        // check below then fails.
                        this.data_length = (ushort)(MemStreamUtils.MemStreamReadUInt16(memstream) - 2);
                        // ptr marks where the utility records begin, and every later position is
                        // measured from it.
                        long ptr = memstream.Position;
                        // Expected total size is records area plus header plus 1 + 4 + 2 trailer
                        // bytes. For example, a header ending at ptr 25 with data_length 10
                        // requires a 42-byte buffer.
                        this.Calc_data_length = this.data_length + ptr + Marshal.SizeOf(cmds_process_scenario.GetType()) + Marshal.SizeOf(global_alrm_sett.GetType()) + Marshal.SizeOf(Crc.GetType());
                        if (this.Calc_data_length == data.Length)
                        {
                            // The length check above guarantees the buffer ends with these two
                            // checksum bytes.
                            Crc = BitConverter.ToUInt16(data, data.Length - 2);
                            Calc_crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(data, data.Length - 2);
                            if (Calc_crc != this.Crc)
                            {
                                this.ErrorMarker = enum_common_settings_error_marker.CRC_NOTVALID;
                                parse_succ = false;
                            }
                            else
                            {
                                // Each record is [number, length, payload], where length counts
                                // the two header bytes. The loop stops at the end of the records
                                // area or at the first record that cannot be taken.
                                while (memstream.Position < (ptr + this.data_length))
                                {
                                    byte utility_num = MemStreamUtils.MemStreamReadByte(memstream);
                                    byte utility_length = MemStreamUtils.MemStreamReadByte(memstream);
                                    // A zero utility number, or a length of 0 or 255, ends the
                                    // scan, and the remaining area is skipped by the reposition
                                    // below.
                                    if ((utility_num != 0) && (utility_length != 255) && (utility_length > 0))
                                    {
                                        // The bounds check uses the full record length although
                                        // only length minus 2 payload bytes remain to be read, so
                                        // a record near the end of the buffer is accepted only if
                                        // those two extra bytes also fit.
                                        if (memstream.Position + utility_length <= memstream.Length)
                                        {
                                            // A length of 1 makes the array size negative, which
                                            // throws and reaches the outer catch.
                                            byte[] utility_data = new byte[utility_length - 2];
                                            for (int i = 0; i < utility_data.Length; i++)
                                            {
                                                utility_data[i] = MemStreamUtils.MemStreamReadByte(memstream);
                                            }
                                            // Which settings class decodes a record depends on
                                            // both the device subtype and the utility number.
                                            // Unmatched combinations have their payload consumed
                                            // but are not kept, so GetByteArray will not write
                                            // them back.
                                            switch (this.block_subtype)
                                            {
                                                case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                                                    break;
                                                case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                                                    switch ((t_CommonDevUtilityNum)utility_num)
                                                    {
                                                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                                                            // Input-scan and relay settings get DevProps because
                                                            // their payload size depends on counts taken from
                                                            // the device's utility properties.
                                                            Device_t.InputStateScanSettings_nt_t input_state_scan_settings_nt = new InputStateScanSettings_nt_t(utility_num, utility_length, utility_data, this.DevProps);
                                                            this.BlockUtilitySettingsLst.Add(input_state_scan_settings_nt);
                                                            break;
                                                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                                                            Device_t.InputForSelftestSettings_nt_t input_for_selftest_settings_nt = new InputForSelftestSettings_nt_t(utility_num, utility_length, utility_data);
                                                            this.BlockUtilitySettingsLst.Add(input_for_selftest_settings_nt);
                                                            break;
                                                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_VOL_CNTRL:
                                                            break;
                                                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_SHORT_CIRCUIT_CNTRL:
                                                            break;
                                                        default: break;
                                                    }
                                                    break;
                                                case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                                                    switch ((t_CommonDevUtilityNum)utility_num)
                                                    {
                                                        case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                                                            Device_t.RelayDriverSettings_nt_t relay_driver_settings_nt = new RelayDriverSettings_nt_t(utility_num, utility_length, utility_data, this.DevProps);
                                                            this.BlockUtilitySettingsLst.Add(relay_driver_settings_nt);
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                    break;
                                                case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                                                    switch ((t_CommonDevUtilityNum)utility_num)
                                                    {
                                                        case t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER:
                                                            Device_t.LpaWorkManagerSettings_nt_t lpa_work_manager_settings_nt = new LpaWorkManagerSettings_nt_t(utility_num, utility_length, utility_data);
                                                            this.BlockUtilitySettingsLst.Add(lpa_work_manager_settings_nt);
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                    break;
                                                case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                                    switch ((t_CommonDevUtilityNum)utility_num)
                                                    {
                                                        case t_CommonDevUtilityNum.U_ENUM_ETHERNET_COMM:
                                                            Device_t.ETH_Comm_Settings_nt eth_comm_settings_nt = new ETH_Comm_Settings_nt(utility_num, utility_length, utility_data);
                                                            this.BlockUtilitySettingsLst.Add(eth_comm_settings_nt);
                                                            break;
                                                        case t_CommonDevUtilityNum.U_ENUM_FPA_INDI:
                                                            Device_t.FpaIndiSettings_nt fpa_indi_settings_nt = new FpaIndiSettings_nt(utility_num, utility_length, utility_data);
                                                            this.BlockUtilitySettingsLst.Add(fpa_indi_settings_nt);
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                    break;
                                                case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                                                    break;
                                                case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                                    break;
                                                case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                                    break;
                                                case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                        else break;
                                    }
                                    else break;
                                }
                                // Jumping to the end of the records area skips zero padding and
                                // any records left unread after an end marker, so the trailer is
                                // always read from its fixed place.
                                memstream.Position = ptr + this.data_length;
                                // The length check has already placed the trailer inside the
                                // buffer, so this clamp only matters if that relation does not
                                // hold.
                                if(memstream.Position>memstream.Length-1)
                                {
                                    memstream.Position = memstream.Length-1;
                                }
                                // Trailer order: one scenario byte, then the four-byte alarm word,
                                // followed by the CRC that was checked above.
                                this.cmds_process_scenario = MemStreamUtils.MemStreamReadByte(memstream);
                                this.global_alrm_sett = MemStreamUtils.MemStreamReadUInt32(memstream);
                                this.ErrorMarker = enum_common_settings_error_marker.NONE;
                                parse_succ = true;
                            }
                        }
                        else
                        {
                            this.ErrorMarker = enum_common_settings_error_marker.DATA_LENGTH_NOTVALID;
                            parse_succ = false;
                        }
                    }
                }
                catch (Exception excpt)
                {
                    // The marker is set before the rethrow so callers still holding this object
                    // can see why parsing stopped.
                    this.ErrorMarker = enum_common_settings_error_marker.ANOTHER_ERROR;
                    parse_succ = false;
                    throw excpt;
                }
                return parse_succ;
            }
        }


        /// <summary>
        /// Base for settings records. GetLength must equal the size of the array ToArray returns,
        /// because GetByteArray places the records back to back using those arrays.
        /// </summary>
        public abstract class UtilitySettings_nt
        {
            public byte UtilityNum;
            public byte Length;
            public byte[] data;

            public abstract bool TryParse();
            public abstract byte[] ToArray();
            public abstract int GetLength();

            protected UtilitySettings_nt()
            { }
        }
        #region utilities settings
        #region FPA INDI settings
        /// <summary>
        /// Settings record carrying a single scenario byte. Length keeps the whole record size, so
        /// serializing writes back the length byte as received.
        /// </summary>
        public class FpaIndiSettings_nt : UtilitySettings_nt
        {
            [attrFieldObj(enum_fpa_identity.CMDS_CS_INDI_ROUTE)]
            public byte FpaIndiScenario;
            /// <summary>
            /// The result of TryParse is not kept, so a failed parse just leaves FpaIndiScenario at
            /// zero.
            /// </summary>
            public FpaIndiSettings_nt(byte _util_num, byte _length, byte[] _data)
            {
                this.UtilityNum = _util_num;
                this.Length = _length;
                this.data = _data;
                this.TryParse();
            }
            /// <summary>
            /// Unlike the other records, parse_succ starts false and becomes true only after the
            /// byte is read. A size mismatch therefore returns false.
            /// </summary>
            public override bool TryParse()
            {
                bool parse_succ = false;
                if ((this.data != null) && (this.data.Length == (this.Length-(Marshal.SizeOf(this.Length.GetType())+Marshal.SizeOf(this.UtilityNum.GetType())))))
                    try
                    {
                        using (MemoryStream memstream = new MemoryStream(data))
                        {
                            FpaIndiScenario = MemStreamUtils.MemStreamReadByte(memstream);
                        }
                        parse_succ = true;
                    }
                    catch (Exception)
                    {
                        parse_succ = false;
                    }
                return parse_succ;
            }
            /// <summary>
            /// The two header bytes plus the marshalled size of the scenario byte give 3.
            /// </summary>
            public override int GetLength()
            {
                int size = Marshal.SizeOf(Length.GetType())+Marshal.SizeOf(UtilityNum.GetType())+Marshal.SizeOf(FpaIndiScenario);
                return size;
            }
            /// <summary>
            /// Always three bytes: [UtilityNum, Length, FpaIndiScenario].
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[GetLength()];
                int offset = 0;
                arr[offset] = UtilityNum;
                offset++;
                arr[offset] = Length;
                offset++;
                arr[offset] = FpaIndiScenario;
                return arr;
            }
        }
        #endregion
        #region INPUTS FOR SELFTEST SETTINGS
        /// <summary>
        /// Settings record for input self-testing that carries one 16-bit self-test period.
        /// </summary>
        public class InputForSelftestSettings_nt_t : UtilitySettings_nt
        {
            public t_input_for_selftest_settings_nt InputForSelftest_settings;
            public InputForSelftestSettings_nt_t(byte _util_num, byte _length, byte[] _data)
            {
                this.UtilityNum = _util_num;
                this.Length = _length;
                this.data = _data;
                this.TryParse();
            }

            /// <summary>
            /// The payload must be Length minus the two header bytes. The period is read as a
            /// 16-bit value, and the result is false only if the read throws.
            /// </summary>
            public override bool TryParse()
            {
                bool parse_succ = true;
                if ((this.data != null) && (this.data.Length == (this.Length - (Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())))))
                    try
                    {
                        using (MemoryStream memstream = new MemoryStream(data))
                        {
                            this.InputForSelftest_settings = new t_input_for_selftest_settings_nt();
                            this.InputForSelftest_settings.slftst_period = MemStreamUtils.MemStreamReadUInt16(memstream);
                        }
                    }
                    catch (Exception)
                    {
                        parse_succ = false;
                    }
                return parse_succ;
            }
            /// <summary>
            /// Writes [UtilityNum, Length, period low byte, period high byte] in machine byte
            /// order, four bytes when the period is a 16-bit field.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[GetLength()];
                int offset = 0;
                try
                {
                    arr[offset] = UtilityNum;
                    offset++;
                    arr[offset] = Length;
                    offset++;

                    var bytes = BitConverter.GetBytes((UInt16)this.InputForSelftest_settings.slftst_period);
                    bytes.CopyTo(arr, offset);
                    offset += bytes.Length;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }
            /// <summary>
            /// The two header bytes plus the marshalled size of the boxed period value.
            /// </summary>
            public override int GetLength()
            {
                int size = Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType()) + Marshal.SizeOf(InputForSelftest_settings.slftst_period);
                return size;
            }
        }
        #endregion

        #region INPUT STATE SCAN SETTINGS
        public partial class InputStateScanSettings_nt_t : UtilitySettings_nt
        {
            /// <summary>
            /// Two arrays with one entry per scanned input: anti-bounce periods and disable
            /// periods, in milliseconds as the names state.
            /// </summary>
            public t_input_state_scan_settings_nt InputStateScan_settings;
            CommonDevProperties DevProperties;
            /// <summary>
            /// Records which constructor filled this object: OLD_TYPE from the settings struct,
            /// NEW_TYPE from a raw record.
            /// </summary>
            t_cbnt_ntwrk_cmmn_dev_settings_ver cmmn_dev_settings_ver;
            /// <summary>
            /// Number of scanned inputs, copied from the matching parsed property record. It sizes
            /// both period arrays.
            /// </summary>
            public byte inputs_for_state_scan_amnt;
            /// <summary>
            /// Copies both period arrays from the older struct so later edits do not touch the
            /// source. UtilityNum, Length and data stay at their defaults.
            /// </summary>
            public InputStateScanSettings_nt_t(InputsStateScanSettings data)
            {
                this.InputStateScan_settings.Anti_bounce_period_ms = new UInt16[data.Anti_bounce_period_ms.Length];
                data.Anti_bounce_period_ms.CopyTo(this.InputStateScan_settings.Anti_bounce_period_ms, 0);

                this.InputStateScan_settings.Disa_period_ms = new UInt16[data.Disa_period_ms.Length];
                data.Disa_period_ms.CopyTo(this.InputStateScan_settings.Disa_period_ms, 0);
                cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.OLD_TYPE;

            }
            public InputStateScanSettings_nt_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                this.UtilityNum = _util_num;
                this.Length = _length;
                this.data = _data;
                this.DevProperties = _dev_properties;
                // Parsing needs the device's property list. When that list is empty, nothing is
                // parsed and cmmn_dev_settings_ver keeps its default value.
                if (this.DevProperties.BlockUtilityPropertiesLst.Count > 0)
                {
                    this.TryParse();
                    cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.NEW_TYPE;
                }
            }

            /// <summary>
            /// The payload must be Length minus 2 bytes. The input count comes from the property
            /// record with the same UtilityNum; if none is found or it was not parsed, no fields
            /// are set and the result is still true.
            /// </summary>
            public override bool TryParse()
            {
                bool parse_succ = true;
                if ((this.data != null) && (this.data.Length == (this.Length - (Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())))))
                    try
                    {
                        Predicate<UtilityProperties> predicate = p => p.UtilityNum == this.UtilityNum;
                        // The explicit cast throws if the matching record is another property
                        // type. That exception is caught below and turns the result false.
                        var properties = (InputStateScanProps_t)this.DevProperties.BlockUtilityPropertiesLst.Find(predicate);
                        if ((properties != null) && properties.is_parsed)
                        {
                            this.inputs_for_state_scan_amnt = properties.InputStateScan_prop.inputs_for_state_scan_amnt;
                            using (MemoryStream memstream = new MemoryStream(data))
                            {
                                this.InputStateScan_settings = new t_input_state_scan_settings_nt();
                                // Both arrays get one entry per input, so the payload is four
                                // bytes per input. For example, 3 inputs need 12 bytes, and the
                                // record's length byte is 14.
                                this.InputStateScan_settings.Anti_bounce_period_ms = new UInt16[this.inputs_for_state_scan_amnt];
                                this.InputStateScan_settings.Disa_period_ms = new UInt16[this.inputs_for_state_scan_amnt];
                                for (int i = 0; i < this.inputs_for_state_scan_amnt; i++)
                                {
                                    this.InputStateScan_settings.Anti_bounce_period_ms[i] = MemStreamUtils.MemStreamReadUInt16(memstream);

                                }
                                // All anti-bounce values come first, then all disable values; the
                                // two lists are not interleaved per input.
                                for (int i = 0; i < this.inputs_for_state_scan_amnt; i++)
                                {
                                    this.InputStateScan_settings.Disa_period_ms[i] = MemStreamUtils.MemStreamReadUInt16(memstream);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        parse_succ = false;
                    }
                return parse_succ;
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
