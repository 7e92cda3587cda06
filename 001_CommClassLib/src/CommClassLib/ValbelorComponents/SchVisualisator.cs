/*
 * Keeps a list of commands, each decoded from a byte path into a main key group and up to 24
 * relays, where each relay may carry its own key group. Each command can be turned back into
 * bytes, into line geometry and into a drawing. PathAdd parses a path with PathParse, works out
 * neighbour states with VisualisationCalc, then builds polyline points with LineConstructing
 * against the front box ubf and the back box ubb; PaintSch later draws the current command.
 * KeyClick and SetLogicType edit the group GetCurSchGrp picks, and RelClick edits the relay list;
 * each fires BeforeSchChangedDelegate before the change and SchChangedDelegate after it.
 * CurNumCmdInLst and CurNumRelGrp hold the shared selection, and ubf and ubb must be assigned
 * before any geometry or status call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.ValbelorComponents
{
    public class SchVisualisator
    {
        /// <summary>
        /// Side of the panel row on which a key's horizontal feed line runs: Up is half of
        /// MiddleSpace above the panel top, Down is half of MiddleSpace below its bottom.
        /// VisualisationCalc alternates it by module parity.
        /// </summary>
        public enum LinePosition
        {
            Up,
            Down
        }
        /// <summary>
        /// Set by VisualisationCalc from the nearest key to the left in the same module. FirstKey
        /// means none was found (or the key is at inner position 0), NearestNeighbour means one
        /// position away, FarNeighbour two, NoNearNeighbours only farther ones.
        /// LineConstructingORgrp picks the in-line shape from it.
        /// </summary>
        public enum State_LeftNeighbor
        {
            FirstKey = -1,
            NoNearNeighbours,
            NearestNeighbour,
            FarNeighbour,
        }
        /// <summary>
        /// Mirror of the left state. LastKey means no key to the right in the same module, or the
        /// key is at inner position 7, the last one of a module.
        /// </summary>
        public enum State_RightNeighbor
        {
            LastKey = -1,
            NoNearNeighbours,
            NearestNeighbour,
            FarNeighbour,
        }

        /// <summary>
        /// Resize sets LineWidth to (int)(LINE_WIDTH_RATIO * ubf.Height); for a height of 500 that
        /// is 10.5, truncated to 10.
        /// </summary>
        public const double LINE_WIDTH_RATIO = 0.021;

        /// <summary>
        /// Used by both port painters, first to measure the label and then to draw it.
        /// </summary>
        private Font DrawFont;
        /// <summary>
        /// KeyClick invokes this when the current group switches between empty and non-empty, and
        /// RelClick after every toggle. The second argument is a relay global number, or -1 for the
        /// main group.
        /// </summary>
        public delegate void OnStructGudeChanged(SchGuideStruct sch_guide, int num_rel);
        public OnStructGudeChanged StructGudeChangedDelegate;
        /// <summary>
        /// Invoked before KeyClick, RelClick or SetLogicType change anything; SchChangedDelegate is
        /// invoked once the change is made.
        /// </summary>
        public delegate void BeforeSchChanged();
        public BeforeSchChanged BeforeSchChangedDelegate;
        public delegate void OnSchChanged();
        public OnSchChanged SchChangedDelegate;
        /// <summary>
        /// Commands are identified by the pair NumComand and NumERM; lookups scan this list
        /// linearly for that pair.
        /// </summary>
        public List<CommandClass> CommandLst;
        /// <summary>
        /// Command number (not list position) last chosen by PathAdd or SetCurNumCmd; KeyClick and
        /// RelClick pass it to GetGuideStruct.
        /// </summary>
        int CurNumCmd;
        /// <summary>
        /// Position of the current command in CommandLst. GetRelStat, KeyClick, RelClick and
        /// SetLogicType index the list with it without a range check, so a command must be present
        /// before they are called.
        /// </summary>
        private int CurNumCmdInLst;
        /// <summary>
        /// Index into the current command's RelStateLst of the selected relay, or -1 when the main
        /// group is selected. SetCurNumRelGrp converts a relay global number into this index.
        /// </summary>
        int CurNumRelGrp;
        private int LineWidth = 10;
        /// <summary>
        /// Decides whether a selected relay with no keys of its own still becomes the current
        /// group, and where empty relay groups are anchored in CommandClass.LineConstructing.
        /// </summary>
        private bool IsEditMode = false;

        /// <summary>
        /// Front box holding the key panels and back box holding the relay modules; positions,
        /// states and repaints all go through these two.
        /// </summary>
        public UserBoxFace ubf;
        public UserBoxBack ubb;

        public SchVisualisator()
        {
            CommandLst = new List<CommandClass>();
            CurNumCmdInLst = 0;
            // -1 makes the main group the current one until a relay is selected.
            CurNumRelGrp = -1;
            DrawFont = new Font("Arial",7.0f);
        }

        /// <summary>
        /// The current command's lines are rebuilt here because CommandClass.LineConstructing
        /// anchors relays that have no keys of their own differently in edit mode.
        /// </summary>
        public void SetEditMode()
        {
            IsEditMode = true;
            if (CurNumCmdInLst > -1 && CommandLst.Count > CurNumCmdInLst)
            {
                CommandLst[CurNumCmdInLst].LineConstructing(ubf, ubb, CurNumRelGrp, IsEditMode);
            }
        }

        /// <summary>
        /// Rebuilds the current command's lines for view mode, where empty relay groups are
        /// anchored at the main group's P3.
        /// </summary>
        public void SetViewMode()
        {
            IsEditMode = false;
            if (CurNumCmdInLst > -1 && CommandLst.Count > CurNumCmdInLst)
            {
                CommandLst[CurNumCmdInLst].LineConstructing(ubf, ubb, CurNumRelGrp, IsEditMode);
            }
        }

        public bool GetModeIsEdit()
        {
            return IsEditMode;
        }

        /// <summary>
        /// Maps the edit flag onto SchModes, defaulting to View.
        /// </summary>
        public SchModes GetSchMode()
        {
            SchModes sch_mode = SchModes.View;
            if (IsEditMode)
            {
                sch_mode = SchModes.Edit;
            }
            return sch_mode;
        }


        /// <summary>
        /// Reports which of the three relays in block num_blc exist in the current command, matched
        /// by local numbers 3*num_blc, 3*num_blc+1 and 3*num_blc+2; for num_blc 2 it checks 6, 7
        /// and 8.
        /// </summary>
        public void GetRelStat(int num_erm, int num_blc, ref bool rl1_stat, ref bool rl2_stat,ref bool rl3_stat)
        {
            int tmp = CommandLst[CurNumCmdInLst].RelGrp.RelStateLst.FindIndex(x => x.LclNumber == 3 * num_blc);
            rl1_stat = (tmp >= 0) ? true : false;
            tmp = CommandLst[CurNumCmdInLst].RelGrp.RelStateLst.FindIndex(x => x.LclNumber == 3 * num_blc + 1);
            rl2_stat = (tmp >= 0) ? true : false;
            tmp = CommandLst[CurNumCmdInLst].RelGrp.RelStateLst.FindIndex(x => x.LclNumber == 3 * num_blc + 2);
            rl3_stat = (tmp >= 0) ? true : false;
        }

        /// <summary>
        /// Searches linearly for the command; when none matches, k ends equal to Count and the
        /// struct is returned with default fields and no RelayGrpLst. isGrpExist is read from
        /// NumKeys rather than the list count, so it depends on NumKeys being kept in step
        /// (SchParse sets it from the header, KeyClick from the list).
        /// </summary>
        public SchGuideStruct GetGuideStruct(int num_commands, int num_erm)
        {
            SchGuideStruct sch_guide_struct = new SchGuideStruct();
            int k = 0;
            for (k = 0; k < CommandLst.Count; k++)
            {
                if (CommandLst[k].NumComand == num_commands && CommandLst[k].NumERM == num_erm)
                    break;
            }
            if (CommandLst.Count > k)
            {
                sch_guide_struct.CommonGroupLogType = CommandLst[k].SchGrp.LogicType;
                sch_guide_struct.isGrpExist = (CommandLst[k].SchGrp.NumKeys > 0) ? true : false;
                sch_guide_struct.RelayGrpLst = new List<SchGudeSchGrp_n_RelayStruct>();
                // One entry per relay, in the list's current order, carrying its global number and
                // the logic type and non-emptiness of its own group.
                foreach (SchVisualisator.RelStateClass rel in CommandLst[k].RelGrp.RelStateLst)
                {
                    SchGudeSchGrp_n_RelayStruct sch_gude_sch_grp_n_relay_struct = new SchGudeSchGrp_n_RelayStruct();
                    sch_gude_sch_grp_n_relay_struct.NumRelay = rel.GlblNumber;
                    sch_gude_sch_grp_n_relay_struct.CommonGroupLogicType = rel.SchGroup.LogicType;
                    sch_gude_sch_grp_n_relay_struct.isGrpExist = (rel.SchGroup.NumKeys > 0) ? true : false;
                    sch_guide_struct.RelayGrpLst.Add(sch_gude_sch_grp_n_relay_struct);
                }
            }
            return sch_guide_struct;
        }

        /// <summary>
        /// Orders relays by ascending global number; RelKeyGroupGet sorts with it so that slots are
        /// written in relay order.
        /// </summary>
        public class RSCl_SortByOrder : IComparer<RelStateClass>
        {
            public int Compare(RelStateClass x, RelStateClass y)
            {
                if (x.GlblNumber > y.GlblNumber)
                    return 1;
                else if (x.GlblNumber < y.GlblNumber)
                    return -1;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Orders keys by ascending global number; serialization and SchLineConstructing sort with
        /// it, so chains and module runs follow panel order.
        /// </summary>
        public class KSCl_SortByOrder : IComparer<KeyStateClass>
        {
            public int Compare(KeyStateClass x, KeyStateClass y)
            {
                if (x.GlblNumber > y.GlblNumber)
                    return 1;
                else if (x.GlblNumber < y.GlblNumber)
                    return -1;
                else
                    return 0;
            }
        }

        /// <summary>
        /// One key panel inside a group, holding its numbering, its pixel anchors taken from ubf
        /// and the two polylines drawn for it.
        /// </summary>
        public class KeyStateClass
        {
            public int GlblNumber;
            public int InnerNumber;
            public int ModuleNumber;
            public bool KeyOff;
            /// <summary>
            /// OutPoint and InPoint come from ubf in Resize and must be refreshed before lines are
            /// built, because panel positions follow the box layout.
            /// </summary>
            public Point OutPoint;
            public LinePosition InLinePosition = LinePosition.Up;
            public LinePosition OutLinePosition = LinePosition.Down;
            /// <summary>
            /// Written by VisualisationCalc and read only by LineConstructingORgrp.
            /// </summary>
            public State_LeftNeighbor LN_State;
            public State_RightNeighbor RN_State;


            public Point InPoint;
            /// <summary>
            /// Static, so every key shares one panel size; BaseChanged fills them from the first
            /// panel of the first module.
            /// </summary>
            public static int MiddleSpace;
            public static int Height;
            public static int Width;
            
            /// <summary>
            /// The in-line is painted with an arrowhead pointing into the key; the out-line is
            /// painted with a plain pen.
            /// </summary>
            public List<Point> InLineLstPoints;
            public List<Point> OutLineLstPoints;
            public MMSwitchPanelScaled Key;
            public KeyStateClass()
            {
                KeyOff = false;
                InLineLstPoints = new List<Point>();
                OutLineLstPoints = new List<Point>();
            }
            public KeyStateClass(MMSwitchPanelScaled key, int glbl_number)
            {
                KeyOff = false;
                InLineLstPoints = new List<Point>();
                OutLineLstPoints = new List<Point>();
                Key = key;
                SetGlblNmbr(glbl_number);
            }
            public KeyStateClass(int glbl_number)
            {
                KeyOff = false;
                InLineLstPoints = new List<Point>();
                OutLineLstPoints = new List<Point>();
                SetGlblNmbr(glbl_number);
            }

            /// <summary>
            /// Eight keys per module: global number 19 gives module 2, inner position 3.
            /// </summary>
            public void SetGlblNmbr(int glbl_number)
            {
                GlblNumber = glbl_number;
                ModuleNumber = glbl_number / 8;
                InnerNumber = glbl_number % 8;
            }
            /// <summary>
            /// Refreshes both anchor points from the panel's current location in ubf.
            /// </summary>
            public void Resize(UserBoxFace ubf)
            {
                InPoint = ubf.Get_PanLocInPoint1(ModuleNumber, InnerNumber);
                OutPoint = ubf.Get_PanLocOutPoint1(ModuleNumber, InnerNumber);
            }
            /// <summary>
            /// Builds one link of a series (AND) chain. A key in the same module as the previous
            /// key gets a straight segment from that key's OutPoint. The first key gets a
            /// horizontal lead-in from first_point_x. Only the last key gets an outgoing segment,
            /// to last_point_x.
            /// </summary>
            public void LineConstructingANDgrp(KeyStateClass prev_key, int first_point_x, int last_point_x, bool is_last)
            {
                InLineLstPoints.Clear();
                if (prev_key != null)
                {
                    if (prev_key.ModuleNumber == ModuleNumber)
                    {
                        InLineLstPoints.Add(prev_key.OutPoint);
                        InLineLstPoints.Add(InPoint);
                    }
                    else
                    {
                        // Keys in different modules whose points are at most 10 pixels apart
                        // horizontally are still joined directly; larger gaps use the six-point
                        // detour below.
                        int in_key_min_out_key_diff = 10;
                        int module_gap = System.Math.Abs(prev_key.OutPoint.X - InPoint.X);
                        if (!(module_gap > in_key_min_out_key_diff))
                        {
                            InLineLstPoints.Add(prev_key.OutPoint);
                            InLineLstPoints.Add(InPoint);
                        }
                        else
                        {
                            // Detour example: prev OutPoint (100,50), Width 20, Height 30,
                            // MiddleSpace 10, InPoint (200,80) gives (100,50), (110,50), (110,70),
                            // (190,70), (190,80), (200,80).
                            InLineLstPoints.Add(prev_key.OutPoint);
                            InLineLstPoints.Add(new Point(prev_key.OutPoint.X + Width / 2, prev_key.OutPoint.Y));
                            InLineLstPoints.Add(new Point(prev_key.OutPoint.X + Width / 2, prev_key.OutPoint.Y + MiddleSpace / 2 + Height / 2));
                            InLineLstPoints.Add(new Point(InPoint.X - Width / 2, prev_key.OutPoint.Y + MiddleSpace / 2 + Height / 2));
                            InLineLstPoints.Add(new Point(InPoint.X - Width / 2, InPoint.Y));
                            InLineLstPoints.Add(InPoint);
                        }
                    }
                }
                else
                {
                    // SchLineConstructing later copies this first point into the group's P0, so
                    // the command port sits on the first key's row.
                    InLineLstPoints.Add(new Point(first_point_x, InPoint.Y));
                    InLineLstPoints.Add(InPoint);
                }

                // Cleared on every key so that a key which was last before an edit does not keep a
                // stale outgoing segment.
                OutLineLstPoints.Clear();
                if (is_last)
                {
                    OutLineLstPoints.Add(OutPoint);
                    OutLineLstPoints.Add(new Point(last_point_x, OutPoint.Y));

                }
            }
            /// <summary>
            /// Builds one branch of a parallel (OR) group. Every in-line starts at StartPoint (the
            /// group's P1) and every out-line ends at EndPoint and LastPoint (P2 and P3), so the
            /// branches fan out from the box's left edge and merge at its right edge.
            /// </summary>
            public void LineConstructingORgrp(Point StartPoint, Point EndPoint, Point LastPoint, UserBoxFace ubf)
            {
                InLineLstPoints.Clear();
                InLineLstPoints.Add(StartPoint);

                Point cur_key_gnrl_pnt = ubf.Get_PanLoc(ModuleNumber, InnerNumber);
                // With a panel top at 100, Height 40 and MiddleSpace 20, an Up line runs at 90 and
                // a Down line at 150.
                int cur_key_in_line_height = InLinePosition == LinePosition.Up ? cur_key_gnrl_pnt.Y - MiddleSpace / 2 : cur_key_gnrl_pnt.Y + MiddleSpace / 2 + Height;
                int cur_key_out_line_height = OutLinePosition == LinePosition.Up ? cur_key_gnrl_pnt.Y - MiddleSpace / 2 : cur_key_gnrl_pnt.Y + MiddleSpace / 2 + Height;
                switch (LN_State)
                {
                    // A key with no left neighbour drops straight from StartPoint to its own
                    // height and enters the panel.
                    case State_LeftNeighbor.FirstKey:
                        InLineLstPoints.Add(new Point(StartPoint.X, InPoint.Y));
                        InLineLstPoints.Add(InPoint);
                        break;
                    // Runs along the row line, turns down or up half a panel width before the
                    // panel, then enters at InPoint.
                    case State_LeftNeighbor.NoNearNeighbours:
                        InLineLstPoints.Add(new Point(StartPoint.X, cur_key_in_line_height));
                        InLineLstPoints.Add(new Point(cur_key_gnrl_pnt.X - Width / 2, cur_key_in_line_height));
                        InLineLstPoints.Add(new Point(cur_key_gnrl_pnt.X - Width / 2, InPoint.Y));
                        InLineLstPoints.Add(InPoint);
                        break;
                    // Stops a quarter of the panel height above (Up) or below (Down) InPoint, at
                    // InPoint's X, instead of ending on InPoint itself.
                    case State_LeftNeighbor.FarNeighbour:
                        InLineLstPoints.Add(new Point(StartPoint.X, cur_key_in_line_height));
                        InLineLstPoints.Add(new Point(cur_key_gnrl_pnt.X - Width / 2, cur_key_in_line_height));
                        InLineLstPoints.Add(new Point(cur_key_gnrl_pnt.X - Width / 2, InLinePosition == LinePosition.Up ? InPoint.Y - Height / 4 : InPoint.Y + Height / 4));
                        InLineLstPoints.Add(new Point(InPoint.X, InLinePosition == LinePosition.Up ? InPoint.Y - Height / 4 : InPoint.Y + Height / 4));
                        break;
                    // Only StartPoint stays in the list, and GroupPaint draws in-lines only when
                    // they have at least two points, so no in-line appears.
                    case State_LeftNeighbor.NearestNeighbour:
                        break;
                }
                OutLineLstPoints.Clear();
                switch (RN_State)
                {
                    // The last key in a module runs straight across to EndPoint's X at its output
                    // height.
                    case State_RightNeighbor.LastKey:
                        OutLineLstPoints.Add(OutPoint);
                        OutLineLstPoints.Add(new Point(EndPoint.X, OutPoint.Y));
                        break;
                    case State_RightNeighbor.NoNearNeighbours:
                        OutLineLstPoints.Add(OutPoint);
                        OutLineLstPoints.Add(new Point(OutPoint.X + Width / 2, OutPoint.Y));
                        OutLineLstPoints.Add(new Point(OutPoint.X + Width / 2, cur_key_out_line_height));
                        OutLineLstPoints.Add(new Point(EndPoint.X, cur_key_out_line_height));
                        break;
                    // Starts a quarter of the panel height from InPoint.Y, on the side opposite
                    // the in-line stub chosen by InLinePosition, then moves out along the row
                    // line.
                    case State_RightNeighbor.FarNeighbour:
                        OutLineLstPoints.Add(new Point(OutPoint.X, InLinePosition == LinePosition.Up ? InPoint.Y + Height / 4 : InPoint.Y - Height / 4));
                        OutLineLstPoints.Add(new Point(OutPoint.X + Width / 2, InLinePosition == LinePosition.Up ? InPoint.Y + Height / 4 : InPoint.Y - Height / 4));
                        OutLineLstPoints.Add(new Point(OutPoint.X + Width / 2, cur_key_out_line_height));
                        OutLineLstPoints.Add(new Point(EndPoint.X, cur_key_out_line_height));
                        break;
                    // No own out-line; after EndPoint and LastPoint are appended, the list holds
                    // only the P2-to-P3 segment.
                    case State_RightNeighbor.NearestNeighbour:
                        break;
                }
                // Appended in every case, so each key's out-line ends by running from P2 to P3.
                OutLineLstPoints.Add(EndPoint);
                OutLineLstPoints.Add(LastPoint);
            }
            /// <summary>
            /// Static setter for the shared panel size; PathAdd and Resize call it before any line
            /// is built.
            /// </summary>
            public static void BaseChanged(int ubf_mid_spc, int ubf_pan_hght, int ubf_pan_wdth)
            {
                MiddleSpace = ubf_mid_spc;
                Height = ubf_pan_hght;
                Width = ubf_pan_wdth;
            }
        }

        /// <summary>
        /// One relay of a module, paired with the key group that drives it. An empty group means
        /// the relay follows the command's main group.
        /// </summary>
        public class RelStateClass
        {
            public int GlblNumber;
            public int InnerNumberInMod;
            public int InnerNumberInBlock;
            public int ModuleNumber;
            /// <summary>
            /// Local number is the relay's position in its module (0 to 23) and the slot it takes
            /// in the serialized path; GlblNumber adds 24 per module.
            /// </summary>
            public int LclNumber;
            public LinePosition InLinePosition = LinePosition.Up;
            public LinePosition OutLinePosition = LinePosition.Down;

            public Point InPoint;
            public static int MiddleSpace;
            public static int Height;
            public static int Width;
            public List<Point> InLineLstPoints;
            public SchGroupClass SchGroup;
            public RelStateClass()
            {
                InLineLstPoints = new List<Point>();
            }
            /// <summary>
            /// Relay 7 of module 2 gives global number 55, block 2 (7/3), position 1 in the block
            /// (7%3) and local number 7.
            /// </summary>
            public RelStateClass(int rel_number_in_mod, int num_mod, SchGroupClass sch_grp)
            {
                InLineLstPoints = new List<Point>();
                GlblNumber = rel_number_in_mod + 24 * num_mod;
                ModuleNumber = num_mod;
                InnerNumberInMod = rel_number_in_mod / 3;
                InnerNumberInBlock = rel_number_in_mod % 3;
                SchGroup = sch_grp;
                LclNumber = rel_number_in_mod;
            }
            /// <summary>
            /// The anchor is looked up by block index, so the three relays of a block share the
            /// block location in ubb.
            /// </summary>
            public void Resize(UserBoxBack ubb)
            {
                InPoint = ubb.GetRelsLocInPoint1(ModuleNumber, InnerNumberInMod);
            }
            /// <summary>
            /// Four-point line: StartPoint0 to StartPoint, then vertically to the relay's height,
            /// then across to InPoint. Callers pass a group's P2 and P3.
            /// </summary>
            public void LineConstructing(Point StartPoint0, Point StartPoint)
            {
                InLineLstPoints.Clear();
                InLineLstPoints.Add(StartPoint0);
                InLineLstPoints.Add(StartPoint);
                InLineLstPoints.Add(new Point(StartPoint.X, InPoint.Y));
                InLineLstPoints.Add(InPoint);
            }
            public static void BaseChanged(int ubf_mid_spc, int ubf_pan_hght, int ubf_pan_wdth)
            {
                MiddleSpace = ubf_mid_spc;
                Height = ubf_pan_hght;
                Width = ubf_pan_wdth;
            }
            /// <summary>
            /// Draws the relay line with an arrowhead at the relay end; a line with fewer than two
            /// points is skipped.
            /// </summary>
            public void Paint(Graphics g, Brush b, int line_width)
            {
                Pen pen = new Pen(b, line_width);
                Pen out_pen = new Pen(b, line_width);
                out_pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                if (InLineLstPoints.Count > 1)
                {
                    g.DrawLines(out_pen, InLineLstPoints.ToArray());
                }
            }
        }

        /// <summary>
        /// A key group with its logic type. P1 and P2 are the front box's left and right edges, P3
        /// is midway to the back box and P0 is where the command or jump port is drawn; PointsCalc
        /// sets all four and the AND branch of SchLineConstructing moves them.
        /// </summary>
        public class SchGroupClass
        {
            public List<KeyStateClass> KeyStateList;
            public Point P0;
            public Point P1;
            public Point P2;
            public Point P3;
            public int Num;
            public List<int> ShadowedModules;
            public LogicTypes LogicType;
            /// <summary>
            /// Kept apart from KeyStateList.Count: SchParse sets it from the header, KeyClick
            /// copies the list count, and SchLineConstructing and GetGuideStruct read it.
            /// </summary>
            public int NumKeys;
            public SchGroupClass()
            {
                KeyStateList = new List<KeyStateClass>();
                ShadowedModules = new List<int>();
                P0 = new Point(0, 0);
                P1 = new Point(0, 0);
                P2 = new Point(0, 0);
                P3 = new Point(0, 0);
                Num = 0;
                NumKeys = 0;
                LogicType = LogicTypes.AND;
            }
            /// <summary>
            /// Serializes the group as one header byte followed by one byte per key. Keys 17 and 3
            /// in an AND group give header 2 with AND's code in the top two bits, then 3, then 17.
            /// KeyStateList is sorted in place as a side effect.
            /// </summary>
            public byte[] SchKeyGroupGet()
            {
                int len;
                LogicTypes logic_type;
                // An empty list is written as NOKEYS whatever LogicType holds, and a NOKEYS group
                // writes no keys even when it has some, so in both cases only the header byte is
                // produced.
                if (KeyStateList.Count == 0)
                {
                    logic_type = LogicTypes.NOKEYS;
                    len = 0;
                }
                else if (LogicType == LogicTypes.NOKEYS)
                {
                    logic_type = LogicType;
                    len = 0;
                }
                else
                {
                    logic_type = LogicType;
                    len = KeyStateList.Count;
                }
                byte[] sch_key_grp = new byte[len + 1];
                // Count in the low six bits and logic code in the top two, the same split that
                // Key_Nbr_Get and L_Type_Get read back.
                sch_key_grp[0] = (byte)(len | (((byte)logic_type) << 6));
                KeyStateList.Sort(new KSCl_SortByOrder());//sort by global glbl_number

                for (byte l = 0; l < len; l++)
                {
                    // The cast keeps only the low eight bits of the global number.
                    sch_key_grp[l + 1] = (byte)KeyStateList[l].GlblNumber;
                }
                return sch_key_grp;
            }

            public bool KeyInSch(int num_key)
            {
                bool mm_in_sch = false;
                for (int j = 0; j < KeyStateList.Count; j++)
                {
                    if (KeyStateList[j].GlblNumber == num_key)
                    { mm_in_sch = true; break; }
                }
                return mm_in_sch;
            }
            /// <summary>
            /// Removes list entries whose global number matches num_key.
            /// </summary>
            public void KeyDelete(int num_key)
            {
                for (int j = 0; j < KeyStateList.Count; j++)
                {
                    if (KeyStateList[j].GlblNumber == num_key)
                    {
                        KeyStateList.Remove(KeyStateList[j]);
                    }
                }
            }
            /// <summary>
            /// Accepts up to 64 keys and shows a warning past that. It does not check for
            /// duplicates; KeyClick calls KeyInSch first.
            /// </summary>
            public bool KeyAdd(int num_key)
            {
                bool is_added = false;
                if (KeyStateList.Count < 64)
                {
                    KeyStateList.Add(new KeyStateClass(num_key));
                    is_added = true;
                }
                else MessageBox.Show("Максимальное количество ключей в схеме для данной реализации равно " + 64.ToString());
                return is_added;
            }
            /// <summary>
            /// Must run before LineConstructingORgrp, because it sets the anchor points, line sides
            /// and neighbour states that method reads.
            /// </summary>
            public void VisualisationCalc(UserBoxFace ubf)
            {
                foreach (KeyStateClass key in KeyStateList)
                {
                    key.Resize(ubf);
                }
                bool[] gaps_arr = new bool[12];//for seeing module gaps
                for (int j = 0; j < 12; j++)
                {
                    gaps_arr[j] = false;
                }
                foreach (KeyStateClass key in KeyStateList)
                {
                    gaps_arr[key.ModuleNumber] = true;
                }
                // Even modules feed from above and exit below, odd modules the reverse, so
                // adjacent modules route on opposite sides.
                foreach (KeyStateClass key in KeyStateList)
                {
                    if (key.ModuleNumber % 2 == 0)
                    {
                        key.InLinePosition = LinePosition.Up;
                        key.OutLinePosition = LinePosition.Down;
                    }
                    else
                    {
                        key.InLinePosition = LinePosition.Down;
                        key.OutLinePosition = LinePosition.Up;
                    }
                }
                // Example with keys at inner positions 0, 2 and 5 of one module: key 0 stays
                // FirstKey and becomes FarNeighbour on the right; key 2 gets FarNeighbour on the
                // left and NoNearNeighbours on the right; key 5 gets NoNearNeighbours on the left
                // and stays LastKey.
                foreach (KeyStateClass cur_key in KeyStateList)
                {

                    cur_key.LN_State = State_LeftNeighbor.FirstKey;
                    if (cur_key.InnerNumber > 0)
                    {
                        for (int j = 0; j < KeyStateList.Count; j++)
                        {
                            if (KeyStateList[j] != cur_key)
                            {
                                if (KeyStateList[j].ModuleNumber == cur_key.ModuleNumber)
                                {
                                    int inner_num_diff = KeyStateList[j].InnerNumber - cur_key.InnerNumber;
                                    // Nearest ends the search at once. Far overwrites NoNear, but
                                    // NoNear never overwrites Far, so the result does not depend
                                    // on list order.
                                    if (inner_num_diff == -1)
                                    {
                                        cur_key.LN_State = State_LeftNeighbor.NearestNeighbour;
                                        break;
                                    }
                                    else if (inner_num_diff == -2)
                                    {
                                        cur_key.LN_State = State_LeftNeighbor.FarNeighbour;
                                    }
                                    else if (inner_num_diff < -2 && cur_key.LN_State != State_LeftNeighbor.FarNeighbour)
                                    {
                                        cur_key.LN_State = State_LeftNeighbor.NoNearNeighbours;
                                    }
                                }
                            }
                        }
                    }

                    // Same scan towards the right, comparing against positive differences.
                    cur_key.RN_State = State_RightNeighbor.LastKey;
                    if (cur_key.InnerNumber < 7)
                    {
                        for (int j = 0; j < KeyStateList.Count; j++)
                        {
                            if (KeyStateList[j] != cur_key)
                            {
                                if (KeyStateList[j].ModuleNumber == cur_key.ModuleNumber)
                                {
                                    int inner_num_diff = KeyStateList[j].InnerNumber - cur_key.InnerNumber;
                                    if (inner_num_diff == 1)
                                    {
                                        cur_key.RN_State = State_RightNeighbor.NearestNeighbour;
                                        break;
                                    }
                                    else if (inner_num_diff == 2)
                                    {
                                        cur_key.RN_State = State_RightNeighbor.FarNeighbour;
                                    }
                                    else if (inner_num_diff > 2 && cur_key.RN_State != State_RightNeighbor.FarNeighbour)
                                    {
                                        cur_key.RN_State = State_RightNeighbor.NoNearNeighbours;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Sets the four anchors for the current layout. P0.Y is the average top of the modules
            /// the keys sit in, plus half a panel height; with modules at tops 100 and 300 and
            /// Height 40 it is 400/2 + 20 = 220.
            /// </summary>
            public void PointsCalc(UserBoxFace ubf, UserBoxBack ubb)
            {
                int cur_module = -1;
                int modules_cnt = 0;
                int keys_existing_counter = 0;
                P0.Y = 0;
                // P0.X is a quarter of the box's left X, placing the port to the left of the box.
                P0.X = (ubf.GetPos0().X / 4);

                foreach (KeyStateClass key in KeyStateList)
                {
                    if (ubf.IsModuleInBox(key.ModuleNumber))
                    {
                        ++keys_existing_counter;
                    }
                }
                // When at least one key is in a module present in the box, at least one module
                // gets counted, so the division below never divides by zero.
                if (keys_existing_counter > 0)
                {
                    // A module is counted once per run of consecutive keys, so each module counts
                    // once only when the list is ordered by module.
                    foreach (KeyStateClass key in KeyStateList)
                    {
                        if (cur_module != key.ModuleNumber)
                        {
                            if (ubf.IsModuleInBox(key.ModuleNumber))
                            {
                                P0.Y += ubf.Get_PanLoc(key.ModuleNumber, key.InnerNumber).Y;
                                ++modules_cnt;
                                cur_module = key.ModuleNumber;
                            }
                        }
                    }
                    P0.Y = P0.Y / modules_cnt + KeyStateClass.Height / 2;
                }
                else
                {
                    // With no keys in present modules, the line sits at the vertical centre of
                    // ubf.
                    P0.Y = ubf.Location.Y + ubf.Height / 2;
                }
                P1.X = ubf.GetPos0().X;
                P1.Y = P0.Y;
                P2.X = ubf.GetPos0().X + ubf.GetBoxSize().Width;
                P2.Y = P0.Y;
                // P3 is midway between the box's right edge and the back box: with P2.X 600 and
                // ubb at X 800, P3.X is 700.
                P3.X = (ubb.Location.X + P2.X) / 2;
                P3.Y = P2.Y;
            }

            /// <summary>
            /// Draws the group line from P0 to P1, each key's in-line with an arrowhead and each
            /// out-line plainly; a group without keys is drawn as one straight line from P0 to P3.
            /// </summary>
            public void GroupPaint(Graphics g, Brush b, int line_width)
            {
                Pen pen = new Pen(b, line_width);
                Pen out_pen = new Pen(b, line_width);
                out_pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;

                if (KeyStateList.Count > 0)
                {
                    g.DrawLine(pen, P0, P1);
                    foreach (KeyStateClass key_state in KeyStateList)
                    {
                        if (key_state.InLineLstPoints.Count > 1)
                        {
                            // When the final in-segment runs less than one panel width
                            // horizontally and the line has more than two points, all points but
                            // the last are drawn plainly, the joint gets a stub half the line
                            // width downward, and only the final segment carries the arrow.
                            if (key_state.InLineLstPoints[key_state.InLineLstPoints.Count - 1].X - key_state.InLineLstPoints[key_state.InLineLstPoints.Count - 2].X < KeyStateClass.Width && key_state.InLineLstPoints.Count > 2)
                            {
                                Point[] del = key_state.InLineLstPoints.ToArray();
                                int n = del.Length - 1;
                                Array.Resize(ref del, n);
                                g.DrawLines(pen, del);
                                g.DrawLine(pen,
                                    del[del.Length - 1],
                                    new Point(del[del.Length - 1].X, del[del.Length - 1].Y + line_width / 2));
                                g.DrawLine(out_pen,
                                    key_state.InLineLstPoints[key_state.InLineLstPoints.Count - 2],
                                    key_state.InLineLstPoints[key_state.InLineLstPoints.Count - 1]);
                            }
                            else
                                g.DrawLines(out_pen, key_state.InLineLstPoints.ToArray());
                        }
                        if (key_state.OutLineLstPoints.Count > 1)
                        {
                            g.DrawLines(pen, key_state.OutLineLstPoints.ToArray());
                        }
                    }
                }
                else
                {
                    g.DrawLine(pen, P0, P3);
                }
            }
        }

        /// <summary>
        /// Relays of one command, each carrying its own key group; RelKeyGroupGet writes them in 24
        /// local slots.
        /// </summary>
        public class RelGroupClass
        {
            public List<RelStateClass> RelStateLst;
            public Point P0;
            public Point P1;
            public Point P2;
            public Point P3;
            public List<int> ShadowedRelays;
            public RelGroupClass()
            {
                RelStateLst = new List<RelStateClass>();
                ShadowedRelays = new List<int>();
                P0 = new Point(0, 0);
                P1 = new Point(0, 0);
                P2 = new Point(0, 0);
                P3 = new Point(0, 0);
            }

            /// <summary>
            /// Matches on local number and module together.
            /// </summary>
            public void RelayDelete(int num_rel, int num_mod)
            {
                for (int i = 0; i < RelStateLst.Count; i++)
                {
                    if (RelStateLst[i].LclNumber == num_rel && RelStateLst[i].ModuleNumber == num_mod)
                    {
                        RelStateLst.Remove(RelStateLst[i]);
                    }
                }
            }
            /// <summary>
            /// Accepts up to 24 relays; each new relay gets an empty group, so it follows the main
            /// group until keys are added.
            /// </summary>
            public void RelAdd(int num_rel, int num_mod)
            {
                if (RelStateLst.Count < 24)
                {
                    RelStateLst.Add(new RelStateClass(num_rel, num_mod, new SchGroupClass()));
                }
                else
                {
                    MessageBox.Show("Максимальное количество реле для данной реализации равно " + 24.ToString());
                }
            }

            /// <summary>
            /// Compares global numbers, so relay 5 of module 1 is looked up as 29.
            /// </summary>
            public bool RelInSch(int num_rel, int num_mod)
            {
                bool rel_in_sch = false;
                for (int i = 0; i < RelStateLst.Count; i++)
                {
                    if (RelStateLst[i].GlblNumber == num_rel + num_mod * 24)
                    { rel_in_sch = true; break; }
                }
                return rel_in_sch;
            }

            /// <summary>
            /// Writes 24 slots in local-number order: a relay's serialized group where one exists,
            /// a 0 byte where none does, then 0xFF. Relays at local 1 and 3 give 0, group 1, 0,
            /// group 3, then terminator.
            /// </summary>
            public byte[] RelKeyGroupGet()
            {
                byte[] rel_key_grp = new byte[65];
                byte k = 0;
                byte j = 0;
                byte lcl_number;
                byte i = 0;

                if (RelStateLst.Count > 0)
                {
                    RelStateLst.Sort(new RSCl_SortByOrder());//sort by global number

                    // j is the slot being written, i the position in the sorted list and k the
                    // write offset; the loop stops early once the last relay is written.
                    for (byte l = 0; l < 24; l++)
                    {
                        lcl_number = (byte)(RelStateLst[i].LclNumber);
                        if (lcl_number == j)//relay exist
                        {
			    byte [] curr_sch = RelStateLst[i].SchGroup.SchKeyGroupGet();
                            Array.Copy(curr_sch, 0, rel_key_grp, k, curr_sch.Length);
                            k += (byte)curr_sch.Length;
                            i++;
                            if (i == RelStateLst.Count) break;
                        }
                        else
                        {
                            rel_key_grp[k] = 0;
                            k++;
                        }
                        j++;
                    }
                    // This extra step leaves one zero byte, from the array's initial contents,
                    // between the last entry and 0xFF; one relay at local 1 with no keys yields 0,
                    // header, 0, 0xFF.
                    k++;
                }
                // With no relays the result is the single byte 0xFF.
                rel_key_grp[k] = 0xFF;
                Array.Resize(ref rel_key_grp, k + 1);
                return rel_key_grp;

            }

            /// <summary>
            /// Same layout, but a relay whose group serializes to just its header byte is written
            /// with m_sch instead.
            /// </summary>
            public byte[] RelKeyGroupGet(byte [] m_sch)
            {
                byte[] rel_key_grp = new byte[65];
                byte k = 0;
                byte j = 0;
                byte lcl_number;
                byte i = 0;

                if (RelStateLst.Count > 0)
                {
                    RelStateLst.Sort(new RSCl_SortByOrder());//sort by global number

                    for (byte l = 0; l < 24; l++)
                    {
                        lcl_number = (byte)(RelStateLst[i].LclNumber);
                        if (lcl_number == j)//if relay exist
                        {
                            byte[] curr_sch = RelStateLst[i].SchGroup.SchKeyGroupGet();
                            if (curr_sch.Length > 1)
                            {
                                Array.Copy(curr_sch, 0, rel_key_grp, k, curr_sch.Length);
                                k += (byte)curr_sch.Length;
                            }

                            else
                            {
                                Array.Copy(m_sch, 0, rel_key_grp, k, m_sch.Length);
                                k += (byte)m_sch.Length;
                            }
                            i++;
                            if (i == RelStateLst.Count) break;
                        }
                        else
                        {
                            rel_key_grp[k] = 0;
                            k++;
                        }
                        j++;
                    }
                    k++;
                }
                rel_key_grp[k] = 0xFF;
                Array.Resize(ref rel_key_grp, k + 1);
                return rel_key_grp;

            }
        }
        public class CommandClass
        {
            /// <summary>
            /// Low six bits of a header byte hold the key count.
            /// </summary>
            const byte KEY_NBR_MASK = 0x3F;
            public SchGroupClass SchGrp;
            public RelGroupClass RelGrp;
            public int NumComand;
            public int NumERM;
            public CommandClass()
            {
                SchGrp = new SchGroupClass();
                RelGrp = new RelGroupClass();
                NumComand = 0;
            }
            /// <summary>
            /// Builds the full path: main group bytes followed by relay bytes, within a 66-byte
            /// buffer, the same limit CanKeyAdd and CanRelayAdd check.
            /// </summary>
            public byte[] GetSch()
            {
                byte[] path = new byte[66];

                byte[] tmp = SchGrp.SchKeyGroupGet();
                int path_len = tmp.Length;
                Array.Copy(tmp, path, path_len);
                byte[] tmp1 = RelGrp.RelKeyGroupGet();
                Array.Copy(tmp1, 0, path, path_len, tmp1.Length);
                Array.Resize(ref path, path_len + tmp1.Length);
                return path;
            }
            /// <summary>
            /// Top two bits of a header byte hold the logic type.
            /// </summary>
            public LogicTypes L_Type_Get(byte sym)
            {
                return (LogicTypes)((sym >> 6) & 0x03);
            }
            public byte Key_Nbr_Get(byte sym)
            {
                return (byte)(sym & KEY_NBR_MASK);
            }
            /// <summary>
            /// Reads one group at index and returns the index after it. A header with count 2
            /// followed by 9 and 17 adds keys 9 (module 1, position 1) and 17 (module 2, position
            /// 1) and returns index + 3. On 0xFF only NumKeys is reset and the index does not move.
            /// </summary>
            public int SchParse(byte[] sw_str, int index, SchGroupClass sch_grp)
            {
                if (sw_str[index] != 0xFF)
                {
                    sch_grp.LogicType = L_Type_Get(sw_str[index]);
                    sch_grp.NumKeys = Key_Nbr_Get(sw_str[index++]);
                    if (sch_grp.NumKeys != 0)
                    {
                        for (int i = 0; i < sch_grp.NumKeys; i++)
                        {
                            sch_grp.KeyAdd(sw_str[index++]);
                        }
                    }
                }
                else sch_grp.NumKeys = 0;
                return index;
            }

            /// <summary>
            /// Fills this command from a path. It reads the main group, then up to 24 relay slots
            /// until 0xFF, and returns whether any relay was found; PathAdd drops commands with
            /// none.
            /// </summary>
            public bool PathParse(byte num_cmd, byte erm_num, byte[] sw_str)
            {
                int sw_str_ptr = 0;
                NumComand = num_cmd;
                sw_str_ptr = SchParse(sw_str, sw_str_ptr, SchGrp);
                // A NOKEYS main group is stored with no keys even if the header listed some.
                if (SchGrp.LogicType == LogicTypes.NOKEYS)
                {
                    SchGrp.KeyStateList.Clear();
                    SchGrp.NumKeys = 0;
                }
                NumERM = erm_num;
                // The loop counter is the relay's local slot: a slot whose decoded type is NONE is
                // skipped but still uses up a number, so later relays keep their positions.
                for (int i = 0; i < 24; i++)
                {
                    if (sw_str[sw_str_ptr] != 0xFF)
                    {
                        SchGroupClass rel_sch_grp = new SchGroupClass();
                        sw_str_ptr = SchParse(sw_str, sw_str_ptr, rel_sch_grp);
                        if (rel_sch_grp.LogicType != LogicTypes.NONE)
                        {
                            // A relay group identical to the main group, or of type NOKEYS, is
                            // stored empty, so it is drawn and serialized as following the main
                            // group.
                            if (SchComparsion(SchGrp, rel_sch_grp) || rel_sch_grp.LogicType == LogicTypes.NOKEYS)
                            {
                                rel_sch_grp.KeyStateList.Clear();
                                rel_sch_grp.NumKeys = 0;
                            }
                            RelStateClass rel = new RelStateClass(i, erm_num, rel_sch_grp);
                            RelGrp.RelStateLst.Add(rel);
                        }
                    }
                    else break;
                }
                return (RelGrp.RelStateLst.Count > 0) ? true : false;
            }
            /// <summary>
            /// Groups are equal when count and logic type match and every key of the first is found
            /// in the second, in any order; two empty groups of the same type compare equal.
            /// </summary>
            private bool SchComparsion(SchGroupClass sch_grp1, SchGroupClass sch_grp2)
            {
                bool group_equal = true;
                if (sch_grp1.KeyStateList.Count == sch_grp2.KeyStateList.Count && sch_grp1.LogicType == sch_grp2.LogicType)
                {
                    for (int i = 0; i < sch_grp1.KeyStateList.Count; i++)
                    {
                        if (sch_grp2.KeyStateList.FindIndex(k => k.GlblNumber == sch_grp1.KeyStateList[i].GlblNumber) == -1)
                        {
                            group_equal = false;
                            break;
                        }
                    }
                }
                else
                {
                    group_equal = false;
                }
                return group_equal;
            }
            /// <summary>
            /// Computes anchors, sorts keys by global number, then builds OR branches or an AND
            /// chain for the keys in modules present in the box.
            /// </summary>
            private void SchLineConstructing(UserBoxFace ubf, UserBoxBack ubb, SchGroupClass sch_grp)
            {
                sch_grp.PointsCalc(ubf, ubb);
                sch_grp.KeyStateList.Sort(new KSCl_SortByOrder());

                // cur_max_module is a list index: the last key of the leading run of keys whose
                // modules are in the box. It stays -1 when the list is empty or the first key's
                // module is absent.
                int cur_max_module = -1;
                for (int i = 0; i < sch_grp.KeyStateList.Count; i++)
                {
                    if (!ubf.IsModuleInBox(sch_grp.KeyStateList[i].ModuleNumber)) break;
                    else cur_max_module = i;
                }

                //Вообще по логике if'ы не нужны в итоге, но на всякий случай 
                if (sch_grp.LogicType == LogicTypes.OR && sch_grp.NumKeys > 0 && cur_max_module >= 0)
                {
                    // Each OR branch is built on its own against the shared anchors P1, P2 and P3.
                    for (int i = 0; i <= cur_max_module; i++)
                    {
                        sch_grp.KeyStateList[i].Resize(ubf);
                        sch_grp.KeyStateList[i].LineConstructingORgrp(sch_grp.P1, sch_grp.P2, sch_grp.P3, ubf);
                    }
                }
                else if (sch_grp.LogicType == LogicTypes.AND && sch_grp.NumKeys > 0 && cur_max_module >= 0)
                {
                    // With two or more keys the first starts the chain, the middle keys link to
                    // their predecessors and the last one is closed with is_last true; a single
                    // key is both first and last.
                    if (cur_max_module > 0)
                    {
                        sch_grp.KeyStateList[0].Resize(ubf);
                        sch_grp.KeyStateList[0].LineConstructingANDgrp(null, sch_grp.P0.X, sch_grp.P3.X, false);
                        for (int i = 1; i < cur_max_module; i++)
                        {
                            sch_grp.KeyStateList[i].Resize(ubf);
                            sch_grp.KeyStateList[i].LineConstructingANDgrp(sch_grp.KeyStateList[i - 1], sch_grp.P0.X, sch_grp.P3.X, false);
                        }
                        sch_grp.KeyStateList[cur_max_module].Resize(ubf);
                        sch_grp.KeyStateList[cur_max_module].LineConstructingANDgrp(sch_grp.KeyStateList[cur_max_module - 1], sch_grp.P0.X, sch_grp.P3.X, true);
                    }
                    else
                    {
                        sch_grp.KeyStateList[0].Resize(ubf);
                        sch_grp.KeyStateList[0].LineConstructingANDgrp(null, sch_grp.P0.X, sch_grp.P3.X, true);
                    }
                    // Moves the anchors onto the chain: P0 and P1 to the first key's lead-in
                    // start, P2 to the last key's OutPoint and P3 to the end of its outgoing
                    // segment, so relay lines leave from the chain's exit.
                    sch_grp.P0 = sch_grp.KeyStateList[0].InLineLstPoints[0];
                    sch_grp.P3 = sch_grp.KeyStateList[cur_max_module].OutLineLstPoints[sch_grp.KeyStateList[cur_max_module].OutLineLstPoints.Count - 1];
                    sch_grp.P1 = sch_grp.P0;
                    sch_grp.P2 = sch_grp.KeyStateList[cur_max_module].OutPoint;
                }
            }
            /// <summary>
            /// Only for groups without keys: the anchors are computed as usual, then all set to
            /// p0's height with P0 at p0, so the empty group lies on the given point's row.
            /// </summary>
            private void SchLineConstructing(UserBoxFace ubf, UserBoxBack ubb, SchGroupClass sch_grp, Point p0)
            {
                if (sch_grp.LogicType == LogicTypes.NONE || sch_grp.NumKeys == 0 ||
                    sch_grp.LogicType == LogicTypes.NOKEYS)
                {
                    sch_grp.PointsCalc(ubf, ubb);
                    sch_grp.P0 = p0;
                    sch_grp.P1.Y = p0.Y;
                    sch_grp.P2.Y = p0.Y;
                    sch_grp.P3.Y = p0.Y;
                }
            }
            /// <summary>
            /// The main group is built first because relays without keys anchor at its P0 or P3,
            /// and in edit mode with no relay selected their lines start at its P2 and P3.
            /// </summary>
            public void LineConstructing(UserBoxFace ubf, UserBoxBack ubb, int cur_num_rel_grp, bool is_edit_mode)
            {
                SchLineConstructing(ubf, ubb, SchGrp);
                foreach (RelStateClass rel_grp in RelGrp.RelStateLst)
                {
                    rel_grp.Resize(ubb);
                    if (rel_grp.SchGroup.KeyStateList.Count > 0)
                    {
                        SchLineConstructing(ubf, ubb, rel_grp.SchGroup);
                        rel_grp.LineConstructing(rel_grp.SchGroup.P2, rel_grp.SchGroup.P3);
                    }
                    else
                    {
                        // In edit mode an empty relay group begins at the main group's P0; in view
                        // mode it begins at the main group's P3.
                        if (is_edit_mode) SchLineConstructing(ubf, ubb, rel_grp.SchGroup, SchGrp.P0);
                        else SchLineConstructing(ubf, ubb, rel_grp.SchGroup, SchGrp.P3);
                        // With the main group selected in edit mode, relay lines leave from the
                        // main group's P2 and P3; otherwise they leave from the relay group's own
                        // anchors.
                        if (is_edit_mode && cur_num_rel_grp < 0) rel_grp.LineConstructing(SchGrp.P2, SchGrp.P3);
                        else rel_grp.LineConstructing(rel_grp.SchGroup.P2, rel_grp.SchGroup.P3);
                    }
                }
            }

            /// <summary>
            /// Checks the main group first, then each relay group, stopping at the first hit.
            /// </summary>
            public bool KeyInCmd(int num_key)
            {
                bool key_in_cmd = false;
                if(SchGrp.KeyInSch(num_key)) key_in_cmd = true;
                else
                {
                    foreach (RelStateClass rel in RelGrp.RelStateLst)
                    {
                        if(rel.SchGroup.KeyInSch(num_key))
                        {
                            key_in_cmd = true;
                            break;
                        }
                    }
                }
                return key_in_cmd;
            }
        }

        /// <summary>
        /// Returns null when no command matches both numbers.
        /// </summary>
        public byte[] GetPath(byte num_cmd, byte erm_num)
        {
            int num_cmd_in_lst = NumCmdExistInList(num_cmd, erm_num);
            if (num_cmd_in_lst != -1) return CommandLst[num_cmd_in_lst].GetSch();
            else return null;
        }

        /// <summary>
        /// Removes only the first command matching both numbers.
        /// </summary>
        public void PathDelete(byte num_cmd, byte erm_num)
        {
            int l = CommandLst.FindIndex(x => ((x.NumComand == num_cmd) && (x.NumERM == erm_num)));
            if (-1 != l) { CommandLst.RemoveAt(l); }
        }

        /// <summary>
        /// Find returns null when nothing matches, and both status methods accept null.
        /// </summary>
        public void PathUpd(byte num_cmd, byte erm_num)
        {
            CommandClass curr_sch_visualisator = CommandLst.Find(x => ((x.NumComand == num_cmd) && (x.NumERM == erm_num)));
            VisualisationKeyStatuses(curr_sch_visualisator);
            VisualisationRelStatuses(curr_sch_visualisator);
        }

        /// <summary>
        /// Parses and lays out a new command, stores it and makes it current with the main group
        /// selected; nothing is stored when the path has no relays.
        /// </summary>
        public void PathAdd(byte num_cmd, byte erm_num, byte[] arr_sch, bool update)
        {
            // Needs at least one module with a panel in ubf, since the shared panel size is read
            // from the first one.
            KeyStateClass.BaseChanged(ubf.MiddleSpace, ubf.MMModulesArr[0].MMPansArr[0].Height, ubf.MMModulesArr[0].MMPansArr[0].Width);
            CommandClass a = new CommandClass();
            if (a.PathParse(num_cmd, erm_num, arr_sch))
            {
                a.SchGrp.VisualisationCalc(ubf);
                foreach (RelStateClass rel in a.RelGrp.RelStateLst)
                { rel.SchGroup.VisualisationCalc(ubf); }
                // Lines are built with the previous CurNumRelGrp, which is reset only after the
                // command is added.
                a.LineConstructing(ubf, ubb, CurNumRelGrp, IsEditMode);
                foreach (RelStateClass rel in a.RelGrp.RelStateLst) { rel.Resize(ubb); }
                // These run before the command is added and made current, so GetCurSchGrp inside
                // VisualisationKeyStatuses still reads the previously current command.
                if (update)
                {
                    VisualisationKeyStatuses(a);
                    VisualisationRelStatuses(a);
                }

                CommandLst.Add(a);
                CurNumCmd = num_cmd;
                CurNumCmdInLst = CommandLst.Count - 1;
                CurNumRelGrp = -1;
            }
        }
        /// <summary>
        /// Shadows the whole back box, then activates only the command's own module and repaints.
        /// </summary>
        public void VisualisationRelStatuses(CommandClass cmd)
        {
            ubb.SetBoxState(State.Shadowed,false);
            if(cmd!=null) ubb.SetModuleState(cmd.NumERM, State.Active,false);
            ubb.Repaint();
        }
        public void CmdListClear()
        {
            CommandLst.Clear();
        }

        /// <summary>
        /// Three passes, each overriding the last: modules used by any group of the command are
        /// shadowed and the rest set inactive; every key of the command is semi-shadowed; the keys
        /// of the current group are made active. Module numbers must be below 12 to fit mdl.
        /// </summary>
        public void VisualisationKeyStatuses(CommandClass cmd)
        {
            bool[] mdl = new bool[12];//for seeing module gaps
            if (cmd != null)
            {
                foreach (KeyStateClass key_state_class in cmd.SchGrp.KeyStateList)
                {
                    mdl[key_state_class.ModuleNumber] = true;
                }
                foreach (RelStateClass rel_state_class in cmd.RelGrp.RelStateLst)
                {
                    foreach (KeyStateClass key_state_class in rel_state_class.SchGroup.KeyStateList)
                    {
                        mdl[key_state_class.ModuleNumber] = true;
                    }
                }
            }
            for (int i = 0; i < 12; i++)
            {
                if (mdl[i]) ubf.SetModuleState(i, State.Shadowed, false);
                else ubf.SetModuleState(i, State.NActive, false);
            }
            if(cmd!=null)
            {
                foreach (KeyStateClass key_state_class in cmd.SchGrp.KeyStateList)
                {
                    ubf.SetKeyState(key_state_class.ModuleNumber, key_state_class.InnerNumber, State.SemiShadowed, false, false);
                }
                foreach (RelStateClass rel_state_class in cmd.RelGrp.RelStateLst)
                {
                    foreach (KeyStateClass key_state_class in rel_state_class.SchGroup.KeyStateList)
                    {
                        ubf.SetKeyState(key_state_class.ModuleNumber, key_state_class.InnerNumber, State.SemiShadowed, false, false);
                    }
                }
            }
            SchGroupClass cur_sch_grp = GetCurSchGrp();
            if (cur_sch_grp != null)
            {
                foreach (KeyStateClass key_state_class in cur_sch_grp.KeyStateList)
                {
                    ubf.SetKeyState(key_state_class.ModuleNumber, key_state_class.InnerNumber, State.Active, true, false);
                }
            }
            ubf.Repaint();
        }
        /// <summary>
        /// Sets the 12 front modules inactive and the 16 back modules shadowed without repainting.
        /// </summary>
        public void ClearUbfUbbStates(bool upd)
        {
            for (int j = 0; j < 12; j++)
                ubf.SetModuleState(j, State.NActive, false);
            for (int j = 0; j < 16; j++)
                ubb.SetModuleState(j, State.Shadowed, false);
        }

        /// <summary>
        /// The shared panel size is refreshed first because every command's lines are rebuilt from
        /// it; the pen width then follows the new box height.
        /// </summary>
        public void Resize()
        {
            if (ubf.MMModulesArr.Count > 0)
            {
                KeyStateClass.BaseChanged(ubf.MiddleSpace, ubf.MMModulesArr[0].MMPansArr[0].Height, ubf.MMModulesArr[0].MMPansArr[0].Width);
            }
            foreach (CommandClass cmd in CommandLst)
            {
                cmd.LineConstructing(ubf, ubb, CurNumRelGrp, IsEditMode);
            }
            LineWidth = (int)(LINE_WIDTH_RATIO * ubf.Height);
        }
        /// <summary>
        /// Returns -1 when there is no valid current command.
        /// </summary>
        public int GetCurNumERM()
        {
            int ret = -1;
            if (CommandLst.Count > 0 && CurNumCmdInLst < CommandLst.Count && CurNumCmdInLst >= 0)
                ret = CommandLst[CurNumCmdInLst].NumERM;
            return ret;
        }
        /// <summary>
        /// Returns -1 only when the list is empty; otherwise the last stored command number.
        /// </summary>
        public int GetCurNumCmd()
        {
            int ret = -1;
            if (CommandLst.Count > 0)
            {
                ret = CurNumCmd;
            }
            return ret;
        }
        /// <summary>
        /// List position of the first command matching both numbers, or -1.
        /// </summary>
        public int NumCmdExistInList(int num_cmd, int num_mod)
        {
            int ret = -1;
            for (int i = 0; i < CommandLst.Count; i++)
            {
                if (CommandLst[i].NumComand == num_cmd && CommandLst[i].NumERM == num_mod)
                { ret = i; break; }
            }
            return ret;
        }
        /// <summary>
        /// Selects a command by its numbers, then tries to select the relay with global number
        /// numRelGrp. It returns true once the command is found, even when that relay is not; in
        /// that case the main group stays selected and no refresh happens.
        /// </summary>
        public bool SetCurNumCmd(int num_command, int num_mod, int numRelGrp = -1)
        {
            bool cur_num_command_changed = false;
            int num_cmd_exist = NumCmdExistInList(num_command, num_mod);
            if (num_cmd_exist > -1)
            {
                CurNumCmdInLst = num_cmd_exist;
                if (CurNumCmdInLst != -1)
                {
                    CurNumCmd = num_command;
                    CurNumRelGrp = -1;
                    cur_num_command_changed = true;
                }
                if (cur_num_command_changed) SetCurNumRelGrp(numRelGrp);
            }
            return cur_num_command_changed;
        }
        /// <summary>
        /// Takes a relay global number, or -1 for the main group, and stores the matching list
        /// index; on success it refreshes key and relay statuses.
        /// </summary>
        public bool SetCurNumRelGrp(int num_rel_glob)
        {
            bool b = false;
            if (CurNumCmdInLst >= 0 && CommandLst.Count > CurNumCmdInLst)
            {
                CommandClass cmd = CommandLst[CurNumCmdInLst];
                if (num_rel_glob == -1)
                {
                    CurNumRelGrp = -1;
                    b = true;
                }
                else
                {
                    for (int i = 0; i < cmd.RelGrp.RelStateLst.Count; i++)
                    {
                        if (CommandLst[CurNumCmdInLst].RelGrp.RelStateLst[i].GlblNumber == num_rel_glob)
                        {
                            CurNumRelGrp = i;
                            b = true;
                            break;
                        }
                    }
                }
                if (b)
                {
                    VisualisationKeyStatuses(CommandLst[CurNumCmdInLst]);
                    VisualisationRelStatuses(CommandLst[CurNumCmdInLst]);
                    // Lines are rebuilt only in edit mode, since CommandClass.LineConstructing
                    // reads the selected relay only when is_edit_mode is true.
                    if(IsEditMode) cmd.LineConstructing(ubf, ubb, CurNumRelGrp,IsEditMode);
                }
            }
            return b;
        }
        public int GetCurNumRelGrp()
        {
            return CurNumRelGrp;
        }
        /// <summary>
        /// A 45 by 25 box starting at P0's X and centred vertically on P0.
        /// </summary>
        public Rectangle CmdRectCalc(SchGroupClass sch_grp, int line_width)
        {
            Size rect_size = new Size(45, 25);
            Point get_point = new Point(sch_grp.P0.X, sch_grp.P0.Y - rect_size.Height / 2);
            Rectangle cmd_rect = new Rectangle(get_point, rect_size);
            return cmd_rect;
        }
        /// <summary>
        /// A 25 by 25 box centred on P0 or on P3; with P3 at (700,220) it spans (688,208) to
        /// (713,233).
        /// </summary>
        public Rectangle JmpRectCalc(SchGroupClass sch_grp, int line_width, bool is_begin_point)
        {
            Size rect_size = new Size(25, 25);
            Point get_point;
            if (is_begin_point)
                get_point = new Point(sch_grp.P0.X - rect_size.Width / 2, sch_grp.P0.Y - rect_size.Height / 2);
            else
                get_point = new Point(sch_grp.P3.X - rect_size.Width / 2, sch_grp.P3.Y - rect_size.Height / 2);
            Rectangle jmp_rect = new Rectangle(get_point, rect_size);
            return jmp_rect;
        }
        /// <summary>
        /// Fills the ellipse with the brush, then a white ellipse inset by half the line width,
        /// leaving a ring, and centres the text in it. With a 25 by 25 box and line width 10 the
        /// white ellipse is 15 by 15.
        /// </summary>
        public void PaintJmpPort(Graphics g, Rectangle rect, Brush b, float line_width, string text)
        {
            Pen pen = new Pen(b, line_width / 2);
            SizeF sz = g.MeasureString(text, DrawFont);
            g.FillEllipse(b, rect);
            Rectangle fill_rect = new Rectangle(rect.X + (int)(line_width / 2), rect.Y + (int)(line_width / 2), rect.Width - (int)line_width, rect.Height - (int)line_width);
            float text_x = fill_rect.X + (fill_rect.Width - sz.Width) / 2;
            float text_y = rect.Y + (rect.Height - sz.Height) / 2;
            g.FillEllipse(Brushes.White, fill_rect);
            g.DrawString(text, DrawFont, Brushes.Black, text_x, text_y);
        }

        /// <summary>
        /// Draws an arrow-shaped pentagon: a body two thirds of the width wide and a point at the
        /// right middle. A box at (0,0) sized 45 by 25 gives points (0,0), (30,0), (45,12),
        /// (30,25), (0,25). The white label area is inset by half the line width and the text
        /// starts at its left edge.
        /// </summary>
        public void PaintCmdPort(Graphics g, Rectangle rect, Brush b, float line_width, string text)
        {
            Point[] cmd_points = new Point[5];
            Pen pen = new Pen(b, line_width / 2);
            SizeF sz = g.MeasureString(text, DrawFont);
            cmd_points[0] = new Point(rect.X, rect.Y);
            cmd_points[1] = new Point(rect.X + 2 * rect.Width / 3, rect.Y);
            cmd_points[2] = new Point(rect.X + rect.Width, rect.Y + rect.Height / 2);
            cmd_points[3] = new Point(cmd_points[1].X, rect.Y + rect.Height);
            cmd_points[4] = new Point(rect.X, cmd_points[3].Y);
            g.FillPolygon(b, cmd_points);
            Rectangle fill_rect = new Rectangle(rect.X + (int)(line_width / 2), rect.Y + (int)(line_width / 2), 2 * rect.Width / 3 - (int)(line_width / 2), rect.Height - (int)line_width);
            float text_x = fill_rect.X;
            float text_y = rect.Y + (rect.Height - sz.Height) / 2;
            g.FillRectangle(Brushes.White, fill_rect);
            g.DrawString(text, DrawFont, Brushes.Black, text_x, text_y);
        }
        /// <summary>
        /// A selected relay's group is current when it has keys or edit mode is on; otherwise the
        /// main group is. CurNumRelGrp must be a valid index whenever it is not negative.
        /// </summary>
        public SchGroupClass GetCurSchGrp()
        {
            SchGroupClass cur_sch_grp = null;
            if (CommandLst.Count > 0 && CurNumCmdInLst < CommandLst.Count)
            {
                if (CurNumRelGrp >= 0 && (CommandLst[CurNumCmdInLst].RelGrp.RelStateLst[CurNumRelGrp].SchGroup.KeyStateList.Count != 0 || IsEditMode))
                    cur_sch_grp = CommandLst[CurNumCmdInLst].RelGrp.RelStateLst[CurNumRelGrp].SchGroup;
                else cur_sch_grp = CommandLst[CurNumCmdInLst].SchGrp;
            }
            return cur_sch_grp;
        }
        /// <summary>
        /// Estimates the path length: main keys plus header, keys of relay groups that have keys,
        /// one byte per slot up to the last listed relay's local number, plus one. Two main keys
        /// and one key on a relay at local 4 give 3 + 1 + 5 + 1 = 10.
        /// </summary>
        public int CntSchArr(int NumCmd)
        {
            int ret = 0;
            int k = 0;
            if ((CommandLst.Count > 0) && (NumCmd < CommandLst.Count))
            {
                k = CommandLst[NumCmd].SchGrp.KeyStateList.Count;
                ret = k + 1;
                int num_of_schgrps = CommandLst[NumCmd].RelGrp.RelStateLst.Count;
                for (int j = 0; j < num_of_schgrps; j++)
                {
                    if (CommandLst[NumCmd].RelGrp.RelStateLst[j].SchGroup.KeyStateList.Count == 0)
                        continue;
                    ret = ret + CommandLst[NumCmd].RelGrp.RelStateLst[j].SchGroup.KeyStateList.Count;
                }
                if ((CommandLst[NumCmd].RelGrp.RelStateLst != null) && (CommandLst[NumCmd].RelGrp.RelStateLst.Count > 0))
                    ret = ret + CommandLst[NumCmd].RelGrp.RelStateLst[num_of_schgrps - 1].LclNumber + 1;
                ret++;
            }
            return ret;
        }
        /// <summary>
        /// Allows a key only when the estimate grows by one and still fits the 66-byte path.
        /// </summary>
        public bool CanKeyAdd()
        {
            bool ret = false;
            int tmp = CntSchArr(CurNumCmdInLst);
            tmp++;
            if (tmp <= 66) ret = true;
            return ret;
        }

        /// <summary>
        /// Strips keys of module num_mm from the main group and every relay group of every command.
        /// </summary>
        public void DeleteKeysOnUnexistingModule(int num_mm)
        {
            foreach (CommandClass cmd in CommandLst)
            {
                DeleteAllUnexistingKeysInSch(num_mm, cmd.SchGrp);
                foreach (RelStateClass rel in cmd.RelGrp.RelStateLst)
                {
                    DeleteAllUnexistingKeysInSch(num_mm, rel.SchGroup);
                }
            }
        }

        /// <summary>
        /// Deletes each key number in the range Numeration reports for the module, one by one.
        /// </summary>
        public void DeleteAllUnexistingKeysInSch(int num_mm,SchGroupClass sch)
        {
            for (int i = Numeration.GetFstKeynumInMod(num_mm); i <= Numeration.GetLastKeynumInMod(num_mm); ++i)
                sch.KeyDelete(i);
        }

        /// <summary>
        /// Toggles a key in the current group. Removing it sets the panel back to semi-shadowed if
        /// another group of the command still uses it, or to its module's state otherwise. Adding
        /// it requires room in the path and under the 64-key limit.
        /// </summary>
        public void KeyClick(int NumKey)
        {
            SchGroupClass sch_grp = GetCurSchGrp();
            if (sch_grp == null) return;
            int old_lgth = sch_grp.KeyStateList.Count;
            if (BeforeSchChangedDelegate != null) BeforeSchChangedDelegate();
            if (sch_grp.KeyInSch(NumKey))
            {
                sch_grp.KeyDelete(NumKey);
                if (CommandLst[CurNumCmdInLst].KeyInCmd(NumKey))
                    ubf.SetKeyState(NumKey / 8, NumKey % 8, State.SemiShadowed, false, true);
                else ubf.SetKeyState(NumKey / 8, NumKey % 8, ubf.MMModulesArr[NumKey / 8].GetState(), false, true);

            }
            else
            {
                if (CanKeyAdd())
                {
                    if (sch_grp.KeyAdd(NumKey))
                    {
                        // A NOKEYS group switches to AND so that the new key is serialized.
                        if (sch_grp.LogicType == LogicTypes.NOKEYS)
                        {
                            sch_grp.LogicType = LogicTypes.AND;
                        }
                        ubf.SetKeyState(NumKey / 8, NumKey % 8, State.Active, true, true);
                    }
                }
                else MessageBox.Show("Превышено допустимое количество элементов схемы");
            }
            // Keeps NumKeys equal to the list count, as SchLineConstructing and GetGuideStruct
            // rely on it.
            sch_grp.NumKeys = sch_grp.KeyStateList.Count;
            // The guide is only notified when the group crosses between empty and non-empty, since
            // that is what changes its existence flag.
            if ((old_lgth == 0 && sch_grp.KeyStateList.Count > 0) ||
                (old_lgth > 0 && sch_grp.KeyStateList.Count == 0))
            {
                if (StructGudeChangedDelegate != null)
                    StructGudeChangedDelegate(GetGuideStruct(CurNumCmd, CommandLst[CurNumCmdInLst].NumERM),
                                              (CurNumRelGrp == -1) ? -1 : CommandLst[CurNumCmdInLst].RelGrp.RelStateLst[CurNumRelGrp].GlblNumber);
            }
            // Listeners are told before the anchors and lines are recomputed for the new key set.
            if (SchChangedDelegate != null) SchChangedDelegate();
            sch_grp.VisualisationCalc(ubf);
            CommandLst[CurNumCmdInLst].LineConstructing(ubf, ubb, CurNumRelGrp, IsEditMode);
        }
        /// <summary>
        /// Adds the extra empty slots a relay beyond the last listed one would need; an estimate of
        /// 10, last local 4 and new relay 7 give 13, which passes the 66 limit.
        /// </summary>
        public bool CanRelayAdd(int NumRel)
        {
            bool ret = false;
            int cmds_cnt = CntSchArr(CurNumCmdInLst);
            int k = CommandLst[CurNumCmdInLst].RelGrp.RelStateLst.Count;
            if ((CommandLst[CurNumCmdInLst].RelGrp.RelStateLst != null) && (CommandLst[CurNumCmdInLst].RelGrp.RelStateLst.Count > 0)
                 && (NumRel > CommandLst[CurNumCmdInLst].RelGrp.RelStateLst[k - 1].LclNumber))
                cmds_cnt = cmds_cnt + NumRel - CommandLst[CurNumCmdInLst].RelGrp.RelStateLst[k - 1].LclNumber;
            if (cmds_cnt <= 66) ret = true;

            return ret;
        }
        /// <summary>
        /// Only relays in the current command's own module are toggled; clicks on other modules are
        /// ignored.
        /// </summary>
        public void RelClick(int NumRel, int NumMod)
        {
            if (CommandLst[CurNumCmdInLst].NumERM == NumMod)
            {
                if (BeforeSchChangedDelegate != null) BeforeSchChangedDelegate();
                if (CommandLst[CurNumCmdInLst].RelGrp.RelInSch(NumRel, NumMod))
                {
                    CommandLst[CurNumCmdInLst].RelGrp.RelayDelete(NumRel, NumMod);
                }
                else
                {
                    if (CanRelayAdd(NumRel))
                    {
                        CommandLst[CurNumCmdInLst].RelGrp.RelAdd(NumRel, NumMod);
                    }
                    else MessageBox.Show("Превышено допустимое количество элементов схемы");
                }
                // Falls back to the main group, because adding or removing a relay shifts the list
                // indices CurNumRelGrp refers to.
                SetCurNumRelGrp(-1);
                if (StructGudeChangedDelegate != null)
                    StructGudeChangedDelegate(GetGuideStruct(CurNumCmd, CommandLst[CurNumCmdInLst].NumERM), -1);
                CommandLst[CurNumCmdInLst].LineConstructing(ubf, ubb, CurNumRelGrp, IsEditMode);
                if (SchChangedDelegate != null) SchChangedDelegate();
            }
        }
        /// <summary>
        /// Sets the logic type on the current group without a null check, so a current command must
        /// exist; lines are rebuilt for the new type.
        /// </summary>
        public void SetLogicType(LogicTypes lt)
        {
            SchGroupClass sch_grp = GetCurSchGrp();
            if (BeforeSchChangedDelegate != null) BeforeSchChangedDelegate();
            sch_grp.LogicType = lt;
            if (SchChangedDelegate != null) SchChangedDelegate();
            CommandLst[CurNumCmdInLst].LineConstructing(ubf, ubb, CurNumRelGrp, IsEditMode);
        }
        /// <summary>
        /// Returns NONE when there is no command to read.
        /// </summary>
        public LogicTypes GetLogicType()
        {
            SchGroupClass sch_grp = GetCurSchGrp();
            return (sch_grp == null) ? LogicTypes.NONE : sch_grp.LogicType;
        }
        /// <summary>
        /// Draws only the current command, choosing between the main-group view and the
        /// selected-relay view.
        /// </summary>
        public void PaintSch(Graphics g)
        {
            if (CommandLst.Count > 0)
            {
                Rectangle jmp_rect;
                SchGroupClass sch_grp;
                Rectangle cmd_rect;

                if (CurNumCmdInLst >= 0 && CurNumCmdInLst < CommandLst.Count)
                {
                    // The && binds first: the main-group view is used when no relay is selected,
                    // or when the selected relay has no keys outside edit mode, the same rule
                    // GetCurSchGrp applies.
                    if (CurNumRelGrp < 0 || CommandLst[CurNumCmdInLst].RelGrp.RelStateLst[CurNumRelGrp].SchGroup.KeyStateList.Count == 0 && !IsEditMode)
                    {
                        CommandLst[CurNumCmdInLst].SchGrp.GroupPaint(g, Brushes.Gold, LineWidth);
                        foreach (RelStateClass rel_glob in CommandLst[CurNumCmdInLst].RelGrp.RelStateLst)
                        {
                            if (rel_glob.SchGroup.KeyStateList.Count == 0)
                            {
                                rel_glob.Paint(g, Brushes.Gold, LineWidth);
                            }
                        }
                        // A single jump port at the main group's P3 marks that at least one relay
                        // has a group of its own.
                        foreach (RelStateClass rel_glob in CommandLst[CurNumCmdInLst].RelGrp.RelStateLst)
                        {
                            if (rel_glob.SchGroup.KeyStateList.Count != 0)
                            {
                                jmp_rect = JmpRectCalc(CommandLst[CurNumCmdInLst].SchGrp, LineWidth, false);
                                PaintJmpPort(g, jmp_rect, Brushes.Gold, LineWidth, "A");
                                break;
                            }
                        }
                        sch_grp = CommandLst[CurNumCmdInLst].SchGrp;
                        cmd_rect = CmdRectCalc(sch_grp, LineWidth);
                        // The label is the prefix followed by the one-based command number, so
                        // NumComand 0 is shown as 1.
                        PaintCmdPort(g, cmd_rect, Brushes.Gold, LineWidth, "ПА" + (CommandLst[CurNumCmdInLst].NumComand + 1).ToString());
                    }
                    else
                    {
                        // Draws the selected relay's own group and relay line, with a jump port at
                        // the group's start.
                        CommandLst[CurNumCmdInLst].RelGrp.RelStateLst[CurNumRelGrp].SchGroup.GroupPaint(g, Brushes.Gold, LineWidth);
                        CommandLst[CurNumCmdInLst].RelGrp.RelStateLst[CurNumRelGrp].Paint(g, Brushes.Gold, LineWidth);
                        sch_grp = CommandLst[CurNumCmdInLst].RelGrp.RelStateLst[CurNumRelGrp].SchGroup;
                        jmp_rect = JmpRectCalc(sch_grp, LineWidth, true);
                        PaintJmpPort(g, jmp_rect, Brushes.Gold, LineWidth, "A");
                    }
                }
            }
        }
    }
}
