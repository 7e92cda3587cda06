/*
 * Keeps one block's settings, received as raw bytes, as an editable dataObject, an unedited
 * rd_dataObject and a list of SavingSettingsClass entries, and serializes them back for sending.
 * The first constructor decodes type, subtype and block number from the address, stores the
 * version and bytes, runs TryParse and, only on success, GetSavingSettingsObj; the second takes a
 * prepared list and parses nothing. Each method branches on
 * structuresVersion.GetGeneralizedSettingsVer(): version 0 uses a t_mm_settings_struct whose crc
 * field is recomputed whenever it is serialized, and version 1 uses a BlockSettingsObjV1 made of
 * parts. IsDataObjChanged compares the two serialized copies, and DEV_TYPE is mapped to and from
 * display text.
 */
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;

namespace CommClassLib.Device
{
    /************************************************************************************/
    /// <summary>
    /// Класс настроек блока BlockSettingsMM (block - mother_module)
    /// </summary>
    public class BlockSettingsMM : BlockSettingsAbstract
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_addr">Адрес логический</param>
        /// <param name="_data">Данные чистые как пришли с прибора</param>
        /// <param name="_structuresVersion">Версия настроек</param>
        public BlockSettingsMM(byte _addr, byte[] _data, Device_t.StructuresVersion _structuresVersion)
        {
            this.Addr = _addr;
            // The address is decoded once into device type, subtype and block number, which are
            // kept on the object.
            this.DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            this.DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            this.BlockNum = Device_t.GetBlockNum_b(_addr);

            // The version has to be in place before TryParse, since TryParse and
            // GetSavingSettingsObj give false or an empty list without a parsed version.
            this.structuresVersion = _structuresVersion;

            this.data_array = _data;

            // When the data is null or TryParse fails, lst_SavingSettingsObj is not assigned here.
            if (_data != null)
            {
                if (TryParse(_data))
                {
                    this.lst_SavingSettingsObj = GetSavingSettingsObj();
                }
            }
        }

        /// <summary>
        /// Конструктор!!! Используется при загрузке ComProFile!!!
        /// </summary>
        public BlockSettingsMM(byte _addr, List<SavingSettingsClass> lst_ssc)
        {
            // This constructor sets the list and the address-derived fields only;
            // structuresVersion, data_array, dataObject and rd_dataObject are not assigned by it.
            this.lst_SavingSettingsObj = lst_ssc;
            this.Addr = _addr;
            this.DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            this.DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            this.BlockNum = Device_t.GetBlockNum_b(_addr);
        }

        /************************************************************/
        /// <inheritdoc/>
        public override List<SavingSettingsClass> GetSavingSettingsObj()
        {
            // Each call returns a new list: empty unless the version is parsed and equal to 0 or
            // 1, a single entry for the whole dataObject in version 0, and one entry per part, in
            // order, in version 1.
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
                    foreach (var part in ((Device_t.BlockSettingsObjV1)dataObject).lst_partOfSettings)
                    {
                        var dataStruct = part.dataStruct; // Объект settings
                        SavingSettingsClass ssc = new SavingSettingsClass(this.Addr, dataStruct);
                        lst_ss.Add(ssc);
                    }
                }
            }
            return lst_ss;
        }

        /************************************************************/
        /// <inheritdoc/>
        public override bool UpdateDataObj()
        {
            // The flag turns true once version 0 or 1 has been processed and does not reflect the
            // outcome of individual SetFieldDataToObj calls.
            bool is_updated = false;

            if (structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    foreach (var item in this.lst_SavingSettingsObj)
                    {
                        // dataObject is passed by ref so the setter can assign a new value to the
                        // field.
                        item.SetFieldDataToObj(ref this.dataObject, -1); // Вставляет SettingsField в dataObject
                    }
                    is_updated = true;
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // For version 1 every part's dataStruct is copied into a local and all entries
                    // are applied to it by ref.
                    foreach (var part in ((Device_t.BlockSettingsObjV1)dataObject).lst_partOfSettings)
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
            // Returns an empty array when the version is null, unparsed, or not 0 or 1.
            byte[] arr = new byte[0];
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // The structure is marshalled once only to get the bytes the CRC is computed
                    // from.
                    var tmp_arr = CommonUtils.MarshallStructToArray(this.dataObject);

                    // The last two bytes are dropped from the checksum input: a 48-byte structure
                    // gives a CRC16 over its first 46 bytes.
                    Array.Resize<byte>(ref tmp_arr, tmp_arr.Length - 2);//сократили промежуточную
                    Device_t.t_mm_settings_struct tmp = (Device_t.t_mm_settings_struct)this.dataObject;
                    // The CRC is stored in the crc field of the cast value, which is then
                    // marshalled again into the array that is returned.
                    tmp.crc = (ushort)CrcTool.CRC16ArrTable(tmp_arr, tmp_arr.Length);

                    arr = CommonUtils.MarshallStructToArray(tmp);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Version 1 serialization is done entirely by BlockSettingsObjV1.GetByteArray.
                    arr = ((Device_t.BlockSettingsObjV1)this.dataObject).GetByteArray();
                }
            }
            return arr;
        }

        /// <inheritdoc/>
        public override byte[] GetSettingsRdArray()
        {
            // Builds rd_dataObject's bytes exactly like GetSettingsArrayToSent builds
            // dataObject's, CRC included, so the two arrays are directly comparable.
            byte[] arr = new byte[0];
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    var tmp_arr = CommonUtils.MarshallStructToArray(this.rd_dataObject);

                    Array.Resize<byte>(ref tmp_arr, tmp_arr.Length - 2);//сократили промежуточную
                    Device_t.t_mm_settings_struct tmp = (Device_t.t_mm_settings_struct)this.rd_dataObject;
                    tmp.crc = (ushort)CrcTool.CRC16ArrTable(tmp_arr, tmp_arr.Length);

                    arr = CommonUtils.MarshallStructToArray(tmp);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    arr = ((Device_t.BlockSettingsObjV1)this.rd_dataObject).GetByteArray();
                }
            }
            return arr;
        }

        /************************************************************/
        /// <inheritdoc/>
        public override bool IsDataObjChanged()
        {
            // Any byte that differs means dataObject was edited away from the values read from the
            // device.
            var arrToSndPrp = this.GetSettingsArrayToSent();
            var arrReadPrp = this.GetSettingsRdArray();

            // In version 0 the two trailing bytes of each array are removed first, so only the
            // bytes covered by the CRC are compared.
            if (structuresVersion.GetGeneralizedSettingsVer() == 0)
            {
                Array.Resize<byte>(ref arrToSndPrp, arrToSndPrp.Length - 2);//сократ размер
                Array.Resize<byte>(ref arrReadPrp, arrReadPrp.Length - 2);//сократ размер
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

        /// <summary>
        /// Преобразование списка текущих настроек в структуру
        /// </summary>
        public override bool ConvertLstSscToprimaryStruct()
        {
            // An exception anywhere in the cast, the setters or the list rebuild makes the method
            // return false without rebuilding the list.
            try
            {
                if (this.structuresVersion != null && this.structuresVersion.IsParsed)
                {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        // In version 0 the entries are applied by ref to a local DataStruct taken
                        // from dataObject, and only when the list and dataObject are both
                        // non-null.
                        var DataStruct = this.dataObject;
                        if (this.lst_SavingSettingsObj != null && this.dataObject != null)
                        {
                            foreach (SavingSettingsClass ssc in this.lst_SavingSettingsObj)
                            {
                                ssc.SetFieldDataToObj(ref DataStruct, -1); // Вставляет поле в dataObject
                            }
                        }
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        // In version 1 the same check is repeated for every part, and each part's
                        // dataStruct is copied into a local before the entries are applied.
                        foreach (var part in ((Device_t.BlockSettingsObjV1)dataObject).lst_partOfSettings)
                        {
                            var DataStruct = part.dataStruct;
                            if (this.lst_SavingSettingsObj != null && this.dataObject != null)
                            {
                                foreach (SavingSettingsClass ssc in this.lst_SavingSettingsObj)
                                {
                                    ssc.SetFieldDataToObj(ref DataStruct, -1); // Вставляет поле в dataObject
                                }
                            }
                        }
                    }
                    // After the entries are applied the list is replaced by a fresh one built from
                    // the current dataObject.
                    this.lst_SavingSettingsObj = GetSavingSettingsObj();
                }
                // true comes back whenever no exception occurs, also when the version is missing
                // or unparsed and nothing was changed.
                return true;// dataObj обновлен успешно
            }
            catch
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public override bool TryParse(byte[] _data)
        {
            // Without a parsed version nothing is built and false is returned.
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // The bytes are marshalled into t_mm_settings_struct twice, so dataObject and
                    // rd_dataObject are filled by two separate calls on the same input.
                    dataObject = (Device_t.t_mm_settings_struct)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_mm_settings_struct));
                    // Это принято
                    rd_dataObject = (Device_t.t_mm_settings_struct)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_mm_settings_struct));
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // For version 1, two separate BlockSettingsObjV1 objects are built from the
                    // same bytes.
                    dataObject = new Device_t.BlockSettingsObjV1(_data);
                    rd_dataObject = new Device_t.BlockSettingsObjV1(_data);
                }

                // The result depends only on whether dataObject is non-null after the branch.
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
            // ass is true only for the three recognised texts.
            bool ass = false;
            if (identity.PoleIdentity is Device_t.enum_mm_settings_identity)
            {
                switch ((Device_t.enum_mm_settings_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_mm_settings_identity.DEV_TYPE:
                        Device_t.t_mm_type_enum dev_type = Device_t.t_mm_type_enum.MM_TYPE_NONE;
                        // Every other text falls to the last branch, which keeps MM_TYPE_NONE and
                        // sets ass to false.
                        if (str == "Не определен") { dev_type = Device_t.t_mm_type_enum.MM_TYPE_NONE; ass = true; }
                        else if (str == "Кнопки") { dev_type = Device_t.t_mm_type_enum.MM_TYPE_BUTTON; ass = true; }
                        else if (str == "Ключи") { dev_type = Device_t.t_mm_type_enum.MM_TYPE_SWITCH; ass = true; }
                        else { ass = false; }

                        // The write happens whether or not the text was recognised, so unknown
                        // text stores MM_TYPE_NONE while the method returns false.
                        this.SetSettingsValueFromObject(identity, dev_type);
                        break;
                }
            }
            return ass;
        }

        /// <inheritdoc/>
        public override string GetStringForEnum(IdentityStruct identity)
        {
            // The result stays empty for other identities, a failed read, or a DEV_TYPE value
            // outside the three listed cases.
            string str = String.Empty;
            if (identity.PoleIdentity is Device_t.enum_mm_settings_identity)
            {
                switch ((Device_t.enum_mm_settings_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_mm_settings_identity.DEV_TYPE:
                        object valu;
                        // DEV_TYPE is read with the identity exactly as passed in and treated as a
                        // single value, not as an array element.
                        var resp = this.GetSettingsField(identity, out valu);
                        if (resp)
                        {
                            // The value read is cast straight to t_mm_type_enum before the switch
                            // picks its text.
                            Device_t.t_mm_type_enum dev_type = (Device_t.t_mm_type_enum)valu;
                            switch (dev_type)
                            {
                                case Device_t.t_mm_type_enum.MM_TYPE_NONE: str = "Не определен"; break;
                                case Device_t.t_mm_type_enum.MM_TYPE_BUTTON: str = "Кнопки"; break;
                                case Device_t.t_mm_type_enum.MM_TYPE_SWITCH: str = "Ключи"; break;
                            }
                        }
                        break;
                }
            }
            return str;
        }
    }
}
