/*
 * Wraps one device settings block, received as raw bytes, in an editable object model and turns it
 * back into bytes for sending. BlockSettingsCommon handles the common device block and
 * BlockSettingsCCM the central microcontroller block, and each picks a layout from the generalized
 * settings version (0 or 1) in structuresVersion. TryParse builds dataObject and a separately
 * constructed rd_dataObject from the same bytes, and GetSavingSettingsObj exposes parts of
 * dataObject as SavingSettingsClass entries. UpdateDataObj or ConvertLstSscToprimaryStruct write
 * those entries back, GetSettingsArrayToSent serializes the edited object, and IsDataObjChanged
 * compares that with the serialized rd_dataObject. SetStringToEnum and GetStringForEnum translate
 * between display texts and the values stored in selected fields.
 */
namespace CommClassLib.Device
{
    using CommClassLib.Device.DevDataTypes;
    using CommClassLib.Device.DevDataTypes.BlockSettings;
    using CommClassLib.Utils;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// ОСНОВНОЙ БЛОК НАСТРОЕК
    /// </summary>
    public class BlockSettingsCommon : BlockSettingsAbstract
    {
        /// <summary>
        /// Параметры общего устройства
        /// </summary>
        private Device_t.CommonDevProperties DevProperties;
        /// <summary>
        /// Builds the block from a received byte array; type, subtype and block number all come
        /// from the address byte alone.
        /// </summary>
        public BlockSettingsCommon(byte _addr,
                                   byte[] _data,
                                   Device_t.StructuresVersion _structuresVersion,
                                   Device_t.CommonDevProperties _dev_properties) : base()
        {
            // Addr must be assigned before TryParse runs, since the version 0 parse passes it to
            // the settings constructor and GetSavingSettingsObj tags every entry with it.
            this.Addr = _addr;                                                                  // назначить адрес
            this.DevType = (Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr); // назначить тип устройства
            this.DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);                            // назначить подтип устройства
            this.BlockNum = Device_t.GetBlockNum_b(_addr);                                      // назначить номер блока
            // The structure version must also be set before parsing: with it null or not parsed,
            // TryParse returns false and no data object is built.
            this.structuresVersion = _structuresVersion;
            this.data_array = _data;
            // DevProperties is stored before parsing because TryParse hands it to both settings
            // object constructors.
            this.DevProperties = _dev_properties;
            // A null array skips parsing entirely, and a failed parse leaves lst_SavingSettingsObj
            // unassigned by this constructor.
            if (_data != null)
            {
                // преобразовать данные полученные с устройства (настройки) в объект хранения настроек режима настройки
                if (this.TryParse(_data))
                {
                    // создать коллекцию объектов хранения настроек для связки с отображаемым интерфейсом
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
            }
        }
        /// <summary>
        /// Builds the block from an already prepared list of saving-settings objects; this
        /// constructor sets neither structuresVersion, data_array nor dataObject, so the
        /// version-guarded methods see them as the base constructor leaves them.
        /// </summary>
        public BlockSettingsCommon(byte _addr,
                                   List<SavingSettingsClass> _lst_ssc) : base()
        {
            // The list is stored by reference, not copied, so changes made through this block show
            // up in the caller's list and the other way round.
            this.lst_SavingSettingsObj = _lst_ssc;                                              // создали объект из набора объектов хранения настроек устройства
            this.Addr = _addr;                                                                  // задали адрес устройства
            this.DevType = (Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr); // назначить тип устройства
            this.DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);                            // назначить подтип устройства
            this.BlockNum = Device_t.GetBlockNum_b(_addr);                                      // назначить номер блока
        }
        //-----------------------------------------------------------------
        /// <summary>
        /// получить список SavingSettings из структуры settings 
        /// </summary>
        /// <returns></returns>
        public override List<SavingSettingsClass> GetSavingSettingsObj()
        {
            // An unknown or unparsed structure version, or a version other than 0 or 1, yields an
            // empty list rather than null.
            List<SavingSettingsClass> _lst_ssc = new List<SavingSettingsClass>();
            // если версия структуры известна...
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                // в зависимости от версии обобщения структуры устройства ...
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // Version 0: the first entry wraps the whole main settings object, followed by
                    // one entry per element of BlockUtilitySettingsLst, so a main object holding
                    // three scenario blocks gives four entries.
                    object _tmpObj = this.dataObject;
                    SavingSettingsClass _ssc = new SavingSettingsClass(Addr, _tmpObj);
                    _lst_ssc.Add(_ssc);
                    // получить из блока основных настроек сценарии
                    foreach (var _us in ((Device_t.CommonDevSettings_nt)this.dataObject).BlockUtilitySettingsLst)
                    {
                        _tmpObj = _us;
                        _ssc = new SavingSettingsClass(Addr, _tmpObj);
                        _lst_ssc.Add(_ssc);
                    }
                }
                else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Version 1: the block is a list of parts and each part's dataStruct gets its
                    // own entry in list order, so two parts give two entries.
                    foreach (Device_t.PartOfSettings _pos in ((Device_t.BlockSettingsObjV1)this.dataObject).lst_partOfSettings)
                    {
                        object _tmpObj = _pos.dataStruct;
                        SavingSettingsClass _ssc = new SavingSettingsClass(Addr, _tmpObj);
                        _lst_ssc.Add(_ssc);
                    }
                }
            }
            return (_lst_ssc);
        }
        /// <summary>
        /// бновить объект хранения данных (базовое равенство)
        /// </summary>
        /// <returns></returns>
        public override bool UpdateDataObj()
        {
            // Returns true only when a version 0 or 1 layout was applied; an unknown or unparsed
            // version leaves the data untouched and returns false.
            bool _ret_val = false;
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                    {
                        // Every entry is offered the main object; the field itself is passed by
                        // ref, so if SetFieldDataToObj replaces the object, the replacement is
                        // kept in dataObject.
                        _ssc.SetFieldDataToObj(ref (this.dataObject));
                    }
                    // указанные сценарные настройки установить в значения
                    foreach (var _us in ((Device_t.CommonDevSettings_nt)this.dataObject).BlockUtilitySettingsLst)
                    {
                        // Each scenario block is held in an object variable so it can be passed by
                        // ref, and every entry in the list is tried against it, not only the entry
                        // created for that block.
                        object _tmpUS = _us;
                        foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                        {
                            _ssc.SetFieldDataToObj(ref _tmpUS);
                        }
                    }
                    // Success is reported whatever number of entries actually matched a field.
                    _ret_val = true;
                }
                else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    foreach (Device_t.PartOfSettings _pos in ((Device_t.BlockSettingsObjV1)this.dataObject).lst_partOfSettings)
                    {
                        // Same pattern for version 1: each part's dataStruct goes through all
                        // entries via a local object reference.
                        object _tmpObj = _pos.dataStruct;
                        foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                        {
                            _ssc.SetFieldDataToObj(ref _tmpObj);
                        }
                    }
                    _ret_val = true;
                }
            }
            return _ret_val;
        }
        /// <summary>
        /// Получить массив данных для отправки в клиент
        /// </summary>
        /// <returns></returns>
        public override byte[] GetSettingsArrayToSent()
        {
            // Starts from an empty array so that an unknown or unparsed version returns zero bytes
            // instead of null.
            byte[] _retVal = new byte[0];
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // Version 0 serializes the edited main settings object through its own
                    // GetByteArray; the common block does no checksum work here, whereas the CCM
                    // block recomputes its CRC.
                    _retVal = ((Device_t.CommonDevSettings_nt)this.dataObject).GetByteArray();
                }
                else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Version 1 serialization is left entirely to BlockSettingsObjV1.GetByteArray.
                    _retVal = ((Device_t.BlockSettingsObjV1)this.dataObject).GetByteArray();
                }
            }
            return (_retVal);
        }
        /// <summary>
        /// Получить массив данных из полученных от устройства для сравнения без модификации
        /// </summary>
        /// <returns></returns>
        public override byte[] GetSettingsRdArray()
        {
            // Mirrors GetSettingsArrayToSent but serializes rd_dataObject, which no method here
            // modifies after TryParse, giving the as-received baseline for change detection.
            byte[] _retVal = new byte[0];
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    _retVal = ((Device_t.CommonDevSettings_nt)this.rd_dataObject).GetByteArray();
                }
                else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    _retVal = ((Device_t.BlockSettingsObjV1)this.rd_dataObject).GetByteArray();
                }
            }
            return (_retVal);
        }
        /// <summary>
        /// Определить наличие изменений в структуре данных
        /// </summary>
        /// <returns></returns>
        public override bool IsDataObjChanged()
        {
            // получить 
            byte[] _tmpSettingsArray = this.GetSettingsArrayToSent();
            // получить
            byte[] RdSettingsArray = this.GetSettingsRdArray();
            // считается, что длина масиивов одинакова и фомат тоже
            // отрезать контрольную сумму
            if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
            {
                // For version 0 the last two bytes of each array are treated as the checksum and
                // cut off, so a differing checksum alone never counts as a change; a 40-byte
                // serialization is compared on its first 38 bytes, while version 1 arrays are
                // compared in full.
                Array.Resize(ref _tmpSettingsArray, _tmpSettingsArray.Length - 2);
                Array.Resize(ref RdSettingsArray, RdSettingsArray.Length - 2);
            }
            // сравнить без контрольных сумм
            if (!CommonUtils.ByteArraysAreEqual(_tmpSettingsArray, RdSettingsArray)) return (true);
            return (false);
        }
        /// <summary>
        /// Writes every saving-settings entry back into the parsed object or objects, then
        /// regenerates lst_SavingSettingsObj from the result; any exception gives false, and an
        /// unknown or unparsed version returns true without doing anything.
        /// </summary>
        public override bool ConvertLstSscToprimaryStruct()
        {
            try
            {
                if (this.structuresVersion != null && this.structuresVersion.IsParsed)
                {
                    if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        // The null checks on the list and on dataObject make a missing list or
                        // object skip the write-back for that step instead of throwing.
                        object _tmpObj = this.dataObject;
                        if (lst_SavingSettingsObj != null && dataObject != null)
                        {
                            foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                            {
                                _ssc.SetFieldDataToObj(ref (_tmpObj));
                            }
                        }
                        // указанные сценарные настройки установить в значения
                        foreach (var _us in ((Device_t.CommonDevSettings_nt)this.dataObject).BlockUtilitySettingsLst)
                        {
                            // Scenario blocks are handled one by one through the same local
                            // variable; dataObject must be a CommonDevSettings_nt here, otherwise
                            // the cast throws and the catch turns it into false.
                            _tmpObj = _us;
                            if (lst_SavingSettingsObj != null && dataObject != null)
                            {
                                foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                                {
                                    _ssc.SetFieldDataToObj(ref _tmpObj);
                                }
                            }
                        }
                    }
                    else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        // Version 1 casts dataObject to BlockSettingsObjV1; a null or other-typed
                        // object throws and the catch returns false.
                        foreach (Device_t.PartOfSettings _pos in ((Device_t.BlockSettingsObjV1)this.dataObject).lst_partOfSettings)
                        {
                            object _tmpObj = _pos.dataStruct;
                            if (lst_SavingSettingsObj != null && dataObject != null)
                            {
                                foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                                {
                                    _ssc.SetFieldDataToObj(ref _tmpObj);
                                }
                            }
                        }
                    }
                    // The list is rebuilt even when the write-back loops did nothing, so a null
                    // lst_SavingSettingsObj is replaced by entries built from the current
                    // dataObject.
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
                return (true);
            }
            catch
            {
                return (false);
            }
        }
        /// <summary>
        /// Parses the raw bytes twice into two separately constructed objects: dataObject receives
        /// the edits, and rd_dataObject stays as read for IsDataObjChanged.
        /// </summary>
        public override bool TryParse(byte[] _data)
        {
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // Version 0 always builds with device type COMMON and the subtype decoded from
                    // Addr, whatever DevType holds, passing the DevProperties given to the
                    // constructor.
                    dataObject = new Device_t.CommonDevSettings_nt(Addr,
                       Utils.t_cbnt_ntwrk_dev_type.COMMON,
                       Device_t.GetDeviceSubTypeFromDevAdd(Addr),
                       _data, DevProperties);
                    rd_dataObject = new Device_t.CommonDevSettings_nt(Addr,
                       Utils.t_cbnt_ntwrk_dev_type.COMMON,
                       Device_t.GetDeviceSubTypeFromDevAdd(Addr),
                       _data, DevProperties);
                }
                else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Version 1 builds the part-list layout from the same bytes and the same
                    // device properties.
                    dataObject = new Device_t.BlockSettingsObjV1(_data, DevProperties);
                    rd_dataObject = new Device_t.BlockSettingsObjV1(_data, DevProperties);
                }
                // Success only means dataObject is non-null; for a version other than 0 or 1
                // neither object is rebuilt, so the result then depends on what dataObject already
                // held.
                if (dataObject != null) return (true); else return (false);
            }
            else
            {
                // An unknown or unparsed structure version always fails.
                return (false);
            }
        }


        /// <summary>
        /// Converts a display text into the stored value of the field named by identity; returns
        /// true only when str is one of the listed texts, yet in both handled cases a value is
        /// written even for an unrecognized text.
        /// </summary>
        public override bool SetStringToEnum(IdentityStruct identity, string str)
        {
            bool ret_val = false;
            if (identity.PoleIdentity is Device_t.enum_lpa_work_manager_identity)
            {
                switch ((Device_t.enum_lpa_work_manager_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_lpa_work_manager_identity.LF_VERSION:
                        // An unmatched text leaves ssd at USK_190_023_00, and that value is still
                        // written below while the method returns false.
                        Device_t.LF_block_ver_core_part_t ssd = Device_t.LF_block_ver_core_part_t.USK_190_023_00;
                        if (str == "USK_190_023_00")
                        {
                            ssd = Device_t.LF_block_ver_core_part_t.USK_190_023_00;
                            ret_val = true;
                        }
                        else if (str == "USK_190_023_00_01")
                        {
                            ssd = Device_t.LF_block_ver_core_part_t.USK_190_023_00_01;
                            ret_val = true;
                        }
                        else if (str == "USK_190_023_00_02")
                        {
                            ssd = Device_t.LF_block_ver_core_part_t.USK_190_023_00_02;
                            ret_val = true;
                        }
                        object tmpValue;
                        // The current field value is read only to learn its type: a byte field
                        // receives the version cast to byte, any other field receives the enum
                        // value itself, and if the field cannot be read nothing is written.
                        bool isGetSetting = GetSettingsField(identity, out tmpValue);
                        if (isGetSetting)
                        {
                            if (tmpValue is byte)
                                SetSettingsValueFromObject(identity, (byte)ssd);
                            else
                                SetSettingsValueFromObject(identity, ssd);
                        }
                        break;
                }
            }
            else if (identity.PoleIdentity is Device_t.enum_fpa_identity)
            {
                switch ((Device_t.enum_fpa_identity)identity.PoleIdentity)
                {
                    // Both current identities share one mapping in which the text "Сценарий N"
                    // selects index N-1, so "Сценарий 3" stores 2 and "Сценарий 8" stores 7.
                    case Device_t.enum_fpa_identity.FAULT_CURRENT:
                    case Device_t.enum_fpa_identity.LOAD_CURRENT:
                        // Any other text stores 0, the same value as "Сценарий 1", with a false
                        // return.
                        byte tmpByte = 0;
                        if (str == "Сценарий 1")
                        {
                            tmpByte = 0;
                            ret_val = true;
                        }
                        else if (str == "Сценарий 2")
                        {
                            tmpByte = 1;
                            ret_val = true;
                        }
                        else if (str == "Сценарий 3")
                        {
                            tmpByte = 2;
                            ret_val = true;
                        }
                        else if (str == "Сценарий 4")
                        {
                            tmpByte = 3;
                            ret_val = true;
                        }
                        else if (str == "Сценарий 5")
                        {
                            tmpByte = 4;
                            ret_val = true;
                        }
                        else if (str == "Сценарий 6")
                        {
                            tmpByte = 5;
                            ret_val = true;
                        }
                        else if (str == "Сценарий 7")
                        {
                            tmpByte = 6;
                            ret_val = true;
                        }
                        else if (str == "Сценарий 8")
                        {
                            tmpByte = 7;
                            ret_val = true;
                        }
                        // Always written as a byte; unlike the LF_VERSION case, the existing
                        // field's type is not checked first.
                        SetSettingsValueFromObject(identity, tmpByte);
                        break;
                }
            }

            // Identities of other enum types, or other members of these enums, fall through with
            // false and leave the settings unchanged.
            return ret_val;
        }
        /// <summary>
        /// Reverse of SetStringToEnum for the same fields: reads the stored value and returns its
        /// display text, or an empty string when the identity is not handled or the field cannot be
        /// read.
        /// </summary>
        public override string GetStringForEnum(IdentityStruct identity)
        {
            string ret_val = string.Empty;
            if (identity.PoleIdentity is Device_t.enum_lpa_work_manager_identity)
            {
                switch ((Device_t.enum_lpa_work_manager_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_lpa_work_manager_identity.LF_VERSION:
                        ValueType ssd;
                        // The field arrives as a ValueType and is then cast to the version enum,
                        // so the stored value must be of that enum or its underlying type for the
                        // cast to succeed.
                        bool isGetSetting = GetSettingsValueToValueType(identity, out ssd);
                        if (isGetSetting)
                        {
                            switch ((Device_t.LF_block_ver_core_part_t)ssd)
                            {
                                case Device_t.LF_block_ver_core_part_t.USK_190_023_00:
                                    ret_val = "USK_190_023_00";
                                    break;
                                case Device_t.LF_block_ver_core_part_t.USK_190_023_00_01:
                                    ret_val = "USK_190_023_00_01";
                                    break;
                                case Device_t.LF_block_ver_core_part_t.USK_190_023_00_02:
                                    ret_val = "USK_190_023_00_02";
                                    break;
                                default:
                                    // Any value other than the three known versions is displayed
                                    // as USK_190_023_00_01 rather than as an empty string.
                                    ret_val = "USK_190_023_00_01";
                                    break;
                            }
                        }
                        break;
                }
            }
            else if (identity.PoleIdentity is Device_t.enum_fpa_identity)
            {
                switch ((Device_t.enum_fpa_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_fpa_identity.FAULT_CURRENT:
                    case Device_t.enum_fpa_identity.LOAD_CURRENT:
                        ValueType tmpByte;
                        // A stored byte 0 to 7 maps to "Сценарий 1" to "Сценарий 8"; a stored 5
                        // reads back as "Сценарий 6", and values above 7 leave the empty string.
                        bool isGetSetting = GetSettingsValueToValueType(identity, out tmpByte);
                        if (isGetSetting)
                        {
                            switch ((byte)tmpByte)
                            {
                                case 0:
                                    ret_val = "Сценарий 1";
                                    break;
                                case 1:
                                    ret_val = "Сценарий 2";
                                    break;
                                case 2:
                                    ret_val = "Сценарий 3";
                                    break;
                                case 3:
                                    ret_val = "Сценарий 4";
                                    break;
                                case 4:
                                    ret_val = "Сценарий 5";
                                    break;
                                case 5:
                                    ret_val = "Сценарий 6";
                                    break;
                                case 6:
                                    ret_val = "Сценарий 7";
                                    break;
                                case 7:
                                    ret_val = "Сценарий 8";
                                    break;
                            }
                        }
                        break;
                }
            }
            return ret_val;
        }
    }
    /// <summary>
    /// ЦЕНТРАЛЬНЫЙ МИКРОКОНТРОЛЛЕР
    /// </summary>
    public class BlockSettingsCCM : BlockSettingsAbstract
    {
        /// <summary>
        /// Same construction as the common block but without device properties, since the CCM
        /// layouts are parsed without them; Addr and structuresVersion again have to be set before
        /// TryParse.
        /// </summary>
        public BlockSettingsCCM(byte _addr,
                                byte[] _data,
                                Device_t.StructuresVersion _structuresVersion) : base()
        {
            this.Addr = _addr;                                      // назначить адрес
            this.DevType = (Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr); // назначить тип устройства
            this.DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);                       // назначить подтип устройства
            this.BlockNum = Device_t.GetBlockNum_b(_addr);                          // назначить номер блока
            this.structuresVersion = _structuresVersion;
            this.data_array = _data;
            if (_data != null)
            {
                // преобразовать данные полученные с устройства (настройки) в объект хранения настроек режима настройки
                if (this.TryParse(_data))
                {
                    // создать коллекцию объектов хранения настроек для связки с отображаемым интерфейсом
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
            }
        }
        /// <summary>
        /// Builds the CCM block from a prepared list; as with the common block, the structure
        /// version and data object are not set here.
        /// </summary>
        public BlockSettingsCCM(byte _addr,
                               List<SavingSettingsClass> _lst_ssc) : base()
        {
            this.lst_SavingSettingsObj = _lst_ssc;
            this.Addr = _addr;                                      // задали адрес устройства
            this.DevType = (Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr); // назначить тип устройства
            this.DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);                       // назначить подтип устройства
            this.BlockNum = Device_t.GetBlockNum_b(_addr);                          // назначить номер блока
        }
        //-----------------------------------------------------------------
        /// <summary>
        /// получить список SavingSettings из структуры settings 
        /// </summary>
        /// <returns></returns>
        public override List<SavingSettingsClass> GetSavingSettingsObj()
        {
            // Version 0 exposes the whole t_ccm_settings object as a single entry; there are no
            // scenario blocks to add.
            List<SavingSettingsClass> _lst_ssc = new List<SavingSettingsClass>();
            // если версия структуры известна...
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                // в зависимости от версии обобщения структуры устройства ...
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    object _tmpObj = this.dataObject;
                    SavingSettingsClass _ssc = new SavingSettingsClass(Addr, _tmpObj);
                    _lst_ssc.Add(_ssc);
                }
                else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Version 1 gives one entry per part, as in the common block.
                    foreach (Device_t.PartOfSettings _pos in ((Device_t.BlockSettingsObjV1)this.dataObject).lst_partOfSettings)
                    {
                        object _tmpObj = _pos.dataStruct;
                        SavingSettingsClass _ssc = new SavingSettingsClass(Addr, _tmpObj);
                        _lst_ssc.Add(_ssc);
                    }
                }
            }
            return (_lst_ssc);
        }
        /// <summary>
        /// бновить объект хранения данных (базовое равенство)
        /// </summary>
        /// <returns></returns>
        public override bool UpdateDataObj()
        {
            bool _ret_val = false;
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                    {
                        // The field itself goes by ref, so an object replaced by SetFieldDataToObj
                        // is kept in dataObject.
                        _ssc.SetFieldDataToObj(ref (this.dataObject));
                    }
                    _ret_val = true;
                }
                else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    foreach (Device_t.PartOfSettings _pos in ((Device_t.BlockSettingsObjV1)this.dataObject).lst_partOfSettings)
                    {
                        // Parts with a null dataStruct are skipped, so the remaining parts are
                        // still updated.
                        if (_pos.dataStruct != null)
                        {
                            object _tmpObj = _pos.dataStruct;
                            foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                            {
                                _ssc.SetFieldDataToObj(ref _tmpObj);
                            }
                        }
                    }
                    _ret_val = true;
                }
            }
            return _ret_val;
        }
        /// <summary>
        /// Получить массив данных для отправки в клиент
        /// </summary>
        /// <returns></returns>
        public override byte[] GetSettingsArrayToSent()
        {
            byte[] _retVal = new byte[0];
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // Version 0 recomputes the checksum: the structure is marshalled, the last two
                    // bytes are cut off, CRC16 is taken over the rest and stored in crc, and the
                    // structure is marshalled again; for a 64-byte structure the CRC covers bytes
                    // 0 to 61.
                    byte[] _tmpSettingsArray = CommonUtils.MarshallStructToArray(dataObject);
                    Array.Resize(ref _tmpSettingsArray, _tmpSettingsArray.Length - 2);
                    // Cutting the old crc bytes off first keeps the previous checksum from feeding
                    // into the new one.
                    Device_t.t_ccm_settings _tmpObj = (Device_t.t_ccm_settings)this.dataObject;
                    _tmpObj.crc = (ushort)CrcTool.CRC16ArrTable(_tmpSettingsArray, _tmpSettingsArray.Length);
                    // Marshalling _tmpObj rather than dataObject makes the returned bytes carry
                    // the freshly computed crc.
                    _retVal = CommonUtils.MarshallStructToArray(_tmpObj);
                }
                else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Version 1 serialization is left entirely to BlockSettingsObjV1.GetByteArray.
                    _retVal = ((Device_t.BlockSettingsObjV1)this.dataObject).GetByteArray();
                }
            }
            return (_retVal);
        }
        /// <summary>
        /// Получить массив данных из полученных от устройства для сравнения без модификации
        /// </summary>
        /// <returns></returns>
        public override byte[] GetSettingsRdArray()
        {
            byte[] _retVal = new byte[0];
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // The baseline gets its own CRC16 over all but the last two bytes, written
                    // into them high byte first; a CRC of 0x1234 makes the array end with 0x12,
                    // 0x34.
                    byte[] _tmpSettingsArray = CommonUtils.MarshallStructToArray(rd_dataObject);
                    ushort _crc16 = (ushort)CrcTool.CRC16ArrTable(_tmpSettingsArray, _tmpSettingsArray.Length - 2);
                    _tmpSettingsArray[_tmpSettingsArray.Length - 2] = (byte)((_crc16 >> 8) & 0xFF);
                    _tmpSettingsArray[_tmpSettingsArray.Length - 1] = (byte)(_crc16 & 0xFF);
                    _retVal = _tmpSettingsArray;
                }
                else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    _retVal = ((Device_t.BlockSettingsObjV1)this.rd_dataObject).GetByteArray();
                }
            }
            return (_retVal);
        }
        /// <summary>
        /// Определить наличие изменений в структуре данных
        /// </summary>
        /// <returns></returns>
        public override bool IsDataObjChanged()
        {
            // получить 
            byte[] _tmpSettingsArray = this.GetSettingsArrayToSent();
            // получить
            byte[] RdSettingsArray = this.GetSettingsRdArray();
            // считается, что длина масиивов одинакова и фомат тоже
            // отрезать контрольную сумму
            if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
            {
                // As in the common block, version 0 comparison drops the two trailing checksum
                // bytes, so the recomputed CRCs in both arrays play no part in the result.
                Array.Resize(ref _tmpSettingsArray, _tmpSettingsArray.Length - 2);
                Array.Resize(ref RdSettingsArray, RdSettingsArray.Length - 2);
            }
            // сравнить без контрольных сумм
            if (!CommonUtils.ByteArraysAreEqual(_tmpSettingsArray, RdSettingsArray)) return (true);
            return (false);
        }
        /// <summary>
        /// Same write-back and list rebuild as the common block, without scenario blocks, with
        /// false on any exception and true when the version is unknown or unparsed.
        /// </summary>
        public override bool ConvertLstSscToprimaryStruct()
        {
            try
            {
                if (this.structuresVersion != null && this.structuresVersion.IsParsed)
                {
                    if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        object _tmpObj = this.dataObject;
                        // A null list or null dataObject skips the write-back instead of throwing.
                        if (lst_SavingSettingsObj != null && dataObject != null)
                        {
                            foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                            {
                                _ssc.SetFieldDataToObj(ref (_tmpObj));
                            }
                        }
                    }
                    else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        // Version 1 casts dataObject to BlockSettingsObjV1; a failing cast ends in
                        // the catch and a false result.
                        foreach (Device_t.PartOfSettings _pos in ((Device_t.BlockSettingsObjV1)this.dataObject).lst_partOfSettings)
                        {
                            object _tmpObj = _pos.dataStruct;
                            if (lst_SavingSettingsObj != null && dataObject != null)
                            {
                                foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                                {
                                    _ssc.SetFieldDataToObj(ref _tmpObj);
                                }
                            }
                        }
                    }
                    // The list is regenerated from dataObject even when nothing was written back,
                    // so a null list becomes a fresh one.
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
                return (true);
            }
            catch
            {
                return (false);
            }
        }        
        /// <summary>
        /// Первичный парсинг
        /// </summary>
        /// <param name="_data"></param>
        /// <returns></returns>
        public override bool TryParse(byte[] _data)
        {
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // Version 0 marshals the raw bytes directly into t_ccm_settings twice, giving
                    // one structure to edit and one to keep as read.
                    dataObject = (Device_t.t_ccm_settings)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_ccm_settings));
                    rd_dataObject = (Device_t.t_ccm_settings)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_ccm_settings));
                }
                else if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Version 1 parses the part list through the one-argument constructor, without
                    // device properties.
                    dataObject = new Device_t.BlockSettingsObjV1(_data);
                    rd_dataObject = new Device_t.BlockSettingsObjV1(_data);
                }
                // As in the common block, only dataObject's presence decides success.
                if (dataObject != null) return (true); else return (false);
            }
            else
            {
                return (false);
            }
        }



        /// <summary>
        /// Maps display texts for the alarm relay scenario and the external key assignment to their
        /// enum values and stores each into one element of an array field, the element chosen by
        /// identity.Param1.
        /// </summary>
        public override bool SetStringToEnum(IdentityStruct identity, string str)
        {            
            bool ret_val = false;
            if (identity.PoleIdentity is Device_t.enum_ccm_settings_identity)
            {
                switch ((Device_t.enum_ccm_settings_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_ccm_settings_identity.ALARM_RELAY:
                        // An unmatched text keeps ANY_CMD, which is still stored below while the
                        // method returns false.
                        Device_t.alarm_relay_scenario_t ars = Device_t.alarm_relay_scenario_t.ANY_CMD;
                        if (str == "Неисправность")
                        {
                            ars = Device_t.alarm_relay_scenario_t.ANY_FAULT;
                            ret_val = true;
                        }
                        else if (str == "Предупреждение")
                        {
                            ars = Device_t.alarm_relay_scenario_t.ANY_WARNING;
                            ret_val = true;
                        }
                        else if (str == "Команда ПРД")
                        {
                            ars = Device_t.alarm_relay_scenario_t.TX_CMD;
                            ret_val = true;
                        }
                        else if (str == "Команда ПРМ")
                        {
                            ars = Device_t.alarm_relay_scenario_t.RX_CMD;
                            ret_val = true;
                        }
                        else if (str == "Команда")
                        {
                            ars = Device_t.alarm_relay_scenario_t.ANY_CMD;
                            ret_val = true;
                        }
                        else if (str == "ПРМ выведен")
                        {
                            ars = Device_t.alarm_relay_scenario_t.RX_DISABLE;
                            ret_val = true;
                        }
                        else if (str == "7")
                        {
                            ars = Device_t.alarm_relay_scenario_t.V7;
                            ret_val = true;
                        }
                        else if (str == "8")
                        {
                            ars = Device_t.alarm_relay_scenario_t.V8;
                            ret_val = true;
                        }
                        else if (str == "9")
                        {
                            ars = Device_t.alarm_relay_scenario_t.V9;
                            ret_val = true;
                        }
                        else if (str == "10")
                        {
                            ars = Device_t.alarm_relay_scenario_t.V10;
                            ret_val = true;
                        }
                        else
                        {
                            ret_val = false;
                        }
                        // The whole array field is fetched through an identity whose parameters
                        // are both -1, the element at index Param1 is replaced with the scenario
                        // as a byte, and the whole array is written back; with Param1 = 2 only the
                        // third element changes.
                        IdentityStruct ids = new IdentityStruct(Device_t.enum_ccm_settings_identity.ALARM_RELAY, -1, -1);
                        object tmpValue;
                        if (GetSettingsField(ids, out tmpValue))
                        {
                            // A field that is not an array leaves the settings untouched, as does
                            // a failed read.
                            if (tmpValue is System.Array)
                            {
                                (tmpValue as System.Array).SetValue((byte)ars, (int)identity.Param1);
                                SetSettingsValueFromObject(ids, tmpValue);
                            }
                        }
                        break;
                    case Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT:

                        // An unmatched text keeps EXT_KEY_NONE and still writes it, with a false
                        // return.
                        Device_t.ext_key_assgnmt_t eka = Device_t.ext_key_assgnmt_t.EXT_KEY_NONE;
                        if (str == "Не используется")
                        {
                            eka = Device_t.ext_key_assgnmt_t.EXT_KEY_NONE;
                            ret_val = true;
                        }
                        else if (str == "Управление местн./дист.")
                        {
                            eka = Device_t.ext_key_assgnmt_t.EXT_KEY_MANAGEMENT;
                            ret_val = true;
                        }
                        else if (str == "Запрет/Разреш. приема GOOSE")
                        {
                            eka = Device_t.ext_key_assgnmt_t.EXT_KEY_GOOSE_ENABLE;
                            ret_val = true;
                        }
                        else if (str == "Дверь шкафа")
                        {
                            eka = Device_t.ext_key_assgnmt_t.EXT_KEY_CABINET_DOOR;
                            ret_val = true;
                        }
                        else
                        {
                            ret_val = false;
                        }
                        // Same whole-array read, single-element update at Param1 and write-back as
                        // for the alarm relay.
                        IdentityStruct ids2 = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, -1, -1);
                        object tmpValue2;
                        if (GetSettingsField(ids2, out tmpValue2))
                        {
                            if (tmpValue2 is System.Array)
                            {
                                (tmpValue2 as System.Array).SetValue((byte)eka, (int)identity.Param1);
                                SetSettingsValueFromObject(ids2, tmpValue2);
                            }
                        }
                        break;
                }
            }
            
            return ret_val;
        }
        /// <summary>
        /// Reads the whole array field and turns the element at Param1 into its display text;
        /// unhandled identities, unreadable fields or non-array fields give an empty string.
        /// </summary>
        public override string GetStringForEnum(IdentityStruct identity)
        {
            string ret_val = string.Empty;
            if (identity.PoleIdentity is Device_t.enum_ccm_settings_identity)
            {
                switch ((Device_t.enum_ccm_settings_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_ccm_settings_identity.ALARM_RELAY:
                        IdentityStruct ids = new IdentityStruct(Device_t.enum_ccm_settings_identity.ALARM_RELAY, -1, -1);
                        object tmpValue;
                        if (GetSettingsField(ids, out tmpValue))
                        {
                            if (tmpValue is System.Array)
                            {
                                // V7 to V10 have no display text in the switch below, so those
                                // stored values read back as an empty string although
                                // SetStringToEnum accepts "7" to "10".
                                Device_t.alarm_relay_scenario_t ars = (Device_t.alarm_relay_scenario_t)(tmpValue as System.Array).GetValue((int)identity.Param1);
                                switch (ars)
                                {
                                    case Device_t.alarm_relay_scenario_t.ANY_FAULT:
                                        ret_val = "Неисправность";
                                        break;
                                    case Device_t.alarm_relay_scenario_t.ANY_WARNING:
                                        ret_val = "Предупреждение";
                                        break;
                                    case Device_t.alarm_relay_scenario_t.TX_CMD:
                                        ret_val = "Команда ПРД";
                                        break;
                                    case Device_t.alarm_relay_scenario_t.RX_CMD:
                                        ret_val = "Команда ПРМ";
                                        break;
                                    case Device_t.alarm_relay_scenario_t.ANY_CMD:
                                        ret_val = "Команда";
                                        break;
                                    case Device_t.alarm_relay_scenario_t.RX_DISABLE:
                                        ret_val = "ПРМ выведен";
                                        break;
                                }
                            }
                        }
                        break;
                    case Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT:
                        IdentityStruct ids2 = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, -1, -1);
                        object tmpValue2;
                        if (GetSettingsField(ids2, out tmpValue2))
                        {
                            if (tmpValue2 is System.Array)
                            {
                                // External key values outside the four named ones also leave the
                                // empty string.
                                Device_t.ext_key_assgnmt_t ars = (Device_t.ext_key_assgnmt_t)(tmpValue2 as System.Array).GetValue((int)identity.Param1);
                                switch (ars)
                                {
                                    case Device_t.ext_key_assgnmt_t.EXT_KEY_NONE:
                                        ret_val = "Не используется";
                                        break;
                                    case Device_t.ext_key_assgnmt_t.EXT_KEY_CABINET_DOOR:
                                        ret_val = "Дверь шкафа";
                                        break;
                                    case Device_t.ext_key_assgnmt_t.EXT_KEY_MANAGEMENT:
                                        ret_val = "Управление местн./дист.";
                                        break;
                                    case Device_t.ext_key_assgnmt_t.EXT_KEY_GOOSE_ENABLE:
                                        ret_val = "Запрет/Разреш. приема GOOSE";
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
            return ret_val;
        }
    }
}
