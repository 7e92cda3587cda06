/*
 * Turns schematic symbols into DXF entities. DXF_ElementaryComponent holds a symbol's block name,
 * size, entry and exit points and extra labels, and it produces lazy_insert and lazy_text entities
 * offset by a position the caller gives. The overloads that take height_subbox flip the vertical
 * axis, placing Y at pos.Y + height_subbox − Location.Y; the others add coordinates unchanged.
 * DXF_entity is an abstract base that holds a group list, colour, linetype and descriptor, and its
 * subclasses supply group codes through GetGrpCodes.
 */
using System.Collections.Generic;
using System.Drawing;

namespace CommClassLib.dxf_export
{
    #region Classes
    /// <summary>
    /// Элементарные блоки
    /// </summary>
    class DXF_ElementaryComponent
    {
        //parameters description
        //All element's sizes to saved on master sheet and then we'll use them to draw our elements at every sheet
        private const float WIDTH_CLEMMA = 2.4301f;
        /// <summary>
        /// Sizes per symbol type in drawing units; the type-name constructor picks the pair that
        /// matches TypeComp.
        /// </summary>
        private const float HEIGHT_CLEMMA = 2.4301f;
        private const float WIDTH_CMDPORT = 12.0f;
        private const float HEIGHT_CMDPORT = 7.0f;
        private const float WIDTH_KEY = 16f;
        private const float HEIGHT_KEY = 8.6153f;
        private const float WIDTH_RELAYCOIL = 10.0f;
        private const float HEIGHT_RELAYCOIL = 12.0f;
        private const float WIDTH_RELAYCONTACT = 12.0f;
        private const float HEIGHT_RELAYCONTACT = 4.0f;
        private const float WIDTH_SPACE = 12.0f;
        private const float HEIGHT_SPACE = 12.0f;
        //Description fields
        /// <summary>
        /// Точка входа указчтеля 
        /// </summary>
        private PointF InPoint;
        /// <summary>
        /// Точка выхода указчтеля 
        /// </summary>
        private PointF OutPoint;
        /// <summary>
        /// Пропорция между входа указчтеля и высоты эл. блока
        /// </summary>
        private float YProportion;
        /// <summary>
        /// Прямоугольник отрисовки
        /// </summary>
        private Rectangle DrawRect;
        /// <summary>
        /// Точка вывода текста относительно Location 
        /// </summary>
        public PointF TxtPoint;

        /// <summary>
        /// Название указывающей переменной для объекта
        /// </summary>
        public string Designator;
        /// <summary>
        /// Расположение 
        /// </summary>
        public PointF Location;
        /// <summary>
        /// Ширина 
        /// </summary>
        public float Width;
        /// <summary>
        /// Высота 
        /// </summary>
        public float Height;
        /// <summary>
        /// Отступ текста по вертикали
        /// </summary>
        public const float VSPACETEXT = 1.0f;
        /// <summary>
        /// Отступ текста по горизонтали
        /// </summary>
        public const float HSPACETEXT = 0.0f;
        /// <summary>
        /// Тип компонента
        /// </summary>
        public string TypeComp;

        /// <summary>
        /// Parallel lists with one entry per extra label: offset from Location, text, colour and
        /// text height. Only AddTextDop adds to them, which keeps their lengths equal.
        /// </summary>
        private List<PointF> lstTextPoints;
        private List<string> lstTexts;
        private List<int> lstClrs;
        private List<float> lstHeights;

        /// <summary>
        /// Получить лёгкую сущность
        /// </summary>
        /// <returns></returns>
        public lazy_insert GetEntity()
        {
            // Inserts the block named TypeComp at Location with no offset.
            lazy_insert ins = new lazy_insert();
            ins.SetPointF(this.Location);
            ins.SetBlockName(this.TypeComp);
            return ins;
        }

        /// <summary>
        /// Получить лёгкую сущность
        /// </summary>
        /// <returns></returns>
        public lazy_insert GetEntity(PointF pos)
        {
            lazy_insert ins = new lazy_insert();
            ins.SetPointF(new PointF(Location.X + pos.X, Location.Y + pos.Y));
            ins.SetBlockName(this.TypeComp);
            return ins;
        }

        /// <summary>
        /// Получить лёгкую сущность
        /// </summary>
        /// <returns></returns>
        public lazy_insert GetEntity(PointF pos, float height_subbox)
        {
            // Example: Location (5, 20), pos (100, 0) and height_subbox 50 give (105, 30), because
            // Location.Y is subtracted from pos.Y + height_subbox.
            lazy_insert ins = new lazy_insert();
            ins.SetPointF(new PointF(Location.X + pos.X, pos.Y + height_subbox - Location.Y));
            ins.SetBlockName(this.TypeComp);
            return ins;
        }

        /// <summary>
        /// Получить лёгкую сущность с текстом
        /// </summary>
        /// <returns></returns>
        public lazy_text GetTextEntity()
        {
            lazy_text txt = new lazy_text();
            txt.SetPointF(this.Location);
            txt.SetText(this.Designator);
            return txt;
        }

        /// <summary>
        /// Получить лёгкую сущность с текстом
        /// </summary>
        /// <returns></returns>
        public lazy_text GetTextEntity(PointF pos)
        {
            lazy_text txt = new lazy_text();
            // The text anchor is the symbol's centre, shifted by VSPACETEXT in +Y.
            PointF pos_txt = new PointF(Location.X + pos.X + Width / 2 + 0.0f, Location.Y + pos.Y + Height / 2 + VSPACETEXT);
            txt.SetPointF(pos_txt);
            txt.SetText(this.Designator);
            return txt;
        }

        /// <summary>
        /// Получить лёгкую сущность с текстом
        /// </summary>
        /// <returns></returns>
        public lazy_text GetTextEntity(PointF pos, float height_subbox)
        {
            lazy_text txt = new lazy_text();
            // Uses the same flip as GetEntity. With Location.Y 20, Height 8, pos.Y 0 and
            // height_subbox 50, the text Y is 50 − (20 − 4 − 1) = 35, and X is the horizontal
            // centre. Colour 250, height 3 and style KTEXTSTYLE are fixed here.
            PointF pos_txt = new PointF(Location.X + pos.X + Width / 2 + 0.0f, pos.Y + height_subbox - (Location.Y - Height / 2 - VSPACETEXT));
            txt.SetPointF(pos_txt);
            txt.SetText(this.Designator);
            txt.SetColor(250);
            txt.SetHeight(3.0f);
            txt.SetStyle("KTEXTSTYLE");
            return txt;
        }

        public List<lazy_text> GetTextDops(PointF pos, float height_subbox)
        {
            List<lazy_text> lst_ret = new List<lazy_text>();
            for(int i=0; i< this.lstTexts.Count; i++)
            {
                lazy_text txt = new lazy_text();
                // Each label offset is relative to Location and flipped like GetEntity, so a
                // larger offset Y gives a larger output Y.
                PointF pos_txt = new PointF(Location.X + pos.X + lstTextPoints[i].X, pos.Y + height_subbox - (Location.Y - lstTextPoints[i].Y));
                txt.SetPointF(pos_txt);
                txt.SetText(this.lstTexts[i]);
                txt.SetColor(lstClrs[i]);
                txt.SetHeight(lstHeights[i]);
                txt.SetStyle("KTEXTSTYLE");
                lst_ret.Add(txt);
            }
            return lst_ret;
        }

        public void AddTextDop(string text, PointF point, int color, float height)
        {
            lstTexts.Add(text);
            lstTextPoints.Add(point);
            lstClrs.Add(color);
            lstHeights.Add(height);
        }

        /// <summary>
        /// Установить точку вывода текста ссылочного обозначения
        /// </summary>
        /// <param name="VertSpace"></param>
        public void SetTxtPoint_Top(float VertSpace)
        {
            // Top centre of the symbol, with VertSpace subtracted from Y.
            TxtPoint = new PointF(Location.X + Width/2, Location.Y - VertSpace);
        }

        /// <summary>
        /// Установить точку вывода текста ссылочного обозначения
        /// </summary>
        /// <param name="VertSpace"></param>
        public void SetTxtPoint_Left(int hor_space)
        {
            // Placed hor_space past the right edge (Location.X + Width), at half height.
            TxtPoint = new PointF(Location.X + Width + hor_space, Location.Y + Height/2);
        }

        protected int DEF_WIDTH = 50;
        protected int DEF_HEIGHT = 50;

        /// <summary>
        /// Конструктор для сущности
        /// </summary>
        /// <param name="type_comp"></param>
        /// <param name="size"></param>
        /// <param name="yprop"></param>
        public DXF_ElementaryComponent(string type_comp, SizeF size, float yprop)
        {
            //set props
            this.TypeComp = type_comp;
            // Width and Height must be set before SetPoints, because CalcPoints reads them. A
            // subclass override of CalcPoints runs here, before that subclass's own constructor
            // body.
            this.Width = size.Width;
            this.Height = size.Height;
            //set in and out points
            SetPoints(yprop);
            lstClrs = new List<int>();
            lstTextPoints = new List<PointF>();
            lstTexts = new List<string>();
            lstHeights = new List<float>();
        }

        /// <summary>
        /// Sizes and points are set only for the five type names below. Any other name leaves
        /// Width, Height and both points at zero, and GetEntity still uses it as the block name.
        /// </summary>
        public DXF_ElementaryComponent(string type_comp)
        {
            lstClrs = new List<int>();
            lstTextPoints = new List<PointF>();
            lstTexts = new List<string>();
            lstHeights = new List<float>();
            this.TypeComp = type_comp;

            if (TypeComp == "RELAYCONTACT")
            {
                Width = WIDTH_RELAYCONTACT;
                Height = HEIGHT_RELAYCONTACT;
                SetPoints(0);
            }
            else if (TypeComp == "CLEMMA")
            {
                Width = WIDTH_CLEMMA;
                Height = HEIGHT_CLEMMA;
                SetPoints(0);
            }
            else if (TypeComp == "KEY")
            {
                Width = WIDTH_KEY;
                Height = HEIGHT_KEY;
                SetPoints(0);

                // KEY gets four fixed labels in colour 250 at height 2.5, with offsets relative to
                // Location.
                AddTextDop("1", new PointF(-0.333f, -3.0f), 250, 2.5f);
                AddTextDop("2", new PointF(WIDTH_KEY, -3.0f), 250, 2.5f);
                AddTextDop("0", new PointF(5.7219f, 1.7551f), 250, 2.5f);
                AddTextDop("1", new PointF(9.3502f, 1.8379f), 250, 2.5f);
            }
            else if (TypeComp == "RELAY_COIL")
            {
                Width = WIDTH_RELAYCOIL;
                Height = HEIGHT_RELAYCOIL;
                SetPoints(0);
                AddTextDop("A", new PointF(0, -3.75f), 250, 2.5f);
                AddTextDop("B", new PointF(WIDTH_RELAYCOIL, -3.75f), 250, 2.5f);
            }
            else if (TypeComp == "CMDPORT")
            {
                Width = WIDTH_CMDPORT;
                Height = HEIGHT_CMDPORT;
                SetPoints(0);
                // CMDPORT labels use colour 1; HEIGHT_CMDPORT / 7 puts them at offset Y 1.
                AddTextDop("1", new PointF(1.6667f, HEIGHT_CMDPORT/7), 1, 2.5f);
                AddTextDop("2", new PointF(WIDTH_RELAYCOIL, HEIGHT_CMDPORT / 7), 1, 2.5f);
            }
        }

        /// <summary>
        /// Получить пропорцию
        /// </summary>
        /// <returns></returns>
        public float GetYprop()
        {
            return YProportion;
        }

        /// <summary>
        /// Установить положение указчтеля
        /// </summary>
        /// <param name="in_point"></param>
        public void SetLocationFromInPoint(PointF in_point)
        {
            // Moves the symbol so its entry point lands on in_point. Only Y is adjusted, which
            // relies on InPoint.X being 0 as the base CalcPoints sets it.
            this.Location = new PointF(in_point.X, in_point.Y - this.InPoint.Y); 
        }

        /// <summary>
        /// Высота прямоугольника и пропорции
        /// </summary>
        /// <param name="yproportion"></param>
        public void SetPoints(float yproportion)
        {
            // Stores the fraction of Height at which wires enter and leave, then recomputes the
            // points.
            YProportion = yproportion;
            CalcPoints();
        }

        /// <summary>
        /// Пересчитать точки
        /// </summary>
        public virtual void CalcPoints()
        {
            // The entry Y is truncated to a whole number: Height 8.6153 with 0.5 gives 4.30,
            // stored as 4. The exit point sits on the right edge at the same Y.
            InPoint = new PointF(0, ((int)((float)Height * YProportion) ));
            OutPoint = new PointF(Width, InPoint.Y);
        }

        /// <summary>
        /// Converts a point relative to Location into drawing coordinates.
        /// </summary>
        private PointF PointRecalc(PointF p)
        {
            return new PointF(p.X + Location.X, p.Y + Location.Y);
        }

        /// <summary>
        /// Получить точку входа указчтеля 
        /// </summary>
        /// <returns></returns>
        public PointF GetInPoint()
        {
            return PointRecalc(this.InPoint);
        }

        /// <summary>
        /// Получить точку выхода указчтеля 
        /// </summary>
        /// <returns></returns>
        public PointF GetOutPoint()
        {
            return PointRecalc(OutPoint);
        }

        /// <summary>
        /// Untruncated version of InPoint.Y: 8.6153 × 0.5 gives 4.30765 here, while InPoint.Y holds
        /// 4.
        /// </summary>
        public float GetYINDim()
        {
            return Height * YProportion;
        }
    }

    public abstract class DXF_entity
    {
        /// <summary>
        /// Not created in this class, so it stays null until something assigns it.
        /// </summary>
        public List<group> lst_Groups;

        /// <summary>
        /// Each subclass turns its own data into DXF group code and value lines.
        /// </summary>
        public abstract List<string> GetGrpCodes();

        public void SetDescriptor(int descr)
        {
            Descriptor = descr;
        }

        public void SetColor(int clr)
        {
            dxf_Color = clr;
        }

        public void SetLinetype(string linetype)
        {
            dxf_LineType = linetype;
        }

        /// <summary>
        /// Defaults are descriptor 100, colour 0 and linetype Continuous until the setters change
        /// them.
        /// </summary>
        protected int Descriptor = 100;
        protected int dxf_Color = 0;
        protected string dxf_LineType = "Continuous";

        protected DXF_entity()
        {
        }

        /// <summary>
        /// One DXF group: a code and its value, both stored as text.
        /// </summary>
        public struct group
        {
            public string GroupCode;
            public string GroupValue;
        }
    }
    #endregion
}
