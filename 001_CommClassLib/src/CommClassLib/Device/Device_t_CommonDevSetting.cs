/*
 * Decodes binary records read from a device and encodes some of them back: the common settings
 * block with its packed per-utility settings, a network context that may arrive in several
 * layouts, log rows, and firmware and hardware version records. t_CommonDevSetting keeps a working
 * copy (data) and a snapshot taken on TryParse (data_rd), and isChanged compares their marshalled
 * bytes. GetUtilities and SetUtility walk Utilities_list in the same order to find each utility's
 * byte offset inside the shared Utilities buffer. CommonDevUtilitySettings switches on the utility
 * type to one of the UtilitySetting subclasses. Each subclass's TryParse, ToArray and GetLength
 * must agree on the same byte layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using CommClassLib.Reflection;
using CommClassLib.Utils;
using static CommClassLib.Device.Device_t;
using static CommClassLib.Device.Device_t.t_dev_opts;
using static CommClassLib.Device.Device_t.t_lcd_control_mode_UMU;


namespace CommClassLib.Device
{
    /// <summary>
    /// This module contains definition of structures representing so called CommonDevSettings utility of the 
    /// device and procedures to manage it
    /// </summary>
    public partial class Device_t
    {
        public partial class t_CommonDevSetting
        {
            /// <summary>
            /// Represents current configuration of 'Common device settings' utility of the device
            /// </summary>
            public t_cmmn_dev_settings Data
            {
                // The setter replaces the working copy only; data_rd is left alone, so a new value
                // shows up in isChanged.
                get { return data; }
                set { this.data = value; }
            }

            /// <summary>
            /// Represents a data that need to be serialized 
            /// </summary>
            public t_common_dev_settings_serializable DataSerializable
            {
                // A new wrapper is built on every read, pairing the current Data with
                // description.Data, so it reflects edits made up to that moment.
                get => new t_common_dev_settings_serializable()
                {
                    data = this.Data,
                    description = description.Data
                };
            }

            /// <summary>
            /// Represents a flag indicating that CmmnDevSettings were changed since last read or write operation
            /// </summary>
            public bool isChanged
            {
                get
                {
                    // The comparison is on the marshalled byte images rather than field by field,
                    // so a difference in any field, arrays included, counts as a change.
                    var rr = CommonUtils.MarshallStructToArray(data);
                    var nn = CommonUtils.MarshallStructToArray(data_rd);
                    // TryParse fills data and data_rd from the same input, so this stays false
                    // after a parse until data is edited or replaced.
                    return !CommonUtils.ByteArraysAreEqual(rr, nn);
                }
            }

            /// <summary>
            /// Slices the shared Utilities byte buffer into one settings object per listed utility.
            /// Offsets are implicit: each implemented utility with a positive length takes the next
            /// GetLength bytes. For example, a list of INPUTS_STATE_SCAN with InputsAmount 4, then
            /// INPUTS_SELFTEST, gives 16 bytes at offset 0 and 2 bytes at offset 16. Entries that
            /// are not implemented, or whose length is not positive, do not advance the offset and
            /// produce no object.
            /// </summary>
            public List<CommonDevUtilitySettings> GetUtilities()
            {
                List<CommonDevUtilitySettings> ret = new List<CommonDevUtilitySettings>();

                // The loop reads everything through this local, including the Utilities list and
                // the Utilities byte buffer.
                t_cmmn_dev_settings stngs = data;

                // If either the list or the byte buffer is missing, the result is an empty list
                // rather than an exception.
                if (stngs.Utilities_list != null && stngs.Utilities.ByteArr != null)
                {
                    int pos = 0;
                    for (int i = 0; i < stngs.Utilities_list.Length; i++)
                    {
                        // Each list entry is cast straight to the enum, so values without a named
                        // member still pass through and are filtered by isUtilityImplemented and
                        // GetLength.
                        t_CommonDevUtilityNum util_type = (t_CommonDevUtilityNum) stngs.Utilities_list[i];
                        if (Description.isUtilityImplemented(util_type))
                        {
                            // GetLength returns -1 for types it has no case for and for
                            // description-based types whose description is absent; the check below
                            // skips those.
                            int length = CommonDevUtilitySettings.GetLength(util_type, description);
                            if (length > 0)
                            {
                                byte[] arr = new byte[length];
                                // Array.Copy throws ArgumentException if pos plus length runs past
                                // the end of the buffer, which aborts the whole call.
                                Array.Copy(stngs.Utilities.ByteArr, pos, arr, 0, arr.Length);
                                using (var stream = new MemoryStream(arr))
                                {
                                    // The constructor parses at once. If parsing fails, the object
                                    // is still added, with Data null and Type at its default
                                    // value, so callers should check Data.
                                    var util = new CommonDevUtilitySettings(stream, util_type, description);
                                    ret.Add(util);
                                    // The offset advances by the computed length even when parsing
                                    // consumed fewer bytes, which keeps later utilities aligned.
                                    pos += length;
                                }
                            }
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// Sets an utility client for 'Common device settings' utility
            /// </summary>
            /// <param name="_util">An object representing a utility client for common device settings</param>
            public void SetUtility(CommonDevUtilitySettings _util)
            {
                // Writes one utility's bytes back into the shared buffer at the offset
                // GetUtilities would read it from. The walk uses the same rules for the offset,
                // adding GetLength for each implemented entry before the matching type.
                if (data.Utilities_list != null && data.Utilities.ByteArr != null)
                {
                    int pos = 0;
                    for (int i = 0; i < data.Utilities_list.Length; i++)
                    {
                        t_CommonDevUtilityNum util_type = (t_CommonDevUtilityNum) data.Utilities_list[i];
                        if (Description.isUtilityImplemented(util_type))
                        {
                            // Matching is by Type alone, so the object must have been built with
                            // the right type, for example from a successful parse or from the
                            // second constructor.
                            if (util_type == _util.Type)
                            {
                                // ToArray has to return exactly GetLength bytes for this type; a
                                // longer array makes CopyTo throw, and a shorter one leaves the
                                // old trailing bytes in place.
                                byte[] arr = _util.ToArray();
                                arr.CopyTo(data.Utilities.ByteArr, pos);
                            }
                            else
                            {
                                pos += CommonDevUtilitySettings.GetLength(util_type, description);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Tries to create an object representing contens of 'Common device settings' utility from recieved
            /// binary array
            /// </summary>
            /// <param name="_arr">Binary data of 'Common device settings' utility, recieved from device</param>
            /// <returns>Returns true if array was successfully converted to CommonDevSettings structure</returns>
            public bool TryParse(byte[] _arr)
            {
                // The working copy is replaced even when the CRC check fails, so Data holds the
                // bad input after a false return.
                bool ret = false;

                data = (t_cmmn_dev_settings) 
                    CommonUtils.MarshallArrayToStruct(_arr, typeof(t_cmmn_dev_settings));
                // CrcTool.CheckStructCRC decides validity; this is the only thing that sets the
                // result to true.
                if (CrcTool.CheckStructCRC(data))
                {
                     ret = true;
                }

                // The snapshot is rebuilt from the same input whatever the CRC result, so
                // isChanged measures later edits against what was last received.
                data_rd = (t_cmmn_dev_settings)
                    CommonUtils.MarshallArrayToStruct(_arr, typeof(t_cmmn_dev_settings));

                return ret;
            }
        }
        /// <summary>
        /// This module contains definition of structures representing so called 'CommonDevSetting' utility of the 
        /// device and procedures to manage it
        /// </summary>

            public abstract class UtilitySetting
            {
                /// <summary>
                /// Implementations read their fields from the stream's current position in device
                /// order and return false rather than throw when the data or the description is
                /// unusable.
                /// </summary>
                public abstract bool TryParse(MemoryStream _stream, CommonDevUtilityDesc _desc);

                /// <summary>
                /// Must produce the bytes in the same order TryParse reads them, and of the length
                /// the matching GetLength reports, for SetUtility to write them in place.
                /// </summary>
                public abstract byte[] ToArray();
            }

            /// <summary>
            /// Pairs a utility type with its decoded settings and dispatches on the type to the
            /// right UtilitySetting subclass. GetLength and TryParse cover the same four types; any
            /// other type has length -1 and cannot be parsed.
            /// </summary>
            public class CommonDevUtilitySettings
            {
                /// <summary>
                /// Represents a type of  device utility described by _desc
                /// </summary>
                public t_CommonDevUtilityNum Type;

                /// <summary>
                /// Represents a description of utility settings
                /// </summary>
                protected CommonDevUtilityDesc Description;

                /// <summary>
                /// Represents a data of the utility
                /// </summary>
                protected UtilitySetting data;

                /// <summary>
                /// Returns a length of the utility specified by _util_type 
                /// </summary>
                /// <param name="_util_type">Type of the utility</param>
                /// <param name="_desc">Represents a description of 'CommonDevSttings'</param>
                /// <returns>Static values representing length of the utility specific by _util_type</returns>
                public static int GetLength(t_CommonDevUtilityNum _util_type, CommonDevUtilityDesc _desc)
                {
                    // -1 marks a type with no case here; GetUtilities treats any non-positive
                    // value as nothing to read.
                    int ret = -1;

                    // Each case delegates to the subclass's static GetLength, which may consult
                    // the description (input and relay counts) or return a fixed size.
                    switch (_util_type)
                    {
                        case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                            ret = RelayDriverSettings_t.GetLength(_desc);
                            break;
                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                            ret = InputsStateScanSettings.GetLength(_desc);
                            break;
                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                            ret = SelfTestSettings.GetLength(_desc);
                            break;
                        case t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER:
                            ret = LinearPowerAmplSettings.GetLength(_desc);
                            break;
                        default:
                            break;
                    }
                    return ret;
                }

                /// <summary>
                /// Represents a client data of the utility
                /// </summary>
                public UtilitySetting Data
                {
                    // Null if the stream constructor failed to parse, since TryParse only assigns
                    // on success.
                    get { return data; }
                }

                /// <summary>
                /// Represents a constructor of the utility
                /// </summary>
                /// <param name="_stream">A binary data converting to a structures representing utility specified by _type</param>
                /// <param name="_util_type">A type of the utility</param>
                /// <param name="_desc">Represents a structure describes configuration of 'Common device settings' utility of the device</param>
                public CommonDevUtilitySettings(MemoryStream _stream, t_CommonDevUtilityNum _util_type, 
                                                         CommonDevUtilityDesc _desc)
                {
                    // Description must be set before TryParse runs, because TryParse hands it to
                    // the subclass parser.
                    Description = _desc;
                    if (TryParse(_stream, _util_type))
                    {
                        // Type is set only on success, so a failed parse leaves it at the enum's
                        // default value.
                        Type = _util_type;
                    }
                }

                public byte[] ToArray()
                {
                    // Delegates to the subclass; a null Data, left by a failed parse, makes this
                    // throw NullReferenceException.
                    return data.ToArray();
                }

                /// <summary>
                /// Represents a constructor of the utility 
                /// </summary>
                /// <param name="_data">Utility data</param>
                /// <param name="_util_type">A type of the  utility</param>
                /// <param name="_desc">Represents a structure describes configuration of 'Common device settings' utility of the device</param>
                public CommonDevUtilitySettings(UtilitySetting _data, t_CommonDevUtilityNum _util_type,
                                                         CommonDevUtilityDesc _desc)
                {
                    // Nothing is parsed here; the caller supplies already-built settings, for
                    // example to pass into SetUtility.
                    Description = _desc;
                    Type = _util_type;
                    data = _data;
                }

                /// <summary>
                /// Tries to create an object representing contens of 'Common device settings' utility from recieved
                /// binary array
                /// </summary>
                /// <param name="_stream">Binary data recieved from the device</param>
                /// <param name="_type">A type of utility</param>
                /// <returns></returns>
                public bool TryParse(MemoryStream _stream, t_CommonDevUtilityNum _type)
                {
                    // Returns false for a null stream and for types without a case. data is
                    // assigned only on success, so an earlier value survives a failed call.
                    bool ret = false;

                    if (_stream != null)
                    {
                        UtilitySetting stngs = null;

                        switch (_type)
                        {
                            case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                                stngs = new RelayDriverSettings_t();
                                break;
                            case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                                stngs = new InputsStateScanSettings();
                                break;
                            case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                                stngs = new SelfTestSettings();
                                break;
                            case t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER:
                                stngs = new LinearPowerAmplSettings();
                                break;
                            default:
                                break;
                        }

                        // The subclass receives the same description object, from which it takes
                        // counts such as the number of inputs.
                        if (stngs != null && stngs.TryParse(_stream, Description))
                        {
                            data = stngs;
                            ret = true;
                        }
                    }

                    return ret;
                }
            }

            /// <summary>
            /// Represents a structure of "self_test_settings" utility
            /// </summary>
            public class SelfTestSettings: UtilitySetting
            {
                /// <summary>
                /// Two-byte setting with a fixed size that does not depend on the description.
                /// </summary>
                [attrFieldDescription("Период самотестирования")]
                public ushort Period;  

                public override bool TryParse(MemoryStream _stream, CommonDevUtilityDesc _desc)
                {
                    bool ret = false;

                    try
                    {
                        // Any exception from reading is turned into a false result.
                        Period = MemStreamUtils.MemStreamReadUInt16(_stream);
                        ret = true;
                    }
                    catch (Exception)
                    {
                        ret = false;
                    }

                    return ret;
                }

                public override byte[] ToArray()
                {
                    // Always 2 bytes, matching GetLength, so SetUtility writes exactly over the
                    // old value.
                    return BitConverter.GetBytes(Period);
                }

                public static int GetLength(CommonDevUtilityDesc _desc)
                {
                    // The description is accepted only to match the common GetLength signature.
                    return sizeof(ushort);
                }
            }

            /// <summary>
            /// Represents a structure of 'InputsStateScanSettings' utility
            /// </summary>
            public class InputsStateScanSettings: UtilitySetting
            {
                /// <summary>
                /// Both arrays hold one entry per input, sized from the description's InputsAmount
                /// rather than from the data.
                /// </summary>
                [attrFieldDescription("Задержка фиксации, вход")]
                public ushort[] Anti_bounce_period_ms;

                [attrFieldDescription("Период блокировки, вход")]
                public ushort[] Disa_period_ms;

                /// <summary>
                /// Stored by TryParse and needed later by ToArray to size its buffer; ToArray on an
                /// instance that was never parsed throws when GetLength uses the null description.
                /// </summary>
                private CommonDevUtilityDesc Description;

                public override bool TryParse(MemoryStream _stream, CommonDevUtilityDesc _desc)
                {
                    bool ret = false;

                    Description = _desc;

                    // Without a description for this utility, the method returns false without
                    // reading from the stream.
                    object desc = Description.UtilDescriptionGet(t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN);

                    if (desc != null)
                    {

                        try
                        {
                            // A description object of another type makes this cast throw
                            // InvalidCastException, which the catch turns into false.
                            var settings = (CommonDevUtilityDesc.t_util_desc_inputs_state_scan) desc;

                            int input_nums = settings.InputsAmount;

                            // The arrays are replaced before any reads, so a failure partway
                            // through returns false with partly filled arrays. For InputsAmount 3,
                            // the parser reads three anti-bounce values and then three disable
                            // values, 12 bytes in all.
                            Anti_bounce_period_ms = new ushort[input_nums];
                            Disa_period_ms = new ushort[input_nums];

                            for (int i = 0; i < input_nums; i++)
                            {
                                Anti_bounce_period_ms[i] = MemStreamUtils.MemStreamReadUInt16(_stream);
                            }

                            for (int i = 0; i < input_nums; i++)
                            {
                                Disa_period_ms[i] = MemStreamUtils.MemStreamReadUInt16(_stream);
                            }

                            ret = true;
                        }
                        catch (Exception)
                        {
                            ret = false;
                        }
                    }

                    return ret;
                }

                public override byte[] ToArray()
                {
                    // If the description for this utility is gone, GetLength gives -1 and the
                    // allocation throws OverflowException.
                    byte[] ret = new byte[GetLength(Description)];
                    int pos = 0;

                    // Anti-bounce values first and disable values second, the order TryParse reads
                    // them in; each block is InputsAmount times 2 bytes.
                    var arr = CommonUtils.ToByteArrayConv(Anti_bounce_period_ms);
                    arr.CopyTo(ret, pos);
                    pos += arr.Length;

                    arr = CommonUtils.ToByteArrayConv(Disa_period_ms);
                    arr.CopyTo(ret, pos);

                    return ret;
                }

                /// <summary>
                /// Two bytes per input for each of the two arrays: InputsAmount 4 gives 4*2 + 4*2 =
                /// 16. -1 when the description has no entry for this utility.
                /// </summary>
                public static int GetLength(CommonDevUtilityDesc _desc)
                {
                    int ret = -1;

                    object desc = _desc.UtilDescriptionGet(t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN);

                    if (desc != null)
                    {
                        var settings = (CommonDevUtilityDesc.t_util_desc_inputs_state_scan) desc;

                        ret = 0;
                        // -> вход задержка фиксации изменения сост
                        ret += settings.InputsAmount * sizeof(ushort);

                        // -> вход период блокировки обнаружения
                        ret += settings.InputsAmount * sizeof(ushort);
                    }

                    return ret;
                }
            }

            /// <summary>
            /// Four float coefficients with a fixed 16-byte size. The description must exist for
            /// parsing to succeed, but none of its values are used.
            /// </summary>
            public class LinearPowerAmplSettings: UtilitySetting
            {
                /// <summary>
                /// Four floats of 4 bytes each; it has to equal the marshalled size of
                /// t_LPA_settings for ToArray and GetLength to agree.
                /// </summary>
                private const int LPA_PAGE_SETTINGS_SIZE = 16;

                [attrFieldDescription("Коэффициент Ulum")]
                public float Ulum_coef;

                [attrFieldDescription("Коэффициент Ilum")]
                public float Ilum_coef;

                [attrFieldDescription("Коэффициент Ulf")]
                public float U_lf_coef;

                [attrFieldDescription("Коэффициент Ilf")]
                public float I_lf_coef;

                /// <summary>
                /// Mirror of the four public fields, used only to marshal them. Its field order
                /// sets the byte order ToArray produces, which is the order TryParse reads.
                /// </summary>
                public struct t_LPA_settings
                {
                    [attrFieldDescription("Коэффициент Ulum")]
                    public float Ulum_coef;

                    [attrFieldDescription("Коэффициент Ilum")]
                    public float Ilum_coef;

                    [attrFieldDescription("Коэффициент Ulf")]
                    public float U_lf_coef;

                    [attrFieldDescription("Коэффициент Ilf")]
                    public float I_lf_coef;
                }

                /// <summary>
                /// Stored by TryParse; ToArray does not need it.
                /// </summary>
                private CommonDevUtilityDesc Description;

                public override bool TryParse(MemoryStream _stream, CommonDevUtilityDesc _desc)
                {
                    bool ret = false;

                    Description = _desc;

                    // Only the presence of the description is checked; its content is not read.
                    object desc = Description.UtilDescriptionGet(t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER);

                    if (desc != null)
                    {
                        try
                        {
                            // Each coefficient takes the next 4 bytes and BitConverter.ToSingle
                            // decodes them in the machine's byte order; a short stream throws, and
                            // the catch returns false.
                            Ulum_coef = BitConverter.ToSingle(MemStreamUtils.MemStreamReadByteArr(_stream, sizeof(float)), 0);
                            Ilum_coef = BitConverter.ToSingle(MemStreamUtils.MemStreamReadByteArr(_stream, sizeof(float)), 0);
                            U_lf_coef = BitConverter.ToSingle(MemStreamUtils.MemStreamReadByteArr(_stream, sizeof(float)), 0);
                            I_lf_coef = BitConverter.ToSingle(MemStreamUtils.MemStreamReadByteArr(_stream, sizeof(float)), 0);

                            ret = true;
                        }
                        catch (Exception)
                        {
                            ret = false;
                        }
                    }

                    return ret;
                }
                public override byte[] ToArray()
                {
                    // Goes through the struct so the four values are laid out as consecutive
                    // 4-byte floats, 16 bytes in total.
                    return CommonUtils.MarshallStructToArray(this.ToStruct());
                }

                public t_LPA_settings ToStruct()
                {
                    return new t_LPA_settings()
                    {
                        Ulum_coef = Ulum_coef,
                        Ilum_coef = Ilum_coef,
                        U_lf_coef = U_lf_coef,
                        I_lf_coef = I_lf_coef
                    };
                }

                public static int GetLength(CommonDevUtilityDesc _desc)
                {
                    // Fixed size whatever the description holds.
                    return LPA_PAGE_SETTINGS_SIZE;
                }
            }

            /// <summary>
            /// Represents a structure of 'RelayDriverSettings_t' utility
            /// </summary>
            public class RelayDriverSettings_t: UtilitySetting
            {
                /// <summary>
                /// Read from the stream by TryParse and written back first by ToArray; together
                /// with RelaysOnDriver it sets how many delay entries the data holds.
                /// </summary>
                public byte RelayDriverAmount;

                public byte RelaysOnDriver;

                [attrFieldDescription("Задержка на включение, реле")]
                public ushort[] relay_on_delay_ms;

                [attrFieldDescription("Задержка на выключение, реле")]
                public ushort[] relay_off_delay_ms;

                /// <summary>
                /// Single byte, written last in the layout, after both delay arrays.
                /// </summary>
                [attrFieldDescription("Период самотестирования")]
                public byte relay_self_test_period_ms;

                /// <summary>
                /// Stored by TryParse; ToArray sizes its buffer from the counts in this
                /// description, not from the counts parsed from the stream.
                /// </summary>
                private CommonDevUtilityDesc Description;

                public override bool TryParse(MemoryStream _stream, CommonDevUtilityDesc _desc)
                {
                    bool ret = false;

                    Description = _desc;

                    // Without a description for this utility, the method returns false before
                    // reading anything.
                    object desc = Description.UtilDescriptionGet(t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER);

                    if (desc != null)
                    {
                        try
                        {
                            // The cast only checks that the description has the expected type; the
                            // counts used below come from the stream.
                            var settings = (CommonDevUtilityDesc.t_util_desc_relay_spi_driver) desc;

                            RelayDriverAmount = MemStreamUtils.MemStreamReadByte(_stream);
                            RelaysOnDriver = MemStreamUtils.MemStreamReadByte(_stream);

                            // Number of delay entries per array. For 2 drivers with 8 relays each,
                            // that is 16 entries, so the parser reads 32 bytes of on-delays, then
                            // 32 of off-delays, then 1 period byte, after the 2 count bytes: 67
                            // bytes in total.
                            int amount = RelayDriverAmount*RelaysOnDriver;

                            // A zero count on either side returns false after the two count bytes
                            // are consumed, and the arrays keep their earlier contents.
                            if (amount > 0)
                            {
                                relay_on_delay_ms = new ushort[amount];
                                relay_off_delay_ms = new ushort[amount];

                                for (int i = 0; i < amount; i++)
                                {
                                    relay_on_delay_ms[i] = MemStreamUtils.MemStreamReadUInt16(_stream);
                                }

                                for (int i = 0; i < amount; i++)
                                {
                                    relay_off_delay_ms[i] = MemStreamUtils.MemStreamReadUInt16(_stream);
                                }

                                relay_self_test_period_ms = MemStreamUtils.MemStreamReadByte(_stream);

                                ret = true;
                            }
                        }
                        catch (Exception)
                        {
                            ret = false;
                        }
                    }

                    return ret;
                }

                public override byte[] ToArray()
                {
                    // Layout: driver count, relays per driver, on-delays, off-delays, period byte.
                    // If the parsed counts give more entries than the description's counts, CopyTo
                    // throws ArgumentException; if fewer, the period byte lands early and the tail
                    // stays zero.
                    byte[] ret = new byte[GetLength(Description)];
                    int pos = 0;

                    ret[pos++] = RelayDriverAmount;
                    ret[pos++] = RelaysOnDriver;

                    var arr = CommonUtils.ToByteArrayConv(relay_on_delay_ms);
                    arr.CopyTo(ret, pos);
                    pos += arr.Length;

                    arr = CommonUtils.ToByteArrayConv(relay_off_delay_ms);
                    arr.CopyTo(ret, pos);
                    pos += arr.Length;

                    ret[pos++] = relay_self_test_period_ms;

                    return ret;


                }

                /// <summary>
                /// Size from the description: two uint16 arrays of RelayDriverAmount*RelaysOnDriver
                /// entries plus three single bytes. With 2 drivers and 8 relays that is 32 + 32 + 1
                /// + 1 + 1 = 67 bytes, the same amount TryParse consumes for those counts. -1
                /// without a description.
                /// </summary>
                public static int GetLength(CommonDevUtilityDesc _desc)
                {
                    int ret = -1;

                    object desc = _desc.UtilDescriptionGet(t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER);

                    if (desc != null)
                    {
                        var settings = (CommonDevUtilityDesc.t_util_desc_relay_spi_driver) desc;

                        ret = 0;
                        // -> задержка на срабатывание реле
                        ret += (settings.RelayDriverAmount* settings.RelaysOnDriver) * sizeof(ushort);

                        // -> задержка на отключение реле
                        ret += (settings.RelayDriverAmount * settings.RelaysOnDriver) * sizeof(ushort);


                        //[rsl] периодичность тестирования
                        ret += sizeof(byte);

                        //[rdn] количество драйверов 
                        ret += sizeof(byte);

                        //[roq] реле на драйвере 
                        ret += sizeof(byte);
                    }

                    return ret;
                }
            }

            /// <summary>
            /// Represents a structure of 'CbntNtwrkContext' utility
            /// </summary>
            public class CbntNtwrkContext
            {
                /// <summary>
                /// Holds the boxed struct of whichever layout TryParse accepted, or null if none
                /// matched.
                /// </summary>
                private object data = null;

                public CbntNtwrkContext()
                {
                }

                /// <summary>
                /// Represetns a constructor of the object
                /// </summary>
                /// <param name="_arr">Array of raw data representing of the structure</param>
                public CbntNtwrkContext(byte[] _arr)
                {
                    // The result is discarded; callers check Data, or use the getters, which fall
                    // back to default values when Data is null.
                    TryParse(_arr);
                }

                public object Data
                {
                    get { return data; }
                }

                /// <summary>
                /// Tries to create an object utility from binary data 
                /// </summary>
                /// <param name="_arr">Array of bytes represents a data returning by the device</param>
                /// <returns>True if data were parsed successfully</returns>
                public bool TryParse(byte[] _arr)
                {
                    // Tries the layouts in a fixed order and keeps the first whose own size field
                    // equals its marshalled size. The order decides the winner if an array
                    // satisfies more than one check, and data is left unchanged when none match.
                    var cbnt_x = (t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn)
                                 CommonUtils.MarshallArrayToStruct(_arr,
                                     typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn));

                    int size = Marshal.SizeOf(cbnt_x);
                    if (size == cbnt_x.size)
                    {
                        data = cbnt_x;
                        return true;
                    }

                    var cbnt_y = (t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn)
                                 CommonUtils.MarshallArrayToStruct(_arr,
                                     typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn));

                    size = Marshal.SizeOf(cbnt_y);
                    if (size == cbnt_y.size)
                    {
                        data = cbnt_y;
                        return true;
                    }

                    var cbnt_z = (t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn)
                                 CommonUtils.MarshallArrayToStruct(_arr,
                                     typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn));

                    size = Marshal.SizeOf(cbnt_z);
                    if (size == cbnt_z.size)
                    {
                        data = cbnt_z;
                        return true;
                    }

                    var cbnt_a = (t_cbnt_ntwrk_context_MAXmm_MAXerm)
                                 CommonUtils.MarshallArrayToStruct(_arr,
                                     typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm));

                    size = Marshal.SizeOf(cbnt_a);
                    if (size == cbnt_a.size)
                    {
                        data = cbnt_a;
                        return true;
                    }


                    var cbnt_a_unfxd_size = (t_cbnt_ntwrk_context_MAXmm_MAXerm_unfxd_size)
                                 CommonUtils.MarshallArrayToStruct(_arr,
                                     typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_unfxd_size));

                    size = Marshal.SizeOf(cbnt_a_unfxd_size);
                    // Here the marshalled size is cast to byte before the comparison, so only its
                    // low 8 bits take part.
                    if (cbnt_a_unfxd_size.size == (byte)size)
                    {
                        data = cbnt_a;
                        return true;
                    }
                    return false;
                }

                /// <summary>
                /// Reads the address field from the three layouts that carry it. The two plainer
                /// layouts give the constant 33, and null or any other type gives 15.
                /// </summary>
                public byte GetCbntNtwrkMstrAddr()
                {
                    if (Data == null)
                        return 15;

                    // Exact type comparison: the boxed value's runtime type must be the layout
                    // type itself.
                    if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn))
                    {
                        return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn) Data).addr_cbnt_ntwrk_mstr;
                    }

                    if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn))
                    {
                        return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn) Data).addr_cbnt_ntwrk_mstr;
                    }

                    if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn))
                    {
                        return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn) Data)
                            .addr_cbnt_ntwrk_mstr;
                    }

                    if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm) || Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_unfxd_size))
                    {
                        return 33;
                    }

                    return 15;
                }

                /// <summary>
                /// Only the three layouts checked here carry a subtype; null and every other layout
                /// give 0.
                /// </summary>
                public byte GetDeviceSubType()
                {
                    if (Data == null)
                        return 0;

                    if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn))
                    {
                        return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn) Data).dev_subtype;
                    }

                    if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn))
                    {
                        return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn) Data).dev_subtype;
                    }

                    if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn))
                    {
                        return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn) Data).dev_subtype;
                    }

                    return 0;
                }

                /// <summary>
                /// Null gives 15, while a stored layout not listed below gives 0. Four layouts
                /// carry their own dev_add.
                /// </summary>
                public byte GetDeviceAdd()
                {
                    if (Data == null)
                        return 15;

                    if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn))
                    {
                        return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn) Data).dev_add;
                    }

                    if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm))
                    {
                        return ((t_cbnt_ntwrk_context_MAXmm_MAXerm) Data).dev_add;
                    }

                    if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn))
                    {
                        return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn) Data).dev_add;
                    }

                    if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn))
                    {
                        return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn) Data).dev_add;
                    }
                    return 0;
                }
            }

       
        

        #region Logs

        /// <summary>
        /// Represents a log class containing outspread log data information about one log.
        /// </summary>
        public class t_dev_logs_class : IEquatable<t_dev_logs_class>
        {
            // <summary> Максимальное число записей в журнале. </summary>
            public const int Log_num_const = 100;

            /// <summary> Размер сообщения журнала. </summary>
            public const int Log_num_message = 32;

            /// <summary> Размер значимого параметра журнала. </summary>
            public const int Log_num_par_byte = 4;


            /// <summary>
            /// Represents a type the log class logparam param field could be.
            /// </summary>
            public enum t_par_type
            {
                /// <summary> No data. </summary>
                NONE = 0,
                /// <summary> Hexadecimal data. </summary>
                HEX = 1,
                /// <summary> Decimal data. </summary>
                DEC = 2,
                /// <summary> Float data. </summary>
                FLOAT = 3

            }

            /// <summary>
            /// Represents a log class containing log data information about one log.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_dev_logs_struct
            {
                /// <summary>
                /// Date and time when log was caught.
                /// </summary>

                public sCP56 time;

                /// <summary>
                /// Massege length.
                /// </summary>

                public byte len;

                /// <summary>
                /// Log massege. Could be coded in two ways.
                /// 1. Regular msg - As is.
                /// 2. Numbers Cyrilic \ Numbers+Cyrilic  - In Unicode code.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = Log_num_message)]
                public char[] message;

                /// <summary>
                /// Log message parameter. 32bit.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = Log_num_par_byte)]
                public byte[] par;

                /// <summary>
                /// Log message parameter type.
                /// </summary>
                public t_par_type par_type;
            }

            /// <summary>
            /// Management device address. 
            /// </summary>
            public ushort dev_addr;

            /// <summary>
            /// Log data structure from device.
            /// </summary>
            public t_dev_logs_struct dev_logs_struct;

            /// <summary>
            /// Log row raw bytes data.
            /// </summary>
            public byte[] data;

            /// <summary>
            /// Class constructor for log data class.
            /// </summary>
            /// <param name="array"> Raw bytes data received from one log of the device.</param>
            /// <param name="_dev_addr"> Management device address. </param>
            public t_dev_logs_class(byte[] array, ushort _dev_addr)
            {
                // The raw bytes are kept whole because Equals compares logs by these bytes, not by
                // the parsed fields.
                data = new byte[array.Length];
                // Copy the data 
                Array.Copy(array, data, array.Length);
                int pos = 0;

                // Parsing log data structure from device
                byte[] buf = new byte[9];
                // The row layout is a 9-byte sCP56 time, 1 length byte, 32 message bytes, 4
                // parameter bytes and 1 type byte, 47 bytes in all. Shorter input throws from
                // Array.Copy or from the final index; any bytes past 47 are ignored here but still
                // count in Equals.
                Array.Copy(array, buf, 9);
                dev_logs_struct.time = (sCP56)CommonUtils.MarshallArrayToStruct(buf, typeof(sCP56));
                pos += 9;

                dev_logs_struct.len = array[pos++];

                dev_logs_struct.message = new char[Log_num_message];
                // Array.Copy widens each byte into one char of the same numeric value, so the
                // message is not decoded as any multi-byte text encoding.
                Array.Copy(array, pos, dev_logs_struct.message, 0, Log_num_message);
                pos += Log_num_message;

                dev_logs_struct.par = new byte[Log_num_par_byte];
                Array.Copy(array, pos, dev_logs_struct.par, 0, Log_num_par_byte);
                pos += Log_num_par_byte;

                // Any byte value is accepted; values outside the enum's members fall to the
                // default branch of GetParam.
                dev_logs_struct.par_type = (t_par_type) array[pos];

                dev_addr = _dev_addr;
            }

            /// <summary>
            /// Returns log data log parameter value from bytes. 
            /// Is used to avoid problems in a field representation. Because the error is possible in class constructor, where "par_type".
            /// </summary>
            /// <returns>
            /// String value in a correct form corresponding to log data parameter type (par_type).
            /// </returns>
            public string GetParam()
            {
                // NONE and unknown types return a single space rather than an empty string.
                string ret = " ";

                switch (dev_logs_struct.par_type)
                {
                    case t_par_type.NONE:
                    {
                        break;
                    }
                    case t_par_type.HEX:
                    {
                        // The 4 parameter bytes are read in the machine's byte order; on a
                        // little-endian machine bytes 10 00 00 00 give "0x10", and a negative
                        // value prints in two's complement, such as "0xFFFFFFFF".
                        Int32 val = BitConverter.ToInt32(dev_logs_struct.par, 0);
                        ret = "0x" + val.ToString("X");
                        break;
                    }
                    case t_par_type.DEC:
                    {
                        ret = BitConverter.ToInt32(dev_logs_struct.par, 0).ToString();
                        break;
                    }
                    case t_par_type.FLOAT:
                    {
                        // Formatted with the current culture, so the decimal separator depends on
                        // the machine's settings.
                        ret = BitConverter.ToSingle(dev_logs_struct.par, 0).ToString();
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }

                return ret;
            }

            /// <summary>
            /// Method for comparison one log (class) with another.
            /// </summary>
            /// <param name="other"> Other log (class) to compare.</param>
            /// <returns> True, if logs are equal. False, if logs are not equal.</returns>
            public bool Equals(t_dev_logs_class other)
            {
                // Null gives false and the same instance gives true; otherwise the runtime types
                // must match exactly, so a subclass instance never equals a base one.
                if (other == null)
                    return false;

                if (object.ReferenceEquals(this, other))
                    return true;

                if (this.GetType() != other.GetType())
                    return false;

                // Equality rests on the raw row bytes alone, so dev_addr is not compared.
                if (ArraysEqual(this.data, other.data))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Method for comparison two arrays each others.
            /// </summary>
            /// <param name="array1"> First array to compare.</param>
            /// <param name="array2"> Second array to compare.</param>
            /// <returns> True, if arrays are equal. False, if arrays are not equal.</returns>
            private bool ArraysEqual(byte[] array1, byte[] array2)
            {
                // Lengths are compared first, so arrays of different length are unequal without
                // scanning; otherwise the scan stops at the first differing byte.
                bool isEqual = true;

                if (array1.Length != array2.Length)
                {
                    isEqual = false;

                    return isEqual;
                }

                for (int i = 0; i < array1.Length; ++i)
                {
                    if (array1[i] != array2[i])
                    {
                        isEqual = false;
                        break;
                    }

                }

                return isEqual;
            }
        }

        #endregion Logs

        #region Version

        /// <summary>
        /// Holds a four-part firmware version and a three-part version plus a build byte. Both are
        /// packed into integers so that comparing the integers orders versions part by part.
        /// </summary>
        public class FirmwareVersion
        {
            /// <summary>
            /// Assigned only inside the constructors; false means some fields may hold values from
            /// before the failure.
            /// </summary>
            public bool IsParsed { get; } = false;

            /// <summary>
            /// Binary layout: four uint16 parts, three bytes, one build byte, 12 bytes in all. A
            /// read that fails partway leaves the earlier fields replaced and IsParsed false.
            /// </summary>
            public FirmwareVersion(byte[] data)
            {
                try
                {
                    using (var memStream = new MemoryStream(data))
                    {
                        FwVerBytes = MemStreamUtils.MemStreamReadUint16Arr(memStream, 4);
                        OffFwVerBytes = MemStreamUtils.MemStreamReadByteArr(memStream, 3);
                        BuildFolder = MemStreamUtils.MemStreamReadByte(memStream);
                    }

                    IsParsed = true;
                }
                catch (Exception)
                {
                    IsParsed = false;
                }
            }

            public FirmwareVersion(string ver)
            {
                try
                {
                    string[] str = ver.Split('-', '.', '/');
                    // The arrays already exist here because field initializers run before the
                    // constructor body.
                    OffFwVerBytes[0] = byte.Parse(str[0]);
                    OffFwVerBytes[1] = byte.Parse(str[1]);
                    OffFwVerBytes[2] = byte.Parse(str[2]);
                    FwVerBytes[0] = UInt16.Parse(str[3]);
                    FwVerBytes[1] = UInt16.Parse(str[4]);
                    FwVerBytes[2] = UInt16.Parse(str[5]);
                    FwVerBytes[3] = UInt16.Parse(str[6]);
                    BuildFolder = byte.Parse(str[7]);

                    IsParsed = true;
                }
                catch (Exception)
                {
                    IsParsed = false;
                }
            }

            public string FWstring
            {
                get { return FwVerBytes[0].ToString() + "." + FwVerBytes[1].ToString() + "." + FwVerBytes[2].ToString() + "." + FwVerBytes[3].ToString(); }
            }

            public string OffFWstring
            {
                // The three-byte version joined with dots, for example "1.2.3".
                get { return OffFwVerBytes[0].ToString() + "." + OffFwVerBytes[1].ToString() + "." + OffFwVerBytes[2].ToString(); }
            }

            public string BuildFolderString
            {
                get { return BuildFolder.ToString(); }
            }

            // 0..15 patch
            // 16..31 minor
            // 32..47 major
            // 48..63 reserved
            public UInt64 FwVer
            {
                // Index 0 goes into the top 16 bits and index 3 into the bottom 16, so parts
                // 4,5,6,7 give 0x0004000500060007, and numeric order matches part-by-part order.
                get { return ((((UInt64)FwVerBytes[0]) << 48) + (((UInt64)FwVerBytes[1]) << 32) + (((UInt64)FwVerBytes[2]) << 16) + (FwVerBytes[3])); }
            }
            public UInt32 OffFwVer
            {
                // Three bytes packed into 24 bits with index 0 highest: 1,2,3 gives 0x010203, or
                // 66051.
                get { return (((UInt32)OffFwVerBytes[0]) << 16) + (((UInt32)OffFwVerBytes[1]) << 8) + (OffFwVerBytes[2]); }
            }

            private UInt16[] FwVerBytes = new UInt16[4];
            private byte[] OffFwVerBytes = new byte[3];
            private byte BuildFolder;

            /// <summary>
            /// Compares two firmware versions of the device.
            /// </summary>
            /// <param name="version"> Instance of the FirmwareVersion class.</param>
            /// <returns>
            /// Returns 1, if first firmware version is newer than the second.
            /// Returns -1, if first firmware version is older than the second.
            /// Returns 0, if firmware versions are the same.
            /// </returns>
            public Int32 CompareFirmwareVer(FirmwareVersion version)
            {
                if (this.OffFwVer > version.OffFwVer)
                {
                    return 1;
                }
                else if (this.OffFwVer == version.OffFwVer)
                {
                    if (this.FwVer > version.FwVer)
                    {
                        return 1;
                    }
                    else if (this.FwVer == version.FwVer)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                    return -1;
            }

            /// <summary>
            /// Compares two firmware versions of the device.
            /// </summary>
            /// <param name="fwstr"> Firmware version string to compare with.</param>
            /// <returns>
            /// Returns 1, if first firmware version is newer than the second.
            /// Returns -1, if first firmware version is older than the second.
            /// Returns 0, if firmware versions are the same.
            /// </returns>
            public Int32 CompareFirmwareVer(string fwstr)
            {
                // The argument is parsed with the string constructor and its IsParsed is not
                // consulted, so parts it could not read compare as zero. The ordering that follows
                // is the same as in the other overload.
                FirmwareVersion fwVersion = new FirmwareVersion(fwstr);

                if (this.OffFwVer > fwVersion.OffFwVer)
                {
                    return 1;
                }
                else if (this.OffFwVer == fwVersion.OffFwVer)
                {
                    if (this.FwVer > fwVersion.FwVer)
                    {
                        return 1;
                    }
                    else if (this.FwVer == fwVersion.FwVer)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                    return -1;
            }
        }

        /// <summary>
        /// Hardware version made of a uint16 rendition and a byte version, filled either from 3
        /// binary bytes or through the string setters.
        /// </summary>
        public class HardwareVersion
        {
            public bool IsParsed { get; } = false;

            /// <summary>
            /// Set only by the string setters and false until one of them has run.
            /// </summary>
            public bool IsHardwareVersionSetCorrect { get; private set; }
            public bool IsHardwareRenditionSetCorrect { get; private set; }

            public UInt16 HWRendition;
            public byte HWVersion;

            public string HWVersionString
            {
                get { return HWVersion.ToString(); }
                // A failed TryParse writes 0 into HWVersion, so an invalid string such as "300"
                // clears the value as well as setting the flag to false.
                set { IsHardwareVersionSetCorrect = byte.TryParse(value, out HWVersion); }
            }

            public string HWRenditionString
            {
                get { return HWRendition.ToString(); }
                // Same rule as the version setter, with a uint16 range: "70000" fails, stores 0
                // and sets the flag to false.
                set { IsHardwareRenditionSetCorrect = UInt16.TryParse(value, out HWRendition); }
            }

            /// <summary>
            /// For building a value through the string setters; IsParsed stays false on this path.
            /// </summary>
            public HardwareVersion()
            {
            }

            public HardwareVersion(byte[] data)
            {
                try
                {
                    using (var memStream = new MemoryStream(data))
                    {
                        // The rendition comes first as two bytes, followed by one version byte; a
                        // shorter input throws, and the catch sets IsParsed to false.
                        HWRendition = MemStreamUtils.MemStreamReadUInt16(memStream);
                        HWVersion = MemStreamUtils.MemStreamReadByte(memStream);
                    }

                    IsParsed = true;
                }
                catch (Exception)
                {
                    IsParsed = false;
                }
            }
        }

        public partial class SupportedLinkVersion
        {
            public string LinkVerString
            {
                // Joins the first three entries of LinkVerBytes with dots; entries 2, 0, 1 give
                // "2.0.1".
                get { return LinkVerBytes[0].ToString() + "." + LinkVerBytes[1].ToString() + "." + LinkVerBytes[2].ToString(); }
            }
        }

        #endregion Version
    }
}
