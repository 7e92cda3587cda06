/*
 * Holds a t_nmea_settings object in the base Data field and exposes its timezone, pps_settings and
 * timeout_sec through properties gated by Version. The record comes from the record constructor,
 * TryParse on a raw buffer of exactly the marshalled record size, or TryDeserialize from an XML
 * file. The record constructor, a successful TryParse and a TryDeserialize whose record passes
 * isValid each set Version to _v1. Before that, getters return 0 and setters ignore their value.
 * Acceptance and IsNotNull both rely on the record's isValid check. DeepCopy replaces the cloned
 * wrapper's record with a deep copy.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using CommClassLib.Utils;
namespace CommClassLib.Device
{
    public class Controller_61850_NMEA_Settings : Controller_61850_Settings
    {
        private enum _settings_type
        {
            _none,
            _v1
        }
        /// <summary>
        /// _none makes every property fall back to 0; only _v1 lets Data be cast to
        /// t_nmea_settings.
        /// </summary>
        private _settings_type Version = _settings_type._none;
        /// <summary>
        /// Runs the parameterless constructor first, so settings_type is SETTINGS_TYPE_NMEA even if
        /// the buffer is rejected.
        /// </summary>
        public Controller_61850_NMEA_Settings(byte[] data) : this()
        {
            TryParse(data);
        }
        public Controller_61850_NMEA_Settings()
        {
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_NMEA;
        }
        public Controller_61850_NMEA_Settings(Device_t.t_nmea_settings _settings) : this()
        {
            Data = _settings;
            Version = _settings_type._v1;
        }
        public override bool TryParse(byte[] data)
        {
            bool ret = false;
            if (data != null)
            {
                // Marshals once just to get the record size. Data is set only when the buffer
                // length equals that size; otherwise the method returns false and leaves the state
                // unchanged.
                Device_t.t_nmea_settings _tmpData = (Device_t.t_nmea_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_nmea_settings));
                int size = Marshal.SizeOf(_tmpData);
                if (data.Length == size)
                {
                    Data = (Device_t.t_nmea_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_nmea_settings));
                    Version = _settings_type._v1;
                    ret = true;
                }
            }
            return ret;
        }
        public override bool TryDeserialize(string filename, string name, string globalval)
        {
            bool ret = false;
            XmlSerializer Ser = new XmlSerializer(typeof(Device_t.t_nmea_settings), new XmlRootAttribute(name));
            using (XmlReader reader = XmlReader.Create(filename))
            {
                if (globalval != null && globalval.Length > 0)
                {
                    // Advances past subdev_type elements until one's text equals globalval, so the
                    // name lookup that follows begins after the matching element. With no match,
                    // the reader reaches the end and the method returns false.
                    while (reader.ReadToFollowing("subdev_type"))
                    {
                        if (reader.ReadElementContentAsString("subdev_type", "") == globalval)
                            break;
                    }
                }
                if (reader.ReadToFollowing(name))
                {
                    if (Ser.CanDeserialize(reader.ReadSubtree()))
                    {
                        Set((Device_t.t_nmea_settings)Ser.Deserialize(reader.ReadSubtree()));
                        // A record that fails isValid has already replaced Data through Set, but
                        // Version is left as it was and false is returned.
                        if (((Device_t.t_nmea_settings)Data).isValid())
                        {
                            Version = _settings_type._v1;
                            ret = true;
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Stores the record without changing Version.
        /// </summary>
        public void Set(Device_t.t_nmea_settings _settings)
        {
            Data = _settings;
        }
        public override object Get()
        {
            return Data;
        }
        /// <summary>
        /// The XmlElement name applies when this object is itself XML-serialized; the getter reads
        /// the record field only under _v1.
        /// </summary>
        [XmlElement(ElementName = "timezone")]
        public byte Timezone
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_nmea_settings)Data).timezone;
                else
                    return 0;
            }
            set
            {
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_nmea_settings).timezone = value;
                }
            }
        }
        [XmlElement(ElementName = "pps_settings")]
        public byte PPS_settings
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_nmea_settings)Data).pps_settings;
                else
                    return 0;
            }
            set
            {
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_nmea_settings).pps_settings = value;
                }
            }
        }
        /// <summary>
        /// A ushort like the record field, so values up to 65535 pass through unchanged.
        /// </summary>
        [XmlElement(ElementName = "timeout_sec")]
        public ushort Timeout_sec
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_nmea_settings)Data).timeout_sec;
                else
                    return 0;
            }
            set
            {
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_nmea_settings).timeout_sec = value;
                }
            }
        }
        /// <summary>
        /// Reports the record's isValid result, not a null test; with no accepted record it returns
        /// false.
        /// </summary>
        public override bool IsNotNull()
        {
            if (Version != _settings_type._none)
            {
                return ((Device_t.t_nmea_settings)Data).isValid();
            }
            return false;
        }

        public override object DeepCopy()
        {
            // The clone initially shares Data with this object; for any non-_none Version, Data is
            // swapped for the record's DeepCopy.
            Controller_61850_NMEA_Settings obj = (Controller_61850_NMEA_Settings)this.MemberwiseClone();
            if (Version != _settings_type._none)
            {
                obj.Data = (Data as Device_t.t_nmea_settings).DeepCopy();
            }
            int count = 0;
            if ((object)obj.PPS_settings == (object)this.PPS_settings)
            {
                count++;
            }
            // Any counted comparison above makes DeepCopy throw ArgumentException instead of
            // returning the copy.
            if (count > 0)
                throw new System.ArgumentException("Equal links", "Controller_61850_NMEA_Settings");
            return obj;
        }
    }
}
