/*
 * Turns a device's GOOSE publisher settings into a snapshot. For each control block whose
 * startConditions has bit 0x10 clear, it stores DeepCopy copies of the block settings and its
 * dataset, asks the device for the dataset and control-block reference strings, and keeps only the
 * dataset elements whose group is nonzero.
 */
using CommClassLib.Device;

using System.Linq;

namespace IEC61850App.PubsSnapshot
{
  internal class Builder
  {
    public static PubsSnapshot BuildSnapshot(Device_t device)
    {
      PubsSnapshot result = new PubsSnapshot();

      int gcbCount = device.Settings_61850_rd.publisher.settings_mas.Count();

      for (int i = 0; i < gcbCount; i++)
      {
        var cbSettings = device.Settings_61850_rd.publisher.settings_mas[i];

        var confRevMask = 0x10;
        // A block with bit 0x10 set is skipped and does not appear in the snapshot at all, e.g.
        // startConditions 0x12 is skipped while 0x02 is kept.
        if ((cbSettings.startConditions & confRevMask) == 0x00)
        {
          GCB_FullInfo currentGCB = new GCB_FullInfo();
          currentGCB.Gcb_settings = (Device_t.t_one_gcb_settings)cbSettings.DeepCopy();

          var datSetSetting = (Device_t.t_one_DS_settings)device.GCB_GetDS(cbSettings, i).DeepCopy();
          currentGCB.DatSet = device.GCB_Get_datSet(cbSettings, i);
          currentGCB.GocbRef = device.GCB_Get_gocbRef(cbSettings, i);

          foreach (var dataSetElement in datSetSetting.element_list)
          {
            // Elements with group 0 are dropped, so Elements can be shorter than the dataset's
            // element_list.
            if (dataSetElement.elmt_group != 0)
            {
              currentGCB.Elements.Add(dataSetElement);
            }
          }

          result.GooseCBs.Add(currentGCB);
        }
      }

      return result;
    }
  }
}
