/*
 * Edits GOOSE subscriptions by hand and converts them into the records written to the device.
 * DeviceSubs holds the subscriptions with their data trees. SubscribedNodeList links a value path,
 * and optionally a quality path, of one subscription to a command number from 1 to 64 (ПА). After
 * each change, Dtgv1_load_info, UpdateNodesView and UpdateCmdsView rebuild the grid, tree and list
 * from these lists, and CurrentSub names the subscription whose tree is shown. Subscriptions and
 * Commands flatten the lists into fixed arrays of 32 and 256 entries, SaveXML and LoadXML store
 * paths as level indexes, and LoadFromSCL adds one subscription per GOOSE control block.
 */
using CommClassLib.IEC61850.DataTypes;
using CommClassLib.Utils;
using IEC61850.SCL;
using IEC61850App.Utils.Pdf.PdfGooseExport;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace IEC61850App.UI
{
    /// <summary>
    /// Ручная таблица GOOSE-подписок: подписки (заголовки GOOSE), дерево данных каждой подписки
    /// и назначение элементов данных командам ПА (значение и качество)
    /// </summary>
    public partial class SubscriptionControlManual : UserControl
    {
        /// <summary>
        /// Maximum depth of a path in a subscription's data tree. Every path byte array has this
        /// length, and tree nodes deeper than this cannot be assigned.
        /// </summary>
        const int PathInSubLevelNum = 7;

        #region Classes
        public enum GooseDataType
        {
            type_val,
            type_quality
        }

        public enum GooseNodeType
        {
            node_none,
            node_boolean,
            node_int,
            node_bitstring,
            node_timestamp,
            node_structure
        }

        /// <summary>
        /// Элемент данных GOOSE (узел дерева allData)
        /// </summary>
        public class GooseDataNode
        {
            public string Name;
            public GooseNodeType NodeType;
            public List<GooseDataNode> Nodes = new List<GooseDataNode>();
            /// <summary>
            /// Not serialized, because it points back up the tree; after deserializing, LoadXML
            /// restores it with SetParents.
            /// </summary>
            [XmlIgnore]
            public GooseDataNode Parent;

            public string FullPath
            {
                // For example, stVal under LD0/GGIO1.Ind1 gives LD0/GGIO1.Ind1.stVal.
                get { return Parent == null ? Name : Parent.FullPath + "." + Name; }
            }

            /// <summary>
            /// Deep copy: each child copy gets the new node as its Parent.
            /// </summary>
            public GooseDataNode Copy(GooseDataNode _parent)
            {
                GooseDataNode res = new GooseDataNode { Name = Name, NodeType = NodeType, Parent = _parent };
                res.Nodes = Nodes.Select(x => x.Copy(res)).ToList();
                return res;
            }
        }

        /// <summary>
        /// Подписка на одно GOOSE-сообщение
        /// </summary>
        public class GooseDeviceSub
        {
            public string Name = "";
            public int APPID;
            public uint ConfRev;
            public string GoCBRef = "";
            public string GOID = "";
            public string DataSet = "";
            public string MACAddr = "";
            public byte flags;
            public List<GooseDataNode> Nodes = new List<GooseDataNode>();

            public bool IsValid()
            {
                // Only subscriptions that have a GoCBRef are written by Subscriptions.
                return !String.IsNullOrEmpty(GoCBRef);
            }

            /// <summary>
            /// Узел по пути (номера на уровнях)
            /// </summary>
            public GooseDataNode GetSpecificNode(byte[] levelNum, int activLvlCount)
            {
                // Walks down one level per path byte: the path {1,0} with activLvlCount 2 gives
                // the first child of the second top node. An index out of range throws from the
                // list indexer, and an activLvlCount of 0 returns null.
                List<GooseDataNode> level = Nodes;
                GooseDataNode res = null;
                for (int i = 0; i < activLvlCount; i++)
                {
                    res = level[levelNum[i]];
                    level = res.Nodes;
                }
                return res;
            }

            public void SetParents(List<GooseDataNode> _nodes, GooseDataNode _parent)
            {
                foreach (GooseDataNode node in _nodes)
                {
                    node.Parent = _parent;
                    SetParents(node.Nodes, node);
                }
            }
        }

        /// <summary>
        /// Элемент данных подписки, назначенный команде
        /// </summary>
        public struct SubscriptionInfo_t
        {
            /// <summary>
            /// Reference to the subscription object; duplicate checks and deletions compare by this
            /// reference.
            /// </summary>
            public GooseDeviceSub DeviceSub;
            /// <summary>
            /// Holds numTX, the value path and the quality path; slotNum and subNum are filled in
            /// only by Commands.
            /// </summary>
            public t_subCommands Command;
        }

        /// <summary>
        /// Назначенная команда в XML-файле
        /// </summary>
        public class SubscribedNode_xml
        {
            /// <summary>
            /// Position of the subscription in DeviceSubs, written by SaveXML; LoadXML ignores
            /// entries that fall outside the list.
            /// </summary>
            public int SubIndex;
            public byte NumTX;
            public byte ValueLevels;
            public byte[] ValuePath;
            public byte QualityLevels;
            public byte[] QualityPath;
        }

        /// <summary>
        /// Содержимое XML-файла подписок
        /// </summary>
        public class SubscriptionsFile_xml
        {
            public List<GooseDeviceSub> DeviceSubs = new List<GooseDeviceSub>();
            public List<SubscribedNode_xml> Commands = new List<SubscribedNode_xml>();
        }
        #endregion

        public List<GooseDeviceSub> DeviceSubs = new List<GooseDeviceSub>();
        public List<SubscriptionInfo_t> SubscribedNodeList = new List<SubscriptionInfo_t>();
        /// <summary>
        /// Index into DeviceSubs of the subscription whose tree is shown; -1 means none.
        /// </summary>
        private int CurrentSub = -1;

        private DataGridView dtgv1;
        private TreeView tv_nodes;
        private ListBox lb_cmds;
        private ComboBox cb_cmd;
        private TextBox tb_node_name;
        private ComboBox cb_node_type;
        private Button b_add_sub;
        private Button b_delete_sub;
        private Button b_add_node;
        private Button b_set_val;
        private Button b_set_quality;
        private Button b_delete_cmd;

        public SubscriptionControlManual()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the layout in code: the subscription grid on the left, the data tree and command
        /// list on the right, and a row of buttons below. cb_cmd lists commands 1 to 64, so its
        /// index plus one is the command number. The cb_node_type items follow the GooseNodeType
        /// order, so its index casts back to the enum.
        /// </summary>
        private void InitializeComponent()
        {
            dtgv1 = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
            foreach (string column in new[] { "Name", "APPID", "ConfRev", "GOID", "GoCBRef", "DataSet", "MACAddr", "flags" })
                dtgv1.Columns.Add(column, column);
            dtgv1.SelectionChanged += dtgv1_SelectionChanged;
            dtgv1.CellEndEdit += dtgv1_CellEndEdit;

            tv_nodes = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            lb_cmds = new ListBox { Dock = DockStyle.Bottom, Height = 120 };
            lb_cmds.DoubleClick += b_delete_cmd_Click;

            cb_cmd = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 60 };
            for (int i = 0; i < 64; i++)
                cb_cmd.Items.Add((i + 1).ToString());
            cb_cmd.SelectedIndex = 0;
            tb_node_name = new TextBox { Width = 120 };
            cb_node_type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 110 };
            cb_node_type.Items.AddRange(Enum.GetNames(typeof(GooseNodeType)));
            cb_node_type.SelectedIndex = (int)GooseNodeType.node_boolean;

            b_add_sub = new Button { Text = "Добавить подписку", AutoSize = true };
            b_add_sub.Click += (s, e) => { NewDeviceSub(null); Dtgv1_load_info(); };
            b_delete_sub = new Button { Text = "Удалить подписку", AutoSize = true };
            b_delete_sub.Click += b_delete_sub_Click;
            b_add_node = new Button { Text = "Добавить элемент", AutoSize = true };
            b_add_node.Click += b_add_node_Click;
            b_set_val = new Button { Text = "Значение -> ПА", AutoSize = true };
            b_set_val.Click += (s, e) => AssignSelectedNode(GooseDataType.type_val);
            b_set_quality = new Button { Text = "Качество -> ПА", AutoSize = true };
            b_set_quality.Click += (s, e) => AssignSelectedNode(GooseDataType.type_quality);
            b_delete_cmd = new Button { Text = "Удалить назначение", AutoSize = true };
            b_delete_cmd.Click += b_delete_cmd_Click;

            FlowLayoutPanel panel_buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            panel_buttons.Controls.AddRange(new Control[] { b_add_sub, b_delete_sub, tb_node_name, cb_node_type, b_add_node,
                new Label { Text = "ПА:", AutoSize = true }, cb_cmd, b_set_val, b_set_quality, b_delete_cmd });

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(dtgv1);
            split.Panel2.Controls.Add(tv_nodes);
            split.Panel2.Controls.Add(lb_cmds);

            Controls.Add(split);
            Controls.Add(panel_buttons);
            Size = new System.Drawing.Size(850, 432);
        }

        #region Подписки
        /// <summary>
        /// Adds a new subscription to DeviceSubs. With _copy_from it copies the header fields and
        /// deep-copies the data tree; the copied top nodes get no Parent.
        /// </summary>
        public GooseDeviceSub NewDeviceSub(GooseDeviceSub _copy_from)
        {
            GooseDeviceSub sub = new GooseDeviceSub();
            if (_copy_from != null)
            {
                sub.APPID = _copy_from.APPID;
                sub.ConfRev = _copy_from.ConfRev;
                sub.GoCBRef = _copy_from.GoCBRef;
                sub.GOID = _copy_from.GOID;
                sub.DataSet = _copy_from.DataSet;
                sub.MACAddr = _copy_from.MACAddr;
                sub.flags = _copy_from.flags;
                sub.Nodes = _copy_from.Nodes.Select(x => x.Copy(null)).ToList();
            }
            // The name always comes from the list count; with two subscriptions already present,
            // the new one is GOOSE_3.
            sub.Name = "GOOSE_" + (DeviceSubs.Count + 1).ToString();
            DeviceSubs.Add(sub);
            return sub;
        }

        public void ChangeCurrentToSub(int _index)
        {
            // An out-of-range index clears the selection, and the tree is then shown empty.
            CurrentSub = (_index >= 0 && _index < DeviceSubs.Count) ? _index : -1;
            UpdateNodesView();
        }

        public void ClearSubs()
        {
            DeviceSubs.Clear();
            // Assignments are cleared together with the subscriptions, because they reference
            // them.
            SubscribedNodeList.Clear();
            CurrentSub = -1;
            Dtgv1_load_info();
        }

        /// <summary>
        /// Назначение элемента данных подписки команде numTX (создает недостающие узлы пути).
        /// Возвращает не 0, если значение по этому пути в подписке уже назначено
        /// </summary>
        public int UpdateDeviceNode(GooseDeviceSub _sub, byte _activLvlCount, byte[] _levelNum, GooseDataType _type, byte _numTX)
        {
            // Creates placeholder nodes up to each path index. Intermediate levels become
            // structures, and the last level becomes boolean for a value or bitstring for quality.
            // For example, the path {2} in an empty tree adds the nodes [0], [1] and [2].
            List<GooseDataNode> level = _sub.Nodes;
            GooseDataNode parent = null;
            for (int i = 0; i < _activLvlCount; i++)
            {
                while (level.Count <= _levelNum[i])
                {
                    GooseNodeType node_type = (i < _activLvlCount - 1) ? GooseNodeType.node_structure :
                        (_type == GooseDataType.type_val ? GooseNodeType.node_boolean : GooseNodeType.node_bitstring);
                    level.Add(new GooseDataNode { Name = "[" + level.Count + "]", NodeType = node_type, Parent = parent });
                }
                parent = level[_levelNum[i]];
                level = parent.Nodes;
            }

            t_pathInSub path = new t_pathInSub();
            path.activLvlCount = _activLvlCount;
            path.levelNum = new byte[PathInSubLevelNum];
            // The path is copied into a fresh fixed-length array, and bytes beyond that length are
            // dropped.
            Array.Copy(_levelNum, path.levelNum, Math.Min(_levelNum.Length, PathInSubLevelNum));

            if (_type == GooseDataType.type_val)
            {
                // A value path already assigned in this subscription, to any command, is refused.
                if (SubscribedNodeList.Exists(x => x.DeviceSub == _sub && SamePath(x.Command.valuePath, path)))
                    return 1;
                SubscriptionInfo_t info = new SubscriptionInfo_t { DeviceSub = _sub };
                info.Command.numTX = _numTX;
                info.Command.valuePath = path;
                // The quality path starts empty, with zero levels, until a quality assignment
                // follows.
                info.Command.qualityPath.levelNum = new byte[PathInSubLevelNum];
                SubscribedNodeList.Add(info);
            }
            else
            {
                // Quality attaches to the last value assignment with the same subscription and
                // command, and is refused when there is none. Assigning quality again replaces the
                // previous quality path.
                int index = SubscribedNodeList.FindLastIndex(x => x.DeviceSub == _sub && x.Command.numTX == _numTX);
                if (index < 0)
                    return 1;
                SubscriptionInfo_t info = SubscribedNodeList[index];
                info.Command.qualityPath = path;
                SubscribedNodeList[index] = info;
            }
            return 0;
        }

        private static bool SamePath(t_pathInSub _a, t_pathInSub _b)
        {
            // Only the active levels are compared, and a null array never matches.
            if (_a.activLvlCount != _b.activLvlCount || _a.levelNum == null || _b.levelNum == null)
                return false;
            for (int i = 0; i < _a.activLvlCount; i++)
                if (_a.levelNum[i] != _b.levelNum[i])
                    return false;
            return true;
        }

        /// <summary>
        /// Подписки для записи в устройство
        /// </summary>
        public t_userSub[] Subscriptions
        {
            get
            {
                // Fixed set of 32 records. goCBref and goID receive at most 255 and 128 chars, one
                // less than their buffers, which leaves a terminating NUL.
                t_userSub[] res = new t_userSub[32];
                for (int i = 0; i < res.Length; i++)
                {
                    res[i].goCBref = new char[256];
                    res[i].goID = new char[129];
                    res[i].dst_mac = new byte[7];
                }
                int count = 0;
                foreach (GooseDeviceSub sub in DeviceSubs.Where(x => x.IsValid()))
                {
                    // Skips a subscription whose GoCBRef and APPID match an earlier record, and
                    // drops any beyond the 32nd.
                    if (GetSubIndex(res, count, sub) >= 0 || count >= res.Length)
                        continue;
                    res[count].appID = (ushort)sub.APPID;
                    res[count].cnfgRev = sub.ConfRev;
                    // Bit 0 of state is always set for a written subscription.
                    res[count].state = (byte)(sub.flags | 1);
                    char[] tmp = sub.GoCBRef.ToCharArray();
                    Array.Copy(tmp, res[count].goCBref, Math.Min(tmp.Length, 255));
                    tmp = sub.GOID.ToCharArray();
                    Array.Copy(tmp, res[count].goID, Math.Min(tmp.Length, 128));
                    byte[] mac = CommonUtils.ToMACBytes(sub.MACAddr);
                    Array.Copy(mac, res[count].dst_mac, Math.Min(mac.Length, 7));
                    count++;
                }
                return res;
            }
        }

        private static int GetSubIndex(t_userSub[] _subs, int _count, GooseDeviceSub _sub)
        {
            for (int i = 0; i < _count; i++)
            {
                // A match needs both the GoCBRef, without NUL padding, and the APPID truncated to
                // 16 bits.
                if (new string(_subs[i].goCBref).TrimEnd('\0') == _sub.GoCBRef && _subs[i].appID == (ushort)_sub.APPID)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Команды для записи в устройство (не более 12 на одну ПА)
        /// </summary>
        public t_subCommands[] Commands
        {
            get
            {
                // Up to 256 records in SubscribedNodeList order. slotNum counts that command's
                // earlier records, so the first two records for command 5 get slots 0 and 1.
                t_subCommands[] res = new t_subCommands[256];
                for (int i = 0; i < res.Length; i++)
                {
                    res[i].valuePath.levelNum = new byte[PathInSubLevelNum];
                    res[i].qualityPath.levelNum = new byte[PathInSubLevelNum];
                }
                t_userSub[] subs = Subscriptions;
                byte[] cmdCounters = new byte[64];
                int cmd_index = 0;
                foreach (SubscriptionInfo_t info in SubscribedNodeList)
                {
                    // The record is found by GoCBRef and APPID, so an assignment of a subscription
                    // skipped as a duplicate maps to the first subscription's record.
                    int sub_index = GetSubIndex(subs, subs.Length, info.DeviceSub);
                    byte numTX = info.Command.numTX;
                    // An assignment is skipped when it has no matching record, when its command is
                    // outside 1..64, when that command already holds 12 records, or when all 256
                    // records are filled.
                    if (sub_index >= 0 && numTX > 0 && numTX <= 64 && cmdCounters[numTX - 1] < 12 && cmd_index < res.Length)
                    {
                        res[cmd_index] = info.Command;
                        // Paths are cloned so that the returned records share no arrays with
                        // SubscribedNodeList.
                        res[cmd_index].valuePath.levelNum = (byte[])info.Command.valuePath.levelNum.Clone();
                        res[cmd_index].qualityPath.levelNum = (byte[])(info.Command.qualityPath.levelNum ?? new byte[PathInSubLevelNum]).Clone();
                        res[cmd_index].slotNum = cmdCounters[numTX - 1];
                        cmdCounters[numTX - 1]++;
                        // The value path and the quality path both point to the same subscription
                        // record.
                        res[cmd_index].valuePath.subNum = (byte)sub_index;
                        res[cmd_index].qualityPath.subNum = (byte)sub_index;
                        cmd_index++;
                    }
                }
                return res;
            }
        }
        #endregion

        #region SCL
        /// <summary>
        /// Подписки на все GOOSE-блоки SCL-файла
        /// </summary>
        public void LoadFromSCL(OpenSCL.Object _obj)
        {
            if (_obj == null || _obj.ConfiguredDevices == null)
                return;
            foreach (tIED ied in _obj.ConfiguredDevices)
                foreach (tAccessPoint ap in ied.AccessPoint ?? new tAccessPoint[0])
                    foreach (tLDevice ld in ap.Server?.LDevice ?? new tLDevice[0])
                    {
                        if (ld.LN0 == null || ld.LN0.GSEControl == null)
                            continue;
                        foreach (tGSEControl gcb in ld.LN0.GSEControl)
                        {
                            // Adds to the existing subscriptions; nothing is cleared first.
                            GooseDeviceSub sub = NewDeviceSub(null);
                            sub.GOID = gcb.appID;
                            sub.ConfRev = gcb.confRev;
                            sub.DataSet = gcb.datSet;
                            // The reference joins the IED name, the LD instance, "/LLN0$GO$" and
                            // the control name: IED1, LD0 and gcb1 give IED1LD0/LLN0$GO$gcb1.
                            sub.GoCBRef = ied.name + ld.inst + "/LLN0$GO$" + gcb.name;
                            sub.MACAddr = SubscriptionControl.GetCommunicationGSESettingValue(_obj, ld.inst, gcb.name, tPTypeEnum.MAC_Address);
                            string strAPPID = SubscriptionControl.GetCommunicationGSESettingValue(_obj, ld.inst, gcb.name, tPTypeEnum.APPID);
                            // APPID is read as hex, so "1001" gives 4097; an empty value leaves it
                            // at 0.
                            if (strAPPID != string.Empty)
                                sub.APPID = int.Parse(strAPPID, System.Globalization.NumberStyles.HexNumber);
                            // The data set is looked up by name in the same LN0; without one, the
                            // subscription gets no nodes.
                            tDataSet ds = ld.LN0.DataSet?.FirstOrDefault(x => x.name == gcb.datSet);
                            foreach (tFCDA fcda in ds?.FCDA ?? new tFCDA[0])
                                sub.Nodes.Add(FcdaToNode(fcda));
                        }
                    }
            Dtgv1_load_info();
        }

        /// <summary>
        /// Узел данных FCDA: атрибут - лист, объект данных - структура (порядок ST: stVal, q, t)
        /// </summary>
        private static GooseDataNode FcdaToNode(tFCDA _fcda)
        {
            // The name joins the LD instance, prefix, LN class, LN instance and DO name, for
            // example LD0/GGIO1.Ind1 with an empty prefix.
            string name = _fcda.ldInst + "/" + _fcda.prefix + _fcda.lnClassText + _fcda.lnInst + "." + _fcda.doName;
            if (!string.IsNullOrEmpty(_fcda.daName))
                return new GooseDataNode { Name = name + "." + _fcda.daName, NodeType = DaNodeType(_fcda.daName) };
            GooseDataNode node = new GooseDataNode { Name = name, NodeType = GooseNodeType.node_structure };
            // A whole data object gets three children in ST order, so index 1 is q, which matches
            // the q → 1 paths built by GetSignalsInDataSet.
            foreach (string da in new[] { "stVal", "q", "t" })
                node.Nodes.Add(new GooseDataNode { Name = da, NodeType = DaNodeType(da), Parent = node });
            return node;
        }

        private static GooseNodeType DaNodeType(string _daName)
        {
            switch (_daName)
            {
                case "stVal":
                case "general":
                    return GooseNodeType.node_boolean;
                case "q":
                    return GooseNodeType.node_bitstring;
                case "t":
                    return GooseNodeType.node_timestamp;
                // Any other attribute name defaults to int.
                default:
                    return GooseNodeType.node_int;
            }
        }
        #endregion

        #region Отображение
        /// <summary>
        /// Hides Control.Update rather than overriding it, so only calls made through this type run
        /// it. EndEdit commits a cell still being edited, so its CellEndEdit runs first.
        /// </summary>
        public new void Update()
        {
            dtgv1.EndEdit();
            UpdateCmdsView();
            base.Update();
        }

        public void Dtgv1_load_info()
        {
            dtgv1.Rows.Clear();
            foreach (GooseDeviceSub sub in DeviceSubs)
            {
                dtgv1.Rows.Add(sub.Name, sub.APPID.ToString("X4"), sub.ConfRev, sub.GOID, sub.GoCBRef, sub.DataSet, sub.MACAddr, sub.flags);
            }
            // Keeps CurrentSub in range after a deletion: removing the last row moves it to the
            // new last row, or to -1 when the list is empty.
            if (CurrentSub >= DeviceSubs.Count)
                CurrentSub = DeviceSubs.Count - 1;
            UpdateNodesView();
            UpdateCmdsView();
        }

        private void dtgv1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= DeviceSubs.Count)
                return;
            GooseDeviceSub sub = DeviceSubs[e.RowIndex];
            string text = Convert.ToString(dtgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value) ?? "";
            try
            {
                switch (dtgv1.Columns[e.ColumnIndex].Name)
                {
                    case "Name": sub.Name = text; break;
                    // APPID is typed in hex, matching how Dtgv1_load_info shows it.
                    case "APPID": sub.APPID = int.Parse(text, System.Globalization.NumberStyles.HexNumber); break;
                    case "ConfRev": sub.ConfRev = uint.Parse(text); break;
                    case "GOID": sub.GOID = text; break;
                    case "GoCBRef": sub.GoCBRef = text; break;
                    case "DataSet": sub.DataSet = text; break;
                    case "MACAddr": sub.MACAddr = text; break;
                    case "flags": sub.flags = byte.Parse(text); break;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                MessageBox.Show("Неверное значение");
                // The reload is posted with BeginInvoke, so the grid is rebuilt after the edit
                // event finishes, which brings back the stored values.
                BeginInvoke((MethodInvoker)Dtgv1_load_info);
            }
        }

        private void dtgv1_SelectionChanged(object sender, EventArgs e)
        {
            if (dtgv1.CurrentRow != null)
                ChangeCurrentToSub(dtgv1.CurrentRow.Index);
        }

        private void UpdateNodesView()
        {
            tv_nodes.Nodes.Clear();
            if (CurrentSub < 0)
                return;
            AddTreeNodes(tv_nodes.Nodes, DeviceSubs[CurrentSub].Nodes);
            tv_nodes.ExpandAll();
        }

        private static void AddTreeNodes(TreeNodeCollection _tree, List<GooseDataNode> _nodes)
        {
            foreach (GooseDataNode node in _nodes)
            {
                // Each tree node keeps its data node in Tag, and tree indexes equal list indexes;
                // AssignSelectedNode relies on this to build paths.
                TreeNode tn = _tree.Add(node.Name + " (" + node.NodeType + ")");
                tn.Tag = node;
                AddTreeNodes(tn.Nodes, node.Nodes);
            }
        }

        private void UpdateCmdsView()
        {
            lb_cmds.Items.Clear();
            foreach (SubscriptionInfo_t info in SubscribedNodeList)
            {
                string val, quality;
                // A path that does not resolve shows "-". An unassigned quality path has 0 levels,
                // so GetSpecificNode returns null, FullPath throws, and it also shows "-".
                try { val = info.DeviceSub.GetSpecificNode(info.Command.valuePath.levelNum, info.Command.valuePath.activLvlCount).FullPath; }
                catch (Exception) { val = "-"; }
                try { quality = info.DeviceSub.GetSpecificNode(info.Command.qualityPath.levelNum, info.Command.qualityPath.activLvlCount).FullPath; }
                catch (Exception) { quality = "-"; }
                lb_cmds.Items.Add(info.DeviceSub.Name + ": " + val + " / " + quality + " => ПА: " + info.Command.numTX);
            }
        }
        #endregion

        #region Ручное заполнение
        private void b_delete_sub_Click(object sender, EventArgs e)
        {
            if (CurrentSub < 0)
                return;
            GooseDeviceSub sub = DeviceSubs[CurrentSub];
            // The subscription's assignments are removed first, because they reference it.
            SubscribedNodeList.RemoveAll(x => x.DeviceSub == sub);
            // Later subscriptions shift down, but assignments hold references rather than indexes,
            // so they still point to the right subscriptions.
            DeviceSubs.RemoveAt(CurrentSub);
            Dtgv1_load_info();
        }

        private void b_add_node_Click(object sender, EventArgs e)
        {
            if (CurrentSub < 0 || tb_node_name.Text == string.Empty)
                return;
            GooseDataNode parent = tv_nodes.SelectedNode?.Tag as GooseDataNode;
            // When the selected node is not a structure, the new node is added at the top level
            // instead.
            if (parent != null && parent.NodeType != GooseNodeType.node_structure)
                parent = null;
            GooseDataNode node = new GooseDataNode { Name = tb_node_name.Text, NodeType = (GooseNodeType)cb_node_type.SelectedIndex, Parent = parent };
            (parent == null ? DeviceSubs[CurrentSub].Nodes : parent.Nodes).Add(node);
            UpdateNodesView();
        }

        private void AssignSelectedNode(GooseDataType _type)
        {
            if (CurrentSub < 0 || tv_nodes.SelectedNode == null)
                return;
            List<byte> path = new List<byte>();
            // Builds the path from the tree using the index of each node from the root down; the
            // third child of the first top node gives {0, 2}.
            for (TreeNode tn = tv_nodes.SelectedNode; tn != null; tn = tn.Parent)
                path.Insert(0, (byte)tn.Index);
            // Nothing is assigned for a node deeper than PathInSubLevelNum (7) levels.
            if (path.Count > PathInSubLevelNum)
                return;
            // The command number is the combo index plus one, from 1 to 64.
            if (UpdateDeviceNode(DeviceSubs[CurrentSub], (byte)path.Count, path.ToArray(), _type, (byte)(cb_cmd.SelectedIndex + 1)) != 0)
                MessageBox.Show(_type == GooseDataType.type_val ? "Элемент уже назначен" : "Сначала назначьте значение для этой ПА");
            UpdateCmdsView();
        }

        private void b_delete_cmd_Click(object sender, EventArgs e)
        {
            if (lb_cmds.SelectedIndex >= 0 && lb_cmds.SelectedIndex < SubscribedNodeList.Count)
            {
                // The list box items are in SubscribedNodeList order, so the selected index
                // matches the list.
                SubscribedNodeList.RemoveAt(lb_cmds.SelectedIndex);
                UpdateCmdsView();
            }
        }
        #endregion

        #region Файлы
        public void SaveXML()
        {
            // Commits any pending grid edit before saving.
            Update();
            using (SaveFileDialog saveFileDialog = new SaveFileDialog { Title = "Сохранение GOOSE-подписок в файл", Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*", DefaultExt = "xml" })
            {
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    SaveXML(saveFileDialog.FileName);
            }
        }

        public void SaveXML(string _path)
        {
            // The file shares the DeviceSubs list, and each assignment stores its subscription as
            // an index into that list.
            SubscriptionsFile_xml file = new SubscriptionsFile_xml { DeviceSubs = DeviceSubs };
            foreach (SubscriptionInfo_t info in SubscribedNodeList)
            {
                file.Commands.Add(new SubscribedNode_xml
                {
                    SubIndex = DeviceSubs.IndexOf(info.DeviceSub),
                    NumTX = info.Command.numTX,
                    ValueLevels = info.Command.valuePath.activLvlCount,
                    ValuePath = info.Command.valuePath.levelNum,
                    QualityLevels = info.Command.qualityPath.activLvlCount,
                    QualityPath = info.Command.qualityPath.levelNum
                });
            }
            using (StreamWriter writer = new StreamWriter(_path))
                new XmlSerializer(typeof(SubscriptionsFile_xml)).Serialize(writer, file);
        }

        public void LoadXML()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = "Загрузка GOOSE-подписок из файла", Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    try { LoadXML(dialog.FileName); }
                    catch (InvalidOperationException) { MessageBox.Show("Неверный формат файла подписок"); }
                }
            }
        }

        public void LoadXML(string _path)
        {
            SubscriptionsFile_xml file;
            // Deserialization errors throw before ClearSubs, so a bad file leaves the current data
            // in place. XmlSerializer reports them as InvalidOperationException, which the dialog
            // overload catches.
            using (StreamReader reader = new StreamReader(_path))
                file = (SubscriptionsFile_xml)new XmlSerializer(typeof(SubscriptionsFile_xml)).Deserialize(reader);
            ClearSubs();
            DeviceSubs.AddRange(file.DeviceSubs);
            foreach (GooseDeviceSub sub in DeviceSubs)
                sub.SetParents(sub.Nodes, null);
            foreach (SubscribedNode_xml cmd in file.Commands.Where(x => x.SubIndex >= 0 && x.SubIndex < DeviceSubs.Count))
            {
                // Assignments are replayed through UpdateDeviceNode, so missing nodes are
                // recreated and duplicate value paths are dropped. Quality is replayed only when
                // it was saved with levels.
                UpdateDeviceNode(DeviceSubs[cmd.SubIndex], cmd.ValueLevels, cmd.ValuePath ?? new byte[PathInSubLevelNum], GooseDataType.type_val, cmd.NumTX);
                if (cmd.QualityLevels > 0)
                    UpdateDeviceNode(DeviceSubs[cmd.SubIndex], cmd.QualityLevels, cmd.QualityPath, GooseDataType.type_quality, cmd.NumTX);
            }
            Dtgv1_load_info();
        }

        public void SavePdf()
        {
            Update();
            new PdfGooseSubsExporter().ExportSubs(DeviceSubs, SubscribedNodeList);
        }
        #endregion
    }
}
