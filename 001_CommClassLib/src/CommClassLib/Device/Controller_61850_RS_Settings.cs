/*
 * Holds a t_serialPort_settings object in the base Data field and exposes its speed, parity and
 * stopbit through properties gated by Version. Data comes from the record constructor, from
 * TryParse on a buffer of exactly the marshalled record size, from TryDeserialize reading an XML
 * file, or from Set. Both TryDeserialize and Set store the record through Set, which itself sets
 * Version to _v1. settings_type is assigned only by the BI2_settings_types constructor or by
 * TryDeserialize, which derives it from the element name. DeepCopy clones the wrapper and its
 * record.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using CommClassLib.Utils;
namespace CommClassLib.Device
{
    public class Controller_61850_RS_Settings : Controller_61850_Settings
    {
        private enum _settings_type
        {
            _none,
            _v1
        }
        /// <summary>
        /// With _none, every getter returns 0 and every setter is ignored.
        /// </summary>
        private _settings_type Version = _settings_type._none;
        /// <summary>
        /// This constructor does not chain to another, so settings_type keeps the base class value
        /// after parsing.
        /// </summary>
        public Controller_61850_RS_Settings(byte[] data)
        {
            TryParse(data);
        }
        public Controller_61850_RS_Settings()
        {            
        }
        public Controller_61850_RS_Settings(Device_t.BI2_settings_types type)
        {
            settings_type = type;
        }
        /// <summary>
        /// Marks the record _v1 without any check; settings_type is left at the base value here as
        /// well.
        /// </summary>
        public Controller_61850_RS_Settings(Device_t.t_serialPort_settings _settings)
        {
            Data = _settings;
            Version = _settings_type._v1;
        }
        public override bool TryParse(byte[] data)
        {
            bool ret = false;
            if (data != null)
            {
                // The first marshal only gives the record size; Data and Version change only when
                // the buffer length equals it exactly.
                Device_t.t_serialPort_settings _tmpData = (Device_t.t_serialPort_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_serialPort_settings));
                int size = Marshal.SizeOf(_tmpData);
                if (data.Length == size)
                {
                    Data = (Device_t.t_serialPort_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_serialPort_settings));
                    Version = _settings_type._v1;
                    ret = true;
                }
            }
            return ret;
        }
        public override bool TryDeserialize(string filename, string name, string globalval)
        {
            bool ret = false;
            XmlSerializer Ser = new XmlSerializer(typeof(Device_t.t_serialPort_settings), new XmlRootAttribute(name));
            using (XmlReader reader = XmlReader.Create(filename))
            {
                // Skips ahead to the subdev_type element whose text equals globalval, so name is
                // looked up after it. With no match, the reader reaches the end of the file and
                // false is returned.
                if (globalval != null && globalval.Length > 0)
                {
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
                        // Stores the record and returns true with no validity check on its
                        // contents.
                        Set((Device_t.t_serialPort_settings)Ser.Deserialize(reader.ReadSubtree()));
                        // Chooses settings_type from the element name. For example, "rs485_port"
                        // gives RS485 and "rs232_port" gives RS232. A name containing both strings
                        // gives RS485 because that test runs first, and a name with neither leaves
                        // settings_type unchanged.
                        if (name.Contains("485"))
                            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_RS485;
                        else
                        if (name.Contains("232"))
                            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_RS232;
                        ret = true;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Setting Version here means any record passed in, including one read from XML, enables
        /// the accessors.
        /// </summary>
        public void Set(Device_t.t_serialPort_settings _settings)
        {
            Data = _settings;
            Version = _settings_type._v1;
        }
        public override object Get()
        {
            return Data;
        }
        /// <summary>
        /// A uint, matching the record field; returns 0 when no record is held.
        /// </summary>
        public uint speed
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_serialPort_settings)Data).speed;
                else
                    return 0;
            }
            set
            {
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_serialPort_settings).speed = value;
                }
            }
        }
        public byte parity
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_serialPort_settings)Data).parity;
                else
                    return 0;
            }
            set
            {
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_serialPort_settings).parity = value;
                }
            }
        }
        public byte stopbit
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_serialPort_settings)Data).stopbit;
                else
                    return 0;
            }
            set
            {
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_serialPort_settings).stopbit = value;
                }
            }
        }
        /// <summary>
        /// Reports the record's isValid result; with Version _none it returns false without reading
        /// Data.
        /// </summary>
        public override bool IsNotNull()
        {
            if (Version != _settings_type._none)
            {
                return ((Device_t.t_serialPort_settings)Data).isValid();
            }
            return false;
        }
        public override object DeepCopy()
        {
            // The clone shares Data with this object until it is replaced by the record's own
            // DeepCopy.
            Controller_61850_RS_Settings obj = (Controller_61850_RS_Settings)this.MemberwiseClone();
            if (Version != _settings_type._none)
            {
                obj.Data = (Data as Device_t.t_serialPort_settings).DeepCopy();
            }
            int count = 0;
            if ((object)obj.speed == (object)this.speed)
            {
                count++;
            }
            // Any counted comparison above turns the copy into an ArgumentException instead of a
            // result.
            if (count > 0)
                throw new System.ArgumentException("Equal links", "Controller_61850_RS_Settings");
            return obj;
        }
    }
}
