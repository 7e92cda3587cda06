/*
 * Keeps minimum, default and maximum values for the device settings fields and lets callers read
 * or change one field by its attrFieldObj descriptor. The three value sets live in one
 * SettingsLimit struct, which is loaded from limits.xml when the object is built and written back
 * only by SaveLimits. GetFieldInfo and SetField walk the nested structs by reflection to the first
 * field whose attribute equals the descriptor. Because the sets are structs, every change is made
 * on boxed copies that are written back level by level and then unboxed into settingsLimit.
 * Instance gives a lazily created shared object.
 */
using CommClassLib.Utils;
using System;
using CommClassLib.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CommClassLib.Containers;
using CommClassLib.Device.DevDataTypes.CommonDev.SettingsNewType.General;

namespace CommClassLib.Device.DevDataTypes
{
    public class SettingsLimitsManager
    {
        public struct FieldLimits
        {
            public double MaxLimit;
            public double MinLimit;
            public double DevValue;
        }

        /// <summary>
        /// Three copies of the same settings layout, one per limit kind. This is the single object
        /// saved to and loaded from the XML file.
        /// </summary>
        [Serializable]
        public struct SettingsLimit
        {
            public settings_saving_set min_sett;
            public settings_saving_set def_sett;
            public settings_saving_set max_sett;
        }

        [Serializable]
        public struct common_settings_saving_set
        {
            public Device_t.t_input_for_selftest_settings_nt Input_For_Selftest_Settings_Nt;
            public Device_t.t_input_state_scan_settings_nt Input_state_scan_settings;
            public Device_t.t_lpa_work_manager_settings_nt Lpa_work_manager_settings;
            public Device_t.t_relay_driver_settings_nt Relay_driver_settings;

        }
        /// <summary>
        /// The layout searched by the Get/Set methods; fields inside Common_Settings are reached
        /// through the nested-struct recursion.
        /// </summary>
        [Serializable]
        public struct settings_saving_set
        {
            public Device_t.t_rxtx_hf_settings_struct Rx_hf_Settings;
            public Device_t.t_erm_settings_struct Erm_settings;
            public Device_t.t_mm_settings_struct Mm_settings;
            public Device_t.t_ccm_settings Ccm_Settings;
            public common_settings_saving_set Common_Settings;
        }

        private static SettingsLimitsManager instance;
        /// <summary>
        /// Creates the shared object on first read. The constructor is public as well, so
        /// separately made instances keep their own limits.
        /// </summary>
        public static SettingsLimitsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SettingsLimitsManager();
                }
                return instance;
            }
        }
            
        private SettingsLimit settingsLimit;

        /// <summary>
        /// Order matters: arrays are given one element first, and only then may LoadLimits replace
        /// the whole struct with the file's contents. If LoadFromXml reports failure or the file
        /// holds no SettingsLimit, the one-element-array defaults remain.
        /// </summary>
        public SettingsLimitsManager()
        {
            settingsLimit = default(SettingsLimit);
            // Boxing lets InitArray change the struct through reflection, and the changed box is
            // then unboxed back.
            var dataObj = (object)settingsLimit;
            InitArray(ref dataObj);
            settingsLimit = (SettingsLimit)dataObj;
            LoadLimits();
        }

        /// <summary>
        /// Returns a fresh default struct, not the loaded limits. Its array fields are null because
        /// InitArray has not run on it.
        /// </summary>
        public SettingsLimit GetDefaultLimits()
        {
            return default(SettingsLimit);
        }

        /// <summary>
        /// Writes the current limits to limits.xml as the only item of a device container typed
        /// t_DEVICE_LIMITS. The Set methods change memory only, so this must be called to keep
        /// their changes.
        /// </summary>
        public void SaveLimits()
        {
            using (var ddf = new DeviceDataFlow())
            {
                var container = new DeviceDataContainer();
                // Save and Load register the same extraTypes list; a type added to one belongs in
                // the other too.
                ddf.extraTypes = new Type[]
                {
                    typeof(SettingsLimit)
                };
                container.SerializeTime = DateTime.Now;
                container.DevType = t_cbnt_ntwrk_dev_type.NO_TYPE;
                container.ContainerType = t_ContainerType.t_DEVICE_LIMITS;
                var allStructs = new List<object>();
                allStructs.Add(settingsLimit);
                container.Info = allStructs.ToArray();
                ddf.Save2Xml(ref container, "limits.xml");
            }
        }

        public void LoadLimits()
        {
            using (var ddf = new DeviceDataFlow())
            {
                var container = new DeviceDataContainer();
                ddf.extraTypes = new Type[]
               {
                typeof(SettingsLimit)
               };


                // Any SettingsLimit item in Info replaces the current limits. If several are
                // present the last one wins, and other item types are ignored.
                if (ddf.LoadFromXml(ref container, "limits.xml"))
                {
                    if (container.Info.Length != 0)
                    {
                        foreach (var item in container.Info)
                        {
                            if (item.GetType() == typeof(SettingsLimit))
                            {
                                settingsLimit = (SettingsLimit)item;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursively replaces every public array field with a new one-element array of its
        /// element type, so a ushort[] field becomes {0} whatever it held. Non-null non-array
        /// fields are walked in turn and written back, because GetValue hands out boxed copies of
        /// nested structs. Null reference fields are skipped.
        /// </summary>
        private void InitArray(ref object tgt_struct)
        {
            FieldInfo[] finfo = tgt_struct.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (var item in finfo)
            {
                object locstruct;
                Type t_field = item.FieldType;
                locstruct = item.GetValue(tgt_struct);//получаем структуру точно, соответствующую полю

                if (t_field.IsArray)
                {
                    Type arrayType = item.FieldType; // заходим в тип массива
                    Type elementType = arrayType.GetElementType(); // кроме массива получаем тип элемента
                    item.SetValue(tgt_struct, Array.CreateInstance(elementType, 1));
                }
                else if (locstruct != null)
                {
                    InitArray(ref locstruct);
                    item.SetValue(tgt_struct, locstruct);
                }

            }
        }

        /// <summary>
        /// Depth-first search of t_pole's public fields for the first field whose attrFieldObj
        /// object has the same type as attr and equals it. Returns that field's value from
        /// tgt_struct, or null when nothing matches. A nested struct is searched fully before later
        /// sibling fields. Arrays are not entered, so a tagged array field returns the whole array.
        /// </summary>
        private object GetFieldInfo(Type t_pole, object tgt_struct, object attr)
        {
            object Return_res_attr_val = null;
            FieldInfo[] finfo = t_pole.GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (var item in finfo)
            {
                Type field_type = item.FieldType;
                if (field_type.IsValueType && !field_type.IsEnum && !field_type.IsPrimitive && !field_type.IsArray)// needAddOneObj
                {
                    object locstruct = item.GetValue(tgt_struct);
                    Return_res_attr_val = GetFieldInfo(field_type, locstruct, attr);
                    if (Return_res_attr_val != null)
                    {
                        break;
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
                                var t_attr_obj = attr_obj.GetType();
                                // The type check comes first, so an enum descriptor never matches
                                // an int of the same value.
                                if (t_attr_obj == attr.GetType() && attr.Equals(attr_obj))
                                {
                                    Return_res_attr_val = item.GetValue(tgt_struct);
                                    return Return_res_attr_val;
                                }

                            }
                        }
                    }
                }
            }
            return Return_res_attr_val;
        }

        /// <summary>
        /// Same search as GetFieldInfo, but it assigns value to the matching field and returns
        /// true. The value must be assignable to the field's type, or FieldInfo.SetValue throws.
        /// tgt_struct is a boxed struct changed in place. A nested struct is fetched as a copy,
        /// changed by the recursion and written back only when the recursion succeeded.
        /// </summary>
        private bool SetField(Type t_pole, ref object tgt_struct, object attr, object value)
        {
            bool is_finish = false;

            FieldInfo[] finfo = t_pole.GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (var item in finfo)
            {
                Type field_type = item.FieldType;
                if (field_type.IsValueType && !field_type.IsEnum && !field_type.IsPrimitive && !field_type.IsArray)// needAddOneObj
                {
                    object locstruct = item.GetValue(tgt_struct);
                    is_finish = SetField(field_type, ref locstruct, attr, value);
                    if (is_finish)
                    {
                        item.SetValue(tgt_struct, locstruct);
                        break;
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
                                var t_attr_obj = attr_obj.GetType();
                                if (t_attr_obj == attr.GetType() && attr.Equals(attr_obj))
                                {
                                    is_finish = true;
                                    item.SetValue(tgt_struct, value);
                                    return is_finish;
                                }

                            }
                        }
                    }
                }
            }

            return is_finish;
        }

        /// <summary>
        /// Returns the minimum-set value of the field tagged with pole_atribute, or null if no
        /// field carries it; struct values come back as copies.
        /// </summary>
        public object GetMin(object pole_atribute)
        {
            object return_val = null;
            return_val = GetFieldInfo(((object)settingsLimit.min_sett).GetType(), settingsLimit.min_sett, pole_atribute);

            return return_val;
        }

        public object GetMax(object pole_atribute)
        {
            object return_val = null;
            return_val = GetFieldInfo(((object)settingsLimit.max_sett).GetType(), settingsLimit.max_sett, pole_atribute);           

            return return_val;
        }

        public object GetDef(object pole_atribute)
        {
            object return_val = null;

            return_val = GetFieldInfo(((object)settingsLimit.def_sett).GetType(), settingsLimit.def_sett, pole_atribute);           

            return return_val;
        }

        /// <summary>
        /// Works on a boxed copy of min_sett and always stores it back. When no field matches, the
        /// copy is unchanged and false is returned.
        /// </summary>
        public bool SetMin(object pole_atribute, object value)
        {
            object locstruct = settingsLimit.min_sett;
            bool IsFinish = SetField(((object)settingsLimit.min_sett).GetType(), ref locstruct, pole_atribute, value);

            settingsLimit.min_sett = (settings_saving_set)locstruct;
            return IsFinish;
        }

        public bool SetMax(object pole_atribute, object value)
        {
            object locstruct = settingsLimit.max_sett;
            bool IsFinish = SetField(((object)settingsLimit.max_sett).GetType(), ref locstruct, pole_atribute, value);

            settingsLimit.max_sett = (settings_saving_set)locstruct;
            return IsFinish;
        }

        /// <summary>
        /// Same as SetMin for the default set, but the bool result is returned boxed as object.
        /// </summary>
        public object SetDef(object pole_atribute, object value)
        {
            object locstruct = settingsLimit.def_sett;
            bool IsFinish = SetField(((object)settingsLimit.def_sett).GetType(), ref locstruct, pole_atribute, value);

            settingsLimit.def_sett = (settings_saving_set)locstruct;
            return IsFinish;
        }
    }

}
