// Stand-in for LibOpenSCL: the SCL object model (namespace IEC61850.SCL) with the elements and attributes
// that IEC61850App uses, under their standard SCL names (namespace http://www.iec.ch/61850/2003/SCL).
// Elements and attributes that are not modelled are kept in the Any/AnyBefore/AnyAttr members, so that a
// file that is read and written again loses nothing.
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace IEC61850.SCL
{
    /// <summary>Keeps the attributes that the model does not name.</summary>
    public abstract class tAnyAttributes
    {
        [XmlAnyAttribute] public XmlAttribute[] AnyAttr;
    }

    /// <summary>tBaseElement: Private and Text come first in every element.</summary>
    public abstract class tBaseElement : tAnyAttributes
    {
        [XmlAnyElement("Text", Namespace = SCL.Namespace), XmlAnyElement("Private", Namespace = SCL.Namespace)]
        public XmlElement[] PrivateText;
    }

    [XmlRoot("SCL", Namespace = Namespace)]
    public class SCL : tBaseElement
    {
        public const string Namespace = "http://www.iec.ch/61850/2003/SCL";

        [XmlNamespaceDeclarations] public XmlSerializerNamespaces xmlns;
        [XmlAnyElement("Header", Namespace = Namespace), XmlAnyElement("Substation", Namespace = Namespace)]
        public XmlElement[] AnyBefore;
        public tCommunication Communication;
        [XmlElement("IED")] public tIED[] IED;
        public tDataTypeTemplates DataTypeTemplates;
        [XmlAnyElement] public XmlElement[] Any;
    }

    #region Communication
    public class tCommunication : tBaseElement
    {
        [XmlElement("SubNetwork")] public tSubNetwork[] SubNetwork;
        [XmlAnyElement] public XmlElement[] Any;
    }

    public class tSubNetwork : tBaseElement
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public string type;
        [XmlAnyElement] public XmlElement[] Any;
        [XmlElement("ConnectedAP")] public tConnectedAP[] ConnectedAP;
    }

    public class tConnectedAP : tBaseElement
    {
        [XmlAttribute] public string iedName;
        [XmlAttribute] public string apName;
        [XmlArray("Address"), XmlArrayItem("P")] public tP[] Address;
        [XmlElement("GSE")] public tGSE[] GSE;
        [XmlAnyElement] public XmlElement[] Any;
    }

    public class tGSE : tBaseElement
    {
        [XmlAttribute] public string ldInst;
        [XmlAttribute] public string cbName;
        [XmlArray("Address"), XmlArrayItem("P")] public tP[] Address;
        public tDurationInMilliSec MinTime;
        public tDurationInMilliSec MaxTime;
        [XmlAnyElement] public XmlElement[] Any;
    }

    /// <summary>One P element of an Address: its type and its text.</summary>
    [XmlInclude(typeof(tP_MACAddress)), XmlInclude(typeof(tP_APPID)), XmlInclude(typeof(tP_VLANID)), XmlInclude(typeof(tP_VLANPRIORITY))]
    public class tP
    {
        /// <summary>The type attribute as written in the file (also types that <see cref="tPTypeEnum"/> does not name).</summary>
        [XmlAttribute("type"), EditorBrowsable(EditorBrowsableState.Never)] public string typeText;
        [XmlIgnore] public tPTypeEnum type { get => EnumText.Parse<tPTypeEnum>(typeText); set => typeText = EnumText.Text(value); }
        [XmlText] public string Value;
    }
    [XmlType("tP_MAC-Address")] public class tP_MACAddress : tP { }
    [XmlType("tP_APPID")] public class tP_APPID : tP { }
    [XmlType("tP_VLAN-ID")] public class tP_VLANID : tP { }
    [XmlType("tP_VLAN-PRIORITY")] public class tP_VLANPRIORITY : tP { }

    /// <summary>MinTime/MaxTime of a GSE: milliseconds (unit s, multiplier m).</summary>
    public class tDurationInMilliSec
    {
        [XmlAttribute] public tSIUnitEnum unit;
        [XmlAttribute] public tUnitMultiplierEnum multiplier;
        [XmlText] public decimal Value;
    }
    #endregion

    #region IED
    public class tIED : tBaseElement
    {
        [XmlAttribute] public string name;
        [XmlAnyElement("Services", Namespace = SCL.Namespace)] public XmlElement[] AnyBefore;
        [XmlElement("AccessPoint")] public tAccessPoint[] AccessPoint;
        [XmlAnyElement] public XmlElement[] Any;
    }

    public class tAccessPoint : tBaseElement
    {
        [XmlAttribute] public string name;
        [XmlAnyElement("LN", Namespace = SCL.Namespace)] public XmlElement[] AnyBefore;
        public tServer Server;
        public tServerAt ServerAt;
        [XmlAnyElement] public XmlElement[] Any;
    }

    public class tServerAt : tBaseElement
    {
        [XmlAttribute] public string apName;
    }

    public class tServer : tBaseElement
    {
        [XmlAnyElement("Authentication", Namespace = SCL.Namespace)] public XmlElement[] AnyBefore;
        [XmlElement("LDevice")] public tLDevice[] LDevice;
        [XmlAnyElement] public XmlElement[] Any;
    }

    public class tLDevice : tBaseElement
    {
        [XmlAttribute] public string inst;
        public tLN0 LN0;
        [XmlElement("LN")] public tLN[] LN;
        [XmlAnyElement] public XmlElement[] Any;
    }

    /// <summary>What LN0 and LN have in common; LogControl, DOI, Inputs and Log are kept as XML.</summary>
    public abstract class tAnyLN : tBaseElement
    {
        [XmlAttribute] public string lnType;
        [XmlElement("DataSet")] public tDataSet[] DataSet;
        [XmlElement("ReportControl")] public tReportControl[] ReportControl;
        [XmlAnyElement("LogControl", Namespace = SCL.Namespace), XmlAnyElement("DOI", Namespace = SCL.Namespace),
         XmlAnyElement("Inputs", Namespace = SCL.Namespace), XmlAnyElement("Log", Namespace = SCL.Namespace)]
        public XmlElement[] AnyLN;
    }

    /// <summary>LN0 (its lnClass="LLN0" and inst="" are kept in AnyAttr).</summary>
    public class tLN0 : tAnyLN
    {
        [XmlElement("GSEControl")] public tGSEControl[] GSEControl;
        [XmlAnyElement] public XmlElement[] Any;
    }

    public class tLN : tAnyLN
    {
        string prefixValue;
        /// <summary>prefix: "" when the file does not say; written only when set or read.</summary>
        [XmlAttribute] public string prefix { get => prefixValue ?? ""; set => prefixValue = value; }
        [XmlIgnore] public bool prefixSpecified { get => prefixValue != null; set { if (!value) prefixValue = null; } }
        [XmlAttribute("lnClass"), EditorBrowsable(EditorBrowsableState.Never)] public string lnClassText;
        [XmlIgnore] public tLNClassEnum lnClass { get => EnumText.Parse<tLNClassEnum>(lnClassText); set => lnClassText = EnumText.Text(value); }
        [XmlAttribute] public uint inst;
        [XmlAnyElement] public XmlElement[] Any;
    }

    public class tDataSet : tBaseElement
    {
        [XmlAttribute] public string name;
        [XmlElement("FCDA")] public tFCDA[] FCDA;
        [XmlAnyElement] public XmlElement[] Any;
    }

    public class tFCDA : tAnyAttributes
    {
        [XmlAttribute] public string ldInst;
        [XmlAttribute] public string prefix;
        [XmlAttribute("lnClass"), EditorBrowsable(EditorBrowsableState.Never)] public string lnClassText;
        [XmlIgnore] public tLNClassEnum lnClass { get => EnumText.Parse<tLNClassEnum>(lnClassText); set => lnClassText = EnumText.Text(value); }
        [XmlAttribute] public string lnInst;
        [XmlAttribute] public string doName;
        [XmlAttribute] public string daName;
        [XmlAttribute] public tFCEnum fc;
    }

    /// <summary>tControl: name and datSet of a control block.</summary>
    public abstract class tControl : tBaseElement
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public string datSet;
    }

    public class tReportControl : tControl
    {
        [XmlAttribute] public uint intgPd;
        [XmlAttribute] public string rptID;
        [XmlAttribute] public uint confRev;
        [XmlAttribute] public bool buffered;
        [XmlAttribute] public uint bufTime;
        public tTrgOps TrgOps;
        public tReportControlOptFields OptFields;
        [XmlAnyElement] public XmlElement[] Any;
    }

    public class tTrgOps : tAnyAttributes
    {
        [XmlAttribute] public bool dchg;
        [XmlAttribute] public bool qchg;
        [XmlAttribute] public bool dupd;
        [XmlAttribute] public bool period;
        bool? giValue;
        /// <summary>gi: true when the file does not say (its SCL default); written only when set or read.</summary>
        [XmlAttribute] public bool gi { get => giValue ?? true; set => giValue = value; }
        [XmlIgnore] public bool giSpecified { get => giValue.HasValue; set { if (!value) giValue = null; } }
    }

    public class tReportControlOptFields : tAnyAttributes
    {
        [XmlAttribute] public bool seqNum;
        [XmlAttribute] public bool timeStamp;
        [XmlAttribute] public bool dataSet;
        [XmlAttribute] public bool reasonCode;
        [XmlAttribute] public bool dataRef;
        [XmlAttribute] public bool entryID;
        [XmlAttribute] public bool configRef;
        [XmlAttribute] public bool bufOvfl;
    }

    public class tGSEControl : tControl
    {
        [XmlAttribute] public uint confRev;
        [XmlIgnore] public bool confRevSpecified;
        [XmlAttribute] public tGSEControlTypeEnum type;
        [XmlAttribute] public string appID;
        [XmlAnyElement] public XmlElement[] Any;
    }
    #endregion

    #region DataTypeTemplates
    public class tDataTypeTemplates : tBaseElement
    {
        [XmlElement("LNodeType")] public tLNodeType[] LNodeType;
        [XmlAnyElement] public XmlElement[] Any;
    }

    public class tLNodeType : tBaseElement
    {
        [XmlAttribute] public string id;
        [XmlAttribute("lnClass"), EditorBrowsable(EditorBrowsableState.Never)] public string lnClassText;
        [XmlIgnore] public tLNClassEnum lnClass { get => EnumText.Parse<tLNClassEnum>(lnClassText); set => lnClassText = EnumText.Text(value); }
        [XmlElement("DO")] public tDO[] DO;
    }

    public class tDO : tBaseElement
    {
        [XmlAttribute] public string name;
    }
    #endregion
}
