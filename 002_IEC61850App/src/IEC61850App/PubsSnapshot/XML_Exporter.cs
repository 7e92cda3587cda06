/*
 * Writes a publisher snapshot to an XML file whose root is PublisherSnapshot: a BasicConfiguration
 * element with the version, then a GCBs element with one GCB per control block, each holding its
 * settings and an AllData list of group and index pairs. Every value is stored in a Value
 * attribute of its own named child element, which is the layout the importer in this namespace
 * reads back.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using CommClassLib.Device;
using System.Collections.Generic;

namespace IEC61850App.PubsSnapshot
{
  internal class XML_Exporter
  {
    public void Export(string filepath, PubsSnapshot shot)
    {
      // Any failure while building or saving, such as a bad path, is rethrown unchanged to the
      // caller.
      try
      {
        XElement xConfig = new XElement("PublisherSnapshot");
        XDocument xDoc = new XDocument(xConfig);

        XElement xCommonConfig = new XElement("BasicConfiguration");
        xCommonConfig.Add(new XElement("Version", new XAttribute("Value", shot.Config.Version)));

        xConfig.Add(xCommonConfig);
        ExportGCBs(xConfig, shot.GooseCBs);

        xDoc.Save(filepath);
      }
      catch (Exception)
      {
        throw;
      }
    }

    private void ExportGCBs(XElement xConfig, List<GCB_FullInfo> gcbs)
    {
      // With an empty list no GCBs element is written, and the importer then leaves its list
      // empty.
      if (gcbs.Count > 0)
      {
        XElement xGCBs = new XElement("GCBs");
        xConfig.Add(xGCBs);

        int gcbCount = gcbs.Count();
        for (int i = 0; i < gcbCount; i++)
        {
          var gcb = gcbs[i].Gcb_settings;

          XElement xGCB = new XElement("GCB");
          xGCB.Add(new XElement("CnfgRev", new XAttribute("Value", gcb.confRev)));
          xGCB.Add(new XElement("IniFlags", new XAttribute("Value", gcb.startConditions)));

          string strMAC = gcb.GetMAC(":");

          xGCB.Add(new XElement("DstMac", new XAttribute("Value", strMAC)));
          xGCB.Add(new XElement("APPID", new XAttribute("Value", gcb.appID)));
          xGCB.Add(new XElement("TCI", new XAttribute("Value", gcb.tci)));

          xGCB.Add(new XElement("GocbRef", new XAttribute("Value", gcbs[i].GocbRef)));
          xGCB.Add(new XElement("DatSet", new XAttribute("Value", gcbs[i].DatSet)));

          // goID is a fixed-size char buffer padded with '\0'; the padding is trimmed so only the
          // text is saved, and the importer pads it back to 129 characters.
          string goID = new string(gcb.goID).TrimEnd('\0');
          xGCB.Add(new XElement("GoID", new XAttribute("Value", goID)));

          ExportDataSetAllData(xGCB, gcbs[i].Elements);

          xGCBs.Add(xGCB);
        }
      }
    }

    private void ExportDataSetAllData(XElement xConfig, List<Device_t.t_DS_element_settings> ds_elems)
    {
      // AllData is added even when the element list is empty, giving an AllData element with no
      // Data children.
      XElement xAllData = new XElement("AllData");
      xConfig.Add(xAllData);

      foreach (var item in ds_elems)
      {
        XElement xData = new XElement("Data");
        xData.Add(new XElement("Group", new XAttribute("Value", item.elmt_group)));
        xData.Add(new XElement("IndexInGroup", new XAttribute("Value", item.elmt_index)));

        xAllData.Add(xData);
      }
    }
  }
}
