/*
 * Holds a list of firmware records and stores it as an XML file with XmlSerializer, providing the
 * FilePath and Loaded members of i_DataContainer. LoadFromFile replaces Records only after
 * deserialization succeeds, then stores the path and raises Loaded. SaveToFile writes Records and
 * updates FilePath but raises no event. FWRecord is the serialized shape, and its public fields
 * become XML elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using CommClassLib.Bootload;

namespace CommClassLib.Containers
{

    public class FirmwareContainer : i_DataContainer
    {
        public List<FWRecord> Records;

        //i_DataContainer
        public string FilePath { get; protected set; }

        public FirmwareContainer()
        {
            // Starts empty so records can be added before any load.
            Records = new List<FWRecord>();
        }

        public void LoadFromFile(string _path)
        {
            List<FWRecord> fromXml;
            try
            {
                XmlSerializer LoadRecordSerializer = new XmlSerializer(typeof(List<FWRecord>));
                FileStream LoadRecordStream = File.Open(_path, FileMode.Open);
                fromXml = (List<FWRecord>)LoadRecordSerializer.Deserialize(LoadRecordStream);
                LoadRecordStream.Close();
            }
            catch (Exception ex)
            {
                // Rethrows the failure, leaving Records and FilePath unchanged.
                throw ex;
            }

            this.Records = fromXml;
            FilePath = _path;

            // Raised after Records and FilePath are updated, so handlers see the newly loaded
            // data.
            OnLoaded();
        }

        //i_DataContainer
        public event EventHandler Loaded;
        protected void OnLoaded()
        {
            // Skips the call when nothing is subscribed; handlers receive null event args.
            if (Loaded != null)
                Loaded(this, null);
        }

        public void SaveToFile(string _path)
        {
            XmlSerializer CreatorSerializer = new XmlSerializer(typeof(List<FWRecord>));
            FileStream CreatorStream = File.Create(_path);
            CreatorSerializer.Serialize(CreatorStream, this.Records);
            CreatorStream.Close();

            FilePath = _path;
        }

    }

    /// <summary>
    /// Each public field is serialized as an XML element, and the Key array holds uint values.
    /// </summary>
    public class FWRecord
    {
        public t_header_struct Header;
        public byte AppArea;
        public uint[] Key;
        public List<FirmwareBlock> Firmware;
    }


}
