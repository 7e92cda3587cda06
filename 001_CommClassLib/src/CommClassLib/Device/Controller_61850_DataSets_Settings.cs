/*
 * Holds the IEC 61850 dataset configuration, a single binary layout tracked by the private Version
 * field rather than ch. The record can arrive whole through TryParse, or from an XML file through
 * TryDeserialize. It can also arrive as numbered 500-byte pieces through TryParseSingle, which
 * gathers them in _read_ds_mas and parses the buffer once the last piece arrives. ds_list exposes
 * the dataset entries and falls back to a default list while no version is set.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;


using CommClassLib.Utils;

namespace CommClassLib.Device
{
    /// <summary>
    /// Конфигурация наборов данных
    /// </summary>
    public class Controller_61850_DataSets_Settings : Controller_61850_Settings
    {
        enum _settings_type
        {
            _none = 0,
            _v1,
        };

        /// <summary>
        /// Stays _none until a constructor, TryParse or a successful TryDeserialize attaches data.
        /// ds_list, IsNotNull and DeepCopy check it before casting Data.
        /// </summary>
        _settings_type Version = _settings_type._none;

        /// <summary>
        /// Buffer for piece-by-piece transfers, sized to the marshalled record; each piece lands at
        /// its index times 500. It is allocated once and reused, so bytes from an earlier transfer
        /// remain wherever a new one writes nothing.
        /// </summary>
        byte[] _read_ds_mas = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_server61850_DS_settings))];
        /// <summary>
        /// Counts calls to TryParseSingle since the last reset. A transfer is parsed only if this
        /// equals the number of pieces when the last one arrives.
        /// </summary>
        int rcv_counter = 0;
        public Controller_61850_DataSets_Settings(byte[] data) : this()
        {
            TryParse(data);   
        }

        public Controller_61850_DataSets_Settings()
        {
            settings_type = Device_t.BI2_settings_types.SETTINGS_TYPE_DATASET_IEC61850;

        }
        public Controller_61850_DataSets_Settings(Device_t.t_server61850_DS_settings _settings): this()
        {
            Data = _settings;
            Version = _settings_type._v1;
        }

        /// <summary>
        /// Lets a caller start a fresh transfer so calls from an abandoned one are not counted.
        /// </summary>
        public void ClearRcvCounter()
        {
            rcv_counter = 0;
        }

        /// <summary>
        /// count is the number of 500-byte pieces, rounded up. For a 1200-byte record, 1200 / 500 =
        /// 2 with 200 left over, so count is 3 and pieces 0, 1 and 2 land at offsets 0, 500 and
        /// 1000. A piece that would run past the buffer returns false without resetting the
        /// counter. Otherwise the method returns true whatever TryParse reports.
        /// </summary>
        public bool TryParseSingle(byte[] data, UInt16 index)
        {
            bool ret = true;

            rcv_counter++;

            int count = _read_ds_mas.Length / 500;
            if (_read_ds_mas.Length % 500 > 0) count++;

            // An index at or beyond count copies nothing but still counts toward rcv_counter.
            if (index < count)
            {
                int oci = index * 500;

                if (_read_ds_mas.Length >= oci + data.Length)
                    Array.Copy(data, 0, _read_ds_mas, oci, data.Length);
                else
                    return false;
            }

            // On the last index the counter resets whether or not the buffer was parsed.
            if (index == count - 1)
            {
                if (rcv_counter == count)
                {
                    TryParse(_read_ds_mas);
                }

                rcv_counter = 0;
            }

            return ret;

        }
        /// <summary>
        /// Accepts only a buffer whose length equals the marshalled record size, then sets Version
        /// to v1. Null or any other length returns false and changes nothing.
        /// </summary>
        public override bool TryParse(byte[] data)
        {
            bool ret = false;

            if (data != null)
            {
                Device_t.t_server61850_DS_settings _set = (Device_t.t_server61850_DS_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_DS_settings));
                int size = System.Runtime.InteropServices.Marshal.SizeOf<Device_t.t_server61850_DS_settings>(_set);
                if (data.Length == size)
                {
                    Data = (Device_t.t_server61850_DS_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_DS_settings));
                    Version = _settings_type._v1;
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// With a non-empty globalval, the reader first skips to the first subdev_type element
        /// whose text equals it, so the search for name starts after that point. If none matches,
        /// the reader reaches the end and nothing is found. The element named name is checked and
        /// then deserialized through separate ReadSubtree calls. Version becomes v1, and true is
        /// returned, only if the result passes isNotNull. Otherwise Data holds the result but
        /// Version is not changed.
        /// </summary>
        public override bool TryDeserialize(string filename, string name, string globalval)
        {
            bool ret = false;
            XmlSerializer serializer = new XmlSerializer(typeof(Device_t.t_server61850_DS_settings), new XmlRootAttribute(name));
            using (XmlReader reader = XmlReader.Create(filename))
            {
                if(globalval != null && globalval.Length > 0)
                {
                    while (reader.ReadToFollowing("subdev_type"))
                    {
                        if (reader.ReadElementContentAsString("subdev_type", "") == globalval)
                        {
                            break;
                        }
                    }
                }

                if (reader.ReadToFollowing(name))
                {
                    if (serializer.CanDeserialize(reader.ReadSubtree()))
                    {
                        Set((Device_t.t_server61850_DS_settings)serializer.Deserialize(reader.ReadSubtree()));
                        if (((Device_t.t_server61850_DS_settings)Data).isNotNull())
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
        /// Replaces Data without touching Version, so ds_list and the other accessors see the new
        /// record only once Version is set.
        /// </summary>
        public void Set(Device_t.t_server61850_DS_settings _settings)
        {
            Data = _settings;
        }
        public override object Get()
        {
            return Data;
        }

        /// <summary>
        /// While Version is _none, the getter returns a newly built list from
        /// Device_t.CreateDefDataSetsList and the setter ignores the value.
        /// </summary>
        public Device_t.t_one_DS_settings[] ds_list
        {
            get
            {
                if (Version == _settings_type._v1)
                    return ((Device_t.t_server61850_DS_settings)Data).ds_list;
                else
                    return Device_t.CreateDefDataSetsList();
            }
            set
            {
                if (Version == _settings_type._v1)
                    (Data as Device_t.t_server61850_DS_settings).ds_list = value;
            }
        }

        public override bool IsNotNull()
        {
            if(Version != _settings_type._none)
                return ((Device_t.t_server61850_DS_settings)Data).isNotNull();
            else
                return false;
        }
        /// <summary>
        /// When a version is set, Data in the clone is replaced by the record's own DeepCopy.
        /// MemberwiseClone copies _read_ds_mas by reference, so the copy shares that buffer with
        /// the original. The checks below throw ArgumentException ("Equal links") if the list, the
        /// first dataset's element_list or the first element's elmt_group is the same reference in
        /// both. They index element [0] of each, so they need at least one dataset with at least
        /// one element.
        /// </summary>
        public override object DeepCopy()
        {
            Controller_61850_DataSets_Settings new_DataSet = (Controller_61850_DataSets_Settings)this.MemberwiseClone();
            if (Version != _settings_type._none)
            {
                new_DataSet.Data = (Data as Device_t.t_server61850_DS_settings).DeepCopy();
            }
            int rc = 0;
            if (new_DataSet.ds_list == ds_list)
            {
                rc++;
            }
            if (new_DataSet.ds_list[0].element_list == ds_list[0].element_list)
            {
                rc++;
            }

            if ((object)new_DataSet.ds_list[0].element_list[0].elmt_group == (object)ds_list[0].element_list[0].elmt_group)
            {
                rc++;
            }

            if (rc > 0)
                throw new ArgumentException("Equal links", "Controller_61850_DataSets_Settings");

            return new_DataSet;
        }
    }
}
