/*
 * A WinForms user control that edits one GOOSE control block's publisher settings, converting
 * between a Device_t.t_one_gcb_settings record and its controls. Set fills the controls from a
 * record and subscribes to the device's data-set list and rename callbacks, and Get builds a new
 * record from the controls. Both unpack or pack the startConditions bit flags and the tci field.
 * Firmware support for dynamic data sets decides whether the data-set box is editable or shows a
 * fixed name, and _interface_for_static_ds carries that choice to the event handlers.
 */
using CommClassLib.Device;
using System;
using System.Windows.Forms;

namespace IEC61850App.UI
{
    public partial class GooseControlBlockSettings : UserControl
    {
        private string _description;
        /// <summary>
        /// Block index from Set; picks the fixed data-set name, the default data-set offset and the
        /// settings_mas entry checked on rename.
        /// </summary>
        private int _controlBlock_index;
        /// <summary>
        /// Stays true until Set finds dynamic data-set support; while true, list refreshes do not
        /// change the selection and the type radio buttons recompute the fixed name.
        /// </summary>
        private bool _interface_for_static_ds = true;

        public GooseControlBlockSettings()
        {
            InitializeComponent();
        }

        public String Description 
        { 
            get { return _description; } 
            set 
            {
                _description = value;
                groupBox2.Text = _description;
            } 
        }

        /// <summary>
        /// Rebuilds the list from the device, remembering the current text so dynamic mode
        /// reselects the same name; if that name is gone, index 0 is selected.
        /// </summary>
        private void UpdateDataSetList(Device_t device)
        {
            String selected_ds = cb_gcb_datset.Text;
            int ds_text_index = 0;
            
            var data_sets = device.GetDeviceDataSet_asList(true);

            cb_gcb_datset.Items.Clear();
            foreach (String item in data_sets)
            {
                cb_gcb_datset.Items.Add(item);
                if (selected_ds == item) { ds_text_index = cb_gcb_datset.Items.Count - 1; }
            }

            if (!_interface_for_static_ds && cb_gcb_datset.Items.Count > 0)
                cb_gcb_datset.SelectedIndex = ds_text_index;
        }

        private void UpdateDataSetName(Device_t device, int ds_index)
        {
            // Reacts only in dynamic mode, and only when the renamed data set is the one this
            // block's stored settings point to.
            if (!_interface_for_static_ds && device.Settings_61850.publisher.settings_mas[_controlBlock_index].ds_num == ds_index)
            {
                cb_gcb_datset.Text = device.Settings_61850.server61850_ds.ds_list[ds_index].GetDataSetName();
            }
        }

        private void UpdateDataSetState_staticDS()
        {
            _interface_for_static_ds = true;

            // Block 0 gets the 1_32 outputs name and any other index gets 33_64, with the attr
            // variant when ATTRIBUTES is checked.
            if (_controlBlock_index == 0)
            {
                if (rb_ds_attributes.Checked)
                    cb_gcb_datset.Text = "DataSet_OUTPUTS_attr_1_32";
                else
                    cb_gcb_datset.Text = "DataSet_OUTPUTS_1_32";
            }
            else
            {
                if (rb_ds_attributes.Checked)
                    cb_gcb_datset.Text = "DataSet_OUTPUTS_attr_33_64";
                else
                    cb_gcb_datset.Text = "DataSet_OUTPUTS_33_64";
            }
            cb_gcb_datset.Enabled = false;
            gb_ds_type.Enabled = true;
        }
     
        public void Set(Device_t device, Device_t.t_one_gcb_settings _setting, String desc, int index)
        {
            Description = desc;
            _controlBlock_index = index;

            if (_setting.goID != null)
            {
                tb_GoID_publish.Text = new String(_setting.goID).TrimEnd('\0');
            }
            else
            {
                tb_GoID_publish.Text = String.Empty;
            }

            if (_setting.dst_mac != null)
            {
                mtb_dst_mac_publish.Text = BitConverter.ToString(_setting.dst_mac);
            }
            else
            {
                mtb_dst_mac_publish.Text = String.Empty;
            }

            // Bits used here: 0x01 GoEna at start, 0x02 OBJECTS data set, 0x04 use VLAN, 0x08
            // ds_num is valid, 0x10 set means not in the model, so that box is inverted.
            cb_addToModel.Checked = ((_setting.startConditions & 0x10) == 0) ? true : false;
            cb_publishing_en_on_start.Checked = ((_setting.startConditions & 0x01) != 0) ? true : false;
            cb_use_vlan.Checked = ((_setting.startConditions & 0x04) != 0) ? true : false;
            rb_ds_objects.Checked = ((_setting.startConditions & 0x02) != 0) ? true : false;
            // Both radio buttons come from bit 0x02, so exactly one ends up checked.
            rb_ds_attributes.Checked = ((_setting.startConditions & 0x02) == 0) ? true : false;

            tb_convRev.Text = _setting.confRev.ToString();

            // tci holds PCP in bits 13–15, CFI in bit 12 and VID in bits 0–11; for example, 0xA005
            // gives PCP 5, CFI off and VID 5.
            int vLAN_p = _setting.tci >> 13;
            nud_pcp.Value = vLAN_p;
            bool vLAN_cfi = ((_setting.tci & 0x1000) != 0) ? true : false;
            cb_cfi.Checked = vLAN_cfi;
            int vLAN_id = _setting.tci & 0x0FFF;
            nud_vid.Value = vLAN_id;

            nud_appid_publish.Value = _setting.appID;

            // составить список DataSets и событие обновления этого списка
            //
            UpdateDataSetList(device);
            if (!device.mainInfo61850.FuncIsAvailableInFW_dynamicDS())
            {
                UpdateDataSetState_staticDS();
            }
            else
            {
                // With 0x08 clear there is no stored ds_num, so a default set is used: index 6
                // plus the block index, or 8 plus it for ATTRIBUTES (block 1 with ATTRIBUTES gives
                // 9), if that index is in range.
                if ((_setting.startConditions & 0x08) == 0)
                {
                    // применяем дефолтный DataSet
                    var ds_def = Device_t.CreateDefDataSets();
                    int ds_n = 6 + _controlBlock_index;
                    if (rb_ds_attributes.Checked) { ds_n = 8 + _controlBlock_index; }
                    if (ds_n < ds_def.ds_list.Length)
                    {
                        cb_gcb_datset.Text = ds_def.ds_list[ds_n].GetDataSetName();
                    }
                }
                else
                {
                    cb_gcb_datset.Text = device.Settings_61850.server61850_ds.ds_list[_setting.ds_num].GetDataSetName();
                }

                _interface_for_static_ds = false;
                // Disabling the type group keeps the radio handler from running the static-name
                // logic in dynamic mode.
                gb_ds_type.Enabled = false;
                cb_gcb_datset.Enabled = true;
            }
            // Removing before adding keeps one subscription per handler when Set is called more
            // than once on the same device.
            device.update_DS_delegate -= new Device_t.UpdateDataSetsOnUI(UpdateDataSetList);
            device.update_DS_delegate += new Device_t.UpdateDataSetsOnUI(UpdateDataSetList);

            device.nameUpdate_DS_delegate -= new Device_t.NameUpdatedDataSets(UpdateDataSetName);
            device.nameUpdate_DS_delegate += new Device_t.NameUpdatedDataSets(UpdateDataSetName);
        }

        public Device_t.t_one_gcb_settings Get(Device_t device)
        {
            Device_t.t_one_gcb_settings one_gcb = new Device_t.t_one_gcb_settings();

            char[] array12 = tb_GoID_publish.Text.ToCharArray();
            // goID is a 129-char buffer padded with '\0', which Set trims; text longer than 129
            // characters makes Array.Copy throw.
            one_gcb.goID = new char[129];
            Array.Copy(array12, one_gcb.goID, array12.Length);

            one_gcb.startConditions = 0;

            if (device.mainInfo61850.FuncIsAvailableInFW_dynamicDS())
            {
                one_gcb.ds_num = device.GetDataSetIndex_byName(cb_gcb_datset.Text);
                one_gcb.startConditions |= 0x08;
            }
            else
            {
                one_gcb.ds_num = (Byte)array12.Length;
            }

            one_gcb.dst_mac = CommClassLib.Utils.CommonUtils.ToMACBytes( mtb_dst_mac_publish.Text );

            uint confRev;
            // If parsing fails, confRev is 0.
            UInt32.TryParse(tb_convRev.Text, out confRev);
            one_gcb.confRev = confRev;

            // Bit 0x10 is written only when the firmware supports dynamic data sets.
            if (device.mainInfo61850.FuncIsAvailableInFW_dynamicDS())
            {
                if (!cb_addToModel.Checked)
                {
                    one_gcb.startConditions |= 0x10;
                }
            }

            if (cb_publishing_en_on_start.Checked)
                one_gcb.startConditions |= 0x01;

            if (cb_use_vlan.Checked)
                one_gcb.startConditions |= 0x04;

            if (rb_ds_objects.Checked) one_gcb.startConditions |= 0x02;

            // Repacks the fields Set unpacked; for example, PCP 5 with CFI and VID 100 gives
            // 0xA000 | 0x1000 + 100 = 0xB064.
            one_gcb.tci = 0;
            one_gcb.tci += (ushort)((ushort)nud_pcp.Value << 13);
            if (cb_cfi.Checked) one_gcb.tci |= 0x1000;
            one_gcb.tci += (ushort)(nud_vid.Value);

            one_gcb.appID = (ushort)nud_appid_publish.Value;

            return one_gcb;
        }

        /// <summary>
        /// Clears the text fields and option checkboxes; the VLAN values, the data-set type and the
        /// mode flag keep their values.
        /// </summary>
        public void Clear()
        {
            tb_GoID_publish.Text = "";
            mtb_dst_mac_publish.Text = String.Empty;
            tb_convRev.Text = "";
            nud_appid_publish.Value = 0;
            cb_gcb_datset.Enabled = false;
            cb_addToModel.Checked = false;
            cb_publishing_en_on_start.Checked = false;
            cb_use_vlan.Checked = false;
        }

        private void rb_ds_attributes_CheckedChanged(object sender, EventArgs e)
        {
            // In dynamic mode the data-set type does not affect the shown name.
            if (_interface_for_static_ds)
            {
                UpdateDataSetState_staticDS();
            }
        }
    }
}
