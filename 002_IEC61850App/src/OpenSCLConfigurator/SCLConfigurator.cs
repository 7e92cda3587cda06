/*
 * Runs the main window of a device configurator: it loads or creates options_v2.ini, applies
 * command-line overrides, fills the device-type and key lists, and hides pages according to
 * app_type. MainFormLoad attaches handlers to the shared request manager and view manager
 * singletons. After that, device replies arrive as ViewRefresh calls keyed by refresh type, and as
 * progress, start/end, error and message callbacks. Log callbacks go through Invoke to the UI
 * thread, and only messages not yet shown are appended. The selected device type sets
 * CurrToDevAddr and controls whether the subscription controls are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IEC61850.SCL;
using CommClassLib.INI;
using OpenSCL.UI;
using IEC61850App.UI;
using CommClassLib.Communication;
using CommClassLib.Utils;
using System.IO;
using iTextSharp.text.pdf;
using iTextSharp.text;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using System.Threading;
using OpenSCL;
using System.Xml.Serialization;
using CommClassLib.Containers;
using CommClassLib.IEC61850.DataTypes;
using IEC61850App.Utils;
namespace OpenSCLConfigurator
{
   public partial class FormSCL : Form
    {
        byte nextRequestedAddr = 209;
        DateTime testTime_startTestRealTime = DateTime.Now;
        DateTime testTime_lastReqRealTime = DateTime.Now;
        DateTime testTime_startTestSetTime = DateTime.Now;
        System.Timers.Timer askTime_timer = new System.Timers.Timer();
        int testTime_reqCount = 4;
        bool testTime_firstData = true;
        int[] timeTest_req_counters = new int[6];
        int[] timeTest_warning_counters = new int[6];
        int[] timeTest_fault_counters = new int[6];
        int[] timeTest_previous_delta = new int[6];
        int test_start_min = 59;
        int test_start_sec = 55;
        /// <summary>
        /// Maps a settings type number to a caption that starts with ": ", so it can follow a
        /// number or label. There is no key 9, so an indexer lookup of 9 throws
        /// KeyNotFoundException; use TryGetValue or ContainsKey when the key can be arbitrary.
        /// </summary>
        public Dictionary<int, string> settings_type_names_collection = new Dictionary<int, string>() { { 1, ": Настройки сети" },
                { 2, ": NTP сервер"},
                { 3, ": Общие натсройки МЭК61850"},
                { 4, ": Положение ключей"},
                { 5, ": МЭК61850 публикация Goose"},
                { 6, ": Конфигурация устройства"},
                { 7, ": МЭК61850 отчеты"},
                { 8, ": Comtrade"},
                { 10, ": RS485"},
                { 11, ": RS232"},
                { 12, ": МЭК60870-5-101"},
                { 13, ": МЭК60870-5-104"},
                { 14, ": PTP" },
                { 15, ": NMEA+PPS приемник" },
                { 16, ": Состав устройсва" }
                };
        /// <summary>
        /// GetActualNetworkParams returns this address when use_pacs is set. The constructor's
        /// "ip&amp;" argument only goes to the toolbar text box, not to this field.
        /// </summary>
        string pacs_ip = "127.0.0.1";
        /// <summary>
        /// The request, device, view and report managers are process-wide singletons, so any state
        /// changed through them is shared with every other user of those instances.
        /// </summary>
        CommClassLib.RequestManager.RequestManager_t ReqMan = CommClassLib.RequestManager.RequestManager_t.Instance;
        private t_subCommands[] SubscriptionCommands = new t_subCommands[256];
        private t_userSub[] UserSubscriptions = new t_userSub[32];
        CommClassLib.Device.Device_t device = Device_t.Instance;
        CommClassLib.ViewManager.ViewManager view_manager = CommClassLib.ViewManager.ViewManager.Instance;
        CommClassLib.ReportManager.ReportManager report_manager = CommClassLib.ReportManager.ReportManager.Instance;
        /// <summary>
        /// Tree whose AfterSelect is wired in MainFormLoad; node tags are matched against
        /// SCL_Objects by their _ref string.
        /// </summary>
        TreeView tv = new TreeView();
        TreeViewSCL treeViewSCL = new TreeViewSCL();
        List<string> loadedFiles = new List<string>();
        List<CommClassLib.Utils.LogMessage.MessageTypes> AllowedTypes = new List<CommClassLib.Utils.LogMessage.MessageTypes>();
        List<tSCLObjectRef> SCL_Objects = new List<tSCLObjectRef>();
        ImageList tb_il = new ImageList();
        /// <summary>
        /// Group number to display name; there is no entry for group 5.
        /// </summary>
        Dictionary<int, string> dict_60870_dataGroupNames = new Dictionary< int, string>()
            {
                {0, "Общие сигналы"},
                {1, "Общие ключи (\"Вывод ПРМ\")"},
                {2, "Состояние выходов"},
                {3, "Состояние входов"},
                {4, "Ключи принимаемых команд"},
                {6, "Принятые команды"},
                {7, "Переданные команды"},
                {8, "Ключи МУ"},
                {9, "Состояние входов МУ"},
                {10, "Состояние выходов МИР"},
                {11, "Светодиоды команд ПРМ"},
                {12, "Светодиоды команд ПРД"}
            };
        
        /// <summary>
        /// Used when options_v2.ini is missing or cannot be read; the constructor writes these
        /// values straight back to disk.
        /// </summary>
        InitialSettings61850DevInfo GetDefaultInitSettings()
        {
            return new InitialSettings61850DevInfo()
            {
                IPAddr = "192.168.1.210",
                Port = 7777,
                DeviceAddr = 128,
                blocked2save_settings = 0
            };
        }
        
        /// <summary>
        /// Port is converted before anything is written, so a non-numeric port text throws
        /// FormatException and leaves the file unchanged. DeviceAddr stores the current device type
        /// cast to byte, and the constructor casts it back to the enum on the next start.
        /// </summary>
        void SaveInitSettings()
        {
            settings.IPAddr = ts_ip_addr.Text;
            settings.Port = Convert.ToInt32(ts_port_num.Text);
            settings.DeviceAddr = (byte)Device_t.CurrDevType;
            settings.Write(Path.Combine(RegFormInitPath, "options_v2.ini"));
        }

        /// <summary>
        /// Chooses the PACS address and port when use_pacs is set, otherwise the toolbar values;
        /// Convert.ToInt32 throws on non-numeric port text.
        /// </summary>
        public void GetActualNetworkParams(out string ip, out int port)
        {
            if (use_pacs)
            {
                ip = pacs_ip;
                port = pacs_port;
            }
            else
            {
                ip = ts_ip_addr.Text;
                port = Convert.ToInt32(ts_port_num.Text);
            }
        }

        /// <summary>
        /// Rebuilds _sender from scratch by scanning every device event. A row is added only when
        /// its CP56 time parses, lies within _from.._to inclusive, passes the checkbox filter, and
        /// matches _devices.
        /// </summary>
        private void _ev_list_refresh(List<t_event_group_type> _types, DateTime _from, DateTime _to, List<byte> _devices, ref ListView _sender)
        {
            // Records how many events existed at the time of this rebuild.
            device_event_count = device.dev_events.Count;
            _sender.Items.Clear();
            int count = 0;
            for (int i = 0; i < device.dev_events.Count; i++)
            {
                Device_t.t_Event ev = device.dev_events[i];
                DateTime time = default(DateTime);
                // Events whose CP56 time cannot be parsed are dropped silently, not shown with a
                // placeholder time.
                if (!CommonUtils.TryParseTimeFromCP56(ev.time, ref time) || time < _from || time > _to)
                    continue;

                bool show = true;
                // When the filter checkbox is checked, events with object code 34 or 53 are
                // hidden.
                if (cb_filter_timeSynchEvents.Checked && (ev.obj_ie == 34 || ev.obj_ie == 53))
                    show = false;
                // An empty _devices list means no device filter; otherwise the event's lb_add_ie
                // must equal one of the listed bytes.
                if (show && _devices.Count > 0)
                    show = _devices.Any(d => d == ev.lb_add_ie);
                if (!show)
                    continue;

                // Numbering counts only rows actually shown, so the first column runs 1..N without
                // gaps even when events are filtered out.
                count++;
                ListViewItem item = new ListViewItem(count.ToString());
                ListViewItem.ListViewSubItem timeItem = new ListViewItem.ListViewSubItem();
                // Milliseconds are appended without padding, so 5 ms shows as ":5" and 50 ms as
                // ":50".
                timeItem.Text = time.ToString() + ":" + time.Millisecond.ToString();
                // Keeps the DateTime on the sub-item so it need not be parsed back from the text.
                timeItem.Tag = time;
                item.SubItems.Add(timeItem);
                item.SubItems.Add(ev.hb_add_ie.ToString());
                item.SubItems.Add(ev.lb_add_ie.ToString());
                byte obj = ev.obj_ie;
                // The high bit of obj_ie marks a test event. It is cleared before the description
                // lookup (0x85 becomes 0x05), and such rows are shown bold on pink without going
                // through _ev_list_event_modification.
                if ((obj & 0x80) != 0)
                {
                    obj ^= 0x80;
                    item.SubItems.Add("!Тестовое событие! " + device.GetEventDesсription(obj));
                    item.Font = new System.Drawing.Font(item.Font, System.Drawing.FontStyle.Bold);
                    item.BackColor = System.Drawing.Color.Pink;
                }
                else
                {
                    item.SubItems.Add(_ev_list_event_modification(device.GetEventDesсription(ev.obj_ie), ev.obj_ie, ev.hb_add_ie, ev.lb_add_ie));
                }
                _sender.Items.Add(item);
            }
        }

        /// <summary>
        /// The setter stores the flag and then posts the caption change with BeginInvoke, so it can
        /// be called from non-UI threads. The getter reflects the new value immediately, before the
        /// controls update. BeginInvoke throws InvalidOperationException if the window handle does
        /// not yet exist.
        /// </summary>
        private bool IsPlugged
        {
            get
            {
                return _plugged;
            }
            set
            {
                _plugged = value;
                this.BeginInvoke((MethodInvoker)
                delegate ()
                {
                    if (value)
                        SetControlsToPluggedView();
                    else
                        SetControlsToUnpluggedView();
                });
            }
        }

        /// <summary>
        /// Maps a display name back to its enum key through Dictionary61850_DeviceNames. If several
        /// entries carry the same name, the enum overload runs for each of them, and the last one
        /// applied wins. An unknown name selects CTRL_61850_DEVTYPE_UNDEF.
        /// </summary>
        private void Update_CurrDevType(string newName)
        {
            bool isContains = false;
            foreach (KeyValuePair<Device_t.Controlle61850_DeviceTypes, string> item in device.Dictionary61850_DeviceNames)
            {
                if (item.Value == newName)
                {
                    Update_CurrDevType(item.Key);
                    isContains = true;
                }
            }
            if(!isContains)
            {
                Update_CurrDevType(Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_UNDEF);
            }
        }

        /// <summary>
        /// Sets the target address and control states from newType as passed. Only the stored
        /// CurrDevType is replaced by UNDEF when newType is not a dictionary key. For example, an
        /// unlisted value gives CurrToDevAddr 0x80, CurrDevType UNDEF and the master panel
        /// highlighted.
        /// </summary>
        private void Update_CurrDevType(Device_t.Controlle61850_DeviceTypes newType)
        {
            // Everything is re-enabled first, so switching from the slave type to another type
            // restores the controls that the slave branch disables.
            tabControl_subscriptions.Visible = true;
            gcb_settings_1.Enabled = true;
            gcb_settings_2.Enabled = true;
            cms_ds_edit_menu.Enabled = true;
            
            // если оборудование не разумное
            if (newType == Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM)
            {
                // Master type targets 0xD1. Slave type targets 0xD2 and hides subscriptions,
                // disables both GoCB settings groups and the dataset edit menu. All other types
                // target 0x80.
                CurrToDevAddr = 0xD1;
            }
            else if (newType == Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM)
            {
                CurrToDevAddr = 0xD2;
                tabControl_subscriptions.Visible = false;
                gcb_settings_1.Enabled = false;
                gcb_settings_2.Enabled = false;
                cms_ds_edit_menu.Enabled = false;
            }
            else
            {
                CurrToDevAddr = 0x80;
            }
                       
            if (device.Dictionary61850_DeviceNames.ContainsKey(newType))
            {
                Device_t.CurrDevType = newType;
            }
            else
            {
                Device_t.CurrDevType = Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_UNDEF;
            }

            string strTo;
            // If CurrDevType has no entry, TryGetValue leaves strTo null, and the combo text is
            // cleared.
            device.Dictionary61850_DeviceNames.TryGetValue(Device_t.CurrDevType, out strTo);
            cb_app_type.Text = strTo;

            // Only the slave type highlights panel_slave; every other type, UNDEF included,
            // highlights panel_master.
            if(newType == Device_t.Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM)
            {
                panel_slave.BackColor = System.Drawing.Color.LightGreen;
                panel_master.BackColor = System.Drawing.Color.Transparent;
            }
            else
            {
                panel_slave.BackColor = System.Drawing.Color.Transparent;
                panel_master.BackColor = System.Drawing.Color.LightGreen;
            }
        }

        /// <summary>
        /// Calls to Refresh on this form do nothing, because the override does not call
        /// Control.Refresh.
        /// </summary>
        public override void Refresh()
        {
        }

        private void SetControlsToUnpluggedView()
        {
            // Caption shown while disconnected, so the same button then starts a connection.
            ts_connect.Text = "Подключиться";
        }

        private void SetControlsToPluggedView()
        {
            ts_connect.Text = "Отключиться";
        }

        /// <summary>
        /// Transport and client message logs both go into lv_log, filtered by the same AllowedTypes
        /// list.
        /// </summary>
        private void OnTransportLogMessagesUpdate(List<CommClassLib.Utils.LogMessage> log_strings)
        {
            Update_log(lv_log, log_strings, AllowedTypes);
        }


        private void OnClientLogMessagesUpdate(List<CommClassLib.Utils.LogMessage> log_strings)
        {
            Update_log(lv_log, log_strings, AllowedTypes);
        }

        void OnTransportLogUpdate(List<string> log_strings)
        {
            UpdateDebugLogTransport(log_strings);
        }
        
        void OnClientLogUpdate(List<string> log_strings)
        {
            UpdateDebugLog(log_strings);
        }

        int ReqType = 1;
        /// <summary>
        /// The constructor order matters. Settings must be loaded before the toolbar fields are
        /// filled, and the device-name dictionary must be initialised before the combo is filled
        /// and Update_CurrDevType runs, because that method checks ContainsKey.
        /// </summary>
        public FormSCL()
        {
            // Every later app_type check in the constructor sees this value, so the DEBUG-only
            // branches below do not run with it.
            app_type = IEDConfigurator_app_types.APP_TYPE_RELEASE;
            InitializeComponent();
            MonitoringForm_InitializeComponents();
            AllowedTypes.Add(CommClassLib.Utils.LogMessage.MessageTypes.ERROR);
            AllowedTypes.Add(CommClassLib.Utils.LogMessage.MessageTypes.WARNING);
            AllowedTypes.Add(CommClassLib.Utils.LogMessage.MessageTypes.COMMON);
            if(app_type == IEDConfigurator_app_types.APP_TYPE_DEBUG)
                AllowedTypes.Add(CommClassLib.Utils.LogMessage.MessageTypes.DEBUG);

            OnTransportLogMessagesUpdateHandler += new OnTransportLogMessagesUpdateDelegate(OnTransportLogMessagesUpdate);
            OnClientLogMessagesUpdateHandler += new OnClientLogMessagesUpdateDelegate(OnClientLogMessagesUpdate);

            OnTransportLogUpdateHandler += new OnTransportLogUpdateDelegate(OnTransportLogUpdate);
            OnClientLogUpdateHandler += new OnClientLogUpdateDelegate(OnClientLogUpdate);
            // options_v2.ini is read from and written to the executable's startup directory.
            RegFormInitPath = Application.StartupPath;

            // A file that fails to deserialise is deleted and replaced by defaults. A file that
            // reads as some other type also yields null through "as" and is overwritten by
            // defaults.
            if (File.Exists(Path.Combine(RegFormInitPath, "options_v2.ini")))
            {
                try
                {
                    settings = InitialSettingsBase.Read((Path.Combine(RegFormInitPath, "options_v2.ini")), typeof(InitialSettings61850DevInfo)) as InitialSettings61850DevInfo;
                }
                catch
                {
                    File.Delete(Path.Combine(RegFormInitPath, "options_v2.ini"));
                    settings = null;
                }
            }

            if (settings == null)
            {
                settings = GetDefaultInitSettings();
                settings.Write(Path.Combine(RegFormInitPath, "options_v2.ini"));
            }
            
            ts_ip_addr.Text = settings.IPAddr;
            ts_port_num.Text = settings.Port.ToString();
            String ipaddr = "";
            Int32 port = 0;
            String[] argum = Environment.GetCommandLineArgs();
            if (argum.Length != 0)
            {
                for (int i = 0; i < argum.Length; i++)
                {
                    // The "pacs" argument itself also reaches the switch; splitting it gives just
                    // "pacs", which matches no case.
                    if (argum[i] == "pacs")
                    {
                        use_pacs = true;
                    }
                    if (use_pacs)
                    {
                        string[] paringarg = argum[i].Split('&');

                        switch (paringarg[0])
                        {
                            case "port":
                                Int32.TryParse(paringarg[1], out port);
                                pacs_port = port;
                                // TryParse leaves 0 on failure, so an unparsable or non-positive
                                // port falls back to 7778.
                                if (pacs_port <= 0)
                                    pacs_port = 7778;
                                break;
                            case "ip":
                                ipaddr = paringarg[1].Split(':')[0];
                                // An empty host, as in "ip&:0", falls back to the saved IP, and
                                // port 0 falls back to 7777.
                                if (ipaddr == String.Empty)
                                {
                                    ipaddr = settings.IPAddr;
                                }
                                port = Convert.ToInt32(paringarg[1].Split(':')[1]);
                                if (port == 0)
                                {
                                    port = 7777;
                                }
                                break;
                        }
                    }
                }
            }
            // In PACS mode the toolbar is overwritten even without an "ip&" argument, which leaves
            // an empty IP and the last port value (0 if none was given).
            if (use_pacs)
            {
                ts_ip_addr.Text = ipaddr;
                ts_port_num.Text = port.ToString();
            }

            // The device-name dictionary is initialised before the combo is filled and before
            // Update_CurrDevType, which relies on ContainsKey.
            device.Dictionary61850_DeviceNames_Init();
            foreach (KeyValuePair<Device_t.Controlle61850_DeviceTypes,string> item in device.Dictionary61850_DeviceNames)
            {
                cb_app_type.Items.Add(item.Value);
            }
            // DeviceAddr holds the device type saved by SaveInitSettings, cast back to the enum
            // here.
            Update_CurrDevType((Device_t.Controlle61850_DeviceTypes)settings.DeviceAddr);
            if (app_type == IEDConfigurator_app_types.APP_TYPE_RELEASE)
            {
                tc_options.TabPages.Remove(tp_spec_settings);
                ts_app_settings.Visible = false;
                tc_61850_main.TabPages.Remove(tp_monitor);
                gb_timeCabinetMC.Visible = false;
                mtb_mac_addr.Enabled = false;
                gb_ev_filters_type.Visible = false;
                cb_manual_bootload.Visible = false;
                tb_fw_upd_dev_addr.Visible = false;
                label_bootloader_block_addr.Visible = false;
                cb_fw_upd_addr_select.Visible = false;
                // RemoveAt(0) drops the first name added from the dictionary enumeration, since
                // the combo was filled in that order just above.
                cb_app_type.Items.RemoveAt(0);
            }

            if (app_type != IEDConfigurator_app_types.APP_TYPE_DEBUG)
            {
                tc_61850_main.TabPages.Remove(tp_debug);
            }

            if (app_type == IEDConfigurator_app_types.APP_TYPE_DEBUG) //Отладка
            {
                toolStrip_tb_softVersion.ForeColor = System.Drawing.Color.Red;
                toolStrip_tb_softVersion.Text += " Наладка";
            }
            
            // These two option pages are removed in every mode, not just release.
            tc_options.TabPages.Remove(tp_rcb_settings);
            tc_options.TabPages.Remove(tp_time_settings);
            device.Dictionary61850_TimeZones_Init();
            foreach (KeyValuePair<int, string> item in device.Dictionary61850_TimeZones)
            {
                cb_timezone.Items.Add(item.Value);
            }
        }

        CommClassLib.Containers.FirmwareContainer FWContainer = new FirmwareContainer();
        /// <summary>
        /// Default target address; Update_CurrDevType replaces it with 0xD1, 0xD2 or 0x80.
        /// </summary>
        byte CurrToDevAddr = 0x80;

        /// <summary>
        /// Invoke runs the handler on the UI thread and blocks the caller until it has finished, so
        /// the list is processed before this method returns.
        /// </summary>
        private void Log_OnTransportLogChanged(List<string> _msgs)
        {
            this.Invoke(OnTransportLogUpdateHandler, new object[] { _msgs });
        }

        private void Log_OnClientLogChanged(List<string> _msgs)
        {
            this.Invoke(OnClientLogUpdateHandler, new object[] { _msgs });
        }

        private void Log_OnTransportLogMessagesChanged(List<CommClassLib.Utils.LogMessage> _msgs)
        {
            this.Invoke(OnTransportLogMessagesUpdateHandler, new object[] { _msgs });
        }

        private void Log_OnClientLogMessagesChanged(List<CommClassLib.Utils.LogMessage> _msgs)
        {
            this.Invoke(OnClientLogMessagesUpdateHandler, new object[] { _msgs });
        }

        /// <summary>
        /// Walks back from the end while messages are unshown, then appends that trailing block in
        /// order. For example, with 5 messages of which the first 3 are shown, newCount is 2 and
        /// items 3 and 4 are added. Filtered-out types are still marked shown, so they are never
        /// reconsidered.
        /// </summary>
        private void Update_log(ListView _lv, List<CommClassLib.Utils.LogMessage> log_msgs, List<CommClassLib.Utils.LogMessage.MessageTypes> allowedTypes)
        {
            int newCount = 0;
            while (newCount < log_msgs.Count && !log_msgs[log_msgs.Count - newCount - 1].IsShowed)
                newCount++;

            for (int i = log_msgs.Count - newCount; i < log_msgs.Count; i++)
            {
                CommClassLib.Utils.LogMessage msg = log_msgs[i];
                if (allowedTypes.Contains(msg.Type))
                {
                    // Milliseconds are appended after a dot without padding.
                    ListViewItem item = new ListViewItem(msg.Time.ToString() + "." + msg.Time.Millisecond.ToString());
                    item.SubItems.Add(msg.Type.ToString());
                    item.SubItems.Add(msg.Description);
                    _lv.Items.Add(item);
                }
                msg.IsShowed = true;
            }
        }

        /// <summary>
        /// Runs on Load, after the constructor; no request-manager or view-manager handler from
        /// this form exists before this point.
        /// </summary>
        private void MainFormLoad(object sender, EventArgs e)
        {
            // The application type is set before Set61850EventsTypes is called.
            device.CommonDevInfo.AppType = t_app_type.APP_TYPE_IEC61850_CONFIGURATOR;
            device.Set61850EventsTypes();
            view_manager.RefreshViewDelegate += new CommClassLib.ViewManager.ViewManager.OnRefreshView(ViewRefresh);
            ReqMan.OnActionProgressChanged += new RequestManager_t.OnActionProgressChangedEv(ReqMan_OnActionProgressChanged);
            ReqMan.OnEventOccured += new RequestManager_t.OnEventOccuredEv(ReqMan_OnEventOccured);
            ReqMan.ReqManOnErrorDelegate += new RequestManager_t.ReqManOnError(ReqMan_ClientOnError);
            ReqMan.From2DeviceReqClockSetDelegate += new RequestManager_t.OnFrom2DeviceReqClockSet(ReqManager_From2DeviceReqClockSet);
            tv.AfterSelect += new TreeViewEventHandler(tv_AfterSelect);

            cb_mode_rx.Items.Add(Consts61850.BehaviourModeKind.off.ToString());
            cb_mode_rx.Items.Add(Consts61850.BehaviourModeKind.on.ToString());
            cb_mode_tx.Items.Add(Consts61850.BehaviourModeKind.off.ToString());
            cb_mode_tx.Items.Add(Consts61850.BehaviourModeKind.on.ToString());

            // A "select all" entry sits at index 0, so key n (labelled n) is at index n, for n
            // from 1 to 64.
            clb_rx_keys.Items.Add("Выбрать все");
            clb_tx_keys.Items.Add("Выбрать все");
            for (int i = 0; i < 64; i++)
            {
                clb_rx_keys.Items.Add("Ключ кПА " + (i + 1).ToString());
                clb_tx_keys.Items.Add("Ключ кПА " + (i + 1).ToString());
            }
            // Produces 88 items, where index = module*8 + key. For example, index 10 is module 1,
            // key 2, labelled "2.3".
            for (int module = 0; module < 11; module++)
            {
                for (int key = 0; key < 8; key++)
                {
                    clb_mm_keys.Items.Add("Ключ МУ " + (module + 1).ToString() + "." + (key + 1).ToString());
                }
            }

            // Each timeout block gets 64 values, one per output.
            settings_Timeouts_outputsOn.CreateValues(64, "Выход ");
            settings_Timeouts_outputsOn.SetName("Таймаут на ВКЛЮЧЕНИЕ виртуальных выходов");
            settings_Timeouts_outputsOff.CreateValues(64, "Выход ");
            settings_Timeouts_outputsOff.SetName("Таймаут на ОТКЛЮЧЕНИЕ виртуальных выходов");
            CreateSpecSettingsElementsOnForm();

            ReqMan.OnStartAction += new RequestManager_t.ReqManagerActionProcessEv(ReqMan_OnStartAction);
            ReqMan.OnEndAction += new RequestManager_t.ReqManagerActionProcessEv(ReqMan_OnEndAction);
        }

        /// <summary>
        /// Only nodes tagged with a string are looked up. A tag with no matching _ref, or a match
        /// whose _obj is null, leaves sub_control on its previous object.
        /// </summary>
        private void tv_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag is string)
            {
                int index = SCL_Objects.FindIndex(x => x._ref.Equals(e.Node.Tag as string));
                if (index >= 0 && SCL_Objects[index]._obj != null)
                {
                    sub_control.SetRefObject(SCL_Objects[index]._obj);
                }
            }
        }

        /// <summary>
        /// Clears the status text but leaves the progress bar and label visible.
        /// </summary>
        private void ReqMan_OnEndAction(t_request_manager_req_holder_type holder, t_req_worker_handler_type _action_type)
        {
            toolStripStatusLabel1.Text = string.Empty;
        }

        private void ReqMan_OnStartAction(t_request_manager_req_holder_type holder, t_req_worker_handler_type _action_type)
        {
            toolStripProgressBar1.Visible = true;
            toolStripStatusLabel1.Visible = true;
            toolStripStatusLabel1.Text = ReqMan.CurrentProgressDesc;
        }

        /// <summary>
        /// Only transport errors are handled. The message box is modal, so CancelAction and the
        /// disconnected view run only after the user closes it.
        /// </summary>
        private void ReqMan_ClientOnError(t_comm_client_errors _error)
        {
            if (_error == t_comm_client_errors.comm_client_transport_error)
            {
                MessageBox.Show("Разорвана связь с устройством!");
                ReqMan.CancelAction();
                IsPlugged = false;
            }
        }

        /// <summary>
        /// Each request-manager message gets its own box; values not listed here are ignored.
        /// </summary>
        private void ReqMan_OnEventOccured(t_ReqManagerMssg _err)
        {
            switch (_err)
            {
                case t_ReqManagerMssg.req2dev_when_cnnctd_dev_in_bootmode:
                    MessageBox.Show("Устройство, подключенное к ПК, находится в режиме обновления ВПО! Связь с другими устройствами отсутствует. Запрос отменен.");
                    break;
                case t_ReqManagerMssg.user_rights_err:
                    MessageBox.Show("Запрошенная операция не возможна с текущим уровнем доступа", "Ошибка доступа", MessageBoxButtons.OK);
                    break;
                case t_ReqManagerMssg.fw_process_err:
                    MessageBox.Show("Ошибка записи ВПО, процесс остановлен");
                    break;
                case t_ReqManagerMssg.fw_verify_err:
                    MessageBox.Show("Ошибка верификации ВПО");
                    break;
                case t_ReqManagerMssg.fw_verify_ok:
                    MessageBox.Show("Верификация ВПО успешна");
                    break;
                case t_ReqManagerMssg.out_of_order_err:
                    MessageBox.Show("Не удалось вывести устройство из работы");
                    break;
                case t_ReqManagerMssg.psswrd_changed:
                    MessageBox.Show("Пароль успешно изменен");
                    break;
                case t_ReqManagerMssg.put_on_operate_err:
                    MessageBox.Show("Не удалось ввести устройство в работу");
                    break;
                case t_ReqManagerMssg.wrong_pass:
                    MessageBox.Show("Неверный пароль!");
                    break;
                case t_ReqManagerMssg.set_settings_ok:
                    MessageBox.Show("Настройки устройства успешно изменены");
                    break;
                case t_ReqManagerMssg.set_settings_err:
                    MessageBox.Show("Ошибка при записи настроек в устройство!");
                    break;
                case t_ReqManagerMssg.action_err:
                    MessageBox.Show("Ошибка при выполнении текущей операции с устройством!");
                    break;
            }
        }

        /// <summary>
        /// ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
        /// _percent must stay within the bars' range (0 to 100 with default settings).
        /// </summary>
        private void ReqMan_OnActionProgressChanged(int _percent)
        {
            DevExchangePrBar.Value = _percent;
            toolStripProgressBar1.Value = _percent;
            toolStripStatusLabel1.Text = ReqMan.CurrentProgressDesc;
        }

        private void tv_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Dispatches each view-manager refresh type to the matching update method; types not
        /// listed are ignored.
        /// </summary>
        private void ViewRefresh(t_view_man_refresh_view_type _type)
        {
            switch (_type)
            {
                case t_view_man_refresh_view_type.view_man_refresh_view_type_events:
                    UpdateEvents();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_dbg_read:
                    UpdateDebugView();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_settings:
                    // Device data for CurrDevType is copied first, so UpdateSettings runs after
                    // that copy.
                    device.CopyToDevBlock(Device_t.CurrDevType);
                    UpdateSettings();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_types_fw:
                    UpdateFWInfo();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devclock:
                    UpdateClock();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_read_subs:
                    UpdateSubs();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_read_subs_cmd:
                    AddSubscriptionsFromDevice();
                    break;
                // Test, simulated-publish and simulated-receive modes all refresh through one
                // method.
                case t_view_man_refresh_view_type.view_man_refresh_view_type_61850_test_mode:
                case t_view_man_refresh_view_type.view_man_refresh_view_type_61850_simPub_mode:
                case t_view_man_refresh_view_type.view_man_refresh_view_type_61850_simRcv_mode:
                    UpdateTestMode();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_61850_fw_version_from_string:
                    UpdateFWversion_on_toolStrip();
                    break;
                // A single monitoring refresh updates every monitoring panel in sequence.
                case t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring:
                    UpdateMonitorGooseSubView();
                    UpdateMCUCommXchangeValues();
                    UpdateTimeSourceValues();
                    UpdateClients60870Stats();
                    UpdateMonitorRS485();
                    UpdateMonitorRS232();
                    UpdateMonitorPPS();
                    UpdateMonitorETH();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_61850_devlogs:
                    UpdateDeviceLog();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_61850_devices:
                    UpdateDeviceMainInfo();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_61850_test_result:
                    UpdateTestResultStatus();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_61850_filelist:
                    UpdateFileList();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_61850_filefields:
                    UpdateFileFields();
                    break;
            }
        }

        private void ValidateFileClick(object sender, EventArgs e)
        {
        }

        private void exitApp(object sender, EventArgs e)
        {
            Application.Exit();
        }
    }
}
