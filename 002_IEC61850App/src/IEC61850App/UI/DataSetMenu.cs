/*
 * Edits one IEC 61850 dataset definition in a dialog: its name, its logical device number and a
 * list of up to 96 (group, index) element entries. The constructor builds a fixed tree in which
 * top-level nodes are groups (group number = position + 1), their children are objects and the
 * grandchildren are attributes such as stVal, q and t. UpdatePanels projects
 * actualDS_settings.element_list onto tree checkmarks and a numbered list view. A user tick goes
 * through GetElementByNode to a (group, index) pair, which AfterCheck stores in the first free
 * slot or removes with a left shift, and then UpdatePanels rebuilds both views.
 * form_isReadyForUpdate is cleared whenever code sets checkmarks, so those changes do not re-enter
 * AfterCheck; results stay in the public FormResult and actualDS_settings fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IEC61850App.UI
{
    /// <summary>
    /// Dialog that edits one dataset's settings through a checkable tree of groups, objects and
    /// attributes, mirrored by a numbered list of the selected entries.
    /// </summary>
    public class DataSetMenu : Form
    {
        /// <summary>
        /// Links one child of the Signals group, by its "LD.Object" text, to the key under which
        /// the device's signal name table lists it.
        /// </summary>
        public struct DS_SignalPoles
        {
            /// <summary>
            /// Key of the last DS_names_signal entry matched by Create_SignalElement, or 0 when
            /// nothing matched; for group 1 this, not the tree position, is what elmt_index holds
            /// modulo 64.
            /// </summary>
            public byte device_index;
            public string listView_name;
        }

        /// <summary>
        /// Managed mirror of the Win32 TVITEM structure, passed by reference to SendMessage so the
        /// tree view can change one node's state bits.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 8)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        /// <summary>
        /// Win32 SendMessage overload taking a TVITEM by reference; here it is used only with
        /// TVM_SETITEM.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(
            IntPtr hWnd,
            int Msg,
            IntPtr wParam,
            ref TVITEM lParam);

        /// <summary>
        /// TVIF_STATE tells the control that only state and stateMask in the TVITEM are to be
        /// applied.
        /// </summary>
        private const int TVIF_STATE = 0x8;
        /// <summary>
        /// Bits 12–15 of an item state hold the state image index; in a CheckBoxes tree that image
        /// is the checkbox, and index 0 shows none.
        /// </summary>
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        private const int TV_FIRST = 0x1100;
        /// <summary>
        /// 0x1100 + 63 = 0x113F, the tree view message that applies a TVITEM to an existing node.
        /// </summary>
        private const int TVM_SETITEM = TV_FIRST + 63;

        /// <summary>
        /// Starts as Cancel, so closing the window any way other than the OK button leaves Cancel.
        /// </summary>
        public DialogResult FormResult = DialogResult.Cancel;

        /// <summary>
        /// Edited in place: AfterCheck adds and removes element entries directly, and the OK button
        /// writes name and ld_num.
        /// </summary>
        public CommClassLib.Device.Device_t.t_one_DS_settings actualDS_settings;
        private CommClassLib.Device.Device_t actualDevice;
        /// <summary>
        /// False while code changes checkmarks and until the constructor's UpdatePanels finishes,
        /// so AfterCheck ignores those changes instead of treating them as user edits.
        /// </summary>
        private bool form_isReadyForUpdate = false;
        private bool form_mouseIsDownOnElement;

        private IContainer components;
        private Panel panel1;
        private ComboBox cb_ds_logicalDevice;
        private Label label2;
        private TextBox tb_ds_name;
        private Label label1;
        private SplitContainer splitContainer1;
        private Button button2;
        private Button b_ok;
        private TreeView tv_datasetElemnts;
        private ListView lv_elementsList;
        private ColumnHeader ch_num;
        private ColumnHeader ch_name;
        private ColumnHeader cn_description;
        private SplitContainer splitContainer2;
        private Label label_desc;
        private Splitter splitter1;

        /// <summary>
        /// One entry per child of the Signals group, in the same order, so a child's tree position
        /// indexes this list; filled by Create_SignalElement during construction.
        /// </summary>
        List<DS_SignalPoles> signalElements = new List<DS_SignalPoles>();

        /// <summary>
        /// Clears the node's state image through TVM_SETITEM, which removes its checkbox while the
        /// tree keeps CheckBoxes on; applied to every group header so only objects and attributes
        /// can be ticked.
        /// </summary>
        private void HideCheckBox(TreeView tvw, TreeNode node)
        {
            TVITEM tvi = new TVITEM();
            tvi.hItem = node.Handle;
            tvi.mask = TVIF_STATE;
            tvi.stateMask = TVIS_STATEIMAGEMASK;
            tvi.state = 0;
            SendMessage(tvw.Handle, TVM_SETITEM, IntPtr.Zero, ref tvi);
        }

        /// <summary>
        /// Adds the three attribute children stVal, q and t and returns the same node, so calls can
        /// be nested inside Nodes.Add.
        /// </summary>
        private TreeNode CreateSPSnode(TreeNode parent)
        {
            parent.Nodes.Add("stVal");
            parent.Nodes.Add("q");
            parent.Nodes.Add("t");
            return parent;
        }
        /// <summary>
        /// Registers one Signals object: splits node.Text at the first '.', e.g. "LSRX1.RxOp" into
        /// "LSRX1" and "RxOp", and takes the DS_names_signal key whose text contains both parts.
        /// Text without a '.' makes Remove throw.
        /// </summary>
        private void Create_SignalElement(TreeNode parent, TreeNode node)
        {
            DS_SignalPoles signalPoles = new DS_SignalPoles();
                      
            string name = node.Text;
            string device_name = name.Remove(name.IndexOf('.'));
            string element_name = name.Remove(0,name.IndexOf('.') + 1);
            // The loop does not stop at a match, so when several entries contain both parts the
            // last one wins; keys outside 0..255 make Convert.ToByte throw.
            foreach (KeyValuePair<int, string> _name in CommClassLib.Device.Device_t.DatSetsNames.DS_names_signal)
            {
                if (_name.Value.Contains(device_name) && _name.Value.Contains(element_name))
                {                  
                        signalPoles.device_index = Convert.ToByte(_name.Key);
                }
            }
            signalPoles.listView_name = name;
            // Only node.Text is read; the child added under parent is a new node built by
            // CreateSPSnode.
            parent.Nodes.Add(CreateSPSnode(new TreeNode(name)));
            // Appended in the same order as the tree child, keeping signalElements[i] aligned with
            // parent.Nodes[i].
            signalElements.Add(signalPoles);
        }      
      
        /// <summary>
        /// Fills the header controls, builds the whole element tree in a fixed order and then runs
        /// UpdatePanels to show the current entries. The order of top-level nodes must stay as it
        /// is: each node's position plus one is the elmt_group stored in the dataset (Signals 1,
        /// SAC 2, CmdRx 3 … direction keys 34).
        /// </summary>
        public DataSetMenu(CommClassLib.Device.Device_t device, CommClassLib.Device.Device_t.t_one_DS_settings selected_ds_settings)
        {
            InitializeComponent();
            actualDevice = device;
            actualDS_settings = selected_ds_settings;
            // Trailing '\0' bytes of the stored name are trimmed for display.
            tb_ds_name.Text = System.Text.Encoding.ASCII.GetString(selected_ds_settings.name).TrimEnd('\0');
            try
            {
                // ld_num 1..4 selects the matching entry; 0 gives -1 (no selection), and values
                // past the four entries throw and fall back to the first.
                cb_ds_logicalDevice.SelectedIndex = selected_ds_settings.ld_num - 1;
            }
            catch (Exception ex) { cb_ds_logicalDevice.SelectedIndex = 0; };

            device.Setting_61850_Get_InputsCount();
            device.Setting_61850_Get_OutputsCount();
            device.Setting_61850_Get_ERMCount();
            device.Setting_61850_Get_MMCount();

            tv_datasetElemnts.CheckBoxes = true;
            // Discards the seven placeholder groups from InitializeComponent so that group
            // numbering starts at the Signals node built below.
            tv_datasetElemnts.Nodes.Clear();
                                           //Системное Логическое Устройство

            TreeNode nd_node = tv_datasetElemnts.Nodes.Add("[SYS] Сигнализация (Signals)");
            HideCheckBox(tv_datasetElemnts, nd_node);

            HideCheckBox(tv_datasetElemnts, nd_node);
            
            TreeNode node;                          
            
            // Each of these 20 signals gets a tree child and a signalElements entry at the same
            // position.
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LLN0.LEDRs")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LLN0.Loc")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LLN0.Health")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LLN0.WrnLEDSt")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LPHD1.PwrUp")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LPHD1.PhyHealth")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LPHD1.DevAlmLEDSt")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("CABIDOR1.DOpn")));                    
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("ICRC1.CRChg")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LCCH1.ChLiv")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LSRX1.RxOp")));
            // Create_SignalElement reads only this node's Text; the child it adds under the group
            // is built by CreateSPSnode.
            node = new TreeNode("LSRX1.RxBlk");            
            node.Nodes.Add("general");
            node.Nodes.Add("q");
            node.Nodes.Add("t");           
            Create_SignalElement(nd_node, node);
            
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LSRX1.LosSig")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LSRX1.Test")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LSRX1.LoLevHiHzAlm")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LSRX1.LoSnr")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LSRX1.SecHzSig")));                      
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LSTX1.TxOp")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LSTX1.Test")));
            Create_SignalElement(nd_node, CreateSPSnode(new TreeNode("LSTX1.LoLevHiHzSig")));

            nd_node = tv_datasetElemnts.Nodes.Add("[SYS] Общие ключи (SAC)");
            HideCheckBox(tv_datasetElemnts, nd_node);
            // Group 2 objects have no attribute children, so only whole-object entries (index
            // 0..63) can be chosen here.
            nd_node.Nodes.Add("LSRX1.Beh");
            nd_node.Nodes.Add("LSTX1.Beh");

            nd_node = tv_datasetElemnts.Nodes.Add("[SYS] Прием команд (CmdRx)");
            HideCheckBox(tv_datasetElemnts, nd_node);
            // 64 objects fill positions 0..63, the most an index taken modulo 64 can address; the
            // other 64-entry groups hit the same limit.
            for (int Cmd_num = 1; Cmd_num <= 64; Cmd_num++)
            {
                nd_node.Nodes.Add(CreateSPSnode(new TreeNode("LSRX1.CmdRx" + Cmd_num.ToString())));
            }


            nd_node = tv_datasetElemnts.Nodes.Add("[SYS] Передача команд (CmdTx)");
            HideCheckBox(tv_datasetElemnts, nd_node);
            for (int Cmd_num = 1; Cmd_num <= 64; Cmd_num++)
            {
                nd_node.Nodes.Add(CreateSPSnode( new TreeNode("LSTX1.CmdTx" + Cmd_num.ToString())));
            }

                  //Логическое Устройство Виртуальных Выходов

            nd_node = tv_datasetElemnts.Nodes.Add("[RX01] Выходы команд (Outputs)");
            HideCheckBox(tv_datasetElemnts, nd_node);
            for (int RT = 1; RT <= 64; RT++)
            {
                nd_node.Nodes.Add(CreateSPSnode(new TreeNode("RXRTPC" + RT.ToString() + ".NamCmd")));
            }

            nd_node = tv_datasetElemnts.Nodes.Add("[RX01] Ключи блокировки команд ПРМ (SAR)");
            HideCheckBox(tv_datasetElemnts, nd_node);
            for (int RT = 1; RT <= 64; RT++)
            {
                nd_node.Nodes.Add(new TreeNode("RXRTPC" + RT.ToString() + ".Beh"));
            }
            
                   //Логическое Устройство Виртуальных Входов           

            nd_node = tv_datasetElemnts.Nodes.Add("[TX01] Входы команд (Inputs)");
            HideCheckBox(tv_datasetElemnts, nd_node);
            for (int RT = 1; RT <= 64; RT++)
            {
                nd_node.Nodes.Add(CreateSPSnode(new TreeNode("TXRTPC" + RT.ToString() + ".NamCmd")));
            }

            nd_node = tv_datasetElemnts.Nodes.Add("[SYS] Светодиоды команд ПРМ");
            HideCheckBox(tv_datasetElemnts, nd_node);
            for (int i = 0; i < 64; i++)
            {
                // Two blocks of 32: i = 40 gives block 40/32+1 = 2 and input 40%32+1 = 9, i.e.
                // "LEDRXGGIO2.Ind9".
                nd_node.Nodes.Add(new TreeNode("LEDRXGGIO" + ((i / 32) + 1).ToString() + ".Ind" + ((i % 32) + 1).ToString()));
            }

            nd_node = tv_datasetElemnts.Nodes.Add("[SYS] Светодиоды команд ПРД");
            HideCheckBox(tv_datasetElemnts, nd_node);
            for (int i = 0; i < 64; i++)
            {
                nd_node.Nodes.Add(new TreeNode("LEDTXGGIO" + ((i / 32) + 1).ToString() + ".Ind" + ((i % 32) + 1).ToString()));
            }

                    //Логические Устройства Коммутаторов (12 шт)
            for (int i = 0; i < 12; i++)
            {
                // Groups 10–21, one per unit; each holds Ind1..Ind8 at positions 0–7 followed by
                // SPCSO1..SPCSO8 at positions 8–15.
                nd_node = tv_datasetElemnts.Nodes.Add("[CMT01] Входы и ключи МУ" + (i + 1).ToString());
                HideCheckBox(tv_datasetElemnts, nd_node);
                for (int j = 0; j < 8; j++)
                {
                    nd_node.Nodes.Add(new TreeNode("MMGGIO" + (i + 1).ToString() + ".Ind" + (j + 1).ToString()));
                }

                for (int j = 0; j < 8; j++)
                {
                    nd_node.Nodes.Add(new TreeNode("MMGGIO" + (i + 1).ToString() + ".SPCSO" + (j + 1).ToString()));
                }
            }

            for (int i = 0; i < 12; i++)
            {
                // Groups 22–33, each with 24 Ind objects and no attribute children.
                nd_node = tv_datasetElemnts.Nodes.Add("[CMT01] Выходные реле МИР" + (i + 1).ToString());
                HideCheckBox(tv_datasetElemnts, nd_node);
                for (int j = 0; j < 24; j++)
                {
                    nd_node.Nodes.Add(new TreeNode("ERMGGIO" + (i + 1).ToString() + ".Ind" + (j + 1).ToString()));
                }
            }

                                       //Виртуальные выходы
            nd_node = tv_datasetElemnts.Nodes.Add("[RX01] Ключи направлений");
            HideCheckBox(tv_datasetElemnts, nd_node);
            // Group 34 lists only directions 1..8 whose GetOutputNum is positive, e.g. output 12
            // with key 2 gives "RXRTPC12.CmdDirMod2"; skipped directions leave no gap, so a
            // child's position is not its direction number.
            for (int dir_num = 0; dir_num < 8; dir_num++)
            {
                if (device.Settings_61850.spec.GetOutputNum(dir_num+1) > 0)
                {
                    nd_node.Nodes.Add(new TreeNode("RXRTPC" + device.Settings_61850.spec.GetOutputNum(dir_num + 1).ToString() + ".CmdDirMod" + device.Settings_61850.spec.GetDirKeyIndex(dir_num + 1).ToString()));
                }
            }
            // Runs last because mapping group 1 entries back to tree positions needs the finished
            // signalElements.
            UpdatePanels();
        }

        /// <summary>
        /// Unchecks the node and all its descendants depth first; each change raises AfterCheck,
        /// which acts unless form_isReadyForUpdate is false.
        /// </summary>
        private void ResetNodeRecursive(TreeNode node)
        {
            node.Checked = false;
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                ResetNodeRecursive(node.Nodes[i]);
            }

        }
       
       
        /// <summary>
        /// Rebuilds both views from element_list: ticks the tree node for each used entry and adds
        /// a list row with name and description from GetFullName, with AfterCheck suppressed
        /// throughout.
        /// </summary>
        public void UpdatePanels()
        {
            form_isReadyForUpdate = false;
            CommClassLib.Device.Device_t.t_DS_element_settings[] element_list = actualDS_settings.element_list;
            lv_elementsList.Items.Clear();
            foreach (CommClassLib.Device.Device_t.t_DS_element_settings _ds_element in element_list)
            {
                // Group 0 marks a free slot and is skipped.
                if (_ds_element.elmt_group == 0) continue;
                byte item_group = _ds_element.elmt_group;
                byte item_index = _ds_element.elmt_index;
                if (item_group == 0x01)
                {
                    // Group 1 indexes are stored as attribute offset plus device_index; this turns
                    // them back into offset plus tree position. E.g. stored 130 keeps 128 and
                    // looks up device_index 2; if that signal is child 5, item_index becomes 133.
                    item_index = (byte)((byte)(_ds_element.elmt_index / 64)*64);
                    var _index = signalElements.FindIndex(x => x.device_index == _ds_element.elmt_index % 64);
                    item_index += (byte)_index;
                }
                // Entries whose group or position lies beyond the tree are not ticked but still
                // get a list row below.
                if (item_group <= tv_datasetElemnts.GetNodeCount(false))
                {
                    TreeNode node_group = tv_datasetElemnts.Nodes[item_group - 1];
                    if (node_group.GetNodeCount(false) > item_index % 64)
                    {
                        // 0..63 means a whole object, so the object and all its attributes are
                        // ticked and the attributes greyed; 64..127, 128..191 and 192..255 tick
                        // only the first, second or third attribute of object item_index % 64.
                        if (item_index <= 63)
                        {
                            node_group.Nodes[item_index].Checked = true;
                            if (node_group.Nodes[item_index].GetNodeCount(false) > 0)
                            {
                                foreach(TreeNode _node in node_group.Nodes[item_index].Nodes)
                                {
                                    _node.Checked = true;
                                    _node.ForeColor = System.Drawing.Color.Gray;
                                }
                            }
                        }
                        else if (item_index <= 127)
                        {
                            if (node_group.Nodes[item_index % 64].GetNodeCount(false) > 0)
                            {
                                node_group.Nodes[item_index % 64].Nodes[0].Checked = true;
                            }
                        }
                        else if (item_index <= 191)
                        {
                            if (node_group.Nodes[item_index % 64].GetNodeCount(false) > 1)
                            {
                                node_group.Nodes[item_index % 64].Nodes[1].Checked = true;
                            }
                        }
                        else
                        {
                            if (node_group.Nodes[item_index % 64].GetNodeCount(false) > 2)
                            {
                                node_group.Nodes[item_index % 64].Nodes[2].Checked = true;
                            }
                        }
                    }
                }

                // The first column is the 1-based row number; GetFullName is called twice, for the
                // name [0] and the description [1].
                lv_elementsList.Items.Add((lv_elementsList.Items.Count + 1).ToString());
                lv_elementsList.Items[lv_elementsList.Items.Count - 1].SubItems.Add(CommClassLib.Device.Device_t.DataSet_Settings.GetFullName(actualDevice.Settings_61850, _ds_element)[0]);
                lv_elementsList.Items[lv_elementsList.Items.Count - 1].SubItems.Add(CommClassLib.Device.Device_t.DataSet_Settings.GetFullName(actualDevice.Settings_61850, _ds_element)[1]);

            }

            form_isReadyForUpdate = true;
        }

        /// <summary>
        /// Turns a tree node into the (group, index) pair used in element_list: group is its
        /// top-level ancestor's position + 1, index is the object position at level 1 and object
        /// position + 64, 128 or 192 for the first three attributes at level 2; group headers give
        /// index 0.
        /// </summary>
        private CommClassLib.Device.Device_t.t_DS_element_settings GetElementByNode(TreeNode _node)
        {

            CommClassLib.Device.Device_t.t_DS_element_settings new_DSEelement = new CommClassLib.Device.Device_t.t_DS_element_settings();
            TreeNode tn = _node;
            while (tn.Level != 0)
            {
                tn = tn.Parent;
            }
            byte i = 0;
            i = Convert.ToByte(tn.Index + 1);
            byte j = 0;
            if (_node.Level == 1)
            {
                j = Convert.ToByte(_node.Index);
                // When an object is unticked, its attributes are unticked and reset to black with
                // AfterCheck suppressed, undoing the grey set by UpdatePanels; AfterSelect calls
                // this method too, so selecting an unticked object does the same.
                if (!_node.Checked)
                {
                    if(_node.GetNodeCount(false) > 0)
                    {
                        form_isReadyForUpdate = false;
                        foreach(TreeNode nd in _node.Nodes)
                        {
                            nd.Checked = false;
                            nd.ForeColor = System.Drawing.Color.Black;
                        }
                        form_isReadyForUpdate = true;
                    }
                }
            }
            else if (_node.Level == 2)
            {
                // Example: attribute "q" (child 1) of object 5 gives 5 + 128 = 133; children past
                // index 2 get no offset.
                j = Convert.ToByte(_node.Parent.Index);
                if (_node.Index == 0)
                    j += 64;
                else if (_node.Index == 1)
                    j += 128;
                else if (_node.Index == 2)
                    j += 192;
            }
            // Signals store device_index instead of tree position: 133 becomes 128 +
            // signalElements[5].device_index.
            if(i==1)
            {
                byte _i = j;
                j = (byte)((byte)(_i / 64)*64);
                j += signalElements[_i % 64].device_index;
            }
            new_DSEelement.elmt_group = i;
            new_DSEelement.elmt_index = j;
            return new_DSEelement;
        }

        /// <summary>
        /// Keeps element_list in step with a user tick: a ticked object or attribute goes into the
        /// first free slot, an unticked one is removed, then both views are rebuilt.
        /// </summary>
        private void tv_datasetElemnts_AfterCheck(object sender, TreeViewEventArgs e)
        {           
            if (!form_isReadyForUpdate) return;
            CommClassLib.Device.Device_t.t_DS_element_settings _node = GetElementByNode(e.Node);
            byte node_group = _node.elmt_group;
            byte node_index = _node.elmt_index;
            if (e.Node.Checked)
            {
                // Ticking a whole object first drops its separate attribute entries, so the object
                // and its attributes are not stored twice.
                if (node_index <= 63)
                {
                    DeleteElementInSelectedDS(node_group, (byte)(64 + node_index % 64));
                    DeleteElementInSelectedDS(node_group, (byte)(128 + node_index % 64));
                    DeleteElementInSelectedDS(node_group, (byte)(192 + node_index % 64));
                }


                // Scans the 96 slots for the first with group 0; when all are used the tick is not
                // stored.
                for (int i = 0; i < 96; i++)
                {
                    if (actualDS_settings.element_list[i].elmt_group == 0)
                    {
                        actualDS_settings.element_list[i].elmt_group = node_group; actualDS_settings.element_list[i].elmt_index = node_index;
                        break;
                    }
                }
            }
            else { DeleteElementInSelectedDS(node_group, node_index); };
            UpdatePanels();
        }

        /// <summary>
        /// Ticks the node and all of its direct children when state is true; false leaves them
        /// unchanged.
        /// </summary>
        private void ObjectNodeSet(ref TreeNode object_node, bool state)
        {
            if (state)
            {
                object_node.Checked = true;
                if (object_node.GetNodeCount(false) > 0)
                {
                    foreach (var _item in object_node.Nodes)
                    {
                        ((TreeNode)_item).Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first entry equal to (group, index) by moving every later slot one place
        /// left and clearing slot 95; e.g. [A, B, C, free…] without B becomes [A, C, free…]. No
        /// match leaves the list unchanged.
        /// </summary>
        private void DeleteElementInSelectedDS(byte group, byte index)
        {
            bool push = false;
            for (int i = 0; i < 96; i++)
            {
                if (actualDS_settings.element_list[i].elmt_group == group && actualDS_settings.element_list[i].elmt_index == index)
                    push = true;


                if (push)
                {
                    if (i < 95)
                    {
                        actualDS_settings.element_list[i].elmt_group = actualDS_settings.element_list[i + 1].elmt_group;
                        actualDS_settings.element_list[i].elmt_index = actualDS_settings.element_list[i + 1].elmt_index;
                    }
                    else
                    {
                        actualDS_settings.element_list[i].elmt_group = 0;
                        actualDS_settings.element_list[i].elmt_index = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Commits the header fields: the name as ASCII bytes of exactly the text's length, ld_num
        /// as selected position + 1 (0 when nothing is selected). Element edits were already
        /// written by AfterCheck.
        /// </summary>
        private void b_ok_Click(object sender, EventArgs e)
        {
            FormResult = DialogResult.OK;
            actualDS_settings.name = System.Text.Encoding.ASCII.GetBytes(tb_ds_name.Text);
            actualDS_settings.ld_num = (byte)(cb_ds_logicalDevice.SelectedIndex + 1);
            this.Close();
        }

        /// <summary>
        /// Leaves name and ld_num as they were; element_list changes already made by AfterCheck
        /// remain in actualDS_settings.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.FormResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// Releases the designer-created components before the base form disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
       
        /// <summary>
        /// Shows the description for the selected node's (group, index) in label_desc.
        /// </summary>
        private void tv_datasetElemnts_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var _ds_element = GetElementByNode(e.Node);
            label_desc.Text = CommClassLib.Device.Device_t.DataSet_Settings.GetFullName(actualDevice.Settings_61850, _ds_element)[1];

        }
        /// <summary>
        /// Creates and lays out the controls and wires the click, AfterCheck and AfterSelect
        /// handlers; the seven tree nodes it adds are cleared by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            TreeNode treeNode1 = new TreeNode("Сигнализация (Signals)");
            TreeNode treeNode2 = new TreeNode("Общие ключи (SAC)");
            TreeNode treeNode3 = new TreeNode("Прием команд (CmdRx)");
            TreeNode treeNode4 = new TreeNode("Передача команд (CmdTx)");
            TreeNode treeNode5 = new TreeNode("Выходы команд (Outputs)");
            TreeNode treeNode6 = new TreeNode("Ключи блокировки команд ПРМ (SAR)");
            TreeNode treeNode7 = new TreeNode("Входы команд (Inputs)");
            panel1 = new Panel();
            button2 = new Button();
            b_ok = new Button();
            cb_ds_logicalDevice = new ComboBox();
            label2 = new Label();
            tb_ds_name = new TextBox();
            label1 = new Label();
            splitContainer1 = new SplitContainer();
            splitContainer2 = new SplitContainer();
            tv_datasetElemnts = new TreeView();
            label_desc = new Label();
            splitter1 = new Splitter();
            lv_elementsList = new ListView();
            ch_num = new ColumnHeader();
            ch_name = new ColumnHeader();
            cn_description = new ColumnHeader();
            panel1.SuspendLayout();
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(button2);
            panel1.Controls.Add(b_ok);
            panel1.Controls.Add(cb_ds_logicalDevice);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(tb_ds_name);
            panel1.Controls.Add(label1);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.MaximumSize = new Size(0, 100);
            panel1.MinimumSize = new Size(0, 100);
            panel1.Name = "panel1";
            panel1.Size = new Size(742, 100);
            panel1.TabIndex = 0;
            // 
            // button2
            // 
            button2.Location = new Point(639, 71);
            button2.Name = "button2";
            button2.Size = new Size(91, 23);
            button2.TabIndex = 5;
            button2.Text = "Отмена";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // b_ok
            // 
            b_ok.Location = new Point(639, 37);
            b_ok.Name = "b_ok";
            b_ok.Size = new Size(91, 23);
            b_ok.TabIndex = 4;
            b_ok.Text = "Применить";
            b_ok.UseVisualStyleBackColor = true;
            b_ok.Click += b_ok_Click;
            // 
            // cb_ds_logicalDevice
            // 
            cb_ds_logicalDevice.FormattingEnabled = true;
            cb_ds_logicalDevice.Items.AddRange(new object[] { "SYS (Системное ЛУ)", "RX01 (Виртуальные ВЫХоды)", "TX01 (Виртуальные ВХоды)", "CMT01 (Коммутатор)" });
            cb_ds_logicalDevice.Location = new Point(256, 44);
            cb_ds_logicalDevice.Name = "cb_ds_logicalDevice";
            cb_ds_logicalDevice.Size = new Size(163, 21);
            cb_ds_logicalDevice.TabIndex = 3;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 47);
            label2.Name = "label2";
            label2.Size = new Size(207, 13);
            label2.TabIndex = 2;
            label2.Text = "Логическое устройство (Logical Device)";
            // 
            // tb_ds_name
            // 
            tb_ds_name.Location = new Point(256, 12);
            tb_ds_name.Name = "tb_ds_name";
            tb_ds_name.Size = new Size(163, 20);
            tb_ds_name.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 15);
            label1.Name = "label1";
            label1.Size = new Size(106, 13);
            label1.TabIndex = 0;
            label1.Text = "Имя (DataSet name)";
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 100);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(splitContainer2);
            splitContainer1.Panel1.Controls.Add(splitter1);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(lv_elementsList);
            splitContainer1.Size = new Size(742, 425);
            splitContainer1.SplitterDistance = 247;
            splitContainer1.TabIndex = 1;
            // 
            // splitContainer2
            // 
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.Location = new Point(3, 0);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            splitContainer2.Panel1.Controls.Add(tv_datasetElemnts);
            // 
            // splitContainer2.Panel2
            // 
            splitContainer2.Panel2.Controls.Add(label_desc);
            splitContainer2.Size = new Size(244, 425);
            splitContainer2.SplitterDistance = 382;
            splitContainer2.TabIndex = 2;
            // 
            // tv_datasetElemnts
            // 
            tv_datasetElemnts.Dock = DockStyle.Fill;
            tv_datasetElemnts.Location = new Point(0, 0);
            tv_datasetElemnts.Name = "tv_datasetElemnts";
            treeNode1.Name = "Signals";
            treeNode1.Text = "Сигнализация (Signals)";
            treeNode2.Name = "SAC";
            treeNode2.Text = "Общие ключи (SAC)";
            treeNode3.Name = "CmdRx";
            treeNode3.Text = "Прием команд (CmdRx)";
            treeNode4.Name = "CmdTx";
            treeNode4.Text = "Передача команд (CmdTx)";
            treeNode5.Name = "Outputs";
            treeNode5.Text = "Выходы команд (Outputs)";
            treeNode6.Name = "SAR";
            treeNode6.Text = "Ключи блокировки команд ПРМ (SAR)";
            treeNode7.Name = "Inputs";
            treeNode7.Text = "Входы команд (Inputs)";
            tv_datasetElemnts.Nodes.AddRange(new TreeNode[] { treeNode1, treeNode2, treeNode3, treeNode4, treeNode5, treeNode6, treeNode7 });
            tv_datasetElemnts.Size = new Size(244, 382);
            tv_datasetElemnts.TabIndex = 0;
            tv_datasetElemnts.AfterCheck += tv_datasetElemnts_AfterCheck;
            tv_datasetElemnts.AfterSelect += tv_datasetElemnts_AfterSelect;
            // 
            // label_desc
            // 
            label_desc.AutoSize = true;
            label_desc.Location = new Point(3, 0);
            label_desc.Name = "label_desc";
            label_desc.Size = new Size(57, 13);
            label_desc.TabIndex = 0;
            label_desc.Text = "Описание";
            // 
            // splitter1
            // 
            splitter1.Location = new Point(0, 0);
            splitter1.Name = "splitter1";
            splitter1.Size = new Size(3, 425);
            splitter1.TabIndex = 1;
            splitter1.TabStop = false;
            // 
            // lv_elementsList
            // 
            lv_elementsList.Columns.AddRange(new ColumnHeader[] { ch_num, ch_name, cn_description });
            lv_elementsList.Dock = DockStyle.Fill;
            lv_elementsList.HideSelection = false;
            lv_elementsList.Location = new Point(0, 0);
            lv_elementsList.Name = "lv_elementsList";
            lv_elementsList.Size = new Size(491, 425);
            lv_elementsList.TabIndex = 0;
            lv_elementsList.UseCompatibleStateImageBehavior = false;
            lv_elementsList.View = View.Details;
            // 
            // ch_num
            // 
            ch_num.Text = "№";
            ch_num.Width = 30;
            // 
            // ch_name
            // 
            ch_name.Text = "Наименование сигнала";
            ch_name.Width = 200;
            // 
            // cn_description
            // 
            cn_description.Text = "Описание";
            cn_description.Width = 300;
            // 
            // DataSetMenu
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(742, 525);
            Controls.Add(splitContainer1);
            Controls.Add(panel1);
            Name = "DataSetMenu";
            Text = "Настройка набора данных";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel2.ResumeLayout(false);
            splitContainer2.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
