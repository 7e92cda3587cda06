/*
 * Defines the nested types of Device_t that read and build byte buffers exchanged with a device.
 * They cover a three-part link version with a comparison, packed identifier structs, a
 * network-specification wrapper, a fixed-size structures-version block, a lost-device set, and
 * access-control records whose name fields are fixed-width code page 1251 strings. The
 * specification wrapper tries the v2 layout first, falls back to v1, and keeps the result as a
 * boxed struct; every query then branches on that struct's runtime type. Building a specification
 * also writes the static Device_t.specType, which is shared across all instances. LostDevices_t
 * reads the owning device's CbntNtwrkSpec on each check, so its answers follow whatever
 * specification that device currently holds.
 */
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    #region CLASS Device_t
    public partial class Device_t
    {
        public partial class SupportedLinkVersion
        {
            /// <summary>
            /// Set only by the constructor: true once three values have been read, false if reading
            /// threw. In that case LinkVerBytes is never assigned and stays null, so check this
            /// flag before calling CheckLinkCompability, which indexes the array directly.
            /// </summary>
            public bool IsParsed { get; } = false;
            /// <summary>
            /// Holds major, minor and revision at indexes 0, 1 and 2, read as three UInt16 values
            /// from the start of the buffer.
            /// </summary>
            public ushort[] LinkVerBytes;
            public SupportedLinkVersion(byte[] data)
            {
                try
                {
                    // Only the first six bytes are consumed; a shorter buffer makes the read
                    // throw, which the catch below turns into IsParsed = false.
                    using (MemoryStream stream = new MemoryStream(data))
                    {
                        LinkVerBytes = MemStreamUtils.MemStreamReadUint16Arr(stream, 3);
                    }
                    IsParsed = true;
                }
                catch (Exception)
                {
                    IsParsed = false;
                }
            }

            /// <summary>
            /// Проверяет доступен ли стенд для работы с устройством заданной версии (major.minor.revision)
            /// </summary>
            /// <returns>1 - версия стенда подходит, 0 - версия стенда не подходит, -1 - ошибка</returns>
            public int CheckLinkCompability(int major, int minor, int revision)
            {
                // The stored version is compared against the arguments. It returns 1 when stored ≤
                // argument, 0 when only the revision is larger, and -1 otherwise. For example,
                // stored 2.5.3 against 2.5.4 gives 1, and stored 2.5.5 against 2.5.4 gives 0.
                // Stored 2.6.0 against 2.5.4 matches no branch and gives -1, as does any stored
                // major above the argument.
                if (LinkVerBytes[0] < major)
                    return 1;
                else if (LinkVerBytes[0] == major && LinkVerBytes[1] < minor)
                    return 1;
                else if (LinkVerBytes[0] == major && LinkVerBytes[1] == minor && LinkVerBytes[2] <= revision)
                    return 1;
                else if (LinkVerBytes[0] == major && LinkVerBytes[1] == minor && LinkVerBytes[2] > revision)
                    return 0;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Sequential layout with Pack = 1 means the marshalled form has no padding. The three uint
        /// values marshal as exactly 12 bytes.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct UID
        {
            /// <summary>
            /// The marshaller copies exactly three elements. An array of a different length does
            /// not match the declared layout when converted to or from bytes.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray,
            SizeConst = 3)]
            public uint[] Str;

            public UID(uint[] _str)
            {
                Str = _str;
            }

            /// <summary>
            /// Joins the decimal values with no separator, so {1, 23, 4} becomes "1234" and so does
            /// {12, 3, 4}. A null array gives an empty string.
            /// </summary>
            public override string ToString()
            {
                string rstr = string.Empty;
                if (Str != null)
                    for (int i = 0; i < Str.Length; i++)
                        rstr += Str[i].ToString();
                return rstr;
            }
        }

        /// <summary>
        /// Packed layout: the 12-byte UID, then one address byte, then the type field, with no
        /// padding between them.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct DevID
        {
            public UID DevUID;
            public byte DevAddr;
            public t_cbnt_ntwrk_dev_type DevType;

            public DevID(UID _UID, byte _addr, t_cbnt_ntwrk_dev_type _type)
            {
                DevAddr = _addr;
                DevUID = _UID;
                DevType = _type;
            }

            /// <summary>
            /// Assigning DevUID.Str sets the nested struct's only field. That lets DevUID count as
            /// fully assigned, which a struct constructor needs before it returns.
            /// </summary>
            public DevID(uint[] _UID, byte _addr, t_cbnt_ntwrk_dev_type _type)
            {
                DevAddr = _addr;
                DevUID.Str = _UID;
                DevType = _type;
            }
        }

        /// <summary>
        /// Wraps either a v1 or a v2 specification struct boxed in data. A null data means nothing
        /// was parsed, and every query method then returns its fallback value instead of reading
        /// fields.
        /// </summary>
        public class CbntNtwrkSpecification
        {
            object data;
            /// <summary>
            /// Leaves data null, so IsDataCorrect is false and the getters return their "no data"
            /// values (0, null, false or 15).
            /// </summary>
            public CbntNtwrkSpecification()
            {

            }
            public CbntNtwrkSpecification(object _data)
            {
                data = _data;
                // Writes the static Device_t.specType shared by every instance, so the most
                // recently built specification decides it. A null argument makes GetType throw
                // NullReferenceException.
                Device_t.specType = data.GetType();
            }
            public CbntNtwrkSpecification(byte[] _arr)
            {
                // When parsing fails, data stays null and the static specType keeps its previous
                // value.
                if (TryParse(_arr))
                    Device_t.specType = data.GetType();
            }

            /// <summary>
            /// Returns the boxed struct itself. Callers must test its runtime type against the v1
            /// and v2 types before unboxing, as the methods below do.
            /// </summary>
            public object Data { get { return data; } }

            /// <summary>
            /// Заполняет структуру спецификации сетевого устройства прибора
            /// </summary>
            /// <param name="_arr">Буфер данных, несущий информацию о спецификации устройства</param>
            public bool TryParse(byte[] _arr)
            {
                // For the v2 layout, the first offset2crc bytes lie outside the length check. The
                // size compared against v2.size is the marshalled struct size minus this offset,
                // and the CRC range starts at this same offset.
                int offset2crc = EVENT_DEV_OUT_OF_ORDER_OFF;
                var parsedToV1Device = true;

                // The buffer is always decoded as v2 first. Only its embedded size field decides
                // whether v2 is accepted or the v1 layout is tried.
                t_cbnt_ntwrk_spec_v2 v2 = (t_cbnt_ntwrk_spec_v2)CommonUtils.MarshallArrayToStruct(_arr, typeof(t_cbnt_ntwrk_spec_v2));
                var size = System.Runtime.InteropServices.Marshal.SizeOf(v2) - offset2crc;

                // As an illustration, if the v2 struct marshalled to 100 bytes and the offset were
                // 4, then v2.size must equal 96 for the buffer to count as v2. Any other value
                // sends it to the v1 branch.
                parsedToV1Device = size != v2.size;

                if (!parsedToV1Device)
                {
                    if (CrcTool.CheckCRC(_arr, offset2crc, size, v2.crc))
                    {
                    }

                    data = v2;
                    return true;
                }
                else
                {
                    // v1 compares the full marshalled size with v1.size, with no offset. Its CRC
                    // range runs from byte 0 to the buffer length minus the two CRC bytes.
                    t_cbnt_ntwrk_spec_v1 v1 = (t_cbnt_ntwrk_spec_v1)CommonUtils.MarshallArrayToStruct(_arr, typeof(t_cbnt_ntwrk_spec_v1));
                    size = System.Runtime.InteropServices.Marshal.SizeOf(v1);

                    if (size == v1.size)
                    {
                        if (CrcTool.CheckCRC(_arr, 0, _arr.Length - sizeof(UInt16), v1.crc))
                        {
                        }

                        data = v1;
                        return true;
                    }
                    else
                        return false;
                }
            }

            /// <summary>
            /// Проверяет были ли данные об устройстве корректны
            /// </summary>
            /// <returns>Да, если данные о спецификации сетевого устройства корректны. Нет в противном случае</returns>
            public bool IsDataCorrect { get { return (Data != null); } }
            /// <summary>
            /// Получает информацию о статусе устройства
            /// </summary>
            /// <returns>Поле status, содержащее флаги работоспособности, свойств и возников, которые могут возникнуть в заполняемом устройства</returns>
            public byte GetSpecStatus()
            {
                // Returns 0 both when nothing was parsed and when data is of some other type, so 0
                // alone does not show whether a specification exists.
                if (Data == null)
                    return 0;
                else
                if (Data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1))
                {
                    var spec = (Device_t.t_cbnt_ntwrk_spec_v1)Data;
                    return spec.status;
                }
                else if (Data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2))
                {
                    var spec = (Device_t.t_cbnt_ntwrk_spec_v2)Data;
                    return spec.status;
                }
                return 0;
            }
            /// <summary>
            /// Проверяет содержит ли устройство указанное в аргументах устройство
            /// </summary>
            /// <param name="_dev">Тип проверяемого устройства</param>
            /// <returns>Да, если устройство содержит устройство заданного типа. Нет в противном случае</returns>
            public bool ContainsDevType(t_cbnt_ntwrk_dev_type _dev)
            {
                // Gives true for the five listed types whenever a v1 or v2 specification with a
                // non-null curr_nobody_dev is present. It does not examine the unit arrays, so it
                // reports only whether the type is one the layout has slots for. Every other enum
                // value returns false.
                if (Data != null)
                {
                    if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v1))
                    {
                        var spec = (t_cbnt_ntwrk_spec_v1)Data;
                        if (spec.curr_nobody_dev != null)
                            switch (_dev)
                            {
                                case t_cbnt_ntwrk_dev_type.MM:
                                case t_cbnt_ntwrk_dev_type.ERM:
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return true;
                                default: break;
                            }
                    }
                    else if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v2))
                    {
                        var spec = (t_cbnt_ntwrk_spec_v2)Data;
                        if (spec.curr_nobody_dev != null)
                            switch (_dev)
                            {
                                case t_cbnt_ntwrk_dev_type.MM:
                                case t_cbnt_ntwrk_dev_type.ERM:
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return true;
                                default: break;
                            }
                    }
                }
                return false;
            }
            /// <summary>
            /// Получает числа-характеристики, управляющие составом блоков, подключенных к устройству
            /// </summary>
            /// <param name="_dev">Тип устройства, о котором идет речь</param>
            /// <returns>Распределение всех возможных устройств заданного типа по адресам</returns>
            public t_cbnt_ntwrk_unit_spec[] GetSpecUnits(t_cbnt_ntwrk_dev_type _dev)
            {
                // Returns the specification's unit array for the type, or null when there is no
                // data, no curr_nobody_dev, or the type is not one of the five. The array is a
                // reference stored inside the boxed struct, so changing its elements changes the
                // stored specification.
                if (Data == null)
                    return null;
                else
                {
                    if (Data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1))
                    {
                        var spec = (Device_t.t_cbnt_ntwrk_spec_v1)Data;
                        if (spec.curr_nobody_dev != null)
                            switch (_dev)
                            {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    return spec.cbnt_ntwrk_unit_erm;
                                case t_cbnt_ntwrk_dev_type.MM:
                                    return spec.cbnt_ntwrk_unit_mm;
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    return spec.cbnt_ntwrk_unit_rx;
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    return spec.cbnt_ntwrk_unit_cmmn;
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return spec.cbnt_ntwrk_unit_ccm;
                                default: break;
                            }
                    }
                    else if (Data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2))
                    {
                        var spec = (Device_t.t_cbnt_ntwrk_spec_v2)Data;
                        if (spec.curr_nobody_dev != null)
                            switch (_dev)
                            {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    return spec.cbnt_ntwrk_unit_erm;
                                case t_cbnt_ntwrk_dev_type.MM:
                                    return spec.cbnt_ntwrk_unit_mm;
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    return spec.cbnt_ntwrk_unit_rx;
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    return spec.cbnt_ntwrk_unit_cmmn;
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return spec.cbnt_ntwrk_unit_ccm;
                                default: break;
                            }
                    }

                    return null;
                }
            }
            /// <summary>
            /// Получает информацию о текущем адресе устройства: реальном(с кем в данный момент началось общение), 
            /// виртуальном(который все еще может быть удобен в некоторых случаях)
            /// </summary>
            /// <param name="_dev">Тип устройства о котором речь идет: текущий либо виртуальный</param>
            /// <returns>Адрес текущего устройства</returns>
            public int GetCurrentDevAdd(t_cbnt_ntwrk_dev_type _dev)
            {
                // Returns 15 when nothing is parsed, but -1 for an unsupported type or a null
                // curr_nobody_dev. This method, GetAdd2Distrib and GetCurrentNobodyDevAdd all use
                // the same slot mapping: MM 0, ERM 1, RXTX 2, COMMON 3, CCM 4.
                if (Data == null)
                    return 15;
                else
                {
                    if (Data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1))
                    {
                        var spec = (Device_t.t_cbnt_ntwrk_spec_v1)Data;
                        // The curr_nobody_dev null test gates this read of curr_dev as well. A
                        // default, unmarshalled struct therefore yields -1 here instead of
                        // indexing its arrays.
                        if (spec.curr_nobody_dev != null)
                            switch (_dev)
                            {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    return spec.curr_dev[1];
                                case t_cbnt_ntwrk_dev_type.MM:
                                    return spec.curr_dev[0];
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    return spec.curr_dev[2];
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    return spec.curr_dev[3];
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return spec.curr_dev[4];
                                default: break;
                            }
                    }
                    else if (Data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2))
                    {
                        var spec = (Device_t.t_cbnt_ntwrk_spec_v2)Data;
                        if (spec.curr_nobody_dev != null)
                            switch (_dev)
                            {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    return spec.curr_dev[1];
                                case t_cbnt_ntwrk_dev_type.MM:
                                    return spec.curr_dev[0];
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    return spec.curr_dev[2];
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    return spec.curr_dev[3];
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return spec.curr_dev[4];
                                default: break;
                            }
                    }
                    return -1;
                }
            }
            /// <summary>
            /// Получает адрес устройства, который указывает, с кем необходимо начинать общение
            /// </summary>
            /// <param name="_dev">Тип устройства о котором речь идет</param>
            /// <returns>Адрес устройства, с который необходимо начать общение с устройством полученным спецификацией</returns>
            public int GetAdd2Distrib(t_cbnt_ntwrk_dev_type _dev)
            {
                // Same fallbacks and slot mapping as GetCurrentDevAdd, reading add2distrib
                // instead. For example, RXTX returns add2distrib[2].
                if (Data == null)
                    return 15;
                else
                {
                    if (Data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1))
                    {
                        var spec = (Device_t.t_cbnt_ntwrk_spec_v1)Data;
                        if (spec.curr_nobody_dev != null)
                            switch (_dev)
                            {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    return spec.add2distrib[1];
                                case t_cbnt_ntwrk_dev_type.MM:
                                    return spec.add2distrib[0];
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    return spec.add2distrib[2];
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    return spec.add2distrib[3];
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return spec.add2distrib[4];
                                default: break;
                            }
                    }
                    else if (Data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2))
                    {
                        var spec = (Device_t.t_cbnt_ntwrk_spec_v2)Data;
                        if (spec.curr_nobody_dev != null)
                            switch (_dev)
                            {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    return spec.add2distrib[1];
                                case t_cbnt_ntwrk_dev_type.MM:
                                    return spec.add2distrib[0];
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    return spec.add2distrib[2];
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    return spec.add2distrib[3];
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return spec.add2distrib[4];
                                default: break;
                            }
                    }
                    return -1;
                }
            }
            /// <summary>
            /// Получает информацию об состоянии устройства: адресе, по которому расположен текущий активный компонент и активных компонентах
            /// </summary>
            /// <param name="_dev">Тип устройства, о котором идет речь</param>
            public int GetCurrentNobodyDevAdd(t_cbnt_ntwrk_dev_type _dev)
            {
                // Same fallbacks and slot mapping as the two address getters above, reading
                // curr_nobody_dev, the array that also serves as their gate.
                if (Data == null)
                    return 15;
                else
                {
                    if (Data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1))
                    {
                        var spec = (Device_t.t_cbnt_ntwrk_spec_v1)Data;
                        if (spec.curr_nobody_dev != null)
                            switch (_dev)
                            {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    return spec.curr_nobody_dev[1];
                                case t_cbnt_ntwrk_dev_type.MM:
                                    return spec.curr_nobody_dev[0];
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    return spec.curr_nobody_dev[2];
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    return spec.curr_nobody_dev[3];
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return spec.curr_nobody_dev[4];
                                default: break;
                            }
                    }
                    else if (Data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2))
                    {
                        var spec = (Device_t.t_cbnt_ntwrk_spec_v2)Data;
                        if (spec.curr_nobody_dev != null)
                            switch (_dev)
                            {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    return spec.curr_nobody_dev[1];
                                case t_cbnt_ntwrk_dev_type.MM:
                                    return spec.curr_nobody_dev[0];
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    return spec.curr_nobody_dev[2];
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    return spec.curr_nobody_dev[3];
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return spec.curr_nobody_dev[4];
                                default: break;
                            }
                    }
                    return -1;
                }
            }
            /// <summary>
            /// Maps a type and subtype to a short display label. ERM and MM ignore the subtype, and
            /// COMMON falls back to a generic label for unknown subtypes. CCM and RXTX with an
            /// unlisted subtype, and any other type, return an empty string. For example, RXTX with
            /// DEV_SUBTYPE_LPA gives "".
            /// </summary>
            public static string GetCbntNtwrkDevDescription(t_cbnt_ntwrk_dev_type _type, t_cbnt_ntwrk_dev_subtype _subtype)
            {
                string deviceName = string.Empty;
                switch (_type)
                {
                    case t_cbnt_ntwrk_dev_type.CCM:
                        switch (_subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                                deviceName = "ЦКК";
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                                deviceName = "ЦКК-Bridge";
                                break;
                        }
                        break;
                    case t_cbnt_ntwrk_dev_type.COMMON:
                        switch (_subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                                deviceName = "ЛУМ";
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                                deviceName = "ВХ";
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                deviceName = "ФПА";
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                                deviceName = "ВЫХ";
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                                deviceName = "БП";
                                break;
                            default:
                                deviceName = "СOMMON";
                                break;
                        }
                        break;
                    case t_cbnt_ntwrk_dev_type.ERM:
                        deviceName = "МИР";
                        break;
                    case t_cbnt_ntwrk_dev_type.MM:
                        deviceName = "МУ";
                        break;
                    case t_cbnt_ntwrk_dev_type.RXTX:
                        switch (_subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                deviceName = "ЦКС";
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                deviceName = "СФС";
                                break;
                        }
                        break;
                }
                return deviceName;
            }
            /// <summary>
            /// Derives the device type from the address with CBNT_NTWRK_DEV_TYPE_GET, then scans
            /// that type's unit array for the first entry whose dev_add matches. With no match or
            /// no array it returns a default unit, so callers cannot tell a missing unit from a
            /// zero-filled one by the return value alone.
            /// </summary>
            public t_cbnt_ntwrk_unit_spec GetSpecUnitByAddr(byte _addr)
            {
                var units = GetSpecUnits((t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(_addr));
                if (units != null)
                {
                    foreach (var item in units)
                    {
                        if (item.dev_add == _addr)
                        {
                            return item;
                        }
                    }
                }

                return default(t_cbnt_ntwrk_unit_spec);
            }
        }

        /// <summary>
        /// Holds the three version numbers of a fixed-size block. With Pack = 1 the block is 3 × 2
        /// + 58 = 64 bytes, and TryParse accepts only a buffer of exactly that length.
        /// </summary>
        public class StructuresVersion
        {
            /// <summary>
            /// Pads the marshalled block to 64 bytes after the three UInt16 version fields.
            /// </summary>
            const int RESERVE_COUNT = 58;
            /// <summary>
            /// The digital series and the RXHF series below reuse the values 0 to 2, so a version
            /// number alone does not show which series it belongs to.
            /// </summary>
            public const byte TYPE_000_DIG_SPEC_VERSION = 0;
            public const byte TYPE_001_DIG_SPEC_VERSION = 1;
            public const byte TYPE_002_DIG_SPEC_VERSION = 2;
            public const byte TYPE_000_RXHF_SPEC_VERSION = 0;
            public const byte TYPE_001_RXHF_SPEC_VERSION = 1;
            public const byte TYPE_002_RXHF_SPEC_VERSION = 2;
            /// <summary>
            /// Also set to true by the address-only constructor, where no bytes are read and all
            /// three versions stay zero.
            /// </summary>
            public bool IsParsed { get; private set; } = false;
            [Serializable]
            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
            struct structures_ver_info_t
            {
                public UInt16 generalized_sett_part_ver;
                public UInt16 specific_sett_part_ver;
                public UInt16 specification_ver;

                /// <summary>
                /// Private and never read here; the marshaller fills it so the struct keeps the
                /// full 64-byte layout.
                /// </summary>
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray,
                    SizeConst = RESERVE_COUNT)]
                byte[] reserve;

                /// <summary>
                /// The parameters arrive in field order: generalized, specific, specification. The
                /// reserve is allocated at full length so the struct marshals back to 64 bytes.
                /// </summary>
                public structures_ver_info_t(UInt16 _generalized_sett_ver, UInt16 _specific_sett_part, UInt16 _specification_ver)
                {
                    generalized_sett_part_ver = _generalized_sett_ver;
                    specification_ver = _specification_ver;
                    specific_sett_part_ver = _specific_sett_part;
                    reserve = new byte[RESERVE_COUNT];
                }
            }

            public UInt16 GetSpecVer()
            {
                return struct_ver.specification_ver;
            }

            public UInt16 GetSpecificSettingsVer()
            {
                return struct_ver.specific_sett_part_ver;
            }

            public UInt16 GetGeneralizedSettingsVer()
            {
                return struct_ver.generalized_sett_part_ver;
            }

            byte addr_block = 0x0;
            byte[] array = new byte[1] { 0 };
            /// <summary>
            /// The default value reports 0 for all three versions until TryParse or the three-value
            /// constructor replaces it.
            /// </summary>
            structures_ver_info_t struct_ver = new structures_ver_info_t();

            public StructuresVersion(byte _addr)
            {
                addr_block = _addr;
                IsParsed = true;
            }

            public StructuresVersion(byte _addr, byte[] _array)
            {
                addr_block = _addr;
                // A failed parse leaves struct_ver at its default, so the getters return 0 and
                // IsParsed is false.
                IsParsed = TryParse(_addr, _array);
            }

            public StructuresVersion(byte _addr, UInt16 _common_sett_ver, UInt16 _specific_sett_part, UInt16 _specification_ver)
            {
                addr_block = _addr;
                struct_ver = new structures_ver_info_t(_common_sett_ver, _specific_sett_part, _specification_ver);
                IsParsed = true;
            }
            public bool TryParse(byte _addr, byte[] _array)
            {
                bool ret = false;

                array = _array;
                addr_block = _addr;

                // The size comes from the marshalled layout (64 bytes). A 63- or 65-byte buffer
                // returns false and keeps the previous struct_ver, and a null buffer throws
                // NullReferenceException at the Length check.
                var size = System.Runtime.InteropServices.Marshal.SizeOf(struct_ver);
                if (_array.Length == size)
                {
                    struct_ver = (structures_ver_info_t)CommonUtils.MarshallArrayToStruct(_array, typeof(structures_ver_info_t));
                    ret = true;
                }

                return ret;
            }
        }

        /// <summary>
        /// Decides whether a device is lost from two sources: numbers marked by hand through Lost,
        /// and units whose status carries the LOST bit in the owning device's current
        /// specification.
        /// </summary>
        public class LostDevices_t
        {
            Device_t device;
            List<int> LostDevices = new List<int>();

            public LostDevices_t(Device_t _dev)
            {
                device = _dev;
            }

            public bool IsLost(byte _devnum)
            {
                // The manual list is checked first. Otherwise the type is derived from the number,
                // the CBNT_DUMMY and ALL types are skipped, and the units are scanned for one
                // whose dev_add matches and whose LOST status bit is set.
                if (LostDevices.FindIndex(x => { return x == _devnum; }) != -1)
                {
                    return true;
                }
                else
                {
                    var type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(_devnum);

                    if (type != t_cbnt_ntwrk_dev_type.CBNT_DUMMY && type != t_cbnt_ntwrk_dev_type.ALL)
                    {
                        // Reads the owner's specification on every call, so the result follows
                        // whatever specification the device holds at that moment.
                        var units = device.CbntNtwrkSpec.GetSpecUnits(type);

                        if (units != null)
                        {
                            for (int i = 0; i < units.Length; i++)
                            {
                                if ((units[i].status & (uint)t_cbnt_ntwrk_unit_status_bits.CBNT_NTWRK_UNIT_STATUS_LOST) != 0 && units[i].dev_add == _devnum)
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    return false;
                }
            }

            public void Lost(byte _devnum)
            {
                // A device already reported lost through its status bit is not added to the list.
                // If that bit later clears, the device stops counting as lost.
                if (!IsLost(_devnum))
                {
                    LostDevices.Add(_devnum);
                }
            }

            public void Unlost(byte _devnum)
            {
                // Removes only a manual mark. A device still flagged LOST in the specification
                // stays lost after this call. If it was lost only through the flag, Remove finds
                // nothing to remove.
                if (IsLost(_devnum))
                {
                    LostDevices.Remove(_devnum);
                }
            }

            public void UnlostAll()
            {
                // Clears manual marks only; devices flagged in the specification still report
                // lost.
                LostDevices.Clear();
            }
        }

        /// <summary>
        /// Serializes the user name zero-padded to 20 bytes, then the 32-byte PassHash, then the
        /// 2-byte UID. That gives 54 bytes when the name has at most 20 characters, since code page
        /// 1251 uses one byte per character.
        /// </summary>
        public class sPACS_LoginInfo
        {
            public string UserName;
            public ushort UID;
            public byte[] PassHash = new byte[32];

            public sPACS_LoginInfo()
            {
                Random rnd = new Random();
                // Random.Next excludes its upper bound, so the UID falls between 1 and 65534.
                this.UID = (ushort)rnd.Next(1, 65535);
            }

            public byte[] ToByteArray()
            {
                List<byte> array = new List<byte>();
                array.AddRange(System.Text.Encoding.GetEncoding(1251).GetBytes(UserName));

                // A name longer than 20 characters gives a negative length, and creating that
                // array throws OverflowException. A null UserName throws before this point, in
                // GetBytes.
                byte[] tmp = new byte[20 - UserName.Length];
                Array.Clear(tmp, 0, tmp.Length);
                array.AddRange(tmp);

                array.AddRange(PassHash);
                // BitConverter writes the UID in the machine's byte order, as reported by
                // BitConverter.IsLittleEndian.
                array.AddRange(BitConverter.GetBytes(this.UID));

                return array.ToArray();
            }
        }

        public class sPACS_LogoutInfo
        {
            public string UserName;

            public sPACS_LogoutInfo()
            {
            }

            /// <summary>
            /// Produces only the name, zero-padded to 20 bytes, with the same length limits as the
            /// login record.
            /// </summary>
            public byte[] ToByteArray()
            {
                List<byte> array = new List<byte>();
                array.AddRange(System.Text.Encoding.GetEncoding(1251).GetBytes(UserName));

                byte[] tmp = new byte[20 - UserName.Length];
                Array.Clear(tmp, 0, tmp.Length);
                array.AddRange(tmp);

                return array.ToArray();
            }

            public sPACS_LogoutInfo(byte[] array)
            {
                // Decodes the whole buffer and removes every NUL character, including any between
                // characters, not just trailing padding.
                UserName = System.Text.Encoding.GetEncoding(1251).GetString(array).Replace("\0", "");
            }
        }

        public class sPACS_User
        {
            public string UserName = "";
            public string FirstName = "";
            public string LastName = "";
            public string MiddleName = "";
            public byte[] PassHash = new byte[32];
            public byte UserRole = 0;

            public sPACS_User() { }

            /// <summary>
            /// Reads 81 bytes from index: four 20-byte code page 1251 names with NULs removed, then
            /// one role byte. No hash bytes are read, so PassHash stays zero-filled.
            /// </summary>
            public sPACS_User(byte[] array, int index)
            {
                UserName   = System.Text.Encoding.GetEncoding(1251).GetString(array, index, 20).Replace("\0", ""); index += 20;
                FirstName  = System.Text.Encoding.GetEncoding(1251).GetString(array, index, 20).Replace("\0", ""); index += 20;
                LastName   = System.Text.Encoding.GetEncoding(1251).GetString(array, index, 20).Replace("\0", ""); index += 20;
                MiddleName = System.Text.Encoding.GetEncoding(1251).GetString(array, index, 20).Replace("\0", ""); index += 20;
                UserRole = array[index++];

                Array.Clear(PassHash, 0, PassHash.Length);
            }

            /// <summary>
            /// Writes four zero-padded 20-byte names, the 32-byte PassHash and the role byte, 113
            /// bytes in total. A name longer than 20 characters makes the padding length negative
            /// and throws OverflowException.
            /// </summary>
            public byte[] ToByteArray()
            {
                List<byte> array = new List<byte>();

                array.AddRange(System.Text.Encoding.GetEncoding(1251).GetBytes(UserName));
                byte[] tmp = new byte[20 - UserName.Length];
                Array.Clear(tmp, 0, tmp.Length);
                array.AddRange(tmp);

                array.AddRange(System.Text.Encoding.GetEncoding(1251).GetBytes(FirstName));
                tmp = new byte[20 - FirstName.Length];
                Array.Clear(tmp, 0, tmp.Length);
                array.AddRange(tmp);

                array.AddRange(System.Text.Encoding.GetEncoding(1251).GetBytes(LastName));
                tmp = new byte[20 - LastName.Length];
                Array.Clear(tmp, 0, tmp.Length);
                array.AddRange(tmp);

                array.AddRange(System.Text.Encoding.GetEncoding(1251).GetBytes(MiddleName));
                tmp = new byte[20 - MiddleName.Length];
                Array.Clear(tmp, 0, tmp.Length);
                array.AddRange(tmp);

                array.AddRange(PassHash);
                array.Add(UserRole);
                return array.ToArray();
            }

            public int GetSizeOfStruct()
            {
                return EVENT_POWER_REDUCTION_OFF;
            }
        }
        /// <summary>
        /// Decodes a 74-byte event record: 8-byte time, 8-byte number, 20-byte name, 34-byte data
        /// text, cause byte, error byte and 2-byte CRC.
        /// </summary>
        public class sPACS_Event
        {
            public DateTime Time = new DateTime();
            public ulong EventNumber = 0;
            public string UserName = "";
            public string Data = "";
            public pacs_event_type Cause = pacs_event_type.system_started;
            public byte ErrorCode = 0;
            public ushort CRC = 0;
            public bool CrcChecked = false;

            public sPACS_Event() { }

            public sPACS_Event(byte[] array, int index)
            {
                // Keeps the record's start so the CRC check below covers the record from its first
                // byte.
                var d = index;
                // The time is read as milliseconds since 1970-01-01. For example, 86400000 gives
                // 1970-01-02 00:00 with DateTimeKind unspecified. Values too large for TimeSpan or
                // DateTime throw, and the empty catch leaves Time at its default.
                ulong time = System.BitConverter.ToUInt64(array, index); index += 8;
                if (time < double.MaxValue)
                {
                    try
                    {
                        TimeSpan i = TimeSpan.FromMilliseconds(time);
                        Time = new DateTime(1970, 1, 1) + i;

                    }
                    catch { }
                }

                EventNumber = System.BitConverter.ToUInt64(array, index); index += 8;
                // Unlike the other records, the name and data text keep their NUL padding.
                UserName = System.Text.Encoding.GetEncoding(1251).GetString(array, index, 20); index += 20;
                Data  = System.Text.Encoding.GetEncoding(1251).GetString(array, index, 34); index += 34;
                Cause = (pacs_event_type)array[index++];
                ErrorCode = array[index++];
                CRC = System.BitConverter.ToUInt16(array, index); index += 2;

                // Checks the CRC over the 72 bytes before the CRC field and stores the result
                // instead of throwing. Callers must read CrcChecked to reject a damaged record.
                CrcChecked = CrcTool.CheckCRC(array, d, 72, CRC);
            }
            public int GetSizeOfStruct()
            {
                // 8 + 8 + 20 + 34 + 1 + 1 + 2 = 74 bytes, the stride for reading consecutive
                // records.
                return 8 + 8 + 20 + 34 + 1 + 1 + 2;
            }
        }

        public class sPACS_LogInfo
        {
            public UInt64 MaxSize;
            public UInt64 EventsCount;
            public byte Full;
            public byte HeaderCorrupted;

            public sPACS_LogInfo() { }
            /// <summary>
            /// Reads 18 bytes from offset 0: two UInt64 counters in machine byte order, then two
            /// flag bytes. A shorter buffer throws.
            /// </summary>
            public sPACS_LogInfo(byte[] array)
            {
                int index = 0;
                MaxSize = System.BitConverter.ToUInt64(array, index); index += 8;
                EventsCount = System.BitConverter.ToUInt64(array, index); index += 8;
                Full = array[index++];
                HeaderCorrupted = array[index];
            }
        }
        public class sLinkApp
        {
            public string Path { get; set; } = "";
            public string Name { get; set; } = "";
            public string Key { get; set; } = "";
            public Control Panel { get; set; } = null;
            public sLinkApp() { }
            public sLinkApp(string linkString, string _key)
            {
                // Expects "Name|Path". For example, "A|B" gives Name "A" and Path "B". Extra
                // segments are ignored, and a string without '|' throws IndexOutOfRangeException
                // at sv[1].
                var sv = linkString.Split('|');
                Name = sv[0];
                Path = sv[1];
                Key = _key;
            }
        }

        public class sPACS_Settings
        {
            public byte MaxAttemptsNum;
            public uint SessionExpirationTime;
            public uint SessionBlockTime;
            public UInt16 EventsAlarmCount;

            public sPACS_Settings() { }
            /// <summary>
            /// Reads 11 bytes: a 1-byte attempt limit, two UInt32 times and a UInt16 count, in
            /// machine byte order. A buffer shorter than 11 bytes throws.
            /// </summary>
            public sPACS_Settings(byte[] array)
            {
                int index = 0;
                MaxAttemptsNum = array[index++];
                SessionExpirationTime = BitConverter.ToUInt32(array, index); index += 4;
                SessionBlockTime      = BitConverter.ToUInt32(array, index); index += 4;
                EventsAlarmCount      = BitConverter.ToUInt16(array, index); index += 2;
            }

            /// <summary>
            /// Writes the same 11-byte layout the byte-array constructor reads, so a buffer
            /// round-trips through both unchanged.
            /// </summary>
            public byte[] ToByteArray()
            {
                List<byte> array = new List<byte>();

                array.Add(MaxAttemptsNum);

                array.AddRange(BitConverter.GetBytes(SessionExpirationTime));
                array.AddRange(BitConverter.GetBytes(SessionBlockTime));
                array.AddRange(BitConverter.GetBytes(EventsAlarmCount));

                return array.ToArray();
            }
        }

        public partial class sPACS_Info
        {
            public string Stribog256 = "";
            public string Stribog512 = "";
            public string Version = "";

            public sPACS_Info() { }
        }
    }
    #endregion
}
