/*
 * A WinForms control that shows a box of up to MAX_NUM_MODULES_IN_BOX switch-module controls,
 * placing them in numbered slots, painting the case, slot placeholders and labels into the
 * ControlImg bitmap, and forwarding module or panel clicks to MMPanClickDelegate. The control's
 * height sets the whole geometry, and the width follows from it. Each module is kept twice:
 * MMModulesArr holds them in load order, and that index is the module number in most public
 * methods; MMModulesPosInBox holds them by slot. A ReloadKeyModulesList overload rebuilds both and
 * runs ResizeProc. Repaint then repaints the modules, redraws the bitmap and refreshes, unless
 * BeginUpdate has suspended it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CommClassLib;
using System.Linq;
using CommClassLib.dxf_export;

namespace CommClassLib.ValbelorComponents
{
    public class UserBoxFace : UserControl
    {
        #region Constants
         /// <summary>
         /// Only the ratios matter: each RATIO_ value that ResizeProc uses is a length divided by
         /// BASE_HEIGHT, and it is multiplied by the control's Height to get pixels.
         /// </summary>
         private const double BASE_HEIGHT = 500000;
        private const double BASE_WIDTH = 266562;
        /// <summary>
        /// About 0.533, so a height of 500 gives a case width of 267 (see GetWidthFromHeight).
        /// </summary>
        private const double RATIO_WIDTH = BASE_WIDTH / BASE_HEIGHT;

        //something standard of relations sizes, from far left to absolute right:

        //space between first left border and modules pos nums: 10250, room for pos nums to left and right from i-module
        private const double RATIO_TOP_SPACE = 10250 / BASE_HEIGHT;
        /// <summary>
        /// ResizeProc uses this as the horizontal inset of the modules from the case edges
        /// (space_top), not as a vertical gap.
        /// </summary>
        private const double RATIO_LEFT_SPACE = 8000 / BASE_HEIGHT;
        //RATIO_MIDDLE_SPACE is vertical space between modules, it want to see bigger
        private const double RATIO_MIDDLE_SPACE = 8000 / BASE_HEIGHT;
        //space for module num strings
        private const double RATIO_NUM_MOD_BLOCK_WIDTH = 35000 / BASE_HEIGHT;
        #endregion
        #region Consts

        /// <summary>
        /// Lower bounds for the module label area in pixels; MAX_TEXT_RATIO caps the label width at
        /// 30% of the case width when the 40-pixel minimum would not fit.
        /// </summary>
        private const float MAX_TEXT_WIDTH = 40.0f;
        private const float MAX_TEXT_HEIGHT = 15.0f;
        private const float MAX_TEXT_RATIO = 0.3f;
        /// <summary>
        /// RectCase is the case rectangle in client coordinates and SizeTxt is the label area;
        /// ResizeProc sets both and the paint methods read them.
        /// </summary>
        Rectangle RectCase;
        SizeF SizeTxt;

        public const int MAX_NUM_MODULES_IN_BOX = 12;

        #endregion
        #region Delegates
        public delegate void OnMMPanClick(int num_module, int num_pan, MouseEventArgs e);
        /// <summary>
        /// The single receiver for clicks. It gets the module's index in MMModulesArr, the panel
        /// number (or -1 for a click on the module itself) and mouse args in this control's
        /// coordinates.
        /// </summary>
        public OnMMPanClick MMPanClickDelegate;
        #endregion
        #region Variables
        public List<MMSwitchModule> MMModulesArr;//массив блоков
        SizeF SizeTextMin = new SizeF(MAX_TEXT_WIDTH, MAX_TEXT_HEIGHT);
        /// <summary>
        /// Not added to Controls here; ResizeProc sets its Height so that its Size can serve as the
        /// size of the empty-slot placeholders in PaintModPos.
        /// </summary>
        MMSwitchModule PseudoMM;
        public MMSwitchModule[] MMModulesPosInBox = new MMSwitchModule[MAX_NUM_MODULES_IN_BOX];//блоки под определенным индексом в боксе
        /// <summary>
        /// Top-left corner of every slot, filled or not, recomputed by ResizeProc.
        /// </summary>
        Point[] ModulesPosArray;
        int ComponentHeight = 0;//высота компонента сохраняется для стабильности
        int ComponentWidth = 0;//ширина компонента сохраняется для стабильности
        /// <summary>
        /// Vertical gap between slots in pixels, set by ResizeProc from Height.
        /// </summary>
        public int MiddleSpace = 0;
        #endregion
        #region Flags
        /// <summary>
        /// Set while OnResize runs ResizeProc, because ResizeProc assigns Width and that raises
        /// Resize again.
        /// </summary>
        bool IsSizeChg = false;//во время пердедачи размеров формы измениться, а мы сохраняем высоту
        #endregion
        #region Designer variables
        #endregion
        #region contructor&destructor
        public UserBoxFace()
        {
            InitializeComponent();
            this.MMModulesArr = new List<MMSwitchModule>();
            this.PseudoMM = new MMSwitchModule();
            this.ModulesPosArray = new Point[MAX_NUM_MODULES_IN_BOX];

            // The control starts with a full box: one module per slot, with address and slot both
            // equal to the index, each wired to the click handlers.
            for (int i = 0; i < MAX_NUM_MODULES_IN_BOX; i++)
            {
                MMSwitchModule mod = new MMSwitchModule();
                mod.MMPanClickDelegate += MMPanel_Click;
                mod.MouseClick += MM_Click;
                mod.ModuleAddr = (byte)i;
                mod.ModulePos = (byte)i;
                MMModulesPosInBox[i] = mod;
                MMModulesArr.Add(mod);
                this.Controls.Add(mod);

            }
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Addresses come back in MMModulesArr order, so list index i matches module number i in
        /// the other methods.
        /// </summary>
        public List<byte> GetListMModsAddr()
        {
            List<byte> retval = new List<byte>();
            for (int i = 0; i < MMModulesArr.Count; i++)
            {
                retval.Add(MMModulesArr[i].ModuleAddr);
            }
            return retval;
        }

        /// <summary>
        /// Selects only the first module with this address and calls Repaint whether or not a match
        /// was found; returns true on a match.
        /// </summary>
        public bool SelectModuleByAddr(int Addr)
        {
            bool RetVal = false;
            for (int i = 0; i < MMModulesArr.Count; i++)
            {
                if (MMModulesArr[i].ModuleAddr == Addr)
                {
                    MMModulesArr[i].SelectModule(true);
                    RetVal = true;
                    break;
                }
            }
            Repaint();
            return RetVal;
        }
        /// <summary>
        /// Unlike SelectModuleByAddr, this does not call Repaint.
        /// </summary>
        public bool unSelectModuleByAddr(int Addr)
        {
            bool RetVal = false;
            for (int i = 0; i < MMModulesArr.Count; i++)
            {
                if (MMModulesArr[i].ModuleAddr == Addr)
                {
                    MMModulesArr[i].UnSelectModule();
                    RetVal = true;
                    break;
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Gives the same menu to every current module and, through SetPans_cMS, to its panels.
        /// Modules created by a later reload do not get it.
        /// </summary>
        public void SetModules_cMS(ContextMenuStrip cMS)
        {
            for (int i = 0; i < MMModulesArr.Count; i++)
            {
                MMModulesArr[i].ContextMenuStrip = cMS;
                MMModulesArr[i].SetPans_cMS(cMS);
            }
        }

        /// <summary>
        /// Rebuilds num_mods modules in slots 0 to num_mods-1, each with an address equal to its
        /// index. num_mods must not exceed MAX_NUM_MODULES_IN_BOX, because the slot array is
        /// indexed by i directly. Unlike the other overloads, this one ends with Repaint.
        /// </summary>
        public void ReloadKeyModulesList(int num_mods)
        {
            MMModulesArr.Clear();
            this.Controls.Clear();
            // Slots are emptied first, so any slot without a module stays null and ResizeProc
            // skips it.
            for (int i = 0; i < MAX_NUM_MODULES_IN_BOX; i++) MMModulesPosInBox[i] = null;
            for (int i = 0; i < num_mods; i++)
            {
                MMSwitchModule mod = new MMSwitchModule();
                mod.MMPanClickDelegate += MMPanel_Click;
                mod.MouseClick += MM_Click;
                MMModulesArr.Add(mod);
                mod.ModuleAddr = (byte)i;
                mod.ModulePos = (byte)i;
                MMModulesPosInBox[i] = mod;
                this.Controls.Add(mod);

            }
            // ResizeProc places modules by slot, so it has to run after MMModulesPosInBox is
            // filled.
            ResizeProc();
            for (int i = 0; i < num_mods; i++)
            {
                this.Controls.Add(MMModulesArr[i]);
            }
            Repaint();
        }

        /// <summary>
        /// Returns 0 both for an out-of-range num_mod and for a module whose address is 0.
        /// </summary>
        public byte GetModAddr(byte num_mod)
        {
            byte ret_val = 0;
            if (MMModulesArr.Count > num_mod)
                ret_val = MMModulesArr[num_mod].ModuleAddr;
            return ret_val;
        }

        public void ReloadKeyModulesList(int num_mods, byte[] modules_addr)
        {
            byte adr = 0;
            MMModulesArr.Clear();
            this.Controls.Clear();
            for (int i = 0; i < MAX_NUM_MODULES_IN_BOX; i++) MMModulesPosInBox[i] = null;
            for (int i = 0; i < num_mods; i++)
            {
                MMSwitchModule mod = new MMSwitchModule();
                mod.MMPanClickDelegate += MMPanel_Click;
                mod.MouseClick += MM_Click;
                MMModulesArr.Add(mod);
                // Missing addresses continue from the last one given. num_mods 4 with modules_addr
                // {5, 9} gives 5, 9, 10, 11; with an empty array the addresses start at 1. The
                // byte wraps after 255.
                if (modules_addr.Length > i)
                    adr = modules_addr[i];
                else
                    adr = (byte)(adr+1);

                mod.ModuleAddr = adr;
                mod.ModulePos = (byte)i;
                MMModulesPosInBox[i] = mod;
                this.Controls.Add(mod);
            }
            ResizeProc();
        }

        /// <summary>
        /// Module i gets address i and slot modules_pos[i]. The count is clamped to
        /// MAX_NUM_MODULES_IN_BOX.
        /// </summary>
        public void ReloadKeyModulesList(byte[] modules_pos)
        {
            int num_mods = (modules_pos.Length < MAX_NUM_MODULES_IN_BOX) ? modules_pos.Length : MAX_NUM_MODULES_IN_BOX;
            MMModulesArr.Clear();
            this.Controls.Clear();
            for (int i = 0; i < MAX_NUM_MODULES_IN_BOX; i++) MMModulesPosInBox[i] = null;
            byte pos;
            for (int i = 0; i < num_mods; i++)
            {
                MMSwitchModule mod = new MMSwitchModule();
                mod.MMPanClickDelegate += MMPanel_Click;
                mod.MouseClick += MM_Click;
                MMModulesArr.Add(mod);
                mod.ModuleAddr = (byte)i;
                // Out-of-range slots fall back to slot 0. If two modules share a slot, the later
                // one takes it in MMModulesPosInBox, so ResizeProc never moves the earlier one.
                pos = (modules_pos[i] >= MAX_NUM_MODULES_IN_BOX) ? (byte)0 : modules_pos[i];
                mod.ModulePos = pos;
                MMModulesPosInBox[pos] = mod;
                this.Controls.Add(mod);
            }
            ResizeProc();
        }

        /// <summary>
        /// Takes slots from modules_pos and addresses from modules_addr, continuing by +1 when
        /// modules_addr runs out. The length of modules_pos sets the count.
        /// </summary>
        public void ReloadKeyModulesList(byte[] modules_pos, byte[] modules_addr)
        {
            byte adr = 0;
            int num_mods = (modules_pos.Length < MAX_NUM_MODULES_IN_BOX) ? modules_pos.Length : MAX_NUM_MODULES_IN_BOX;
            MMModulesArr.Clear();
            this.Controls.Clear();
            for (int i = 0; i < MAX_NUM_MODULES_IN_BOX; i++) MMModulesPosInBox[i] = null;
            byte pos;
            for (int i = 0; i < num_mods; i++)
            {
                MMSwitchModule mod = new MMSwitchModule();
                mod.MMPanClickDelegate += MMPanel_Click;
                mod.MouseClick += MM_Click;
                MMModulesArr.Add(mod);
                if (modules_addr.Length > i)
                    adr = modules_addr[i];
                else
                    adr = (byte)(adr+1);

                mod.ModuleAddr = adr;
                pos = (modules_pos[i] >= MAX_NUM_MODULES_IN_BOX) ? (byte)0 : modules_pos[i];
                mod.ModulePos = pos;
                MMModulesPosInBox[pos] = mod;
                this.Controls.Add(mod);
            }
            ResizeProc();
        }

        /// <summary>
        /// Here modules_addr sets the count, so modules_pos must be at least as long. Every module
        /// also gets ntrwkPrefix, which PaintProc puts in front of its label.
        /// </summary>
        public void ReloadKeyModulesList(byte[] modules_pos, byte[] modules_addr, byte ntrwkPrefix)
        {
            int num_mods = (modules_addr.Length < MAX_NUM_MODULES_IN_BOX) ? modules_addr.Length : MAX_NUM_MODULES_IN_BOX;
            MMModulesArr.Clear();
            this.Controls.Clear();
            for (int i = 0; i < MAX_NUM_MODULES_IN_BOX; i++) MMModulesPosInBox[i] = null;
            byte pos;
            byte adr = 0;
            for (int i = 0; i < num_mods; i++)
            {
                MMSwitchModule mod = new MMSwitchModule();
                mod.MMPanClickDelegate += MMPanel_Click;
                mod.MouseClick += MM_Click;
                mod.ntwrkPrefix = ntrwkPrefix;
                MMModulesArr.Add(mod);
                if (modules_addr.Length > i)
                    adr = modules_addr[i];
                else
                    adr = (byte)(adr+1);

                mod.ModuleAddr = adr;
                pos = (modules_pos[i] >= MAX_NUM_MODULES_IN_BOX) ? (byte)0 : modules_pos[i];
                mod.ModulePos = pos;
                MMModulesPosInBox[pos] = mod;
                this.Controls.Add(mod);
            }
            ResizeProc();
        }

        /// <summary>
        /// num_mod is an index into MMModulesArr, not a slot or an address, and it is not
        /// range-checked.
        /// </summary>
        public void SetKeyName(int num_mod, int num_key, string short_name, string long_name)
        {
            MMModulesArr[num_mod].SetKeyName(num_key, short_name, long_name);
        }

        /// <summary>
        /// Returns NUM_PANS_IN_MODULE names per module for the first mod_qt modules, ordered by
        /// module and then by panel. mod_qt must not exceed the module count unless the box is
        /// empty.
        /// </summary>
        public List<string> GetKeyShortName(int mod_qt)
        {
            List<string> key_comments = new List<string>();
            if (MMModulesArr.Count == 0) return key_comments;
            for (int j = 0; j < mod_qt; j++)
            {
                for (int i = 0; i < MMSwitchModule.NUM_PANS_IN_MODULE; i++)
                {
                    key_comments.Add(MMModulesArr[j].GetKeyShortName(i));
                }
            }
            return key_comments;
        }

        /// <summary>
        /// Top-left corner of the case, shifted by this control's Location into the parent's
        /// coordinates.
        /// </summary>
        public Point GetPos0() { return new Point(RectCase.X + this.Location.X, RectCase.Y + this.Location.Y); }
        public Size GetBoxSize() { return new Size(RectCase.Width, RectCase.Height); }

        /// <summary>
        /// Checks an index into MMModulesArr, not a slot number.
        /// </summary>
        public bool IsModuleInBox(int num_module)
        {
            bool ret_val = false;
            if (num_module < MMModulesArr.Count)
                ret_val = true;
            return ret_val;
        }

        /// <summary>
        /// Sets one panel's state and bevel; num_key is not checked. With update false, a caller
        /// can batch several changes and call Repaint once.
        /// </summary>
        public void SetKeyState(int num_module, int num_key, State state, bool bevel, bool update)
        {
            if (num_module < MMModulesArr.Count)
            {
                MMModulesArr[num_module].MMPansArr[num_key].StateChange(state, false);
                MMModulesArr[num_module].MMPansArr[num_key].BevelVisibleChange(bevel);
                if (update) Repaint();
            }
        }

        /// <summary>
        /// Sets the module state and hides the bevel on panels 0 to 7.
        /// </summary>
        public void SetModuleState(int num_module, State state, bool update)
        {
            if (num_module < MMModulesArr.Count)
            {
                MMModulesArr[num_module].StateChange(state, false);
                for (int i = 0; i < 8; i++)
                {
                    MMModulesArr[num_module].MMPansArr[i].BevelVisibleChange(false);
                }
                if (update)
                    Repaint();
            }
        }

        /// <summary>
        /// Passes update false for each module, so the box is repainted at most once.
        /// </summary>
        public void SetBoxState(State state, bool update)
        {
            for (int i = 0; i < MMModulesArr.Count; i++)
            {
                SetModuleState(i, state, false);
            }
            if (update)
                Repaint();
        }

        public void ShowKeyCondition()
        {
            for (int i = 0; i < MMModulesArr.Count; i++)
            {
                MMModulesArr[i].ShowKeyCondition();
            }

        }

        public void HideKeyCondition()
        {
            for (int i = 0; i < MMModulesArr.Count; i++)
            {
                MMModulesArr[i].HideKeyCondition();
            }
        }

        /// <summary>
        /// my_condition holds one byte per module in MMModulesArr order. Extra bytes are ignored,
        /// and modules past the end of the array keep their condition.
        /// </summary>
        public void ConditionChange(byte[] my_condition)
        {
            for (int i = 0; i < my_condition.Length && i < MMModulesArr.Count; i++)
            {
                MMModulesArr[i].ConditionChange(my_condition[i]);
            }
        }

        /// <summary>
        /// Finds the sending module by reference to get its index, then shifts the click by the
        /// module's Location into this control's client coordinates. For example, a click at (4, 6)
        /// on a module at (48, 100) arrives as (52, 106).
        /// </summary>
        private void MMPanel_Click(object sender, int num_pan, MouseEventArgs e)
        {
            for (int i = 0; i < MMModulesArr.Count; i++)
            {
                if (sender == MMModulesArr[i])
                {
                    if (MMPanClickDelegate != null)
                    {
                        MouseEventArgs new_mouse = new MouseEventArgs(e.Button, 1, e.Location.X + MMModulesArr[i].Location.X, e.Location.Y + MMModulesArr[i].Location.Y, 0);
                        MMPanClickDelegate(i, num_pan, new_mouse);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Works like MMPanel_Click, but for a click on the module outside its panels; it reports
        /// panel -1.
        /// </summary>
        private void MM_Click(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < MMModulesArr.Count; i++)
            {
                if (sender == MMModulesArr[i])
                {
                    if (MMPanClickDelegate != null)
                    {
                        MouseEventArgs new_mouse = new MouseEventArgs(e.Button, 1, e.Location.X + MMModulesArr[i].Location.X, e.Location.Y + MMModulesArr[i].Location.Y, 0);
                        MMPanClickDelegate(i, -1, new_mouse);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Adding 0.5 before the cast rounds to the nearest integer for positive input. For
        /// example, 500 × 0.533124 + 0.5 = 267.06, which gives 267.
        /// </summary>
        public static int GetWidthFromHeight(int hght)
        {
            return (int)((double)hght * RATIO_WIDTH + 0.5);
        }

        /// <summary>
        /// Example: a width of 300 gives 300 / 0.603124 + 0.5 ≈ 497.9, so the result is 497.
        /// </summary>
        public static int GetHeightFromWidth(int wdth)
        {
            return (int)((double)wdth / 0.603124 + 0.5);
        }

        #endregion
        #region calculating point positions
        /// <summary>
        /// This and the next four methods return (0, 0) for a module index past the end. Otherwise
        /// they shift the point the module reports by this control's Location.
        /// </summary>
        public Point Get_PanLocInPoint1(int num_mod, int num_pan)
        {
            if (num_mod >= MMModulesArr.Count) return new Point(0, 0);
            return new Point(MMModulesArr[num_mod].Get_PanLocInPoint1(num_pan).X + this.Location.X, MMModulesArr[num_mod].Get_PanLocInPoint1(num_pan).Y + this.Location.Y);
        }

        public Point Get_PanLocInPoint2(int num_mod, int num_pan)
        {
            if (num_mod >= MMModulesArr.Count) return new Point(0, 0);
            return new Point(MMModulesArr[num_mod].Get_PanLocInPoint2(num_pan).X + this.Location.X, MMModulesArr[num_mod].Get_PanLocInPoint2(num_pan).Y + this.Location.Y);
        }

        public Point Get_PanLocOutPoint1(int num_mod, int num_pan)
        {
            if (num_mod >= MMModulesArr.Count) return new Point(0, 0);
            return new Point(MMModulesArr[num_mod].Get_PanLocOutPoint1(num_pan).X + this.Location.X, MMModulesArr[num_mod].Get_PanLocOutPoint1(num_pan).Y + this.Location.Y);
        }

        public Point Get_PanLocOutPoint2(int num_mod, int num_pan)
        {
            if (num_mod >= MMModulesArr.Count) return new Point(0, 0);
            return new Point(MMModulesArr[num_mod].Get_PanLocOutPoint2(num_pan).X + this.Location.X, MMModulesArr[num_mod].Get_PanLocOutPoint2(num_pan).Y + this.Location.Y);
        }

        public Point Get_PanLoc(int num_mod, int num_pan)
        {
            if (num_mod >= MMModulesArr.Count) return new Point(0, 0);
            return new Point(MMModulesArr[num_mod].Get_PanLoc(num_pan).X + this.Location.X, MMModulesArr[num_mod].Get_PanLoc(num_pan).Y + this.Location.Y);
        }

        #endregion

        #region UserControl event functions
        /// <summary>
        /// Only height changes are handled, because ResizeProc derives the width from the height.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            //resizing proc, that height is saved (want to resize only width)
            base.OnResize(e);
            if (PseudoMM == null) return;//автомасштаб в InitializeComponent (Mono) меняет размер до создания полей
            if (IsSizeChg) return;
            // Width-only changes stop here, including the one ResizeProc itself makes.
            if (ComponentHeight == this.Height) return;
            ComponentHeight = this.Height;

            IsSizeChg = true;
            ResizeProc();
            IsSizeChg = false;
            Repaint();
        }
        #endregion

        #region Resizing proc
        /// <summary>
        /// Derives all geometry from Height. For Height 500, the case width is 267. The label width
        /// 500 × 0.07 = 35 is below 40, and 40 fits under 267 × 0.3, so the label width is 40. The
        /// case then starts at x 40 and the control's Width becomes 307. The gap and the inset are
        /// both 8, and the module width is 267 − 16 = 251.
        /// </summary>
        private void ResizeProc()
        {
            
            int space_left = 0;
            int space_right = 0;
            int space_top = 0;
            int space_middle = 0;
            int mod_height;//module height
            int mod_width;
            //count all
            int left_width = (int)(this.Height* RATIO_WIDTH + 0.5);

            // Label width scales with height but is raised to at least 40 pixels, or only to 30%
            // of the case width if 40 would not fit.
            SizeTxt = new SizeF((float)(this.Height * RATIO_NUM_MOD_BLOCK_WIDTH), 0);
            if (SizeTxt.Width < SizeTextMin.Width)
                if (SizeTextMin.Width <= left_width * MAX_TEXT_RATIO)
                    SizeTxt.Width = SizeTextMin.Width;
                else
                    SizeTxt.Width = left_width * MAX_TEXT_RATIO;
            space_left = (int)(SizeTxt.Width + 0.5);
            
            RectCase = new Rectangle( space_left, 0, left_width, this.Height);
            // Setting Width raises Resize again; OnResize ignores it through IsSizeChg and its
            // height check.
            this.Width = space_left+ RectCase.Width;
            
            //try to find space from size to count with formula
            MiddleSpace = (int)((this.Height * RATIO_MIDDLE_SPACE) + 0.5);
            space_top = (int)((this.Height * RATIO_LEFT_SPACE) + 0.5);

            //now module height
            mod_width = RectCase.Width  - 2 * space_top;
            mod_height = MMSwitchModule.GetHeightFromWidth(mod_width);

            // Label height is half of (module height minus 2.1% of the control height). It is at
            // least 15 pixels, unless the module itself is shorter.
            SizeTxt.Height = (float)((double)(mod_height - 0.021*this.Height) / 2.0);
            if (SizeTxt.Height < SizeTextMin.Height)
                if (SizeTextMin.Height <= mod_height)
                    SizeTxt.Height = SizeTextMin.Height;
                else
                    SizeTxt.Height = (float)((double)mod_height);
            
            // Centres all twelve slots vertically: the height left after twelve modules and eleven
            // gaps, halved, becomes the first slot's top. It goes negative when the slots are
            // taller than the control.
            space_middle = (this.Height - (MAX_NUM_MODULES_IN_BOX - 1) * MiddleSpace - MAX_NUM_MODULES_IN_BOX * mod_height) / 2;
            PseudoMM.Height = mod_height;
            // Every slot position is computed, filled or not, so the placeholders line up with
            // where modules would sit.
            for (int i = 0; i < MAX_NUM_MODULES_IN_BOX; i++)
            {
                if (MMModulesPosInBox[i] != null)
                {
                    MMModulesPosInBox[i].Location = new Point(space_top + space_left, space_middle);
                    MMModulesPosInBox[i].Height = mod_height;
                }
                ModulesPosArray[i] = new Point(space_top + space_left, space_middle);
                space_middle += mod_height;
                space_middle += MiddleSpace;
            }

        }

        /// <summary>
        /// For every slot, draws a dark placeholder and the slot name from
        /// Numeration.GetNamePosModule. The module images that PaintProc draws afterwards cover the
        /// filled slots.
        /// </summary>
        private void PaintModPos(Graphics g)
        {
            for (int i = 0; i < MAX_NUM_MODULES_IN_BOX; i++)
            {
                g.FillRectangle(new SolidBrush(Color.FromArgb(70, 70, 70)), new Rectangle(ModulesPosArray[i], PseudoMM.Size));
                float num = Utils.GetFontSizeFromRect(g, "Arial", new Size((int)SizeTxt.Width, (int)SizeTxt.Height), 3);
                g.DrawString("№ " + Numeration.GetNamePosModule(i).ToString(), new Font("Arial", num),
                    new SolidBrush(Color.FromArgb(85, 85, 85)), ModulesPosArray[i].X, ModulesPosArray[i].Y);
            }
        }

        /// <summary>
        /// Order matters: the case goes first, then the placeholders, then each module's own
        /// ControlImg on top. Each module also gets a line from the left edge to its top-left
        /// corner and its label at x 0.
        /// </summary>
        private void PaintProc(Graphics g)
        {
            g.FillRectangle(new SolidBrush(Color.FromArgb(73, 73, 73)), RectCase);
            PaintModPos(g);
            for (int i = 0; i < MMModulesArr.Count; i++)
            {
                g.DrawImage(MMModulesArr[i].ControlImg, new Rectangle(MMModulesArr[i].Location, MMModulesArr[i].Size));
                g.DrawLine(new Pen(new SolidBrush(Color.FromArgb(73, 73, 73))), new Point(0, MMModulesArr[i].Location.Y), MMModulesArr[i].Location);
                string str = null;
                // The label is the network prefix (if non-zero), then C, then the address. Prefix
                // 3 with address 5 gives 3C5; prefix 0 gives C5.
                if (MMModulesArr[i].ntwrkPrefix != 0)
                    str = MMModulesArr[i].ntwrkPrefix.ToString();
                str = str + "C" + MMModulesArr[i].ModuleAddr.ToString();
                // The font size is fitted to three characters in the label area, so a longer label
                // can run past it.
                float num = Utils.GetFontSizeFromRect(g, "Arial", SizeTxt.ToSize(), 3);
                g.DrawString(str, new Font("Arial", num), new SolidBrush(Color.LightGray), 0, MMModulesArr[i].Location.Y);
                str = null;
            }
           }

        /// <summary>
        /// Disposes the previous bitmap before drawing a new one at the current size. Nothing is
        /// drawn when either dimension is zero or less.
        /// </summary>
        private void PaintToBitmap()
        {
            if (ControlImg != null)
                ControlImg.Dispose();
            if (this.Width <= 0 || this.Height <= 0) return;

            Bitmap bmp = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bmp);

            PaintProc(g);

            ControlImg = bmp;
            g.Dispose();
        }
        #endregion
        #region Repainting
        public Bitmap ControlImg;

        /// <summary>
        /// Call this function to see changes
        /// </summary>
        public void Repaint()
        {
            // Nothing is drawn while BeginUpdate is active; EndUpdate calls Repaint again by
            // default.
            if (Updating) return;
            // Modules repaint first, so that PaintProc draws their current ControlImg.
            for (int i = 0; i < this.MMModulesArr.Count; i++)
            {
                MMModulesArr[i].Repaint();
            }
            PaintToBitmap();
            Refresh();
        }

        private bool Updating;

        /// <summary>
        /// Calls do not nest: a second BeginUpdate has no extra effect, and a single EndUpdate ends
        /// the suspension.
        /// </summary>
        public void BeginUpdate()
        {
            if (Updating)
                return;

            Updating = true;
        }

        /// <summary>
        /// With repaint false only Refresh runs, so ControlImg keeps whatever was drawn before
        /// BeginUpdate.
        /// </summary>
        public void EndUpdate(bool repaint = true)
        {
            if (!Updating)
                return;

            Updating = false;

            if (repaint)
                Repaint();
            else
                Refresh();
        }

        #endregion
        #region Region event functions
        /// <summary>
        /// base.OnPaint is not called, so Paint event handlers on this control are not raised.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Suppressed while Updating, including the Refresh call inside Repaint.
        /// </summary>
        public override void Refresh()
        {
            if (!Updating)
            base.Refresh();
        }
        #endregion

        #region eventFuncs
        /// <summary>
        /// Forces the background back to Transparent. The second BackColorChanged raised by that
        /// assignment sees Transparent and stops there.
        /// </summary>
        private void UserBoxFace_BackColorChanged(object sender, EventArgs e)
        {
            if (this.BackColor != Color.Transparent)
                this.BackColor = Color.Transparent;
        }
        #endregion
        #region Designer
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UserBoxFace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UserBoxFace";
            this.BackColorChanged += new System.EventHandler(this.UserBoxFace_BackColorChanged);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
        #region Serializing
        #endregion
    }
    #region Other_classes
    public static class Utils
    {
        /// <summary>
        /// Picks the largest whole font size from 1 to 30 at which signs copies of 'A' fit inside
        /// av_place, stopping at the first size that does not fit. If size 1 already does not fit,
        /// the result is 7. For example, with signs 3, if AAA fits up to size 12, then 12 is
        /// returned.
        /// </summary>
        public static float GetFontSizeFromRect(Graphics g, string family_name, Size av_place, int signs)
        {
            float num = 7;
            string str = "";
            SizeF sz;
            for (int i = 0; i < signs; i++) str += 'A';
            for (int i = 1; i <= 30; i++)
            {
                sz = g.MeasureString(str, new Font(family_name, i));
                if (sz.Width > av_place.Width || sz.Height > av_place.Height) break;
                num = i;
            }
            return num;
        }
    }
    #endregion
}
