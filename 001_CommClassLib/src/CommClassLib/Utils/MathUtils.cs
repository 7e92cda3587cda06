using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CommClassLib.Utils
{
  /// <summary>
  /// Класс описывает математические константы и функции.
  /// </summary>
    public static class MathUtils
    {
        /// <summary>
        /// Перевод из градусов в радианы
        /// </summary>
        /// <param name="deg">значение в градусах</param>
        /// <returns>значение в радианах</returns>
        public static double Radians(double deg)
        {
            // 180 degrees gives π.
            return deg*(Math.PI / 180);
        }
        /// <summary>
        /// Перевод из радианов в градусы
        /// </summary>
        /// <param name="rad">значение в радианах</param>
        /// <returns>значение в градусах</returns>
        public static double Degrees(double rad)
        {
            return rad*(180 / Math.PI);
        }
        /// <summary>
        /// Гипотенуза между двумя скалярными точками
        /// </summary>
        /// <param name="p1">первая точка</param>
        /// <param name="p2">вторая точка</param>
        /// <returns>растояние</returns>
        public static double GetDistance(PointF p1, PointF p2)
        {
            var d1 = p1.X-p2.X;
            var d2 = p1.Y-p2.Y;
            return Math.Sqrt(d1 * d1 + d2 * d2);
        }
        /// <summary>
        /// Угол в радианах между двумя скалярными точками
        /// </summary>
        /// <param name="p1">первая точка</param>
        /// <param name="p2">вторая точка</param>
        /// <returns>угол</returns>
        public static double GetAngleRad(PointF p1, PointF p2)
        {
            // Direction from p1 to p2, in (-π, π]. p2 straight along +X gives 0, along +Y gives
            // π/2, and equal points give 0.
            var dy = (double)(p2.Y - p1.Y);
            var dx = (double)(p2.X - p1.X);
            return Math.Atan2(dy, dx);
        }
        /// <summary>
        /// Угол в градусах между двумя скалярными точками
        /// </summary>
        /// <param name="p1">первая точка</param>
        /// <param name="p2">вторая точка</param>
        /// <returns>угол</returns>
        public static double GetAngleDeg(PointF p1, PointF p2)
        {
            return Degrees(GetAngleRad(p1, p2));
        }

        #region PointF

        public static float MaxX(IEnumerable<PointF> ps)
        {
            // An empty sequence returns float.MinValue (the most negative float) rather than
            // failing; MinX/MinY likewise return float.MaxValue. NaN coordinates never win the
            // comparison and are skipped.
            var max = float.MinValue;
            foreach (var p in ps)
            {
                if (max<p.X) max = p.X;
            }
            return max;
        }
        public static float MaxY(IEnumerable<PointF> ps)
        {
            var max = float.MinValue;
            foreach (var p in ps)
            {
                if (max < p.Y) max = p.Y;
            }
            return max;
        }

        public static float MinX(IEnumerable<PointF> ps)
        {
            var min = float.MaxValue;
            foreach (var p in ps)
            {
                if (min > p.X) min = p.X;
            }
            return min;
        }
        public static float MinY(IEnumerable<PointF> ps)
        {
            var min = float.MaxValue;
            foreach (var p in ps)
            {
                if (min > p.Y) min = p.Y;
            }
            return min;
        }
        public static PointF[] Rotate(PointF[] p, float a, float x0 = 0, float y0 = 0)
        {
            // The angle is in degrees about (x0, y0). The points are changed in place, so the
            // returned array is the argument itself.
            Matrix matrix = new Matrix();
            matrix.RotateAt(a, new PointF(x0, y0));
            matrix.TransformPoints(p);
            return p;
        }

        #endregion

        #region Rectangle 

        public static RectangleF Rotate(RectangleF r, float a, float x0 = 0, float y0 = 0)
        {
            var ps = new PointF[4]
            {
                new PointF(r.Left, r.Top),
                new PointF(r.Right, r.Top),
                new PointF(r.Right, r.Bottom),
                new PointF(r.Left, r.Bottom)
            };
            Matrix matrix = new Matrix();
            // Unlike the point overload, (x0, y0) here is an offset from the rectangle's centre,
            // not the pivot itself.
            matrix.RotateAt(a, new PointF(r.X + r.Width / 2 + x0, r.Y + r.Height / 2 + y0));
            matrix.TransformPoints(ps);
            // The result is the axis-aligned box around the rotated corners, so it only grows. A
            // 10x10 square rotated 45 degrees gives about 14.14x14.14, and rotating that back does
            // not return 10x10.
            RectangleF res = new RectangleF();
            res.X = MinX(ps);
            res.Y = MinY(ps);
            res.Width = MaxX(ps)-res.X;
            res.Height = MaxY(ps) - res.Y;
            return res;
        }

        #endregion

    }
}
