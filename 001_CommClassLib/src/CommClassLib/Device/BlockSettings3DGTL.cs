/*
 * Holds the settings of one device block, identified by a byte address, as two parsed objects
 * built from the same raw bytes: dataObject, which edits change, and rd_dataObject, which keeps
 * the values as they were read. TryParse picks the structure layout from structuresVersion and,
 * for one specific version, from the block's firmware version string. The other version-aware
 * methods branch on the generalized version: 0 means one marshalled struct ending in a CRC, 1
 * means a BlockSettingsObjV1 made of parts. Values reach the UI through lst_SavingSettingsObj and
 * the string/enum mappers, go back into the data objects through UpdateDataObj or
 * ConvertLstSscToprimaryStruct, and leave as bytes through GetSettingsArrayToSent.
 * IsDataObjChanged compares those bytes with the as-read copy.
 */
using System;
using System.Collections.Generic;

using CommClassLib.Device.DevDataTypes;
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Utils;

namespace CommClassLib.Device {
    public class BlockSettingsRxDGTL : BlockSettingsAbstract {
        /// <summary>
        /// Shared Device_t instance; TryParse asks it for the firmware version string of this
        /// block's address to choose between two layouts for specific version 2.
        /// </summary>
        private Device_t device = Device_t.Instance;
        /// <summary>
        /// Derives type, subtype and block number from the address, then parses _data. Addr and
        /// structuresVersion are assigned before TryParse because TryParse reads both. With null
        /// data or a failed parse, lst_SavingSettingsObj is not built here.
        /// </summary>
        public BlockSettingsRxDGTL(byte _addr, byte[] _data, Device_t.StructuresVersion _structuresVersion) {
            this.Addr = _addr;
            DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            BlockNum = Device_t.GetBlockNum_b(_addr);
            structuresVersion = _structuresVersion;
            data_array = _data;

            if (_data != null && TryParse(_data)) {
                lst_SavingSettingsObj = this.GetSavingSettingsObj();
            }
        }

        /// <summary>
        /// Builds the block from an already prepared list of saving-settings entries. Only the
        /// address-derived fields and the list are set, so this constructor assigns neither
        /// structuresVersion nor the data objects.
        /// </summary>
        public BlockSettingsRxDGTL(byte _addr, List<SavingSettingsClass> lst_ssc) {
            this.lst_SavingSettingsObj = lst_ssc;
            this.Addr = _addr;
            DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            BlockNum = Device_t.GetBlockNum_b(_addr);
        }

        /// <summary>
        /// Serializes dataObject, the edited copy, into the bytes to send. In version 0 the struct
        /// is marshalled and its last two bytes are overwritten with a CRC-16 over everything
        /// before them. In version 1 the parts object builds its own bytes. Any other case,
        /// including a null or unparsed structuresVersion, yields the empty array.
        /// </summary>
        public override byte[] GetSettingsArrayToSent() {
            byte[] retval = new byte[0];

            // Both checks must pass before any version is queried; if either fails, the empty
            // array created above is returned unchanged.
            if (structuresVersion != null &&
                structuresVersion.IsParsed) {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                    byte[] tempArr = CommonUtils.MarshallStructToArray(
                        dataObject);
                    // Example: for a 20-byte struct the CRC covers bytes 0..17, and a result of
                    // 0x1234 is stored high byte first, as tempArr[18] = 0x12 and tempArr[19] =
                    // 0x34.
                    ushort crc16 = (ushort)CrcTool.CRC16ArrTable(
                                                tempArr,
                                                tempArr.Length - 2);
                    // CRC записывается в последние байты
                    tempArr[tempArr.Length - 2] = (byte)(crc16 >> 8);
                    tempArr[tempArr.Length - 1] = (byte)(crc16);

                    retval = tempArr;
                } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                    // In version 1 the data object has to be the BlockSettingsObjV1 that TryParse
                    // creates; for any other type the cast throws.
                    retval = ((Device_t.BlockSettingsObjV1)dataObject).GetByteArray();
                }
            }

            return retval;
        }

        /// <summary>
        /// Does the same serialization as GetSettingsArrayToSent but for rd_dataObject, the copy
        /// left as parsed, so both outputs are equal until dataObject is changed.
        /// </summary>
        public override byte[] GetSettingsRdArray() {
            byte[] retval = new byte[0];

            if (structuresVersion != null &&
                structuresVersion.IsParsed) {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                    byte[] tempArr = CommonUtils.MarshallStructToArray(
                        rd_dataObject);
                    ushort crc16 = (ushort)CrcTool.CRC16ArrTable(
                                                tempArr,
                                                tempArr.Length - 2);
                    // CRC записывается в последние байты
                    tempArr[tempArr.Length - 2] = (byte)(crc16 >> 8);
                    tempArr[tempArr.Length - 1] = (byte)(crc16);

                    retval = tempArr;
                } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                    retval = ((Device_t.BlockSettingsObjV1)rd_dataObject).GetByteArray();
                }
            }

            return retval;
        }

        /// <summary>
        /// Reports whether the edited settings differ from the ones read, by comparing the two
        /// serialized arrays byte by byte. structuresVersion must be non-null here, because it is
        /// dereferenced without a check.
        /// </summary>
        public override bool IsDataObjChanged() {
            byte[] arr_are = GetSettingsArrayToSent(),
                   arr_shields = GetSettingsRdArray();

            // Для нулевой версии структуры CRC в конце массивов не сравнивается
            if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                // Example: two 20-byte arrays are each shrunk to 18 bytes before the comparison,
                // so the recomputed CRC does not take part.
                Array.Resize(ref arr_are, arr_are.Length - 2);
                Array.Resize(ref arr_shields, arr_shields.Length - 2);
            }

            if (!CommonUtils.ByteArraysAreEqual(arr_are, arr_shields)) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Wraps the edited data in SavingSettingsClass entries tied to this block's address.
        /// Version 0 gives one entry holding the whole struct, version 1 gives one entry per part,
        /// and any other state gives an empty list. The first constructor stores this list in
        /// lst_SavingSettingsObj after a successful parse.
        /// </summary>
        public override List<SavingSettingsClass> GetSavingSettingsObj() {
            List<SavingSettingsClass> sscList =
                new List<SavingSettingsClass>();

            if (structuresVersion != null &&
                structuresVersion.IsParsed) {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                    object objCopy = dataObject;
                    SavingSettingsClass ssc = new SavingSettingsClass(this.Addr, objCopy);

                    sscList.Add(ssc);
                } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                    // Entries follow the order of lst_partOfSettings, and each holds that part's
                    // dataStruct.
                    foreach (Device_t.PartOfSettings pos in ((Device_t.BlockSettingsObjV1)dataObject).lst_partOfSettings) {
                        object objCopy = pos.dataStruct;
                        SavingSettingsClass ssc = new SavingSettingsClass(this.Addr, objCopy);

                        sscList.Add(ssc);
                    }
                }
            }

            return sscList;
        }

        // Обновить структуру для отправки в соответствии с полями ssc
        public override bool UpdateDataObj() {
            // Every entry of lst_SavingSettingsObj is applied in list order, to dataObject in
            // version 0 or to the dataStruct of each part in version 1. Returns true only when one
            // of those two version branches ran.
            bool retval = false;

            if (structuresVersion != null &&
                structuresVersion.IsParsed) {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                    foreach (SavingSettingsClass ssc in lst_SavingSettingsObj) {
                        ssc.SetFieldDataToObj(ref dataObject);
                    }
                    retval = true;
                } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                    foreach (Device_t.PartOfSettings pos in ((Device_t.BlockSettingsObjV1)dataObject).lst_partOfSettings) {
                        object objCopy = pos.dataStruct;

                        foreach (SavingSettingsClass ssc in lst_SavingSettingsObj) {
                            ssc.SetFieldDataToObj(ref objCopy);
                        }
                    }
                    retval = true;
                }
            }

            return retval;
        }

        /// <summary>
        /// Pushes the values held in lst_SavingSettingsObj into the data object (version 0) or into
        /// each part's dataStruct (version 1), then rebuilds lst_SavingSettingsObj from the data
        /// object so the list and the data match. Any exception is caught and reported as false. An
        /// unparsed structuresVersion does nothing and still returns true.
        /// </summary>
        public override bool ConvertLstSscToprimaryStruct() {
            try {
                if (structuresVersion != null &&
                    structuresVersion.IsParsed) {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                        // Привязаться ко всем полям lst_SavingSettingsObj и занести значения в Sending struct
                        object objCopy = dataObject;
                        if (lst_SavingSettingsObj != null && dataObject != null) {
                            foreach (SavingSettingsClass ssc in lst_SavingSettingsObj) {
                                ssc.SetFieldDataToObj(ref objCopy);
                            }
                        }
                    } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                        foreach (Device_t.PartOfSettings pos in ((Device_t.BlockSettingsObjV1)dataObject).lst_partOfSettings) {
                            object objCopy = pos.dataStruct;

                            if (lst_SavingSettingsObj != null && dataObject != null) {
                                foreach (SavingSettingsClass ssc in lst_SavingSettingsObj) {
                                    ssc.SetFieldDataToObj(ref objCopy);
                                }
                            }
                        }
                    }

                    // Runs even when the null checks above skipped the copying, so a null list is
                    // replaced by one built from dataObject.
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }

                return true;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Parses the same raw bytes twice, so dataObject and rd_dataObject are separate objects
        /// and edits to one leave the other as read. The layout comes from the generalized version
        /// (0: marshalled struct, 1: BlockSettingsObjV1) and, within version 0, from specific
        /// version 0, 1 or 2. Success means dataObject is non-null after the branches. A specific
        /// version outside 0..2 assigns nothing, so the result then rests on whatever dataObject
        /// already held.
        /// </summary>
        public override bool TryParse(byte[] _data) {
            if (structuresVersion != null &&
                structuresVersion.IsParsed) {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0) {
                    if (structuresVersion.GetSpecificSettingsVer() == 0) {
                        dataObject = (Device_t.t_rx_dgtl_settings_struct_v000)
                            CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_dgtl_settings_struct_v000));

                        rd_dataObject = (Device_t.t_rx_dgtl_settings_struct_v000)
                            CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_dgtl_settings_struct_v000));
                    } else if (structuresVersion.GetSpecificSettingsVer() == 1) {
                        dataObject = (Device_t.t_rx_dgtl_settings_struct_v001)
                            CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_dgtl_settings_struct_v001));

                        rd_dataObject = (Device_t.t_rx_dgtl_settings_struct_v001)
                            CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_dgtl_settings_struct_v001));
                    } else if (structuresVersion.GetSpecificSettingsVer() == 2) {
                        // Specific version 2 has two layouts: a firmware version string containing
                        // 2.9.17 selects the v003 struct, and any other string selects v002. This
                        // lookup needs Addr to be set already.
                        if (device.GetFirmwareVerString(Addr).Contains("2.9.17")) {
                            dataObject = (Device_t.t_rx_dgtl_settings_struct_v003)
                                CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_dgtl_settings_struct_v003));

                            rd_dataObject = (Device_t.t_rx_dgtl_settings_struct_v003)
                                CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_dgtl_settings_struct_v003));
                        } else {
                            dataObject = (Device_t.t_rx_dgtl_settings_struct_v002)
                                CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_dgtl_settings_struct_v002));

                            rd_dataObject = (Device_t.t_rx_dgtl_settings_struct_v002)
                                CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_dgtl_settings_struct_v002));
                        }
                    }
                } else if (structuresVersion.GetGeneralizedSettingsVer() == 1) {
                    // Two BlockSettingsObjV1 instances are created from the same bytes, one to
                    // edit and one to keep as read.
                    dataObject = new Device_t.BlockSettingsObjV1(_data);
                    rd_dataObject = new Device_t.BlockSettingsObjV1(_data);
                }

                if (dataObject != null) {
                    return true;
                } else {
                    return false;
                }
            } else {
                return false;
            }
        }

        #region UI elements rule
        /// <summary>
        /// Converts a UI display string back into the field value named by identity and writes it
        /// with SetSettingsValueFromObject. Only identities of type
        /// enum_rxtx_dgtl_settings_identity are handled. For the four enum fields the string must
        /// equal one of the literals below, and only such a match returns true; an unmatched string
        /// still writes that case's initial default (for example CH_DISABLED for CHN_TYPE) while
        /// returning false. The literals must stay identical to those in GetStringForEnum, or a
        /// value shown in the UI will not convert back.
        /// </summary>
        public override bool SetStringToEnum(IdentityStruct identity, string str) {
            bool retval = false;

            SavingSettingsFieldClass sscFiled;
            bool fieldGotten = GetSettingsFieldObj(identity, out sscFiled);

            if (identity.PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity) {
                switch ((Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity) {
                    case Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE: {
                            // enum ch_service_usage_t
                            Device_t.ch_service_usage_t eval = Device_t.ch_service_usage_t.CH_DISABLED;
                            if (str == "Прием/передача команд выключена") {
                                eval = Device_t.ch_service_usage_t.CH_DISABLED;
                                retval = true;
                            } else if (str == "Только прием") {
                                eval = Device_t.ch_service_usage_t.CH_RX;
                                retval = true;
                            } else if (str == "Только передача") {
                                eval = Device_t.ch_service_usage_t.CH_TX;
                                retval = true;
                            } else if (str == "Прием/Передача") {
                                eval = Device_t.ch_service_usage_t.CH_RX_TX;
                                retval = true;
                            } else {
                                retval = false;
                            }
                            SetSettingsValueFromObject(identity, (object)eval);
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO: {
                            // enum t_d_ch_proto
                            Device_t.t_d_ch_proto eval = Device_t.t_d_ch_proto.DGTL_CH_PROTO_NONE;
                            if (str == "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)") {
                                eval = Device_t.t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO;
                                retval = true;
                            } else if (str == "СИНХРОННЫЙ(Е1/С37.94)") {
                                eval = Device_t.t_d_ch_proto.DGTL_CH_FRAMER_PROTO;
                                retval = true;
                            } else if (str == "КЕДР2ВОЛС") {
                                eval = Device_t.t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO;
                                retval = true;
                            } else if (str == "КЕДР1ВОЛС") {
                                eval = Device_t.t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO;
                                retval = true;
                            } else {
                                retval = false;
                            }
                            SetSettingsValueFromObject(identity, (object)eval);
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE: {
                            // enum t_d_ch_line_types
                            Device_t.t_d_ch_line_types eval = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_NONE;
                            if (str == "8P8C (RJ45)") {
                                eval = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER;
                                retval = true;
                            } else if (str == "Оптический модуль") {
                                eval = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC;
                                retval = true;
                            } else {
                                retval = false;
                            }
                            SetSettingsValueFromObject(identity, (object)eval);
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE: {
                            // enum t_d_ch_coding_types
                            Device_t.t_d_ch_coding_types cc = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_NONE;
                            if (str == "HDB3") {
                                cc = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3;
                                retval = true;
                            } else if (str == "AMI") {
                                cc = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI;
                                retval = true;
                            } else if (str == "CMI") {
                                cc = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI;
                                retval = true;
                            } else if (str == "NRZ") {
                                cc = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ;
                                retval = true;
                            } else {
                                retval = false;
                            }
                            SetSettingsValueFromObject(identity, (object)cc);
                            break;
                        }
                    // TRANSL_DIR has no field of its own. It lives in the low bits of the
                    // RELAYING_DIR byte with the same Param1 and Param2, and bit 7 (0x80) of that
                    // byte is preserved. An unrecognised string leaves bval at 0, which clears the
                    // low bits.
                    case Device_t.enum_rxtx_dgtl_settings_identity.TRANSL_DIR: {
                            byte bval = 0x00;
                            if (str == "НЕТ") {
                                bval = 0;
                                retval = true;
                            } else if (str == "Цифровой канал №1") {
                                bval = 1;
                                retval = true;
                            } else if (str == "Цифровой канал №2") {
                                bval = 2;
                                retval = true;
                            }

                            object objToGet;
                            IdentityStruct identity_to_get = new IdentityStruct(
                                Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR,
                                identity.Param1,
                                identity.Param2);
                            GetSettingsField(identity_to_get, out objToGet);
                            // Example: a stored 0x81 and the channel 2 string give (0x81 & 0x80) |
                            // 2 = 0x82.
                            objToGet = (byte)(((byte)objToGet & 0x80) | bval);
                            SetSettingsValueFromObject(identity_to_get, objToGet);
                            break;
                        }
                    // The field is fetched with Param2 set to -1, and the result must be a uint[],
                    // or nothing is written. The caller's Param2 is the bit index of one command.
                    // Its two-bit duration code is split across two words, bit 0 in one word and
                    // bit 1 in the next, and the whole array is written back.
                    case Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN: {
                            IdentityStruct identity_to_get = new IdentityStruct(
                                (Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity,
                                identity.Param1,
                                -1);

                            object fld_value;
                            if (GetSettingsField(identity_to_get, out fld_value) &&
                                fld_value is uint[]) {
                                uint[] val = fld_value as uint[];
                                byte comm_drtn_filter_type = 0;

                                int param2 = (int)identity.Param2;
                                // These are the word indexes for bit 0 and bit 1 of the code; both
                                // move up by 2 for indexes of 32 and more. Example: index 35
                                // becomes bit 3 of words 2 and 3, while index 5 stays bit 5 of
                                // words 0 and 1.
                                int flt_mask_param2_1 = 0;
                                int flt_mask_param2_2 = 1;
                                // переводим смещение по битам
                                if (param2 >= 32) {
                                    flt_mask_param2_1 += 2;
                                    flt_mask_param2_2 += 2;
                                    param2 -= 32;
                                }

                                // An unrecognised string keeps code 0, the same code as the first
                                // option.
                                if (str == "50 мс") {
                                    comm_drtn_filter_type = 0;//0
                                } else if (str == "100 мс") {
                                    comm_drtn_filter_type = 1;//1
                                } else if (str == "Длительная") {
                                    comm_drtn_filter_type = 2;//2
                                }

                                byte mask_0 = (byte)(comm_drtn_filter_type & 0x01);
                                byte mask_1 = (byte)((comm_drtn_filter_type & 0x02) >> 1);

                                // Each line clears the command's bit in one word and ORs in the
                                // matching code bit. Example: index 35 with code 2 gives mask_0 =
                                // 0 and mask_1 = 1, so bit 3 of val[2] is cleared and bit 3 of
                                // val[3] is set.
                                val[flt_mask_param2_1] = (uint)(val[flt_mask_param2_1] & ~(1 << param2) | (mask_0 << param2));
                                val[flt_mask_param2_2] = (uint)(val[flt_mask_param2_2] & ~(1 << param2) | (mask_1 << param2));

                                SetSettingsValueFromObject(identity_to_get, val);
                            }

                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.RX_OWN_USE: {
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.TX_OWN_USE: {
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT: {
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR: {
                            break;
                        }
                }
            }

            return retval;
        }
        /// <summary>
        /// Reads the field named by identity and turns its value into the display string that
        /// SetStringToEnum accepts. For the enum fields the read must succeed and the value must be
        /// a defined member of the enum. Otherwise, and for any value without a case below, the
        /// result is an empty string. The last four identities always yield an empty string.
        /// </summary>
        public override string GetStringForEnum(IdentityStruct identity) {
            string retval = string.Empty;

            ValueType eval;
            bool fieldGotten = GetSettingsValueToValueType(identity, out eval);

            if (identity.PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity) {
                switch ((Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity) {
                    case Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE: {
                            if (fieldGotten && Enum.IsDefined(typeof(Device_t.ch_service_usage_t), eval)) {
                                switch ((Device_t.ch_service_usage_t)eval) {
                                    case Device_t.ch_service_usage_t.CH_DISABLED: {
                                            retval = "Прием/передача команд выключена";
                                            break;
                                        }
                                    case Device_t.ch_service_usage_t.CH_RX: {
                                            retval = "Только прием";
                                            break;
                                        }
                                    case Device_t.ch_service_usage_t.CH_TX: {
                                            retval = "Только передача";
                                            break;
                                        }
                                    case Device_t.ch_service_usage_t.CH_RX_TX: {
                                            retval = "Прием/Передача";
                                            break;
                                        }
                                    default: {
                                            // Reached only by a defined ch_service_usage_t member
                                            // other than the four listed, since IsDefined has
                                            // already filtered out unnamed numbers.
                                            retval = "Поле вне границ диапазона";
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO: {
                            if (fieldGotten && Enum.IsDefined(typeof(Device_t.t_d_ch_proto), eval)) {
                                switch ((Device_t.t_d_ch_proto)eval) {
                                    case Device_t.t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO: {
                                            retval = "КЕДР1ВОЛС";
                                            break;
                                        }
                                    case Device_t.t_d_ch_proto.DGTL_CH_FRAMER_PROTO: {
                                            retval = "СИНХРОННЫЙ(Е1/С37.94)";
                                            break;
                                        }
                                    case Device_t.t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO: {
                                            retval = "КЕДР2ВОЛС";
                                            break;
                                        }
                                    case Device_t.t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO: {
                                            retval = "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)";
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE: {
                            if (fieldGotten && Enum.IsDefined(typeof(Device_t.t_d_ch_line_types), eval)) {
                                switch ((Device_t.t_d_ch_line_types)eval) {
                                    case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC: {
                                            retval = "Оптический модуль";
                                            break;
                                        }
                                    case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER: {
                                            retval = "8P8C (RJ45)";
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE: {
                            if (fieldGotten && Enum.IsDefined(typeof(Device_t.t_d_ch_coding_types), eval)) {
                                switch ((Device_t.t_d_ch_coding_types)eval) {
                                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3: {
                                            retval = "HDB3";
                                            break;
                                        }
                                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI: {
                                            retval = "AMI";
                                            break;
                                        }
                                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI: {
                                            retval = "CMI";
                                            break;
                                        }
                                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ: {
                                            retval = "NRZ";
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    // Masks off bit 7 with 0x7F before matching, mirroring SetStringToEnum. For
                    // example, 0x82 gives 2 and the channel 2 string, while values above 2 give an
                    // empty string.
                    case Device_t.enum_rxtx_dgtl_settings_identity.TRANSL_DIR: {
                            IdentityStruct identity_to_get = new IdentityStruct(
                                Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR,
                                identity.Param1,
                                identity.Param2);
                            // The earlier read for identity itself is replaced here, because
                            // TRANSL_DIR is held inside RELAYING_DIR.
                            fieldGotten = GetSettingsValueToValueType(identity_to_get, out eval);
                            if (fieldGotten) {
                                byte bval = (byte)((byte)eval & 0x7F);
                                switch (bval) {
                                    case 0: {
                                            retval = "НЕТ";
                                            break;
                                        }
                                    case 1: {
                                            retval = "Цифровой канал №1";
                                            break;
                                        }
                                    case 2: {
                                            retval = "Цифровой канал №2";
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    // Rebuilds the two-bit duration code for command index Param2 from the same
                    // word pair that SetStringToEnum writes.
                    case Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN: {
                            IdentityStruct identity_to_get = new IdentityStruct(
                                (Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity,
                                identity.Param1,
                                -1);

                            object fld_value;
                            if (GetSettingsField(identity_to_get, out fld_value) &&
                                fld_value is uint[]) {
                                uint[] val = fld_value as uint[];
                                byte comm_drtn_filter_type = 0;

                                int param2 = (int)identity.Param2;
                                // Uses the same word and bit selection as SetStringToEnum; a
                                // change to this layout has to be made in both methods.
                                int flt_mask_param2_1 = 0;
                                int flt_mask_param2_2 = 1;
                                // переводим смещение по битам
                                if (param2 >= 32) {
                                    flt_mask_param2_1 += 2;
                                    flt_mask_param2_2 += 2;
                                    param2 -= 32;
                                }

                                // Example: index 35 with bit 3 of val[2] clear and bit 3 of val[3]
                                // set gives mask_0 = 0, mask_1 = 1 and code (1 << 1) | 0 = 2.
                                byte mask_0 = (byte)(((val[flt_mask_param2_1] & (1 << param2)) > 0) ? 0x01 : 0x00);
                                byte mask_1 = (byte)(((val[flt_mask_param2_2] & (1 << param2)) > 0) ? 0x01 : 0x00);

                                comm_drtn_filter_type = (byte)((mask_1 << 1) | mask_0);

                                // The combined code, 0 to 3, is cast to t_com_drtn_d_ch, and a
                                // code that matches none of the cases leaves an empty string.
                                switch ((Device_t.t_com_drtn_d_ch)comm_drtn_filter_type) {
                                    case Device_t.t_com_drtn_d_ch.COM_DRTN_D_CH_50MS: {
                                            retval = "50 мс";
                                            break;
                                        }
                                    case Device_t.t_com_drtn_d_ch.COM_DRTN_D_CH_100MS: {
                                            retval = "100 мс";
                                            break;
                                        }
                                    case Device_t.t_com_drtn_d_ch.COM_DRTN_D_CH_CONT: {
                                            retval = "Длительная";
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.RX_OWN_USE: {
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.TX_OWN_USE: {
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT: {
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR: {
                            break;
                        }
                }
            }

            return retval;
        }
        #endregion
    }
}
