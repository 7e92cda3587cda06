/*
 * Lays out and paints one command's chain of SchGd_Circle children, joined by gold polylines. The
 * chain is a command pad, an optional common logic circle, then per relay group an optional logic
 * circle and a relay box. SetGuideStruct rebuilds the children through ResetGuideStruct.
 * IcoPosting then places them, and LinesCalk turns their anchors into the point lists OnPaint
 * draws; LinesCalk must come second because it reads FirstPoint from IcoPosting. Child clicks set
 * NumRel, are reported through NumGroupChangeDelegate and recolour the chain in SchGdStatChange.
 * MoveGuide scrolls a chain wider than the control.
 */
using ClassLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace CommClassLib.ValbelorComponents
{
    public class SchGuide : UserControl
    {
        /// <summary>
        /// All ratios multiply Height. Icons are 0.7 H tall with 0.15 H above them, gaps are 0.25
        /// H, and 0.15 H follows the pad. STEP is the scroll increment in pixels.
        /// </summary>
        private const double SPACE_RATIO_CMD = 0.15;
        private const double SPACE_RATIO = 0.25;
        private const double HEIGHT_RATIO = 0.7;
        private const double LEFT_SPACE_RATIO = 0;
        private const int STEP = 25;

        /// <summary>
        /// NumGroupChangeDelegate gets -1 for the pad or common group, otherwise the selected
        /// relay's global number. WidthExceedDelegate is told on every layout pass whether the
        /// chain overflows.
        /// </summary>
        public delegate void OnNumGroupChange(int num_group);
        public delegate void OnWidthVeryBig(bool isExceed);

        public OnNumGroupChange NumGroupChangeDelegate = null;
        public OnWidthVeryBig WidthExceedDelegate = null;


        /// <summary>
        /// RelSchList holds one RelHolder per RelayGrpLst entry in the same order, so an index into
        /// one also indexes the other. Clear keeps CmdPadSch, NumCmd and NumErm.
        /// </summary>
        public class GuideIcoHolderClass
        {
            public int NumCmd;
            public int NumErm;
            public SchGd_Circle CmdPadSch;
            public SchGd_Circle FirstSch;
            public List<RelHolder> RelSchList;

            public GuideIcoHolderClass()
            {
                RelSchList = new List<RelHolder>();
            }

            public void Clear()
            {
                FirstSch = null;
                RelSchList.Clear();
            }

            /// <summary>
            /// Sch exists only when the group has its own logic, while Rel always exists.
            /// GlblNumRel is the number used in callbacks and in SetGuideStruct lookups.
            /// </summary>
            public class RelHolder
            {
                public SchGd_Circle Sch; // С этого объекта получать координаты для начала линии
                public SchGd_Circle Rel; // На этот объект заходит линия
                public int GlblNumRel;
            }
        }

        /// <summary>
        /// DeltaMovement is applied only when the chain overflows. NumRel is the selected
        /// RelSchList index, or -1 for the pad and common group. IsNeedA turns on the A marker.
        /// </summary>
        private int DeltaMovement = 0;
        private int NumRel;
        private bool IsEditMode = false;
        private bool IsNeedA = false;

        /// <summary>
        /// FirstPoint is the pad's centre in this control's coordinates. BranchingPoint lies on the
        /// same row, where later relays branch off.
        /// </summary>
        private Point FirstPoint;
        private Point BranchingPoint;

        private SchGuideStruct CurrentStruct;
        private GuideIcoHolderClass IcoHolder;

        /// <summary>
        /// Rebuilt by LinesCalk and drawn by OnPaint, all in client coordinates.
        /// </summary>
        private List<List<Point>> CnctLst;

        private IContainer components = null;

        public SchGuide()
        {
            InitializeComponent();
            IcoHolder = new GuideIcoHolderClass();
            CnctLst = new List<List<Point>>();
            BranchingPoint = new Point(0, 0);
            DoubleBuffered = true;
        }

        /// <summary>
        /// Sizes and gaps follow Height, so every resize re-places the children and then recomputes
        /// the lines from their new anchors.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            IcoPosting();
            LinesCalk();
        }

        /// <summary>
        /// Rebuilds the chain, then restores a selection by finding the global relay number in
        /// RelSchList. If nothing matches, NumRel stays -1 and the rebuild's initial states remain.
        /// A negative value goes straight to SchGdStatChange, where -1 means the whole-group state.
        /// </summary>
        public void SetGuideStruct(int num_commands, int num_erm, SchGuideStruct gstruct, int glbl_num_rel)
        {
            CurrentStruct = gstruct;
            IcoHolder.NumCmd = num_commands;
            IcoHolder.NumErm = num_erm;
            ResetGuideStruct();
            if (glbl_num_rel < 0)
            {
                SchGdStatChange(glbl_num_rel);
            }
            else
            {
                for (int i = 0; i < IcoHolder.RelSchList.Count; i++)
                {
                    if (IcoHolder.RelSchList[i].GlblNumRel == glbl_num_rel)
                    {
                        NumRel = i;
                        SchGdStatChange(NumRel);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Needs SetGuideStruct first because it reads CurrentStruct. The logic goes to the group
        /// at NumRel, or to the common group when NumRel is -1. That circle is then relabelled with
        /// the AND or OR label, or left empty for any other value.
        /// </summary>
        public void ChangeCurrentGroupLogic(LogicTypes lt)
        {
            if (NumRel >= 0)
            {
                SchGudeSchGrp_n_RelayStruct logstr = CurrentStruct.RelayGrpLst[NumRel];
                logstr.CommonGroupLogicType = lt;
                if (IcoHolder.RelSchList[NumRel].Sch != null)
                {
                    switch (lt)
                    {
                        case LogicTypes.AND: IcoHolder.RelSchList[NumRel].Sch.TextChange("И"); break;
                        case LogicTypes.OR: IcoHolder.RelSchList[NumRel].Sch.TextChange("ИЛИ"); break;
                        default: IcoHolder.RelSchList[NumRel].Sch.TextChange(""); break;
                    }
                }
            }
            else
            {
                CurrentStruct.CommonGroupLogType = lt;
                if (IcoHolder.FirstSch != null)
                {
                    switch (lt)
                    {
                        case LogicTypes.AND: IcoHolder.FirstSch.TextChange("И"); break;
                        case LogicTypes.OR: IcoHolder.FirstSch.TextChange("ИЛИ"); break;
                        default: IcoHolder.FirstSch.TextChange(""); break;
                    }
                }
            }
        }
        /// <summary>
        /// Only the sign counts: negative shifts the chain left by STEP, zero or positive shifts it
        /// right. When the chain fits, IcoPosting centres it and ignores DeltaMovement.
        /// </summary>
        public void MoveGuide(int vect)
        {
            if (vect < 0)
            {
                DeltaMovement -= STEP;
            }
            else
            {
                DeltaMovement += STEP;
            }

            IcoPosting();
            LinesCalk();
        }

        /// <summary>
        /// The pad is checked and marked as edited, the chain returns to the whole-group state, and
        /// -1 tells listeners no relay is selected.
        /// </summary>
        public void SetEditMode()
        {
            IsEditMode = true;
            if (IcoHolder.CmdPadSch != null)
            {
                IcoHolder.CmdPadSch.CheckingChange(true);
                if (IsEditMode)
                {
                    IcoHolder.CmdPadSch.EditedChange(true);
                }
            }
            SchGdStatChange(-1);
            if (NumGroupChangeDelegate != null)
            {
                NumGroupChangeDelegate(-1);
            }
        }
        /// <summary>
        /// The pad stays checked but loses its edit mark, because SchGdStatChange(-1) marks it only
        /// in edit mode.
        /// </summary>
        public void SetViewMode()
        {
            IsEditMode = false;
            if (IcoHolder.CmdPadSch != null)
            {
                IcoHolder.CmdPadSch.CheckingChange(true);
                IcoHolder.CmdPadSch.EditedChange(false);
            }
            SchGdStatChange(-1);
            if (NumGroupChangeDelegate != null)
            {
                NumGroupChangeDelegate(-1);
            }
        }
        /// <summary>
        /// Places children left to right from 0.15 H below the top. With Height 100, a common
        /// circle and one plain relay: the pad spans 0..126, the circle starts at 166 and the relay
        /// at 311, and the chain ends at 381. Locations are set absolutely before the shift, so
        /// repeated calls do not accumulate offsets.
        /// </summary>
        private void IcoPosting()
        {
            int initialX = (int)(Height * LEFT_SPACE_RATIO);
            int initialY = (int)(Height * ((1 - HEIGHT_RATIO) / 2));
            if (IcoHolder.CmdPadSch != null)
            {
                IcoHolder.CmdPadSch.Location = new Point(initialX, initialY);

                IcoHolder.CmdPadSch.Size = new Size((int)(Height * HEIGHT_RATIO * 1.8), (int)(Height * HEIGHT_RATIO));
                initialX += (int)(Height * SPACE_RATIO_CMD);
                initialX += IcoHolder.CmdPadSch.Size.Width;
                initialX += (int)(Height * SPACE_RATIO);
                if (IcoHolder.FirstSch != null)
                {
                    IcoHolder.FirstSch.Location = new Point(initialX, initialY);
                    IcoHolder.FirstSch.Size = new Size((int)(Height * HEIGHT_RATIO), (int)(Height * HEIGHT_RATIO));
                    initialX += IcoHolder.FirstSch.Size.Width;
                }
                initialX += (int)(Height * SPACE_RATIO);
                foreach (GuideIcoHolderClass.RelHolder rh in IcoHolder.RelSchList)
                {
                    initialX += (int)(Height * SPACE_RATIO);

                    if (rh.Sch != null)
                    {
                        initialX += (int)(Height * SPACE_RATIO);
                        rh.Sch.Size = new Size((int)(Height * HEIGHT_RATIO), (int)(Height * HEIGHT_RATIO));
                        rh.Sch.Location = new Point(initialX, initialY);
                        initialX += (rh.Sch).Size.Width;
                    }

                    initialX += (int)(Height * SPACE_RATIO);
                    rh.Rel.Location = new Point(initialX, initialY);
                    initialX += (rh.Rel).Size.Width;
                }

                // Spare width is split evenly to centre the chain, so Width 500 with an end of 381
                // gives 59. A negative result is reported and replaced by the scroll offset.
                int deltaX = (Width - initialX) / 2;
                bool isEx_Width = deltaX < 0;
                if (WidthExceedDelegate != null)
                {
                    WidthExceedDelegate(isEx_Width);
                }
                if (isEx_Width)
                {
                    deltaX = DeltaMovement;
                }

                // The cast holds because ResetGuideStruct adds only SchGd_Circle children.
                foreach (SchGd_Circle c in Controls)
                {
                    c.Location = new Point(c.Location.X + deltaX, c.Location.Y);
                }
                FirstPoint = IcoHolder.CmdPadSch.GetInPoint();
                Invalidate();
            }
        }

        /// <summary>
        /// Rebuilds every child from CurrentStruct and the stored numbers, clearing the selection
        /// and, when a pad is built, the scroll offset. Relay boxes are sized here from the current
        /// Height and IcoPosting only moves them. A relay with its own logic circle starts
        /// unchecked along with that circle, and the others start checked.
        /// </summary>
        private void ResetGuideStruct()
        {
            Controls.Clear();
            IcoHolder.Clear();

            NumRel = -1;

            if (IcoHolder.NumCmd >= 0)
            {
                IcoHolder.CmdPadSch = new SchGd_Circle() { ObjType = SchGdType.CmdPort };
                // NumCmd 0 with NumErm 2 gives the suffix 1.20.
                IcoHolder.CmdPadSch.Text = "ПА" + (IcoHolder.NumCmd + 1) + "." + (IcoHolder.NumErm + 18);
                IcoHolder.CmdPadSch.MouseClick += SchGD_Circle_Click;
                Controls.Add(IcoHolder.CmdPadSch);

                //Позиция по горизонтали, по центру

                DeltaMovement = 0;
                if (CurrentStruct.isGrpExist)
                {
                    IcoHolder.FirstSch = new SchGd_Circle() { ObjType = SchGdType.SchLogic };
                    switch (CurrentStruct.CommonGroupLogType)
                    {
                        case LogicTypes.AND: IcoHolder.FirstSch.Text = "И"; break;
                        case LogicTypes.OR: IcoHolder.FirstSch.Text = "ИЛИ"; break;
                        default: IcoHolder.FirstSch.Text = ""; break;
                    }
                    IcoHolder.FirstSch.MouseClick += SchGD_Circle_Click;
                    Controls.Add(IcoHolder.FirstSch);
                }

                // Создание иконок на реле
                if (CurrentStruct.RelayGrpLst != null)
                {
                    foreach (SchGudeSchGrp_n_RelayStruct g_rstr in CurrentStruct.RelayGrpLst)
                    {
                        GuideIcoHolderClass.RelHolder rh = new GuideIcoHolderClass.RelHolder();

                        if (g_rstr.isGrpExist)
                        {
                            // ObjType is set after the circle is added, and its circle geometry is
                            // built when IcoPosting assigns its Size.
                            SchGd_Circle sch = new SchGd_Circle();
                            Controls.Add(sch);
                            sch.ObjType = SchGdType.SchLogic;
                            switch (g_rstr.CommonGroupLogicType)
                            {
                                case LogicTypes.AND: sch.Text = "И"; break;
                                case LogicTypes.OR: sch.Text = "ИЛИ"; break;
                                default: sch.Text = ""; break;
                            }
                            sch.MouseClick += SchGD_Circle_Click;
                            sch.CheckingChange(false);

                            rh.Sch = sch;
                        }

                        SchGd_Circle rel = new SchGd_Circle();
                        Controls.Add(rel);
                        rh.Rel = rel;
                        rh.GlblNumRel = g_rstr.NumRelay;
                        // The local number from Numeration gives the one-based label and the two
                        // Clem numbers shown in parentheses below it.
                        int new_num = Numeration.GetLclNumRelFromGlblNumRel(rh.GlblNumRel);
                        rel.Text = "Р" + (new_num + 1);
                        rel.TextDop = "(" + Numeration.GetClem1NumFromRelNum(new_num) + "," + Numeration.GetClem2NumFromRelNum(new_num) + ")";
                        rel.MouseClick += SchGD_Circle_Click;
                        rel.Size = new Size((int)(Height * HEIGHT_RATIO), (int)(Height * HEIGHT_RATIO));
                        if (rh.Sch == null)
                        {
                            rel.CheckingChange(true);
                        }
                        else
                        {
                            rel.CheckingChange(false);
                        }

                        IcoHolder.RelSchList.Add(rh);
                    }
                }
            }
            IcoPosting();
            LinesCalk();
        }

        /// <summary>
        /// ElementUp is the common circle or, without one, the first relay's element, and
        /// ElementDown is the first relay's circle or box. The first polyline runs from the pad's
        /// centre to its right edge and on to ElementUp. Each later relay gets a polyline from
        /// BranchingPoint up to firstY, across, down to its in-point row and in. Every relay circle
        /// also gets a short segment into its box.
        /// </summary>
        private void LinesCalk()
        {
            SchGd_Circle ElementUp = IcoHolder.FirstSch;
            SchGd_Circle ElementDown = IcoHolder.FirstSch;
            int firstY = 0;
            if (IcoHolder.CmdPadSch != null)
            {
                CnctLst.Clear();
                List<Point> lp = new List<Point>();
                if (IcoHolder.NumCmd >= 0)
                {
                    lp.Add(IcoHolder.CmdPadSch.GetInPoint());
                    lp.Add(IcoHolder.CmdPadSch.GetOutPoint());
                    // CnctLst holds the list by reference, so the drawn line includes the points
                    // appended below. FirstPoint equals the pad's in-point, so the path returns to
                    // the centre before heading to ElementUp.
                    CnctLst.Add(lp);

                    lp.Add(FirstPoint);

                    if (IcoHolder.RelSchList.Count > 0)
                    {
                        if (IcoHolder.RelSchList[0].Sch != null)
                        {
                            ElementDown = IcoHolder.RelSchList[0].Sch;
                            List<Point> lps = new List<Point>();
                            lps.Add(IcoHolder.RelSchList[0].Sch.GetOutPoint());
                            lps.Add(IcoHolder.RelSchList[0].Rel.GetInPoint());
                            CnctLst.Add(lps);
                        }
                        else
                        {
                            ElementDown = IcoHolder.RelSchList[0].Rel;
                        }
                        if (IcoHolder.FirstSch == null)
                        {
                            ElementUp = ElementDown;
                        }
                    }

                    if (ElementDown != null)
                    {
                        // With Height 100 the icons start at y 15, so branches run along y 7.
                        firstY = ElementDown.Location.Y / 2;
                    }

                    if (ElementUp != null)
                    {
                        lp.Add(ElementUp.GetInPoint());
                        CnctLst.Add(lp);
                    }


                    BranchingPoint.Y = FirstPoint.Y;
                    // Without a common circle both ends are the first relay element, and the
                    // branch point falls midway between the pad's centre and it. Otherwise it
                    // falls midway between the common circle's out-point and the first relay
                    // element, which get their own segment. For example, 236 and 311 give x 273.
                    if (ElementDown != null)
                    {
                        if (ElementDown == ElementUp)
                        {
                            BranchingPoint.X = (ElementDown.GetInPoint().X + FirstPoint.X) / 2;
                        }
                        else
                        {
                            BranchingPoint.X = (ElementDown.GetInPoint().X + ElementUp.GetOutPoint().X) / 2;
                            lp = new List<Point>();
                            lp.Add(ElementUp.GetOutPoint());
                            lp.Add(ElementDown.GetInPoint());
                            CnctLst.Add(lp);
                        }
                    }


                    for (int i = 1; i < IcoHolder.RelSchList.Count; i++)
                    {
                        lp = new List<Point>();

                        lp.Add(BranchingPoint);
                        lp.Add(new Point(BranchingPoint.X, firstY));
                        if (IcoHolder.RelSchList[i].Sch != null)
                        {
                            ElementDown = IcoHolder.RelSchList[i].Sch;
                            List<Point> lps = new List<Point>();
                            lps.Add(IcoHolder.RelSchList[i].Sch.GetOutPoint());
                            lps.Add(IcoHolder.RelSchList[i].Rel.GetInPoint());
                            CnctLst.Add(lps);
                        }
                        else
                        {
                            ElementDown = IcoHolder.RelSchList[i].Rel;
                        }
                        // The vertical drop is one 0.25 H gap left of the element's left edge.
                        Point firstDownPoint = new Point(ElementDown.Location.X - (int)(Height * SPACE_RATIO), firstY);
                        lp.Add(firstDownPoint);
                        lp.Add(new Point(firstDownPoint.X, ElementDown.GetInPoint().Y));
                        lp.Add(ElementDown.GetInPoint());
                        CnctLst.Add(lp);
                    }
                }
            }
        }

        /// <summary>
        /// In the -1 state the pad and common circle are checked, the pad also edited in edit mode.
        /// Plain relays are checked, and relays with their own circle are unchecked with it.
        /// Picking a plain relay in edit mode checks and edits only it; in view mode the pad,
        /// common circle and other plain relays stay checked. Picking a relay with a circle checks
        /// just the pair, edited in edit mode.
        /// </summary>
        private void SchGdStatChange(int num_rel)
        {
            IsNeedA = true;
            if (num_rel == -1)
            {
                if (IcoHolder.CmdPadSch != null)
                {
                    IcoHolder.CmdPadSch.CheckingChange(true);
                    if (IsEditMode)
                    {
                        IcoHolder.CmdPadSch.EditedChange(true);
                    }
                }
                if (IcoHolder.FirstSch != null)
                {
                    IcoHolder.FirstSch.CheckingChange(true);
                }
                bool free_relay_exist = false;
                foreach (GuideIcoHolderClass.RelHolder rh in IcoHolder.RelSchList)
                {
                    if (rh.Sch == null)
                    {
                        rh.Rel.CheckingChange(true);
                        rh.Rel.EditedChange(false);
                    }
                    else
                    {
                        // CheckingChange(false) also clears any edit mark left from an earlier
                        // selection.
                        rh.Rel.CheckingChange(false);
                        rh.Sch.CheckingChange(false);
                        free_relay_exist = true;
                    }
                }
                IsNeedA = free_relay_exist;
            }
            else
            {
                if (IcoHolder.RelSchList[num_rel].Sch == null)
                {
                    if (IsEditMode)
                    {
                        if (IcoHolder.CmdPadSch != null)
                        {
                            IcoHolder.CmdPadSch.CheckingChange(false);
                        }
                        if (IcoHolder.FirstSch != null)
                        {
                            IcoHolder.FirstSch.CheckingChange(false);
                        }
                        IcoHolder.RelSchList[num_rel].Rel.CheckingChange(true);
                        IcoHolder.RelSchList[num_rel].Rel.EditedChange(true);
                        for (int i = 0; i < IcoHolder.RelSchList.Count; i++)
                        {
                            if (i != num_rel)
                            {
                                if (IcoHolder.RelSchList[i].Sch != null)
                                {
                                    IcoHolder.RelSchList[i].Sch.CheckingChange(false);
                                }
                                IcoHolder.RelSchList[i].Rel.CheckingChange(false);
                            }
                        }

                    }
                    else
                    {
                        bool free_relay_exist = false;
                        foreach (GuideIcoHolderClass.RelHolder rh in IcoHolder.RelSchList)
                        {
                            if (rh.Sch != null)
                            {
                                free_relay_exist = true;
                            }
                        }
                        IsNeedA = free_relay_exist;

                        if (IcoHolder.CmdPadSch != null)
                        {
                            IcoHolder.CmdPadSch.CheckingChange(true);
                        }
                        if (IcoHolder.FirstSch != null)
                        {
                            IcoHolder.FirstSch.CheckingChange(true);
                        }
                        if (IcoHolder.RelSchList[num_rel].Sch != null)
                        {
                            IcoHolder.RelSchList[num_rel].Sch.CheckingChange(true);
                        }
                        IcoHolder.RelSchList[num_rel].Rel.CheckingChange(true);
                        IcoHolder.RelSchList[num_rel].Rel.EditedChange(false);
                        for (int i = 0; i < IcoHolder.RelSchList.Count; i++)
                        {
                            if (i != num_rel)
                            {

                                if (IcoHolder.RelSchList[i].Sch != null)
                                {
                                    IcoHolder.RelSchList[i].Sch.CheckingChange(false);
                                    IcoHolder.RelSchList[i].Rel.CheckingChange(false);
                                }
                                else
                                {
                                    IcoHolder.RelSchList[i].Rel.CheckingChange(true);
                                }
                            }
                        }

                    }
                }
                else
                {
                    if (IcoHolder.CmdPadSch != null)
                    {
                        IcoHolder.CmdPadSch.CheckingChange(false);
                    }
                    if (IcoHolder.FirstSch != null)
                    {
                        IcoHolder.FirstSch.CheckingChange(false);
                    }
                    IcoHolder.RelSchList[num_rel].Rel.CheckingChange(true);
                    if (IcoHolder.RelSchList[num_rel].Sch != null)
                    {
                        IcoHolder.RelSchList[num_rel].Sch.CheckingChange(true);
                    }
                    if (IsEditMode)
                    {
                        IcoHolder.RelSchList[num_rel].Rel.EditedChange(true);
                    }

                    for (int i = 0; i < IcoHolder.RelSchList.Count; i++)
                    {
                        if (i != num_rel)
                        {
                            if (IcoHolder.RelSchList[i].Sch != null)
                            {
                                IcoHolder.RelSchList[i].Sch.CheckingChange(false);
                            }
                            IcoHolder.RelSchList[i].Rel.CheckingChange(false);
                        }
                    }



                }
            }
            Invalidate();
        }

        /// <summary>
        /// NumRel is reset first, so an unmatched sender ends in the whole-group state with no
        /// callback. A relay or its circle selects that index and reports its global number. The
        /// pad or common circle reports -1.
        /// </summary>
        private void SchGD_Circle_Click(object sender, EventArgs e)
        {
            NumRel = -1;
            if ((sender == IcoHolder.FirstSch) || (sender == IcoHolder.CmdPadSch))
            {
                if (NumGroupChangeDelegate != null)
                {
                    NumGroupChangeDelegate(-1);
                }
            }
            else
            {
                int new_rel_num = -1;
                for (int i = 0; i < IcoHolder.RelSchList.Count; i++)
                {
                    if ((sender == IcoHolder.RelSchList[i].Rel) || (sender == IcoHolder.RelSchList[i].Sch))
                    {
                        NumRel = i;
                        if (NumGroupChangeDelegate != null)
                        {
                            new_rel_num = IcoHolder.RelSchList[i].GlblNumRel;
                            NumGroupChangeDelegate(new_rel_num);
                        }
                        break;
                    }
                }
            }
            SchGdStatChange(NumRel);
        }

        /// <summary>
        /// Draws each polyline 5 px wide in gold. When IsNeedA is set, it adds a white disc of
        /// radius 8 with a gold outline at BranchingPoint and an A centred on it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int stroke_width = 5;
            int ras_gap = 8;

            Graphics g = e.Graphics;
            SolidBrush ls_brush = new SolidBrush(Color.Gold);
            Pen c_pen = new Pen(ls_brush, stroke_width);

            foreach (List<Point> ps in CnctLst)
            {
                g.DrawLines(c_pen, ps.ToArray());
            }

            if (IsNeedA)
            {
                Rectangle a_rect = new Rectangle(BranchingPoint.X - ras_gap, BranchingPoint.Y - ras_gap, ras_gap * 2, ras_gap * 2);
                Font a_font = new Font("Arial", 7);
                SizeF a_s = g.MeasureString("A", a_font);
                PointF p = new PointF(BranchingPoint.X - (a_s.Width / 2), BranchingPoint.Y - (a_s.Height / 2));
                g.FillEllipse(Brushes.White, a_rect);
                g.DrawEllipse(c_pen, a_rect);
                g.DrawString("A", a_font, Brushes.Black, p);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
