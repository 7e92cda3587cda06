/*
 * Maps network device addresses to device types, subtypes and block numbers, and uses those
 * mappings to choose event descriptions and build event filter lists. The address-to-type step
 * (CBNT_NTWRK_DEV_TYPE_GET) and the address-to-subtype step (GetDeviceSubTypeFromDevAdd) feed
 * every lookup. GetAddrFromTypeSybtypeAndNum and GetBlockNum_b convert between addresses and block
 * numbers by adding or subtracting a fixed base per type and subtype. The rest reads and updates
 * shared per-device state: event group lists, duplicate checks on event and log lists, FRAM value
 * lists, RX/TX properties, controller settings and digital channel settings decoded from raw
 * bytes.
 */
using System;
using System.Collections.Generic;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        public string GetEventDesсription(byte obj_ie, byte addr_dev)
        {
            // Falls back to the event number as decimal text, so an unknown event 37 is described
            // as "37".
            string description = obj_ie.ToString();
            t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(addr_dev);
            t_cbnt_ntwrk_dev_subtype dev_subtype = GetDeviceSubTypeFromDevAdd(addr_dev);

            // The shared dictionary is checked first, so an event number found there wins over any
            // type-specific text for the same number.
            if (devEventTypes.ContainsKey(obj_ie))
            {
                description = devEventTypes[obj_ie];
            }
            else
            {
                // Type-specific tables are searched only when the shared table has no entry; a
                // type or subtype with no case here keeps the numeric fallback.
                switch (dev_type)
                {
                    case t_cbnt_ntwrk_dev_type.ERM:
                        if (devEventTypesERM.ContainsKey(obj_ie))
                        {
                            description = devEventTypesERM[obj_ie];
                        }
                        break;
                    case t_cbnt_ntwrk_dev_type.MM:
                        if (devEventTypesMM.ContainsKey(obj_ie))
                        {
                            description = devEventTypesMM[obj_ie];
                        }
                        break;
                    case t_cbnt_ntwrk_dev_type.RXTX:
                        switch (dev_subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                if (devEventTypesRxTx_dgtl.ContainsKey(obj_ie))
                                {
                                    description = devEventTypesRxTx_dgtl[obj_ie];
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                if (devEventTypesRxTx_hf.ContainsKey(obj_ie))
                                {
                                    description = devEventTypesRxTx_hf[obj_ie];
                                }
                                break;
                            default:
                                if (devEventTypesRxTx_nosubtype.ContainsKey(obj_ie))
                                {
                                    description = devEventTypesRxTx_nosubtype[obj_ie];
                                }
                                break;
                        }
                        break;
                    // Only the input, output, FPA and LPA subtypes have tables; any other COMMON
                    // subtype, such as power supply, keeps the numeric text.
                    case t_cbnt_ntwrk_dev_type.COMMON:
                        switch (dev_subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                                if (devEventTypesIn.ContainsKey(obj_ie))
                                {
                                    description = devEventTypesIn[obj_ie];
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                                if (devEventTypesOut.ContainsKey(obj_ie))
                                {
                                    description = devEventTypesOut[obj_ie];
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                if (devEventTypesFpa.ContainsKey(obj_ie))
                                {
                                    description = devEventTypesFpa[obj_ie];
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                                if (devEventTypesLpa.ContainsKey(obj_ie))
                                {
                                    description = devEventTypesLpa[obj_ie];
                                }
                                break;
                        }
                        break;
                    case t_cbnt_ntwrk_dev_type.CCM:
                        if (devEventTypesCCM.ContainsKey(obj_ie))
                        {
                            description = devEventTypesCCM[obj_ie];
                        }
                        break;
                }
            }
            return description;
        }

        /// <summary>
        /// Returns the live list field itself, so changes made by the caller change the device's
        /// groups.
        /// </summary>
        public List<EventGroup> GetEventTypeGroupsDescriptions()
        {
            return devEventTypeGroups;
        }

        public int GetEventTypeGroupsCount()
        {
            return devEventTypeGroups.Count;
        }

        /// <summary>
        /// Only the upper bound is checked: an index at or past Count gives an empty string, and
        /// callers must pass a non-negative index.
        /// </summary>
        public string GetEventTypeGroupDescriptionByIndex(int _index)
        {
            if (_index < devEventTypeGroups.Count)
            {
                return devEventTypeGroups[_index].Description;
            }
            return string.Empty;
        }

        /// <summary>
        /// Uses the same bounds rule as the description lookup; an index at or past Count gives
        /// t_event_group_type_none.
        /// </summary>
        public t_event_group_type GetEventTypeGroupTypeByIndex(int _index)
        {
            if (_index < devEventTypeGroups.Count)
            {
                return devEventTypeGroups[_index].EvType;
            }
            return t_event_group_type.t_event_group_type_none;
        }

        /// <summary>
        /// Matches the event's hb_add_ie against the group's event numbers; a group index past the
        /// end yields an empty list and so false.
        /// </summary>
        public bool IsEventInGroup(t_Event _event, int _group_index)
        {
            List<int> group_events = GetEventTypeGroupEventsByIndex(_group_index);
            foreach (int event_num in group_events)
            {
                if (event_num == _event.hb_add_ie)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the filter entries offered for a set of device addresses: shared events always,
        /// plus the events of each device type and subtype present. An empty address list returns
        /// only the shared events, tagged ALL with subtype NONE.
        /// </summary>
        public List<stFiltrationSet> GetLstEvForFltrLst(List<byte> lst_addr)
        {
            List<t_cbnt_ntwrk_dev_type> types = new List<t_cbnt_ntwrk_dev_type>();
            List<t_cbnt_ntwrk_dev_subtype> subtypes = new List<t_cbnt_ntwrk_dev_subtype>();
            List<stFiltrationSet> result = new List<stFiltrationSet>();

            // Types and subtypes are collected as two separate sets with no duplicates, so one
            // address per type or subtype is enough to include its events.
            foreach (byte addr in lst_addr)
            {
                t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(addr);
                t_cbnt_ntwrk_dev_subtype dev_subtype = GetDeviceSubTypeFromDevAdd(addr);
                if (!types.Contains(dev_type))
                {
                    types.Add(dev_type);
                }
                if (!subtypes.Contains(dev_subtype))
                {
                    subtypes.Add(dev_subtype);
                }
            }

            // Shared events come first and are tagged ALL, so they apply whatever the device type.
            foreach (KeyValuePair<int, string> ev in devEventTypes)
            {
                result.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, ev.Key));
            }

            if (types.Contains(t_cbnt_ntwrk_dev_type.CCM))
            {
                foreach (KeyValuePair<int, string> ev in devEventTypesCCM)
                {
                    result.Add(FltSetIni(t_cbnt_ntwrk_dev_type.CCM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, ev.Key));
                }
            }

            // COMMON events are added per subtype in the order FPA, input, output, LPA; a subtype
            // with no table, such as power supply, adds nothing.
            if (types.Contains(t_cbnt_ntwrk_dev_type.COMMON))
            {
                if (subtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA))
                {
                    foreach (KeyValuePair<int, string> ev in devEventTypesFpa)
                    {
                        result.Add(FltSetIni(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA, ev.Key));
                    }
                }
                if (subtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT))
                {
                    foreach (KeyValuePair<int, string> ev in devEventTypesIn)
                    {
                        result.Add(FltSetIni(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT, ev.Key));
                    }
                }
                if (subtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT))
                {
                    foreach (KeyValuePair<int, string> ev in devEventTypesOut)
                    {
                        result.Add(FltSetIni(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT, ev.Key));
                    }
                }
                if (subtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA))
                {
                    foreach (KeyValuePair<int, string> ev in devEventTypesLpa)
                    {
                        result.Add(FltSetIni(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA, ev.Key));
                    }
                }
            }

            if (types.Contains(t_cbnt_ntwrk_dev_type.ERM))
            {
                foreach (KeyValuePair<int, string> ev in devEventTypesERM)
                {
                    result.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, ev.Key));
                }
            }

            if (types.Contains(t_cbnt_ntwrk_dev_type.MM))
            {
                foreach (KeyValuePair<int, string> ev in devEventTypesMM)
                {
                    result.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, ev.Key));
                }
            }

            // For RX/TX, the HF and digital tables depend on the subtypes present, but the
            // no-subtype table is added whenever any RX/TX address is present.
            if (types.Contains(t_cbnt_ntwrk_dev_type.RXTX))
            {
                if (subtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL))
                {
                    foreach (KeyValuePair<int, string> ev in devEventTypesRxTx_dgtl)
                    {
                        result.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, ev.Key));
                    }
                }
                if (subtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL))
                {
                    foreach (KeyValuePair<int, string> ev in devEventTypesRxTx_hf)
                    {
                        result.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL, ev.Key));
                    }
                }
                foreach (KeyValuePair<int, string> ev in devEventTypesRxTx_nosubtype)
                {
                    result.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, ev.Key));
                }
            }

            // An event number found in several tables appears once per table, each time tagged
            // with that table's type and subtype.
            return result;
        }

        /// <summary>
        /// Copies the group's event numbers into a new list, so the caller can change it without
        /// touching the group; an index at or past Count yields an empty list.
        /// </summary>
        public List<int> GetEventTypeGroupEventsByIndex(int _index)
        {
            List<int> events = new List<int>();
            if (_index < devEventTypeGroups.Count)
            {
                foreach (stFiltrationSet flt in devEventTypeGroups[_index].Events)
                {
                    events.Add(flt.num_event);
                }
            }
            return events;
        }

        public bool EventAlreadyInList(t_Event _event)
        {
            // The argument is cast to object, so the Equals(object) overload decides what counts
            // as a duplicate.
            return dev_events.Exists(x => x.Equals((object)_event));
        }

        public bool LogMessAlreadyInList(t_dev_logs_class _log)
        {
            return dev_logs.Exists(x => x.Equals(_log));
        }

        /// <summary>
        /// Test events count as duplicates when their num_ev matches, whatever their other fields
        /// hold.
        /// </summary>
        public bool TestEventalreadyInList(t_Event _event)
        {
            return dev_test_events.Exists(x => x.num_ev == _event.num_ev);
        }

        /// <summary>
        /// Stores a FRAM address/value pair in the list chosen by device type. The same pair is
        /// stored only once per list.
        /// </summary>
        public void FRAM_Value_Add(t_fram _fram_struct, byte _device)
        {
            // The slot is offset from 18 for ERM and from 33 for MM; any other device type stays
            // in slot 0.
            int fram_index = 0;
            if (CBNT_NTWRK_DEV_TYPE_GET(_device) == (byte)t_cbnt_ntwrk_dev_type.ERM)
            {
                fram_index = 18 - _device;
            }
            if (CBNT_NTWRK_DEV_TYPE_GET(_device) == (byte)t_cbnt_ntwrk_dev_type.MM)
            {
                fram_index = 33 - _device;
            }
            SynchList<t_fram> fram_list = FRAM[fram_index];
            // A pair counts as already present only when both address and value match, so a new
            // value at a known address is still added.
            if (fram_list.FindIndex(x => x._addr == _fram_struct._addr && x._value == _fram_struct._value) == -1)
            {
                fram_list.Add(_fram_struct);
            }
        }

        /// <summary>
        /// Empties each FRAM list but keeps the lists themselves in the array.
        /// </summary>
        public void FRAM_Values_Clear()
        {
            for (int i = 0; i < FRAM.Length; i++)
            {
                FRAM[i].Clear();
            }
        }

        public cntxt_session_state_t CurrentRightsLevelGet()
        {
            return (cntxt_session_state_t)session_info.State;
        }

        /// <summary>
        /// Wraps the device number in a DataStorageKey to look up its network context; an unknown
        /// device gives null, not an exception.
        /// </summary>
        public CbntNtwrkContext GetCbntInfoByDevNum(byte _devnum)
        {
            DataStorageKey key = new DataStorageKey(_devnum);
            if (CbntNtwrkContexts.Contains(key))
            {
                return CbntNtwrkContexts.Get(key);
            }
            return null;
        }

        /// <summary>
        /// Falls back to 15 when no context exists for the device number.
        /// </summary>
        public byte GetDeviceSubTypeFromContext(byte _devnum)
        {
            CbntNtwrkContext context = GetCbntInfoByDevNum(_devnum);
            if (context != null)
            {
                return context.GetDeviceSubType();
            }
            return 15;
        }

        /// <summary>
        /// Turns a device type, subtype and block number into a bus address by adding a fixed base.
        /// For example, COMMON input with num 2 gives 66 + 2 = 68, and CCM with num 0 gives 81. Any
        /// type or subtype without a case, including TEST, gives 0. The byte cast wraps when the
        /// sum passes 255.
        /// </summary>
        public static byte GetAddrFromTypeSybtypeAndNum(t_cbnt_ntwrk_dev_type _type, t_cbnt_ntwrk_dev_subtype _subtype, byte num)
        {
            byte addr = 0;
            switch (_type)
            {
                case t_cbnt_ntwrk_dev_type.CCM:
                    addr = (byte)(81 + num);
                    break;
                case t_cbnt_ntwrk_dev_type.ERM:
                    addr = (byte)(18 + num);
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    // MM subtracts one, so its block number starts at 1: num 1 gives address 33.
                    addr = (byte)(33 + num - 1);
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    switch (_subtype)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                            addr = (byte)(50 + num);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            addr = (byte)(52 + num);
                            break;
                        // RX/TX with no subtype uses the same base 50 as the HF channel.
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                            addr = (byte)(50 + num);
                            break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    switch (_subtype)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                            addr = (byte)(66 + num);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                            addr = (byte)(70 + num);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                            addr = (byte)(74 + num);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                            addr = (byte)(75 + num);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                            addr = (byte)(76 + num);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                            addr = (byte)(77 + num);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_TEST:
                            break;
                    }
                    break;
            }
            return addr;
        }

        /// <summary>
        /// Reverses the address mapping: the type comes from the address, the subtype comes from
        /// address ranges, and the matching base is subtracted. For example, ERM address 20 gives
        /// 2, and digital RX/TX address 53 gives 53 - 52 = 1. An address below its base wraps in
        /// the byte cast, so 17 - 18 gives 255.
        /// </summary>
        public static byte GetBlockNum_b(byte addr)
        {
            t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(addr);
            byte block_num = 0;
            switch (dev_type)
            {
                case t_cbnt_ntwrk_dev_type.CCM:
                    block_num = (byte)(addr - 81);
                    break;
                case t_cbnt_ntwrk_dev_type.ERM:
                    block_num = (byte)(addr - 18);
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    // Adds one back because MM block numbers start at 1 in the forward mapping, so
                    // address 33 gives 1.
                    block_num = (byte)(addr - 33 + 1);
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    // The RX/TX subtype comes from the address ranges, not from a stored context,
                    // so it works for any address value.
                    switch (GetDeviceSubTypeFromDevAdd(addr))
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                            block_num = (byte)(addr - 50);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            block_num = (byte)(addr - 52);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                            block_num = (byte)(addr - 50);
                            break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    switch (GetDeviceSubTypeFromDevAdd(addr))
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                            block_num = (byte)(addr - 66);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                            block_num = (byte)(addr - 70);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                            block_num = (byte)(addr - 74);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                            block_num = (byte)(addr - 75);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                            block_num = (byte)(addr - 76);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                            block_num = (byte)(addr - 77);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_TEST:
                            break;
                    }
                    break;
            }
            return block_num;
        }

        /// <summary>
        /// Shows the block number starting at 1, so an ERM address of 18 becomes "1".
        /// </summary>
        public static string GetBlockNum(byte addr)
        {
            return (GetBlockNum_b(addr) + 1).ToString();
        }

        /// <summary>
        /// Classifies addresses by fixed ranges: 66-69 input, 70-73 output, 74 LPA, 75 FPA, 76
        /// power supply, 50-51 RX/TX HF, 52-53 RX/TX digital, and everything else NONE.
        /// </summary>
        public static t_cbnt_ntwrk_dev_subtype GetDeviceSubTypeFromDevAdd(byte _devnum)
        {
            t_cbnt_ntwrk_dev_subtype subtype = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE;
            // The ranges do not overlap, so at most one check sets the subtype and the order of
            // the checks does not change the result.
            if (_devnum >= 66 && _devnum <= 69)
            {
                subtype = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT;
            }
            if (_devnum >= 70 && _devnum <= 73)
            {
                subtype = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT;
            }
            if (_devnum >= 74 && _devnum <= 74)
            {
                subtype = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA;
            }
            if (_devnum >= 75 && _devnum <= 75)
            {
                subtype = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA;
            }
            if (_devnum >= 76 && _devnum <= 76)
            {
                subtype = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY;
            }
            if (_devnum >= 50 && _devnum <= 51)
            {
                subtype = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL;
            }
            if (_devnum >= 52 && _devnum <= 53)
            {
                subtype = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL;
            }
            return subtype;
        }

        /// <summary>
        /// Reads a 16-bit reading in little-endian order from the first two bytes, so [0x34, 0x12]
        /// gives 0x1234 = 4660. It scales that to a voltage by V3_3 / MCU_ADCMaxValue, then turns
        /// it into a temperature with the linear formula (voltage - MCU_Voltage25C) / MCU_AVGSlope
        /// + T25C.
        /// </summary>
        public void RxTxTempSet(byte[] _raw_data)
        {
            int adc_value = _raw_data[1] * 256 + _raw_data[0];
            // The conversion to float happens before scaling, so the division keeps its fraction
            // and is not cut down to an integer.
            float voltage = adc_value;
            voltage = voltage * V3_3 / MCU_ADCMaxValue;
            rxtx_prop.self_temper = (voltage - MCU_Voltage25C) / MCU_AVGSlope + T25C;
        }

        /// <summary>
        /// Reads a 4-byte float from offset 0 in the machine's byte order; BitConverter throws if
        /// fewer than four bytes are given.
        /// </summary>
        public void RxTx_Tx_I_ShiftSet(byte[] _raw_data)
        {
            rxtx_prop.tx_i_shift = BitConverter.ToSingle(_raw_data, 0);
        }

        public void RxTx_Tx_Q_ShiftSet(byte[] _raw_data)
        {
            rxtx_prop.tx_q_shift = BitConverter.ToSingle(_raw_data, 0);
        }

        public void RxTx_Tx_I_Q_ShiftSet(byte[] _raw_data)
        {
            rxtx_prop.tx_i_shift = BitConverter.ToSingle(_raw_data, 0);
            rxtx_prop.tx_q_shift = BitConverter.ToSingle(_raw_data, 4);
        }

        /// <summary>
        /// Builds a new set of settings objects on every call, one for each settings type, so
        /// callers never share instances. All keys are distinct, so none of the Add calls throws.
        /// </summary>
        public static Dictionary<BI2_settings_types, Controller_61850_Settings> CreateAllSettingsDictionary()
        {
            Dictionary<BI2_settings_types, Controller_61850_Settings> settings = new Dictionary<BI2_settings_types, Controller_61850_Settings>();
            settings.Add(BI2_settings_types.SETTINGS_TYPE_PUB_IEC61850, new Controller61850_GCB_Settings());
            settings.Add(BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850, new Controller_61850_RCB_Settings());
            settings.Add(BI2_settings_types.SETTINGS_TYPE_COMTRADE, new Controller_61850_Comtrade_Settings());
            settings.Add(BI2_settings_types.SETTINGS_TYPE_CONFIG, new Controller_61850_Config_Settings());
            settings.Add(BI2_settings_types.SETTINGS_TYPE_NETWORK, new Controller_61850_Network_Settings());
            settings.Add(BI2_settings_types.SETTINGS_TYPE_KEYS_STATE, new Controller_61850_Keys_Settings());
            settings.Add(BI2_settings_types.SETTINGS_TYPE_IEC101, new Controller_61850_SlaveIEC101_Settings());
            settings.Add(BI2_settings_types.SETTINGS_TYPE_IEC104, new Controller_61850_SlaveIEC104_Settings());
            // RS485 and RS232 share one settings class, and the constructor argument tells the two
            // apart.
            settings.Add(BI2_settings_types.SETTINGS_TYPE_RS485, new Controller_61850_RS_Settings(BI2_settings_types.SETTINGS_TYPE_RS485));
            settings.Add(BI2_settings_types.SETTINGS_TYPE_RS232, new Controller_61850_RS_Settings(BI2_settings_types.SETTINGS_TYPE_RS232));
            settings.Add(BI2_settings_types.SETTINGS_TYPE_NMEA, new Controller_61850_NMEA_Settings());
            settings.Add(BI2_settings_types.SETTINGS_TYPE_DEVICE_SPEC, new Controller_61850_Specification_Settings());
            settings.Add(BI2_settings_types.SETTINGS_TYPE_DATASET_IEC61850, new Controller_61850_DataSets_Settings());
            settings.Add(BI2_settings_types.SETTINGS_TYPE_VIRTUAL_OUTPUTS, new Controller_61850_VirtualOuts_Settings());
            return settings;
        }

        /// <summary>
        /// Any type other than slave CCM and BI2 keeps 209, including the master and the undefined
        /// type. Slave CCM gets 210 and BI2 gets 128.
        /// </summary>
        public static byte GetAddr(Controlle61850_DeviceTypes type)
        {
            byte addr = 209;
            switch (type)
            {
                case Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM:
                    addr++;
                    break;
                case Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_BI2:
                    addr = 128;
                    break;
            }
            return addr;
        }

        /// <summary>
        /// Reverses GetAddr for the three known addresses; every other address maps to the
        /// undefined type.
        /// </summary>
        public static Controlle61850_DeviceTypes GetDeviceType(byte addr)
        {
            if (addr == 209)
            {
                return Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM;
            }
            if (addr == 210)
            {
                return Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM;
            }
            if (addr == 128)
            {
                return Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_BI2;
            }
            return Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_UNDEF;
        }

        /// <summary>
        /// Decodes a digital RX/TX settings block into the struct layout for the block's specific
        /// settings version. Nothing is stored unless the version check for the address passes.
        /// </summary>
        public void SetDigitalSettingsStruct(byte _addr, byte[] _data)
        {
            if (IsStructureVersion_SpecificSettingsVerEqual(_addr))
            {
                // Digital channels sit at addresses 52-53, so subtracting 52 gives array slot 0 or
                // 1.
                byte index = (byte)(_addr - 52);
                // Only versions 0, 1 and 2 have a layout here; any other version leaves the stored
                // settings as they were.
                if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
                {
                    // The same bytes are decoded twice, filling both the working settings and the
                    // _rd array with the same values.
                    dev_rx_dgtl_v000_settings[index] = (t_rx_dgtl_settings_struct_v000)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v000));
                    dev_rx_dgtl_v000_settings_rd[index] = (t_rx_dgtl_settings_struct_v000)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v000));
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
                {
                    dev_rx_dgtl_v001_settings[index] = (t_rx_dgtl_settings_struct_v001)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v001));
                    dev_rx_dgtl_v001_settings_rd[index] = (t_rx_dgtl_settings_struct_v001)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v001));
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
                {
                    dev_rx_dgtl_v002_settings[index] = (t_rx_dgtl_settings_struct_v002)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v002));
                    dev_rx_dgtl_v002_settings_rd[index] = (t_rx_dgtl_settings_struct_v002)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v002));
                }
            }
        }
    }
}
