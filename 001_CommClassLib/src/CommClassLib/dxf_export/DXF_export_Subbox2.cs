/*
 * Lays out one command's control circuit as a DXF drawing block: a command port, a main key group
 * fed straight from the port, and a row per relay group holding keys, a relay coil, a relay
 * contact and two clemmas. SetSch is the entry point: it parses the descriptor bytes through
 * PathAdd, PathParse and SchParse into SchGroupClass records, builds the nested visual classes
 * from them, stacks the relay rows downward from TOP_MARGIN and places the port and main group
 * against them. It also stores Width, Height and the wiring point lists. GetSchEntitiesLst must
 * run after SetSch and turns the stored components and polylines into numbered DXF entities.
 * Coordinates are local to the block and are moved by Location or by the location argument.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CommClassLib.ValbelorComponents;
using CommClassLib.SchEditor;

namespace CommClassLib.dxf_export
{

    public class DXF_export_Subbox2
    {
        /// <summary>
        /// Horizontal gap passed to SetTxtPoint_Left for the clemma labels in ClemmGroupVisClass.
        /// </summary>
        const int TXT_HSPACE = 2;
        const float WIDTH_CLEMMA = 2.4301f;
        const float HEIGHT_CLEMMA = 2.4301f;
        const float WIDTH_CMDPORT = 12f;
        const float HEIGHT_CMDPORT = 7f;
        const float WIDTH_KEY = 16.0f;
        const float HEIGHT_KEY = 8.6153f;
        const float WIDTH_RELAYCOIL = 10.0f;
        const float HEIGHT_RELAYCOIL = 12.0f;
        const float WIDTH_RELAYCONTACT = 12.0f;
        const float HEIGHT_RELAYCONTACT = 4.0f;
        const float WIDTH_SPACE = 12.0f;
        const float HEIGHT_SPACE = 12.0f;
        /// <summary>
        /// Vertical text gap passed to SetTxtPoint_Top for the port, the keys, the relay contact
        /// and the relay coil.
        /// </summary>
        const float TXT_VSPACE = 2.0f;
        /// <summary>
        /// Y at which the first row starts; SetSch also uses it as the lowest allowed top for the
        /// main group.
        /// </summary>
        const float TOP_MARGIN = 10.0f;
        const float RIGHT_MARGIN = 10.0f;
        const float BOTTOM_MARGIN = 10.0f;
        /// <summary>
        /// First descriptor number GetSchEntitiesLst gives out; SetSubboxStartIndex replaces the
        /// default of 100.
        /// </summary>
        int StartIndex = 100;
        //----------------------

        DXF_ElementaryComponent EC_CmdPort;//команда
        /// <summary>
        /// One entry per relay-controlled circuit; SetSch appends to it and does not clear it
        /// first.
        /// </summary>
        List<RelSchGroupClass> lst_RelGrp;//группы схем, управляемых реле
        SchGroupVisClass main_GrpVis;//группа схем для команд, которые  ничего не включают
        /// <summary>
        /// Both counters are written by PathAdd from the descriptor; GetSchEntitiesLst draws
        /// nothing when NumCmd is 0xFF.
        /// </summary>
        int NumCmd;
        int NumERM;
        /// <summary>
        /// Parsed circuits in array order: index 0 is the directly driven group (NumRelay -1), and
        /// the rest are relay groups.
        /// </summary>
        List<SchGroupClass> lst_SchDescriptor;
        /// <summary>
        /// Wiring polylines owned by the subbox itself: port to main group, main group to the relay
        /// bus, bus to each relay row, and power rail 1 to the port.
        /// </summary>
        List<List<PointF>> lst_Points;
        /// <summary>
        /// Vertical power rail 1 at X = 4, from Y = 0 to Height.
        /// </summary>
        List<PointF> lst_Power1;
        /// <summary>
        /// Power rail 2: starts at Y = 0, passes through each relay row's InPowerPoint and ends at
        /// Y = Height.
        /// </summary>
        List<PointF> lst_Power2;
        /// <summary>
        /// Rail end points in local coordinates; the GetIn/OutPower getters add Location.
        /// </summary>
        PointF InPower1;
        PointF OutPower1;
        PointF InPower2;
        PointF OutPower2;


        /// <summary>
        /// Block size, set by SetSch and including RIGHT_MARGIN and BOTTOM_MARGIN.
        /// </summary>
        public float Width;
        public float Height;
        public PointF Location;//от левого верхнего угла booklet-а

        /// <summary>
        /// Low six bits of a group's header byte hold the number of key bytes that follow, so a
        /// group lists at most 63 keys.
        /// </summary>
        const byte KEY_NBR_MASK = 0x3F;

        /// <summary>
        /// Makes the lists empty; nothing is drawable until SetSch has run.
        /// </summary>
        public DXF_export_Subbox2()
        {
            NumCmd = 0;
            lst_SchDescriptor = new List<SchGroupClass>();
            lst_RelGrp = new List<RelSchGroupClass>();
            lst_Points = new List<List<PointF>>();
            lst_Power2 = new List<PointF>();
            lst_Power1 = new List<PointF>();
        }

        /// <summary>
        /// Returns 1 whatever the logic type, so keys stack in one column, the only column count
        /// for which CalcListPoint wires OR logic.
        /// </summary>
        int GetNumColumns(LogicTypes lt)
        {
            return 1;
        }

        public int GetNumCmd()
        {
            return NumCmd;
        }

        public int GetNumERM()
        {
            return NumERM;
        }

        /// <summary>
        /// Builds the layout and key designators from key_short_name, indexed by key number; space
        /// is the grid step used for every gap. Relay rows are sized first, then the port, the main
        /// group and the rows are placed, then Width and Height are computed, and last the wiring
        /// and power rails are recorded.
        /// </summary>
        public void SetSch(CmdDescrStruct descr, float space, List<string> key_short_name)//space(scale) - для маштабирования
        {
            int begin_iter = 0;
            PointF point_top = new PointF(0, 0);
            string designator;

            string ntwrkPrefixMod = null;
            // A zero prefix leaves ntwrkPrefixMod null, and string concatenation treats null as
            // empty.
            if(descr.ntwrkPrefixMod != 0)
            {
                ntwrkPrefixMod = descr.ntwrkPrefixMod.ToString();
            }

            EC_CmdPort = new DXF_ElementaryComponent("CMDPORT");

            // Example: prefix 3 and NumCmd 0 give "3ВХ1"; prefix 0 gives "ВХ1".
            designator = ntwrkPrefixMod + "ВХ"+ (descr.NumCmd+1).ToString();
            EC_CmdPort.Designator = designator;
            // Leaves one column for the port: 2*space of left gap, the port width, then one space
            // before the main group.
            point_top.X = 2*space + EC_CmdPort.Width + space;
            point_top.Y = TOP_MARGIN;

            
            lst_SchDescriptor = new List<SchGroupClass>();
            // Fills lst_SchDescriptor from the descriptor bytes; PathParse always adds the direct
            // group first.
            PathAdd(descr.NumCmd, descr.NumMod, descr.Describer, descr.ntwrkPrefixMod);
            if( lst_SchDescriptor.Count > 0)
            {
                PointF key_upleft_loc = new PointF();
                SizeF size_grp = new SizeF();
                List<PointF> lst_ClemmLocation = new List<PointF>();
                List<SizeF> lst_sizeRelayCntct_Clemma = new List<SizeF>();
                float max_width = 0f;
                key_upleft_loc = new PointF(point_top.X, point_top.Y);//вывешиваем в начала локации для keys

                // NumRelay -1 marks the directly driven group; it becomes main_GrpVis and the
                // relay loop starts after it.
                if (lst_SchDescriptor[0].NumRelay == -1)
                {//начинаем с главной группы
                    main_GrpVis = new SchGroupVisClass(lst_SchDescriptor[0], 0, key_short_name);
                    size_grp = main_GrpVis.CalcSize(GetNumColumns(main_GrpVis.LogicType), space);
                    begin_iter = 1;
                }

                if (begin_iter > 0)
                {
                    // Relay rows start to the right of the main group.
                    point_top.X += size_grp.Width;//комманды	
                }

                // Each relay row is sized before any is placed; lst_ClemmLocation records the
                // in-point of each row (row top plus its YINDim), and point_top.Y moves down by
                // the row height plus one space.
                for (int i = begin_iter; i < lst_SchDescriptor.Count; i++)
                {
                    //одна итерация-одна управляемая цепь с реле
                    lst_RelGrp.Add(new RelSchGroupClass(lst_SchDescriptor[i], 0, 0, 0, 0, key_short_name));
                    lst_sizeRelayCntct_Clemma.Add(lst_RelGrp[lst_RelGrp.Count - 1].CalcSize(space));
                    //предполагаемая точка вывешивания цепи и объекта
                    lst_ClemmLocation.Add(new PointF(point_top.X, point_top.Y + lst_RelGrp[lst_RelGrp.Count - 1].GetYINDim()));//для SchGroupVisClass
                    point_top.Y = point_top.Y + lst_sizeRelayCntct_Clemma[lst_sizeRelayCntct_Clemma.Count - 1].Height + space;//после цепи нужно пропустить одну клетку для пробела(width space)
                    // All rows share one left X, so the widest row fixes the block width.
                    max_width = Math.Max(max_width, lst_sizeRelayCntct_Clemma[lst_sizeRelayCntct_Clemma.Count - 1].Width);
                }

                // Vertical placement of the port: with one relay row it takes that row's in-point
                // Y, with several it takes half the stack height below the first row's top, and
                // with none it sits half a port height lower.
                if (begin_iter > 0)
                {
                    //CMD port
                    if (lst_RelGrp.Count > 0)
                    {
                        if (lst_RelGrp.Count == 1)
                        {
                            point_top = new PointF(0, lst_RelGrp[0].GetInPoint().Y);
                        }
                        else
                        {
                            // Example with two rows of height 40, YINDim 20 and space 12:
                            // in-points at 30 and 82, so Y = 10 + (82 - 30 + 40) / 2 = 56, the
                            // middle of the stack from 10 to 102.
                            point_top = new PointF(0, lst_ClemmLocation[0].Y - lst_RelGrp[0].GetYINDim() + (lst_ClemmLocation[lst_RelGrp.Count - 1].Y - lst_ClemmLocation[0].Y + lst_sizeRelayCntct_Clemma[lst_RelGrp.Count - 1].Height) / 2);
                        }
                    }
                    else
                    {
                        point_top.Y += EC_CmdPort.Height / 2;
                    }

                    // Keeps the main group from starting above the top margin: its in-point may
                    // not be higher than half its height below TOP_MARGIN.
                    key_upleft_loc.Y = Math.Max(point_top.Y, size_grp.Height / 2 + TOP_MARGIN);

                    point_top.Y = key_upleft_loc.Y;
                    point_top.X = 2 * space;
                    // Port and main group share one in-point Y, so the line between them is
                    // horizontal.
                    EC_CmdPort.SetLocationFromInPoint(point_top);
                    EC_CmdPort.SetTxtPoint_Top(TXT_VSPACE);
                }
                // key_upleft_loc now serves as the main group's in-point, not as its corner.
                main_GrpVis.SetLocationFromInPoint(key_upleft_loc, GetNumColumns(main_GrpVis.LogicType), space, TXT_VSPACE);

                // Places each relay row from the in-point it was given in the sizing loop.
                for (int i = 0; i < lst_RelGrp.Count; i++)
                {
                    lst_RelGrp[i].SetLocationFromInPoint(lst_ClemmLocation[i], space);
                }

                if ( lst_ClemmLocation.Count > 0 )
                {
                    // lst_ClemmLocation[0].X is the common left edge of all rows.
                    Width = lst_ClemmLocation[0].X + max_width;
                }
                else
                {
                    if (lst_SchDescriptor[0].NumRelay == -1)
                    {
                        Width = key_upleft_loc.X + size_grp.Width;//по правому краю привязано
                    }
                }
                // Width is added to, not set, so it keeps any earlier value when neither branch
                // above sets it.
                Width += RIGHT_MARGIN;

                float height = 0;

                if (lst_ClemmLocation.Count > 0)
                {
                    // Bottom of the last row, from its in-point plus its full height.
                    height = lst_ClemmLocation[lst_ClemmLocation.Count - 1].Y + lst_sizeRelayCntct_Clemma[lst_sizeRelayCntct_Clemma.Count - 1].Height;
                }

                if (lst_SchDescriptor[0].NumRelay == -1)//у главно группы
                {
                    // Uses the main group's in-point Y plus its whole height, which is at least
                    // its true bottom.
                    height = Math.Max(size_grp.Height + key_upleft_loc.Y, height);
                }

                float height_cmd_port = EC_CmdPort.Location.Y + EC_CmdPort.Height;

                // The port can reach lower than the groups; the block height covers whichever is
                // lower.
                height = (height < height_cmd_port) ? height_cmd_port : height;
                height += BOTTOM_MARGIN;

                Height = height;


                List<PointF> lst_points_temp;
                //Points					
                lst_points_temp = new List<PointF>();
                // Port output to main group input.
                lst_points_temp.Add(EC_CmdPort.GetOutPoint());
                lst_points_temp.Add(main_GrpVis.GetInPoint());
                lst_Points.Add(lst_points_temp);

                lst_points_temp = new List<PointF>();
                lst_points_temp.Add(main_GrpVis.GetOutPoint());
                // The main group's output feeds a vertical bus at the relay rows' common left X,
                // and each row's in-point is joined to that bus.
                if (lst_RelGrp.Count > 0)
                {
                    PointF power_point = new PointF(lst_RelGrp[0].GetInPoint().X, main_GrpVis.GetOutPoint().Y);
                    lst_points_temp.Add(power_point);
                    lst_Points.Add(lst_points_temp);
                    // Rail 2 runs from the top edge at the first row's InPowerPoint X, through
                    // every row's power point, to the bottom edge.
                    PointF inpow = lst_RelGrp[0].GetInNegPoint();
                    inpow.Y = 0;
                    InPower2 = inpow;
                    lst_Power2.Add(inpow);
                    for (int i = 0; i < lst_RelGrp.Count; i++)
                    {
                        lst_points_temp = new List<PointF>();
                        lst_points_temp.Add(power_point);
                        lst_points_temp.Add(lst_RelGrp[i].GetInPoint());
                        lst_Points.Add(lst_points_temp);
                        lst_Power2.Add(lst_RelGrp[i].GetInNegPoint());
                    }
                    PointF outpow = lst_RelGrp[0].GetInNegPoint();
                    outpow.Y = Height;
                    lst_Power2.Add(outpow);
                    OutPower2 = outpow;
                }
            }
            else
            {
                // With no parsed circuits the block is only the port, at whatever location it
                // already has.
                Width = EC_CmdPort.Location.X + EC_CmdPort.Width;
                Height = EC_CmdPort.Location.Y + EC_CmdPort.Height;
            }

            // Rail 1 spans the full block height at X = 4, and the port input is joined to it by a
            // horizontal line.
            InPower1 = new PointF(4, 0);
            OutPower1 = new PointF(4, Height);
            lst_Power1.Add(InPower1);
            lst_Power1.Add(OutPower1);
            List<PointF> lst_points;
            //добавляю getin command port-а
            lst_points = new List<PointF>();
            PointF pcmd_in = EC_CmdPort.GetInPoint();
            lst_points.Add(pcmd_in);
            lst_points.Add(new PointF(4, pcmd_in.Y));
            lst_Points.Add(lst_points);
        }

        /// <summary>
        /// Same layout as the other SetSch overload; the key designators come from
        /// Numeration.GetNameKey with an "RSX" prefix instead of from a short-name list.
        /// </summary>
        public void SetSch(CmdDescrStruct descr, float space)//space(scale) - для маштабирования
        {
            int begin_iter = 0;
            PointF point_top = new PointF(0, 0);
            string designator;

            string ntwrkPrefixMod = null;
            if (descr.ntwrkPrefixMod != 0)
            {
                ntwrkPrefixMod = descr.ntwrkPrefixMod.ToString();
            }

            EC_CmdPort = new DXF_ElementaryComponent("CMDPORT");

            designator = ntwrkPrefixMod + "ВХ" + (descr.NumCmd + 1).ToString();
            EC_CmdPort.Designator = designator;
            point_top.X = 2 * space + EC_CmdPort.Width + space;
            point_top.Y = TOP_MARGIN;


            lst_SchDescriptor = new List<SchGroupClass>();
            PathAdd(descr.NumCmd, descr.NumMod, descr.Describer, descr.ntwrkPrefixMod);
            if (lst_SchDescriptor.Count > 0)
            {
                PointF key_upleft_loc = new PointF();
                SizeF size_grp = new SizeF();
                List<PointF> lst_ClemmLocation = new List<PointF>();
                List<SizeF> lst_sizeRelayCntct_Clemma = new List<SizeF>();
                float max_width = 0;
                key_upleft_loc = new PointF(point_top.X, point_top.Y);//вывешиваем в начала локации для keys

                if (lst_SchDescriptor[0].NumRelay == -1)
                {//начинаем с главной группы
                    // The constructor without key_short_name makes one key component per key
                    // number, with none skipped.
                    main_GrpVis = new SchGroupVisClass(lst_SchDescriptor[0], 0);
                    size_grp = main_GrpVis.CalcSize(GetNumColumns(main_GrpVis.LogicType), space);
                    begin_iter = 1;
                }

                if (begin_iter > 0)
                {
                    point_top.X += size_grp.Width;//комманды	
                }

                for (int i = begin_iter; i < lst_SchDescriptor.Count; i++)
                {
                    //одна итерация-одна управляемая цепь с реле
                    lst_RelGrp.Add(new RelSchGroupClass(lst_SchDescriptor[i], 0, 0, 0, 0));
                    lst_sizeRelayCntct_Clemma.Add(lst_RelGrp[lst_RelGrp.Count - 1].CalcSize(space));
                    //предполагаемая точка вывешивания цепи и объекта
                    lst_ClemmLocation.Add(new PointF(point_top.X, point_top.Y + lst_RelGrp[lst_RelGrp.Count - 1].GetYINDim()));//для SchGroupVisClass
                    // Rows stack with one space between them, as in the other overload.
                    point_top.Y = point_top.Y + lst_sizeRelayCntct_Clemma[lst_sizeRelayCntct_Clemma.Count - 1].Height + space;//после цепи нужно пропустить одну клетку для пробела(width space)
                    max_width = Math.Max(max_width, lst_sizeRelayCntct_Clemma[lst_sizeRelayCntct_Clemma.Count - 1].Width);
                }

                if (begin_iter > 0)
                {
                    //CMD port
                    if (lst_RelGrp.Count > 0)
                    {
                        if (lst_RelGrp.Count == 1)
                        {
                            point_top = new PointF(0, lst_RelGrp[0].GetInPoint().Y);
                        }
                        else
                        {
                            point_top = new PointF(0, lst_ClemmLocation[0].Y - lst_RelGrp[0].GetYINDim() + (lst_ClemmLocation[lst_RelGrp.Count - 1].Y - lst_ClemmLocation[0].Y + lst_sizeRelayCntct_Clemma[lst_RelGrp.Count - 1].Height) / 2);
                        }
                    }
                    else
                    {
                        point_top.Y += EC_CmdPort.Height / 2;
                    }

                    // Same rule as the other overload: the main group's in-point sits no higher
                    // than half its height below TOP_MARGIN.
                    key_upleft_loc.Y = Math.Max(point_top.Y, size_grp.Height / 2 + TOP_MARGIN);

                    point_top.Y = key_upleft_loc.Y;
                    point_top.X = 2 * space;
                    EC_CmdPort.SetLocationFromInPoint(point_top);
                    EC_CmdPort.SetTxtPoint_Top(TXT_VSPACE);
                }
                main_GrpVis.SetLocationFromInPoint(key_upleft_loc, GetNumColumns(main_GrpVis.LogicType), space, TXT_VSPACE);

                for (int i = 0; i < lst_RelGrp.Count; i++)
                {
                    lst_RelGrp[i].SetLocationFromInPoint(lst_ClemmLocation[i], space);
                }

                if (lst_ClemmLocation.Count > 0)
                {
                    Width = lst_ClemmLocation[0].X + max_width;
                }
                else
                {
                    if (lst_SchDescriptor[0].NumRelay == -1)
                    {
                        Width = key_upleft_loc.X + size_grp.Width;//по правому краю привязано
                    }
                }
                Width += RIGHT_MARGIN;

                float height = 0;

                if (lst_ClemmLocation.Count > 0)
                {
                    height = lst_ClemmLocation[lst_ClemmLocation.Count - 1].Y + lst_sizeRelayCntct_Clemma[lst_sizeRelayCntct_Clemma.Count - 1].Height;
                }

                if (lst_SchDescriptor[0].NumRelay == -1)//у главно группы
                {
                    height = Math.Max(size_grp.Height + key_upleft_loc.Y, height);
                }

                float height_cmd_port = EC_CmdPort.Location.Y + EC_CmdPort.Height;

                height = (height < height_cmd_port) ? height_cmd_port : height;
                height += BOTTOM_MARGIN;

                Height = height;


                List<PointF> lst_points_temp;
                //Points					
                lst_points_temp = new List<PointF>();
                lst_points_temp.Add(EC_CmdPort.GetOutPoint());
                lst_points_temp.Add(main_GrpVis.GetInPoint());
                lst_Points.Add(lst_points_temp);

                lst_points_temp = new List<PointF>();
                lst_points_temp.Add(main_GrpVis.GetOutPoint());
                // The relay bus and rail 2 are recorded only when relay rows exist; the main
                // group's output line is otherwise left out.
                if (lst_RelGrp.Count > 0)
                {
                    PointF power_point = new PointF(lst_RelGrp[0].GetInPoint().X, main_GrpVis.GetOutPoint().Y);
                    lst_points_temp.Add(power_point);
                    lst_Points.Add(lst_points_temp);
                    PointF inpow = lst_RelGrp[0].GetInNegPoint();
                    inpow.Y = 0;
                    InPower2 = inpow;
                    lst_Power2.Add(inpow);
                    for (int i = 0; i < lst_RelGrp.Count; i++)
                    {
                        lst_points_temp = new List<PointF>();
                        lst_points_temp.Add(power_point);
                        lst_points_temp.Add(lst_RelGrp[i].GetInPoint());
                        lst_Points.Add(lst_points_temp);
                        lst_Power2.Add(lst_RelGrp[i].GetInNegPoint());
                    }
                    PointF outpow = lst_RelGrp[0].GetInNegPoint();
                    outpow.Y = Height;
                    lst_Power2.Add(outpow);
                    OutPower2 = outpow;
                }
            }
            else
            {
                Width = EC_CmdPort.Location.X + EC_CmdPort.Width;
                Height = EC_CmdPort.Location.Y + EC_CmdPort.Height;
            }

            // Rail 1 and the port link are added in both branches, so every laid-out block has
            // them.
            InPower1 = new PointF(4, 0);
            OutPower1 = new PointF(4, Height);
            lst_Power1.Add(InPower1);
            lst_Power1.Add(OutPower1);
            List<PointF> lst_points;
            //добавляю getin command port-а
            lst_points = new List<PointF>();
            PointF pcmd_in = EC_CmdPort.GetInPoint();
            lst_points.Add(pcmd_in);
            lst_points.Add(new PointF(4, pcmd_in.Y));
            lst_Points.Add(lst_points);
        }


        /// <summary>
        /// Converts a local point to booklet coordinates by adding Location; set Location before
        /// calling the power getters.
        /// </summary>
        PointF PointRecalc(PointF p)
        {
            return new PointF(p.X + Location.X, p.Y + Location.Y);
        }

        /// <summary>
        /// Top of rail 1 in booklet coordinates, for linking to neighbouring blocks.
        /// </summary>
        public PointF GetInPower1Point()
        {
            return PointRecalc(InPower1);
        }

        /// <summary>
        /// Rail 2 points are set only when relay rows exist; otherwise this returns Location.
        /// </summary>
        public PointF GetInPower2Point()
        {
            return PointRecalc(InPower2);
        }

        public PointF GetOutPower1Point()
        {
            return PointRecalc(OutPower1);
        }

        public PointF GetOutPower2Point()
        {
            return PointRecalc(OutPower2);
        }


        //Подпрограмма выполняет разбор масссива - описателя и добавляет цепи управления.
        //входная информация
        //	num_cmd - номер команды;
        // sw_str - массив, сформированный разборщиком файлов из файлов исходных данных или из конфигуратора. Байты имеют следующий формат: 
        //	- первый байт – это тип логики (см LogicTypes) и номер кода первого ключа, который включен в цепь управления;
        //	- последующие байты – номера кодов всех ключей, которые входят в цепь;
        //	- 0xFF – конец цепей управления;
        //	- 0x00 в нулевом байте – цепь управляется программным путем. 
        public void PathAdd(byte num_cmd, byte erm_num, byte[] arr_sch, byte pref)
        {
            // Stores the command and module numbers before parsing so later steps and
            // GetNumCmd/GetNumERM see them.
            NumERM = erm_num;
            NumCmd = num_cmd; //запомнили номер команды.
            PathParse(arr_sch, erm_num, pref);//разбор массива 
        }

        /// <summary>
        /// True when both groups have the same logic type and key count and every key of the first
        /// appears somewhere in the second; order does not matter. Only the first group's keys are
        /// looked up, so {1,1} and {1,2} compare equal.
        /// </summary>
        bool SchComparsion(SchGroupClass sch_grp1, SchGroupClass sch_grp2)
        {
            bool comparsion = true;
            if (sch_grp1.lst_NumKeys.Count == sch_grp2.lst_NumKeys.Count && sch_grp1.LogicType == sch_grp2.LogicType)
            {
                for (int i = 0; i < sch_grp1.lst_NumKeys.Count; i++)
                {
                    if (sch_grp2.lst_NumKeys.FindIndex((int k) =>
                    {
                        return (k == sch_grp1.lst_NumKeys[i]);
                    }) == -1)
                    {
                        comparsion = false;
                        break;
                    }
                }
            }
            else
            {
                comparsion = false;
            }
            return comparsion;
        }

        /// <summary>
        /// Reads the direct group, then up to 24 relay groups, stopping at a 0xFF byte; each relay
        /// group gets the loop counter as NumRelay. The array must hold a 0xFF or enough bytes,
        /// otherwise indexing past its end throws IndexOutOfRangeException. Returns true when at
        /// least one relay group was kept.
        /// </summary>
        public bool PathParse(byte[] sw_str, byte erm_num, byte pref)
        {
            //если равно FF- конец схемы, или достигнут конец массива сточек, то на выход
            // индекс в массиве
            int index = 0;
            //схема ключей, управляемых напрямую с ЭРМ.
            SchGroupClass nem_grp = new SchGroupClass(-1);
            // Module number and network prefix are copied to every group because the clemma and
            // port designators are built from them.
            nem_grp.NumERM = erm_num;
            //номер сетевого префикса для модулей. 
            nem_grp.ntwrkPrefixMod = pref;
            // When the first byte is 0xFF the index stays 0, so the relay loop below stops at once
            // and only the empty direct group is stored.
            index = SchParse(sw_str, index, nem_grp);
            // A direct group with NOKEYS logic keeps its type but no keys, so it is drawn as a
            // plain line.
            if (nem_grp.LogicType == LogicTypes.NOKEYS)
            {
                nem_grp.lst_NumKeys.Clear();
                nem_grp.NumKeys = 0;
            }
            lst_SchDescriptor.Add(nem_grp);
            //схемы для реле
            for (int isch = 0; isch < 24; ++isch) //для каждого реле 
            {
                //конец схемы
                if (sw_str[index] == 0xff) break;
                // The relay number comes from the position in the array, so a dropped block still
                // uses up its number: the next block becomes relay 1 even if block 0 was skipped.
                SchGroupClass group = new SchGroupClass(isch);
                group.NumERM = erm_num;
                group.ntwrkPrefixMod = pref;
                index = SchParse(sw_str, index, group);
                // Groups whose type is the enum's zero value are not stored, but their bytes have
                // already been read.
                if (group.LogicType != default(LogicTypes))
                {
                    // A relay group with the same keys and logic as the direct group, or with
                    // NOKEYS logic, is kept without keys, so its row shows only the fake key.
                    if (SchComparsion(nem_grp, group) || group.LogicType == LogicTypes.NOKEYS)//если есть дубликаты то они не окажутся в схеме - отсеиваются
                    {//также отсеиваем цепи с типом логики NO_KEYS - они ничего не управляют - так как и не описанные цепи
                        group.lst_NumKeys.Clear();
                        group.NumKeys = 0;
                    }
                    lst_SchDescriptor.Add(group);
                }
            }
            return (lst_SchDescriptor.Count > 1);
        }

        /// <summary>
        /// Reads one group at index and returns the index of the next group. The header byte holds
        /// the logic type in bits 6-7 and the key count in bits 0-5, and the key numbers follow.
        /// Example: {0x42, 5, 7} gives type 1, two keys 5 and 7, and returns index + 3. A 0xFF
        /// header is not consumed and leaves the type unchanged.
        /// </summary>
        public  int SchParse(byte[] sw_str, int index, SchGroupClass sch_grp)
        {
            //проверка первый словуна 0xFF
            if (sw_str[index] != 0xff)
            {
                //первый байт – это тип логики и начальный байт кода ключа; 
                sch_grp.LogicType = L_Type_Get(sw_str[index]);
                //количество кодов ключей в цепи управления.
                sch_grp.NumKeys = Key_Nbr_Get(sw_str[index++]);
                //управляемого напрямую
                if (sch_grp.NumKeys != 0)
                {
                    // The key count comes from the header, so the array must hold that many bytes
                    // after it.
                    for (int ikey = 0; ikey < sch_grp.NumKeys; ++ikey, ++index)
                    {
                        sch_grp.KeyAdd(sw_str[index]);
                    }
                }
            }
            else
            {
                // The returned index equals the input, so the caller sees the same 0xFF and stops.
                sch_grp.NumKeys = 0;
            }
            return index;
        }

        
        public LogicTypes L_Type_Get(byte sym)
        {
            byte type_mask = 3;
            // Example: 0x83 >> 6 = 2, and & 3 keeps the two bits, giving type value 2.
            return (LogicTypes)((sym >> 6) & type_mask);
        }

        public byte Key_Nbr_Get(byte sym)
        {
            // Example: 0x83 & 0x3F = 3 keys.
            return (byte)(sym & KEY_NBR_MASK);
        }

        /// <summary>
        /// Set this before GetSchEntitiesLst so descriptor numbers follow on from earlier blocks.
        /// </summary>
        public void SetSubboxStartIndex(int start_index)
        {
            StartIndex = start_index;
        }

        /// <summary>
        /// Collects main-group wires, relay rows (keys, wires, coil, contact, both clemmas), subbox
        /// wires, power rails (colour 30), main-group keys and the port. Each entity gets location
        /// and Height, and all are then numbered from StartIndex. Example: StartIndex 100 and 12
        /// entities give descriptors 100 to 111.
        /// </summary>
        public List<DXF_entity> GetSchEntitiesLst(PointF location)
        {
            List<DXF_entity> entities_lst = new List<DXF_entity>();                      
            // A command number of 0xFF gives an empty list and numbers nothing.
            if (NumCmd < 0xff)
            {
                //главная схема
                foreach (List<PointF> lst in main_GrpVis.lst_Points)
                {
                    // Each wire is a lazy_polyline with colour 5 and thickness 0.4, moved by the
                    // same location and Height as the components.
                    lazy_polyline lz_pln = new lazy_polyline();
                    lz_pln.SetLstPoints(lst);
                    lz_pln.SetShift(location, Height);
                    lz_pln.SetColor(5);
                    lz_pln.SetThickness(0.4f);
                    entities_lst.Add(lz_pln);
                }

                //схемы ключей и реле
                foreach (var rsg in lst_RelGrp)
                {
                    foreach (var ec in rsg.SchGrp.lEC_Keys)
                    {
                        entities_lst.Add(ec.GetEntity(location, Height));
                        entities_lst.Add(ec.GetTextEntity(location, Height));
                        entities_lst.AddRange(ec.GetTextDops(location, Height).ToArray());
                    }
                    foreach (List<PointF> lstpnts in rsg.lst_Points)
                    {
                        lazy_polyline lz_pln = new lazy_polyline();
                        lz_pln.SetLstPoints(lstpnts);
                        lz_pln.SetShift(location, Height);
                        lz_pln.SetColor(5);
                        lz_pln.SetThickness(0.4f);
                        entities_lst.Add(lz_pln);
                    }                    
                    entities_lst.Add(rsg.EC_RelayCoil.GetEntity(location, Height));
                    entities_lst.Add(rsg.EC_RelayCoil.GetTextEntity(location, Height));
                    entities_lst.AddRange(rsg.EC_RelayCoil.GetTextDops(location, Height).ToArray());
                    entities_lst.Add(rsg.ClemmGrp.EC_RelayContact.GetEntity(location, Height));
                    entities_lst.Add(rsg.ClemmGrp.EC_RelayContact.GetTextEntity(location, Height));
                    // The contact group always has exactly two clemmas, made in its constructor.
                    entities_lst.Add(rsg.ClemmGrp.lEC_clemma[0].GetEntity(location, Height));
                    entities_lst.Add(rsg.ClemmGrp.lEC_clemma[0].GetTextEntity(location, Height));
                    entities_lst.Add(rsg.ClemmGrp.lEC_clemma[1].GetEntity(location, Height));
                    entities_lst.Add(rsg.ClemmGrp.lEC_clemma[1].GetTextEntity(location, Height));
                    foreach (var ec in rsg.SchGrp.lEC_Keys)
                    {
                        entities_lst.Add(ec.GetEntity(location, Height));
                        entities_lst.Add(ec.GetTextEntity(location, Height));
                        entities_lst.AddRange(ec.GetTextDops(location, Height).ToArray());
                    }
                }

                // The subbox's own wires: the port to rail 1 and the main group to the relay rows.
                foreach (List<PointF> lst in lst_Points)
                {
                    lazy_polyline lz_pln = new lazy_polyline();
                    lz_pln.SetLstPoints(lst);
                    lz_pln.SetShift(location, Height);
                    lz_pln.SetColor(5);
                    lz_pln.SetThickness(0.4f);
                    entities_lst.Add(lz_pln);
                }

                //линии питания
                if (lst_Power2.Count > 0)
                {
                    // Rail 2 is empty unless relay rows exist, so the check skips it.
                    lazy_polyline lz_pln = new lazy_polyline();
                    lz_pln.SetLstPoints(lst_Power2);
                    lz_pln.SetShift(location, Height);
                    lz_pln.SetColor(30);
                    lz_pln.SetThickness(0.4f);
                    entities_lst.Add(lz_pln);
                }
                if (lst_Power1.Count > 0)
                {
                    lazy_polyline lz_pln = new lazy_polyline();
                    lz_pln.SetLstPoints(lst_Power1);
                    lz_pln.SetShift(location, Height);
                    lz_pln.SetColor(30);
                    lz_pln.SetThickness(0.4f);
                    entities_lst.Add(lz_pln);
                }
                //главная схема - ключи
                foreach (var ec in main_GrpVis.lEC_Keys)
                {
                    entities_lst.Add(ec.GetEntity(location, Height));
                    entities_lst.Add(ec.GetTextEntity(location, Height));
                    entities_lst.AddRange(ec.GetTextDops(location, Height).ToArray());
                }
                //команда
                entities_lst.Add(EC_CmdPort.GetEntity(location, Height));
                entities_lst.Add(EC_CmdPort.GetTextEntity(location, Height));
                entities_lst.AddRange(EC_CmdPort.GetTextDops(location, Height).ToArray());
                // Numbers follow list order, so changing the order of the Add calls above changes
                // which entity gets which descriptor.
                int num_entity = StartIndex;
                foreach (DXF_entity dx_entity in entities_lst)
                {
                    dx_entity.SetDescriptor(num_entity);
                    ++num_entity;
                }
            }
            
            return entities_lst;

        }


        /// <summary>
        /// Relay contact with two clemmas on one row: the contact's output goes to the upper
        /// clemma, and a line from the row's in-point column reaches both the contact input and the
        /// lower clemma. CalcSize has to run before YINDim or InPoint are read.
        /// </summary>
        class ClemmGroupVisClass
        {
            public DXF_ElementaryComponent EC_RelayContact;
            public List<DXF_ElementaryComponent> lEC_clemma;
            public List<List<PointF>> lst_Points;
            /// <summary>
            /// Distance from the group's top to its in-line, set by CalcSize.
            /// </summary>
            float YINDim;
            public PointF InPoint;

            public ClemmGroupVisClass(SchGroupClass SchDescriptor, float yp_relaycontact, float yp_clemma)
            {
                EC_RelayContact = new DXF_ElementaryComponent("RELAYCONTACT");
                string designator;
                // The contact takes the same "KL" relay name as the coil built in
                // RelSchGroupClass.
                designator = "KL" + Numeration.GetNameRelay(SchDescriptor.NumRelay);
                EC_RelayContact.Designator = designator;
                lEC_clemma = new List<DXF_ElementaryComponent>();
                DXF_ElementaryComponent dec_clemma = new DXF_ElementaryComponent("CLEMMA");

                string ntwrkPrefixMod = null;
                // A zero prefix gives a null string, which concatenates as empty.
                if (SchDescriptor.ntwrkPrefixMod != 0)
                {
                    ntwrkPrefixMod = SchDescriptor.ntwrkPrefixMod.ToString();
                }

                int num1 = 0, num2 = 0;
                Numeration.GetClemNumFromRelNum(SchDescriptor.NumRelay, ref num1, ref num2);
                // Clemma names are prefix, "C", NumERM + 18, "-" and the clemma number; for
                // example NumERM 2, no prefix and num1 5 give "C20-5".
                designator = ntwrkPrefixMod + "C" + (SchDescriptor.NumERM + 18).ToString() + "-" + num1;
                dec_clemma.Designator = designator;
                lEC_clemma.Add(dec_clemma);
                dec_clemma = new DXF_ElementaryComponent("CLEMMA");
                lEC_clemma.Add(dec_clemma);
                // The second clemma is already in the list, and its designator is set through the
                // same reference.
                designator = ntwrkPrefixMod + "C" + (SchDescriptor.NumERM + 18).ToString() + "-" + num2;
                dec_clemma.Designator = designator;
                lst_Points = new List<List<PointF>>();
            }

            /// <summary>
            /// in_point is where the feed line enters; the contact goes one space to its right,
            /// shifted so its own in-line is YINDim - contact YINDim above the group in-line.
            /// </summary>
            public void SetLocationFromInPoint(float space, PointF in_point)
            {
                 // Refreshes YINDim, which the next line needs.
                 CalcSize(space);
                 EC_RelayContact.SetLocationFromInPoint(new PointF(in_point.X + space, in_point.Y - (YINDim - EC_RelayContact.GetYINDim())));
                 // Upper clemma one space right of the contact output, on the same Y.
                 lEC_clemma[0].SetLocationFromInPoint(new PointF(EC_RelayContact.GetOutPoint().X + space, EC_RelayContact.GetOutPoint().Y));
                 // Lower clemma directly under the upper one, one clemma height plus one space
                 // lower.
                 lEC_clemma[1].SetLocationFromInPoint( new PointF(lEC_clemma[0].GetInPoint().X, lEC_clemma[0].GetInPoint().Y + lEC_clemma[0].Height + space));
                 EC_RelayContact.SetTxtPoint_Top(TXT_VSPACE);
                 lEC_clemma[0].SetTxtPoint_Left(TXT_HSPACE);
                 lEC_clemma[1].SetTxtPoint_Left(TXT_HSPACE);

                 // Cleared so repeated placement does not pile up old wires.
                 lst_Points.Clear();
                 lst_Points.Add( new List< PointF>() );
                 // U-shaped feed: from the contact input left to in_point.X, down to the lower
                 // clemma's Y, then right into the lower clemma.
                 lst_Points[0].Add(EC_RelayContact.GetInPoint());
                 lst_Points[0].Add( new PointF( in_point.X, EC_RelayContact.GetInPoint().Y) );
                 lst_Points[0].Add(new PointF(in_point.X, lEC_clemma[1].GetInPoint().Y));
                 lst_Points[0].Add(lEC_clemma[1].GetInPoint() );
                 lst_Points.Add( new List< PointF>() );
                 lst_Points[1].Add(EC_RelayContact.GetOutPoint());
                 lst_Points[1].Add(lEC_clemma[0].GetInPoint());

            }

            public SizeF CalcSize(float space)
            {
                SizeF size_grp = new SizeF();
                size_grp.Width = space*3 + EC_RelayContact.Width + lEC_clemma[0].Width;
                size_grp.Height = space + EC_RelayContact.Height + lEC_clemma[0].Height;
                // The in-line lies halfway through the clemma height plus one space, below the
                // contact's own in-line.
                YINDim = EC_RelayContact.GetYINDim() + (lEC_clemma[0].Height + space) / 2;
                InPoint = new PointF(0, YINDim);
                return size_grp;
            }

            public float GetYINDim()
            {
                return YINDim;
            }
        }

        /// <summary>
        /// Grid of key components for one circuit, with its input on the left edge and output on
        /// the right at the same Y. Call order: CalcSize sets FactWidth, FactHeight and YINDim,
        /// CalcBaseInPoints uses them, and CalcListPoint needs the keys placed;
        /// SetLocationFromInPoint runs all three in that order.
        /// </summary>
        class SchGroupVisClass
        {
            public LogicTypes LogicType;
            public List<DXF_ElementaryComponent> lEC_Keys;
            public DXF_ElementaryComponent FakeKey;//компонент для закрытия пробела в программируемых цепях управления на командах
            /// <summary>
            /// Key in-points relative to the group's top-left, one per entry in lEC_Keys.
            /// </summary>
            List<PointF> lst_BaseLocations;
            List<PointF> lst_BaseInPoints;
            PointF InPoint;
            PointF OutPoint;

            /// <summary>
            /// Distance from the group's top to its in/out line.
            /// </summary>
            public float YINDim;
            int NumColumns;
            float Space;
            float FactWidth;
            float FactHeight;
            public List<List<PointF>> lst_Points;

            /// <summary>
            /// Group's top-left in drawing coordinates; PointRecalc adds it.
            /// </summary>
            PointF Location;

            public SchGroupVisClass(SchGroupClass SchDescriptor, float yp_key )
            {
                // Designators are "RSX" followed by Numeration.GetNameKey of the key number.
                string designator = "RSX";
                LogicType = SchDescriptor.LogicType;
                lEC_Keys = new List<DXF_ElementaryComponent>();
                lst_BaseLocations = new List<PointF>();
                lst_Points = new List<List<PointF>>();
                lst_BaseInPoints = new List<PointF>();
                foreach (int num_key in SchDescriptor.lst_NumKeys)
                {
                    DXF_ElementaryComponent dec_key = new DXF_ElementaryComponent("KEY");
                    designator = "RSX" + Numeration.GetNameKey(num_key);
                    dec_key.Designator = designator;
                    lEC_Keys.Add(dec_key);
                }
                // Used only for sizing when the circuit has no keys.
                FakeKey = new DXF_ElementaryComponent("KEY");
            }

            public SchGroupVisClass(SchGroupClass SchDescriptor, float yp_key, List<string> key_short_name)
            {                
                LogicType = SchDescriptor.LogicType;
                lEC_Keys = new List<DXF_ElementaryComponent>();
                lst_BaseLocations = new List<PointF>();
                lst_Points = new List<List<PointF>>();
                lst_BaseInPoints = new List<PointF>();
                foreach (int num_key in SchDescriptor.lst_NumKeys)
                {
                    // Key numbers beyond the end of key_short_name are left out, so lEC_Keys can
                    // hold fewer keys than lst_NumKeys.
                    if (num_key < key_short_name.Count)
                    {
                        DXF_ElementaryComponent dec_key = new DXF_ElementaryComponent("KEY");
                        string designator = key_short_name[num_key];
                        dec_key.Designator = designator;

                        lEC_Keys.Add(dec_key);
                    }
                }
                FakeKey = new DXF_ElementaryComponent("KEY");
            }

            /// <summary>
            /// Works out each key's in-point. With num_columns &lt;= 0 all keys sit on one row;
            /// otherwise rows hold num_columns keys and each new row starts at X = space. The first
            /// row's Y is key 0's YINDim, and each later row adds space plus the height of its
            /// first key.
            /// </summary>
            public void CalcBaseInPoints(int num_columns, float space, float txt_vspace)
            {
                NumColumns = num_columns;
                Space = space;
                float XP = space;

                float YP = 0f;
                if (lEC_Keys.Count > 0)
                {
                    YP = lEC_Keys[0].GetYINDim();
                }

                lst_BaseInPoints.Clear();

                if (num_columns <= 0)
                {
                    for (int i = 0; i <  lEC_Keys.Count; i++)
                    {
                        lst_BaseInPoints.Add( new PointF (XP, YP) );
                        XP = XP + lEC_Keys[i].Width + space;
                    }
                }
                else
                {
                    for (int i = 0; i < lEC_Keys.Count;)
                    {
                        XP = space;
                        for (int j = 0; (j < num_columns) && (i < lEC_Keys.Count); j++,i++ )
                        {
                            lst_BaseInPoints.Add( new PointF(XP, YP));
                            XP = XP + lEC_Keys[i].Width + space;
                        }
                        if (i < lEC_Keys.Count)
                        {
                            YP = YP + space + lEC_Keys[i].Height;
                        }
                    }
                }

                // InPoint and OutPoint use YINDim and FactWidth from the last CalcSize.
                InPoint = new PointF(0, YINDim);
                OutPoint = new PointF(FactWidth, InPoint.Y);

            }

            /// <summary>
            /// in_point is where the group input should be; the top edge goes YINDim above it.
            /// </summary>
            public void SetLocationFromInPoint(PointF in_point, int num_columns, float space, float txt_vspace)
            {
                CalcSize(num_columns, space);
                CalcBaseInPoints(num_columns, space, txt_vspace);
                Location = new PointF(in_point.X, in_point.Y - YINDim);
                for (int i = 0; i < lEC_Keys.Count; i++)
                {
                    PointF p_in_point = new PointF(lst_BaseInPoints[i].X, lst_BaseInPoints[i].Y);
                    // Moves the relative in-point into drawing coordinates before placing the key.
                    p_in_point = new PointF(p_in_point.X + Location.X, p_in_point.Y + Location.Y);
                    lEC_Keys[i].SetLocationFromInPoint(p_in_point);
                    lEC_Keys[i].SetTxtPoint_Top(txt_vspace);
                }

                // Wiring is built last because it reads the placed keys' in and out points.
                CalcListPoint(num_columns, LogicType);

            }

            PointF PointRecalc(PointF p)
            {
                return new PointF(p.X + Location.X, p.Y + Location.Y);
            }

            public PointF GetInPoint()
            {
                return PointRecalc(InPoint);
            }

            public PointF GetOutPoint()
            {
                return PointRecalc(OutPoint);
            }

            /// <summary>
            /// AND draws the keys in series; OR with one column draws every key in parallel between
            /// input and output. Any other case with keys draws no wires, and with no keys a
            /// straight line joins input to output.
            /// </summary>
            public void CalcListPoint(int num_columns, LogicTypes lt)
            {
                lst_Points.Clear();

                if (lEC_Keys.Count > 0)
                {
                    List<PointF> lst_point = new List<PointF>();
                    if (lt == LogicTypes.AND)
                    {                        
                        //first line		
                        PointF point = GetInPoint();
                        // First wire: group input down or up to the first key's Y, then into the
                        // key.
                        lst_point.Add(point);
                        PointF key_point = lEC_Keys[0].GetInPoint();
                        PointF lpnt = new PointF(point.X, key_point.Y);
                        lst_point.Add(lpnt);
                        lst_point.Add(key_point);
                        lst_Points.Add(lst_point);

                        //middle line
                        for (int i = 0; i < lEC_Keys.Count - 1; i++)
                        {
                            lst_point = new List<PointF>();
                            point = lEC_Keys[i].GetOutPoint();
                            lst_point.Add(point);
                            // Drops from key i's output to its bottom edge, crosses to key i+1's
                            // input X, then runs to its input.
                            lpnt = new PointF(point.X, lEC_Keys[i].Location.Y + lEC_Keys[i].Height);
                            PointF p_in = lEC_Keys[i + 1].GetInPoint();
                            key_point = new PointF(p_in.X, lpnt.Y);
                            lst_point.Add(lpnt);
                            lst_point.Add(key_point);
                            lst_point.Add( p_in );
                            lst_Points.Add(lst_point);
                        }
                        //last line			
                        lst_point = new List<PointF>();
                        // Last wire: from the last key's output across to the group output X, then
                        // to the output point.
                        point = lEC_Keys[lEC_Keys.Count - 1].GetOutPoint();
                        lst_point.Add(point);
                        key_point = GetOutPoint();
                        lpnt = new PointF(key_point.X, point.Y);
                        lst_point.Add(lpnt);
                        lst_point.Add(key_point);
                        lst_Points.Add(lst_point);
                    }
                    else if (lt == LogicTypes.OR)
                    {
                        if (num_columns == 1)
                        {
                            //first line
                            for (int i = 0; i < lEC_Keys.Count; i++)
                            {
                                lst_point = new List<PointF>();

                                // Each key gets its own wire from the shared input and its own
                                // wire to the shared output.
                                lst_point.Add(GetInPoint());					
                                PointF key_point = lEC_Keys[i].GetInPoint();
                                PointF lpnt = new PointF(GetInPoint().X, key_point.Y);
                                lst_point.Add(lpnt);
                                lst_point.Add(key_point);
                                lst_Points.Add(lst_point);
                            }
                            //last line
                            for (int i = 0; i < lEC_Keys.Count; i++)
                            {
                                lst_point = new List<PointF>();
                                PointF key_point = lEC_Keys[i].GetOutPoint();
                                PointF lpnt = new PointF(GetOutPoint().X, key_point.Y);
                                lst_point.Add(key_point);
                                lst_point.Add(lpnt);
                                lst_point.Add(GetOutPoint());
                                lst_Points.Add(lst_point);
                            }
                        }
                    }
                }
                else
                {
                    List<PointF> lst_point = new List<PointF>();
                    lst_point.Add(GetInPoint());
                    lst_point.Add(GetOutPoint());
                    lst_Points.Add(lst_point);
                }
            }

            /// <summary>
            /// Returns the group size and sets FactWidth, FactHeight and YINDim. All keys are sized
            /// from key 0, and each row has the same number of columns.
            /// </summary>
            public SizeF CalcSize(int num_columns, float space)
            {
                if (lEC_Keys.Count > 0)
                {
                    if (num_columns > 0)
                    {
                        // Example: key width 16, one column, space 12 gives 16 + 24 = 40.
                        FactWidth = (lEC_Keys[0].Width)*num_columns + space*(num_columns+1);
                        // Rounds up: 5 keys in 2 columns make 3 rows.
                        int rows = (lEC_Keys.Count % num_columns > 0) ? (lEC_Keys.Count / num_columns + 1) : (lEC_Keys.Count / num_columns);
                        // Example: 3 rows with key height 10 and space 12 give 30 + 24 = 54.
                        FactHeight = (lEC_Keys[0].Height) * rows + space * (rows - 1);
                        // With an odd row count the in-line passes through the middle row's key;
                        // example: 3 rows give (10 + 12) * 1 plus key 1's YINDim. With an even
                        // count it sits at half the height.
                        if (rows % 2 == 1)
                        {
                            int count_key = rows / 2;
                            YINDim = (lEC_Keys[0].Height + space) * count_key + lEC_Keys[count_key].GetYINDim();
                        }
                        else
                        {
                            YINDim = FactHeight / 2;
                        }
                    }
                    else
                    {

                        FactWidth = lEC_Keys[0].Width * lEC_Keys.Count + space * (lEC_Keys.Count + 1);
                        FactHeight = lEC_Keys[0].Height;
                        // Single row: in-line at the key's Yprop fraction of its height, cut to a
                        // whole number; Yprop 0.5 and height 8.6 give 4.
                        YINDim = (int)(lEC_Keys[0].GetYprop() * lEC_Keys[0].Height);
                    }
                }
                else
                {//если цепь программная
                    // A circuit with no keys takes the fake key's width plus a space on each side,
                    // so the line still spans the gap.
                    FactWidth = FakeKey.Width+ space * 2;
                    FactHeight = FakeKey.Height;
                    YINDim = (int)(FakeKey.GetYprop() * FakeKey.Height);

                }

                return new SizeF(FactWidth, FactHeight);

            }

            public float GetYINDim()
            {
                return YINDim;
            }
        }

        /// <summary>
        /// One relay row: key group, then relay coil, then contact and clemma group, with all three
        /// aligned on one in-line. CalcSize sets YINDim and the relative in/out points;
        /// SetLocationFromInPoint places the parts and gathers every wire of the row into
        /// lst_Points.
        /// </summary>
        class RelSchGroupClass
        {
            public LogicTypes LogicType;
            public SchGroupVisClass SchGrp;
            public ClemmGroupVisClass ClemmGrp;
            public DXF_ElementaryComponent EC_RelayCoil;
            public PointF InPoint;
            public PointF OutPoint;
            /// <summary>
            /// Point just right of the coil's output where rail 2 touches this row; set only by
            /// SetLocationFromInPoint.
            /// </summary>
            public PointF InPowerPoint;

            int NumColumns;
            float Space;
            float FactWidth;
            float FactHeight;
            float YINDim;    
            public List<List<PointF>> lst_Points;
            public List<PointF> lst_Neg;
            PointF Location;
            float Yp_key;

            public RelSchGroupClass(SchGroupClass SchDescriptor, 
                float yp_key, float yp_relaycontact, float yp_clemma, float yp_relay_coil)
            {
                Yp_key = yp_key;
                LogicType = SchDescriptor.LogicType;
                // Both constructors build the same parts; they differ only in how key designators
                // are chosen.
                SchGrp = new SchGroupVisClass(SchDescriptor, yp_key);
                ClemmGrp = new ClemmGroupVisClass(SchDescriptor, yp_relaycontact, yp_clemma);
                EC_RelayCoil = new DXF_ElementaryComponent("RELAY_COIL");

                string designator = "KL" + Numeration.GetNameRelay(SchDescriptor.NumRelay);
                EC_RelayCoil.Designator = designator;
                lst_Neg = new List<PointF>();
            }

            /// <summary>
            /// Keys named from key_short_name; unknown key numbers are left out as in
            /// SchGroupVisClass.
            /// </summary>
            public RelSchGroupClass(SchGroupClass SchDescriptor,
            float yp_key, float yp_relaycontact, float yp_clemma, float yp_relay_coil, List<string> key_short_name)
            {
                Yp_key = yp_key;
                LogicType = SchDescriptor.LogicType;
                SchGrp = new SchGroupVisClass(SchDescriptor, yp_key, key_short_name);
                ClemmGrp = new ClemmGroupVisClass(SchDescriptor, yp_relaycontact, yp_clemma);
                EC_RelayCoil = new DXF_ElementaryComponent("RELAY_COIL");

                string designator = "KL" + Numeration.GetNameRelay(SchDescriptor.NumRelay);
                EC_RelayCoil.Designator = designator;

                lst_Neg = new List<PointF>();
            }
            /// <summary>
            /// Always one column, matching the subbox's layout.
            /// </summary>
            int GetNumColumns()
            {
		        return 1;
            }



            public float GetYINDim()
            {
                return YINDim;
            }

            PointF PointRecalc(PointF p)
            {
                return new PointF(p.X + Location.X, p.Y + Location.Y);
            }

            /// <summary>
            /// Returns the point without adding Location, as it already holds drawing coordinates.
            /// </summary>
            public PointF GetInNegPoint()
            {
                return new PointF(InPowerPoint.X, InPowerPoint.Y);
            }

            public PointF GetInPoint()
            {
                return PointRecalc(InPoint);
            }

            public PointF GetOutPoint()
            {
                return PointRecalc(OutPoint);
            }

            /// <summary>
            /// The parts run left to right from in_point along one Y: the key group at in_point,
            /// the coil one space after it, and the contact group two spaces after the coil.
            /// </summary>
            public void SetLocationFromInPoint(PointF in_point, float space)
            {           
                // These sizing calls refresh YINDim in all three parts before any is placed.
                SizeF size_SchGrp = SchGrp.CalcSize( GetNumColumns(), space);
                SizeF size_RlyCntct_Clemma = ClemmGrp.CalcSize(space);
                SizeF size_grp = CalcSize(space);

                // The row's top-left goes YINDim above the in-line, so the relative InPoint and
                // OutPoint map to drawing coordinates.
                Location = new PointF(in_point.X, in_point.Y - YINDim);

                float XP = in_point.X, YP = in_point.Y;

                SchGrp.SetLocationFromInPoint(new PointF(XP, YP), GetNumColumns(), space, TXT_VSPACE);
                XP = XP + size_SchGrp.Width + space;
                EC_RelayCoil.SetLocationFromInPoint(new PointF(XP, YP));
                XP = XP + EC_RelayCoil.Width + 2*space;
                // The contact group is fed at the coil's output Y.
                ClemmGrp.SetLocationFromInPoint(space, new PointF(XP, EC_RelayCoil.GetOutPoint().Y));

                // Replaced on each call; the key group's wire lists are added by reference, not
                // copied.
                lst_Points = new List<List<PointF>>();
                foreach (List<PointF> lst in SchGrp.lst_Points)
                {
                    lst_Points.Add(lst);
                }

                List<PointF> lst_points_temp = new List<PointF>();
                // Key group output to coil input.
                lst_points_temp.Add(SchGrp.GetOutPoint());
                lst_points_temp.Add(EC_RelayCoil.GetInPoint());
                lst_Points.Add(lst_points_temp);
                lst_points_temp = new List<PointF>();
                // From the coil output one space right, then up to the coil's top Y; the corner
                // point becomes InPowerPoint for rail 2.
                PointF point1 = EC_RelayCoil.GetOutPoint();
                lst_points_temp.Add(point1);
                PointF point2 = new PointF(point1.X + space, point1.Y);
                lst_points_temp.Add(point2);
                PointF point3 = new PointF(point2.X, EC_RelayCoil.Location.Y);
                lst_points_temp.Add(point3);
                InPowerPoint = point2;
                lst_Points.Add(lst_points_temp);
                lst_Neg.Add(new PointF(InPowerPoint.X, 0));
                lst_Neg.Add(new PointF(InPowerPoint.X, FactHeight));
                // Contact and clemma wiring goes in last, after the coil wires.
                foreach (List<PointF> lst in ClemmGrp.lst_Points)
                {
                    lst_Points.Add(lst);
                }
                // Coil label above the coil, set after the coil has been placed.
                EC_RelayCoil.SetTxtPoint_Top(TXT_VSPACE);

            }

            /// <summary>
            /// Width adds the part widths plus five spaces. Height is the tallest part above the
            /// in-line plus the tallest part below it. Example: YINDim values 16, 10 and 6 with
            /// parts below the line of 16, 20 and 6 give 16 + 20 = 36.
            /// </summary>
            public SizeF CalcSize(float space)
            {
                 SizeF size_SchGrp = new SizeF();
                 SizeF size_RlyCntct_Clemma = new SizeF();
                 SizeF size_grp = new SizeF();

                 size_SchGrp = SchGrp.CalcSize( GetNumColumns(), space );
                 size_RlyCntct_Clemma = ClemmGrp.CalcSize(space);
                 size_grp.Width = space + size_SchGrp.Width + space + EC_RelayCoil.Width +
                              2 * space + size_RlyCntct_Clemma.Width + space;
                 // Aligning the parts on one line means the row's top must fit whichever part
                 // reaches highest above it.
                 YINDim = Math.Max(Math.Max(SchGrp.GetYINDim(), ClemmGrp.GetYINDim()), EC_RelayCoil.GetYINDim());
                 float h = Math.Max(Math.Max(size_SchGrp.Height - SchGrp.GetYINDim(), size_RlyCntct_Clemma.Height - ClemmGrp.GetYINDim()),
                    EC_RelayCoil.Height - EC_RelayCoil.GetYINDim());
                 size_grp.Height = h + YINDim;

                 // Relative in/out points on the row's left and right edges; PointRecalc adds
                 // Location.
                 InPoint = new PointF(0, YINDim);
                 OutPoint = new PointF(size_grp.Width, YINDim);

                 return size_grp;
            }
        }

        /// <summary>
        /// Parsed circuit from the descriptor: its logic type, key numbers, relay number, module
        /// number and network prefix.
        /// </summary>
        public class SchGroupClass//описатель цепи управления
        {
            public List<int> lst_NumKeys;// номера кодов ключей хранятся здесь
            public LogicTypes LogicType;//логика простая или сложная
            public int NumRelay;//если -1 - то это цепь ЭРМ 
            public int NumERM;
            /// <summary>
            /// Key count from the header byte; PathParse sets it to 0 when it clears the keys.
            /// </summary>
            public int NumKeys;
            public byte ntwrkPrefixMod;

            /// <summary>
            /// Leaves NumRelay at 0; PathParse uses the other constructor to set -1 or the relay
            /// index.
            /// </summary>
            public SchGroupClass()
            {
                lst_NumKeys = new List<int>();
            }
            public SchGroupClass( int num_relay )
            {
                lst_NumKeys = new List<int>();
                NumRelay = num_relay;
            }
            public void KeyAdd(int n_key)
            {
                lst_NumKeys.Add(n_key);
            }

        }

    }
}
