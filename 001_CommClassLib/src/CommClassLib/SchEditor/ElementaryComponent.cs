/*
 * Wraps a bitmap (either passed in or rendered from an SVG file at half scale) in a WinForms
 * control that exposes an input point and an output point for drawing connections. The in/out
 * points sit at a fraction of the control's height (YProportion). CalcPoints recomputes them on
 * every resize, and GetInPoint/GetOutPoint shift them by Location into the parent's coordinates.
 * Rendering goes through the virtual PaintProc, either into a fresh bitmap (GetCtrlImg) or into
 * the cached ControlImg (PaintToBitmap).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Svg;

namespace CommClassLib.SchEditor
{
	public class ElementaryComponent : UserControl
	{
        protected int DEF_WIDTH = 50;
        protected int DEF_HEIGHT = 50;

        /// <summary>
        /// Both points are in the control's own coordinates; only CalcPoints sets them, and the
        /// getters add Location.
        /// </summary>
        private Point InPoint;
        private Point OutPoint;
        private Boolean b_DefSize = false;
        /// <summary>
        /// Fraction of Height where the connection line meets the control; a height of 51 with 0.5
        /// puts both points at Y 25.
        /// </summary>
        private float YProportion;
        /// <summary>
        /// Kept one pixel smaller than the control in each direction and updated in OnResize.
        /// </summary>
        private Rectangle DrawRect;
        public Bitmap ControlImg;
        public List<string> lst_ParNames;
        public List<string> lst_Parameters;

        public Point TxtPoint;
        public TxtLabel Designator;

        private Bitmap SVGImg;
		private static Color ClrBody_A = Color.Transparent;
		private static Color ClrStroke_A = Color.Black;
		private static Color ClrText_A = Color.Black;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// ColSch_A holds the default colours copied from the static fields by ColSchFill, and
		/// PaintProc copies it into UsedSch before drawing.
		/// </summary>
		protected struct ColorSchema
		{
			public Color Body;
			public Color Stroke;
			public Color Text;
		}

		protected ColorSchema ColSch_A;
		protected ColorSchema UsedSch;

		/// <summary>
		/// Uses Location, so the label anchor is in parent coordinates: horizontally centred,
		/// VertSpace pixels above the top edge.
		/// </summary>
		public void SetTxtPoint_Top(int VertSpace)
		{
			TxtPoint = new Point(Location.X + Width/2, Location.Y - VertSpace);
		}

		public void SetTxtPoint_Left(int hor_space)
		{
			TxtPoint = new Point(Location.X + Width + hor_space, Location.Y + Height/2);
		}

        /// <summary>
        /// The setter calls OnResize so that turning the flag on snaps the control to DEF_WIDTH x
        /// DEF_HEIGHT at once.
        /// </summary>
        public Boolean DefSize
        {
            get
            {
                return b_DefSize;
            }
            set
            {
                b_DefSize = value;
                OnResize(new EventArgs());
            }
        }

		public ElementaryComponent(Bitmap ECPic)
		{
			InitializeComponent();
			YProportion = 0.5f;
            DrawRect = new Rectangle(Location, new Size(DEF_WIDTH - 1, DEF_HEIGHT - 1));
			// The control is one pixel larger than the image in each direction, so a 40x30 bitmap
			// gives 41x31. YProportion is assigned first so that a resize raised here computes the
			// points with it.
			Size = new Size(ECPic.Width + 1, ECPic.Height + 1);
			SVGImg = ECPic;
			ColSchFill();
			this.DoubleBuffered = true;
		}

        public ElementaryComponent(Bitmap ECPic, float yprop)
        {
            InitializeComponent();
            YProportion = yprop;
            DrawRect = new Rectangle(Location, new Size(DEF_WIDTH - 1, DEF_HEIGHT - 1));
            Size = new Size(ECPic.Width + 1, ECPic.Height + 1);
            SVGImg = ECPic;
            ColSchFill();
            this.DoubleBuffered = true;
        }

        public ElementaryComponent(string name)
        {
            InitializeComponent();
            YProportion = 0.5f;
            DrawRect = new Rectangle(Location, new Size(DEF_WIDTH - 1, DEF_HEIGHT - 1));

            try
            {
                // The document is halved both by a scale transform and by its declared width and
                // height, so the drawn bitmap and the control size agree; a 100x60 SVG gives a
                // 51x31 control. Any load error reaches the caller.
                SvgDocument d = SvgDocument.Open(name);
                d.Transforms = new Svg.Transforms.SvgTransformCollection();
                d.Transforms.Add(new Svg.Transforms.SvgScale(0.5f, 0.5f));
                d.Width = new SvgUnit(d.Width.Type, d.Width * 0.5f);
                d.Height = new SvgUnit(d.Height.Type, d.Height * 0.5f);
                Size = new Size((int)d.Width.Value + 1, (int)d.Height.Value + 1);
                SVGImg = d.Draw();
                ColSchFill();
                this.DoubleBuffered = true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public ElementaryComponent()
        {
            InitializeComponent();
            YProportion = 0.5f;
            ColSchFill();
            this.DoubleBuffered = true;
        }

		public float GetYprop()
		{
			return YProportion;
		}

		/// <summary>
		/// InPoint.X is 0, so the control's left edge lands on in_point.X and its in point lands on
		/// in_point.
		/// </summary>
		public void SetLocationFromInPoint(Point in_point)
		{
			Location = new Point(in_point.X, in_point.Y - InPoint.Y);
		}
		public void SetPoints(float yproportion)
		{
			YProportion = yproportion;
			CalcPoints();
		}
        /// <summary>
        /// The out point sits two pixels inside the right edge, at the same height as the in point;
        /// subclasses may override this.
        /// </summary>
        public virtual void CalcPoints()
		{
			InPoint = new Point(0, (int)(Height * YProportion));
			OutPoint = new Point(Width - 2, InPoint.Y);
		}

		private Point PointRecalc(Point p)
		{
			return new Point(p.X + Location.X, p.Y + Location.Y);
		}

		public Point GetInPoint()
		{
			return PointRecalc(InPoint);
		}
		public Point GetOutPoint()
		{
			return PointRecalc(OutPoint);
		}
		public int GetYINDim()
		{
			return (int)(Height * YProportion);
		}

		/// <summary>
		/// With DefSize on, setting Height or Width raises a nested resize. The rectangle and
		/// points are then refreshed from the final size.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

            if (b_DefSize)
            {
                if (Height != DEF_HEIGHT)
                {
                    Height = DEF_HEIGHT;
                }
                if (Width != DEF_WIDTH)
                {
                    Width = DEF_WIDTH;
                }
            }

			DrawRect.Width = Width - 1;
			DrawRect.Height = Height - 1;
			DrawRect.Location = Location;
			CalcPoints();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		/// <summary>
		/// Returns a new bitmap on each call; the caller owns it.
		/// </summary>
		public Bitmap GetCtrlImg()
		{
			Bitmap btmp = new Bitmap(Width, Height);
			Graphics g = Graphics.FromImage(btmp);
			PaintProc(g);
            return btmp;
		}

		private void DrawEllipceFromCenter(Graphics g, Point cPoint, Size s, Pen p)
		{
			g.DrawEllipse(p, new Rectangle(
				cPoint.X - s.Width / 2,
				cPoint.Y - s.Height / 2,
				s.Width, s.Height));
		}

		/// <summary>
		/// Draws the stored image at the origin, unscaled; derived controls override this to add
		/// their own drawing.
		/// </summary>
		protected virtual void PaintProc(Graphics g)
		{
			UsedSch = ColSch_A;

			g.DrawImage(SVGImg, new Point(0, 0));
        }	
		public void DrawDesignatorFromHCenter(Graphics g)
		{
			Designator.DrawFromHCentralPoint(g, TxtPoint);
		}

		public void DrawDesignatorFromVCenter(Graphics g)
		{
			Designator.DrawFromVCentralPoint(g, TxtPoint);
		}
		/// <summary>
		/// Disposes the previous cached image, then renders again only when both dimensions are
		/// positive.
		/// </summary>
		public virtual void PaintToBitmap()
		{
			if (ControlImg != null)
			{
				ControlImg.Dispose();
			}
			if (Width > 0 && Height > 0)
			{
				Bitmap btmp = new Bitmap(Width, Height);
				Graphics g = Graphics.FromImage(btmp);
				PaintProc(g);
				ControlImg = btmp;
				g.Dispose();
			}
		}

		/// <summary>
		/// Called from every constructor; virtual so that subclasses can supply other colours.
		/// </summary>
		public virtual void ColSchFill()
		{
			ColSch_A.Body = ClrBody_A;
			ColSch_A.Stroke = ClrStroke_A;
			ColSch_A.Text = ClrText_A;
		}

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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ElementaryComponent
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ElementaryComponent";
			this.Size = new System.Drawing.Size(100, 100);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
