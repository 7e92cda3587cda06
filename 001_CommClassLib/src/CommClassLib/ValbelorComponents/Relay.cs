/*
 * Draws one relay as a striped block into an off-screen Bitmap (ControlImg) instead of onto its
 * own surface, so a parent can composite it; only in the designer does OnPaint draw directly.
 * Every dimension is derived from the control's height through the RATIO_ constants, and OnResize
 * forces the width to follow the height. StateChange picks which of three colour schemes PaintProc
 * uses, and MirroredChange moves the white marks to the other side. MirroredChange never rebuilds
 * the image, and StateChange does so only when update is true. LocIn1Point and LocIn2Point mark
 * connection points on the left and right edges, halfway down.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CommClassLib.ValbelorComponents
{
	public class Relay : System.Windows.Forms.UserControl
	{
		/// <summary>Цветовая схема (выдержки RGB)
		/// </summary>
		struct ColorSchema
		{
			public System.Drawing.Color Body;
			public System.Drawing.Color Stroke;
			public System.Drawing.Color Knife;
		}

		/// <summary>
		/// Fixed colour sets for the inactive, active and shadowed states; the constructor copies
		/// each set into its own ColorSchema.
		/// </summary>
		private static Color ColorBodyNActive = Color.FromArgb(0x47,0x47,0x47);
		private static Color ColorStrokeNActive = Color.FromArgb(0xC2,0xC2,0xC2);
		private static Color ColorKnifeNActive = Color.FromArgb(0x83,0x83,0x83);

		private static Color ColorBodyActive = Color.FromArgb(0xF1,0x62,0x1E);
		private static Color ColorStrokeActive = Color.FromArgb(0x99,0x3E,0x13);
		private static Color ColorKnifeActive = Color.White;

		private static Color ColorBodyShadow = Color.FromArgb(0x89,0x38,0x11);
		private static Color ColorStrokeShadow = Color.FromArgb(0x2C,0x12,0x06);
		private static Color ColorKnifeShadow = Color.FromArgb(0x83,0x83,0x83);

		/// <summary>
		/// Each RATIO_ value is a length measured against a relay of height BASE_HEIGHT, divided by
		/// that height; multiplying it by the actual Height scales the drawing.
		/// </summary>
		const double BASE_HEIGHT = 11.531;
		const double RATIO_WIDTH = 1.1581822912149857; // Width / Height = 13.847 / 11.531
		const double RATIO_TOP_SPACE = 0.034515653455901484; // TopSpase / Hieght = 0.398 / 11.531 = 0.034515653455901484
		const double RATIO_RECT_HEIGHT = 0.13294597172838435; // RectHeight / Height = 1.533 / 11.531 = 0.13294597172838435
		const double RATIO_WHITE_RECT_WIDTH = 0.31541063220882837; // WhiteWidth / Height = 3.637 / 11.531 = 0.31541063220882837
		const double RATIO_WHITE_RECT_HEIGHT = 0.10502124707310728; // WhiteHeight / Height = 1.211 / 11.531 = 0.10502124707310728
		const double RATIO_WHITE_RECT_X = 0.7001994623189662; // WhiteX / Height = 8.073 / 11.531 = 0.7001994623189662

		/// <summary>
		/// Below this height PaintProc draws only the body outline and skips the stripes and white
		/// marks.
		/// </summary>
		public const double COMPONENT_SIZE_MINI = 14;
		
		ColorSchema ColSch_NA;
		ColorSchema ColSch_A;
		ColorSchema ColSch_Sdw;

		/// <summary>
		/// Overwritten from MyState at the start of every PaintProc, so the default matters only
		/// until the first paint.
		/// </summary>
		ColorSchema UsedSch;

		int ComponentHeight = 0;
		int ComponentWidth = 0;
		int TopSpace = 0;
		double RectHeight = 0;
		int RelsHeight = 0;
		int WhiteRectHeight = 0;
		int WhiteRectWidth = 0;
		int WhiteRectX = 0;
		bool Mirrored = false;
		State MyState = State.Active;

		public System.Drawing.Point LocIn1Point;
		public System.Drawing.Point LocIn2Point;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public System.Drawing.Bitmap ControlImg;

		public Relay()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			ColSch_A.Body = ColorBodyActive;
			ColSch_A.Stroke = ColorStrokeActive;
			ColSch_A.Knife = ColorKnifeActive;

			ColSch_NA.Body = ColorBodyNActive;
			ColSch_NA.Stroke = ColorStrokeNActive;
			ColSch_NA.Knife = ColorKnifeNActive;

			ColSch_Sdw.Body = ColorBodyShadow;
			ColSch_Sdw.Stroke = ColorStrokeShadow;
			ColSch_Sdw.Knife = ColorKnifeShadow;

			UsedSch = ColSch_A; // default
		}

		/// <summary>
		/// With update false only the state is stored; RelayModule uses this to set all relays and
		/// then paint itself once.
		/// </summary>
		public void StateChange(State my_state, bool update)
		{
			MyState = my_state;

			if (update)
			{
				PaintToBitmap();
			}
		}

		/// <summary>
		/// Recomputes the geometry but leaves ControlImg as it was; a Repaint is needed to show the
		/// change.
		/// </summary>
		public void MirroredChange(bool mirrored)
		{
			Mirrored = mirrored;
			ResizeCalc();
		}

		/// <summary>
		/// Relies on ComponentHeight already being set by OnResize. For example, at height 40 the
		/// width becomes 46, TopSpace 1, RelsHeight 38, the white mark 12 by 4 pixels, and
		/// WhiteRectX 28 (5 when mirrored).
		/// </summary>
		private void ResizeCalc() 
		{
			TopSpace = (int)((double)this.Height * RATIO_TOP_SPACE);
			RelsHeight = ComponentHeight - 2 * TopSpace;
			// The division is done on integers before the cast, so the fraction is dropped: 38 / 7
			// gives 5.0, not about 5.43.
			RectHeight = (double)((ComponentHeight - 2 * TopSpace) / 7);
			
			WhiteRectHeight = (int)((double)this.Height * RATIO_WHITE_RECT_HEIGHT);
			WhiteRectWidth = (int)((double)this.Height * RATIO_WHITE_RECT_WIDTH);

			if (Mirrored)
			{
				// Measures the same offset from the right edge and subtracts the mark's width, so
				// the mark sits mirrored about the centre.
				WhiteRectX = (int)((double)this.Width - ((double)this.Height * RATIO_WHITE_RECT_X) - WhiteRectWidth);
			}
			else
			{
				WhiteRectX = (int)((double)this.Height * RATIO_WHITE_RECT_X);
			}

			// Both points are halfway down the stripe area, on the left edge (x = 0) and the right
			// edge (x = Width).
			LocIn1Point = new Point(0, TopSpace + RelsHeight / 2);
			LocIn2Point = new Point(this.Width, TopSpace + RelsHeight / 2);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// Setting Width below raises Resize again; the cached values then match, so the second
			// call does nothing and the recursion stops.
			if ((ComponentHeight != this.Height) || (ComponentWidth != this.Width))
			{
				ComponentHeight = this.Height;
				ComponentWidth = (int)((double)this.Height * RATIO_WIDTH);
				this.Width = ComponentWidth; // выставить ширину в соответствие с высотой
				ResizeCalc();
			}
		}

		public System.Drawing.Point GetLocIn1Point()
		{
			// Converts the stored point from relay coordinates into the parent's coordinates by
			// adding Location.
			return new Point(LocIn1Point.X + this.Location.X, LocIn1Point.Y + this.Location.Y);
		}
		public System.Drawing.Point GetLocIn2Point()
		{
			return new Point(LocIn2Point.X + this.Location.X, LocIn2Point.Y + this.Location.Y);
		}
		
		private void PaintToBitmap()
		{
			if (this.Width > 0 && this.Height > 0)
			{
				// Skipped while either dimension is zero, since Bitmap cannot be created with a
				// zero size. Otherwise a new image replaces ControlImg on every call.
				Bitmap bmp = new Bitmap(this.Width, this.Height);
				Graphics g = System.Drawing.Graphics.FromImage(bmp);
				PaintProc(g);
			
				this.ControlImg = bmp;
				g.Dispose();
			}
		}

		private void PaintProc(Graphics g)
		{
			double ypos = TopSpace;

			switch(this.MyState)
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
			SolidBrush brKnife = new SolidBrush(this.UsedSch.Knife);
			Pen pnStroke = new Pen(new SolidBrush(this.UsedSch.Stroke));

			g.FillRectangle(brBody, new Rectangle(0, 0, this.Width, TopSpace));

			Rectangle rc_all_relts = new Rectangle(0, TopSpace, this.Width, RelsHeight);
			g.FillRectangle(brBody, rc_all_relts);
			g.DrawRectangle(pnStroke, rc_all_relts);
			
			// Stripes are drawn only when the height leaves room for them.
			if (this.ComponentHeight >= COMPONENT_SIZE_MINI)
			{
				// ypos stays a double and is rounded only when each stripe is placed, so the
				// rounding error does not build up over the seven stripes.
				for (int i = 0; i < 7; i++) // 7 раз рисуем 
				{
					Rectangle rc = new Rectangle(0, (int)(ypos + 0.5), this.Width, (int)(RectHeight + 0.5));
					g.DrawRectangle(pnStroke, rc);
					// The middle stripe (i == 3) stays without a white mark. Each mark is centred
					// vertically in its stripe and moved down one pixel.
					if (i != 3)
					{
						g.FillRectangle(brKnife, new Rectangle(
							WhiteRectX, // x
							(int)(ypos + 0.5) + ((int)(RectHeight + 0.5) - WhiteRectHeight) / 2 + 1, // y
							WhiteRectWidth, // width
							WhiteRectHeight)); // height);
					}
					ypos += RectHeight;
				}
			}
		}

		/// <summary>
		/// Rebuilds ControlImg from the current state and geometry; RelayModule calls this before
		/// compositing.
		/// </summary>
		public void Repaint()
		{
			PaintToBitmap();
		}

		/// <summary>
		/// At run time this override draws nothing; the visible image is the ControlImg composited
		/// by the owner.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// Если в режиме дизайна - рисуем!
			if (this.Site != null && this.Site.DesignMode) //NOT in Run-time mode
			{
				Graphics g = e.Graphics;
				PaintProc(g);
			}
		}
		
		private void Relay_BackColorChanged(object sender, EventArgs e)
		{
			// Any other colour set on BackColor is switched back to Transparent. That assignment
			// raises the event again, but the condition is then false.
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
			// Relay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "Relay";
			this.BackColorChanged += new System.EventHandler(this.Relay_BackColorChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
