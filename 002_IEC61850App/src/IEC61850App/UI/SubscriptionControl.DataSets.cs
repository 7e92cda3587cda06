/*
 * Builds the subscription signals of one data set from a parsed SCL object. It searches every IED,
 * access point and logical device for the named logical device and data set. For each matching
 * FCDA it makes a Signal_t whose value path gives the FCDA position and, for a whole data object,
 * the attribute position. Quality paths are allocated but left at zero.
 */
using CommClassLib.IEC61850.DataTypes;
using IEC61850.SCL;
using System.Collections.Generic;

namespace IEC61850App.UI
{
    public partial class SubscriptionControl
    {
        /// <summary>
        /// Сигналы набора данных _dataSet логического устройства _ldevice_name с атрибутом _daName (stVal, q).
        /// Путь в GOOSE: [номер FCDA] для FCDA с атрибутом; [номер FCDA, номер атрибута] для FCDA целого
        /// объекта данных (порядок ST: stVal, q, t)
        /// </summary>
        public static List<Signal_t> GetSignalsInDataSet(OpenSCL.Object _obj, string _ldevice_name, string _dataSet, string _daName)
        {
            List<Signal_t> res = new List<Signal_t>();
            // Missing SCL data gives an empty list instead of an exception.
            if (_obj == null || _obj.ConfiguredDevices == null)
                return res;
            foreach (tIED ied in _obj.ConfiguredDevices)
                foreach (tAccessPoint ap in ied.AccessPoint ?? new tAccessPoint[0])
                    foreach (tLDevice ld in ap.Server?.LDevice ?? new tLDevice[0])
                    {
                        // Logical devices are matched only by instance name, so matching instances
                        // in several IEDs all add signals.
                        if (ld.inst != _ldevice_name || ld.LN0 == null || ld.LN0.DataSet == null)
                            continue;
                        foreach (tDataSet ds in ld.LN0.DataSet)
                        {
                            if (ds.name != _dataSet || ds.FCDA == null)
                                continue;
                            for (int k = 0; k < ds.FCDA.Length; k++)
                            {
                                tFCDA fcda = ds.FCDA[k];
                                Signal_t signal = new Signal_t();
                                signal.DataSet = _dataSet;
                                signal.valuePath.levelNum = new byte[PathInSubLevelNum];
                                // Level 0 is the FCDA's position in the data set; for example, the
                                // third FCDA gets 2.
                                signal.valuePath.levelNum[0] = (byte)k;
                                signal.qualityPath.levelNum = new byte[PathInSubLevelNum];
                                string name = fcda.ldInst + "/" + fcda.prefix + fcda.lnClassText + fcda.lnInst + "." + fcda.doName;
                                // An FCDA that names exactly the requested attribute gives a
                                // one-level path.
                                if (fcda.daName == _daName)
                                {
                                    signal.valuePath.activLvlCount = 1;
                                    signal.Desc = name + "." + fcda.daName;
                                }
                                else if (string.IsNullOrEmpty(fcda.daName))
                                {
                                    signal.valuePath.activLvlCount = 2;
                                    // For a whole data object, the second level picks the
                                    // attribute in ST order: q gives 1, and any other name gives 0
                                    // (stVal).
                                    signal.valuePath.levelNum[1] = (byte)(_daName == "q" ? 1 : 0);
                                    signal.Desc = name + "." + _daName;
                                }
                                else
                                    continue;
                                // Only the two cases above reach this line. FCDAs for other
                                // attributes are skipped, but k still counts them, so each path
                                // keeps its position in the data set.
                                res.Add(signal);
                            }
                        }
                    }
            return res;
        }
    }
}
