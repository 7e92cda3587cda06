/*
 * Holds the settings of one block, decodes them from a raw byte image according to a structure
 * version, and encodes them again for sending. The first constructor takes the device type,
 * subtype and block number from the address byte. TryParse then decodes the same bytes into two
 * objects: dataObject, and rd_dataObject, which serves as the baseline for comparison.
 * GetSavingSettingsObj exposes dataObject as a list of SavingSettingsClass entries. Edits come
 * back through UpdateDataObj or ConvertLstSscToprimaryStruct. GetSettingsArrayToSent serialises
 * dataObject, and IsDataObjChanged compares that result with the serialised baseline. Every
 * version-dependent method branches on GetGeneralizedSettingsVer: 0 means one flat marshalled
 * struct whose last two bytes carry a CRC, and 1 means a BlockSettingsObjV1 made of parts.
 */
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;

namespace CommClassLib.Device {
    public class BlockSettingsRxHf : BlockSettingsAbstract {

        /// <summary>
        /// Builds the block from raw bytes received from the device. The address byte is decoded
        /// three times, into the device type, the subtype and the block number. structuresVersion
        /// must be assigned before TryParse runs, because every parse branch depends on it.
        /// </summary>
        public BlockSettingsRxHf(byte _addr, byte[] _data, Device_t.StructuresVersion _structuresVersion) {

            this.Addr = _addr;
            this.DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            this.DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            this.BlockNum = Device_t.GetBlockNum_b(_addr);

            structuresVersion = _structuresVersion;

            // The raw image is kept even when parsing fails. A null array skips parsing entirely,
            // so dataObject and the saving list keep whatever values they had before.
            data_array = _data;
            if (_data != null) {
                // The saving list is built only after a successful parse, since
                // GetSavingSettingsObj reads dataObject.
                if (TryParse(_data)) {
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
            }
        }

        /// <summary>
        /// Builds the block from a list of saving entries that already exists, for example one
        /// restored from storage. This constructor assigns neither structuresVersion nor
        /// dataObject. The version-dependent methods therefore depend on how those base fields are
        /// set elsewhere before they are called.
        /// </summary>
        public BlockSettingsRxHf(byte _addr, List<SavingSettingsClass> lst_ssc) {

            this.lst_SavingSettingsObj = lst_ssc;

            this.Addr = _addr;
            this.DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            this.DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            this.BlockNum = Device_t.GetBlockNum_b(_addr);
        }

        /// <summary>
        /// Flattens dataObject into saving entries, all tagged with this block's address. Version 0
        /// gives exactly one entry that wraps the whole struct. Version 1 gives one entry per part,
        /// in the order of lst_partOfSettings. An unparsed or unknown version gives an empty list,
        /// never null.
        /// </summary>
        public override List<SavingSettingsClass> GetSavingSettingsObj() {
            List<SavingSettingsClass> lst_ssc = new List<SavingSettingsClass>();
            if (structuresVersion != null) {
                if (structuresVersion.IsParsed) {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                        object tempObj = dataObject;
                        SavingSettingsClass ssc = new SavingSettingsClass(Addr, tempObj);
                        lst_ssc.Add(ssc);
                    } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                        // The cast assumes that dataObject was built as a BlockSettingsObjV1,
                        // which TryParse does when the generalized version is 1.
                        foreach (Device_t.PartOfSettings pos in ((Device_t.BlockSettingsObjV1)dataObject).lst_partOfSettings) {
                            object tempObj = pos.dataStruct;
                            SavingSettingsClass ssc = new SavingSettingsClass(Addr, tempObj);
                            lst_ssc.Add(ssc);
                        }
                    }
                }
            }
            return lst_ssc;
        }

        /// <summary>
        /// Pushes the values in lst_SavingSettingsObj back into the parsed objects. The index
        /// argument -1 is passed on every call. The method returns true only when the generalized
        /// version is 0 or 1; otherwise nothing is touched.
        /// </summary>
        public override bool UpdateDataObj() {
            bool res = false;
            if (structuresVersion != null) {
                if (structuresVersion.IsParsed) {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                        foreach (SavingSettingsClass ssc in lst_SavingSettingsObj) {
                            // dataObject is passed by reference, so SetFieldDataToObj can swap in
                            // a new boxed struct. That matters because changing a field of a boxed
                            // struct normally means writing back a new box.
                            ssc.SetFieldDataToObj(ref dataObject, -1);
                        }
                        res = true;
                    } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                        // Each part is visited, and every saving entry is applied to a local
                        // reference to that part's data struct.
                        foreach (Device_t.PartOfSettings pos in ((Device_t.BlockSettingsObjV1)dataObject).lst_partOfSettings) {
                            object tempObj = pos.dataStruct;
                            foreach (SavingSettingsClass ssc in lst_SavingSettingsObj) {
                                ssc.SetFieldDataToObj(ref tempObj, -1);
                            }
                        }
                        res = true;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Produces the bytes to send from dataObject. Version 0 marshals the struct and overwrites
        /// its last two bytes with a CRC16 computed over all bytes before them. Version 1 delegates
        /// to BlockSettingsObjV1.GetByteArray. Any other case returns an empty array.
        /// </summary>
        public override byte[] GetSettingsArrayToSent() {
            byte[] arrayToSent = new byte[0];
            if (structuresVersion != null) {
                if (structuresVersion.IsParsed) {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                        byte[] tempArr = CommonUtils.MarshallStructToArray(dataObject);
                        // The CRC covers length-2 bytes, which leaves out its own slot. The
                        // marshalled struct must therefore be at least two bytes long, with its
                        // final two bytes reserved for the checksum.
                        UInt16 crc = (UInt16)CrcTool.CRC16ArrTable(tempArr, tempArr.Length - 2);
                        // The CRC is stored high byte first. For example, a CRC of 0x1234 puts
                        // 0x12 in the second-to-last byte and 0x34 in the last byte.
                        tempArr[tempArr.Length - 2] = (byte)(crc >> 8);
                        tempArr[tempArr.Length - 1] = (byte)(crc);
                        arrayToSent = tempArr;
                    } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                        arrayToSent = ((Device_t.BlockSettingsObjV1)dataObject).GetByteArray();
                    }
                }
            }
            return arrayToSent;
        }

        /// <summary>
        /// Serialises rd_dataObject exactly as GetSettingsArrayToSent serialises dataObject,
        /// including the CRC step for version 0. The two arrays can therefore be compared byte for
        /// byte.
        /// </summary>
        public override byte[] GetSettingsRdArray() {
            byte[] arrayToSent = new byte[0];
            if (structuresVersion != null) {
                if (structuresVersion.IsParsed) {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                        byte[] tempArr = CommonUtils.MarshallStructToArray(rd_dataObject);
                        UInt16 crc = (UInt16)CrcTool.CRC16ArrTable(tempArr, tempArr.Length - 2);
                        tempArr[tempArr.Length - 2] = (byte)(crc >> 8);
                        tempArr[tempArr.Length - 1] = (byte)(crc);
                        arrayToSent = tempArr;
                    } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                        arrayToSent = ((Device_t.BlockSettingsObjV1)rd_dataObject).GetByteArray();
                    }
                }
            }
            return arrayToSent;
        }

        /// <summary>
        /// Reports whether dataObject differs from rd_dataObject by comparing the serialised forms
        /// of both. Unlike the other methods, this one calls structuresVersion without a null
        /// check, so it requires a version object to be present.
        /// </summary>
        public override bool IsDataObjChanged() {
            byte[] arrToSend = GetSettingsArrayToSent();
            byte[] arrRd = GetSettingsRdArray();
            // For version 0, the trailing two CRC bytes are cut off before comparing. Because the
            // CRC is derived from the payload, equal payloads already imply equal CRCs. This step
            // also assumes both arrays hold at least two bytes; resizing an empty array to length
            // -2 throws.
            if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                Array.Resize(ref arrToSend, arrToSend.Length - 2);
                Array.Resize(ref arrRd, arrRd.Length - 2);
            }
            if (!CommonUtils.ByteArraysAreEqual(arrToSend, arrRd)) {
                return true;
            } else
                return false;
        }

        /// <summary>
        /// Applies the saving entries to the parsed objects and then rebuilds lst_SavingSettingsObj
        /// from the result. Any exception along the way is swallowed and reported as false. The
        /// method also returns true when the version is missing or not parsed, even though nothing
        /// is done in that case.
        /// </summary>
        public override bool ConvertLstSscToprimaryStruct() {
            try {
                if (structuresVersion != null) {
                    if (structuresVersion.IsParsed) {
                        if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                            object tempObj = dataObject;
                            // The null checks skip only the field updates. The list is still
                            // rebuilt afterwards whenever the version is parsed.
                            if (lst_SavingSettingsObj != null && dataObject != null) {
                                foreach (SavingSettingsClass ssc in lst_SavingSettingsObj) {
                                    ssc.SetFieldDataToObj(ref tempObj, -1);
                                }
                            }
                        } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                            foreach (Device_t.PartOfSettings pos in ((Device_t.BlockSettingsObjV1)dataObject).lst_partOfSettings) {
                                object tempObj = pos.dataStruct;
                                if (lst_SavingSettingsObj != null && dataObject != null) {
                                    foreach (SavingSettingsClass ssc in lst_SavingSettingsObj) {
                                        ssc.SetFieldDataToObj(ref tempObj, -1);
                                    }
                                }
                            }
                        }
                        // The list is rebuilt from dataObject so that the entries reflect the
                        // objects after the update. For version 1, the rebuilt list again has one
                        // entry per part.
                        lst_SavingSettingsObj = GetSavingSettingsObj();
                    }
                }
                return true;
            } catch { return false; }
        }

        /// <summary>
        /// Decodes _data into dataObject and rd_dataObject according to the generalized version
        /// and, for version 0, the specific version. It returns true only when dataObject is
        /// non-null afterwards. A missing or unparsed version returns false without touching either
        /// field.
        /// </summary>
        public override bool TryParse(byte[] _data) {
            if (structuresVersion != null) {
                if (structuresVersion.IsParsed) {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                        // For generalized version 0, the specific version selects one of three
                        // struct layouts. Specific versions outside 0 to 2 assign nothing here, so
                        // the outcome depends on whatever dataObject already held.
                        if (structuresVersion.GetSpecificSettingsVer() == 0) {
                            dataObject = (Device_t.t_rx_hf_settings_struct_v000)CommonUtils.MarshallArrayToStruct(_data,
                                    typeof(Device_t.t_rx_hf_settings_struct_v000));
                            // The same bytes are decoded a second time into rd_dataObject. That
                            // copy is the baseline that IsDataObjChanged compares against after
                            // dataObject has been edited.
                            rd_dataObject = (Device_t.t_rx_hf_settings_struct_v000)CommonUtils.MarshallArrayToStruct(_data,
                                        typeof(Device_t.t_rx_hf_settings_struct_v000));
                        } else if (structuresVersion.GetSpecificSettingsVer() == 1) {
                            dataObject = (Device_t.t_rx_hf_settings_struct_v001)CommonUtils.MarshallArrayToStruct(_data,
                                    typeof(Device_t.t_rx_hf_settings_struct_v001));
                            rd_dataObject = (Device_t.t_rx_hf_settings_struct_v001)CommonUtils.MarshallArrayToStruct(_data,
                                        typeof(Device_t.t_rx_hf_settings_struct_v001));
                        } else if (structuresVersion.GetSpecificSettingsVer() == 2) {
                            dataObject = (Device_t.t_rx_hf_settings_struct_v002)CommonUtils.MarshallArrayToStruct(_data,
                                    typeof(Device_t.t_rx_hf_settings_struct_v002));
                            rd_dataObject = (Device_t.t_rx_hf_settings_struct_v002)CommonUtils.MarshallArrayToStruct(_data,
                                        typeof(Device_t.t_rx_hf_settings_struct_v002));
                        }
                    } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                        // Version 1 builds two BlockSettingsObjV1 instances from the same bytes,
                        // giving an edited copy and a baseline copy as in version 0.
                        dataObject = new Device_t.BlockSettingsObjV1(_data);
                        rd_dataObject = new Device_t.BlockSettingsObjV1(_data);
                    }
                    if (dataObject != null) return true;
                    else return false;
                } else
                    return false;
            } else
                return false;
        }

        /// <summary>
        /// Converts a display label into the stored value of the field named by identity. It
        /// returns true only when the label is recognised. An unrecognised label still writes a
        /// default value in every branch, and identities of any other enum type leave the result
        /// false.
        /// </summary>
        public override bool SetStringToEnum(IdentityStruct identity, string str) {

            bool res = false;

            if (identity.PoleIdentity is Device_t.enum_rxtx_hf_settings_identity) {
                switch ((Device_t.enum_rxtx_hf_settings_identity)identity.PoleIdentity) {
                case Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM: {
                        // A fresh identity is built with the same Param1 and Param2 values, so the
                        // read and the write below both address the same packed byte.
                        IdentityStruct idn = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, identity.Param1, identity.Param2);

                        ValueType v;
                        // The current byte is read so that its upper two bits can be kept. The
                        // value must unbox as a byte for the mask at the combining step to work.
                        GetSettingsValueToValueType(idn, out v);

                        byte tmp = 0;

                        if (str == "АНКА-АВПА прямой спектр") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_frwrd;
                            res = true;
                        } else if (str == "АНКА-АВПА инверсный спектр") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_inv;
                            res = true;
                        } else if (str == "КЕДР1 базовый") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef.CEDAR_base;
                            res = true;
                        } else if (str == "СТО04") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef.STO_004_base;
                            res = true;
                        } else if (str == "ТРИТОН базовый") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef.TRITON_base;
                            res = true;
                        } else if (str == "ВЧТО1") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef.VCHTO1;
                            res = true;
                        } else if (str == "ВЧТО2") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef.VCHTO2;
                            res = true;
                        } else if (str == "2+2 совмещенный") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1;
                            res = true;
                        } else if (str == "64 команды") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef._4kBAND64COM_1;
                            res = true;
                        } else if (str == "ТРИТОН 3С/1") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1;
                            res = true;
                        } else if (str == "ТРИТОН 3С/2") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_2;
                            res = true;
                        } else if (str == "ТРИТОН 3о/1") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_1;
                            res = true;
                        } else if (str == "ТРИТОН 3о/2") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_2;
                            res = true;
                        } else if (str == "КЕДР1КС3850") {
                            tmp = (byte)Device_t.F_PLAN_NbrTypeDef.CEDAR_CS3600;
                            res = true;
                        } else res = false;

                        // The byte packs two things: the frequency plan number in bits 0 to 5 and
                        // another value in bits 6 and 7. Because & binds tighter than |, this
                        // computes (192 & v) | tmp, which keeps the top bits and replaces the
                        // plan. For example, v = 0xC5 and tmp = 0x07 give 0xC0 | 0x07 = 0xC7. An
                        // unrecognised label leaves tmp at 0, so the plan bits are cleared.
                        byte b_res = (byte)(192 & ((byte)v) | tmp);

                        SetSettingsValueFromObject(idn, b_res);
                    }
                    break;
                // This display field holds the plan as a whole enum value, with no bit packing. An
                // unrecognised label writes NONE_PLAN and returns false.
                case Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM_DISP: {
                        Device_t.F_PLAN_NbrTypeDef bnd = Device_t.F_PLAN_NbrTypeDef.NONE_PLAN;

                        if (str == "АНКА-АВПА прямой спектр") {
                            bnd = Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_frwrd;
                            res = true;
                        } else if (str == "АНКА-АВПА инверсный спектр") {
                            bnd = Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_inv;
                            res = true;
                        } else if (str == "КЕДР1 базовый") {
                            bnd = Device_t.F_PLAN_NbrTypeDef.CEDAR_base;
                            res = true;
                        } else if (str == "СТО04") {
                            bnd = Device_t.F_PLAN_NbrTypeDef.STO_004_base;
                            res = true;
                        } else if (str == "ТРИТОН базовый") {
                            bnd = Device_t.F_PLAN_NbrTypeDef.TRITON_base;
                            res = true;
                        } else if (str == "ВЧТО1") {
                            bnd = Device_t.F_PLAN_NbrTypeDef.VCHTO1;
                            res = true;
                        } else if (str == "ВЧТО2") {
                            bnd = Device_t.F_PLAN_NbrTypeDef.VCHTO2;
                            res = true;
                        } else if (str == "2+2 совмещенный") {
                            bnd = Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1;
                            res = true;
                        } else if (str == "64 команды") {
                            bnd = Device_t.F_PLAN_NbrTypeDef._4kBAND64COM_1;
                            res = true;
                        } else if (str == "ТРИТОН 3С/1") {
                            bnd = Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1;
                            res = true;
                        } else if (str == "ТРИТОН 3С/2") {
                            bnd = Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_2;
                            res = true;
                        } else if (str == "ТРИТОН 3о/1") {
                            bnd = Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_1;
                            res = true;
                        } else if (str == "ТРИТОН 3о/2") {
                            bnd = Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_2;
                            res = true;
                        } else if (str == "КЕДР1КС3850") {
                            bnd = Device_t.F_PLAN_NbrTypeDef.CEDAR_CS3600;
                            res = true;
                        } else res = false;

                        // The enum value is written as is. Its conversion to the field's type is
                        // left to SetSettingsValueFromObject.
                        SetSettingsValueFromObject(identity, bnd);
                    }
                    break;
                // The three channel-type identities share one mapping from label to
                // ch_service_usage_t. An unrecognised label writes CH_DISABLED and returns false.
                case Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE:
                case Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE_1:
                case Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE_2: {
                        Device_t.ch_service_usage_t res_chu = Device_t.ch_service_usage_t.CH_DISABLED;

                        if (str == "ВЫКЛЮЧЕН") {
                            res_chu = Device_t.ch_service_usage_t.CH_DISABLED;
                            res = true;
                        } else if (str == "ПРМ") {
                            res_chu = Device_t.ch_service_usage_t.CH_RX;
                            res = true;
                        } else if (str == "ПРД") {
                            res_chu = Device_t.ch_service_usage_t.CH_TX;
                            res = true;
                        } else if (str == "ПРД/ПРМ") {
                            res_chu = Device_t.ch_service_usage_t.CH_RX_TX;
                            res = true;
                        } else res = false;

                        SetSettingsValueFromObject(identity, (byte)res_chu);

                        // Generalized version 0 also keeps the older ch_service_usage_t_v29
                        // encoding in bits 6 and 7 of the FREQ_PLAN_NUM byte for the same Param1
                        // and Param2. That copy is updated too, and GetStringForEnum reads the
                        // channel type back from there.
                        if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                            IdentityStruct idn = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, identity.Param1, identity.Param2);
                            object objValue;
                            if (GetSettingsField(idn, out objValue)) {
                                // ch_service_usage_t_v29 has no disabled member. The disabled
                                // label therefore falls through to the default CH_RX_TX and sets
                                // the result to false, which overrides the true from the first
                                // mapping.
                                Device_t.ch_service_usage_t_v29 res_chu_old = Device_t.ch_service_usage_t_v29.CH_RX_TX;

                                if (str == "ПРМ") {
                                    res_chu_old = Device_t.ch_service_usage_t_v29.CH_RX;
                                    res = true;
                                } else if (str == "ПРД") {
                                    res_chu_old = Device_t.ch_service_usage_t_v29.CH_TX;
                                    res = true;
                                } else if (str == "ПРД/ПРМ") {
                                    res_chu_old = Device_t.ch_service_usage_t_v29.CH_RX_TX;
                                    res = true;
                                } else res = false;
                                // The lower six plan bits are kept and the channel value is
                                // shifted into the top two bits. For example, a stored byte of
                                // 0x07 and a v29 value of 2 give 0x07 | 0x80 = 0x87. Values above
                                // 3 would lose bits when cast back to a byte.
                                byte tmp = (byte)(63 & ((byte)objValue) | (((byte)res_chu_old) << 6));
                                
                                SetSettingsValueFromObject(idn, tmp);
                            }
                        }

                    }
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Converts the stored value of the field named by identity into its display label. It
        /// returns an empty string when the identity is not an enum_rxtx_hf_settings_identity, when
        /// the read fails, or when the value is not a defined enum member.
        /// </summary>
        public override string GetStringForEnum(IdentityStruct identity) {
            string resStr = string.Empty;

            if (identity.PoleIdentity is Device_t.enum_rxtx_hf_settings_identity) {
                switch ((Device_t.enum_rxtx_hf_settings_identity)identity.PoleIdentity) {
                case Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM: {

                        IdentityStruct idn = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, identity.Param1, identity.Param2);

                        ValueType v;
                        bool b = GetSettingsValueToValueType(idn, out v);

                        // Only bits 0 to 5 hold the plan number, so the upper channel bits are
                        // masked off before the lookup. For example, 0xC7 becomes 0x07.
                        byte tmp = (byte)(63 & ((byte)v));

                        // The read result is checked only after masking. Enum.IsDefined then
                        // rejects plan numbers that have no member, which leaves the label empty.
                        if (b && Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), tmp)) {
                            switch ((Device_t.F_PLAN_NbrTypeDef)tmp) {
                            case Device_t.F_PLAN_NbrTypeDef.NONE_PLAN:
                                resStr = "Частотный план не выбран";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.CEDAR_base:
                                resStr = "КЕДР1 базовый";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.TRITON_base:
                                resStr = "ТРИТОН базовый";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.STO_004_base:
                                resStr = "СТО04";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.VCHTO1:
                                resStr = "ВЧТО1";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.VCHTO2:
                                resStr = "ВЧТО2";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1:
                                resStr = "2+2 совмещенный";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_frwrd:
                                resStr = "АНКА-АВПА прямой спектр";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_inv:
                                resStr = "АНКА-АВПА инверсный спектр";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._4kBAND64COM_1:
                                resStr = "64 команды";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1:
                                resStr = "ТРИТОН 3С/1";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_2:
                                resStr = "ТРИТОН 3С/2";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_1:
                                resStr = "ТРИТОН 3о/1";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_2:
                                resStr = "ТРИТОН 3о/2";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.CEDAR_CS3600:
                                resStr = "КЕДР1КС3850";
                                break;
                            }
                        }
                    }
                    break;
                case Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM_DISP: {
                        ValueType v;
                        // The display field holds the whole enum value, so it is validated and
                        // looked up directly, with no masking.
                        if (GetSettingsValueToValueType(identity, out v) && Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), v)) {
                            switch ((Device_t.F_PLAN_NbrTypeDef)v) {
                            case Device_t.F_PLAN_NbrTypeDef.NONE_PLAN:
                                resStr = "Частотный план не выбран";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.CEDAR_base:
                                resStr = "КЕДР1 базовый";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.TRITON_base:
                                resStr = "ТРИТОН базовый";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.STO_004_base:
                                resStr = "СТО04";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.VCHTO1:
                                resStr = "ВЧТО1";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.VCHTO2:
                                resStr = "ВЧТО2";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1:
                                resStr = "2+2 совмещенный";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_frwrd:
                                resStr = "АНКА-АВПА прямой спектр";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_inv:
                                resStr = "АНКА-АВПА инверсный спектр";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._4kBAND64COM_1:
                                resStr = "64 команды";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1:
                                resStr = "ТРИТОН 3С/1";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_2:
                                resStr = "ТРИТОН 3С/2";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_1:
                                resStr = "ТРИТОН 3о/1";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_2:
                                resStr = "ТРИТОН 3о/2";
                                break;
                            case Device_t.F_PLAN_NbrTypeDef.CEDAR_CS3600:
                                resStr = "КЕДР1КС3850";
                                break;
                            }
                        }
                    }
                    break;
                case Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE:
                case Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE_1:
                case Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE_2: {
                        // For generalized version 0, the channel type is not read from the
                        // CHANNEL_TYPE field itself. It is read from bits 6 and 7 of the
                        // FREQ_PLAN_NUM byte, the same bits that SetStringToEnum writes.
                        if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                            IdentityStruct idn = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, identity.Param1, identity.Param2);
                            object objValue;
                            if (GetSettingsField(idn, out objValue)) {
                                // The top two bits are isolated and shifted down into the range 0
                                // to 3. For example, 0x87 & 0xC0 = 0x80, and 0x80 >> 6 = 2.
                                byte tmp = (byte)((((byte)objValue) & 192) >> 6);
                                // The v29 encoding has no disabled label, so the result stays
                                // empty unless the value is defined and matched below.
                                if (Enum.IsDefined(typeof(Device_t.ch_service_usage_t_v29), tmp)) {
                                    switch ((Device_t.ch_service_usage_t_v29)tmp) {
                                    case Device_t.ch_service_usage_t_v29.CH_RX:
                                        resStr = "ПРМ";
                                        break;
                                    case Device_t.ch_service_usage_t_v29.CH_TX:
                                        resStr = "ПРД";
                                        break;
                                    case Device_t.ch_service_usage_t_v29.CH_RX_TX:
                                        resStr = "ПРД/ПРМ";
                                        break;
                                    }
                                }
                            }
                        } else {
                            // Later versions store ch_service_usage_t directly in the requested
                            // channel-type field, including the disabled state.
                            ValueType v;
                            if (GetSettingsValueToValueType(identity, out v) && Enum.IsDefined(typeof(Device_t.ch_service_usage_t), v)) {
                                switch ((Device_t.ch_service_usage_t)v) {
                                case Device_t.ch_service_usage_t.CH_DISABLED:
                                    resStr = "ВЫКЛЮЧЕН";
                                    break;
                                case Device_t.ch_service_usage_t.CH_RX:
                                    resStr = "ПРМ";
                                    break;
                                case Device_t.ch_service_usage_t.CH_TX:
                                    resStr = "ПРД";
                                    break;
                                case Device_t.ch_service_usage_t.CH_RX_TX:
                                    resStr = "ПРД/ПРМ";
                                    break;
                                }
                            }
                        }
                    }
                    break;
                }
            }
            return resStr;
        }
    }
}
