/*
 * Static helpers for WinForms display. They turn a byte into a bit string, list a structure's
 * public fields as ListView rows, build colour palettes, add rounded rectangles, triangles, wedges
 * and arcs to GDI+ paths, and fit or cut text to a box by measuring it. In the path helpers,
 * smooth sets how round a shape is and the Direction8 flags pick which corners or edges are
 * rounded. AddShape chooses among the shape helpers, and the Fill and Draw methods build a path
 * and paint it. The text helpers change the font size or the string one step at a time and measure
 * again after each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Drawing;
using CommClassLib.Utils;


namespace CommClassLib.Utils
{
    public static class ViewUtils
    {
        /// <summary>
        /// получить двоичное представление сообщения
        /// </summary>
        /// <param name="_nul_str"></param>
        /// <param name="_one_string"></param>
        /// <param name="_num"></param>
        /// <returns></returns>
        public static string GetBitStringFromNum(string _nul_str, string _one_string, byte _num)
        {
            string tmp = "";
            for (int i = 0; i < 8; i++)
            {
                if (((_num >> i) & 1) != 0)
                    tmp += _one_string;
                else
                    tmp += _nul_str;
            }
            return tmp;
        }

        /// <summary>
        /// получить массив субитемов для listview со значениями структуры
        /// </summary>
        /// <param name="_struct"></param>
        /// <param name="_type"></param>
        /// <returns></returns>
        public static ListViewItem[] GetStructMembersWithValues(Object _struct, System.Type _type)
        {
            List<ListViewItem> items = new List<ListViewItem>();
            ListViewItem[] it;

            FieldInfo[] fi = _type.GetFields();

            foreach (FieldInfo field in fi)
            {
                if (field.FieldType.IsArray)
                {
                    // An array field gives one row per element, named like "data[0]"; a null array
                    // gives a single row with "null".
                    System.Array arr = field.GetValue(_struct) as System.Array;
                    if (arr != null)
                        for (int ar = 0; ar < arr.Length; ar++)
                        {
                            ListViewItem lvi = new ListViewItem();
                            lvi.Text = field.Name + "[" + ar.ToString() + "]";

                            string val = arr.GetValue(ar).ToString();
                            lvi.SubItems.Add(val);

                            items.Add(lvi);
                        }
                    else
                    {
                        ListViewItem lvi = new ListViewItem();
                        lvi.Text = field.Name;
                        string val = "null";
                        lvi.SubItems.Add(val);

                        items.Add(lvi);
                    }
                }
                else
                {
                    // An sCP56 field is shown as a date and time when
                    // CommonUtils.TryParseTimeFromCP56 succeeds, otherwise through the struct's
                    // own ToString.
                    if (field.FieldType == typeof(sCP56))
                    {
                        ListViewItem lvi = new ListViewItem();
                        lvi.Text = field.Name;

                        sCP56 cp = (sCP56)field.GetValue(_struct);

                        DateTime dt = new DateTime();
                        if (CommonUtils.TryParseTimeFromCP56(cp, ref dt))
                            lvi.SubItems.Add(dt.ToString());
                        else
                            lvi.SubItems.Add(cp.ToString());

                        items.Add(lvi);
                    }
                    else
                    {
                        ListViewItem lvi = new ListViewItem();

                        lvi.Text = field.Name;

                        // A null value shows as an empty string.
                        string val = field.GetValue(_struct)?.ToString() ?? "";

                        lvi.SubItems.Add(val);
                        items.Add(lvi);
                    }
                }
            }   // foreach (FieldInfo field in fi)

            int len = items.Count;

            it = new ListViewItem[len];

            items.CopyTo(it);

            return it;
        }

        public static void ListViewDeleteSelected(ListView _lv)
        {
            ListView.SelectedListViewItemCollection col = _lv.SelectedItems;

            foreach (ListViewItem item in col)
            {
                item.Remove();
            }
        }

        /// <summary>
        /// получение массива цветов
        /// </summary>
        /// <param name="_length"></param>
        /// <returns></returns>
        public static KnownColor[] GetColorsArr(int _length)
        {
            KnownColor[] tmp = new KnownColor[_length];

            int glob_cnt = 0;

            if (_length >= 16)
            {
                for (int size = 0; size < _length / 16; size++)
                {
                    tmp[glob_cnt] = KnownColor.Blue;
                    tmp[glob_cnt + 1] = KnownColor.Brown;
                    tmp[glob_cnt + 2] = KnownColor.Tomato;
                    tmp[glob_cnt + 3] = KnownColor.Chartreuse;
                    tmp[glob_cnt + 4] = KnownColor.Crimson;
                    tmp[glob_cnt + 5] = KnownColor.SeaGreen;
                    tmp[glob_cnt + 6] = KnownColor.DarkGoldenrod;
                    tmp[glob_cnt + 7] = KnownColor.DarkGreen;
                    tmp[glob_cnt + 8] = KnownColor.Fuchsia;
                    tmp[glob_cnt + 9] = KnownColor.Navy;
                    tmp[glob_cnt + 10] = KnownColor.Red;
                    tmp[glob_cnt + 11] = KnownColor.LimeGreen;
                    tmp[glob_cnt + 12] = KnownColor.Magenta;
                    tmp[glob_cnt + 13] = KnownColor.PaleVioletRed;
                    tmp[glob_cnt + 14] = KnownColor.RoyalBlue;
                    tmp[glob_cnt + 15] = KnownColor.Purple;
                    glob_cnt += 16;
                }
            }

            if (_length % 16 > 0)
            {
                // Walks the KnownColor enum in numeric order; the break stops once _length entries
                // are filled.
                for (KnownColor i = KnownColor.Blue; i <= KnownColor.YellowGreen; i++)
                {
                    if (glob_cnt >= _length)
                        break;

                    tmp[glob_cnt++] = i;
                }
            }

            return tmp;
        }

        // Paths
        public static void AddShape(GraphicsPath path, Shapes shape, RectangleF rect, float smooth = 0.0f, Direction8 corners = Direction8.All)
        {
            switch (shape)
            {
                case Shapes.Rectangle: AddRoundedRectangle(path, rect, smooth, corners); break;
                case Shapes.Semicircle: AddSemicircle(path, rect, smooth, corners); break;
                case Shapes.Triangle: AddTriangle(path, rect, smooth, corners); break;
            }
        }

        /// <summary>
        /// smooth 0 adds a plain rectangle and smooth 1 or more adds an ellipse filling rect;
        /// values in between give each corner flagged in corners a quarter arc.
        /// </summary>
        public static void AddRoundedRectangle(GraphicsPath path, RectangleF rect, float smooth = 0.0f, Direction8 corners = Direction8.All)
        {
            if (smooth == 0.0f)
                path.AddRectangle(rect);
            else
                if (smooth >= 1.0f)
                    path.AddEllipse(rect);
            else
            {
                // The corner radius grows with the square root of twice the width plus twice the
                // height. For example, 100 by 50 with smooth 0.5 gives sqrt(300) * 0.5 ≈ 8.66, so
                // each corner uses a square arc box of side 17.32.
                float d = (float)Math.Sqrt(rect.Width * 2.0f + rect.Height * 2.0f) * smooth;
                float d2 = d * 2;
                SizeF size = new SizeF(d2, d2);
                RectangleF arc = new RectangleF(rect.Location, size);

                // Corners are added top left, top right, bottom right, bottom left, with the arc
                // box moved each time; GDI+ joins each segment to the previous one, which draws
                // the straight sides.
                if ((corners & Direction8.TopLeft) == Direction8.TopLeft)
                    path.AddArc(arc, 180, 90);
                else
                {
                    // An unrounded corner becomes two lines along the arc box edges that meet at
                    // the corner of rect, so the outline still passes through that box.
                    PointF p1 = new PointF(arc.Left, arc.Bottom);
                    PointF p2 = new PointF(arc.Left, arc.Top);
                    PointF p3 = new PointF(arc.Right, arc.Top);
                    path.AddLines(new PointF[] { p1, p2, p3 });
                }

                arc.X = rect.Right - d2;
                if ((corners & Direction8.TopRight) == Direction8.TopRight)
                    path.AddArc(arc, 270, 90);
                else
                {
                    PointF p1 = new PointF(arc.Right, arc.Bottom);
                    PointF p2 = new PointF(arc.Right, arc.Top);
                    PointF p3 = new PointF(arc.Left, arc.Top);
                    path.AddLines(new PointF[] { p1, p2, p3 });
                }

                arc.Y = rect.Bottom - d2;
                if ((corners & Direction8.BottomRight) == Direction8.BottomRight)
                    path.AddArc(arc, 0, 90);
                else
                {
                    PointF p1 = new PointF(arc.Right, arc.Top);
                    PointF p2 = new PointF(arc.Right, arc.Bottom);
                    PointF p3 = new PointF(arc.Left, arc.Bottom);
                    path.AddLines(new PointF[] { p1, p2, p3 });
                }

                arc.X = rect.Left;
                if ((corners & Direction8.BottomLeft) == Direction8.BottomLeft)
                    path.AddArc(arc, 90, 90);
                else
                {
                    PointF p1 = new PointF(arc.Left, arc.Top);
                    PointF p2 = new PointF(arc.Left, arc.Bottom);
                    PointF p3 = new PointF(arc.Right, arc.Bottom);
                    path.AddLines(new PointF[] { p1, p2, p3 });
                }
            }
            // CloseFigure joins the last corner to the first, which closes the left side.
            path.CloseFigure();
        }

        public static void FillRoundedRectangle(Graphics g, Brush brush, RectangleF rect, float smooth = 0.0f, Direction8 corners = Direction8.All)
        {
            // Builds a fresh path on each call, so nothing is kept between paints.
            GraphicsPath path = new GraphicsPath();
            AddRoundedRectangle(path, rect, smooth, corners);
            g.FillPath(brush, path);
        }

        public static void DrawRoundedRectangle(Graphics g, Pen pen, RectangleF rect, float smooth = 0.0f, Direction8 corners = Direction8.All)
        {
            GraphicsPath path = new GraphicsPath();
            AddRoundedRectangle(path, rect, smooth, corners);
            g.DrawPath(pen, path);
        }

        public static void AddTriangle(GraphicsPath path, RectangleF rect, float smooth = 0.0f, Direction8 corners = Direction8.All)
        {
            // The triangle is isosceles within rect: its apex is at the top centre and its base
            // runs along the bottom.
            PointF[] p = new PointF[3];
            // normal
            p[0] = new PointF(rect.Left, rect.Bottom);
            p[1] = new PointF(rect.Left + rect.Width / 2, rect.Top);
            p[2] = new PointF(rect.Right, rect.Bottom);

            float tmp = (float)MathUtils.GetDistance(p[2], p[0]);
            float radius = 0f;
            if (smooth > 0.0f)
                radius = tmp / 2 / smooth;

            // Edges go bottom left to apex, apex to bottom right, and back along the base; the
            // Left, Right and Bottom flags choose a bowed arc from AddArc or a straight line for
            // each.
            if ((corners & Direction8.Left) == Direction8.Left)
                AddArc(path, p[0], p[1], smooth);
            else
                path.AddLine(p[0], p[1]);

            if ((corners & Direction8.Right) == Direction8.Right)
                AddArc(path, p[1], p[2], smooth);
            else
                path.AddLine(p[1], p[2]);

            if ((corners & Direction8.Bottom) == Direction8.Bottom)
                AddArc(path, p[2], p[0], smooth);
            else
                path.AddLine(p[2], p[0]);

            path.CloseFigure();
        }

        public static void AddSemicircle(GraphicsPath path, RectangleF rect, float smooth = 0.0f, Direction8 corners = Direction8.All)
        {
            float start_ang = 0;
            // smooth is the fraction of the full ellipse, so 0.5 sweeps 180 degrees from angle 0
            // and 1 draws the whole ellipse.
            float sweep_ang = 360 * smooth;

            path.StartFigure();
            path.AddArc(rect, start_ang, sweep_ang);

            if (sweep_ang < 360)
            {
                float a, b;
                a = rect.Width / 2;
                b = rect.Height / 2;

                float first_arg_rad = (float)MathUtils.Radians(start_ang), last_arg_rad = (float)MathUtils.Radians(sweep_ang);

                PointF[] points = new PointF[3];

                points[1].X = rect.X + rect.Width / 2; points[1].Y = rect.Y + rect.Height / 2;
                points[0].X = points[1].X + a * (float)Math.Cos(first_arg_rad); points[0].Y = points[1].Y + b * (float)Math.Sin(first_arg_rad);
                points[2].X = points[1].X + a * (float)Math.Cos(last_arg_rad); points[2].Y = points[1].Y + b * (float)Math.Sin(last_arg_rad);

                // A zero-length line at the centre links the arc end to the centre, and
                // CloseFigure then returns to the arc start, which gives a wedge.
                path.AddLine(points[1], points[1]);
            }

            path.CloseFigure();
        }

        /// <summary>
        /// arc between two points, that have center points
        /// </summary>
        /// <param name="path"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="smooth"></param>
        public static void AddArc(GraphicsPath path, PointF p1, PointF p2, float smooth)
        {
            // radius is half the chord divided by smooth, so a smooth in (0, 1] gives radius at
            // least d/2 and draws an arc; 0 or above 1 falls through to a straight line for
            // distinct points.
            float d, radius = 0.0f;
            d = (float)MathUtils.GetDistance(p1, p2);
            if (smooth > 0.0f)
                radius = d / 2 / smooth;

            if (2 * radius >= d)
            {
                // tmp is the distance from the chord midpoint to the circle centre, measured along
                // the perpendicular to the chord. Example: p1 (0,0), p2 (10,0) and smooth 0.5 give
                // d 10, radius 10, tmp ≈ 8.66 and centre (5, 8.66); smooth 1 puts the centre on
                // the midpoint, giving a half circle.
                float tmp = (float)Math.Sqrt(radius * radius - d / 2 * (d / 2));
                PointF pp = new PointF();
                pp.X = (p1.X + p2.X) / 2 - tmp * (p2.Y - p1.Y) / d;
                pp.Y = (p1.Y + p2.Y) / 2 + tmp * (p2.X - p1.X) / d;
                // arc - from pp, to pp
                float angle1 = (float)MathUtils.GetAngleDeg(pp, p1);
                float angle2 = (float)MathUtils.GetAngleDeg(pp, p2);

                RectangleF rect = new RectangleF(pp.X - radius, pp.Y - radius, radius * 2, radius * 2);
                path.AddArc(rect, angle1, angle2 - angle1);
            }
            else
                path.AddLine(p1, p2);
        }

        public static float GetOptimalFontSize(Font font, Graphics g, String str, float maxw, float maxh, StringFormat format = null)
        {
            // Empty text or a bound of zero or less returns the input size unchanged.
            if (str.Length > 0 && maxw > 0 && maxh > 0)
            {
                float size = font.Size;
                FontFamily fFamily = font.FontFamily;
                // A width of 0 means MeasureString applies no wrapping width.
                SizeF sz = g.MeasureString(str, font, 0, format);
                // First grows in steps of 0.1 while both dimensions still fit, then shrinks in
                // steps of 0.1 until both fit or the size would drop to 0 or below. The result is
                // the size of the last font created. New fonts take only the family of the input,
                // so its style is not used in the measurements.
                while (maxw > sz.Width && maxh > sz.Height)
                {
                    size += 0.1f;
                    font = new Font(fFamily, size);
                    sz = g.MeasureString(str, font, 0, format);
                }
                while ((maxw < sz.Width || maxh < sz.Height) && size - 0.1f > 0)
                {
                    size -= 0.1f;
                    font = new Font(fFamily, size);
                    sz = g.MeasureString(str, font, 0, format);
                }
            }

            return font.Size;
        }

        public static string SliceStringToWidth(Font font, Graphics g, String str, float maxw, StringFormat format = null)
        {
            var size = g.MeasureString(str, font, 0, format);

            // Drops one trailing character per measurement until the text fits maxw; if nothing
            // fits, the empty string is returned.
            while (str.Length > 0 && maxw < size.Width)
            {
                str = str.Substring(0, str.Length - 1);
                size = g.MeasureString(str, font, 0, format);
            }

            return str;
        }

        public static String SliceAndDotString(Font font, Graphics g, String str1, float maxw, StringFormat format = null)
        {
            String str = SliceStringToWidth(font, g, str1, maxw, format);
            {
                if (str.Length > 0)
                {
                    // Only a shortened string gets dots: its last three characters become "...",
                    // so "abcdef" cut from "abcdefgh" becomes "abc...". A cut of three or fewer
                    // characters becomes just "...", and an empty cut stays empty.
                    if (str.Length < str1.Length)
                    {
                        if (str.Length > 3)
                        {
                            str = str.Substring(0, str.Length - 3) + "...";
                        }
                        else
                        {
                            str = "...";
                        }
                    }
                }
            }
            return str;
        }
    }
}
