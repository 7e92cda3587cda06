/*
 * Produces the DXF group codes for a block reference (INSERT) placed at one point on layer_1.
 * lst_Group_fill rebuilds the list of code/value groups from the current fields, and GetGrpCodes
 * flattens that list into alternating lines, code first and value second. Descriptor, lst_Groups
 * and group come from DXF_entity.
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
    class lazy_insert : DXF_entity
    {
        private PointF rPoint;
        private int Thickness = 0;

        private string Layer = "layer_1";
        private string ObjType = "INSERT";

        /// <summary>
        /// This is the block name written when SetBlockName is never called.
        /// </summary>
        private string BlkName = "CLEMMA";




        public lazy_insert()
        {
            lst_Groups = new List<group>();

        }


        public void SetPointF(PointF point)
        {
            rPoint = point;
        }

        public void SetBlockName(String blkname)
        {
            BlkName = blkname;
        }




        private void lst_Group_fill()
        {
            var locale = CultureInfo.CurrentCulture;
            // Numbers are formatted with the current culture, and the first character of its
            // currency decimal separator is then replaced by '.'. For example, with a comma
            // separator, 12,5 becomes 12.5.
            char cSep = locale.NumberFormat.CurrencyDecimalSeparator[0];

            // Clearing first lets GetGrpCodes be called repeatedly without duplicating groups.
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

            gr.GroupCode = "  6";
            gr.GroupValue = "ByBlock";
            lst_Groups.Add(gr);

            gr.GroupCode = "100";
            gr.GroupValue = "AcDbBlockReference";
            lst_Groups.Add(gr);

            gr.GroupCode = "  2";
            gr.GroupValue = BlkName;
            lst_Groups.Add(gr);

            gr.GroupCode = " 10";
            gr.GroupValue = rPoint.X.ToString().Replace(cSep, '.');
            lst_Groups.Add(gr);

            gr.GroupCode = " 20";
            gr.GroupValue = (rPoint.Y).ToString().Replace(cSep, '.');
            lst_Groups.Add(gr);

            // Z is always written as 0, so the reference is placed on the XY plane.
            gr.GroupCode = " 30";
            gr.GroupValue = "0";
            lst_Groups.Add(gr);

        }

        /// <summary>
        /// The ten groups become 20 strings, since each group adds its code line and then its value
        /// line.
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
