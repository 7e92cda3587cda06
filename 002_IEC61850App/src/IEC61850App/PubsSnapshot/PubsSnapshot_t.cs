/*
 * Data holders for a publisher snapshot: a configuration with a version that defaults to 1, and a
 * list of GOOSE control blocks, each holding its settings, its kept dataset elements and its two
 * reference strings.
 */
using System.Collections.Generic;

using CommClassLib.Device;

namespace IEC61850App.PubsSnapshot
{
  public class GCB_FullInfo
  {
    public Device_t.t_one_gcb_settings Gcb_settings;
    public List<Device_t.t_DS_element_settings> Elements = new List<Device_t.t_DS_element_settings>();
    public string DatSet;
    public string GocbRef;
  }

  public class BasicConfiguration
  {
    public uint Version { get; set; } = 1;
  }
  public class PubsSnapshot
  {
    public BasicConfiguration Config { get; set; } = new BasicConfiguration();
    public List<GCB_FullInfo> GooseCBs = new List<GCB_FullInfo>();
  }
}
