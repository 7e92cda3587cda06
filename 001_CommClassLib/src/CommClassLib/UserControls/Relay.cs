using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{    
        /// <summary>
        /// Элемент для отображения модели реле.
        /// </summary>
	public class Relay : System.Windows.Forms.UserControl
	{
            /// <summary>
            /// Высота реле по умолчанию 75 пикселей.
            /// </summary>
            public const int RHEIGHT = 75;
            /// <summary>
            /// Ширина реле по умолчанию 75 пикселей.
            /// </summary>
            public const int RWIDTH = 75;
            /// <summary>
            /// Координата начала.
            /// </summary>
            public Point StartPoint;
            /// <summary>
            /// Координата конца.
            /// </summary>
            public Point EndPoint;
            /// <summary>
            /// Текущее положение переключателя. true - основное/нормальное, false - переключенное/противоположное.
            /// </summary>
            public bool RelayPosition;
            /// <summary>
            /// Предыдущее положение переключателя. 
            /// </summary>
            public bool RelayPositionOld;
            /// <summary>
            /// Признак выделения элемента в интерфейсе пользователя
            /// </summary>
            public bool IsSelected;
            /// <summary>
            /// Стилевая кисть выделения элемента в интерфейсе пользователя.
            /// </summary>
            public Brush SelectionBrush;
            /// <summary>
            /// Регион реле
            /// </summary>
            private Rectangle RelayArea;
            /// <summary>
            /// Номер привязанной команды
            /// </summary>
            public int NumLinkedCommand;

            /// <summary>
            /// Возвращает и задает ширину реле.
            /// </summary>
            private int _height;
            /// <summary>
            /// Hides Control.Width; the real control size changes through Size. The drawing area
            /// has a 5 px inset on the left and top, 25 px on the right for captions and 5 px at
            /// the bottom. For 75x75 this gives RelayArea (5,5,45,65), StartPoint (5,37) and
            /// EndPoint (50,37).
            /// </summary>
            public int Width
            {
                get { return _width; }
                set
                {
                    _width = value;
                    this.Size = new Size(_width, _height);
                    RelayArea = new Rectangle(5, 5, _width - 30, _height - 10);
                    StartPoint = new Point(RelayArea.X, RelayArea.Height / 2 + RelayArea.Y);
                    EndPoint = new Point(RelayArea.Width + RelayArea.X, StartPoint.Y);
                }
            }

            /// <summary>
            /// Возвращает и задает высоту реле.
            /// </summary>
            private int _width;
            /// <summary>
            /// Same recomputation as Width. Setting Height first uses the old _width, so both sizes
            /// must be set before the area is final.
            /// </summary>
            public int Height
            {
                get { return _height; }
                set
                {
                    _height = value;
                    RelayArea = new Rectangle(5, 5, _width - 30, _height - 10);
                    StartPoint = new Point(RelayArea.X, RelayArea.Height / 2 + RelayArea.Y);
                    EndPoint = new Point(RelayArea.Width + RelayArea.X, StartPoint.Y);
                    this.Size = new Size(_width, _height);
                }
            }
            /// <summary>
            /// Инициализация элемента.
            /// </summary>
            private void RelayInit()
            {
                // RelayInit reads Width and Height, so both must already be set. Location.X is
                // added here but not in the setters; a new control's location is (0,0), so the
                // points agree.
                this.Size = new Size(Width, Height);
                RelayArea = new Rectangle(5, 5, Width - 30, Height - 10);
                RelayPosition = false;                
                // WinForms accepts Color.Transparent as BackColor only after this style is
                // enabled, so the order matters.
                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                this.BackColor = Color.Transparent;
                this.Invalidate();
                this.Update();
                StartPoint = new Point(RelayArea.X + this.Location.X, RelayArea.Height / 2 + RelayArea.Y);
                EndPoint = new Point(RelayArea.Width + RelayArea.X + this.Location.X, StartPoint.Y);
                IsSelected = false;
                SelectionBrush = Brushes.LightSkyBlue;
                //Номер привязанной команды по умолчанию -1, что означает, что к ней прилинкована команда не была.
                NumLinkedCommand = -1;                
            }

            /// <summary>
            /// Текущий цвет выделения подвижного контакта переключателя.
            /// </summary>
            Brush ContactColor = NormalContactColor;
            /// <summary>
            /// Признак видимости текста.
            /// </summary>
            public bool TextVisible = true;
            /// <summary>
            /// Текст отображаемого элемента.
            /// </summary>
            public string Text = "";
            /// <summary>
            /// Отображаемая подпись к контакту 1.
            /// </summary>
            public string EP1_Caption = "1";
            /// <summary>
            /// Цвет реле.
            /// </summary>
            System.Drawing.Color RelColor = System.Drawing.Color.Black;

            /// <summary>
            /// Отображаемая подпись к контакту 2.
            /// </summary>
            public string EP2_Caption = "2";
            /// <summary>
            /// Подпись реле на экране.
            /// </summary>
            public string RelayCaption = "Реле";

		    /// <summary>
		    /// Конструктор.
		    /// </summary>
		    public Relay() 
		    {
                // Height is set before Width, so the first area computed has a _width of 0. The
                // Width setter then recomputes it from both values.
                Height = RHEIGHT;
                Width = RWIDTH;
                RelayInit();
            }

            /// <summary>
            /// Конструктор.
            /// </summary>
            /// <param name="W">Ширина реле.</param>
            /// <param name="H">Высота реле.</param>
            public Relay(int W, int H)
            {
                Height = H;
                Width = W;
                RelayInit();
            }

            /// <summary>
            /// Стилевая кисть контакта нормального замкнутого положения.
            /// </summary>
            private static Brush NormalContactColor = Brushes.CornflowerBlue;
            /// <summary>
            /// Стилевая кисть дефекта положения переключателя.
            /// </summary>
            private static Brush MulfunctionContactColor = Brushes.Tomato;

            /// <summary>
            /// Отрисовка контрола.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);                
                //Создаем перо рисования.
                Pen pen = new Pen(Brushes.Black, 1);
                pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Bevel;
                Graphics g = e.Graphics;

                //Сглаживание, устанавливаем качество прорисовки.
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                //Если элемент выделен, то подсвечиваем его фон.
                DrawRoundRect(g, pen, RelayArea, 7, IsSelected, SelectionBrush);

                // DrawRoundRect fills after stroking, which covers the inner half of the outline.
                // Redrawing the outline without a fill puts it back on top.
                DrawRoundRect(g, pen, RelayArea, 7, false, Brushes.Transparent);

                pen.Brush = Brushes.LightSteelBlue;

                // A 1 px larger halo around the body, using radius 8 so it follows the outer
                // curve.
                DrawRoundRect(g, pen, new Rectangle(RelayArea.X - 1, RelayArea.Y - 1, RelayArea.Width + 2, RelayArea.Height + 2), 8, false, Brushes.Transparent);

                pen.Brush = Brushes.LightSlateGray;
                // Contact points for 75x75 are P1 (5,37), P5 (50,26), P6 (50,49), P7 (28,26) and
                // P8 (39,26).
                pen.Width = 2;

                //Координаты начала контакта.
                Point P1 = new Point(RelayArea.X, RelayArea.Height / 2 + RelayArea.Y);
                //Координаты окончания контакта 1.
                Point P2 = new Point(RelayArea.Width + RelayArea.X, P1.Y);
                //Координаты промежуточной точки контура.
                Point P3 = new Point(RelayArea.X + RelayArea.Width / 3, P1.Y);
                //Координаты промежуточной точки контура.
                Point P4 = new Point(RelayArea.X + 2 * RelayArea.Width / 3, P1.Y);
                //Координаты окончания контакта 2.
                Point P5 = new Point(RelayArea.Width + RelayArea.X, RelayArea.Height / 3 + RelayArea.Y);
                //Координаты окончания контакта 3.
                Point P6 = new Point(RelayArea.Width + RelayArea.X, RelayArea.Height - RelayArea.Height / 3 + RelayArea.Y);
                //Координаты выделения контакта в положении "НЕТ".
                Point P7 = new Point(P6.X - RelayArea.Width / 2, P5.Y);
                //Координаты выделения контакта в положении "ДА".
                Point P8 = new Point(P6.X - RelayArea.Width / 4, P5.Y);

                //Рисуем контакт 3
                g.DrawLine(pen, P6, new Point(P7.X, P6.Y));
                // Contact 3 runs left from P6 and then up to P7, which is the pivot of the moving
                // blade.
                g.DrawLine(pen, new Point(P7.X, P6.Y), new Point(P7.X, P5.Y));
                //Рисуем контакт 2
                g.DrawLine(pen, new Point(P8.X, P5.Y), new Point(P5.X, P5.Y));

                // ContactColor is switched by RelayWrongPosition and applies only to the moving
                // blade.
                pen.Brush = ContactColor;

                //Рисуем подвижный контакт.
                if (RelayPosition == false)
                {
                    // In position false the blade tip is lifted off contact 2. For 75x75, k = 11,
                    // so P8 moves from (39,26) to (36,21). In position true it ends at (39,26),
                    // where contact 2 begins.
                    int k = P8.X - P7.X;
                    P8.X -= k / 3;
                    P8.Y -= k / 2;
                }
                g.DrawLine(pen, P7, P8);

                if (TextVisible == true)
                {
                    pen.Brush = Brushes.Black;
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    g.DrawString(Text, SystemFonts.CaptionFont, pen.Brush,
                        new Point(P1.X + 10, P1.Y - SystemFonts.CaptionFont.Height / 2));
                    g.DrawString(EP1_Caption, SystemFonts.CaptionFont, pen.Brush,
                        new Point(P5.X + 5, P5.Y - SystemFonts.CaptionFont.Height / 2));
                    g.DrawString(EP2_Caption, SystemFonts.CaptionFont, pen.Brush,
                        new Point(P6.X + 5, P6.Y - SystemFonts.CaptionFont.Height / 2));
                    // At 75x75 the caption is drawn at (21,55).
                    g.DrawString(RelayCaption, SystemFonts.CaptionFont, pen.Brush,
                        new Point(RelayArea.Height / 3, RelayArea.Height - 10));
                }

                // Each terminal is a 6x6 circle centred on P1, P5 or P6. It is filled white before
                // stroking so the lines beneath are hidden.
                pen.Width = 1;
                //Рисуем выводы
                g.FillEllipse(Brushes.White,
                   new Rectangle(new Point(P1.X - 3, P1.Y - 3),
                   new Size(6, 6)));
                g.DrawEllipse(pen,
                   new Rectangle(new Point(P1.X - 3, P1.Y - 3),
                   new Size(6, 6)));

                g.FillEllipse(Brushes.White,
                   new Rectangle(new Point(P5.X - 3, P5.Y - 3),
                   new Size(6, 6)));
                g.DrawEllipse(pen,
                   new Rectangle(new Point(P5.X - 3, P5.Y - 3),
                   new Size(6, 6)));

                g.FillEllipse(Brushes.White,
                   new Rectangle(new Point(P6.X - 3, P6.Y - 3),
                   new Size(6, 6)));
                g.DrawEllipse(pen,
                   new Rectangle(new Point(P6.X - 3, P6.Y - 3),
                   new Size(6, 6)));
            }

            /// <summary>
            /// Отрисовка фона контрола.
            /// </summary>
            protected override void OnPaintBackground(PaintEventArgs e)
            {
                base.OnPaintBackground(e);
            }

            /// <summary>
            /// Функция отрисовки скругленных краев.
            /// </summary>
            public void DrawRoundRect(Graphics g, Pen p, Rectangle rect, float radius, bool fill, Brush b)
            {
                System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                // Leaves AntiAlias set on the caller's Graphics after return.
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                path.AddLine(rect.X + radius, rect.Y, rect.X + rect.Width - radius * 2, rect.Y);
                path.AddArc(rect.X + rect.Width - radius * 2, rect.Y, radius * 2, radius * 2, 270, 90);
                path.AddLine(rect.X + rect.Width, rect.Y + radius, rect.X + rect.Width, rect.Y + rect.Height - radius * 2);
                path.AddArc(rect.X + rect.Width - radius * 2, rect.Y + rect.Height - radius * 2, radius * 2, radius * 2, 0, 90);
                path.AddLine(rect.X + rect.Width - radius * 2, rect.Y + rect.Height, rect.X + radius, rect.Y + rect.Height);
                path.AddArc(rect.X, rect.Y + rect.Height - radius * 2, radius * 2, radius * 2, 90, 90);
                path.AddLine(rect.X, rect.Y + rect.Height - radius * 2, rect.X, rect.Y + radius);
                path.AddArc(rect.X, rect.Y, radius * 2, radius * 2, 180, 90);
                path.CloseFigure();
                // The outline is drawn before the fill, so a filled shape loses the inner half of
                // its stroke; OnPaint compensates for this.
                g.DrawPath(p, path);
                if (fill)
                    g.FillPath(b, path);
                path.Dispose();
            }
            /// <summary>
            /// Процедура переключения реле в противоположное состояние.
            /// </summary>
            public void ChangeRelayPosition()
            {             
                // Keeps the state before the switch for callers comparing old and new positions.
                RelayPositionOld = RelayPosition;
                RelayPosition = !RelayPosition;                
                // Only queues a repaint; the new position appears on the next paint cycle.
                this.Invalidate();
            }
            /// <summary>
            /// Процедура переключения реле в состояние val.
            /// </summary>
            public void SetRelayPosition(bool val)
            {             
                RelayPositionOld = RelayPosition;
                RelayPosition = val;
                this.Invalidate();
            }
            /// <summary>
            /// Процедура задания цвета контакта при различных состояних пары NC-C.
            /// </summary>
            /// <param name="p">Положение контакта.</param>
            public void RelayWrongPosition(bool p)
            {
                // true selects the malfunction brush; false restores the normal one.
                if (p) ContactColor = MulfunctionContactColor;
                else ContactColor = NormalContactColor;
                this.Invalidate();
            }

	    }
}
