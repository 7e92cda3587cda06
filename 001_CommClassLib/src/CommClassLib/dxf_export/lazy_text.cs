/*
 * Produces the DXF group codes for one TEXT entity on layer_1. The text, insertion point, height
 * and style are set through setters, and the remaining fields keep the defaults shown.
 * lst_Group_fill rebuilds 19 groups from these fields, and GetGrpCodes turns them into 38
 * alternating code and value lines. Descriptor, dxf_Color, lst_Groups and group come from
 * DXF_entity.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Security.Policy;
using System.Windows.Forms;

namespace CommClassLib.dxf_export
{
    #region Другие примитивы

    class lazy_text : DXF_entity
    {

        private PointF rPoint;
        private PointF AlignPoint;


        private float Thickness = 0f;
        private string Layer = "layer_1";
        private string ObjType = "TEXT";
        private float Height = 3;
        /// <summary>
        /// This default string is written if SetText is never called.
        /// </summary>
        private string Text = "Пассатижи!";
        private float XScale = 1f;
        /// <summary>
        /// This value is written as group 72.
        /// </summary>
        private int AlignHorisontal = 1;
        private int AlignVertical = 1;
        private string StyleName = "Standard";


        public lazy_text()
        {
            lst_Groups = new List<group>();
            rPoint = new PointF();
        }


        public void SetPointF(PointF point)
        {
            rPoint = point;
        }

        public void SetHeight(float height)
        {
            Height = height;
        }

        public void SetText(string txt)
        {
            Text = txt;
        }

        public void SetStyle(string style)
        {
            StyleName = style;
        }



        private void lst_Group_fill()
        {
            var locale = CultureInfo.CurrentCulture;
            // The first character of the culture's currency decimal separator is replaced by '.'
            // in every float written below. For example, with a comma separator, a height of 2,5
            // is written as 2.5.
            char cSep = locale.NumberFormat.CurrencyDecimalSeparator[0];
            // Clearing first means repeated calls to GetGrpCodes rebuild the groups instead of
            // adding to them.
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

            gr.GroupCode = "100";
            gr.GroupValue = "AcDbText";
            lst_Groups.Add(gr);

            gr.GroupCode = " 72";
            gr.GroupValue = AlignHorisontal.ToString();
            lst_Groups.Add(gr);

            gr.GroupCode = "  7";
            gr.GroupValue = StyleName;
            lst_Groups.Add(gr);

            // Groups 39, 40 and 41 carry Thickness, Height and XScale, formatted with the same
            // separator replacement.
            gr.GroupCode = " 39";
            gr.GroupValue = Thickness.ToString().Replace(cSep, '.');
            lst_Groups.Add(gr);

            gr.GroupCode = " 40";
            gr.GroupValue = Height.ToString().Replace(cSep, '.');
            lst_Groups.Add(gr);

            gr.GroupCode = " 41";
            gr.GroupValue = XScale.ToString().Replace(cSep, '.');
            lst_Groups.Add(gr);

            // The point set by SetPointF is written twice, once as groups 10/20/30 and once as
            // groups 11/21/31, with both Z values fixed at 0.
            gr.GroupCode = " 10";
            gr.GroupValue = rPoint.X.ToString().Replace(cSep, '.');
            lst_Groups.Add(gr);

            gr.GroupCode = " 20";
            gr.GroupValue = rPoint.Y.ToString().Replace(cSep, '.');
            lst_Groups.Add(gr);

            gr.GroupCode = " 30";
            gr.GroupValue = "0";
            lst_Groups.Add(gr);

            gr.GroupCode = " 11";
            gr.GroupValue = rPoint.X.ToString().Replace(cSep, '.');
            lst_Groups.Add(gr);

            gr.GroupCode = " 21";
            gr.GroupValue = rPoint.Y.ToString().Replace(cSep, '.');
            lst_Groups.Add(gr);

            gr.GroupCode = " 31";
            gr.GroupValue = "0";
            lst_Groups.Add(gr);

            // The text value goes out exactly as stored, with no escaping or conversion.
            gr.GroupCode = "  1";
            gr.GroupValue = Text;
            lst_Groups.Add(gr);

            gr.GroupCode = "100";
            gr.GroupValue = "AcDbText";
            lst_Groups.Add(gr);
        }


        /// <summary>
        /// Each call rebuilds the groups from the current fields and flattens them in order, code
        /// line first and then value line.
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
