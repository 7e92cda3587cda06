/*
 * Holds a t_server61850_keys_state object in the base Data field and exposes its two key arrays
 * (CMD_inputKey, CMD_outputKey) and two single-byte keys through properties gated by Version. A
 * record gets in through the record constructor, TryParse on a raw buffer whose length must equal
 * the marshalled record size, or TryDeserialize from an XML file. The record constructor, a
 * successful TryParse and a successful TryDeserialize each set Version to _v1. Until then the
 * getters return zeros or fresh zero arrays, and the setters do nothing. DeepCopy clones the
 * wrapper and its record, and throws if the copy still shares the CMD_inputKey array with the
 * original.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using CommClassLib.Utils;
namespace CommClassLib.Device
{
    public class Controller_61850_Keys_Settings : Controller_61850_Settings
    {
        /// <summary>
        /// _none means no accepted record is held yet; _v1 lets every accessor cast Data to
        /// t_server61850_keys_state.
        /// </summary>
        private enum _settings_type
        {
            _none,
            _v1
        }
        /// <summary>
        /// Set does not change this field, so storing a record through Set alone leaves the
        /// accessors returning defaults.
        /// </summary>
        private _settings_type Version = _settings_type._none;
        /// <summary>
        /// Chaining to the parameterless constructor sets settings_type even when parsing fails; on
        /// failure Version stays _none.
        /// </summary>
        public Controller_61850_Keys_Settings(byte[] data) : this()
        {
            TryParse(data);
        }
        public Controller_61850_Keys_Settings()
        {
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_KEYS_STATE;
        }
        /// <summary>
        /// Accepts the record as given, with no size or content check, and marks it _v1.
        /// </summary>
        public Controller_61850_Keys_Settings(Device_t.t_server61850_keys_state _settings) : this()
        {
            Data = _settings;
            Version = _settings_type._v1;
        }
        public override bool TryParse(byte[] data)
        {
            bool ret = false;
            if (data != null)
            {
                // This first marshal only serves to learn the record size through Marshal.SizeOf.
                // The length must match exactly: a buffer one byte shorter or longer is rejected,
                // and Data and Version keep their previous values.
                Device_t.t_server61850_keys_state _tmpData = (Device_t.t_server61850_keys_state)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_keys_state));
                int size = Marshal.SizeOf(_tmpData);
                if (data.Length == size)
                {
                    // A second marshal builds the object that is stored; _tmpData is not kept.
                    Data = (Device_t.t_server61850_keys_state)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_keys_state));
                    Version = _settings_type._v1;
                    ret = true;
                }
            }
            return ret;
        }
        public override bool TryDeserialize(string filename, string name, string globalval)
        {
            bool ret = false;
            XmlSerializer Ser = new XmlSerializer(typeof(Device_t.t_server61850_keys_state), new XmlRootAttribute(name));
            using (XmlReader reader = XmlReader.Create(filename))
            {
                // When globalval is non-empty, the reader moves through subdev_type elements until
                // one's text equals globalval. ReadElementContentAsString consumes that element,
                // so the search for name starts just after the matching one. If none matches, the
                // loop runs to the end of the file, the lookup for name fails, and the method
                // returns false.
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
                        // Data is replaced before the check. A record that fails isNotNull still
                        // overwrites Data, while Version keeps whatever value it had.
                        Set((Device_t.t_server61850_keys_state)Ser.Deserialize(reader.ReadSubtree()));
                        if (((Device_t.t_server61850_keys_state)Data).isNotNull())
                        {
                            Version = _settings_type._v1;
                            ret = true;
                        }
                    }
                }
            }
            return ret;
        }
        public void Set(Device_t.t_server61850_keys_state _publisher)
        {
            Data = _publisher;
        }
        public override object Get()
        {
            return Data;
        }
        public byte[] CMD_inputKey
        {
            // With Version _none, each call returns a new zero-filled 64-byte array that is not
            // stored, so writes into it are lost.
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_server61850_keys_state)Data).CMD_inputKey;
                else
                    return new byte[64];
            }
            set
            {
                // With Version _none, the assigned value is discarded without error.
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_server61850_keys_state).CMD_inputKey = value;
                }
            }
        }
        public byte[] CMD_outputKey
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_server61850_keys_state)Data).CMD_outputKey;
                else
                    return new byte[64];
            }
            set
            {
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_server61850_keys_state).CMD_outputKey = value;
                }
            }
        }
        public byte TSAC_inputKey
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_server61850_keys_state)Data).TSAC_inputKey;
                else
                    return 0;
            }
            set
            {
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_server61850_keys_state).TSAC_inputKey = value;
                }
            }
        }
        public byte RSAC_outputKey
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_server61850_keys_state)Data).RSAC_outputKey;
                else
                    return 0;
            }
            set
            {
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_server61850_keys_state).RSAC_outputKey = value;
                }
            }
        }
        /// <summary>
        /// With Version _none this returns false without touching Data; otherwise it returns the
        /// record's own isNotNull result.
        /// </summary>
        public override bool IsNotNull()
        {
            if (Version != _settings_type._none)
            {
                return ((Device_t.t_server61850_keys_state)Data).isNotNull();
            }
            return false;
        }
        public override object DeepCopy()
        {
            // MemberwiseClone copies only the Data reference, so without the next step the clone
            // and the original would share one record.
            Controller_61850_Keys_Settings obj = (Controller_61850_Keys_Settings)this.MemberwiseClone();
            if (Version != _settings_type._none)
            {
                obj.Data = (Data as Device_t.t_server61850_keys_state).DeepCopy();
            }

            int count = 0;
            if ((object)obj.RSAC_outputKey == (object)this.RSAC_outputKey)
            {
                count++;
            }
            // Throws ArgumentException if the cloned record's CMD_inputKey is the same array
            // object as the original's. With Version _none, each side's getter creates a new
            // array, so the references differ and nothing is thrown.
            if (obj.CMD_inputKey == this.CMD_inputKey)
            {
                count++;
            }

            if (count > 0)
                throw new System.ArgumentException("Equal links", "Controller_61850_Keys_Settings");
            return obj;
        }
    }
}
