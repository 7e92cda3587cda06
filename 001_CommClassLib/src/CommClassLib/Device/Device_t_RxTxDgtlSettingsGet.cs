/*
 * Reads one digital receive/transmit setting for the unit at a bus address and returns it as a
 * boxed value, ready for a settings view. Both overloads turn the address into an index into
 * per-version settings arrays. They then ask DictBlockStructureVersion which layout version (0, 1
 * or 2) that address uses, and read only that version's array. Raw enum fields come back as
 * display constants, and bit masks as bool arrays. Any case the code cannot serve comes back as
 * FIELD_NOT_SUPPORTED or FIELD_IS_OUT_OF_RANGE rather than as an exception. The settings arrays
 * must be filled, and the address's version entry must be present, before either method is called.
 */
using System;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// Picks the field named by enumViewDescriptor from the settings of the unit at _addr.
        /// _index1 selects a channel. _index2 is read only by ALLWD2EXE_COM, where it selects an
        /// element of allwd2exe_com. The result may be a raw field, a bool, a bool[] or one of the
        /// display constants, so callers must check its runtime type before using it.
        /// </summary>
        public object GetRxTxDgtlSettingsValue(byte _addr, Device_t.enum_rxtx_dgtl_settings_identity enumViewDescriptor,
            int _index1, int _index2)
        {
            // FIELD_NOT_SUPPORTED is the default answer. It is what the caller gets when the
            // version is not 0, 1 or 2, when the array or entry is missing, or when a descriptor
            // has no case or an empty case.
            object result = FIELD_NOT_SUPPORTED;
            // Addresses are counted from EVENT_MM_KEY_DESELECTED_BY_TIMEOUT, so an address two
            // above that constant gives index 2. The int difference is cast to byte, which in the
            // default unchecked context wraps a lower address into 0..255; the Length checks below
            // then decide whether that index is usable.
            byte index = (byte)(_addr - EVENT_MM_KEY_DESELECTED_BY_TIMEOUT);

            // GetSpecificSettingsVer is called again for each else-if, so every branch reads the
            // same dictionary entry. Its result alone decides which of the three settings arrays
            // is consulted.
            if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
            {
                // The null check and the Length > index check stop an out-of-range array access.
                // An entry whose reserve is still null is treated as not loaded, and the method
                // then falls through with FIELD_NOT_SUPPORTED.
                if (dev_rx_dgtl_v000_settings != null && dev_rx_dgtl_v000_settings.Length > index &&
                    dev_rx_dgtl_v000_settings[index].reserve != null)
                {
                    // Version 0 serves only DEV_VERSION, LOCATION, CHN_TYPE and RESERVE. Every
                    // other descriptor in this layout keeps FIELD_NOT_SUPPORTED.
                    switch (enumViewDescriptor)
                    {
                        case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                            result = dev_rx_dgtl_v000_settings[index].dev_version;
                            break;
                        case enum_rxtx_dgtl_settings_identity.LOCATION:
                            result = dev_rx_dgtl_v000_settings[index].location_in_cbnt;
                            break;
                        case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                            // Version 0 keeps channel types in a flat channels_types array indexed
                            // by _index1, not in per-channel records. The raw value is checked
                            // with Enum.IsDefined before the cast, so an undefined number becomes
                            // FIELD_IS_OUT_OF_RANGE instead of an unnamed enum value.
                            if (Enum.IsDefined(typeof(ch_service_usage_t),
                                dev_rx_dgtl_v000_settings[index].rx_tx_dgtl.channels_types[_index1]))
                            {
                                // Maps each of the four channel usages to its display constant.
                                // For example, CH_RX_TX gives DGTL_RX_CHN_TYPE_RXTX.
                                switch ((ch_service_usage_t)dev_rx_dgtl_v000_settings[index].rx_tx_dgtl.channels_types[_index1])
                                {
                                    case ch_service_usage_t.CH_DISABLED:
                                        result = DGTL_RX_CHN_TYPE_TRANSL_OFF;
                                        break;
                                    case ch_service_usage_t.CH_RX:
                                        result = DGTL_RX_CHN_TYPE_RX;
                                        break;
                                    case ch_service_usage_t.CH_TX:
                                        result = DGTL_RX_CHN_TYPE_TX;
                                        break;
                                    case ch_service_usage_t.CH_RX_TX:
                                        result = DGTL_RX_CHN_TYPE_RXTX;
                                        break;
                                    // Reached only by a value that is defined in
                                    // ch_service_usage_t but is none of the four cases above.
                                    default:
                                        result = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                }
                            }
                            else
                            {
                                result = FIELD_IS_OUT_OF_RANGE;
                            }
                            break;
                        // Hands back the reserve field itself, the same member the guard above
                        // tested for null.
                        case enum_rxtx_dgtl_settings_identity.RESERVE:
                            result = dev_rx_dgtl_v000_settings[index].reserve;
                            break;
                    }
                }
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
            {
                // Same guard as for version 0, applied to the version 1 array. The cases below
                // read per-channel data through rx_tx_dgtl.by_channel[_index1], and _index1 is not
                // range-checked here.
                if (dev_rx_dgtl_v001_settings != null && dev_rx_dgtl_v001_settings.Length > index &&
                    dev_rx_dgtl_v001_settings[index].reserve != null)
                {
                    // The version 1 and version 2 branches decode the same fields in the same way,
                    // but each reads its own array. A change to one mapping has to be repeated in
                    // the other branch to keep them in step.
                    switch (enumViewDescriptor)
                    {
                        case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                            result = dev_rx_dgtl_v001_settings[index].dev_version;
                            break;
                        case enum_rxtx_dgtl_settings_identity.LOCATION:
                            result = dev_rx_dgtl_v001_settings[index].location_in_cbnt;
                            break;
                        // The 64-bit relaying mask is spread into one bool per bit, with bit n at
                        // element n. For example, a mask of 0x5 gives true at elements 0 and 2 and
                        // false everywhere else.
                        case enum_rxtx_dgtl_settings_identity.RELAYING_MASK:
                            // The array starts all false, so only set bits need to be written in
                            // the loop.
                            bool[] ReMask1 = new bool[64];
                            for (int bit_num = 0; bit_num < ReMask1.Length; bit_num++)
                            {
                                // The 1 is cast to UInt64 before shifting, so shifts up to 63 stay
                                // inside a 64-bit value and reach the top half of the mask.
                                if ((dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                         .cmds_func_sett.relaying_mask & ((UInt64)1 << bit_num)) != 0)
                                {
                                    ReMask1[bit_num] = true;
                                }
                            }

                            result = ReMask1;
                            break;
                        // Bit 7 (0x80) of relaying_dir is read as its own flag, apart from the
                        // direction held in the low seven bits. For example, relaying_dir 0x81
                        // gives true here.
                        case enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD:
                            if ((dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                     .cmds_func_sett.relaying_dir & 0x80) != 0)
                            {
                                result = true;
                            }
                            else
                            {
                                result = false;
                            }

                            break;
                        case enum_rxtx_dgtl_settings_identity.TRANSL_DIR:
                            // The 0x7F mask drops the flag bit used by SHOW_RETRANSL_CMD.
                            // relaying_dir 0x81 therefore yields direction value 1, and 0x80
                            // yields 0.
                            byte transl_dir_shifted1 =
                                (byte)(dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                           .cmds_func_sett.relaying_dir & 0x7F);
                            // Low-bit values that transl_dir_t does not define become
                            // FIELD_IS_OUT_OF_RANGE, and defined values become display constants.
                            // An undefined value is never returned raw.
                            if (Enum.IsDefined(typeof(transl_dir_t), transl_dir_shifted1))
                            {
                                switch ((transl_dir_t)transl_dir_shifted1)
                                {
                                    case transl_dir_t.TRANSL_DIR_NONE:
                                        result = DGTL_RX_TRANSL_DIR_NONE;
                                        break;
                                    case transl_dir_t.TRANSL_DIR_DGTL_CH1:
                                        result = DGTL_RX_TRANSL_DIR_CH1;
                                        break;
                                    case transl_dir_t.TRANSL_DIR_DGTL_CH2:
                                        result = DGTL_RX_TRANSL_DIR_CH2;
                                        break;
                                    default:
                                        result = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                }
                            }
                            else
                            {
                                result = FIELD_IS_OUT_OF_RANGE;
                            }

                            break;
                        // Decodes rx_own_use_mask into 64 flags, bit n at element n. Each element
                        // is assigned explicitly from the masked value being nonzero, rather than
                        // only the set bits being written.
                        case enum_rxtx_dgtl_settings_identity.RX_OWN_USE:
                            bool[] RX_OWN_USE1 = new bool[64];
                            for (int bit_num = 0; bit_num < RX_OWN_USE1.Length; bit_num++)
                            {
                                RX_OWN_USE1[bit_num] =
                                    (dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                         .cmds_func_sett.rx_own_use_mask &
                                     (UInt64)((UInt64)1 << bit_num)) > 0;
                            }

                            result = RX_OWN_USE1;
                            break;
                        // Same 64-flag decoding as RX_OWN_USE, applied to tx_own_use_mask.
                        case enum_rxtx_dgtl_settings_identity.TX_OWN_USE:
                            bool[] TX_OWN_USE1 = new bool[64];
                            for (int bit_num = 0; bit_num < TX_OWN_USE1.Length; bit_num++)
                            {
                                TX_OWN_USE1[bit_num] =
                                    (dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                         .cmds_func_sett.tx_own_use_mask &
                                     (UInt64)((UInt64)1 << bit_num)) > 0;
                            }

                            result = TX_OWN_USE1;
                            break;
                        // relaying_shift is returned raw, with no range check or translation.
                        case enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT:
                            result = dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                .cmds_func_sett.relaying_shift;
                            break;
                        // Unlike version 0, the channel type is read from the per-channel record.
                        // It is already typed as ch_service_usage_t, so the switch needs no cast.
                        case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                            if (Enum.IsDefined(typeof(ch_service_usage_t),
                                dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_type))
                            {
                                switch (dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                    .channel_type)
                                {
                                    case ch_service_usage_t.CH_DISABLED:
                                        result = DGTL_RX_CHN_TYPE_TRANSL_OFF;
                                        break;
                                    case ch_service_usage_t.CH_RX:
                                        result = DGTL_RX_CHN_TYPE_RX;
                                        break;
                                    case ch_service_usage_t.CH_TX:
                                        result = DGTL_RX_CHN_TYPE_TX;
                                        break;
                                    case ch_service_usage_t.CH_RX_TX:
                                        result = DGTL_RX_CHN_TYPE_RXTX;
                                        break;
                                    default:
                                        result = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                }
                            }
                            else
                            {
                                result = FIELD_IS_OUT_OF_RANGE;
                            }

                            break;
                        // Defined protocol values map to protocol display constants. There is no
                        // default case, so a defined protocol not listed below leaves the result
                        // at FIELD_NOT_SUPPORTED rather than FIELD_IS_OUT_OF_RANGE.
                        case enum_rxtx_dgtl_settings_identity.CHN_PROTO:
                            if (Enum.IsDefined(typeof(
                                    t_d_ch_proto),
                                dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                    .channel_proto))
                            {
                                switch (dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                    .channel_proto)
                                {
                                    case t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO:
                                        result = DGTL_RX_PROTO_STR_CEDAR1DOCL_PROTO;
                                        break;
                                    case t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO:
                                        result = DGTL_RX_PROTO_STR_CEDAR2DOCL_PROTO;
                                        break;
                                    case t_d_ch_proto.DGTL_CH_FRAMER_PROTO:
                                        result = DGTL_RX_PROTO_STR_FRAMER_PROTO;
                                        break;
                                    case t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO:
                                        result = DGTL_RX_PROTO_STR_CH1CEDAR1DOCL_CH2FRAMER_PROTO;
                                        break;
                                }
                            }
                            else
                            {
                                result = FIELD_IS_OUT_OF_RANGE;
                            }

                            break;
                        // Line coding is mapped to one of four display constants. Undefined
                        // values, or defined values with no case, give FIELD_IS_OUT_OF_RANGE.
                        case enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE:
                            if (Enum.IsDefined(typeof(t_d_ch_coding_types),
                                dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                    .channel_coding_type))
                            {
                                switch (dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                    .channel_coding_type)
                                {
                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3:
                                        result = DGTL_RX_CODING_STR_HDB3;
                                        break;
                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI:
                                        result = DGTL_RX_CODING_STR_AMI;
                                        break;
                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI:
                                        result = DGTL_RX_CODING_STR_CMI;
                                        break;
                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ:
                                        result = DGTL_RX_CODING_STR_NRZ;
                                        break;
                                    default:
                                        result = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                }
                            }
                            else
                            {
                                result = FIELD_IS_OUT_OF_RANGE;
                            }

                            break;
                        // Only the optic and copper line types have display constants. Anything
                        // else gives FIELD_IS_OUT_OF_RANGE.
                        case enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                            if (Enum.IsDefined(typeof(t_d_ch_line_types),
                                dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].line_type))
                            {
                                switch (dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                    .line_type)
                                {
                                    case t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC:
                                        result = DGTL_RX_PROTO_STR_LINETYPE_OPTIC;
                                        break;
                                    case t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER:
                                        result = DGTL_RX_PROTO_STR_LINETYPE_COOPER;
                                        break;
                                    default:
                                        result = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                }
                            }
                            else
                            {
                                result = FIELD_IS_OUT_OF_RANGE;
                            }

                            break;
                        // This case, like RX_ADD and RX_ADD_OPPOSITE below, breaks without
                        // assigning anything, so these descriptors return FIELD_NOT_SUPPORTED in
                        // version 1.
                        case enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC:
                            break;
                        case enum_rxtx_dgtl_settings_identity.RX_ADD:
                            break;
                        // The TX addresses are returned raw, while their RX counterparts are not
                        // served at all.
                        case enum_rxtx_dgtl_settings_identity.TX_ADD:
                            result = dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].tx_add;
                            break;
                        case enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE:
                            break;
                        case enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE:
                            result = dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                .tx_add_opposite;
                            break;
                        // ALLWD2EXE_COM is the only descriptor that reads _index2, which picks one
                        // element of the channel's allwd2exe_com array.
                        case enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM:
                            // Only 32 flags are built, so only bits 0 to 31 of the selected
                            // element are reported. For example, an element of 0x80000001 gives
                            // true at elements 0 and 31.
                            bool[] ALLWD2EXE_COM1 = new bool[32];
                            for (int bit_num = 0; bit_num < ALLWD2EXE_COM1.Length; bit_num++)
                            {
                                ALLWD2EXE_COM1[bit_num] =
                                    (dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1]
                                         .allwd2exe_com[_index2] & (UInt64)((UInt64)1 << bit_num)) > 0;
                            }

                            result = ALLWD2EXE_COM1;
                            break;
                        // Returns the reserve field, which is known to be non-null because the
                        // guard above checked it.
                        case enum_rxtx_dgtl_settings_identity.RESERVE:
                            result = dev_rx_dgtl_v001_settings[index].reserve;
                            break;
                        // CMDS_PROCESS_SCENARIO, GLOBAL_ALRM_SETT and DEV_STATE break without
                        // assigning, so they return FIELD_NOT_SUPPORTED.
                        case enum_rxtx_dgtl_settings_identity.CMDS_PROCESS_SCENARIO:
                            break;
                        case enum_rxtx_dgtl_settings_identity.GLOBAL_ALRM_SETT:
                            break;
                        case enum_rxtx_dgtl_settings_identity.DEV_STATE:
                            break;
                    }
                }
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
            {
                // Version 2 guard, identical in form to the version 0 and 1 guards but checking
                // dev_rx_dgtl_v002_settings.
                if (dev_rx_dgtl_v002_settings != null && dev_rx_dgtl_v002_settings.Length > index &&
                    dev_rx_dgtl_v002_settings[index].reserve != null)
                {
                    // The cases match version 1 case for case, reading the version 2 array.
                    switch (enumViewDescriptor)
                    {
                        case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                            result = dev_rx_dgtl_v002_settings[index].dev_version;
                            break;
                        case enum_rxtx_dgtl_settings_identity.LOCATION:
                            result = dev_rx_dgtl_v002_settings[index].location_in_cbnt;
                            break;
                        // 64-flag decoding of relaying_mask, with bit n at element n. For example,
                        // 0x8000000000000000 sets only element 63.
                        case enum_rxtx_dgtl_settings_identity.RELAYING_MASK:
                            bool[] ReMask = new bool[64];
                            for (int bit_num = 0; bit_num < ReMask.Length; bit_num++)
                            {
                                if ((dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                         .cmds_func_sett.relaying_mask & ((UInt64)1 << bit_num)) != 0)
                                {
                                    ReMask[bit_num] = true;
                                }
                            }

                            result = ReMask;

                            break;
                        // Bit 7 of relaying_dir becomes a bool flag, independent of the direction
                        // bits.
                        case enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD:
                            if ((dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                     .cmds_func_sett.relaying_dir & 0x80) != 0)
                            {
                                result = true;
                            }
                            else
                            {
                                result = false;
                            }

                            break;
                        // Masks off bit 7 before validating the direction, so a set flag bit does
                        // not make a valid direction look out of range.
                        case enum_rxtx_dgtl_settings_identity.TRANSL_DIR:
                            byte transl_dir_shifted =
                                (byte)(dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                           .cmds_func_sett.relaying_dir & 0x7F);
                            if (Enum.IsDefined(typeof(transl_dir_t), transl_dir_shifted))
                            {
                                switch ((transl_dir_t)transl_dir_shifted)
                                {
                                    case transl_dir_t.TRANSL_DIR_NONE:
                                        result = DGTL_RX_TRANSL_DIR_NONE;
                                        break;
                                    case transl_dir_t.TRANSL_DIR_DGTL_CH1:
                                        result = DGTL_RX_TRANSL_DIR_CH1;
                                        break;
                                    case transl_dir_t.TRANSL_DIR_DGTL_CH2:
                                        result = DGTL_RX_TRANSL_DIR_CH2;
                                        break;
                                    default:
                                        result = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                }
                            }
                            else
                            {
                                result = FIELD_IS_OUT_OF_RANGE;
                            }

                            break;
                        // The RX and TX own-use masks are each decoded into 64 bools, bit n at
                        // element n.
                        case enum_rxtx_dgtl_settings_identity.RX_OWN_USE:
                            bool[] RX_OWN_USE = new bool[64];
                            for (int bit_num = 0; bit_num < RX_OWN_USE.Length; bit_num++)
                            {
                                RX_OWN_USE[bit_num] =
                                    (dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                         .cmds_func_sett.rx_own_use_mask &
                                     (UInt64)((UInt64)1 << bit_num)) > 0;
                            }

                            result = RX_OWN_USE;
                            break;
                        case enum_rxtx_dgtl_settings_identity.TX_OWN_USE:
                            bool[] TX_OWN_USE = new bool[64];
                            for (int bit_num = 0; bit_num < TX_OWN_USE.Length; bit_num++)
                            {
                                TX_OWN_USE[bit_num] =
                                    (dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                         .cmds_func_sett.tx_own_use_mask &
                                     (UInt64)((UInt64)1 << bit_num)) > 0;
                            }

                            result = TX_OWN_USE;
                            break;
                        case enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT:
                            result = dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                .cmds_func_sett.relaying_shift;
                            break;
                        // Channel usage is validated and then mapped to display constants, as in
                        // version 1.
                        case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                            if (Enum.IsDefined(typeof(ch_service_usage_t),
                                dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_type))
                            {
                                switch (dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                    .channel_type)
                                {
                                    case ch_service_usage_t.CH_DISABLED:
                                        result = DGTL_RX_CHN_TYPE_TRANSL_OFF;
                                        break;
                                    case ch_service_usage_t.CH_RX:
                                        result = DGTL_RX_CHN_TYPE_RX;
                                        break;
                                    case ch_service_usage_t.CH_TX:
                                        result = DGTL_RX_CHN_TYPE_TX;
                                        break;
                                    case ch_service_usage_t.CH_RX_TX:
                                        result = DGTL_RX_CHN_TYPE_RXTX;
                                        break;
                                    default:
                                        result = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                }
                            }
                            else
                            {
                                result = FIELD_IS_OUT_OF_RANGE;
                            }

                            break;
                        // As in version 1, this switch has no default case, so a defined but
                        // unlisted protocol keeps FIELD_NOT_SUPPORTED.
                        case enum_rxtx_dgtl_settings_identity.CHN_PROTO:
                            if (Enum.IsDefined(typeof(
                                    t_d_ch_proto),
                                dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_proto))
                            {
                                switch (dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                    .channel_proto)
                                {
                                    case t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO:
                                        result = DGTL_RX_PROTO_STR_CEDAR1DOCL_PROTO;
                                        break;
                                    case t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO:
                                        result = DGTL_RX_PROTO_STR_CEDAR2DOCL_PROTO;
                                        break;
                                    case t_d_ch_proto.DGTL_CH_FRAMER_PROTO:
                                        result = DGTL_RX_PROTO_STR_FRAMER_PROTO;
                                        break;
                                    case t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO:
                                        result = DGTL_RX_PROTO_STR_CH1CEDAR1DOCL_CH2FRAMER_PROTO;
                                        break;
                                }
                            }
                            else
                            {
                                result = FIELD_IS_OUT_OF_RANGE;
                            }

                            break;
                        // Coding type is validated and mapped to display text, with
                        // FIELD_IS_OUT_OF_RANGE for anything else.
                        case enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE:
                            if (Enum.IsDefined(typeof(t_d_ch_coding_types),
                                dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                    .channel_coding_type))
                            {
                                switch (dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                    .channel_coding_type)
                                {
                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3:
                                        result = DGTL_RX_CODING_STR_HDB3;
                                        break;
                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI:
                                        result = DGTL_RX_CODING_STR_AMI;
                                        break;
                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI:
                                        result = DGTL_RX_CODING_STR_CMI;
                                        break;
                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ:
                                        result = DGTL_RX_CODING_STR_NRZ;
                                        break;
                                    default:
                                        result = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                }
                            }
                            else
                            {
                                result = FIELD_IS_OUT_OF_RANGE;
                            }

                            break;
                        // Line type is limited to optic or copper display constants.
                        case enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                            if (Enum.IsDefined(typeof(t_d_ch_line_types),
                                dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].line_type))
                            {
                                switch (dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                    .line_type)
                                {
                                    case t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC:
                                        result = DGTL_RX_PROTO_STR_LINETYPE_OPTIC;
                                        break;
                                    case t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER:
                                        result = DGTL_RX_PROTO_STR_LINETYPE_COOPER;
                                        break;
                                    default:
                                        result = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                }
                            }
                            else
                            {
                                result = FIELD_IS_OUT_OF_RANGE;
                            }

                            break;
                        // These empty cases return FIELD_NOT_SUPPORTED in version 2 too, as they
                        // do in version 1.
                        case enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC:
                            break;
                        case enum_rxtx_dgtl_settings_identity.RX_ADD:
                            break;
                        case enum_rxtx_dgtl_settings_identity.TX_ADD:
                            result = dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].tx_add;
                            break;
                        case enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE:
                            break;
                        case enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE:
                            result = dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                .tx_add_opposite;
                            break;
                        // Low 32 bits of allwd2exe_com[_index2] become 32 flags. _index2 is not
                        // range-checked here.
                        case enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM:
                            bool[] ALLWD2EXE_COM = new bool[32];
                            for (int bit_num = 0; bit_num < ALLWD2EXE_COM.Length; bit_num++)
                            {
                                ALLWD2EXE_COM[bit_num] =
                                    (dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1]
                                         .allwd2exe_com[_index2] & (UInt64)((UInt64)1 << bit_num)) > 0;
                            }

                            result = ALLWD2EXE_COM;
                            break;
                        case enum_rxtx_dgtl_settings_identity.RESERVE:
                            result = dev_rx_dgtl_v002_settings[index].reserve;
                            break;
                        case enum_rxtx_dgtl_settings_identity.CMDS_PROCESS_SCENARIO:
                            break;
                        case enum_rxtx_dgtl_settings_identity.GLOBAL_ALRM_SETT:
                            break;
                        case enum_rxtx_dgtl_settings_identity.DEV_STATE:
                            break;
                    }
                }
            }

            // Exactly one of the three version branches, or none of them, has set result by this
            // point.
            return result;
        }

        /// <summary>
        /// Overload keyed by enum_profile_exe_pa_identity. It reads the profile_exe_pa part of the
        /// same per-address settings, using the same address-to-index and version lookup as the
        /// overload above.
        /// </summary>
        public object GetRxTxDgtlSettingsValue(byte _addr, Device_t.enum_profile_exe_pa_identity enumViewDescriptor,
            int _index1, int _index2)
        {
            // With no matching version or no loaded entry, the caller gets FIELD_NOT_SUPPORTED, as
            // in the first overload.
            object result = FIELD_NOT_SUPPORTED;
            byte index = (byte)(_addr - EVENT_MM_KEY_DESELECTED_BY_TIMEOUT);

            // The version decides whether profile data exists at all. Versions 0 and 2 have it,
            // and version 1 answers FIELD_NOT_SUPPORTED for every descriptor.
            if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
            {
                if (dev_rx_dgtl_v000_settings != null && dev_rx_dgtl_v000_settings.Length > index &&
                    dev_rx_dgtl_v000_settings[index].reserve != null)
                {
                    switch (enumViewDescriptor)
                    {
                        // DESC returns the profile field raw, and BIT_MASK returns pa_bit_mask raw
                        // rather than decoding it into bools.
                        case enum_profile_exe_pa_identity.DESC:
                            result = dev_rx_dgtl_v000_settings[index].profile_exe_pa.profile;
                            break;
                        case enum_profile_exe_pa_identity.BIT_MASK:
                            result = dev_rx_dgtl_v000_settings[index].profile_exe_pa.pa_bit_mask;
                            break;
                        default:
                            result = FIELD_NOT_SUPPORTED;
                            break;
                    }
                }
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
            {
                // The guard still runs for version 1, but even a loaded entry yields
                // FIELD_NOT_SUPPORTED for every descriptor, because this layout's branch reads no
                // profile_exe_pa data.
                if (dev_rx_dgtl_v001_settings != null && dev_rx_dgtl_v001_settings.Length > index &&
                    dev_rx_dgtl_v001_settings[index].reserve != null)
                {
                    switch (enumViewDescriptor)
                    {
                        case enum_profile_exe_pa_identity.DESC:
                            result = FIELD_NOT_SUPPORTED;
                            break;
                        case enum_profile_exe_pa_identity.BIT_MASK:
                            result = FIELD_NOT_SUPPORTED;
                            break;
                        default:
                            result = FIELD_NOT_SUPPORTED;
                            break;
                    }
                }
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
            {
                // Version 2 reads profile_exe_pa exactly as version 0 does, from its own array.
                if (dev_rx_dgtl_v002_settings != null && dev_rx_dgtl_v002_settings.Length > index &&
                    dev_rx_dgtl_v002_settings[index].reserve != null)
                {
                    switch (enumViewDescriptor)
                    {
                        case enum_profile_exe_pa_identity.DESC:
                            result = dev_rx_dgtl_v002_settings[index].profile_exe_pa.profile;
                            break;
                        case enum_profile_exe_pa_identity.BIT_MASK:
                            result = dev_rx_dgtl_v002_settings[index].profile_exe_pa.pa_bit_mask;
                            break;
                        default:
                            result = FIELD_NOT_SUPPORTED;
                            break;
                    }
                }
            }

            // The caller receives either a raw profile field or FIELD_NOT_SUPPORTED. This overload
            // has no out-of-range outcome.
            return result;
        }
    }
}
