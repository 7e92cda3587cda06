/*
 * Saves and loads device data as XML. This covers whole DeviceDataContainer objects, either plain
 * or compressed through ICSharpZipWrapper, and the separate comm-matrix, ERM and MM byte-array
 * wrappers through serializers built once in the constructor. Container serializers are built per
 * call from the container's runtime type plus extraTypes, so extraTypes has to list any derived
 * types the container may hold before such a container is saved or loaded. The dialog overloads
 * set the file filter, show the dialog and act only on OK. The Device_t helpers move the comm
 * matrix, network specification, master UID and key state between a device and wrapper objects.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CommClassLib;
using CommClassLib.Utils;
using CommClassLib.Containers;
using CommClassLib.Compression;

namespace CommClassLib.Device
{
    public class DeviceDataFlow : IDisposable
    {
        private XmlSerializer comm_mx_serializer;
        private XmlSerializer mm_settings_serializer;
        private XmlSerializer erm_settings_serializer;
        private XmlSerializer ccm_settings_serializer;
        private XmlSerializer rxtx_settings_serializer;
        private XmlSerializer spec_serializer;
        /// <summary>
        /// Rebuilt on every container load or save from the container's actual runtime type, so a
        /// subclass passed in is serialized as itself.
        /// </summary>
        private XmlSerializer _xmlSerializer;

        private FileStream file_rd;
        private FileStream file_wr;

        /// <summary>
        /// Passed to each container XmlSerializer so that derived types stored in base-typed
        /// members can be written and read back.
        /// </summary>
        public Type [] extraTypes
        {
            get;
            set;
        }
        /// <summary>
        /// Builds the serializers for the comm-matrix, ERM, MM and specification wrappers once,
        /// because those wrapper types are fixed.
        /// </summary>
        public DeviceDataFlow()
        {
            comm_mx_serializer = new XmlSerializer(typeof(DeviceCommMx.CommMxByteArray));
            erm_settings_serializer = new XmlSerializer(typeof(DeviceSettings.ERMSettingsByteArray));
            mm_settings_serializer = new XmlSerializer(typeof(DeviceSettings.MMSettingsByteArray));
            spec_serializer = new XmlSerializer(typeof(Device_t.CbntNtwrkSpecification));
        }
        /// <summary>
        /// Releases the last streams opened by the load and save methods. On normal paths Close has
        /// already run, and disposing a closed FileStream has no further effect.
        /// </summary>
        public void Dispose()
        {
            if (file_rd != null)
            {
                file_rd.Dispose();
            }
            if (file_wr != null)
            {
                file_wr.Dispose();
            }
        }
        /// <summary>
        /// Returns false when the file is missing or deserialization throws; in both cases
        /// _container keeps its old value. The serializer type is taken from _container.GetType(),
        /// so a null container throws NullReferenceException.
        /// </summary>
        public bool LoadFromXml(ref DeviceDataContainer _container, string _filename)
        {
            bool res = false;
            if (File.Exists(_filename))
            {
                file_rd = File.Open(_filename, FileMode.Open);
                _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                try
                {
                    _container = (DeviceDataContainer)_xmlSerializer.Deserialize(file_rd);
                    res = true;
                }
                catch (Exception e)
                { }
                // Still reached after a failed deserialization, because the catch swallows the
                // exception.
                file_rd.Close();
            }
            return res;
        }
        /// <summary>
        /// Asks the user for a compressed archive, decompresses it into memory and deserializes the
        /// container from it. Cancelling the dialog, a null decompressed stream or a
        /// deserialization error gives false and leaves _container unchanged.
        /// </summary>
        public bool LoadSchFromCompressedXml(OpenFileDialog open_file_dialog, ref DeviceDataContainer _container)
        {
            bool result = true;
            open_file_dialog.Filter = "kedr2sch (*.kedr2sch)|*.kedr2sch|zip (*.zip)|*.zip";

            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(open_file_dialog.FileName))
                {
                    using (MemoryStream memory_stream = ICSharpZipWrapper.Decompress(open_file_dialog.FileName))
                    {
                        if (memory_stream != null)
                        {
                            // XmlSerializer reads from the stream's current position, so the
                            // stream is rewound in case decompression left it at the end.
                            memory_stream.Position = 0;
                            _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                            try
                            {
                                _container = (DeviceDataContainer)_xmlSerializer.Deserialize(memory_stream);
                            }
                            catch (Exception e)
                            {
                                result = false;
                            }
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Same flow as LoadSchFromCompressedXml but with a known file name. The result starts as
        /// File.Exists, so a missing file returns false without any further work.
        /// </summary>
        public bool LoadCompressedXml(ref DeviceDataContainer _container, string _filename)
        {
            bool result = File.Exists(_filename);
            if (result)
            {
                using (MemoryStream memory_stream = ICSharpZipWrapper.Decompress(_filename))
                {
                    if (memory_stream != null)
                    {
                        // Rewound for the same reason as in LoadSchFromCompressedXml:
                        // deserialization starts from the current position.
                        memory_stream.Position = 0;
                        _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                        try
                        {
                            _container = (DeviceDataContainer)_xmlSerializer.Deserialize(memory_stream);
                        }
                        catch (Exception e)
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
            }            
            return result;
        }
        /// <summary>
        /// Errors are swallowed and nothing is returned. The caller can only tell failure from
        /// success by whether _container changed.
        /// </summary>
        public void LoadFromXml(OpenFileDialog open_file_dialog, ref DeviceDataContainer _container)
        {
            open_file_dialog.Filter = "файлы контейнеров настроек устройства (*.xml)|*.xml|All files (*.*)|*.*";
            Int64 read_data_byte_cnt = 0;
            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_rd = File.Open(open_file_dialog.FileName, FileMode.Open);
                _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                try
                {
                    _container = _xmlSerializer.Deserialize(file_rd) as DeviceDataContainer;
                }
                catch (Exception e)
                {

                }
                file_rd.Close();
            }
        }
        /// <summary>
        /// File.Create overwrites an existing file. On a serialization error the inner exception's
        /// message is shown, because XmlSerializer wraps the underlying error, and a partly written
        /// file may be left behind.
        /// </summary>
        public void Save2Xml(ref DeviceDataContainer _container, string _filename)
        {
            file_wr = File.Create(_filename);
            try
            {
                _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                _xmlSerializer.Serialize(file_wr, _container);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.InnerException.Message);
            }
            file_wr.Close();
        }
        /// <summary>
        /// Serializes into memory first, then rewinds so that Compress reads the whole XML and
        /// writes it into _filename as an entry named _xmlname. Exceptions are not caught here.
        /// </summary>
        public void Save2CompressedXml(ref DeviceDataContainer _container, string _filename, string _xmlname)
        {
            using (MemoryStream mem_procy = new MemoryStream())
            {
                _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                _xmlSerializer.Serialize(mem_procy, _container);
                mem_procy.Position = 0;
                ICSharpZipWrapper.Compress(mem_procy, _filename, _xmlname);
            }
        }
        /// <summary>
        /// The entry name inside the archive is built from the current date and time, formatted
        /// according to the current culture. Returns true only after the user confirms the dialog
        /// and compression completes without throwing.
        /// </summary>
        public bool SaveSCH2CompressedXml(ref DeviceDataContainer _container, SaveFileDialog save_file_dialog)
        {
            bool result = false;
            save_file_dialog.Filter = "kedr2sch (*.kedr2sch)|*.kedr2sch";
            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                using (MemoryStream mem_procy = new MemoryStream())
                {
                    _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                    _xmlSerializer.Serialize(mem_procy, _container);
                    mem_procy.Position = 0;
                    ICSharpZipWrapper.Compress(mem_procy, save_file_dialog.FileName, "arch_" + DateTime.Now.ToShortDateString() + "_" + DateTime.Now.ToLongTimeString() + ".xml");
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Dialog version of Save2Xml. Unlike the file-name overload, it shows the outer
        /// exception's own message.
        /// </summary>
        public void Save2Xml(ref DeviceDataContainer _container, SaveFileDialog save_file_dialog)
        {
            save_file_dialog.Filter = "файлы контейнеров настроек устройства (*.xml)|*.xml|All files (*.*)|*.*";
            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_wr = File.Create(save_file_dialog.FileName);                
                try
                {
                    
                    _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                    _xmlSerializer.Serialize(file_wr, _container);
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show(e.Message);
                }
                file_wr.Close();
            }
        }
        /// <summary>
        /// Uses the prebuilt comm-matrix serializer. Serialization errors propagate to the caller.
        /// </summary>
        public void Save2Xml(SaveFileDialog save_file_dialog, DeviceCommMx.CommMxByteArray comm_mx)
        {
            save_file_dialog.Filter = "файлы исполнительных схем (*.xml)|*.xml|All files (*.*)|*.*";
            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_wr = File.Create(save_file_dialog.FileName);
                comm_mx_serializer.Serialize(file_wr, comm_mx);                
                file_wr.Close();
            }
        }
        /// <summary>
        /// Replaces comm_mx with the deserialized object only when the user confirms.
        /// Deserialization errors propagate to the caller.
        /// </summary>
        public void LoadFromXml(OpenFileDialog open_file_dialog, ref DeviceCommMx.CommMxByteArray comm_mx)
        {
            open_file_dialog.Filter = "файлы исполнительных схем (*.xml)|*.xml|All files (*.*)|*.*";
            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_rd = File.Open(open_file_dialog.FileName, FileMode.Open);
                comm_mx = (DeviceCommMx.CommMxByteArray)comm_mx_serializer.Deserialize(file_rd);
                file_rd.Close();
            }
        }
        /// <summary>
        /// ERM settings counterpart of the comm-matrix save, using the prebuilt ERM serializer.
        /// </summary>
        public void Save2Xml(SaveFileDialog save_file_dialog, DeviceSettings.ERMSettingsByteArray settings)
        {
            save_file_dialog.Filter = "файлы настроек МИР (*.xml)|*.xml|All files (*.*)|*.*";
            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_wr = File.Create(save_file_dialog.FileName);
                erm_settings_serializer.Serialize(file_wr, settings);                
                file_wr.Close();
            }
        }
        /// <summary>
        /// Loads ERM settings with the prebuilt serializer, replacing settings only when the user
        /// confirms.
        /// </summary>
        public void LoadFromXml(OpenFileDialog open_file_dialog, ref DeviceSettings.ERMSettingsByteArray settings)
        {
            open_file_dialog.Filter = "файлы настроек МИР (*.xml)|*.xml|All files (*.*)|*.*";
            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_rd = File.Open(open_file_dialog.FileName, FileMode.Open);
                settings = (DeviceSettings.ERMSettingsByteArray)erm_settings_serializer.Deserialize(file_rd);
                file_rd.Close();
            }
        }
        /// <summary>
        /// MM settings save through the prebuilt MM serializer.
        /// </summary>
        public void Save2Xml(SaveFileDialog save_file_dialog, DeviceSettings.MMSettingsByteArray settings)
        {
            save_file_dialog.Filter = "файлы настроек МУ (*.xml)|*.xml|All files (*.*)|*.*";
            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_wr = File.Create(save_file_dialog.FileName);
                mm_settings_serializer.Serialize(file_wr, settings);
                file_wr.Close();
            }
        }
        /// <summary>
        /// Loads MM settings with the MM serializer, replacing settings only when the user
        /// confirms.
        /// </summary>
        public void LoadFromXml(OpenFileDialog open_file_dialog, ref DeviceSettings.MMSettingsByteArray settings)
        {
            open_file_dialog.Filter = "файлы настроек МИР (*.xml)|*.xml|All files (*.*)|*.*";
            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_rd = File.Open(open_file_dialog.FileName, FileMode.Open);
                settings = (DeviceSettings.MMSettingsByteArray)mm_settings_serializer.Deserialize(file_rd);
                file_rd.Close();
            }
        }
        /// <summary>
        /// Builds new jagged arrays and copies priority, each byte of sw_str and crc, so later
        /// edits to comm_mx do not reach the device. For example, a device with 2 rows of 3 entries
        /// gets 2 new arrays of 3 entries. A null sw_str is not copied and stays at the new
        /// element's default.
        /// </summary>
        public void GetCommMxCopyFromDevice(Device_t dev, ref DeviceCommMx.CommMxByteArray comm_mx)
        {
            comm_mx.data = new Device_t.t_erm_pa_comm_mx_v2_struct[dev.devices_comm_mx.Length][];
            for (int i = 0; i < dev.devices_comm_mx.Length; i++)
            {
                comm_mx.data[i] = new Device_t.t_erm_pa_comm_mx_v2_struct[dev.devices_comm_mx[i].Length];
                for (int j = 0; j < dev.devices_comm_mx[i].Length; j++)
                {
                    comm_mx.data[i][j].priority = dev.devices_comm_mx[i][j].priority;
                    if (dev.devices_comm_mx[i][j].sw_str != null)
                    {
                        comm_mx.data[i][j].sw_str = new byte[dev.devices_comm_mx[i][j].sw_str.Length];
                        for (int p = 0; p < dev.devices_comm_mx[i][j].sw_str.Length; p++)
                        {
                            comm_mx.data[i][j].sw_str[p] = dev.devices_comm_mx[i][j].sw_str[p];
                        }
                    }                    
                    comm_mx.data[i][j].crc = dev.devices_comm_mx[i][j].crc;
                }
            }
        }
        /// <summary>
        /// Unlike GetCommMxCopyFromDevice, this shares the device's array, so edits made through
        /// comm_mx.data change the device's matrix.
        /// </summary>
        public void GetCommMxFromDevice(Device_t dev, ref DeviceCommMx.CommMxByteArray comm_mx)
        {
            comm_mx.data = dev.devices_comm_mx;
        }
        public void GetCommMxFromDevice(Device_t dev, ref CommMx.Mx comm_mx)
        {
            comm_mx.data = dev.devices_comm_mx;
        }

        /// <summary>
        /// The device takes the wrapper's array reference itself, so the two stay linked
        /// afterwards.
        /// </summary>
        public void DeviceCommMxSet(ref Device_t dev, DeviceCommMx.CommMxByteArray comm_mx)
        {
            dev.devices_comm_mx = comm_mx.data;
        }
        public void DeviceCommMxSet(ref Device_t dev, CommMx.Mx comm_mx)
        {
            dev.devices_comm_mx = comm_mx.data;
        }
        /// <summary>
        /// Uses the v1 specification when its cbnt_ntwrk_unit_ccm is set, otherwise v2 when its is
        /// set. If neither is set, spec.data is left unchanged.
        /// </summary>
        public void GetCbntNtwrkSpecFromDevice(Device_t dev, ref CbntNtwrk.Specification spec)
        {
            if(dev.cbnt_ntwrk_spec_v1.cbnt_ntwrk_unit_ccm != null)
                spec.data = dev.cbnt_ntwrk_spec_v1;
            else if (dev.cbnt_ntwrk_spec_v2.cbnt_ntwrk_unit_ccm != null)
                spec.data = dev.cbnt_ntwrk_spec_v2;
        }

        public void GetMstrUIDFromDevice(Device_t dev, ref CbntNtwrk.Specification spec)
        {
            spec.MstrUID = dev.MstrUID;
        }
        public void GetCbntKeyStateFromDevice(Device_t dev, ref CbntKey.KeyState key)
        {
            key.data = dev.cbnt_key_state;
        }
    }
}
