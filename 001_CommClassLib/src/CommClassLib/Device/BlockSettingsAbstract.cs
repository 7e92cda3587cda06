/*
 * Base class for per-block settings objects. It holds a list of SavingSettingsClass entries
 * together with the block's address, type, subtype and structure version, and leaves parsing,
 * building byte arrays and enum/string conversion to subclasses. Field reads search the list in
 * order by the identity's PoleIdentity and Param1, and the converting getters work on the first
 * hit. Writes go to every entry in the list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CommClassLib.Utils;
using CommClassLib.Device.DevDataTypes.BlockSettings;

namespace CommClassLib.Device
{
    public abstract class BlockSettingsAbstract
    {
        protected Device_t.StructuresVersion structuresVersion;
        protected List<SavingSettingsClass> lst_SavingSettingsObj = new List<SavingSettingsClass>();
        protected object dataObject;
        protected object rd_dataObject;

        protected byte Addr;
        protected t_cbnt_ntwrk_dev_type DevType;
        protected t_cbnt_ntwrk_dev_subtype DevSub;
        protected byte BlockNum;

        protected byte [] data_array;

        public abstract bool UpdateDataObj();

        public abstract bool TryParse(byte[] data);
        /// <summary>
        /// Возвращает массив byte для отправки на ЭРМ для перезаписи параметров
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetSettingsArrayToSent();
        /// <summary>
        /// Возвращает массив byte для отправки на ЭРМ для чтения параметров блочных настроек
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetSettingsRdArray();
        /// <summary>
        /// Конвертирует массив сохранения настроек блока в структуру для работы с бинарным массивом блочных настроек. Работа с segmentOffset очень важна для конвертирования
        /// </summary>
        /// <returns></returns>
        public abstract bool ConvertLstSscToprimaryStruct();
        public abstract string GetStringForEnum(IdentityStruct identity);
        public abstract bool IsDataObjChanged();
        public abstract bool SetStringToEnum(IdentityStruct identity, string str);
        public abstract List<SavingSettingsClass> GetSavingSettingsObj();
        /// <summary>
        /// ToArray copies the list into a new object array, but the entries in it are the same
        /// instances the list holds.
        /// </summary>
        public object [] GetObjectArrayToSaving()
        {
            object[] res = lst_SavingSettingsObj.ToArray();
            return res;
        }
        public void AddSscToLst(SavingSettingsClass ssc)
        {
            lst_SavingSettingsObj.Add(ssc);
        }
        /// <summary>
        /// Keeps the caller's list object itself, so later additions made through either reference
        /// are seen by both.
        /// </summary>
        public void ReplaceSscLst(List<SavingSettingsClass> lst_ssc)
        {
            lst_SavingSettingsObj = lst_ssc;
        }
        public byte GetAddr()
        {
            return Addr;
        }
        public t_cbnt_ntwrk_dev_type GetBlockType()
        {
            return DevType;
        }
        public t_cbnt_ntwrk_dev_subtype GetBlockSubtype()
        {
            return DevSub;
        }
        /// <summary>
        /// Only value-type results are converted with ToString. A field that is found but holds a
        /// reference type, such as a string, still gives false and an empty string.
        /// </summary>
        public bool GetSettingsValueToString(IdentityStruct identity, out string str_val)
        {
            object val;
            bool ret = GetSettingsField(identity, out val);
            if (ret)
            {
                if (val.GetType().IsValueType)
                {
                    ValueType v = (ValueType)val;
                    str_val = v.ToString();
                    return true;
                }
            }
            str_val = string.Empty;
            return false;
        }
        public void SetStructureVersion(Device_t.StructuresVersion _sver)
        {
            structuresVersion = _sver;
        }
        /// <summary>
        /// Same lookup as GetSettingsValueToString, but it returns the boxed value unconverted.
        /// </summary>
        public bool GetSettingsValueToValueType(IdentityStruct identity, out ValueType val_val)
        {
            object val;
            bool ret = GetSettingsField(identity, out val);
            if (ret)
            {
                if (val.GetType().IsValueType)
                {
                    val_val = (ValueType)val;
                    return true;
                }
            }
            // On failure the out value is a boxed int zero, not null.
            val_val = (ValueType)0;
            return false;
        }
        /// <summary>
        /// Builds a separate field object for each entry so the entries never share one instance.
        /// It returns true even when the list is empty and nothing is written.
        /// </summary>
        public bool SetSettingsValueFromObject(IdentityStruct identity, object val)
        {
            foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
            {
                SavingSettingsFieldClass ssfc = new SavingSettingsFieldClass(identity.PoleIdentity, (int)identity.Param1, val);
                ssc.SetSavingFieldClass(identity.PoleIdentity, (int)identity.Param1, ssfc);
            }
            return true;
        }
        /// <summary>
        /// Entries are searched in list order, and the first one whose FindField returns a non-null
        /// field wins.
        /// </summary>
        public bool GetSettingsFieldObj(IdentityStruct identity, out SavingSettingsFieldClass ssfc_obj)
        {
            foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
            {
                SavingSettingsFieldClass ssfc = ssc.FindField(identity.PoleIdentity, (int)identity.Param1);
                if (ssfc != null)
                {
                    ssfc_obj = ssfc;
                    return true;
                }
            }
            ssfc_obj = null;
            return false;
        }
        /// <summary>
        /// On a miss, val is a new plain object rather than null, so callers have to rely on the
        /// returned bool.
        /// </summary>
        public bool GetSettingsField(IdentityStruct identity, out object val)
        {
            foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
            {
                SavingSettingsFieldClass ssfc = ssc.FindField(identity.PoleIdentity, (int)identity.Param1);
                if (ssfc != null)
                {
                    val = ssfc.GetData();
                    return true;
                }
            }
            val = new object();
            return false;
        }
    }
}
