/*
 * Builds and draws a wiring diagram for one command. A byte-coded descriptor is parsed into key
 * groups, which are laid out as a command port, a main key group and a vertical stack of relay
 * groups, and at run time the diagram is rendered to a bitmap on each paint. SetSch drives the
 * flow: it resets the shared point lists, calls PathAdd, PathParse and SchParse to fill
 * lst_SchDescriptor, and builds SchGroupVisClass and RelSchGroupClass objects. It then sizes them
 * with CalcSize, positions them with SetLocationFromInPoint and collects the connecting polylines.
 * GetSchBmp later reads those objects and lists, so SetSch must run before the control is painted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace CommClassLib.SchEditor
{
    /// <summary>
    /// Either constructor must leave ImgLst and lst_YProps with at least five entries,
    /// SVG_KEY_INDEX through SVG_RELAYCONTACT_INDEX, because SetSch reads every one of those
    /// positions from both lists.
    /// </summary>
    public class SchWorker : UserControl
    {

        /// <summary>
        /// Command port element at the left of the diagram; each SetSch call recreates it, and
        /// GetSchBmp draws its image twice.
        /// </summary>
        private ElementaryComponent EC_CmdPort;

        //Параметры формы записи, принятые из прибора
        List<RelSchGroupClass> lst_RelGrp;
        /// <summary>
        /// Visual form of the first parsed group, the one with relay number -1; SetSch assigns it
        /// only in that case, and both the layout code and GetSchBmp read it.
        /// </summary>
        SchGroupVisClass main_GrpVis;
        int NumCmd; //Номер команды
        int NumERM; //Номер модуля


        //Параметры описания поручаемой команды
        List<SchGroupClass> lst_SchDescriptor;


        private List<String> SVGFilePathList;

        //Отрезки соединительных линий
        List<List<Point>> lst_Points;

        /// <summary>
        /// Polyline of the first supply line: two points at X = 4, running from the top edge to the
        /// bottom edge, rebuilt by each SetSch call.
        /// </summary>
        List<Point> lst_Power1;
        /// <summary>
        /// Polyline of the second supply line, running through the power point of each relay group
        /// from Y = 0 down to the control's height; it is empty when there are no relay groups.
        /// </summary>
        List<Point> lst_Power2;

        /// <summary>
        /// Endpoints of the two supply lines in this control's own coordinates; the Get*Power*Point
        /// methods shift them by Location. InPower2 and OutPower2 change only when SetSch finds
        /// relay groups.
        /// </summary>
        Point InPower1;
        Point OutPower1;
        Point InPower2;
        Point OutPower2;

        /// <summary>
        /// Component images, indexed by the SVG_*_INDEX constants and paired element for element
        /// with lst_YProps.
        /// </summary>
        List<Bitmap> ImgLst;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Positions in ImgLst and lst_YProps; index 0 holds the key image, which is used for every
        /// key element.
        /// </summary>
        public const int SVG_KEY_INDEX = 0;
        public const int SVG_CMDPORT_INDEX = 1;
        public const int SVG_CLEMMA_INDEX = 2;
        public const int SVG_RELAYCOIL_INDEX = 3;
        public const int SVG_RELAYCONTACT_INDEX = 4;

        /// <summary>
        /// Per-image vertical proportion passed with each bitmap to ElementaryComponent;
        /// SchGroupVisClass.CalcSize multiplies it by the element height to get the axis offset, so
        /// 0.5 puts the axis at mid-height.
        /// </summary>
        private List<float> lst_YProps;


        /// <summary>
        /// TXT_VSPACE is the designator offset passed to SetTxtPoint_Top. TOP_MARGIN is the first Y
        /// used in layout, RIGHT_MARGIN is added to the width, and BOTTOM_MARGIN (zero) is added to
        /// the height.
        /// </summary>
        private const int TXT_VSPACE = -1;
        private const int TXT_HSPACE = 2;
        private const int TOP_MARGIN = 10;
        private const int RIGHT_MARGIN = 50;
        private const int BOTTOM_MARGIN = 0;

        private const string SVGFILENAME_CMDPORT = "cmdport.svg";
        private const string SVGFILENAME_KEY = "key.svg";
        private const string SVGFILENAME_RELAYCOIL = "relaycoil.svg";
        private const string SVGFILENAME_RELAYCONTACT = "relaycontact.svg";
        private const string SVGFILENAME_CLEMMA = "clemma.svg";

        /// <summary>
        /// The same low six-bit mask that Key_Nbr_Get applies to a group header byte.
        /// </summary>
        private const byte KEY_NBR_MASK = 0x3f;

        /// <summary>
        /// Takes already rendered images and their proportions; both lists are stored by reference,
        /// so the caller and this control share the same list objects.
        /// </summary>
        public SchWorker(List<Bitmap> img_lst, List<float> lst_yprops)
        {
            this.InitializeComponent();
            NumCmd = 0;
            lst_SchDescriptor = new List<SchGroupClass>();
            lst_RelGrp = new List<RelSchGroupClass>();
            lst_Points = new List<List<Point>>();
            lst_Power2 = new List<Point>();
            lst_Power1 = new List<Point>();

            ImgLst = img_lst;
            lst_YProps = lst_yprops;

            // Painting rebuilds a full bitmap each time, and double buffering reduces the flicker
            // that would cause.
            this.DoubleBuffered = true;

        }

        /// <summary>
        /// Loads each SVG path into ImgLst at half scale and pairs each image with a proportion of
        /// 0.5; the order of the paths must follow the SVG_*_INDEX constants.
        /// </summary>
        public SchWorker(List<String> svg_file_pathList)
        {
            this.InitializeComponent();

            NumCmd = 0;
            lst_SchDescriptor = new List<SchGroupClass>();
            lst_RelGrp = new List<RelSchGroupClass>();
            lst_Points = new List<List<Point>>();
            lst_Power1 = new List<Point>();
            lst_Power2 = new List<Point>();
            lst_YProps = new List<float>();

            SVGFilePathList = svg_file_pathList;

            ImgLst = new List<Bitmap>();

            foreach (String path in svg_file_pathList)
            {
                Bitmap img = null;

                // A file that fails to open or draw is caught here and leaves img as null, so
                // ImgLst still gets one entry per path and later indexes stay aligned.
                try
                {
                    var svgDocument = Svg.SvgDocument.Open(path);
                    // Replacing the transform collection and adding a 0.5 scale shrinks the drawn
                    // content; halving Width and Height on the following lines shrinks the canvas
                    // to match, so an 80 by 40 document draws as 40 by 20.
                    svgDocument.Transforms = new Svg.Transforms.SvgTransformCollection();
                    svgDocument.Transforms.Add(new Svg.Transforms.SvgScale(0.5f, 0.5f));

                    svgDocument.Width = new Svg.SvgUnit(svgDocument.Width.Type, svgDocument.Width * 0.5f);
                    svgDocument.Height = new Svg.SvgUnit(svgDocument.Height.Type, svgDocument.Height * 0.5f);

                    // The control size is overwritten for each file that loads, so after the loop
                    // it matches the last one; SetSch later sets Width and Height again.
                    this.Size = new Size((int)svgDocument.Width.Value, (int)svgDocument.Height.Value);

                    img = svgDocument.Draw();
                }
                catch(Exception)
                {
                }

                ImgLst.Add(img);
                lst_YProps.Add(0.5f);
                this.DoubleBuffered = true;

            }
        }

        //Функция возвращает количество колонок. 
        int GetNumColumns(CommClassLib.ValbelorComponents.LogicTypes lt)
        {
            // The logic type is not consulted, so every main group is laid out in one column,
            // which is also the only column count for which CalcListPoint draws OR wiring.
            int num_colums = 1;

            return num_colums;

        }


        /// <summary>
        /// Command number set by the last PathAdd call, or zero after construction; GetSchBmp draws
        /// nothing when it is 0xff.
        /// </summary>
        public int GetNumCmd()
        {
            return this.NumCmd;
        }
        /// <summary>
        /// Module number recorded by the last PathAdd call.
        /// </summary>
        public int GetNumERM()
        {
            return this.NumERM;
        }

        /// <summary>
        /// Lays out the diagram for one command, labelling keys from key_short_name and using a
        /// 9-point font. The order of steps matters: parse the descriptors, size the groups, derive
        /// the port height from those sizes, position the groups, fix the control size, and only
        /// then build the connecting and supply lines, because they read positions and this.Height.
        /// </summary>
        public void SetSch(CmdDescrStruct descr, int space, List<string> key_short_name)
        {

            TxtLabel ctl;
            Point CurLocation = new Point(0, 0);


            int count_mcc = 0;

            // All per-diagram state is reset first, so calling SetSch again replaces the previous
            // diagram instead of adding to it.
            this.Controls.Clear();
            lst_RelGrp.Clear();
            lst_Points.Clear();
            lst_Power1.Clear();
            lst_Power2.Clear();

            EC_CmdPort = new ElementaryComponent(ImgLst[SchWorker.SVG_CMDPORT_INDEX], lst_YProps[SVG_CMDPORT_INDEX]);


            String net_mod_str = null;
            // A nonzero network prefix is prepended to the port label; with zero, net_mod_str
            // stays null, which concatenates as an empty string. The number shown is NumCmd + 1,
            // so command 0 is labelled 1.
            if (descr.ntwrkPrefixMod != 0) net_mod_str = descr.ntwrkPrefixMod.ToString();
            ctl = new TxtLabel(net_mod_str + "ВХ" + (descr.NumCmd + 1).ToString(), new Font("Arial", 9));
            EC_CmdPort.Designator = ctl;

            // The starting X for the main group leaves 2*space before the port, then the port
            // width, then one more space; with space = 10 and a 40-pixel port it is 70.
            CurLocation.X = 2 * space + EC_CmdPort.Width + space;
            CurLocation.Y = TOP_MARGIN;

            // A fresh list is needed because PathParse appends to lst_SchDescriptor.
            lst_SchDescriptor = new List<SchGroupClass>();

            // Records NumCmd and NumERM and fills lst_SchDescriptor; PathParse adds the first
            // group unconditionally, so the list then holds at least one entry.
            this.PathAdd(descr.NumCmd, descr.NumMod, descr.Describer);


            if (lst_SchDescriptor.Count > 0)
            {

                Point MCD_InPoint = new Point();
                Size MCD_Size = new Size();

                List<Point> MCC_In_Point = new List<Point>();
                List<Size> MCC_Size = new List<Size>();
                int MaxMCC_Width = 0;

                MCD_InPoint = new Point(CurLocation.X, CurLocation.Y);

                //Создание схемы для формы записи команды поручаемой комдескриптором
                if (lst_SchDescriptor[0].NumRelay == -1)
                {
                    // The first group has relay number -1 when PathParse created it. It becomes
                    // the main key group, sized with one column, and count_mcc = 1 makes the relay
                    // loop start at index 1.
                    main_GrpVis = new SchGroupVisClass(lst_SchDescriptor[0], Controls, ImgLst[0], lst_YProps[0], key_short_name);
                    MCD_Size = main_GrpVis.CalcSize(GetNumColumns(main_GrpVis.LogicType), space);
                    count_mcc = 1;
                }
                //Сдвиг курсора для размещения схем МКК
                if (count_mcc > 0)
                {
                    // Relay groups are placed to the right of the main group.
                    CurLocation.X += MCD_Size.Width;
                }

                //Создание схем МКК для формы записи команды

                for (int cc = count_mcc; cc < lst_SchDescriptor.Count; cc++)
                {
                    // Each relay group takes the command's network prefix so that its terminal
                    // labels carry it.
                    lst_SchDescriptor[cc].ntwrkPrefixERM = descr.ntwrkPrefixMod;
                    // Each relay group gets the key, contact, terminal and coil images together
                    // with their proportions.
                    lst_RelGrp.Add(new RelSchGroupClass(lst_SchDescriptor[cc], Controls, 
                        ImgLst[0], lst_YProps[0],
                        ImgLst[SVG_RELAYCONTACT_INDEX], lst_YProps[SVG_RELAYCONTACT_INDEX],
                        ImgLst[SVG_CLEMMA_INDEX], lst_YProps[SVG_CLEMMA_INDEX],
                        ImgLst[SVG_RELAYCOIL_INDEX], lst_YProps[SVG_RELAYCOIL_INDEX], key_short_name));
                    // CalcSize also sets the group's YINDim, which GetYINDim reads on the next
                    // line, so these two calls must stay in this order.
                    MCC_Size.Add(lst_RelGrp[lst_RelGrp.Count - 1].CalcSize(space));
                    // Relay groups stack downward: a group's entry Y is its top plus its axis
                    // offset, and the next group starts one space below its bottom. With
                    // TOP_MARGIN 10, space 10 and heights 40 and 50, the tops are 10 and 60.
                    MCC_In_Point.Add(new Point(CurLocation.X, CurLocation.Y + lst_RelGrp[lst_RelGrp.Count - 1].GetYINDim()));
                    CurLocation.Y = CurLocation.Y + MCC_Size[MCC_Size.Count - 1].Height + space;
                    // The widest relay group sets the control width below.
                    MaxMCC_Width = Math.Max(MaxMCC_Width, MCC_Size[MCC_Size.Count - 1].Width);
                }




                //Смещение курсора для команды
                if (count_mcc > 0)
                {
                    if (lst_RelGrp.Count > 0)
                    {
                        // The port and main group are centred on the relay stack. With a single
                        // group, GetInPoint still works from that group's default Location,
                        // because the group is positioned further down, so it returns the group's
                        // YINDim.
                        if (lst_RelGrp.Count == 1)
                            CurLocation = new Point(0, lst_RelGrp[0].GetInPoint().Y);
                        else
                        {
                            // With several groups, the Y is the midpoint of the stack measured
                            // from the first group's top. For a first entry Y of 30 with axis
                            // offset 20, and a last entry Y of 130 with height 40, this gives 10 +
                            // (130 - 30 + 40) / 2 = 80.
                            CurLocation = new Point(0, MCC_In_Point[0].Y - lst_RelGrp[0].GetYINDim()+
                                (MCC_In_Point[lst_RelGrp.Count - 1].Y - MCC_In_Point[0].Y + MCC_Size[lst_RelGrp.Count - 1].Height)/2);
                        }
                    }
                    else
                    {
                        // Without relay groups, the cursor Y (still TOP_MARGIN) is lowered by half
                        // the port height.
                        CurLocation.Y += EC_CmdPort.Height / 2;
                    }



                    // The main group's entry Y is kept low enough for its upper half to fit below
                    // TOP_MARGIN; a group 100 pixels high needs an entry Y of at least 60.
                    MCD_InPoint.Y = Math.Max(CurLocation.Y, MCD_Size.Height / 2 + TOP_MARGIN);

                    CurLocation.Y = MCD_InPoint.Y;

                    // The port shares the main group's entry Y, so the link between them is
                    // horizontal, and it sits 2*space from the left edge.
                    CurLocation.X = 2 * space;

                    EC_CmdPort.SetLocationFromInPoint(CurLocation);
                    // The port label goes above the image, offset by TXT_VSPACE.
                    EC_CmdPort.SetTxtPoint_Top(TXT_VSPACE);

                }

                //Задание координат вершин графа схемы МКД
                main_GrpVis.SetLocationFromInPoint(MCD_InPoint, GetNumColumns(main_GrpVis.LogicType), space, TXT_VSPACE);


                //Задание координат элементов схем МКК
                for (int mcc = 0; mcc < lst_RelGrp.Count; mcc++)
                {
                    // Relay groups are positioned only now, after all their entry points have been
                    // collected.
                    lst_RelGrp[mcc].SetLocationFromInPoint(MCC_In_Point[mcc], space);
                }


                //Вычисление габаритов формы записи команды

                if (MCC_In_Point.Count > 0)
                    this.Width = MCC_In_Point[0].X + MaxMCC_Width;
                else
                {
                    // Without relay groups, the width ends at the main group's right edge.
                    if (lst_SchDescriptor[0].NumRelay == -1)
                        this.Width = MCD_InPoint.X + MCD_Size.Width;

                }
                // RIGHT_MARGIN is added in every case.
                this.Width += RIGHT_MARGIN;

                int common_height = 0;

                if (MCC_In_Point.Count > 0)
                {
                    // Bottom edge of the last relay group in the stack.
                    common_height = MCC_In_Point[MCC_In_Point.Count-1].Y + MCC_Size[MCC_Size.Count-1].Height;
                }

                // When the main group exists, its height added to its entry Y is compared with the
                // bottom of the relay stack.
                if(lst_SchDescriptor[0].NumRelay == -1)
                    common_height = Math.Max(MCD_Size.Height + MCD_InPoint.Y, common_height);

                // Port bottom edge; the control is never shorter than this.
                int height_command = EC_CmdPort.Location.Y + EC_CmdPort.Height;

                common_height = common_height < height_command ? height_command : common_height;
                common_height += BOTTOM_MARGIN;

                // The height is final here; OutPower1, OutPower2 and the supply line ends below
                // depend on it.
                this.Height = common_height;



                //Формирование и размещение графов соединительных схем массивов записи

                List<Point> mcd_mcc; //Для формирования ребра графа

                //Линия от МКД к МКК
                mcd_mcc = new List<Point>();
                // First edge: from the port output to the main group input, both at the same Y
                // after the alignment above.
                mcd_mcc.Add(EC_CmdPort.GetOutPoint());
                mcd_mcc.Add(main_GrpVis.GetInPoint());
                lst_Points.Add(mcd_mcc);

                mcd_mcc = new List<Point>();
                mcd_mcc.Add(main_GrpVis.GetOutPoint());
                if (lst_RelGrp.Count > 0)
                {
                    // The main group output runs horizontally to mid_point, at the first relay
                    // group's entry X, where it branches to each relay group.
                    Point mid_point = new Point(lst_RelGrp[0].GetInPoint().X, main_GrpVis.GetOutPoint().Y);
                    mcd_mcc.Add(mid_point);
                    lst_Points.Add(mcd_mcc);


                    // The second supply line runs vertically at the first relay group's power X.
                    // It starts at the top edge (Y = 0), passes through each group's power point
                    // and ends at the bottom edge.
                    Point inpower2 = lst_RelGrp[0].GetInNegPoint();
                    inpower2.Y = 0;
                    InPower2 = inpower2;
                    lst_Power2.Add(inpower2);

                    //Линии от МКД к МКК
                    for (int mcc = 0; mcc < lst_RelGrp.Count; mcc++)
                    {
                        // Each branch goes from the shared mid_point to one relay group's entry
                        // point; a two-point polyline is drawn as one straight segment, so it
                        // slants when the Y values differ.
                        mcd_mcc = new List<Point>();
                        mcd_mcc.Add(mid_point);
                        mcd_mcc.Add(lst_RelGrp[mcc].GetInPoint());
                        lst_Points.Add(mcd_mcc);
                        lst_Power2.Add(lst_RelGrp[mcc].GetInNegPoint());
                    }
                    // The bottom end uses this.Height, so it has to follow the height calculation.
                    Point outpower2 = lst_RelGrp[0].GetInNegPoint();
                    outpower2.Y = this.Height;
                    lst_Power2.Add(outpower2);

                    OutPower2 = outpower2;
                }

                // Requests a repaint so that OnPaint renders the new layout.
                this.Invalidate();
            }
            else
            {
                // The control shrinks to the port's bounds.
                this.Width = EC_CmdPort.Location.X + EC_CmdPort.Width;
                this.Height = EC_CmdPort.Location.Y + EC_CmdPort.Height;
            }
            // The first supply line is a fixed vertical line at X = 4 spanning the full height;
            // the port input is linked to it below.
            InPower1 = new Point(4, 0);
            OutPower1 = new Point(4, this.Height);
            lst_Power1.Add(InPower1);
            lst_Power1.Add(OutPower1);


            //Линия от МПУ к блоку портов ввода
            List<Point> locList = new List<Point>();
            // Horizontal link from the port input to the first supply line at X = 4.
            Point p1 = EC_CmdPort.GetInPoint();
            locList.Add(p1);
            locList.Add(new Point(4, p1.Y));
            lst_Points.Add(locList);

        }




        /// <summary>
        /// Same steps as the overload above, but keys are labelled with the fixed marker plus the
        /// key name, the port label uses a 7-point font, and the relay groups come from the
        /// ten-argument RelSchGroupClass constructor.
        /// </summary>
        public void SetSch(CmdDescrStruct descr, int space)
        {

            TxtLabel ctl;
            Point CurLocation = new Point(0, 0);


            int count_mcc = 0;

            // Reset exactly as in the other overload, because both overloads share these fields.
            this.Controls.Clear();
            lst_RelGrp.Clear();
            lst_Points.Clear();
            lst_Power1.Clear();
            lst_Power2.Clear();

            EC_CmdPort = new ElementaryComponent(ImgLst[SVG_CMDPORT_INDEX], lst_YProps[SVG_CMDPORT_INDEX]);


            String net_mod_str = null;
            if (descr.ntwrkPrefixMod != 0) net_mod_str = descr.ntwrkPrefixMod.ToString();
            ctl = new TxtLabel(net_mod_str + "ВХ" + (descr.NumCmd + 1).ToString(), new Font("Arial", 7));
            EC_CmdPort.Designator = ctl;

            CurLocation.X = 2 * space + EC_CmdPort.Width + space;
            CurLocation.Y = TOP_MARGIN;

            lst_SchDescriptor = new List<SchGroupClass>();

            this.PathAdd(descr.NumCmd, descr.NumMod, descr.Describer);


            if (lst_SchDescriptor.Count > 0)
            {

                Point MCD_InPoint = new Point();
                Size MCD_Size = new Size();

                List<Point> MCC_In_Point = new List<Point>();
                List<Size> MCC_Size = new List<Size>();
                int MaxMCC_Width = 0;

                MCD_InPoint = new Point(CurLocation.X, CurLocation.Y);

                //Создание схемы для формы записи команды поручаемой комдескриптором
                if (lst_SchDescriptor[0].NumRelay == -1)
                {
                    // Key labels come from Numeration.GetNameKey instead of a caller-supplied
                    // list.
                    main_GrpVis = new SchGroupVisClass(lst_SchDescriptor[0], Controls, ImgLst[0], lst_YProps[0]);
                    MCD_Size = main_GrpVis.CalcSize(GetNumColumns(main_GrpVis.LogicType), space);
                    count_mcc = 1;
                }
                //Сдвиг курсора для размещения схем МКК
                if (count_mcc > 0)
                {
                    CurLocation.X += MCD_Size.Width;
                }

                //Создание схем МКК для формы записи команды

                for (int cc = count_mcc; cc < lst_SchDescriptor.Count; cc++)
                {
                    lst_SchDescriptor[cc].ntwrkPrefixERM = descr.ntwrkPrefixMod;
                    lst_RelGrp.Add(new RelSchGroupClass(lst_SchDescriptor[cc], Controls, 
                        ImgLst[0], lst_YProps[0],
                        ImgLst[SVG_RELAYCONTACT_INDEX], lst_YProps[SVG_RELAYCONTACT_INDEX],
                        ImgLst[SVG_CLEMMA_INDEX], lst_YProps[SVG_CLEMMA_INDEX],
                        ImgLst[SVG_RELAYCOIL_INDEX], lst_YProps[SVG_RELAYCOIL_INDEX]));
                    MCC_Size.Add(lst_RelGrp[lst_RelGrp.Count - 1].CalcSize(space));
                    // Same stacking rule as the other overload: entry Y at the top plus the axis
                    // offset, and the next group one space below.
                    MCC_In_Point.Add(new Point(CurLocation.X, CurLocation.Y + lst_RelGrp[lst_RelGrp.Count - 1].GetYINDim()));
                    CurLocation.Y = CurLocation.Y + MCC_Size[MCC_Size.Count - 1].Height + space;
                    MaxMCC_Width = Math.Max(MaxMCC_Width, MCC_Size[MCC_Size.Count - 1].Width);
                }




                //Смещение курсора для команды
                if (count_mcc > 0)
                {
                    if (lst_RelGrp.Count > 0)
                    {
                        if (lst_RelGrp.Count == 1)
                            CurLocation = new Point(0, lst_RelGrp[0].GetInPoint().Y);
                        else
                        {
                            CurLocation = new Point(0, MCC_In_Point[0].Y - lst_RelGrp[0].GetYINDim() +
                                (MCC_In_Point[lst_RelGrp.Count - 1].Y - MCC_In_Point[0].Y + MCC_Size[lst_RelGrp.Count - 1].Height) / 2);
                        }
                    }
                    else
                    {
                        CurLocation.Y += EC_CmdPort.Height / 2;
                    }



                    // Same lower bound on the main group's entry Y: half its height plus
                    // TOP_MARGIN.
                    MCD_InPoint.Y = Math.Max(CurLocation.Y, MCD_Size.Height / 2 + TOP_MARGIN);

                    CurLocation.Y = MCD_InPoint.Y;

                    CurLocation.X = 2 * space;

                    EC_CmdPort.SetLocationFromInPoint(CurLocation);
                    EC_CmdPort.SetTxtPoint_Top(TXT_VSPACE);

                }

                //Задание координат вершин графа схемы МКД
                main_GrpVis.SetLocationFromInPoint(MCD_InPoint, GetNumColumns(main_GrpVis.LogicType), space, TXT_VSPACE);


                //Задание координат элементов схем МКК
                for (int mcc = 0; mcc < lst_RelGrp.Count; mcc++)
                {
                    lst_RelGrp[mcc].SetLocationFromInPoint(MCC_In_Point[mcc], space);
                }


                //Вычисление габаритов формы записи команды

                if (MCC_In_Point.Count > 0)
                    this.Width = MCC_In_Point[0].X + MaxMCC_Width;
                else
                {
                    if (lst_SchDescriptor[0].NumRelay == -1)
                        this.Width = MCD_InPoint.X + MCD_Size.Width;

                }
                this.Width += RIGHT_MARGIN;

                int common_height = 0;

                if (MCC_In_Point.Count > 0)
                {
                    common_height = MCC_In_Point[MCC_In_Point.Count - 1].Y + MCC_Size[MCC_Size.Count - 1].Height;
                }

                if (lst_SchDescriptor[0].NumRelay == -1)
                    common_height = Math.Max(MCD_Size.Height + MCD_InPoint.Y, common_height);

                int height_command = EC_CmdPort.Location.Y + EC_CmdPort.Height;

                common_height = common_height < height_command ? height_command : common_height;
                common_height += BOTTOM_MARGIN;

                this.Height = common_height;



                //Формирование и размещение графов соединительных схем массивов записи

                List<Point> mcd_mcc; //Для формирования ребра графа

                //Линия от МКД к МКК
                mcd_mcc = new List<Point>();
                mcd_mcc.Add(EC_CmdPort.GetOutPoint());
                mcd_mcc.Add(main_GrpVis.GetInPoint());
                lst_Points.Add(mcd_mcc);

                mcd_mcc = new List<Point>();
                mcd_mcc.Add(main_GrpVis.GetOutPoint());
                if (lst_RelGrp.Count > 0)
                {
                    Point mid_point = new Point(lst_RelGrp[0].GetInPoint().X, main_GrpVis.GetOutPoint().Y);
                    mcd_mcc.Add(mid_point);
                    lst_Points.Add(mcd_mcc);


                    Point inpower2 = lst_RelGrp[0].GetInNegPoint();
                    inpower2.Y = 0;
                    InPower2 = inpower2;
                    lst_Power2.Add(inpower2);

                    //Линии от МКД к МКК
                    for (int mcc = 0; mcc < lst_RelGrp.Count; mcc++)
                    {
                        mcd_mcc = new List<Point>();
                        mcd_mcc.Add(mid_point);
                        mcd_mcc.Add(lst_RelGrp[mcc].GetInPoint());
                        lst_Points.Add(mcd_mcc);
                        lst_Power2.Add(lst_RelGrp[mcc].GetInNegPoint());
                    }
                    Point outpower2 = lst_RelGrp[0].GetInNegPoint();
                    outpower2.Y = this.Height;
                    lst_Power2.Add(outpower2);

                    OutPower2 = outpower2;
                }

                // Requests a repaint with the new layout.
                this.Invalidate();
            }
            else
            {
                this.Width = EC_CmdPort.Location.X + EC_CmdPort.Width;
                this.Height = EC_CmdPort.Location.Y + EC_CmdPort.Height;
            }
            // First supply line at X = 4 spanning the final height.
            InPower1 = new Point(4, 0);
            OutPower1 = new Point(4, this.Height);
            lst_Power1.Add(InPower1);
            lst_Power1.Add(OutPower1);


            //Линия от МПУ к блоку портов ввода
            List<Point> locList = new List<Point>();
            Point p1 = EC_CmdPort.GetInPoint();
            locList.Add(p1);
            locList.Add(new Point(4, p1.Y));
            lst_Points.Add(locList);

        }



        /// <summary>
        /// Converts a point from this control's coordinates to its parent's by adding Location.
        /// </summary>
        Point PointRecalc(Point p)
        {
            return new Point(p.X + this.Location.X, p.Y + this.Location.Y);
        }
        /// <summary>
        /// Top of the first supply line: (4, 0) plus Location.
        /// </summary>
        public Point GetInPower1Point()
        {
            return this.PointRecalc(this.InPower1);
        }

        /// <summary>
        /// Top of the second supply line, as left by the last SetSch call that found relay groups.
        /// </summary>
        public Point GetInPower2Point()
        {
            return this.PointRecalc(this.InPower2);
        }

        /// <summary>
        /// Bottom of the first supply line, at the control's height, in parent coordinates.
        /// </summary>
        public Point GetOutPower1Point()
        {
            return this.PointRecalc(this.OutPower1);
        }

        /// <summary>
        /// Bottom of the second supply line in parent coordinates.
        /// </summary>
        public Point GetOutPower2Point()
        {
            return this.PointRecalc(this.OutPower2);
        }

        /// <summary>
        /// Records the command and module numbers, then appends the parsed groups to
        /// lst_SchDescriptor; SetSch replaces that list before calling, so a direct caller adds to
        /// whatever the list already holds.
        /// </summary>
        public void PathAdd(byte num_cmd, byte erm_num, byte[] arr_sch)
        {
            this.NumERM = erm_num;
            this.NumCmd = num_cmd;
            this.PathParse(arr_sch, erm_num);
        }


        /// <summary>
        /// Two groups match when they have the same key count and logic type and each key of the
        /// first also occurs in the second, in any order. Repeated keys are not counted, so keys
        /// {1,1} match {1,2}.
        /// </summary>
        bool SchComparsion(SchGroupClass sch_grp1, SchGroupClass sch_grp2)
        {
            bool result = true;

            if (sch_grp1.lst_NumKeys.Count == sch_grp2.lst_NumKeys.Count && sch_grp1.LogicType == sch_grp2.LogicType)
            {
                for (int i = 0; i < sch_grp1.lst_NumKeys.Count; i++)
                {
                    if (sch_grp2.lst_NumKeys.FindIndex(k => k == sch_grp1.lst_NumKeys[i]) == -1)
                    {
                        result = false;
                        break;
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }


        /// <summary>
        /// Decodes a command descriptor: a main group, then up to 24 relay groups numbered by their
        /// position, stopping at the first 0xff header. Returns true when at least one relay group
        /// was added. The array needs a 0xff at a header position or enough bytes for every group,
        /// because each header is read by index.
        /// </summary>
        public bool PathParse(byte[] sw_str, byte erm_num)
        {
            int i = 0;
            // The main group gets relay number -1, which SetSch uses to recognise it.
            SchGroupClass sch_group = new SchGroupClass(-1);
            sch_group.NumERM = erm_num;

            // If the first byte is 0xff, SchParse leaves i unchanged and the loop below stops at
            // once, so only an empty main group is added.
            i = SchParse(sw_str, i, sch_group);
            // A NOKEYS group keeps no key numbers even if its header declared some; those key
            // bytes have already been consumed.
            if (sch_group.LogicType == CommClassLib.ValbelorComponents.LogicTypes.NOKEYS)
            {
                sch_group.lst_NumKeys.Clear();
                sch_group.NumKeys = 0;
            }

            this.lst_SchDescriptor.Add(sch_group);

            // j becomes the relay number of the group read in this pass.
            for (int j = 0; j < 24; j++)
            {
                if (sw_str[i] != 0xff)
                {
                    SchGroupClass sch_group2 = new SchGroupClass(j);
                    sch_group2.NumERM = erm_num;
                    i = SchParse(sw_str, i, sch_group2);
                    // A group whose logic type decodes to 0 is dropped, but its bytes are still
                    // consumed and j still advances, so the next group keeps its own relay number.
                    if (sch_group2.LogicType != 0)
                    {
                        // A relay group with the same keys as the main group, or of type NOKEYS,
                        // keeps no keys of its own.
                        if (SchComparsion(sch_group, sch_group2) || sch_group2.LogicType == CommClassLib.ValbelorComponents.LogicTypes.NOKEYS)
                        {
                            sch_group2.lst_NumKeys.Clear();
                            sch_group2.NumKeys = 0;
                        }
                        this.lst_SchDescriptor.Add(sch_group2);
                    }
                }
                else break;
            }

            // The main group is always present, so a count above one means a relay group was
            // found.
            if (this.lst_SchDescriptor.Count > 1)
                return true;

            return false;
        }

        /// <summary>
        /// Reads one group starting at index and returns the index of the next header. In the
        /// header byte, the top two bits hold the logic type and the low six bits the key count (0
        /// to 63), and one byte per key follows. For example, header 0x82 followed by 5 and 9 gives
        /// logic type value 2 and keys 5 and 9, and returns index + 3. A 0xff header sets NumKeys
        /// to zero and returns index unchanged.
        /// </summary>
        public int SchParse(byte[] sw_str, int index, SchGroupClass sch_grp)
        {

            if (sw_str[index] != 0xff)
            {
                //Вида логического соединения ключей в группе   
                sch_grp.LogicType = L_Type_Get(sw_str[index]);
                //Количество замыкаемых ключей в группе
                sch_grp.NumKeys = Key_Nbr_Get(sw_str[index++]);

                if (sch_grp.NumKeys != 0)
                {
                    for (int i = 0; i < sch_grp.NumKeys; i++)
                    {
                        // Key bytes are stored whole; only the header byte is split into fields.
                        sch_grp.KeyAdd(sw_str[index++]);
                    }
                }
            }
            else
            {
                sch_grp.NumKeys = 0;
            }
            return index;
        }

        //Функции для чтения байтового массива    
        //Вида логического соединения ключей в группе
        public CommClassLib.ValbelorComponents.LogicTypes L_Type_Get(byte sym)
        {
            // Example: 0xC5 >> 6 is 3, so the result is LogicTypes value 3.
            return (CommClassLib.ValbelorComponents.LogicTypes)((sym >> 6) & 0x03);
        }
        //Количество замыкаемых ключей в группе
        public byte Key_Nbr_Get(byte sym)
        {
            // Example: 0xC5 & 0x3F gives 5 keys.
            return (byte)(sym & 0x3f);
        }

        //Управление прорисовкой

        public Bitmap GetSchBmp()
        {
            // Renders the whole diagram into a new bitmap the size of the control; the caller owns
            // the returned bitmap and must dispose it. Later draws cover earlier ones, which is
            // why the port image is drawn again at the end, above the wiring.
            Bitmap schImg = new Bitmap(this.Width, this.Height);
            Graphics gSchmaBmp = Graphics.FromImage(schImg);


            // Thin pen for the wiring and thick pen for the two supply lines.
            Pen pn = new Pen(Brushes.Goldenrod, 2);
            Pen pn_thick = new Pen(Brushes.Goldenrod, 4);


            // When NumCmd is 0xff the bitmap stays blank; otherwise the layout objects created by
            // SetSch must exist.
            if (NumCmd < 0xff)
            {
                //КомандныйПорт

                EC_CmdPort.DrawDesignatorFromHCenter(gSchmaBmp);
                gSchmaBmp.DrawImage(EC_CmdPort.GetCtrlImg(), EC_CmdPort.Location);

                //Линии Питания
                if (lst_Power2.Count > 0) gSchmaBmp.DrawLines(pn_thick, lst_Power2.ToArray());

                // DrawLines needs at least two points, so an empty supply list is skipped;
                // lst_Power2 is empty when there are no relay groups.
                if (lst_Power1.Count > 0) gSchmaBmp.DrawLines(pn_thick, lst_Power1.ToArray());



                //Графы схемы для массива записи

                //Граф массива комманд диапазона
                foreach (List<Point> lP in main_GrpVis.lst_Points)
                {
                    // Wiring of the main key group, as built by CalcListPoint.
                    gSchmaBmp.DrawLines(pn, lP.ToArray());
                }



                //Графы схем мкк
                foreach (RelSchGroupClass rsgc in lst_RelGrp)
                {
                    // For each relay group, this draws the coil, the contact and both terminals
                    // with their labels, then its keys, then its wiring.
                    rsgc.EC_RelayCoil.DrawDesignatorFromHCenter(gSchmaBmp);
                    gSchmaBmp.DrawImage(rsgc.EC_RelayCoil.GetCtrlImg(), rsgc.EC_RelayCoil.Location);

                    rsgc.ClemmGrp.EC_RelayContact.DrawDesignatorFromHCenter(gSchmaBmp);
                    gSchmaBmp.DrawImage(rsgc.ClemmGrp.EC_RelayContact.GetCtrlImg(), rsgc.ClemmGrp.EC_RelayContact.Location);

                    // Terminal labels are placed from the vertical centre; the other labels are
                    // placed from the horizontal centre.
                    rsgc.ClemmGrp.lEC_clemma[0].DrawDesignatorFromVCenter(gSchmaBmp);
                    gSchmaBmp.DrawImage(rsgc.ClemmGrp.lEC_clemma[0].GetCtrlImg(), rsgc.ClemmGrp.lEC_clemma[0].Location);

                    rsgc.ClemmGrp.lEC_clemma[1].DrawDesignatorFromVCenter(gSchmaBmp);
                    gSchmaBmp.DrawImage(rsgc.ClemmGrp.lEC_clemma[1].GetCtrlImg(), rsgc.ClemmGrp.lEC_clemma[1].Location);


                    foreach (ElementaryComponent ec in rsgc.SchGrp.lEC_Keys)
                    {
                        ec.DrawDesignatorFromHCenter(gSchmaBmp);
                        gSchmaBmp.DrawImage(ec.GetCtrlImg(), ec.Location);

                    }

                    foreach (List<Point> lP in rsgc.lst_Points)
                    {
                        gSchmaBmp.DrawLines(pn, lP.ToArray());
                    }

                }

                //Линии от КП к ГСМ
                foreach (List<Point> l_point in lst_Points)
                {
                    // Links built by SetSch: port to main group, main group to the relay branches,
                    // and port to the first supply line.
                    gSchmaBmp.DrawLines(pn, l_point.ToArray());
                }

                //Контролы группы ключей

                foreach (ElementaryComponent ec in main_GrpVis.lEC_Keys)
                {
                    // Main group keys are drawn after the wiring, so their images cover the line
                    // ends.
                    ec.DrawDesignatorFromHCenter(gSchmaBmp);
                    gSchmaBmp.DrawImage(ec.GetCtrlImg(), ec.Location);

                }


                // The port image is drawn again, on top of the lines that end at it.
                gSchmaBmp.DrawImage(EC_CmdPort.GetCtrlImg(), EC_CmdPort.Location);
            }
            gSchmaBmp.Dispose();
            pn.Dispose();
            pn_thick.Dispose();
            return schImg;
        }






        /// <summary>
        /// In design mode only the client outline is drawn; at run time a fresh bitmap is rendered
        /// and then disposed on every paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics gSch = e.Graphics;

            if (this.Site != null && this.Site.DesignMode)
            {
                gSch.DrawRectangle(Pens.BlueViolet, this.ClientRectangle);
            }
            else
            {
                using (Bitmap schBmp = GetSchBmp())
                {
                    gSch.DrawImage(schBmp, new Point(0, 0));
                }
            }
        }

        /// <summary>
        /// Relay contact with its two terminals. The contact sits on the group's axis, terminal 1
        /// is to its right at the same Y, and terminal 2 is below terminal 1, wired from the
        /// contact input down the left side.
        /// </summary>
        private class ClemmGroupVisClass
        {

            public ElementaryComponent EC_RelayContact;

            public List<ElementaryComponent> lEC_clemma;

            public List<List<Point>> lst_Points;
            int YINDim = 0;

            public Point InPoint;

            /// <summary>
            /// SVG-path variant: each element is added to the given control collection, and
            /// terminal labels come from Numeration lookups.
            /// </summary>
            public ClemmGroupVisClass(SchGroupClass SchDescriptor,
                Control.ControlCollection cc, String svg_relaycontact_path, String svg_clemma_path)
            {

                Font font_control = new Font("Arial", 9);


                EC_RelayContact = new ElementaryComponent(svg_relaycontact_path);
                cc.Add(EC_RelayContact); // добавление через коллекцию controls

                TxtLabel ctl;

                ctl = new TxtLabel("KL" + CommClassLib.ValbelorComponents.Numeration.GetNameRelay(SchDescriptor.NumRelay).ToString(), font_control);

                EC_RelayContact.Designator = ctl;

                lEC_clemma = new List<ElementaryComponent>();

                ElementaryComponent ec;
                ec = new ElementaryComponent(svg_clemma_path);
                ctl = new TxtLabel("RK" + CommClassLib.ValbelorComponents.Numeration.GetGlobNumRelFromNumErm(SchDescriptor.NumERM, SchDescriptor.NumRelay).ToString() +
                    "-" + CommClassLib.ValbelorComponents.Numeration.GetClem1NumFromRelNum(SchDescriptor.NumERM, SchDescriptor.NumRelay).ToString(), font_control); ;
                ec.Designator = ctl;
                lEC_clemma.Add(ec);

                cc.Add(ec);


                ec = new ElementaryComponent(svg_clemma_path);

                lEC_clemma.Add(ec);
                ctl = new TxtLabel("RK" + CommClassLib.ValbelorComponents.Numeration.GetGlobNumRelFromNumErm(SchDescriptor.NumERM, SchDescriptor.NumRelay).ToString()+
                    "-" + CommClassLib.ValbelorComponents.Numeration.GetClem2NumFromRelNum(SchDescriptor.NumERM, SchDescriptor.NumRelay).ToString(), font_control); ;
                ec.Designator = ctl;
                cc.Add(ec);

                lst_Points = new List<List<Point>>();

            }


            /// <summary>
            /// Bitmap variant used by RelSchGroupClass; unlike the path variant it adds nothing to
            /// the control collection, so these elements appear only through GetSchBmp.
            /// </summary>
            public ClemmGroupVisClass(SchGroupClass SchDescriptor,
                Control.ControlCollection cc, Bitmap img_relaycontact, float yp_relaycontact, Bitmap img_clemma, float yp_clemma)
            {

                Font font_control = new Font("Arial", 9);


                EC_RelayContact = new ElementaryComponent(img_relaycontact, yp_relaycontact);

                TxtLabel ctl;

                ctl = new TxtLabel("KL" + CommClassLib.ValbelorComponents.Numeration.GetNameRelay(SchDescriptor.NumRelay).ToString(), font_control);

                EC_RelayContact.Designator = ctl;

                lEC_clemma = new List<ElementaryComponent>();

                ElementaryComponent ec;
                ec = new ElementaryComponent(img_clemma, yp_clemma);

                // A nonzero network prefix leads both terminal labels; zero leaves the prefix
                // null, which concatenates as empty.
                string net_mod_str = null;
                if (SchDescriptor.ntwrkPrefixERM != 0) net_mod_str = SchDescriptor.ntwrkPrefixERM.ToString();

                int clem_num_1 = 0, clem_num_2 = 0 ;
                
                // Both terminal numbers for the relay come back through the ref arguments.
                CommClassLib.ValbelorComponents.Numeration.GetClemNumFromRelNum(SchDescriptor.NumRelay, ref clem_num_1, ref clem_num_2);
                // The terminal block number is NumERM + 18, so module 2 gives C20 followed by the
                // terminal number.
                ctl = new TxtLabel(net_mod_str + "C" + (SchDescriptor.NumERM+ 18).ToString() +
                    "-" + clem_num_1.ToString(), font_control); ;
                ec.Designator = ctl;
                lEC_clemma.Add(ec);


                ec = new ElementaryComponent(img_clemma, yp_clemma);

                lEC_clemma.Add(ec);
                ctl = new TxtLabel(net_mod_str + "C" + (SchDescriptor.NumERM+ 18).ToString() +
                    "-" + clem_num_2.ToString(), font_control); ;
                ec.Designator = ctl;

                lst_Points = new List<List<Point>>();

            }
            /// <summary>
            /// Positions the group so that its axis (YINDim) lies on in_point.Y, then rebuilds both
            /// wiring polylines; CalcSize runs first so that YINDim matches the current element
            /// sizes.
            /// </summary>
            public void SetLocationFromInPoint(int space, Point in_point)
            {
                this.CalcSize(space);

                // The point given to the contact is in_point.Y minus (terminal height + space) /
                // 2; with 20-pixel terminals and space 10, that is 15 pixels higher.
                EC_RelayContact.SetLocationFromInPoint(new Point(in_point.X + space, in_point.Y - (this.YINDim - EC_RelayContact.GetYINDim())));
                // Terminal 1 starts one space to the right of the contact output, at the same Y.
                lEC_clemma[0].SetLocationFromInPoint(new Point(EC_RelayContact.GetOutPoint().X + space, EC_RelayContact.GetOutPoint().Y));
                // Terminal 2 shares terminal 1's X and sits one terminal height plus one space
                // lower.
                lEC_clemma[1].SetLocationFromInPoint(new Point(lEC_clemma[0].GetInPoint().X, lEC_clemma[0].GetInPoint().Y + lEC_clemma[0].Height + space));

                EC_RelayContact.SetTxtPoint_Top(-1);
                lEC_clemma[0].SetTxtPoint_Left(2);
                lEC_clemma[1].SetTxtPoint_Left(2);

                lst_Points.Clear();

                // First polyline: from the contact input left to in_point.X, down to terminal 2's
                // Y, then right to terminal 2's input.
                lst_Points.Add(new List<Point>());
                lst_Points[0].Add(EC_RelayContact.GetInPoint());
                lst_Points[0].Add(new Point(in_point.X, EC_RelayContact.GetInPoint().Y));
                lst_Points[0].Add(new Point(in_point.X, lEC_clemma[1].GetInPoint().Y));
                lst_Points[0].Add(lEC_clemma[1].GetInPoint());

                // Second polyline: from the contact output straight to terminal 1.
                lst_Points.Add(new List<Point>());
                lst_Points[1].Add(EC_RelayContact.GetOutPoint());
                lst_Points[1].Add(lEC_clemma[0].GetInPoint());


            }

            /// <summary>
            /// Width is three spaces plus the contact and terminal widths; height is one space plus
            /// the contact and terminal heights. YINDim is the contact's axis plus half of a
            /// terminal height and one space, for example 10 + (20 + 10) / 2 = 25.
            /// </summary>
            public Size CalcSize(int space)
            {
                Size FactSize = new Size();
                FactSize.Width = space * 3 + EC_RelayContact.Width + lEC_clemma[0].Width;
                FactSize.Height = space + EC_RelayContact.Height + lEC_clemma[0].Height;
                this.YINDim = EC_RelayContact.GetYINDim() + (lEC_clemma[0].Height + space) / 2;
                // InPoint is relative to the group's own top-left corner.
                this.InPoint = new Point(0, this.YINDim);
                return FactSize;
            }
            public int GetYINDim()
            {
                return this.YINDim;
            }
        }


        /// <summary>
        /// Visual key group with one element per key number. CalcSize sets the size and axis
        /// offset, CalcBaseInPoints the per-key positions and CalcListPoint the wiring;
        /// SetLocationFromInPoint runs them in the required order.
        /// </summary>
        private class SchGroupVisClass
        {
            public CommClassLib.ValbelorComponents.LogicTypes LogicType; //Характер соединения в группе контактов

            public List<ElementaryComponent> lEC_Keys;   //контролы контактов

            /// <summary>
            /// Used only by CalcSize, to size a group that has no keys; it is not positioned or
            /// drawn.
            /// </summary>
            public ElementaryComponent FakeKey; //контрол управляемого контакта для команд безусловного включения

            //Базовые координаты для рзмещения контролов
            List<Point> lst_BaseLocations;

            //Базовые точки входа соединительных линий после размещения в базовых координатах
            List<Point> lst_BaseInPoints;

            //Точка входа всей группы контактов
            Point InPoint;
            //Точка выхода всей группы контактов
            Point OutPoint;

            //Отступ по Y до оси контакта 
            public int YINDim;

            //Количество колонок с которым происходит размещение
            int NumColumns;

            //Гарантированное расстояние между контролами
            int Space;

            //Фактический размер группы контактов
            int FactWidth, FactHeight;

            public List<List<Point>> lst_Points; //Отрезки соединительных линий

            Point Location; //Расположение графа соединительной схемы

            /// <summary>
            /// Labels each key with the fixed marker plus Numeration.GetNameKey of its number, in a
            /// 7-point font; the control collection is not used.
            /// </summary>
            public SchGroupVisClass(SchGroupClass SchDescriptor,
            Control.ControlCollection cc, Bitmap img_key, float yp_key)
            {
                string marker = "RSX";

                Font font_control = new Font("Arial", 7);

                this.LogicType = SchDescriptor.LogicType;
                lEC_Keys = new List<ElementaryComponent>();

                lst_BaseLocations = new List<Point>();
                lst_Points = new List<List<Point>>();
                lst_BaseInPoints = new List<Point>();

                //Создание контролов
                foreach (int n_key in SchDescriptor.lst_NumKeys)
                {
                    ElementaryComponent ec = new ElementaryComponent(img_key, yp_key);
                    TxtLabel ctl = new TxtLabel(marker + CommClassLib.ValbelorComponents.Numeration.GetNameKey(n_key).ToString(), font_control);
                    ec.Designator = ctl;
                    lEC_Keys.Add(ec);
                }


                FakeKey = new ElementaryComponent(img_key, yp_key);

            }

            /// <summary>
            /// Labels keys from key_short_name; a key number at or beyond that list's length gets
            /// no element, so lEC_Keys can be shorter than the descriptor's key list.
            /// </summary>
            public SchGroupVisClass(SchGroupClass SchDescriptor,
            Control.ControlCollection cc, Bitmap img_key, float yp_key, List<string> key_short_name)
            {
                Font font_control = new Font("Arial", 9);

                this.LogicType = SchDescriptor.LogicType;
                lEC_Keys = new List<ElementaryComponent>();

                lst_BaseLocations = new List<Point>();
                lst_Points = new List<List<Point>>();
                lst_BaseInPoints = new List<Point>();

                //Создание контролов
                foreach (int n_key in SchDescriptor.lst_NumKeys)
                {
                    if (n_key < key_short_name.Count)
                    {
                        ElementaryComponent ec = new ElementaryComponent(img_key, yp_key);
                        TxtLabel ctl = new TxtLabel(key_short_name[n_key].ToString(), font_control);
                        ec.Designator = ctl;
                        lEC_Keys.Add(ec);
                    }
                }


                FakeKey = new ElementaryComponent(img_key, yp_key);

            }

            /// <summary>
            /// SVG-path variant; labels use the raw key number.
            /// </summary>
            public SchGroupVisClass(SchGroupClass SchDescriptor,
            Control.ControlCollection cc, String svg_key_path)
            {
                string marker = "RSX";

                Font font_control = new Font("Arial", 7);

                this.LogicType = SchDescriptor.LogicType;
                lEC_Keys = new List<ElementaryComponent>();

                lst_BaseLocations = new List<Point>();
                lst_Points = new List<List<Point>>();
                lst_BaseInPoints = new List<Point>();

                //Создание контролов
                foreach (int n_key in SchDescriptor.lst_NumKeys)
                {
                    ElementaryComponent ec = new ElementaryComponent(svg_key_path);
                    TxtLabel ctl = new TxtLabel(marker + n_key.ToString(), font_control);
                    ec.Designator = ctl;
                    lEC_Keys.Add(ec);
                }

                
            }

            /// <summary>
            /// Computes each key's entry point relative to the group's top-left corner, starting at
            /// X = space and the first key's axis offset. With num_columns &lt;= 0 all keys go in
            /// one row; otherwise rows of num_columns keys are filled left to right. It reads
            /// FactWidth and YINDim, so CalcSize must run first.
            /// </summary>
            public void CalcBaseInPoints(int num_columns, int space, int txt_vspace)
            {
                this.NumColumns = num_columns;
                this.Space = space;

                int ai_x = space;

                int ai_y = 0;

                if (lEC_Keys.Count > 0)
                {
                    ai_y = lEC_Keys[0].GetYINDim();

                }

                this.lst_BaseInPoints.Clear();

                if (num_columns <= 0)
                {
                    for (int i = 0; i < lEC_Keys.Count; i++)
                    {

                        this.lst_BaseInPoints.Add(new Point(ai_x, ai_y));
                        // The next key starts one space after the current key's right edge.
                        ai_x += lEC_Keys[i].Size.Width + space;
                    }
                }
                else
                {
                    int n = 0;
                    while (n < lEC_Keys.Count)
                    {
                        //Перемещение по осям координат
                        ai_x = space;


                        //Выбор контролов для до полнения одной строки
                        for (int i = 0; i < num_columns; i++)
                        {
                            if (n >= lEC_Keys.Count) break;

                            this.lst_BaseInPoints.Add(new Point(ai_x, ai_y));
                            ai_x += lEC_Keys[n].Size.Width + space;

                            n++;

                        }

                        //Переход на следующую строку
                        if (n < lEC_Keys.Count)
                        {
                            // A new row moves down by one space plus the height of the key that
                            // starts it; with one column, 20-pixel keys and space 10, the entry Y
                            // values are a, a + 30 and a + 60, where a is the first key's axis
                            // offset.
                            ai_y += space + lEC_Keys[n].Size.Height;
                        }

                    }
                }

                // The group's entry and exit lie on the same horizontal axis at YINDim, at the
                // left and right edges.
                this.InPoint = new Point(0, this.YINDim);
                this.OutPoint = new Point(this.FactWidth, this.InPoint.Y);
            }

            public void SetLocationFromInPoint(Point in_point, int num_columns, int space, int txt_vspace)
            {


                CalcSize(num_columns, space);

                CalcBaseInPoints(num_columns, space, txt_vspace);

                // Location is the group's top-left corner in control coordinates, chosen so that
                // InPoint lands on in_point.
                this.Location = new Point (in_point.X, in_point.Y - this.YINDim) ;

                for (int i = 0; i < lEC_Keys.Count; i++)
                {
                    // Each base point is offset by Location to give the key's entry point in
                    // control coordinates; each label goes above its key.
                    Point cp = new Point(lst_BaseInPoints[i].X, lst_BaseInPoints[i].Y);
                    cp.Offset(this.Location);
                    lEC_Keys[i].SetLocationFromInPoint(cp);
                    lEC_Keys[i].SetTxtPoint_Top(txt_vspace);
                }

                // Wiring is built last because it reads the key positions just set.
                CalcListPoint(num_columns, this.LogicType);
            }


            /// <summary>
            /// Shifts a group-relative point by Location.
            /// </summary>
            Point PointRecalc(Point p)
            {
                return new Point(p.X + this.Location.X, p.Y + this.Location.Y);
            }
            public Point GetInPoint()
            {
                return this.PointRecalc(this.InPoint);
            }

            public Point GetOutPoint()
            {
                return this.PointRecalc(this.OutPoint);
            }

            /// <summary>
            /// AND draws the keys in series; OR with one column draws them in parallel between the
            /// group's entry and exit. A group without keys gets a straight line from entry to
            /// exit, and any other case leaves lst_Points empty.
            /// </summary>
            public void CalcListPoint(int num_columns, CommClassLib.ValbelorComponents.LogicTypes lt)
            {
                this.lst_Points.Clear();
                if (lEC_Keys.Count > 0)
                {
                    List<Point> l_point = new List<Point>(); //Для формирования ребра графа

                    if (lt == CommClassLib.ValbelorComponents.LogicTypes.AND)
                    {
                        // Start of the series chain: from the entry, vertically to the first key's
                        // axis, then into the first key.
                        Point i_pt, mid_pt, o_pt;
                        i_pt = this.GetInPoint();
                        l_point.Add(i_pt);

                        Point p = lEC_Keys[0].GetInPoint();

                        mid_pt = new Point(i_pt.X, p.Y);

                        l_point.Add(mid_pt);

                        l_point.Add(p);
                        lst_Points.Add(l_point);

                        for (int i = 0; i < lEC_Keys.Count - 1; i++)
                        {
                            l_point = new List<Point>();

                            o_pt = lEC_Keys[i].GetOutPoint();
                            l_point.Add(o_pt);

                            // Between keys, the line drops from key i's output to its bottom edge,
                            // runs across to key i+1's X, then goes up to that key's input; with
                            // one column this routes around the stack.
                            mid_pt = new Point(o_pt.X, lEC_Keys[i].Location.Y + lEC_Keys[i].Height);


                            Point ni_pt = lEC_Keys[i + 1].GetInPoint();
                            Point o_pt2 = new Point(ni_pt.X, mid_pt.Y);


                            l_point.Add(mid_pt);
                            l_point.Add(o_pt2);

                            l_point.Add(ni_pt);


                            lst_Points.Add(l_point);
                        }

                        // From the last key's output horizontally to the exit's X, then to the
                        // exit.
                        l_point = new List<Point>();
                        o_pt = lEC_Keys[lEC_Keys.Count - 1].GetOutPoint();
                        l_point.Add(o_pt);

                        p = this.GetOutPoint();

                        mid_pt = new Point(p.X, o_pt.Y);

                        l_point.Add(mid_pt);

                        l_point.Add(p);

                        lst_Points.Add(l_point);
                    }
                    else if (lt == CommClassLib.ValbelorComponents.LogicTypes.OR)
                    {
                        if (num_columns == 1)
                        {
                            //Граф соединительной схемы от i_po к элементам управления
                            for (int i = 0; i < lEC_Keys.Count; i++)
                            {
                                // Fan-out: from the entry, vertically to each key's axis, then
                                // into the key.
                                l_point = new List<Point>();
                                l_point.Add(this.GetInPoint());
                                Point o_pt, mid_pt;
                                o_pt = lEC_Keys[i].GetInPoint();
                                mid_pt = new Point(this.GetInPoint().X, o_pt.Y);
                                l_point.Add(mid_pt);
                                l_point.Add(o_pt);
                                lst_Points.Add(l_point);
                            }

                            for (int i = 0; i < lEC_Keys.Count; i++)
                            {
                                // Fan-in: from each key's output horizontally to the exit's X,
                                // then vertically to the exit.
                                l_point = new List<Point>();
                                Point o_pt, mid_pt;
                                o_pt = lEC_Keys[i].GetOutPoint();
                                mid_pt = new Point(this.GetOutPoint().X, o_pt.Y);
                                l_point.Add(o_pt);
                                l_point.Add(mid_pt);
                                l_point.Add(this.GetOutPoint());
                                lst_Points.Add(l_point);
                            }
                        }

                    }

                }

                else
                {
                    // Without keys the group is a straight through-line.
                    List<Point> l_point = new List<Point>();

                    l_point.Add(this.GetInPoint());
                    l_point.Add(this.GetOutPoint());
                    lst_Points.Add(l_point);
                }

            }

            /// <summary>
            /// Sets FactWidth, FactHeight and YINDim and returns the size. Grid width is
            /// num_columns key widths plus num_columns + 1 spaces, and the row count is the key
            /// count divided by the columns, rounded up. The first key's size is used for every
            /// cell.
            /// </summary>
            public Size CalcSize(int num_columns, int space)
            {

                if (this.lEC_Keys.Count > 0)
                {
                    if (num_columns > 0)
                    {
                        this.FactWidth = this.lEC_Keys[0].Size.Width * num_columns + space * (num_columns + 1);

                        // Example: 5 keys in 2 columns give 3 rows, and 4 keys give 2.
                        int RowsCount = (lEC_Keys.Count % num_columns > 0) ? (lEC_Keys.Count / num_columns + 1) : lEC_Keys.Count / num_columns ;

                        this.FactHeight = this.lEC_Keys[0].Size.Height * RowsCount + space * (RowsCount - 1);
                        // An odd row count puts the axis on the middle row: with 5 rows, key
                        // height 20, space 10 and key axis 8, YINDim = 30 * 2 + 8 = 68. An even
                        // row count uses half the total height.
                        if (RowsCount % 2 == 1)
                        {
                            int MidRowNum = RowsCount / 2;
                            this.YINDim = (lEC_Keys[0].Height + space) * MidRowNum + lEC_Keys[MidRowNum].GetYINDim();
                        }
                        else
                        {
                            this.YINDim = this.FactHeight / 2;
                        }

                    }
                    else
                    {
                        // Single row: all key widths plus one space at each side and between keys;
                        // the axis comes from the first key's proportion.
                        this.FactWidth = this.lEC_Keys[0].Size.Width * this.lEC_Keys.Count + space * (lEC_Keys.Count + 1);

                        this.FactHeight = this.lEC_Keys[0].Size.Height;
                        this.YINDim = (int)(this.lEC_Keys[0].GetYprop() * this.lEC_Keys[0].Size.Height);

                    }
                }
                else
                {
                    // Empty group: one key-sized cell with a space on each side, so the
                    // through-line has length.
                    this.FactWidth = this.FakeKey.Size.Width + space * 2;

                    this.FactHeight = this.FakeKey.Size.Height;
                    this.YINDim = (int)(this.FakeKey.GetYprop() * this.FakeKey.Size.Height);

                }

                return new Size(this.FactWidth, this.FactHeight);

            }
            public int GetYINDim()
            {
                return this.YINDim;
            }

        }


        /// <summary>
        /// Relay group laid out in one row along a shared axis: the key group, then the coil, then
        /// the contact with its terminals. CalcSize derives the axis and the height from the three
        /// parts; SetLocationFromInPoint places them and gathers their wiring into lst_Points,
        /// which GetSchBmp draws.
        /// </summary>
        private class RelSchGroupClass
        {

            public CommClassLib.ValbelorComponents.LogicTypes LogicType; //Характер соединения в группе контактов

            public SchGroupVisClass SchGrp;
            public ClemmGroupVisClass ClemmGrp;
            public ElementaryComponent EC_RelayCoil;

            //Точка входа всей группы контактов
            public Point InPoint;
            //Точка выхода всей группы контактов
            public Point OutPoint;
            //Точка входа отрицательного питания
            public Point InPowerPoint;


            //Количество колонок с которым происходит размещение
            int NumColumns;

            //Гарантированное расстояние между контролами
            int Space;

            //Фактический размер группы контактов
            int FactWidth, FactHeight;

            //Отступ по Y до оси контакта 
            int YINDim;

            public List<List<Point>> lst_Points; //Отрезки соединительных линий

            public List<Point> lst_Neg; //Отрезки соединительных линий - 

            Point Location; //Расположение графа соединительной схемы

            float Yp_key;

            /// <summary>
            /// Builds the key group, the contact and terminal group, and the coil from the given
            /// images; this constructor adds none of them to cc.
            /// </summary>
            public RelSchGroupClass(SchGroupClass SchDescriptor,
            Control.ControlCollection cc, Bitmap img_key, float yp_key,
                Bitmap img_relaycontact, float yp_relaycontact, Bitmap img_clemma, float yp_clemma, Bitmap img_relay_coil, float yp_relay_coil)
            {
                Yp_key = yp_key;
                this.LogicType = SchDescriptor.LogicType;
                Font font_control = new Font("Arial", 7);


                SchGrp = new SchGroupVisClass(SchDescriptor, cc, img_key, yp_key);
                ClemmGrp = new ClemmGroupVisClass(SchDescriptor, cc, img_relaycontact, yp_relaycontact ,img_clemma, yp_clemma);


                //++++++++++++++++EC_relay_coil+++++++++++++++
                EC_RelayCoil = new ElementaryComponent(img_relay_coil, yp_relay_coil);//Привод реле


                TxtLabel ctl;

                ctl = new TxtLabel("KL" + CommClassLib.ValbelorComponents.Numeration.GetNameRelay(SchDescriptor.NumRelay).ToString(), font_control);

                EC_RelayCoil.Designator = ctl;

                lst_Neg = new List<Point>();
            }

            /// <summary>
            /// SVG-path variant: the coil and the contact and terminal elements are added to cc,
            /// but the key elements are not.
            /// </summary>
            public RelSchGroupClass(SchGroupClass SchDescriptor,
            Control.ControlCollection cc, String svg_key_path, String svg_relaycontact_path, String svg_clemma_path,
            String svg_relay_coil_path)
            {
                this.LogicType = SchDescriptor.LogicType;

                Yp_key = 0.5f;

                Font font_control = new Font("Arial", 7);


                SchGrp = new SchGroupVisClass(SchDescriptor, cc, svg_key_path);
                ClemmGrp = new ClemmGroupVisClass(SchDescriptor, cc, svg_relaycontact_path, svg_clemma_path);


                //++++++++++++++++EC_relay_coil+++++++++++++++
                EC_RelayCoil = new ElementaryComponent(svg_relay_coil_path);//Привод реле


                TxtLabel ctl;

                ctl = new TxtLabel("KL" + CommClassLib.ValbelorComponents.Numeration.GetNameRelay(SchDescriptor.NumRelay).ToString(), font_control);

                EC_RelayCoil.Designator = ctl;

                cc.Add(EC_RelayCoil);
            }


            /// <summary>
            /// Same as the first bitmap variant, but key labels come from key_short_name and the
            /// coil label uses a 9-point font.
            /// </summary>
            public RelSchGroupClass(SchGroupClass SchDescriptor,
            Control.ControlCollection cc, Bitmap img_key, float yp_key,
            Bitmap img_relaycontact, float yp_relaycontact, Bitmap img_clemma, float yp_clemma, Bitmap img_relay_coil, float yp_relay_coil, List<string> key_short_name)
            {
                Yp_key = yp_key;
                this.LogicType = SchDescriptor.LogicType;
                Font font_control = new Font("Arial", 9);


                SchGrp = new SchGroupVisClass(SchDescriptor, cc, img_key, yp_key, key_short_name);
                ClemmGrp = new ClemmGroupVisClass(SchDescriptor, cc, img_relaycontact, yp_relaycontact, img_clemma, yp_clemma);


                //++++++++++++++++EC_relay_coil+++++++++++++++
                EC_RelayCoil = new ElementaryComponent(img_relay_coil, yp_relay_coil);//Привод реле


                TxtLabel ctl;

                ctl = new TxtLabel("KL" + CommClassLib.ValbelorComponents.Numeration.GetNameRelay(SchDescriptor.NumRelay).ToString(), font_control);

                EC_RelayCoil.Designator = ctl;

                lst_Neg = new List<Point>();
            }

            /// <summary>
            /// The key group is always laid out in one column, which is the column count for which
            /// CalcListPoint draws OR wiring.
            /// </summary>
            int GetNumColumns()
            {
                return 1;
            }
            public int GetYINDim()
            {
                return this.YINDim;
            }


            Point PointRecalc(Point p)
            {
                return new Point(p.X + this.Location.X, p.Y + this.Location.Y);
            }

            /// <summary>
            /// Returns the coil's power point as set by SetLocationFromInPoint; that point is
            /// already in control coordinates, so no Location shift is applied.
            /// </summary>
            public Point GetInNegPoint()
            {
                return new Point(InPowerPoint.X, InPowerPoint.Y);
            }
            public Point GetInPoint()
            {
                return this.PointRecalc(this.InPoint);
            }

            public Point GetOutPoint()
            {
                return this.PointRecalc(this.OutPoint);
            }
            /// <summary>
            /// Places the group so that its axis passes through in_point. CalcSize runs first to
            /// refresh YINDim and the part sizes; the parts are then laid out left to right, and
            /// the wiring list is rebuilt from scratch.
            /// </summary>
            public void SetLocationFromInPoint(Point in_point, int space)
            {
                Size SchSize = SchGrp.CalcSize(GetNumColumns(), space);
                Size ClemmSize = ClemmGrp.CalcSize(space);
                Size FactSize = CalcSize(space);


                // Location is the top-left corner; only PointRecalc reads it, for GetInPoint and
                // GetOutPoint.
                this.Location = new Point(in_point.X, in_point.Y - this.YINDim);

                int ai_x = in_point.X;
                int ai_y = in_point.Y;

                //Вычисление координат контролов схемы и вывод графа на одну строку
                //Размещение группы ключей

                SchGrp.SetLocationFromInPoint(new Point(ai_x, ai_y), this.GetNumColumns(), space, -1);

                //Размещение контакта
                ai_x += SchSize.Width + space;
                // The coil's entry is one space past the key group's width, on the same axis Y.
                EC_RelayCoil.SetLocationFromInPoint(new Point(ai_x, ai_y));

                //Размещение контролов схемы
                ai_x += EC_RelayCoil.Width + 2 * space;


                //Размещение клемм
                ClemmGrp.SetLocationFromInPoint(space, new Point(ai_x, EC_RelayCoil.GetOutPoint().Y));





                //Вычисление точек вершин графа схемы
                lst_Points = new List<List<Point>>();
                //Добавление линий схемы группы ключей 
                foreach (List<Point> lP in SchGrp.lst_Points)
                {
                    // The key group's polylines are added by reference, so both lists share the
                    // same point lists.
                    lst_Points.Add(lP);
                }

                List<Point> l_point = new List<Point>(); //Для формирования ребра графа


                //Соединение выхода схемы с привидом реле
                l_point = new List<Point>();
                // Key group exit to coil input.
                l_point.Add(SchGrp.GetOutPoint());
                l_point.Add(EC_RelayCoil.GetInPoint());
                lst_Points.Add(l_point);


                //Соединение привода реле с +5В
                l_point = new List<Point>();
                // From the coil output the line goes right by one space, then up to the coil's top
                // edge; the corner point becomes InPowerPoint, where SetSch joins the second
                // supply line.
                Point ep = EC_RelayCoil.GetOutPoint();
                l_point.Add(ep);

                Point mid_p = new Point(ep.X + space, ep.Y);
                l_point.Add(mid_p);


                Point top = new Point(mid_p.X, EC_RelayCoil.Location.Y);
                l_point.Add(top);

                this.InPowerPoint = mid_p;

                lst_Points.Add(l_point);

                lst_Neg.Add(new Point(this.InPowerPoint.X, 0));
                lst_Neg.Add(new Point(this.InPowerPoint.X, this.FactHeight));


                //Добавление линий схемы клемм прибора
                foreach (List<Point> lP in ClemmGrp.lst_Points)
                {
                    lst_Points.Add(lP);
                }



                //Размещение контрола ККМ
                EC_RelayCoil.SetTxtPoint_Top(-1);


            }

            /// <summary>
            /// Width sums the key group, coil and terminal group plus five spaces. YINDim is the
            /// largest of the three axis offsets, and the height adds the largest part below the
            /// axis, so parts of different heights share one axis. Example: axis offsets 30, 25 and
            /// 10 with below-axis heights 40, 20 and 15 give YINDim 30 and height 70.
            /// </summary>
            public Size CalcSize(int space)
            {


                Size SchSize;
                Size ClemmSize;
                Size FactSize = new Size();

                SchSize = SchGrp.CalcSize(GetNumColumns(), space);
                ClemmSize = ClemmGrp.CalcSize(space);


                FactSize.Width = space + SchSize.Width + space +
                                     EC_RelayCoil.Width + 2 * space +
                                     ClemmSize.Width + space;

                this.YINDim = Math.Max(Math.Max(SchGrp.GetYINDim(), ClemmGrp.GetYINDim()), EC_RelayCoil.GetYINDim());


                int Fact_DownH = Math.Max(Math.Max(SchSize.Height - SchGrp.GetYINDim(), ClemmSize.Height - ClemmGrp.GetYINDim()), EC_RelayCoil.Height - EC_RelayCoil.GetYINDim());

                FactSize.Height = Fact_DownH + this.YINDim;


                // Entry and exit lie on the shared axis at the left and right edges, relative to
                // Location.
                this.InPoint = new Point(0, this.YINDim);
                this.OutPoint = new Point(FactSize.Width, this.YINDim);

                return FactSize;
            }
        }
        /// <summary>
        /// Parsed group: key numbers, logic type, relay number (-1 for the main group, 0 to 23 for
        /// relay groups as PathParse assigns them), module number and the key count from the
        /// header.
        /// </summary>
        public class SchGroupClass
        {
            public List<int> lst_NumKeys;

            public CommClassLib.ValbelorComponents.LogicTypes LogicType;//Характер соединения в группе контактов

            public int NumRelay;//Номер реле
            public int NumERM;//Номер ERM
            public int NumKeys;//Количество управляемых ключей

            /// <summary>
            /// Network prefix copied from the command by SetSch; a nonzero value is prepended to
            /// terminal labels.
            /// </summary>
            public byte ntwrkPrefixERM = 0;

            public SchGroupClass()
            {
                this.lst_NumKeys = new List<int>();
            }

            /// <summary>
            /// Creates a group for the given relay number with an empty key list.
            /// </summary>
            public SchGroupClass(int num_relay)
            {
                this.lst_NumKeys = new List<int>();
                this.NumRelay = num_relay;
            }
            public void KeyAdd(int n_key)
            {
                this.lst_NumKeys.Add(n_key);
            }
        }

        /// <summary>
        /// Standard disposal of the designer component container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: creates the component container and sets font-based scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }


    }

}
