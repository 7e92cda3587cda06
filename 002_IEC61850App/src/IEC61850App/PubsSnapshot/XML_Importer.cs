/*
 * Reads a publisher snapshot XML file in the exporter's layout back into a PubsSnapshot. Parse
 * loads the document and fills the version and the control-block list only from the sections that
 * are present, so missing sections keep their defaults. A document that is not well-formed XML
 * makes Parse return null, while a FormatException and any other failure, such as a missing
 * element, reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

using CommClassLib.Device;
using CommClassLib.Utils;

namespace IEC61850App.PubsSnapshot
{
  internal class XML_Importer
  {
    public PubsSnapshot Parse(string filepath)
    {
      PubsSnapshot newShot = new PubsSnapshot();
      try
      {
        XDocument xDoc = XDocument.Load(filepath, LoadOptions.SetLineInfo);

        XElement root = xDoc.Element("PublisherSnapshot");
        // A missing or empty PublisherSnapshot root gives an empty snapshot with version 1, not
        // null.
        if (root != null && root.HasElements)
        {
          XElement xCommonConfig = root.Element("BasicConfiguration");
          if (xCommonConfig != null)
          {
            ParseBasicConfiguration(newShot.Config, xCommonConfig);
          }

          XElement xGCBs = root.Element("GCBs");
          if (xGCBs != null)
          {
            ParseGCBs(newShot, xGCBs);
          }
        }

        return newShot;
      }
      catch (XmlException)
      {
        return null;
      }
      catch (FormatException)
      {
        throw;
      }
    }

    private void ParseBasicConfiguration(BasicConfiguration config, XElement xCommonConfig)
    {
      if (xCommonConfig.HasElements)
      {
        var xConfigNodes = xCommonConfig.Elements();
        foreach (var xConfNode in xConfigNodes)
        {
          // Every child of BasicConfiguration needs a Value attribute that parses as uint;
          // otherwise a FormatException is thrown.
          if (!uint.TryParse(xConfNode.Attribute("Value").Value, out uint value))
          {
            throw new FormatException();
          }

          // The element name is used as the property name, so Version sets Version; a name that
          // matches no property makes GetProperty return null, and SetValue then throws
          // NullReferenceException.
          config.GetType().GetProperty(xConfNode.Name.LocalName).SetValue(config, value);
        }
      }
    }

    private void ParseGCBs(PubsSnapshot shot, XElement xGCBs)
    {
      var gcbList = xGCBs.Elements();

      foreach (var xGCB in gcbList)
      {
        if (xGCB.HasElements)
        {
          // Every child element and its Value attribute are required. A missing one throws
          // NullReferenceException, and a value outside the target type's range throws
          // OverflowException, e.g. IniFlags "300" for a byte.
          uint cnfgRev = uint.Parse(xGCB.Element("CnfgRev").Attribute("Value").Value);
          byte iniFlags = byte.Parse(xGCB.Element("IniFlags").Attribute("Value").Value);

          byte[] dst_mac = CommonUtils.ToMACBytes(xGCB.Element("DstMac").Attribute("Value").Value);

          ushort appID = ushort.Parse(xGCB.Element("APPID").Attribute("Value").Value);
          ushort tci = ushort.Parse(xGCB.Element("TCI").Attribute("Value").Value);

          char[] goID = xGCB.Element("GoID").Attribute("Value").Value.ToCharArray();
          // goID is padded with '\0' to 129 characters, matching the trimming done on export; a
          // longer string is cut to 129.
          Array.Resize(ref goID, 129);

          string gocbRef = xGCB.Element("GocbRef").Attribute("Value").Value;
          string datSet = xGCB.Element("DatSet").Attribute("Value").Value;
          var listElem = new List<Device_t.t_DS_element_settings>();

          var xDataSet = xGCB.Element("AllData");

          if (xDataSet != null && xDataSet.HasElements)
          {
            int i = 0;
            Device_t.t_DS_element_settings ds_el = new Device_t.t_DS_element_settings();
            foreach (var item in xDataSet.Elements())
            {
              // Data elements with no children are skipped without error.
              if (item.HasElements)
              {
                ds_el.elmt_group = byte.Parse(item.Element("Group").Attribute("Value").Value);
                ds_el.elmt_index = byte.Parse(item.Element("IndexInGroup").Attribute("Value").Value);
                listElem.Add(ds_el);
              }

              i++;
            }
          }


          GCB_FullInfo item1 = new GCB_FullInfo
          {
            DatSet = datSet,
            GocbRef = gocbRef
          };
          item1.Gcb_settings = new Device_t.t_one_gcb_settings
          {
            confRev = cnfgRev,
            startConditions = iniFlags,
            tci = tci,
            dst_mac = dst_mac,
            appID = appID,
            goID = goID
          };
          item1.Elements = listElem;

          shot.GooseCBs.Add(item1);
        }
      }
    }

  }
}
