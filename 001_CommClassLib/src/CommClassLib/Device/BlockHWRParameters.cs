/*
 * Keeps one block's settings, received from the device as raw bytes, and converts them between
 * those bytes, a parsed object and a list of SavingSettingsClass entries. The constructor stores
 * the address, structures version and bytes, calls TryParse and, only if that succeeds, fills
 * lst_SavingSettingsObj through GetSavingSettingsObj. Every method branches on
 * structuresVersion.GetGeneralizedSettingsVer(): 0 treats dataObject as one marshalled value, 1 as
 * a BlockHWRParametersObjV1 made of parts, each with its own dataStruct. In version 1 TryParse
 * builds an editable dataObject and a separate rd_dataObject that stays as read, and
 * IsDataObjChanged compares their serialized bytes. SetStringToEnum and GetStringForEnum map one
 * element of the LINE_TYPE array to and from display text.
 */
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;

namespace CommClassLib.Device
{
    /************************************************************************************/
    /// <summary>
    /// Класс настроек блока BlockHWRParameters (hardware - DSP)
    /// </summary>
    public class BlockHWRParameters : BlockSettingsAbstract
    {
        /// <summary>
        /// Конструктор V2
        /// </summary>
        /// <param name="_addr">Адрес логический</param>
        /// <param name="_data">Данные чистые как пришли с прибора</param>
        /// <param name="_structuresVersion">Версия настроек.</param>
        public BlockHWRParameters(byte _addr, byte[] _data, Device_t.StructuresVersion _structuresVersion)
        {
            this.Addr = _addr;
            var dev_type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            var dev_sub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            var bnum = Device_t.GetBlockNum_b(_addr);

            // The version must be stored before TryParse runs, because TryParse and
            // GetSavingSettingsObj both return false or an empty list when structuresVersion is
            // null or not parsed.
            this.structuresVersion = _structuresVersion;

            this.data_array = _data;

            // With null data, or when TryParse returns false, lst_SavingSettingsObj is not
            // assigned by this constructor.
            if (_data != null)
            {
                if (TryParse(_data))
                {
                    this.lst_SavingSettingsObj = GetSavingSettingsObj();
                }
            }
        }

        /************************************************************/
        /// <inheritdoc/>
        public override List<SavingSettingsClass> GetSavingSettingsObj()
        {
            // A new list is built on each call and stays empty when the version is null, unparsed,
            // or neither 0 nor 1. Version 0 yields exactly one entry wrapping the whole
            // dataObject; version 1 yields one entry per part in list order, so three parts give
            // three entries, all tagged with this.Addr.
            List<SavingSettingsClass> lst_ss = new List<SavingSettingsClass>();

            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    var dataStruct = dataObject; // Объект settings
                    SavingSettingsClass ssc = new SavingSettingsClass(this.Addr, dataStruct);
                    lst_ss.Add(ssc);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    foreach (var part in ((Device_t.BlockHWRParametersObjV1)dataObject).lst_partOfSettings)
                    {
                        var dataStruct = part.dataStruct; // Объект settings
                        SavingSettingsClass ssc = new SavingSettingsClass(this.Addr, dataStruct);
                        lst_ss.Add(ssc);
                    }
                }
            }
            return lst_ss;
        }

        /// <inheritdoc/>
        public override bool UpdateDataObj()
        {
            // Returns true as soon as version 0 or 1 has been handled, without checking what the
            // individual SetFieldDataToObj calls did; a missing, unparsed or other version gives
            // false.
            bool is_updated = false;

            if (structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    foreach (var item in this.lst_SavingSettingsObj)
                    {
                        // dataObject is passed by ref, so SetFieldDataToObj can assign a new value
                        // to the field itself; -1 is the index argument used throughout this
                        // class.
                        item.SetFieldDataToObj(ref this.dataObject, -1); // Вставляет SettingsField в dataObject
                    }
                    is_updated = true;
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // In version 1 each part's dataStruct is copied into a local, and every entry
                    // of the list is applied to that local by ref, part after part.
                    foreach (var part in ((Device_t.BlockHWRParametersObjV1)dataObject).lst_partOfSettings)
                    {
                        var dataStruct = part.dataStruct; // Структура настроек
                        foreach (var item in this.lst_SavingSettingsObj)
                        {
                            item.SetFieldDataToObj(ref dataStruct, -1); // Вставляет SettingsField в dataObject
                        }
                    }
                    is_updated = true;
                }
            }
            return is_updated;
        }

        /// <inheritdoc/>
        public override byte[] GetSettingsArrayToSent()
        {
            // The empty array is what callers get when the version is null, unparsed, or not 0 or
            // 1.
            byte[] arr = new byte[0];
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // In version 0 the value is marshalled as it stands; no checksum is recomputed
                    // here.
                    arr = CommonUtils.MarshallStructToArray(this.dataObject);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    arr = ((Device_t.BlockHWRParametersObjV1)this.dataObject).GetByteArray();
                }
            }
            return arr;
        }

        /// <inheritdoc/>
        public override byte[] GetSettingsRdArray()
        {
            // Uses the same serialization as GetSettingsArrayToSent, but on rd_dataObject, the
            // copy kept as parsed, so the two outputs can be compared byte for byte.
            byte[] arr = new byte[0];
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    arr = CommonUtils.MarshallStructToArray(this.rd_dataObject);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    arr = ((Device_t.BlockHWRParametersObjV1)this.rd_dataObject).GetByteArray();
                }
            }
            return arr;
        }

        /// <inheritdoc/>
        public override bool IsDataObjChanged()
        {
            // Both arrays come from the same serializer, so a difference means dataObject no
            // longer matches what was read.
            var arrToSndPrp = this.GetSettingsArrayToSent();
            var arrReadPrp = this.GetSettingsRdArray();

            // For version 0 the last two bytes of each array are cut before comparing: two 40-byte
            // arrays are compared as 38 bytes each, so a difference only in those trailing bytes
            // does not count as a change.
            if (structuresVersion.GetGeneralizedSettingsVer() == 0)
            {
                Array.Resize<byte>(ref arrToSndPrp, arrToSndPrp.Length - 2);//сократили промежуточную
                Array.Resize<byte>(ref arrReadPrp, arrReadPrp.Length - 2);//сократили промежуточную
            }

            if (!CommonUtils.ByteArraysAreEqual(arrToSndPrp, arrReadPrp))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public override bool ConvertLstSscToprimaryStruct()
        {
            // Either guard returns false without touching anything; otherwise every entry is
            // written into dataObject by ref, whatever the structures version, and true is
            // returned.
            if (lst_SavingSettingsObj == null) return false;
            if (this.dataObject == null) return false;

            foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
            {
                ssc.SetFieldDataToObj(ref this.dataObject, -1); // Вставляет поле в dataObject
            }
            return true;
        }

        /// <inheritdoc/>
        public override bool TryParse(byte[] _data)
        {
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                // The version 0 branch builds nothing, so the result then depends only on whether
                // dataObject already holds a value.
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Two objects are constructed from the same bytes, so later edits to
                    // dataObject leave rd_dataObject as received; GetSettingsRdArray and
                    // IsDataObjChanged rely on this.
                    dataObject = new Device_t.BlockHWRParametersObjV1(_data);
                    rd_dataObject = new Device_t.BlockHWRParametersObjV1(_data);
                }

                if (dataObject != null) //если смогли распарсить объект
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public override bool SetStringToEnum(IdentityStruct identity, string str)
        {
            // ass becomes true only when str matches one of the two known texts.
            bool ass = false;
            if (identity.PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity)
            {
                switch ((Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                        Device_t.t_d_ch_line_types t_l_t = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_NONE;
                        // Unrecognised text leaves S_PDH_LINE_TYPE_NONE in t_l_t, and that value
                        // is still written below while false is returned.
                        if (str == "8P8C (RJ45)") { t_l_t = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER; ass = true; }
                        else if (str == "Оптический модуль") { t_l_t = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC; ass = true; }
                        object lt;
                        // The whole LINE_TYPE array is read with both params set to -1, and Param1
                        // picks the element: with Param1 = 2 and a four-element array, element 2
                        // receives the byte value of the chosen line type.
                        this.GetSettingsField(new IdentityStruct(identity.PoleIdentity, -1, -1), out lt);
                        int index = (int)identity.Param1;
                        // An index at or past the array length skips both the element write and
                        // the write-back.
                        if (index < ((Array)lt).Length)
                        {
                            ((Array)lt).SetValue((byte)t_l_t, index); // set to list
                            // The modified array is written back as a whole field, under the same
                            // -1, -1 identity it was read with.
                            this.SetSettingsValueFromObject(new IdentityStruct(identity.PoleIdentity, -1, -1), lt); // set to object
                        }
                        break;
                }
            }
            return ass;
        }

        /// <inheritdoc/>
        public override string GetStringForEnum(IdentityStruct identity)
        {
            // The result stays empty for any other identity, a failed read, a value that is not an
            // array, an index past the end, or a line type outside the three listed cases.
            string str = String.Empty;
            if (identity.PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity)
            {
                switch ((Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                        object valu;
                        var resp = this.GetSettingsField(new IdentityStruct(identity.PoleIdentity, -1, -1), out valu);
                        if (resp && valu is Array && (int)identity.Param1 < ((Array)valu).Length)
                        {
                            // Param1 selects the element, and the byte stored there is cast to the
                            // line type enum before it is mapped to text.
                            Device_t.t_d_ch_line_types t_l_t = (Device_t.t_d_ch_line_types)((Array)valu).GetValue((int)identity.Param1);
                            switch (t_l_t)
                            {
                                case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_NONE: str = "Не определен"; break;
                                case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER: str = "8P8C (RJ45)"; break;
                                case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC: str = "Оптический модуль"; break;
                            }
                        }
                        break;
                }
            }
            return str;
        }
    }
}
