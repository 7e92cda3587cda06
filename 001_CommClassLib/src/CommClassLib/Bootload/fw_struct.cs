/*
 * Firmware block for XML serialisation: start address, lines as offset plus 32-bit words, and raw
 * Data that XmlSerializer skips.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CommClassLib.Bootload
{
    public class FirmwareBlock
    {
        public uint StartAddr;
        public List<FirmwareStr> FW_StringList;
        [XmlIgnore]
        public byte[] Data;

    }
    public class FirmwareStr
    {
        public uint FW_StringOffSet;
        public uint[] FWString;
    }
}
