/*
 * Holds a t_server61850_virtual_outs_settings object in the base Data field and exposes its
 * timeout_on and timeout_off arrays through properties gated by Version. A record comes from the
 * record constructor, TryParse on a buffer of exactly the marshalled record size, or
 * TryDeserialize from an XML file. The record constructor, a successful TryParse and a
 * TryDeserialize whose record passes isNotNull each set Version to _v1. Before that, the getters
 * return fresh 64-element zero arrays and the setters do nothing. DeepCopy clones the wrapper with
 * a deep copy of the record, and throws if timeout_on is still shared.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using CommClassLib.Utils;
namespace CommClassLib.Device
{
    public class Controller_61850_VirtualOuts_Settings : Controller_61850_Settings
    {
        private enum _settings_type
        {
            _none,
            _v1
        }
        /// <summary>
        /// Starts as _none, so an instance built without a record reports IsNotNull false.
        /// </summary>
        private _settings_type Version = _settings_type._none;
        /// <summary>
        /// Chains to the parameterless constructor so settings_type is
        /// SETTINGS_TYPE_VIRTUAL_OUTPUTS whatever TryParse returns.
        /// </summary>
        public Controller_61850_VirtualOuts_Settings(byte[] data) : this()
        {
            TryParse(data);
        }
        public Controller_61850_VirtualOuts_Settings()
        {
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_VIRTUAL_OUTPUTS;
        }
        public Controller_61850_VirtualOuts_Settings(Device_t.t_server61850_virtual_outs_settings _settings) : this()
        {
            Data = _settings;
            Version = _settings_type._v1;
        }
        public override bool TryParse(byte[] data)
        {
            bool ret = false;
            if (data != null)
            {
                // Marshals once to measure the record; Data and Version are replaced only on an
                // exact length match, otherwise the call returns false.
                Device_t.t_server61850_virtual_outs_settings _tmpData = (Device_t.t_server61850_virtual_outs_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_virtual_outs_settings));
                int size = Marshal.SizeOf(_tmpData);
                if (data.Length == size)
                {
                    Data = (Device_t.t_server61850_virtual_outs_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_virtual_outs_settings));
                    Version = _settings_type._v1;
                    ret = true;
                }
            }
            return ret;
        }
        public override bool TryDeserialize(string filename, string name, string globalval)
        {
            bool ret = false;
            XmlSerializer Ser = new XmlSerializer(typeof(Device_t.t_server61850_virtual_outs_settings), new XmlRootAttribute(name));
            using (XmlReader reader = XmlReader.Create(filename))
            {
                // Scans subdev_type elements for text equal to globalval, so the element named
                // name is taken from after that match. An unmatched globalval leaves the reader at
                // the end and the method returns false.
                if (globalval != null && globalval.Length>0)
                {
                    while(reader.ReadToFollowing("subdev_type"))
                    {
                        if (reader.ReadElementContentAsString("subdev_type", "") == globalval)
                            break;
                    }
                }
                if (reader.ReadToFollowing(name))
                {
                    if (Ser.CanDeserialize(reader.ReadSubtree()))
                    {
                        Set((Device_t.t_server61850_virtual_outs_settings)Ser.Deserialize(reader.ReadSubtree()));
                        // Data has already been overwritten by Set at this point; a record failing
                        // isNotNull keeps Version unchanged and returns false.
                        if (((Device_t.t_server61850_virtual_outs_settings)Data).isNotNull())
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
        /// Does not set Version, so a record stored only through Set stays hidden behind default
        /// values.
        /// </summary>
        public void Set(Device_t.t_server61850_virtual_outs_settings _publisher)
        {
            Data = _publisher;
        }
        public override object Get()
        {
            return Data;
        }
        /// <summary>
        /// With Version _none, each read gives a new zero-filled 64-element array that is not
        /// stored, so changing its elements has no effect.
        /// </summary>
        public ushort[] timeout_on
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_server61850_virtual_outs_settings)Data).timeout_on;
                else
                    return new ushort[64];
            }
            set
            {
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_server61850_virtual_outs_settings).timeout_on = value;
                }
            }
        }
        public ushort[] timeout_off
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_server61850_virtual_outs_settings)Data).timeout_off;
                else
                    return new ushort[64];
            }
            set
            {
                if (Version == _settings_type._v1)
                {
                    (Data as Device_t.t_server61850_virtual_outs_settings).timeout_off = value;
                }
            }
        }
        /// <summary>
        /// Returns the record's isNotNull result when a record has been accepted, otherwise false.
        /// </summary>
        public override bool IsNotNull()
        {
            if(Version!=_settings_type._none)
            {
                return ((Device_t.t_server61850_virtual_outs_settings)Data).isNotNull();
            }
            return false;
        }
        public override object DeepCopy()
        {
            // MemberwiseClone copies the Data reference, so the clone gets its own record from the
            // record's DeepCopy.
            Controller_61850_VirtualOuts_Settings obj = (Controller_61850_VirtualOuts_Settings)this.MemberwiseClone();
            if (Version != _settings_type._none)
            {
                obj.Data = (Data as Device_t.t_server61850_virtual_outs_settings).DeepCopy();
            }
            int count = 0;
            // Throws if the copy's timeout_on is the same array object as the original's. With
            // Version _none, both getters create separate arrays, so no exception is raised.
            if (obj.timeout_on== this.timeout_on)
            {
                count++;
            }
            if(count>0)
                throw new System.ArgumentException("Equal links", "Controller_61850_VirtualOuts_Settings");
            return obj;
        }
    }
}
