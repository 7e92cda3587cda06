using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.ValbelorComponents
{
    public class UserBoxBack : System.Windows.Forms.UserControl
    {
        #region Variables and Konsts

        //Константа BASE_HEIGHT содержит базовую высоту в Jn КУ,
        //константы RATIO_... - коэффициэнты пропоции размеров элементов окна
        private const double BASE_HEIGHT = 500000;
        /// <summary>
        /// OnResize makes the control 0.63 × height wide, so 0.07 × height is left beside the
        /// background, the same as RATIO_NUM_MOD_BLOCK_WIDTH.
        /// </summary>
        private const double RATIO_WIDTH = 0.56d;
        private const double RATIO_TOP_SPASE = 0.0205d;
        private const double RATIO_LEFT_SPACE = 0.0085d;
        private const double RATIO_MIDDLE_SPACE = 0.014142d;
        private const double RATIO_NUM_MOD_BLOCK_WIDTH = 0.07;
        private SizeF SizeTxt;

        //Коснтанты для последующего  выравнивания элемента (данный элемент имеет ровно
        //16 слотов для модулей
        public const int NUM_MODULES_IN_ROW = 4;
        public const int NUM_ROWS = 4;
        public const int NUM_MODULES_IN_BOX = NUM_MODULES_IN_ROW * NUM_ROWS;

        
        //Объект, определяющий "зону" отображения ящика
        Rectangle RectCase;

        //делегат события для передачи события Click на модуле во внешний объект
        public delegate void OnRelClick(int num_erm,int num_rel_block, MouseEventArgs e);
        public OnRelClick RelClickDelegate;

        //Переменные, опрелеляющие физ. состав модулей в ящике
        List<RelayModule> ERMModulesArr;
        /// <summary>
        /// Indexed by slot 0–15; this literal 16 and those in the constructor must stay equal to
        /// NUM_MODULES_IN_BOX.
        /// </summary>
        public RelayModule[] ERMModulesPosInBox = new RelayModule[16]; //Массив ящика: какой модуль стоит в какой позиции ящика (null = нет модуля)

        private System.Drawing.Rectangle[] LbModulesAddr;

        //Перменные, определяющие положения слотов модулей в ящике
        private RelayModule PseudoERM;//Дополнительный элемент. нужен для построения прямоугольников, для отображения областей модулей
        Point[] ModulesPosArray;
        public Bitmap ControlImg;

        //Служебная переменная, что бы сдерживать инжалидцию рисунка 
        private bool Updating;

        //Служебные переменные для отслеживания изменения размеров
        private int ComponentHeight = 0;
        private int ComponentWidth = 0;
        #endregion

        #region Events and Overridies

        /// <summary>
        /// Starts full: 16 modules with addresses 0–15 in slots 0–15, so the box is complete before
        /// any Reload call.
        /// </summary>
        public UserBoxBack()
        {
            InitializeComponent();

            // Заполняем массивы. Сначала - полные так как идет создание конструктором
            ERMModulesArr = new List<RelayModule>();
            LbModulesAddr = new System.Drawing.Rectangle[16];
            PseudoERM = new RelayModule();
            ModulesPosArray = new Point[16];
            for (int i = 0; i < UserBoxBack.NUM_MODULES_IN_BOX; i++)
            {
                RelayModule ERM = new RelayModule();
                Controls.Add(ERM); //Добавили в коллекцию
                ERMModulesArr.Add(ERM);
                ERM.ModuleAddr = (byte)i; //Указали заводской номер модуля
                ERMModulesPosInBox[i] = ERM; //Добавили в "позицию" в ящике

                ERM.RelClickDelegate += RelModule_Click;  //Замена функции обработки нажатия мыши на внешнюю
                ERM.MouseClick += ERM_Click;

                LbModulesAddr[i] = new System.Drawing.Rectangle(0, 0, 0, 0);
            }
        }
        #endregion

        #region HighLeveller

        //Функция, запрашивающая массив адресов реле
        public List<byte> GetListRelModsAddr()
        {
            List<byte> list = new List<byte>();
            for (int i = 0; i < ERMModulesArr.Count; i++)
            {
                // Addresses come in list order, which is creation order, not slot order.
                list.Add(ERMModulesArr[i].ModuleAddr);
            }
            return list;
        }
        //функция, выделяющая модуль
        public bool SelectModuleByAddr(int Addr)
        {
            bool result = false;
            //Ищем модуль который соответсвует адресу
            for (int i = 0; i < ERMModulesArr.Count; i++)
            {
                // Only the first module with this address is affected; false when none matches.
                if (ERMModulesArr[i].ModuleAddr == Addr)
                {
                    ERMModulesArr[i].SelectModule();
                    result = true;
                    break;
                }
            }
            return result;
        }
        //функция, снимающая выделение
        public bool unSelectModuleByAddr(int Addr)
        {
            bool result = false;
            //Ищем модуль который соответсвует адресу
            for (int i = 0; i < ERMModulesArr.Count; i++)
            {
                if (ERMModulesArr[i].ModuleAddr == Addr)
                {
                    ERMModulesArr[i].UnSelectModule();
                    result = true;
                    break;
                }
            }
            return result;
        }
        //Функция отсылает адрес модуля
        public byte GetModAddr(byte num_mod)
        {
            byte value = 0; //  0 = некоректный модуль
            // num_mod is a list index; past the end 0 is returned.
            if (ERMModulesArr.Count > num_mod)
            {
                value = ERMModulesArr[num_mod].ModuleAddr;
            }
            return value;
        }

        //Обработчик нажатия клавиши по ModUle в UserBoxBack бэкграунде
        public void RelModule_Click(RelayModule sender, int num_rel_block, MouseEventArgs e)
        {
            for (int i = 0; i < ERMModulesArr.Count; i++)
            {
                if (ERMModulesArr[i] == sender)
                {
                    if (RelClickDelegate != null)
                    {
                        // Moves the click from the module's coordinates into this control's by
                        // adding the module Location. The delegate gets the list index i, not the
                        // address or the slot.
                        MouseEventArgs us_e = new MouseEventArgs(e.Button, 1, e.Location.X + ERMModulesArr[i].Location.X, e.Location.Y + ERMModulesArr[i].Location.Y,0);        
                        this.RelClickDelegate(i,num_rel_block, us_e);
                    }
                }
            }
        }
        void ERM_Click(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < ERMModulesArr.Count; i++)
            {
                if (sender == ERMModulesArr[i])
                {
                    if (RelClickDelegate != null)
                    {
                        MouseEventArgs us_e = new MouseEventArgs(e.Button, 1, e.Location.X + ERMModulesArr[i].Location.X, e.Location.Y + ERMModulesArr[i].Location.Y, 0);
                        // MouseClick carries no relay block, so -1 is passed as the block number;
                        // the return stops after the first match.
                        this.RelClickDelegate(i, -1, us_e);
                    }
                    return;
                }
            }
        }

        //Функции, изменяющие расположение модулей в ящике
        public void ReloadRelModulesList(int num_mods)
        {
            ERMModulesArr.Clear();
            Controls.Clear();
            for (int i = 0; i < NUM_MODULES_IN_BOX; i++)
            {
                ERMModulesPosInBox[i] = null;
            }
            // num_mods is not clamped; it must be at most NUM_MODULES_IN_BOX, or the slot
            // assignment below throws.
            for (int i = 0; i < num_mods; i++)
            {
                RelayModule ERM = new RelayModule();
                Controls.Add(ERM); //Добавили в коллекцию
                ERMModulesArr.Add(ERM);
                ERM.ModuleAddr = (byte)i; //Указали заводской номер модуля
                ERMModulesPosInBox[i] = ERM; //Добавили в "позицию" в ящике


                //Конфигурируем обработчик movuse events
                ERM.RelClickDelegate += RelModule_Click;  //Замена функции обработки нажатия мыши на внешнюю
                ERM.MouseClick += ERM_Click;

                
            }
            //Resize модулям и бэкграунду, реальной графической перерисовки не делаем
            ResizeProc();
        }
        public void ReloadRelModulesList(int num_mods, byte[] modules_addr)
        {
            byte addr = 0;

            ERMModulesArr.Clear();
            Controls.Clear();
            for (int i = 0; i < NUM_MODULES_IN_BOX; i++)
            {
                ERMModulesPosInBox[i] = null;
            }
            // num_mods is not clamped; it must be at most NUM_MODULES_IN_BOX, or the slot
            // assignment below throws.
            for (int i = 0; i < num_mods; i++)
            {
                RelayModule ERM = new RelayModule();
                Controls.Add(ERM); //Добавили в коллекцию
                ERMModulesArr.Add(ERM);
                //По идее для каких то модулей адрес будет задан принудительно, для каких то нет,
                //поэтому проверяем));
                if (modules_addr.Length > i)
                {
                    addr = modules_addr[i];
                }
                else
                {
                    // Modules past the end of modules_addr count up from the last address used,
                    // wrapping from 255 to 0. Example: modules_addr {5, 9} with num_mods 4 gives
                    // 5, 9, 10, 11; an empty array gives 1, 2, 3, 4.
                    addr = (byte)(addr + 1);
                }
                
                ERM.ModuleAddr = addr; //Указали адрес модуля
                ERMModulesPosInBox[i] = ERM; //Добавили в "позицию" в ящике


                //Конфигурируем обработчик movuse events
                ERM.RelClickDelegate += RelModule_Click;  //Замена функции обработки нажатия мыши на внешнюю
                ERM.MouseClick += ERM_Click;

            }
            //Resize модулям и бэкграунду, реальной графической перерисовки не делаем
            this.ResizeProc();
        }
        public void ReloadRelModulesList(byte[] modules_pos)
        {
            // Positions beyond the 16th are ignored.
            int mods_qn = modules_pos.Length < UserBoxBack.NUM_MODULES_IN_BOX ? 
                modules_pos.Length : UserBoxBack.NUM_MODULES_IN_BOX;
            ERMModulesArr.Clear();
            Controls.Clear();
            for (int i = 0; i < NUM_MODULES_IN_BOX; i++)
            {
                ERMModulesPosInBox[i] = null;
            }
            for (int i = 0; i < mods_qn; i++)
            {
                RelayModule ERM = new RelayModule();
                Controls.Add(ERM); //Добавили в коллекцию
                ERMModulesArr.Add(ERM);
                ERM.ModuleAddr = (byte)i; //Указали заводской номер модуля
                // A position of 16 or more goes to slot 0. When two modules share a slot the later
                // one wins; the earlier one stays in the list and in Controls, but ResizeProc no
                // longer places it.
                byte pos = modules_pos[i] >=
                    UserBoxBack.NUM_MODULES_IN_BOX ? (byte)0 : modules_pos[i];
                ERMModulesPosInBox[pos] = ERM; //Добавили в "позицию" в ящике


                //Конфигурируем обработчик movuse events
                ERM.RelClickDelegate += RelModule_Click;  //Замена функции обработки нажатия мыши на внешнюю
                ERM.MouseClick += ERM_Click;
            }
            //Resize модулям и бэкграунду, реальной графической перерисовки не делаем
            ResizeProc();
        }
        public void ReloadRelModulesList(byte[] modules_pos, byte[] modules_addr)
        {
            int mods_qn = modules_pos.Length < NUM_MODULES_IN_BOX ?
                modules_pos.Length : NUM_MODULES_IN_BOX;
            byte pos;
            byte addr = 0;

            ERMModulesArr.Clear();
            Controls.Clear();
            for (int i = 0; i < NUM_MODULES_IN_BOX; i++)
            {
                ERMModulesPosInBox[i] = null;
            }
            for (int i = 0; i < mods_qn; i++)
            {
                RelayModule ERM = new RelayModule();
                ERMModulesArr.Add(ERM);

                //По идее для каких то модулей адрес будет задан принудительно, для каких то нет,
                //поэтому проверяем));
                if (modules_addr.Length > i)
                {
                    addr = modules_addr[i];
                }
                else
                {
                    // Modules past the end of modules_addr count up from the last address used,
                    // wrapping from 255 to 0.
                    addr = (byte)(addr + 1);
                }

                ERM.ModuleAddr = addr; //Указали адрес модуля
                // Same slot rule as the overload above: 16 or more maps to slot 0, and on a shared
                // slot the later module wins.
                pos = modules_pos[i] >=
                    UserBoxBack.NUM_MODULES_IN_BOX ? (byte)0 : modules_pos[i];
                ERMModulesPosInBox[pos] = ERM; //Добавили в "позицию" в ящике


                //Конфигурируем обработчик movuse events
                ERM.RelClickDelegate += RelModule_Click;  //Замена функции обработки нажатия мыши на внешнюю
                ERM.MouseClick += ERM_Click;
            }

            //Добавляем модули в коллекцию
            for (int i = 0; i < mods_qn; i++)
            {
                // Unlike the first two overloads, modules join Controls only after all are built,
                // and the box is repainted at the end.
                Controls.Add(ERMModulesArr[i]);
            }
            //Resize модулям и бэкграунду, реальной графической перерисовки не делаем
            ResizeProc();
            this.Repaint();
        }

        public void ReloadRelModulesList(byte[] modules_pos, byte[] modules_addr, byte ntwrkPrefix)
        {
            int mods_qn = modules_addr.Length < NUM_MODULES_IN_BOX ?
                modules_addr.Length : NUM_MODULES_IN_BOX;
            // The module count is the smallest of both array lengths and NUM_MODULES_IN_BOX, so
            // every module has both an address and a position.
            mods_qn = Math.Min(mods_qn, modules_pos.Length);
            byte pos;
            byte addr = 0;

            ERMModulesArr.Clear();
            Controls.Clear();
            for (int i = 0; i < NUM_MODULES_IN_BOX; i++)
            {
                ERMModulesPosInBox[i] = null;
            }
            for (int i = 0; i < mods_qn; i++)
            {
                RelayModule ERM = new RelayModule();
                ERM.ntwrkPrefix = ntwrkPrefix;
                ERMModulesArr.Add(ERM);

                //По идее для каких то модулей адрес будет задан принудительно, для каких то нет,
                //поэтому проверяем));
                if (modules_addr.Length > i)
                {
                    addr = modules_addr[i];
                }
                else
                {
                    addr = (byte)(addr + 1);
                }

                ERM.ModuleAddr = addr; //Указали адрес модуля
                pos = modules_pos[i] >=
                    UserBoxBack.NUM_MODULES_IN_BOX ? (byte)0 : modules_pos[i];
                ERMModulesPosInBox[pos] = ERM; //Добавили в "позицию" в ящике


                //Конфигурируем обработчик movuse events
                ERM.RelClickDelegate += RelModule_Click;  //Замена функции обработки нажатия мыши на внешнюю
                ERM.MouseClick += ERM_Click;
            }

            //Добавляем модули в коллекцию
            for (int i = 0; i < mods_qn; i++)
            {
                Controls.Add(ERMModulesArr[i]);
            }
            //Resize модулям и бэкграунду, реальной графической перерисовки не делаем
            ResizeProc();
            this.Repaint();
        }

        //Модифицирует состояние модуля и при необходимости, 
        //вызывает функцию Repaint. Нужно для итогового отображения сойства модуля
        public void SetModuleState(int num_module,State state, bool update)
        {
            // num_module is the list index, not the address or slot; negative values are not
            // guarded.
            if(num_module < ERMModulesArr.Count)
            {
                ERMModulesArr[num_module].StateChange(state, false);

                if (update)
                    Repaint();
            }
        }
        //Модифицирует состояние всего ящика
        public void SetBoxState(State state, bool update)
        {
            foreach (RelayModule elem in ERMModulesArr)
            {
                elem.StateChange(state, false);
                
            }
            if (update)
                Repaint();
        }
        #endregion

        #region LowLevelMethods

        //Пересчитывает расположение и размеры модулей в ящике по текущей высоте компонента
        private void ResizeProc()
        {
            int[] Left_OfsPos = new int[NUM_MODULES_IN_ROW];
            int Top_OfsInc = 0, Middle_OfsInc = 0, DeltaH = 0;
            //Корректируем размер бэкграунда
            //Нужно проинициализировать положения координат модулей ериэмки
            this.RectCase = new Rectangle(0, 0, (int)(this.Height * RATIO_WIDTH + 0.5d), this.Height);


            Middle_OfsInc = (int)(this.Height * RATIO_MIDDLE_SPACE + 0.5d);
            Top_OfsInc = (int)(this.Height * RATIO_TOP_SPASE + 0.5d);

            //Расчитываем Высоту заглушки ERM модуля)
            DeltaH = (this.Height - (NUM_ROWS - 1) * Middle_OfsInc - 2 * Top_OfsInc) / NUM_ROWS;
            PseudoERM.Height = DeltaH;

            //Расчитываем смещение по оси Х для каждого положения модуля

            Left_OfsPos[0] = (int)(this.Height * RATIO_LEFT_SPACE + 0.5d);
            // Columns 1 and 3 are measured from the right edge of RectCase, mirroring columns 0
            // and 2; these hold slots 4–7 and 12–15, the ones given MirroredChange below. The
            // widths come from PseudoERM, which is never added to Controls.
            Left_OfsPos[1] = RectCase.Width - Left_OfsPos[0] - PseudoERM.Width;
            Left_OfsPos[2] = (int)(this.Height * (RATIO_LEFT_SPACE + RATIO_NUM_MOD_BLOCK_WIDTH) + 0.5d) + PseudoERM.Width;
            Left_OfsPos[3] = RectCase.Width - Left_OfsPos[2] - PseudoERM.Width;


            int LocalTop = Top_OfsInc;
            //Корректируем размер модулей

            for (int i = 0; i < UserBoxBack.NUM_MODULES_IN_BOX; i++)
            {
                // Slot i sits in column i / 4 and row i % 4, so every fourth slot starts a new
                // column back at the top margin.
                if ((i % 4) == 0) //Если кратно четырем, сверзу отступ
                {
                    LocalTop = Top_OfsInc;
                }
                //Задаем области координат для вычерчивании PseudoERM. 
                ModulesPosArray[i] = new System.Drawing.Point(Left_OfsPos[i / 4], LocalTop);

                //Корректируем размер ERM в правом или левом слоте UserBox через массив адресов. Если модуля нет, мы о нем не заботимся
                if (ERMModulesPosInBox[i] != null)
                {
                    //Если слот относится ко второй или четвертой группе слотов, отражаем модуль
                    if ((i >= 4 && i < 8) || (i >= 12 && i < 16))
                    {
                        this.ERMModulesPosInBox[i].MirroredChange(true);
                    }

                    //Собственно преобразовываем модуль
                    ERMModulesPosInBox[i].Location = new System.Drawing.Point(Left_OfsPos[i / 4], LocalTop);
                    ERMModulesPosInBox[i].Height = DeltaH;
                    //LbModulesAddr координаты нижнего левого угла ERM
                    LbModulesAddr[i].Location = new Point(ERMModulesPosInBox[i].Location.X + ERMModulesPosInBox[i].Width, ERMModulesPosInBox[i].Location.Y + ERMModulesPosInBox[i].Height / 2);
                    LbModulesAddr[i].Width = (int)(this.Height * RATIO_NUM_MOD_BLOCK_WIDTH + 0.5);
                    LbModulesAddr[i].Height = 100;
                }

                //Смещаем к следующему модулю
                LocalTop = LocalTop + DeltaH;
                LocalTop = LocalTop + Middle_OfsInc;
            }
            // Overwrites the label anchors set above, this time indexed by list position, because
            // PaintProc reads LbModulesAddr[i] with the same index as ERMModulesArr[i].
            // LbModulesAddr has 16 entries, so the list must not hold more than 16 modules.
            for(int i = 0; i < ERMModulesArr.Count; i++)
            {
                //LbModulesAddr координаты нижнего левого угла ERM
                LbModulesAddr[i].Location = new Point(ERMModulesArr[i].Location.X + ERMModulesArr[i].Width, ERMModulesArr[i].Location.Y + ERMModulesArr[i].Height / 2);
                LbModulesAddr[i].Width = (int)(this.Height * RATIO_NUM_MOD_BLOCK_WIDTH + 0.5);
                LbModulesAddr[i].Height = 100;
            }
            // Text area for the address labels: 0.07 × Height wide and one module high; PaintProc
            // fits the font to it.
            SizeTxt = new SizeF((float)(this.Height * RATIO_NUM_MOD_BLOCK_WIDTH), DeltaH);
        }

        /*---------------------------------------
        //Обработчики системных событий
        ----------------------------------------*/

        //Обработчик высоты Box. Поскольку Box является прямоугольником с определннымц координатами, для
        //перестройки его координат нужно перестроить и размер компонентов,его составляющих
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (PseudoERM == null) return;//автомасштаб в InitializeComponent (Mono) меняет размер до создания полей
            if ((ComponentHeight != this.Height) || (!(ComponentWidth == this.Width)))
            {
                ComponentHeight = this.Height;
                // Width always follows height as round(Height × 0.63), e.g. Height 400 gives Width
                // 252. Both fields are stored before Width is assigned, so the nested OnResize
                // raised by that assignment finds them equal and does nothing.
                ComponentWidth = (int)(this.Height * 0.63 + 0.5d);
                this.Width = ComponentWidth;
                ResizeProc();
                Repaint();
            }
        }

        /*------------------------------------
        //Выдача координат (в размерности Control) иннициализированного коннектора
        //контакта отдельного выбранного модуля
        ------------------------------------*/
        //Функция преобразует координаты контакта NumRel модуля с NumModule
        //в одну из точек соединения(способ соединения (1, 2 точка)- указывается отдельно)
        public Point GetRelsLocInPoint1(int NumModule, int NumRel)
        {
            //ПРоверим иннициализирован ли ERM VS NumModule
            Point value;
            // NumModule is a list index; negative values are not guarded.
            if (NumModule < ERMModulesArr.Count)
            {
                value = ERMModulesArr[NumModule].GetRelsLocInPoint1(NumRel);
            }
            else
            {
                // A missing module maps to the bottom-left corner of the box once the Location
                // offset is added.
                value = new Point(0, this.Height);
            }

            //Выдаем координаты с учетом позиции бокса 
            return new Point(value.X + Location.X, value.Y + Location.Y);
        }

        #endregion

        #region Paints


        //Функция, отображающая отсутствующие элементы ящика.
        private void PaintModPos(Graphics g)
        {
            for (int i = 0; i < UserBoxBack.NUM_MODULES_IN_BOX; i++)
            {
                // All 16 slots get a placeholder, occupied or not.
                g.FillRectangle(new SolidBrush(Color.FromArgb(70, 70, 70)), new Rectangle(ModulesPosArray[i], PseudoERM.Size)); //Сделал через область прорисовки)
                float fontSize = Utils.GetFontSizeFromRect(g, "Arial", PseudoERM.Size,3);
                g.DrawString("№ " + Numeration.GetNamePosModule(i) + "",
                            new Font("Arial", fontSize),
                            new SolidBrush(Color.FromArgb(85,85,85)),
                            ModulesPosArray[i].X, ModulesPosArray[i].Y);

            }
        }
        //Функция отрисовки для графического отражения ящика
        private void PaintProc(Graphics g)
        {
            String DrawString = null;
            //Отрисовка Бэкграунда
            g.FillRectangle(new SolidBrush(Color.FromArgb(73, 73, 73)), RectCase);

            //Отрисовка заглушек на отсутствующих модулях
            PaintModPos(g);

            //Отрисовка модулей
            for (int i = 0; i < ERMModulesArr.Count; i++)
            {
                // Drawn after PaintModPos, so modules cover the placeholders of the slots they
                // occupy.
                g.DrawImage(ERMModulesArr[i].ControlImg, new Rectangle(ERMModulesArr[i].Location, ERMModulesArr[i].Size));
                float fontSize = Utils.GetFontSizeFromRect(g, "Arial", SizeTxt.ToSize(),3);
                // A nonzero network prefix goes before "C" and the address: prefix 3, address 12
                // gives "3C12"; prefix 0 gives "C12".
                if (ERMModulesArr[i].ntwrkPrefix != 0)
                {
                    DrawString = ERMModulesArr[i].ntwrkPrefix.ToString();
                }
                DrawString = DrawString + "C" + ERMModulesArr[i].ModuleAddr.ToString();

                g.DrawString(DrawString,
                            new Font("Arial", fontSize),
                            new SolidBrush(Color.LightGray),
                            LbModulesAddr[i].Location.X,LbModulesAddr[i].Location.Y);
                Controls.Add(ERMModulesArr[i]);
                // Cleared so one module's prefix does not carry into the next label.
                DrawString = null;
            }
        }
        //Функция отрисовки для графического отражения ящика в бэкграунд
        private void PaintToBitmap()
        {
            // The Bitmap constructor rejects a zero width or height, so a collapsed control keeps
            // its previous ControlImg.
            if ((Width > 0) && (Height > 0))
            {
                Bitmap bm = new Bitmap(Width, Height);
                Graphics gr = Graphics.FromImage(bm);
                PaintProc(gr);
                this.ControlImg = bm;
                gr.Dispose();
            }
        }
        //Функция обновления данных в компоненте) Нужно вызвать после модификаций данных в ERMModulesArr[i]
        public void Repaint()
        {
            // Modules repaint first because PaintProc copies each module's ControlImg into the box
            // bitmap.
            for(int i = 0; i < ERMModulesArr.Count; i++)
            {
                ERMModulesArr[i].Repaint();
            }    
            
            PaintToBitmap();

            // Refresh is dropped while Updating, but the bitmap above is still rebuilt.
            Refresh();
        }
        //Функция открывает возможность множественных манипуляций с состоянием всех ERM модулей или состоянием пользовательского ящика
        //или подобными редактурами. Перерисовывает UserBox только после закрытия все функций StartUpdate

        //Функция блокирует Refratch
        public void BeginUpdate()
        {
            // A flag, not a counter: repeated BeginUpdate calls collapse, and the first EndUpdate
            // ends the update for all of them.
            if (!Updating)
            {
                Updating = true;
            }
        }
        //Функция открывает Refresh
        public void EndUpdate(bool repaint = true)
        {
            if (Updating)
            {
                Updating = false;
                if (repaint == true)
                {
                    Repaint();
                }
                else
                {
                    // With repaint false, neither the modules nor ControlImg are redrawn; only
                    // Refresh runs.
                    Refresh();
                }
            }
        }
                
        #endregion

        #region GraphicOverridies

        //Функция, обрабатывающая "обновление" ее состояния. Обновляем графическую составляющую. 
        //Вызывается из Refratch
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        //Функция перерисовки окна. Переопределена во избежании методов box
        public override void Refresh()
        {
            // Between BeginUpdate and EndUpdate every Refresh, including the one inside Repaint,
            // is skipped.
            if(!Updating)
                base.Refresh();
        }

        private void UserBoxBack_BackColorChanged(object sender, EventArgs e)
        {
            // Assigning Transparent raises BackColorChanged again; this check ends that second
            // call.
            if (this.BackColor != System.Drawing.Color.Transparent)
            {
                this.BackColor = System.Drawing.Color.Transparent;
            }
        }



        #endregion

        #region Designer Inicial
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UserBoxBack
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UserBoxBack";
            this.BackColorChanged += new System.EventHandler(this.UserBoxBack_BackColorChanged);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
