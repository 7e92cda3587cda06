/*
 * Converts a parsed SCL model into the controller's settings objects for one device. ImportFromSCL
 * stores the device and model, settles the firmware version, then fills network, common, data-set,
 * report and GOOSE publisher settings in that order, and ImportedSettings collects the results.
 * The data-set pass must run before the report and publisher passes, because both turn their
 * data-set name into an index in the 16-slot table it builds. Common, data-set, report and
 * publisher settings come only from the first IED and its first access point's server. Logical
 * devices whose inst is not one of four known names are skipped, and the fixed tables are padded
 * with placeholder entries.
 */
using CommClassLib.Device;
using IEC61850.SCL;
using OpenSCL;
using System;
using System.Collections.Generic;
using System.Text;

namespace OpenSCLConfigurator
{
    public class CID_Importer
    {
        private Device_t device;
        private OpenSCL.Object model;
        private tConnectedAP ap_master;
        private tConnectedAP ap_slave;
        private tIED ied;

        /// <summary>
        /// One entry per connected access point, appended by GetNetworkSettings and never cleared,
        /// so a second import on the same instance adds its entries after the first import's.
        /// </summary>
        private List<Controller_61850_Network_Settings> scl_network = new List<Controller_61850_Network_Settings>();
        /// <summary>
        /// These four start as defaults wrapping fresh structures, so ImportedSettings returns
        /// objects even before an import; the Get* passes overwrite their fields.
        /// </summary>
        private Controller_61850_RCB_Settings scl_reports = new Controller_61850_RCB_Settings(new Device_t.t_server61850_rcb_settings_64cmd());
        private Controller61850_GCB_Settings scl_publisher = new Controller61850_GCB_Settings(new Device_t.t_server61850_publisher_64cmd());
        private Controller_61850_DataSets_Settings scl_ds = new Controller_61850_DataSets_Settings(new Device_t.t_server61850_DS_settings());
        private Controller_61850_Server_Common_Settings scl_common = new Controller_61850_Server_Common_Settings(new Device_t.t_server61850_settings_v2());


        public List<Controller_61850_Settings> ImportedSettings
        {
            get
            {
                // Builds a new list on every read, but it holds the same settings objects, so
                // changes made through it reach this importer's state.
                List<Controller_61850_Settings> list = new List<Controller_61850_Settings>();
                foreach (Controller_61850_Network_Settings elem in scl_network)
                {
                    list.Add(elem);
                }
                list.Add(scl_common);
                list.Add(scl_ds);
                list.Add(scl_reports);
                list.Add(scl_publisher);
                return list;
            }
        }
        private byte[] GetArray(string src, char spliter, int frombase)
        {
            string[] arr = src.Split(spliter);
            byte[] res = new byte[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                res[i] = Convert.ToByte(arr[i], frombase);
            }
            return res;
        }
        public void ImportFromSCL(Device_t device, OpenSCL.Object _obj)
        {
            this.device = device;
            this.model = _obj;
            // If the device has not reported its firmware version, the highest known version is
            // written to the main info and to both blocks so all three agree.
            if (!this.device.mainInfo61850.fw_version_have_got)
            {
                this.device.mainInfo61850.fw_version = this.device.mainInfo61850.GetHighestVersionOfFW();
                this.device.block_master.service_functions_definitions.fw_version = this.device.mainInfo61850.GetHighestVersionOfFW();
                this.device.block_slave.service_functions_definitions.fw_version = this.device.mainInfo61850.GetHighestVersionOfFW();
            }
            // The data-set pass must precede the report and publisher passes, which look up
            // data-set indexes in scl_ds.ds_list.
            GetNetworkSettings();
            GetCommonSettings();
            GetDataSetsSettings();
            GetReportsSettings();
            GetPublisherSettings();
        }
        private void GetNetworkSettings()
        {
            foreach (tSubNetwork sub in model.Configuration.Communication.SubNetwork)
            {
                foreach (tConnectedAP ap in sub.ConnectedAP)
                {
                    // Array.Find returns the first parameter of that type, or null when the
                    // address has none.
                    tP ip_tag = Array.Find(ap.Address, x => x.type == tPTypeEnum.IP);
                    tP subnet_mask_tag = Array.Find(ap.Address, x => x.type == tPTypeEnum.IP_SUBNET);
                    tP gateway_tag = Array.Find(ap.Address, x => x.type == tPTypeEnum.IP_GATEWAY);
                    tP mac_tag = Array.Find(ap.Address, x => x.type == tPTypeEnum.MAC_Address);
                    Controller_61850_Network_Settings net_sett = new Controller_61850_Network_Settings(new Device_t.t_board_networkSettings());
                    net_sett.Self_ip_addr = GetArray(ip_tag != null ? ip_tag.Value : "0.0.0.0", '.', 10);
                    net_sett.Self_gw_addr = GetArray(gateway_tag != null ? gateway_tag.Value : "0.0.0.0", '.', 10);
                    net_sett.Self_mask_addr = GetArray(subnet_mask_tag != null ? subnet_mask_tag.Value : "0.0.0.0", '.', 10);
                    if (mac_tag != null)
                    {
                        // The MAC is dash-separated hex, so "01-0C-CD-01-00-01" becomes {0x01,
                        // 0x0C, 0xCD, 0x01, 0x00, 0x01}.
                        net_sett.Self_mac_addr = GetArray(mac_tag.Value, '-', 16);
                    }
                    else
                    {
                        // Without a MAC parameter, every such access point gets this same fixed
                        // address.
                        net_sett.Self_mac_addr = GetArray("4a-01-01-01-01-01", '-', 16);
                    }
                    scl_network.Add(net_sett);
                }
            }

        }
        private void GetCommonSettings()
        {
            // Only the first IED is used. The four buffers are reallocated zeroed on each call, so
            // bytes after the copied name stay 0.
            tIED ied = model.Configuration.IED[0];
            scl_common.iedName = new byte[32];
            scl_common.namCmd_inputs = new byte[64];
            scl_common.namCmd_outputs = new byte[64];
            scl_common.flags = new byte[4];
            byte[] buff;
            // This zeroes the device's own IED name buffer, not scl_common's. The imported name is
            // written only to scl_common.
            for (int i = 0; i < device.Settings_61850.server61850_common.iedName.Length; ++i)
            {
                device.Settings_61850.server61850_common.iedName[i] = 0;
            }
            // A name of 1 to 31 characters is kept, so at least one zero byte follows it in the
            // 32-byte buffer. Any other length uses the fallback name. ASCII encoding turns each
            // non-ASCII character into '?'.
            if (ied.name.Length > 0 && ied.name.Length < 32)
            {
                buff = Encoding.ASCII.GetBytes(ied.name);
            }
            else
            {
                buff = Encoding.ASCII.GetBytes("KEDR2_RXTX_");
            }
            for (int i = 0; i < buff.Length; ++i)
            {
                scl_common.iedName[i] = buff[i];
            }
        }
        /// <summary>
        /// Maps the exact, case-sensitive inst of a logical device to its type. Every other value
        /// gives NONE, which the data-set, report and publisher passes use to skip that logical
        /// device.
        /// </summary>
        private Controller_61850_Constants.LogicalDeviceTypes GetDevType(string inst)
        {
            if (inst == "SYS")
            {
                return Controller_61850_Constants.LogicalDeviceTypes.SYS;
            }
            if (inst == "RX01")
            {
                return Controller_61850_Constants.LogicalDeviceTypes.RX;
            }
            if (inst == "TX01")
            {
                return Controller_61850_Constants.LogicalDeviceTypes.TX;
            }
            if (inst == "CMT01")
            {
                return Controller_61850_Constants.LogicalDeviceTypes.CMT;
            }
            return Controller_61850_Constants.LogicalDeviceTypes.NONE;
        }
        private void GetDataSetsSettings()
        {
            // Reads the server of the first access point of the first IED.
            tServer srvc = model.Configuration.IED[0].AccessPoint[0].Server;

            List<Device_t.t_one_DS_settings> list = new List<Device_t.t_one_DS_settings>();
            if (srvc.LDevice != null)
            {
                foreach (tLDevice ld in srvc.LDevice)
                {
                    Controller_61850_Constants.LogicalDeviceTypes type;
                    type = GetDevType(ld.inst);
                    if (type == Controller_61850_Constants.LogicalDeviceTypes.NONE)
                    {
                        continue;
                    }
                    if (ld.LN0.DataSet != null)
                    {
                        foreach (tDataSet ds in ld.LN0.DataSet)
                        {
                            Device_t.t_one_DS_settings ds_sett = new Device_t.t_one_DS_settings();
                            // Each data set has room for 96 elements. Slots without a matched
                            // element stay default.
                            ds_sett.element_list = new Device_t.t_DS_element_settings[96];
                            int num = 0;
                            Device_t.t_DS_element_settings el = new Device_t.t_DS_element_settings();
                            foreach (tFCDA fcda in ds.FCDA)
                            {
                                // Builds the element reference as prefix, lnClass and lnInst, then
                                // "$fc", "$doName" and "$daName". Empty or null parts are left
                                // out. For example, lnClass GGIO, lnInst "1", fc ST, doName "Ind1"
                                // and daName "stVal" give "GGIO1$ST$Ind1$stVal".
                                string str = "";
                                if (fcda.prefix != null && fcda.prefix != "")
                                {
                                    str += fcda.prefix;
                                }
                                str += fcda.lnClass.ToString();
                                if (fcda.lnInst != null && fcda.lnInst != "")
                                {
                                    str += fcda.lnInst;
                                }
                                str += "$" + fcda.fc.ToString();
                                if (fcda.doName != null && fcda.doName != "")
                                {
                                    str += "$" + fcda.doName;
                                }
                                if (fcda.daName != null && fcda.daName != "")
                                {
                                    str += "$" + fcda.daName;
                                }
                                // Elements whose doName is "CmdDirMod" are not added to the data
                                // set.
                                if (fcda.doName == "CmdDirMod")
                                {
                                } 
                                else
                                if (Device_t.DataSet_Settings.GetElementIndexes(fcda.ldInst, str, ref el))
                                {
                                    // Matches past the 96th are silently dropped.
                                    if (num < 96)
                                    {
                                        ds_sett.element_list[num++] = el;
                                    }
                                }
                            }
                            // A data set with no resolved element is left out entirely, so later
                            // report or GOOSE references to it find no index. ld_num is the
                            // numeric value of the logical device type.
                            if (num > 0)
                            {
                                ds_sett.name = Encoding.ASCII.GetBytes(ds.name);
                                ds_sett.ld_num = (byte)type;
                                list.Add(ds_sett);
                            }
                        }
                    }
                }
            }
            // The table always has exactly 16 slots. Data sets past the 16th are dropped, and
            // unused slots get an empty 96-element list and a zeroed 32-byte name.
            scl_ds.ds_list = new Device_t.t_one_DS_settings[16];
            for (int i = 0; i < 16; ++i)
            {
                if (i < list.Count)
                {
                    scl_ds.ds_list[i] = list[i];
                }
                else
                {
                    Device_t.t_one_DS_settings ds = new Device_t.t_one_DS_settings();
                    ds.element_list = new Device_t.t_DS_element_settings[96];
                    ds.name = new byte[32];
                    scl_ds.ds_list[i] = ds;
                }
            }
        }
        private void GetReportsSettings()
        {
            tServer srvc = model.Configuration.IED[0].AccessPoint[0].Server;
            List<Device_t.t_one_rcb_settings> list = new List<Device_t.t_one_rcb_settings>();
            if (srvc.LDevice != null)
            {
                foreach (tLDevice ld in srvc.LDevice)
                {
                    if (GetDevType(ld.inst) == Controller_61850_Constants.LogicalDeviceTypes.NONE)
                    {
                        continue;
                    }
                    if (ld.LN0.ReportControl != null)
                    {
                        foreach (tReportControl rcb in ld.LN0.ReportControl)
                        {
                            Device_t.t_one_rcb_settings rcb_sett = new Device_t.t_one_rcb_settings();
                            // Names are stored as char arrays with an appended '\0' terminator.
                            rcb_sett.rcbName = (rcb.name + '\0').ToCharArray();
                            rcb_sett.rptID = (rcb.rptID + '\0').ToCharArray();
                            rcb_sett.confRev = rcb.confRev;
                            rcb_sett.bufTm = rcb.bufTime;
                            rcb_sett.intgPd = rcb.intgPd;
                            // Option bits are seqNum 0, timeStamp 1, reasonCode 2, dataSet 3,
                            // dataRef 4, bufOvfl 5, entryID 6 and configRef 7. For example,
                            // seqNum, timeStamp and dataSet give 1 + 2 + 8 = 0x0B.
                            rcb_sett.optFlds = 0;
                            if (rcb.OptFields.configRef)
                            {
                                rcb_sett.optFlds |= (1 << 7);
                            }
                            if (rcb.OptFields.seqNum)
                            {
                                rcb_sett.optFlds |= (1 << 0);
                            }
                            if (rcb.OptFields.timeStamp)
                            {
                                rcb_sett.optFlds |= (1 << 1);
                            }
                            if (rcb.OptFields.reasonCode)
                            {
                                rcb_sett.optFlds |= (1 << 2);
                            }
                            if (rcb.OptFields.dataSet)
                            {
                                rcb_sett.optFlds |= (1 << 3);
                            }
                            if (rcb.OptFields.dataRef)
                            {
                                rcb_sett.optFlds |= (1 << 4);
                            }
                            if (rcb.OptFields.entryID)
                            {
                                rcb_sett.optFlds |= (1 << 6);
                            }
                            if (rcb.OptFields.bufOvfl)
                            {
                                rcb_sett.optFlds |= (1 << 5);
                            }
                            // Trigger bits are dchg 0, qchg 1, dupd 2, period 3 and gi 4. For
                            // example, dchg and gi give 1 + 16 = 0x11.
                            rcb_sett.trgOpt = 0;
                            if (rcb.TrgOps.dchg)
                            {
                                rcb_sett.trgOpt |= (1 << 0);
                            }
                            if (rcb.TrgOps.dupd)
                            {
                                rcb_sett.trgOpt |= (1 << 2);
                            }
                            if (rcb.TrgOps.gi)
                            {
                                rcb_sett.trgOpt |= (1 << 4);
                            }
                            if (rcb.TrgOps.period)
                            {
                                rcb_sett.trgOpt |= (1 << 3);
                            }
                            if (rcb.TrgOps.qchg)
                            {
                                rcb_sett.trgOpt |= (1 << 1);
                            }
                            rcb_sett.startConditions = 0;
                            // Bit 0 marks a buffered report. The entryID and bufOvfl bits set
                            // again inside this branch are already set above, so OR-ing them again
                            // changes nothing.
                            if (rcb.buffered)
                            {
                                rcb_sett.startConditions |= (1 << 0);
                                if (rcb.OptFields.entryID)
                                {
                                    rcb_sett.optFlds |= (1 << 6);
                                }
                                if (rcb.OptFields.bufOvfl)
                                {
                                    rcb_sett.optFlds |= (1 << 5);
                                }
                            }
                            // Bit 4 is set on every imported report, and 255 is written as its
                            // logical device number. Placeholders get bit 5 instead.
                            rcb_sett.startConditions |= (1 << 4);
                            rcb_sett.ldeviceNumber = 255;
                            // Scans all 16 data-set slots, so the last slot whose name matches
                            // wins. With no match, dsetNumber keeps its default.
                            for (byte i = 0; i < scl_ds.ds_list.Length; ++i)
                            {
                                if (string.Equals(rcb.datSet, scl_ds.ds_list[i].GetDataSetName()))
                                {
                                    rcb_sett.dsetNumber = i;
                                }
                            }
                            list.Add(rcb_sett);
                        }
                    }
                }
            }
            // Pads the list up to 12 entries with placeholders holding zeroed 130- and
            // 65-character buffers. A list longer than 12 is kept whole.
            for (int i = 0; i < 12; ++i)
            {
                if (i >= list.Count)
                {
                    Device_t.t_one_rcb_settings rcb_sett = new Device_t.t_one_rcb_settings();
                    rcb_sett.startConditions |= (1 << 5);
                    rcb_sett.rptID = new char[130];
                    rcb_sett.rcbName = new char[65];
                    rcb_sett.ldeviceNumber = 255;
                    list.Add(rcb_sett);
                }
            }
            scl_reports.settings_mas = list;
        }
        private void GetPublisherSettings()
        {
            tServer srvc = model.Configuration.IED[0].AccessPoint[0].Server;
            // GSE address blocks are gathered only from the connected access points of the first
            // subnetwork.
            tSubNetwork[] subNetworks = model.Configuration.Communication.SubNetwork;
            List<tGSE> l = new List<tGSE>();
            foreach (tConnectedAP ap in subNetworks[0].ConnectedAP)
            {
                if (ap.GSE != null) foreach (tGSE gse in ap.GSE)
                {
                    l.Add(gse);
                }
            }

            List<Device_t.t_one_gcb_settings> list3 = new List<Device_t.t_one_gcb_settings>();
            if (srvc.LDevice != null)
            {
                foreach (tLDevice ld in srvc.LDevice)
                {
                    if (GetDevType(ld.inst) == Controller_61850_Constants.LogicalDeviceTypes.NONE)
                    {
                        continue;
                    }
                    if (ld.LN0.GSEControl != null)
                    {
                        foreach (tGSEControl gcb in ld.LN0.GSEControl)
                        {
                            // A GSE control is paired with the first GSE whose cbName equals its
                            // name and whose ldInst equals the logical device's inst. Controls
                            // without a pair are skipped.
                            tGSE gse = l.Find(x => string.Equals(x.cbName, gcb.name) && string.Equals(x.ldInst, ld.inst));
                            if (gse != null)
                            {
                                Device_t.t_one_gcb_settings gcb_sett = new Device_t.t_one_gcb_settings();
                                tP mac_tag = Array.Find(gse.Address, x => x.type == tPTypeEnum.MAC_Address);
                                tP appid_tag = Array.Find(gse.Address, x => x.type == tPTypeEnum.APPID);
                                tP vlanprio_tag = Array.Find(gse.Address, x => x.type == tPTypeEnum.VLAN_PRIORITY);
                                tP vlanid_tag = Array.Find(gse.Address, x => x.type == tPTypeEnum.VLAN_ID);
                                // The paired GSE must carry MAC, APPID, VLAN priority and VLAN ID
                                // parameters. A missing one leaves its tag null, and reading Value
                                // then throws.
                                gcb_sett.dst_mac = GetArray(mac_tag.Value, '-', 16);
                                // APPID and VLAN ID are parsed as hex, but the VLAN priority as
                                // decimal.
                                gcb_sett.appID = Convert.ToUInt16(appid_tag.Value, 16);
                                // The priority goes into the top three bits of the tag control
                                // field, so only 0 to 7 fit; 8 or more makes Convert.ToUInt16
                                // overflow. For example, priority "4" with VLAN ID "00A" gives
                                // 0x8000 + 0x000A = 0x800A.
                                ushort prio = Convert.ToUInt16(Convert.ToUInt16(vlanprio_tag.Value) << 13);
                                gcb_sett.tci = Convert.ToUInt16(vlanid_tag.Value, 16);
                                gcb_sett.tci += prio;
                                // goID is taken from the control's appID, with no terminator
                                // appended, unlike the report names.
                                gcb_sett.goID = gcb.appID.ToCharArray();
                                gcb_sett.confRev = gcb.confRev;
                                gcb_sett.startConditions = 0;
                                // Each imported GOOSE control gets start-condition bits 0, 2 and
                                // 3, that is 0x0D. Placeholders get only bit 4.
                                gcb_sett.startConditions |= (1 << 3);
                                gcb_sett.startConditions |= (1 << 2);
                                gcb_sett.startConditions |= (1 << 0);
                                // As with reports, the last matching data-set slot wins, and
                                // ds_num keeps its default when none matches.
                                for (byte i = 0; i < scl_ds.ds_list.Length; ++i)
                                {
                                    if (string.Equals(gcb.datSet, scl_ds.ds_list[i].GetDataSetName()))
                                    {
                                        gcb_sett.ds_num = i;
                                    }
                                }
                                list3.Add(gcb_sett);
                            }
                        }
                    }
                }
            }
            // Pads the list up to two entries with placeholders holding a zero MAC and a zeroed
            // 129-character goID. More than two imported controls are all kept.
            for (int i = 0; i < 2; ++i)
            {
                if (i >= list3.Count)
                {
                    Device_t.t_one_gcb_settings gcb_sett = new Device_t.t_one_gcb_settings();
                    gcb_sett.startConditions |= (1 << 4);
                    gcb_sett.dst_mac = new byte[6];
                    gcb_sett.goID = new char[129];
                    list3.Add(gcb_sett);
                }
            }
            scl_publisher.settings_mas = list3;
        }
    }
}
