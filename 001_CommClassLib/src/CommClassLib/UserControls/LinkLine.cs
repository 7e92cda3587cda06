/*
 * Draws one straight connector line inside a transparent control whose bounds are the box spanned
 * by two points. The constructor sizes and places the control, then fixes the segment ends SP and
 * EP in local coordinates. OnPaint draws between those two points, using the normal brush, or a
 * wider selection brush when IsSelected is set. The transparent window style and the
 * Opacity-tinted background let the controls beneath show through around the line.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace CommClassLib.UserControls
{
	/// <summary>
	/// Класс контрола "Зв'язок" (лінії)
	/// </summary>

	public class LinkLine : UserControl
	{
		// Кисть для линии (общая)
		public Brush LineBrush;

		// Ширина линий (может быть разная)
		private int LineWidth;

		// Переменная для нахождения проекции линии на поверхность контрола
		private Point SP;
		private Point EP;

		// Флаг "Линия выделена"
		public Boolean IsSelected;

		// Кисть выделения (общая)
		public Brush SelectionBrush;

		// Свойство состояния
		public int Status;

		// Переменная "Прямоугольник линии"
		private static Rectangle LineArea;
		private int _opacity = 0; 
		// Конструктор линии
		public LinkLine(Point StartPoint, Point EndPoint, Brush B, int LW)
		{
			LineBrush = B;
			LineWidth = LW;

			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;

			SelectionBrush = Brushes.Fuchsia;
			IsSelected = false;
			// Height adds the pen width so that a horizontal line (equal Y values) still has
			// LineWidth pixels to draw in; Width gets the same floor a few lines below.
			this.Height = Math.Abs(StartPoint.Y - EndPoint.Y) + LineWidth;
			this.Width = Math.Abs(StartPoint.X - EndPoint.X);

			this.Location = new Point(Math.Min(StartPoint.X, EndPoint.X), 
			                          Math.Min(StartPoint.Y, EndPoint.Y) - 1);

			if (this.Width < LW)
			{
				this.Width = LW;
			}

			// Ends are inset 3 px horizontally and half a pen width vertically, then swapped so
			// that SP lands at the start point's corner: start (100,50), end (10,20) and width 4
			// give a 90x34 control at (10,19) with SP=(3,2) and EP=(88,32), and after both swaps
			// SP=(88,32) and EP=(3,2).
			SP = new Point(3, LineWidth / 2);
			EP = new Point(this.Width - 3 + 1, this.Height - LineWidth / 2);

			if (StartPoint.Y > EndPoint.Y)
			{
				int tmp = EP.Y;
				EP.Y = SP.Y;
				SP.Y = tmp;
			}

			if (StartPoint.X > EndPoint.X)
			{
				int tmp = EP.X;
				EP.X = SP.X;
				SP.X = tmp;
			}

			LineArea = new Rectangle(0, 0, this.Width, this.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{

			base.OnPaint(e);

			Graphics Gr = e.Graphics;

			Gr.SmoothingMode = SmoothingMode.HighQuality;
			Gr.InterpolationMode = InterpolationMode.HighQualityBilinear;
			Gr.PixelOffsetMode = PixelOffsetMode.HighQuality;

			Pen P;

			if (this.IsSelected)
			{
				// The selected pen is two pixels wider so the highlight fully covers the normal
				// line.
				P = new Pen(this.SelectionBrush, LineWidth + 2);
			}
			else
			{
				P = new Pen(LineBrush, LineWidth);
			}

			P.LineJoin = LineJoin.Bevel;

			Gr.DrawLine(P, SP, EP);
		}

		// Transparent window style (WS_EX_TRANSPARENT)
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams Params = base.CreateParams;
				Params.ExStyle |= 0x20;
				return Params;
			}
		}

		// Opacity 
		[
		 Description("Set opacity of control. 0 to 255")
		]

		public int Opacity
		{
			get { return this._opacity; }
			set
			{
				this._opacity = value;
				// Refresh repaints at once, so the new background alpha shows immediately instead
				// of on the next paint.
				this.Refresh();
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Opacity is used as the alpha of BackColor, so the default of 0 fills the client area
			// with a fully transparent colour.
			e.Graphics.FillRectangle(
				new SolidBrush(Color.FromArgb(this.Opacity, this.BackColor)),
				this.ClientRectangle);
		}
	}
}
