/*
 * Produces the DXF group codes for a 2D lightweight polyline (LWPOLYLINE) on layer_1, using the
 * colour and line type taken from DXF_entity. Points are added one by one or as a whole list, and
 * can then be shifted, with the Y axis optionally flipped, before GetGrpCodes is called.
 * lst_Group_fill writes ten fixed groups followed by X, Y and Z groups for each point. GetGrpCodes
 * turns each group into two lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Numerics;
using System.Security.Policy;

namespace CommClassLib.dxf_export
{
    #region Другие примитивы
    class lazy_polyline : DXF_entity
    {
        private List<PointF> lst_Points;
        /// <summary>
        /// This nested struct and the lst_Groups field below belong to this class, and this class
        /// fills and reads only them.
        /// </summary>
        private struct group
        {
            public string GroupCode;
            public string GroupValue;
        }


        private List<group> lst_Groups;
        private float Thickness = 0;

        private string Layer = "layer_1";
        private string ObjType = "LWPOLYLINE";


        public lazy_polyline()
        {
            lst_Groups = new List<group>();
            lst_Points = new List<PointF>();
        }


        public void AddpointF(PointF point)
        {
            lst_Points.Add(point);
        }

        public void SetLstPoints(List<PointF> lst)
        {
            // The caller's list is kept by reference, so SetShift changes the caller's points in
            // place.
            lst_Points = lst;
        }

        /// <summary>
        /// Функция для перерасчёта координат
        /// </summary>
        /// <param name="pShift"></param>
        public void SetShift(PointF pShift)
        {
            for (int i = 0; i < lst_Points.Count; i++)
            {
                // Each point is moved by the offset. For example, with a shift of (10,5), the
                // point (2,3) becomes (12,8).
                lst_Points[i] = new PointF(pShift.X + lst_Points[i].X, pShift.Y + lst_Points[i].Y);
            }
        }


        public void SetShift(PointF pShift, float height_sub)
        {
            for (int i = 0; i < lst_Points.Count; i++)
            {
                // Y is mirrored within height_sub and then offset. For example, with a shift of
                // (10,5) and height_sub 100, the point (2,30) becomes (12,75).
                lst_Points[i] = new PointF(pShift.X + lst_Points[i].X, pShift.Y + height_sub - lst_Points[i].Y);
            }
        }

        public void SetThickness(float thickness)
        {
            Thickness = thickness;
        }


        private void lst_Group_fill()
        {
            var locale = CultureInfo.CurrentCulture;
            char cSep = locale.NumberFormat.CurrencyDecimalSeparator[0];
            lst_Groups.Clear();
            group gr;
            gr.GroupCode = "  0";
            gr.GroupValue = ObjType;
            lst_Groups.Add(gr);

            gr.GroupCode = "  5";
            gr.GroupValue = Descriptor.ToString();
            lst_Groups.Add(gr);

            gr.GroupCode = "100";
            gr.GroupValue = "AcDbEntity";
            lst_Groups.Add(gr);

            gr.GroupCode = "  8";
            gr.GroupValue = Layer;
            lst_Groups.Add(gr);

            gr.GroupCode = " 62";
            gr.GroupValue = dxf_Color.ToString();
            lst_Groups.Add(gr);

            gr.GroupCode = "  6";
            gr.GroupValue = dxf_LineType;
            lst_Groups.Add(gr);

            gr.GroupCode = "370";
            // The thickness is multiplied by 100 and truncated to an int, so 0.5 is written as 50.
            gr.GroupValue = ((int)(Thickness * 100)).ToString();
            lst_Groups.Add(gr);

            gr.GroupCode = "100";
            gr.GroupValue = "AcDbPolyline";
            lst_Groups.Add(gr);

            gr.GroupCode = " 90";
            // The vertex count is written before the vertices, so it must match the number of
            // point groups that follow.
            gr.GroupValue = lst_Points.Count.ToString();
            lst_Groups.Add(gr);


            gr.GroupCode = " 70";
            // A value of 0 here sets no flags.
            gr.GroupValue = "0";
            lst_Groups.Add(gr);

            // Each point adds three groups, with Z always 0. For example, four points give 10 + 12
            // = 22 groups, which become 44 lines.
            for (int i = 0; i < lst_Points.Count; i++)
            {
                gr.GroupCode = " 10";
                gr.GroupValue = lst_Points[i].X.ToString().Replace(cSep, '.');
                lst_Groups.Add(gr);

                gr.GroupCode = " 20";
                gr.GroupValue = lst_Points[i].Y.ToString().Replace(cSep, '.');
                lst_Groups.Add(gr);

                gr.GroupCode = " 30";
                gr.GroupValue = "0";
                lst_Groups.Add(gr);
            }



        }

        /// <summary>
        /// lst_Group_fill is called every time, so the output always reflects the current points,
        /// shift and thickness.
        /// </summary>
        public override List<string> GetGrpCodes()
        {
            List<string> lst_gr = new List<string>();

            lst_Group_fill();
            for (int i = 0; i < lst_Groups.Count; i++)
            {
                lst_gr.Add(lst_Groups[i].GroupCode);
                lst_gr.Add(lst_Groups[i].GroupValue);
            }
            return lst_gr;
        }


    }
    #endregion


}
