/*
 * A user control that edits one report control block: Set spreads a device's t_one_rcb_settings
 * record across text boxes, check boxes and radio buttons, and Get builds a new record from them
 * with the same bit masks. Get also asks the device's firmware feature checks how the dataset and
 * logical device numbers are encoded. Whenever the LDevice text changes, the dataset list is
 * refilled for that device. A button collapses or expands the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommClassLib;

namespace IEC61850App.UI
{
    public partial class ReportControlBlockSettings : UserControl
    {
        public ReportControlBlockSettings()
        {
            InitializeComponent();
        }

        public void SetDelegate(CommClassLib.Device.Device_t device)
        {
        }
        public void Clear(int rcb_num)
        {
            foreach (Control c in this.Controls)
            {
                if (c is System.Windows.Forms.CheckBox)
                    ((CheckBox)c).Checked = false;
                else
                    if (c is System.Windows.Forms.TextBox)
                    ((TextBox)c).Text = "";
            }
            // The default name takes the index as given, so rcb_num 3 gives "RCB3".
            tb_rcb_name.Text = "RCB" + rcb_num.ToString();
        }
        public void Set(CommClassLib.Device.Device_t device, CommClassLib.Device.Device_t.t_one_rcb_settings settings, int rcb_num)
        {
            Description = CommClassLib.Device.Device_t.GetDeviceDefaultName_byRCB(rcb_num) + ": " + new string(settings.rcbName);
            
            string s = "";
            s = new string(settings.rcbName);
            // Only a terminator at position 1 to 64 triggers trimming; for example, "RCB1\0\0…"
            // becomes "RCB1". With no terminator (-1) or a leading one (0), the raw 65-char string
            // is kept.
            int length = s.IndexOf('\0');
            if ((length > 0) && (length < 65))
            {
                s = s.Substring(0, length);
                s = s.Trim('\0',' ','\'');
            }
            tb_rcb_name.Text = s;
            
            tb_rptID.Text = new string(settings.rptID);
            tb_convRev.Text = settings.confRev.ToString();
            tb_bufTm.Text = settings.bufTm.ToString();
            tb_IntgPd.Text = settings.intgPd.ToString();

            // Get uses the same optFlds bit for each check box, so a value round-trips; for
            // example, 0x03 checks SEQ_NUM and TIME_STAMP only.
            cb_BUFFER_OVERFLOW.Checked = ((settings.optFlds & 0x20) != 0);
            cb_SEQ_NUM.Checked = ((settings.optFlds & 0x01) != 0);
            cb_TIME_STAMP.Checked = ((settings.optFlds & 0x02) != 0);
            cb_REASON_FOR_INCLUSION.Checked = ((settings.optFlds & 0x04) != 0);
            cb_DATA_SET.Checked = ((settings.optFlds & 0x08) != 0);
            cb_DATA_REFERENCE.Checked = ((settings.optFlds & 0x10) != 0);
            cb_ENTRY_ID.Checked = ((settings.optFlds & 0x40) != 0);
            cb_CONF_REV.Checked = ((settings.optFlds & 0x80) != 0);

            cb_DATA_CHANGED.Checked = ((settings.trgOpt & 0x01) != 0);
            cb_DATA_UPDATE.Checked = ((settings.trgOpt & 0x04) != 0);
            cb_GI.Checked = ((settings.trgOpt & 0x10) != 0);
            cb_INTEGRITY.Checked = ((settings.trgOpt & 0x08) != 0);
            cb_QUALITY_CHANGED.Checked = ((settings.trgOpt & 0x02) != 0);

            // Bit 0x01 picks buffered, otherwise unbuffered. Bits 0x04 and 0x08 pick a dataset
            // type; the two radio buttons share a group box, so with neither bit set the earlier
            // choice stays.
            if ((settings.startConditions & 0x01) != 0)
                rb_rep_type_BUFFERED.Checked = true;
            else rb_rep_type_UNBUFFERED.Checked = true;
            if ((settings.startConditions & 0x04) != 0)
                ds_type_ATTRIBUTES.Checked = true;
            if ((settings.startConditions & 0x08) != 0)
                ds_type_OBJECTS.Checked = true;
            // Bit 0x20 is inverted: when set, the block is left out of the model.
            if ((settings.startConditions & 0x20) != 0)
                cb_used.Checked = false;
            else
                cb_used.Checked = true;

            // This runs before the dataset text is assigned below, so it tests whatever text the
            // box holds at this point.
            if (cb_rcb_dataset.Text.Contains("attr"))
            {
                ds_type_ATTRIBUTES.Checked = true;
                ds_type_OBJECTS.Checked = false;
            }

            
            string ds_name = "";
            // Assigning the LDevice text raises TextChanged, which already refills the dataset
            // list before the dataset name is set.
            cb_rcb_ldevice.Text= (device.RCB_getDeviceName(settings,rcb_num));
            ds_name = device.RCB_getDataSetName(settings,rcb_num);
            cb_rcb_dataset.Text = ds_name;
            // Replaces the earlier description; for example, rcb_num 0, device "SYS" and name
            // "RCB1" give "Report 1 - SYS: RCB1".
            Description = "Report " + (rcb_num + 1).ToString() + " - " + cb_rcb_ldevice.Text + ": " + new string(settings.rcbName).TrimEnd('\0');
            
            Update_ComboBox_dataset();
        }

        private string _description ;
        public string Description
        {
            get { return _description; }
            // Every assignment also refreshes the bold heading label.
            set { _description = value; l_desc.Text = _description; }
        }
        public CommClassLib.Device.Device_t.t_one_rcb_settings Get(CommClassLib.Device.Device_t device)
        {
            bool is_same_rcbStruct_61850 = device.mainInfo61850.FuncIsAvailableInFW_confDSinRCB();
            bool is_FW_AvailableInFW_triggersModel = device.mainInfo61850.FuncIsAvailableInFW_triggersModel();

            CommClassLib.Device.Device_t.t_one_rcb_settings rcb_struct = new CommClassLib.Device.Device_t.t_one_rcb_settings();
            char[] cr;
            
            cr = tb_rcb_name.Text.ToCharArray();
            // The fixed buffers are 65 and 130 chars, and shorter text leaves trailing zeros.
            // Longer text makes Array.Copy throw.
            rcb_struct.rcbName = new char[65];
            Array.Copy(cr, rcb_struct.rcbName, cr.Length);
            // Without the confDSinRCB layout, this byte holds the name length instead of a dataset
            // number. The one for rptID below does the same.
            if (!is_same_rcbStruct_61850) rcb_struct.dsetNumber = (byte)cr.Length;
            
            cr = tb_rptID.Text.ToCharArray();
            rcb_struct.rptID = new char[130];
            Array.Copy(cr, rcb_struct.rptID, cr.Length);
            if (!is_same_rcbStruct_61850) rcb_struct.ldeviceNumber = (byte)cr.Length;

            uint parsed;
            // Any text that is empty, negative or not numeric, such as "abc" or "-1", becomes 0.
            rcb_struct.confRev = uint.TryParse(tb_convRev.Text, out parsed) ? parsed : 0;
            rcb_struct.bufTm = uint.TryParse(tb_bufTm.Text, out parsed) ? parsed : 0;
            rcb_struct.intgPd = uint.TryParse(tb_IntgPd.Text, out parsed) ? parsed : 0;
            rcb_struct.optFlds = 0;
            if (cb_BUFFER_OVERFLOW.Checked) rcb_struct.optFlds |= 0x20;
            if (cb_SEQ_NUM.Checked) rcb_struct.optFlds |= 0x01;
            if (cb_TIME_STAMP.Checked) rcb_struct.optFlds |= 0x02;
            if (cb_REASON_FOR_INCLUSION.Checked) rcb_struct.optFlds |= 0x04;
            if (cb_DATA_SET.Checked) rcb_struct.optFlds |= 0x08;
            if (cb_DATA_REFERENCE.Checked) rcb_struct.optFlds |= 0x10;
            if (cb_ENTRY_ID.Checked) rcb_struct.optFlds |= 0x40;
            if (cb_CONF_REV.Checked) rcb_struct.optFlds |= 0x80;

            rcb_struct.trgOpt=0;
            if (cb_DATA_CHANGED.Checked) rcb_struct.trgOpt |= 0x01;
            if (cb_DATA_UPDATE.Checked) rcb_struct.trgOpt |= 0x04;
            if (cb_GI.Checked) rcb_struct.trgOpt |= 0x10;
            if (cb_INTEGRITY.Checked) rcb_struct.trgOpt |= 0x08;
            if (cb_QUALITY_CHANGED.Checked) rcb_struct.trgOpt |= 0x02;

            rcb_struct.startConditions = 0;
            if (rb_rep_type_BUFFERED.Checked) rcb_struct.startConditions |= 0x01;
            if (ds_type_ATTRIBUTES.Checked) rcb_struct.startConditions |= 0x04;
            if (ds_type_OBJECTS.Checked) rcb_struct.startConditions |= 0x08;
            // The "not used" bit is written only when the firmware supports dynamic datasets.
            if ((!cb_used.Checked) && device.mainInfo61850.FuncIsAvailableInFW_dynamicDS()) rcb_struct.startConditions |= 0x20;
            // Bit 0x10 marks that the record uses the confDSinRCB layout.
            if (is_same_rcbStruct_61850) rcb_struct.startConditions |= 0x10;

            if (device.mainInfo61850.FuncIsAvailableInFW_dynamicDS())
            {
                // With dynamic datasets, 0xFF goes in the LDevice slot, and the dataset is looked
                // up by index from its name.
                rcb_struct.ldeviceNumber = 0xFF;
                rcb_struct.dsetNumber = device.GetDataSetIndex_byName(cb_rcb_dataset.Text);
            }
            else if (is_same_rcbStruct_61850)
            {
                int ds_num = 0;
                int ld_num = 0;
                CommClassLib.Device.Device_t.Get_LD_defaultDSparams(ref ld_num,ref ds_num, cb_rcb_dataset.Text);
                rcb_struct.ldeviceNumber = (byte)ld_num;
                rcb_struct.dsetNumber = (byte)ds_num;
                // When that firmware lacks the triggers model, datasets above 6 on LDevice 0 are
                // reset; for example, ld 0 and ds 7 store 0. If neither branch runs, the two bytes
                // keep the lengths written above.
                if ((ld_num == 0) && (!is_FW_AvailableInFW_triggersModel)) { if (ds_num > 6) rcb_struct.dsetNumber = 0; }
            }
            return rcb_struct;
        }
        int number;
        void Update_ComboBox_dataset()
        {
            // Clears and refills the items from the list for the current LDevice text.
            cb_rcb_dataset.Items.Clear();
            foreach (string ds_name in CommClassLib.Device.Device_t.Get_DSlist(cb_rcb_ldevice.Text))
                cb_rcb_dataset.Items.Add(ds_name);
        }
        /// <summary>
        /// TextUpdate fires on typing, and TextChanged also fires on programmatic changes, so
        /// either path refills the list.
        /// </summary>
        private void cb_rcb_ldevice_TextUpdate(object sender, EventArgs e)
        {
            Update_ComboBox_dataset();
        }

        private void cb_rcb_ldevice_TextChanged(object sender, EventArgs e)
        {
            Update_ComboBox_dataset();
        }

        private void b_change_rcb_size_Click(object sender, EventArgs e)
        {
            // From the designer height of 215, the first click collapses the control to 40 and
            // shows "+". The next click expands it to 270.
            if (this.Size.Height > 50)
            {
                this.Height = 40;
                b_change_rcb_size.Text = "+";
            }
            else
            {
                this.Height = 270;
                b_change_rcb_size.Text = "-";
            }
        }
    }
}
