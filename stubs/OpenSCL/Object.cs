// Stand-in for LibOpenSCL: OpenSCL.Object, one loaded SCL file (root element SCL) and its XML (de)serialisation.
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using IEC61850.SCL;

namespace OpenSCL
{
    public class Object
    {
        static readonly XmlSerializer serializer = new XmlSerializer(typeof(SCL), SCL.Namespace);

        /// <summary>The root element of the file; null until <see cref="Deserialize"/> has read one.</summary>
        public SCL Configuration { get; set; }

        /// <summary>The IED elements of <see cref="Configuration"/>.</summary>
        public tIED[] ConfiguredDevices => Configuration?.IED;

        /// <summary>Reads an SCL file (SCD, CID, ICD, ...); throws when the file is missing or not SCL.</summary>
        public void Deserialize(string fileName)
        {
            using (XmlReader reader = XmlReader.Create(fileName))
                Configuration = (SCL)serializer.Deserialize(reader);
        }

        /// <summary>Writes <see cref="Configuration"/> to an SCL file (UTF-8, indented).</summary>
        public void Serialize(string fileName)
        {
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (Stream stream = File.Create(fileName))
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
                serializer.Serialize(writer, Configuration, Configuration.xmlns);
        }
    }
}
