/*
 * Shows a device's report control block settings in a ListView, one row per settings_mas entry,
 * with the row index also used as the index into settings_mas. LoadReports binds the device and
 * settings and hooks the device's data set update and delete delegates so the rows are rebuilt
 * when data sets change. Selecting a row loads that entry into the editor control below; the
 * button writes the editor back, and the row checkbox toggles bit 5 of startConditions.
 * ExportReports then fills in the logical device and data set numbers for the firmware's
 * capabilities. LoadReports must run before ExportReports, since ExportReports uses
 * displayed_device without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace IEC61850App.UI.UserControls
{
    public partial class Settings_Reports : UserControl
    {
        /// <summary>
        /// Stays null until LoadReports; the event handlers skip their work while it is null.
        /// </summary>
        CommClassLib.Device.Device_t displayed_device;
        /// <summary>
        /// LoadReports replaces this with the caller's object, so edits made here also change that
        /// object.
        /// </summary>
        CommClassLib.Device.Controller_61850_RCB_Settings displayed_settings = new CommClassLib.Device.Controller_61850_RCB_Settings();
        /// <summary>
        /// Set while LoadReports fills the rows, so that setting Checked in UpdateReport is not
        /// handled as a user toggle.
        /// </summary>
        bool _init_mode;
        public Settings_Reports()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called through update_DS_delegate; it reloads from the device's own reports settings,
        /// not from displayed_settings.
        /// </summary>
        public void UpdateDS_inReports(CommClassLib.Device.Device_t device)
        {
            LoadReports(device, device.Settings_61850.reports);
        }
        /// <summary>
        /// Called through delete_DS_delegate: each entry goes through ChangeRCB_after_DSdeleted
        /// with the deleted index, the new list replaces settings_mas, and the view is reloaded.
        /// </summary>
        public void DeleteDS_inReports(CommClassLib.Device.Device_t device, int ds_index)
        {
            var new_list = new List<CommClassLib.Device.Device_t.t_one_rcb_settings>();
            for (int i = 0; i < device.Settings_61850.reports.settings_mas.Count(); i++)
            {
                var new_rcb = device.ChangeRCB_after_DSdeleted(device.Settings_61850.reports.settings_mas[i], ds_index);
                new_list.Add(new_rcb);
            }
            device.Settings_61850.reports.settings_mas = new_list;
            LoadReports(device, device.Settings_61850.reports);
        }
        public void NameUpdateDS_inReports(CommClassLib.Device.Device_t device, int ds_index) { }

        /// <summary>
        /// Rebuilds one row; the order of the Add calls must match the column order set in
        /// InitializeComponent, and ExportReports reads the data set name back from subitem 3.
        /// </summary>
        void UpdateReport(int index)
        {
            listView_reports.Items[index].SubItems.Clear();
            var ds_name = "";
            listView_reports.Items[index].Text = displayed_device.RCB_getDeviceName(displayed_settings.settings_mas[index], index);
            ds_name = displayed_device.RCB_getDataSetName(displayed_settings.settings_mas[index], index);
            listView_reports.Items[index].SubItems.Add(new string(displayed_settings.settings_mas[index].rcbName));
            listView_reports.Items[index].SubItems.Add(new string(displayed_settings.settings_mas[index].rptID));
            listView_reports.Items[index].SubItems.Add(ds_name);
            listView_reports.Items[index].SubItems.Add(displayed_settings.settings_mas[index].confRev.ToString());
            listView_reports.Items[index].SubItems.Add(displayed_settings.settings_mas[index].bufTm.ToString());
            listView_reports.Items[index].SubItems.Add(displayed_settings.settings_mas[index].intgPd.ToString());
            // trgOpt as six binary digits, for example 5 becomes "000101".
            listView_reports.Items[index].SubItems.Add(Convert.ToString(displayed_settings.settings_mas[index].trgOpt, 2).PadLeft(6, '0'));
            // optFlds as nine binary digits plus a trailing "0", for example 3 becomes
            // "0000000110".
            listView_reports.Items[index].SubItems.Add(Convert.ToString(displayed_settings.settings_mas[index].optFlds, 2).PadLeft(9, '0') + "0");

            if ((displayed_settings.settings_mas[index].startConditions & 0b00000001) != 0)
                listView_reports.Items[index].SubItems.Add("Buffered");
            else
                listView_reports.Items[index].SubItems.Add("Unbuffered");

            // When called from button1_Click, _init_mode is false, so a change of Checked here
            // runs listView_reports_ItemChecked, which stores the same bit back.
            if ((displayed_settings.settings_mas[index].startConditions & 0b00100000) != 0)           // бит неактивности
                listView_reports.Items[index].Checked = false;
            else
                listView_reports.Items[index].Checked = true;


            listView_reports.Items[index].SubItems.Add(Convert.ToString(displayed_settings.settings_mas[index].ldeviceNumber, 10));
            listView_reports.Items[index].SubItems.Add(Convert.ToString(displayed_settings.settings_mas[index].dsetNumber, 10));
            // Debug flags column: startConditions as eight binary digits, for example 0x21 becomes
            // "00100001".
            listView_reports.Items[index].SubItems.Add(Convert.ToString(displayed_settings.settings_mas[index].startConditions, 2).PadLeft(8, '0'));
        }


        public void LoadReports(CommClassLib.Device.Device_t device, CommClassLib.Device.Controller_61850_RCB_Settings settings)
        {
            _init_mode = true;

            displayed_settings = settings;
            displayed_device = device;
            listView_reports.Items.Clear();

            // Removing before adding keeps one subscription per handler, since LoadReports is
            // called again from those same handlers.
            device.update_DS_delegate -= UpdateDS_inReports;
            device.update_DS_delegate += UpdateDS_inReports;
            device.delete_DS_delegate -= DeleteDS_inReports;
            device.delete_DS_delegate += DeleteDS_inReports;

            for (int i = 0; i < settings.settings_mas.Count; i++)
            {
                // An empty item is added first so that Items[i] exists when UpdateReport fills it.
                listView_reports.Items.Add("");
                UpdateReport(i);
            }
            // Selecting the first row raises SelectedIndexChanged, which loads that entry into the
            // editor.
            if (listView_reports.Items.Count > 0)
                listView_reports.Items[0].Selected = true;

            _init_mode = false;
            device.Update_dsInLDeviceList();
        }
        /// <summary>
        /// Returns the same displayed_settings object after rewriting each entry's ldeviceNumber
        /// and dsetNumber; one of three branches is chosen by the firmware capability checks.
        /// </summary>
        public CommClassLib.Device.Controller_61850_RCB_Settings ExportReports()
        {
            for (int i = 0; i < displayed_settings.settings_mas.Count; i++)
            {

                var rcb = (CommClassLib.Device.Device_t.t_one_rcb_settings)displayed_settings.settings_mas[i].DeepCopy();

                // The data set is found by the name shown in column 3; its index in ds_list
                // becomes dsetNumber and ldeviceNumber becomes 0xff. If the name matches
                // ds_list[2], dsetNumber is 2.
                if (displayed_device.mainInfo61850.FuncIsAvailableInFW_dynamicDS() == true)
                {
                    rcb.dsetNumber = 0;
                    rcb.ldeviceNumber = 0xff;
                    rcb.startConditions = (byte)(rcb.startConditions | 0b00010000);   // признак указания описания конфигурации DS в RCB
                    var find = false;
                    for (byte j = 0; j < displayed_device.Settings_61850.server61850_ds.ds_list.Length; j++)
                    {
                        var ds_name = displayed_device.Settings_61850.server61850_ds.ds_list[j].GetDataSetName();
                        if (string.Equals(ds_name, listView_reports.Items[i].SubItems[3].Text) == true)
                        {
                            rcb.dsetNumber = j;
                            find = true;
                            break;
                        }
                    }
                    // With no matching name, dsetNumber stays 0 and the inactivity bit is set.
                    if (find == false) rcb.startConditions = (byte)(rcb.startConditions | 0b00100000);     // bit N5 = 0b1
                                                                                                                    // если надо, то перевести SD в неактивную

                }
                else if (displayed_device.mainInfo61850.FuncIsAvailableInFW_confDSinRCB() == true)
                {
                    var _ds = 0;
                    var _ld = 0;
                    CommClassLib.Device.Device_t.Get_LD_defaultDSparams(ref _ld, ref _ds, listView_reports.Items[i].SubItems[3].Text);

                    rcb.ldeviceNumber = (byte)_ld;
                    rcb.dsetNumber = (byte)_ds;
                    rcb.startConditions = (byte)(rcb.startConditions | 0b00010000);                  // признак указания описания конфигурации DS в RCB
                    // For example, _ld 0 and _ds 7 without the triggers model give dsetNumber 0.
                    if ((_ld == 0) && (!displayed_device.mainInfo61850.FuncIsAvailableInFW_triggersModel()) && (_ds > 6))
                        rcb.dsetNumber = 0;  // на случай если конфигурция не считалась (ошибка где-то)

                }
                else
                {
                    var _ld = 0;
                    var _ds = 0;
                    // This branch passes the 1-based row number and the current startConditions.
                    CommClassLib.Device.Device_t.GetRCBInfo_v1(ref _ld, ref _ds, i + 1, rcb.startConditions);

                    rcb.ldeviceNumber = (byte)_ld;
                    rcb.dsetNumber = (byte)_ds;
                }
                displayed_settings.SetValueByIndex(rcb, i);
            }
            return displayed_settings;
        }



        private void listView_reports_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (displayed_device != null && listView_reports.SelectedItems.Count > 0)
            {
                // The row index is also the settings_mas index, because LoadReports adds one row
                // per entry in the same order.
                int i = listView_reports.Items.IndexOf(listView_reports.SelectedItems[0]);

                rcb_selectedSettings_control.Set(displayed_device, displayed_settings.settings_mas[i], i);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (displayed_device != null && listView_reports.SelectedItems.Count > 0)
            {
                int i = listView_reports.Items.IndexOf(listView_reports.SelectedItems[0]);

                // The editor's values replace the entry, and the row is redrawn from it.
                displayed_settings.SetValueByIndex(rcb_selectedSettings_control.Get(displayed_device), i);
                UpdateReport(i);
            }
        }

        /// <summary>
        /// Checked clears bit 5 of startConditions (mask 0b11011111) and unchecked sets it, so 0x21
        /// becomes 0x01 when checked; the result is written back through SetValueByIndex.
        /// </summary>
        private void listView_reports_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_init_mode == false && displayed_device != null)
            {
                int i = listView_reports.Items.IndexOf(e.Item);
                var setting = displayed_settings.settings_mas[i];
                if (e.Item.Checked == true)
                {
                    setting.startConditions = (byte)(setting.startConditions & 0b11011111);        // сбросить первый бит отключения (6го бита)
                }
                else
                {
                    setting.startConditions = (byte)(setting.startConditions | 0b00100000);        // взвести первый бит отключения (6го бита)
                }

                displayed_settings.SetValueByIndex(setting, i);

                // If the toggled row is the selected one, the editor is reloaded so that it shows
                // the new startConditions.
                if (listView_reports.SelectedItems.Count > 0 && i == listView_reports.SelectedItems[0].Index)
                    rcb_selectedSettings_control.Set(displayed_device, displayed_settings.settings_mas[i], i);
            }
        }

        /// <summary>
        /// Columns 10 to 12 are ld, ds and flags, in the order given to AddRange; at width 1 they
        /// are hidden.
        /// </summary>
        private void cb_addDbgFields_CheckStateChanged(object sender, EventArgs e)
        {
            if (cb_addDbgFields.Checked == true)
            {
                listView_reports.Columns[10].Width = 50;
                listView_reports.Columns[11].Width = 50;
                listView_reports.Columns[12].Width = 100;
            }
            else
            {
                listView_reports.Columns[10].Width = 1;
                listView_reports.Columns[11].Width = 1;
                listView_reports.Columns[12].Width = 1;
            }
        }
    }
}
