/*
 * Holds per-receiver settings for digital receivers (indexed from address 52) and HF receivers
 * (indexed from address 50), kept in separate arrays for each structure version. Most methods look
 * up the block's specific-settings version in DictBlockStructureVersion and work on the matching
 * array. After any field change, the element's crc is recomputed over its marshalled image minus
 * the trailing TRANSPORT_CRC_SIZE bytes. Digital settings can be compared against the read-back
 * (_rd) arrays or against the _wr snapshots made by SaveWrittenRxDgtlSettings, so that snapshot
 * must be taken before CompareRxDgtlStructsWrRd runs. HF data flows from received bytes into a
 * versioned transport struct and then into the shared intermediate dev_rx_hf_settings;
 * GetTransportStructFromIntermediateStruct rebuilds the transport struct from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using CommClassLib.Utils;
using static CommClassLib.Utils.CommonUtils;

namespace CommClassLib
{
    namespace Device
    {



        //! Вспомогательный класс реализующий логику работы устройства в целом
        public partial class Device_t
        {
            //! Адрес первого цифрового приемника
            private const int RX_DGTL_FIRST_ADDR = 52;

            //! Адрес первого ВЧ приемника
            private const int RX_HF_FIRST_ADDR = 50;


            //! Запись настроек включенных в t_rx_dgtl_settags
            public bool SetRxTxDgtlSettingsValue(byte _addr, enum_profile_exe_pa_identity enumViewDescriptor, int _index1, int _index2, object val)
            {
                // Stores one profile_exe_pa member of the digital receiver at _addr and then
                // refreshes that element's crc. The element index is _addr minus
                // RX_DGTL_FIRST_ADDR, so address 54 maps to element 2. The version is read without
                // a ContainsKey check, so _addr must be registered. res becomes true only when a
                // value of the accepted type was stored or a string parsed.
                bool res = false;
                if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_DIG_SPEC_VERSION)
                {
                    // Field writes need an existing array, an index inside it and a non-null
                    // reserve array in that element. Otherwise the switch is skipped and res stays
                    // false.
                    if (dev_rx_dgtl_v000_settings != null && (dev_rx_dgtl_v000_settings.Length > (_addr - RX_DGTL_FIRST_ADDR))
                        && dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].reserve != null)
                    {
                        switch (enumViewDescriptor)
                        {
                            case enum_profile_exe_pa_identity.DESC:
                                // Only a boxed byte matches here, so a boxed int such as 5 fails
                                // this test. Any type other than byte or string leaves res false.
                                if (val is byte)
                                {
                                    dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].profile_exe_pa.profile = (byte)val;
                                    res = true;
                                }
                                else if (val is string)
                                {
                                    // TryParse writes straight into the array element's field. For
                                    // example, "7" stores 7 and returns true, while "300" or "abc"
                                    // stores 0 and returns false.
                                    res = byte.TryParse((string)val,
                                                        out dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].profile_exe_pa.profile);
                                }
                                break;

                            case enum_profile_exe_pa_identity.BIT_MASK:
                                // The caller's array is assigned as is; this method does not check
                                // its length.
                                if (val is byte[])
                                {
                                    dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].profile_exe_pa.pa_bit_mask = (byte[])val;
                                    res = true;
                                }
                                break;

                            case enum_profile_exe_pa_identity.RESERVE:
                                if (val is byte[])
                                {
                                    dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].profile_exe_pa.reserve = (byte[])val;
                                    res = true;
                                }
                                break;
                        }
                    }

                    // The bounds test is repeated because the CRC step below also runs when the
                    // switch was skipped for a null reserve. A missing array or an index past its
                    // end returns here, before crc is touched.
                    if (dev_rx_dgtl_v000_settings == null || dev_rx_dgtl_v000_settings.Length <= (_addr - RX_DGTL_FIRST_ADDR))
                        return res;

                    // пересчет CRC
                    byte[] t_arr = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR]);
                    // Cutting off the last TRANSPORT_CRC_SIZE bytes keeps the crc's own bytes out
                    // of the calculation. The new crc then matches the current field values.
                    Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                    dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_DIG_SPEC_VERSION)
                {
                    if (dev_rx_dgtl_v001_settings == null || dev_rx_dgtl_v001_settings.Length <= (_addr - RX_DGTL_FIRST_ADDR))
                        return res;

                    // пересчет CRC
                    byte[] t_arr = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR]);
                    Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                    dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_DIG_SPEC_VERSION)
                {
                    // Uses the same dispatch as the v000 branch, applied to the v002 array and its
                    // profile_exe_pa members.
                    if (dev_rx_dgtl_v002_settings != null && (dev_rx_dgtl_v002_settings.Length > (_addr - RX_DGTL_FIRST_ADDR))
                        && dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].reserve != null)
                    {
                        switch (enumViewDescriptor)
                        {
                            case enum_profile_exe_pa_identity.DESC:
                                if (val is byte)
                                {
                                    dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].profile_exe_pa.profile = (byte)val;
                                    res = true;
                                }
                                else if (val is string)
                                {
                                    res = byte.TryParse((string)val,
                                                        out dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].profile_exe_pa.profile);
                                }
                                break;

                            case enum_profile_exe_pa_identity.BIT_MASK:
                                if (val is byte[])
                                {
                                    dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].profile_exe_pa.pa_bit_mask = (byte[])val;
                                    res = true;
                                }
                                break;

                            case enum_profile_exe_pa_identity.RESERVE:
                                if (val is byte[])
                                {
                                    dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].profile_exe_pa.reserve = (byte[])val;
                                    res = true;
                                }
                                break;
                        }
                    }

                    if (dev_rx_dgtl_v002_settings == null || dev_rx_dgtl_v002_settings.Length <= (_addr - RX_DGTL_FIRST_ADDR))
                        return res;

                    // set mstr_slv_conf to RX/TX CHANNEL for RX/TX DIGITAL CHANNELS
                    for (int ch_addr = 0; ch_addr < 2; ch_addr++)
                    {
                        // Channels 0 and 1 are both set to master on every call that reaches this
                        // point, whatever field was requested. This happens before the CRC
                        // refresh, so the new crc covers these values.
                        dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].rx_tx_dgtl.by_channel[ch_addr].mstr_slv_conf = t_d_ch_mstr_slv_conf.S_PDH_MSTR_SLV_CONF_MSTR;
                    }

                    // пересчет CRC
                    byte[] t_arr = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR]);
                    Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                    dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
                }



                // Returns false when no version branch matched, since res is then never assigned.
                return res;
            }





            //! Возвращает распределенный массив адресов рассогласовавших структур сравнения
            public List<byte> CompareRxDgtlStructs()
            {
                // Collects the addresses of digital RX/TX channel blocks whose working settings
                // differ from the read-back (_rd) copy, ignoring the CRC bytes. An empty list
                // means every compared block matched or none were found.
                List<byte> _list = new List<byte>();

                // Addresses come from the type and subtype registry. Those without a structure
                // version entry are skipped below.
                List<byte> addr_list = GetAllAddrByTypeAndSubtype(
                        CommClassLib.Utils.t_cbnt_ntwrk_dev_type.RXTX,
                        CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL);

                for (int addr_indx = 0; addr_indx < addr_list.Count; addr_indx++)
                {
                    // Only addresses with a registered version are compared, so unregistered ones
                    // never appear in the result.
                    if (DictBlockStructureVersion.ContainsKey(addr_list[addr_indx]))
                    {

                        // These placeholders remain when the version matches none of the three
                        // digital versions. Both then keep the same zero-filled content.
                        byte[] write_bytes_to_compare = new byte[3];
                        byte[] read_bytes_to_compare = new byte[3];

                        
                            if (DictBlockStructureVersion[addr_list[addr_indx]].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_DIG_SPEC_VERSION)
                            {
                                write_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[addr_list[addr_indx] - RX_DGTL_FIRST_ADDR]);
                                read_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings_rd[addr_list[addr_indx] - RX_DGTL_FIRST_ADDR]);
                            }
                            else if (DictBlockStructureVersion[addr_list[addr_indx]].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_DIG_SPEC_VERSION)
                            {
                                write_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[addr_list[addr_indx] - RX_DGTL_FIRST_ADDR]);
                                read_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings_rd[addr_list[addr_indx] - RX_DGTL_FIRST_ADDR]);
                            }
                            else if (DictBlockStructureVersion[addr_list[addr_indx]].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_DIG_SPEC_VERSION)
                            {
                                write_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[addr_list[addr_indx] - RX_DGTL_FIRST_ADDR]);
                                read_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings_rd[addr_list[addr_indx] - RX_DGTL_FIRST_ADDR]);
                            }

                        // Both images are trimmed by TRANSPORT_CRC_SIZE, so a difference only in
                        // the crc is not reported.
                        Array.Resize(ref write_bytes_to_compare, write_bytes_to_compare.Length - TRANSPORT_CRC_SIZE);
                        Array.Resize(ref read_bytes_to_compare, read_bytes_to_compare.Length - TRANSPORT_CRC_SIZE);

                        // A block counts as mismatched as soon as the two trimmed images differ in
                        // any byte or in length.
                        if (CommClassLib.Utils.CommonUtils.ByteArraysAreEqual(write_bytes_to_compare, read_bytes_to_compare) != true)
                        {
                            // Addresses are added in registry order, and each at most once per
                            // pass.
                            _list.Add(addr_list[addr_indx]);
                        }
                    }
                }
                return _list;
            }



            /// <summary>
            /// Returns true when the working element at _addr matches the snapshot taken by
            /// SaveWrittenRxDgtlSettings, ignoring CRC bytes; despite the local name, the second
            /// image comes from the _wr arrays. An unregistered address returns false.
            /// SaveWrittenRxDgtlSettings must have run first, so that the _wr array for the version
            /// exists.
            /// </summary>
            public bool CompareRxDgtlStructsWrRd(byte _addr)
            {
                bool _res = false;
                if (DictBlockStructureVersion.ContainsKey(_addr))
                {
                    byte[] write_bytes_to_compare = new byte[3];
                    byte[] read_bytes_to_compare = new byte[3];


                    if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_DIG_SPEC_VERSION)
                    {
                        write_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR]);
                        read_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings_wr[_addr - RX_DGTL_FIRST_ADDR]);
                    }
                    else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_DIG_SPEC_VERSION)
                    {
                        write_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR]);
                        read_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings_wr[_addr - RX_DGTL_FIRST_ADDR]);
                    }
                    else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_DIG_SPEC_VERSION)
                    {
                        write_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR]);
                        read_bytes_to_compare = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings_wr[_addr - RX_DGTL_FIRST_ADDR]);
                    }

                    // The crc bytes are trimmed as in CompareRxDgtlStructs, so only payload
                    // differences change the result.
                    Array.Resize(ref write_bytes_to_compare, write_bytes_to_compare.Length - TRANSPORT_CRC_SIZE);
                    Array.Resize(ref read_bytes_to_compare, read_bytes_to_compare.Length - TRANSPORT_CRC_SIZE);

                    if (CommClassLib.Utils.CommonUtils.ByteArraysAreEqual(write_bytes_to_compare, read_bytes_to_compare))
                    {
                        _res = true;
                    }
                }

                return _res;
            }




            /// <summary>
            /// True for a boxed 8-, 16-, 32- or 64-bit integer, signed or unsigned. Null, char,
            /// float, double and decimal all give false.
            /// </summary>
            public static bool ObjectTypeIsDigital(object obj)
            {
                bool _res = false;

                if (ObjectTypeIsDigitalSign(obj) || ObjectTypeIsDigitalNoSign(obj))
                {
                    _res = true;
                }

                return _res;
            }



            /// <summary>
            /// Matches int, short, sbyte and long by their exact runtime type, so a boxed byte or
            /// uint is left to ObjectTypeIsDigitalNoSign.
            /// </summary>
            public static bool ObjectTypeIsDigitalSign(object obj)
            {
                bool _res = false;

                if (obj is int
                       || obj is short
                       || obj is sbyte
                       || obj is long)
                {
                    _res = true;
                }

                return _res;
            }

            /// <summary>
            /// The unsigned counterpart: matches uint, ushort, byte and ulong.
            /// </summary>
            public static bool ObjectTypeIsDigitalNoSign(object obj)
            {
                bool _res = false;

                if (obj is uint
                    || obj is ushort
                    || obj is byte
                    || obj is ulong)
                {
                    _res = true;
                }

                return _res;
            }



            //! Сохранение записываемых настроек структуры rxtx_dgtl
            public void SaveWrittenRxDgtlSettings()
            {
                // Takes snapshots of all three digital arrays into their _wr fields, rebuilding
                // each element from its marshalled byte image. A null source array gives a null
                // snapshot. CompareRxDgtlStructsWrRd compares against these snapshots, so this
                // must run before it.
                dev_rx_dgtl_v000_settings_wr = dev_rx_dgtl_v000_settings == null ? null : Array.ConvertAll(dev_rx_dgtl_v000_settings, s => (t_rx_dgtl_settings_struct_v000)MarshallArrayToStruct(MarshallStructToArray(s), typeof(t_rx_dgtl_settings_struct_v000)));
                dev_rx_dgtl_v001_settings_wr = dev_rx_dgtl_v001_settings == null ? null : Array.ConvertAll(dev_rx_dgtl_v001_settings, s => (t_rx_dgtl_settings_struct_v001)MarshallArrayToStruct(MarshallStructToArray(s), typeof(t_rx_dgtl_settings_struct_v001)));
                dev_rx_dgtl_v002_settings_wr = dev_rx_dgtl_v002_settings == null ? null : Array.ConvertAll(dev_rx_dgtl_v002_settings, s => (t_rx_dgtl_settings_struct_v002)MarshallArrayToStruct(MarshallStructToArray(s), typeof(t_rx_dgtl_settings_struct_v002)));
            }




            /// <summary>
            /// Returns the stored marshalled image of the digital element at _addr, crc bytes
            /// included. An unknown version returns the one-byte placeholder. The version is read
            /// without a ContainsKey check.
            /// </summary>
            public byte[] GetRxDgtlSettingsArrayToSent(byte _addr)
            {
                byte[] _res = new byte[1];

                if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_DIG_SPEC_VERSION)
                {
                    _res = MarshallStructToArray(dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR]);
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_DIG_SPEC_VERSION)
                {
                    _res = MarshallStructToArray(dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR]);
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_DIG_SPEC_VERSION)
                {
                    _res = MarshallStructToArray(dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR]);
                }
                return _res;
            }




            /// <summary>
            /// Replaces the whole element, taking its crc from val unchanged. val must be a boxed
            /// struct of exactly the version's type, or the unboxing cast throws
            /// InvalidCastException. Unregistered addresses are ignored.
            /// </summary>
            public void SetRxDgtlSettingsObj(byte _addr, object val)
            {
                if (DictBlockStructureVersion.ContainsKey(_addr))
                {
                    if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_DIG_SPEC_VERSION)
                    {
                         dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR] = (t_rx_dgtl_settings_struct_v000)val;
                    }
                    else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_DIG_SPEC_VERSION)
                    {
                        dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR] = (t_rx_dgtl_settings_struct_v001)val;
                    }
                    else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_DIG_SPEC_VERSION)
                    {
                        dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR] = (t_rx_dgtl_settings_struct_v002)val;
                    }
                }
            }


            /// <summary>
            /// Returns a boxed copy of the element, so changes to it reach the array only through
            /// SetRxDgtlSettingsObj. An unregistered address or unknown version yields a one-byte
            /// byte[] placeholder, which callers can detect by its type.
            /// </summary>
            public object GetRxDgtlSettingsObj(byte _addr)
            {
                object _obj = new byte[1];

                if (DictBlockStructureVersion.ContainsKey(_addr))
                {
                    if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_DIG_SPEC_VERSION)
                    {
                        _obj = dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR];
                    }
                    else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_DIG_SPEC_VERSION)
                    {
                        _obj = dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR];
                    }
                    else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_DIG_SPEC_VERSION)
                    {
                        _obj = dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR];
                    }
                }
                return _obj;
            }






            /// <summary>
            /// Writes global_alrm_sett into the element for the block's version, then refreshes crc
            /// over the image without its last TRANSPORT_CRC_SIZE bytes. An unknown version leaves
            /// the arrays unchanged.
            /// </summary>
            public void SetRxDgtlSetGlobalAlarmSettings(byte _addr, uint _global_alrm_sett)
            {
                if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_DIG_SPEC_VERSION)
                {
                    dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].global_alrm_sett = _global_alrm_sett;

                    // пересчет CRC
                    byte[] t_arr = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR]);
                    Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                    dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_DIG_SPEC_VERSION)
                {
                    dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR].global_alrm_sett = _global_alrm_sett;

                    // пересчет CRC
                    byte[] t_arr = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR]);
                    Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                    dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_DIG_SPEC_VERSION)
                {
                    dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].global_alrm_sett = _global_alrm_sett;

                    // пересчет CRC
                    byte[] t_arr = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR]);
                    Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                    dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
                }
            }


            /// <summary>
            /// Follows the same pattern as SetRxDgtlSetGlobalAlarmSettings, but for
            /// cmds_process_scenario: the field is written first, then the crc is refreshed so it
            /// covers the new value.
            /// </summary>
            public void SetRxDgtlSetCmdProcessScenario(byte _addr, byte _cmd_process_scenario)
            {
                if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_DIG_SPEC_VERSION)
                {
                    dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].cmds_process_scenario = _cmd_process_scenario;

                    // пересчет CRC
                    byte[] t_arr = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR]);
                    Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                    dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_DIG_SPEC_VERSION)
                {
                    dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR].cmds_process_scenario = _cmd_process_scenario;

                    // пересчет CRC
                    byte[] t_arr = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR]);
                    Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                    dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_DIG_SPEC_VERSION)
                {
                    dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].cmds_process_scenario = _cmd_process_scenario;

                    // пересчет CRC
                    byte[] t_arr = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR]);
                    Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                    dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
                }
            }



            /// <summary>
            /// Reads global_alrm_sett from the array for the version. It returns 0 for an unknown
            /// version, which looks the same as a stored 0.
            /// </summary>
            public uint GetRxDgtlSetGlobalAlarmSettings(byte _addr)
            {
                if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_DIG_SPEC_VERSION)
                {
                    return dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].global_alrm_sett;
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_DIG_SPEC_VERSION)
                {
                    return dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR].global_alrm_sett;
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_DIG_SPEC_VERSION)
                {
                    return dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].global_alrm_sett;
                }
                return 0;
            }


            /// <summary>
            /// Reads cmds_process_scenario in the same way. An unknown version returns 0.
            /// </summary>
            public byte GetRxDgtlSetCmdProcessScenario(byte _addr)
            {
                if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_DIG_SPEC_VERSION)
                {
                    return dev_rx_dgtl_v000_settings[_addr - RX_DGTL_FIRST_ADDR].cmds_process_scenario;
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_DIG_SPEC_VERSION)
                {
                    return dev_rx_dgtl_v001_settings[_addr - RX_DGTL_FIRST_ADDR].cmds_process_scenario;
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_DIG_SPEC_VERSION)
                {
                    return dev_rx_dgtl_v002_settings[_addr - RX_DGTL_FIRST_ADDR].cmds_process_scenario;
                }
                return 0;
            }


            //! Получение настроек включенных в t_rxtx_dgtl_settings шкурура которые предназорначены для просмотра пользователем
            public object GetSettingsValue(object enumViewDescriptor)
            {
                // Ignores enumViewDescriptor and always returns FIELD_NOT_SUPPORTED.
                return FIELD_NOT_SUPPORTED;
            }








            //! Установка массива настройки устройства для byte[] и его проверка
            /*! Отдельная функция, так как даташит не уточняет как проверять ответ на запрос */
            public void SetRxHfSettingsStruct(byte _addr, byte[] _data)
            {
                // Decodes _data received for the HF receiver at _addr into both the working
                // versioned array and its read-back (_rd) copy. It then converts the working
                // element into the intermediate dev_rx_hf_settings. Nothing happens when
                // IsStructureVersion_SpecificSettingsVerEqual(_addr) returns false.
                if (IsStructureVersion_SpecificSettingsVerEqual(_addr))
                {
                    // The difference is cast to byte before widening, so address 50 gives index 0
                    // and 53 gives index 3.
                    int _index = (byte)(_addr - RX_HF_FIRST_ADDR);

                    if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_RXHF_SPEC_VERSION)
                    {
                        dev_rx_hf_v000_settings[_index] = (t_rx_hf_settings_struct_v000)CommonUtils.MarshallArrayToStruct(
                                                                                _data,
                                                                                typeof(t_rx_hf_settings_struct_v000));

                        // The _rd element is decoded from _data separately rather than assigned
                        // from the working element.
                        dev_rx_hf_v000_settings_rd[_index] = (t_rx_hf_settings_struct_v000)CommonUtils.MarshallArrayToStruct(
                                                                                        _data,
                                                                                        typeof(t_rx_hf_settings_struct_v000));

                        // The compiler picks the SetIntermediateRxHfStruct overload from the
                        // argument's type, so each version gets its own conversion into the
                        // intermediate form.
                        SetIntermediateRxHfStruct(dev_rx_hf_v000_settings[_index], _index);
                    }

                    else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_RXHF_SPEC_VERSION)
                    {
                        dev_rx_hf_v001_settings[_index] = (t_rx_hf_settings_struct_v001)CommonUtils.MarshallArrayToStruct(
                                                                                            _data,
                                                                                            typeof(t_rx_hf_settings_struct_v001));

                        dev_rx_hf_v001_settings_rd[_index] = (t_rx_hf_settings_struct_v001)CommonUtils.MarshallArrayToStruct(
                                                                                            _data,
                                                                                            typeof(t_rx_hf_settings_struct_v001));

                        SetIntermediateRxHfStruct(dev_rx_hf_v001_settings[_index], _index);
                    }

                    else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_RXHF_SPEC_VERSION)
                    {
                        dev_rx_hf_v002_settings[_index] = (t_rx_hf_settings_struct_v002)CommonUtils.MarshallArrayToStruct(
                                                                                            _data,
                                                                                            typeof(t_rx_hf_settings_struct_v002));

                        dev_rx_hf_v002_settings_rd[_index] = (t_rx_hf_settings_struct_v002)CommonUtils.MarshallArrayToStruct(
                                                                                            _data,
                                                                                            typeof(t_rx_hf_settings_struct_v002));

                        SetIntermediateRxHfStruct(dev_rx_hf_v002_settings[_index], _index);
                    }

                }
            }







            //! Формирование транспортной структуры из промежуточной
            public void GetTransportStructFromIntermediateStruct(byte _addr)
            {
                // Does the reverse of SetRxHfSettingsStruct: it rebuilds the versioned transport
                // element at _addr from dev_rx_hf_settings and refreshes its crc. It uses the same
                // version guard and the same index rule as SetRxHfSettingsStruct.
                if (IsStructureVersion_SpecificSettingsVerEqual(_addr))
                {
                    int _index = (byte)(_addr - RX_HF_FIRST_ADDR);

                    if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_000_RXHF_SPEC_VERSION)
                    {
                        GetTransportStructV000FromIntermediateStruct(_index);
                    }
                    else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_001_RXHF_SPEC_VERSION)
                    {
                        GetTransportStructV001FromIntermediateStruct(_index);
                    }
                    else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (byte)StructuresVersion.TYPE_002_RXHF_SPEC_VERSION)
                    {
                        GetTransportStructV002FromIntermediateStruct(_index);
                    }
                }
            }




            //! Получение массива настроек программируемых параметров устройства
            /*! Отдельный метод, так как даташит не уточняет как проверять ответ на запрос */
            private void GetTransportStructV000FromIntermediateStruct(int index)
            {
                // Copies the intermediate into the v000 element one field at a time, because the
                // layouts differ. Members of the v000 element that are not assigned here keep
                // their previous values until the crc is recomputed at the end.
                dev_rx_hf_v000_settings[index].cmds_process_scenario = dev_rx_hf_settings[index].cmds_process_scenario;
                dev_rx_hf_v000_settings[index].dev_version = dev_rx_hf_settings[index].dev_version;
                dev_rx_hf_v000_settings[index].global_alrm_sett = dev_rx_hf_settings[index].global_alrm_sett;
                dev_rx_hf_v000_settings[index].reserve = dev_rx_hf_settings[index].reserve;

                dev_rx_hf_v000_settings[index].rx_tx_hf.ch_type = dev_rx_hf_settings[index].rx_tx_hf.ch_type;
                dev_rx_hf_v000_settings[index].rx_tx_hf.tx_com_prio = dev_rx_hf_settings[index].rx_tx_hf.tx_com_prio;
                dev_rx_hf_v000_settings[index].rx_tx_hf.frequency_tx = dev_rx_hf_settings[index].rx_tx_hf.frequency_tx;
                dev_rx_hf_v000_settings[index].rx_tx_hf.frequency_rx = dev_rx_hf_settings[index].rx_tx_hf.frequency_rx;
                dev_rx_hf_v000_settings[index].rx_tx_hf.guard_treshold = dev_rx_hf_settings[index].rx_tx_hf.guard_treshold;
                dev_rx_hf_v000_settings[index].rx_tx_hf.tx_com_flags_drtn = dev_rx_hf_settings[index].rx_tx_hf.tx_com_flags_drtn;
                dev_rx_hf_v000_settings[index].rx_tx_hf.transmission_level = dev_rx_hf_settings[index].rx_tx_hf.transmission_level;
                dev_rx_hf_v000_settings[index].rx_tx_hf.frequency_plan_num = dev_rx_hf_settings[index].rx_tx_hf.frequency_plan_num;
                dev_rx_hf_v000_settings[index].rx_tx_hf.ch_type = dev_rx_hf_settings[index].rx_tx_hf.ch_type;

                // The names differ between layouts: guard_margin_warn maps to guard_margin and
                // guard_margin_fault maps to permssbl_guard_margin_drop. The reverse mapping is in
                // the v000 SetIntermediateRxHfStruct overload.
                dev_rx_hf_v000_settings[index].rx_tx_hf.guard_margin = dev_rx_hf_settings[index].rx_tx_hf.guard_margin_warn;
                dev_rx_hf_v000_settings[index].rx_tx_hf.permssbl_guard_margin_drop = dev_rx_hf_settings[index].rx_tx_hf.guard_margin_fault;
                dev_rx_hf_v000_settings[index].rx_tx_hf.rx_guard_pow_sense_lvl = dev_rx_hf_settings[index].rx_tx_hf.rx_guard_pow_sense_lvl;
                dev_rx_hf_v000_settings[index].rx_tx_hf.rx_prg_att = dev_rx_hf_settings[index].rx_tx_hf.rx_prg_att;

                // The DSP block types differ, so the intermediate block's marshalled bytes are
                // read back as s_ex1_dsp_settings_v000.
                byte[] _temp_arr = MarshallStructToArray(dev_rx_hf_settings[index].rx_tx_hf.ex1_dsp_settings);
                dev_rx_hf_v000_settings[index].rx_tx_hf.ex1_dsp_settings = (s_ex1_dsp_settings_v000)MarshallArrayToStruct(
                                                                                _temp_arr,
                                                                                typeof(s_ex1_dsp_settings_v000));

                // The crc is computed last so that it covers every copied field.
                byte[] t_arr = MarshallStructToArray(dev_rx_hf_v000_settings[index]);
                Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                dev_rx_hf_v000_settings[index].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
            }

            private void GetTransportStructV001FromIntermediateStruct(int index)
            {
                // The code treats the v001 image as the intermediate image with the profile_exe_pa
                // block, which follows the first two bytes, cut out. The new array is shorter by
                // that block's marshalled size.
                byte[] _temp_arr_1 = MarshallStructToArray(dev_rx_hf_settings[index]);
                byte[] _temp_arr_2 = new byte[_temp_arr_1.Length
                                            - Marshal.SizeOf(dev_rx_hf_settings[index].profile_exe_pa)];

                // Копировать массив _temp_arr_1 в массив _temp_arr_2, пропуская профиль ПА после первых двух байт
                Array.Copy(_temp_arr_1, _temp_arr_2, 2);
                // Example: with a 100-byte intermediate image and a 10-byte profile, bytes 0–1 are
                // copied as is, and source bytes 12–99 fill target bytes 2–89, giving 90 bytes.
                Array.Copy(_temp_arr_1,
                            2 + Marshal.SizeOf(dev_rx_hf_settings[index].profile_exe_pa),
                            _temp_arr_2,
                            2,
                            _temp_arr_2.Length - 2);

                // The copied bytes include the intermediate's old crc bytes, so the crc is
                // recomputed right after.
                dev_rx_hf_v001_settings[index] = (t_rx_hf_settings_struct_v001)MarshallArrayToStruct(
                                                                                _temp_arr_2,
                                                                                typeof(t_rx_hf_settings_struct_v001));

                byte[] t_arr = MarshallStructToArray(dev_rx_hf_v001_settings[index]);
                Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                dev_rx_hf_v001_settings[index].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
            }


            private void GetTransportStructV002FromIntermediateStruct(int index)
            {
                // The intermediate image is read directly as v002, byte for byte, and then the crc
                // is refreshed over the new content.
                byte[] _temp_arr = MarshallStructToArray(dev_rx_hf_settings[index]);
                dev_rx_hf_v002_settings[index] = (t_rx_hf_settings_struct_v002)MarshallArrayToStruct(
                                                                                _temp_arr,
                                                                                typeof(t_rx_hf_settings_struct_v002));

                byte[] t_arr = MarshallStructToArray(dev_rx_hf_v002_settings[index]);
                Array.Resize(ref t_arr, t_arr.Length - TRANSPORT_CRC_SIZE);
                dev_rx_hf_v002_settings[index].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(t_arr, t_arr.Length);
            }







            /// <summary>
            /// Fills the intermediate from a v000 element one field at a time. Intermediate members
            /// with no v000 counterpart, such as profile_exe_pa, keep whatever they held before.
            /// </summary>
            private void SetIntermediateRxHfStruct(t_rx_hf_settings_struct_v000 source, int index)
            {
                // * ---- Преобразование первого порядка, без преобразования dsp-блоков ----
                dev_rx_hf_settings[index].cmds_process_scenario = source.cmds_process_scenario;
                dev_rx_hf_settings[index].dev_version = source.dev_version;
                dev_rx_hf_settings[index].global_alrm_sett = source.global_alrm_sett;
                dev_rx_hf_settings[index].reserve = source.reserve;

                dev_rx_hf_settings[index].rx_tx_hf.ch_type = source.rx_tx_hf.ch_type;
                dev_rx_hf_settings[index].rx_tx_hf.tx_com_prio = source.rx_tx_hf.tx_com_prio;
                dev_rx_hf_settings[index].rx_tx_hf.frequency_tx = source.rx_tx_hf.frequency_tx;
                dev_rx_hf_settings[index].rx_tx_hf.frequency_rx = source.rx_tx_hf.frequency_rx;
                dev_rx_hf_settings[index].rx_tx_hf.guard_treshold = source.rx_tx_hf.guard_treshold;
                dev_rx_hf_settings[index].rx_tx_hf.tx_com_flags_drtn = source.rx_tx_hf.tx_com_flags_drtn;
                dev_rx_hf_settings[index].rx_tx_hf.transmission_level = source.rx_tx_hf.transmission_level;
                dev_rx_hf_settings[index].rx_tx_hf.frequency_plan_num = source.rx_tx_hf.frequency_plan_num;
                dev_rx_hf_settings[index].rx_tx_hf.ch_type = source.rx_tx_hf.ch_type;

                // Here guard_margin becomes guard_margin_warn and permssbl_guard_margin_drop
                // becomes guard_margin_fault, the reverse of the v000 transport conversion.
                dev_rx_hf_settings[index].rx_tx_hf.guard_margin_warn = source.rx_tx_hf.guard_margin;
                dev_rx_hf_settings[index].rx_tx_hf.guard_margin_fault = source.rx_tx_hf.permssbl_guard_margin_drop;
                dev_rx_hf_settings[index].rx_tx_hf.rx_guard_pow_sense_lvl = source.rx_tx_hf.rx_guard_pow_sense_lvl;
                dev_rx_hf_settings[index].rx_tx_hf.rx_prg_att = source.rx_tx_hf.rx_prg_att;

                // * ---- Преобразование второго порядка с dsp-блоком (v000 -> промежуточный) ----
                byte[] _temp_arr = MarshallStructToArray(source.rx_tx_hf.ex1_dsp_settings);

                // The v000 DSP block's bytes are read back in the intermediate DSP layout.
                dev_rx_hf_settings[index].rx_tx_hf.ex1_dsp_settings = (s_ex1_dsp_settings)MarshallArrayToStruct(
                                                                            _temp_arr,
                                                                            typeof(s_ex1_dsp_settings));
            }


            /// <summary>
            /// Makes room for a profile_exe_pa block after the first two bytes, as the inverse of
            /// the v001 transport conversion. Example: a 90-byte v001 image and a 10-byte profile
            /// give 100 bytes; source 0–1 go to 0–1, source 2–89 go to 12–99, and bytes 2–11 stay
            /// zero, so the profile reads back zero-filled.
            /// </summary>
            private void SetIntermediateRxHfStruct(t_rx_hf_settings_struct_v001 source, int index)
            {
                byte[] _temp_arr_1 = MarshallStructToArray(source);
                byte[] _temp_arr_2 = new byte[_temp_arr_1.Length
                                            + Marshal.SizeOf(dev_rx_hf_settings[index].profile_exe_pa)];

                // Копировать массив _temp_arr_1 в массив _temp_arr_2, оставляя место для профиля ПА после первых двух байт
                Array.Copy(_temp_arr_1, _temp_arr_2, 2);
                Array.Copy(_temp_arr_1,
                            2,
                            _temp_arr_2,
                            2 + Marshal.SizeOf(dev_rx_hf_settings[index].profile_exe_pa),
                            _temp_arr_1.Length - 2);

                // Преобразовать в пром. структуру
                dev_rx_hf_settings[index] = (t_rxtx_hf_settings_struct)MarshallArrayToStruct(
                                                                                _temp_arr_2,
                                                                                typeof(t_rxtx_hf_settings_struct));
            }

            /// <summary>
            /// A v002 element is read as the intermediate by reinterpreting its byte image
            /// directly, with no bytes inserted or removed.
            /// </summary>
            private void SetIntermediateRxHfStruct(t_rx_hf_settings_struct_v002 source, int index)
            {
                byte[] _temp_arr = MarshallStructToArray(source);
                // The whole intermediate element is replaced, unlike the v000 overload, so none of
                // its earlier content remains.
                dev_rx_hf_settings[index] = (t_rxtx_hf_settings_struct)MarshallArrayToStruct(
                                                                                _temp_arr,
                                                                                typeof(t_rxtx_hf_settings_struct));
            }

        }
    }
}
