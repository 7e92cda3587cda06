/*
 * Supports device configuration in three ways: deep copies of configuration structs, holders for
 * file-read progress, and parsing and rebuilding of payload blocks made of header-plus-payload
 * parts. BlockSettingsObjV1 and BlockHWRParametersObjV1 walk a byte array part by part. Each part
 * reads a UtilityHeader, picks a typed struct by part id and version, and can later be written
 * back with a freshly computed CRC16. CommonDevProperties parses a length-prefixed list of utility
 * property records into typed property objects. PartOfSettings looks those objects up to learn how
 * many relay drivers or scanned inputs a part holds, so the properties should be parsed before a
 * settings block that depends on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using CommClassLib.Utils;
using System.IO;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    // COMMON class
    public partial class Device_t
    {
        #region structs for device config
        public partial class t_comtrade_v1_settings
        {
            /// <summary>
            /// Starts from a memberwise clone so every scalar field is carried over, then gives the
            /// copy its own four char arrays and its own Channels array, so editing the copy never
            /// changes this instance. All five arrays must be non-null, since their Length is read
            /// without a check.
            /// </summary>
            public object DeepCopy()
            {
                t_comtrade_v1_settings copyObj = (t_comtrade_v1_settings)this.MemberwiseClone();
                copyObj.ID_station = new char[ID_station.Length];
                System.Array.Copy(ID_station, copyObj.ID_station, ID_station.Length);
                copyObj.ID_device = new char[ID_device.Length];
                System.Array.Copy(ID_device, copyObj.ID_device, ID_device.Length);
                copyObj.ID_panel = new char[ID_panel.Length];
                System.Array.Copy(ID_panel, copyObj.ID_panel, ID_panel.Length);
                copyObj.ID_fsk_division = new char[ID_fsk_division.Length];
                System.Array.Copy(ID_fsk_division, copyObj.ID_fsk_division, ID_fsk_division.Length);
                // Channels holds structs, so assigning the elements would copy them anyway; each
                // element still goes through its own DeepCopy so that any reference fields later
                // added to the channel struct would also be duplicated.
                copyObj.Channels = new t_comtrade_osc_channels_settings[Channels.Length];
                for (int i = 0; i < Channels.Length; i++)
                    copyObj.Channels[i] = (t_comtrade_osc_channels_settings)this.Channels[i].DeepCopy();
                return (object)copyObj;
            }
        }
        /// <summary>
        /// Describes one oscillography channel group by a type byte, a 32-bit channel mask and an
        /// edge byte; all three fields are value types.
        /// </summary>
        [Serializable]
        public struct t_comtrade_osc_channels_settings
        {
            public byte Type;
            public uint ChannelsMask;
            public byte Edge;

            /// <summary>
            /// MemberwiseClone on a struct returns a boxed copy of all three value fields, which
            /// the caller unboxes, so the copy is already fully independent.
            /// </summary>
            public object DeepCopy()
            {
                t_comtrade_osc_channels_settings copyObj = (t_comtrade_osc_channels_settings)this.MemberwiseClone();
                return (object)copyObj;
            }
        }
        /// <summary>
        /// Packed with no padding (Pack = 1), so its marshalled form is exactly two bytes: group
        /// then index. Ninety-six of these make up the element list of one data set.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_DS_element_settings
        {   
            public byte elmt_group;                                                   //Группа логических узлов
            public byte elmt_index;
            /// <summary>
            /// Both fields are bytes, so the memberwise clone is already a complete, independent
            /// copy.
            /// </summary>
            public object DeepCopy()
            {
                t_DS_element_settings copyObj = (t_DS_element_settings)this.MemberwiseClone();
                return (object)copyObj;
            }
        }
        /// <summary>
        /// Sequential layout with Pack = 1 gives a fixed marshalled size: 32 name bytes, 1 ld_num
        /// byte, 3 reserve bytes, then 96 two-byte elements, which totals 228 bytes. The arrays
        /// must hold exactly these counts when the struct is marshalled.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_one_DS_settings
        {
            /// <summary>
            /// Fixed 32-byte ASCII name, padded with NUL bytes; GetDataSetName strips that padding.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] name;
            public byte ld_num;                                                          //Номер логического устройства, к которому относится набор данных. Не больше NUMBER_OF_63850_LD
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] reserve;
            /// <summary>
            /// The fixed element count of 96 comes from SizeConst, whatever the array length is in
            /// managed code.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
            public t_DS_element_settings[] element_list;                                //Перечисление элементов, которые включаются в набор данных. Элементов не больше чем MAX_AMOUNT_OF_LN_IN_ONE_DATASET  
            /// <summary>
            /// Decodes the name as ASCII and trims only trailing NULs. For example, bytes
            /// 'D','S','1',0,0,… give "DS1". A NUL inside the name is kept, along with the text
            /// after it.
            /// </summary>
            public string GetDataSetName()
            {
                // A struct that was never filled has a null name, so this returns an empty string
                // instead of throwing.
                if (name == null) return "";
                else return Encoding.ASCII.GetString(name).TrimEnd('\0');
            }
            /// <summary>
            /// Shallow copy only: name, reserve and element_list are shared with the original, so
            /// writing into their elements through either copy is visible in both. Use DeepCopy
            /// when the copy will be edited.
            /// </summary>
            public t_one_DS_settings GetCopy() { return (t_one_DS_settings)this.MemberwiseClone(); }

            /// <summary>
            /// Gives the copy its own name, reserve and element_list arrays. name and element_list
            /// must be non-null here, while reserve is optional.
            /// </summary>
            public object DeepCopy()
            {
                t_one_DS_settings copyObj = (t_one_DS_settings)this.MemberwiseClone();
                copyObj.name = new byte[name.Length];
                System.Array.Copy(name, copyObj.name, name.Length);
                // A null reserve array stays null in the copy through the memberwise clone; only a
                // present array gets duplicated.
                if (reserve != null)
                {
                    copyObj.reserve = new byte[reserve.Length];
                    System.Array.Copy(reserve, copyObj.reserve, reserve.Length);
                }
                // Each element is copied through its own DeepCopy, so the copy keeps the same
                // order and count as the source list.
                copyObj.element_list = new t_DS_element_settings[element_list.Length];
                for (int i = 0; i < element_list.Length; i++)
                    copyObj.element_list[i] = (t_DS_element_settings)this.element_list[i].DeepCopy();
                return (object)copyObj;
            }
        }
        /// <summary>
        /// Holds the IEC 61850 server data-set table as a fixed array of 16 data-set entries in
        /// packed sequential layout. It is a class, so marshalling it copies those entries in
        /// place.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class t_server61850_DS_settings
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public t_one_DS_settings[] ds_list;
            /// <summary>
            /// Reports only whether ds_list exists; an allocated but empty list still counts as not
            /// null.
            /// </summary>
            public bool isNotNull()
            {
                if (ds_list == null) return false;
                return true;
            }

            /// <summary>
            /// Allocates a new ds_list of the same length and copies every data set deeply, so
            /// names and element lists are not shared. ds_list must be non-null.
            /// </summary>
            public object DeepCopy()
            {
                t_server61850_DS_settings copyObj = (t_server61850_DS_settings)this.MemberwiseClone();
                copyObj.ds_list = new t_one_DS_settings[this.ds_list.Length];
                for (int i = 0; i < ds_list.Length; i++)
                    copyObj.ds_list[i] = (t_one_DS_settings)this.ds_list[i].DeepCopy();
                return (object)copyObj;
            }
        }
        /// <summary>
        /// Holds two parallel tables of 64 ushort on-timeouts and off-timeouts, one slot per
        /// virtual output index, laid out one after the other when marshalled.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class t_server61850_virtual_outs_settings
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public ushort[] timeout_on;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public ushort[] timeout_off;
            /// <summary>
            /// Both arrays must exist and be non-empty for the settings to count as present; if
            /// either is missing or has length 0, the result is false.
            /// </summary>
            public bool isNotNull()
            {
                if ((timeout_on == null) || (timeout_off == null) || (timeout_on.Length == 0) || (timeout_off.Length == 0)) return false;
                return true;
            }
            /// <summary>
            /// Copies both timeout arrays into new arrays of the same length, so the clone and the
            /// source can be edited separately. Both arrays must be non-null.
            /// </summary>
            public object DeepCopy()
            {
                t_server61850_virtual_outs_settings copyObj = (t_server61850_virtual_outs_settings)this.MemberwiseClone();
                copyObj.timeout_on = new ushort[timeout_on.Length];
                System.Array.Copy(timeout_on, copyObj.timeout_on, timeout_on.Length);
                copyObj.timeout_off = new ushort[timeout_off.Length];
                System.Array.Copy(timeout_off, copyObj.timeout_off, timeout_off.Length);
                return (object)copyObj;
            }
        }
        #endregion//structs for device config

        /// <summary>
        /// Plain record describing one file: its name, size in bytes, a time array, a status code
        /// and flags. It has no behaviour of its own.
        /// </summary>
        public class FileInfo
        {
            public string name;
            public uint size;
            public uint[] time;
            public int status;
            public uint flags;
        }
        /// <summary>
        /// Tracks an ongoing file read: which file it is (fileIndex, filepath, info), how far
        /// reading has got (readPosition), and two counters for requests sent and replies received.
        /// </summary>
        public class FileReadState
        {
            public FileInfo info;
            public uint readPosition;
            public int fileIndex;
            public string filepath;
            public uint req_cntr;
            public uint rx_cntr;

            /// <summary>
            /// Creates info up front so callers can fill its fields straight away without a null
            /// check.
            /// </summary>
            public FileReadState() { info = new FileInfo(); }
        }

        #region Блоки полезной информации
        /// <summary>
        /// Base for one header-plus-payload part. TryParse fills header and dataStruct from a byte
        /// array and returns the index just past the part. GetByteArray rebuilds the bytes from
        /// dataStruct.
        /// </summary>
        public abstract class PartOfThingAbstract
        {
            /// <summary>
            /// Kept from parsing so that GetByteArray can reuse the part id, version and size and
            /// only refresh the CRC.
            /// </summary>
            protected UtilityHeader header;


            /// <summary>
            /// The typed payload chosen by part id and version. It stays null for unknown ids or
            /// versions, and such parts then produce no bytes when written back.
            /// </summary>
            public Object dataStruct;

            //*** Свойства применяются для корректного парсинга блоков полезной информации
            protected CommonDevProperties DevProperties;
            //***********

            public abstract int TryParse(byte[] data, int start_index);
            /// <summary>
            /// Must return an empty array when there is nothing to write, so that block serializers
            /// can simply concatenate the parts.
            /// </summary>
            public abstract byte[] GetByteArray();

            //Признак корректного распознавания блока данных
            public bool IsParsed { get; private set; }

        }

        /// <summary>
        /// Splits a hardware-parameters block into consecutive PartOfHWRParameters items and can
        /// join them back into one byte array.
        /// </summary>
        public class BlockHWRParametersObjV1
        {
            private CommonDevProperties DevProperties;

            /// <summary>
            /// Builds the block without device properties; hardware parts never consult them.
            /// </summary>
            public BlockHWRParametersObjV1(byte[] data) : this(data, null)
            {

            }
            public List<PartOfHWRParameters> lst_partOfSettings = new List<PartOfHWRParameters>();
            /// <summary>
            /// Parses parts one after another from index 0. Each TryParse returns the start of the
            /// next part, so the loop ends once that index reaches or passes the end of data.
            /// </summary>
            public BlockHWRParametersObjV1(byte[] data, CommonDevProperties _devProperties)
            {
                int curr_index = 0;

                this.DevProperties = _devProperties;

                while (curr_index < data.Length)
                {
                    PartOfHWRParameters part = new PartOfHWRParameters();
                    try
                    {
                        // The returned index has moved past the header plus part_size_t payload
                        // bytes; a part is added to the list only after it parsed without an
                        // exception.
                        curr_index = part.TryParse(data, curr_index);
                        lst_partOfSettings.Add(part);
                    }
                    catch
                    {
                        // A truncated or malformed part, for example a header whose size runs past
                        // the end of data and makes Array.Copy throw, ends parsing silently. Parts
                        // read before it stay in the list and the failing part is dropped.
                        return;
                    }
                }
            }

            /// <summary>
            /// Concatenates each part's bytes in list order. Parts with no recognised payload add
            /// nothing, so the result can be shorter than the block that was parsed.
            /// </summary>
            public byte[] GetByteArray()
            {
                List<byte> bytes = new List<byte>();
                foreach (var item in lst_partOfSettings)
                {
                    bytes.AddRange(item.GetByteArray());
                }
                return bytes.ToArray();
            }
        }
        /// <summary>
        /// One hardware-parameters part. It recognises the HF calibration, PEF2256 and LPA
        /// work-manager payloads, each only at version 1.
        /// </summary>
        public class PartOfHWRParameters : PartOfThingAbstract
        {
            public PartOfHWRParameters()
            {
            }

            /// <summary>
            /// Reads the fixed-size header at start_index, copies the next part_size_t bytes as the
            /// payload, and marshals that payload into a struct when the id and version match.
            /// Example: with a header length H, start_index 0 and part_size_t 40, the payload is
            /// bytes H to H+39 and the method returns H+40.
            /// </summary>
            public override int TryParse(byte[] data, int start_index)
            {
                // Header bytes are copied into their own buffer because UtilityHeader is built
                // from an array that starts at its first byte.
                byte[] buf = new byte[UtilityHeader.GetHeaderStructLength()];
                Array.Copy(data, start_index, buf, 0, UtilityHeader.GetHeaderStructLength());
                header = new UtilityHeader(buf);
                start_index += UtilityHeader.GetHeaderStructLength();
                // The payload buffer is sized from the header, so a part_size_t larger than the
                // bytes left makes the next Array.Copy throw; the block constructor catches that.
                buf = new byte[header.Data.part_size_t];
                Array.Copy(data, start_index, buf, 0, header.Data.part_size_t);
                // An id or version not listed leaves dataStruct null, but the payload is still
                // skipped, so the parts that follow stay aligned.
                switch (header.Data.part_id_t)
                {

                    case UtilityHeader.IdStruct.UTIL_KEDR2_RXTX_HF_CALIBRATION:
                        {
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (RxTxHfPartHWRParametersV1)CommonUtils.MarshallArrayToStruct(buf, typeof(RxTxHfPartHWRParametersV1));
                            }

                            break;
                        }
                    case UtilityHeader.IdStruct.UTIL_PEF2256:
                        {
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (RxTxDgtlPef2256PartHWRParametersV1)CommonUtils.MarshallArrayToStruct(buf, typeof(RxTxDgtlPef2256PartHWRParametersV1));
                            }
                            break;
                        }
                    case UtilityHeader.IdStruct.UTIL_LPA_WORK_MANAGER:
                        {
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (LpaWorkManagerPartHWRParametrsV1)CommonUtils.MarshallArrayToStruct(buf, typeof(LpaWorkManagerPartHWRParametrsV1));
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                // The next part always starts right after this payload, whether or not it was
                // understood.
                return (int)(start_index + header.Data.part_size_t);
            }

            /// <summary>
            /// Writes the header followed by the marshalled payload, or nothing when dataStruct is
            /// null, so unknown parts vanish on re-serialization.
            /// </summary>
            public override byte[] GetByteArray()
            {
                List<byte> bytes = new List<byte>();
                if (dataStruct != null)
                {
                    // Marshalling the current dataStruct means any edits made since parsing are
                    // what gets written.
                    byte[] settBuff = CommonUtils.MarshallStructToArray(dataStruct);
                    // The CRC16 is recomputed over the new payload bytes before the header is
                    // serialized, so the header always matches the payload written after it.
                    header.SetCrc((ushort)CrcTool.CRC16ArrTable(settBuff, settBuff.Length));
                    bytes.AddRange(header.GetByteArray());
                    bytes.AddRange(settBuff);
                }
                return bytes.ToArray();
            }
        }

        /// <summary>
        /// Splits a settings block into PartOfSettings items and joins them back into bytes. It
        /// passes the device properties to every part, because some payloads have counts that
        /// depend on the hardware.
        /// </summary>
        public class BlockSettingsObjV1
        {
            private CommonDevProperties DevProperties;

            /// <summary>
            /// Without device properties, relay parts fall back to a default driver count and
            /// input-scan parts are not decoded.
            /// </summary>
            public BlockSettingsObjV1(byte[] data): this(data, null)
            {

            }
            public List<PartOfSettings> lst_partOfSettings = new List<PartOfSettings>();
            /// <summary>
            /// Same walk as the hardware block: start at index 0, let each part return the next
            /// index, and stop at the end of data or at the first part that throws.
            /// </summary>
            public BlockSettingsObjV1(byte[] data, CommonDevProperties _devProperties)
            {
                int curr_index = 0;

                this.DevProperties = _devProperties;

                while (curr_index < data.Length)
                {
                    // Each part gets the shared DevProperties so that it can look up relay-driver
                    // and input-scan counts while parsing.
                    PartOfSettings part = new PartOfSettings(DevProperties);
                    try
                    {
                        curr_index = part.TryParse(data, curr_index);
                        lst_partOfSettings.Add(part);
                    }
                    catch
                    {
                        // Parsing stops at the first exception, for example a payload length past
                        // the end of data. Parts already added are kept.
                        return;
                    }
                }
            }

            /// <summary>
            /// Concatenates every part's bytes in order; parts whose payload was not decoded
            /// contribute nothing.
            /// </summary>
            public byte[] GetByteArray()
            {
                List<byte> bytes = new List<byte>();
                foreach (var item in lst_partOfSettings)
                {
                    bytes.AddRange(item.GetByteArray());
                }
                return bytes.ToArray();
            }
        }
        /// <summary>
        /// One settings part. Most payloads are marshalled straight into fixed structs, while relay
        /// and input-scan payloads are read field by field because their array sizes depend on the
        /// device.
        /// </summary>
        public class PartOfSettings : PartOfThingAbstract
        {
            public PartOfSettings(CommonDevProperties _devProperties) : base()
            {
                DevProperties = _devProperties;
            }

            /// <summary>
            /// Reads the header, copies part_size_t payload bytes and decodes them by id and
            /// version. The returned index is always start_index plus header length plus
            /// part_size_t, whatever the decoding did.
            /// </summary>
            public override int TryParse(byte[] data, int start_index)
            {
                byte[] buf = new byte[UtilityHeader.GetHeaderStructLength()];
                Array.Copy(data, start_index, buf, 0, UtilityHeader.GetHeaderStructLength());
                header = new UtilityHeader(buf);
                start_index += UtilityHeader.GetHeaderStructLength();
                buf = new byte[header.Data.part_size_t];
                Array.Copy(data, start_index, buf, 0, header.Data.part_size_t);
                switch (header.Data.part_id_t)
                {
                    // The relay payload is decoded without checking the version. Its layout is
                    // amnt×8 on-delays, then amnt×8 off-delays as UInt16, then a single self-test
                    // period byte.
                    case UtilityHeader.IdStruct.UTIL_RELAY_SPI_DRIVER:
                        {
                            {
                                //Проверка наличия и получение свойств модуля Relay_SPI_Driver
                                Predicate<UtilityProperties> relayDrivers = delegate (UtilityProperties p)
                                {
                                    return p.UtilityNum == (byte)t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER;
                                };
                                byte amnt;
                                // The driver count falls back to 3 when no device properties were
                                // supplied, and to 4 when the properties are present but have no
                                // parsed relay-driver entry.
                                if (DevProperties == null){ amnt = 3;  }
                                else
                                {
                                    // Find returns the first UtilityProperties whose UtilityNum
                                    // matches, or null when none does. A matching entry that is
                                    // not a RelayDriverProps_t would make the cast throw, and the
                                    // block constructor catches that.
                                    RelayDriverProps_t relayProps = (RelayDriverProps_t)(UtilityProperties)DevProperties.BlockUtilityPropertiesLst.Find(relayDrivers);
                                    // The reported driver count is trusted only when the property
                                    // record itself parsed successfully.
                                    if (relayProps != null && relayProps.is_parsed)
                                    {
                                        amnt = relayProps.Relay_driver_prop.relay_drivers_amnt;
                                    }
                                    else { amnt = 4; }
                                }

                                // Example for amnt = 3: 24 on-delays and 24 off-delays at 2 bytes
                                // each, plus 1 byte, consume 97 bytes of the payload.
                                RelaySpiPartSettingsV1 settingsObj= new RelaySpiPartSettingsV1();
                                using (var stream = new MemoryStream(buf))
                                {
                                    // Jagged arrays: the first index is the driver and each row
                                    // holds 8 delays, one per relay of that driver.
                                    settingsObj.relay_on_delay_ms = new ushort[amnt][];
                                    settingsObj.relay_off_delay_ms = new ushort[amnt][];

                                    // All on-delay rows are read first, driver by driver.
                                    // GetByteArray writes them back in this same order, and the
                                    // on-disk layout relies on it.
                                    for (int i = 0; i < amnt; i++)
                                    {
                                        settingsObj.relay_on_delay_ms[i] = new ushort[8];
                                        for (int l = 0; l < 8; l++)
                                        {
                                            settingsObj.relay_on_delay_ms[i][l] = stream.MemStreamReadUInt16();
                                        }
                                    }
                                    // The off-delay rows follow only after every on-delay row,
                                    // using the same driver count.
                                    for (int i = 0; i < amnt; i++)
                                    {
                                        settingsObj.relay_off_delay_ms[i] = new ushort[8];
                                        for (int l = 0; l < 8; l++)
                                        {
                                            settingsObj.relay_off_delay_ms[i][l] = stream.MemStreamReadUInt16();
                                        }
                                    }

                                    // The final byte of the relay payload is the self-test period.
                                    settingsObj.relay_self_test_period_ms = stream.MemStreamReadByte();
                                }
                                // Set only after all fields have been read, so a read that throws
                                // leaves dataStruct unchanged.
                                dataStruct = settingsObj;
                            }
                            break;
                        }
                    // Only version 1 is decoded, and only when the device reports a parsed
                    // input-state-scan property; without it the input count is unknown and
                    // dataStruct stays null.
                    case UtilityHeader.IdStruct.UTIL_INPUTS_STATE_SCAN:
                        {
                            if (header.Data.part_ver_t == 1)
                            {
                                
                                Predicate<UtilityProperties> inputsStateScanPred = delegate (UtilityProperties p)
                                {
                                    return p.UtilityNum == (byte)t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN;
                                };
                                // A null DevProperties gives null here instead of a
                                // NullReferenceException, so the part is simply not decoded.
                                InputStateScanProps_t inputStateScanProps = (DevProperties == null) ? null : (InputStateScanProps_t)(UtilityProperties)DevProperties.BlockUtilityPropertiesLst.Find(inputsStateScanPred);
                                // When this test fails, the part still advances past its payload,
                                // but it will write no bytes back.
                                if (inputStateScanProps != null && inputStateScanProps.is_parsed)
                                {
                                    byte amnt = inputStateScanProps.InputStateScan_prop.inputs_for_state_scan_amnt;
                                    InputStateScanPartSettingsV1 settingsObj = new InputStateScanPartSettingsV1();
                                    using (var stream = new MemoryStream(buf))
                                    {
                                        // Two arrays of amnt UInt16 values: all anti-bounce
                                        // periods first, then all periods of the second array, the
                                        // same order GetByteArray writes them in.
                                        settingsObj.Anti_bounce_period_ms = new ushort[amnt];
                                        settingsObj.Disa_period_ms = new ushort[amnt];
                                        for (int i= 0; i < amnt; i++)
                                        {
                                            settingsObj.Anti_bounce_period_ms[i] = stream.MemStreamReadUInt16();
                                        }
                                        for (int i= 0; i < amnt; i++)
                                        {
                                            settingsObj.Disa_period_ms[i] = stream.MemStreamReadUInt16();
                                        }
                                    }
                                    dataStruct = settingsObj;
                                }
                                
                            }
                            break;
                        }
                    case UtilityHeader.IdStruct.UTIL_INPUTS_SELFTEST:
                        {
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (InputSelftestPartSettingsV1)CommonUtils.MarshallArrayToStruct(buf, typeof(InputSelftestPartSettingsV1));
                            }
                            break;
                        }
                    case UtilityHeader.IdStruct.UTIL_FPA_INDI:
                        {
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (FpaIndiPartSettingsV1)CommonUtils.MarshallArrayToStruct(buf, typeof(FpaIndiPartSettingsV1));
                            }
                            break;
                        }
                    case UtilityHeader.IdStruct.UTIL_LPA_WORK_MANAGER:
                        {
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (LpaWorkManagerPartSettingsV1)CommonUtils.MarshallArrayToStruct(buf, typeof(LpaWorkManagerPartSettingsV1));
                            }
                            break;
                        }
                    case UtilityHeader.IdStruct.SETT_COMMON_PART_ID:
                        {
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (CommonPartSettingsV1)CommonUtils.MarshallArrayToStruct(buf, typeof(CommonPartSettingsV1));
                            }
                            break;
                        }
                    case UtilityHeader.IdStruct.SETT_SPECIFIC_PART_ERM_ID:
                        {
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (ErmPartSettingsV1)CommonUtils.MarshallArrayToStruct(buf, typeof(ErmPartSettingsV1));
                            }
                            break;
                        }
                    case UtilityHeader.IdStruct.SETT_SPECIFIC_PART_MM_ID:
                        {
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (MmPartSettingsV1)CommonUtils.MarshallArrayToStruct(buf, typeof(MmPartSettingsV1));
                            }
                            break;
                        }
                    // Only version 3 of the HF channel settings is recognised; any other version
                    // leaves the part undecoded.
                    case UtilityHeader.IdStruct.SETT_SPECIFIC_PART_RXTX_HF_ID:
                        {
                            if (header.Data.part_ver_t == 3)
                            {
                                dataStruct = (RxTxHfPartSettingsV3)CommonUtils.MarshallArrayToStruct(buf, typeof(RxTxHfPartSettingsV3));
                            }
                            break;
                        }
                    // Digital channel settings exist in two layouts, and part_ver_t chooses
                    // between the V3 and V4 structs.
                    case UtilityHeader.IdStruct.SETT_SPECIFIC_PART_RXTX_DGTL_ID:
                        {
                            if (header.Data.part_ver_t == 3)
                            {
                                dataStruct = (RxTxDgtlPartSettingsV3)CommonUtils.MarshallArrayToStruct(buf, typeof(RxTxDgtlPartSettingsV3));
                            }
                            else if (header.Data.part_ver_t == 4)
                            {
                                dataStruct = (RxTxDgtlPartSettingsV4)CommonUtils.MarshallArrayToStruct(buf, typeof(RxTxDgtlPartSettingsV4));
                            }
                            break;
                        }
                    // Only version 2 of the CCM settings is recognised.
                    case UtilityHeader.IdStruct.SETT_SPECIFIC_PART_CCM_ID:
                        {
                            if (header.Data.part_ver_t == 2)
                            {
                                dataStruct = (CcmPartSettingsV2)CommonUtils.MarshallArrayToStruct(buf, typeof(CcmPartSettingsV2));
                            }
                            break;
                        }
                    case UtilityHeader.IdStruct.UTIL_ETHERNET_COMM:
                        {
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (EthernetPartSettingsV1)CommonUtils.MarshallArrayToStruct(buf, typeof(EthernetPartSettingsV1));
                            }
                            break;
                        }

                    // Unknown part ids leave dataStruct null; their bytes are skipped, not kept.
                    default:
                        {
                            break;
                        }
                }
                // Skipping by part_size_t keeps the next part aligned even when a field-by-field
                // decoder above read fewer bytes than the payload holds.
                return (int)(start_index + header.Data.part_size_t);
            }

            /// <summary>
            /// Writes the header and payload with a freshly computed CRC16, or nothing when
            /// dataStruct is null. Relay and input-scan payloads are encoded by hand to mirror
            /// their field-by-field decoding; all other ids are marshalled.
            /// </summary>
            public override byte[] GetByteArray()
            {
                List<byte> bytes = new List<byte>();
                if (dataStruct != null)
                {
                    // The part id chosen at parse time decides the encoding, so dataStruct must
                    // still have the type that TryParse assigned for that id.
                    switch (header.Data.part_id_t)
                    {
                        case UtilityHeader.IdStruct.UTIL_INPUTS_STATE_SCAN:
                            {
                                //*** Инверсная обработка типов из-за того, что логические значения неявным образом отображаются как некоторые числовые целочисленные типы
                                int conv_array_size = ((InputStateScanPartSettingsV1)dataStruct).Anti_bounce_period_ms.Length;
                                // The count comes from the anti-bounce array, so the second array
                                // must be at least that long, or indexing it throws.
                                List<byte> part_sett = new List<byte>();
                                for (int i = 0; i < conv_array_size; i++)
                                {
                                    // BitConverter uses the machine's byte order, little-endian on
                                    // common .NET platforms, and gives 2 bytes per UInt16.
                                    var tmp = BitConverter.GetBytes(((InputStateScanPartSettingsV1)dataStruct).Anti_bounce_period_ms[i]);
                                    part_sett.AddRange(tmp);
                                }
                                for (int i = 0; i < conv_array_size; i++)
                                {
                                    var tmp = BitConverter.GetBytes(((InputStateScanPartSettingsV1)dataStruct).Disa_period_ms[i]);
                                    part_sett.AddRange(tmp);
                                }
                                // Example: with 4 inputs the payload is 4×2 + 4×2 = 16 bytes.
                                byte[] settBuff = part_sett.ToArray();
                                // The CRC covers only the payload bytes, not the header.
                                header.SetCrc((ushort)CrcTool.CRC16ArrTable(settBuff, settBuff.Length));
                                bytes.AddRange(header.GetByteArray());
                                bytes.AddRange(settBuff);
                                break;
                            }
                        case UtilityHeader.IdStruct.UTIL_RELAY_SPI_DRIVER:
                            {
                                //*** Инверсная обработка типов из-за того, что логические значения неявным образом отображаются как некоторые числовые целочисленные типы
                                int conv_array_size = ((RelaySpiPartSettingsV1)dataStruct).relay_on_delay_ms.Length;
                                // The row count is taken from the on-delay array; the off-delay
                                // array must have at least as many rows.
                                List<byte> part_sett = new List<byte>();
                                for (int i = 0; i < conv_array_size; i++)
                                {
                                    // Each row of eight delays is turned into bytes as a unit, in
                                    // driver order, matching the order TryParse read them in.
                                    var tmp = ((RelaySpiPartSettingsV1)dataStruct).relay_on_delay_ms[i].ToByteArrayConv();
                                    part_sett.AddRange(tmp);
                                }
                                for (int i = 0; i < conv_array_size; i++)
                                {
                                    var tmp = ((RelaySpiPartSettingsV1)dataStruct).relay_off_delay_ms[i].ToByteArrayConv();
                                    part_sett.AddRange(tmp);
                                }
                                // The self-test period byte goes last, as the decoder expects.
                                part_sett.Add(((RelaySpiPartSettingsV1)dataStruct).relay_self_test_period_ms);
                                byte[] settBuff = part_sett.ToArray();
                               
                                header.SetCrc((ushort)CrcTool.CRC16ArrTable(settBuff, settBuff.Length));
                                bytes.AddRange(header.GetByteArray());
                                bytes.AddRange(settBuff);
                                break;
                            }
                        // Every other recognised payload is a marshallable struct, so its byte
                        // image is produced directly from the struct layout.
                        default:
                            {
                                // The byte count comes from the struct type chosen at parse time,
                                // so a struct from another version would give a different length.
                                byte[] settBuff = CommonUtils.MarshallStructToArray(dataStruct);
                                header.SetCrc((ushort)CrcTool.CRC16ArrTable(settBuff, settBuff.Length));
                                bytes.AddRange(header.GetByteArray());
                                bytes.AddRange(settBuff);
                                break;
                            }
                    }
                }
                return bytes.ToArray();
            }
        }
        #endregion//Блоки полезной информации
        #region Стуктуры для парсинга общих блоков полезной информации
        /// <summary>
        /// Parses a device's utility-property records into typed objects. Each record is a utility
        /// number, a length that counts its own two header bytes, and a payload. Only the
        /// combinations of device subtype and utility number listed in TryParse become objects.
        /// </summary>
        public class CommonDevProperties
        {
            
            public t_cbnt_ntwrk_dev_subtype block_subtype;
            public t_cbnt_ntwrk_dev_type block_type;
            public List<UtilityProperties> BlockUtilityPropertiesLst;
            /// <summary>
            /// Holds the first byte of data minus one, that is, the data length without the length
            /// byte itself.
            /// </summary>
            public byte data_length;
            public byte[] data;
            /// <summary>
            /// Set by the constructor from TryParse. Entries that were read before a failure remain
            /// in the list even when this is false.
            /// </summary>
            public bool is_parsed = false; //признак успешного разбора свойств

            /// <summary>
            /// Stores the inputs and parses at once, so a new instance is ready to use and
            /// is_parsed reports the result.
            /// </summary>
            public CommonDevProperties(t_cbnt_ntwrk_dev_type _block_type,t_cbnt_ntwrk_dev_subtype _block_subtype ,byte[] _data)
            {
                block_subtype = _block_subtype;
                block_type = _block_type;
                data = _data;
                // The list must exist before TryParse runs, because TryParse adds to it.
                BlockUtilityPropertiesLst = new List<UtilityProperties>();
                is_parsed = TryParse();
            }

            /// <summary>
            /// Returns false only if something throws, for example when data is null or a record's
            /// length is below 2. A record that would run past the end of the stream just stops the
            /// loop and still counts as success.
            /// </summary>
            public bool TryParse()
            {
                bool result = true;
                try
                {
                    // MemoryStream rejects a null array with an exception, which the catch below
                    // turns into a false result.
                    using (var stream = new MemoryStream(data))
                    {
                        // The first byte counts itself, so one is subtracted. A first byte of 0
                        // wraps round to 255 because of the byte cast.
                        data_length = (byte)(stream.MemStreamReadByte() - 1);//учет байта с информацией о длине данных
                        // Records are read while the position is below data_length - 1. Example: a
                        // first byte of 9 gives data_length 8, so a new record starts only at
                        // positions below 7.
                        while (stream.Position < (data_length - 1))
                        {
                            {

                                // Each record starts with its utility number, which selects the
                                // property type together with the device subtype.
                                byte util_num = stream.MemStreamReadByte();
                                // The record length includes the number byte and the length byte,
                                // so the payload is prop_length - 2 bytes.
                                byte prop_length = stream.MemStreamReadByte();
                                // The position is already past the two record-header bytes, so
                                // this tests whether the whole payload fits in what is left of the
                                // stream.
                                if (stream.Position + prop_length - 2 <= stream.Length)
                                {
                                    // A prop_length of 0 or 1 makes the size negative, so the
                                    // allocation throws and the method returns false.
                                    byte[] buff = new byte[prop_length - 2];
                                    for (int i = 0; i < buff.Length; i++)
                                    {
                                        buff[i] = stream.MemStreamReadByte();
                                    }
                                    // The payload is consumed before this switch, so records for
                                    // unhandled subtypes or utility numbers are skipped without
                                    // breaking the alignment of the next record.
                                    switch (block_subtype)
                                    {
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                                            {
                                                break;
                                            }
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                                            {
                                                switch ((t_CommonDevUtilityNum)util_num)
                                                {
                                                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                                                        {
                                                            InputStateScanProps_t prop = new InputStateScanProps_t(util_num, prop_length, buff);
                                                            BlockUtilityPropertiesLst.Add(prop);
                                                            break;
                                                        }
                                                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                                                        {
                                                            InputForSelftestProps_t prop = new InputForSelftestProps_t(util_num, prop_length, buff);
                                                            BlockUtilityPropertiesLst.Add(prop);
                                                            break;
                                                        }
                                                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_VOL_CNTRL:
                                                        {
                                                            InputForVolCntrlProps_t prop = new InputForVolCntrlProps_t(util_num, prop_length, buff);
                                                            BlockUtilityPropertiesLst.Add(prop);
                                                            break;
                                                        }
                                                    // Utility numbers not listed for this subtype are
                                                    // ignored; their payload has already been read past.
                                                    default:
                                                        break;
                                                }
                                                break;
                                            }
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                                            {
                                                switch ((t_CommonDevUtilityNum)util_num)
                                                {
                                                    case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                                                        {
                                                            RelayDriverProps_t prop = new RelayDriverProps_t(util_num, prop_length, buff);
                                                            BlockUtilityPropertiesLst.Add(prop);
                                                            break;
                                                        }
                                                    default:
                                                        break;
                                                }
                                                break;
                                            }
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                                            {
                                                break;
                                            }
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                            {
                                                switch ((t_CommonDevUtilityNum)util_num)
                                                {
                                                    case t_CommonDevUtilityNum.U_ENUM_FPA_INDI:
                                                        {
                                                            FpaIndiDriverProps_t prop = new FpaIndiDriverProps_t(util_num, prop_length, buff);
                                                            BlockUtilityPropertiesLst.Add(prop);
                                                            break;
                                                        }
                                                    case t_CommonDevUtilityNum.U_ENUM_FPA_LCD:
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                break;
                                            }
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                                            {
                                                break;
                                            }
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                            {
                                                break;
                                            }
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                            {
                                                break;
                                            }
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                                            {
                                                break;
                                            }
                                        default:
                                            break;
                                    }

                                }
                                else
                                {
                                    // This break leaves the while loop, not a switch, so a record
                                    // that does not fit ends parsing with a true result.
                                    break;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Whatever was added to BlockUtilityPropertiesLst before the failure stays
                    // there.
                    result = false;
                }
                return result;
            }
        }

        /// <summary>
        /// Property record for the input voltage-control utility. Its payload holds one byte, the
        /// number of inputs under voltage control.
        /// </summary>
        public class InputForVolCntrlProps_t : UtilityProperties
        {
            /// <summary>
            /// Filled only when the payload length matches Length exactly.
            /// </summary>
            public t_input_vol_cntrl_properties InputForVolCntrl_prop;

            public bool is_parsed = false; //признак успешного разбора свойств

            //Создание экземпляра для парсинга
            public InputForVolCntrlProps_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                // Length keeps only the payload size, without the two record-header bytes.
                // Example: a record length of 3 gives a Length of 1.
                Length = (byte)(_length - 2);
                data = _data;

                is_parsed = TryParse();
            }

            /// <summary>
            /// The payload is read only when it exists and its length equals Length. Otherwise
            /// nothing is read and the method still returns true, so is_parsed alone does not show
            /// that the amount was read.
            /// </summary>
            public override bool TryParse()
            {
                bool result = true;
                // The first payload byte is taken as the input count; bytes beyond it are ignored.
                if (data != null && data.Length == Length)
                {
                    try
                    {
                        using (var stream = new MemoryStream(data))
                        {
                            InputForVolCntrl_prop = new t_input_vol_cntrl_properties();
                            InputForVolCntrl_prop.inputs_for_vol_cntrl_amnt = stream.MemStreamReadByte();
                        }
                    }
                    catch (Exception) { result = false; }
                }
                // result turns false only when the read throws.
                return result;
            }

            /// <summary>
            /// Builds the record as utility number, payload length, then the amount byte, in an
            /// array of Length + 2 bytes. The second byte is Length, the payload size, not the
            /// original record length that included the header.
            /// </summary>
            public override byte[] ToArray()
            {
                // Example: Length 1 gives a 3-byte array. With Length 0 the array has only 2
                // bytes, so copying the amount byte throws; the catch shows a message box and the
                // 2-byte array is returned.
                byte[] byteArr = new byte[Length + (sizeof(byte)) + (sizeof(byte))];
                int offset = 0;
                try
                {
                    // Each field is copied at the running offset, so the order of these steps
                    // fixes the byte layout.
                    byte[] temp = new byte[] { UtilityNum };
                    temp.CopyTo(byteArr, offset);
                    offset += temp.Length;

                    temp = new byte[] { Length };
                    temp.CopyTo(byteArr, offset);
                    offset += temp.Length;

                    // Any bytes after the amount stay zero when Length is greater than 1.
                    temp = new byte[] { InputForVolCntrl_prop.inputs_for_vol_cntrl_amnt };
                    temp.CopyTo(byteArr, offset);
                    offset += temp.Length;
                }
                catch
                {
                    // Errors are shown to the user instead of being rethrown, and the array built
                    // so far is still returned.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return byteArr;
            }

            /// <summary>
            /// Returns the payload length without the two record-header bytes.
            /// </summary>
            public int GetLength()
            {
                int length = Length;
                return length;
            }
        }
        public partial class InputForSelftestProps_t : UtilityProperties
        {
            /// <summary>
            /// Property record for the input self-test utility, built from one utility record and
            /// parsed at once in its constructor.
            /// </summary>
            public t_input_for_selftest_properties InputForSelftest_prop;

            public bool is_parsed = false; //признак успешного разбора свойств

            //Создание экземпляра для парсинга
            public InputForSelftestProps_t(byte _util_num, byte _length, byte[] _data)
            {
                // The utility number and raw payload are kept for TryParse to decode.
                UtilityNum = _util_num;
                // As with the other property records, Length is the record length minus its two
                // header bytes.
                Length = (byte)(_length - 2);
                data = _data;

                // Parsing runs at construction, so is_parsed is set before the object is added to
                // a property list.
                is_parsed = TryParse();
            }
        }
        #endregion
    }
}
