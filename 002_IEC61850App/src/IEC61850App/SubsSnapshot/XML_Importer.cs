/*
 * Reads the subscriber snapshot XML written by the SubsSnapshot exporter back into a SubsSnapshot.
 * When the SubscriberSnapshot root has children, Parse fills the version, the subscription list
 * and the command list from whichever sections are present. Each entry is rebuilt from the Value
 * attributes of fixed child names: char buffers are padded back to fixed lengths, and dotted paths
 * are split into six-byte arrays. A document that is not well-formed XML makes Parse return null,
 * and other failures, such as a missing element or an out-of-range number, reach the caller.
 */
using CommClassLib.IEC61850.DataTypes;
using CommClassLib.Utils;
using System;
using System.Xml;
using System.Xml.Linq;

namespace IEC61850App.SubsSnapshot
{
  internal class XML_Importer
  {
    public SubsSnapshot Parse(string filepath)
    {
      SubsSnapshot newShot = new SubsSnapshot();
      try
      {
        XDocument xDoc = XDocument.Load(filepath, LoadOptions.SetLineInfo);

        XElement root = xDoc.Element("SubscriberSnapshot");

        // A missing or empty root gives a default-constructed snapshot rather than null.
        if (root != null && root.HasElements)
        {
          XElement xCommonConfig = root.Element("BasicConfiguration");
          if (xCommonConfig != null)
          {
            ParseBasicConfiguration(newShot.Config, xCommonConfig);
          }

          XElement xSubs = root.Element("Subscriptions");
          if (xSubs != null)
          {
            ParseSubs(newShot, xSubs);
          }

          XElement xCmds = root.Element("Commands");
          if (xCmds != null)
          {
            ParseCommands(newShot, xCmds);
          }
        }

        return newShot;
      }
      catch (XmlException)
      {
        // Null tells the caller the file could not be parsed as XML.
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
          if (!uint.TryParse(xConfNode.Attribute("Value").Value, out uint value))
          {
            throw new FormatException();
          }

          // The element name picks the property by reflection; an unknown name makes GetProperty
          // return null, and SetValue then throws NullReferenceException.
          config.GetType().GetProperty(xConfNode.Name.LocalName).SetValue(config, value);
        }
      }
    }

    private void ParseSubs(SubsSnapshot shot, XElement xSubs)
    {
      var sublist = xSubs.Elements();

      foreach (var xSubItem in sublist)
      {
        if (xSubItem.HasElements)
        {
          // All listed children are required, and values must fit their type, e.g. State "256"
          // throws OverflowException for a byte.
          uint cnfgRev = uint.Parse(xSubItem.Element("CnfgRev").Attribute("Value").Value);
          byte state = byte.Parse(xSubItem.Element("State").Attribute("Value").Value);
          ushort appID = ushort.Parse(xSubItem.Element("APPID").Attribute("Value").Value);

          byte[] dst_mac = CommonUtils.ToMACBytes(xSubItem.Element("DstMac").Attribute("Value").Value);

          char[] gocbRef = xSubItem.Element("GoCBref").Attribute("Value").Value.ToCharArray();
          // The strings are padded with '\0', or cut, to fixed lengths: 256 characters for goCBref
          // and 129 for goID, undoing the trimming done on export.
          Array.Resize(ref gocbRef, 256);
          
          char[] goID = xSubItem.Element("GoID").Attribute("Value").Value.ToCharArray();
          Array.Resize(ref goID, 129);

          t_userSub item = new t_userSub
          {
            cnfgRev = cnfgRev,
            state = state,
            dst_mac = dst_mac,
            appID = appID,
            goCBref = gocbRef,
            goID = goID,
          };

          shot.SubList.Add(item);
        }
      }
    }
    private void ParseCommands(SubsSnapshot shot, XElement xCmds)
    {
      var cmdList = xCmds.Elements();

      foreach (var xCmd in cmdList)
      {
        if (xCmd.HasElements)
        {
          byte type = byte.Parse(xCmd.Element("Type").Attribute("Value").Value);
          byte slotNum = byte.Parse(xCmd.Element("SlotNum").Attribute("Value").Value);
          byte numTX = byte.Parse(xCmd.Element("NumTX").Attribute("Value").Value);
          byte value = byte.Parse(xCmd.Element("ActValue").Attribute("Value").Value);
          ushort quality = ushort.Parse(xCmd.Element("Quality").Attribute("Value").Value);

          t_pathInSub valuePath = new t_pathInSub();
          valuePath.subNum = byte.Parse(xCmd.Element("ValueSub").Attribute("Value").Value);
          valuePath.activLvlCount = byte.Parse(xCmd.Element("ValuePathActiveLevel").Attribute("Value").Value);
          string strValuePath = xCmd.Element("ValuePath").Attribute("Value").Value;

          valuePath.levelNum = new byte[6];
          // Empty entries are removed, so "1..2" yields two parts. The loop always reads six
          // parts, so fewer than six throws IndexOutOfRangeException and any extra parts are
          // ignored.
          string[] temp = strValuePath.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
          for (int i = 0; i < valuePath.levelNum.Length; i++)
          {
            // Each part must be a decimal number from 0 to 255, or Convert.ToByte throws.
            valuePath.levelNum[i] = Convert.ToByte(temp[i],10);
          }

          t_pathInSub qualityPath = new t_pathInSub();
          qualityPath.subNum = byte.Parse(xCmd.Element("QualitySub").Attribute("Value").Value);
          qualityPath.activLvlCount = byte.Parse(xCmd.Element("QualityPathActiveLevel").Attribute("Value").Value);
          string strQualityPath = xCmd.Element("QualityPath").Attribute("Value").Value;

          qualityPath.levelNum = new byte[6];
          // The quality path follows the same rule: it needs at least six dot-separated numbers.
          temp = strQualityPath.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
          for (int i = 0; i < qualityPath.levelNum.Length; i++)
          {
            qualityPath.levelNum[i] = Convert.ToByte(temp[i],10);
          }

          t_subCommands item = new t_subCommands
          {
            type = type,
            slotNum = slotNum,
            numTX = numTX,
            value = value,
            quality = quality,
            valuePath = valuePath,
            qualityPath = qualityPath
          };

          shot.CommandList.Add(item);
        }
      }
    }

  }
}
