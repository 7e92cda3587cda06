/*
 * Draws a relay module: a metal and plate strip holding eight Relay child controls stacked
 * vertically, beside a rounded body with a dot, all composited into one off-screen Bitmap
 * (ControlImg). Sizes come from the module height through the RATIO_ constants. OnResize forces
 * the module's width, and ResizeCalc then sizes and places each relay (whose own OnResize fixes
 * its width) and lays out the rectangles PaintProc fills. State and mirroring are passed down to
 * every relay, and a click on a relay is reported through RelClickDelegate with the relay's index.
 * Repaint rebuilds the relay images before the module image that embeds them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CommClassLib.ValbelorComponents
{
	public class RelayModule : System.Windows.Forms.UserControl
	{
		// Цветовая схема модуля реле
		struct ColorSchema
		{
			public System.Drawing.Color Body;
			public System.Drawing.Color Plate;
		}
		// Цвета состояния НЕАКТИВНО
		private static Color ColorBodyNActive = Color.FromArgb(0x84,0x84,0x84);
		private static Color ColorPlateNActive = Color.FromArgb(0x56,0x56,0x56);
		// Цвета состояния АКТИВНО
		private static Color ColorBodyActive = Color.LightGray; // body
		private static Color ColorPlateActive = Color.SeaGreen; // plate
		// Цвета состояния ТЕНЬ
		private static Color ColorBodyShadow = Color.FromArgb(0x84,0x84,0x84);
		private static Color ColorPlateShadow = Color.FromArgb(0x1B,0x6E,0x1B);

		/// <summary>
		/// Each RATIO_ value is a length measured against a module of height BASE_HEIGHT, divided
		/// by that height; the fields below hold the pixel values and rectangles worked out for the
		/// current height.
		/// </summary>
		const double BASE_HEIGHT = 114.325;
		const double RATIO_WIDTH = 0.28020118084408485; // Width / Height = 32 / 114.325 = 0.28020118084408485;
		const double RATIO_TOP_SPACE = 0.029083752460091844; // TopSpase / Hieght
		const double RATIO_TOP_SPACE_METAL = 0.0061841242073037385;
		const double RATIO_LEFT_SPACE = 0.008746993221080253; // , добавляется здесь к 8 "столбикам" реле слева
		const double RATIO_MIDDLE_SPACE = 0.017493986442160506; // пространство у 8-ми реле между ними (внутреннее)
		const double RATIO_ROUND_RADIUS = 0.013120489831620381; // радиус закругления модуля
		
		int TopSpace;
		int TopSpaceMetal;
		int LeftSpace;
		int MiddleSpace;
		Rectangle RelSpaceMetal;
		Rectangle RelSpacePlate;
		Rectangle RectTopSpaceMetal;
		Rectangle RectBottomSpaceMetal;
		Rectangle RectBody;
		Rectangle Dot;
		public Point location;

		ColorSchema ColSch_NA;
		ColorSchema ColSch_A;
		ColorSchema ColSch_Sdw;

		ColorSchema UsedSch;

		/// <summary>
		/// Exactly eight relays; every loop in this class runs over indexes 0 to 7.
		/// </summary>
		public Relay[] rel = new Relay[8];

		int ComponentHeight = 0;
		int ComponentWidth = 0;
		bool Mirrored = false;
		public byte ModuleAddr = 0;
		public byte ntwrkPrefix = 0;
		/// <summary>
		/// Checked only in PaintToBitmap, which draws the Aqua outline when it is set.
		/// </summary>
		bool IsSelected = false;

		State MyState = State.Active;

		public System.Drawing.Bitmap ControlImg;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The relays are created after InitializeComponent, which is why OnResize must tolerate an
		/// empty rel array. Each relay is added as a child control and its clicks are routed to
		/// Relay_Click.
		/// </summary>
		public RelayModule()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			for (int i = 0; i < 8; i++)
			{
				rel[i] = new Relay();
				this.Controls.Add(rel[i]);
				rel[i].MouseClick += new MouseEventHandler(Relay_Click);
			}

			ColSch_A.Body = ColorBodyActive;
			ColSch_A.Plate = ColorPlateActive;

			ColSch_NA.Body = ColorBodyNActive;
			ColSch_NA.Plate = ColorPlateNActive;

			ColSch_Sdw.Body = ColorBodyShadow;
			ColSch_Sdw.Plate = ColorPlateShadow;

			UsedSch = ColSch_A; // default
		}
		/// <summary>
		/// Only sets the flag; the outline appears the next time PaintToBitmap runs.
		/// </summary>
		public void SelectModule()
		{
			IsSelected = true;
		}
		public void UnSelectModule()
		{
			IsSelected = false;
		}

		/// <summary>
		/// num_rel_block receives the zero-based index (0 to 7) of the clicked relay within this
		/// module.
		/// </summary>
		public delegate void OnRelClick(RelayModule sender, int num_rel_block, MouseEventArgs e);
		public OnRelClick RelClickDelegate;
		/// <summary>
		/// Finds the relay by reference and shifts the click position by that relay's Location, so
		/// the handler gets coordinates relative to this module. Nothing is reported if no delegate
		/// is assigned.
		/// </summary>
		private void Relay_Click(object sender, MouseEventArgs e)
		{
			for (int i = 0; i < 8; i++)
			{
				if (sender == this.rel[i])
				{
					if (this.RelClickDelegate != null)
					{						
						MouseEventArgs new_e = new MouseEventArgs(e.Button, 1, 
							e.Location.X + this.rel[i].Location.X,
							e.Location.Y + this.rel[i].Location.Y, 0);
						this.RelClickDelegate(this, i, new_e);
					}
					break;
				}
			}
		}

		/// <summary>
		/// The module lays itself out for the new side first, then each relay recomputes its own
		/// marks; no image is rebuilt here.
		/// </summary>
		public void MirroredChange(bool mirrored)
		{
			Mirrored = mirrored;
			ResizeCalc();

			for (int i = 0; i < 8; i++)
			{
				rel[i].MirroredChange(mirrored);
			}
		}

		/// <summary>
		/// Relays get the new state without rebuilding their bitmaps. PaintToBitmap reuses any
		/// relay image that already exists, so Repaint is the call that regenerates all of them.
		/// </summary>
		public void StateChange(State my_state, bool update)
		{
			MyState = my_state;

			for (int i = 0; i < 8; i++)
			{
				rel[i].StateChange(my_state, false);
			}

			if (update)
			{
				PaintToBitmap();
			}
		}

		/// <summary>
		/// Order matters: the relay images must be rebuilt first, because PaintToBitmap copies them
		/// into the module image.
		/// </summary>
		public void Repaint()
		{
			for (int i = 0; i < 8; i++)
			{
				rel[i].Repaint();
			}
			PaintToBitmap();
		}

		/// <summary>
		/// For example, at height 300: TopSpace 9, TopSpaceMetal 2, LeftSpace 2, MiddleSpace 5,
		/// relay height (300 - 18 - 35) / 8 = 30, and 7 spare pixels. Relays then start at y = 12
		/// and are each 34 wide, in a module 84 wide.
		/// </summary>
		private void ResizeCalc()
		{
			int relHeight = 0;
			int leftSpace = 0;
			int yy = 0;

			this.TopSpace = (int)((double)this.Height * RATIO_TOP_SPACE + 0.5);
			this.TopSpaceMetal = (int)((double)this.Height * RATIO_TOP_SPACE_METAL + 0.5);
			this.LeftSpace = (int)((double)this.Height * RATIO_LEFT_SPACE);
			this.MiddleSpace = (int)((double)this.Height * RATIO_MIDDLE_SPACE);
			relHeight = (ComponentHeight - 2 * TopSpace - MiddleSpace * 7) / 8;
			// This local leftSpace is not the LeftSpace field: it holds the vertical pixels lost
			// to the integer division, and half of it shifts the stack down to centre it.
			leftSpace = ComponentHeight - relHeight * 8 - MiddleSpace * 7 - 2 * TopSpace;
			yy = TopSpace + leftSpace / 2;

			if(!Mirrored)
			{
				for (int i = 0; i < 8; i++)
				{
					// Setting Height runs Relay.OnResize, which sets the relay's width. Because of
					// that, the rel[0].Width read below is already the final value.
					rel[i].Height = relHeight;
					rel[i].Location = new Point(LeftSpace, yy);
					yy += MiddleSpace + relHeight;
				}

				this.RelSpaceMetal = new Rectangle(0, 0, LeftSpace, this.Height);
				this.RelSpacePlate = new Rectangle(
					LeftSpace,
					0,
					rel[0].Width + (int)((double)this.Height * RATIO_ROUND_RADIUS),
					this.Height);
				this.RectTopSpaceMetal = new Rectangle(0, 0,
					LeftSpace + rel[0].Width + (int)((double)this.Height * RATIO_ROUND_RADIUS),
					TopSpaceMetal);
				this.RectBottomSpaceMetal = new Rectangle(0,
					this.Height - TopSpaceMetal,
					LeftSpace + rel[0].Width,
					TopSpaceMetal);
				// With the example above, the body starts at x = 36 and is 47 wide; the 1
				// subtracted from width and height keeps the outline inside the control.
				this.RectBody = new Rectangle(
					LeftSpace + rel[0].Width,
					0,
					this.Width - rel[0].Width - LeftSpace - 1,
					this.Height - 1);
				// The dot is half a relay high and sits in the top-right corner, inset by the
				// corner radius.
				this.Dot = new Rectangle(this.Width - (int)((double)this.Height * RATIO_ROUND_RADIUS) - (rel[0].Height / 2),
					(int)((double)this.Height * RATIO_ROUND_RADIUS),
					rel[0].Height / 2,
					rel[0].Height / 2);
			}
			else
			{
				for (int i = 0; i < 8; i++)
				{
					rel[i].Height = relHeight;
					// The relays are aligned to the right edge instead, for example at x = 84 - 2
					// - 34 = 48.
					rel[i].Location = new Point(ComponentWidth - LeftSpace - rel[i].Width, yy);
					yy += MiddleSpace + relHeight;
				}

				this.RelSpaceMetal = new Rectangle(
					this.Width - LeftSpace,
					0, 
					LeftSpace, 
					this.Height);
				this.RelSpacePlate = new Rectangle(
					this.Width - LeftSpace - rel[0].Width + (int)((double)this.Height * RATIO_ROUND_RADIUS),
					0,
					rel[0].Width + (int)((double)this.Height * RATIO_ROUND_RADIUS),
					this.Height);
				this.RectTopSpaceMetal = new Rectangle(this.Width - 
                    (LeftSpace + rel[0].Width + (int)((double)this.Height * RATIO_ROUND_RADIUS)),
					0,
					LeftSpace + rel[0].Width + (int)((double)this.Height * RATIO_ROUND_RADIUS),
					TopSpaceMetal);
				this.RectBottomSpaceMetal = new Rectangle(this.Width -
                    (LeftSpace + rel[0].Width),
					this.Height - TopSpaceMetal,
					LeftSpace + rel[0].Width,
					TopSpaceMetal);
				// The x expression cancels out to 0, so the body starts at the left edge.
				this.RectBody = new Rectangle(rel[0].Width + LeftSpace - (LeftSpace + rel[0].Width),
					0,
					this.Width - rel[0].Width - LeftSpace - 1,
					this.Height - 1);
				// When mirrored, the dot moves to the bottom-left corner.
				this.Dot = new Rectangle((int)((double)this.Height * RATIO_ROUND_RADIUS),
					this.Height - (rel[0].Height / 2) - (int)((double)this.Height * RATIO_ROUND_RADIUS),
					rel[0].Height / 2,
					rel[0].Height / 2);

			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Without this guard ResizeCalc would read the rel entries before they exist.
			if (rel[0] == null) return;//автомасштаб в InitializeComponent (Mono) меняет размер до создания реле

			if ((ComponentHeight != this.Height) || (ComponentWidth != this.Width))
			{
				ComponentHeight = this.Height;
				// Setting Width raises Resize again; the cached values then match, so the second
				// call stops.
				ComponentWidth = (int)((double)this.Height * RATIO_WIDTH);
				this.Width = ComponentWidth;

                ResizeCalc();
			}
		}

		/// <summary>
		/// Adds this module's Location to the relay's point, which is already in module
		/// coordinates, giving coordinates in the module's parent.
		/// </summary>
		public System.Drawing.Point GetRelsLocInPoint1(int NumRel)
		{
			Point RelRes = rel[NumRel].GetLocIn1Point();
			return new Point(RelRes.X + this.Location.X, RelRes.Y + this.Location.Y);
		}

		/// <summary>
		/// Builds a closed path of four edges and four quarter arcs, going clockwise from the
		/// top-right corner. It draws the outline and fills the path only when fill is true.
		/// Anti-aliasing stays switched on for the rest of the Graphics' use.
		/// </summary>
		private void DrawRoundRect(Graphics g, Pen p, Rectangle rect, float radius, bool fill, Brush b)
		{
			System.Drawing.Drawing2D.GraphicsPath oPath = new System.Drawing.Drawing2D.GraphicsPath();
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// 12 points, 8 lines & 4 arcs
			oPath.AddLine(rect.X + radius, rect.Y, rect.X + rect.Width - (radius * 2), rect.Y);
			oPath.AddArc(rect.X + rect.Width - (radius * 2), rect.Y, radius * 2, radius * 2, 270, 90);
			oPath.AddLine(rect.X + rect.Width, rect.Y + radius, rect.X + rect.Width, rect.Y + rect.Height - (radius * 2));
			oPath.AddArc(rect.X + rect.Width - (radius * 2), rect.Y + rect.Height - (radius * 2), radius * 2, radius * 2, 0, 90);
			oPath.AddLine(
				rect.X + rect.Width - (radius * 2),
				rect.Y + rect.Height,
				rect.X + radius,
				rect.Y + rect.Height);
			oPath.AddArc(rect.X, rect.Y + rect.Height - (radius * 2), radius * 2, radius * 2, 90, 90);
			oPath.AddLine(
				rect.X,
				rect.Y + rect.Height - (radius * 2),
				rect.X,
				rect.Y + radius);
			oPath.AddArc(rect.X, rect.Y, radius*2, radius*2, 180, 90);

			oPath.CloseFigure();

			g.DrawPath(p, oPath);
			if(fill)
			{
				g.FillPath(b, oPath);
			}
			oPath.Dispose();
		}

		private void PaintProc(Graphics g)
		{
			double yy = TopSpace;

			switch(MyState)
			{
				case State.Active:
					this.UsedSch = this.ColSch_A;
					break;
				case State.NActive:
					this.UsedSch = this.ColSch_NA;
					break;
				case State.Shadowed:
					this.UsedSch = this.ColSch_Sdw;
					break;
			}

			SolidBrush brBody = new SolidBrush(this.UsedSch.Body);
			SolidBrush brPlate = new SolidBrush(this.UsedSch.Plate);

			g.FillRectangle(brBody, this.RelSpaceMetal);
			g.FillRectangle(brPlate, this.RelSpacePlate);
			g.FillRectangle(brBody, this.RectTopSpaceMetal);
			g.FillRectangle(brBody, this.RectBottomSpaceMetal);

			// Outline and fill use the body colour. The radius is recomputed from Height the same
			// way as in ResizeCalc.
			DrawRoundRect(g, new Pen(brBody, 0), this.RectBody, (float)((double)this.Height * RATIO_ROUND_RADIUS), true, brBody);
			// The dot keeps one fixed grey in every state.
			g.FillEllipse(new SolidBrush(Color.FromArgb(0x49,0x49,0x49)), this.Dot);
		}

		private void PaintToBitmap()
		{
			if (this.Width > 0 && this.Height > 0)
			{
				// Skipped while the module has no area. Otherwise a new image replaces ControlImg
				// on every call.
				Bitmap bmp = new Bitmap(this.Width, this.Height);
				Graphics g = System.Drawing.Graphics.FromImage(bmp);
				PaintProc(g);

				for (int i = 0; i < 8; i++)
				{
					// A relay that has never been painted is rendered on demand; existing relay
					// images are reused as they are.
					if (this.rel[i].ControlImg == null)
					{
						this.rel[i].Repaint();
					}
					// Relay images are copied at each relay's Location and Size, which ResizeCalc
					// set in module coordinates.
					g.DrawImage(this.rel[i].ControlImg, new Rectangle(this.rel[i].Location, this.rel[i].Size));
				}

				if (this.IsSelected)
				{
					// Width-1 and Height-1 keep the one-pixel outline inside the bitmap, since
					// DrawRectangle covers one pixel beyond the given size.
					g.DrawRectangle(System.Drawing.Pens.Aqua, new Rectangle(0, 0, this.Width-1, this.Height-1));
				}
				
				this.ControlImg = bmp;
				g.Dispose();
			}
		}

		/// <summary>
		/// At run time nothing is drawn here; in the designer ControlImg is rebuilt from the
		/// current layout.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Если в режиме дизайна - рисуем!
			if (this.Site != null && this.Site.DesignMode) //NOT in Run-time mode
			{
				Graphics g = e.Graphics;
				PaintToBitmap();
			}
		}

		private void RelayModule_BackColorChanged(object sender, EventArgs e)
		{
			// Any other colour set on BackColor is switched back to Transparent; the repeated
			// event finds the condition false.
			if (this.BackColor != Color.Transparent)
				this.BackColor = Color.Transparent;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// RelayModule
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "RelayModule";
			this.BackColorChanged += new System.EventHandler(this.RelayModule_BackColorChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
