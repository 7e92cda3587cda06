/*
 * A WinForms user control that draws a scaled module holding eight MMSwitchPanelScaled panels in a
 * row, with a mounting hole near each corner. Setting the height fixes the width by a constant
 * ratio, centres the panels horizontally with equal gaps between them, and recomputes the four
 * hole rectangles. Drawing goes into an off-screen bitmap, ControlImg, built from the module body,
 * each panel's own ControlImg and an optional selection border; the control paints itself directly
 * only in design mode. A click on a panel is passed on through MMPanClickDelegate with the panel
 * index and the point moved into module coordinates. State, condition and key-name calls are
 * forwarded to every panel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace CommClassLib.ValbelorComponents
{
	/// <summary>
	/// Summary description for MMSwitchModule
	/// </summary>
	public class MMSwitchModule : UserControl
	{
		// размеры
		private const double BASE_HEIGHT = 34000;	// однопроцентовая высота изначального рисунка (705 x 50)
		private const double BASE_WIDTH = 256882;	// однопроцентовая длина изначального рисунка (705 x 50)

		/// <summary>
		/// Width is height times this ratio, rounded; for example, height 100 gives (int)(755.535 +
		/// 0.5) = 756.
		/// </summary>
		private const double RATIO_WIDTH = 7.55535294117647; // (734 x 97) / (705 x 50) масштабированный рисунок панели относительно базового
		private const double RATIO_WIDTH_LEFT_RECT = 0.3584705882352941; // (122 x 122) / (734 x 97)
		/// <summary>
		/// Gap between neighbouring panels as a fraction of height; height 100 gives (int)(1.838 +
		/// 0.5) = 2 pixels.
		/// </summary>
		private const double RATIO_SPASE_WIDTH = 0.01838235294117647; // 5 / (734 x 97)
		private const double RATIO_WIDTH_RIGHT_RECT =  0.3584705882352941; // (122 x 122) / (734 x 97)
		/// <summary>
		/// The four RATIO_*_LTH values scale the left top hole from the height; at height 100 they
		/// give X 6, Y 4, width 17 and height 11.
		/// </summary>
		private const double RATIO_POSx_LTH = 0.060588235294117644;  // (17 - 102)/(734 x 97) позиция левой кнопки по x
		private const double RATIO_POSy_LTH = 0.03676470588235294; // 5 /(734 x 97) позиция левой кнопки по y
		private const double RATIO_WIDTH_LTH = 0.16544117647058823; // 8 / (734 x 97) толщина кнопки крепления по ширине
		private const double RATIO_HEIGHT_LTH = 0.11397058823529412; // 8 / (734 x 97) длина кнопки крепления по вертикали
		/// <summary>
		/// The holes are rebuilt in OnResize and filled as ellipses by PaintProc; the other three
		/// mirror LeftTopHole.
		/// </summary>
		private Rectangle LeftTopHole;
		private Rectangle RightTopHole;
		private Rectangle LeftBottomHole;
		private Rectangle RightBottomHole;
		private int SpaceWidth;

		public const int NUM_PANS_IN_MODULE = 8;

		// обработчик щелчка по панели, элементу панели и кнопке
		public OnMMPanClick MMPanClickDelegate;

		// растровое представление модуля
		public Bitmap ControlImg;

		/// <summary>
		/// Height at which the last layout ran; it starts at 0, so the first non-zero height always
		/// triggers a layout.
		/// </summary>
		private int ComponentHeight = 0;
		private int ComponentWidth = 0;

		/// <summary>
		/// Each Get_ method adds this control's Location to a panel point, giving coordinates in
		/// the parent's space; index must be 0 to 7, or the array access throws.
		/// </summary>
		public Point Get_PanLocInPoint1(int index) { return new Point(MMPansArr[index].GetLocInPoint1().X + this.Location.X, MMPansArr[index].GetLocInPoint1().Y + this.Location.Y); }
		public Point Get_PanLocInPoint2(int index) { return new Point(MMPansArr[index].GetLocInPoint2().X + this.Location.X, MMPansArr[index].GetLocInPoint2().Y + this.Location.Y); }
		public Point Get_PanLocOutPoint1(int index) { return new Point(MMPansArr[index].GetLocOutPoint1().X + this.Location.X, MMPansArr[index].GetLocOutPoint1().Y + this.Location.Y); }
		public Point Get_PanLocOutPoint2(int index) { return new Point(MMPansArr[index].GetLocOutPoint2().X + this.Location.X, MMPansArr[index].GetLocOutPoint2().Y + this.Location.Y); }
		public Point Get_PanLoc(int index) { return new Point(MMPansArr[index].Location.X + this.Location.X, MMPansArr[index].Location.Y + this.Location.Y); }

		public byte ModulePos = 0;		// позиция модуля от 0 (верхний) до 1 (нижний)
		public byte ModuleAddr = 0;		// адрес жлемента сети
		public byte ntwrkPrefix = 0;		// network group
		public bool IsSelected = false;
		/// <summary>
		/// Selects the colour scheme PaintProc uses.
		/// </summary>
		private State MyState = State.Active;
		private bool InDesign = false;

		/// <summary>
		/// Elements stay null until MMSwitchModuleInit fills them, so no other member works before
		/// it runs.
		/// </summary>
		public MMSwitchPanelScaled[] MMPansArr = new MMSwitchPanelScaled[NUM_PANS_IN_MODULE];

		private struct ColorSchema
		{
			public Color Body;
			public Color Hole;
		}

		private static Color ColorBodyActive = Color.FromArgb(210, 210, 210);
		private static Color ColorBodyHolesActive = Color.White;
		private static Color ColorBodyNActive = Color.FromArgb(119, 119, 119);
		private static Color ColorBodyHolesNActive = Color.LightGray;
		private static Color ColorBodyShadow = Color.FromArgb(119, 119, 119);
		private static Color ColorBodyHolesShadow = Color.LightGray;
		ColorSchema ColSch_NA, ColSch_A, ColSch_Sdw;
		ColorSchema UsedSch;

		/// <summary>
		/// Finds which panel raised the click, moves the point from panel to module coordinates by
		/// adding that panel's Location, and calls the delegate with the panel index, one click and
		/// zero wheel delta; without a delegate the click is dropped.
		/// </summary>
		void MMPanel_Click(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			for (int i = 0; i < NUM_PANS_IN_MODULE; i++)
			{
				if (sender == MMPansArr[i])
				{
					if (this.MMPanClickDelegate != null)
					{
						MouseEventArgs mea = new MouseEventArgs(e.Button, 1, e.Location.X + MMPansArr[i].Location.X, e.Location.Y + MMPansArr[i].Location.Y, 0);

						MMPanClickDelegate(this, i, mea);
					}
					break;
				}
			}
		}

		public void SetKeyName(int num_key, string short_name, string long_name)
		{
			MMPansArr[num_key].SetKeyName(short_name, long_name);
		}

		public string GetKeyShortName(int num_key)
		{
			return MMPansArr[num_key].GetKeyShortName();
		}

		public State GetState() { return this.MyState; }

		/// <summary>
		/// Panels are changed with update false, so they are not redrawn here; the module bitmap is
		/// rebuilt only when update is true.
		/// </summary>
		public void StateChange(State my_state, bool update)
		{
			this.MyState = my_state;
			for (int i = 0; i < NUM_PANS_IN_MODULE; i++)
			{
				MMPansArr[i].StateChange(my_state, false);
			}
			if (update) PaintToBitmap();
		}
		public void SelectModule(bool update)
		{
			this.IsSelected = true;
			if (update) PaintToBitmap();
		}
		/// <summary>
		/// Unlike SelectModule, this does not rebuild the bitmap, so the border stays until the
		/// next repaint.
		/// </summary>
		public void UnSelectModule()
		{
			this.IsSelected = false;
		}
		public void ConditionChange(byte my_condition)
		{
			for (int i = 0; i < NUM_PANS_IN_MODULE; i++)
			{
				KeyCondition keycond;
				// Bit i of my_condition drives panel i; for example, 0x05 turns panels 0 and 2 On
				// and the other six Off. No repaint follows.
				if ((my_condition & (1 << i)) > 0) keycond = KeyCondition.On;
				else keycond = KeyCondition.Off;

				MMPansArr[i].ConditionChange(keycond);
			}
		}
		public void ShowKeyCondition()
		{
			for (int i = 0; i < NUM_PANS_IN_MODULE; i++)
			{
				MMPansArr[i].ShowCondition();
			}
		}
		public void HideKeyCondition()
		{
			for (int i = 0; i < NUM_PANS_IN_MODULE; i++)
			{
				MMPansArr[i].HideCondition();
			}
		}
		public static int GetWidthFromHeight(int hght)
		{
			return (int)(hght * RATIO_WIDTH + 0.5);
		}
		/// <summary>
		/// Inverse of GetWidthFromHeight; width 756 gives (int)(100.06 + 0.5) = 100.
		/// </summary>
		public static int GetHeightFromWidth(int wdth)
		{
			return (int)(wdth / RATIO_WIDTH + 0.5);
		}
		/// <summary>
		/// Panels are repainted before the module so that PaintToBitmap copies up-to-date panel
		/// bitmaps.
		/// </summary>
		public void Repaint()
		{
			for (int i = 0; i < NUM_PANS_IN_MODULE; i++) this.MMPansArr[i].Repaint();
			this.PaintToBitmap();
		}
		/// <summary>
		/// Creates the panels, adds them as child controls with the click handler attached, sets up
		/// the three colour schemes and paints once; both constructors call it before setting any
		/// size.
		/// </summary>
		public void MMSwitchModuleInit()
		{
			this.InitializeComponent();

			for (int i = 0; i < NUM_PANS_IN_MODULE; i++)
			{
				MMPansArr[i] = new MMSwitchPanelScaled();
				MMPansArr[i].MouseClick += new System.Windows.Forms.MouseEventHandler(MMPanel_Click);
				this.Controls.Add(MMPansArr[i]);
			}

			ColSch_A.Body = ColorBodyActive;
			ColSch_A.Hole = ColorBodyHolesActive;
			ColSch_NA.Body = ColorBodyNActive;
			ColSch_NA.Hole = ColorBodyHolesNActive;
			ColSch_Sdw.Body = ColorBodyShadow;
			ColSch_Sdw.Hole = ColorBodyHolesShadow;

			UsedSch = ColSch_A;

			this.Repaint();
		}

		public void SetPans_cMS(ContextMenuStrip cMS)
		{
			for (int i = 0; i < NUM_PANS_IN_MODULE; i++)
			{
				MMPansArr[i].ContextMenuStrip = cMS;
			}
		}


		public MMSwitchModule()
		{
			this.MMSwitchModuleInit();
		}
		public MMSwitchModule(int _height, Point loc)
		{
			this.MMSwitchModuleInit();
			// Setting Height here raises OnResize, which lays out the panels and holes.
			this.Height = _height;
			this.Location = loc;
		}
		public void SizeAndLocChange(int _height, Point loc)
		{
			this.Height = _height;
			this.Location = loc;
		}

		bool IsSizeChg = false;
		/// <summary>
		/// Only a change of height leads to a layout, since the width is always derived from it.
		/// IsSizeChg blocks the nested OnResize raised by the Width assignment below, and the
		/// height-1 panels sit at y 1.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			int stW = 0;
			int modW = 0;
			base.OnResize(e);
			if (!this.IsSizeChg)
			{
				if (this.ComponentHeight != this.Height)
				{
					ComponentHeight = this.Height;
					this.IsSizeChg = true;
					this.Width = (int)(RATIO_WIDTH * this.Height + 0.5);
					this.SpaceWidth = (int)(ComponentHeight * RATIO_SPASE_WIDTH + 0.5);
					modW = MMSwitchPanelScaled.GetWidthFromHeight(this.Height - 1);

					// Left offset that centres eight panels and seven gaps; at height 100 it is
					// (756 - 8 * modW - 14) / 2, with modW from the panel's own ratio.
					stW = (this.Width - modW * NUM_PANS_IN_MODULE - SpaceWidth * (NUM_PANS_IN_MODULE - 1)) / 2;
					for (int i = 0; i < NUM_PANS_IN_MODULE; i++)
					{
						// Each step adds the value the panel's SizeAndLocChange returns plus the
						// gap to get the next panel's x.
						stW += MMPansArr[i].SizeAndLocChange(this.Height - 1, new Point(stW, 1));
						stW += SpaceWidth;
					}

					// создаем все дырки
					this.LeftTopHole = new Rectangle((int)(this.Height * RATIO_POSx_LTH + 0.5), (int)(this.Height * RATIO_POSy_LTH + 0.5), (int)(this.Height * RATIO_WIDTH_LTH + 0.5), (int)(this.Height * RATIO_HEIGHT_LTH + 0.5));
					// Right holes are mirrored across the vertical centre and bottom holes across
					// the horizontal one; at 756 by 100 the right top hole starts at x 756 - 6 -
					// 17 = 733, and the bottom holes at y 100 - 4 - 11 = 85.
					this.RightTopHole = new Rectangle(this.Width - this.LeftTopHole.X - this.LeftTopHole.Width, this.LeftTopHole.Y, this.LeftTopHole.Width, this.LeftTopHole.Height);
					this.LeftBottomHole = new Rectangle(this.LeftTopHole.X, this.Height - this.LeftTopHole.Y - this.LeftTopHole.Height, this.LeftTopHole.Width, this.LeftTopHole.Height);
					this.RightBottomHole = new Rectangle(this.RightTopHole.X, this.Height - this.LeftTopHole.Y - this.LeftTopHole.Height, this.LeftTopHole.Width, this.LeftTopHole.Height);

					this.IsSizeChg = false;
				}
			}
		}

		/// <summary>
		/// Fills the body in the scheme's body colour, then the four holes in its hole colour; a
		/// state not listed in the switch keeps the last UsedSch.
		/// </summary>
		private void PaintProc(Graphics g)
		{
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			// основной фон
			switch (this.MyState)
			{
				case State.Active:
					UsedSch = ColSch_A;
					break;
				case State.NActive:
					UsedSch = ColSch_NA;
					break;
				case State.Shadowed:
					UsedSch = ColSch_Sdw;
					break;
			}

			SolidBrush sB;
			sB = new SolidBrush(UsedSch.Body);
			g.FillRectangle(sB, this.ClientRectangle);
			// рисуем холеса по краям
			sB.Color =  UsedSch.Hole;
			g.FillEllipse(sB, this.LeftTopHole);
			g.FillEllipse(sB, this.LeftBottomHole);
			g.FillEllipse(sB, this.RightTopHole);
			g.FillEllipse(sB, this.RightBottomHole);
		}

		/// <summary>
		/// Disposes the previous image, then, when the size is non-zero, draws the body, copies
		/// each panel bitmap that exists to that panel's rectangle, and adds the selection border.
		/// </summary>
		private void PaintToBitmap()
		{
			if (ControlImg != null) ControlImg.Dispose();
			if (this.Width > 0 && this.Height > 0)
			{
				Bitmap bm = new Bitmap(this.Width, this.Height);
				Graphics g = Graphics.FromImage(bm);

				this.PaintProc(g);

				// рисуем подэлементы
				for (int i = 0; i < NUM_PANS_IN_MODULE; i++)
				{
					if (this.MMPansArr[i].ControlImg != null && this.MMPansArr[i].Size.Width > 0 && this.MMPansArr[i].Size.Height > 0)
					{
						g.DrawImage(this.MMPansArr[i].ControlImg, new Rectangle(this.MMPansArr[i].Location, this.MMPansArr[i].Size));
					}
				}
				// и подсвечиваем, если exSelected
				if (IsSelected)
				{
					// Width - 1 and Height - 1 keep the one-pixel outline inside the bitmap.
					g.DrawRectangle(Pens.Aqua, new Rectangle(0, 0, this.Width - 1, this.Height - 1));
				}
				ControlImg = bm;

				g.Dispose();
			}

		}

		public override System.ComponentModel.ISite Site
		{
			get { return base.Site; }
			set
			{
				base.Site = value;
				// InDesign is set as soon as any site is assigned.
				InDesign = true;
			}
		}

		/// <summary>
		/// At run time nothing is drawn here; the composed picture is only in ControlImg.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.Site != null && this.Site.DesignMode)
			{
				Graphics gr;
				gr = e.Graphics;
				this.PaintProc(gr);
			}
		}
		/// <summary>
		/// Any BackColor other than Transparent is reset; the reset raises this event again, which
		/// then does nothing.
		/// </summary>
		private void MMSwitchModule_BackColorChanged(object sender, System.EventArgs e)
		{
			if (this.BackColor != Color.Transparent)
				this.BackColor = Color.Transparent;
		}
		private void MMSwitchModule_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			
		}

		/// <summary>
		/// num_group gets the clicked panel's index, 0 to 7.
		/// </summary>
		public delegate void OnMMPanClick(object sender, int num_group, MouseEventArgs e);



		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// MMSwitchModule
			// 
			this.SuspendLayout();

			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Name = "MMSwitchModule";
			this.BackColorChanged += new System.EventHandler(this.MMSwitchModule_BackColorChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MMSwitchModule_MouseDown);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
