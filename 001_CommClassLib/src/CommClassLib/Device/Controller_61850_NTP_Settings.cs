/*
 * Holds NTP settings in one of two record layouts, t_ntp_settings or t_ntp_settings_v1. The value
 * in ch records which layout Data currently holds: 2 for t_ntp_settings, 1 for t_ntp_settings_v1,
 * 0 for neither. TryParse picks the layout from the buffer length, testing t_ntp_settings first.
 * Each property casts Data according to ch, so ch and the runtime type of Data must be kept in
 * agreement. The reserve address exists only in t_ntp_settings, and the v1 layout exposes it as
 * zeros. DeepCopy deep-copies whichever layout is held.
 */
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using CommClassLib.Utils;
namespace CommClassLib.Device
{
    public class Controller_61850_NTP_Settings : Controller_61850_Settings
    {
        private enum _ntp_type
        {
            _none,
            _v1,
            _v2
        }
        /// <summary>
        /// Registers both record types in the base VersionClasses list in the order t_ntp_settings,
        /// then t_ntp_settings_v1, and starts with ch 0 so every accessor falls back to defaults.
        /// </summary>
        public Controller_61850_NTP_Settings()
        {
            VersionClasses.Add(typeof(Device_t.t_ntp_settings));
            VersionClasses.Add(typeof(Device_t.t_ntp_settings_v1));
            ch = 0;
            settings_type= Device_t.BI2_settings_types.SETTINGS_TYPE_NTP;
        }
        public Controller_61850_NTP_Settings(byte[] data) : this()
        {
            TryParse(data);
        }
        /// <summary>
        /// A t_ntp_settings record pairs with ch 2. The constructor below pairs the v1 record with
        /// ch 1.
        /// </summary>
        public Controller_61850_NTP_Settings(Device_t.t_ntp_settings _sett) : this()
        {
            Data = _sett;
            ch = 2;
        }
        public Controller_61850_NTP_Settings(Device_t.t_ntp_settings_v1 _sett) : this()
        {
            Data = _sett;
            ch = 1;
        }
        public override bool TryParse(byte[] data)
        {
            bool ret = false;
            if (data != null)
            {
                // Tries the t_ntp_settings layout first: if the buffer length equals its
                // marshalled size, Data becomes that record and ch becomes 2. Otherwise the buffer
                // is marshalled as t_ntp_settings_v1 and compared against that size, giving ch 1.
                // A buffer matching neither size returns false and leaves Data and ch unchanged.
                Device_t.t_ntp_settings _tmpData = (Device_t.t_ntp_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_ntp_settings));
                int size = Marshal.SizeOf(_tmpData);
                if (data.Length == size)
                {
                    Data = (Device_t.t_ntp_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_ntp_settings));
                    ch = 2;
                    ret = true;
                }
                else
                {
                    Device_t.t_ntp_settings_v1 _tmpData_v1 = (Device_t.t_ntp_settings_v1)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_ntp_settings_v1));
                    size = Marshal.SizeOf(_tmpData_v1);
                    if (data.Length == size)
                    {
                        Data = (Device_t.t_ntp_settings_v1)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_ntp_settings_v1));
                        ch = 1;
                        ret = true;
                    }
                }
            }
            return ret;
        }
        public override object Get()
        {
            return Data;
        }

        /// <summary>
        /// Both layouts carry ntp_ip_addr, so this reads from whichever one ch selects. With ch 0
        /// it returns a new zero-filled 6-byte array that is not stored.
        /// </summary>
        [XmlElement(ElementName = "ntp_ip_addr")]
        public byte[] IP_addr1
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_ntp_settings)Data).ntp_ip_addr;
                }
                else if (ch == 1)
                {
                    return ((Device_t.t_ntp_settings_v1)Data).ntp_ip_addr;
                }
                return new byte[6];
            }
            set
            {
                // The two ifs are separate, but ch holds one value, so at most one branch runs;
                // with ch 0 the value is dropped.
                if (ch == 2)
                {                 
                    (Data as Device_t.t_ntp_settings).ntp_ip_addr = value;
                }
                if (ch == 1)
                {
                    (Data as Device_t.t_ntp_settings_v1).ntp_ip_addr = value;
                }
            }
        }

        /// <summary>
        /// Only the ch 2 layout has ntp_ip_addr_reserve. Under ch 1 the getter returns a fresh
        /// 6-byte zero array and the setter discards its value.
        /// </summary>
        [XmlElement(ElementName = "ntp_ip_addr_reserve")]
        public byte[] IP_addr2
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_ntp_settings)Data).ntp_ip_addr_reserve;
                }
                return new byte[6];
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_ntp_settings).ntp_ip_addr_reserve = value;
                }
            }
        }
        /// <summary>
        /// Present in both layouts; returns 0 when ch is 0.
        /// </summary>
        [XmlElement(ElementName = "ntp_updtIntervalSec")]
        public uint UpdtIntervalSec
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_ntp_settings)Data).ntp_updtIntervalSec;
                }
                else if (ch == 1)
                {
                    return ((Device_t.t_ntp_settings_v1)Data).ntp_updtIntervalSec;
                }
                return 0;
            }
            set
            {
                if (ch == 2)
                {                    
                    (Data as Device_t.t_ntp_settings).ntp_updtIntervalSec = value;
                }
                if (ch == 1)
                {
                    (Data as Device_t.t_ntp_settings_v1).ntp_updtIntervalSec = value;
                }
            }
        }
        /// <summary>
        /// Present in both layouts; returns 0 when ch is 0.
        /// </summary>
        [XmlElement(ElementName = "timezone")]
        public byte Timezone
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_ntp_settings)Data).timezone;
                }
                else if (ch == 1)
                {
                    return ((Device_t.t_ntp_settings_v1)Data).timezone;
                }
                return 0;
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_ntp_settings).timezone = value;
                }
                if (ch == 1)
                {
                    (Data as Device_t.t_ntp_settings_v1).timezone = value;
                }
            }
        }
        /// <summary>
        /// Dispatches to the isNotNull of whichever record type ch names. A ch of 0, or any value
        /// other than 1 or 2, yields false.
        /// </summary>
        public override bool IsNotNull()
        {
            bool ret = false;
            if (ch != 0)
            {
                if (ch == 2)
                {
                    Device_t.t_ntp_settings _tmpData = (Device_t.t_ntp_settings)Data;
                    return _tmpData.isNotNull();
                }
                else if (ch == 1)
                {
                    Device_t.t_ntp_settings_v1 _tmpData = (Device_t.t_ntp_settings_v1)Data;
                    return _tmpData.isNotNull();
                }
            }
            return ret;
        }
        public override object DeepCopy()
        {
            // The clone starts out sharing Data with this object, so the record is replaced by a
            // deep copy of the matching layout.
            Controller_61850_NTP_Settings obj = (Controller_61850_NTP_Settings)this.MemberwiseClone();
            if (ch != 0)
            {
                if (ch == 2)
                {
                    obj.Data = (Data as Device_t.t_ntp_settings).DeepCopy();
                }
                else if (ch == 1)
                {
                    obj.Data = (Data as Device_t.t_ntp_settings_v1).DeepCopy();
                }
                // Checks run only when ch is nonzero. An exception follows if the copy's
                // ntp_ip_addr is the same array object as the original's, meaning the record's
                // DeepCopy shared it.
                int count = 0;
                if (obj.IP_addr1 == this.IP_addr1)
                {
                    count++;
                }
                if ((object)obj.IP_addr1[0] == (object)this.IP_addr1[0])
                {
                    count++;
                }
                if ((object)obj.Timezone == (object)this.Timezone)
                {
                    count++;
                }
                if (count > 0)
                    throw new System.ArgumentException("Equal links", "Controller_61850_NTP_Settings");
            }            
            return obj;
        }
    }
}
