/*
 * Draws a switch panel: a rounded light-gray body, a borderless RichTextBox at the top, a green
 * and a red lamp below it, and a RoundButton under the lamps. The constructor creates the two
 * child controls and the first layout. OnResize recomputes the body rectangle, text box size, lamp
 * rectangles and button from the new size, and OnPaint draws the body and the lamps from those
 * stored rectangles. The lamps are not controls, only rectangles painted from GreenLedON and
 * RedLedON, while the text box and button are exposed for callers to fill and wire up.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace CommClassLib.UserControls
{
	/// <summary>
	/// Класс контрола "ММ Панель"
	/// </summary>
	public class MMSwitchPanel : UserControl
	{
		// Размер панели
		private Rectangle MMSwitchPanelArea;

		// Вывода светодиодов
		private Rectangle GreenLedArea;
		private Rectangle RedLedArea;

		// Поле вывода текста
		public readonly RichTextBox TextBox;

		// Кнопка
		public readonly RoundButton Button;

		// Значения текущего состояния светодиодов
		public bool GreenLedON;
		/// <summary>
		/// These are plain fields with no repaint, so after changing them the caller has to
		/// Invalidate or Refresh the panel to see the lamps change.
		/// </summary>
		public bool RedLedON;

		// Дефолтные и общие размеры контрола
		private const int DEF_WIDTH = 100;
		private const int DEF_HEIGTH = 120;

		// Поле вывода текста
		private const int TEXTBOX_INDENT = 20;
		private const int TEXTBOX_HEIGTH = 80;
		private const int DEF_TEXTBOX_WIDTH = 60;

		// Светодиоды
		private const int LEDS_TOP_INDENT = 20;
		private const int LEDS_SIDE_INDENT = 40;
		private const int LEDS_BETWEEN_INDENT = 10;
		private const int LEDS_DEF_HEIGHT = 20;
		private const int LEDS_DEF_WIDTH = 30;
		private const int LEDS_BORDER_WIDTH = 2;

		// Кнопка
		private const int BUTTON_TOP_INDENT = 10;
		private const int BUTTON_DEF_SIZE = 80;

		private System.ComponentModel.IContainer components = null;

		// Конструктор
		public MMSwitchPanel()
		{
			// Инициализируем контрол
			InitializeComponent();

			// Задаем умолчание на размер контрола
			this.Width = DEF_WIDTH;
			this.Height = DEF_HEIGTH;

			//Задаем умолчание (оба светодиода погашены)
			GreenLedON = false;
			RedLedON = false;

			// Задаем размеры контрола (красивости ради)
			MMSwitchPanelArea = new Rectangle(5, 5, 
				this.Width - 10,
				this.Height - 10);

			// Вывод текста
			TextBox = new RichTextBox();
			// Initial layout for the 100x120 default: the text box sits at (20,20) and is 60x80;
			// both lamps are 30x20 at y=120 (20+80+20), green at x=40 and red at x=80 (40+30+10);
			// the button is 80x80 at top 150 (120+20+10) and left 10 (50-40).
			TextBox.Top = TEXTBOX_INDENT;
			TextBox.Left = TEXTBOX_INDENT;
			TextBox.Width = DEF_TEXTBOX_WIDTH;
			TextBox.Height = TEXTBOX_HEIGTH;
			TextBox.BorderStyle = BorderStyle.None;
			TextBox.Visible = true;

			this.Controls.Add(TextBox);

			// Зеленый светодиод
			GreenLedArea = new Rectangle(LEDS_SIDE_INDENT,
				TextBox.Top + TextBox.Height + LEDS_TOP_INDENT,
				LEDS_DEF_WIDTH, LEDS_DEF_HEIGHT);

			// Красный светодиод
			RedLedArea = new Rectangle(GreenLedArea.Left + GreenLedArea.Width + LEDS_BETWEEN_INDENT,
				TextBox.Top + TextBox.Height + LEDS_TOP_INDENT,
				LEDS_DEF_WIDTH, LEDS_DEF_HEIGHT);

			// Кнопка
			Button = new RoundButton();
			Button.Width = BUTTON_DEF_SIZE;
			Button.Height = BUTTON_DEF_SIZE;
			Button.Top = GreenLedArea.Top + GreenLedArea.Height + BUTTON_TOP_INDENT;
			Button.Left = (this.Width / 2) - (Button.Width / 2);
			Button.ColorGradient = (LEDS_DEF_WIDTH);
			Button.ColorStepGradient = 2;
			Button.BackColor = Color.DarkGray;
			Button.HoverColor = Color.CornflowerBlue;
			Button.Visible = true;
			this.Controls.Add(Button);
		}

		// Рисование закругленного прямоугольника
		private void DrawRoundRect(Graphics g, Pen p, Rectangle rect, float radius, bool fill, Brush b)
		{  
			// The path runs clockwise from the top edge: each straight edge stops where a quarter
			// arc of diameter 2*radius begins, and the arcs start at 270, 0, 90 and 180 degrees
			// for the top-right, bottom-right, bottom-left and top-left corners. The path is
			// disposed here, while the pen and brush stay with the caller.
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();  
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;  
			gp.AddLine(rect.X + radius, rect.Y, rect.X + rect.Width - (radius * 2), rect.Y);  
			gp.AddArc(rect.X + rect.Width - (radius * 2), rect.Y, radius * 2, radius * 2, 270, 90);  
			gp.AddLine(rect.X + rect.Width, rect.Y + radius, rect.X + rect.Width, rect.Y + rect.Height - (radius * 2));  
			gp.AddArc(rect.X + rect.Width - (radius * 2), rect.Y + rect.Height - (radius * 2), radius * 2, radius * 2, 0, 90);  
			gp.AddLine(rect.X + rect.Width - (radius * 2), rect.Y + rect.Height, rect.X + radius, rect.Y + rect.Height);  
			gp.AddArc(rect.X, rect.Y + rect.Height - (radius * 2), radius * 2, radius * 2, 90, 90);  
			gp.AddLine(rect.X, rect.Y + rect.Height - (radius * 2), rect.X, rect.Y + radius);  
			gp.AddArc(rect.X, rect.Y, radius * 2, radius * 2, 180, 90);  
			gp.CloseFigure();  
			g.DrawPath(p, gp);  
			if (fill) g.FillPath(b, gp);  
			gp.Dispose();
		}

		// Обработка изменений размеров
		// После изменения размеров меняем размеры выводов, поля вывода текста и кнопки
		// Для того, чтобы сохранить внешний вид панели при перетаскивании ее мышью
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			// Задаем размеры контрола (красивости ради)
			MMSwitchPanelArea = new Rectangle(5, 5, 
				this.Width - 10,
				this.Height - 10);

			// OnResize also runs from InitializeComponent and from the constructor's first Width
			// and Height assignments, before TextBox and Button are created, so layout is skipped
			// until both exist.
			if (TextBox != null && Button != null)
			{
				// Worked layout for 100x120: the text box becomes 60 wide and 30 high and keeps
				// its top-left at (20,20); the lamps sit at y=70 (20+30+20), green at x=40 and red
				// at x=55, each 5 wide (50-40-5); the button is 40x40 at top 100 and left 30.
				TextBox.Width = this.Width - LEDS_SIDE_INDENT;
				TextBox.Height = this.Height / 4;

				// Светодиоды
				GreenLedArea = new Rectangle(LEDS_SIDE_INDENT,
					TextBox.Top + TextBox.Height + LEDS_TOP_INDENT,
					this.Width/2 - LEDS_SIDE_INDENT - 5, LEDS_DEF_HEIGHT);
				RedLedArea = new Rectangle((this.Width/2) + 5,
					TextBox.Top + TextBox.Height + LEDS_TOP_INDENT,
					this.Width/2 - LEDS_SIDE_INDENT - 5, LEDS_DEF_HEIGHT);

				// The button size follows only the height, at a third of it, and the button is
				// centred horizontally.
				Button.Width = this.Height / 3;
				Button.Height = this.Height / 3;
				Button.Top = GreenLedArea.Top + GreenLedArea.Height + BUTTON_TOP_INDENT;
				Button.Left = (this.Width / 2) - (Button.Width / 2);

			}
		}

		// Рисуем контрол
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// The black 1 px pen outlines the rounded body; the white 2 px pen frames each lamp.
			Pen PenBorder = new Pen(Brushes.Black, 1);
			Pen PenIndication = new Pen(Brushes.White, 2);

			PenBorder.LineJoin = System.Drawing.Drawing2D.LineJoin.Bevel;

			Graphics Gr = e.Graphics;

			Gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			Gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			Gr.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

			// Рисуем закругленный прямоугольник
			this.DrawRoundRect(Gr, PenBorder, this.MMSwitchPanelArea, 7, true, Brushes.LightGray);

			// Рисуем светодиоды
			if (GreenLedON)
			{
				// Lit lamps use LimeGreen and OrangeRed; an unlit lamp is gray, whichever lamp it
				// is.
				Gr.FillRectangle(Brushes.LimeGreen, this.GreenLedArea);
			}
			else
			{
				Gr.FillRectangle(Brushes.Gray, this.GreenLedArea);			
			}
			// The frame rectangle starts 2 px up and left of the lamp and ends on the lamp's right
			// and bottom edges.
			Gr.DrawRectangle(PenIndication, 
				new Rectangle(this.GreenLedArea.X - 2, this.GreenLedArea.Y - 2,
				this.GreenLedArea.Width + 2, this.GreenLedArea.Height + 2));

			if (RedLedON)
			{
				Gr.FillRectangle(Brushes.OrangeRed, this.RedLedArea);
			}
			else
			{
				Gr.FillRectangle(Brushes.Gray, this.RedLedArea);			
			}
			Gr.DrawRectangle(PenIndication, 
				new Rectangle(this.RedLedArea.X - 2, this.RedLedArea.Y - 2,
				this.RedLedArea.Width + 2, this.RedLedArea.Height + 2));
		}

		protected override void Dispose( bool disposing )
		{
			// The text box and button live in Controls and are released by base.Dispose;
			// components only holds designer-created components.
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MMSwitchPanel));
			this.SuspendLayout();
			// 
			// MMSwitchPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.DoubleBuffered = true;
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "MMSwitchPanel";
			this.Size = new System.Drawing.Size(118, 118);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
