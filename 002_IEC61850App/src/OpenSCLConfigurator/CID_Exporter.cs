/*
 * Builds an IEC 61850 SCL description (ICD or CID) by editing a loaded OpenSCL model in place to
 * match one device's settings, then serializing it to a path. The two public entry points,
 * ExportWithoutSlave and ExportWithSlave, run a fixed sequence. First they write network addresses
 * and the IED name. Next they prune logical devices, logical nodes, data sets, control blocks and
 * type templates that the device's input, output and module counts rule out. For CID output only,
 * they then rebuild data sets and report and GOOSE control blocks from the stored settings.
 * Pruning must come first, because data set export keeps only FCDAs whose node still exists and
 * GOOSE export appends to whatever GSE list pruning left. All helpers share the one model object
 * and mostly index its first IED, access point, subnetwork and connected access point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommClassLib;
using CommClassLib.Device;

using OpenSCL;
using IEC61850.SCL;
using IEC61850App.Utils;

namespace OpenSCLConfigurator
{
    /// <summary>
    /// Holds no instance state: every method works only on its arguments, so one instance can
    /// export several models in turn.
    /// </summary>
    public class CID_Exporter
    {
        private static string IpArray2String(byte[] _ip_array)
        {
            return 
                _ip_array[0].ToString() + "." + 
                _ip_array[1].ToString() + "." + 
                _ip_array[2].ToString() + "." + 
                _ip_array[3].ToString();
        }
        /// <summary>
        /// Formats the first six bytes as decimal numbers joined by '-', not as hex pairs, e.g. {0,
        /// 1, 2, 3, 4, 255} gives "0-1-2-3-4-255"; the array must hold at least six bytes.
        /// </summary>
        private static string MacArray2String(byte[] _mac_array)
        {
            return
                _mac_array[0].ToString() + "-" +
                _mac_array[1].ToString() + "-" +
                _mac_array[2].ToString() + "-" +
                _mac_array[3].ToString() + "-" +
                _mac_array[4].ToString() + "-" +
                _mac_array[5].ToString();
        }

        /// <summary>
        /// Copies one stored report control block into an SCL ReportControl, turning packed bit
        /// flags into the SCL option and trigger booleans. The caller must create _control.TrgOps
        /// and _control.OptFields first, because this method only assigns their members. _dataset
        /// is stored unchanged as the data set reference.
        /// </summary>
        private void ReportControlBlockExport(Device_t.t_one_rcb_settings _setting, tReportControl _control, string _dataset)
        {
            #region SetName
            // rcbName is a fixed-size char buffer whose text ends at the first NUL. If there is no
            // NUL, the buffer starts with NUL, or the first NUL is at index 65 or later, the
            // method returns at once and leaves every field of _control untouched, datSet
            // included.
            string _name = new string(_setting.rcbName);
            int _name_length = _name.IndexOf('\0');
            if (_name_length > 0 && _name_length < 65) // MAX string lenght is 65
            {
                _name = _name.Substring(0, _name_length);
                _name = _name.Trim('\0', ' ', '\'');
            }
            else
            {
                return;
            }

            // Cuts the name at the last "01", dropping it and anything after it: "brcbSignal01"
            // becomes "brcbSignal" and "rcb01A" becomes "rcb". A name without "01" is kept whole.
            int _name_end_pos = _name.LastIndexOf("01");
            if (_name_end_pos >= 0)
            {
                _name = _name.Remove(_name_end_pos);
            }
            _control.name = _name;
            #endregion

            // rptID gets the same trimming of NUL, space and quote characters, but no length check
            // and no "01" stripping.
            _control.rptID = (new string(_setting.rptID)).Trim('\0', ' ', '\'');
            _control.confRev = _setting.confRev;
            _control.bufTime = _setting.bufTm;
            _control.intgPd = _setting.intgPd;

            // optFlds layout read here: bit 0 seqNum, bit 1 timeStamp, bit 2 reasonCode, bit 3
            // dataSet, bit 4 dataRef, bit 7 configRef; bits 5 and 6 are read below, and only for
            // buffered blocks. Example: optFlds 0x9F (1001 1111) sets all six of these flags and,
            // if the block is buffered, leaves entryID and bufOvfl false.
            _control.OptFields.configRef   = (_setting.optFlds & (1 << 7)) != 0;
            _control.OptFields.dataRef     = (_setting.optFlds & (1 << 4)) != 0;
            _control.OptFields.dataSet     = (_setting.optFlds & (1 << 3)) != 0;
            _control.OptFields.reasonCode  = (_setting.optFlds & (1 << 2)) != 0;
            _control.OptFields.seqNum      = (_setting.optFlds & (1 << 0)) != 0;
            _control.OptFields.timeStamp   = (_setting.optFlds & (1 << 1)) != 0;

            // trgOpt layout: bit 0 dchg, bit 1 qchg, bit 2 dupd, bit 3 period, bit 4 gi; higher
            // bits are ignored. Example: trgOpt 0x13 turns on dchg, qchg and gi.
            _control.TrgOps.dchg   = (_setting.trgOpt & (1 << 0)) != 0;
            _control.TrgOps.dupd   = (_setting.trgOpt & (1 << 2)) != 0;
            _control.TrgOps.period = (_setting.trgOpt & (1 << 3)) != 0;
            _control.TrgOps.qchg   = (_setting.trgOpt & (1 << 1)) != 0;
            _control.TrgOps.gi     = (_setting.trgOpt & (1 << 4)) != 0;

            // Bit 0 of startConditions selects a buffered block. entryID (bit 6) and bufOvfl (bit
            // 5) are honoured only then, and are forced false for unbuffered blocks whatever
            // optFlds holds.
            _control.buffered = (_setting.startConditions & (1 << 0)) != 0;
            if (_control.buffered)
            {
                _control.OptFields.entryID = (_setting.optFlds & (1 << 6)) != 0;
                _control.OptFields.bufOvfl = (_setting.optFlds & (1 << 5)) != 0;
            }
            else
            {
                _control.OptFields.entryID = false;
                _control.OptFields.bufOvfl = false;
            }
            _control.datSet = _dataset;
        }
        /// <summary>
        /// Fills one GOOSE control block and its communication (GSE) entry from stored publisher
        /// settings. The tGSE must already carry its address entries: only the MAC, APPID, VLAN
        /// priority and VLAN ID entries found in it are overwritten, and missing ones are not
        /// added. MinTime and MaxTime are plain millisecond counts.
        /// </summary>
        private void GooseControlBlockExport(Device_t.t_one_gcb_settings _setting, tGSEControl _control, tGSE _subnetwork, string _dataset,
            int MinTime, int MaxTime)
        {
            #region Min and maxTime
            // Each duration is stored as a value with multiplier m and unit s, i.e. milliseconds,
            // so MinTime 10 becomes 10 ms. Any earlier MinTime or MaxTime objects are replaced,
            // not edited.
            _subnetwork.MinTime = new tDurationInMilliSec();
            _subnetwork.MinTime.multiplier = tUnitMultiplierEnum.m;
            _subnetwork.MinTime.unit = tSIUnitEnum.s;
            _subnetwork.MinTime.Value = MinTime;

            _subnetwork.MaxTime = new tDurationInMilliSec();
            _subnetwork.MaxTime.multiplier = tUnitMultiplierEnum.m;
            _subnetwork.MaxTime.unit = tSIUnitEnum.s;
            _subnetwork.MaxTime.Value = MaxTime;
            #endregion

            #region Init
            // Array.Find returns the first entry of that type or null, so a missing address type
            // is simply skipped below.
            tP _mac = Array.Find<tP>(_subnetwork.Address, x => x.type == tPTypeEnum.MAC_Address);
            tP _appid = Array.Find<tP>(_subnetwork.Address, x => x.type == tPTypeEnum.APPID);
            tP _vlanpri = Array.Find<tP>(_subnetwork.Address, x => x.type == tPTypeEnum.VLAN_PRIORITY);
            tP _vlanid  = Array.Find<tP>(_subnetwork.Address, x => x.type == tPTypeEnum.VLAN_ID);
            #endregion

            if (_mac != null)
            { _mac.Value = _setting.GetMAC("-"); }
            // VLAN ID is the low 12 bits of tci as at least three hex digits; VLAN priority is tci
            // shifted right by 13, in hex. Example: tci 0x8002 (32770) gives VLAN ID "002" and
            // priority "4".
            if (_vlanid != null)
            { _vlanid.Value = ((_setting.tci & 0xfff).ToString("X")).PadLeft(3, '0'); }
            if (_vlanpri != null)
            { _vlanpri.Value = ((_setting.tci >> 13).ToString("X")); }
            // appID is padded to four hex digits, then HexWithLeadingZeroes makes the length even:
            // 0xFFF gives "FFF", then "0FFF". Because of the padding, the even-length step only
            // changes values longer than four digits.
            if (_appid != null)
            { _appid.Value = HexWithLeadingZeroes(_setting.appID.ToString("X").PadLeft(4, '0')); }

            // confRevSpecified marks the optional confRev as present alongside its value.
            _control.confRev = _setting.confRev;
            _control.confRevSpecified = true;
            _control.datSet = _dataset;
            // The control's appID attribute receives the GOOSE identifier text from goID, trimmed
            // like rptID. The numeric APPID written to the address above goes elsewhere.
            _control.appID = (new string(_setting.goID)).Trim('\0', ' ', '\'');
        }
        /// <summary>
        /// Creates a connected access point whose Address holds three empty entries, IP, gateway
        /// and subnet mask: exactly the types ExportNetAddr looks up and fills.
        /// </summary>
        private tConnectedAP SCL_AccessPointWithIP()
        {
            tConnectedAP _ap = new tConnectedAP() {Address = new tP[3]};
            _ap.Address[0] = new tP() { type = tPTypeEnum.IP };
            _ap.Address[1] = new tP() { type = tPTypeEnum.IP_GATEWAY };
            _ap.Address[2] = new tP() { type = tPTypeEnum.IP_SUBNET };
            
            return _ap;
        }
        /// <summary>
        /// Creates a subnetwork holding one such access point; the caller sets its name and type.
        /// </summary>
        private tSubNetwork SCL_SubnetworkCreateWith_ap()
        {
            tSubNetwork _subnet = new tSubNetwork() { ConnectedAP = new tConnectedAP[1] };
            _subnet.ConnectedAP[0] = SCL_AccessPointWithIP();

            return _subnet;
        }

        #region StartConfigurationModel
        /// <summary>
        /// Drops the address list of one connected access point when both indexes are in range and
        /// the list is non-empty, and otherwise changes nothing. Returns 0 only for a null model
        /// and 1 in every other case, out-of-range indexes included.
        /// </summary>
        private int RemoveNetAddr(OpenSCL.Object cid_file, int subn_num, int ap_num)
        {
            if (cid_file == null)
            {
                return 0;
            }
            else if (cid_file.Configuration.Communication.SubNetwork.Length > subn_num &&
                     cid_file.Configuration.Communication.SubNetwork[subn_num].ConnectedAP.Length > ap_num &&
                     cid_file.Configuration.Communication.SubNetwork[subn_num].ConnectedAP[ap_num].Address.Length > 0)
            {
                cid_file.Configuration.Communication.SubNetwork[subn_num].ConnectedAP[ap_num].Address = null;
            }
            return 1;
        }
        
        /// <summary>
        /// Writes one network block's IP, gateway and mask into the connected access point at
        /// [subn_num][ap_num], growing the subnetwork and access point arrays as needed. It also
        /// sets that access point's apName and iedName. Returns 0 for a null model, otherwise 1.
        /// </summary>
        private int ExportNetAddr(Device_t.Settings_61850_t _dev_settings, OpenSCL.Object cid_file, int subn_num, int ap_num, string iedName, string apName, string subnetType)
        {
            if (cid_file == null)
            {
                return 0;
            }

            #region Init
            // Adds subnetworks one at a time until index subn_num exists. Only newly created ones
            // get subnetType and the name "NONE"; an existing subnetwork keeps its type. Example:
            // with one subnetwork and subn_num 1, a single loop pass adds index 1 with the given
            // type.
            tSubNetwork[] _sub_list = cid_file.Configuration.Communication.SubNetwork;
            while(subn_num > (_sub_list.Length  - 1))
            {
                Array.Resize<tSubNetwork>(ref _sub_list, _sub_list.Length + 1);
                _sub_list[_sub_list.Length - 1] = SCL_SubnetworkCreateWith_ap();
                _sub_list[_sub_list.Length - 1].type = subnetType;
                _sub_list[_sub_list.Length - 1].name = "NONE";
            }
            // Array.Resize hands back a new array, so the enlarged one must be stored back into
            // the model for the change to count.
            cid_file.Configuration.Communication.SubNetwork = _sub_list;

            // Same growth for access points; each new one comes with empty IP, gateway and mask
            // entries for the lookups below to fill.
            tConnectedAP[] _ap_list = cid_file.Configuration.Communication.SubNetwork[subn_num].ConnectedAP;
            while (ap_num > (_ap_list.Length - 1))
            {
                Array.Resize<tConnectedAP>(ref _ap_list, _ap_list.Length + 1);
                _ap_list[_ap_list.Length - 1] = SCL_AccessPointWithIP();
            }
            cid_file.Configuration.Communication.SubNetwork[subn_num].ConnectedAP = _ap_list;

            cid_file.Configuration.Communication.SubNetwork[subn_num].ConnectedAP[ap_num].apName = apName;
            cid_file.Configuration.Communication.SubNetwork[subn_num].ConnectedAP[ap_num].iedName = iedName;

            // If Address is null, as RemoveNetAddr leaves it, no address is written; apName and
            // iedName are still set above.
            tP[] _ap_ip = cid_file.Configuration.Communication.SubNetwork[subn_num].ConnectedAP[ap_num].Address;
            if (_ap_ip != null)
            {
                // Only entries already present are updated; an access point lacking one of the
                // three types does not get it added.
                tP _ip = Array.Find<tP>(_ap_ip, x => x.type == tPTypeEnum.IP);
                tP _gw = Array.Find<tP>(_ap_ip, x => x.type == tPTypeEnum.IP_GATEWAY);
                tP _mask = Array.Find<tP>(_ap_ip, x => x.type == tPTypeEnum.IP_SUBNET);
                #endregion

                if (_ip != null)
                    _ip.Value = IpArray2String(_dev_settings.network.Self_ip_addr);
                if (_gw != null)
                    _gw.Value = IpArray2String(_dev_settings.network.Self_gw_addr);
                if (_mask != null)
                    _mask.Value = IpArray2String(_dev_settings.network.Self_mask_addr);
            }
            
            return 1;
        }
        /// <summary>
        /// Writes the IED name into the first connected access point of the first subnetwork and
        /// into the first configured IED, so the communication section and the IED section carry
        /// the same name. Unlike the other helpers it does not grow arrays, so both must already
        /// exist.
        /// </summary>
        private int ExportIedName(OpenSCL.Object cid_file, string _iedName)
        {
            if (cid_file == null)
            {
                return 0;
            }
            cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].iedName = _iedName;
            cid_file.ConfiguredDevices[0].name = _iedName;
            return 1;
        }
        
        /// <summary>
        /// Rebuilds the report control blocks of one logical device, picking one of three sources.
        /// With no block flagged dynamic it uses fixed per-device blocks. If the firmware lacks
        /// dynamic data sets it uses the stored blocks filtered by device counts, with default data
        /// set names. Otherwise it uses the fully configured list. Any ReportControl array already
        /// in the device's LN0 is replaced.
        /// </summary>
        private int ExportRCB_dynamic(Device_t device, Device_t.Settings_61850_t _dev_settings, OpenSCL.Object cid_file, tLDevice _ldev)
        {
            if (cid_file == null)
            {
                return 0;
            }

            // Instance names map to the 0-based numbers used by ldeviceNumber: SYS 0, RX01 1, TX01
            // 2, CMT01 3. Any other instance keeps 0, so matching by number treats it like SYS.
            int LD_num = 0;
            if (_ldev.inst == "SYS") { LD_num = 0; }
            else if (_ldev.inst == "RX01") { LD_num = 1; }
            else if (_ldev.inst == "TX01") { LD_num = 2; }
            else if (_ldev.inst == "CMT01") { LD_num = 3; }

            // rcb and ds_name are parallel lists: entry i of ds_name names the data set of block
            // i, so every Add to one needs a matching Add, or a RemoveAt, on the other.
            List<Device_t.t_one_rcb_settings> rcb = new List<Device_t.t_one_rcb_settings>();
            List<string> ds_name = new List<string>();

            #region Add RCB to list
            Device_t.CreateDefDataSets();
            // Bit 4 of startConditions flags a dynamic report block; when none is flagged, the
            // fixed per-device blocks below are used.
            var dyn_rcb_list = _dev_settings.reports.settings_mas.Where(x => (x.startConditions & (1 << 4)) != 0).ToArray();
            if (dyn_rcb_list.Count() == 0)
            {
                #region static_RCB_settings

                // SYS always gets the signal and SAC reports, plus command reports for the 1-32
                // and 33-64 ranges chosen by the output and input counts. A second-range block is
                // added only when the count exceeds 32 and the stored block passes isNotNull.
                if (_ldev.inst == "SYS")
                {
                    // DataSetSignal
                    rcb.Add(_dev_settings.reports.signal);       ds_name.Add("DataSetSignal");

                    // SAC
                    rcb.Add(_dev_settings.reports.sac);       ds_name.Add("DataSetSAC");

                    // Commands
                    if (device.Setting_61850_Get_OutputsCount() > 0)
                    {
                        rcb.Add(_dev_settings.reports.cmdRx_1_32);      ds_name.Add("DataSetCmdRx_1_32");
                    }
                    if (device.Setting_61850_Get_OutputsCount() > 32)
                    {
                        if(_dev_settings.reports.cmdRx_33_64.isNotNull())
                        {
                            rcb.Add(_dev_settings.reports.cmdRx_33_64);      ds_name.Add("DataSetCmdRx_33_64");
                        }
                    }
                    if (device.Setting_61850_Get_InputsCount() > 0)
                    {
                        rcb.Add(_dev_settings.reports.cmdTx_1_32);      ds_name.Add("DataSetCmdTx_1_32");
                    }
                    if (device.Setting_61850_Get_InputsCount() > 32)
                    {
                        if(_dev_settings.reports.cmdTx_33_64.isNotNull())
                        {
                            rcb.Add(_dev_settings.reports.cmdTx_33_64);      ds_name.Add("DataSetCmdTx_33_64");
                        }
                    }
                }
                else if (_ldev.inst == "RX01")
                {
                    // Commands
                    if (device.Setting_61850_Get_OutputsCount() > 0)
                    {
                        // The block is added before its data set is known. startConditions bit 2
                        // selects the attribute data set and bit 3 the plain one; with neither set
                        // the block is removed again, so the two lists stay aligned.
                        rcb.Add(_dev_settings.reports.outputs_1_32);
                        if ((_dev_settings.reports.outputs_1_32.startConditions & (1 << 2)) != 0)
                        { ds_name.Add("DataSetOUTPUTS_attr_1_32"); }
                        else if ((_dev_settings.reports.outputs_1_32.startConditions & (1 << 3)) != 0)
                        { ds_name.Add("DataSetOUTPUTS_1_32"); }
                        else
                        { rcb.RemoveAt(rcb.Count - 1); }
                    }
                    if (device.Setting_61850_Get_OutputsCount() > 32)
                    {
                        if(_dev_settings.reports.outputs_33_64.isNotNull())
                        {
                            rcb.Add(_dev_settings.reports.outputs_33_64);
                            if ((_dev_settings.reports.outputs_33_64.startConditions & (1 << 2)) != 0)
                            { ds_name.Add("DataSetOUTPUTS_attr_33_64"); }
                            else if ((_dev_settings.reports.outputs_33_64.startConditions & (1 << 3)) != 0)
                            { ds_name.Add("DataSetOUTPUTS_33_64"); }
                            else
                            { rcb.RemoveAt(rcb.Count - 1); }
                        }
                    }
                    // The output_sa reports follow the same count rule and always pair with the
                    // fixed DataSetSARx names.
                    if (device.Setting_61850_Get_OutputsCount() > 0)
                    {
                        rcb.Add(_dev_settings.reports.output_sa_1_32);    ds_name.Add("DataSetSARx_1_32");
                    }
                    if (device.Setting_61850_Get_OutputsCount() > 32)
                    {
                        if(_dev_settings.reports.output_sa_33_64.isNotNull())
                        {
                            rcb.Add(_dev_settings.reports.output_sa_33_64);    ds_name.Add("DataSetSARx_33_64");
                        }
                    }
                }
                else if (_ldev.inst == "TX01")
                {
                    // Commands
                    if (device.Setting_61850_Get_InputsCount() > 0)
                    {
                        // TX01 always pairs with the plain INPUTS data sets and does not consult
                        // bits 2 and 3. CMT01 and any other instance get no blocks in this branch,
                        // which leaves an empty ReportControl array.
                        rcb.Add(_dev_settings.reports.inputs_1_32);
                        ds_name.Add("DataSetINPUTS_1_32");
                    }
                    if (device.Setting_61850_Get_InputsCount() > 32)
                    {
                        if(_dev_settings.reports.inputs_33_64.isNotNull())
                        {
                            rcb.Add(_dev_settings.reports.inputs_33_64);
                            ds_name.Add("DataSetINPUTS_33_64");
                        }
                    }
                }
                #endregion
            }
            else if(!device.mainInfo61850.FuncIsAvailableInFW_dynamicDS())   // Замена стандартных DataSet 
            {
                // Dynamic blocks exist but the firmware cannot hold configured data sets. Every
                // stored block for this device is therefore kept unless its dsetNumber is ruled
                // out by the device's counts, and it is paired with the default name for that
                // number.
                int out_num = device.Setting_61850_Get_OutputsCount();
                int cmt_num = device.Setting_61850_Get_InputsCount();
                bool add_ok = true;
                foreach (var _set_i in _dev_settings.reports.settings_mas)
                {
                    add_ok = true;
                    if(_set_i.ldeviceNumber == LD_num)
                    {
                        if (_ldev.inst == "SYS")
                        {
                            // A zero count drops dsetNumber 3 (CmdRx) or 5 (CmdTx); a count of 32
                            // or less also drops 4 or 6. Example: CmdRxCount 20 drops 4 but keeps
                            // 3, while CmdRxCount 0 drops both, since 0 also passes the second
                            // test.
                            if(((device.Setting_61850_Get_CmdRxCount() == 0) && (_set_i.dsetNumber == 3))     ||
                               ((device.Setting_61850_Get_CmdRxCount() <= 32) && (_set_i.dsetNumber == 4))    ||
                               ((device.Setting_61850_Get_CmdTxCount() == 0) && (_set_i.dsetNumber == 5))   ||
                               ((device.Setting_61850_Get_CmdTxCount() <= 32) && (_set_i.dsetNumber == 6)))
                            {
                                add_ok = false;
                            }
                        }
                        else if(_ldev.inst == "RX01")
                        {
                            // For RX01 the even numbers 0, 2, 4 go when there are no outputs, and
                            // the odd numbers 1, 3, 5 when there are 32 or fewer. So 40 outputs
                            // keep all six, 10 outputs keep only 0, 2 and 4, and 0 outputs keep
                            // none; numbers above 5 are never dropped.
                            if(((device.Setting_61850_Get_OutputsCount() == 0) && ((_set_i.dsetNumber == 0) || (_set_i.dsetNumber == 2) || (_set_i.dsetNumber == 4))) ||
                               ((device.Setting_61850_Get_OutputsCount() <= 32) && ((_set_i.dsetNumber == 1) || (_set_i.dsetNumber == 3) || (_set_i.dsetNumber == 5))))
                            {
                                add_ok = false;
                            }
                        }
                        else if(_ldev.inst == "TX01")
                        {
                            // TX01 applies the same even/odd rule to the input count.
                            if(((device.Setting_61850_Get_InputsCount() == 0) && ((_set_i.dsetNumber == 0) || (_set_i.dsetNumber == 2) || (_set_i.dsetNumber == 4))) ||
                               ((device.Setting_61850_Get_InputsCount() <= 32) && ((_set_i.dsetNumber == 1) || (_set_i.dsetNumber == 3) || (_set_i.dsetNumber == 5))))
                            {
                                add_ok = false;
                            }
                        }
                        if(add_ok)
                        {
                            rcb.Add(_set_i);
                            ds_name.Add(Device_t.GetDsDefaultName_v2(_set_i.ldeviceNumber, _set_i.dsetNumber));
                        }
                    }
                }
            }
            else                                             // Конфигурированные величины
            {
                // Configured case: entries for which CheckBits(32) holds are skipped. The others
                // are matched either directly by ldeviceNumber, taking the default data set name,
                // or, when ldeviceNumber is 0xFF, through the configured data set they reference,
                // taking that set's own name.
                foreach (var _rcb in _dev_settings.reports.settings_mas)
                {
                    if (!(_rcb.startConditions.CheckBits(32)))
                    {
                        if (_rcb.ldeviceNumber == LD_num)
                        {
                            rcb.Add(_rcb);
                            ds_name.Add(Device_t.GetDsDefaultName_v2(_rcb.ldeviceNumber, _rcb.dsetNumber));
                        }
                        else if(_rcb.ldeviceNumber == 0xFF)
                        {
                            // ds_list is indexed by dsetNumber, and its ld_num is 1-based, hence
                            // the -1: a data set with ld_num 2 belongs to LD_num 1, i.e. RX01.
                            Device_t.t_one_DS_settings _ds = _dev_settings.server61850_ds.ds_list[_rcb.dsetNumber];
                            if((_ds.ld_num - 1) == LD_num)
                            {
                                rcb.Add(_rcb);
                                ds_name.Add(_ds.GetDataSetName());
                            }
                        }
                    }
                }
            }
            #endregion

            #region Set RCB

            var ldev_list = cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice;

            // One fresh ReportControl per selected block, each with its own TrgOps and OptFields
            // objects, because ReportControlBlockExport only assigns their members. A block whose
            // name fails the length check stays a bare control holding just these empty objects.
            tReportControl[] rcb_converted = new tReportControl[rcb.Count];

            for (int ds = 0; ds < rcb_converted.Length; ds++)
            {
                rcb_converted[ds] = new tReportControl();
                rcb_converted[ds].TrgOps = new tTrgOps();
                rcb_converted[ds].OptFields = new tReportControlOptFields();
                ReportControlBlockExport(rcb[ds], rcb_converted[ds], ds_name[ds]);
            }

            // Replaces rather than merges, so any report blocks the loaded model had for this
            // device are discarded.
            _ldev.LN0.ReportControl = rcb_converted;
            #endregion

            return 1;
        }
        /// <summary>
        /// Builds the GOOSE control blocks of one logical device and appends matching GSE entries
        /// to the first connected access point of the first subnetwork. Names are chosen here,
        /// address values come from the settings through GooseControlBlockExport, and the device's
        /// previous GSEControl array is replaced.
        /// </summary>
        private int ExportGCB_dynamic(Device_t device, Device_t.Settings_61850_t _dev_settings, OpenSCL.Object cid_file, tLDevice _ldev)
        {
            if (cid_file == null)
            {
                return 0;
            }

            int LD_num = 0;
            if (_ldev.inst == "SYS") { LD_num = 0; }
            else if (_ldev.inst == "RX01") { LD_num = 1; }
            else if (_ldev.inst == "TX01") { LD_num = 2; }
            else if (_ldev.inst == "CMT01") { LD_num = 3; }

            List<Device_t.t_one_gcb_settings> gcb = new List<Device_t.t_one_gcb_settings>();
            List<string> ds_name = new List<string>();

            List<gse_params> _gse_pars = new List<gse_params>();

            #region Create Default in RX
            // Bit 3 of startConditions flags a dynamic GOOSE block. The fixed branch below runs
            // when none is flagged or when the firmware cannot hold configured data sets.
            Device_t.t_one_gcb_settings[] gcb_dyn = _dev_settings.publisher.settings_mas.Where(x => (x.startConditions & (1 << 3)) != 0).ToArray();
            #endregion

            var ldev_list = cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice;

            // The count of GSE entries already present is read on each call. Each call appends its
            // own entries, so later calls for other logical devices see a larger count and new
            // "gcb" numbers keep rising. Enumerable.Count needs the GSE array to be non-null.
            int gcb_exist_count = cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE.Count();

            if (gcb_dyn.Count() == 0 || !device.mainInfo61850.FuncIsAvailableInFW_dynamicDS())
            {
                if (_ldev.inst == "RX01")
                {
                    if (device.Setting_61850_Get_OutputsCount() > 0)
                    {
                        gcb.Add(_dev_settings.publisher.cmd_1_32);
                        // RX01 publishes commands with a 10 ms min time and a 1000 ms max time.
                        // Here bit 1 of startConditions clear selects the attribute data set and
                        // set selects the plain one, unlike the bit 2 / bit 3 choice used for
                        // reports.
                        _gse_pars.Add(new gse_params(10, 1000, "gcb_1_32"));
                        if((_dev_settings.publisher.cmd_1_32.startConditions & (1 << 1)) == 0)
                        {
                            ds_name.Add("DataSetOUTPUTS_attr_1_32");
                        }
                        else
                        {
                            ds_name.Add("DataSetOUTPUTS_1_32");
                        }
                    }
                    if (device.Setting_61850_Get_OutputsCount() > 32)
                    {
                        if (_dev_settings.publisher.cmd_33_64.IsNotNull())
                        {
                            gcb.Add(_dev_settings.publisher.cmd_33_64);
                            _gse_pars.Add(new gse_params(10, 1000, "gcb_33_64"));
                            if((_dev_settings.publisher.cmd_33_64.startConditions & (1 << 1)) == 0)
                            {
                                ds_name.Add("DataSetOUTPUTS_attr_33_64");
                            }
                            else
                            {
                                ds_name.Add("DataSetOUTPUTS_33_64");
                            }
                        }
                    }
                }
                else if (_ldev.inst == "TX01")
                {
                    // Default transmit 64 bits GOOSE
                    if (device.mainInfo61850.FuncIsAvailableInFW_txDefaultGOOSE())
                    {
                        #region Compose Commands
                        // For TX01 a fixed publisher is composed instead of reading stored
                        // settings: APPID 0x0FFF, confRev 1, one destination MAC for both halves,
                        // goID text as identifier, and tci 0x8002, which GooseControlBlockExport
                        // turns into priority "4" and VLAN ID "002". ds_num is the goID length: 11
                        // for "CMD_IN_1_32" and 12 for "CMD_IN_33_64".
                        Device_t.t_server61850_publisher_64cmd _publ = new Device_t.t_server61850_publisher_64cmd();

                        _publ.cmd_1_32.appID = 0x0FFF;
                        _publ.cmd_1_32.confRev = 1;
                        _publ.cmd_1_32.dst_mac = new byte[] { 0x01, 0x0C, 0xCD, 0x01, 0x00, 0x03 };
                        _publ.cmd_1_32.goID = "CMD_IN_1_32".ToCharArray();
                        _publ.cmd_1_32.ds_num = (byte)"CMD_IN_1_32".ToCharArray().Length;
                        _publ.cmd_1_32.tci = 0;
                        _publ.cmd_1_32.tci += 1 << 15;
                        _publ.cmd_1_32.tci += 2;
                        _publ.cmd_33_64.appID = 0x0FFF;
                        _publ.cmd_33_64.confRev = 1;
                        _publ.cmd_33_64.dst_mac = new byte[] { 0x01, 0x0C, 0xCD, 0x01, 0x00, 0x03 };
                        _publ.cmd_33_64.goID = "CMD_IN_33_64".ToCharArray();
                        _publ.cmd_33_64.ds_num = (byte)"CMD_IN_33_64".ToCharArray().Length;
                        _publ.cmd_33_64.tci = 0;
                        _publ.cmd_33_64.tci += 1 << 15;
                        _publ.cmd_33_64.tci += 2;

                        // Wrapping the raw publisher yields cmd_1_32 and cmd_33_64 of the same
                        // block type the gcb list holds.
                        Controller61850_GCB_Settings _commands = new Controller61850_GCB_Settings(_publ);
                        #endregion

                        if (device.Setting_61850_Get_InputsCount() > 0)
                        {
                            gcb.Add(_commands.cmd_1_32);
                            ds_name.Add("DataSetINPUTS_1_32");
                            // TX blocks use a 100 ms min time instead of 10 ms, with the same 1000
                            // ms max.
                            _gse_pars.Add(new gse_params(100, 1000, "tx_gcb_1_32"));
                        }
                        if (device.Setting_61850_Get_InputsCount() > 32)
                        {
                            if (_commands.cmd_33_64.IsNotNull())
                            {
                                gcb.Add(_commands.cmd_33_64);
                                ds_name.Add("DataSetINPUTS_33_64");
                                _gse_pars.Add(new gse_params(100, 1000, "tx_gcb_33_64"));
                            }
                        }
                    }
                }
            }
            else
            {
                // Dynamic case: entries with startConditions bit 4 set are skipped. The rest are
                // assigned through the 1-based ld_num of the data set they reference and named
                // "gcb" plus a running number. Example: with 2 GSE entries already present, the
                // first two matches become gcb3 and gcb4.
                Device_t.t_one_DS_settings _dset;
                int _gcb_count = 0;
                for (int id = 0; id < _dev_settings.publisher.settings_mas.Count; id++)
                {
                    if((_dev_settings.publisher.settings_mas[id].startConditions & (1 << 4)) == 0)
                    {
                        _dset = _dev_settings.server61850_ds.ds_list[_dev_settings.publisher.settings_mas[id].ds_num];
                        if ((_dset.ld_num - 1) == LD_num)
                        {
                            _gcb_count++;
                            gcb.Add(_dev_settings.publisher.settings_mas[id]);
                            ds_name.Add(_dset.GetDataSetName());
                            _gse_pars.Add(new gse_params(10, 1000, "gcb" + (gcb_exist_count + _gcb_count).ToString()));
                        }
                    }
                }
            }

            #region Set Commands
            // The new GSE array holds the existing entries first and the new ones after them, so
            // block i of gcb maps to index i + gcb_exist_count there.
            tGSEControl[] gcb_converted = new tGSEControl[gcb.Count];
            tGSE[] _convert_list = new tGSE[gcb_exist_count + gcb.Count];
            #region Copy Existing
            for (int ex = 0; ex < gcb_exist_count; ex++)
            {
                _convert_list[ex] = cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE[ex];
            }
            #endregion
            #region Copy New
            for (int i = 0; i < gcb_converted.Length; i++)
            {
                gcb_converted[i] = new tGSEControl();
                gcb_converted[i].name = _gse_pars[i].name;
                gcb_converted[i].type = tGSEControlTypeEnum.GOOSE;
                
                _convert_list[i + gcb_exist_count] = new tGSE();
                #region Default
                // Four empty address entries are created so GooseControlBlockExport finds each
                // type and fills in its value.
                _convert_list[i + gcb_exist_count].Address = new tP[] { new tP() { type = tPTypeEnum.MAC_Address, Value = "" },
                                                                        new tP() { type = tPTypeEnum.VLAN_ID, Value = "" },
                                                                        new tP() { type = tPTypeEnum.VLAN_PRIORITY, Value = "" },
                                                                        new tP() { type = tPTypeEnum.APPID, Value = "" }, };
                #endregion

                // cbName and ldInst tie this GSE entry to the control block of the same name in
                // this logical device.
                _convert_list[i + gcb_exist_count].cbName = _gse_pars[i].name;
                _convert_list[i + gcb_exist_count].ldInst = _ldev.inst;
                GooseControlBlockExport(gcb[i], gcb_converted[i], _convert_list[i + gcb_exist_count], ds_name[i],
                                        _gse_pars[i].minTime, _gse_pars[i].maxTime);
            }
            #endregion

            // Both arrays are written back at the end: the device's earlier GSEControl blocks are
            // dropped, while earlier GSE entries of all devices are kept in front.
            _ldev.LN0.GSEControl = gcb_converted;
            cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE = _convert_list;
            #endregion

            return 1;
        }
        /// <summary>
        /// Per-block publication parameters: min and max times in milliseconds and the name shared
        /// by the control block and its GSE entry.
        /// </summary>
        private struct gse_params
        {
            public int minTime;
            public int maxTime;
            public string name;

            /// <summary>
            /// Argument order is min, max, name, e.g. gse_params(10, 1000, "gcb_1_32").
            /// </summary>
            public gse_params(int min, int max, string name)
            {
                maxTime = max;
                minTime = min;
                this.name = name;
            }
        }
        #endregion

        /// <summary>
        /// Replaces the report blocks of every logical device with the dynamic (bit 4) report
        /// settings for its number, SYS 0, RX01 1, TX01 2, paired with default data set names. It
        /// returns 0 at the first device with another instance name, such as CMT01, leaving later
        /// devices unchanged.
        /// </summary>
        private int ExportRCB_LogicalDevice_SYS(Device_t.Settings_61850_t _dev_settings, OpenSCL.Object cid_file, tLDevice _ldev_sys)
        {
            if (cid_file == null)
            {
                return 0;
            }

            var ldev_list = cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice;

            #region Needed reports
            var lod = _dev_settings.reports.settings_mas.Where(x => (x.ldeviceNumber == 0) && ((x.startConditions & (1 << 4)) != 0)).ToArray();
            var lrx = _dev_settings.reports.settings_mas.Where(x => (x.ldeviceNumber == 1) && ((x.startConditions & (1 << 4)) != 0)).ToArray();
            var ltx = _dev_settings.reports.settings_mas.Where(x => (x.ldeviceNumber == 2) && ((x.startConditions & (1 << 4)) != 0)).ToArray();
            #endregion

            foreach(var _dev in ldev_list)
            {
                Device_t.t_one_rcb_settings[] _rcb;
                if(_dev.inst == "SYS")
                {
                    _rcb = lod;
                }
                else if(_dev.inst == "RX01")
                {
                    _rcb = lrx;
                }
                else if(_dev.inst == "TX01")
                {
                    _rcb = ltx;
                }
                else                     
                    return 0;

                // ReportControlBlockExport writes into TrgOps and OptFields, so both are created
                // first.
                tReportControl[] rcb_converted = new tReportControl[_rcb.Length];

                for (int i = 0; i < rcb_converted.Length; i++)
                {
                    rcb_converted[i] = new tReportControl();
                    rcb_converted[i].TrgOps = new tTrgOps();
                    rcb_converted[i].OptFields = new tReportControlOptFields();
                    ReportControlBlockExport(_rcb[i], rcb_converted[i], 
                        Device_t.GetDsDefaultName_v2(_rcb[i].ldeviceNumber, _rcb[i].dsetNumber));
                }

                _dev.LN0.ReportControl = rcb_converted;
            }
            return 1;
        }
        /// <summary>
        /// Updates report blocks already present in RX01 in place rather than creating new ones. A
        /// block is refreshed only if found; for the two OUTPUTS blocks, startConditions bit 2 or
        /// bit 3 must also be set, otherwise the block keeps its existing values.
        /// </summary>
        private int ExportRCB_LogicalDevice_RX(Device_t.Settings_61850_t _dev_settings, OpenSCL.Object cid_file, tLDevice _ldev_rx)
        {
            if (cid_file == null)
            {
                return 0;
            }

            // Matching uses Contains, so any rptID holding the text matches, not only an exact ID,
            // and Array.Find takes the first such control.
            var outputs2 = Array.Find<tReportControl>(_ldev_rx.LN0.ReportControl, x => x.rptID.Contains("OUTPUTS_1_32"));
            var outputs3 = Array.Find<tReportControl>(_ldev_rx.LN0.ReportControl, x => x.rptID.Contains("OUTPUTS_33_64"));
            var outputs4 = Array.Find<tReportControl>(_ldev_rx.LN0.ReportControl, x => x.rptID.Contains("OUTPUT_SA_1_32"));
            var outputs5 = Array.Find<tReportControl>(_ldev_rx.LN0.ReportControl, x => x.rptID.Contains("OUTPUT_SA_33_64"));

            if(outputs2 != null)
            {
                if ((_dev_settings.reports.outputs_1_32.startConditions & (1 << 2)) != 0)
                {
                    ReportControlBlockExport(_dev_settings.reports.outputs_1_32, outputs2, "DataSetOUTPUTS_attr_1_32");
                }
                else if ((_dev_settings.reports.outputs_1_32.startConditions & (1 << 3)) != 0)
                {
                    ReportControlBlockExport(_dev_settings.reports.outputs_1_32, outputs2, "DataSetOUTPUTS_1_32");
                }
            }
            if(outputs3 != null)
            {
                if ((_dev_settings.reports.outputs_33_64.startConditions & (1 << 2)) != 0)
                {
                    ReportControlBlockExport(_dev_settings.reports.outputs_33_64, outputs3, "DataSetOUTPUTS_attr_33_64");
                }
                else if ((_dev_settings.reports.outputs_33_64.startConditions & (1 << 3)) != 0)
                {
                    ReportControlBlockExport(_dev_settings.reports.outputs_33_64, outputs3, "DataSetOUTPUTS_33_64");
                }
            }
            if (outputs4 != null)
            {
                ReportControlBlockExport(_dev_settings.reports.output_sa_1_32, outputs4, "DataSetSARx_1_32");
            }
            if (outputs5 != null)
            {
                ReportControlBlockExport(_dev_settings.reports.output_sa_33_64, outputs5, "DataSetSARx_33_64");
            }
            return 1;
        }
        /// <summary>
        /// Same in-place refresh for the INPUTS report blocks of TX01: bit 2 picks the attribute
        /// data set and bit 3 the plain one; with neither set the block stays as it was.
        /// </summary>
        private int ExportRCB_LogicalDevice_TX(Device_t.Settings_61850_t _dev_settings, OpenSCL.Object cid_file, tLDevice _ldev_tx)
        {
            if (cid_file == null)
            {
                return 0;
            }

            var inputs2 = Array.Find<tReportControl>(_ldev_tx.LN0.ReportControl, x => x.rptID.Contains("INPUTS_1_32"));
            var inputs3 = Array.Find<tReportControl>(_ldev_tx.LN0.ReportControl, x => x.rptID.Contains("INPUTS_33_64"));

            if (inputs2 != null)
            {
                if ((_dev_settings.reports.inputs_1_32.startConditions & (1 << 2)) != 0)
                {
                    ReportControlBlockExport(_dev_settings.reports.inputs_1_32, inputs2, "DataSetINPUTS_attr_1_32");
                }
                else if ((_dev_settings.reports.inputs_1_32.startConditions & (1 << 3)) != 0)
                {
                    ReportControlBlockExport(_dev_settings.reports.inputs_1_32, inputs2, "DataSetINPUTS_1_32");
                }
            }
            if (inputs3 != null)
            {
                if ((_dev_settings.reports.inputs_33_64.startConditions & (1 << 2)) != 0)
                {
                    ReportControlBlockExport(_dev_settings.reports.inputs_33_64, inputs3, "DataSetINPUTS_attr_33_64");
                }
                else if ((_dev_settings.reports.inputs_33_64.startConditions & (1 << 3)) != 0)
                {
                    ReportControlBlockExport(_dev_settings.reports.inputs_33_64, inputs3, "DataSetINPUTS_33_64");
                }
            }

            return 1;
        }
        /// <summary>
        /// Prefixes a single '0' when the hex text has odd length: "FFF" gives "0FFF" and "12345"
        /// gives "012345"; even lengths come back unchanged.
        /// </summary>
        private string HexWithLeadingZeroes(string _hex_string)
        {
            return (_hex_string.Length % 2 == 0 ? "" : "0") + _hex_string;
        }
        
        /// <summary>
        /// Refreshes existing GOOSE blocks whose names contain gcbName_start plus "_1_32" or
        /// "_33_64", together with this device's GSE entries whose cbName matches. startConditions
        /// bit 1 set selects the plain data set suffix and clear selects the "_attr" one; a block
        /// not found is skipped. Example: "DataSetOUTPUTS" with bit 1 clear gives
        /// "DataSetOUTPUTS_attr_1_32".
        /// </summary>
        private int ExportGCB(Controller61850_GCB_Settings _publisher, OpenSCL.Object cid_file, tLDevice _ldev, 
            int MinTime, int MaxTime, string gcbName_start, string dataSetName_start)
        {
            if (cid_file == null)
            {
                return 0;
            }
            tGSEControl goose00_1_32  = Array.Find<tGSEControl>(_ldev.LN0.GSEControl, x => x.name.Contains(gcbName_start + "_1_32"));
            tGSEControl goose00_33_64 = Array.Find<tGSEControl>(_ldev.LN0.GSEControl, x => x.name.Contains(gcbName_start + "_33_64"));
            tGSE gse00_1_32  = Array.Find<tGSE>(cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE, x => x.ldInst == _ldev.inst && x.cbName.Contains(gcbName_start + "_1_32"));
            tGSE gse00_33_64 = Array.Find<tGSE>(cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE, x => x.ldInst == _ldev.inst && x.cbName.Contains(gcbName_start + "_33_64"));
            if (goose00_1_32 != null)
            {
                if ((_publisher.cmd_1_32.startConditions & (1 << 1)) != 0)
                {
                    GooseControlBlockExport(_publisher.cmd_1_32, goose00_1_32, gse00_1_32, dataSetName_start + "_1_32",
                        MinTime, MaxTime);
                }
                else
                {
                    GooseControlBlockExport(_publisher.cmd_1_32, goose00_1_32, gse00_1_32, dataSetName_start + "_attr_1_32",
                        MinTime, MaxTime);
                }
            }
            if (goose00_33_64 != null)
            {
                if ((_publisher.cmd_33_64.startConditions & (1 << 1)) != 0)
                {
                    GooseControlBlockExport(_publisher.cmd_33_64, goose00_33_64, gse00_33_64, dataSetName_start + "_33_64",
                        MinTime, MaxTime);
                }
                else
                {
                    GooseControlBlockExport(_publisher.cmd_33_64, goose00_33_64, gse00_33_64, dataSetName_start + "_attr_33_64",
                        MinTime, MaxTime);
                }
            }

            return 1;
        }

        /// <summary>
        /// Prunes the SYS logical device to the device's command counts and fitted modules. Logical
        /// nodes, data set members, whole data sets and the reports pointing at them are filtered
        /// out. The device-state LED objects are then either added to the signal data set or
        /// removed from the type templates. Expects a SYS device to exist.
        /// </summary>
        private int RedefineDefaultModel_SYS(Device_t device, OpenSCL.Object cid_file)
        {
            tLDevice lDevice_sys = Array.Find<tLDevice>(
                cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice, 
                x => x.inst.Contains("SYS"));

            // Taken before any filtering; the LED branch at the end appends to this same object.
            tDataSet DataSet_00_2 = Array.Find<tDataSet>(lDevice_sys.LN0.DataSet, x => x.name.Contains("DataSetSignal"));

            #region Baymentor
            // Hierarchy removed
            lDevice_sys.LN0.DataSet = Array.FindAll<tDataSet>(lDevice_sys.LN0.DataSet, x => !x.name.Contains("DataSetHierarchy"));
            #endregion
            #region CMD_OUT

            // With no outgoing commands, every RPRT node and any LEDRX node goes, and RPRT members
            // are stripped from each data set. A data set left empty is removed, together with
            // every report whose datSet contains its name.
            if (device.Setting_61850_Get_CmdRxCount() == 0)
            {
                #region Clear LN
                lDevice_sys.LN = (from x in lDevice_sys.LN
                                  where x.lnClass.Equals(tLNClassEnum.RPRT) == false
                                  select x).ToArray();

                if (device.Setting_61850_IsModuleInModel_LEDs())
                {
                    lDevice_sys.LN = (from x in lDevice_sys.LN
                                      where x.prefix.Contains("LEDRX") == false
                                      select x).ToArray();
                }
                #endregion
                var datasets = lDevice_sys.LN0.DataSet;
                // The loop walks the array captured before filtering, so reassigning LN0.DataSet
                // inside it does not shift the indexes. Removal matches with Contains, so a name
                // also removes sets whose names include it.
                for (int i = 0; i < datasets.Length; i++)
                {
                    tDataSet ds = datasets[i];
                    ds.FCDA = (from x in ds.FCDA
                               where x.lnClass.Equals(tLNClassEnum.RPRT) == false
                               select x).ToArray();
                    if (ds.FCDA.Length == 0)
                    {
                        lDevice_sys.LN0.DataSet = (from x in lDevice_sys.LN0.DataSet
                                                    where x.name.Contains(ds.name) == false
                                                    select x).ToArray();
                        lDevice_sys.LN0.ReportControl = (from x in lDevice_sys.LN0.ReportControl
                                                         where x.datSet.Contains(ds.name) == false
                                                         select x).ToArray();
                    }
                }
            }
            // Also runs when the count is zero. Only LEDRX nodes with inst 2 are dropped here, and
            // the 33-64 command data set and its reports are removed. Example: 20 commands keep
            // every LEDRX node except inst 2.
            if (device.Setting_61850_Get_CmdRxCount() <= 32)
            {
                if (device.Setting_61850_IsModuleInModel_LEDs())
                {
                    lDevice_sys.LN = (from x in lDevice_sys.LN
                                      where (x.prefix.Contains("LEDRX") == false) ||
                                            (x.inst != 2)
                                      select x).ToArray();
                }
                #region Clear dataSets_33_64
                lDevice_sys.LN0.DataSet = (from x in lDevice_sys.LN0.DataSet
                                           where x.name.Contains("DataSetCmdRx_33_64") == false
                                           select x).ToArray();

                lDevice_sys.LN0.ReportControl = (from x in lDevice_sys.LN0.ReportControl
                                                 where x.datSet.Contains("DataSetCmdRx_33_64") == false
                                                 select x).ToArray();
                #endregion
            }

            #endregion
            #region CMD_IN

            // Incoming commands are removed when their count is zero or the rxtx module is absent.
            // RGGIO and LEDTX nodes go, RGGIO members are stripped, and emptied sets and their
            // reports are removed. Then every data set and report whose name contains
            // "DataSetCmdTx" goes, even if still populated.
            if (device.Setting_61850_Get_CmdTxCount() == 0 ||
                device.Setting_61850_IsModuleInModel_rxtx() == false)
            {
                #region Clear LN
                lDevice_sys.LN = (from x in lDevice_sys.LN
                                  where x.lnClass.Equals(tLNClassEnum.RGGIO) == false
                                  select x).ToArray();

                if (device.Setting_61850_IsModuleInModel_LEDs())
                {
                    lDevice_sys.LN = (from x in lDevice_sys.LN
                                      where x.prefix.Contains("LEDTX") == false
                                      select x).ToArray();
                }
                #endregion
                var datasets = lDevice_sys.LN0.DataSet;
                for (int i = 0; i < datasets.Length; i++)
                {
                    tDataSet ds = datasets[i];
                    ds.FCDA = (from x in ds.FCDA
                               where x.lnClass.Equals(tLNClassEnum.RGGIO) == false
                               select x).ToArray();
                    if (ds.FCDA.Length == 0)
                    {
                        lDevice_sys.LN0.DataSet = (from x in lDevice_sys.LN0.DataSet
                                                    where x.name.Contains(ds.name) == false
                                                    select x).ToArray();
                        lDevice_sys.LN0.ReportControl = (from x in lDevice_sys.LN0.ReportControl
                                                         where x.datSet.Contains(ds.name) == false
                                                         select x).ToArray();
                    }
                }
                lDevice_sys.LN0.DataSet = (from x in lDevice_sys.LN0.DataSet
                                        where x.name.Contains("DataSetCmdTx") == false
                                        select x).ToArray();
                lDevice_sys.LN0.ReportControl = (from x in lDevice_sys.LN0.ReportControl
                                              where x.datSet.Contains("DataSetCmdTx") == false
                                              select x).ToArray();
            }
            // Same 32-limit rule on the CmdTx side: LEDTX inst 2 and the 33-64 set with its
            // reports are removed.
            if (device.Setting_61850_Get_CmdTxCount() <= 32)
            {
                if (device.Setting_61850_IsModuleInModel_LEDs())
                {
                    lDevice_sys.LN = (from x in lDevice_sys.LN
                                      where (x.prefix.Contains("LEDTX") == false) ||
                                            (x.inst != 2)
                                      select x).ToArray();
                }
                #region Clear dataSets_33_64
                lDevice_sys.LN0.DataSet = (from x in lDevice_sys.LN0.DataSet
                                           where x.name.Contains("DataSetCmdTx_33_64") == false
                                           select x).ToArray();

                lDevice_sys.LN0.ReportControl = (from x in lDevice_sys.LN0.ReportControl
                                                 where x.datSet.Contains("DataSetCmdTx_33_64") == false
                                                 select x).ToArray();
                #endregion
            }
            #endregion
            #region LEDs Remove

            // Without the LED module both LED node groups go, whatever the command counts.
            if (device.Setting_61850_IsModuleInModel_LEDs() == false)
            {
                lDevice_sys.LN = (from x in lDevice_sys.LN
                                  where x.prefix.Contains("LEDRX") == false
                                  select x).ToArray();

                lDevice_sys.LN = (from x in lDevice_sys.LN
                                  where x.prefix.Contains("LEDTX") == false
                                  select x).ToArray();
            }

            #endregion
            #region Device State LEDs

            device.Setting_61850_IsModuleInModel_rxtx();

            // When the firmware has no device-state LEDs, their data objects are removed from the
            // LLN0_TYPE and LPHD_TYPE node types, so no node offers them.
            if (device.mainInfo61850.FuncIsAvailableInFW_FPADevStateLedsInModel() == false)
            {
                #region Remove in data type
                tLNodeType ltemplLLN0 = Array.Find<tLNodeType>(cid_file.Configuration.DataTypeTemplates.LNodeType, x => x.id.Equals("LLN0_TYPE"));
                ltemplLLN0.DO = (from x in ltemplLLN0.DO
                                 where x.name.Contains("WrnLEDSt") == false
                                 select x).ToArray();

                tLNodeType ltemplLPHD = Array.Find<tLNodeType>(cid_file.Configuration.DataTypeTemplates.LNodeType, x => x.id.Equals("LPHD_TYPE"));
                ltemplLPHD.DO = (from x in ltemplLPHD.DO
                                 where x.name.Contains("DevAlmLEDSt") == false
                                 select x).ToArray();
                #endregion
            }
            else
            {
                #region Add FCDA
                // Otherwise three status members (LLN0 WrnLEDSt, LPHD1 DevAlmLEDSt, RPRT1 Beh, all
                // with functional constraint ST) are appended to DataSetSignal, which this branch
                // needs to have been found. The SAC data set and its reports are then removed.
                List<tFCDA> list_fcda = new List<tFCDA>();
                foreach (var fd in DataSet_00_2.FCDA) { list_fcda.Add(fd); }

                tFCDA gws = new tFCDA();
                gws.ldInst = "SYS";
                gws.lnClass = tLNClassEnum.LLN0;

                gws.doName = "WrnLEDSt";
                gws.fc = tFCEnum.ST;
                list_fcda.Add(gws);

                tFCDA gas = new tFCDA();
                gas.ldInst = "SYS";
                gas.lnClass = tLNClassEnum.LPHD;
                gas.lnInst = "1";
                gas.doName = "DevAlmLEDSt";
                gas.fc = tFCEnum.ST;
                list_fcda.Add(gas);

                tFCDA gcs = new tFCDA();
                gcs.ldInst = "SYS";
                gcs.lnClass = tLNClassEnum.RPRT;
                gcs.lnInst = "1";
                gcs.doName = "Beh";
                gcs.fc = tFCEnum.ST; 
                list_fcda.Add(gcs);

                DataSet_00_2.FCDA = list_fcda.ToArray();

                lDevice_sys.LN0.DataSet = (from x in lDevice_sys.LN0.DataSet
                                           where x.name.Contains("DataSetSAC") == false
                                           select x).ToArray();

                lDevice_sys.LN0.ReportControl = (from x in lDevice_sys.LN0.ReportControl
                                                 where x.datSet.Contains("DataSetSAC") == false
                                                 select x).ToArray();

                #endregion
            }

            #endregion
            return 1;
        }
        /// <summary>
        /// Prunes RX01 to the output count. def_goose true keeps the RX GOOSE blocks and GSE
        /// entries of the loaded model, as used for ICD output. false drops them, so
        /// ExportGCB_dynamic can recreate them for CID output.
        /// </summary>
        private int RedefineDefaultModel_RX01(Device_t device, OpenSCL.Object cid_file, bool def_goose)
        {
            #region Initialize

            tLDevice[] lDevice_driv = cid_file.ConfiguredDevices[0].AccessPoint[0].Server.LDevice;
            tGSE[] gse_exist = cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE;

            tLDevice lDevice = Array.Find<tLDevice>(lDevice_driv, x => x.inst.Contains("RX"));

            #endregion

            if (def_goose != true)
            {
                // Removes every GSE entry whose ldInst contains "RX" and clears the device's
                // GSEControl.
                cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE =
                    (from x in cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE
                     where x.ldInst.Contains("RX") != true
                     select x).ToArray();
                lDevice.LN0.GSEControl = null;
            }
                
            #region CMD_OUT
            // With no outputs the RX logical device leaves the server. Since 0 is also at most 32,
            // the node type and GSE pruning below still runs.
            if (device.Setting_61850_Get_OutputsCount() == 0)
            {
                cid_file.ConfiguredDevices[0].AccessPoint[0].Server.LDevice =
                (from x in cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice
                 where x.inst.Contains("RX") == false
                 select x).ToArray();
            }
            if (device.Setting_61850_Get_OutputsCount() <= 32)
            {
                #region Clear CTD
                // Takes the first RPRT node type and keeps its CmdRx data objects only up to
                // number 32. The number is read after the five-character prefix: "CmdRx33" gives
                // 33 and is removed, while "CmdRx32" stays.
                tLNodeType cLNodeType_Commands = Array.Find<tLNodeType>(
                    cid_file.Configuration.DataTypeTemplates.LNodeType,
                    x => x.lnClass.Equals(tLNClassEnum.RPRT));
                cLNodeType_Commands.DO =
                    (from x in cLNodeType_Commands.DO
                     where (x.name.Contains("CmdRx") == false) ||
                           (Convert.ToInt32(x.name.Remove(0, 5)) <= 32)
                     select x).ToArray();
                #endregion

                if (lDevice != null)
                {
                    #region Clear LN
                    // Keeps only RX nodes with inst up to 32, so nodes numbered 33 to 64 are
                    // dropped.
                    lDevice.LN =
                        (from x in lDevice.LN
                         where Convert.ToInt32(x.inst) <= 32
                         select x).ToArray();
                    #endregion

                    #region Clear dataSets_33_64
                    // Then the 33-64 data sets, reports and GOOSE blocks are removed by "_33_64"
                    // in their name or datSet, along with the RX GSE entries whose cbName carries
                    // that suffix.
                    lDevice.LN0.DataSet =
                        (from x in lDevice.LN0.DataSet
                         where x.name.Contains("_33_64") == false
                         select x).ToArray();

                    lDevice.LN0.ReportControl =
                        (from x in lDevice.LN0.ReportControl
                         where x.datSet.Contains("_33_64") == false
                         select x).ToArray();

                    if (lDevice.LN0.GSEControl != null)
                    {
                        lDevice.LN0.GSEControl =
                            (from x in lDevice.LN0.GSEControl
                             where x.datSet.Contains("_33_64") == false
                             select x).ToArray();
                    }

                    cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE =
                        (from x in cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE
                         where (x.ldInst.Contains("RX") == false ||
                               x.cbName.Contains("_33_64") == false)
                         select x).ToArray();
                    #endregion
                }
            }
            #endregion

            return 1;
        }
        /// <summary>
        /// Prunes TX01 to the input count. All TX GSE entries and GOOSE blocks are removed first in
        /// every case; ExportGCB_dynamic may add them back for CID output.
        /// </summary>
        private int RedefineDefaultModel_TX01(Device_t device, OpenSCL.Object cid_file)
        {
            tLDevice[] lDevice_driv = cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice;

            #region GSE
            cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE =
                (from x in cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE
                 where x.ldInst.Contains("TX") != true
                 select x).ToArray();
            #endregion

            tLDevice lDevice = Array.Find<tLDevice>(lDevice_driv, x => x.inst.Contains("TX"));
            lDevice.LN0.GSEControl = null;

            // With no inputs the TX device leaves the server; the 32-limit pruning below still
            // runs, because 0 is at most 32.
            if (device.Setting_61850_Get_InputsCount() == 0)
            {
                cid_file.ConfiguredDevices[0].AccessPoint[0].Server.LDevice =
                (from x in cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice
                 where x.inst.Contains("TX") != true
                 select x).ToArray();
            }

            if (device.Setting_61850_Get_InputsCount() <= 32)
            {
                #region Clear CTD
                // Same rule as for RX, applied to the first RGGIO node type: CmdTx data objects
                // numbered above 32, e.g. "CmdTx40", are removed.
                tLNodeType cLNodeType_Commands = Array.Find<tLNodeType>(
                    cid_file.Configuration.DataTypeTemplates.LNodeType,
                    x => x.lnClass.Equals(tLNClassEnum.RGGIO));
                cLNodeType_Commands.DO =
                    (from x in cLNodeType_Commands.DO
                     where (x.name.Contains("CmdTx") == false) ||
                           (Convert.ToInt32(x.name.Remove(0, 5)) <= 32)
                     select x).ToArray();
                #endregion

                if (lDevice != null)
                {
                    #region Clear LN
                    // Only TX nodes with inst up to 32 stay; the 33-64 data sets, reports and GSE
                    // entries are then removed by name.
                    lDevice.LN =
                        (from x in lDevice.LN
                         where Convert.ToInt32(x.inst) <= 32
                         select x).ToArray();
                    #endregion

                    #region Clear dataSets_33_64
                    lDevice.LN0.DataSet =
                        (from x in lDevice.LN0.DataSet
                         where x.name.Contains("_33_64") == false
                         select x).ToArray();

                    lDevice.LN0.ReportControl =
                        (from x in lDevice.LN0.ReportControl
                         where x.datSet.Contains("_33_64") == false
                         select x).ToArray();

                    if (lDevice.LN0.GSEControl != null)
                    {
                        lDevice.LN0.GSEControl =
                            (from x in lDevice.LN0.GSEControl
                             where x.datSet.Contains("_33_64") == false
                             select x).ToArray();
                    }

                    cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE =
                        (from x in cid_file.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE
                         where (x.ldInst.Contains("TX") == false ||
                               x.cbName.Contains("_33_64") == false)
                         select x).ToArray();
                    #endregion
                }
            }
            return 1;
        }
        /// <summary>
        /// Removes the CMT logical device when that module is absent. Otherwise it keeps only as
        /// many ERM- and MM-prefixed nodes as the device reports. Example: ERMCount 2 keeps ERM
        /// nodes with inst 1 and 2 and drops inst 3 and above; nodes with other prefixes are
        /// untouched.
        /// </summary>
        private int RedefineDefaultModel_CMT(Device_t device, OpenSCL.Object cid_file)
        {
            tLDevice[] lDevice_driv = cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice;

            int _erm_count = device.Setting_61850_Get_ERMCount();
            int _mm_count = device.Setting_61850_Get_MMCount();

            if (device.Setting_61850_IsModuleInModel_CMT() == false)
            {
                cid_file.ConfiguredDevices[0].AccessPoint[0].Server.LDevice =
                (from x in cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice
                 where x.inst.Contains("CMT") == false
                 select x).ToArray();
            }
            else
            {
                #region Init

                tLDevice lDevice = Array.Find<tLDevice>(lDevice_driv, x => x.inst.Contains("CMT"));

                #endregion

                #region ERM

                lDevice.LN =
                (from x in lDevice.LN
                 where (x.prefix.Contains("ERM") != true) ||
                        (Convert.ToInt32(x.inst) <= _erm_count)
                 select x).ToArray();

                #endregion

                #region MM

                lDevice.LN =
                (from x in lDevice.LN
                 where (x.prefix.Contains("MM") != true) ||
                        (Convert.ToInt32(x.inst) <= _mm_count)
                 select x).ToArray();

                #endregion
            }
            return 1;
        }
        /// <summary>
        /// Tells whether an FCDA's target node exists in the pruned model. Only devices whose inst
        /// equals ldInst exactly are checked. For LLN0 it is enough that the device's LN0 type id
        /// is found among the node types; for other classes a node with the same class and numeric
        /// lnInst must exist. Prefix, doName and daName are not compared.
        /// </summary>
        private static bool FCDAexistInModel(tLDevice[] deviceList, tDataTypeTemplates templates, tFCDA fcda)
        {
            foreach (tLDevice dev in deviceList)
            {
                if (fcda.ldInst == dev.inst)
                {
                    if (fcda.lnClass == tLNClassEnum.LLN0)
                    {
                        tLNodeType itemp = Array.Find<tLNodeType>(templates.LNodeType, x => x.id == dev.LN0.lnType);
                        if (itemp != null)
                            return true;
                    }
                    else
                    {
                        tLN ln = Array.Find<tLN>(dev.LN, x => (x.lnClass == fcda.lnClass) && (x.inst == Convert.ToUInt32(fcda.lnInst)));
                        if (ln != null)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Empties the DataSet array of every logical device's LN0. Array.Resize to 0 also turns a
        /// null array into an empty one, so afterwards every LN0 has a non-null, empty list.
        /// </summary>
        public int ClearAll_DataSets(OpenSCL.Object cid_file)
        {
            foreach (var ld in cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice)
            {
                var _datasets = ld.LN0.DataSet;
                Array.Resize<tDataSet>(ref _datasets, 0);
                ld.LN0.DataSet = _datasets;
            }
            return 1;
        }
        /// <summary>
        /// When the command-direction module is present, counts how often each RTPC node number
        /// appears in dir_keys_cmd. Each such node then gets the lnType "RTPC_TYPE" followed by its
        /// count.
        /// </summary>
        public int Export_DirKeys_settings(Device_t device, Device_t.Settings_61850_t _settings, OpenSCL.Object cid_file)
        {
            if (device.Setting_61850_IsModuleInModel_CmdDir())
            {
                int[] n_device_keys = new int[64];
                tLDevice rx = Array.Find<tLDevice>(cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice, x => x.inst.Contains("RX"));
                // At most eight entries are read, stopping at the first value of zero or less.
                // Values are 1-based node numbers and must lie in 1..64 to fit the counter array.
                // Example: {3, 3, 5, 0, ...} counts node 3 twice and node 5 once.
                for (int i = 0; i < 8; i++)
                {
                    if (_settings.spec.dir_keys_cmd[i] <= 0)
                    { break; }
                    else
                    {
                        n_device_keys[_settings.spec.dir_keys_cmd[i] - 1]++;
                    }
                }
                // With that example, RTPC inst 3 gets "RTPC_TYPE2" and inst 5 gets "RTPC_TYPE1".
                // The Find result is used directly, so an RX device with an RTPC node for each
                // counted number must exist.
                for (int i = 0; i < n_device_keys.Length; i++)
                {
                    if (n_device_keys[i] > 0)
                    {
                        Array.Find<tLN>(rx.LN, x => (x.lnClass == tLNClassEnum.RTPC) && ((int)x.inst == (i + 1))).lnType = "RTPC_TYPE" + n_device_keys[i].ToString();
                    }
                }
            }
            return 1;
        }
        /// <summary>
        /// Replaces all data sets of the model with the configured ones. Each configured data set
        /// goes to the logical device its 1-based ld_num names (1 SYS, 2 RX, 3 TX, 4 CMT). Its
        /// elements become FCDAs, members whose target node was pruned are dropped, and a data set
        /// with no surviving member is not created. Must run after the RedefineDefaultModel
        /// methods.
        /// </summary>
        public int Export_DataSets_settings(Device_t device, Device_t.Settings_61850_t _settings, OpenSCL.Object cid_file)
        {
            tLDevice[] ldevices = cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice;
            tDataTypeTemplates templates = cid_file.Configuration.DataTypeTemplates;

            tLDevice ld_SYS = Array.Find<tLDevice>(ldevices, x => x.inst.Contains("SYS"));
            tLDevice ld_RX =  Array.Find<tLDevice>(ldevices, x => x.inst.Contains("RX"));
            tLDevice ld_TX =  Array.Find<tLDevice>(ldevices, x => x.inst.Contains("TX"));
            tLDevice ld_CMT = Array.Find<tLDevice>(ldevices, x => x.inst.Contains("CMT"));

            // Clearing first means no data set of the loaded model survives this export. It also
            // leaves every LN0.DataSet non-null, so the append below takes its first branch.
            ClearAll_DataSets(cid_file);

            foreach (var _ds in _settings.server61850_ds.ds_list)
            {
                tLDevice _ld = null;
                // An ld_num outside 1..4, or one naming a logical device already removed, leaves
                // _ld null, and that data set is skipped.
                switch (_ds.ld_num)
                {
                    case 1:
                        _ld = ld_SYS;
                        break;
                    case 2:
                        _ld = ld_RX;
                        break;
                    case 3:
                        _ld = ld_TX;
                        break;
                    case 4:
                        _ld = ld_CMT;
                        break;
                    default: 
                        break;
                }

                if (_ld != null)
                {
                    tDataSet ds = new tDataSet();
                    List<tFCDA> dl_list = new List<tFCDA>();
                    foreach (var _el in _ds.element_list)
                    {
                        // Elements with elmt_group of zero or less are skipped.
                        if (_el.elmt_group > 0)
                        {
                            tFCDA _fcda = new tFCDA();
                            var _names = Device_t.DataSet_Settings.GetFCDAnames(device.Settings_61850, _el);

                            _fcda.ldInst = _names.ldInst;
                            // lnClass and fc arrive as text and are parsed as enum member names;
                            // Enum.Parse throws for a name that is not a member.
                            _fcda.lnClass = (tLNClassEnum)Enum.Parse(typeof(tLNClassEnum), _names.lnClass);
                            _fcda.prefix = _names.prefix;
                            _fcda.lnInst = _names.lnInst;
                            _fcda.doName = _names.doName;
                            _fcda.daName = _names.daName;
                            _fcda.fc = (tFCEnum)Enum.Parse(typeof(tFCEnum), _names.fc);

                            // The existence test looks up _fcda.ldInst across all devices, not
                            // only in _ld.
                            if (FCDAexistInModel(ldevices, templates, _fcda))
                            {
                                dl_list.Add(_fcda);
                            }
                        }
                    }

                    if (dl_list.Count > 0)
                    {
                        ds.name = _ds.GetDataSetName();
                        ds.FCDA = dl_list.ToArray();

                        tDataSet[] _list = _ld.LN0.DataSet;
                        if (_list != null)
                        {
                            // Appends by growing the array by one and storing it back, which keeps
                            // the configured order.
                            Array.Resize<tDataSet>(ref _list, _list.Length + 1);
                            _list[_list.Length - 1] = ds;
                        }
                        else
                        {
                            _list = new tDataSet[] { ds };
                        }
                        _ld.LN0.DataSet = _list;
                    }
                }

            }

            return 1;
        }
        /// <summary>
        /// Rebuilds report and GOOSE control blocks for each of the four logical devices still
        /// present, in the order SYS, RX, TX, CMT. Reports come from _rcb_settings and GOOSE from
        /// _gcb_settings, so callers can take them from different blocks. In the dynamic GOOSE case
        /// this order also fixes the numbering of the "gcb" names.
        /// </summary>
        public int Export_ControlBlocks_settings(Device_t device, Device_t.Settings_61850_t _rcb_settings, Device_t.Settings_61850_t _gcb_settings, OpenSCL.Object cid_file)
        {
            tLDevice[] ldevices = cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice;

            tLDevice ld_SYS = Array.Find<tLDevice>(ldevices, x => x.inst.Contains("SYS"));
            tLDevice ld_RX = Array.Find<tLDevice>(ldevices, x => x.inst.Contains("RX"));
            tLDevice ld_TX = Array.Find<tLDevice>(ldevices, x => x.inst.Contains("TX"));
            tLDevice ld_CMT = Array.Find<tLDevice>(ldevices, x => x.inst.Contains("CMT"));

            if (ld_SYS != null)
            {
                ExportRCB_dynamic(device, _rcb_settings, cid_file, ld_SYS);
                ExportGCB_dynamic(device, _gcb_settings, cid_file, ld_SYS);
            }
            if (ld_RX != null)
            {
                ExportRCB_dynamic(device, _rcb_settings, cid_file, ld_RX);
                ExportGCB_dynamic(device, _gcb_settings, cid_file, ld_RX);
            }
            if (ld_TX != null)
            {
                ExportRCB_dynamic(device, _rcb_settings, cid_file, ld_TX);
                ExportGCB_dynamic(device, _gcb_settings, cid_file, ld_TX);
            }
            if (ld_CMT != null)
            {
                ExportRCB_dynamic(device, _rcb_settings, cid_file, ld_CMT);
                ExportGCB_dynamic(device, _gcb_settings, cid_file, ld_CMT);
            }

            return 1;
        }
        /// <summary>
        /// When any report setting carries the dynamic flag (bit 4), replaces every logical
        /// device's report blocks with default-valued ones, one per dynamic setting for that device
        /// number; otherwise the model is left unchanged. An instance other than SYS, RX01 or TX01
        /// ends the method with 0.
        /// </summary>
        public int RedefineDefaultModel_RCB(Device_t.Settings_61850_t _rcb_settings, OpenSCL.Object cid_file)
        {
            #region Check dynamic exist

            bool dyn_rcb_exist = false;
            foreach (var _rcb in _rcb_settings.reports.settings_mas)
            {
                if((_rcb.startConditions & (1 << 4)) != 0)
                {
                    dyn_rcb_exist = true;
                    break;
                }
            }

            #endregion

            if(dyn_rcb_exist)
            {
                #region Get

                var ldev_list = cid_file.ConfiguredDevices?[0].AccessPoint?[0].Server.LDevice;

                #region Needed reports
                var lod = _rcb_settings.reports.settings_mas.Where(x => (x.ldeviceNumber == 0) && ((x.startConditions & (1 << 4)) != 0)).ToArray();
                var lrx = _rcb_settings.reports.settings_mas.Where(x => (x.ldeviceNumber == 1) && ((x.startConditions & (1 << 4)) != 0)).ToArray();
                var ltx = _rcb_settings.reports.settings_mas.Where(x => (x.ldeviceNumber == 2) && ((x.startConditions & (1 << 4)) != 0)).ToArray();
                #endregion

                #endregion

                #region Set

                foreach (var _dev in ldev_list)
                {
                    Device_t.t_one_rcb_settings[] _rcb;
                    if (_dev.inst == "SYS")
                    {
                        _rcb = lod;
                    }
                    else if (_dev.inst == "RX01")
                    {
                        _rcb = lrx;
                    }
                    else if (_dev.inst == "TX01")
                    {
                        _rcb = ltx;
                    }
                    else
                        return 0;

                    tReportControl[] rcb_converted = new tReportControl[_rcb.Length];

                    for (int i = 0; i < rcb_converted.Length; i++)
                    {
                        rcb_converted[i] = new tReportControl();
                        
                        #region Values
                        // Only datSet, buffered and name come from the settings; name is rcbName
                        // with trailing NULs removed and no "01" stripping. rptID joins a fixed
                        // prefix, the instance and the index, e.g. ending "_TX01_1" for the second
                        // TX01 block.
                        rcb_converted[i].datSet = Device_t.GetDsDefaultName_v2(_rcb[i].ldeviceNumber, _rcb[i].dsetNumber);
                        rcb_converted[i].buffered = (_rcb[i].startConditions & (1 << 0)) != 0;
                        rcb_converted[i].name = (new string(_rcb[i].rcbName)).TrimEnd('\0');
                        rcb_converted[i].rptID = "KEDR2_RPT_" + _dev.inst + "_" + i;

                        // Fixed values: intgPd 5000, confRev 1, bufTime 1000; dchg, qchg and
                        // period triggers on, dupd off, and gi left at its default. All optional
                        // fields are on except bufOvfl.
                        rcb_converted[i].intgPd = 5000;
                        rcb_converted[i].confRev = 1;
                        rcb_converted[i].bufTime = 1000;

                        rcb_converted[i].TrgOps = new tTrgOps();
                        rcb_converted[i].TrgOps.dchg = true;
                        rcb_converted[i].TrgOps.qchg = true;
                        rcb_converted[i].TrgOps.dupd = false;
                        rcb_converted[i].TrgOps.period = true;

                        rcb_converted[i].OptFields = new tReportControlOptFields();
                        rcb_converted[i].OptFields.seqNum = true;
                        rcb_converted[i].OptFields.timeStamp = true;
                        rcb_converted[i].OptFields.dataSet = true;
                        rcb_converted[i].OptFields.reasonCode = true;
                        rcb_converted[i].OptFields.dataRef = true;
                        rcb_converted[i].OptFields.entryID = true;
                        rcb_converted[i].OptFields.configRef = true;
                        rcb_converted[i].OptFields.bufOvfl = false;
                        #endregion
                    }

                    // Replaces the device's report array outright.
                    _dev.LN0.ReportControl = rcb_converted;
                }

                #endregion
            }

            return 1;
        }

        /// <summary>
        /// Exports a model for a device with one network block. The master block's addresses go to
        /// subnetwork 0, access point 0, named "SB". The model is pruned, and for CID output
        /// (fileTypeIsICD false) data sets and control blocks are rebuilt from the master settings
        /// before serializing to _path. Returns 0 only for a null model or path; helper results are
        /// not checked.
        /// </summary>
        public int ExportWithoutSlave(Device_t device, OpenSCL.Object cid_file, string _path, string _iedName, bool fileTypeIsICD)
        {
            if ((cid_file == null) || (_path == null))
            {
                return 0;
            }

            #region Cut model

            #region Network_slave
            // A subnetwork created here gets type "8-MMS" and name "NONE"; an existing subnetwork
            // 0 keeps its own type.
            ExportNetAddr(device.block_master.settings, cid_file, 0, 0, _iedName, "SB", "8-MMS");

            #endregion
            #region IEDName
            ExportIedName(cid_file, _iedName);
            #endregion
            #region Nodes
            // SYS is pruned first, then RX01, whose loaded GOOSE is kept only for ICD output, then
            // TX01 and CMT.
            RedefineDefaultModel_SYS(device, cid_file);
            if (fileTypeIsICD)
            {
                RedefineDefaultModel_RX01(device, cid_file, true);
            }
            else
            {
                RedefineDefaultModel_RX01(device, cid_file, false);
            }
            RedefineDefaultModel_TX01(device, cid_file);
            RedefineDefaultModel_CMT(device, cid_file);
            #endregion
            #region DirKeys
            if (device.mainInfo61850.FuncIsAvailableInFW_cmdDirKeys())
            {
                Export_DirKeys_settings(device, device.block_master.settings, cid_file);
            }
            #endregion
            #region Name_ap
            // The first access point is renamed to match the apName written into the communication
            // section above.
            cid_file.ConfiguredDevices[0].AccessPoint[0].name = "SB";

            #endregion
            
            #region Configured_data
            // For ICD output the pruned data sets and control blocks of the loaded model stay as
            // they are. For CID, configured data sets are written only when the firmware supports
            // them, but control blocks are rebuilt in any case.
            if(!fileTypeIsICD)
            {
                #region Dynamic_DataSets
                if(device.mainInfo61850.FuncIsAvailableInFW_dynamicDS())
                {
                    Export_DataSets_settings(device, device.block_master.settings, cid_file);
                }

                #endregion
                #region Control_blocks
                Export_ControlBlocks_settings(device, device.block_master.settings, device.block_master.settings, cid_file);
                #endregion
            }
            #endregion

            #endregion

            // Serialization comes only after all edits; the model object stays modified after
            // return.
            cid_file.Serialize(_path);

            return 1;
        }
        /// <summary>
        /// Exports a model for a device with master and slave network blocks. Master addresses go
        /// to subnetwork 0 under access point "PB" and slave addresses to subnetwork 1 under "SB".
        /// A second access point "SB" is added that serves through "PB". Reports come from the
        /// slave block, while GOOSE and data sets come from the master block.
        /// </summary>
        public int ExportWithSlave(Device_t device, OpenSCL.Object cid_file, string _path, string _iedName, bool fileTypeIsICD)
        {
            if ((cid_file == null) || (_path == null))
            {
                return 0;
            }

            #region Cut model

            #region Network_slave
            // Subnetwork 1 is created when the model has only one, with type "8-MMS" and name
            // "NONE". The null type for subnetwork 0 only takes effect if that subnetwork had to
            // be created.
            ExportNetAddr(device.block_master.settings, cid_file, 0, 0, _iedName, "PB", null);
            ExportNetAddr(device.block_slave.settings, cid_file, 1, 0, _iedName, "SB", "8-MMS");

            #endregion
            #region IEDName
            ExportIedName(cid_file, _iedName);
            #endregion
            #region Nodes
            // Default report blocks from the slave settings are written before pruning, so
            // RedefineDefaultModel_SYS can still remove those whose data sets it drops.
            RedefineDefaultModel_RCB(device.block_slave.settings, cid_file);
            RedefineDefaultModel_SYS(device, cid_file);
            if (fileTypeIsICD)
            {
                RedefineDefaultModel_RX01(device, cid_file, true);
            }
            else
            {
                RedefineDefaultModel_RX01(device, cid_file, false);
            }
            RedefineDefaultModel_TX01(device, cid_file);
            RedefineDefaultModel_CMT(device, cid_file);
            #endregion
            #region Name_ap

            cid_file.ConfiguredDevices[0].AccessPoint[0].name = "PB";

            // The added access point has no server of its own; its ServerAt names "PB", so it
            // reaches that access point's server, and its apName matches the "SB" entry written to
            // subnetwork 1.
            var cid_apl = cid_file.ConfiguredDevices[0].AccessPoint;
            Array.Resize<tAccessPoint>(ref cid_apl, cid_apl.Length + 1);
            cid_apl[cid_apl.Length - 1] = new tAccessPoint();
            cid_apl[cid_apl.Length - 1].name = "SB";
            cid_apl[cid_apl.Length - 1].ServerAt = new tServerAt();
            cid_apl[cid_apl.Length - 1].ServerAt.apName = "PB";

            cid_file.ConfiguredDevices[0].AccessPoint = cid_apl;

            #endregion
            
            #region Configured_data
            if(!fileTypeIsICD)
            {
                #region Dynamic_DataSets
                if (device.mainInfo61850.FuncIsAvailableInFW_dynamicDS())
                {
                    Export_DataSets_settings(device, device.block_master.settings, cid_file);
                }
                #endregion
                #region Control_blocks
                // Reports from the slave block, GOOSE from the master block.
                Export_ControlBlocks_settings(device, device.block_slave.settings, device.block_master.settings, cid_file);
                #endregion
            }
            #endregion


            #endregion

            // As in the single-block export, the file is written only after every edit, and the
            // return value ignores helper results.
            cid_file.Serialize(_path);

            return 1;
        }
   }
}
