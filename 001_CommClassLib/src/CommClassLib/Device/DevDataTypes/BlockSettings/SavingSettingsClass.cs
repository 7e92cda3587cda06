/*
 * Converts a settings struct into a flat list of self-describing byte records, and writes such
 * records back into a struct of the same shape, using reflection in both directions.
 * GetFieldDataFromObj visits the public fields and descends into nested structs and struct arrays.
 * For each non-struct field tagged with attrFieldObj it builds a SavingSettingsFieldClass keyed by
 * that attribute's enum descriptor plus an element index. SetFieldDataToObj repeats the same walk
 * over a target, finds each tagged field's record with FindField and lets the record's GetValue
 * rebuild the value, writing boxed copies back level by level. The block's device type, subtype
 * and number travel with the records, either given directly or taken apart from a device address
 * by Device_t helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Reflection;
using System.Reflection;
using System.Runtime.InteropServices;

namespace CommClassLib.Device.DevDataTypes.BlockSettings
{
    /// <summary>
    /// Holds one block's saved settings: which device block they came from and the flat record list
    /// built from its settings struct. Records are matched by descriptor and index, not by position
    /// in SavingFields.
    /// </summary>
    [Serializable]
    public class SavingSettingsClass
    {
        public t_cbnt_ntwrk_dev_type DevType;
        public t_cbnt_ntwrk_dev_subtype DevSubtype;
        public byte BlockNum;

        /// <summary>
        /// The object-taking constructors fill this from a struct, in the order of the reflection
        /// walk, so lookups go through FindField rather than through fixed positions.
        /// </summary>
        public SavingSettingsFieldClass[] SavingFields;


        /// <summary>
        /// Leaves SavingFields as ten null slots. FindField and SetSavingFieldClass call a method
        /// on each slot, so the slots must be filled before either is used.
        /// </summary>
        public SavingSettingsClass()
        {            
            SavingFields = new SavingSettingsFieldClass[10];
        }

        /// <summary>
        /// Sets only the identity of the block; SavingFields is left as it is.
        /// </summary>
        public void SetBlockCharacteristics(t_cbnt_ntwrk_dev_type _type,
            t_cbnt_ntwrk_dev_subtype _subtype, byte _block_num)
        {
            DevType = _type;
            DevSubtype = _subtype;
            BlockNum = _block_num;
        }

        public SavingSettingsClass(t_cbnt_ntwrk_dev_type _type, t_cbnt_ntwrk_dev_subtype _subtype, byte _block_num,
            SavingSettingsFieldClass[] _savingFields)
        {
            DevType = _type;
            DevSubtype = _subtype;            
            BlockNum = _block_num;
            SavingFields = _savingFields;
        }

        /// <summary>
        /// Takes type, subtype and block number apart from one device address through Device_t
        /// helpers. The type helper's result is cast to the enum.
        /// </summary>
        public SavingSettingsClass(byte addr, SavingSettingsFieldClass[] _savingFields)
        {
            DevType =(t_cbnt_ntwrk_dev_type) Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            DevSubtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);
            BlockNum = Device_t.GetBlockNum_b(addr);            
            SavingFields = _savingFields;
        }
        /// <summary>
        /// Builds the record list straight from a settings struct. -1 is the index carried by
        /// fields that are not inside a struct array.
        /// </summary>
        public SavingSettingsClass(t_cbnt_ntwrk_dev_type _type, t_cbnt_ntwrk_dev_subtype _subtype, byte _block_num,
            object data)
        {
            DevType = _type;
            DevSubtype = _subtype;            
            BlockNum = _block_num;
            SavingFields = GetFieldDataFromObj(data, -1).ToArray();
        }

        /// <summary>
        /// Same as the constructor above, but the block identity comes from a device address.
        /// </summary>
        public SavingSettingsClass(byte addr, object data)
        {
            DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            DevSubtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);
            BlockNum = Device_t.GetBlockNum_b(addr);            
            SavingFields = GetFieldDataFromObj(data, -1).ToArray();
        }

        /// <summary>
        /// Recursively flattens the public instance fields of data_struct into records. Nested
        /// structs (value types that are not enums, primitives or arrays) are walked with the same
        /// index, and struct array elements are walked with their own position as index. Any other
        /// field yields one record per attrFieldObj attribute on it, and fields without that
        /// attribute yield nothing. A null data_struct gives an empty list. Example: a top-level
        /// field tagged A gives record (A, -1); a field tagged B inside element 3 of a struct array
        /// gives (B, 3).
        /// </summary>
        private List<SavingSettingsFieldClass> GetFieldDataFromObj(object data_struct, int index)
        {
            var lst_allfields = new List<SavingSettingsFieldClass>();

            if (data_struct != null)
            {
                FieldInfo[] finfo = data_struct.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
                foreach (var item in finfo)
                {
                    Type field_type = item.FieldType;

                    // Nested struct: its own fields carry the attributes, so it is walked with the
                    // caller's index.
                    if (field_type.IsValueType && !field_type.IsEnum && !field_type.IsPrimitive && !field_type.IsArray)// needAddOneObj
                    {
                        object locstruct = item.GetValue(data_struct);
                        lst_allfields.AddRange(GetFieldDataFromObj(locstruct, index));
                    }
                    else
                    {
                        if (field_type.IsArray)
                        {
                            // A null array contributes no records.
                            Array array = (Array)item.GetValue(data_struct);

                            if (array != null)
                            {
                                for (int i = 0; i < array.Length; i++)
                                {
                                    object elem = array.GetValue(i);

                                    var t_type = elem.GetType();

                                    // An array of structs is walked element by element, and each
                                    // element's position becomes the index for the records inside
                                    // it.
                                    if (t_type.IsValueType && !t_type.IsEnum && !t_type.IsPrimitive && !t_type.IsArray)// needAddOneObj
                                    {
                                        lst_allfields.AddRange(GetFieldDataFromObj(elem, i));
                                    }                                    
                                    else
                                    {
                                        // For an array of non-struct elements, the first element
                                        // decides this branch and the attribute is read from the
                                        // array field itself. The whole array becomes one record
                                        // holding every element, and the break stops the element
                                        // loop so the array is not stored again for each element.
                                        object[] all_attr = item.GetCustomAttributes(true);
                                        if (all_attr.Length != 0)
                                        {
                                            for (int ind_attr = 0; ind_attr < all_attr.Length; ind_attr++)
                                            {
                                                if (all_attr[ind_attr].GetType() == typeof(attrFieldObj))
                                                {
                                                    var field_attr_obj = all_attr[ind_attr] as attrFieldObj;
                                                    var attr_obj = field_attr_obj.GetObj();
                                                    object data_val = item.GetValue(data_struct);
                                                    // The record stores the full array value with the
                                                    // caller's index, not an element position.
                                                    lst_allfields.Add(new SavingSettingsFieldClass(attr_obj, index, data_val));

                                                }
                                            }
                                        }
                                        break;

                                    }
                                }

                            }

                        }
                        else
                        {
                            // Scalars, enums, strings and other reference types land here. Each
                            // attrFieldObj on the field adds one record of its current value.
                            object[] all_attr = item.GetCustomAttributes(true);
                            if (all_attr.Length != 0)
                            {
                                for (int ind_attr = 0; ind_attr < all_attr.Length; ind_attr++)
                                {
                                    if (all_attr[ind_attr].GetType() == typeof(attrFieldObj))
                                    {
                                        var field_attr_obj = all_attr[ind_attr] as attrFieldObj;
                                        var attr_obj = field_attr_obj.GetObj();
                                        object data_val = item.GetValue(data_struct);
                                        lst_allfields.Add(new SavingSettingsFieldClass(attr_obj, index, data_val));

                                    }
                                }
                            }
                        }
                    }
                }
            }
            return lst_allfields;
        }
        /// <summary>
        /// Replaces the first record that matches the descriptor and index with ssfc. When nothing
        /// matches, the array is left unchanged and no record is added.
        /// </summary>
        public void SetSavingFieldClass(object attr_obj, int index, SavingSettingsFieldClass ssfc)
        {
            for (int i = 0; i < SavingFields.Length; i++)
            {
                if (SavingFields[i].IsThisWhatYouNeed(attr_obj, index))
                {
                    SavingFields[i] = ssfc;
                    break;
                }
            }
        }

        /// <summary>
        /// Linear search by IsThisWhatYouNeed that returns the first match or null. If a struct
        /// tags two fields the same way, both records exist but only the first can ever be found.
        /// </summary>
        public SavingSettingsFieldClass FindField(object attr_obj, int index)
        {
            SavingSettingsFieldClass ret = null;
            for (int i = 0; i < SavingFields.Length; i++)
            {
                if (SavingFields[i].IsThisWhatYouNeed(attr_obj, index))
                {
                    ret = SavingFields[i];
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Reverse of GetFieldDataFromObj: walks target_struct with the same rules and, for each
        /// tagged field that has a matching record, replaces the field's value with the one the
        /// record rebuilds. It returns the records that were applied, and tagged fields without a
        /// record keep their current values. FieldInfo.SetValue on the boxed target changes that
        /// box, which is what the caller holds afterwards.
        /// </summary>
        public List<SavingSettingsFieldClass> SetFieldDataToObj(ref object target_struct, int index = -1)
        {
            var lst_allfields = new List<SavingSettingsFieldClass>();

            FieldInfo[] finfo = target_struct.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (var item in finfo)
            {
                Type field_type = item.FieldType;
                if (field_type.IsValueType && !field_type.IsEnum && !field_type.IsPrimitive && !field_type.IsArray)// needAddOneObj
                {
                    // GetValue returns a boxed copy of the nested struct. The recursive call fills
                    // that copy and SetValue writes it back; without the write-back the changes
                    // would stay in the copy.
                    object locstruct = item.GetValue(target_struct);
                    lst_allfields.AddRange(SetFieldDataToObj(ref locstruct, index));
                    item.SetValue(target_struct, locstruct);
                }
                else
                {
                    if (field_type.IsArray)
                    {
                        Array array = (Array)item.GetValue(target_struct);
                        if (array != null)
                        {
                            for (int i = 0; i < array.Length; i++)
                            {
                                object elem = array.GetValue(i);
                                var t_type = elem.GetType();

                                if (t_type.IsValueType && !t_type.IsEnum && !t_type.IsPrimitive && !t_type.IsArray)// needAddOneObj
                                {
                                    lst_allfields.AddRange(SetFieldDataToObj(ref elem, i));
                                    // Struct array elements are copies too, so each filled element
                                    // is stored back into the array at position i.
                                    array.SetValue(elem, i);
                                }                                
                                else
                                {
                                    object[] all_attr = item.GetCustomAttributes(true);
                                    if (all_attr.Length != 0)
                                    {
                                        for (int ind_attr = 0; ind_attr < all_attr.Length; ind_attr++)
                                        {
                                            if (all_attr[ind_attr].GetType() == typeof(attrFieldObj))
                                            {
                                                var field_attr_obj = all_attr[ind_attr] as attrFieldObj;
                                                var attr_obj = field_attr_obj.GetObj();
                                                // Looks the record up by descriptor and the caller's
                                                // index, matching how GetFieldDataFromObj stored a
                                                // non-struct array as one record.
                                                var ret = FindField(attr_obj, index);
                                                if (ret != null)
                                                {
                                                    object data_val = item.GetValue(target_struct);
                                                    // The current array is passed in so GetValue can
                                                    // read its type and shape. GetValue may return a new
                                                    // array, which then replaces the field's array.
                                                    ret.GetValue(ref data_val);
                                                    item.SetValue(target_struct, data_val);
                                                    lst_allfields.Add(ret);
                                                }
                                            }
                                        }
                                    }
                                    // As on the reading side, the whole array was handled once, so
                                    // the element loop stops.
                                    break;
                                }
                            }

                        }

                    }
                    else
                    {
                        object[] all_attr = item.GetCustomAttributes(true);
                        if (all_attr.Length != 0)
                        {
                            for (int ind_attr = 0; ind_attr < all_attr.Length; ind_attr++)
                            {
                                if (all_attr[ind_attr].GetType() == typeof(attrFieldObj))
                                {
                                    var field_attr_obj = all_attr[ind_attr] as attrFieldObj;
                                    var attr_obj = field_attr_obj.GetObj();
                                    // A tagged field with no stored record is left as it is and is
                                    // not reported.
                                    var ret = FindField(attr_obj, index);
                                    if (ret != null)
                                    {
                                        object data_val = item.GetValue(target_struct);
                                        ret.GetValue(ref data_val);
                                        item.SetValue(target_struct, data_val);
                                        lst_allfields.Add(ret);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return lst_allfields;
        }
    }

    /// <summary>
    /// Serializable record of one settings field. It holds the enum descriptor that tags the field
    /// (as type name and integer value), the element index, and the value flattened into bytes with
    /// its type name and array shape. The Type fields are NonSerialized, so after a round trip only
    /// the name strings remain for matching.
    /// </summary>
    [Serializable]
    public class SavingSettingsFieldClass
    {
        /// <summary>
        /// Integer value of the descriptor enum. Together with TypeFieldDescriptorFullName and
        /// AdditionalIndex1 it identifies the record.
        /// </summary>
        public int FieldNumber = 0;
        [NonSerialized]
        private Type FieldDescriptorType = typeof(Device_t.enum_rxtx_hf_settings_identity);
        /// <summary>
        /// Holds the descriptor type's Name (no namespace), which IsThisWhatYouNeed compares
        /// against.
        /// </summary>
        public string TypeFieldDescriptorFullName = "";
        /// <summary>
        /// -1 for fields outside struct arrays, otherwise the array position; see
        /// SavingSettingsClass.GetFieldDataFromObj.
        /// </summary>
        public int AdditionalIndex1 = -1;
        public int DataLength = 0;
        public byte[] DataArray = new byte[0];
        /// <summary>
        /// One length for a plain array, or {rows, length of first row} for a jagged one. It stays
        /// a one-element zero array for non-array values. GetValue does not read it and takes the
        /// shape from the target instead.
        /// </summary>
        public int[] ArrayDimention = new int[1];
        [NonSerialized]
        private Type FieldDataType = typeof(int);
        /// <summary>
        /// Type.Name of the value, e.g. "UInt16[]" for a ushort array. GetValue compares it with
        /// the target's type name to choose how to rebuild.
        /// </summary>
        public string TypeFieldFullName = "";
        /// <summary>
        /// The original value object, reachable only through GetData; GetValue rebuilds from
        /// DataArray instead.
        /// </summary>
        private object Data;

        /// <summary>
        /// Matches when the descriptor's type name, its integer value and the index all equal the
        /// stored ones. Example: a descriptor of enum type E with value 5 and index 2 matches a
        /// record with name "E", FieldNumber 5 and AdditionalIndex1 2, while the same descriptor
        /// with index -1 does not. Enums with the same short name in different namespaces compare
        /// equal.
        /// </summary>
        public bool IsThisWhatYouNeed(object _descriptor, int _index)
        {
            if (_descriptor == null)
            {
                return false;
            }
            else
            if (TypeFieldDescriptorFullName == _descriptor.GetType().Name &&
                FieldNumber == Convert.ToInt32(_descriptor) &&
                AdditionalIndex1 == _index)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public object GetData()
        {
            return Data;
        }

        /// <summary>
        /// Encodes only when the descriptor is an enum and data is non-null. Otherwise DataArray
        /// stays empty, DataLength is 0 and the key fields keep their defaults (FieldNumber 0,
        /// index -1), though non-null data and its type name are still kept.
        /// </summary>
        public SavingSettingsFieldClass(object _descriptor, int _index, object _data)
        {
            if (_descriptor.GetType().IsEnum && _data != null)
            {
                FieldDescriptorType = _descriptor.GetType();
                TypeFieldDescriptorFullName = FieldDescriptorType.Name;
                FieldNumber = Convert.ToInt32(_descriptor);
                AdditionalIndex1 = _index;
                if (_data.GetType().IsEnum)
                {
                    // Enum values are stored through their int value, which GetValue reads back as
                    // an int.
                    DataArray = CommonUtils.MarshallStructToArray(Convert.ToInt32(_data));
                }
                else
                {
                    if (_data.GetType().IsArray)
                    {
                        Array array = (Array)_data;
                        var list_array = new List<byte>();
                        // A jagged array is recognised by its first element and flattened row
                        // after row. Only the first row's length is recorded, so rows are expected
                        // to share that length.
                        if (array.Length > 0 && array.GetValue(0).GetType().IsArray)
                        {
                            for (int i = 0; i < array.Length; i++)
                            {
                                Array elem = (Array)array.GetValue(i);
                                for (int j = 0; j < elem.Length; j++)
                                {
                                    list_array.AddRange(CommonUtils.MarshallStructToArray(elem.GetValue(j)));
                                }
                            }
                            ArrayDimention = new int[2] {array.Length, ((Array)array.GetValue(0)).Length };
                        }
                        else
                        {
                            for (int i = 0; i < array.Length; i++)
                            {

                                object elem;
                                if(array.GetType().GetElementType() == typeof(char))
                                {
                                    // char is stored as UInt16; GetValue halves its element count
                                    // for char targets to match.
                                    elem = (UInt16)(char)array.GetValue(i);
                                }
                                else
                                {
                                    elem = array.GetValue(i);
                                }

                                list_array.AddRange(CommonUtils.MarshallStructToArray(elem));
                            }
                            ArrayDimention = new int[1] { array.Length};
                        }
                        DataArray = list_array.ToArray();

                    }
                    else
                    {
                        DataArray = CommonUtils.MarshallStructToArray(_data);
                    }
                }

            }

            // DataLength mirrors DataArray and is what GetValue uses to size its copies.
            DataLength = DataArray.Length;
            if (_data != null)
            {
                FieldDataType = _data.GetType();
                TypeFieldFullName = FieldDataType.Name;
            }
            Data = _data;
        }

        

        public SavingSettingsFieldClass()
        {

        }

        /// <summary>
        /// Writes the stored value into _target_val, using the target's current type and shape to
        /// decide how. When the type names match, a jagged array gets new rows copied into its
        /// existing outer array, and a plain array is replaced by a new array sized from
        /// DataLength. An enum is restored only if the stored int is a defined member, and anything
        /// else is unmarshalled from DataArray. Returns true whenever _target_val ends non-null,
        /// including when nothing was copied. An empty target array is left untouched.
        /// </summary>
        public bool GetValue(ref object _target_val)
        {
            bool is_finish = false;
            if (_target_val.GetType().Name == TypeFieldFullName)
            {
                if (_target_val.GetType().IsArray)
                {
                    if(((Array)_target_val).Length > 0)
                    {
                        if (((Array)_target_val).GetValue(0).GetType().IsArray)
                        {
                            int count = ((Array)_target_val).Length;
                            // Each row gets an equal share of the bytes. Example: a byte[3][4]
                            // stored as 12 bytes gives count 3 and 4 bytes per row; each new row
                            // takes its length from the target's first row.
                            int elem_data_length = (DataLength / count);

                            for (int i= 0; i < count; i++)
                            {
                                Array arr = Array.CreateInstance(((Array)_target_val).GetValue(0).GetType().GetElementType(), ((Array)((Array)_target_val).GetValue(0)).Length);
                                Buffer.BlockCopy(DataArray,elem_data_length * i, arr, 0, elem_data_length);
                                ((Array)_target_val).SetValue(arr, i);
                            }
                        }
                        else
                        {
                            // The element count is DataLength divided by the marshalled element
                            // size, e.g. 6 bytes into a ushort[] gives 3 elements. The target's
                            // own length is ignored.
                            int elem_length = Marshal.SizeOf(_target_val.GetType().GetElementType());

                            int count = DataLength / elem_length;
                            // Marshal.SizeOf reports 1 for char, while each char was stored as a
                            // 2-byte UInt16, so the count is halved. Example: 3 chars give
                            // DataLength 6, count 6, then 3.
                            if(_target_val.GetType().GetElementType() == typeof(char))
                            {
                                count = count / 2;
                            }

                            Array cpy_arr = Array.CreateInstance(_target_val.GetType().GetElementType(), count);

                            // Buffer.BlockCopy counts in bytes and accepts only arrays of
                            // primitive types.
                            Buffer.BlockCopy(DataArray, 0, cpy_arr, 0, DataLength);
                            _target_val = cpy_arr;
                        }
                    }
                }
                else if (_target_val.GetType().IsEnum)
                {
                    int cast_val = (int)CommonUtils.MarshallArrayToStruct(DataArray, typeof(int));
                    object restored_val = Enum.ToObject(_target_val.GetType(), cast_val);
                    // An undefined value leaves the target unchanged rather than producing an
                    // out-of-range enum.
                    if(Enum.IsDefined(_target_val.GetType(), restored_val))
                    {
                        _target_val = restored_val;
                    }
                    
                }
                else
                {
                    _target_val = CommonUtils.MarshallArrayToStruct(DataArray, _target_val.GetType());
                }
            }
            else
            {
                // When the type names differ, only arrays are handled; a non-array target is left
                // as it was.
                if (_target_val.GetType().IsArray)
                {
                    if (((Array)_target_val).Length > 0)
                    {
                        // Jagged target whose row type name equals the stored type name; it is
                        // split into equal byte shares as above.
                        if (((Array)_target_val).GetValue(0).GetType().IsArray && _target_val.GetType().GetElementType().Name == TypeFieldFullName)
                        {
                            int count = ((Array)_target_val).Length;
                            int elem_data_length = (DataLength / count);

                            for (int i = 0; i < count; i++)
                            {
                                Array arr = Array.CreateInstance(((Array)_target_val).GetValue(0).GetType().GetElementType(), ((Array)((Array)_target_val).GetValue(0)).Length);
                                Buffer.BlockCopy(DataArray, elem_data_length * i, arr, 0, elem_data_length);
                                ((Array)_target_val).SetValue(arr, i);
                            }
                        }
                        else
                        {
                            // Otherwise the bytes are copied into a new array of the target's
                            // element type, whatever type was stored.
                            int elem_length = Marshal.SizeOf(_target_val.GetType().GetElementType());

                            int count = DataLength / elem_length;
                            Array cpy_arr = Array.CreateInstance(_target_val.GetType().GetElementType(), count);

                            Buffer.BlockCopy(DataArray, 0, cpy_arr, 0, DataLength);
                            _target_val = cpy_arr;
                        }
                    }
                }
            }

            if (_target_val != null)
            {
                is_finish = true;
            }

            return is_finish;
        }




    }




}
