/*
 * Moves device state between in-memory fields and serializable objects, and decodes fixed-size
 * event records from raw bytes. GetSerializableObject hands out the field that belongs to a
 * serialize kind. SetSupportedSerializeableFields goes the other way: it matches each incoming
 * object by runtime type against devSupportedSerializeableTypes, which
 * GetSupportedSerializableTypesDictionary defines, and writes it back, mostly after a per-struct
 * CRC check. SetSettingsOneDevFields groups saved field records by device address into
 * BlockLoadedSettingsDict and pushes them into matching BlockSettingsDict entries, then converts
 * every entry. The event helpers cut a byte array into t_Event_simple-sized slices and CRC-check
 * each slice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
   

using CommClassLib.Containers;
using CommClassLib.Utils;
using CommClassLib.Device.DevDataTypes;

namespace CommClassLib.Device
{   
    /// <summary>
    /// Класс устроства 
    /// </summary> 
    public partial class Device_t
    {
        /// <summary>
        /// Picks the field that matches the requested kind and returns it as is. The one-device and
        /// whole CCM kinds both return the whole dev_ccm_settings array. Kinds whose branch assigns
        /// nothing, or that have no case, return null.
        /// </summary>
        public object GetSerializableObject(t_DevSerializeTypes _type)
        {
            object obj = null;

            switch (_type)
            {
                case t_DevSerializeTypes.t_CBNT_NTWRK_SPEC:
                    obj = CbntNtwrkSpec.Data;
                    break;
                case t_DevSerializeTypes.t_101_SETTINGS:
                    obj = iec101_settings;
                    break;
                case t_DevSerializeTypes.t_WHOLE_COMM_MX:
                    obj = devices_comm_mx;
                    break;
                case t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR:
                    // The comm matrix is wrapped in a CommMxByteArray so that this kind carries a
                    // different runtime type from t_WHOLE_COMM_MX, which the type lookup on the
                    // way back in depends on.
                    var temp = new DeviceCommMx.CommMxByteArray();
                    temp.data = devices_comm_mx;
                    obj = temp;
                    break;
                case t_DevSerializeTypes.t_WHOLE_ERM_SETTINGS:
                    obj = dev_erm_settings;
                    break;
                case t_DevSerializeTypes.t_WHOLE_MM_SETTINGS:
                    obj = dev_mm_settings;
                    break;
                case t_DevSerializeTypes.t_WHOLE_RXTX_HF_SETTINGS:
                    obj = dev_rx_hf_settings;
                    break;
                case t_DevSerializeTypes.t_SESSION_INFO:
                    obj = session_info;
                    break;
                case t_DevSerializeTypes.t_UIDLIST:
                    // Builds a fresh array of device UIDs across all device types instead of
                    // returning a stored field.
                    obj = GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);
                    break;
                case t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS:
                    obj = dev_ccm_settings;
                    break;
                case t_DevSerializeTypes.t_WHOLE_COMMON_SETTINGS:
                    foreach (var kvp in BlocksCommonDevSettings_ntDict)
                    {
                        byte k = kvp.Key;
                    }
                    break;
                case t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR_FROM_VALBELOR:
                    break;
                case t_DevSerializeTypes.t_RXTX_HF_SETTINGS_ONE_DEVICE:
                    break;
                case t_DevSerializeTypes.t_RXTX_DGTL_SETTINGS_ONE_DEVICE:
                    break;
                case t_DevSerializeTypes.t_WHOLE_RXTX_DGTL_SETTINGS:
                    break;
            }

            return obj;
        }

        //выборочно получаем template можно получить и все. хотя если из структур собирать, могу быть проблемы с выравниваниеи структур.
        public Object[] GetSavingSettingsObj(List<byte> _addr_lst, DataContainerStringInfo0 data_cnt_str)
        {
            // Output order: the optional test container comes first, then each address's objects
            // in the order of _addr_lst. Addresses missing from BlockSettingsDict, or whose entry
            // or object array is null, add nothing. An address listed twice adds its objects
            // twice.
            var list = new List<object>();
            //тестовая посылка, для проверки ToScan
            if (data_cnt_str != null)
            {
                object obj = data_cnt_str;
                // The container is wrapped with NO_TYPE, DEV_SUBTYPE_NONE and block number 0, so a
                // reader can tell it apart from records that belong to a real device.
                var ssc = new DevDataTypes.BlockSettings.SavingSettingsClass(t_cbnt_ntwrk_dev_type.NO_TYPE, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0, obj);
                list.Add(ssc);
            }

            //посылка перечня устройств
            foreach (byte addr in _addr_lst)
            {
                if (BlockSettingsDict.ContainsKey(addr))
                {
                    var bsa = BlockSettingsDict[addr];
                    if (bsa != null)
                    {
                        // Each block-settings entry supplies its own saving objects; AddRange
                        // flattens them into one list across all addresses.
                        var ids = bsa.GetObjectArrayToSaving();
                        if (ids != null)
                        {
                            list.AddRange(ids);
                        }
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Convenience overload that saves every address named in the network spec, with no test
        /// container.
        /// </summary>
        public Object[] GetSavingSettingsObj()
        {
            var _addr_lst = GetAddrListFromNwrkSpec();
            return GetSavingSettingsObj(_addr_lst, null);
        }

        /// <summary>
        /// Rebuilds BlockLoadedSettingsDict from scratch on every call. Records that map to the
        /// same address are grouped into one block-settings object. Any matching live entry in
        /// BlockSettingsDict gets the same records, then every live entry converts its record list
        /// into its primary struct.
        /// </summary>
        public bool SetSettingsOneDevFields(List<CommClassLib.Device.DevDataTypes.BlockSettings.SavingSettingsClass> ssc_lst)
        {
            bool result = true;
            BlockLoadedSettingsDict = new Dictionary<byte, BlockSettingsAbstract>();

            foreach (var ssc in ssc_lst)
            {
                // The address comes from type, subtype and block number. Two records with the same
                // triple therefore land in the same group.
                var addr = GetAddrFromTypeSybtypeAndNum(ssc.DevType, ssc.DevSubtype, ssc.BlockNum);
                if (BlockLoadedSettingsDict.ContainsKey(addr) == false)
                {
                    // The switch tests the enum's raw byte value. For example, a record whose
                    // DevType casts to 2 creates BlockSettingsMM, and 3 splits on subtype into the
                    // HF or digital receive/transmit class.
                    var type = (byte)ssc.DevType;
                    BlockSettingsAbstract blockSettings = null;
                    var lst = new List<DevDataTypes.BlockSettings.SavingSettingsClass>();
                    lst.Add(ssc);
                    switch (type)
                    {
                        case 1:
                            blockSettings = new BlockSettingsERM(addr, lst);
                            break;
                        case 2:
                            blockSettings = new BlockSettingsMM(addr, lst);
                            break;
                        case 3:
                            if (ssc.DevSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                            {
                                blockSettings = new BlockSettingsRxHf(addr, lst);
                            }
                            else
                            {
                                blockSettings = new BlockSettingsRxDGTL(addr, lst);
                            }
                            break;
                        case 4:
                            blockSettings = new BlockSettingsCommon(addr, lst);
                            break;
                        case 5:
                            blockSettings = new BlockSettingsCCM(addr, lst);
                            break;
                        // Any type value outside 1 to 5 also gets BlockSettingsCCM, so an unknown
                        // type still produces an entry instead of throwing.
                        default:
                            blockSettings = new BlockSettingsCCM(addr, lst);
                            break;
                    }

                    BlockLoadedSettingsDict.Add(addr, blockSettings);
                    // The first record for an address replaces the live entry's record list, which
                    // discards whatever that entry held before this load.
                    if (BlockSettingsDict.ContainsKey(addr))
                    {
                        BlockSettingsDict[addr].ReplaceSscLst(lst);
                    }
                }
                else
                {
                    // Later records for an address are appended both to the loaded group and to
                    // the live entry, which keeps the two lists in step.
                    BlockLoadedSettingsDict[addr].AddSscToLst(ssc);
                    if (BlockSettingsDict.ContainsKey(addr))
                    {
                        BlockSettingsDict[addr].AddSscToLst(ssc);
                    }
                }
            }

            // This runs over all of BlockSettingsDict, not just the addresses loaded here, so
            // entries untouched by this load are converted again from their current lists.
            foreach (var kvp in BlockSettingsDict)
            {
                kvp.Value.ConvertLstSscToprimaryStruct();
            }
            // The result starts true and nothing changes it, so callers always get true.
            return result;
        }

        /// <summary>
        /// Each object is written back only when its runtime type equals the registered type for a
        /// kind and also appears in _types. When _types is null or empty, nothing is written and
        /// the result is true. The blocks are separate ifs, so one object is tested against every
        /// kind. An exception while handling one object sets the result to false, and the loop goes
        /// on to the next object.
        /// </summary>
        public bool SetSupportedSerializeableFields(ref object[] _objects, Type[] _types, DevID[] _devices)
        {
            bool result = true;
            if (_types != null && _types.Length > 0)
            {

                foreach (var _obj in _objects)
                {
                    try
                    {
                        // Whole MM settings: both the working and the read-back arrays are
                        // reallocated with length EVENT_DEV_WAS_REPLACED, then entries are copied
                        // by position with no CRC check. Positions past the input length stay
                        // default.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_MM_SETTINGS])
                           && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            var settings = (t_mm_settings_struct[])_obj;
                            if (settings != null)
                            {

                                dev_mm_settings = new t_mm_settings_struct[EVENT_DEV_WAS_REPLACED];
                                dev_mm_settings_rd = new t_mm_settings_struct[EVENT_DEV_WAS_REPLACED];
                                for (int i = 0; i < settings.Length; i++)
                                {
                                    dev_mm_settings[i] = settings[i];
                                }
                            }
                        }
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE])
                           && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            // Only the first DevID is used. Its address minus 33 gives the slot,
                            // so DevAddr 35 writes dev_mm_settings[2]. A struct that fails its CRC
                            // check leaves the slot unchanged.
                            if (_devices != null && _devices.Length > 0)
                            {
                                var settings = (t_mm_settings_struct)_obj;

                                // check device crc
                                if (CrcTool.CheckStructCRC(settings))
                                {
                                    int index = _devices[0].DevAddr - 33;

                                    dev_mm_settings[index] = settings;

                                }


                            }
                        }



                        // Whole ERM settings: both arrays are reallocated like the MM ones, but
                        // only entries that pass their CRC check are copied. The rest stay
                        // default.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_ERM_SETTINGS])
                           && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            var settings = (t_erm_settings_struct[])_obj;
                            if (settings != null)
                            {

                                dev_erm_settings = new t_erm_settings_struct[EVENT_DEV_WAS_REPLACED];
                                dev_erm_settings_rd = new t_erm_settings_struct[EVENT_DEV_WAS_REPLACED];
                                for (int i = 0; i < settings.Length; i++)
                                {
                                    if (CrcTool.CheckStructCRC(settings[i]))
                                    {
                                        dev_erm_settings[i] = settings[i];
                                    }
                                }

                            }
                        }
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE]) && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            if (_devices != null && _devices.Length > 0)
                            {
                                var settings = (t_erm_settings_struct)_obj;

                                // check device crc
                                if (CrcTool.CheckStructCRC(settings))
                                {
                                    // The slot offset here is EVENT_PA_EXT_LOCK_IS_IN_WORK. The
                                    // COMM_MX_ONE_DEVICE branch uses the same offset for its
                                    // matrix row.
                                    int index = _devices[0].DevAddr - EVENT_PA_EXT_LOCK_IS_IN_WORK;

                                    dev_erm_settings[index] = settings;

                                }


                            }
                        }
                        // Whole HF receive/transmit settings use fixed three-element arrays, and
                        // entries are copied by position without a CRC check.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_RXTX_HF_SETTINGS]) && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            var settings = (t_rxtx_hf_settings_struct[])_obj;
                            if (settings != null)
                            {

                                dev_rx_hf_settings = new t_rxtx_hf_settings_struct[3];
                                dev_rx_hf_settings_rd = new t_rxtx_hf_settings_struct[3];

                                for (int i = 0; i < settings.Length; i++)
                                {
                                    dev_rx_hf_settings[i] = settings[i];
                                }

                            }
                        }
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_RXTX_HF_SETTINGS_ONE_DEVICE]) && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            if (_devices != null && _devices.Length > 0)
                            {
                                var settings = (t_rxtx_hf_settings_struct)_obj;

                                // check device crc
                                if (CrcTool.CheckStructCRC(settings))
                                {
                                    // The slot for one HF device is its address minus
                                    // EVENT_MM_KEY_FAIL, written only when the struct's CRC is
                                    // valid.
                                    int index = _devices[0].DevAddr - EVENT_MM_KEY_FAIL;

                                    dev_rx_hf_settings[index] = settings;
                                }
                            }
                        }
                        // Whole CCM settings also use fixed three-element arrays, copied without a
                        // CRC check.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS]) && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            var settings = (t_ccm_settings[])_obj;
                            if (settings != null)
                            {
                                dev_ccm_settings = new t_ccm_settings[3];
                                dev_ccm_settings_rd = new t_ccm_settings[3];
                                for (int i = 0; i < settings.Length; i++)
                                {
                                    dev_ccm_settings[i] = settings[i];
                                }
                            }
                        }
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE]) && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            var settings = (t_ccm_settings)_obj;

                            // check device crc
                            if (CrcTool.CheckStructCRC(settings))
                            {
                                // The CCM slot is the first device's address minus
                                // EVENT_POWER_REDUCTION_OFF; the struct must pass its CRC check.
                                int index = _devices[0].DevAddr - EVENT_POWER_REDUCTION_OFF;

                                dev_ccm_settings[index] = settings;


                            }
                        }
                        // IEC 101 settings are a single struct. They replace the field only when
                        // the CRC matches; otherwise the previous settings stay.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_101_SETTINGS]) && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            var settings = (t_iec101_settings)_obj;

                            // check device crc
                            if (CrcTool.CheckStructCRC(settings))
                            {
                                this.iec101_settings = settings;
                            }
                        }
                        // Each common-setting element is stored under a key built from its ID. The
                        // same ID, cast to a byte, is treated as a device address to look up the
                        // subtype kept in the description.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_COMMON_SETTINGS]) && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            var settings = (DeviceSettings.CommonSettingSerializationStuct[])_obj;
                            foreach (var structElem in settings)
                            {
                                var temp = structElem;
                                CommonDevSettings.Set(new DataStorageKey(temp.ID), new t_CommonDevSetting(temp.data.data, new CommonDevUtilityDesc(temp.data.description, GetDeviceSubTypeFromDevAdd((byte)temp.ID))));
                            }
                        }

                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_COMM_MX])
                           && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            // The whole matrix is taken as given: the incoming jagged array
                            // becomes devices_comm_mx directly, with no CRC check and no row
                            // reallocation.
                            devices_comm_mx = (t_erm_pa_comm_mx_v2_struct[][])_obj;
                        }

                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR])
                           && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            // Every existing row of the matrix and of its compare copy is replaced
                            // by a fresh 64-entry row. Then CRC-valid entries are copied for the
                            // first EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK rows. The outer array
                            // lengths stay as they were.
                            var settings = _obj as DeviceCommMx.CommMxByteArray;
                            if (settings.data != null)
                            {

                                for (int i = 0; i < devices_comm_mx.Length; i++)
                                {
                                    devices_comm_mx[i] = new t_erm_pa_comm_mx_v2_struct[64];
                                    devices_comm_mx_for_compare[i] = new t_erm_pa_comm_mx_v2_struct[64];
                                }

                                for (int index = 0; index < EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK; index++)
                                {
                                    for (int i = 0; i < 64; i++)
                                    {

                                        // check device crc

                                        if (CrcTool.CheckStructCRC(settings.data[index][i]))
                                        {
                                            devices_comm_mx[index][i] = settings.data[index][i];
                                        }



                                    }
                                }
                            }
                        }

                        // Same steps as the CommMxByteArray branch, but the source is a CommMx.Mx
                        // object, which gives this kind its own runtime type.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR_FROM_VALBELOR])
                           && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            var settings = _obj as CommMx.Mx;
                            if (settings.data != null)
                            {

                                for (int i = 0; i < devices_comm_mx.Length; i++)
                                {
                                    devices_comm_mx[i] = new t_erm_pa_comm_mx_v2_struct[64];
                                    devices_comm_mx_for_compare[i] = new t_erm_pa_comm_mx_v2_struct[64];
                                }

                                for (int index = 0; index < EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK; index++)
                                {
                                    for (int i = 0; i < 64; i++)
                                    {
                                        if (CrcTool.CheckStructCRC(settings.data[index][i]))
                                        {
                                            devices_comm_mx[index][i] = settings.data[index][i];
                                        }
                                    }
                                }
                            }
                        }


                        // One device's matrix row is picked by address minus
                        // EVENT_PA_EXT_LOCK_IS_IN_WORK. Each CRC-valid entry goes into the same
                        // position of that row, so invalid entries keep the row's earlier values.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE]) && Array.Exists(_types, x => x == _obj.GetType()))
                        {
                            var settings = (t_erm_pa_comm_mx_v2_struct[])_obj;

                            {
                                int index = _devices[0].DevAddr - EVENT_PA_EXT_LOCK_IS_IN_WORK;

                                for (int i = 0; i < settings.Length; i++)
                                {
                                    // check device crc
                                    if (CrcTool.CheckStructCRC(settings[i]))
                                    {
                                        devices_comm_mx[index][i] = (t_erm_pa_comm_mx_v2_struct)settings.GetValue(i);
                                    }
                                }


                            }
                        }

                    }
                    catch (Exception _ex)
                    {
                        // The exception is swallowed, so the caller only sees false, and earlier
                        // objects in the same call stay applied.
                        result = false;
                    }
                }
            }
            return result;

        }


        /// <summary>
        /// попытка получить количество полноценные событий из массива байт
        /// </summary>
        /// <param name="_array"></param>
        /// <returns></returns>
        public int GetEventsCountFromByteArray(byte[] _array)
        {
            // Counts with CRC checking turned on.
            return getEventsCountFromByteArray(_array, true);
        }

        /// <summary>
        /// Trailing bytes that do not fill a whole record are ignored. With CRC checking, a record
        /// counts only when the CRC16 of its bytes, minus the last two, equals its crc field.
        /// Without checking, the count is simply length divided by record size. A null array gives
        /// 0.
        /// </summary>
        private int getEventsCountFromByteArray(byte[] _array, bool check_crc)
        {
            int size;
            t_Event_simple ev;
            ev = new t_Event_simple();
            // The record size comes from the marshalled layout of t_Event_simple, so any change to
            // that struct's layout changes how the bytes are sliced.
            size = Marshal.SizeOf(ev);
            int result = 0;
            if (_array != null)
            {
                int temp_count = _array.Length / size;
                // The non-short-circuit & evaluates both sides. Either way, a zero count or
                // disabled checking falls to the else branch and returns the plain quotient.
                if (temp_count > 0 & check_crc)
                {
                    for (int i = 0; i < temp_count; i++)
                    {
                        byte[] temp = new byte[size];
                        Array.Copy(_array, i * size, temp, 0, size);
                        ev = (t_Event_simple)CommonUtils.MarshallArrayToStruct(temp, typeof(t_Event_simple));
                        // Dropping the last two bytes leaves the part the CRC is computed over.
                        // The struct was already decoded from the full slice, so ev.crc still
                        // holds the stored value.
                        Array.Resize(ref temp, temp.Length - 2);
                        int ev_crc = CrcTool.CRC16ArrTable(temp, temp.Length);
                        if (ev_crc == ev.crc)
                        {
                            result = result + 1;
                        }
                    }

                }
                else
                {
                    result = temp_count;
                }
            }
            return result;
        }

        /// <summary>
        /// попытка получить количество полноценные событий из массива байт
        /// </summary>
        /// <param name="_array"></param>
        /// <returns></returns>
        public int GetEventsCountFromByteArray(byte[] _array, Boolean check_crc)
        {
            return getEventsCountFromByteArray(_array, check_crc);
        }

        /// <summary>
        /// Maps relay 1 to 24 onto a contact pair. Relays are grouped by threes, each group spans
        /// six contacts, and the pair is three apart. For example, relay 1 gives 1 and 4, relay 5
        /// gives 8 and 11, and relay 24 gives 45 and 48. Numbers out of range return 0 and 0.
        /// </summary>
        public static byte[] GetRelayContacts(int _relay_num)
        {
            byte[] result = new byte[2];

            if (_relay_num >= 1 && _relay_num <= 24)
            {
                // Zero-basing first makes relays 1 to 3 share group 0. The remainder then picks
                // the offset inside the group.
                _relay_num = _relay_num - 1;
                byte div_index = (byte)(_relay_num / 3);
                byte mod_index = (byte)(_relay_num - (div_index * 3));
                result[0] = (byte)(div_index * 6 + mod_index + 1);
                result[1] = (byte)(result[0] + 3);
            }
            return result;
        }


        /// <summary>
        /// Slices the array the same way as the counting method. Records are returned in array
        /// order, so the list holds exactly the records that count would include with the same
        /// flag.
        /// </summary>
        public List<t_Event_simple> GetEventsFromByteArray(byte[] _array, bool _check_crc)
        {
            var result = new List<t_Event_simple>();
            int size;
            t_Event_simple ev;
            ev = new t_Event_simple();
            size = Marshal.SizeOf(ev);

            if (_array != null)
            {
                // A null array, or one shorter than a single record, yields an empty list rather
                // than null.
                int temp_count = _array.Length / size;
                if (temp_count > 0)
                {
                    for (int i = 0; i < temp_count; i++)
                    {
                        byte[] temp = new byte[size];
                        Array.Copy(_array, i * size, temp, 0, size);
                        ev = (t_Event_simple)CommonUtils.MarshallArrayToStruct(temp, typeof(t_Event_simple));
                        Array.Resize(ref temp, temp.Length - 2);
                        if (_check_crc)
                        {

                            // When checking is on, records whose recomputed CRC16 differs from
                            // their stored crc are skipped silently, without any error.
                            int ev_crc = CrcTool.CRC16ArrTable(temp, temp.Length);
                            if (ev_crc == ev.crc)
                            {
                                result.Add(ev);
                            }
                        }
                        else
                        {
                            result.Add(ev);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps each serialize kind to the runtime type that SetSupportedSerializeableFields
        /// expects for it. The network-spec kind is added only when specType is one of the two
        /// known spec versions; otherwise that kind has no entry. Each kind is added once, since
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        public static Dictionary<t_DevSerializeTypes, System.Type> GetSupportedSerializableTypesDictionary()
        {
            var devSupportedSerializeableTypes_ = new Dictionary<t_DevSerializeTypes, Type>();
            //FUNCTION 0x41
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_WHOLE_MM_SETTINGS, typeof(t_mm_settings_struct[]));
            //FUNCTION 0x42
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_WHOLE_ERM_SETTINGS, typeof(t_erm_settings_struct[]));
            //FUNCTION 0x45
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_WHOLE_RXTX_HF_SETTINGS, typeof(t_rxtx_hf_settings_struct[]));
            //FUNCTION 0x60,& //FUNCTION 0x61
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_WHOLE_COMMON_SETTINGS, typeof(DeviceSettings.CommonSettingSerializationStuct[]));
            //FUNCTION 0x44
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_101_SETTINGS, typeof(t_iec101_settings));

            //FUNCTION 0x50
            
            if (specType == typeof(t_cbnt_ntwrk_spec_v1))
                devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_CBNT_NTWRK_SPEC, typeof(t_cbnt_ntwrk_spec_v1));
            else if (specType == typeof(t_cbnt_ntwrk_spec_v2))
                devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_CBNT_NTWRK_SPEC, typeof(t_cbnt_ntwrk_spec_v2));

            //FUNCTION 0x50
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_SESSION_INFO, typeof(t_cbnt_session_info_struct));
            //FUNCTION 0x50
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_CBNT_INFO, typeof(t_cbnt_info_struct));
            //FUNCTION 0x40
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_WHOLE_COMM_MX, typeof(t_erm_pa_comm_mx_v2_struct[][]));
            //FUNCTION 0x80
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR, typeof(DeviceCommMx.CommMxByteArray));
            //FUNCTION 0x80
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR_FROM_VALBELOR, typeof(CommMx.Mx));

            //FUNCTION 0x43
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_EVENTS_ARR, typeof(t_Event[]));


            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_UID, typeof(DevID));
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_UIDLIST, typeof(DevID[]));

            //FUNCTION 0x40
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE, typeof(t_erm_pa_comm_mx_v2_struct[]));

            //FUNCTION 0x40
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE_FROM_VALBELOR, typeof(t_erm_pa_comm_mx_v2_struct[]));
            //FUNCTION 0x41
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE, typeof(t_mm_settings_struct));
            //FUNCTION 0x42
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE, typeof(t_erm_settings_struct));
            //FUNCTION 0x45
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_RXTX_HF_SETTINGS_ONE_DEVICE, typeof(t_rxtx_hf_settings_struct));
            //FUNCTION 0x4A
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE, typeof(t_ccm_settings));
            //FUNCTION 0x4B
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS, typeof(t_ccm_settings[]));
            //FIELD
            devSupportedSerializeableTypes_.Add(t_DevSerializeTypes.t_FIELD, typeof(CommClassLib.Device.DevDataTypes.BlockSettings.SavingSettingsClass));
            return devSupportedSerializeableTypes_;
        }

        /// <summary>
        /// Flattens the dictionary's values into an array, keeping duplicates; callers use it as
        /// the set of types allowed through serialization.
        /// </summary>
        public static Type[] GetSupportedSerializeableTypes()
        {
            var result = new List<Type>();

            var dict = GetSupportedSerializableTypesDictionary();

            if (dict != null)
            {
                foreach (var type in dict.Values)
                {
                    result.Add(type);
                }
            }

            // The dictionary is built fresh on each call, so the array always reflects the current
            // specType.
            return result.ToArray();
        }


        /// <summary>
        /// заполнение словаря сообщений об ошибках
        /// </summary>
        private void FillErrMessTypes()
        {
            // Dictionary.Add throws on a repeated key, so this fill may run only once for a given
            // devErrMess instance.
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_CBNT_NTRWK_NO_RX_FAIL, "Нет приема по шкафной сети");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_RELAY_OPEN_LOOP, "Обрыв в обмотке реле");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_RELAY_SHORT_CIRCUIT, "Короткое замыкание в обмотке реле");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_KEY, "Ошибка автоконтроля цепи КУ");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_UPASK_INPUT, "Ошибка автоконтроля цепи входа управления");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_SOME_DEV_LOST_FROM_CBNT_NTWRK, "Потеря модуля из ШС");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_DEV_IS_NOT_IN_OPERATE, "Устройство не было введено в работу при старте");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_CBNT_NTRWK_NO_TX_FAIL, "Нет передачи в шкафную сеть");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_ERM_DEV_WRONG_PA_COMM_MX, "Обнаружен МИР, содержащий неверную исполнительную схему");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_FRAM_CRC_INCORRECT, "Ошибка при чтении из ЭНП");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_KICK_FROM_OPERATE_BY_CBNT_NTWRK, String.Empty);
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_SELFKICK_FROM_OPERATE, "Выведен из работы  после холодного старта");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_ALARM_RELAY_IS_CLOSED, "Замкнуты контакты реле СИГН");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_DEV_WRONG_SETTINGS, "Обнаружен модуль содержащий неправильные настройки");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_FOREIGN_DEV_ON_FIRE, "Устройство, которое должено было подменить отсутстствующее, неисправно");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_TRANSLATION_BREAK_BY_RPT, "Трансляция по ШС прекращена по кол-ву повторов");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_WRONG_SETTINGS_INIT, "При инициализации обнаружены неправильные настройки");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_WRONG_PA_COMM_MX_INIT, "При инициализации обнаружена неправильная схема");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_MCU_COMM_NO_RX, "Сломался межпроцессорный обмен");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_HF_TX_AMPL_TEMPR_WARN_LVL, "Температура ВЧ-усилителя превысила порог \"предупреждения\"");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_HF_TX_AMPL_TEMPR_ERR_LVL, "Температура ВЧ-усилителя превысила все допустимые значения. Похоже, ВЧ-усилитель сейчас сгорит. Уже чувствуете запах дыма?");
            devErrMess.Add(CommClassLib.Utils.err_mess.ERR_TX_TRSM_HF_COM_DRTN_EXCDD_LMT_WARN, "Превышено время ожидания передачи команды");
        }
        /// <summary>
        /// попытка выдачи описания сообщения об ошибке. если не попытака вернет строку с кодом ошибки
        /// </summary>
        /// <param name="_mess"></param>
        /// <returns></returns>
        public string GetErrMessDescription(err_mess _mess)
        {
            // The enum's own name is the fallback. Codes without an entry in devErrMess still
            // produce readable text instead of an empty string or an exception.
            string result = _mess.ToString();
            if (devErrMess.Keys.Contains(_mess))
            {
                result = devErrMess[_mess];
            }
            return result;
        }

    }
}
