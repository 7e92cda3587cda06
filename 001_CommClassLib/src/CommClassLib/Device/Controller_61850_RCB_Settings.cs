/*
 * Holds one RCB settings record in either of two binary layouts, 32-command or 64-command, and
 * records which one in the inherited ch field: 0 for none, 1 for 32cmd, 2 for 64cmd. A record
 * comes in as a whole byte array, where TryParse picks the layout by exact length, or as
 * fixed-size chunks gathered in mas and parsed when the last one arrives, or from an XML file
 * through TryDeserialize. Every accessor then branches on ch and casts Data to the matching type.
 * Code that changes Data must set ch to match, as the Set helpers and constructors do.
 */
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CommClassLib.Device
{
    public class Controller_61850_RCB_Settings : Controller_61850_Settings
    {
        /// <summary>
        /// Reassembly buffer for TryParseSingle, sized to the 64cmd layout, so gathered chunks can
        /// only form a 64cmd record. It is never cleared, so bytes from an earlier cycle stay until
        /// a later chunk overwrites them.
        /// </summary>
        byte[] mas = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_server61850_rcb_settings_64cmd))];
        /// <summary>
        /// Counts TryParseSingle calls since the last completed cycle or ClearRcvCounter. It is
        /// compared with the chunk count when the last index arrives.
        /// </summary>
        int rcv_counter = 0;
        private enum _rcb_type { _none, _32_cmd, _64_cmd };

        #region constructors
        /// <summary>
        /// Registers both layout types in the inherited VersionClasses, 64cmd first. ch stays 0, so
        /// every accessor returns defaults until a record is set.
        /// </summary>
        public Controller_61850_RCB_Settings() : base()
        {
            VersionClasses.Add(typeof(Device_t.t_server61850_rcb_settings_64cmd));
            VersionClasses.Add(typeof(Device_t.t_server61850_rcb_settings_32cmd));
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850;
            ch = 0;
        }

        /// <summary>
        /// If TryParse rejects the array (null, or a length matching neither layout), the object
        /// stays empty with ch 0 and no exception reports it.
        /// </summary>
        public Controller_61850_RCB_Settings(byte[] data) : this()
        {
            TryParse(data);
        }

        /// <summary>
        /// Stores the given record object as is and marks the 64-command layout. The 32cmd overload
        /// below does the same with ch 1.
        /// </summary>
        public Controller_61850_RCB_Settings(Device_t.t_server61850_rcb_settings_64cmd _publisher) : this()
        {
            Data = _publisher;
            ch = 2;
        }
        public Controller_61850_RCB_Settings(Device_t.t_server61850_rcb_settings_32cmd _publisher) : this()
        {
            Data = _publisher;
            ch = 1;
        }
        #endregion constructors

        /// <summary>
        /// Restarts chunk counting so that a partial cycle does not count toward the next one. mas
        /// keeps its content.
        /// </summary>
        public void ClearRcvCounter()
        {
            rcv_counter = 0;
        }

        /// <summary>
        /// Picks the layout by exact byte length, trying the 64cmd size first and then the 32cmd
        /// size. For an array exactly Marshal.SizeOf(64cmd) long, the first branch stores a 64cmd
        /// record and sets ch to 2. Null or any other length returns false and leaves Data and ch
        /// as they were.
        /// </summary>
        public override bool TryParse(byte[] data)
        {
            bool result = false;
            if (data != null)
            {
                // This marshalled object only measures the struct size. The array is marshalled
                // again below to get the value that is stored.
                var cnfgStructureSize = CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_rcb_settings_64cmd));
                int cnfgStructureSizeByte = System.Runtime.InteropServices.Marshal.SizeOf(cnfgStructureSize);
                if (data.Length == cnfgStructureSizeByte)
                {

                    Set((Device_t.t_server61850_rcb_settings_64cmd)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_rcb_settings_64cmd)));
                    result = true;
                }
                else
                {//Try 32cmd version
                    // Reached for any length other than the 64cmd size. The same
                    // measure-then-marshal steps are repeated for the 32cmd type.
                    var cnfgStructureSize_32 = CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_rcb_settings_32cmd));
                    int cnfgStructureSizeByte_32 = System.Runtime.InteropServices.Marshal.SizeOf(cnfgStructureSize_32);
                    if (data.Length == cnfgStructureSizeByte_32)
                    {
                        Set((Device_t.t_server61850_rcb_settings_32cmd)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_rcb_settings_32cmd)));
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// When globalval is non-empty, the reader first skips forward to the subdev_type element
        /// whose text equals it, then takes the first element named name after that point. If no
        /// subdev_type matches, the reader reaches the end of the document and the method returns
        /// false.
        /// </summary>
        public override bool TryDeserialize(string filename, string name, string globalval)
        {
            bool result = false;
            // Both serializers use name as their root, so CanDeserialize alone cannot tell the
            // layouts apart. The isNotNull check on the result decides, and 64cmd is tried first.
            var serializer_32 = new System.Xml.Serialization.XmlSerializer(typeof(Device_t.t_server61850_rcb_settings_32cmd),
                new System.Xml.Serialization.XmlRootAttribute(name));
            var serializer_64 = new System.Xml.Serialization.XmlSerializer(typeof(Device_t.t_server61850_rcb_settings_64cmd),
                      new System.Xml.Serialization.XmlRootAttribute(name));

            using (var reader = System.Xml.XmlReader.Create(filename))
            {
                if ((globalval != null) && (globalval.Length > 0))
                {
                    while (reader.ReadToFollowing("subdev_type"))
                    {
                        // ReadElementContentAsString moves the reader past this element, so a
                        // mismatch continues the search at the next subdev_type.
                        if (reader.ReadElementContentAsString("subdev_type", "") == globalval)
                        {
                            break;
                        }
                    }
                }

                // ReadToFollowing only searches forward, so the wanted element must come after the
                // matched subdev_type, or anywhere in the file when no globalval is given.
                if (reader.ReadToFollowing(name))
                {
                    // Loading the subtree into an XElement lets each serializer attempt read the
                    // same content through its own fresh reader.
                    System.Xml.Linq.XElement element = System.Xml.Linq.XElement.Load(reader.ReadSubtree());
                    if (serializer_64.CanDeserialize(element.CreateReader()))
                    {
                        // Data is replaced even when isNotNull then fails. If both attempts fail,
                        // Data can hold a rejected object while ch keeps its earlier value.
                        Data = (Device_t.t_server61850_rcb_settings_64cmd)serializer_64.Deserialize(element.CreateReader());
                        Device_t.t_server61850_rcb_settings_64cmd _tmp = (Device_t.t_server61850_rcb_settings_64cmd)Data;
                        if (_tmp.isNotNull())
                        {
                            ch = 2;
                            result = true;
                        }
                    }
                    // Runs only when the 64cmd attempt did not yield an accepted record.
                    if (!result && serializer_32.CanDeserialize(element.CreateReader()))
                    {
                        Data = (Device_t.t_server61850_rcb_settings_32cmd)serializer_32.Deserialize(element.CreateReader());
                        Device_t.t_server61850_rcb_settings_32cmd _tmp2 = (Device_t.t_server61850_rcb_settings_32cmd)Data;
                        if (_tmp2.isNotNull())
                        {
                            ch = 1;
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a 64cmd record from chunks, each the size of one t_one_rcb_settings. index picks
        /// the chunk's slot in mas, and the first chunk-size bytes of data are copied there, so
        /// data must be at least that long. Every call counts, including an index out of range,
        /// which is otherwise ignored. When the last index arrives, mas is parsed only if the call
        /// count equals the chunk count, and counting restarts either way. Example: with 12 chunks,
        /// indices 0 to 11 must come with 11 last. A cycle of only 11 calls ends with a reset and
        /// no parse.
        /// </summary>
        public bool TryParseSingle(byte[] data, ushort index)
        {
            bool result = true;
            rcv_counter++;
            // Integer division, so any bytes of mas past the last whole chunk are never written by
            // this method.
            int chunks_count = (mas.Length / System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_one_rcb_settings)));
            if (index < chunks_count)
            {
                int copyIndex = (index * System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_one_rcb_settings)));
                if (mas.Length >= copyIndex + System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_one_rcb_settings)))
                    Array.Copy(data, 0, mas, copyIndex, System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_one_rcb_settings)));
                else return false;
            }
            // The last slot closes the cycle. TryParse's result is discarded, so callers learn the
            // outcome only through ch and IsNotNull.
            if (index == (chunks_count - 1))
            {
                if (rcv_counter == chunks_count)
                {
                    // mas has the 64cmd length, so this always goes through TryParse's 64cmd
                    // branch.
                    TryParse(mas);
                }
                rcv_counter = 0;
            }
            return result;
        }
        /// <summary>
        /// Keeps Data and ch in step for the 64-command layout. The overload below does the same
        /// for 32cmd with ch 1.
        /// </summary>
        void Set(Device_t.t_server61850_rcb_settings_64cmd _publisher)
        {
            Data = _publisher;
            ch = 2;
        }

        void Set(Device_t.t_server61850_rcb_settings_32cmd _publisher)
        {
            Data = _publisher;
            ch = 1;
        }

        /// <summary>
        /// Returns the held record object itself rather than a copy, so changes made through it
        /// reach this instance.
        /// </summary>
        public override object Get()
        {
            return Data;
        }
        #region attributes
        /// <summary>
        /// Each property below reads its entry from whichever layout ch names. If the layout lacks
        /// the entry, or ch is 0, the getter returns a fresh default that is not linked to Data, so
        /// edits to it are lost. In that case the setter does nothing.
        /// </summary>
        public Device_t.t_one_rcb_settings signal
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).signal;
                }
                else if (ch == 1)
                {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).signal;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).signal = value;
                }
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).signal = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings sac
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).sac;
                }
                else if (ch == 1)
                {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).sac;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).sac = value;
                }
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).sac = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings cmdRx_1_32
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdRx_1_32;
                }
                else if (ch == 1)
                {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).cmdRx_1_32;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).cmdRx_1_32 = value;
                }
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).cmdRx_1_32 = value;
                }
            }
        }
        /// <summary>
        /// Exists only in the 64cmd layout. Under ch 1, reads give a default and writes are
        /// dropped, and the same holds for the other _33_64 entries.
        /// </summary>
        public Device_t.t_one_rcb_settings cmdRx_33_64
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdRx_33_64;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).cmdRx_33_64 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings cmdTx_1_32
        {
            get
            {
                if (ch == 1)
                {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).cmdTx_1_32;
                }
                else if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdTx_1_32;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).cmdTx_1_32 = value;
                }
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).cmdTx_1_32 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings cmdTx_33_64
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdTx_33_64;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).cmdTx_33_64 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings outputs_1_32
        {
            get
            {
                if (ch == 1)
                {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).outputs_1_32;
                }
                else if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).outputs_1_32;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).outputs_1_32 = value;
                }
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).outputs_1_32 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings outputs_33_64
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).outputs_33_64;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).outputs_33_64 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings output_sa_1_32
        {
            get
            {
                if (ch == 1)
                {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).output_sa_1_32;
                }
                else if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).output_sa_1_32;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).output_sa_1_32 = value;
                }
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).output_sa_1_32 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings output_sa_33_64
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).output_sa_33_64;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).output_sa_33_64 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings inputs_1_32
        {
            get
            {
                if (ch == 1)
                {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).inputs_1_32;
                }
                else if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).inputs_1_32;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).inputs_1_32 = value;
                }
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).inputs_1_32 = value;
                }
            }
        }

        public Device_t.t_one_rcb_settings inputs_33_64
        {
            get
            {
                if (ch == 2)
                {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).inputs_33_64;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).inputs_33_64 = value;
                }
            }
        }

        /// <summary>
        /// Exists only in the 32cmd layout, the reverse of the _33_64 entries. Under ch 2 it reads
        /// as a default and writes are dropped.
        /// </summary>
        public Device_t.t_one_rcb_settings inputs_sa_1_32
        {
            get
            {
                if (ch == 1)
                {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).inputs_sa_1_32;
                }
                else
                    return new Device_t.t_one_rcb_settings();
            }
            set
            {
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).inputs_sa_1_32 = value;
                }
            }
        }
        /// <summary>
        /// Lists every entry of the held layout in a fixed order: 8 for 32cmd, 12 for 64cmd, none
        /// for ch 0. XmlIgnore keeps the list out of XML so the entries are not written twice next
        /// to the single properties. The setter assigns by position in the same order and needs at
        /// least that many items, or indexing throws ArgumentOutOfRangeException. Extra items are
        /// ignored.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<Device_t.t_one_rcb_settings> settings_mas
        {
            get
            {
                List<Device_t.t_one_rcb_settings> _vect = new List<Device_t.t_one_rcb_settings>();
                if (ch == 1)
                {
                    _vect.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).signal);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).sac);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).cmdRx_1_32);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).cmdTx_1_32);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).outputs_1_32);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).output_sa_1_32);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).inputs_1_32);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).inputs_sa_1_32);
                }
                if (ch == 2)
                {
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).signal);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).sac);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdRx_1_32);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdRx_33_64);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdTx_1_32);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdTx_33_64);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).outputs_1_32);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).outputs_33_64);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).output_sa_1_32);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).output_sa_33_64);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).inputs_1_32);
                    _vect.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).inputs_33_64);
                }
                return _vect;
            }
            // The positions here must match the getter's order, because DeepCopy reads the list
            // with one and writes it back with the other.
            set
            {
                if (ch == 1)
                {
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).signal = value[0];
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).sac = value[1];
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).cmdRx_1_32 = value[2];
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).cmdTx_1_32 = value[3];
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).outputs_1_32 = value[4];
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).output_sa_1_32 = value[5];
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).inputs_1_32 = value[6];
                    (Data as Device_t.t_server61850_rcb_settings_32cmd).inputs_sa_1_32 = value[7];
                }
                if (ch == 2)
                {
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).signal = value[0];
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).sac = value[1];
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).cmdRx_1_32 = value[2];
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).cmdRx_33_64 = value[3];
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).cmdTx_1_32 = value[4];
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).cmdTx_33_64 = value[5];
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).outputs_1_32 = value[6];
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).outputs_33_64 = value[7];
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).output_sa_1_32 = value[8];
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).output_sa_33_64 = value[9];
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).inputs_1_32 = value[10];
                    (Data as Device_t.t_server61850_rcb_settings_64cmd).inputs_33_64 = value[11];
                }
            }
        }

        /// <summary>
        /// Assigns settings to the field at position index among the public fields that reflection
        /// lists for the active layout type. Returns false only when ch is 0. An index past the
        /// field count sets nothing but still returns true.
        /// </summary>
        public bool SetValueByIndex(Device_t.t_one_rcb_settings settings, int index)
        {
            int i = 0;
            if (ch != 0)
            {
                Type t;
                if (ch == 2)
                    t = typeof(Device_t.t_server61850_rcb_settings_64cmd);
                else
                    t = typeof(Device_t.t_server61850_rcb_settings_32cmd);

                foreach (FieldInfo p in t.GetFields())
                {
                    if (i == index)
                    {
                        // Data is a reference type, so SetValue changes the held record directly
                        // with no copy to write back.
                        p.SetValue(Data, settings);
                        break;
                    }
                    i++;
                }
                return true;
            }
            else
                return false;
        }
        #endregion attributes

        /// <summary>
        /// Defers to the active record's own isNotNull. Returns false when ch is 0 or outside 1 and
        /// 2.
        /// </summary>
        public override bool IsNotNull()
        {
            bool result = false;
            if (ch != 0)
            {
                if (ch == 2)
                {
                    Device_t.t_server61850_rcb_settings_64cmd _tmp = (Device_t.t_server61850_rcb_settings_64cmd)Data;
                    return _tmp.isNotNull();
                }
                if (ch == 1)
                {
                    Device_t.t_server61850_rcb_settings_32cmd _tmp = (Device_t.t_server61850_rcb_settings_32cmd)Data;
                    return _tmp.isNotNull();
                }
            }
            return result;
        }
        /// <summary>
        /// True only for the 64cmd layout when the signal entry's startConditions has the bit with
        /// value 16 set. For example, 19 &amp; 16 = 16 gives true, while 15 &amp; 16 = 0 gives
        /// false. Always false under ch 1 or 0.
        /// </summary>
        public bool isConfigurable()
        {
            bool result = false;
            if (ch == 2)
            {
                if ((((Device_t.t_server61850_rcb_settings_64cmd)Data).signal.startConditions & 16) != 0)
                    result = true;
            }
            return result;
        }

        /// <summary>
        /// MemberwiseClone copies ch and rcv_counter and leaves the clone sharing the mas buffer
        /// with this instance. With ch 0, the clone also keeps the same Data reference.
        /// </summary>
        public override object DeepCopy()
        {
            var pes = (Controller_61850_RCB_Settings)MemberwiseClone();
            if (ch != 0)
            {
                // A new, empty record of the same layout gives the clone its own Data before the
                // entries are copied in.
                if (ch == 2)
                {
                    pes.Data = new Device_t.t_server61850_rcb_settings_64cmd();
                }
                else if (ch == 1)
                {
                    pes.Data = new Device_t.t_server61850_rcb_settings_32cmd();
                }
                // Each entry is deep-copied through settings_mas, so the clone's entries are
                // separate objects, placed by the setter's positional order.
                List<Device_t.t_one_rcb_settings> _vect = new List<Device_t.t_one_rcb_settings>();

                foreach (Device_t.t_one_rcb_settings _set in settings_mas)
                {
                    _vect.Add((Device_t.t_one_rcb_settings)_set.DeepCopy());
                }
                pes.settings_mas = _vect;

                // Compares the clone's cmdTx_1_32 entry with this instance's three ways. If any
                // comparison matches, ArgumentException is thrown instead of returning the copy.
                int i = 0;
                if (ReferenceEquals(pes.cmdTx_1_32, cmdTx_1_32))
                {
                    i++;
                }
                if (ReferenceEquals(pes.cmdTx_1_32.confRev, cmdTx_1_32.confRev))
                {
                    i++;
                }
                if (pes.cmdTx_1_32.rptID == cmdTx_1_32.rptID)
                {
                    i++;
                }
                if (i > 0)
                    throw new ArgumentException("Equal links", "Controller_61850_RCB_Settings");
            }
            return pes;
        }
    }
}
