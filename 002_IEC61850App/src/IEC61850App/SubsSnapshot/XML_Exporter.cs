/*
 * Writes a subscriber snapshot to an XML file whose root is SubscriberSnapshot: the version under
 * BasicConfiguration, then a Subscriptions section and a Commands section, each written only when
 * its list is non-empty. Every value goes into a Value attribute of a named child element, the
 * layout the SubsSnapshot importer reads. Char buffers are written without their '\0' padding, and
 * level paths are written as dot-separated decimal numbers.
 */
using CommClassLib.IEC61850.DataTypes;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace IEC61850App.SubsSnapshot
{
  public class XML_Exporter
  {
    public void Export(string filepath, SubsSnapshot shot)
    {
      try
      {
        XElement xConfig = new XElement("SubscriberSnapshot");
        XDocument xDoc = new XDocument(xConfig);

        XElement xCommonConfig = new XElement("BasicConfiguration");
        xCommonConfig.Add(new XElement("Version", new XAttribute("Value", shot.Config.Version)));

        xConfig.Add(xCommonConfig);

        ExportSubscriptions(xConfig, shot.SubList);
        ExportCommands(xConfig, shot.CommandList);

        xDoc.Save(filepath);
      }
      catch (Exception)
      {
        // Failures while building or saving are rethrown unchanged.
        throw;
      }
    }

    private void ExportSubscriptions(XElement xConfig, List<t_userSub> subs)
    {
      if (subs.Count > 0)
      {
        XElement xSubs = new XElement("Subscriptions");
        xConfig.Add(xSubs);

        foreach (var item in subs)
        {
          XElement xSub = new XElement("Subscription");
          xSub.Add(new XElement("CnfgRev", new XAttribute("Value", item.cnfgRev)));
          xSub.Add(new XElement("State", new XAttribute("Value", item.state)));
          xSub.Add(new XElement("APPID", new XAttribute("Value", item.appID)));

          // The MAC is written as six two-digit uppercase hex bytes joined by colons, e.g.
          // {0x01,0x0C,0xCD,0x01,0x00,0x01} becomes "01:0C:CD:01:00:01"; dst_mac needs at least
          // six entries.
          string strMAC = $"{item.dst_mac[0]:X2}" + ":"
            + $"{item.dst_mac[1]:X2}" + ":"
            + $"{item.dst_mac[2]:X2}" + ":"
            + $"{item.dst_mac[3]:X2}" + ":"
            + $"{item.dst_mac[4]:X2}" + ":"
            + $"{item.dst_mac[5]:X2}";
          xSub.Add(new XElement("DstMac", new XAttribute("Value", strMAC)));

          // Trailing '\0' padding is trimmed; the importer pads goCBref back to 256 characters and
          // goID to 129.
          string gocbRef = new string(item.goCBref).TrimEnd('\0');
          xSub.Add(new XElement("GoCBref", new XAttribute("Value", gocbRef)));

          string goID = new string(item.goID).TrimEnd('\0');
          xSub.Add(new XElement("GoID", new XAttribute("Value", goID)));

          xSubs.Add(xSub);
        }
      }
    }

    private void ExportCommands(XElement xConfig, List<t_subCommands> cmds)
    {
      if (cmds.Count > 0)
      {
        XElement xCmds = new XElement("Commands");
        xConfig.Add(xCmds);

        foreach (var cmd in cmds)
        {
          t_subCommands item = cmd;
          XElement xCmd = new XElement("Command");
          xCmd.Add(new XElement("Type", new XAttribute("Value", item.type)));
          xCmd.Add(new XElement("SlotNum", new XAttribute("Value", item.slotNum)));
          xCmd.Add(new XElement("NumTX", new XAttribute("Value", item.numTX)));

          xCmd.Add(new XElement("ActValue", new XAttribute("Value", item.value)));
          xCmd.Add(new XElement("Quality", new XAttribute("Value", item.quality)));

          string strValuePath = "";
          // Each level number is followed by a dot, e.g. levelNum {1,2,0,0,0,0} builds
          // "1.2.0.0.0.0.".
          foreach (var item1 in item.valuePath.levelNum)
          {
            strValuePath += $"{item1}.";
          }
          // This drops the final dot. levelNum must have at least one entry, because an empty
          // string would give Substring a length of -1, which throws ArgumentOutOfRangeException.
          strValuePath = strValuePath.Substring(0, strValuePath.Length - 1);

          xCmd.Add(new XElement("ValueSub", new XAttribute("Value", item.valuePath.subNum)));
          xCmd.Add(new XElement("ValuePathActiveLevel", new XAttribute("Value", item.valuePath.activLvlCount)));
          xCmd.Add(new XElement("ValuePath", new XAttribute("Value", strValuePath)));

          string strQualityPath = "";
          foreach (var item1 in item.qualityPath.levelNum)
          {
            strQualityPath += $"{item1}.";
          }
          // The quality path uses the same dotted form, and the importer reads exactly six numbers
          // back from it.
          strQualityPath = strQualityPath.Substring(0, strQualityPath.Length - 1);

          xCmd.Add(new XElement("QualitySub", new XAttribute("Value", item.qualityPath.subNum)));
          xCmd.Add(new XElement("QualityPathActiveLevel", new XAttribute("Value", item.qualityPath.activLvlCount)));
          xCmd.Add(new XElement("QualityPath", new XAttribute("Value", strQualityPath)));

          xCmds.Add(xCmd);
        }
      }
    }

  }
}
