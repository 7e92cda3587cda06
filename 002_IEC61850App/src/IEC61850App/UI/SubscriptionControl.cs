/*
 * Lets the user build a list of GOOSE subscriptions from an SCL model and turns that list into
 * fixed-size arrays of subscription slots and command entries. SetRefObject loads the model and
 * fills a cascade of combo boxes: logical device first, then GOOSE control block. The control
 * block's TextChanged handler gathers the block's settings into CurrentSubscription and fills the
 * signal, quality and command boxes. Choices in those three boxes write paths and the command
 * number into CurrentSubscription.Command, and the add button stores a copy of it in
 * SubscriptionsList. The Subscriptions and Commands getters rebuild their arrays from
 * SubscriptionsList on each read, and Commands links each command to its slot by looking it up in
 * Subscriptions.
 */
using CommClassLib.IEC61850.DataTypes;
using CommClassLib.Utils;
using IEC61850.SCL;
using OpenSCL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static IEC61850App.UI.SubscriptionControl;
using System.Xml.Linq;

namespace IEC61850App.UI
{
    [Serializable]
    public partial class SubscriptionControl : UserControl
    {
        public bool SubscriptionEnabled = false;

        const int PathInSubLevelNum = 7;

        private SubscriptionInfo_t CurrentSubscription;


        /// <summary>
        /// Returns the index of the first slot whose state bit 0 is clear, meaning no control block
        /// has been placed there yet. It returns -1 when every slot is taken and 0 for a null
        /// array.
        /// </summary>
        private int GetFirstNotNullSub(t_userSub[] _subs)
        {

            return _subs == null ? 0 : Array.FindIndex(_subs, x => ((x.state & 1) == 0));
        }
        /// <summary>
        /// Builds a new 32-slot array on every read, so writes to the returned array are not kept.
        /// Entries of SubscriptionsList that share a control block reference and APPID go to one
        /// slot, and each new pair takes the first free slot. Pairs beyond the 32nd are dropped.
        /// Example: entries (IED1LD0/LLN0$GO$g1, 0x3001), (same, 0x3001) and (IED1LD0/LLN0$GO$g2,
        /// 0x3002) fill slots 0, 0 and 1.
        /// </summary>
        public t_userSub[] Subscriptions
        {
            get
            {
                t_userSub[] res = new t_userSub[32];
                for (int i = 0; i < res.Length; i++)
                {
                    // Fixed-size buffers are allocated for every slot, used or not; the strings
                    // are copied into them below and the unused tail stays as '\0' characters.
                    res[i].goCBref = new char[256];
                    res[i].goID = new char[129];
                    res[i].dst_mac = new byte[7];
                }

                int sub_index = 0;
                foreach (SubscriptionInfo_t _sub in SubscriptionsList)
                {
                    // The buffer becomes a 256-character string with trailing zero characters, so
                    // the stored reference is matched with Contains rather than equality.
                    sub_index = Array.FindIndex(res, x => new string(x.goCBref).Contains(_sub.GoCBRef) && x.appID == _sub.APPID);

                    if (sub_index < 0)
                    {
                        sub_index = GetFirstNotNullSub(res);
                        if (sub_index < 0)
                        {
                            continue;
                        }
                        // APPID and ConfRev are narrowed by cast, so values above 65535 or 255
                        // keep only their low bits; for example, ConfRev 300 is stored as 44.
                        res[sub_index].appID = (ushort)_sub.APPID;
                        res[sub_index].cnfgRev = (byte)_sub.ConfRev;
                        // Setting bit 0 marks the slot as used, which GetFirstNotNullSub checks
                        // when the next new pair arrives.
                        res[sub_index].state |= 1;

                        char[] tmp = _sub.GoCBRef.ToCharArray();
                        // Array.Copy throws if the reference is longer than its 256-character
                        // buffer or the GoID longer than its 129-character buffer.
                        Array.Copy(tmp, res[sub_index].goCBref, tmp.Length);
                        tmp = _sub.GOID.ToCharArray();
                        Array.Copy(tmp, res[sub_index].goID, tmp.Length);
                        res[sub_index].dst_mac = CommonUtils.ToMACBytes(_sub.MACAddr);
                    }
                }

                return res;
            }
        }

        /// <summary>
        /// Builds a 256-entry command array from SubscriptionsList in list order, leaving unused
        /// entries at their default. Each accepted entry gets a slotNum, which is its running
        /// number (0 to 11) among entries with the same numTX. Both of its paths get subNum, the
        /// index of its control block in Subscriptions. Example: three entries with numTX 5 get
        /// slotNum 0, 1 and 2, and a thirteenth entry with numTX 5 is skipped.
        /// </summary>
        public t_subCommands[] Commands
        {
            get
            {
                t_subCommands[] res = new t_subCommands[256];
                // One counter per command number 1 to 64, indexed by numTX - 1.
                byte[] cmdCounters = new byte[64];
                cmdCounters.Initialize();
                int sub_index = 0;
                int cmd_index = 0;
                foreach (SubscriptionInfo_t _sub in SubscriptionsList)
                {
                    // Reads Subscriptions, so the slot array is rebuilt for every entry. An entry
                    // whose block got no slot (more than 32 pairs) gives -1 and is skipped.
                    sub_index = Array.FindIndex(Subscriptions, x => new string(x.goCBref).Contains(_sub.GoCBRef) && x.appID == _sub.APPID);
                    // Only command numbers 1 to 64 are accepted, with at most 12 entries per
                    // number; the command box itself offers 1 to 32.
                    if (sub_index >= 0 && _sub.Command.numTX <= 64 &&
                        _sub.Command.numTX > 0 &&
                        cmdCounters[_sub.Command.numTX - 1] < 12)
                    {
                        res[cmd_index] = _sub.Command;
                        res[cmd_index].slotNum = cmdCounters[_sub.Command.numTX - 1];
                        cmdCounters[_sub.Command.numTX - 1]++;
                        res[cmd_index].valuePath.subNum = (byte)sub_index;
                        res[cmd_index].qualityPath.subNum = (byte)sub_index;
                        cmd_index++;
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// SCL model that the fill and lookup methods read; it stays null until SetRefObject is
        /// called.
        /// </summary>
        private OpenSCL.Object CurrentRefObject = null;

        #region public fields

        public tLDevice Device;
        public tGSEControl GSEControl;
        #endregion
        /// <summary>
        /// Entries added by the user, in display order. The lb_sub lines match it by index, and
        /// both array getters are built from it.
        /// </summary>
        public List<SubscriptionInfo_t> SubscriptionsList = new List<SubscriptionInfo_t>();

        public SubscriptionControl()
        {
            Init();
        }
        /// <summary>
        /// FillLDevice runs first because setting the device box text fires cb_ldevice_TextChanged.
        /// That handler refills the control blocks and, through cb_gcbref_TextChanged, stores the
        /// chosen device in CurrentSubscription.LDevice, which the next call reads. _obj and its
        /// ConfiguredDevices must not be null, because FillLDevice reads them without a check.
        /// </summary>
        public void SetRefObject(OpenSCL.Object _obj)
        {
            CurrentRefObject = _obj;
            FillLDevice();
            FillGoCB(CurrentSubscription.LDevice);
            FillCmd();
        }

        public OpenSCL.Object GetRefObject()
        {
            return CurrentRefObject;
        }
        private tLDevice GetLDevice(string _inst)
        {

            return null;
        }

        /// <summary>
        /// Lists the inst of every logical device of every server access point across all
        /// configured IEDs, so equal inst names from different IEDs appear more than once. The text
        /// is set to the first item, which fires the device handler and the refill chain.
        /// </summary>
        private void FillLDevice()
        {
            cb_ldevice.Items.Clear();
            cb_ldevice.Text = string.Empty;
            foreach (var IED in CurrentRefObject.ConfiguredDevices)
            {
                foreach (var ap in IED.AccessPoint)
                {
                    if (ap.Server != null)
                    {


                        if (ap.Server.LDevice != null)
                        {
                            foreach (var ld in ap.Server.LDevice)
                            {
                                cb_ldevice.Items.Add(ld.inst);
                            }
                            if (cb_ldevice.Items.Count > 0)
                            {
                                cb_ldevice.Text = (string)cb_ldevice.Items[0];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the GOOSE control block names in LN0 of each logical device whose inst equals
        /// _ldevice_name, across all IEDs, and selects the first. With no model loaded nothing
        /// changes. With no match the list stays empty, and the handler below still runs with empty
        /// text.
        /// </summary>
        private void FillGoCB(string _ldevice_name)
        {
            if (CurrentRefObject != null && CurrentRefObject.ConfiguredDevices != null)
            {
                cb_gocbref.Items.Clear();
                cb_gocbref.Text = string.Empty;
                foreach (var IED in CurrentRefObject.ConfiguredDevices)
                {
                    foreach (var ap in IED.AccessPoint)
                    {
                        if (ap.Server != null)
                        {
                            if (ap.Server.LDevice != null)
                            {
                                foreach (var ld in ap.Server.LDevice)
                                {
                                    if (ld.LN0.GSEControl != null)
                                    {
                                        if (ld.inst == _ldevice_name)
                                        {
                                            foreach (var gocb in ld.LN0.GSEControl)
                                            {

                                                cb_gocbref.Items.Add(gocb.name);
                                            }
                                            if (cb_gocbref.Items.Count > 0)
                                            {
                                                cb_gocbref.Text = (string)cb_gocbref.Items[0];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Mono не вызывает TextChanged, если после Items.Clear() и Text = "" выбран тот же текст, что и до очистки
                cb_gcbref_TextChanged(cb_gocbref, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Offers command numbers 1 to 32. Setting the text to 1 fires cb_cmd_TextChanged, which
        /// resets Command.numTX to 1.
        /// </summary>
        private void FillCmd()
        {
            cb_cmd.Items.Clear();
            for (int i = 0; i < 32; i++)
            {
                cb_cmd.Items.Add((i + 1).ToString());
            }
            cb_cmd.Text = "1";
        }

        /// <summary>
        /// Shows the values that GetDataToCurrentSubscr stored in CurrentSubscription, so it must
        /// run after that method; the block lookup only decides whether anything is shown. AppID is
        /// printed in hex, so 12289 appears as 3001.
        /// </summary>
        private void FillDetails(string _ldevice_name, string _gcb)
        {
            lb_details.Items.Clear();
            if (GetGSEControl(_ldevice_name, _gcb) != null)
            {
                lb_details.Items.Add("GOID: " + CurrentSubscription.GOID);
                lb_details.Items.Add("ConfRev: " + CurrentSubscription.ConfRev.ToString());
                lb_details.Items.Add("DataSet: " + CurrentSubscription.DataSet);
                lb_details.Items.Add("MACAddr :" + CurrentSubscription.MACAddr);
                lb_details.Items.Add("AppID :" + CurrentSubscription.APPID.ToString("X"));
                lb_details.Items.Add("VLAN_ID :" + CurrentSubscription.VLAN_ID);
                lb_details.Items.Add("VLAN_PRIORITY :" + CurrentSubscription.VLAN_PRIO);
            }
        }

        /// <summary>
        /// Copies the control block's settings from the SCL model into CurrentSubscription. GoID,
        /// ConfRev and dataset come from the GSEControl element, while MAC, VLAN and APPID come
        /// from the Communication section.
        /// </summary>
        private void GetDataToCurrentSubscr(string _ldevice_name, string _gcb)
        {
            CurrentSubscription.LDevName = _ldevice_name;
            tGSEControl gse = GetGSEControl(_ldevice_name, _gcb);
            if (gse != null)
            {
                CurrentSubscription.GOID = gse.appID;
                CurrentSubscription.ConfRev = gse.confRev;
                CurrentSubscription.DataSet = gse.datSet;
                CurrentSubscription.MACAddr = GetCommunicationGSESettingValue(CurrentRefObject, _ldevice_name, _gcb, tPTypeEnum.MAC_Address);
                CurrentSubscription.VLAN_ID = GetCommunicationGSESettingValue(CurrentRefObject, _ldevice_name, _gcb, tPTypeEnum.VLAN_ID);
                CurrentSubscription.VLAN_PRIO = GetCommunicationGSESettingValue(CurrentRefObject, _ldevice_name, _gcb, tPTypeEnum.VLAN_PRIORITY);
                // The reference is built from the name of the first IED whose logical devices hold
                // this exact GSEControl object, then the device inst, then the block name.
                // Example: IED1, LD0 and gcb01 give IED1LD0/LLN0$GO$gcb01.
                CurrentSubscription.GoCBRef = CurrentRefObject.ConfiguredDevices.First(ied => ied.AccessPoint.Any(ap => ap.Server?.LDevice != null && ap.Server.LDevice.Any(ld => ld.LN0.GSEControl != null && ld.LN0.GSEControl.Contains(gse)))).name + _ldevice_name + "/LLN0$GO$" + _gcb;
                // APPID is read as hex text, so 3001 becomes 12289; text that is not hex makes
                // int.Parse throw FormatException. When no APPID is found, the value from the
                // previous selection stays, because Clear does not reset it.
                string strAPPID = GetCommunicationGSESettingValue(CurrentRefObject, _ldevice_name, _gcb, tPTypeEnum.APPID);
                if (strAPPID != string.Empty)
                {
                    int appiid = (int.Parse(strAPPID, System.Globalization.NumberStyles.HexNumber));
                    CurrentSubscription.APPID = appiid;
                }
            }
        }

        /// <summary>
        /// Returns the first GSEControl named _gcb in LN0 of a logical device with inst
        /// _ldevice_name, searching IEDs and access points in order. It returns null when no model
        /// is loaded or nothing matches.
        /// </summary>
        private tGSEControl GetGSEControl(string _ldevice_name, string _gcb)
        {
            if (CurrentRefObject != null && CurrentRefObject.ConfiguredDevices != null)
            {
                foreach (var IED in CurrentRefObject.ConfiguredDevices)
                {
                    foreach (var ap in IED.AccessPoint)
                    {
                        if (ap.Server != null)
                        {
                            if (ap.Server.LDevice != null)
                            {
                                foreach (var ld in ap.Server.LDevice)
                                {
                                    if (ld.LN0.GSEControl != null)
                                    {
                                        if (ld.inst == _ldevice_name)
                                        {
                                            foreach (var gocb in ld.LN0.GSEControl)
                                            {
                                                if (gocb.name == _gcb)
                                                {
                                                    return gocb;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            return null;
        }

        /// <summary>
        /// Searches every subnetwork and connected access point for a GSE entry with the given
        /// block name and device inst, matching on these two only. It returns the value of the
        /// first address parameter whose type equals _type, or an empty string when nothing
        /// matches. obj and its Communication section must not be null.
        /// </summary>
        public static string GetCommunicationGSESettingValue(OpenSCL.Object obj, string _ldevice_name, string _gcb, tPTypeEnum _type)
        {
            string res = string.Empty;
            foreach (var subnetwork in obj.Configuration.Communication.SubNetwork)
            {

                foreach (var ap in subnetwork.ConnectedAP)
                {
                    if (ap.GSE != null)
                    {
                        foreach (var gse in ap.GSE)
                        {
                            if (gse.cbName == _gcb && gse.ldInst == _ldevice_name)
                            {
                                foreach (var param in gse.Address)
                                {
                                    // Types are compared exactly with GetType, so each known
                                    // parameter class is handled in its own branch and any other
                                    // subclass of tP is skipped.
                                    if (param.GetType() == typeof(tP_MACAddress))
                                    {
                                        tP_MACAddress tmp = param as tP_MACAddress;
                                        if (tmp != null && tmp.type == _type)
                                        {
                                            return tmp.Value;
                                        }
                                    }
                                    else if (param.GetType() == typeof(tP_APPID))
                                    {
                                        tP_APPID tmp = param as tP_APPID;
                                        if (tmp != null && tmp.type == _type)
                                        {
                                            return tmp.Value;
                                        }
                                    }
                                    else if (param.GetType() == typeof(tP_VLANID))
                                    {
                                        tP_VLANID tmp = param as tP_VLANID;
                                        if (tmp != null && tmp.type == _type)
                                        {
                                            return tmp.Value;
                                        }
                                    }
                                    else if (param.GetType() == typeof(tP_VLANPRIORITY))
                                    {
                                        tP_VLANPRIORITY tmp = param as tP_VLANPRIORITY;
                                        if (tmp != null && tmp.type == _type)
                                        {
                                            return tmp.Value;
                                        }
                                    }
                                    else if (param.GetType() == typeof(tP) &&
                                        param.type == _type)
                                    {
                                        return param.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return res;
        }


        /// <summary>
        /// Both helpers pass an attribute name and the current model to the four-argument overload:
        /// q for quality entries, stVal for values.
        /// </summary>
        private List<Signal_t> GetQualitiesInDataSet(string _ldevice_name, string dataSet)
        {
            return GetSignalsInDataSet(CurrentRefObject, _ldevice_name, dataSet, "q");
        }
        private List<Signal_t> GetSignalsInDataSet(string _ldevice_name, string dataSet)
        {
            return GetSignalsInDataSet(CurrentRefObject, _ldevice_name, dataSet, "stVal");
        }



        /// <summary>
        /// Fills the signal box with the Desc of each stVal entry of the block's dataset and stores
        /// the list in CurrentSubscription.signals. The box index therefore equals the list index
        /// that cb_signal_TextChanged uses.
        /// </summary>
        private void FillGooseSignals(string _ldevice_name, string _gcb)
        {
            cb_signal.Items.Clear();
            cb_signal.Text = string.Empty;
            string ds_name = string.Empty;
            tGSEControl gcb = GetGSEControl(_ldevice_name, _gcb);
            if (gcb != null)
            {
                ds_name = gcb.datSet;
                List<Signal_t> signals = GetSignalsInDataSet(_ldevice_name, ds_name);
                for (int i = 0; i < signals.Count; i++)
                {
                    cb_signal.Items.Add(signals[i].Desc);
                }
                CurrentSubscription.signals = signals;
            }
        }
        /// <summary>
        /// Works like FillGooseSignals but for the q entries, which it stores in
        /// CurrentSubscription.qualities for cb_quality_TextChanged.
        /// </summary>
        private void FillGooseQualities(string _ldevice_name, string _gcb)
        {
            cb_quality.Items.Clear();
            cb_quality.Text = string.Empty;
            string ds_name = string.Empty;
            tGSEControl gcb = GetGSEControl(_ldevice_name, _gcb);
            if (gcb != null)
            {
                ds_name = gcb.datSet;

                List<Signal_t> signals = GetQualitiesInDataSet(_ldevice_name, ds_name);
                for (int i = 0; i < signals.Count; i++)
                {
                    cb_quality.Items.Add(signals[i].Desc);
                }
                CurrentSubscription.qualities = signals;
            }
        }
        #region Init
        /// <summary>
        /// The controls must exist before the handlers are attached. The lists are created here so
        /// the handlers find them non-null before any block is chosen.
        /// </summary>
        private void Init()
        {

            InitializeComponent();

            CurrentSubscription.signals = new List<Signal_t>();
            CurrentSubscription.qualities = new List<Signal_t>();
            cb_gocbref.TextChanged += cb_gcbref_TextChanged;
            cb_cmd.TextChanged += cb_cmd_TextChanged;
            cb_signal.TextChanged += cb_signal_TextChanged;
            cb_quality.TextChanged += cb_quality_TextChanged;
            cb_ldevice.TextChanged += cb_ldevice_TextChanged;
        }
        #endregion
        private void cb_quality_TextChanged(object sender, EventArgs e)
        {
            // FindString returns the first item that starts with the text, ignoring case. So with
            // Desc values 'Breaker 2' then 'Breaker', the text Breaker selects index 0.
            int i = (sender as ComboBox).FindString((sender as ComboBox).Text);
            if (i > -1 && CurrentSubscription.qualities.Count >= i && CurrentSubscription.qualities != null)
            {
                // Resets quality to 0 and takes the path of the chosen quality entry as the
                // command's quality path.
                CurrentSubscription.Command.quality = 0;
                CurrentSubscription.Command.qualityPath = CurrentSubscription.qualities[i].valuePath;
            }
        }

        /// <summary>
        /// Changing the device refills the control blocks, which in turn reloads
        /// CurrentSubscription for the first block.
        /// </summary>
        private void cb_ldevice_TextChanged(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;

            FillGoCB(cb.Text);

        }

        /// <summary>
        /// Stores the chosen value path in the command, and stores the text as FCDAName, which
        /// UpdateSubscriptionsView shows.
        /// </summary>
        private void cb_signal_TextChanged(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            int i = cb.FindString(cb.Text);
            if (i > -1 && CurrentSubscription.signals.Count >= i && CurrentSubscription.signals != null)
            {
                CurrentSubscription.Command.valuePath = CurrentSubscription.signals[i].valuePath;
                CurrentSubscription.FCDAName = cb.Text;
            }
        }
        /// <summary>
        /// Reads Subscriptions once per step, rebuilding the array each time. It returns the first
        /// slot whose appID is 0, or 0 when every slot has one.
        /// </summary>
        private int FindFirstEmptySub()
        {
            for (int i = 0; i < Subscriptions.Length; i++)
            {
                if (Subscriptions[i].appID == 0)
                {
                    return i;
                }
            }
            return 0;
        }

        private bool SubIsValid(SubscriptionInfo_t _sub)
        {
            return true;
        }
        /// <summary>
        /// Добавление кПА кПА с указанными параметрами 
        /// </summary>
        /// <param name="_info">Данные добавляемой команды</param>
        public void AddCommand(SubscriptionInfo_t _info)
        {
            // A copy is stored so that later changes to CurrentSubscription's value fields do not
            // alter the entry. The signal and quality lists are still shared, because Clone is
            // shallow.
            SubscriptionsList.Add((SubscriptionInfo_t)_info.Clone());
            UpdateSubscriptionsView();
        }

        /// <summary>
        /// Rebuilds lb_sub with one line per entry in list order, for example LDev: LD0; AppID:
        /// 3001; GCBRef:IED1LD0/LLN0$GO$gcb01; FCDA: Breaker=&gt;ПА: 5. Keeping the same order lets
        /// lb_sub_DoubleClick remove an entry by index.
        /// </summary>
        private void UpdateSubscriptionsView()
        {
            lb_sub.Items.Clear();

            foreach (var sub in SubscriptionsList)
            {
                List<Signal_t> stvals = this.GetSignalsInDataSet(sub.LDevName, sub.DataSet);


                string res = "LDev: " + sub.LDevName + "; AppID: " + sub.APPID.ToString("X") + "; GCBRef:" + sub.GoCBRef +
                        "; GOID: " + sub.GOID + "; FCDA: " + sub.FCDAName + "=>ПА: " + sub.Command.numTX;
                lb_sub.Items.Add(res);
            }

        }

        /// <summary>
        /// The items are 1 to 32 in order, so the first prefix match for a whole number is that
        /// number itself and numTX is index + 1. For example, text 3 matches item 3 before item 30
        /// and gives numTX 3.
        /// </summary>
        private void cb_cmd_TextChanged(object sender, EventArgs e)
        {
            int i = (sender as ComboBox).FindString((sender as ComboBox).Text);
            if (i > -1)
            {
                CurrentSubscription.Command.numTX = (byte)(i + 1);
            }
        }

        /// <summary>
        /// Reloads everything that depends on the chosen block, and Clear only empties the two
        /// lists. The steps must run in this order, because FillDetails reads what
        /// GetDataToCurrentSubscr stored and FillCmd, coming last, resets the command number to 1.
        /// </summary>
        private void cb_gcbref_TextChanged(object sender, EventArgs e)
        {
            CurrentSubscription.Clear();
            CurrentSubscription.LDevice = cb_ldevice.Text;
            CurrentSubscription.GCBName = cb_gocbref.Text;
            GetDataToCurrentSubscr(CurrentSubscription.LDevice, CurrentSubscription.GCBName);
            FillDetails(CurrentSubscription.LDevice, CurrentSubscription.GCBName);
            FillGooseSignals(CurrentSubscription.LDevice, CurrentSubscription.GCBName);
            FillGooseQualities(CurrentSubscription.LDevice, CurrentSubscription.GCBName);
            FillCmd();
        }
        /// <summary>
        /// Stores a copy of CurrentSubscription as a new entry when SubIsValid accepts it.
        /// </summary>
        private void b_add_sign_Click(object sender, EventArgs e)
        {
            if (SubIsValid(CurrentSubscription))
            {
                AddCommand(CurrentSubscription);
            }
            else
            {
                MessageBox.Show("Ошибка добавления кПА");
            }
        }

        /// <summary>
        /// Disposes the whole control.
        /// </summary>
        private void btn_delete_Click(object sender, EventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// A double-click removes the selected entry, which works because the lb_sub lines follow
        /// SubscriptionsList order.
        /// </summary>
        private void lb_sub_DoubleClick(object sender, EventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (SubscriptionsList.Count > 0 && lb.SelectedIndex >= 0)
            {
                SubscriptionsList.RemoveAt(lb.SelectedIndex);
                UpdateSubscriptionsView();
            }
        }

        #region Classes


        /// <summary>
        /// One user entry: the command with its paths and number, the block's SCL settings, and the
        /// signal and quality lists of its dataset. As a struct it is copied on assignment, but the
        /// two lists are references shared by every copy.
        /// </summary>
        public struct SubscriptionInfo_t
        {
            public t_subCommands Command;
            public uint ConfRev;
            public string GoCBRef;
            public string GOID;
            public string DataSet;
            public string MACAddr;
            public string VLAN_ID;
            public string VLAN_PRIO;
            public string LDevName;
            string _fcdaname;
            public string FCDAName;
            public string LDevice;
            public string GCBName;
            public int APPID;
            public List<Signal_t> signals;
            public List<Signal_t> qualities;
            /// <summary>
            /// MemberwiseClone returns a boxed copy of the fields, in which the list references are
            /// copied but the lists themselves are not.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }
            /// <summary>
            /// Empties the lists in place, so every copy sharing them sees them empty; no other
            /// field is reset.
            /// </summary>
            public void Clear()
            {
                if (signals != null)
                {
                    signals.Clear();
                }
                if (qualities != null)
                {
                    qualities.Clear();
                }
            }
        }
        /// <summary>
        /// One dataset entry as shown in the boxes. Desc is the displayed text, and valuePath is
        /// copied into the command when the entry is selected.
        /// </summary>
        public struct Signal_t
        {
            public string Desc;
            public string DataSet;
            public t_pathInSub valuePath;
            public t_pathInSub qualityPath;
        }
        #endregion
    }
}
