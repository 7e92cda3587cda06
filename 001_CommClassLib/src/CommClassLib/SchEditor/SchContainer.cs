using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Svg;
using System.Drawing.Drawing2D;
using Svg.Transforms;
using System.Linq;

namespace CommClassLib.SchEditor
{
    /// <summary>
    /// Stacks one SchWorker per command vertically and draws two connection lines between each pair
    /// of neighbouring workers.
    /// </summary>
    public class SchContainer : UserControl
    {
        /// <summary>
        /// Vertical gap in pixels between stacked workers. Example: a worker at Y 0 with Height 100
        /// puts the next one at Y 120.
        /// </summary>
        const int VSPACE = 20;
        public List<string> SVGFilePathList;
        List<SchWorker> lst_sch_worker;
        public Bitmap ControlImg;
        List<Bitmap> ImgLst;
        List<float> lstYProps;
        List<List<Point>> lst_p1; // последовательности точек для рисования линий связи
        List<List<Point>> lst_p2; // последовательности точек для рисования линий связи

        public List<Bitmap> GetSchBmpLst()
        {
            List<Bitmap> lst = new List<Bitmap>();
            foreach (SchWorker x in lst_sch_worker)
            {
                lst.Add(x.GetSchBmp());
            }
            return lst;
        } // ^^^ public List<Bitmap> GetSchBmpLst()
        public void SetSVGPathLst(List<string> lst)
        {
            SVGFilePathList = lst;
            ImgLstFill(lst);
        }

        /// <summary>
        /// One value per image, matched by index to ImgLst. The order must follow the order of the
        /// SVG file list.
        /// </summary>
        void LstYPropsFill()
        {
            // итак, в порядке следования элементов в елироид компоненте
            // отн-я коорд. средней линии Uп DС ONП NСП OFFП
            lstYProps.Clear();
            lstYProps.Add(0.42f);
            lstYProps.Add(0.55f);
            lstYProps.Add(0.45f);
            lstYProps.Add(0.49f);
            lstYProps.Add(0.55f);
        }

        void ImgLstFill(List<string> lst)
        {
            ImgLst.Clear();
            foreach (string str in lst)
            {
                // A file that fails to load adds a null entry, so the indices still line up with
                // lstYProps.
                Bitmap svgBtmap = null;
                try
                {
                    SvgDocument svgDocument = SvgDocument.Open(str);
                    // The container size is set to each SVG's size in turn, so the last file
                    // loaded decides it.
                    Size = new Size((int)svgDocument.Width.Value, (int)svgDocument.Height.Value);
                    svgBtmap = svgDocument.Draw();

                    SvgElementCollection els = svgDocument.Children;
                    int r = els.Count;
                    SvgDocument n_sv = new SvgDocument();
                    SvgUse s_u = new SvgUse();
                }
                catch (Exception)
                {

                }

                ImgLst.Add(svgBtmap);
            } // ^^^ foreach(string str in lst)
        } // ^^^ private void ImgLstFill(List<string> lst)



        /// <summary>
        /// The Y proportions are filled here, before any SVG list is set.
        /// </summary>
        public SchContainer()
        {
            lst_sch_worker = new List<SchWorker>();
            ImgLst = new List<Bitmap>();
            lstYProps = new List<float>();

            lst_p1 = new List<List<Point>>();
            lst_p2 = new List<List<Point>>();
            LstYPropsFill();
        } // ^^^ public SchContainer()

        /// <summary>
        /// перезагрузка содержимого изменившегося(!) компонента в контейнер.
        /// </summary>
        /// <param name="cmd">объект-описатель команды</param>
        public void ReloadCmd(CmdDescrStruct cmd)
        {
            // первая часть ф-ии - аналогка функции ReloadSch
            ReloadSch(cmd);
            // прописываем координаты компонентов
            for (int i = 1; i < lst_sch_worker.Count; i++)
            {
                lst_sch_worker[i].Location =
                        new Point(lst_sch_worker[i - 1].Location.X,
                        lst_sch_worker[i - 1].Location.Y +
                        lst_sch_worker[i - 1].Height + VSPACE);
            }
            lst_p1.Clear();
            lst_p2.Clear();
            // Each line runs from one worker's output point to the next worker's input point.
            // There are Count - 1 pairs, and none when there is one worker or none.
            for (int i = 0; i < lst_sch_worker.Count - 1; i++)
            {
                var lst = new List<Point>();
                lst.Add(lst_sch_worker[i].GetOutPower1Point());
                lst.Add(lst_sch_worker[i + 1].GetInPower1Point());
                lst_p1.Add(lst);

                var lst2 = new List<Point>();
                lst2.Add(lst_sch_worker[i].GetOutPower2Point());
                lst2.Add(lst_sch_worker[i + 1].GetInPower2Point());
                lst_p2.Add(lst2);
            }
            // если ссответствующая контейнеру команда существует то
            // вычисляем реальную высоту контейнера и перерисовываем его
            if (lst_sch_worker.Count > 0)
            {
                int real_hei = 0;
                // последний элемент создает отступы в конце
                real_hei = lst_sch_worker[lst_sch_worker.Count - 1].Location.Y + lst_sch_worker[lst_sch_worker.Count - 1].Size.Height;
                // Height only grows here and never shrinks.
                if (real_hei > Height)
                {
                    Height = real_hei;
                }
                Invalidate();
            }
        } // ^^^ public void ReloadCmd(CmdDescrStruct cmd)

        
        public void ReloadCmd(CmdDescrStruct cmd, List<string> key_short_name)
        {
            // первая часть ф-ии - аналогка функции ReloadSch
            ReloadSch(cmd, key_short_name);
            // прописываем координаты компонентов
            for (int i = 1; i < lst_sch_worker.Count; i++)
            {
                lst_sch_worker[i].Location =
                        new Point(lst_sch_worker[i - 1].Location.X,
                        lst_sch_worker[i - 1].Location.Y +
                        lst_sch_worker[i - 1].Height + VSPACE);
            }
            lst_p1.Clear();
            lst_p2.Clear();
            for (int i = 0; i < lst_sch_worker.Count - 1; i++)
            {
                var lst = new List<Point>();
                lst.Add(lst_sch_worker[i].GetOutPower1Point());
                lst.Add(lst_sch_worker[i + 1].GetInPower1Point());
                lst_p1.Add(lst);

                var lst2 = new List<Point>();
                lst2.Add(lst_sch_worker[i].GetOutPower2Point());
                lst2.Add(lst_sch_worker[i + 1].GetInPower2Point());
                lst_p2.Add(lst2);
            }
            // если ссответствующая контейнеру команда существует то
            // вычисляем реальную высоту контейнера и перерисовываем его
            if (lst_sch_worker.Count > 0)
            {
                int real_hei = 0;
                // последний элемент создает отступы в конце
                real_hei = lst_sch_worker[lst_sch_worker.Count - 1].Location.Y + lst_sch_worker[lst_sch_worker.Count - 1].Size.Height;
                if (real_hei > Height)
                {
                    Height = real_hei;
                }
                Invalidate();
            }
        } // ^^^ public void ReloadCmd(CmdDescrStruct cmd, List<string> key_short_name)

        /// <summary>
        /// Функция создания перечня команд в контейнере
        /// команды должны быть отсортированы по номеру ERM
        /// </summary>
        /// <param name="cmd_lst"></param>
        public void SetCmdList(List<CmdDescrStruct> cmd_lst)
        {
            // Controls.Clear removes the controls without disposing them.
            lst_sch_worker.Clear();
            Controls.Clear();
            foreach (CmdDescrStruct cmd in cmd_lst)
            {
                AddSch(cmd);
            }
            for (int i = 1; i < lst_sch_worker.Count; i++)
            {
                lst_sch_worker[i].Location =
                    new Point(lst_sch_worker[i - 1].Location.X,
                              lst_sch_worker[i - 1].Location.Y +
                              lst_sch_worker[i - 1].Height + VSPACE);
            }
            lst_p1.Clear();
            lst_p2.Clear();
                for (int i = 0; i < lst_sch_worker.Count-1; i++)
                {
                    var lst = new List<Point>();
                    lst.Add(lst_sch_worker[i].GetOutPower1Point());
                    lst.Add(lst_sch_worker[i+1].GetInPower1Point());
                    lst_p1.Add(lst);
                
                    var lst2 = new List<Point>();
                    lst2.Add(lst_sch_worker[i].GetOutPower2Point());
                    lst2.Add(lst_sch_worker[i + 1].GetInPower2Point());
                    lst_p2.Add(lst2);
                } // ^^^  for (int i = 0; i < lst_sch_worker.Count-1; i++)
            if (lst_sch_worker.Count > 0)
            {
                int real_hei = 0;
                // последний элемент создает отступы в конце
                real_hei = lst_sch_worker[lst_sch_worker.Count - 1].Location.Y + lst_sch_worker[lst_sch_worker.Count - 1].Size.Height;
                if (real_hei > Height)
                {
                    Height = real_hei;
                }
                Invalidate();
            }
        } // ^^^ public void SetCmdList(List<CmdDescrStruct> cmd_lst)



        public void SetCmdList(List<CmdDescrStruct> cmd_lst, List<string>  key_short_name)
        {
            lst_sch_worker.Clear();
            Controls.Clear();
            foreach (CmdDescrStruct cmd in cmd_lst)
            {
                AddSch(cmd, key_short_name);
            }
            for (int i = 1; i < lst_sch_worker.Count; i++)
            {
                lst_sch_worker[i].Location =
                    new Point(lst_sch_worker[i - 1].Location.X,
                              lst_sch_worker[i - 1].Location.Y +
                              lst_sch_worker[i - 1].Height + VSPACE);
            }
            lst_p1.Clear();
            lst_p2.Clear();
            for (int i = 0; i < lst_sch_worker.Count - 1; i++)
            {
                var lst = new List<Point>();
                lst.Add(lst_sch_worker[i].GetOutPower1Point());
                lst.Add(lst_sch_worker[i + 1].GetInPower1Point());
                lst_p1.Add(lst);

                var lst2 = new List<Point>();
                lst2.Add(lst_sch_worker[i].GetOutPower2Point());
                lst2.Add(lst_sch_worker[i + 1].GetInPower2Point());
                lst_p2.Add(lst2);
            } // ^^^  for (int i = 0; i < lst_sch_worker.Count - 1; i++)
            if (lst_sch_worker.Count > 0)
            {
                int real_hei = 0;
                // последний элемент создает отступы в конце
                real_hei = lst_sch_worker[lst_sch_worker.Count - 1].Location.Y + lst_sch_worker[lst_sch_worker.Count - 1].Size.Height;
                if (real_hei > Height)
                {
                    Height = real_hei;
                }
                Invalidate();
            }
        } // ^^^ public void SetCmdList(List<CmdDescrStruct> cmd_lst, List<string> key_short_name)

        /// <summary>
        /// функция перезагрузки схемы в существующий объект SchWorker (если таковой есть).
        /// используется, как функция-обработчик события изменения содержимого объекта.
        /// </summary>
        /// <param name="cmd">указатель на описатель команды</param>
        /// <returns>
        /// 1 - если успешно перезагружена схема
        /// -1 - если не найден объект для перезагрузки 
        /// </returns>
        int ReloadSch(CmdDescrStruct cmd)
        {
            int ret_val;
            var index =
            lst_sch_worker.FindIndex(x =>
                x.GetNumCmd() == cmd.NumCmd && x.GetNumERM() == cmd.NumMod);
            // если объект найден, то удаляем его из контейнера
            // создаем и инициализируем новый объект, и добавляяем его на контейнер
            if (index != -1)
            {
                Controls.Remove(lst_sch_worker[index]);
                SchWorker sw;
                sw = new SchWorker(ImgLst, lstYProps);
                sw.Width = Width;
                sw.SetSch(cmd, 10);
                lst_sch_worker[index] = sw;
                if (sw.Width > this.Width)
                {
                    this.Width = sw.Width; 
                }
                Controls.Add(sw);

                ret_val = 1;
            }
            else
            {
                ret_val = -1;
            }
            return ret_val;
        } // ^^^ private int ReloadSch(CmdDescrStruct cmd)

        /// <summary>
        /// Функция добавления команды в схему
        /// </summary>
        /// <param name="cmd"></param>
        public int AddSch(CmdDescrStruct cmd)
        {
            int ret_val;
            var index =
                lst_sch_worker.FindIndex(x =>
                    x.GetNumCmd() == cmd.NumCmd && x.GetNumERM() == cmd.NumMod);
            if (index == -1)
            {
                SchWorker sw;
                sw = new SchWorker(ImgLst, lstYProps);
                sw.Width = Width;
                sw.SetSch(cmd, 10);
                lst_sch_worker.Add(sw);
                if (sw.Width > this.Width)
                {
                    this.Width = sw.Width;
                }
                Controls.Add(sw);

                ret_val = 1;
            }
            else
            {
                ret_val = -1;
            }
            return ret_val;
        } // ^^^ public int AddSch(CmdDescrStruct cmd)


        void ReloadSch(CmdDescrStruct cmd, List<string> key_short_name)
        {
            var index =
            lst_sch_worker.FindIndex(x =>
                x.GetNumCmd() == cmd.NumCmd && x.GetNumERM() == cmd.NumMod);
            // если объект найден, то удаляем его из контейнера
            // создаем и инициализируем новый объект, и добавляяем его на контейнер
            if (index != -1)
            {
                Controls.Remove(lst_sch_worker[index]);
                SchWorker sw;
                sw = new SchWorker(ImgLst, lstYProps);
                sw.Width = Width;
                sw.SetSch(cmd, 10, key_short_name);
                lst_sch_worker[index] = sw;
                if (sw.Width > this.Width)
                {
                    this.Width = sw.Width;
                }
                Controls.Add(sw);
            }
        } // ^^^ private void ReloadSch(CmdDescrStruct cmd, List<string> key_short_name)


        public void AddSch(CmdDescrStruct cmd, List<string> key_short_name)
        {
            var index =
            lst_sch_worker.FindIndex(x =>
                x.GetNumCmd() == cmd.NumCmd && x.GetNumERM() == cmd.NumMod);
            if (index == -1)
            {
                SchWorker sw;
                sw = new SchWorker(ImgLst, lstYProps);
                sw.Width = Width;
                sw.SetSch(cmd, 10, key_short_name);
                lst_sch_worker.Add(sw);
                if (sw.Width > this.Width)
                {
                    this.Width = sw.Width;
                }
                Controls.Add(sw);
            }
        } // ^^^ public void AddSch(CmdDescrStruct cmd, List<string> key_short_name)

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // In the designer only an outline is drawn. At run time the two connection lines per
            // worker pair are drawn 4 px wide.
            if (Site != null && Site.DesignMode)
            {
                Graphics g = e.Graphics;
                g.DrawRectangle(Pens.LawnGreen, new Rectangle(new Point(0, 0), new Size(Width - 1, Height - 1)));
            }
            else
            {
                Graphics g = e.Graphics;
                Pen pen = new Pen(Brushes.Goldenrod, 4); // кисть
                foreach (List<Point> lst in lst_p1)
                {
                    g.DrawLines(pen, lst.ToArray());
                }
                foreach (List<Point> lst in lst_p2)
                {
                    g.DrawLines(pen, lst.ToArray());
                }
            }
        } // ^^^ protected override void OnPaint(PaintEventArgs e)
    } // ^^^ public class SchContainer : UserControl
} // ^^^ namespace CommClassLib.SchEditor
