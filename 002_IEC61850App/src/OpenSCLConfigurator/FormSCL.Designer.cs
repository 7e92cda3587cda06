namespace OpenSCLConfigurator
{
    public partial class FormSCL
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menu_strip_main = new System.Windows.Forms.MenuStrip();
            this.ts_ip_addr = new System.Windows.Forms.ToolStripTextBox();
            this.ts_connect = new System.Windows.Forms.ToolStripMenuItem();
            this.tp_events = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.gb_events_cntrls = new System.Windows.Forms.GroupBox();
            this.button7 = new System.Windows.Forms.Button();
            this.btn_load_events = new System.Windows.Forms.Button();
            this.b_save_events_xml = new System.Windows.Forms.Button();
            this.b_save_events_pdf = new System.Windows.Forms.Button();
            this.btn_get_events_from_dev = new System.Windows.Forms.Button();
            this.btn_get_all_events = new System.Windows.Forms.Button();
            this.b_clear_events_list = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.gb_event_filters = new System.Windows.Forms.GroupBox();
            this.gb_ev_type_time = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.date_pckr_event_filters_to = new System.Windows.Forms.DateTimePicker();
            this.date_pckr_event_filters_from = new System.Windows.Forms.DateTimePicker();
            this.gb_ev_filters_type = new System.Windows.Forms.GroupBox();
            this.btn_ev_filters_cancel = new System.Windows.Forms.Button();
            this.btn_ev_filters_apply = new System.Windows.Forms.Button();
            this.gb_events_list = new System.Windows.Forms.GroupBox();
            this.lv_events = new System.Windows.Forms.ListView();
            this.col_event_num = new System.Windows.Forms.ColumnHeader();
            this.col_event_time = new System.Windows.Forms.ColumnHeader();
            this.col_event_param = new System.Windows.Forms.ColumnHeader();
            this.col_event_addr = new System.Windows.Forms.ColumnHeader();
            this.col_event_type = new System.Windows.Forms.ColumnHeader();
            this.tp_debug = new System.Windows.Forms.TabPage();
            this.tp_keys = new System.Windows.Forms.TabPage();
            this.tp_settings = new System.Windows.Forms.TabPage();
            this.tc_61850_main = new System.Windows.Forms.TabControl();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.btn_read_sub_monitor = new System.Windows.Forms.Button();
            this.lv_Params = new System.Windows.Forms.ListView();
            this.header_ParamDesc = new System.Windows.Forms.ColumnHeader();
            this.header_ParamValue = new System.Windows.Forms.ColumnHeader();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.b_keys_wr = new System.Windows.Forms.Button();
            this.b_keys_rd = new System.Windows.Forms.Button();
            this.clb_rx_keys = new System.Windows.Forms.CheckedListBox();
            this.clb_tx_keys = new System.Windows.Forms.CheckedListBox();
            this.splitContainer6 = new System.Windows.Forms.SplitContainer();
            this.b_settings_wr = new System.Windows.Forms.Button();
            this.b_settings_rd = new System.Windows.Forms.Button();
            this.gb_ip_addr = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.mask_label = new System.Windows.Forms.Label();
            this.ip_addr_label = new System.Windows.Forms.Label();
            this.mtb_gateway = new System.Windows.Forms.MaskedTextBox();
            this.mtb_mask = new System.Windows.Forms.MaskedTextBox();
            this.mtb_ip = new System.Windows.Forms.MaskedTextBox();
            this.tp_update_fw = new System.Windows.Forms.TabPage();
            this.sc_fw_update = new System.Windows.Forms.SplitContainer();
            this.cb_manual_bootload = new System.Windows.Forms.CheckBox();
            this.btn_fw_app_verify_by_string = new System.Windows.Forms.Button();
            this.btn_fw_app_verify = new System.Windows.Forms.Button();
            this.btn_fw_app_write = new System.Windows.Forms.Button();
            this.btn_fw_header_write = new System.Windows.Forms.Button();
            this.btn_fw_header_erase = new System.Windows.Forms.Button();
            this.btn_fw_app_cmplt = new System.Windows.Forms.Button();
            this.dbg_one_button_fw = new System.Windows.Forms.Button();
            this.btn_fw_header_read = new System.Windows.Forms.Button();
            this.btn_load_firmware = new System.Windows.Forms.Button();
            this.splitContainer7 = new System.Windows.Forms.SplitContainer();
            this.splitContainer8 = new System.Windows.Forms.SplitContainer();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lv_fw_header_1 = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lv_fw_header_2 = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.tc_hex_files = new System.Windows.Forms.TabControl();
            this.DevExchangePrBar = new System.Windows.Forms.ToolStripProgressBar();
            this.label4 = new System.Windows.Forms.Label();
            this.tb_CabinetTest_count = new System.Windows.Forms.TextBox();
            this.gb_test_mode = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cb_mode_tx = new System.Windows.Forms.ComboBox();
            this.cb_mode_rx = new System.Windows.Forms.ComboBox();
            this.cb_app_type = new System.Windows.Forms.ToolStripComboBox();
            this.tc_options = new System.Windows.Forms.TabControl();
            this.tp_dev_settings = new System.Windows.Forms.TabPage();
            this.tp_rcb_settings = new System.Windows.Forms.TabPage();
            this.cb_setting_inputs_1_32 = new IEC61850App.UI.ReportControlBlockSettings();
            this.cb_setting_inputs_33_64 = new IEC61850App.UI.ReportControlBlockSettings();
            this.cb_setting_outputs_sa_1_32 = new IEC61850App.UI.ReportControlBlockSettings();
            this.cb_setting_outputs_sa_33_64 = new IEC61850App.UI.ReportControlBlockSettings();
            this.cb_setting_outputs_1_32 = new IEC61850App.UI.ReportControlBlockSettings();
            this.cb_setting_outputs_33_64 = new IEC61850App.UI.ReportControlBlockSettings();
            this.cb_setting_cmdTx_1_32 = new IEC61850App.UI.ReportControlBlockSettings();
            this.cb_setting_cmdTx_33_64 = new IEC61850App.UI.ReportControlBlockSettings();
            this.cb_setting_cmdRx_1_32 = new IEC61850App.UI.ReportControlBlockSettings();
            this.cb_setting_cmdRx_33_64 = new IEC61850App.UI.ReportControlBlockSettings();
            this.cb_setting_sac = new IEC61850App.UI.ReportControlBlockSettings();
            this.cb_setting_signal = new IEC61850App.UI.ReportControlBlockSettings();
            this.tp_gcb_settings = new System.Windows.Forms.TabPage();
            this.gcb_settings_1 = new IEC61850App.UI.GooseControlBlockSettings();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btn_61850_testmode_off = new System.Windows.Forms.Button();
            this.btn_61850_testmode_on = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.led_61850_test_mode = new Bulb.LedBulb();
            this.label11 = new System.Windows.Forms.Label();
            this.mtb_mac_addr = new System.Windows.Forms.MaskedTextBox();
            this.b_settings_pdf_save = new System.Windows.Forms.Button();
            this.b_settings_xml_load = new System.Windows.Forms.Button();
            this.b_settings_xml_save = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tp_goose_sub = new System.Windows.Forms.TabPage();
            this.tabControl_subscriptions = new System.Windows.Forms.TabControl();
            this.tp_subscr = new System.Windows.Forms.TabPage();
            this.split_con_goose_subscr_details = new System.Windows.Forms.SplitContainer();
            this.split_con_subscription = new System.Windows.Forms.SplitContainer();
            this.btn_save = new System.Windows.Forms.Button();
            this.sub_control = new IEC61850App.UI.SubscriptionControl();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tc_goose_subsc = new System.Windows.Forms.TabControl();
            this.tp_manual_subs = new System.Windows.Forms.TabPage();
            this.b_save2xml = new System.Windows.Forms.Button();
            this.b_save2pdf = new System.Windows.Forms.Button();
            this.b_loadfromxml = new System.Windows.Forms.Button();
            this.b_save_settings = new System.Windows.Forms.Button();
            this.tp_dev_subs = new System.Windows.Forms.TabPage();
            this.splitContainer9 = new System.Windows.Forms.SplitContainer();
            this.btn_read_subs = new System.Windows.Forms.Button();
            this.grid_subs = new System.Windows.Forms.DataGridView();
            this.b_scl_sub_load = new System.Windows.Forms.Button();
            this.b_scl_sub_save = new System.Windows.Forms.Button();
            this.b_scl_add = new System.Windows.Forms.Button();
            this.gb_generic_func = new System.Windows.Forms.GroupBox();
            this.b_soft_reset = new System.Windows.Forms.Button();
            this.tp_osc_settings = new System.Windows.Forms.TabPage();
            this.oscSettings_comtrade = new IEC61850App.UI.OscSettings_UI();
            this.gcb_settings_2 = new IEC61850App.UI.GooseControlBlockSettings();
            this.gcb_settings1_32 = new IEC61850App.UI.GooseControlBlockSettings();
            this.b_loadFromDevice = new System.Windows.Forms.Button();
            this.b_load_SCL = new System.Windows.Forms.Button();
            this.gp_comProt_select = new System.Windows.Forms.GroupBox();
            this.rb_101 = new System.Windows.Forms.RadioButton();
            this.rb_104 = new System.Windows.Forms.RadioButton();
            this.rb_MMS = new System.Windows.Forms.RadioButton();
            this.label19 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox_sim = new System.Windows.Forms.GroupBox();
            this.btn_61850_sim_rcv_off = new System.Windows.Forms.Button();
            this.btn_61850_sim_rcv_on = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.led_61850_sim_rcv = new Bulb.LedBulb();
            this.btn_61850_sim_pub_off = new System.Windows.Forms.Button();
            this.label20 = new System.Windows.Forms.Label();
            this.led_61850_sim_pub = new Bulb.LedBulb();
            this.btn_61850_sim_pub_on = new System.Windows.Forms.Button();
            this.tp_monitor = new System.Windows.Forms.TabPage();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.tp_60870_settings = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.clb_sending = new System.Windows.Forms.CheckedListBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.clb_interrogation = new System.Windows.Forms.CheckedListBox();
            this.tp_spec_settings = new System.Windows.Forms.TabPage();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label23 = new System.Windows.Forms.Label();
            this.cb_rs485_stopbits = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.cb_rs485_parity = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.cb_rs485_speed = new System.Windows.Forms.ComboBox();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.cb_IEC101_ll_address_size = new System.Windows.Forms.ComboBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.label24 = new System.Windows.Forms.Label();
            this.cb_IEC101_COTsize = new System.Windows.Forms.ComboBox();
            this.label27 = new System.Windows.Forms.Label();
            this.cb_IEC101_IOAsize = new System.Windows.Forms.ComboBox();
            this.label28 = new System.Windows.Forms.Label();
            this.cb_IEC101_CAsize = new System.Windows.Forms.ComboBox();
            this.nud_IEC101_link_address = new System.Windows.Forms.NumericUpDown();
            this.nud_spec_ERM_quantity = new System.Windows.Forms.NumericUpDown();
            this.nud_spec_MM_quantity = new System.Windows.Forms.NumericUpDown();
            this.cb_spec_mm_in_comm_mx = new System.Windows.Forms.CheckBox();
            this.b_clr_subsTable = new System.Windows.Forms.Button();
            this.subcontrol_manual = new IEC61850App.UI.SubscriptionControlManual();
            this.tp_60870_104_settings = new System.Windows.Forms.TabPage();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.clb_sending104 = new System.Windows.Forms.CheckedListBox();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.clb_interrogation104 = new System.Windows.Forms.CheckedListBox();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.cb_IEC104_COTsize = new System.Windows.Forms.ComboBox();
            this.label37 = new System.Windows.Forms.Label();
            this.nud_IEC104_T3 = new System.Windows.Forms.NumericUpDown();
            this.label35 = new System.Windows.Forms.Label();
            this.nud_IEC104_T2 = new System.Windows.Forms.NumericUpDown();
            this.label36 = new System.Windows.Forms.Label();
            this.nud_IEC104_T1 = new System.Windows.Forms.NumericUpDown();
            this.label34 = new System.Windows.Forms.Label();
            this.nud_IEC104_T0 = new System.Windows.Forms.NumericUpDown();
            this.label32 = new System.Windows.Forms.Label();
            this.nud_IEC104_W = new System.Windows.Forms.NumericUpDown();
            this.label31 = new System.Windows.Forms.Label();
            this.nud_IEC104_K = new System.Windows.Forms.NumericUpDown();
            this.label33 = new System.Windows.Forms.Label();
            this.clb_phyChanelIsActive = new System.Windows.Forms.CheckedListBox();
            this.label38 = new System.Windows.Forms.Label();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.label39 = new System.Windows.Forms.Label();
            this.gp_OutType_select = new System.Windows.Forms.GroupBox();
            this.cb_gooseOUT_ena = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.cb_outputs_count = new System.Windows.Forms.ComboBox();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.label40 = new System.Windows.Forms.Label();
            this.gp_InType_select = new System.Windows.Forms.GroupBox();
            this.cb_gooseIN_ena = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.cb_inputs_count = new System.Windows.Forms.ComboBox();
            this.nud_one_key_cmd = new System.Windows.Forms.NumericUpDown();
            this.cb_one_key_cmd = new System.Windows.Forms.ComboBox();
            this.b_reset_one_key = new System.Windows.Forms.Button();
            this.b_set_one_key = new System.Windows.Forms.Button();
            this.toolStrip_tb_devFirmwareVersion = new System.Windows.Forms.ToolStripTextBox();
            this.gp_monitor_goose_sub = new System.Windows.Forms.GroupBox();
            this.lv_monitor_goose_sub = new System.Windows.Forms.ListView();
            this.b_monitor_upd = new System.Windows.Forms.Button();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.groupBox19 = new System.Windows.Forms.GroupBox();
            this.groupBox20 = new System.Windows.Forms.GroupBox();
            this.label25 = new System.Windows.Forms.Label();
            this.cb_rs232_stopbits = new System.Windows.Forms.ComboBox();
            this.label41 = new System.Windows.Forms.Label();
            this.cb_rs232_parity = new System.Windows.Forms.ComboBox();
            this.label42 = new System.Windows.Forms.Label();
            this.cb_rs232_speed = new System.Windows.Forms.ComboBox();
            this.label30 = new System.Windows.Forms.Label();
            this.nud_nmea_timezone = new System.Windows.Forms.NumericUpDown();
            this.groupBox18 = new System.Windows.Forms.GroupBox();
            this.cb_timeProtocolSelector = new System.Windows.Forms.CheckedListBox();
            this.gb_timeSynch = new System.Windows.Forms.GroupBox();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.l_time_difference_br = new System.Windows.Forms.Label();
            this.l_sys_time = new System.Windows.Forms.Label();
            this.l_bridge_time = new System.Windows.Forms.Label();
            this.gb_ntp_settings = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.mtb_ntp_srv2_addr = new System.Windows.Forms.MaskedTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.nud_ntp_timezone = new System.Windows.Forms.NumericUpDown();
            this.tb_ntp_interval = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.mtb_ntp_srv_addr = new System.Windows.Forms.MaskedTextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.gp_ConnectionController_link_state = new System.Windows.Forms.GroupBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.gb_mcu_comm_state = new System.Windows.Forms.GroupBox();
            this.lv_mcu_comm_exchange_state = new System.Windows.Forms.ListView();
            this.ch_monitor_mcu_Comm_valueName = new System.Windows.Forms.ColumnHeader();
            this.label47 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.tb_iedName = new System.Windows.Forms.TextBox();
            this.cb_timezone = new System.Windows.Forms.ComboBox();
            this.label49 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.gb_61850Common_info = new System.Windows.Forms.GroupBox();
            this.tb_fw_upd_dev_addr = new System.Windows.Forms.TextBox();
            this.cb_fw_upd_addr_select = new System.Windows.Forms.CheckBox();
            this.label_bootloader_block_addr = new System.Windows.Forms.Label();
            this.b_icd_export = new System.Windows.Forms.Button();
            this.b_cid_export = new System.Windows.Forms.Button();
            this.b_cid_import = new System.Windows.Forms.Button();
            this.ch_monitor_mcu_Comm_value = new System.Windows.Forms.ColumnHeader();
            this.label51 = new System.Windows.Forms.Label();
            this.cb_setQualityInvalidFlagFromBeh = new System.Windows.Forms.CheckBox();
            this.b_runLinkTest = new System.Windows.Forms.Button();
            this.updateInfo_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alert_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ts_app_settings = new System.Windows.Forms.ToolStripMenuItem();
            this.label52 = new System.Windows.Forms.Label();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.groupBox21 = new System.Windows.Forms.GroupBox();
            this.clb_alarmSignals = new System.Windows.Forms.CheckedListBox();
            this.cb_alarmEnable = new System.Windows.Forms.CheckBox();
            this.gb_board_controls = new System.Windows.Forms.GroupBox();
            this.cb_settings_config_stop_srv61850 = new System.Windows.Forms.CheckBox();
            this.cb_usePrp = new System.Windows.Forms.CheckBox();
            this.ts_port_num = new System.Windows.Forms.ToolStripTextBox();
            this.groupBox25 = new System.Windows.Forms.GroupBox();
            this.rb_keysType_mm = new System.Windows.Forms.RadioButton();
            this.rb_keysType_dinputs = new System.Windows.Forms.RadioButton();
            this.rb_keysType_virtual = new System.Windows.Forms.RadioButton();
            this.rb_keysType_bkd485 = new System.Windows.Forms.RadioButton();
            this.cb_filter_timeSynchEvents = new System.Windows.Forms.CheckBox();
            this.cb_saveDebugEvents = new System.Windows.Forms.CheckBox();
            this.clb_mm_keys = new System.Windows.Forms.CheckedListBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.rb_103 = new System.Windows.Forms.RadioButton();
            this.tp_ds_settings = new System.Windows.Forms.TabPage();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.lv_dataset_list = new System.Windows.Forms.ListView();
            this.columnHeader_ds_name = new System.Windows.Forms.ColumnHeader();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label_ds_count = new System.Windows.Forms.Label();
            this.cms_ds_edit_menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_add = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_edit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_delete = new System.Windows.Forms.ToolStripMenuItem();
            this.lv_selectedDS_elements = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tp_monitor_subs = new System.Windows.Forms.TabPage();
            this.tp_monitor_mcu_comm = new System.Windows.Forms.TabPage();
            this.tp_monitor_time_synch = new System.Windows.Forms.TabPage();
            this.tp_monitor_bkd_state = new System.Windows.Forms.TabPage();
            this.tp_monitor_mcu_link = new System.Windows.Forms.TabPage();
            this.lv_timeSource = new System.Windows.Forms.ListView();
            this.columnHeader_timeSourceName = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_timeSourceAvailable = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_timeSourceFinded = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_timeSourceMaster = new System.Windows.Forms.ColumnHeader();
            this.gb_device_info = new System.Windows.Forms.GroupBox();
            this.panel_slave = new System.Windows.Forms.Panel();
            this.label_slave_name = new System.Windows.Forms.Label();
            this.panel_master = new System.Windows.Forms.Panel();
            this.label_master_name = new System.Windows.Forms.Label();
            this.label_slave_fw = new System.Windows.Forms.Label();
            this.label_master_fw = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStrip_tb_softVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.ledBulb_slaveWaitToUpdate = new Bulb.LedBulb();
            this.ledBulb_masterWaitToUpdate = new Bulb.LedBulb();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cb_addCMTmodel = new System.Windows.Forms.CheckBox();
            this.cb_addTriggers = new System.Windows.Forms.CheckBox();
            this.gb_timeCabinetMC = new System.Windows.Forms.GroupBox();
            this.l_time_difference_dev = new System.Windows.Forms.Label();
            this.l_dev_time = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.tabControl_tests = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.splitContainer10 = new System.Windows.Forms.SplitContainer();
            this.gb_testTime_multipleTests = new System.Windows.Forms.GroupBox();
            this.but_timeTest_startCyclicTest = new System.Windows.Forms.Button();
            this.label56 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.gb_testTime_singleTests = new System.Windows.Forms.GroupBox();
            this.but_timeTest_sendSynchToSlave = new System.Windows.Forms.Button();
            this.but_timeTest_sendSynchToMaster = new System.Windows.Forms.Button();
            this.label54 = new System.Windows.Forms.Label();
            this.splitContainer11 = new System.Windows.Forms.SplitContainer();
            this.lv_timeTest = new System.Windows.Forms.ListView();
            this.testTime_colHeader_System = new System.Windows.Forms.ColumnHeader();
            this.testTime_colHeader_MasterBridgeTime = new System.Windows.Forms.ColumnHeader();
            this.testTime_colHeader_MasterBridgeDelta = new System.Windows.Forms.ColumnHeader();
            this.testTime_colHeader_MasterTime = new System.Windows.Forms.ColumnHeader();
            this.testTime_colHeader_MasterDelta = new System.Windows.Forms.ColumnHeader();
            this.testTime_colHeader_SlaveTime = new System.Windows.Forms.ColumnHeader();
            this.testTime_colHeader_SlaveDelta = new System.Windows.Forms.ColumnHeader();
            this.testTime_colHeader_SlaveBridgeTime = new System.Windows.Forms.ColumnHeader();
            this.testTime_colHeader_SlaveBridgeDelta = new System.Windows.Forms.ColumnHeader();
            this.timer_testTicks = new System.Windows.Forms.Timer(this.components);
            this.label_timeTest_slvBr_1 = new System.Windows.Forms.Label();
            this.label_timeTest_slvCab_1 = new System.Windows.Forms.Label();
            this.label_timeTest_mstrCab_1 = new System.Windows.Forms.Label();
            this.label_timeTest_br_1 = new System.Windows.Forms.Label();
            this.label57 = new System.Windows.Forms.Label();
            this.nud_timeTest_timeout = new System.Windows.Forms.NumericUpDown();
            this.nud_timeTest_cycleQuantity = new System.Windows.Forms.NumericUpDown();
            this.but_timeTest_stopCyclicTest = new System.Windows.Forms.Button();
            this.label_timeTest_slvBr_3 = new System.Windows.Forms.Label();
            this.label_timeTest_slvBr_2 = new System.Windows.Forms.Label();
            this.label_timeTest_slvCab_3 = new System.Windows.Forms.Label();
            this.label_timeTest_slvCab_2 = new System.Windows.Forms.Label();
            this.label_timeTest_mstrCab_3 = new System.Windows.Forms.Label();
            this.label_timeTest_mstrCab_2 = new System.Windows.Forms.Label();
            this.label_timeTest_br_3 = new System.Windows.Forms.Label();
            this.label_timeTest_br_2 = new System.Windows.Forms.Label();
            this.l_timeTest_cycleCounter = new System.Windows.Forms.Label();
            this.cb_timeTest_stopInError = new System.Windows.Forms.CheckBox();
            this.splitContainer12 = new System.Windows.Forms.SplitContainer();
            this.lv_log = new System.Windows.Forms.ListView();
            this.columnHeader_logDateTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_logMsgType = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_logDescription = new System.Windows.Forms.ColumnHeader();
            this.tp_monitor_log = new System.Windows.Forms.TabPage();
            this.lb_debug_log = new System.Windows.Forms.ListBox();
            this.splitContainer13 = new System.Windows.Forms.SplitContainer();
            this.lb_debug_logTransport = new System.Windows.Forms.ListBox();
            this.tp_rcb_settings_new = new System.Windows.Forms.TabPage();
            this.columnHeader_ds_ld = new System.Windows.Forms.ColumnHeader();
            this.toolStripMenuItem_load = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_save = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.testTime_colHeader_FPATime = new System.Windows.Forms.ColumnHeader();
            this.testTime_colHeader_FPADelta = new System.Windows.Forms.ColumnHeader();
            this.splitContainer14 = new System.Windows.Forms.SplitContainer();
            this.lv_TimeTestFaults = new System.Windows.Forms.ListView();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader18 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader19 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader20 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader21 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader22 = new System.Windows.Forms.ColumnHeader();
            this.testTime_colHeader_Number = new System.Windows.Forms.ColumnHeader();
            this.testTimeFalse_colHeader_Number = new System.Windows.Forms.ColumnHeader();
            this.nud_timeTest_requestCyclesCount = new System.Windows.Forms.NumericUpDown();
            this.label58 = new System.Windows.Forms.Label();
            this.groupBox22 = new System.Windows.Forms.GroupBox();
            this.nud_timeTest_spyingCyclesCount = new System.Windows.Forms.NumericUpDown();
            this.label59 = new System.Windows.Forms.Label();
            this.b_timeTest_stopSpying = new System.Windows.Forms.Button();
            this.b_timeTest_startSpying = new System.Windows.Forms.Button();
            this.cb_timeTest_masterOnly = new System.Windows.Forms.CheckBox();
            this.cb_timeTest_bridgeOnly = new System.Windows.Forms.CheckBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.groupBox23 = new System.Windows.Forms.GroupBox();
            this.rb_mmKeysType_virtual = new System.Windows.Forms.RadioButton();
            this.rb_mmKeysType_bkd485 = new System.Windows.Forms.RadioButton();
            this.rb_mmKeysType_dinputs = new System.Windows.Forms.RadioButton();
            this.rb_mmKeysType_mm = new System.Windows.Forms.RadioButton();
            this.panel14 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel_master60870 = new System.Windows.Forms.Panel();
            this.columnHeader_ds_size = new System.Windows.Forms.ColumnHeader();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.button_getLogTest = new System.Windows.Forms.Button();
            this.button_startTest = new System.Windows.Forms.Button();
            this.groupBox24 = new System.Windows.Forms.GroupBox();
            this.textBox_test_nbr32 = new System.Windows.Forms.TextBox();
            this.label61 = new System.Windows.Forms.Label();
            this.label60 = new System.Windows.Forms.Label();
            this.dgv_testResult = new System.Windows.Forms.DataGridView();
            this.textBox_test_pauseLen = new System.Windows.Forms.TextBox();
            this.label63 = new System.Windows.Forms.Label();
            this.textBox_test_actLen = new System.Windows.Forms.TextBox();
            this.label62 = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn18 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn19 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn20 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn21 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn15 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn16 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn17 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MinTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MeanTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Missed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.settings_Reports1 = new IEC61850App.UI.UserControls.Settings_Reports();
            this.tp_timeouts = new System.Windows.Forms.TabPage();
            this.splitContainer16 = new System.Windows.Forms.SplitContainer();
            this.settings_Timeouts_outputsOn = new IEC61850App.UI.UserControls.Settings_Timeouts();
            this.settings_Timeouts_outputsOff = new IEC61850App.UI.UserControls.Settings_Timeouts();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tp_keys_rx = new System.Windows.Forms.TabPage();
            this.tp_keys_tx = new System.Windows.Forms.TabPage();
            this.tp_cmd_mm = new System.Windows.Forms.TabPage();
            this.splitContainer18 = new System.Windows.Forms.SplitContainer();
            this.clb_rx_cmdDirKeys = new System.Windows.Forms.CheckedListBox();
            this.groupBox26 = new System.Windows.Forms.GroupBox();
            this.rb_cmdDirModType_virt = new System.Windows.Forms.RadioButton();
            this.rb_cmdDirModType_bkd = new System.Windows.Forms.RadioButton();
            this.rb_cmdDirModType_mdv = new System.Windows.Forms.RadioButton();
            this.rb_cmdDirModType_mm = new System.Windows.Forms.RadioButton();
            this.gb_CmdDir_selector = new System.Windows.Forms.GroupBox();
            this.settings_TimeoutValue8 = new IEC61850App.UI.UserControls.Settings_ValueWithLabel();
            this.settings_TimeoutValue7 = new IEC61850App.UI.UserControls.Settings_ValueWithLabel();
            this.settings_TimeoutValue6 = new IEC61850App.UI.UserControls.Settings_ValueWithLabel();
            this.settings_TimeoutValue5 = new IEC61850App.UI.UserControls.Settings_ValueWithLabel();
            this.settings_TimeoutValue4 = new IEC61850App.UI.UserControls.Settings_ValueWithLabel();
            this.settings_TimeoutValue3 = new IEC61850App.UI.UserControls.Settings_ValueWithLabel();
            this.settings_TimeoutValue2 = new IEC61850App.UI.UserControls.Settings_ValueWithLabel();
            this.settings_TimeoutValue1 = new IEC61850App.UI.UserControls.Settings_ValueWithLabel();
            this.tp_monitor_extInterfaces = new System.Windows.Forms.TabPage();
            this.groupBox28 = new System.Windows.Forms.GroupBox();
            this.groupBox27 = new System.Windows.Forms.GroupBox();
            this.value_monitor_rs485_rcvdBytes = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs485_status = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs485_sentMsg = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs485_rcvdMsg = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs485_txErrors = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs485_errors = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs485_sentBytes = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.groupBox29 = new System.Windows.Forms.GroupBox();
            this.value_monitor_rs232_sentMsg = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs232_rcvdMsg = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs232_txErrors = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs232_errors = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs232_sentBytes = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs232_rcvdBytes = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_rs232_status = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_pps_aboveCntr = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_pps_status = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_pps_belowCntr = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_pps_pulses = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_pps_fineCntr = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.value_monitor_pps_diff = new IEC61850App.UI.UserControls.ValueWithLabel();
            this.cb_cmdDirKeys = new System.Windows.Forms.CheckBox();
            this.cb_iec104settings_useSingleComAddr = new System.Windows.Forms.CheckBox();
            this.label64 = new System.Windows.Forms.Label();
            this.tb_CabinetTest_addr = new System.Windows.Forms.TextBox();
            this.tp_files = new System.Windows.Forms.TabPage();
            this.splitContainer19 = new System.Windows.Forms.SplitContainer();
            this.button_getFileList = new System.Windows.Forms.Button();
            this.lv_fileInfo = new System.Windows.Forms.ListView();
            this.ch_FileName = new System.Windows.Forms.ColumnHeader();
            this.ch_fileSize = new System.Windows.Forms.ColumnHeader();
            this.fileservice_menuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fileServiceStripMenuItem_load = new System.Windows.Forms.ToolStripMenuItem();
            this.ch_status = new System.Windows.Forms.ColumnHeader();
            this.groupBox30 = new System.Windows.Forms.GroupBox();
            this.lv_eth_monitor = new System.Windows.Forms.ListView();
            this.ch_eth_value = new System.Windows.Forms.ColumnHeader();
            this.groupBox33 = new System.Windows.Forms.GroupBox();
            this.button_ClrSettings = new System.Windows.Forms.Button();
            this.groupBox32 = new System.Windows.Forms.GroupBox();
            this.groupBox31 = new System.Windows.Forms.GroupBox();
            this.label65 = new System.Windows.Forms.Label();
            this.panel15 = new System.Windows.Forms.Panel();
            this.checkBox_TwoFields = new System.Windows.Forms.CheckBox();
            this.label68 = new System.Windows.Forms.Label();
            this.label67 = new System.Windows.Forms.Label();
            this.panel17 = new System.Windows.Forms.Panel();
            this.label66 = new System.Windows.Forms.Label();
            this.panel16 = new System.Windows.Forms.Panel();
            this.checkBox_SinglePortETH = new System.Windows.Forms.CheckBox();
            this.splitContainer20 = new System.Windows.Forms.SplitContainer();
            this.splitContainer22 = new System.Windows.Forms.SplitContainer();
            this.splitContainer21 = new System.Windows.Forms.SplitContainer();
            this.splitContainer24 = new System.Windows.Forms.SplitContainer();
            this.splitContainer23 = new System.Windows.Forms.SplitContainer();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.Panel2 = new System.Windows.Forms.Panel();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.listView_deviceLog = new System.Windows.Forms.ListView();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader23 = new System.Windows.Forms.ColumnHeader();
            this.ip_label = new System.Windows.Forms.ToolStripMenuItem();
            this.MAC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.goID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.goCBref = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cnfgRev = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.appID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.state = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHeader24 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader25 = new System.Windows.Forms.ColumnHeader();
            this.tp_time_settings = new System.Windows.Forms.TabPage();
            this.listView2 = new System.Windows.Forms.ListView();
            this.columnHeader26 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader27 = new System.Windows.Forms.ColumnHeader();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label75 = new System.Windows.Forms.Label();
            this.label73 = new System.Windows.Forms.Label();
            this.label71 = new System.Windows.Forms.Label();
            this.label69 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.panel18 = new System.Windows.Forms.Panel();
            this.dgv_time_settings = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bootloaderMode_label = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_fw_app_startBootloader = new System.Windows.Forms.Button();
            this.tp_extensions = new System.Windows.Forms.TabPage();
            this.splitContainer15 = new System.Windows.Forms.SplitContainer();
            this.groupBox34 = new System.Windows.Forms.GroupBox();
            this.b_check_SubscriptionFiles = new System.Windows.Forms.Button();
            this.b_selectNewSubPath = new System.Windows.Forms.Button();
            this.label70 = new System.Windows.Forms.Label();
            this.textBoxb_selectNewSubPath = new System.Windows.Forms.TextBox();
            this.b_selectOldSubPath = new System.Windows.Forms.Button();
            this.label53 = new System.Windows.Forms.Label();
            this.textBoxb_selectOldSubPath = new System.Windows.Forms.TextBox();
            this.groupBox35 = new System.Windows.Forms.GroupBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.textBox_subsCheckingResult = new System.Windows.Forms.TextBox();
            this.b_saveSubSnapshot = new System.Windows.Forms.Button();
            this.button_CheckPcap = new System.Windows.Forms.Button();
            this.button_selectPcapPath = new System.Windows.Forms.Button();
            this.label72 = new System.Windows.Forms.Label();
            this.textBox_pcapPath = new System.Windows.Forms.TextBox();
            this.b_savePubSnapshot = new System.Windows.Forms.Button();
            this.textBox_gcbsCheckingResult = new System.Windows.Forms.TextBox();
            this.b_check_PublisherFiles = new System.Windows.Forms.Button();
            this.b_selectNewPubPath = new System.Windows.Forms.Button();
            this.label74 = new System.Windows.Forms.Label();
            this.textBoxb_selectNewPubPath = new System.Windows.Forms.TextBox();
            this.b_selectOldPubPath = new System.Windows.Forms.Button();
            this.label76 = new System.Windows.Forms.Label();
            this.textBoxb_selectOldPubPath = new System.Windows.Forms.TextBox();
            this.label77 = new System.Windows.Forms.Label();
            this.cb_LocStaIsTrue = new System.Windows.Forms.CheckBox();
            this.menu_strip_main.SuspendLayout();
            this.splitContainer12.Panel1.SuspendLayout();
            this.splitContainer12.Panel2.SuspendLayout();
            this.splitContainer12.SuspendLayout();
            this.tc_61850_main.SuspendLayout();
            this.tp_settings.SuspendLayout();
            this.splitContainer6.Panel1.SuspendLayout();
            this.splitContainer6.Panel2.SuspendLayout();
            this.splitContainer6.SuspendLayout();
            this.gb_device_info.SuspendLayout();
            this.panel_master.SuspendLayout();
            this.panel_slave.SuspendLayout();
            this.tc_options.SuspendLayout();
            this.tp_dev_settings.SuspendLayout();
            this.gb_ip_addr.SuspendLayout();
            this.gp_comProt_select.SuspendLayout();
            this.gb_61850Common_info.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox21.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.gb_ntp_settings.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.groupBox20.SuspendLayout();
            this.groupBox19.SuspendLayout();
            this.gb_timeSynch.SuspendLayout();
            this.gb_timeCabinetMC.SuspendLayout();
            this.gb_board_controls.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.gp_OutType_select.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.gp_InType_select.SuspendLayout();
            this.groupBox31.SuspendLayout();
            this.tp_ds_settings.SuspendLayout();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            this.panel8.SuspendLayout();
            this.tp_rcb_settings_new.SuspendLayout();
            this.tp_rcb_settings.SuspendLayout();
            this.tp_gcb_settings.SuspendLayout();
            this.tp_osc_settings.SuspendLayout();
            this.tp_60870_settings.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tp_60870_104_settings.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.tp_timeouts.SuspendLayout();
            this.splitContainer16.Panel1.SuspendLayout();
            this.splitContainer16.Panel2.SuspendLayout();
            this.splitContainer16.SuspendLayout();
            this.tp_spec_settings.SuspendLayout();
            this.groupBox25.SuspendLayout();
            this.groupBox23.SuspendLayout();
            this.panel9.SuspendLayout();
            this.tp_time_settings.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tp_keys.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.gb_test_mode.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox_sim.SuspendLayout();
            this.gb_generic_func.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tp_keys_rx.SuspendLayout();
            this.tp_keys_tx.SuspendLayout();
            this.tp_cmd_mm.SuspendLayout();
            this.splitContainer18.Panel1.SuspendLayout();
            this.splitContainer18.Panel2.SuspendLayout();
            this.splitContainer18.SuspendLayout();
            this.groupBox26.SuspendLayout();
            this.gb_CmdDir_selector.SuspendLayout();
            this.tp_goose_sub.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl_subscriptions.SuspendLayout();
            this.tp_subscr.SuspendLayout();
            this.split_con_subscription.Panel1.SuspendLayout();
            this.split_con_subscription.Panel2.SuspendLayout();
            this.split_con_subscription.SuspendLayout();
            this.split_con_goose_subscr_details.Panel1.SuspendLayout();
            this.split_con_goose_subscr_details.Panel2.SuspendLayout();
            this.split_con_goose_subscr_details.SuspendLayout();
            this.tp_manual_subs.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tc_goose_subsc.SuspendLayout();
            this.tp_dev_subs.SuspendLayout();
            this.splitContainer9.Panel1.SuspendLayout();
            this.splitContainer9.Panel2.SuspendLayout();
            this.splitContainer9.SuspendLayout();
            this.tp_events.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.gb_events_cntrls.SuspendLayout();
            this.gb_event_filters.SuspendLayout();
            this.gb_ev_type_time.SuspendLayout();
            this.gb_ev_filters_type.SuspendLayout();
            this.gb_events_list.SuspendLayout();
            this.tp_update_fw.SuspendLayout();
            this.sc_fw_update.Panel1.SuspendLayout();
            this.sc_fw_update.Panel2.SuspendLayout();
            this.sc_fw_update.SuspendLayout();
            this.splitContainer7.Panel1.SuspendLayout();
            this.splitContainer7.Panel2.SuspendLayout();
            this.splitContainer7.SuspendLayout();
            this.tc_hex_files.SuspendLayout();
            this.splitContainer8.Panel1.SuspendLayout();
            this.splitContainer8.Panel2.SuspendLayout();
            this.splitContainer8.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tp_files.SuspendLayout();
            this.splitContainer19.Panel1.SuspendLayout();
            this.splitContainer19.Panel2.SuspendLayout();
            this.splitContainer19.SuspendLayout();
            this.tp_extensions.SuspendLayout();
            this.splitContainer15.Panel1.SuspendLayout();
            this.splitContainer15.Panel2.SuspendLayout();
            this.splitContainer15.SuspendLayout();
            this.groupBox34.SuspendLayout();
            this.groupBox35.SuspendLayout();
            this.tp_monitor.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tp_monitor_subs.SuspendLayout();
            this.splitContainer24.Panel1.SuspendLayout();
            this.splitContainer24.Panel2.SuspendLayout();
            this.splitContainer24.SuspendLayout();
            this.gp_monitor_goose_sub.SuspendLayout();
            this.tp_monitor_mcu_comm.SuspendLayout();
            this.gb_mcu_comm_state.SuspendLayout();
            this.panel13.SuspendLayout();
            this.tp_monitor_time_synch.SuspendLayout();
            this.tp_monitor_bkd_state.SuspendLayout();
            this.splitContainer23.Panel1.SuspendLayout();
            this.splitContainer23.Panel2.SuspendLayout();
            this.splitContainer23.SuspendLayout();
            this.gp_ConnectionController_link_state.SuspendLayout();
            this.tp_monitor_mcu_link.SuspendLayout();
            this.splitContainer22.Panel1.SuspendLayout();
            this.splitContainer22.Panel2.SuspendLayout();
            this.splitContainer22.SuspendLayout();
            this.groupBox30.SuspendLayout();
            this.groupBox32.SuspendLayout();
            this.tp_monitor_extInterfaces.SuspendLayout();
            this.splitContainer20.Panel1.SuspendLayout();
            this.splitContainer20.Panel2.SuspendLayout();
            this.splitContainer20.SuspendLayout();
            this.groupBox27.SuspendLayout();
            this.splitContainer21.Panel1.SuspendLayout();
            this.splitContainer21.Panel2.SuspendLayout();
            this.splitContainer21.SuspendLayout();
            this.groupBox29.SuspendLayout();
            this.groupBox28.SuspendLayout();
            this.tp_monitor_log.SuspendLayout();
            this.splitContainer13.Panel1.SuspendLayout();
            this.splitContainer13.Panel2.SuspendLayout();
            this.splitContainer13.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tp_debug.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.panel10.SuspendLayout();
            this.tabControl_tests.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.splitContainer10.Panel1.SuspendLayout();
            this.splitContainer10.Panel2.SuspendLayout();
            this.splitContainer10.SuspendLayout();
            this.gb_testTime_singleTests.SuspendLayout();
            this.gb_testTime_multipleTests.SuspendLayout();
            this.groupBox22.SuspendLayout();
            this.panel11.SuspendLayout();
            this.splitContainer11.Panel1.SuspendLayout();
            this.splitContainer11.Panel2.SuspendLayout();
            this.splitContainer11.SuspendLayout();
            this.splitContainer14.Panel1.SuspendLayout();
            this.splitContainer14.Panel2.SuspendLayout();
            this.splitContainer14.SuspendLayout();
            this.panel12.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox33.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox24.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.cms_ds_edit_menu.SuspendLayout();
            this.fileservice_menuStrip.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem2,
            this.menuItem3,
            this.menuItem4,
            this.menuItem5});
            this.menuItem1.Text = "Файл";
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 0;
            this.menuItem2.Text = "menuItem2";
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "menuItem3";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 2;
            this.menuItem4.Text = "menuItem4";
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 3;
            this.menuItem5.Text = "menuItem5";
            // 
            // menu_strip_main
            // 
            this.menu_strip_main.Dock = System.Windows.Forms.DockStyle.Top;
            this.menu_strip_main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ts_connect,
            this.ip_label,
            this.ts_ip_addr,
            this.ts_port_num,
            this.cb_app_type,
            this.toolStrip_tb_devFirmwareVersion,
            this.updateInfo_ToolStripMenuItem,
            this.alert_ToolStripMenuItem,
            this.bootloaderMode_label,
            this.ts_app_settings});
            this.menu_strip_main.Name = "menu_strip_main";
            this.menu_strip_main.Size = new System.Drawing.Size(1200, 24);
            // 
            // ts_connect
            // 
            this.ts_connect.Name = "ts_connect";
            this.ts_connect.Text = "Подключиться";
            this.ts_connect.Click += new System.EventHandler(this.ts_connect_Click);
            // 
            // ip_label
            // 
            this.ip_label.Name = "ip_label";
            this.ip_label.Text = "IP-адрес, порт:";
            // 
            // ts_ip_addr
            // 
            this.ts_ip_addr.Name = "ts_ip_addr";
            this.ts_ip_addr.Size = new System.Drawing.Size(110, 23);
            this.ts_ip_addr.Text = "127.0.0.1";
            // 
            // ts_port_num
            // 
            this.ts_port_num.Name = "ts_port_num";
            this.ts_port_num.Size = new System.Drawing.Size(50, 23);
            this.ts_port_num.Text = "7777";
            // 
            // cb_app_type
            // 
            this.cb_app_type.Name = "cb_app_type";
            this.cb_app_type.Size = new System.Drawing.Size(200, 23);
            this.cb_app_type.SelectedIndexChanged += new System.EventHandler(this.cb_app_type_Changed);
            // 
            // toolStrip_tb_devFirmwareVersion
            // 
            this.toolStrip_tb_devFirmwareVersion.Name = "toolStrip_tb_devFirmwareVersion";
            this.toolStrip_tb_devFirmwareVersion.Size = new System.Drawing.Size(260, 23);
            this.toolStrip_tb_devFirmwareVersion.Text = "Версия прошивки модуля:";
            this.toolStrip_tb_devFirmwareVersion.ReadOnly = true;
            // 
            // updateInfo_ToolStripMenuItem
            // 
            this.updateInfo_ToolStripMenuItem.Name = "updateInfo_ToolStripMenuItem";
            this.updateInfo_ToolStripMenuItem.Text = "Обновить версию";
            this.updateInfo_ToolStripMenuItem.Click += new System.EventHandler(this.updateInfo_ToolStripMenuItem_Click);
            // 
            // alert_ToolStripMenuItem
            // 
            this.alert_ToolStripMenuItem.Name = "alert_ToolStripMenuItem";
            this.alert_ToolStripMenuItem.Text = "(!)";
            this.alert_ToolStripMenuItem.Visible = false;
            // 
            // bootloaderMode_label
            // 
            this.bootloaderMode_label.Name = "bootloaderMode_label";
            this.bootloaderMode_label.Text = "Режим загрузчика";
            this.bootloaderMode_label.Visible = false;
            // 
            // ts_app_settings
            // 
            this.ts_app_settings.Name = "ts_app_settings";
            this.ts_app_settings.Text = "Выбор записываемых настроек";
            this.ts_app_settings.Click += new System.EventHandler(this.ts_app_settings_Click);
            // 
            // tc_61850_main
            // 
            this.tc_61850_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_61850_main.Location = new System.Drawing.Point(0, 0);
            this.tc_61850_main.Controls.Add(this.tp_settings);
            this.tc_61850_main.Controls.Add(this.tp_keys);
            this.tc_61850_main.Controls.Add(this.tp_goose_sub);
            this.tc_61850_main.Controls.Add(this.tp_events);
            this.tc_61850_main.Controls.Add(this.tp_update_fw);
            this.tc_61850_main.Controls.Add(this.tp_files);
            this.tc_61850_main.Controls.Add(this.tp_extensions);
            this.tc_61850_main.Controls.Add(this.tp_monitor);
            this.tc_61850_main.Controls.Add(this.tp_debug);
            this.tc_61850_main.Name = "tc_61850_main";
            this.tc_61850_main.SelectedIndex = 0;
            this.tc_61850_main.Size = new System.Drawing.Size(1200, 600);
            // 
            // b_settings_rd
            // 
            this.b_settings_rd.Location = new System.Drawing.Point(6, 6);
            this.b_settings_rd.Name = "b_settings_rd";
            this.b_settings_rd.Size = new System.Drawing.Size(149, 27);
            this.b_settings_rd.Text = "Прочитать настройки";
            this.b_settings_rd.UseVisualStyleBackColor = true;
            this.b_settings_rd.Click += new System.EventHandler(this.b_settings_rd_Click);
            // 
            // b_settings_wr
            // 
            this.b_settings_wr.Location = new System.Drawing.Point(161, 6);
            this.b_settings_wr.Name = "b_settings_wr";
            this.b_settings_wr.Size = new System.Drawing.Size(142, 27);
            this.b_settings_wr.Text = "Записать настройки";
            this.b_settings_wr.UseVisualStyleBackColor = true;
            this.b_settings_wr.Click += new System.EventHandler(this.b_settings_wr_Click);
            // 
            // b_settings_xml_save
            // 
            this.b_settings_xml_save.Location = new System.Drawing.Point(309, 6);
            this.b_settings_xml_save.Name = "b_settings_xml_save";
            this.b_settings_xml_save.Size = new System.Drawing.Size(123, 27);
            this.b_settings_xml_save.Text = "Сохранить в XML";
            this.b_settings_xml_save.UseVisualStyleBackColor = true;
            this.b_settings_xml_save.Click += new System.EventHandler(this.b_settings_xml_save_Click);
            // 
            // b_settings_xml_load
            // 
            this.b_settings_xml_load.Location = new System.Drawing.Point(438, 6);
            this.b_settings_xml_load.Name = "b_settings_xml_load";
            this.b_settings_xml_load.Size = new System.Drawing.Size(129, 27);
            this.b_settings_xml_load.Text = "Загрузить из XML";
            this.b_settings_xml_load.UseVisualStyleBackColor = true;
            this.b_settings_xml_load.Click += new System.EventHandler(this.b_settings_xml_load_Click);
            // 
            // b_settings_pdf_save
            // 
            this.b_settings_pdf_save.Location = new System.Drawing.Point(573, 6);
            this.b_settings_pdf_save.Name = "b_settings_pdf_save";
            this.b_settings_pdf_save.Size = new System.Drawing.Size(123, 27);
            this.b_settings_pdf_save.Text = "Сохранить в PDF";
            this.b_settings_pdf_save.UseVisualStyleBackColor = true;
            this.b_settings_pdf_save.Click += new System.EventHandler(this.b_settings_pdf_save_Click);
            // 
            // b_cid_import
            // 
            this.b_cid_import.Location = new System.Drawing.Point(702, 6);
            this.b_cid_import.Name = "b_cid_import";
            this.b_cid_import.Size = new System.Drawing.Size(100, 27);
            this.b_cid_import.Text = "Импорт CID";
            this.b_cid_import.UseVisualStyleBackColor = true;
            this.b_cid_import.Click += new System.EventHandler(this.b_cid_import_Click);
            // 
            // b_cid_export
            // 
            this.b_cid_export.Location = new System.Drawing.Point(808, 6);
            this.b_cid_export.Name = "b_cid_export";
            this.b_cid_export.Size = new System.Drawing.Size(100, 27);
            this.b_cid_export.Text = "Экспорт CID";
            this.b_cid_export.UseVisualStyleBackColor = true;
            this.b_cid_export.Click += new System.EventHandler(this.b_scl_export_Click);
            // 
            // b_icd_export
            // 
            this.b_icd_export.Location = new System.Drawing.Point(914, 6);
            this.b_icd_export.Name = "b_icd_export";
            this.b_icd_export.Size = new System.Drawing.Size(100, 27);
            this.b_icd_export.Text = "Экспорт ICD";
            this.b_icd_export.UseVisualStyleBackColor = true;
            this.b_icd_export.Click += new System.EventHandler(this.b_scl_export_Click);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(1020, 6);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(20, 23);
            this.label12.Text = "";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(1046, 6);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(20, 23);
            this.label13.Text = "";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ledBulb_masterWaitToUpdate
            // 
            this.ledBulb_masterWaitToUpdate.Location = new System.Drawing.Point(6, 6);
            this.ledBulb_masterWaitToUpdate.Name = "ledBulb_masterWaitToUpdate";
            this.ledBulb_masterWaitToUpdate.Size = new System.Drawing.Size(23, 23);
            // 
            // label_master_name
            // 
            this.label_master_name.Location = new System.Drawing.Point(35, 6);
            this.label_master_name.Name = "label_master_name";
            this.label_master_name.Size = new System.Drawing.Size(120, 23);
            this.label_master_name.Text = "Master";
            this.label_master_name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_master_fw
            // 
            this.label_master_fw.Location = new System.Drawing.Point(161, 6);
            this.label_master_fw.Name = "label_master_fw";
            this.label_master_fw.Size = new System.Drawing.Size(180, 23);
            this.label_master_fw.Text = "Версия ПО:";
            this.label_master_fw.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel_master
            // 
            this.panel_master.Location = new System.Drawing.Point(8, 20);
            this.panel_master.Name = "panel_master";
            this.panel_master.Size = new System.Drawing.Size(360, 37);
            this.panel_master.Controls.Add(this.ledBulb_masterWaitToUpdate);
            this.panel_master.Controls.Add(this.label_master_name);
            this.panel_master.Controls.Add(this.label_master_fw);
            // 
            // ledBulb_slaveWaitToUpdate
            // 
            this.ledBulb_slaveWaitToUpdate.Location = new System.Drawing.Point(6, 6);
            this.ledBulb_slaveWaitToUpdate.Name = "ledBulb_slaveWaitToUpdate";
            this.ledBulb_slaveWaitToUpdate.Size = new System.Drawing.Size(23, 23);
            // 
            // label_slave_name
            // 
            this.label_slave_name.Location = new System.Drawing.Point(35, 6);
            this.label_slave_name.Name = "label_slave_name";
            this.label_slave_name.Size = new System.Drawing.Size(120, 23);
            this.label_slave_name.Text = "Slave";
            this.label_slave_name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_slave_fw
            // 
            this.label_slave_fw.Location = new System.Drawing.Point(161, 6);
            this.label_slave_fw.Name = "label_slave_fw";
            this.label_slave_fw.Size = new System.Drawing.Size(180, 23);
            this.label_slave_fw.Text = "Версия ПО:";
            this.label_slave_fw.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel_slave
            // 
            this.panel_slave.Location = new System.Drawing.Point(374, 20);
            this.panel_slave.Name = "panel_slave";
            this.panel_slave.Size = new System.Drawing.Size(360, 37);
            this.panel_slave.Controls.Add(this.ledBulb_slaveWaitToUpdate);
            this.panel_slave.Controls.Add(this.label_slave_name);
            this.panel_slave.Controls.Add(this.label_slave_fw);
            // 
            // gb_device_info
            // 
            this.gb_device_info.Location = new System.Drawing.Point(6, 39);
            this.gb_device_info.Name = "gb_device_info";
            this.gb_device_info.Size = new System.Drawing.Size(760, 65);
            this.gb_device_info.Text = "Устройство";
            this.gb_device_info.Controls.Add(this.panel_master);
            this.gb_device_info.Controls.Add(this.panel_slave);
            // 
            // tc_options
            // 
            this.tc_options.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_options.Location = new System.Drawing.Point(0, 0);
            this.tc_options.Controls.Add(this.tp_dev_settings);
            this.tc_options.Controls.Add(this.tp_ds_settings);
            this.tc_options.Controls.Add(this.tp_rcb_settings_new);
            this.tc_options.Controls.Add(this.tp_rcb_settings);
            this.tc_options.Controls.Add(this.tp_gcb_settings);
            this.tc_options.Controls.Add(this.tp_osc_settings);
            this.tc_options.Controls.Add(this.tp_60870_settings);
            this.tc_options.Controls.Add(this.tp_60870_104_settings);
            this.tc_options.Controls.Add(this.tp_timeouts);
            this.tc_options.Controls.Add(this.tp_spec_settings);
            this.tc_options.Controls.Add(this.tp_time_settings);
            this.tc_options.Name = "tc_options";
            this.tc_options.SelectedIndex = 0;
            this.tc_options.Size = new System.Drawing.Size(1186, 452);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(8, 20);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(74, 23);
            this.label11.Text = "MAC-адрес:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtb_mac_addr
            // 
            this.mtb_mac_addr.Location = new System.Drawing.Point(88, 20);
            this.mtb_mac_addr.Name = "mtb_mac_addr";
            this.mtb_mac_addr.Size = new System.Drawing.Size(130, 20);
            // 
            // ip_addr_label
            // 
            this.ip_addr_label.Location = new System.Drawing.Point(8, 49);
            this.ip_addr_label.Name = "ip_addr_label";
            this.ip_addr_label.Size = new System.Drawing.Size(74, 23);
            this.ip_addr_label.Text = "IP-адрес:";
            this.ip_addr_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtb_ip
            // 
            this.mtb_ip.Location = new System.Drawing.Point(88, 49);
            this.mtb_ip.Name = "mtb_ip";
            this.mtb_ip.Size = new System.Drawing.Size(130, 20);
            // 
            // mask_label
            // 
            this.mask_label.Location = new System.Drawing.Point(8, 78);
            this.mask_label.Name = "mask_label";
            this.mask_label.Size = new System.Drawing.Size(74, 23);
            this.mask_label.Text = "Маска:";
            this.mask_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtb_mask
            // 
            this.mtb_mask.Location = new System.Drawing.Point(88, 78);
            this.mtb_mask.Name = "mtb_mask";
            this.mtb_mask.Size = new System.Drawing.Size(130, 20);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 107);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 23);
            this.label1.Text = "Шлюз:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtb_gateway
            // 
            this.mtb_gateway.Location = new System.Drawing.Point(88, 107);
            this.mtb_gateway.Name = "mtb_gateway";
            this.mtb_gateway.Size = new System.Drawing.Size(130, 20);
            // 
            // gb_ip_addr
            // 
            this.gb_ip_addr.Location = new System.Drawing.Point(6, 6);
            this.gb_ip_addr.Name = "gb_ip_addr";
            this.gb_ip_addr.Size = new System.Drawing.Size(280, 138);
            this.gb_ip_addr.Text = "Сеть";
            this.gb_ip_addr.Controls.Add(this.label11);
            this.gb_ip_addr.Controls.Add(this.mtb_mac_addr);
            this.gb_ip_addr.Controls.Add(this.ip_addr_label);
            this.gb_ip_addr.Controls.Add(this.mtb_ip);
            this.gb_ip_addr.Controls.Add(this.mask_label);
            this.gb_ip_addr.Controls.Add(this.mtb_mask);
            this.gb_ip_addr.Controls.Add(this.label1);
            this.gb_ip_addr.Controls.Add(this.mtb_gateway);
            // 
            // rb_MMS
            // 
            this.rb_MMS.Location = new System.Drawing.Point(8, 20);
            this.rb_MMS.Name = "rb_MMS";
            this.rb_MMS.Size = new System.Drawing.Size(124, 24);
            this.rb_MMS.Text = "IEC61850 (MMS)";
            this.rb_MMS.UseVisualStyleBackColor = true;
            this.rb_MMS.Checked = true;
            // 
            // rb_101
            // 
            this.rb_101.Location = new System.Drawing.Point(8, 50);
            this.rb_101.Name = "rb_101";
            this.rb_101.Size = new System.Drawing.Size(124, 24);
            this.rb_101.Text = "IEC60870-5-101";
            this.rb_101.UseVisualStyleBackColor = true;
            // 
            // rb_104
            // 
            this.rb_104.Location = new System.Drawing.Point(8, 80);
            this.rb_104.Name = "rb_104";
            this.rb_104.Size = new System.Drawing.Size(124, 24);
            this.rb_104.Text = "IEC60870-5-104";
            this.rb_104.UseVisualStyleBackColor = true;
            // 
            // rb_103
            // 
            this.rb_103.Location = new System.Drawing.Point(8, 110);
            this.rb_103.Name = "rb_103";
            this.rb_103.Size = new System.Drawing.Size(124, 24);
            this.rb_103.Text = "IEC60870-5-103";
            this.rb_103.UseVisualStyleBackColor = true;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(8, 140);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(20, 23);
            this.label19.Text = "";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gp_comProt_select
            // 
            this.gp_comProt_select.Location = new System.Drawing.Point(292, 6);
            this.gp_comProt_select.Name = "gp_comProt_select";
            this.gp_comProt_select.Size = new System.Drawing.Size(240, 171);
            this.gp_comProt_select.Text = "Протокол связи с АСУ ТП";
            this.gp_comProt_select.Controls.Add(this.rb_MMS);
            this.gp_comProt_select.Controls.Add(this.rb_101);
            this.gp_comProt_select.Controls.Add(this.rb_104);
            this.gp_comProt_select.Controls.Add(this.rb_103);
            this.gp_comProt_select.Controls.Add(this.label19);
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(8, 20);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(107, 23);
            this.label48.Text = "Имя устройства:";
            this.label48.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tb_iedName
            // 
            this.tb_iedName.Location = new System.Drawing.Point(121, 20);
            this.tb_iedName.Name = "tb_iedName";
            this.tb_iedName.Size = new System.Drawing.Size(130, 20);
            // 
            // label49
            // 
            this.label49.Location = new System.Drawing.Point(257, 20);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(107, 23);
            this.label49.Text = "Временная зона:";
            this.label49.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_timezone
            // 
            this.cb_timezone.Location = new System.Drawing.Point(370, 20);
            this.cb_timezone.Name = "cb_timezone";
            this.cb_timezone.Size = new System.Drawing.Size(110, 21);
            // 
            // cb_setQualityInvalidFlagFromBeh
            // 
            this.cb_setQualityInvalidFlagFromBeh.Location = new System.Drawing.Point(8, 49);
            this.cb_setQualityInvalidFlagFromBeh.Name = "cb_setQualityInvalidFlagFromBeh";
            this.cb_setQualityInvalidFlagFromBeh.Size = new System.Drawing.Size(197, 24);
            this.cb_setQualityInvalidFlagFromBeh.Text = "Отвязать Beh и q.validity";
            this.cb_setQualityInvalidFlagFromBeh.UseVisualStyleBackColor = true;
            // 
            // cb_LocStaIsTrue
            // 
            this.cb_LocStaIsTrue.Location = new System.Drawing.Point(211, 49);
            this.cb_LocStaIsTrue.Name = "cb_LocStaIsTrue";
            this.cb_LocStaIsTrue.Size = new System.Drawing.Size(117, 24);
            this.cb_LocStaIsTrue.Text = "LocSta = true";
            this.cb_LocStaIsTrue.UseVisualStyleBackColor = true;
            // 
            // cb_cmdDirKeys
            // 
            this.cb_cmdDirKeys.Location = new System.Drawing.Point(334, 49);
            this.cb_cmdDirKeys.Name = "cb_cmdDirKeys";
            this.cb_cmdDirKeys.Size = new System.Drawing.Size(164, 24);
            this.cb_cmdDirKeys.Text = "Ключи управления CMD";
            this.cb_cmdDirKeys.UseVisualStyleBackColor = true;
            // 
            // label51
            // 
            this.label51.Location = new System.Drawing.Point(504, 49);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(20, 23);
            this.label51.Text = "";
            this.label51.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_addCMTmodel
            // 
            this.cb_addCMTmodel.Location = new System.Drawing.Point(8, 20);
            this.cb_addCMTmodel.Name = "cb_addCMTmodel";
            this.cb_addCMTmodel.Size = new System.Drawing.Size(157, 24);
            this.cb_addCMTmodel.Text = "Добавить модель CMT";
            this.cb_addCMTmodel.UseVisualStyleBackColor = true;
            // 
            // cb_addTriggers
            // 
            this.cb_addTriggers.Location = new System.Drawing.Point(8, 50);
            this.cb_addTriggers.Name = "cb_addTriggers";
            this.cb_addTriggers.Size = new System.Drawing.Size(177, 24);
            this.cb_addTriggers.Text = "Триггеры по dchg, qchg";
            this.cb_addTriggers.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Location = new System.Drawing.Point(8, 79);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(240, 82);
            this.groupBox4.Text = "Модель IED";
            this.groupBox4.Controls.Add(this.cb_addCMTmodel);
            this.groupBox4.Controls.Add(this.cb_addTriggers);
            // 
            // cb_alarmEnable
            // 
            this.cb_alarmEnable.Location = new System.Drawing.Point(8, 20);
            this.cb_alarmEnable.Name = "cb_alarmEnable";
            this.cb_alarmEnable.Size = new System.Drawing.Size(276, 24);
            this.cb_alarmEnable.Text = "Включить сигнализацию сетевого модуля";
            this.cb_alarmEnable.UseVisualStyleBackColor = true;
            // 
            // clb_alarmSignals
            // 
            this.clb_alarmSignals.Location = new System.Drawing.Point(8, 50);
            this.clb_alarmSignals.Name = "clb_alarmSignals";
            this.clb_alarmSignals.Size = new System.Drawing.Size(350, 100);
            this.clb_alarmSignals.Items.AddRange(new object[] {
            "GOOSE подписки - Неисправность",
            "GOOSE публикация - Неисправность",
            "GOOSE подписки - Предупреждение",
            "GOOSE публикация - Предупреждение",
            "Не сохранять аварии",
            "Не сохранять изменения состояния входов при инверсии и запрете"});
            // 
            // groupBox21
            // 
            this.groupBox21.Location = new System.Drawing.Point(254, 79);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Size = new System.Drawing.Size(370, 158);
            this.groupBox21.Text = "Сигнализация";
            this.groupBox21.Controls.Add(this.cb_alarmEnable);
            this.groupBox21.Controls.Add(this.clb_alarmSignals);
            // 
            // gb_61850Common_info
            // 
            this.gb_61850Common_info.Location = new System.Drawing.Point(6, 183);
            this.gb_61850Common_info.Name = "gb_61850Common_info";
            this.gb_61850Common_info.Size = new System.Drawing.Size(640, 245);
            this.gb_61850Common_info.Text = "Общие настройки МЭК 61850";
            this.gb_61850Common_info.Controls.Add(this.label48);
            this.gb_61850Common_info.Controls.Add(this.tb_iedName);
            this.gb_61850Common_info.Controls.Add(this.label49);
            this.gb_61850Common_info.Controls.Add(this.cb_timezone);
            this.gb_61850Common_info.Controls.Add(this.cb_setQualityInvalidFlagFromBeh);
            this.gb_61850Common_info.Controls.Add(this.cb_LocStaIsTrue);
            this.gb_61850Common_info.Controls.Add(this.cb_cmdDirKeys);
            this.gb_61850Common_info.Controls.Add(this.label51);
            this.gb_61850Common_info.Controls.Add(this.groupBox4);
            this.gb_61850Common_info.Controls.Add(this.groupBox21);
            // 
            // cb_timeProtocolSelector
            // 
            this.cb_timeProtocolSelector.Location = new System.Drawing.Point(8, 20);
            this.cb_timeProtocolSelector.Name = "cb_timeProtocolSelector";
            this.cb_timeProtocolSelector.Size = new System.Drawing.Size(180, 60);
            this.cb_timeProtocolSelector.Items.AddRange(new object[] {
            "NTP(SNTP)",
            "NMEA+1PPS",
            "SNTP+1PPS"});
            // 
            // groupBox18
            // 
            this.groupBox18.Location = new System.Drawing.Point(6, 434);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new System.Drawing.Size(200, 88);
            this.groupBox18.Text = "Синхронизация времени";
            this.groupBox18.Controls.Add(this.cb_timeProtocolSelector);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 23);
            this.label2.Text = "NTP-адрес 1:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtb_ntp_srv_addr
            // 
            this.mtb_ntp_srv_addr.Location = new System.Drawing.Point(107, 20);
            this.mtb_ntp_srv_addr.Name = "mtb_ntp_srv_addr";
            this.mtb_ntp_srv_addr.Size = new System.Drawing.Size(130, 20);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(8, 49);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(93, 23);
            this.label14.Text = "NTP-адрес 2:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtb_ntp_srv2_addr
            // 
            this.mtb_ntp_srv2_addr.Location = new System.Drawing.Point(107, 49);
            this.mtb_ntp_srv2_addr.Name = "mtb_ntp_srv2_addr";
            this.mtb_ntp_srv2_addr.Size = new System.Drawing.Size(130, 20);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 78);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(93, 23);
            this.label3.Text = "Интервал, с:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tb_ntp_interval
            // 
            this.tb_ntp_interval.Location = new System.Drawing.Point(107, 78);
            this.tb_ntp_interval.Name = "tb_ntp_interval";
            this.tb_ntp_interval.Size = new System.Drawing.Size(130, 20);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 107);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(93, 23);
            this.label7.Text = "Часовой пояс:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_ntp_timezone
            // 
            this.nud_ntp_timezone.Location = new System.Drawing.Point(107, 107);
            this.nud_ntp_timezone.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nud_ntp_timezone.Name = "nud_ntp_timezone";
            this.nud_ntp_timezone.Size = new System.Drawing.Size(80, 20);
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(8, 136);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(20, 23);
            this.label18.Text = "";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gb_ntp_settings
            // 
            this.gb_ntp_settings.Location = new System.Drawing.Point(212, 434);
            this.gb_ntp_settings.Name = "gb_ntp_settings";
            this.gb_ntp_settings.Size = new System.Drawing.Size(290, 167);
            this.gb_ntp_settings.Text = "NTP";
            this.gb_ntp_settings.Controls.Add(this.label2);
            this.gb_ntp_settings.Controls.Add(this.mtb_ntp_srv_addr);
            this.gb_ntp_settings.Controls.Add(this.label14);
            this.gb_ntp_settings.Controls.Add(this.mtb_ntp_srv2_addr);
            this.gb_ntp_settings.Controls.Add(this.label3);
            this.gb_ntp_settings.Controls.Add(this.tb_ntp_interval);
            this.gb_ntp_settings.Controls.Add(this.label7);
            this.gb_ntp_settings.Controls.Add(this.nud_ntp_timezone);
            this.gb_ntp_settings.Controls.Add(this.label18);
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(8, 20);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(93, 23);
            this.label30.Text = "Часовой пояс:";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_nmea_timezone
            // 
            this.nud_nmea_timezone.Location = new System.Drawing.Point(107, 20);
            this.nud_nmea_timezone.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nud_nmea_timezone.Name = "nud_nmea_timezone";
            this.nud_nmea_timezone.Size = new System.Drawing.Size(80, 20);
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(8, 20);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(100, 23);
            this.label42.Text = "Скорость, бод:";
            this.label42.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_rs232_speed
            // 
            this.cb_rs232_speed.Location = new System.Drawing.Point(114, 20);
            this.cb_rs232_speed.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.cb_rs232_speed.Name = "cb_rs232_speed";
            this.cb_rs232_speed.Size = new System.Drawing.Size(130, 21);
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(8, 49);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(100, 23);
            this.label41.Text = "Бит чётности:";
            this.label41.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_rs232_parity
            // 
            this.cb_rs232_parity.Location = new System.Drawing.Point(114, 49);
            this.cb_rs232_parity.Items.AddRange(new object[] {
            "NONE",
            "EVEN",
            "ODD"});
            this.cb_rs232_parity.Name = "cb_rs232_parity";
            this.cb_rs232_parity.Size = new System.Drawing.Size(130, 21);
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(8, 78);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(100, 23);
            this.label25.Text = "Стоп-бит:";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_rs232_stopbits
            // 
            this.cb_rs232_stopbits.Location = new System.Drawing.Point(114, 78);
            this.cb_rs232_stopbits.Items.AddRange(new object[] {
            "1",
            "2"});
            this.cb_rs232_stopbits.Name = "cb_rs232_stopbits";
            this.cb_rs232_stopbits.Size = new System.Drawing.Size(130, 21);
            // 
            // groupBox20
            // 
            this.groupBox20.Location = new System.Drawing.Point(8, 49);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Size = new System.Drawing.Size(270, 109);
            this.groupBox20.Text = "RS232";
            this.groupBox20.Controls.Add(this.label42);
            this.groupBox20.Controls.Add(this.cb_rs232_speed);
            this.groupBox20.Controls.Add(this.label41);
            this.groupBox20.Controls.Add(this.cb_rs232_parity);
            this.groupBox20.Controls.Add(this.label25);
            this.groupBox20.Controls.Add(this.cb_rs232_stopbits);
            // 
            // groupBox19
            // 
            this.groupBox19.Location = new System.Drawing.Point(8, 164);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Size = new System.Drawing.Size(270, 30);
            this.groupBox19.Text = "PPS";
            // 
            // groupBox17
            // 
            this.groupBox17.Location = new System.Drawing.Point(508, 434);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(290, 202);
            this.groupBox17.Text = "NMEA+PPS";
            this.groupBox17.Controls.Add(this.label30);
            this.groupBox17.Controls.Add(this.nud_nmea_timezone);
            this.groupBox17.Controls.Add(this.groupBox20);
            this.groupBox17.Controls.Add(this.groupBox19);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(8, 20);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(100, 27);
            this.button4.Text = "Прочитать";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.timeread_OnClick);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(114, 20);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(129, 27);
            this.button5.Text = "Синхронизировать";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.timesynch_OnClick);
            // 
            // l_bridge_time
            // 
            this.l_bridge_time.Location = new System.Drawing.Point(8, 53);
            this.l_bridge_time.Name = "l_bridge_time";
            this.l_bridge_time.Size = new System.Drawing.Size(240, 23);
            this.l_bridge_time.Text = "device clock:";
            this.l_bridge_time.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_sys_time
            // 
            this.l_sys_time.Location = new System.Drawing.Point(8, 82);
            this.l_sys_time.Name = "l_sys_time";
            this.l_sys_time.Size = new System.Drawing.Size(240, 23);
            this.l_sys_time.Text = "system clock:";
            this.l_sys_time.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_time_difference_br
            // 
            this.l_time_difference_br.Location = new System.Drawing.Point(8, 111);
            this.l_time_difference_br.Name = "l_time_difference_br";
            this.l_time_difference_br.Size = new System.Drawing.Size(240, 23);
            this.l_time_difference_br.Text = "diff:";
            this.l_time_difference_br.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gb_timeSynch
            // 
            this.gb_timeSynch.Location = new System.Drawing.Point(804, 434);
            this.gb_timeSynch.Name = "gb_timeSynch";
            this.gb_timeSynch.Size = new System.Drawing.Size(260, 142);
            this.gb_timeSynch.Text = "Часы устройства";
            this.gb_timeSynch.Controls.Add(this.button4);
            this.gb_timeSynch.Controls.Add(this.button5);
            this.gb_timeSynch.Controls.Add(this.l_bridge_time);
            this.gb_timeSynch.Controls.Add(this.l_sys_time);
            this.gb_timeSynch.Controls.Add(this.l_time_difference_br);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(8, 20);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(100, 27);
            this.button1.Text = "Прочитать";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.timeread_cbnt_OnClick);
            // 
            // l_dev_time
            // 
            this.l_dev_time.Location = new System.Drawing.Point(8, 53);
            this.l_dev_time.Name = "l_dev_time";
            this.l_dev_time.Size = new System.Drawing.Size(240, 23);
            this.l_dev_time.Text = "device clock:";
            this.l_dev_time.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_time_difference_dev
            // 
            this.l_time_difference_dev.Location = new System.Drawing.Point(8, 82);
            this.l_time_difference_dev.Name = "l_time_difference_dev";
            this.l_time_difference_dev.Size = new System.Drawing.Size(240, 23);
            this.l_time_difference_dev.Text = "diff:";
            this.l_time_difference_dev.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gb_timeCabinetMC
            // 
            this.gb_timeCabinetMC.Location = new System.Drawing.Point(6, 642);
            this.gb_timeCabinetMC.Name = "gb_timeCabinetMC";
            this.gb_timeCabinetMC.Size = new System.Drawing.Size(260, 113);
            this.gb_timeCabinetMC.Text = "Часы шкафа";
            this.gb_timeCabinetMC.Controls.Add(this.button1);
            this.gb_timeCabinetMC.Controls.Add(this.l_dev_time);
            this.gb_timeCabinetMC.Controls.Add(this.l_time_difference_dev);
            // 
            // cb_settings_config_stop_srv61850
            // 
            this.cb_settings_config_stop_srv61850.Location = new System.Drawing.Point(8, 20);
            this.cb_settings_config_stop_srv61850.Name = "cb_settings_config_stop_srv61850";
            this.cb_settings_config_stop_srv61850.Size = new System.Drawing.Size(309, 24);
            this.cb_settings_config_stop_srv61850.Text = "Останавливать сервер 61850 в случае ошибки";
            this.cb_settings_config_stop_srv61850.UseVisualStyleBackColor = true;
            // 
            // cb_saveDebugEvents
            // 
            this.cb_saveDebugEvents.Location = new System.Drawing.Point(8, 50);
            this.cb_saveDebugEvents.Name = "cb_saveDebugEvents";
            this.cb_saveDebugEvents.Size = new System.Drawing.Size(216, 24);
            this.cb_saveDebugEvents.Text = "Сохранять отладочные события";
            this.cb_saveDebugEvents.UseVisualStyleBackColor = true;
            // 
            // label52
            // 
            this.label52.Location = new System.Drawing.Point(8, 80);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(8, 23);
            this.label52.Text = "";
            this.label52.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radioButton1
            // 
            this.radioButton1.Location = new System.Drawing.Point(22, 80);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(111, 24);
            this.radioButton1.Text = "radioButton1";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // gb_board_controls
            // 
            this.gb_board_controls.Location = new System.Drawing.Point(6, 761);
            this.gb_board_controls.Name = "gb_board_controls";
            this.gb_board_controls.Size = new System.Drawing.Size(420, 112);
            this.gb_board_controls.Text = "Конфигурация";
            this.gb_board_controls.Controls.Add(this.cb_settings_config_stop_srv61850);
            this.gb_board_controls.Controls.Add(this.cb_saveDebugEvents);
            this.gb_board_controls.Controls.Add(this.label52);
            this.gb_board_controls.Controls.Add(this.radioButton1);
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(8, 20);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(179, 23);
            this.label39.Text = "Виртуальные выходы (GOOSE)";
            this.label39.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_gooseOUT_ena
            // 
            this.cb_gooseOUT_ena.Location = new System.Drawing.Point(8, 20);
            this.cb_gooseOUT_ena.Name = "cb_gooseOUT_ena";
            this.cb_gooseOUT_ena.Size = new System.Drawing.Size(210, 24);
            this.cb_gooseOUT_ena.Text = "Включить виртуальные выходы";
            this.cb_gooseOUT_ena.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(8, 50);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(80, 23);
            this.label16.Text = "Количество:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_outputs_count
            // 
            this.cb_outputs_count.Location = new System.Drawing.Point(94, 50);
            this.cb_outputs_count.Name = "cb_outputs_count";
            this.cb_outputs_count.Size = new System.Drawing.Size(80, 21);
            this.cb_outputs_count.Items.AddRange(new object[] {
            "0",
            "32",
            "64"});
            // 
            // gp_OutType_select
            // 
            this.gp_OutType_select.Location = new System.Drawing.Point(8, 49);
            this.gp_OutType_select.Name = "gp_OutType_select";
            this.gp_OutType_select.Size = new System.Drawing.Size(230, 81);
            this.gp_OutType_select.Text = "";
            this.gp_OutType_select.Controls.Add(this.cb_gooseOUT_ena);
            this.gp_OutType_select.Controls.Add(this.label16);
            this.gp_OutType_select.Controls.Add(this.cb_outputs_count);
            // 
            // groupBox14
            // 
            this.groupBox14.Location = new System.Drawing.Point(8, 20);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(250, 138);
            this.groupBox14.Text = "Выходы";
            this.groupBox14.Controls.Add(this.label39);
            this.groupBox14.Controls.Add(this.gp_OutType_select);
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(8, 20);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(173, 23);
            this.label40.Text = "Виртуальные входы (GOOSE)";
            this.label40.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_gooseIN_ena
            // 
            this.cb_gooseIN_ena.Location = new System.Drawing.Point(8, 20);
            this.cb_gooseIN_ena.Name = "cb_gooseIN_ena";
            this.cb_gooseIN_ena.Size = new System.Drawing.Size(203, 24);
            this.cb_gooseIN_ena.Text = "Включить виртуальные входы";
            this.cb_gooseIN_ena.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(8, 50);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(80, 23);
            this.label15.Text = "Количество:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_inputs_count
            // 
            this.cb_inputs_count.Location = new System.Drawing.Point(94, 50);
            this.cb_inputs_count.Name = "cb_inputs_count";
            this.cb_inputs_count.Size = new System.Drawing.Size(80, 21);
            this.cb_inputs_count.Items.AddRange(new object[] {
            "0",
            "32",
            "64"});
            // 
            // gp_InType_select
            // 
            this.gp_InType_select.Location = new System.Drawing.Point(8, 49);
            this.gp_InType_select.Name = "gp_InType_select";
            this.gp_InType_select.Size = new System.Drawing.Size(230, 81);
            this.gp_InType_select.Text = "";
            this.gp_InType_select.Controls.Add(this.cb_gooseIN_ena);
            this.gp_InType_select.Controls.Add(this.label15);
            this.gp_InType_select.Controls.Add(this.cb_inputs_count);
            // 
            // groupBox15
            // 
            this.groupBox15.Location = new System.Drawing.Point(264, 20);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(250, 138);
            this.groupBox15.Text = "Входы";
            this.groupBox15.Controls.Add(this.label40);
            this.groupBox15.Controls.Add(this.gp_InType_select);
            // 
            // groupBox16
            // 
            this.groupBox16.Location = new System.Drawing.Point(432, 761);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(520, 166);
            this.groupBox16.Text = "Виртуальные входы и выходы";
            this.groupBox16.Controls.Add(this.groupBox14);
            this.groupBox16.Controls.Add(this.groupBox15);
            // 
            // checkBox_SinglePortETH
            // 
            this.checkBox_SinglePortETH.Location = new System.Drawing.Point(8, 20);
            this.checkBox_SinglePortETH.Name = "checkBox_SinglePortETH";
            this.checkBox_SinglePortETH.Size = new System.Drawing.Size(249, 24);
            this.checkBox_SinglePortETH.Text = "Работать по одному порту Ethernet";
            this.checkBox_SinglePortETH.UseVisualStyleBackColor = true;
            // 
            // cb_usePrp
            // 
            this.cb_usePrp.Location = new System.Drawing.Point(8, 50);
            this.cb_usePrp.Name = "cb_usePrp";
            this.cb_usePrp.Size = new System.Drawing.Size(137, 24);
            this.cb_usePrp.Text = "Использовать PRP";
            this.cb_usePrp.UseVisualStyleBackColor = true;
            // 
            // checkBox_TwoFields
            // 
            this.checkBox_TwoFields.Location = new System.Drawing.Point(8, 80);
            this.checkBox_TwoFields.Name = "checkBox_TwoFields";
            this.checkBox_TwoFields.Size = new System.Drawing.Size(150, 24);
            this.checkBox_TwoFields.Text = "checkBox_TwoFields";
            this.checkBox_TwoFields.UseVisualStyleBackColor = true;
            // 
            // panel15
            // 
            this.panel15.Location = new System.Drawing.Point(8, 110);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(20, 20);
            // 
            // label65
            // 
            this.label65.Location = new System.Drawing.Point(34, 110);
            this.label65.Name = "label65";
            this.label65.Size = new System.Drawing.Size(8, 23);
            this.label65.Text = "";
            this.label65.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel16
            // 
            this.panel16.Location = new System.Drawing.Point(48, 110);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(20, 20);
            // 
            // label66
            // 
            this.label66.Location = new System.Drawing.Point(74, 110);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(8, 23);
            this.label66.Text = "";
            this.label66.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel17
            // 
            this.panel17.Location = new System.Drawing.Point(88, 110);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(20, 20);
            // 
            // label67
            // 
            this.label67.Location = new System.Drawing.Point(114, 110);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(20, 23);
            this.label67.Text = "";
            this.label67.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label68
            // 
            this.label68.Location = new System.Drawing.Point(140, 110);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(20, 23);
            this.label68.Text = "";
            this.label68.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox31
            // 
            this.groupBox31.Location = new System.Drawing.Point(6, 933);
            this.groupBox31.Name = "groupBox31";
            this.groupBox31.Size = new System.Drawing.Size(420, 141);
            this.groupBox31.Text = "Ethernet";
            this.groupBox31.Controls.Add(this.checkBox_SinglePortETH);
            this.groupBox31.Controls.Add(this.cb_usePrp);
            this.groupBox31.Controls.Add(this.checkBox_TwoFields);
            this.groupBox31.Controls.Add(this.panel15);
            this.groupBox31.Controls.Add(this.label65);
            this.groupBox31.Controls.Add(this.panel16);
            this.groupBox31.Controls.Add(this.label66);
            this.groupBox31.Controls.Add(this.panel17);
            this.groupBox31.Controls.Add(this.label67);
            this.groupBox31.Controls.Add(this.label68);
            // 
            // panel4
            // 
            this.panel4.Location = new System.Drawing.Point(432, 933);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(20, 20);
            // 
            // tp_dev_settings
            // 
            this.tp_dev_settings.Location = new System.Drawing.Point(4, 22);
            this.tp_dev_settings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_dev_settings.AutoScroll = true;
            this.tp_dev_settings.Name = "tp_dev_settings";
            this.tp_dev_settings.Size = new System.Drawing.Size(1178, 426);
            this.tp_dev_settings.Text = "Параметры устройства";
            this.tp_dev_settings.UseVisualStyleBackColor = true;
            this.tp_dev_settings.Controls.Add(this.gb_ip_addr);
            this.tp_dev_settings.Controls.Add(this.gp_comProt_select);
            this.tp_dev_settings.Controls.Add(this.gb_61850Common_info);
            this.tp_dev_settings.Controls.Add(this.groupBox18);
            this.tp_dev_settings.Controls.Add(this.gb_ntp_settings);
            this.tp_dev_settings.Controls.Add(this.groupBox17);
            this.tp_dev_settings.Controls.Add(this.gb_timeSynch);
            this.tp_dev_settings.Controls.Add(this.gb_timeCabinetMC);
            this.tp_dev_settings.Controls.Add(this.gb_board_controls);
            this.tp_dev_settings.Controls.Add(this.groupBox16);
            this.tp_dev_settings.Controls.Add(this.groupBox31);
            this.tp_dev_settings.Controls.Add(this.panel4);
            // 
            // label_ds_count
            // 
            this.label_ds_count.Location = new System.Drawing.Point(6, 6);
            this.label_ds_count.Name = "label_ds_count";
            this.label_ds_count.Size = new System.Drawing.Size(300, 23);
            this.label_ds_count.Text = "Доступно DataSet:";
            this.label_ds_count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel8
            // 
            this.panel8.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel8.AutoScroll = true;
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(520, 30);
            this.panel8.Controls.Add(this.label_ds_count);
            // 
            // lv_dataset_list
            // 
            this.lv_dataset_list.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_dataset_list.Location = new System.Drawing.Point(0, 0);
            this.lv_dataset_list.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_ds_name,
            this.columnHeader_ds_ld,
            this.columnHeader_ds_size});
            this.lv_dataset_list.FullRowSelect = true;
            this.lv_dataset_list.GridLines = true;
            this.lv_dataset_list.HideSelection = false;
            this.lv_dataset_list.View = System.Windows.Forms.View.Details;
            this.lv_dataset_list.Name = "lv_dataset_list";
            this.lv_dataset_list.Size = new System.Drawing.Size(520, 390);
            this.lv_dataset_list.ContextMenuStrip = this.cms_ds_edit_menu;
            this.lv_dataset_list.MultiSelect = false;
            this.lv_dataset_list.SelectedIndexChanged += new System.EventHandler(this.lv_dataset_list_SelectedIndexChanged);
            // 
            // lv_selectedDS_elements
            // 
            this.lv_selectedDS_elements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_selectedDS_elements.Location = new System.Drawing.Point(0, 0);
            this.lv_selectedDS_elements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader10,
            this.columnHeader11});
            this.lv_selectedDS_elements.FullRowSelect = true;
            this.lv_selectedDS_elements.GridLines = true;
            this.lv_selectedDS_elements.HideSelection = false;
            this.lv_selectedDS_elements.View = System.Windows.Forms.View.Details;
            this.lv_selectedDS_elements.Name = "lv_selectedDS_elements";
            this.lv_selectedDS_elements.Size = new System.Drawing.Size(648, 420);
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Panel1.Controls.Add(this.lv_dataset_list);
            this.splitContainer5.Panel1.Controls.Add(this.panel8);
            this.splitContainer5.Panel2.Controls.Add(this.lv_selectedDS_elements);
            this.splitContainer5.Size = new System.Drawing.Size(1172, 420);
            this.splitContainer5.SplitterDistance = 520;
            // 
            // tp_ds_settings
            // 
            this.tp_ds_settings.Location = new System.Drawing.Point(4, 22);
            this.tp_ds_settings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_ds_settings.Name = "tp_ds_settings";
            this.tp_ds_settings.Size = new System.Drawing.Size(1178, 426);
            this.tp_ds_settings.Text = "Наборы данных";
            this.tp_ds_settings.UseVisualStyleBackColor = true;
            this.tp_ds_settings.Controls.Add(this.splitContainer5);
            // 
            // settings_Reports1
            // 
            this.settings_Reports1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settings_Reports1.Location = new System.Drawing.Point(0, 0);
            this.settings_Reports1.Name = "settings_Reports1";
            this.settings_Reports1.Size = new System.Drawing.Size(1172, 420);
            // 
            // tp_rcb_settings_new
            // 
            this.tp_rcb_settings_new.Location = new System.Drawing.Point(4, 22);
            this.tp_rcb_settings_new.Padding = new System.Windows.Forms.Padding(3);
            this.tp_rcb_settings_new.Name = "tp_rcb_settings_new";
            this.tp_rcb_settings_new.Size = new System.Drawing.Size(1178, 426);
            this.tp_rcb_settings_new.Text = "Отчёты";
            this.tp_rcb_settings_new.UseVisualStyleBackColor = true;
            this.tp_rcb_settings_new.Controls.Add(this.settings_Reports1);
            // 
            // cb_setting_inputs_1_32
            // 
            this.cb_setting_inputs_1_32.Location = new System.Drawing.Point(6, 6);
            this.cb_setting_inputs_1_32.Name = "cb_setting_inputs_1_32";
            this.cb_setting_inputs_1_32.Size = new System.Drawing.Size(930, 215);
            // 
            // cb_setting_inputs_33_64
            // 
            this.cb_setting_inputs_33_64.Location = new System.Drawing.Point(6, 227);
            this.cb_setting_inputs_33_64.Name = "cb_setting_inputs_33_64";
            this.cb_setting_inputs_33_64.Size = new System.Drawing.Size(930, 215);
            // 
            // cb_setting_outputs_sa_1_32
            // 
            this.cb_setting_outputs_sa_1_32.Location = new System.Drawing.Point(6, 448);
            this.cb_setting_outputs_sa_1_32.Name = "cb_setting_outputs_sa_1_32";
            this.cb_setting_outputs_sa_1_32.Size = new System.Drawing.Size(930, 215);
            // 
            // cb_setting_outputs_sa_33_64
            // 
            this.cb_setting_outputs_sa_33_64.Location = new System.Drawing.Point(6, 669);
            this.cb_setting_outputs_sa_33_64.Name = "cb_setting_outputs_sa_33_64";
            this.cb_setting_outputs_sa_33_64.Size = new System.Drawing.Size(930, 215);
            // 
            // cb_setting_outputs_1_32
            // 
            this.cb_setting_outputs_1_32.Location = new System.Drawing.Point(6, 890);
            this.cb_setting_outputs_1_32.Name = "cb_setting_outputs_1_32";
            this.cb_setting_outputs_1_32.Size = new System.Drawing.Size(930, 215);
            // 
            // cb_setting_outputs_33_64
            // 
            this.cb_setting_outputs_33_64.Location = new System.Drawing.Point(6, 1111);
            this.cb_setting_outputs_33_64.Name = "cb_setting_outputs_33_64";
            this.cb_setting_outputs_33_64.Size = new System.Drawing.Size(930, 215);
            // 
            // cb_setting_cmdTx_1_32
            // 
            this.cb_setting_cmdTx_1_32.Location = new System.Drawing.Point(6, 1332);
            this.cb_setting_cmdTx_1_32.Name = "cb_setting_cmdTx_1_32";
            this.cb_setting_cmdTx_1_32.Size = new System.Drawing.Size(930, 215);
            // 
            // cb_setting_cmdTx_33_64
            // 
            this.cb_setting_cmdTx_33_64.Location = new System.Drawing.Point(6, 1553);
            this.cb_setting_cmdTx_33_64.Name = "cb_setting_cmdTx_33_64";
            this.cb_setting_cmdTx_33_64.Size = new System.Drawing.Size(930, 215);
            // 
            // cb_setting_cmdRx_1_32
            // 
            this.cb_setting_cmdRx_1_32.Location = new System.Drawing.Point(6, 1774);
            this.cb_setting_cmdRx_1_32.Name = "cb_setting_cmdRx_1_32";
            this.cb_setting_cmdRx_1_32.Size = new System.Drawing.Size(930, 215);
            // 
            // cb_setting_cmdRx_33_64
            // 
            this.cb_setting_cmdRx_33_64.Location = new System.Drawing.Point(6, 1995);
            this.cb_setting_cmdRx_33_64.Name = "cb_setting_cmdRx_33_64";
            this.cb_setting_cmdRx_33_64.Size = new System.Drawing.Size(930, 215);
            // 
            // cb_setting_sac
            // 
            this.cb_setting_sac.Location = new System.Drawing.Point(6, 2216);
            this.cb_setting_sac.Name = "cb_setting_sac";
            this.cb_setting_sac.Size = new System.Drawing.Size(930, 215);
            // 
            // cb_setting_signal
            // 
            this.cb_setting_signal.Location = new System.Drawing.Point(6, 2437);
            this.cb_setting_signal.Name = "cb_setting_signal";
            this.cb_setting_signal.Size = new System.Drawing.Size(930, 215);
            // 
            // tp_rcb_settings
            // 
            this.tp_rcb_settings.Location = new System.Drawing.Point(4, 22);
            this.tp_rcb_settings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_rcb_settings.AutoScroll = true;
            this.tp_rcb_settings.Name = "tp_rcb_settings";
            this.tp_rcb_settings.Size = new System.Drawing.Size(1178, 426);
            this.tp_rcb_settings.Text = "Блоки управления отчётами";
            this.tp_rcb_settings.UseVisualStyleBackColor = true;
            this.tp_rcb_settings.Controls.Add(this.cb_setting_inputs_1_32);
            this.tp_rcb_settings.Controls.Add(this.cb_setting_inputs_33_64);
            this.tp_rcb_settings.Controls.Add(this.cb_setting_outputs_sa_1_32);
            this.tp_rcb_settings.Controls.Add(this.cb_setting_outputs_sa_33_64);
            this.tp_rcb_settings.Controls.Add(this.cb_setting_outputs_1_32);
            this.tp_rcb_settings.Controls.Add(this.cb_setting_outputs_33_64);
            this.tp_rcb_settings.Controls.Add(this.cb_setting_cmdTx_1_32);
            this.tp_rcb_settings.Controls.Add(this.cb_setting_cmdTx_33_64);
            this.tp_rcb_settings.Controls.Add(this.cb_setting_cmdRx_1_32);
            this.tp_rcb_settings.Controls.Add(this.cb_setting_cmdRx_33_64);
            this.tp_rcb_settings.Controls.Add(this.cb_setting_sac);
            this.tp_rcb_settings.Controls.Add(this.cb_setting_signal);
            // 
            // gcb_settings_1
            // 
            this.gcb_settings_1.Location = new System.Drawing.Point(6, 6);
            this.gcb_settings_1.Name = "gcb_settings_1";
            this.gcb_settings_1.Size = new System.Drawing.Size(702, 170);
            // 
            // gcb_settings_2
            // 
            this.gcb_settings_2.Location = new System.Drawing.Point(6, 182);
            this.gcb_settings_2.Name = "gcb_settings_2";
            this.gcb_settings_2.Size = new System.Drawing.Size(702, 170);
            // 
            // gcb_settings1_32
            // 
            this.gcb_settings1_32.Location = new System.Drawing.Point(6, 358);
            this.gcb_settings1_32.Name = "gcb_settings1_32";
            this.gcb_settings1_32.Size = new System.Drawing.Size(702, 170);
            // 
            // tp_gcb_settings
            // 
            this.tp_gcb_settings.Location = new System.Drawing.Point(4, 22);
            this.tp_gcb_settings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_gcb_settings.AutoScroll = true;
            this.tp_gcb_settings.Name = "tp_gcb_settings";
            this.tp_gcb_settings.Size = new System.Drawing.Size(1178, 426);
            this.tp_gcb_settings.Text = "GOOSE-публикация";
            this.tp_gcb_settings.UseVisualStyleBackColor = true;
            this.tp_gcb_settings.Controls.Add(this.gcb_settings_1);
            this.tp_gcb_settings.Controls.Add(this.gcb_settings_2);
            this.tp_gcb_settings.Controls.Add(this.gcb_settings1_32);
            // 
            // oscSettings_comtrade
            // 
            this.oscSettings_comtrade.Dock = System.Windows.Forms.DockStyle.Fill;
            this.oscSettings_comtrade.Location = new System.Drawing.Point(0, 0);
            this.oscSettings_comtrade.Name = "oscSettings_comtrade";
            this.oscSettings_comtrade.Size = new System.Drawing.Size(1172, 420);
            // 
            // tp_osc_settings
            // 
            this.tp_osc_settings.Location = new System.Drawing.Point(4, 22);
            this.tp_osc_settings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_osc_settings.Name = "tp_osc_settings";
            this.tp_osc_settings.Size = new System.Drawing.Size(1178, 426);
            this.tp_osc_settings.Text = "Осциллограммы";
            this.tp_osc_settings.UseVisualStyleBackColor = true;
            this.tp_osc_settings.Controls.Add(this.oscSettings_comtrade);
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(8, 20);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(146, 23);
            this.label29.Text = "Длина адреса станции:";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_IEC101_ll_address_size
            // 
            this.cb_IEC101_ll_address_size.Location = new System.Drawing.Point(160, 20);
            this.cb_IEC101_ll_address_size.Items.AddRange(new object[] {
            "1",
            "2"});
            this.cb_IEC101_ll_address_size.Name = "cb_IEC101_ll_address_size";
            this.cb_IEC101_ll_address_size.Size = new System.Drawing.Size(130, 21);
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(8, 49);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(146, 23);
            this.label26.Text = "Адрес станции:";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_IEC101_link_address
            // 
            this.nud_IEC101_link_address.Location = new System.Drawing.Point(160, 49);
            this.nud_IEC101_link_address.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nud_IEC101_link_address.Name = "nud_IEC101_link_address";
            this.nud_IEC101_link_address.Size = new System.Drawing.Size(80, 20);
            // 
            // groupBox10
            // 
            this.groupBox10.Location = new System.Drawing.Point(6, 6);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(320, 80);
            this.groupBox10.Text = "Канальный уровень";
            this.groupBox10.Controls.Add(this.label29);
            this.groupBox10.Controls.Add(this.cb_IEC101_ll_address_size);
            this.groupBox10.Controls.Add(this.label26);
            this.groupBox10.Controls.Add(this.nud_IEC101_link_address);
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(8, 20);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(173, 23);
            this.label28.Text = "Длина общего адреса ASDU:";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_IEC101_CAsize
            // 
            this.cb_IEC101_CAsize.Location = new System.Drawing.Point(187, 20);
            this.cb_IEC101_CAsize.Items.AddRange(new object[] {
            "1",
            "2"});
            this.cb_IEC101_CAsize.Name = "cb_IEC101_CAsize";
            this.cb_IEC101_CAsize.Size = new System.Drawing.Size(130, 21);
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(8, 49);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(173, 23);
            this.label27.Text = "Длина адреса объекта:";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_IEC101_IOAsize
            // 
            this.cb_IEC101_IOAsize.Location = new System.Drawing.Point(187, 49);
            this.cb_IEC101_IOAsize.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.cb_IEC101_IOAsize.Name = "cb_IEC101_IOAsize";
            this.cb_IEC101_IOAsize.Size = new System.Drawing.Size(130, 21);
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(8, 78);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(173, 23);
            this.label24.Text = "Длина причины передачи:";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_IEC101_COTsize
            // 
            this.cb_IEC101_COTsize.Location = new System.Drawing.Point(187, 78);
            this.cb_IEC101_COTsize.Items.AddRange(new object[] {
            "1",
            "2"});
            this.cb_IEC101_COTsize.Name = "cb_IEC101_COTsize";
            this.cb_IEC101_COTsize.Size = new System.Drawing.Size(130, 21);
            // 
            // groupBox9
            // 
            this.groupBox9.Location = new System.Drawing.Point(332, 6);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(360, 109);
            this.groupBox9.Text = "Прикладной уровень";
            this.groupBox9.Controls.Add(this.label28);
            this.groupBox9.Controls.Add(this.cb_IEC101_CAsize);
            this.groupBox9.Controls.Add(this.label27);
            this.groupBox9.Controls.Add(this.cb_IEC101_IOAsize);
            this.groupBox9.Controls.Add(this.label24);
            this.groupBox9.Controls.Add(this.cb_IEC101_COTsize);
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(8, 20);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(100, 23);
            this.label21.Text = "Скорость, бод:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_rs485_speed
            // 
            this.cb_rs485_speed.Location = new System.Drawing.Point(114, 20);
            this.cb_rs485_speed.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.cb_rs485_speed.Name = "cb_rs485_speed";
            this.cb_rs485_speed.Size = new System.Drawing.Size(130, 21);
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(8, 49);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(100, 23);
            this.label22.Text = "Бит чётности:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_rs485_parity
            // 
            this.cb_rs485_parity.Location = new System.Drawing.Point(114, 49);
            this.cb_rs485_parity.Items.AddRange(new object[] {
            "NONE",
            "EVEN",
            "ODD"});
            this.cb_rs485_parity.Name = "cb_rs485_parity";
            this.cb_rs485_parity.Size = new System.Drawing.Size(130, 21);
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(8, 78);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(100, 23);
            this.label23.Text = "Стоп-бит:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_rs485_stopbits
            // 
            this.cb_rs485_stopbits.Location = new System.Drawing.Point(114, 78);
            this.cb_rs485_stopbits.Items.AddRange(new object[] {
            "1",
            "2"});
            this.cb_rs485_stopbits.Name = "cb_rs485_stopbits";
            this.cb_rs485_stopbits.Size = new System.Drawing.Size(130, 21);
            // 
            // groupBox8
            // 
            this.groupBox8.Location = new System.Drawing.Point(698, 6);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(300, 109);
            this.groupBox8.Text = "RS485";
            this.groupBox8.Controls.Add(this.label21);
            this.groupBox8.Controls.Add(this.cb_rs485_speed);
            this.groupBox8.Controls.Add(this.label22);
            this.groupBox8.Controls.Add(this.cb_rs485_parity);
            this.groupBox8.Controls.Add(this.label23);
            this.groupBox8.Controls.Add(this.cb_rs485_stopbits);
            // 
            // panel6
            // 
            this.panel6.Location = new System.Drawing.Point(1004, 6);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(20, 20);
            // 
            // clb_interrogation
            // 
            this.clb_interrogation.Location = new System.Drawing.Point(8, 20);
            this.clb_interrogation.Name = "clb_interrogation";
            this.clb_interrogation.Size = new System.Drawing.Size(350, 250);
            // 
            // groupBox5
            // 
            this.groupBox5.Location = new System.Drawing.Point(8, 20);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(370, 278);
            this.groupBox5.Text = "Сигналы для отправки при общем опросе";
            this.groupBox5.Controls.Add(this.clb_interrogation);
            // 
            // clb_sending
            // 
            this.clb_sending.Location = new System.Drawing.Point(8, 20);
            this.clb_sending.Name = "clb_sending";
            this.clb_sending.Size = new System.Drawing.Size(350, 250);
            // 
            // groupBox6
            // 
            this.groupBox6.Location = new System.Drawing.Point(384, 20);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(370, 278);
            this.groupBox6.Text = "Сигналы для отправки спорадически";
            this.groupBox6.Controls.Add(this.clb_sending);
            // 
            // groupBox7
            // 
            this.groupBox7.Location = new System.Drawing.Point(6, 121);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(760, 306);
            this.groupBox7.Text = "Сигналы";
            this.groupBox7.Controls.Add(this.groupBox5);
            this.groupBox7.Controls.Add(this.groupBox6);
            // 
            // tp_60870_settings
            // 
            this.tp_60870_settings.Location = new System.Drawing.Point(4, 22);
            this.tp_60870_settings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_60870_settings.AutoScroll = true;
            this.tp_60870_settings.Name = "tp_60870_settings";
            this.tp_60870_settings.Size = new System.Drawing.Size(1178, 426);
            this.tp_60870_settings.Text = "МЭК 60870-5-101";
            this.tp_60870_settings.UseVisualStyleBackColor = true;
            this.tp_60870_settings.Controls.Add(this.groupBox10);
            this.tp_60870_settings.Controls.Add(this.groupBox9);
            this.tp_60870_settings.Controls.Add(this.groupBox8);
            this.tp_60870_settings.Controls.Add(this.panel6);
            this.tp_60870_settings.Controls.Add(this.groupBox7);
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(8, 20);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(166, 23);
            this.label33.Text = "k:";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_IEC104_K
            // 
            this.nud_IEC104_K.Location = new System.Drawing.Point(180, 20);
            this.nud_IEC104_K.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nud_IEC104_K.Name = "nud_IEC104_K";
            this.nud_IEC104_K.Size = new System.Drawing.Size(80, 20);
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(8, 49);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(166, 23);
            this.label31.Text = "w:";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_IEC104_W
            // 
            this.nud_IEC104_W.Location = new System.Drawing.Point(180, 49);
            this.nud_IEC104_W.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nud_IEC104_W.Name = "nud_IEC104_W";
            this.nud_IEC104_W.Size = new System.Drawing.Size(80, 20);
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(8, 78);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(166, 23);
            this.label32.Text = "t0, с:";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_IEC104_T0
            // 
            this.nud_IEC104_T0.Location = new System.Drawing.Point(180, 78);
            this.nud_IEC104_T0.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nud_IEC104_T0.Name = "nud_IEC104_T0";
            this.nud_IEC104_T0.Size = new System.Drawing.Size(80, 20);
            // 
            // label34
            // 
            this.label34.Location = new System.Drawing.Point(8, 107);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(166, 23);
            this.label34.Text = "t1, с:";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_IEC104_T1
            // 
            this.nud_IEC104_T1.Location = new System.Drawing.Point(180, 107);
            this.nud_IEC104_T1.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nud_IEC104_T1.Name = "nud_IEC104_T1";
            this.nud_IEC104_T1.Size = new System.Drawing.Size(80, 20);
            // 
            // label36
            // 
            this.label36.Location = new System.Drawing.Point(8, 136);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(166, 23);
            this.label36.Text = "t2, с:";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_IEC104_T2
            // 
            this.nud_IEC104_T2.Location = new System.Drawing.Point(180, 136);
            this.nud_IEC104_T2.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nud_IEC104_T2.Name = "nud_IEC104_T2";
            this.nud_IEC104_T2.Size = new System.Drawing.Size(80, 20);
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(8, 165);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(166, 23);
            this.label35.Text = "t3, с:";
            this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_IEC104_T3
            // 
            this.nud_IEC104_T3.Location = new System.Drawing.Point(180, 165);
            this.nud_IEC104_T3.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nud_IEC104_T3.Name = "nud_IEC104_T3";
            this.nud_IEC104_T3.Size = new System.Drawing.Size(80, 20);
            // 
            // label37
            // 
            this.label37.Location = new System.Drawing.Point(8, 194);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(166, 23);
            this.label37.Text = "Размер причины передачи:";
            this.label37.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_IEC104_COTsize
            // 
            this.cb_IEC104_COTsize.Location = new System.Drawing.Point(180, 194);
            this.cb_IEC104_COTsize.Items.AddRange(new object[] {
            "1",
            "2"});
            this.cb_IEC104_COTsize.Name = "cb_IEC104_COTsize";
            this.cb_IEC104_COTsize.Size = new System.Drawing.Size(130, 21);
            // 
            // cb_iec104settings_useSingleComAddr
            // 
            this.cb_iec104settings_useSingleComAddr.Location = new System.Drawing.Point(8, 223);
            this.cb_iec104settings_useSingleComAddr.Name = "cb_iec104settings_useSingleComAddr";
            this.cb_iec104settings_useSingleComAddr.Size = new System.Drawing.Size(236, 24);
            this.cb_iec104settings_useSingleComAddr.Text = "Использовать единый общий адрес";
            this.cb_iec104settings_useSingleComAddr.UseVisualStyleBackColor = true;
            // 
            // groupBox13
            // 
            this.groupBox13.Location = new System.Drawing.Point(6, 6);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(360, 255);
            this.groupBox13.Text = "Параметры";
            this.groupBox13.Controls.Add(this.label33);
            this.groupBox13.Controls.Add(this.nud_IEC104_K);
            this.groupBox13.Controls.Add(this.label31);
            this.groupBox13.Controls.Add(this.nud_IEC104_W);
            this.groupBox13.Controls.Add(this.label32);
            this.groupBox13.Controls.Add(this.nud_IEC104_T0);
            this.groupBox13.Controls.Add(this.label34);
            this.groupBox13.Controls.Add(this.nud_IEC104_T1);
            this.groupBox13.Controls.Add(this.label36);
            this.groupBox13.Controls.Add(this.nud_IEC104_T2);
            this.groupBox13.Controls.Add(this.label35);
            this.groupBox13.Controls.Add(this.nud_IEC104_T3);
            this.groupBox13.Controls.Add(this.label37);
            this.groupBox13.Controls.Add(this.cb_IEC104_COTsize);
            this.groupBox13.Controls.Add(this.cb_iec104settings_useSingleComAddr);
            // 
            // clb_interrogation104
            // 
            this.clb_interrogation104.Location = new System.Drawing.Point(8, 20);
            this.clb_interrogation104.Name = "clb_interrogation104";
            this.clb_interrogation104.Size = new System.Drawing.Size(350, 250);
            // 
            // groupBox12
            // 
            this.groupBox12.Location = new System.Drawing.Point(6, 267);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(370, 278);
            this.groupBox12.Text = "Сигналы для отправки при общем опросе";
            this.groupBox12.Controls.Add(this.clb_interrogation104);
            // 
            // clb_sending104
            // 
            this.clb_sending104.Location = new System.Drawing.Point(8, 20);
            this.clb_sending104.Name = "clb_sending104";
            this.clb_sending104.Size = new System.Drawing.Size(350, 250);
            // 
            // groupBox11
            // 
            this.groupBox11.Location = new System.Drawing.Point(382, 267);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(370, 278);
            this.groupBox11.Text = "Сигналы для отправки спорадически";
            this.groupBox11.Controls.Add(this.clb_sending104);
            // 
            // tp_60870_104_settings
            // 
            this.tp_60870_104_settings.Location = new System.Drawing.Point(4, 22);
            this.tp_60870_104_settings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_60870_104_settings.AutoScroll = true;
            this.tp_60870_104_settings.Name = "tp_60870_104_settings";
            this.tp_60870_104_settings.Size = new System.Drawing.Size(1178, 426);
            this.tp_60870_104_settings.Text = "МЭК 60870-5-104";
            this.tp_60870_104_settings.UseVisualStyleBackColor = true;
            this.tp_60870_104_settings.Controls.Add(this.groupBox13);
            this.tp_60870_104_settings.Controls.Add(this.groupBox12);
            this.tp_60870_104_settings.Controls.Add(this.groupBox11);
            // 
            // settings_Timeouts_outputsOn
            // 
            this.settings_Timeouts_outputsOn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settings_Timeouts_outputsOn.Location = new System.Drawing.Point(0, 0);
            this.settings_Timeouts_outputsOn.Name = "settings_Timeouts_outputsOn";
            this.settings_Timeouts_outputsOn.Size = new System.Drawing.Size(620, 420);
            // 
            // settings_Timeouts_outputsOff
            // 
            this.settings_Timeouts_outputsOff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settings_Timeouts_outputsOff.Location = new System.Drawing.Point(0, 0);
            this.settings_Timeouts_outputsOff.Name = "settings_Timeouts_outputsOff";
            this.settings_Timeouts_outputsOff.Size = new System.Drawing.Size(548, 420);
            // 
            // splitContainer16
            // 
            this.splitContainer16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer16.Location = new System.Drawing.Point(0, 0);
            this.splitContainer16.Name = "splitContainer16";
            this.splitContainer16.Panel1.Controls.Add(this.settings_Timeouts_outputsOn);
            this.splitContainer16.Panel2.Controls.Add(this.settings_Timeouts_outputsOff);
            this.splitContainer16.Size = new System.Drawing.Size(1172, 420);
            this.splitContainer16.SplitterDistance = 620;
            // 
            // tp_timeouts
            // 
            this.tp_timeouts.Location = new System.Drawing.Point(4, 22);
            this.tp_timeouts.Padding = new System.Windows.Forms.Padding(3);
            this.tp_timeouts.Name = "tp_timeouts";
            this.tp_timeouts.Size = new System.Drawing.Size(1178, 426);
            this.tp_timeouts.Text = "Таймауты выходов";
            this.tp_timeouts.UseVisualStyleBackColor = true;
            this.tp_timeouts.Controls.Add(this.splitContainer16);
            // 
            // rb_keysType_mm
            // 
            this.rb_keysType_mm.Location = new System.Drawing.Point(8, 20);
            this.rb_keysType_mm.Name = "rb_keysType_mm";
            this.rb_keysType_mm.Size = new System.Drawing.Size(131, 24);
            this.rb_keysType_mm.Text = "Ключи блоков МУ";
            this.rb_keysType_mm.UseVisualStyleBackColor = true;
            // 
            // rb_keysType_dinputs
            // 
            this.rb_keysType_dinputs.Location = new System.Drawing.Point(8, 50);
            this.rb_keysType_dinputs.Name = "rb_keysType_dinputs";
            this.rb_keysType_dinputs.Size = new System.Drawing.Size(164, 24);
            this.rb_keysType_dinputs.Text = "Модуль дискр. входов";
            this.rb_keysType_dinputs.UseVisualStyleBackColor = true;
            // 
            // rb_keysType_bkd485
            // 
            this.rb_keysType_bkd485.Location = new System.Drawing.Point(8, 80);
            this.rb_keysType_bkd485.Name = "rb_keysType_bkd485";
            this.rb_keysType_bkd485.Size = new System.Drawing.Size(117, 24);
            this.rb_keysType_bkd485.Text = "Модуль БКД485";
            this.rb_keysType_bkd485.UseVisualStyleBackColor = true;
            // 
            // rb_keysType_virtual
            // 
            this.rb_keysType_virtual.Location = new System.Drawing.Point(8, 110);
            this.rb_keysType_virtual.Name = "rb_keysType_virtual";
            this.rb_keysType_virtual.Size = new System.Drawing.Size(144, 24);
            this.rb_keysType_virtual.Text = "Виртуальные ключи";
            this.rb_keysType_virtual.UseVisualStyleBackColor = true;
            // 
            // groupBox25
            // 
            this.groupBox25.Location = new System.Drawing.Point(6, 6);
            this.groupBox25.Name = "groupBox25";
            this.groupBox25.Size = new System.Drawing.Size(260, 142);
            this.groupBox25.Text = "Источник ключей блокировки команд";
            this.groupBox25.Controls.Add(this.rb_keysType_mm);
            this.groupBox25.Controls.Add(this.rb_keysType_dinputs);
            this.groupBox25.Controls.Add(this.rb_keysType_bkd485);
            this.groupBox25.Controls.Add(this.rb_keysType_virtual);
            // 
            // rb_mmKeysType_mm
            // 
            this.rb_mmKeysType_mm.Location = new System.Drawing.Point(8, 20);
            this.rb_mmKeysType_mm.Name = "rb_mmKeysType_mm";
            this.rb_mmKeysType_mm.Size = new System.Drawing.Size(131, 24);
            this.rb_mmKeysType_mm.Text = "Ключи блоков МУ";
            this.rb_mmKeysType_mm.UseVisualStyleBackColor = true;
            // 
            // rb_mmKeysType_dinputs
            // 
            this.rb_mmKeysType_dinputs.Location = new System.Drawing.Point(8, 50);
            this.rb_mmKeysType_dinputs.Name = "rb_mmKeysType_dinputs";
            this.rb_mmKeysType_dinputs.Size = new System.Drawing.Size(164, 24);
            this.rb_mmKeysType_dinputs.Text = "Модуль дискр. входов";
            this.rb_mmKeysType_dinputs.UseVisualStyleBackColor = true;
            // 
            // rb_mmKeysType_bkd485
            // 
            this.rb_mmKeysType_bkd485.Location = new System.Drawing.Point(8, 80);
            this.rb_mmKeysType_bkd485.Name = "rb_mmKeysType_bkd485";
            this.rb_mmKeysType_bkd485.Size = new System.Drawing.Size(117, 24);
            this.rb_mmKeysType_bkd485.Text = "Модуль БКД485";
            this.rb_mmKeysType_bkd485.UseVisualStyleBackColor = true;
            // 
            // rb_mmKeysType_virtual
            // 
            this.rb_mmKeysType_virtual.Location = new System.Drawing.Point(8, 110);
            this.rb_mmKeysType_virtual.Name = "rb_mmKeysType_virtual";
            this.rb_mmKeysType_virtual.Size = new System.Drawing.Size(144, 24);
            this.rb_mmKeysType_virtual.Text = "Виртуальные ключи";
            this.rb_mmKeysType_virtual.UseVisualStyleBackColor = true;
            // 
            // groupBox23
            // 
            this.groupBox23.Location = new System.Drawing.Point(272, 6);
            this.groupBox23.Name = "groupBox23";
            this.groupBox23.Size = new System.Drawing.Size(260, 142);
            this.groupBox23.Text = "Источник ключей МУ";
            this.groupBox23.Controls.Add(this.rb_mmKeysType_mm);
            this.groupBox23.Controls.Add(this.rb_mmKeysType_dinputs);
            this.groupBox23.Controls.Add(this.rb_mmKeysType_bkd485);
            this.groupBox23.Controls.Add(this.rb_mmKeysType_virtual);
            // 
            // label43
            // 
            this.label43.Location = new System.Drawing.Point(6, 6);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(107, 23);
            this.label43.Text = "Количество МУ:";
            this.label43.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_spec_MM_quantity
            // 
            this.nud_spec_MM_quantity.Location = new System.Drawing.Point(119, 6);
            this.nud_spec_MM_quantity.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nud_spec_MM_quantity.Name = "nud_spec_MM_quantity";
            this.nud_spec_MM_quantity.Size = new System.Drawing.Size(80, 20);
            // 
            // label44
            // 
            this.label44.Location = new System.Drawing.Point(6, 35);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(107, 23);
            this.label44.Text = "Количество МИР:";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_spec_ERM_quantity
            // 
            this.nud_spec_ERM_quantity.Location = new System.Drawing.Point(119, 35);
            this.nud_spec_ERM_quantity.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nud_spec_ERM_quantity.Name = "nud_spec_ERM_quantity";
            this.nud_spec_ERM_quantity.Size = new System.Drawing.Size(80, 20);
            // 
            // panel9
            // 
            this.panel9.Location = new System.Drawing.Point(538, 6);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(260, 66);
            this.panel9.Controls.Add(this.label43);
            this.panel9.Controls.Add(this.nud_spec_MM_quantity);
            this.panel9.Controls.Add(this.label44);
            this.panel9.Controls.Add(this.nud_spec_ERM_quantity);
            // 
            // label38
            // 
            this.label38.Location = new System.Drawing.Point(6, 154);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(400, 23);
            this.label38.Text = "Активные каналы передачи команд / ключи МУ:";
            this.label38.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // clb_phyChanelIsActive
            // 
            this.clb_phyChanelIsActive.Location = new System.Drawing.Point(6, 183);
            this.clb_phyChanelIsActive.Name = "clb_phyChanelIsActive";
            this.clb_phyChanelIsActive.Size = new System.Drawing.Size(250, 120);
            this.clb_phyChanelIsActive.Items.AddRange(new object[] {
            "СФС1 (ВЧ)",
            "СФС2 (ВЧ)",
            "ЦКС1 (ЦК1)",
            "ЦКС1 (ЦК2)",
            "ЦКС2 (ЦК1)",
            "ЦКС2 (ЦК2)"});
            // 
            // clb_mm_keys
            // 
            this.clb_mm_keys.Location = new System.Drawing.Point(262, 183);
            this.clb_mm_keys.Name = "clb_mm_keys";
            this.clb_mm_keys.Size = new System.Drawing.Size(500, 200);
            this.clb_mm_keys.MultiColumn = true;
            this.clb_mm_keys.ColumnWidth = 120;
            // 
            // cb_spec_mm_in_comm_mx
            // 
            this.cb_spec_mm_in_comm_mx.Location = new System.Drawing.Point(6, 389);
            this.cb_spec_mm_in_comm_mx.Name = "cb_spec_mm_in_comm_mx";
            this.cb_spec_mm_in_comm_mx.Size = new System.Drawing.Size(276, 24);
            this.cb_spec_mm_in_comm_mx.Text = "Использовать МУ в качестве ключей ПРМ";
            this.cb_spec_mm_in_comm_mx.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Location = new System.Drawing.Point(6, 419);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.Size = new System.Drawing.Size(200, 100);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Location = new System.Drawing.Point(212, 419);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.Size = new System.Drawing.Size(200, 100);
            // 
            // panel14
            // 
            this.panel14.Location = new System.Drawing.Point(418, 419);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(20, 20);
            // 
            // tp_spec_settings
            // 
            this.tp_spec_settings.Location = new System.Drawing.Point(4, 22);
            this.tp_spec_settings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_spec_settings.AutoScroll = true;
            this.tp_spec_settings.Name = "tp_spec_settings";
            this.tp_spec_settings.Size = new System.Drawing.Size(1178, 426);
            this.tp_spec_settings.Text = "Специальные настройки";
            this.tp_spec_settings.UseVisualStyleBackColor = true;
            this.tp_spec_settings.Controls.Add(this.groupBox25);
            this.tp_spec_settings.Controls.Add(this.groupBox23);
            this.tp_spec_settings.Controls.Add(this.panel9);
            this.tp_spec_settings.Controls.Add(this.label38);
            this.tp_spec_settings.Controls.Add(this.clb_phyChanelIsActive);
            this.tp_spec_settings.Controls.Add(this.clb_mm_keys);
            this.tp_spec_settings.Controls.Add(this.cb_spec_mm_in_comm_mx);
            this.tp_spec_settings.Controls.Add(this.tableLayoutPanel2);
            this.tp_spec_settings.Controls.Add(this.tableLayoutPanel3);
            this.tp_spec_settings.Controls.Add(this.panel14);
            // 
            // listView2
            // 
            this.listView2.Location = new System.Drawing.Point(6, 6);
            this.listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader26,
            this.columnHeader27});
            this.listView2.FullRowSelect = true;
            this.listView2.GridLines = true;
            this.listView2.HideSelection = false;
            this.listView2.View = System.Windows.Forms.View.Details;
            this.listView2.Name = "listView2";
            this.listView2.Size = new System.Drawing.Size(400, 200);
            // 
            // label69
            // 
            this.label69.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label69.Location = new System.Drawing.Point(0, 0);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(150, 23);
            this.label69.Text = "";
            this.label69.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(150, 23);
            // 
            // label71
            // 
            this.label71.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label71.Location = new System.Drawing.Point(0, 0);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(150, 23);
            this.label71.Text = "";
            this.label71.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBox1
            // 
            this.comboBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBox1.Location = new System.Drawing.Point(0, 0);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(150, 23);
            // 
            // label73
            // 
            this.label73.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label73.Location = new System.Drawing.Point(0, 0);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(150, 23);
            this.label73.Text = "";
            this.label73.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox1
            // 
            this.checkBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox1.Location = new System.Drawing.Point(0, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(150, 23);
            this.checkBox1.Text = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // label75
            // 
            this.label75.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label75.Location = new System.Drawing.Point(0, 0);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(150, 23);
            this.label75.Text = "";
            this.label75.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label50
            // 
            this.label50.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label50.Location = new System.Drawing.Point(0, 0);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(150, 23);
            this.label50.Text = "";
            this.label50.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Location = new System.Drawing.Point(412, 6);
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Size = new System.Drawing.Size(400, 150);
            this.tableLayoutPanel1.Controls.Add(this.label69, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBox1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label71, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBox1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label73, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.checkBox1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label75, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label50, 1, 3);
            // 
            // panel18
            // 
            this.panel18.Location = new System.Drawing.Point(6, 212);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(20, 20);
            // 
            // dgv_time_settings
            // 
            this.dgv_time_settings.Location = new System.Drawing.Point(32, 212);
            this.dgv_time_settings.AllowUserToAddRows = false;
            this.dgv_time_settings.AllowUserToDeleteRows = false;
            this.dgv_time_settings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_time_settings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.dgv_time_settings.ReadOnly = true;
            this.dgv_time_settings.Name = "dgv_time_settings";
            this.dgv_time_settings.Size = new System.Drawing.Size(400, 200);
            // 
            // Panel1
            // 
            this.Panel1.Location = new System.Drawing.Point(438, 212);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(20, 20);
            // 
            // Panel2
            // 
            this.Panel2.Location = new System.Drawing.Point(464, 212);
            this.Panel2.Name = "Panel2";
            this.Panel2.Size = new System.Drawing.Size(20, 20);
            // 
            // tp_time_settings
            // 
            this.tp_time_settings.Location = new System.Drawing.Point(4, 22);
            this.tp_time_settings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_time_settings.AutoScroll = true;
            this.tp_time_settings.Name = "tp_time_settings";
            this.tp_time_settings.Size = new System.Drawing.Size(1178, 426);
            this.tp_time_settings.Text = "Синхронизация времени";
            this.tp_time_settings.UseVisualStyleBackColor = true;
            this.tp_time_settings.Controls.Add(this.listView2);
            this.tp_time_settings.Controls.Add(this.tableLayoutPanel1);
            this.tp_time_settings.Controls.Add(this.panel18);
            this.tp_time_settings.Controls.Add(this.dgv_time_settings);
            this.tp_time_settings.Controls.Add(this.Panel1);
            this.tp_time_settings.Controls.Add(this.Panel2);
            // 
            // splitContainer6
            // 
            this.splitContainer6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer6.Location = new System.Drawing.Point(0, 0);
            this.splitContainer6.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer6.Name = "splitContainer6";
            this.splitContainer6.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer6.Panel1.Controls.Add(this.b_settings_rd);
            this.splitContainer6.Panel1.Controls.Add(this.b_settings_wr);
            this.splitContainer6.Panel1.Controls.Add(this.b_settings_xml_save);
            this.splitContainer6.Panel1.Controls.Add(this.b_settings_xml_load);
            this.splitContainer6.Panel1.Controls.Add(this.b_settings_pdf_save);
            this.splitContainer6.Panel1.Controls.Add(this.b_cid_import);
            this.splitContainer6.Panel1.Controls.Add(this.b_cid_export);
            this.splitContainer6.Panel1.Controls.Add(this.b_icd_export);
            this.splitContainer6.Panel1.Controls.Add(this.label12);
            this.splitContainer6.Panel1.Controls.Add(this.label13);
            this.splitContainer6.Panel1.Controls.Add(this.gb_device_info);
            this.splitContainer6.Panel1.AutoScroll = true;
            this.splitContainer6.Panel2.Controls.Add(this.tc_options);
            this.splitContainer6.Size = new System.Drawing.Size(1186, 568);
            this.splitContainer6.SplitterDistance = 112;
            // 
            // tp_settings
            // 
            this.tp_settings.Location = new System.Drawing.Point(4, 22);
            this.tp_settings.Padding = new System.Windows.Forms.Padding(3);
            this.tp_settings.Name = "tp_settings";
            this.tp_settings.Size = new System.Drawing.Size(1192, 574);
            this.tp_settings.Text = "Настройки";
            this.tp_settings.UseVisualStyleBackColor = true;
            this.tp_settings.Controls.Add(this.splitContainer6);
            // 
            // b_keys_rd
            // 
            this.b_keys_rd.Location = new System.Drawing.Point(6, 6);
            this.b_keys_rd.Name = "b_keys_rd";
            this.b_keys_rd.Size = new System.Drawing.Size(123, 27);
            this.b_keys_rd.Text = "Прочитать ключи";
            this.b_keys_rd.UseVisualStyleBackColor = true;
            // 
            // b_keys_wr
            // 
            this.b_keys_wr.Location = new System.Drawing.Point(135, 6);
            this.b_keys_wr.Name = "b_keys_wr";
            this.b_keys_wr.Size = new System.Drawing.Size(116, 27);
            this.b_keys_wr.Text = "Записать ключи";
            this.b_keys_wr.UseVisualStyleBackColor = true;
            this.b_keys_wr.Click += new System.EventHandler(this.b_keys_wr_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 23);
            this.label5.Text = "ПРМ (RSAC):";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_mode_rx
            // 
            this.cb_mode_rx.Location = new System.Drawing.Point(94, 20);
            this.cb_mode_rx.Name = "cb_mode_rx";
            this.cb_mode_rx.Size = new System.Drawing.Size(100, 21);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 49);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(80, 23);
            this.label6.Text = "ПРД (TSAC):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_mode_tx
            // 
            this.cb_mode_tx.Location = new System.Drawing.Point(94, 49);
            this.cb_mode_tx.Name = "cb_mode_tx";
            this.cb_mode_tx.Size = new System.Drawing.Size(100, 21);
            // 
            // gb_test_mode
            // 
            this.gb_test_mode.Location = new System.Drawing.Point(6, 39);
            this.gb_test_mode.Name = "gb_test_mode";
            this.gb_test_mode.Size = new System.Drawing.Size(230, 80);
            this.gb_test_mode.Text = "Режим ключей";
            this.gb_test_mode.Controls.Add(this.label5);
            this.gb_test_mode.Controls.Add(this.cb_mode_rx);
            this.gb_test_mode.Controls.Add(this.label6);
            this.gb_test_mode.Controls.Add(this.cb_mode_tx);
            // 
            // led_61850_test_mode
            // 
            this.led_61850_test_mode.Location = new System.Drawing.Point(8, 20);
            this.led_61850_test_mode.Name = "led_61850_test_mode";
            this.led_61850_test_mode.Size = new System.Drawing.Size(23, 23);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(37, 20);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(100, 23);
            this.label10.Text = "Тестовый режим";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_61850_testmode_on
            // 
            this.btn_61850_testmode_on.Location = new System.Drawing.Point(8, 49);
            this.btn_61850_testmode_on.Name = "btn_61850_testmode_on";
            this.btn_61850_testmode_on.Size = new System.Drawing.Size(100, 27);
            this.btn_61850_testmode_on.Text = "Включить";
            this.btn_61850_testmode_on.UseVisualStyleBackColor = true;
            this.btn_61850_testmode_on.Click += new System.EventHandler(this.btn_61850_testmode_on_Click);
            // 
            // btn_61850_testmode_off
            // 
            this.btn_61850_testmode_off.Location = new System.Drawing.Point(114, 49);
            this.btn_61850_testmode_off.Name = "btn_61850_testmode_off";
            this.btn_61850_testmode_off.Size = new System.Drawing.Size(100, 27);
            this.btn_61850_testmode_off.Text = "Выключить";
            this.btn_61850_testmode_off.UseVisualStyleBackColor = true;
            this.btn_61850_testmode_off.Click += new System.EventHandler(this.btn_61850_testmode_off_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(242, 39);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(230, 84);
            this.groupBox1.Text = "Тестовый режим МЭК 61850";
            this.groupBox1.Controls.Add(this.led_61850_test_mode);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.btn_61850_testmode_on);
            this.groupBox1.Controls.Add(this.btn_61850_testmode_off);
            // 
            // led_61850_sim_rcv
            // 
            this.led_61850_sim_rcv.Location = new System.Drawing.Point(8, 20);
            this.led_61850_sim_rcv.Name = "led_61850_sim_rcv";
            this.led_61850_sim_rcv.Size = new System.Drawing.Size(23, 23);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(37, 20);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(113, 23);
            this.label17.Text = "Симуляция приёма";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_61850_sim_rcv_on
            // 
            this.btn_61850_sim_rcv_on.Location = new System.Drawing.Point(8, 49);
            this.btn_61850_sim_rcv_on.Name = "btn_61850_sim_rcv_on";
            this.btn_61850_sim_rcv_on.Size = new System.Drawing.Size(100, 27);
            this.btn_61850_sim_rcv_on.Text = "Включить";
            this.btn_61850_sim_rcv_on.UseVisualStyleBackColor = true;
            this.btn_61850_sim_rcv_on.Click += new System.EventHandler(this.btn_61850_sim_rcv_on_Click);
            // 
            // btn_61850_sim_rcv_off
            // 
            this.btn_61850_sim_rcv_off.Location = new System.Drawing.Point(114, 49);
            this.btn_61850_sim_rcv_off.Name = "btn_61850_sim_rcv_off";
            this.btn_61850_sim_rcv_off.Size = new System.Drawing.Size(100, 27);
            this.btn_61850_sim_rcv_off.Text = "Выключить";
            this.btn_61850_sim_rcv_off.UseVisualStyleBackColor = true;
            this.btn_61850_sim_rcv_off.Click += new System.EventHandler(this.btn_61850_sim_rcv_off_Click);
            // 
            // led_61850_sim_pub
            // 
            this.led_61850_sim_pub.Location = new System.Drawing.Point(8, 82);
            this.led_61850_sim_pub.Name = "led_61850_sim_pub";
            this.led_61850_sim_pub.Size = new System.Drawing.Size(23, 23);
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(37, 82);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(140, 23);
            this.label20.Text = "Симуляция публикации";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_61850_sim_pub_on
            // 
            this.btn_61850_sim_pub_on.Location = new System.Drawing.Point(8, 111);
            this.btn_61850_sim_pub_on.Name = "btn_61850_sim_pub_on";
            this.btn_61850_sim_pub_on.Size = new System.Drawing.Size(100, 27);
            this.btn_61850_sim_pub_on.Text = "Включить";
            this.btn_61850_sim_pub_on.UseVisualStyleBackColor = true;
            this.btn_61850_sim_pub_on.Click += new System.EventHandler(this.btn_61850_sim_pub_on_Click);
            // 
            // btn_61850_sim_pub_off
            // 
            this.btn_61850_sim_pub_off.Location = new System.Drawing.Point(114, 111);
            this.btn_61850_sim_pub_off.Name = "btn_61850_sim_pub_off";
            this.btn_61850_sim_pub_off.Size = new System.Drawing.Size(100, 27);
            this.btn_61850_sim_pub_off.Text = "Выключить";
            this.btn_61850_sim_pub_off.UseVisualStyleBackColor = true;
            this.btn_61850_sim_pub_off.Click += new System.EventHandler(this.btn_61850_sim_pub_off_Click);
            // 
            // groupBox_sim
            // 
            this.groupBox_sim.Location = new System.Drawing.Point(478, 39);
            this.groupBox_sim.Name = "groupBox_sim";
            this.groupBox_sim.Size = new System.Drawing.Size(250, 146);
            this.groupBox_sim.Text = "Режим симуляции";
            this.groupBox_sim.Controls.Add(this.led_61850_sim_rcv);
            this.groupBox_sim.Controls.Add(this.label17);
            this.groupBox_sim.Controls.Add(this.btn_61850_sim_rcv_on);
            this.groupBox_sim.Controls.Add(this.btn_61850_sim_rcv_off);
            this.groupBox_sim.Controls.Add(this.led_61850_sim_pub);
            this.groupBox_sim.Controls.Add(this.label20);
            this.groupBox_sim.Controls.Add(this.btn_61850_sim_pub_on);
            this.groupBox_sim.Controls.Add(this.btn_61850_sim_pub_off);
            // 
            // b_soft_reset
            // 
            this.b_soft_reset.Location = new System.Drawing.Point(8, 20);
            this.b_soft_reset.Name = "b_soft_reset";
            this.b_soft_reset.Size = new System.Drawing.Size(240, 27);
            this.b_soft_reset.Text = "Перезапустить сетевой контроллер";
            this.b_soft_reset.UseVisualStyleBackColor = true;
            this.b_soft_reset.Click += new System.EventHandler(this.b_soft_reset_Click);
            // 
            // cb_one_key_cmd
            // 
            this.cb_one_key_cmd.Location = new System.Drawing.Point(8, 53);
            this.cb_one_key_cmd.Name = "cb_one_key_cmd";
            this.cb_one_key_cmd.Size = new System.Drawing.Size(130, 21);
            this.cb_one_key_cmd.Items.AddRange(new object[] {
            "ПРМ (RSAC)",
            "ПРД (TSAC)",
            "ПА ПРМ (SANN)"});
            // 
            // nud_one_key_cmd
            // 
            this.nud_one_key_cmd.Location = new System.Drawing.Point(144, 53);
            this.nud_one_key_cmd.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nud_one_key_cmd.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_one_key_cmd.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_one_key_cmd.Name = "nud_one_key_cmd";
            this.nud_one_key_cmd.Size = new System.Drawing.Size(55, 20);
            // 
            // b_set_one_key
            // 
            this.b_set_one_key.Location = new System.Drawing.Point(205, 53);
            this.b_set_one_key.Name = "b_set_one_key";
            this.b_set_one_key.Size = new System.Drawing.Size(90, 27);
            this.b_set_one_key.Text = "Установить";
            this.b_set_one_key.UseVisualStyleBackColor = true;
            this.b_set_one_key.Click += new System.EventHandler(this.b_set_one_key_Click);
            // 
            // b_reset_one_key
            // 
            this.b_reset_one_key.Location = new System.Drawing.Point(301, 53);
            this.b_reset_one_key.Name = "b_reset_one_key";
            this.b_reset_one_key.Size = new System.Drawing.Size(90, 27);
            this.b_reset_one_key.Text = "Сбросить";
            this.b_reset_one_key.UseVisualStyleBackColor = true;
            this.b_reset_one_key.Click += new System.EventHandler(this.b_reset_one_key_Click);
            // 
            // label64
            // 
            this.label64.Location = new System.Drawing.Point(8, 86);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(47, 23);
            this.label64.Text = "Адрес:";
            this.label64.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tb_CabinetTest_addr
            // 
            this.tb_CabinetTest_addr.Location = new System.Drawing.Point(61, 86);
            this.tb_CabinetTest_addr.Name = "tb_CabinetTest_addr";
            this.tb_CabinetTest_addr.Size = new System.Drawing.Size(60, 20);
            this.tb_CabinetTest_addr.Text = "128";
            // 
            // b_runLinkTest
            // 
            this.b_runLinkTest.Location = new System.Drawing.Point(127, 86);
            this.b_runLinkTest.Name = "b_runLinkTest";
            this.b_runLinkTest.Size = new System.Drawing.Size(100, 27);
            this.b_runLinkTest.Text = "Тест связи";
            this.b_runLinkTest.UseVisualStyleBackColor = true;
            this.b_runLinkTest.Click += new System.EventHandler(this.b_runLinkTest_Click);
            // 
            // gb_generic_func
            // 
            this.gb_generic_func.Location = new System.Drawing.Point(734, 39);
            this.gb_generic_func.Name = "gb_generic_func";
            this.gb_generic_func.Size = new System.Drawing.Size(400, 121);
            this.gb_generic_func.Text = "Команды";
            this.gb_generic_func.Controls.Add(this.b_soft_reset);
            this.gb_generic_func.Controls.Add(this.cb_one_key_cmd);
            this.gb_generic_func.Controls.Add(this.nud_one_key_cmd);
            this.gb_generic_func.Controls.Add(this.b_set_one_key);
            this.gb_generic_func.Controls.Add(this.b_reset_one_key);
            this.gb_generic_func.Controls.Add(this.label64);
            this.gb_generic_func.Controls.Add(this.tb_CabinetTest_addr);
            this.gb_generic_func.Controls.Add(this.b_runLinkTest);
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Controls.Add(this.tp_keys_rx);
            this.tabControl1.Controls.Add(this.tp_keys_tx);
            this.tabControl1.Controls.Add(this.tp_cmd_mm);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1186, 334);
            // 
            // clb_rx_keys
            // 
            this.clb_rx_keys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clb_rx_keys.Location = new System.Drawing.Point(0, 0);
            this.clb_rx_keys.Name = "clb_rx_keys";
            this.clb_rx_keys.Size = new System.Drawing.Size(1172, 302);
            this.clb_rx_keys.MultiColumn = true;
            this.clb_rx_keys.ColumnWidth = 130;
            this.clb_rx_keys.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clb_rx_keys_ItemCheck);
            // 
            // tp_keys_rx
            // 
            this.tp_keys_rx.Location = new System.Drawing.Point(4, 22);
            this.tp_keys_rx.Padding = new System.Windows.Forms.Padding(3);
            this.tp_keys_rx.Name = "tp_keys_rx";
            this.tp_keys_rx.Size = new System.Drawing.Size(1178, 308);
            this.tp_keys_rx.Text = "Ключи ПРМ";
            this.tp_keys_rx.UseVisualStyleBackColor = true;
            this.tp_keys_rx.Controls.Add(this.clb_rx_keys);
            // 
            // clb_tx_keys
            // 
            this.clb_tx_keys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clb_tx_keys.Location = new System.Drawing.Point(0, 0);
            this.clb_tx_keys.Name = "clb_tx_keys";
            this.clb_tx_keys.Size = new System.Drawing.Size(1172, 302);
            this.clb_tx_keys.MultiColumn = true;
            this.clb_tx_keys.ColumnWidth = 130;
            this.clb_tx_keys.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clb_tx_keys_ItemCheck);
            // 
            // tp_keys_tx
            // 
            this.tp_keys_tx.Location = new System.Drawing.Point(4, 22);
            this.tp_keys_tx.Padding = new System.Windows.Forms.Padding(3);
            this.tp_keys_tx.Name = "tp_keys_tx";
            this.tp_keys_tx.Size = new System.Drawing.Size(1178, 308);
            this.tp_keys_tx.Text = "Ключи ПРД";
            this.tp_keys_tx.UseVisualStyleBackColor = true;
            this.tp_keys_tx.Controls.Add(this.clb_tx_keys);
            // 
            // clb_rx_cmdDirKeys
            // 
            this.clb_rx_cmdDirKeys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clb_rx_cmdDirKeys.Location = new System.Drawing.Point(0, 0);
            this.clb_rx_cmdDirKeys.Name = "clb_rx_cmdDirKeys";
            this.clb_rx_cmdDirKeys.Size = new System.Drawing.Size(260, 302);
            this.clb_rx_cmdDirKeys.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clb_rx_cmdDirKeys_ItemCheck);
            // 
            // rb_cmdDirModType_mm
            // 
            this.rb_cmdDirModType_mm.Location = new System.Drawing.Point(8, 20);
            this.rb_cmdDirModType_mm.Name = "rb_cmdDirModType_mm";
            this.rb_cmdDirModType_mm.Size = new System.Drawing.Size(131, 24);
            this.rb_cmdDirModType_mm.Text = "Ключи блоков МУ";
            this.rb_cmdDirModType_mm.UseVisualStyleBackColor = true;
            // 
            // rb_cmdDirModType_mdv
            // 
            this.rb_cmdDirModType_mdv.Location = new System.Drawing.Point(8, 50);
            this.rb_cmdDirModType_mdv.Name = "rb_cmdDirModType_mdv";
            this.rb_cmdDirModType_mdv.Size = new System.Drawing.Size(164, 24);
            this.rb_cmdDirModType_mdv.Text = "Модуль дискр. входов";
            this.rb_cmdDirModType_mdv.UseVisualStyleBackColor = true;
            // 
            // rb_cmdDirModType_bkd
            // 
            this.rb_cmdDirModType_bkd.Location = new System.Drawing.Point(8, 80);
            this.rb_cmdDirModType_bkd.Name = "rb_cmdDirModType_bkd";
            this.rb_cmdDirModType_bkd.Size = new System.Drawing.Size(117, 24);
            this.rb_cmdDirModType_bkd.Text = "Модуль БКД485";
            this.rb_cmdDirModType_bkd.UseVisualStyleBackColor = true;
            // 
            // rb_cmdDirModType_virt
            // 
            this.rb_cmdDirModType_virt.Location = new System.Drawing.Point(8, 110);
            this.rb_cmdDirModType_virt.Name = "rb_cmdDirModType_virt";
            this.rb_cmdDirModType_virt.Size = new System.Drawing.Size(144, 24);
            this.rb_cmdDirModType_virt.Text = "Виртуальные ключи";
            this.rb_cmdDirModType_virt.UseVisualStyleBackColor = true;
            // 
            // groupBox26
            // 
            this.groupBox26.Location = new System.Drawing.Point(6, 6);
            this.groupBox26.Name = "groupBox26";
            this.groupBox26.Size = new System.Drawing.Size(240, 142);
            this.groupBox26.Text = "Источник ключей направлений";
            this.groupBox26.Controls.Add(this.rb_cmdDirModType_mm);
            this.groupBox26.Controls.Add(this.rb_cmdDirModType_mdv);
            this.groupBox26.Controls.Add(this.rb_cmdDirModType_bkd);
            this.groupBox26.Controls.Add(this.rb_cmdDirModType_virt);
            // 
            // settings_TimeoutValue8
            // 
            this.settings_TimeoutValue8.Location = new System.Drawing.Point(8, 20);
            this.settings_TimeoutValue8.Name = "settings_TimeoutValue8";
            this.settings_TimeoutValue8.Size = new System.Drawing.Size(200, 28);
            // 
            // settings_TimeoutValue7
            // 
            this.settings_TimeoutValue7.Location = new System.Drawing.Point(214, 20);
            this.settings_TimeoutValue7.Name = "settings_TimeoutValue7";
            this.settings_TimeoutValue7.Size = new System.Drawing.Size(200, 28);
            // 
            // settings_TimeoutValue6
            // 
            this.settings_TimeoutValue6.Location = new System.Drawing.Point(8, 54);
            this.settings_TimeoutValue6.Name = "settings_TimeoutValue6";
            this.settings_TimeoutValue6.Size = new System.Drawing.Size(200, 28);
            // 
            // settings_TimeoutValue5
            // 
            this.settings_TimeoutValue5.Location = new System.Drawing.Point(214, 54);
            this.settings_TimeoutValue5.Name = "settings_TimeoutValue5";
            this.settings_TimeoutValue5.Size = new System.Drawing.Size(200, 28);
            // 
            // settings_TimeoutValue4
            // 
            this.settings_TimeoutValue4.Location = new System.Drawing.Point(8, 88);
            this.settings_TimeoutValue4.Name = "settings_TimeoutValue4";
            this.settings_TimeoutValue4.Size = new System.Drawing.Size(200, 28);
            // 
            // settings_TimeoutValue3
            // 
            this.settings_TimeoutValue3.Location = new System.Drawing.Point(214, 88);
            this.settings_TimeoutValue3.Name = "settings_TimeoutValue3";
            this.settings_TimeoutValue3.Size = new System.Drawing.Size(200, 28);
            // 
            // settings_TimeoutValue2
            // 
            this.settings_TimeoutValue2.Location = new System.Drawing.Point(8, 122);
            this.settings_TimeoutValue2.Name = "settings_TimeoutValue2";
            this.settings_TimeoutValue2.Size = new System.Drawing.Size(200, 28);
            // 
            // settings_TimeoutValue1
            // 
            this.settings_TimeoutValue1.Location = new System.Drawing.Point(214, 122);
            this.settings_TimeoutValue1.Name = "settings_TimeoutValue1";
            this.settings_TimeoutValue1.Size = new System.Drawing.Size(200, 28);
            // 
            // gb_CmdDir_selector
            // 
            this.gb_CmdDir_selector.Location = new System.Drawing.Point(252, 6);
            this.gb_CmdDir_selector.Name = "gb_CmdDir_selector";
            this.gb_CmdDir_selector.Size = new System.Drawing.Size(440, 158);
            this.gb_CmdDir_selector.Text = "Выбор команд направления";
            this.gb_CmdDir_selector.Controls.Add(this.settings_TimeoutValue8);
            this.gb_CmdDir_selector.Controls.Add(this.settings_TimeoutValue7);
            this.gb_CmdDir_selector.Controls.Add(this.settings_TimeoutValue6);
            this.gb_CmdDir_selector.Controls.Add(this.settings_TimeoutValue5);
            this.gb_CmdDir_selector.Controls.Add(this.settings_TimeoutValue4);
            this.gb_CmdDir_selector.Controls.Add(this.settings_TimeoutValue3);
            this.gb_CmdDir_selector.Controls.Add(this.settings_TimeoutValue2);
            this.gb_CmdDir_selector.Controls.Add(this.settings_TimeoutValue1);
            // 
            // splitContainer18
            // 
            this.splitContainer18.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer18.Location = new System.Drawing.Point(0, 0);
            this.splitContainer18.Name = "splitContainer18";
            this.splitContainer18.Panel1.Controls.Add(this.clb_rx_cmdDirKeys);
            this.splitContainer18.Panel2.Controls.Add(this.groupBox26);
            this.splitContainer18.Panel2.Controls.Add(this.gb_CmdDir_selector);
            this.splitContainer18.Panel2.AutoScroll = true;
            this.splitContainer18.Size = new System.Drawing.Size(1172, 302);
            this.splitContainer18.SplitterDistance = 260;
            // 
            // tp_cmd_mm
            // 
            this.tp_cmd_mm.Location = new System.Drawing.Point(4, 22);
            this.tp_cmd_mm.Padding = new System.Windows.Forms.Padding(3);
            this.tp_cmd_mm.Name = "tp_cmd_mm";
            this.tp_cmd_mm.Size = new System.Drawing.Size(1178, 308);
            this.tp_cmd_mm.Text = "Ключи направлений команд";
            this.tp_cmd_mm.UseVisualStyleBackColor = true;
            this.tp_cmd_mm.Controls.Add(this.splitContainer18);
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer4.Panel1.Controls.Add(this.b_keys_rd);
            this.splitContainer4.Panel1.Controls.Add(this.b_keys_wr);
            this.splitContainer4.Panel1.Controls.Add(this.gb_test_mode);
            this.splitContainer4.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer4.Panel1.Controls.Add(this.groupBox_sim);
            this.splitContainer4.Panel1.Controls.Add(this.gb_generic_func);
            this.splitContainer4.Panel1.AutoScroll = true;
            this.splitContainer4.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer4.Size = new System.Drawing.Size(1186, 568);
            this.splitContainer4.SplitterDistance = 230;
            // 
            // tp_keys
            // 
            this.tp_keys.Location = new System.Drawing.Point(4, 22);
            this.tp_keys.Padding = new System.Windows.Forms.Padding(3);
            this.tp_keys.Name = "tp_keys";
            this.tp_keys.Size = new System.Drawing.Size(1192, 574);
            this.tp_keys.Text = "Ключи и команды";
            this.tp_keys.UseVisualStyleBackColor = true;
            this.tp_keys.Controls.Add(this.splitContainer4);
            // 
            // tabControl_subscriptions
            // 
            this.tabControl_subscriptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_subscriptions.Location = new System.Drawing.Point(0, 0);
            this.tabControl_subscriptions.Controls.Add(this.tp_subscr);
            this.tabControl_subscriptions.Controls.Add(this.tp_manual_subs);
            this.tabControl_subscriptions.Name = "tabControl_subscriptions";
            this.tabControl_subscriptions.SelectedIndex = 0;
            this.tabControl_subscriptions.Size = new System.Drawing.Size(1186, 420);
            // 
            // b_scl_add
            // 
            this.b_scl_add.Location = new System.Drawing.Point(6, 6);
            this.b_scl_add.Name = "b_scl_add";
            this.b_scl_add.Size = new System.Drawing.Size(129, 27);
            this.b_scl_add.Text = "Открыть SCL-файл";
            this.b_scl_add.UseVisualStyleBackColor = true;
            this.b_scl_add.Click += new System.EventHandler(this.AddSCLFileToSub);
            // 
            // b_scl_sub_save
            // 
            this.b_scl_sub_save.Location = new System.Drawing.Point(141, 6);
            this.b_scl_sub_save.Name = "b_scl_sub_save";
            this.b_scl_sub_save.Size = new System.Drawing.Size(169, 27);
            this.b_scl_sub_save.Text = "Экспорт подписок в XML";
            this.b_scl_sub_save.UseVisualStyleBackColor = true;
            this.b_scl_sub_save.Click += new System.EventHandler(this.SCLSubscriptionExport);
            // 
            // b_scl_sub_load
            // 
            this.b_scl_sub_load.Location = new System.Drawing.Point(316, 6);
            this.b_scl_sub_load.Name = "b_scl_sub_load";
            this.b_scl_sub_load.Size = new System.Drawing.Size(169, 27);
            this.b_scl_sub_load.Text = "Импорт подписок из XML";
            this.b_scl_sub_load.UseVisualStyleBackColor = true;
            this.b_scl_sub_load.Click += new System.EventHandler(this.SCLSubscritionImport);
            // 
            // btn_save
            // 
            this.btn_save.Location = new System.Drawing.Point(491, 6);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(222, 27);
            this.btn_save.Text = "Записать подписки в устройство";
            this.btn_save.UseVisualStyleBackColor = true;
            this.btn_save.Click += new System.EventHandler(this.btn_SCLSubsWrite2Dev_Click);
            // 
            // sub_control
            // 
            this.sub_control.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sub_control.Location = new System.Drawing.Point(0, 0);
            this.sub_control.Name = "sub_control";
            this.sub_control.Size = new System.Drawing.Size(868, 348);
            this.sub_control.Load += new System.EventHandler(this.sub_control_Load);
            // 
            // split_con_goose_subscr_details
            // 
            this.split_con_goose_subscr_details.Dock = System.Windows.Forms.DockStyle.Fill;
            this.split_con_goose_subscr_details.Location = new System.Drawing.Point(0, 0);
            this.split_con_goose_subscr_details.Name = "split_con_goose_subscr_details";
            this.split_con_goose_subscr_details.Panel2.Controls.Add(this.sub_control);
            this.split_con_goose_subscr_details.Size = new System.Drawing.Size(1172, 348);
            this.split_con_goose_subscr_details.SplitterDistance = 300;
            // 
            // split_con_subscription
            // 
            this.split_con_subscription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.split_con_subscription.Location = new System.Drawing.Point(0, 0);
            this.split_con_subscription.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.split_con_subscription.Name = "split_con_subscription";
            this.split_con_subscription.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.split_con_subscription.Panel1.Controls.Add(this.b_scl_add);
            this.split_con_subscription.Panel1.Controls.Add(this.b_scl_sub_save);
            this.split_con_subscription.Panel1.Controls.Add(this.b_scl_sub_load);
            this.split_con_subscription.Panel1.Controls.Add(this.btn_save);
            this.split_con_subscription.Panel1.AutoScroll = true;
            this.split_con_subscription.Panel2.Controls.Add(this.split_con_goose_subscr_details);
            this.split_con_subscription.Size = new System.Drawing.Size(1172, 388);
            this.split_con_subscription.SplitterDistance = 36;
            // 
            // tp_subscr
            // 
            this.tp_subscr.Location = new System.Drawing.Point(4, 22);
            this.tp_subscr.Padding = new System.Windows.Forms.Padding(3);
            this.tp_subscr.Name = "tp_subscr";
            this.tp_subscr.Size = new System.Drawing.Size(1178, 394);
            this.tp_subscr.Text = "Подписки из SCL";
            this.tp_subscr.UseVisualStyleBackColor = true;
            this.tp_subscr.Controls.Add(this.split_con_subscription);
            // 
            // b_load_SCL
            // 
            this.b_load_SCL.Location = new System.Drawing.Point(6, 6);
            this.b_load_SCL.Name = "b_load_SCL";
            this.b_load_SCL.Size = new System.Drawing.Size(129, 27);
            this.b_load_SCL.Text = "Открыть SCL-файл";
            this.b_load_SCL.UseVisualStyleBackColor = true;
            this.b_load_SCL.Click += new System.EventHandler(this.b_load_SCL_Click);
            // 
            // b_loadfromxml
            // 
            this.b_loadfromxml.Location = new System.Drawing.Point(141, 6);
            this.b_loadfromxml.Name = "b_loadfromxml";
            this.b_loadfromxml.Size = new System.Drawing.Size(129, 27);
            this.b_loadfromxml.Text = "Загрузить из XML";
            this.b_loadfromxml.UseVisualStyleBackColor = true;
            this.b_loadfromxml.Click += new System.EventHandler(this.b_loadfromxml_Click);
            // 
            // b_save2xml
            // 
            this.b_save2xml.Location = new System.Drawing.Point(276, 6);
            this.b_save2xml.Name = "b_save2xml";
            this.b_save2xml.Size = new System.Drawing.Size(123, 27);
            this.b_save2xml.Text = "Сохранить в XML";
            this.b_save2xml.UseVisualStyleBackColor = true;
            this.b_save2xml.Click += new System.EventHandler(this.b_save2xml_Click);
            // 
            // b_save2pdf
            // 
            this.b_save2pdf.Location = new System.Drawing.Point(405, 6);
            this.b_save2pdf.Name = "b_save2pdf";
            this.b_save2pdf.Size = new System.Drawing.Size(123, 27);
            this.b_save2pdf.Text = "Сохранить в PDF";
            this.b_save2pdf.UseVisualStyleBackColor = true;
            this.b_save2pdf.Click += new System.EventHandler(this.b_save2pdf_Click);
            // 
            // b_loadFromDevice
            // 
            this.b_loadFromDevice.Location = new System.Drawing.Point(534, 6);
            this.b_loadFromDevice.Name = "b_loadFromDevice";
            this.b_loadFromDevice.Size = new System.Drawing.Size(175, 27);
            this.b_loadFromDevice.Text = "Загрузить из устройства";
            this.b_loadFromDevice.UseVisualStyleBackColor = true;
            this.b_loadFromDevice.Click += new System.EventHandler(this.b_loadFromDevice_Click);
            // 
            // b_save_settings
            // 
            this.b_save_settings.Location = new System.Drawing.Point(715, 6);
            this.b_save_settings.Name = "b_save_settings";
            this.b_save_settings.Size = new System.Drawing.Size(162, 27);
            this.b_save_settings.Text = "Записать в устройство";
            this.b_save_settings.UseVisualStyleBackColor = true;
            this.b_save_settings.Click += new System.EventHandler(this.btn_ManualSubsWrite2Dev_Click);
            // 
            // b_clr_subsTable
            // 
            this.b_clr_subsTable.Location = new System.Drawing.Point(883, 6);
            this.b_clr_subsTable.Name = "b_clr_subsTable";
            this.b_clr_subsTable.Size = new System.Drawing.Size(100, 27);
            this.b_clr_subsTable.Text = "Очистить";
            this.b_clr_subsTable.UseVisualStyleBackColor = true;
            this.b_clr_subsTable.Click += new System.EventHandler(this.b_clr_subsTable_Click);
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.AutoScroll = true;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1172, 36);
            this.panel3.Controls.Add(this.b_load_SCL);
            this.panel3.Controls.Add(this.b_loadfromxml);
            this.panel3.Controls.Add(this.b_save2xml);
            this.panel3.Controls.Add(this.b_save2pdf);
            this.panel3.Controls.Add(this.b_loadFromDevice);
            this.panel3.Controls.Add(this.b_save_settings);
            this.panel3.Controls.Add(this.b_clr_subsTable);
            // 
            // subcontrol_manual
            // 
            this.subcontrol_manual.Dock = System.Windows.Forms.DockStyle.Fill;
            this.subcontrol_manual.Location = new System.Drawing.Point(0, 0);
            this.subcontrol_manual.Name = "subcontrol_manual";
            this.subcontrol_manual.Size = new System.Drawing.Size(1172, 352);
            // 
            // tp_manual_subs
            // 
            this.tp_manual_subs.Location = new System.Drawing.Point(4, 22);
            this.tp_manual_subs.Padding = new System.Windows.Forms.Padding(3);
            this.tp_manual_subs.Name = "tp_manual_subs";
            this.tp_manual_subs.Size = new System.Drawing.Size(1178, 394);
            this.tp_manual_subs.Text = "Подписки вручную";
            this.tp_manual_subs.UseVisualStyleBackColor = true;
            this.tp_manual_subs.Controls.Add(this.subcontrol_manual);
            this.tp_manual_subs.Controls.Add(this.panel3);
            // 
            // tc_goose_subsc
            // 
            this.tc_goose_subsc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_goose_subsc.Location = new System.Drawing.Point(0, 0);
            this.tc_goose_subsc.Controls.Add(this.tp_dev_subs);
            this.tc_goose_subsc.Name = "tc_goose_subsc";
            this.tc_goose_subsc.SelectedIndex = 0;
            this.tc_goose_subsc.Size = new System.Drawing.Size(1186, 144);
            // 
            // btn_read_subs
            // 
            this.btn_read_subs.Location = new System.Drawing.Point(6, 6);
            this.btn_read_subs.Name = "btn_read_subs";
            this.btn_read_subs.Size = new System.Drawing.Size(208, 27);
            this.btn_read_subs.Text = "Прочитать состояние подписок";
            this.btn_read_subs.UseVisualStyleBackColor = true;
            this.btn_read_subs.Click += new System.EventHandler(this.btn_read_subs_Click);
            // 
            // grid_subs
            // 
            this.grid_subs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid_subs.Location = new System.Drawing.Point(0, 0);
            this.grid_subs.AllowUserToAddRows = false;
            this.grid_subs.AllowUserToDeleteRows = false;
            this.grid_subs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid_subs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MAC,
            this.goID,
            this.goCBref,
            this.cnfgRev,
            this.appID,
            this.state});
            this.grid_subs.ReadOnly = true;
            this.grid_subs.Name = "grid_subs";
            this.grid_subs.Size = new System.Drawing.Size(1172, 72);
            // 
            // splitContainer9
            // 
            this.splitContainer9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer9.Location = new System.Drawing.Point(0, 0);
            this.splitContainer9.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer9.Name = "splitContainer9";
            this.splitContainer9.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer9.Panel1.Controls.Add(this.btn_read_subs);
            this.splitContainer9.Panel1.AutoScroll = true;
            this.splitContainer9.Panel2.Controls.Add(this.grid_subs);
            this.splitContainer9.Size = new System.Drawing.Size(1172, 112);
            this.splitContainer9.SplitterDistance = 36;
            // 
            // tp_dev_subs
            // 
            this.tp_dev_subs.Location = new System.Drawing.Point(4, 22);
            this.tp_dev_subs.Padding = new System.Windows.Forms.Padding(3);
            this.tp_dev_subs.Name = "tp_dev_subs";
            this.tp_dev_subs.Size = new System.Drawing.Size(1178, 118);
            this.tp_dev_subs.Text = "Подписки в устройстве";
            this.tp_dev_subs.UseVisualStyleBackColor = true;
            this.tp_dev_subs.Controls.Add(this.splitContainer9);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.tabControl_subscriptions);
            this.splitContainer1.Panel2.Controls.Add(this.tc_goose_subsc);
            this.splitContainer1.Size = new System.Drawing.Size(1186, 568);
            this.splitContainer1.SplitterDistance = 420;
            // 
            // tp_goose_sub
            // 
            this.tp_goose_sub.Location = new System.Drawing.Point(4, 22);
            this.tp_goose_sub.Padding = new System.Windows.Forms.Padding(3);
            this.tp_goose_sub.Name = "tp_goose_sub";
            this.tp_goose_sub.Size = new System.Drawing.Size(1192, 574);
            this.tp_goose_sub.Text = "GOOSE-подписки";
            this.tp_goose_sub.UseVisualStyleBackColor = true;
            this.tp_goose_sub.Controls.Add(this.splitContainer1);
            // 
            // btn_get_events_from_dev
            // 
            this.btn_get_events_from_dev.Location = new System.Drawing.Point(8, 20);
            this.btn_get_events_from_dev.Name = "btn_get_events_from_dev";
            this.btn_get_events_from_dev.Size = new System.Drawing.Size(230, 27);
            this.btn_get_events_from_dev.Text = "Прочитать события из устройства";
            this.btn_get_events_from_dev.UseVisualStyleBackColor = true;
            this.btn_get_events_from_dev.Click += new System.EventHandler(this.btn_get_events_from_dev_Click_1);
            // 
            // btn_get_all_events
            // 
            this.btn_get_all_events.Location = new System.Drawing.Point(8, 53);
            this.btn_get_all_events.Name = "btn_get_all_events";
            this.btn_get_all_events.Size = new System.Drawing.Size(230, 27);
            this.btn_get_all_events.Text = "Прочитать все события";
            this.btn_get_all_events.UseVisualStyleBackColor = true;
            this.btn_get_all_events.Click += new System.EventHandler(this.btn_get_all_events_Click);
            // 
            // btn_load_events
            // 
            this.btn_load_events.Location = new System.Drawing.Point(8, 86);
            this.btn_load_events.Name = "btn_load_events";
            this.btn_load_events.Size = new System.Drawing.Size(230, 27);
            this.btn_load_events.Text = "Загрузить события из ZIP";
            this.btn_load_events.UseVisualStyleBackColor = true;
            this.btn_load_events.Click += new System.EventHandler(this.btn_load_events_Click);
            // 
            // b_save_events_xml
            // 
            this.b_save_events_xml.Location = new System.Drawing.Point(8, 119);
            this.b_save_events_xml.Name = "b_save_events_xml";
            this.b_save_events_xml.Size = new System.Drawing.Size(230, 27);
            this.b_save_events_xml.Text = "Сохранить события (ZIP/PDF)";
            this.b_save_events_xml.UseVisualStyleBackColor = true;
            this.b_save_events_xml.Click += new System.EventHandler(this.b_save_events_xml_Click);
            // 
            // b_save_events_pdf
            // 
            this.b_save_events_pdf.Location = new System.Drawing.Point(8, 152);
            this.b_save_events_pdf.Name = "b_save_events_pdf";
            this.b_save_events_pdf.Size = new System.Drawing.Size(230, 27);
            this.b_save_events_pdf.Text = "Сохранить в PDF";
            this.b_save_events_pdf.UseVisualStyleBackColor = true;
            // 
            // b_clear_events_list
            // 
            this.b_clear_events_list.Location = new System.Drawing.Point(8, 185);
            this.b_clear_events_list.Name = "b_clear_events_list";
            this.b_clear_events_list.Size = new System.Drawing.Size(230, 27);
            this.b_clear_events_list.Text = "Очистить список";
            this.b_clear_events_list.UseVisualStyleBackColor = true;
            this.b_clear_events_list.Click += new System.EventHandler(this.b_clear_events_list_Click);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(8, 218);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(230, 27);
            this.button7.Text = "button7";
            this.button7.UseVisualStyleBackColor = true;
            // 
            // gb_events_cntrls
            // 
            this.gb_events_cntrls.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb_events_cntrls.Name = "gb_events_cntrls";
            this.gb_events_cntrls.Size = new System.Drawing.Size(260, 250);
            this.gb_events_cntrls.Text = "События";
            this.gb_events_cntrls.Controls.Add(this.btn_get_events_from_dev);
            this.gb_events_cntrls.Controls.Add(this.btn_get_all_events);
            this.gb_events_cntrls.Controls.Add(this.btn_load_events);
            this.gb_events_cntrls.Controls.Add(this.b_save_events_xml);
            this.gb_events_cntrls.Controls.Add(this.b_save_events_pdf);
            this.gb_events_cntrls.Controls.Add(this.b_clear_events_list);
            this.gb_events_cntrls.Controls.Add(this.button7);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(260, 4);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 20);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(27, 23);
            this.label8.Text = "с:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // date_pckr_event_filters_from
            // 
            this.date_pckr_event_filters_from.Location = new System.Drawing.Point(41, 20);
            this.date_pckr_event_filters_from.Name = "date_pckr_event_filters_from";
            this.date_pckr_event_filters_from.Size = new System.Drawing.Size(180, 20);
            this.date_pckr_event_filters_from.ShowCheckBox = true;
            this.date_pckr_event_filters_from.Checked = false;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 49);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(27, 23);
            this.label9.Text = "по:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // date_pckr_event_filters_to
            // 
            this.date_pckr_event_filters_to.Location = new System.Drawing.Point(41, 49);
            this.date_pckr_event_filters_to.Name = "date_pckr_event_filters_to";
            this.date_pckr_event_filters_to.Size = new System.Drawing.Size(180, 20);
            this.date_pckr_event_filters_to.ShowCheckBox = true;
            this.date_pckr_event_filters_to.Checked = false;
            // 
            // gb_ev_type_time
            // 
            this.gb_ev_type_time.Location = new System.Drawing.Point(8, 20);
            this.gb_ev_type_time.Name = "gb_ev_type_time";
            this.gb_ev_type_time.Size = new System.Drawing.Size(235, 80);
            this.gb_ev_type_time.Text = "По дате";
            this.gb_ev_type_time.Controls.Add(this.label8);
            this.gb_ev_type_time.Controls.Add(this.date_pckr_event_filters_from);
            this.gb_ev_type_time.Controls.Add(this.label9);
            this.gb_ev_type_time.Controls.Add(this.date_pckr_event_filters_to);
            // 
            // cb_filter_timeSynchEvents
            // 
            this.cb_filter_timeSynchEvents.Location = new System.Drawing.Point(8, 106);
            this.cb_filter_timeSynchEvents.Name = "cb_filter_timeSynchEvents";
            this.cb_filter_timeSynchEvents.Size = new System.Drawing.Size(216, 24);
            this.cb_filter_timeSynchEvents.Text = "Скрыть синхронизацию времени";
            this.cb_filter_timeSynchEvents.UseVisualStyleBackColor = true;
            // 
            // gb_ev_filters_type
            // 
            this.gb_ev_filters_type.Location = new System.Drawing.Point(8, 136);
            this.gb_ev_filters_type.Name = "gb_ev_filters_type";
            this.gb_ev_filters_type.Size = new System.Drawing.Size(235, 30);
            this.gb_ev_filters_type.Text = "По типу";
            // 
            // btn_ev_filters_apply
            // 
            this.btn_ev_filters_apply.Location = new System.Drawing.Point(8, 172);
            this.btn_ev_filters_apply.Name = "btn_ev_filters_apply";
            this.btn_ev_filters_apply.Size = new System.Drawing.Size(110, 27);
            this.btn_ev_filters_apply.Text = "Применить";
            this.btn_ev_filters_apply.UseVisualStyleBackColor = true;
            this.btn_ev_filters_apply.Click += new System.EventHandler(this.btn_ev_filters_apply_Click);
            // 
            // btn_ev_filters_cancel
            // 
            this.btn_ev_filters_cancel.Location = new System.Drawing.Point(124, 172);
            this.btn_ev_filters_cancel.Name = "btn_ev_filters_cancel";
            this.btn_ev_filters_cancel.Size = new System.Drawing.Size(110, 27);
            this.btn_ev_filters_cancel.Text = "Отменить";
            this.btn_ev_filters_cancel.UseVisualStyleBackColor = true;
            this.btn_ev_filters_cancel.Click += new System.EventHandler(this.btn_ev_filters_cancel_Click);
            // 
            // gb_event_filters
            // 
            this.gb_event_filters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_event_filters.Location = new System.Drawing.Point(0, 0);
            this.gb_event_filters.Name = "gb_event_filters";
            this.gb_event_filters.Size = new System.Drawing.Size(260, 314);
            this.gb_event_filters.Text = "Фильтры";
            this.gb_event_filters.Controls.Add(this.gb_ev_type_time);
            this.gb_event_filters.Controls.Add(this.cb_filter_timeSynchEvents);
            this.gb_event_filters.Controls.Add(this.gb_ev_filters_type);
            this.gb_event_filters.Controls.Add(this.btn_ev_filters_apply);
            this.gb_event_filters.Controls.Add(this.btn_ev_filters_cancel);
            // 
            // lv_events
            // 
            this.lv_events.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_events.Location = new System.Drawing.Point(0, 0);
            this.lv_events.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.col_event_num,
            this.col_event_time,
            this.col_event_param,
            this.col_event_addr,
            this.col_event_type});
            this.lv_events.FullRowSelect = true;
            this.lv_events.GridLines = true;
            this.lv_events.HideSelection = false;
            this.lv_events.View = System.Windows.Forms.View.Details;
            this.lv_events.Name = "lv_events";
            this.lv_events.Size = new System.Drawing.Size(916, 549);
            this.lv_events.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lv_events_ColumnClick);
            // 
            // gb_events_list
            // 
            this.gb_events_list.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_events_list.Location = new System.Drawing.Point(0, 0);
            this.gb_events_list.Name = "gb_events_list";
            this.gb_events_list.Size = new System.Drawing.Size(922, 568);
            this.gb_events_list.Text = "Журнал событий";
            this.gb_events_list.Controls.Add(this.lv_events);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.gb_event_filters);
            this.splitContainer2.Panel1.Controls.Add(this.splitter1);
            this.splitContainer2.Panel1.Controls.Add(this.gb_events_cntrls);
            this.splitContainer2.Panel2.Controls.Add(this.gb_events_list);
            this.splitContainer2.Size = new System.Drawing.Size(1186, 568);
            this.splitContainer2.SplitterDistance = 260;
            // 
            // tp_events
            // 
            this.tp_events.Location = new System.Drawing.Point(4, 22);
            this.tp_events.Padding = new System.Windows.Forms.Padding(3);
            this.tp_events.Name = "tp_events";
            this.tp_events.Size = new System.Drawing.Size(1192, 574);
            this.tp_events.Text = "События";
            this.tp_events.UseVisualStyleBackColor = true;
            this.tp_events.Controls.Add(this.splitContainer2);
            // 
            // btn_load_firmware
            // 
            this.btn_load_firmware.Location = new System.Drawing.Point(6, 6);
            this.btn_load_firmware.Name = "btn_load_firmware";
            this.btn_load_firmware.Size = new System.Drawing.Size(240, 27);
            this.btn_load_firmware.Text = "Загрузить файл ВПО";
            this.btn_load_firmware.UseVisualStyleBackColor = true;
            this.btn_load_firmware.Click += new System.EventHandler(this.btn_load_firmware_Click);
            // 
            // btn_fw_header_read
            // 
            this.btn_fw_header_read.Location = new System.Drawing.Point(6, 39);
            this.btn_fw_header_read.Name = "btn_fw_header_read";
            this.btn_fw_header_read.Size = new System.Drawing.Size(240, 27);
            this.btn_fw_header_read.Text = "Прочитать заголовок ВПО";
            this.btn_fw_header_read.UseVisualStyleBackColor = true;
            this.btn_fw_header_read.Click += new System.EventHandler(this.btn_fw_header_read_Click);
            // 
            // dbg_one_button_fw
            // 
            this.dbg_one_button_fw.Location = new System.Drawing.Point(6, 72);
            this.dbg_one_button_fw.Name = "dbg_one_button_fw";
            this.dbg_one_button_fw.Size = new System.Drawing.Size(240, 27);
            this.dbg_one_button_fw.Text = "Обновить ВПО";
            this.dbg_one_button_fw.UseVisualStyleBackColor = true;
            this.dbg_one_button_fw.Click += new System.EventHandler(this.dbg_one_button_fw_Click);
            // 
            // btn_fw_app_cmplt
            // 
            this.btn_fw_app_cmplt.Location = new System.Drawing.Point(6, 105);
            this.btn_fw_app_cmplt.Name = "btn_fw_app_cmplt";
            this.btn_fw_app_cmplt.Size = new System.Drawing.Size(240, 27);
            this.btn_fw_app_cmplt.Text = "Запустить обновлённое ВПО";
            this.btn_fw_app_cmplt.UseVisualStyleBackColor = true;
            this.btn_fw_app_cmplt.Click += new System.EventHandler(this.btn_fw_app_cmplt_Click);
            // 
            // btn_fw_app_startBootloader
            // 
            this.btn_fw_app_startBootloader.Location = new System.Drawing.Point(6, 138);
            this.btn_fw_app_startBootloader.Name = "btn_fw_app_startBootloader";
            this.btn_fw_app_startBootloader.Size = new System.Drawing.Size(240, 27);
            this.btn_fw_app_startBootloader.Text = "Перейти в режим загрузчика";
            this.btn_fw_app_startBootloader.UseVisualStyleBackColor = true;
            this.btn_fw_app_startBootloader.Click += new System.EventHandler(this.btn_fw_app_startBootloader_Click);
            // 
            // cb_manual_bootload
            // 
            this.cb_manual_bootload.Location = new System.Drawing.Point(6, 171);
            this.cb_manual_bootload.Name = "cb_manual_bootload";
            this.cb_manual_bootload.Size = new System.Drawing.Size(210, 24);
            this.cb_manual_bootload.Text = "Ручное управление загрузкой";
            this.cb_manual_bootload.UseVisualStyleBackColor = true;
            this.cb_manual_bootload.CheckedChanged += new System.EventHandler(this.cb_manual_bootload_CheckedChanged);
            // 
            // btn_fw_header_erase
            // 
            this.btn_fw_header_erase.Location = new System.Drawing.Point(6, 201);
            this.btn_fw_header_erase.Name = "btn_fw_header_erase";
            this.btn_fw_header_erase.Size = new System.Drawing.Size(240, 27);
            this.btn_fw_header_erase.Text = "Стереть ВПО";
            this.btn_fw_header_erase.UseVisualStyleBackColor = true;
            this.btn_fw_header_erase.Click += new System.EventHandler(this.btn_fw_header_erase_Click);
            // 
            // btn_fw_header_write
            // 
            this.btn_fw_header_write.Location = new System.Drawing.Point(6, 234);
            this.btn_fw_header_write.Name = "btn_fw_header_write";
            this.btn_fw_header_write.Size = new System.Drawing.Size(240, 27);
            this.btn_fw_header_write.Text = "Записать заголовок";
            this.btn_fw_header_write.UseVisualStyleBackColor = true;
            // 
            // btn_fw_app_write
            // 
            this.btn_fw_app_write.Location = new System.Drawing.Point(6, 267);
            this.btn_fw_app_write.Name = "btn_fw_app_write";
            this.btn_fw_app_write.Size = new System.Drawing.Size(240, 27);
            this.btn_fw_app_write.Text = "Записать приложение";
            this.btn_fw_app_write.UseVisualStyleBackColor = true;
            // 
            // btn_fw_app_verify
            // 
            this.btn_fw_app_verify.Location = new System.Drawing.Point(6, 300);
            this.btn_fw_app_verify.Name = "btn_fw_app_verify";
            this.btn_fw_app_verify.Size = new System.Drawing.Size(240, 27);
            this.btn_fw_app_verify.Text = "Проверить ВПО";
            this.btn_fw_app_verify.UseVisualStyleBackColor = true;
            this.btn_fw_app_verify.Click += new System.EventHandler(this.btn_fw_app_verify_Click);
            // 
            // btn_fw_app_verify_by_string
            // 
            this.btn_fw_app_verify_by_string.Location = new System.Drawing.Point(6, 333);
            this.btn_fw_app_verify_by_string.Name = "btn_fw_app_verify_by_string";
            this.btn_fw_app_verify_by_string.Size = new System.Drawing.Size(240, 27);
            this.btn_fw_app_verify_by_string.Text = "Проверить ВПО по строке";
            this.btn_fw_app_verify_by_string.UseVisualStyleBackColor = true;
            this.btn_fw_app_verify_by_string.Click += new System.EventHandler(this.btn_fw_app_verify_by_string_Click);
            // 
            // cb_fw_upd_addr_select
            // 
            this.cb_fw_upd_addr_select.Location = new System.Drawing.Point(6, 366);
            this.cb_fw_upd_addr_select.Name = "cb_fw_upd_addr_select";
            this.cb_fw_upd_addr_select.Size = new System.Drawing.Size(190, 24);
            this.cb_fw_upd_addr_select.Text = "Использовать адрес блока";
            this.cb_fw_upd_addr_select.UseVisualStyleBackColor = true;
            // 
            // label_bootloader_block_addr
            // 
            this.label_bootloader_block_addr.Location = new System.Drawing.Point(6, 396);
            this.label_bootloader_block_addr.Name = "label_bootloader_block_addr";
            this.label_bootloader_block_addr.Size = new System.Drawing.Size(87, 23);
            this.label_bootloader_block_addr.Text = "Адрес блока:";
            this.label_bootloader_block_addr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tb_fw_upd_dev_addr
            // 
            this.tb_fw_upd_dev_addr.Location = new System.Drawing.Point(99, 396);
            this.tb_fw_upd_dev_addr.Name = "tb_fw_upd_dev_addr";
            this.tb_fw_upd_dev_addr.Size = new System.Drawing.Size(80, 20);
            // 
            // tc_hex_files
            // 
            this.tc_hex_files.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_hex_files.Location = new System.Drawing.Point(0, 0);
            this.tc_hex_files.Name = "tc_hex_files";
            this.tc_hex_files.Size = new System.Drawing.Size(912, 230);
            // 
            // lv_fw_header_1
            // 
            this.lv_fw_header_1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_fw_header_1.Location = new System.Drawing.Point(0, 0);
            this.lv_fw_header_1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.lv_fw_header_1.FullRowSelect = true;
            this.lv_fw_header_1.GridLines = true;
            this.lv_fw_header_1.HideSelection = false;
            this.lv_fw_header_1.View = System.Windows.Forms.View.Details;
            this.lv_fw_header_1.Name = "lv_fw_header_1";
            this.lv_fw_header_1.Size = new System.Drawing.Size(474, 315);
            // 
            // groupBox2
            // 
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(480, 334);
            this.groupBox2.Text = "Заголовок ВПО 1";
            this.groupBox2.Controls.Add(this.lv_fw_header_1);
            // 
            // lv_fw_header_2
            // 
            this.lv_fw_header_2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_fw_header_2.Location = new System.Drawing.Point(0, 0);
            this.lv_fw_header_2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6});
            this.lv_fw_header_2.FullRowSelect = true;
            this.lv_fw_header_2.GridLines = true;
            this.lv_fw_header_2.HideSelection = false;
            this.lv_fw_header_2.View = System.Windows.Forms.View.Details;
            this.lv_fw_header_2.Name = "lv_fw_header_2";
            this.lv_fw_header_2.Size = new System.Drawing.Size(422, 315);
            // 
            // groupBox3
            // 
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(0, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(428, 334);
            this.groupBox3.Text = "Заголовок ВПО 2";
            this.groupBox3.Controls.Add(this.lv_fw_header_2);
            // 
            // splitContainer8
            // 
            this.splitContainer8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer8.Location = new System.Drawing.Point(0, 0);
            this.splitContainer8.Name = "splitContainer8";
            this.splitContainer8.Panel1.Controls.Add(this.groupBox2);
            this.splitContainer8.Panel2.Controls.Add(this.groupBox3);
            this.splitContainer8.Size = new System.Drawing.Size(912, 334);
            this.splitContainer8.SplitterDistance = 480;
            // 
            // splitContainer7
            // 
            this.splitContainer7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer7.Location = new System.Drawing.Point(0, 0);
            this.splitContainer7.Name = "splitContainer7";
            this.splitContainer7.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer7.Panel1.Controls.Add(this.tc_hex_files);
            this.splitContainer7.Panel2.Controls.Add(this.splitContainer8);
            this.splitContainer7.Size = new System.Drawing.Size(912, 568);
            this.splitContainer7.SplitterDistance = 230;
            // 
            // sc_fw_update
            // 
            this.sc_fw_update.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_fw_update.Location = new System.Drawing.Point(0, 0);
            this.sc_fw_update.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sc_fw_update.Name = "sc_fw_update";
            this.sc_fw_update.Panel1.Controls.Add(this.btn_load_firmware);
            this.sc_fw_update.Panel1.Controls.Add(this.btn_fw_header_read);
            this.sc_fw_update.Panel1.Controls.Add(this.dbg_one_button_fw);
            this.sc_fw_update.Panel1.Controls.Add(this.btn_fw_app_cmplt);
            this.sc_fw_update.Panel1.Controls.Add(this.btn_fw_app_startBootloader);
            this.sc_fw_update.Panel1.Controls.Add(this.cb_manual_bootload);
            this.sc_fw_update.Panel1.Controls.Add(this.btn_fw_header_erase);
            this.sc_fw_update.Panel1.Controls.Add(this.btn_fw_header_write);
            this.sc_fw_update.Panel1.Controls.Add(this.btn_fw_app_write);
            this.sc_fw_update.Panel1.Controls.Add(this.btn_fw_app_verify);
            this.sc_fw_update.Panel1.Controls.Add(this.btn_fw_app_verify_by_string);
            this.sc_fw_update.Panel1.Controls.Add(this.cb_fw_upd_addr_select);
            this.sc_fw_update.Panel1.Controls.Add(this.label_bootloader_block_addr);
            this.sc_fw_update.Panel1.Controls.Add(this.tb_fw_upd_dev_addr);
            this.sc_fw_update.Panel1.AutoScroll = true;
            this.sc_fw_update.Panel2.Controls.Add(this.splitContainer7);
            this.sc_fw_update.Size = new System.Drawing.Size(1186, 568);
            this.sc_fw_update.SplitterDistance = 270;
            // 
            // tp_update_fw
            // 
            this.tp_update_fw.Location = new System.Drawing.Point(4, 22);
            this.tp_update_fw.Padding = new System.Windows.Forms.Padding(3);
            this.tp_update_fw.Name = "tp_update_fw";
            this.tp_update_fw.Size = new System.Drawing.Size(1192, 574);
            this.tp_update_fw.Text = "Обновление ВПО";
            this.tp_update_fw.UseVisualStyleBackColor = true;
            this.tp_update_fw.Controls.Add(this.sc_fw_update);
            // 
            // button_getFileList
            // 
            this.button_getFileList.Location = new System.Drawing.Point(6, 6);
            this.button_getFileList.Name = "button_getFileList";
            this.button_getFileList.Size = new System.Drawing.Size(169, 27);
            this.button_getFileList.Text = "Получить список файлов";
            this.button_getFileList.UseVisualStyleBackColor = true;
            this.button_getFileList.Click += new System.EventHandler(this.button_getFileList_Click);
            // 
            // lv_fileInfo
            // 
            this.lv_fileInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_fileInfo.Location = new System.Drawing.Point(0, 0);
            this.lv_fileInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader24,
            this.ch_FileName,
            this.ch_fileSize,
            this.ch_status});
            this.lv_fileInfo.FullRowSelect = true;
            this.lv_fileInfo.GridLines = true;
            this.lv_fileInfo.HideSelection = false;
            this.lv_fileInfo.View = System.Windows.Forms.View.Details;
            this.lv_fileInfo.Name = "lv_fileInfo";
            this.lv_fileInfo.Size = new System.Drawing.Size(1186, 528);
            this.lv_fileInfo.ContextMenuStrip = this.fileservice_menuStrip;
            this.lv_fileInfo.MultiSelect = false;
            // 
            // splitContainer19
            // 
            this.splitContainer19.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer19.Location = new System.Drawing.Point(0, 0);
            this.splitContainer19.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer19.Name = "splitContainer19";
            this.splitContainer19.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer19.Panel1.Controls.Add(this.button_getFileList);
            this.splitContainer19.Panel1.AutoScroll = true;
            this.splitContainer19.Panel2.Controls.Add(this.lv_fileInfo);
            this.splitContainer19.Size = new System.Drawing.Size(1186, 568);
            this.splitContainer19.SplitterDistance = 36;
            // 
            // tp_files
            // 
            this.tp_files.Location = new System.Drawing.Point(4, 22);
            this.tp_files.Padding = new System.Windows.Forms.Padding(3);
            this.tp_files.Name = "tp_files";
            this.tp_files.Size = new System.Drawing.Size(1192, 574);
            this.tp_files.Text = "Файлы устройства";
            this.tp_files.UseVisualStyleBackColor = true;
            this.tp_files.Controls.Add(this.splitContainer19);
            // 
            // b_saveSubSnapshot
            // 
            this.b_saveSubSnapshot.Location = new System.Drawing.Point(8, 20);
            this.b_saveSubSnapshot.Name = "b_saveSubSnapshot";
            this.b_saveSubSnapshot.Size = new System.Drawing.Size(220, 27);
            this.b_saveSubSnapshot.Text = "Сохранить снимок подписок";
            this.b_saveSubSnapshot.UseVisualStyleBackColor = true;
            this.b_saveSubSnapshot.Click += new System.EventHandler(this.b_saveSubSnapshot_Click);
            // 
            // label53
            // 
            this.label53.Location = new System.Drawing.Point(8, 53);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(100, 23);
            this.label53.Text = "Старый снимок:";
            this.label53.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxb_selectOldSubPath
            // 
            this.textBoxb_selectOldSubPath.Location = new System.Drawing.Point(114, 53);
            this.textBoxb_selectOldSubPath.Name = "textBoxb_selectOldSubPath";
            this.textBoxb_selectOldSubPath.Size = new System.Drawing.Size(380, 20);
            // 
            // b_selectOldSubPath
            // 
            this.b_selectOldSubPath.Location = new System.Drawing.Point(500, 53);
            this.b_selectOldSubPath.Name = "b_selectOldSubPath";
            this.b_selectOldSubPath.Size = new System.Drawing.Size(30, 23);
            this.b_selectOldSubPath.Text = "...";
            this.b_selectOldSubPath.UseVisualStyleBackColor = true;
            this.b_selectOldSubPath.Click += new System.EventHandler(this.b_selectOldSubPath_Click);
            // 
            // label70
            // 
            this.label70.Location = new System.Drawing.Point(8, 82);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(100, 23);
            this.label70.Text = "Новый снимок:";
            this.label70.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxb_selectNewSubPath
            // 
            this.textBoxb_selectNewSubPath.Location = new System.Drawing.Point(114, 82);
            this.textBoxb_selectNewSubPath.Name = "textBoxb_selectNewSubPath";
            this.textBoxb_selectNewSubPath.Size = new System.Drawing.Size(380, 20);
            // 
            // b_selectNewSubPath
            // 
            this.b_selectNewSubPath.Location = new System.Drawing.Point(500, 82);
            this.b_selectNewSubPath.Name = "b_selectNewSubPath";
            this.b_selectNewSubPath.Size = new System.Drawing.Size(30, 23);
            this.b_selectNewSubPath.Text = "...";
            this.b_selectNewSubPath.UseVisualStyleBackColor = true;
            this.b_selectNewSubPath.Click += new System.EventHandler(this.b_selectNewSubPath_Click);
            // 
            // b_check_SubscriptionFiles
            // 
            this.b_check_SubscriptionFiles.Location = new System.Drawing.Point(8, 111);
            this.b_check_SubscriptionFiles.Name = "b_check_SubscriptionFiles";
            this.b_check_SubscriptionFiles.Size = new System.Drawing.Size(220, 27);
            this.b_check_SubscriptionFiles.Text = "Сравнить снимки";
            this.b_check_SubscriptionFiles.UseVisualStyleBackColor = true;
            this.b_check_SubscriptionFiles.Click += new System.EventHandler(this.b_check_SubscriptionFiles_Click);
            // 
            // textBox_subsCheckingResult
            // 
            this.textBox_subsCheckingResult.Location = new System.Drawing.Point(8, 144);
            this.textBox_subsCheckingResult.Name = "textBox_subsCheckingResult";
            this.textBox_subsCheckingResult.Size = new System.Drawing.Size(580, 250);
            this.textBox_subsCheckingResult.Multiline = true;
            this.textBox_subsCheckingResult.ReadOnly = true;
            this.textBox_subsCheckingResult.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            // 
            // groupBox34
            // 
            this.groupBox34.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox34.Location = new System.Drawing.Point(0, 0);
            this.groupBox34.Name = "groupBox34";
            this.groupBox34.Size = new System.Drawing.Size(620, 568);
            this.groupBox34.Text = "Снимки GOOSE-подписок";
            this.groupBox34.Controls.Add(this.b_saveSubSnapshot);
            this.groupBox34.Controls.Add(this.label53);
            this.groupBox34.Controls.Add(this.textBoxb_selectOldSubPath);
            this.groupBox34.Controls.Add(this.b_selectOldSubPath);
            this.groupBox34.Controls.Add(this.label70);
            this.groupBox34.Controls.Add(this.textBoxb_selectNewSubPath);
            this.groupBox34.Controls.Add(this.b_selectNewSubPath);
            this.groupBox34.Controls.Add(this.b_check_SubscriptionFiles);
            this.groupBox34.Controls.Add(this.textBox_subsCheckingResult);
            // 
            // b_savePubSnapshot
            // 
            this.b_savePubSnapshot.Location = new System.Drawing.Point(8, 20);
            this.b_savePubSnapshot.Name = "b_savePubSnapshot";
            this.b_savePubSnapshot.Size = new System.Drawing.Size(220, 27);
            this.b_savePubSnapshot.Text = "Сохранить снимок публикаций";
            this.b_savePubSnapshot.UseVisualStyleBackColor = true;
            this.b_savePubSnapshot.Click += new System.EventHandler(this.b_savePubSnapshot_Click);
            // 
            // label76
            // 
            this.label76.Location = new System.Drawing.Point(8, 53);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(100, 23);
            this.label76.Text = "Старый снимок:";
            this.label76.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxb_selectOldPubPath
            // 
            this.textBoxb_selectOldPubPath.Location = new System.Drawing.Point(114, 53);
            this.textBoxb_selectOldPubPath.Name = "textBoxb_selectOldPubPath";
            this.textBoxb_selectOldPubPath.Size = new System.Drawing.Size(380, 20);
            // 
            // b_selectOldPubPath
            // 
            this.b_selectOldPubPath.Location = new System.Drawing.Point(500, 53);
            this.b_selectOldPubPath.Name = "b_selectOldPubPath";
            this.b_selectOldPubPath.Size = new System.Drawing.Size(30, 23);
            this.b_selectOldPubPath.Text = "...";
            this.b_selectOldPubPath.UseVisualStyleBackColor = true;
            this.b_selectOldPubPath.Click += new System.EventHandler(this.b_selectOldPubPath_Click);
            // 
            // label74
            // 
            this.label74.Location = new System.Drawing.Point(8, 82);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(100, 23);
            this.label74.Text = "Новый снимок:";
            this.label74.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxb_selectNewPubPath
            // 
            this.textBoxb_selectNewPubPath.Location = new System.Drawing.Point(114, 82);
            this.textBoxb_selectNewPubPath.Name = "textBoxb_selectNewPubPath";
            this.textBoxb_selectNewPubPath.Size = new System.Drawing.Size(380, 20);
            // 
            // b_selectNewPubPath
            // 
            this.b_selectNewPubPath.Location = new System.Drawing.Point(500, 82);
            this.b_selectNewPubPath.Name = "b_selectNewPubPath";
            this.b_selectNewPubPath.Size = new System.Drawing.Size(30, 23);
            this.b_selectNewPubPath.Text = "...";
            this.b_selectNewPubPath.UseVisualStyleBackColor = true;
            this.b_selectNewPubPath.Click += new System.EventHandler(this.b_selectNewPubPath_Click);
            // 
            // b_check_PublisherFiles
            // 
            this.b_check_PublisherFiles.Location = new System.Drawing.Point(8, 111);
            this.b_check_PublisherFiles.Name = "b_check_PublisherFiles";
            this.b_check_PublisherFiles.Size = new System.Drawing.Size(220, 27);
            this.b_check_PublisherFiles.Text = "Сравнить снимки";
            this.b_check_PublisherFiles.UseVisualStyleBackColor = true;
            this.b_check_PublisherFiles.Click += new System.EventHandler(this.b_check_PublisherFiles_Click);
            // 
            // textBox_gcbsCheckingResult
            // 
            this.textBox_gcbsCheckingResult.Location = new System.Drawing.Point(8, 144);
            this.textBox_gcbsCheckingResult.Name = "textBox_gcbsCheckingResult";
            this.textBox_gcbsCheckingResult.Size = new System.Drawing.Size(580, 200);
            this.textBox_gcbsCheckingResult.Multiline = true;
            this.textBox_gcbsCheckingResult.ReadOnly = true;
            this.textBox_gcbsCheckingResult.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            // 
            // label72
            // 
            this.label72.Location = new System.Drawing.Point(8, 350);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(100, 23);
            this.label72.Text = "Файл pcap:";
            this.label72.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBox_pcapPath
            // 
            this.textBox_pcapPath.Location = new System.Drawing.Point(114, 350);
            this.textBox_pcapPath.Name = "textBox_pcapPath";
            this.textBox_pcapPath.Size = new System.Drawing.Size(380, 20);
            // 
            // button_selectPcapPath
            // 
            this.button_selectPcapPath.Location = new System.Drawing.Point(500, 350);
            this.button_selectPcapPath.Name = "button_selectPcapPath";
            this.button_selectPcapPath.Size = new System.Drawing.Size(30, 23);
            this.button_selectPcapPath.Text = "...";
            this.button_selectPcapPath.UseVisualStyleBackColor = true;
            // 
            // button_CheckPcap
            // 
            this.button_CheckPcap.Location = new System.Drawing.Point(8, 379);
            this.button_CheckPcap.Name = "button_CheckPcap";
            this.button_CheckPcap.Size = new System.Drawing.Size(116, 27);
            this.button_CheckPcap.Text = "Проверить pcap";
            this.button_CheckPcap.UseVisualStyleBackColor = true;
            // 
            // label77
            // 
            this.label77.Location = new System.Drawing.Point(8, 412);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(20, 23);
            this.label77.Text = "";
            this.label77.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox35
            // 
            this.groupBox35.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox35.Location = new System.Drawing.Point(0, 0);
            this.groupBox35.Name = "groupBox35";
            this.groupBox35.Size = new System.Drawing.Size(562, 568);
            this.groupBox35.Text = "Снимки GOOSE-публикаций";
            this.groupBox35.Controls.Add(this.b_savePubSnapshot);
            this.groupBox35.Controls.Add(this.label76);
            this.groupBox35.Controls.Add(this.textBoxb_selectOldPubPath);
            this.groupBox35.Controls.Add(this.b_selectOldPubPath);
            this.groupBox35.Controls.Add(this.label74);
            this.groupBox35.Controls.Add(this.textBoxb_selectNewPubPath);
            this.groupBox35.Controls.Add(this.b_selectNewPubPath);
            this.groupBox35.Controls.Add(this.b_check_PublisherFiles);
            this.groupBox35.Controls.Add(this.textBox_gcbsCheckingResult);
            this.groupBox35.Controls.Add(this.label72);
            this.groupBox35.Controls.Add(this.textBox_pcapPath);
            this.groupBox35.Controls.Add(this.button_selectPcapPath);
            this.groupBox35.Controls.Add(this.button_CheckPcap);
            this.groupBox35.Controls.Add(this.label77);
            // 
            // splitContainer15
            // 
            this.splitContainer15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer15.Location = new System.Drawing.Point(0, 0);
            this.splitContainer15.Name = "splitContainer15";
            this.splitContainer15.Panel1.Controls.Add(this.groupBox34);
            this.splitContainer15.Panel2.Controls.Add(this.groupBox35);
            this.splitContainer15.Size = new System.Drawing.Size(1186, 568);
            this.splitContainer15.SplitterDistance = 620;
            // 
            // tp_extensions
            // 
            this.tp_extensions.Location = new System.Drawing.Point(4, 22);
            this.tp_extensions.Padding = new System.Windows.Forms.Padding(3);
            this.tp_extensions.Name = "tp_extensions";
            this.tp_extensions.Size = new System.Drawing.Size(1192, 574);
            this.tp_extensions.Text = "Снимки подписок и публикаций";
            this.tp_extensions.UseVisualStyleBackColor = true;
            this.tp_extensions.Controls.Add(this.splitContainer15);
            // 
            // tabControl2
            // 
            this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl2.Location = new System.Drawing.Point(0, 0);
            this.tabControl2.Controls.Add(this.tp_monitor_subs);
            this.tabControl2.Controls.Add(this.tp_monitor_mcu_comm);
            this.tabControl2.Controls.Add(this.tp_monitor_time_synch);
            this.tabControl2.Controls.Add(this.tp_monitor_bkd_state);
            this.tabControl2.Controls.Add(this.tp_monitor_mcu_link);
            this.tabControl2.Controls.Add(this.tp_monitor_extInterfaces);
            this.tabControl2.Controls.Add(this.tp_monitor_log);
            this.tabControl2.Controls.Add(this.tabPage4);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(1186, 568);
            // 
            // b_monitor_upd
            // 
            this.b_monitor_upd.Dock = System.Windows.Forms.DockStyle.Top;
            this.b_monitor_upd.Name = "b_monitor_upd";
            this.b_monitor_upd.Size = new System.Drawing.Size(694, 27);
            this.b_monitor_upd.Text = "Обновить";
            this.b_monitor_upd.UseVisualStyleBackColor = true;
            // 
            // lv_monitor_goose_sub
            // 
            this.lv_monitor_goose_sub.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_monitor_goose_sub.Location = new System.Drawing.Point(0, 0);
            this.lv_monitor_goose_sub.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lv_monitor_goose_sub.FullRowSelect = true;
            this.lv_monitor_goose_sub.GridLines = true;
            this.lv_monitor_goose_sub.HideSelection = false;
            this.lv_monitor_goose_sub.View = System.Windows.Forms.View.Details;
            this.lv_monitor_goose_sub.Name = "lv_monitor_goose_sub";
            this.lv_monitor_goose_sub.Size = new System.Drawing.Size(694, 490);
            // 
            // gp_monitor_goose_sub
            // 
            this.gp_monitor_goose_sub.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gp_monitor_goose_sub.Location = new System.Drawing.Point(0, 0);
            this.gp_monitor_goose_sub.Name = "gp_monitor_goose_sub";
            this.gp_monitor_goose_sub.Size = new System.Drawing.Size(700, 536);
            this.gp_monitor_goose_sub.Text = "Состояние GOOSE-подписок";
            this.gp_monitor_goose_sub.Controls.Add(this.lv_monitor_goose_sub);
            this.gp_monitor_goose_sub.Controls.Add(this.b_monitor_upd);
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(468, 536);
            // 
            // splitContainer24
            // 
            this.splitContainer24.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer24.Location = new System.Drawing.Point(0, 0);
            this.splitContainer24.Name = "splitContainer24";
            this.splitContainer24.Panel1.Controls.Add(this.gp_monitor_goose_sub);
            this.splitContainer24.Panel2.Controls.Add(this.panel7);
            this.splitContainer24.Size = new System.Drawing.Size(1172, 536);
            this.splitContainer24.SplitterDistance = 700;
            // 
            // tp_monitor_subs
            // 
            this.tp_monitor_subs.Location = new System.Drawing.Point(4, 22);
            this.tp_monitor_subs.Padding = new System.Windows.Forms.Padding(3);
            this.tp_monitor_subs.Name = "tp_monitor_subs";
            this.tp_monitor_subs.Size = new System.Drawing.Size(1178, 542);
            this.tp_monitor_subs.Text = "GOOSE-подписки";
            this.tp_monitor_subs.UseVisualStyleBackColor = true;
            this.tp_monitor_subs.Controls.Add(this.splitContainer24);
            // 
            // lv_mcu_comm_exchange_state
            // 
            this.lv_mcu_comm_exchange_state.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_mcu_comm_exchange_state.Location = new System.Drawing.Point(0, 0);
            this.lv_mcu_comm_exchange_state.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_monitor_mcu_Comm_valueName,
            this.ch_monitor_mcu_Comm_value});
            this.lv_mcu_comm_exchange_state.FullRowSelect = true;
            this.lv_mcu_comm_exchange_state.GridLines = true;
            this.lv_mcu_comm_exchange_state.HideSelection = false;
            this.lv_mcu_comm_exchange_state.View = System.Windows.Forms.View.Details;
            this.lv_mcu_comm_exchange_state.Name = "lv_mcu_comm_exchange_state";
            this.lv_mcu_comm_exchange_state.Size = new System.Drawing.Size(1166, 487);
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(6, 6);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(20, 23);
            this.label45.Text = "";
            this.label45.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(32, 6);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(20, 23);
            this.label46.Text = "";
            this.label46.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label47
            // 
            this.label47.Location = new System.Drawing.Point(58, 6);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(20, 23);
            this.label47.Text = "";
            this.label47.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel13
            // 
            this.panel13.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel13.AutoScroll = true;
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(1166, 30);
            this.panel13.Controls.Add(this.label45);
            this.panel13.Controls.Add(this.label46);
            this.panel13.Controls.Add(this.label47);
            // 
            // gb_mcu_comm_state
            // 
            this.gb_mcu_comm_state.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_mcu_comm_state.Location = new System.Drawing.Point(0, 0);
            this.gb_mcu_comm_state.Name = "gb_mcu_comm_state";
            this.gb_mcu_comm_state.Size = new System.Drawing.Size(1172, 536);
            this.gb_mcu_comm_state.Text = "Состояние обмена с МК";
            this.gb_mcu_comm_state.Controls.Add(this.lv_mcu_comm_exchange_state);
            this.gb_mcu_comm_state.Controls.Add(this.panel13);
            // 
            // tp_monitor_mcu_comm
            // 
            this.tp_monitor_mcu_comm.Location = new System.Drawing.Point(4, 22);
            this.tp_monitor_mcu_comm.Padding = new System.Windows.Forms.Padding(3);
            this.tp_monitor_mcu_comm.Name = "tp_monitor_mcu_comm";
            this.tp_monitor_mcu_comm.Size = new System.Drawing.Size(1178, 542);
            this.tp_monitor_mcu_comm.Text = "Обмен с МК";
            this.tp_monitor_mcu_comm.UseVisualStyleBackColor = true;
            this.tp_monitor_mcu_comm.Controls.Add(this.gb_mcu_comm_state);
            // 
            // lv_timeSource
            // 
            this.lv_timeSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_timeSource.Location = new System.Drawing.Point(0, 0);
            this.lv_timeSource.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_timeSourceName,
            this.columnHeader_timeSourceAvailable,
            this.columnHeader_timeSourceFinded,
            this.columnHeader_timeSourceMaster});
            this.lv_timeSource.FullRowSelect = true;
            this.lv_timeSource.GridLines = true;
            this.lv_timeSource.HideSelection = false;
            this.lv_timeSource.View = System.Windows.Forms.View.Details;
            this.lv_timeSource.Name = "lv_timeSource";
            this.lv_timeSource.Size = new System.Drawing.Size(1172, 536);
            // 
            // tp_monitor_time_synch
            // 
            this.tp_monitor_time_synch.Location = new System.Drawing.Point(4, 22);
            this.tp_monitor_time_synch.Padding = new System.Windows.Forms.Padding(3);
            this.tp_monitor_time_synch.Name = "tp_monitor_time_synch";
            this.tp_monitor_time_synch.Size = new System.Drawing.Size(1178, 542);
            this.tp_monitor_time_synch.Text = "Синхронизация времени";
            this.tp_monitor_time_synch.UseVisualStyleBackColor = true;
            this.tp_monitor_time_synch.Controls.Add(this.lv_timeSource);
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(694, 30);
            // 
            // listView1
            // 
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(694, 487);
            // 
            // gp_ConnectionController_link_state
            // 
            this.gp_ConnectionController_link_state.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gp_ConnectionController_link_state.Location = new System.Drawing.Point(0, 0);
            this.gp_ConnectionController_link_state.Name = "gp_ConnectionController_link_state";
            this.gp_ConnectionController_link_state.Size = new System.Drawing.Size(700, 536);
            this.gp_ConnectionController_link_state.Text = "Состояние связи";
            this.gp_ConnectionController_link_state.Controls.Add(this.listView1);
            this.gp_ConnectionController_link_state.Controls.Add(this.panel5);
            // 
            // panel_master60870
            // 
            this.panel_master60870.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_master60870.Location = new System.Drawing.Point(0, 0);
            this.panel_master60870.Name = "panel_master60870";
            this.panel_master60870.Size = new System.Drawing.Size(468, 536);
            // 
            // splitContainer23
            // 
            this.splitContainer23.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer23.Location = new System.Drawing.Point(0, 0);
            this.splitContainer23.Name = "splitContainer23";
            this.splitContainer23.Panel1.Controls.Add(this.gp_ConnectionController_link_state);
            this.splitContainer23.Panel2.Controls.Add(this.panel_master60870);
            this.splitContainer23.Size = new System.Drawing.Size(1172, 536);
            this.splitContainer23.SplitterDistance = 700;
            // 
            // tp_monitor_bkd_state
            // 
            this.tp_monitor_bkd_state.Location = new System.Drawing.Point(4, 22);
            this.tp_monitor_bkd_state.Padding = new System.Windows.Forms.Padding(3);
            this.tp_monitor_bkd_state.Name = "tp_monitor_bkd_state";
            this.tp_monitor_bkd_state.Size = new System.Drawing.Size(1178, 542);
            this.tp_monitor_bkd_state.Text = "Состояние связи";
            this.tp_monitor_bkd_state.UseVisualStyleBackColor = true;
            this.tp_monitor_bkd_state.Controls.Add(this.splitContainer23);
            // 
            // lv_eth_monitor
            // 
            this.lv_eth_monitor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_eth_monitor.Location = new System.Drawing.Point(0, 0);
            this.lv_eth_monitor.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader25,
            this.ch_eth_value});
            this.lv_eth_monitor.FullRowSelect = true;
            this.lv_eth_monitor.GridLines = true;
            this.lv_eth_monitor.HideSelection = false;
            this.lv_eth_monitor.View = System.Windows.Forms.View.Details;
            this.lv_eth_monitor.Name = "lv_eth_monitor";
            this.lv_eth_monitor.Size = new System.Drawing.Size(694, 517);
            // 
            // groupBox30
            // 
            this.groupBox30.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox30.Location = new System.Drawing.Point(0, 0);
            this.groupBox30.Name = "groupBox30";
            this.groupBox30.Size = new System.Drawing.Size(700, 536);
            this.groupBox30.Text = "Ethernet";
            this.groupBox30.Controls.Add(this.lv_eth_monitor);
            // 
            // groupBox32
            // 
            this.groupBox32.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox32.Location = new System.Drawing.Point(0, 0);
            this.groupBox32.Name = "groupBox32";
            this.groupBox32.Size = new System.Drawing.Size(468, 536);
            this.groupBox32.Text = "";
            // 
            // splitContainer22
            // 
            this.splitContainer22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer22.Location = new System.Drawing.Point(0, 0);
            this.splitContainer22.Name = "splitContainer22";
            this.splitContainer22.Panel1.Controls.Add(this.groupBox30);
            this.splitContainer22.Panel2.Controls.Add(this.groupBox32);
            this.splitContainer22.Size = new System.Drawing.Size(1172, 536);
            this.splitContainer22.SplitterDistance = 700;
            // 
            // tp_monitor_mcu_link
            // 
            this.tp_monitor_mcu_link.Location = new System.Drawing.Point(4, 22);
            this.tp_monitor_mcu_link.Padding = new System.Windows.Forms.Padding(3);
            this.tp_monitor_mcu_link.Name = "tp_monitor_mcu_link";
            this.tp_monitor_mcu_link.Size = new System.Drawing.Size(1178, 542);
            this.tp_monitor_mcu_link.Text = "Ethernet";
            this.tp_monitor_mcu_link.UseVisualStyleBackColor = true;
            this.tp_monitor_mcu_link.Controls.Add(this.splitContainer22);
            // 
            // value_monitor_rs485_status
            // 
            this.value_monitor_rs485_status.Location = new System.Drawing.Point(8, 20);
            this.value_monitor_rs485_status.Name = "value_monitor_rs485_status";
            this.value_monitor_rs485_status.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs485_rcvdBytes
            // 
            this.value_monitor_rs485_rcvdBytes.Location = new System.Drawing.Point(8, 54);
            this.value_monitor_rs485_rcvdBytes.Name = "value_monitor_rs485_rcvdBytes";
            this.value_monitor_rs485_rcvdBytes.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs485_sentBytes
            // 
            this.value_monitor_rs485_sentBytes.Location = new System.Drawing.Point(8, 88);
            this.value_monitor_rs485_sentBytes.Name = "value_monitor_rs485_sentBytes";
            this.value_monitor_rs485_sentBytes.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs485_rcvdMsg
            // 
            this.value_monitor_rs485_rcvdMsg.Location = new System.Drawing.Point(8, 122);
            this.value_monitor_rs485_rcvdMsg.Name = "value_monitor_rs485_rcvdMsg";
            this.value_monitor_rs485_rcvdMsg.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs485_sentMsg
            // 
            this.value_monitor_rs485_sentMsg.Location = new System.Drawing.Point(8, 156);
            this.value_monitor_rs485_sentMsg.Name = "value_monitor_rs485_sentMsg";
            this.value_monitor_rs485_sentMsg.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs485_errors
            // 
            this.value_monitor_rs485_errors.Location = new System.Drawing.Point(8, 190);
            this.value_monitor_rs485_errors.Name = "value_monitor_rs485_errors";
            this.value_monitor_rs485_errors.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs485_txErrors
            // 
            this.value_monitor_rs485_txErrors.Location = new System.Drawing.Point(8, 224);
            this.value_monitor_rs485_txErrors.Name = "value_monitor_rs485_txErrors";
            this.value_monitor_rs485_txErrors.Size = new System.Drawing.Size(300, 28);
            // 
            // groupBox27
            // 
            this.groupBox27.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox27.Location = new System.Drawing.Point(0, 0);
            this.groupBox27.Name = "groupBox27";
            this.groupBox27.Size = new System.Drawing.Size(400, 536);
            this.groupBox27.Text = "RS485";
            this.groupBox27.Controls.Add(this.value_monitor_rs485_status);
            this.groupBox27.Controls.Add(this.value_monitor_rs485_rcvdBytes);
            this.groupBox27.Controls.Add(this.value_monitor_rs485_sentBytes);
            this.groupBox27.Controls.Add(this.value_monitor_rs485_rcvdMsg);
            this.groupBox27.Controls.Add(this.value_monitor_rs485_sentMsg);
            this.groupBox27.Controls.Add(this.value_monitor_rs485_errors);
            this.groupBox27.Controls.Add(this.value_monitor_rs485_txErrors);
            // 
            // value_monitor_rs232_status
            // 
            this.value_monitor_rs232_status.Location = new System.Drawing.Point(8, 20);
            this.value_monitor_rs232_status.Name = "value_monitor_rs232_status";
            this.value_monitor_rs232_status.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs232_rcvdBytes
            // 
            this.value_monitor_rs232_rcvdBytes.Location = new System.Drawing.Point(8, 54);
            this.value_monitor_rs232_rcvdBytes.Name = "value_monitor_rs232_rcvdBytes";
            this.value_monitor_rs232_rcvdBytes.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs232_sentBytes
            // 
            this.value_monitor_rs232_sentBytes.Location = new System.Drawing.Point(8, 88);
            this.value_monitor_rs232_sentBytes.Name = "value_monitor_rs232_sentBytes";
            this.value_monitor_rs232_sentBytes.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs232_rcvdMsg
            // 
            this.value_monitor_rs232_rcvdMsg.Location = new System.Drawing.Point(8, 122);
            this.value_monitor_rs232_rcvdMsg.Name = "value_monitor_rs232_rcvdMsg";
            this.value_monitor_rs232_rcvdMsg.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs232_sentMsg
            // 
            this.value_monitor_rs232_sentMsg.Location = new System.Drawing.Point(8, 156);
            this.value_monitor_rs232_sentMsg.Name = "value_monitor_rs232_sentMsg";
            this.value_monitor_rs232_sentMsg.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs232_errors
            // 
            this.value_monitor_rs232_errors.Location = new System.Drawing.Point(8, 190);
            this.value_monitor_rs232_errors.Name = "value_monitor_rs232_errors";
            this.value_monitor_rs232_errors.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_rs232_txErrors
            // 
            this.value_monitor_rs232_txErrors.Location = new System.Drawing.Point(8, 224);
            this.value_monitor_rs232_txErrors.Name = "value_monitor_rs232_txErrors";
            this.value_monitor_rs232_txErrors.Size = new System.Drawing.Size(300, 28);
            // 
            // groupBox29
            // 
            this.groupBox29.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox29.Location = new System.Drawing.Point(0, 0);
            this.groupBox29.Name = "groupBox29";
            this.groupBox29.Size = new System.Drawing.Size(400, 536);
            this.groupBox29.Text = "RS232";
            this.groupBox29.Controls.Add(this.value_monitor_rs232_status);
            this.groupBox29.Controls.Add(this.value_monitor_rs232_rcvdBytes);
            this.groupBox29.Controls.Add(this.value_monitor_rs232_sentBytes);
            this.groupBox29.Controls.Add(this.value_monitor_rs232_rcvdMsg);
            this.groupBox29.Controls.Add(this.value_monitor_rs232_sentMsg);
            this.groupBox29.Controls.Add(this.value_monitor_rs232_errors);
            this.groupBox29.Controls.Add(this.value_monitor_rs232_txErrors);
            // 
            // value_monitor_pps_status
            // 
            this.value_monitor_pps_status.Location = new System.Drawing.Point(8, 20);
            this.value_monitor_pps_status.Name = "value_monitor_pps_status";
            this.value_monitor_pps_status.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_pps_pulses
            // 
            this.value_monitor_pps_pulses.Location = new System.Drawing.Point(8, 54);
            this.value_monitor_pps_pulses.Name = "value_monitor_pps_pulses";
            this.value_monitor_pps_pulses.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_pps_diff
            // 
            this.value_monitor_pps_diff.Location = new System.Drawing.Point(8, 88);
            this.value_monitor_pps_diff.Name = "value_monitor_pps_diff";
            this.value_monitor_pps_diff.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_pps_fineCntr
            // 
            this.value_monitor_pps_fineCntr.Location = new System.Drawing.Point(8, 122);
            this.value_monitor_pps_fineCntr.Name = "value_monitor_pps_fineCntr";
            this.value_monitor_pps_fineCntr.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_pps_belowCntr
            // 
            this.value_monitor_pps_belowCntr.Location = new System.Drawing.Point(8, 156);
            this.value_monitor_pps_belowCntr.Name = "value_monitor_pps_belowCntr";
            this.value_monitor_pps_belowCntr.Size = new System.Drawing.Size(300, 28);
            // 
            // value_monitor_pps_aboveCntr
            // 
            this.value_monitor_pps_aboveCntr.Location = new System.Drawing.Point(8, 190);
            this.value_monitor_pps_aboveCntr.Name = "value_monitor_pps_aboveCntr";
            this.value_monitor_pps_aboveCntr.Size = new System.Drawing.Size(300, 28);
            // 
            // groupBox28
            // 
            this.groupBox28.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox28.Location = new System.Drawing.Point(0, 0);
            this.groupBox28.Name = "groupBox28";
            this.groupBox28.Size = new System.Drawing.Size(364, 536);
            this.groupBox28.Text = "PPS";
            this.groupBox28.Controls.Add(this.value_monitor_pps_status);
            this.groupBox28.Controls.Add(this.value_monitor_pps_pulses);
            this.groupBox28.Controls.Add(this.value_monitor_pps_diff);
            this.groupBox28.Controls.Add(this.value_monitor_pps_fineCntr);
            this.groupBox28.Controls.Add(this.value_monitor_pps_belowCntr);
            this.groupBox28.Controls.Add(this.value_monitor_pps_aboveCntr);
            // 
            // splitContainer21
            // 
            this.splitContainer21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer21.Location = new System.Drawing.Point(0, 0);
            this.splitContainer21.Name = "splitContainer21";
            this.splitContainer21.Panel1.Controls.Add(this.groupBox29);
            this.splitContainer21.Panel2.Controls.Add(this.groupBox28);
            this.splitContainer21.Size = new System.Drawing.Size(768, 536);
            this.splitContainer21.SplitterDistance = 400;
            // 
            // splitContainer20
            // 
            this.splitContainer20.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer20.Location = new System.Drawing.Point(0, 0);
            this.splitContainer20.Name = "splitContainer20";
            this.splitContainer20.Panel1.Controls.Add(this.groupBox27);
            this.splitContainer20.Panel2.Controls.Add(this.splitContainer21);
            this.splitContainer20.Size = new System.Drawing.Size(1172, 536);
            this.splitContainer20.SplitterDistance = 400;
            // 
            // tp_monitor_extInterfaces
            // 
            this.tp_monitor_extInterfaces.Location = new System.Drawing.Point(4, 22);
            this.tp_monitor_extInterfaces.Padding = new System.Windows.Forms.Padding(3);
            this.tp_monitor_extInterfaces.Name = "tp_monitor_extInterfaces";
            this.tp_monitor_extInterfaces.Size = new System.Drawing.Size(1178, 542);
            this.tp_monitor_extInterfaces.Text = "Внешние интерфейсы";
            this.tp_monitor_extInterfaces.UseVisualStyleBackColor = true;
            this.tp_monitor_extInterfaces.Controls.Add(this.splitContainer20);
            // 
            // lb_debug_log
            // 
            this.lb_debug_log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_debug_log.Location = new System.Drawing.Point(0, 0);
            this.lb_debug_log.Name = "lb_debug_log";
            this.lb_debug_log.Size = new System.Drawing.Size(620, 536);
            // 
            // lb_debug_logTransport
            // 
            this.lb_debug_logTransport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_debug_logTransport.Location = new System.Drawing.Point(0, 0);
            this.lb_debug_logTransport.Name = "lb_debug_logTransport";
            this.lb_debug_logTransport.Size = new System.Drawing.Size(548, 536);
            // 
            // splitContainer13
            // 
            this.splitContainer13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer13.Location = new System.Drawing.Point(0, 0);
            this.splitContainer13.Name = "splitContainer13";
            this.splitContainer13.Panel1.Controls.Add(this.lb_debug_log);
            this.splitContainer13.Panel2.Controls.Add(this.lb_debug_logTransport);
            this.splitContainer13.Size = new System.Drawing.Size(1172, 536);
            this.splitContainer13.SplitterDistance = 620;
            // 
            // tp_monitor_log
            // 
            this.tp_monitor_log.Location = new System.Drawing.Point(4, 22);
            this.tp_monitor_log.Padding = new System.Windows.Forms.Padding(3);
            this.tp_monitor_log.Name = "tp_monitor_log";
            this.tp_monitor_log.Size = new System.Drawing.Size(1178, 542);
            this.tp_monitor_log.Text = "Журнал обмена";
            this.tp_monitor_log.UseVisualStyleBackColor = true;
            this.tp_monitor_log.Controls.Add(this.splitContainer13);
            // 
            // listView_deviceLog
            // 
            this.listView_deviceLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_deviceLog.Location = new System.Drawing.Point(0, 0);
            this.listView_deviceLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader9,
            this.columnHeader23});
            this.listView_deviceLog.FullRowSelect = true;
            this.listView_deviceLog.GridLines = true;
            this.listView_deviceLog.HideSelection = false;
            this.listView_deviceLog.View = System.Windows.Forms.View.Details;
            this.listView_deviceLog.Name = "listView_deviceLog";
            this.listView_deviceLog.Size = new System.Drawing.Size(1172, 536);
            // 
            // tabPage4
            // 
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(1178, 542);
            this.tabPage4.Text = "Журнал устройства";
            this.tabPage4.UseVisualStyleBackColor = true;
            this.tabPage4.Controls.Add(this.listView_deviceLog);
            // 
            // tp_monitor
            // 
            this.tp_monitor.Location = new System.Drawing.Point(4, 22);
            this.tp_monitor.Padding = new System.Windows.Forms.Padding(3);
            this.tp_monitor.Name = "tp_monitor";
            this.tp_monitor.Size = new System.Drawing.Size(1192, 574);
            this.tp_monitor.Text = "Мониторинг";
            this.tp_monitor.UseVisualStyleBackColor = true;
            this.tp_monitor.Controls.Add(this.tabControl2);
            // 
            // btn_read_sub_monitor
            // 
            this.btn_read_sub_monitor.Location = new System.Drawing.Point(6, 6);
            this.btn_read_sub_monitor.Name = "btn_read_sub_monitor";
            this.btn_read_sub_monitor.Size = new System.Drawing.Size(200, 27);
            this.btn_read_sub_monitor.Text = "Прочитать мониторинг";
            this.btn_read_sub_monitor.UseVisualStyleBackColor = true;
            this.btn_read_sub_monitor.Click += new System.EventHandler(this.btn_read_sub_monitor_Click);
            // 
            // panel10
            // 
            this.panel10.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel10.AutoScroll = true;
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(380, 36);
            this.panel10.Controls.Add(this.btn_read_sub_monitor);
            // 
            // lv_Params
            // 
            this.lv_Params.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_Params.Location = new System.Drawing.Point(0, 0);
            this.lv_Params.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.header_ParamDesc,
            this.header_ParamValue});
            this.lv_Params.FullRowSelect = true;
            this.lv_Params.GridLines = true;
            this.lv_Params.HideSelection = false;
            this.lv_Params.View = System.Windows.Forms.View.Details;
            this.lv_Params.Name = "lv_Params";
            this.lv_Params.Size = new System.Drawing.Size(380, 532);
            // 
            // tabControl_tests
            // 
            this.tabControl_tests.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_tests.Location = new System.Drawing.Point(0, 0);
            this.tabControl_tests.Controls.Add(this.tabPage1);
            this.tabControl_tests.Controls.Add(this.tabPage2);
            this.tabControl_tests.Controls.Add(this.tabPage3);
            this.tabControl_tests.Name = "tabControl_tests";
            this.tabControl_tests.SelectedIndex = 0;
            this.tabControl_tests.Size = new System.Drawing.Size(802, 568);
            // 
            // but_timeTest_sendSynchToMaster
            // 
            this.but_timeTest_sendSynchToMaster.Location = new System.Drawing.Point(8, 20);
            this.but_timeTest_sendSynchToMaster.Name = "but_timeTest_sendSynchToMaster";
            this.but_timeTest_sendSynchToMaster.Size = new System.Drawing.Size(109, 27);
            this.but_timeTest_sendSynchToMaster.Text = "Синхр. Master";
            this.but_timeTest_sendSynchToMaster.UseVisualStyleBackColor = true;
            this.but_timeTest_sendSynchToMaster.Click += new System.EventHandler(this.but_timeTest_sendSynchToMaster_Click);
            // 
            // but_timeTest_sendSynchToSlave
            // 
            this.but_timeTest_sendSynchToSlave.Location = new System.Drawing.Point(8, 53);
            this.but_timeTest_sendSynchToSlave.Name = "but_timeTest_sendSynchToSlave";
            this.but_timeTest_sendSynchToSlave.Size = new System.Drawing.Size(103, 27);
            this.but_timeTest_sendSynchToSlave.Text = "Синхр. Slave";
            this.but_timeTest_sendSynchToSlave.UseVisualStyleBackColor = true;
            this.but_timeTest_sendSynchToSlave.Click += new System.EventHandler(this.but_timeTest_sendSynchToSlave_Click);
            // 
            // label54
            // 
            this.label54.Location = new System.Drawing.Point(8, 86);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(20, 23);
            this.label54.Text = "";
            this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gb_testTime_singleTests
            // 
            this.gb_testTime_singleTests.Location = new System.Drawing.Point(6, 6);
            this.gb_testTime_singleTests.Name = "gb_testTime_singleTests";
            this.gb_testTime_singleTests.Size = new System.Drawing.Size(200, 117);
            this.gb_testTime_singleTests.Text = "Одиночный тест";
            this.gb_testTime_singleTests.Controls.Add(this.but_timeTest_sendSynchToMaster);
            this.gb_testTime_singleTests.Controls.Add(this.but_timeTest_sendSynchToSlave);
            this.gb_testTime_singleTests.Controls.Add(this.label54);
            // 
            // label55
            // 
            this.label55.Location = new System.Drawing.Point(8, 20);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(120, 23);
            this.label55.Text = "Циклов:";
            this.label55.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_timeTest_cycleQuantity
            // 
            this.nud_timeTest_cycleQuantity.Location = new System.Drawing.Point(134, 20);
            this.nud_timeTest_cycleQuantity.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nud_timeTest_cycleQuantity.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_timeTest_cycleQuantity.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_timeTest_cycleQuantity.Name = "nud_timeTest_cycleQuantity";
            this.nud_timeTest_cycleQuantity.Size = new System.Drawing.Size(80, 20);
            // 
            // label58
            // 
            this.label58.Location = new System.Drawing.Point(8, 49);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(120, 23);
            this.label58.Text = "Запросов в цикле:";
            this.label58.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_timeTest_requestCyclesCount
            // 
            this.nud_timeTest_requestCyclesCount.Location = new System.Drawing.Point(134, 49);
            this.nud_timeTest_requestCyclesCount.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nud_timeTest_requestCyclesCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_timeTest_requestCyclesCount.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nud_timeTest_requestCyclesCount.Name = "nud_timeTest_requestCyclesCount";
            this.nud_timeTest_requestCyclesCount.Size = new System.Drawing.Size(80, 20);
            // 
            // label56
            // 
            this.label56.Location = new System.Drawing.Point(8, 78);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(120, 23);
            this.label56.Text = "Таймаут:";
            this.label56.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_timeTest_timeout
            // 
            this.nud_timeTest_timeout.Location = new System.Drawing.Point(134, 78);
            this.nud_timeTest_timeout.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nud_timeTest_timeout.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nud_timeTest_timeout.Name = "nud_timeTest_timeout";
            this.nud_timeTest_timeout.Size = new System.Drawing.Size(80, 20);
            // 
            // but_timeTest_startCyclicTest
            // 
            this.but_timeTest_startCyclicTest.Location = new System.Drawing.Point(8, 107);
            this.but_timeTest_startCyclicTest.Name = "but_timeTest_startCyclicTest";
            this.but_timeTest_startCyclicTest.Size = new System.Drawing.Size(100, 27);
            this.but_timeTest_startCyclicTest.Text = "Старт";
            this.but_timeTest_startCyclicTest.UseVisualStyleBackColor = true;
            this.but_timeTest_startCyclicTest.Click += new System.EventHandler(this.but_timeTest_startCyclicTest_Click);
            // 
            // but_timeTest_stopCyclicTest
            // 
            this.but_timeTest_stopCyclicTest.Location = new System.Drawing.Point(114, 107);
            this.but_timeTest_stopCyclicTest.Name = "but_timeTest_stopCyclicTest";
            this.but_timeTest_stopCyclicTest.Size = new System.Drawing.Size(100, 27);
            this.but_timeTest_stopCyclicTest.Text = "Стоп";
            this.but_timeTest_stopCyclicTest.UseVisualStyleBackColor = true;
            this.but_timeTest_stopCyclicTest.Click += new System.EventHandler(this.but_timeTest_stopCyclicTest_Click);
            // 
            // cb_timeTest_stopInError
            // 
            this.cb_timeTest_stopInError.Location = new System.Drawing.Point(8, 140);
            this.cb_timeTest_stopInError.Name = "cb_timeTest_stopInError";
            this.cb_timeTest_stopInError.Size = new System.Drawing.Size(170, 24);
            this.cb_timeTest_stopInError.Text = "Остановить при ошибке";
            this.cb_timeTest_stopInError.UseVisualStyleBackColor = true;
            // 
            // l_timeTest_cycleCounter
            // 
            this.l_timeTest_cycleCounter.Location = new System.Drawing.Point(8, 170);
            this.l_timeTest_cycleCounter.Name = "l_timeTest_cycleCounter";
            this.l_timeTest_cycleCounter.Size = new System.Drawing.Size(110, 23);
            this.l_timeTest_cycleCounter.Text = "Циклов: 0";
            this.l_timeTest_cycleCounter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label57
            // 
            this.label57.Location = new System.Drawing.Point(124, 170);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(120, 23);
            this.label57.Text = "Запросов: 0";
            this.label57.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gb_testTime_multipleTests
            // 
            this.gb_testTime_multipleTests.Location = new System.Drawing.Point(212, 6);
            this.gb_testTime_multipleTests.Name = "gb_testTime_multipleTests";
            this.gb_testTime_multipleTests.Size = new System.Drawing.Size(300, 201);
            this.gb_testTime_multipleTests.Text = "Циклический тест";
            this.gb_testTime_multipleTests.Controls.Add(this.label55);
            this.gb_testTime_multipleTests.Controls.Add(this.nud_timeTest_cycleQuantity);
            this.gb_testTime_multipleTests.Controls.Add(this.label58);
            this.gb_testTime_multipleTests.Controls.Add(this.nud_timeTest_requestCyclesCount);
            this.gb_testTime_multipleTests.Controls.Add(this.label56);
            this.gb_testTime_multipleTests.Controls.Add(this.nud_timeTest_timeout);
            this.gb_testTime_multipleTests.Controls.Add(this.but_timeTest_startCyclicTest);
            this.gb_testTime_multipleTests.Controls.Add(this.but_timeTest_stopCyclicTest);
            this.gb_testTime_multipleTests.Controls.Add(this.cb_timeTest_stopInError);
            this.gb_testTime_multipleTests.Controls.Add(this.l_timeTest_cycleCounter);
            this.gb_testTime_multipleTests.Controls.Add(this.label57);
            // 
            // label59
            // 
            this.label59.Location = new System.Drawing.Point(8, 20);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(54, 23);
            this.label59.Text = "Циклов:";
            this.label59.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nud_timeTest_spyingCyclesCount
            // 
            this.nud_timeTest_spyingCyclesCount.Location = new System.Drawing.Point(68, 20);
            this.nud_timeTest_spyingCyclesCount.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nud_timeTest_spyingCyclesCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_timeTest_spyingCyclesCount.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nud_timeTest_spyingCyclesCount.Name = "nud_timeTest_spyingCyclesCount";
            this.nud_timeTest_spyingCyclesCount.Size = new System.Drawing.Size(80, 20);
            // 
            // b_timeTest_startSpying
            // 
            this.b_timeTest_startSpying.Location = new System.Drawing.Point(8, 49);
            this.b_timeTest_startSpying.Name = "b_timeTest_startSpying";
            this.b_timeTest_startSpying.Size = new System.Drawing.Size(100, 27);
            this.b_timeTest_startSpying.Text = "Старт";
            this.b_timeTest_startSpying.UseVisualStyleBackColor = true;
            this.b_timeTest_startSpying.Click += new System.EventHandler(this.b_timeTest_startSpying_Click);
            // 
            // b_timeTest_stopSpying
            // 
            this.b_timeTest_stopSpying.Location = new System.Drawing.Point(114, 49);
            this.b_timeTest_stopSpying.Name = "b_timeTest_stopSpying";
            this.b_timeTest_stopSpying.Size = new System.Drawing.Size(100, 27);
            this.b_timeTest_stopSpying.Text = "Стоп";
            this.b_timeTest_stopSpying.UseVisualStyleBackColor = true;
            this.b_timeTest_stopSpying.Click += new System.EventHandler(this.b_timeTest_stopSpying_Click);
            // 
            // cb_timeTest_masterOnly
            // 
            this.cb_timeTest_masterOnly.Location = new System.Drawing.Point(8, 82);
            this.cb_timeTest_masterOnly.Name = "cb_timeTest_masterOnly";
            this.cb_timeTest_masterOnly.Size = new System.Drawing.Size(117, 24);
            this.cb_timeTest_masterOnly.Text = "Только Master";
            this.cb_timeTest_masterOnly.UseVisualStyleBackColor = true;
            // 
            // cb_timeTest_bridgeOnly
            // 
            this.cb_timeTest_bridgeOnly.Location = new System.Drawing.Point(8, 112);
            this.cb_timeTest_bridgeOnly.Name = "cb_timeTest_bridgeOnly";
            this.cb_timeTest_bridgeOnly.Size = new System.Drawing.Size(104, 24);
            this.cb_timeTest_bridgeOnly.Text = "Только мост";
            this.cb_timeTest_bridgeOnly.UseVisualStyleBackColor = true;
            // 
            // groupBox22
            // 
            this.groupBox22.Location = new System.Drawing.Point(6, 213);
            this.groupBox22.Name = "groupBox22";
            this.groupBox22.Size = new System.Drawing.Size(260, 144);
            this.groupBox22.Text = "Наблюдение";
            this.groupBox22.Controls.Add(this.label59);
            this.groupBox22.Controls.Add(this.nud_timeTest_spyingCyclesCount);
            this.groupBox22.Controls.Add(this.b_timeTest_startSpying);
            this.groupBox22.Controls.Add(this.b_timeTest_stopSpying);
            this.groupBox22.Controls.Add(this.cb_timeTest_masterOnly);
            this.groupBox22.Controls.Add(this.cb_timeTest_bridgeOnly);
            // 
            // label_timeTest_br_1
            // 
            this.label_timeTest_br_1.Location = new System.Drawing.Point(6, 6);
            this.label_timeTest_br_1.Name = "label_timeTest_br_1";
            this.label_timeTest_br_1.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_br_1.Text = "Ответов: 0";
            this.label_timeTest_br_1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_timeTest_br_2
            // 
            this.label_timeTest_br_2.Location = new System.Drawing.Point(137, 6);
            this.label_timeTest_br_2.Name = "label_timeTest_br_2";
            this.label_timeTest_br_2.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_br_2.Text = "Предупр: 0";
            this.label_timeTest_br_2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_timeTest_br_3
            // 
            this.label_timeTest_br_3.Location = new System.Drawing.Point(268, 6);
            this.label_timeTest_br_3.Name = "label_timeTest_br_3";
            this.label_timeTest_br_3.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_br_3.Text = "Ошибок: 0";
            this.label_timeTest_br_3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_timeTest_mstrCab_1
            // 
            this.label_timeTest_mstrCab_1.Location = new System.Drawing.Point(6, 35);
            this.label_timeTest_mstrCab_1.Name = "label_timeTest_mstrCab_1";
            this.label_timeTest_mstrCab_1.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_mstrCab_1.Text = "Ответов: 0";
            this.label_timeTest_mstrCab_1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_timeTest_mstrCab_2
            // 
            this.label_timeTest_mstrCab_2.Location = new System.Drawing.Point(137, 35);
            this.label_timeTest_mstrCab_2.Name = "label_timeTest_mstrCab_2";
            this.label_timeTest_mstrCab_2.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_mstrCab_2.Text = "Предупр: 0";
            this.label_timeTest_mstrCab_2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_timeTest_mstrCab_3
            // 
            this.label_timeTest_mstrCab_3.Location = new System.Drawing.Point(268, 35);
            this.label_timeTest_mstrCab_3.Name = "label_timeTest_mstrCab_3";
            this.label_timeTest_mstrCab_3.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_mstrCab_3.Text = "Ошибок: 0";
            this.label_timeTest_mstrCab_3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_timeTest_slvCab_1
            // 
            this.label_timeTest_slvCab_1.Location = new System.Drawing.Point(6, 64);
            this.label_timeTest_slvCab_1.Name = "label_timeTest_slvCab_1";
            this.label_timeTest_slvCab_1.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_slvCab_1.Text = "Ответов: 0";
            this.label_timeTest_slvCab_1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_timeTest_slvCab_2
            // 
            this.label_timeTest_slvCab_2.Location = new System.Drawing.Point(137, 64);
            this.label_timeTest_slvCab_2.Name = "label_timeTest_slvCab_2";
            this.label_timeTest_slvCab_2.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_slvCab_2.Text = "Предупр: 0";
            this.label_timeTest_slvCab_2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_timeTest_slvCab_3
            // 
            this.label_timeTest_slvCab_3.Location = new System.Drawing.Point(268, 64);
            this.label_timeTest_slvCab_3.Name = "label_timeTest_slvCab_3";
            this.label_timeTest_slvCab_3.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_slvCab_3.Text = "Ошибок: 0";
            this.label_timeTest_slvCab_3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_timeTest_slvBr_1
            // 
            this.label_timeTest_slvBr_1.Location = new System.Drawing.Point(6, 93);
            this.label_timeTest_slvBr_1.Name = "label_timeTest_slvBr_1";
            this.label_timeTest_slvBr_1.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_slvBr_1.Text = "Ответов: 0";
            this.label_timeTest_slvBr_1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_timeTest_slvBr_2
            // 
            this.label_timeTest_slvBr_2.Location = new System.Drawing.Point(137, 93);
            this.label_timeTest_slvBr_2.Name = "label_timeTest_slvBr_2";
            this.label_timeTest_slvBr_2.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_slvBr_2.Text = "Предупр: 0";
            this.label_timeTest_slvBr_2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_timeTest_slvBr_3
            // 
            this.label_timeTest_slvBr_3.Location = new System.Drawing.Point(268, 93);
            this.label_timeTest_slvBr_3.Name = "label_timeTest_slvBr_3";
            this.label_timeTest_slvBr_3.Size = new System.Drawing.Size(125, 23);
            this.label_timeTest_slvBr_3.Text = "Ошибок: 0";
            this.label_timeTest_slvBr_3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel11
            // 
            this.panel11.Location = new System.Drawing.Point(272, 213);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(420, 124);
            this.panel11.Controls.Add(this.label_timeTest_br_1);
            this.panel11.Controls.Add(this.label_timeTest_br_2);
            this.panel11.Controls.Add(this.label_timeTest_br_3);
            this.panel11.Controls.Add(this.label_timeTest_mstrCab_1);
            this.panel11.Controls.Add(this.label_timeTest_mstrCab_2);
            this.panel11.Controls.Add(this.label_timeTest_mstrCab_3);
            this.panel11.Controls.Add(this.label_timeTest_slvCab_1);
            this.panel11.Controls.Add(this.label_timeTest_slvCab_2);
            this.panel11.Controls.Add(this.label_timeTest_slvCab_3);
            this.panel11.Controls.Add(this.label_timeTest_slvBr_1);
            this.panel11.Controls.Add(this.label_timeTest_slvBr_2);
            this.panel11.Controls.Add(this.label_timeTest_slvBr_3);
            // 
            // lv_timeTest
            // 
            this.lv_timeTest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_timeTest.Location = new System.Drawing.Point(0, 0);
            this.lv_timeTest.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.testTime_colHeader_Number,
            this.testTime_colHeader_System,
            this.testTime_colHeader_MasterBridgeTime,
            this.testTime_colHeader_MasterBridgeDelta,
            this.testTime_colHeader_MasterTime,
            this.testTime_colHeader_MasterDelta,
            this.testTime_colHeader_SlaveTime,
            this.testTime_colHeader_SlaveDelta,
            this.testTime_colHeader_SlaveBridgeTime,
            this.testTime_colHeader_SlaveBridgeDelta,
            this.testTime_colHeader_FPATime,
            this.testTime_colHeader_FPADelta});
            this.lv_timeTest.FullRowSelect = true;
            this.lv_timeTest.GridLines = true;
            this.lv_timeTest.HideSelection = false;
            this.lv_timeTest.View = System.Windows.Forms.View.Details;
            this.lv_timeTest.Name = "lv_timeTest";
            this.lv_timeTest.Size = new System.Drawing.Size(788, 250);
            // 
            // lv_TimeTestFaults
            // 
            this.lv_TimeTestFaults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_TimeTestFaults.Location = new System.Drawing.Point(0, 0);
            this.lv_TimeTestFaults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.testTimeFalse_colHeader_Number,
            this.columnHeader12,
            this.columnHeader13,
            this.columnHeader14,
            this.columnHeader15,
            this.columnHeader16,
            this.columnHeader17,
            this.columnHeader18,
            this.columnHeader19,
            this.columnHeader20,
            this.columnHeader21,
            this.columnHeader22});
            this.lv_TimeTestFaults.FullRowSelect = true;
            this.lv_TimeTestFaults.GridLines = true;
            this.lv_TimeTestFaults.HideSelection = false;
            this.lv_TimeTestFaults.View = System.Windows.Forms.View.Details;
            this.lv_TimeTestFaults.Name = "lv_TimeTestFaults";
            this.lv_TimeTestFaults.Size = new System.Drawing.Size(700, 78);
            // 
            // panel12
            // 
            this.panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel12.Location = new System.Drawing.Point(0, 0);
            this.panel12.AutoScroll = true;
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(84, 78);
            // 
            // splitContainer14
            // 
            this.splitContainer14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer14.Location = new System.Drawing.Point(0, 0);
            this.splitContainer14.Name = "splitContainer14";
            this.splitContainer14.Panel1.Controls.Add(this.lv_TimeTestFaults);
            this.splitContainer14.Panel2.Controls.Add(this.panel12);
            this.splitContainer14.Size = new System.Drawing.Size(788, 78);
            this.splitContainer14.SplitterDistance = 700;
            // 
            // splitContainer11
            // 
            this.splitContainer11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer11.Location = new System.Drawing.Point(0, 0);
            this.splitContainer11.Name = "splitContainer11";
            this.splitContainer11.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer11.Panel1.Controls.Add(this.lv_timeTest);
            this.splitContainer11.Panel2.Controls.Add(this.splitContainer14);
            this.splitContainer11.Size = new System.Drawing.Size(788, 332);
            this.splitContainer11.SplitterDistance = 250;
            // 
            // splitContainer10
            // 
            this.splitContainer10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer10.Location = new System.Drawing.Point(0, 0);
            this.splitContainer10.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer10.Name = "splitContainer10";
            this.splitContainer10.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer10.Panel1.Controls.Add(this.gb_testTime_singleTests);
            this.splitContainer10.Panel1.Controls.Add(this.gb_testTime_multipleTests);
            this.splitContainer10.Panel1.Controls.Add(this.groupBox22);
            this.splitContainer10.Panel1.Controls.Add(this.panel11);
            this.splitContainer10.Panel1.AutoScroll = true;
            this.splitContainer10.Panel2.Controls.Add(this.splitContainer11);
            this.splitContainer10.Size = new System.Drawing.Size(788, 536);
            this.splitContainer10.SplitterDistance = 200;
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(794, 542);
            this.tabPage1.Text = "Тест времени";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage1.Controls.Add(this.splitContainer10);
            // 
            // button_ClrSettings
            // 
            this.button_ClrSettings.Location = new System.Drawing.Point(8, 20);
            this.button_ClrSettings.Name = "button_ClrSettings";
            this.button_ClrSettings.Size = new System.Drawing.Size(200, 27);
            this.button_ClrSettings.Text = "Сбросить настройки";
            this.button_ClrSettings.UseVisualStyleBackColor = true;
            this.button_ClrSettings.Click += new System.EventHandler(this.button_ClrSettings_Click);
            // 
            // groupBox33
            // 
            this.groupBox33.Location = new System.Drawing.Point(6, 6);
            this.groupBox33.Name = "groupBox33";
            this.groupBox33.Size = new System.Drawing.Size(260, 55);
            this.groupBox33.Text = "Настройки устройства";
            this.groupBox33.Controls.Add(this.button_ClrSettings);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 23);
            this.label4.Text = "Количество:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tb_CabinetTest_count
            // 
            this.tb_CabinetTest_count.Location = new System.Drawing.Point(92, 67);
            this.tb_CabinetTest_count.Name = "tb_CabinetTest_count";
            this.tb_CabinetTest_count.Size = new System.Drawing.Size(130, 20);
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.AutoScroll = true;
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(794, 542);
            this.tabPage2.Text = "Сброс настроек";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.tabPage2.Controls.Add(this.groupBox33);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.tb_CabinetTest_count);
            // 
            // label60
            // 
            this.label60.Location = new System.Drawing.Point(8, 20);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(126, 23);
            this.label60.Text = "Количество команд:";
            this.label60.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBox_test_nbr32
            // 
            this.textBox_test_nbr32.Location = new System.Drawing.Point(140, 20);
            this.textBox_test_nbr32.Name = "textBox_test_nbr32";
            this.textBox_test_nbr32.Size = new System.Drawing.Size(130, 20);
            this.textBox_test_nbr32.Text = "32";
            // 
            // label62
            // 
            this.label62.Location = new System.Drawing.Point(8, 49);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(126, 23);
            this.label62.Text = "Активная фаза, мс:";
            this.label62.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBox_test_actLen
            // 
            this.textBox_test_actLen.Location = new System.Drawing.Point(140, 49);
            this.textBox_test_actLen.Name = "textBox_test_actLen";
            this.textBox_test_actLen.Size = new System.Drawing.Size(130, 20);
            this.textBox_test_actLen.Text = "100";
            // 
            // label63
            // 
            this.label63.Location = new System.Drawing.Point(8, 78);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(126, 23);
            this.label63.Text = "Пауза, мс:";
            this.label63.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBox_test_pauseLen
            // 
            this.textBox_test_pauseLen.Location = new System.Drawing.Point(140, 78);
            this.textBox_test_pauseLen.Name = "textBox_test_pauseLen";
            this.textBox_test_pauseLen.Size = new System.Drawing.Size(130, 20);
            this.textBox_test_pauseLen.Text = "100";
            // 
            // label61
            // 
            this.label61.Location = new System.Drawing.Point(8, 107);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(20, 23);
            this.label61.Text = "";
            this.label61.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox24
            // 
            this.groupBox24.Location = new System.Drawing.Point(6, 6);
            this.groupBox24.Name = "groupBox24";
            this.groupBox24.Size = new System.Drawing.Size(330, 138);
            this.groupBox24.Text = "Параметры теста";
            this.groupBox24.Controls.Add(this.label60);
            this.groupBox24.Controls.Add(this.textBox_test_nbr32);
            this.groupBox24.Controls.Add(this.label62);
            this.groupBox24.Controls.Add(this.textBox_test_actLen);
            this.groupBox24.Controls.Add(this.label63);
            this.groupBox24.Controls.Add(this.textBox_test_pauseLen);
            this.groupBox24.Controls.Add(this.label61);
            // 
            // button_startTest
            // 
            this.button_startTest.Location = new System.Drawing.Point(6, 150);
            this.button_startTest.Name = "button_startTest";
            this.button_startTest.Size = new System.Drawing.Size(180, 27);
            this.button_startTest.Text = "Запустить тест";
            this.button_startTest.UseVisualStyleBackColor = true;
            this.button_startTest.Click += new System.EventHandler(this.button_startTest_Click);
            // 
            // button_getLogTest
            // 
            this.button_getLogTest.Location = new System.Drawing.Point(192, 150);
            this.button_getLogTest.Name = "button_getLogTest";
            this.button_getLogTest.Size = new System.Drawing.Size(180, 27);
            this.button_getLogTest.Text = "Получить результаты";
            this.button_getLogTest.UseVisualStyleBackColor = true;
            this.button_getLogTest.Click += new System.EventHandler(this.button_getLogTest_Click);
            // 
            // dgv_testResult
            // 
            this.dgv_testResult.Location = new System.Drawing.Point(6, 183);
            this.dgv_testResult.AllowUserToAddRows = false;
            this.dgv_testResult.AllowUserToDeleteRows = false;
            this.dgv_testResult.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_testResult.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn13,
            this.dataGridViewTextBoxColumn14,
            this.dataGridViewTextBoxColumn15,
            this.dataGridViewTextBoxColumn16,
            this.dataGridViewTextBoxColumn17,
            this.MinTime,
            this.MaxTime,
            this.MeanTime,
            this.Missed});
            this.dgv_testResult.ReadOnly = true;
            this.dgv_testResult.Name = "dgv_testResult";
            this.dgv_testResult.Size = new System.Drawing.Size(1000, 420);
            // 
            // tabPage3
            // 
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.AutoScroll = true;
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(794, 542);
            this.tabPage3.Text = "Тест прохождения команд";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.tabPage3.Controls.Add(this.groupBox24);
            this.tabPage3.Controls.Add(this.button_startTest);
            this.tabPage3.Controls.Add(this.button_getLogTest);
            this.tabPage3.Controls.Add(this.dgv_testResult);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Panel1.Controls.Add(this.lv_Params);
            this.splitContainer3.Panel1.Controls.Add(this.panel10);
            this.splitContainer3.Panel2.Controls.Add(this.tabControl_tests);
            this.splitContainer3.Size = new System.Drawing.Size(1186, 568);
            this.splitContainer3.SplitterDistance = 380;
            // 
            // tp_debug
            // 
            this.tp_debug.Location = new System.Drawing.Point(4, 22);
            this.tp_debug.Padding = new System.Windows.Forms.Padding(3);
            this.tp_debug.Name = "tp_debug";
            this.tp_debug.Size = new System.Drawing.Size(1192, 574);
            this.tp_debug.Text = "Отладка";
            this.tp_debug.UseVisualStyleBackColor = true;
            this.tp_debug.Controls.Add(this.splitContainer3);
            // 
            // lv_log
            // 
            this.lv_log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_log.Location = new System.Drawing.Point(0, 0);
            this.lv_log.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_logDateTime,
            this.columnHeader_logMsgType,
            this.columnHeader_logDescription});
            this.lv_log.FullRowSelect = true;
            this.lv_log.GridLines = true;
            this.lv_log.HideSelection = false;
            this.lv_log.View = System.Windows.Forms.View.Details;
            this.lv_log.Name = "lv_log";
            this.lv_log.Size = new System.Drawing.Size(1200, 100);
            this.lv_log.DoubleClick += new System.EventHandler(this.lv_log_DoubleClick);
            // 
            // splitContainer12
            // 
            this.splitContainer12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer12.Location = new System.Drawing.Point(0, 0);
            this.splitContainer12.Name = "splitContainer12";
            this.splitContainer12.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer12.Panel1.Controls.Add(this.tc_61850_main);
            this.splitContainer12.Panel2.Controls.Add(this.lv_log);
            this.splitContainer12.Size = new System.Drawing.Size(1200, 704);
            this.splitContainer12.SplitterDistance = 600;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1,
            this.DevExchangePrBar,
            this.toolStripSplitButton1,
            this.toolStrip_tb_softVersion});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1200, 24);
            this.statusStrip1.Location = new System.Drawing.Point(0, 778);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Text = "";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(150, 16);
            // 
            // DevExchangePrBar
            // 
            this.DevExchangePrBar.Name = "DevExchangePrBar";
            this.DevExchangePrBar.Size = new System.Drawing.Size(150, 16);
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.Text = "";
            // 
            // toolStrip_tb_softVersion
            // 
            this.toolStrip_tb_softVersion.Name = "toolStrip_tb_softVersion";
            this.toolStrip_tb_softVersion.Text = "IEC61850App";
            // 
            // cms_ds_edit_menu
            // 
            this.cms_ds_edit_menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_add,
            this.toolStripMenuItem_edit,
            this.toolStripMenuItem_delete,
            this.toolStripMenuItem_load,
            this.toolStripMenuItem_save});
            this.cms_ds_edit_menu.Name = "cms_ds_edit_menu";
            this.cms_ds_edit_menu.Size = new System.Drawing.Size(260, 114);
            // 
            // toolStripMenuItem_add
            // 
            this.toolStripMenuItem_add.Name = "toolStripMenuItem_add";
            this.toolStripMenuItem_add.Text = "Добавить DataSet";
            this.toolStripMenuItem_add.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripMenuItem_edit
            // 
            this.toolStripMenuItem_edit.Name = "toolStripMenuItem_edit";
            this.toolStripMenuItem_edit.Text = "Изменить DataSet";
            this.toolStripMenuItem_edit.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // toolStripMenuItem_delete
            // 
            this.toolStripMenuItem_delete.Name = "toolStripMenuItem_delete";
            this.toolStripMenuItem_delete.Text = "Удалить DataSet";
            this.toolStripMenuItem_delete.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            // 
            // toolStripMenuItem_load
            // 
            this.toolStripMenuItem_load.Name = "toolStripMenuItem_load";
            this.toolStripMenuItem_load.Text = "Загрузить наборы данных из XML";
            this.toolStripMenuItem_load.Click += new System.EventHandler(this.toolStripMenuItem_load_Click);
            // 
            // toolStripMenuItem_save
            // 
            this.toolStripMenuItem_save.Name = "toolStripMenuItem_save";
            this.toolStripMenuItem_save.Text = "Сохранить наборы данных в XML";
            this.toolStripMenuItem_save.Click += new System.EventHandler(this.toolStripMenuItem_save_Click);
            // 
            // fileservice_menuStrip
            // 
            this.fileservice_menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileServiceStripMenuItem_load});
            this.fileservice_menuStrip.Name = "fileservice_menuStrip";
            this.fileservice_menuStrip.Size = new System.Drawing.Size(260, 26);
            // 
            // fileServiceStripMenuItem_load
            // 
            this.fileServiceStripMenuItem_load.Name = "fileServiceStripMenuItem_load";
            this.fileServiceStripMenuItem_load.Text = "Скачать файл";
            this.fileServiceStripMenuItem_load.Click += new System.EventHandler(this.fileServiceStripMenuItem_load_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(260, 26);
            // 
            // timer_testTicks
            // 
            this.timer_testTicks.Tick += new System.EventHandler(this.timer_testTicks_Tick);
            // 
            // col_event_num
            // 
            this.col_event_num.Text = "№";
            this.col_event_num.Width = 60;
            // 
            // col_event_time
            // 
            this.col_event_time.Text = "Время";
            this.col_event_time.Width = 200;
            // 
            // col_event_param
            // 
            this.col_event_param.Text = "Параметр";
            this.col_event_param.Width = 80;
            // 
            // col_event_addr
            // 
            this.col_event_addr.Text = "Адрес";
            this.col_event_addr.Width = 80;
            // 
            // col_event_type
            // 
            this.col_event_type.Text = "Событие";
            this.col_event_type.Width = 600;
            // 
            // header_ParamDesc
            // 
            this.header_ParamDesc.Text = "Параметр";
            this.header_ParamDesc.Width = 200;
            // 
            // header_ParamValue
            // 
            this.header_ParamValue.Text = "Значение";
            this.header_ParamValue.Width = 150;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Параметр";
            this.columnHeader3.Width = 200;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Значение";
            this.columnHeader4.Width = 200;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Параметр";
            this.columnHeader5.Width = 200;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Значение";
            this.columnHeader6.Width = 200;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Параметр";
            this.columnHeader1.Width = 400;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Значение";
            this.columnHeader2.Width = 200;
            // 
            // ch_monitor_mcu_Comm_valueName
            // 
            this.ch_monitor_mcu_Comm_valueName.Text = "Параметр";
            this.ch_monitor_mcu_Comm_valueName.Width = 300;
            // 
            // ch_monitor_mcu_Comm_value
            // 
            this.ch_monitor_mcu_Comm_value.Text = "Значение";
            this.ch_monitor_mcu_Comm_value.Width = 200;
            // 
            // columnHeader_ds_name
            // 
            this.columnHeader_ds_name.Text = "DataSet";
            this.columnHeader_ds_name.Width = 250;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "№";
            this.columnHeader8.Width = 50;
            // 
            // columnHeader_timeSourceName
            // 
            this.columnHeader_timeSourceName.Text = "Источник";
            this.columnHeader_timeSourceName.Width = 200;
            // 
            // columnHeader_timeSourceAvailable
            // 
            this.columnHeader_timeSourceAvailable.Text = "Доступен";
            this.columnHeader_timeSourceAvailable.Width = 100;
            // 
            // columnHeader_timeSourceFinded
            // 
            this.columnHeader_timeSourceFinded.Text = "Найден";
            this.columnHeader_timeSourceFinded.Width = 100;
            // 
            // columnHeader_timeSourceMaster
            // 
            this.columnHeader_timeSourceMaster.Text = "Ведущий";
            this.columnHeader_timeSourceMaster.Width = 100;
            // 
            // testTime_colHeader_System
            // 
            this.testTime_colHeader_System.Text = "Время ПК";
            this.testTime_colHeader_System.Width = 160;
            // 
            // testTime_colHeader_MasterBridgeTime
            // 
            this.testTime_colHeader_MasterBridgeTime.Text = "Мост Master";
            this.testTime_colHeader_MasterBridgeTime.Width = 100;
            // 
            // testTime_colHeader_MasterBridgeDelta
            // 
            this.testTime_colHeader_MasterBridgeDelta.Text = "Δ";
            this.testTime_colHeader_MasterBridgeDelta.Width = 60;
            // 
            // testTime_colHeader_MasterTime
            // 
            this.testTime_colHeader_MasterTime.Text = "Master";
            this.testTime_colHeader_MasterTime.Width = 100;
            // 
            // testTime_colHeader_MasterDelta
            // 
            this.testTime_colHeader_MasterDelta.Text = "Δ";
            this.testTime_colHeader_MasterDelta.Width = 60;
            // 
            // testTime_colHeader_SlaveTime
            // 
            this.testTime_colHeader_SlaveTime.Text = "Slave";
            this.testTime_colHeader_SlaveTime.Width = 100;
            // 
            // testTime_colHeader_SlaveDelta
            // 
            this.testTime_colHeader_SlaveDelta.Text = "Δ";
            this.testTime_colHeader_SlaveDelta.Width = 60;
            // 
            // testTime_colHeader_SlaveBridgeTime
            // 
            this.testTime_colHeader_SlaveBridgeTime.Text = "Мост Slave";
            this.testTime_colHeader_SlaveBridgeTime.Width = 100;
            // 
            // testTime_colHeader_SlaveBridgeDelta
            // 
            this.testTime_colHeader_SlaveBridgeDelta.Text = "Δ";
            this.testTime_colHeader_SlaveBridgeDelta.Width = 60;
            // 
            // columnHeader_logDateTime
            // 
            this.columnHeader_logDateTime.Text = "Время";
            this.columnHeader_logDateTime.Width = 180;
            // 
            // columnHeader_logMsgType
            // 
            this.columnHeader_logMsgType.Text = "Тип";
            this.columnHeader_logMsgType.Width = 100;
            // 
            // columnHeader_logDescription
            // 
            this.columnHeader_logDescription.Text = "Описание";
            this.columnHeader_logDescription.Width = 900;
            // 
            // columnHeader_ds_ld
            // 
            this.columnHeader_ds_ld.Text = "LD";
            this.columnHeader_ds_ld.Width = 120;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.HeaderText = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.HeaderText = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.HeaderText = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.HeaderText = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.HeaderText = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.HeaderText = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.HeaderText = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.HeaderText = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.ReadOnly = true;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Элемент";
            this.columnHeader10.Width = 300;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Описание";
            this.columnHeader11.Width = 300;
            // 
            // testTime_colHeader_FPATime
            // 
            this.testTime_colHeader_FPATime.Text = "ФПА";
            this.testTime_colHeader_FPATime.Width = 100;
            // 
            // testTime_colHeader_FPADelta
            // 
            this.testTime_colHeader_FPADelta.Text = "Δ";
            this.testTime_colHeader_FPADelta.Width = 60;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Время ПК";
            this.columnHeader12.Width = 160;
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Мост Master";
            this.columnHeader13.Width = 100;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Δ";
            this.columnHeader14.Width = 60;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Master";
            this.columnHeader15.Width = 100;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Δ";
            this.columnHeader16.Width = 60;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text = "Slave";
            this.columnHeader17.Width = 100;
            // 
            // columnHeader18
            // 
            this.columnHeader18.Text = "Δ";
            this.columnHeader18.Width = 60;
            // 
            // columnHeader19
            // 
            this.columnHeader19.Text = "Мост Slave";
            this.columnHeader19.Width = 100;
            // 
            // columnHeader20
            // 
            this.columnHeader20.Text = "Δ";
            this.columnHeader20.Width = 60;
            // 
            // columnHeader21
            // 
            this.columnHeader21.Text = "ФПА";
            this.columnHeader21.Width = 100;
            // 
            // columnHeader22
            // 
            this.columnHeader22.Text = "Δ";
            this.columnHeader22.Width = 60;
            // 
            // testTime_colHeader_Number
            // 
            this.testTime_colHeader_Number.Text = "№";
            this.testTime_colHeader_Number.Width = 50;
            // 
            // testTimeFalse_colHeader_Number
            // 
            this.testTimeFalse_colHeader_Number.Text = "№";
            this.testTimeFalse_colHeader_Number.Width = 50;
            // 
            // columnHeader_ds_size
            // 
            this.columnHeader_ds_size.Text = "Размер";
            this.columnHeader_ds_size.Width = 80;
            // 
            // dataGridViewTextBoxColumn18
            // 
            this.dataGridViewTextBoxColumn18.HeaderText = "dataGridViewTextBoxColumn18";
            this.dataGridViewTextBoxColumn18.Name = "dataGridViewTextBoxColumn18";
            this.dataGridViewTextBoxColumn18.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn19
            // 
            this.dataGridViewTextBoxColumn19.HeaderText = "dataGridViewTextBoxColumn19";
            this.dataGridViewTextBoxColumn19.Name = "dataGridViewTextBoxColumn19";
            this.dataGridViewTextBoxColumn19.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn20
            // 
            this.dataGridViewTextBoxColumn20.HeaderText = "dataGridViewTextBoxColumn20";
            this.dataGridViewTextBoxColumn20.Name = "dataGridViewTextBoxColumn20";
            this.dataGridViewTextBoxColumn20.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn21
            // 
            this.dataGridViewTextBoxColumn21.HeaderText = "dataGridViewTextBoxColumn21";
            this.dataGridViewTextBoxColumn21.Name = "dataGridViewTextBoxColumn21";
            this.dataGridViewTextBoxColumn21.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn13
            // 
            this.dataGridViewTextBoxColumn13.HeaderText = "Команда";
            this.dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
            this.dataGridViewTextBoxColumn13.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn14
            // 
            this.dataGridViewTextBoxColumn14.HeaderText = "Без контроля";
            this.dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
            this.dataGridViewTextBoxColumn14.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn15
            // 
            this.dataGridViewTextBoxColumn15.HeaderText = "Местная";
            this.dataGridViewTextBoxColumn15.Name = "dataGridViewTextBoxColumn15";
            this.dataGridViewTextBoxColumn15.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn16
            // 
            this.dataGridViewTextBoxColumn16.HeaderText = "Удалённая";
            this.dataGridViewTextBoxColumn16.Name = "dataGridViewTextBoxColumn16";
            this.dataGridViewTextBoxColumn16.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn17
            // 
            this.dataGridViewTextBoxColumn17.HeaderText = "Неисправность";
            this.dataGridViewTextBoxColumn17.Name = "dataGridViewTextBoxColumn17";
            this.dataGridViewTextBoxColumn17.ReadOnly = true;
            // 
            // MinTime
            // 
            this.MinTime.HeaderText = "Мин. время";
            this.MinTime.Name = "MinTime";
            this.MinTime.ReadOnly = true;
            // 
            // MaxTime
            // 
            this.MaxTime.HeaderText = "Макс. время";
            this.MaxTime.Name = "MaxTime";
            this.MaxTime.ReadOnly = true;
            // 
            // MeanTime
            // 
            this.MeanTime.HeaderText = "Ср. время";
            this.MeanTime.Name = "MeanTime";
            this.MeanTime.ReadOnly = true;
            // 
            // Missed
            // 
            this.Missed.HeaderText = "Пропущено";
            this.Missed.Name = "Missed";
            this.Missed.ReadOnly = true;
            // 
            // ch_FileName
            // 
            this.ch_FileName.Text = "Имя файла";
            this.ch_FileName.Width = 300;
            // 
            // ch_fileSize
            // 
            this.ch_fileSize.Text = "Размер";
            this.ch_fileSize.Width = 120;
            // 
            // ch_status
            // 
            this.ch_status.Text = "Состояние";
            this.ch_status.Width = 200;
            // 
            // ch_eth_value
            // 
            this.ch_eth_value.Text = "Значение";
            this.ch_eth_value.Width = 200;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Время";
            this.columnHeader7.Width = 200;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Тип / ID";
            this.columnHeader9.Width = 150;
            // 
            // columnHeader23
            // 
            this.columnHeader23.Text = "Параметры";
            this.columnHeader23.Width = 600;
            // 
            // MAC
            // 
            this.MAC.HeaderText = "MAC";
            this.MAC.Name = "MAC";
            this.MAC.ReadOnly = true;
            // 
            // goID
            // 
            this.goID.HeaderText = "goID";
            this.goID.Name = "goID";
            this.goID.ReadOnly = true;
            // 
            // goCBref
            // 
            this.goCBref.HeaderText = "goCBref";
            this.goCBref.Name = "goCBref";
            this.goCBref.ReadOnly = true;
            // 
            // cnfgRev
            // 
            this.cnfgRev.HeaderText = "confRev";
            this.cnfgRev.Name = "cnfgRev";
            this.cnfgRev.ReadOnly = true;
            // 
            // appID
            // 
            this.appID.HeaderText = "AppID";
            this.appID.Name = "appID";
            this.appID.ReadOnly = true;
            // 
            // state
            // 
            this.state.HeaderText = "Состояние";
            this.state.Name = "state";
            this.state.ReadOnly = true;
            // 
            // columnHeader24
            // 
            this.columnHeader24.Text = "№";
            this.columnHeader24.Width = 50;
            // 
            // columnHeader25
            // 
            this.columnHeader25.Text = "Параметр";
            this.columnHeader25.Width = 300;
            // 
            // columnHeader26
            // 
            this.columnHeader26.Text = "Параметр";
            this.columnHeader26.Width = 150;
            // 
            // columnHeader27
            // 
            this.columnHeader27.Text = "Значение";
            this.columnHeader27.Width = 150;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Параметр";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Значение";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // FormSCL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Controls.Add(this.splitContainer12);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menu_strip_main);
            this.MainMenuStrip = this.menu_strip_main;
            this.Name = "FormSCL";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Конфигуратор МЭК 61850";
            this.Load += new System.EventHandler(this.MainFormLoad);
            this.menu_strip_main.ResumeLayout(false);
            this.menu_strip_main.PerformLayout();
            this.splitContainer12.Panel1.ResumeLayout(false);
            this.splitContainer12.Panel2.ResumeLayout(false);
            this.splitContainer12.ResumeLayout(false);
            this.tc_61850_main.ResumeLayout(false);
            this.tp_settings.ResumeLayout(false);
            this.tp_settings.PerformLayout();
            this.splitContainer6.Panel1.ResumeLayout(false);
            this.splitContainer6.Panel2.ResumeLayout(false);
            this.splitContainer6.ResumeLayout(false);
            this.gb_device_info.ResumeLayout(false);
            this.gb_device_info.PerformLayout();
            this.panel_master.ResumeLayout(false);
            this.panel_master.PerformLayout();
            this.panel_slave.ResumeLayout(false);
            this.panel_slave.PerformLayout();
            this.tc_options.ResumeLayout(false);
            this.tp_dev_settings.ResumeLayout(false);
            this.tp_dev_settings.PerformLayout();
            this.gb_ip_addr.ResumeLayout(false);
            this.gb_ip_addr.PerformLayout();
            this.gp_comProt_select.ResumeLayout(false);
            this.gp_comProt_select.PerformLayout();
            this.gb_61850Common_info.ResumeLayout(false);
            this.gb_61850Common_info.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox21.ResumeLayout(false);
            this.groupBox21.PerformLayout();
            this.groupBox18.ResumeLayout(false);
            this.groupBox18.PerformLayout();
            this.gb_ntp_settings.ResumeLayout(false);
            this.gb_ntp_settings.PerformLayout();
            this.groupBox17.ResumeLayout(false);
            this.groupBox17.PerformLayout();
            this.groupBox20.ResumeLayout(false);
            this.groupBox20.PerformLayout();
            this.groupBox19.ResumeLayout(false);
            this.groupBox19.PerformLayout();
            this.gb_timeSynch.ResumeLayout(false);
            this.gb_timeSynch.PerformLayout();
            this.gb_timeCabinetMC.ResumeLayout(false);
            this.gb_timeCabinetMC.PerformLayout();
            this.gb_board_controls.ResumeLayout(false);
            this.gb_board_controls.PerformLayout();
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.gp_OutType_select.ResumeLayout(false);
            this.gp_OutType_select.PerformLayout();
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.gp_InType_select.ResumeLayout(false);
            this.gp_InType_select.PerformLayout();
            this.groupBox31.ResumeLayout(false);
            this.groupBox31.PerformLayout();
            this.tp_ds_settings.ResumeLayout(false);
            this.tp_ds_settings.PerformLayout();
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel2.ResumeLayout(false);
            this.splitContainer5.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.tp_rcb_settings_new.ResumeLayout(false);
            this.tp_rcb_settings_new.PerformLayout();
            this.tp_rcb_settings.ResumeLayout(false);
            this.tp_rcb_settings.PerformLayout();
            this.tp_gcb_settings.ResumeLayout(false);
            this.tp_gcb_settings.PerformLayout();
            this.tp_osc_settings.ResumeLayout(false);
            this.tp_osc_settings.PerformLayout();
            this.tp_60870_settings.ResumeLayout(false);
            this.tp_60870_settings.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tp_60870_104_settings.ResumeLayout(false);
            this.tp_60870_104_settings.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.tp_timeouts.ResumeLayout(false);
            this.tp_timeouts.PerformLayout();
            this.splitContainer16.Panel1.ResumeLayout(false);
            this.splitContainer16.Panel2.ResumeLayout(false);
            this.splitContainer16.ResumeLayout(false);
            this.tp_spec_settings.ResumeLayout(false);
            this.tp_spec_settings.PerformLayout();
            this.groupBox25.ResumeLayout(false);
            this.groupBox25.PerformLayout();
            this.groupBox23.ResumeLayout(false);
            this.groupBox23.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.tp_time_settings.ResumeLayout(false);
            this.tp_time_settings.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tp_keys.ResumeLayout(false);
            this.tp_keys.PerformLayout();
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            this.gb_test_mode.ResumeLayout(false);
            this.gb_test_mode.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox_sim.ResumeLayout(false);
            this.groupBox_sim.PerformLayout();
            this.gb_generic_func.ResumeLayout(false);
            this.gb_generic_func.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tp_keys_rx.ResumeLayout(false);
            this.tp_keys_rx.PerformLayout();
            this.tp_keys_tx.ResumeLayout(false);
            this.tp_keys_tx.PerformLayout();
            this.tp_cmd_mm.ResumeLayout(false);
            this.tp_cmd_mm.PerformLayout();
            this.splitContainer18.Panel1.ResumeLayout(false);
            this.splitContainer18.Panel2.ResumeLayout(false);
            this.splitContainer18.ResumeLayout(false);
            this.groupBox26.ResumeLayout(false);
            this.groupBox26.PerformLayout();
            this.gb_CmdDir_selector.ResumeLayout(false);
            this.gb_CmdDir_selector.PerformLayout();
            this.tp_goose_sub.ResumeLayout(false);
            this.tp_goose_sub.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabControl_subscriptions.ResumeLayout(false);
            this.tp_subscr.ResumeLayout(false);
            this.tp_subscr.PerformLayout();
            this.split_con_subscription.Panel1.ResumeLayout(false);
            this.split_con_subscription.Panel2.ResumeLayout(false);
            this.split_con_subscription.ResumeLayout(false);
            this.split_con_goose_subscr_details.Panel1.ResumeLayout(false);
            this.split_con_goose_subscr_details.Panel2.ResumeLayout(false);
            this.split_con_goose_subscr_details.ResumeLayout(false);
            this.tp_manual_subs.ResumeLayout(false);
            this.tp_manual_subs.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tc_goose_subsc.ResumeLayout(false);
            this.tp_dev_subs.ResumeLayout(false);
            this.tp_dev_subs.PerformLayout();
            this.splitContainer9.Panel1.ResumeLayout(false);
            this.splitContainer9.Panel2.ResumeLayout(false);
            this.splitContainer9.ResumeLayout(false);
            this.tp_events.ResumeLayout(false);
            this.tp_events.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.gb_events_cntrls.ResumeLayout(false);
            this.gb_events_cntrls.PerformLayout();
            this.gb_event_filters.ResumeLayout(false);
            this.gb_event_filters.PerformLayout();
            this.gb_ev_type_time.ResumeLayout(false);
            this.gb_ev_type_time.PerformLayout();
            this.gb_ev_filters_type.ResumeLayout(false);
            this.gb_ev_filters_type.PerformLayout();
            this.gb_events_list.ResumeLayout(false);
            this.gb_events_list.PerformLayout();
            this.tp_update_fw.ResumeLayout(false);
            this.tp_update_fw.PerformLayout();
            this.sc_fw_update.Panel1.ResumeLayout(false);
            this.sc_fw_update.Panel2.ResumeLayout(false);
            this.sc_fw_update.ResumeLayout(false);
            this.splitContainer7.Panel1.ResumeLayout(false);
            this.splitContainer7.Panel2.ResumeLayout(false);
            this.splitContainer7.ResumeLayout(false);
            this.tc_hex_files.ResumeLayout(false);
            this.splitContainer8.Panel1.ResumeLayout(false);
            this.splitContainer8.Panel2.ResumeLayout(false);
            this.splitContainer8.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tp_files.ResumeLayout(false);
            this.tp_files.PerformLayout();
            this.splitContainer19.Panel1.ResumeLayout(false);
            this.splitContainer19.Panel2.ResumeLayout(false);
            this.splitContainer19.ResumeLayout(false);
            this.tp_extensions.ResumeLayout(false);
            this.tp_extensions.PerformLayout();
            this.splitContainer15.Panel1.ResumeLayout(false);
            this.splitContainer15.Panel2.ResumeLayout(false);
            this.splitContainer15.ResumeLayout(false);
            this.groupBox34.ResumeLayout(false);
            this.groupBox34.PerformLayout();
            this.groupBox35.ResumeLayout(false);
            this.groupBox35.PerformLayout();
            this.tp_monitor.ResumeLayout(false);
            this.tp_monitor.PerformLayout();
            this.tabControl2.ResumeLayout(false);
            this.tp_monitor_subs.ResumeLayout(false);
            this.tp_monitor_subs.PerformLayout();
            this.splitContainer24.Panel1.ResumeLayout(false);
            this.splitContainer24.Panel2.ResumeLayout(false);
            this.splitContainer24.ResumeLayout(false);
            this.gp_monitor_goose_sub.ResumeLayout(false);
            this.gp_monitor_goose_sub.PerformLayout();
            this.tp_monitor_mcu_comm.ResumeLayout(false);
            this.tp_monitor_mcu_comm.PerformLayout();
            this.gb_mcu_comm_state.ResumeLayout(false);
            this.gb_mcu_comm_state.PerformLayout();
            this.panel13.ResumeLayout(false);
            this.panel13.PerformLayout();
            this.tp_monitor_time_synch.ResumeLayout(false);
            this.tp_monitor_time_synch.PerformLayout();
            this.tp_monitor_bkd_state.ResumeLayout(false);
            this.tp_monitor_bkd_state.PerformLayout();
            this.splitContainer23.Panel1.ResumeLayout(false);
            this.splitContainer23.Panel2.ResumeLayout(false);
            this.splitContainer23.ResumeLayout(false);
            this.gp_ConnectionController_link_state.ResumeLayout(false);
            this.gp_ConnectionController_link_state.PerformLayout();
            this.tp_monitor_mcu_link.ResumeLayout(false);
            this.tp_monitor_mcu_link.PerformLayout();
            this.splitContainer22.Panel1.ResumeLayout(false);
            this.splitContainer22.Panel2.ResumeLayout(false);
            this.splitContainer22.ResumeLayout(false);
            this.groupBox30.ResumeLayout(false);
            this.groupBox30.PerformLayout();
            this.groupBox32.ResumeLayout(false);
            this.groupBox32.PerformLayout();
            this.tp_monitor_extInterfaces.ResumeLayout(false);
            this.tp_monitor_extInterfaces.PerformLayout();
            this.splitContainer20.Panel1.ResumeLayout(false);
            this.splitContainer20.Panel2.ResumeLayout(false);
            this.splitContainer20.ResumeLayout(false);
            this.groupBox27.ResumeLayout(false);
            this.groupBox27.PerformLayout();
            this.splitContainer21.Panel1.ResumeLayout(false);
            this.splitContainer21.Panel2.ResumeLayout(false);
            this.splitContainer21.ResumeLayout(false);
            this.groupBox29.ResumeLayout(false);
            this.groupBox29.PerformLayout();
            this.groupBox28.ResumeLayout(false);
            this.groupBox28.PerformLayout();
            this.tp_monitor_log.ResumeLayout(false);
            this.tp_monitor_log.PerformLayout();
            this.splitContainer13.Panel1.ResumeLayout(false);
            this.splitContainer13.Panel2.ResumeLayout(false);
            this.splitContainer13.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tp_debug.ResumeLayout(false);
            this.tp_debug.PerformLayout();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.tabControl_tests.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.splitContainer10.Panel1.ResumeLayout(false);
            this.splitContainer10.Panel2.ResumeLayout(false);
            this.splitContainer10.ResumeLayout(false);
            this.gb_testTime_singleTests.ResumeLayout(false);
            this.gb_testTime_singleTests.PerformLayout();
            this.gb_testTime_multipleTests.ResumeLayout(false);
            this.gb_testTime_multipleTests.PerformLayout();
            this.groupBox22.ResumeLayout(false);
            this.groupBox22.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.splitContainer11.Panel1.ResumeLayout(false);
            this.splitContainer11.Panel2.ResumeLayout(false);
            this.splitContainer11.ResumeLayout(false);
            this.splitContainer14.Panel1.ResumeLayout(false);
            this.splitContainer14.Panel2.ResumeLayout(false);
            this.splitContainer14.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox33.ResumeLayout(false);
            this.groupBox33.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.groupBox24.ResumeLayout(false);
            this.groupBox24.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.cms_ds_edit_menu.ResumeLayout(false);
            this.fileservice_menuStrip.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
