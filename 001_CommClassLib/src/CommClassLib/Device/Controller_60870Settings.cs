/*
 * Wraps three controller settings records (IEC 104 slave, IEC 101 slave and board network) so each
 * can be filled from a raw byte image or an XML file and then read or edited through XML-named
 * properties. Each class keeps its record in the inherited Data member and a private Version flag
 * that starts as _none and is raised to _v1 once a record has been accepted. While the flag is
 * _none, every property getter returns zero or a zero-filled array and every setter does nothing.
 * TryParse accepts a byte array only when its length equals the marshalled size of the record
 * type, and TryDeserialize looks up an XML element by name, optionally after a matching
 * subdev_type entry. DeepCopy clones the wrapper and, when a record is present, the record as
 * well.
 */
using System;

namespace CommClassLib.Device
{
    /// <summary>
    /// Holds IEC 104 slave settings in Data. Set here leaves Version untouched. A record passed
    /// only to Set therefore shows through the properties only after the record constructor,
    /// TryParse or a successful TryDeserialize has marked the object _v1.
    /// </summary>
    public class Controller_61850_SlaveIEC104_Settings : Controller_61850_Settings
    {
        /// <summary>
        /// Records whether Data holds an accepted record. While it is _none, getters return 0,
        /// setters are ignored and IsNotNull is false.
        /// </summary>
        private enum _settings_type
        {
            _none = 0,
            _v1 = 1,
        }
        /// <summary>
        /// Starts as _none and is only ever raised to _v1 in this class. MemberwiseClone carries it
        /// into copies.
        /// </summary>
        private _settings_type Version = _settings_type._none;
        /// <summary>
        /// Chains to the parameterless constructor first so settings_type is set, then ignores
        /// TryParse's result. A wrongly sized array leaves an object whose Version is still _none.
        /// </summary>
        public Controller_61850_SlaveIEC104_Settings(byte[] data) :
            this()
        {
            TryParse(data);
        }
        public Controller_61850_SlaveIEC104_Settings() :
            base()
        {
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_IEC104;
        }
        /// <summary>
        /// Accepts the given record with no size or content check and marks it _v1, so the
        /// properties use it at once.
        /// </summary>
        public Controller_61850_SlaveIEC104_Settings(Device_t.t_slave60870_104_settings _settings) :
            this()
        {
            Data = _settings;
            Version = _settings_type._v1;
        }
        /// <summary>
        /// Marshals the bytes once only to learn the record type's unmanaged size, and marshals
        /// them again into Data only when the array length matches that size exactly. If the record
        /// marshals to 24 bytes, a 24-byte array sets Data and Version and returns true. An array
        /// of 23 or 25 bytes, or null, returns false and leaves Data and Version as they were.
        /// </summary>
        public override bool TryParse(byte[] data)
        {
            bool ret = false;
            if (data != null)
            {
                Object obj1 = Utils.CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_slave60870_104_settings));
                int size1 = System.Runtime.InteropServices.Marshal.SizeOf(obj1);
                if (data.Length == size1)
                {
                    Data = (Device_t.t_slave60870_104_settings)Utils.CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_slave60870_104_settings));
                    Version = _settings_type._v1;
                    ret = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// Reads the record from the XML element called name, which is also used as the
        /// serializer's root name. Exceptions from opening or parsing the file are not caught here.
        /// </summary>
        public override bool TryDeserialize(string filename, string name, string globalval)
        {
            bool ret = false;
            System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(Device_t.t_slave60870_104_settings), new System.Xml.Serialization.XmlRootAttribute(name));
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(filename))
            {
                // With a non-empty globalval, the reader walks the subdev_type elements until
                // one's text equals globalval, and the first name element after that entry is
                // used. If none matches, the reader runs to the end of the file and the method
                // returns false. With a null or empty globalval, the first name element in the
                // file is taken.
                if (globalval != null && globalval.Length > 0)
                    while (reader.ReadToFollowing("subdev_type"))
                        if (reader.ReadElementContentAsString("subdev_type", "") == globalval)
                            break;
                if (reader.ReadToFollowing(name))
                {
                    // ReadSubtree is called twice on the same element: the first reader goes to
                    // CanDeserialize as a check, and the second goes to Deserialize.
                    if (deserializer.CanDeserialize(reader.ReadSubtree()))
                    {
                        Set((Device_t.t_slave60870_104_settings)deserializer.Deserialize(reader.ReadSubtree()));
                        // Set has already replaced Data but not Version. If the new record fails
                        // isNotNull, the method returns false while Data holds that record and
                        // Version keeps its earlier value.
                        if (((Device_t.t_slave60870_104_settings)Data).isNotNull())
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
        /// Replaces the record without touching Version. On an object that is still _none, the
        /// properties keep returning 0 and IsNotNull stays false.
        /// </summary>
        public void Set(Device_t.t_slave60870_104_settings _settings)
        {
            Data = _settings;
        }
        /// <summary>
        /// Returns what Data holds rather than a copy. DeepCopy gives an independent record.
        /// </summary>
        public override Object Get()
        {
            return Data;
        }
        /// <summary>
        /// Each property is the XML-named view of one record field. The getter returns the field
        /// when Version is _v1 and 0 otherwise. The setter writes into the record held by Data only
        /// when Version is _v1 and silently drops the value otherwise.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "al_COT_size")]
        public byte Al_COT_size
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_104_settings)Data).al_COT_size; else return 0;
            }
            set
            {
                // The as-cast yields the record object held in Data, so the field is changed in
                // place on that object.
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_104_settings).al_COT_size = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "common_flags")]
        public byte CommonFlags
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_104_settings)Data).common_flags; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_104_settings).common_flags = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "k")]
        public byte K
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_104_settings)Data).k; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_104_settings).k = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "w")]
        public byte W
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_104_settings)Data).w; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_104_settings).w = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "t0")]
        public uint T0
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_104_settings)Data).t0; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_104_settings).t0 = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "t1")]
        public uint T1
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_104_settings)Data).t1; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_104_settings).t1 = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "t2")]
        public uint T2
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_104_settings)Data).t2; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_104_settings).t2 = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "t3")]
        public uint T3
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_104_settings)Data).t3; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_104_settings).t3 = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "dataForSending")]
        public ushort DataForSending
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_104_settings)Data).dataForSending; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_104_settings).dataForSending = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "dataForInterrogation")]
        public ushort DataForInterrogation
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_104_settings)Data).dataForInterrogation; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_104_settings).dataForInterrogation = value;
            }
        }

        /// <summary>
        /// Returns false while _none, so the cast of Data is never attempted on an unset object.
        /// Otherwise the record's own isNotNull decides.
        /// </summary>
        public override bool IsNotNull()
        {
            return Version == _settings_type._none ? false : ((Device_t.t_slave60870_104_settings)Data).isNotNull();
        }
        /// <summary>
        /// MemberwiseClone copies Version and the Data reference, so without the next step the copy
        /// and the source would share one record and a setter on either would change both.
        /// </summary>
        public override Object DeepCopy()
        {
            Controller_61850_SlaveIEC104_Settings SomeObjectCopy = (Controller_61850_SlaveIEC104_Settings)MemberwiseClone();
            // The record is cloned only when one is present. A _none copy keeps whatever Data the
            // source had.
            if (Version != _settings_type._none)
            {
                SomeObjectCopy.Data = (Data as Device_t.t_slave60870_104_settings).DeepCopy();
            }
            int links = 0;
            if ((object)SomeObjectCopy.Al_COT_size == (object)Al_COT_size) { links++; }
            if (links > 0) throw new System.ArgumentException("Equal links", "Controller_61850_SlaveIEC104_Settings");
            return SomeObjectCopy;
        }
    }

    /// <summary>
    /// Follows the same pattern for IEC 101 slave settings, with one difference: Set here also
    /// marks Version _v1. As a result, TryDeserialize accepts any record it reads without a content
    /// check, and a record given to Set shows through the properties at once.
    /// </summary>
    public class Controller_61850_SlaveIEC101_Settings : Controller_61850_Settings
    {
        private enum _settings_type
        {
            _none     = 0,
            _v1       = 1,
        }
        private _settings_type Version = _settings_type._none;
        /// <summary>
        /// As with the 104 class, a failed parse is not reported and leaves Version as _none.
        /// </summary>
        public Controller_61850_SlaveIEC101_Settings(byte[] data) :
            this()
        {
            TryParse(data);
        }
        public Controller_61850_SlaveIEC101_Settings() :
            base()
        {
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_IEC101;
        }
        public Controller_61850_SlaveIEC101_Settings(Device_t.t_slave60870_101_settings _settings) :
            this()
        {
            Data = _settings;
            Version = _settings_type._v1;
        }
        /// <summary>
        /// Uses the same exact-length rule as the 104 class, checked against the 101 record's
        /// marshalled size.
        /// </summary>
        public override bool TryParse(byte[] data)
        {
            bool ret = false;
            if (data != null)
            {
                Object obj1 = Utils.CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_slave60870_101_settings));
                int size1 = System.Runtime.InteropServices.Marshal.SizeOf(obj1);
                if (data.Length == size1)
                {
                    Data = (Device_t.t_slave60870_101_settings)Utils.CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_slave60870_101_settings));
                    Version = _settings_type._v1;
                    ret = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// Finds the element the same way as the 104 class, but returns true as soon as the element
        /// deserializes, even if the record's fields are empty, since no isNotNull check follows
        /// Set.
        /// </summary>
        public override bool TryDeserialize(string filename, string name, string globalval)
        {
            bool ret = false;
            System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(Device_t.t_slave60870_101_settings), new System.Xml.Serialization.XmlRootAttribute(name));
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(filename))
            {
                if (globalval != null && globalval.Length > 0)
                    while (reader.ReadToFollowing("subdev_type"))
                        if (reader.ReadElementContentAsString("subdev_type", "") == globalval)
                            break;
                if (reader.ReadToFollowing(name))
                {
                    if (deserializer.CanDeserialize(reader.ReadSubtree()))
                    {
                        Set((Device_t.t_slave60870_101_settings)deserializer.Deserialize(reader.ReadSubtree()));
                        ret = true;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Sets Version as well, so getters and setters act on the new record even if no parse had
        /// succeeded before.
        /// </summary>
        public void Set(Device_t.t_slave60870_101_settings _publisher)
        {
            Data = _publisher;
            Version = _settings_type._v1;
        }
        public override Object Get()
        {
            return Data;
        }
        /// <summary>
        /// Like every property in this class, it returns 0 and ignores writes while Version is
        /// _none.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "ll_link_address_size")]
        public byte Ll_link_address_size
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_101_settings)Data).ll_link_address_size; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_101_settings).ll_link_address_size = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "al_ASDU_size")]
        public byte Al_ASDU_size
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_101_settings)Data).al_ASDU_size; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_101_settings).al_ASDU_size = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "al_COT_size")]
        public byte Al_COT_size
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_101_settings)Data).al_COT_size; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_101_settings).al_COT_size = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "al_IOA_size")]
        public byte Al_IOA_size
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_101_settings)Data).al_IOA_size; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_101_settings).al_IOA_size = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "link_address")]
        public ushort Link_address
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_101_settings)Data).link_address; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_101_settings).link_address = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "ack_timeout")]
        public uint ACK_timeout
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_101_settings)Data).ack_timeout; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_101_settings).ack_timeout = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "repeat_timeout")]
        public uint Repeat_timeout
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_101_settings)Data).repeat_timeout; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_101_settings).repeat_timeout = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "dataForSending")]
        public ushort DataForSending
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_101_settings)Data).dataForSending; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_101_settings).dataForSending = value;
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "dataForInterrogation")]
        public ushort DataForInterrogation
        {
            get
            {
                if (Version == _settings_type._v1) return ((Device_t.t_slave60870_101_settings)Data).dataForInterrogation; else return 0;
            }
            set
            {
                if (Version == _settings_type._v1) (Data as Device_t.t_slave60870_101_settings).dataForInterrogation = value;
            }
        }

        /// <summary>
        /// Returns false while _none. Otherwise it defers to the 101 record's isNotNull.
        /// </summary>
        public override bool IsNotNull()
        {
            return Version == _settings_type._none ? false : ((Device_t.t_slave60870_101_settings)Data).isNotNull();
        }
        /// <summary>
        /// As in the 104 class, the copy gets its own record only when one is present.
        /// </summary>
        public override Object DeepCopy()
        {
            Controller_61850_SlaveIEC101_Settings SomeObjectCopy = (Controller_61850_SlaveIEC101_Settings)MemberwiseClone();
            if (Version != _settings_type._none)
            {
                SomeObjectCopy.Data = (Data as Device_t.t_slave60870_101_settings).DeepCopy();
            }
            int links = 0;
            if ((object)SomeObjectCopy.Ll_link_address_size == (object)Ll_link_address_size) { links++; }
            if (links > 0) throw new System.ArgumentException("Equal links", "Controller_61850_SlaveIEC101_Settings");
            return SomeObjectCopy;
        }
    }

    /// <summary>
    /// Wraps the board network record, whose MAC, IP, gateway and mask are byte arrays. As in the
    /// 104 class, Set leaves Version alone. TryDeserialize marks the object _v1 only when the
    /// record passes MACisNotNull.
    /// </summary>
    public class Controller_61850_Network_Settings : Controller_61850_Settings
    {
        /// <summary>
        /// Field initializers run before any constructor body, so Version is _none when TryParse
        /// starts even though the field is declared below.
        /// </summary>
        public Controller_61850_Network_Settings(byte[] data) :
            this()
        {
            TryParse(data);
        }
        private enum _network_type
        {
            _none = 0,
            _v1 = 1,
        }
        private _network_type Version = _network_type._none;
        public Controller_61850_Network_Settings() :
            base()
        {
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK;
        }
        public Controller_61850_Network_Settings(Device_t.t_board_networkSettings _settings) :
            this()
        {
            Data = _settings;
            Version = _network_type._v1;
        }
        /// <summary>
        /// Uses the same exact-length rule, checked against the network record's marshalled size.
        /// </summary>
        public override bool TryParse(byte[] data)
        {
            bool ret = false;
            if (data != null)
            {
                Object obj1 = Utils.CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_board_networkSettings));
                int size1 = System.Runtime.InteropServices.Marshal.SizeOf(obj1);
                if (data.Length == size1)
                {
                    Data = (Device_t.t_board_networkSettings)Utils.CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_board_networkSettings));
                    Version = _network_type._v1;
                    ret = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// Locates the element the same way as the other two classes.
        /// </summary>
        public override bool TryDeserialize(string filename, string name, string globalval)
        {
            bool ret = false;
            System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(Device_t.t_board_networkSettings), new System.Xml.Serialization.XmlRootAttribute(name));
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(filename))
            {
                if (globalval != null && globalval.Length > 0)
                    while (reader.ReadToFollowing("subdev_type"))
                        if (reader.ReadElementContentAsString("subdev_type", "") == globalval)
                            break;
                if (reader.ReadToFollowing(name))
                {
                    if (deserializer.CanDeserialize(reader.ReadSubtree()))
                    {
                        Set((Device_t.t_board_networkSettings)deserializer.Deserialize(reader.ReadSubtree()));
                        // Acceptance tests only the MAC, so a record with a usable MAC but
                        // otherwise empty fields still returns true. When the test fails, Data has
                        // already been replaced and Version keeps its earlier value.
                        if (((Device_t.t_board_networkSettings)Data).MACisNotNull())
                        {
                            Version = _network_type._v1;
                            ret = true;
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Leaves Version unchanged, so on a _none object the array properties keep returning
        /// zero-filled arrays.
        /// </summary>
        public void Set(Device_t.t_board_networkSettings _publisher)
        {
            Data = _publisher;
        }
        public override Object Get()
        {
            return Data;
        }

        /// <summary>
        /// Returns the record's own array, so writing into its elements changes Data without going
        /// through the setter. With no record, each call builds a new six-byte zero array, and
        /// writes into it are lost.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "self_mac_addr")]
        public byte[] Self_mac_addr
        {
            get
            {
                if (Version == _network_type._v1)
                    return ((Device_t.t_board_networkSettings)Data).self_mac_addr;
                else
                    return new byte[6];
            }
            set
            {
                if (Version == _network_type._v1)
                {
                    (Data as Device_t.t_board_networkSettings).self_mac_addr = value;
                }
            }
        }
        /// <summary>
        /// With no record, this returns a new four-byte zero array. Otherwise it returns the stored
        /// array. The setter stores the given array as it is, with no length check.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "self_ip_addr")]
        public byte[] Self_ip_addr
        {
            get
            {
                if (Version == _network_type._v1)
                    return ((Device_t.t_board_networkSettings)Data).self_ip_addr;
                else
                    return new byte[4];
            }
            set
            {
                if (Version == _network_type._v1)
                {
                    (Data as Device_t.t_board_networkSettings).self_ip_addr = value;
                }
            }
        }
        /// <summary>
        /// Follows the same rules as Self_ip_addr: a four-byte zero array when there is no record,
        /// and the stored array otherwise.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "self_gw_addr")]
        public byte[] Self_gw_addr
        {
            get
            {
                if (Version == _network_type._v1)
                    return ((Device_t.t_board_networkSettings)Data).self_gw_addr;
                else
                    return new byte[4];
            }
            set
            {
                if (Version == _network_type._v1)
                {
                    (Data as Device_t.t_board_networkSettings).self_gw_addr = value;
                }
            }
        }
        /// <summary>
        /// Follows the same rules as the other address properties: writes are kept only when
        /// Version is _v1.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "self_mask_addr")]
        public byte[] Self_mask_addr
        {
            get
            {
                if (Version == _network_type._v1)
                    return ((Device_t.t_board_networkSettings)Data).self_mask_addr;
                else
                    return new byte[4];
            }
            set
            {
                if (Version == _network_type._v1)
                {
                    (Data as Device_t.t_board_networkSettings).self_mask_addr = value;
                }
            }
        }
        /// <summary>
        /// Checks the whole record through its isNotNull. This is broader than MACisNotNull, which
        /// TryDeserialize uses for acceptance.
        /// </summary>
        public override bool IsNotNull()
        {
            return Version == _network_type._none ? false : ((Device_t.t_board_networkSettings)Data).isNotNull();
        }
        /// <summary>
        /// Tests only the MAC, which is the same check TryDeserialize uses. It returns false while
        /// _none.
        /// </summary>
        public bool MACisNotNull()
        {
            if (Version != _network_type._none)
                return ((Device_t.t_board_networkSettings)Data).MACisNotNull();
            else
                return false;
        }
        /// <summary>
        /// The copy receives its own record when one is present. Version is copied by
        /// MemberwiseClone.
        /// </summary>
        public override Object DeepCopy()
        {
            Controller_61850_Network_Settings SomeObjectCopy = (Controller_61850_Network_Settings)MemberwiseClone();
            if (Version != _network_type._none)
            {
                SomeObjectCopy.Data = (Data as Device_t.t_board_networkSettings).DeepCopy();
            }
            int links = 0;
            // Compares array references. If the record's DeepCopy left self_ip_addr shared between
            // source and copy, an ArgumentException is thrown. With no record, each getter call
            // builds a new array, so the check passes.
            if (SomeObjectCopy.Self_ip_addr == Self_ip_addr) { links++; }
            if (links > 0) throw new System.ArgumentException("Equal links", "Controller_61850_Network_Settings");
            return SomeObjectCopy;
        }
    }
}
