/*
 * Applies one edited field value to the in-memory settings record of the RX/TX digital unit at a
 * given address, then recomputes that record's CRC16. The field is named by an
 * enum_rxtx_dgtl_settings_identity and the value arrives as a loosely typed object. The address
 * becomes an index into one of three per-layout arrays (v000, v001, v002), and the layout is
 * picked by the version number DictBlockStructureVersion reports for that address. Each branch
 * takes val in its native type, parses it from a string with TryParse, or maps display strings and
 * checkbox arrays onto enum values and bit masks. Afterwards the v01 and v02 branches force both
 * channels to master mode. Every branch then marshals the record and stores a CRC over all bytes
 * except the trailing crc field, whether or not the value was accepted.
 */
using System;

namespace CommClassLib.Device
{
public partial class Device_t
{
    #region NS2 RX...TX

    /// <summary>
    /// Numbering of the settings layouts. Each value is compared with GetSpecificSettingsVer() for
    /// the address and picks whether the dev_rx_dgtl_v000, v001 or v002 array is worked on. A
    /// version outside 0..2 matches no branch, and the setter returns false without changing
    /// anything.
    /// </summary>
    public enum enum_version_version_struct_rx_dgtl_id
    {
        /// <summary>
        /// In layout 0 the setter can change only dev_version, location_in_cbnt,
        /// rx_tx_dgtl.channels_types and reserve.
        /// </summary>
        t_rx_dgtl_settings_struct_v00 = 0,
        /// <summary>
        /// Layouts 1 and 2 expose per-channel by_channel records, and the setter handles the same
        /// set of identities for both.
        /// </summary>
        t_rx_dgtl_settings_struct_v01 = 1,
        t_rx_dgtl_settings_struct_v02 = 2
    } // enum_version_version_struct_rx_dgtl_id

    /// <summary>
    /// Returns true only when val had an accepted type and, for strings, parsed or matched a known
    /// display string. False covers an unknown layout, a missing array, an out-of-range index, a
    /// null reserve, an unhandled identity and a rejected value. _index1 picks the channel (the
    /// channels_types entry in layout 0) and _index2 the allwd2exe_com word; neither is
    /// range-checked here. Example: layout 1, RELAYING_MASK, _index1 = 1, val = {true,false,true}
    /// gives relaying_mask 5 on channel 1, master mode on channels 0 and 1, a fresh crc, and true.
    /// </summary>
    public bool SetRxTxDgtlSettingsValue(byte _addr, enum_rxtx_dgtl_settings_identity enumViewDescriptor, int _index1, int _index2, object val)
    {
        // Stays false unless a case below accepts val; the master-mode and CRC steps never change
        // it.
        bool ret = false;
        // The array index is the address minus EVENT_MM_KEY_DESELECTED_BY_TIMEOUT, cast to byte.
        // An address below that constant wraps modulo 256 instead of going negative, and the
        // Length checks below are the only bound on the result.
        byte i = (byte)(_addr - EVENT_MM_KEY_DESELECTED_BY_TIMEOUT); // overall GlobalSettings Array subtraction
        // GetSpecificSettingsVer() is called again for each branch test; the layout number must be
        // 0, 1 or 2 for anything to be written.
        if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (int)enum_version_version_struct_rx_dgtl_id.t_rx_dgtl_settings_struct_v00)
        {
            // The switch runs only when the array exists, the index is in range and the element's
            // reserve is non-null. If reserve is null the switch is skipped and ret stays false,
            // but the CRC step below still runs.
            if ((dev_rx_dgtl_v000_settings != null) && (dev_rx_dgtl_v000_settings.Length > i) && (dev_rx_dgtl_v000_settings[i].reserve != null))
            {
                // Each case accepts val only in the listed types. A boxed value of another numeric
                // type, such as an int 5 for DEV_VERSION, matches neither is-test and leaves ret
                // false.
                switch (enumViewDescriptor)
                {
                    // A string goes through UInt16.TryParse straight into the field. On a failed
                    // parse, such as "70000" or "abc", TryParse writes 0 into dev_version and
                    // returns false, so the old value is lost and the CRC below covers the 0.
                    case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                        if (val is ushort)
                        {
                            dev_rx_dgtl_v000_settings[i].dev_version = (ushort)val;
                            ret = true;
                        }
                        else if (val is string)
                            ret = UInt16.TryParse((string)val, out dev_rx_dgtl_v000_settings[i].dev_version);
                        break;
                    // Location takes a byte or a string in 0..255. As with DEV_VERSION, a string
                    // that fails to parse leaves location_in_cbnt at 0 and returns false.
                    case enum_rxtx_dgtl_settings_identity.LOCATION:
                        if (val is byte)
                        {
                            dev_rx_dgtl_v000_settings[i].location_in_cbnt = (byte)val;
                            ret = true;
                        }
                        else if (val is string)
                            ret = Byte.TryParse((string)val, out dev_rx_dgtl_v000_settings[i].location_in_cbnt);
                        break;
                    // Layout 0 keeps channel types as a raw byte per channel in
                    // rx_tx_dgtl.channels_types, indexed by _index1, not as the enum values used
                    // by layouts 1 and 2. Any byte is stored without a check.
                    case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                        if (val is byte)
                        {
                            dev_rx_dgtl_v000_settings[i].rx_tx_dgtl.channels_types[_index1] = (byte)val;
                            ret = true;
                        }
                        else if (val is string)
                            ret = Byte.TryParse((string)val, out dev_rx_dgtl_v000_settings[i].rx_tx_dgtl.channels_types[_index1]);
                        break;
                    // The caller's byte array is stored by reference and its length is not
                    // checked. A null val fails the is byte[] test, so reserve cannot be cleared
                    // through this case.
                    case enum_rxtx_dgtl_settings_identity.RESERVE:
                        if (val is byte[])
                        {
                            dev_rx_dgtl_v000_settings[i].reserve = (byte[])val;
                            ret = true;
                        }
                        break;
                    // Identities layout 0 does not handle, such as RELAYING_MASK, land here with
                    // ret false, yet the CRC below is still recomputed.
                    default: break;
                } // switch (enumViewDescriptor)
            } // if ((dev_rx_dgtl_settings != null) && (dev_rx_dgtl_settings.Length > i) && (dev_rx_dgtl_settings[i].reserve != null))

            // This check repeats the array and index bounds but not the reserve test, so it
            // returns early only when there is no element to checksum.
            if ((dev_rx_dgtl_v000_settings == null) || (dev_rx_dgtl_v000_settings.Length <= i))
                return ret;
            // Serialises the element with MarshallStructToArray; the trailing two bytes of that
            // output are treated as the crc field.
            byte[] raw_settings_array = CommClassLib.Utils.CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[i]);
            // Drops the trailing two bytes, the size of the ushort crc, so the checksum covers
            // every byte before them. For a 64-byte output the CRC is taken over bytes 0..61.
            Array.Resize(ref raw_settings_array, raw_settings_array.Length - 2 /* crc operand - sizesof( _received_data_buffer[0]) */);
            // CRC16ArrTable's result is narrowed to ushort and written back into the array
            // element. This must follow every field change above, or the stored crc would not
            // match the record.
            dev_rx_dgtl_v000_settings[i].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(raw_settings_array, raw_settings_array.Length);
        }
        else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (int)enum_version_version_struct_rx_dgtl_id.t_rx_dgtl_settings_struct_v01)
        {
            // Same guard as layout 0: array present, index in range, reserve non-null. Every write
            // in this branch changes dev_rx_dgtl_v001_settings[i] in place through the array
            // element.
            if ((dev_rx_dgtl_v001_settings != null) && (dev_rx_dgtl_v001_settings.Length > i) && (dev_rx_dgtl_v001_settings[i].reserve != null))
            {
                switch (enumViewDescriptor)
                {
                    // Version and location follow the layout-0 rules, including TryParse writing 0
                    // when a string is rejected.
                    case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                        if (val is ushort)
                        {
                            dev_rx_dgtl_v001_settings[i].dev_version = (ushort)val;
                            ret = true;
                        }
                        else if (val is string)
                            ret = UInt16.TryParse((string)val, out dev_rx_dgtl_v001_settings[i].dev_version);
                        break;
                    case enum_rxtx_dgtl_settings_identity.LOCATION:
                        if (val is byte)
                        {
                            dev_rx_dgtl_v001_settings[i].location_in_cbnt = (byte)val;
                            ret = true;
                        }
                        else if (val is string)
                            ret = Byte.TryParse((string)val, out dev_rx_dgtl_v001_settings[i].location_in_cbnt);
                        break;
                    // Rebuilds relaying_mask from scratch: it is zeroed, then bit j is set for
                    // each true entry. Example: {true,false,true,true} gives 1+4+8 = 13. An empty
                    // array yields 0 and still returns true. With 1ul the shift count is taken
                    // modulo 64, so only the first 64 entries land on distinct bits.
                    case enum_rxtx_dgtl_settings_identity.RELAYING_MASK:
                        if (val is bool[])
                        {
                            bool[] check_boxes = (bool[])val;
                            // Zeroing first means an unchecked box clears its bit instead of
                            // leaving an old one set.
                            dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask = 0;
                            for (int j = 0; j < check_boxes.Length; j++)
                            {
                                if (check_boxes[j])
                                    dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask |= 1ul << j;
                            }
                            ret = true;
                        }
                        break;
                    // Bit 7 (0x80) of relaying_dir is the flag this identity controls; bits 0..6
                    // hold the direction set through TRANSL_DIR. The flag is cleared first and set
                    // again only for true. Example: 0x02 with true gives 0x82, and 0x82 with false
                    // gives 0x02, with the direction untouched.
                    case enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD:
                        if (val is bool)
                        {
                            byte byte_bool_value = dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir;
                            dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)(byte_bool_value & 0x7F);
                            if ((bool)val)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)
                                    (dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir | 0x80);
                            }
                            ret = true;
                        }
                        break;
                    // Rewrites the low bits of relaying_dir to 0, 1 or 2 for the NONE, CH1 and CH2
                    // display strings while keeping bit 7, which SHOW_RETRANSL_CMD owns. Example:
                    // 0x81 with the CH2 string gives 0x82. Any other string leaves the byte
                    // unchanged and ret false.
                    case enum_rxtx_dgtl_settings_identity.TRANSL_DIR:
                        if (val is string)
                        {
                            // Snapshot of the current byte, so each branch below can carry its bit
                            // 7 over.
                            byte byte_trnsl_dir_value = dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir;
                            if ((string)val == DGTL_RX_TRANSL_DIR_NONE)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((byte_trnsl_dir_value & 0x80) | 0);
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_TRANSL_DIR_CH1)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((byte_trnsl_dir_value & 0x80) | 1);
                                ret = true;
                            }
                            if ((string)val == DGTL_RX_TRANSL_DIR_CH2)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((byte_trnsl_dir_value & 0x80) | 2);
                                ret = true;
                            }                            
                        }
                        break;
                    // Receive own-use mask for the channel, rebuilt from the checkbox array with
                    // the same zero-then-set rule as relaying_mask.
                    case enum_rxtx_dgtl_settings_identity.RX_OWN_USE:
                        if (val is bool[])
                        {
                            bool[] check_boxes = (bool[])val;
                            dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.rx_own_use_mask = 0;
                            for (int j = 0; j < check_boxes.Length; j++)
                            {
                                if (check_boxes[j])
                                    dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.rx_own_use_mask |= 1ul << j;
                            }
                            ret = true;
                        }
                        break;
                    // Transmit own-use mask built the same way. The three masks are separate
                    // fields, so setting one never changes the others.
                    case enum_rxtx_dgtl_settings_identity.TX_OWN_USE:
                        if (val is bool[])
                        {
                            bool[] check_boxes = (bool[])val;
                            dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.tx_own_use_mask = 0;
                            for (int j = 0; j < check_boxes.Length; j++)
                            {
                                if (check_boxes[j])
                                    dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.tx_own_use_mask |= 1ul << j;
                            }
                            ret = true;
                        }
                        break;
                    // Signed shift in -128..127. A string such as "-5" parses to -5, while "200"
                    // fails, writes 0 and returns false.
                    case enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT:
                        if (val is sbyte)
                        {
                            dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_shift = (sbyte)val;
                            ret = true;
                        }
                        else if (val is string)
                        {
                            ret = sbyte.TryParse((string)val, out dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_shift);
                        }
                        break;
                    // Channel type is chosen by exact, case-sensitive comparison with the
                    // DGTL_RX_CHN_TYPE_* display strings; the TRANSL_OFF string maps to
                    // CH_DISABLED. A string that matches none leaves channel_type unchanged.
                    case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                        if (val is string)
                        {
                            if ((string)val == DGTL_RX_CHN_TYPE_TRANSL_OFF/*CH_DISABLED*/)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_DISABLED;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CHN_TYPE_RX/*CH_RX*/)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_RX;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CHN_TYPE_TX/*CH_TX*/)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_TX;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CHN_TYPE_RXTX/*CH_RX_TX*/)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_RX_TX;
                                ret = true;
                            }
                        }
                        break;
                    // Protocol is chosen the same way from the DGTL_RX_PROTO_STR_* strings. The
                    // fourth string maps to DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO and is still
                    // stored only on the channel given by _index1.
                    case enum_rxtx_dgtl_settings_identity.CHN_PROTO:
                        if (val is string)
                        {
                            if ((string)val == DGTL_RX_PROTO_STR_CEDAR1DOCL_PROTO/*DGTL_CH_CEDAR1OCL_PROTO*/)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_PROTO_STR_CEDAR2DOCL_PROTO/*DGTL_CH_CEDAR2OCL_PROTO*/)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_PROTO_STR_FRAMER_PROTO/*DGTL_CH_FRAMER_PROTO*/)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_FRAMER_PROTO;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_PROTO_STR_CH1CEDAR1DOCL_CH2FRAMER_PROTO/*DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO*/)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO;
                                ret = true;
                            }
                        }
                        break;
                    // Line coding comes from the HDB3, AMI, CMI or NRZ strings. A non-string val,
                    // even a t_d_ch_coding_types value, is rejected.
                    case enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE:
                        if (val is string)
                        {
                            if ((string)val == DGTL_RX_CODING_STR_HDB3)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CODING_STR_AMI)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CODING_STR_CMI)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CODING_STR_NRZ)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ;
                                ret = true;
                            }
                        }
                        break;
                    // Line type: only the cooper and optic strings are recognised; anything else
                    // keeps the previous line_type.
                    case enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                        if (val is string)
                        {
                            if ((string)val == DGTL_RX_PROTO_STR_LINETYPE_COOPER)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].line_type = t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_PROTO_STR_LINETYPE_OPTIC)
                            {
                                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].line_type = t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC;
                                ret = true;
                            }
                        }
                        break;
                    // The master/slave setting is not taken from val; the loop after the switch
                    // decides it for both channels.
                    case enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC:
                        break;
                    // RX_ADD and RX_ADD_OPPOSITE are no-ops that return false; only the TX
                    // addresses can be set through this method.
                    case enum_rxtx_dgtl_settings_identity.RX_ADD:
                        break;
                    case enum_rxtx_dgtl_settings_identity.TX_ADD:
                        // Transmit address for channel _index1, given as a byte or as a string in
                        // 0..255.
                        if (val is byte)
                        {
                            dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].tx_add = (byte)val;
                            ret = true;
                        }
                        else if (val is string)
                            ret = Byte.TryParse((string)val, out dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].tx_add);
                        break;
                    case enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE:
                        break;
                    case enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE:
                        // Same rules as TX_ADD, applied to tx_add_opposite.
                        if (val is byte)
                        {
                            dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].tx_add_opposite = (byte)val;
                            ret = true;
                        }
                        else if (val is string)
                            ret = Byte.TryParse((string)val, out dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].tx_add_opposite);
                        break;
                    // Rebuilds the allwd2exe_com word chosen by _index2 from the checkbox array:
                    // bit j is set for each true entry. The shift uses 1u, so its count wraps at
                    // 32. Example: entries 0 and 5 true give 0x21. The other words are untouched.
                    case enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM:
                        if (val is bool[])
                        {
                            bool[] check_boxes = (bool[])val;
                            dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].allwd2exe_com[_index2] = 0;
                            for (int j = 0; j < check_boxes.Length; j++)
                            {
                                if (check_boxes[j])
                                    dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[_index1].allwd2exe_com[_index2] |= 1u << j;
                            }
                            ret = true;
                        }
                        break;
                    // Replaces the reserve reference. The guard above requires reserve to be
                    // non-null and a null val fails is byte[], so reserve stays non-null after
                    // this case.
                    case enum_rxtx_dgtl_settings_identity.RESERVE:
                        if (val is byte[])
                        {
                            dev_rx_dgtl_v001_settings[i].reserve = (byte[])val;
                            ret = true;
                        }
                        break;
                    // These identities are listed but cannot be set here. They return false while
                    // still getting master mode and a fresh CRC.
                    case enum_rxtx_dgtl_settings_identity.CMDS_PROCESS_SCENARIO:
                        break;
                    case enum_rxtx_dgtl_settings_identity.GLOBAL_ALRM_SETT:
                        break;
                    case enum_rxtx_dgtl_settings_identity.DEV_STATE:
                        break;
                    default: break;
                } // switch (enumViewDescriptor)
            } // if ((dev_rx_dgtl_settings != null) && (dev_rx_dgtl_settings.Length > i) && (dev_rx_dgtl_settings[i].reserve != null))

            // Bounds-only recheck before the post-switch steps, as in layout 0.
            if ((dev_rx_dgtl_v001_settings == null) || (dev_rx_dgtl_v001_settings.Length <= i))
                return ret;
            // Forces both channels to master on every call, whatever identity was set, so
            // by_channel must hold at least two entries. This runs before the CRC so the checksum
            // includes it.
            for (int chnlIndx = 0; chnlIndx < /*TUNE_DGTL_CHNLS*/ 2; chnlIndx++)
            {
                dev_rx_dgtl_v001_settings[i].rx_tx_dgtl.by_channel[chnlIndx].mstr_slv_conf = t_d_ch_mstr_slv_conf.S_PDH_MSTR_SLV_CONF_MSTR;
            }

            // Checksums the record as in layout 0: marshal it, drop the trailing two crc bytes,
            // store the CRC16 of the rest.
            byte[] raw_settings_array = CommClassLib.Utils.CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[i]);
            Array.Resize(ref raw_settings_array, raw_settings_array.Length - 2 /* crc operand - sizesof( _received_data_buffer[0]) */);
            dev_rx_dgtl_v001_settings[i].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(raw_settings_array, raw_settings_array.Length);
        }
        else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == (int)enum_version_version_struct_rx_dgtl_id.t_rx_dgtl_settings_struct_v02)
        {
            // Layout 2 is handled like layout 1, but on its own array dev_rx_dgtl_v002_settings.
            // An edit under one layout is never mirrored into another layout's array.
            if ((dev_rx_dgtl_v002_settings != null) && (dev_rx_dgtl_v002_settings.Length > i) && (dev_rx_dgtl_v002_settings[i].reserve != null))
            {
                switch (enumViewDescriptor)
                {
                    // Version and location take the native type or a string, and TryParse writes 0
                    // when a string is rejected.
                    case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                        if (val is ushort)
                        {
                            dev_rx_dgtl_v002_settings[i].dev_version = (ushort)val;
                            ret = true;
                        }
                        else if (val is string)
                            ret = UInt16.TryParse((string)val, out dev_rx_dgtl_v002_settings[i].dev_version);
                        break;
                    case enum_rxtx_dgtl_settings_identity.LOCATION:
                        if (val is byte)
                        {
                            dev_rx_dgtl_v002_settings[i].location_in_cbnt = (byte)val;
                            ret = true;
                        }
                        else if (val is string)
                            ret = Byte.TryParse((string)val, out dev_rx_dgtl_v002_settings[i].location_in_cbnt);
                        break;
                    // Same zero-then-set rule as layout 1; passing {false,false} clears
                    // relaying_mask to 0 and returns true.
                    case enum_rxtx_dgtl_settings_identity.RELAYING_MASK:
                        if (val is bool[])
                        {
                            bool[] check_boxes = (bool[])val;
                            dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask = 0;
                            for (int j = 0; j < check_boxes.Length; j++)
                            {
                                if (check_boxes[j])
                                    dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask |= 1ul << j;
                            }
                            ret = true;
                        }
                        break;
                    // Toggles only bit 7 of relaying_dir. The direction in bits 0..6, set through
                    // TRANSL_DIR, survives, so the two identities can be set in either order.
                    case enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD:
                        if (val is bool)
                        {
                            byte byte_bool_value = dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir;
                            dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)(byte_bool_value & 0x7F);
                            if ((bool)val)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)
                                    (dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir | 0x80);
                            }
                            ret = true;
                        }
                        break;
                    // The direction strings map to 0, 1 and 2 in the low bits with bit 7 kept.
                    // Example: 0x80 with CH1 gives 0x81.
                    case enum_rxtx_dgtl_settings_identity.TRANSL_DIR:
                        if (val is string)
                        {
                            byte byte_trnsl_dir_value = dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir;
                            if ((string)val == DGTL_RX_TRANSL_DIR_NONE)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((byte_trnsl_dir_value & 0x80) | 0);
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_TRANSL_DIR_CH1)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((byte_trnsl_dir_value & 0x80) | 1);
                                ret = true;
                            }
                            if ((string)val == DGTL_RX_TRANSL_DIR_CH2)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((byte_trnsl_dir_value & 0x80) | 2);
                                ret = true;
                            }                            
                        }
                        break;
                    // Receive own-use mask rebuilt from the checkboxes; {false,true} gives 2.
                    case enum_rxtx_dgtl_settings_identity.RX_OWN_USE:
                        if (val is bool[])
                        {
                            bool[] check_boxes = (bool[])val;
                            dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.rx_own_use_mask = 0;
                            for (int j = 0; j < check_boxes.Length; j++)
                            {
                                if (check_boxes[j])
                                    dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.rx_own_use_mask |= 1ul << j;
                            }
                            ret = true;
                        }
                        break;
                    // Transmit own-use mask, same rule; an empty array clears it to 0 and still
                    // returns true.
                    case enum_rxtx_dgtl_settings_identity.TX_OWN_USE:
                        if (val is bool[])
                        {
                            bool[] check_boxes = (bool[])val;
                            dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.tx_own_use_mask = 0;
                            for (int j = 0; j < check_boxes.Length; j++)
                            {
                                if (check_boxes[j])
                                    dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.tx_own_use_mask |= 1ul << j;
                            }
                            ret = true;
                        }
                        break;
                    // Accepts an sbyte or a string in -128..127. A boxed int is not an sbyte and
                    // is rejected.
                    case enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT:
                        if (val is sbyte)
                        {
                            dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_shift = (sbyte)val;
                            ret = true;
                        }
                        else if (val is string)
                        {
                            ret = sbyte.TryParse((string)val, out dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_shift);
                        }
                        break;
                    // Channel type comes from the four display strings by exact match; an
                    // unmatched string changes nothing.
                    case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                        if (val is string)
                        {
                            if ((string)val == DGTL_RX_CHN_TYPE_TRANSL_OFF/*CH_DISABLED*/)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_DISABLED;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CHN_TYPE_RX/*CH_RX*/)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_RX;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CHN_TYPE_TX/*CH_TX*/)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_TX;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CHN_TYPE_RXTX/*CH_RX_TX*/)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_RX_TX;
                                ret = true;
                            }
                        }
                        break;
                    // Protocol comes from the four DGTL_RX_PROTO_STR_* strings; an unmatched
                    // string keeps the previous protocol.
                    case enum_rxtx_dgtl_settings_identity.CHN_PROTO:
                        if (val is string)
                        {
                            if ((string)val == DGTL_RX_PROTO_STR_CEDAR1DOCL_PROTO/*DGTL_CH_CEDAR1OCL_PROTO*/)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_PROTO_STR_CEDAR2DOCL_PROTO/*DGTL_CH_CEDAR2OCL_PROTO*/)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_PROTO_STR_FRAMER_PROTO/*DGTL_CH_FRAMER_PROTO*/)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_FRAMER_PROTO;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_PROTO_STR_CH1CEDAR1DOCL_CH2FRAMER_PROTO/*DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO*/)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO;
                                ret = true;
                            }
                        }
                        break;
                    // In this layout line type is tested before coding type. The cases are
                    // independent, so the order has no effect.
                    case enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                        if (val is string)
                        {
                            if ((string)val == DGTL_RX_PROTO_STR_LINETYPE_COOPER)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].line_type = t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_PROTO_STR_LINETYPE_OPTIC)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].line_type = t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC;
                                ret = true;
                            }
                        }
                        break;
                    // Coding type comes from the four display strings, with the same mapping as
                    // layout 1.
                    case enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE:
                        if (val is string)
                        {
                            if ((string)val == DGTL_RX_CODING_STR_HDB3)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CODING_STR_AMI)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CODING_STR_CMI)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI;
                                ret = true;
                            }
                            else if ((string)val == DGTL_RX_CODING_STR_NRZ)
                            {
                                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ;
                                ret = true;
                            }
                        }
                        break;
                    // Master/slave is set by the loop after the switch, not from val.
                    case enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC:
                        break;
                    case enum_rxtx_dgtl_settings_identity.RX_ADD:
                        break;
                    // TX address for channel _index1. A string like "300" exceeds byte range,
                    // writes 0 and returns false.
                    case enum_rxtx_dgtl_settings_identity.TX_ADD:
                        if (val is byte)
                        {
                            dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].tx_add = (byte)val;
                            ret = true;
                        }
                        else if (val is string)
                            ret = Byte.TryParse((string)val, out dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].tx_add);
                        break;
                    case enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE:
                        break;
                    // Opposite TX address, same rules as tx_add.
                    case enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE:
                        if (val is byte)
                        {
                            dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].tx_add_opposite = (byte)val;
                            ret = true;
                        }
                        else if (val is string)
                            ret = Byte.TryParse((string)val, out dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].tx_add_opposite);
                        break;
                    // Rebuilds word _index2 of allwd2exe_com for channel _index1;
                    // {true,true,false,true} gives 0xB.
                    case enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM:
                        if (val is bool[])
                        {
                            bool[] check_boxes = (bool[])val;
                            dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].allwd2exe_com[_index2] = 0;
                            for (int j = 0; j < check_boxes.Length; j++)
                            {
                                if (check_boxes[j])
                                    dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[_index1].allwd2exe_com[_index2] |= 1u << j;
                            }
                            ret = true;
                        }
                        break;
                    // Replaces the reserve reference with the caller's array, stored by reference.
                    case enum_rxtx_dgtl_settings_identity.RESERVE:
                        if (val is byte[])
                        {
                            dev_rx_dgtl_v002_settings[i].reserve = (byte[])val;
                            ret = true;
                        }
                        break;
                    // Listed but not settable; they return false after the common post-switch
                    // steps.
                    case enum_rxtx_dgtl_settings_identity.CMDS_PROCESS_SCENARIO:
                        break;
                    case enum_rxtx_dgtl_settings_identity.GLOBAL_ALRM_SETT:
                        break;
                    case enum_rxtx_dgtl_settings_identity.DEV_STATE:
                        break;
                    default: break;
                } // switch (enumViewDescriptor)
            } // if ((dev_rx_dgtl_settings != null) && (dev_rx_dgtl_settings.Length > i) && (dev_rx_dgtl_settings[i].reserve != null))

            // Bounds recheck, then the same master forcing and CRC refresh as layout 1.
            if ((dev_rx_dgtl_v002_settings == null) || (dev_rx_dgtl_v002_settings.Length <= i))
                return ret;
            // Channels 0 and 1 are forced to master here too, before the checksum is taken.
            for (int chnlIndx = 0; chnlIndx < /*TUNE_DGTL_CHNLS*/2; chnlIndx++)
            {
                dev_rx_dgtl_v002_settings[i].rx_tx_dgtl.by_channel[chnlIndx].mstr_slv_conf = t_d_ch_mstr_slv_conf.S_PDH_MSTR_SLV_CONF_MSTR;
            }

            // CRC over all bytes except the trailing two, written back last so it matches every
            // change above.
            byte[] raw_settings_array = CommClassLib.Utils.CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[i]);
            Array.Resize(ref raw_settings_array, raw_settings_array.Length - 2 /* crc operand - sizesof( _received_data_buffer[0]) */);
            dev_rx_dgtl_v002_settings[i].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(raw_settings_array, raw_settings_array.Length);
        }
        // Reached after any of the three branches, or directly when the layout version is not 0, 1
        // or 2, in which case it is false.
        return ret;
    } // SetRxTxDgtlSettingsValue
    #endregion NS2 RX...TX
}
}
