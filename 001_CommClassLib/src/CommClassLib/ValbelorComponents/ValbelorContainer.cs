using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Windows;
using ClassLibrary;

namespace CommClassLib.ValbelorComponents
{
    /// <summary>
    /// Places the key module block (ubf) and the executive block (ubb) side by side under the group
    /// guide, draws the scheme through SchVisualisator into the cached ControlImg, and forwards
    /// clicks and scheme changes through the public delegate fields.
    /// </summary>
    public class ValbelorContainer: UserControl
    {
        // События формыы - ЗАДЕКЛАРИРОВАНЫ
        // сигнализирует что номер группы переключился
        public delegate void OnNumGroupChange(int num_rel, LogicTypes lt);

        // сигнализирует что произошёл щелчёк по ОЭ в режиме редактирования
        public delegate void OnRelEdit(int num_cmd, int num_mod, int num_block, bool rl1_stat, bool rl2_stat, bool rl3_stat);


        // сигнализирует изменение комбинаций ключей СУ
        public delegate void OnSchChanged(byte num_cmd, byte num_erm);
        // сигнализирует изменение комбинаций ключей СУ ПЕРЕД их фактическим изменением
        public delegate void BeforeSchChanged(byte num_cmd, byte num_erm);

        /// <summary>
        /// Coordinates in the event args are relative to this container, and addr is the module
        /// address taken from ubf.
        /// </summary>
        public delegate void OnRightMMClick(byte num_mod, byte num_pan, byte addr, MouseEventArgs e);
        public delegate void OnMiddleMMClick(byte num_mod, byte num_pan, byte addr, MouseEventArgs e);
        public delegate void OnRightERMClick(byte num_erm, byte num_blck, byte addr, MouseEventArgs e);

        /// <summary>
        /// Raised after the error message when SelectChange cannot select the requested command.
        /// </summary>
        public delegate void OnCantSelectCmd();


        // -----------ПЕРЕМЕННЫЕ ФОРМЫ --------
        // Направляющая
        private SchGuide Guide;
        // кнопки влево - вправо
        private CursorButton btLeft;
        private CursorButton btRight;
        // визуализатор схемы
        private SchVisualisator sch_visualisator; 
        // Надпись
        private Label GroupCaption;
        // верхний блок
        public UserBoxFace ubf;
        // нижний блок
        public UserBoxBack ubb;
        #region КОНСТАНТЫ ЭЛЕМЕНТОВ ФОРМЫ (ВЫСОТА И ТД)
        // высота направляющей
        private const int GUIDE_HEIGHT = 50;
        // ширина кнопок вопроизведения
        private const int GUIDE_BUTTONS_WIDTH = 50;
        // высота надписи
        private const int LABEL_HEIGHT = 10;
        // базовая высота шаблона 
        private const double BASE_HEIGHT = 660;

        // Коэффициенты для прорисоки блоков
        // отношение ширины к высоте в блоке
        private const double RATIO_WIDTH = 1.2121212121212122;
        // отношение левого (а значит и правого) пространства к общей высоте
        private const double RATIO_LEFT_SPACE = 0.03787878787878788;
        // отношение верхнего пространства к общей высоте 
        private const double RATIO_TOP_SPACE = 0.030303030303030304;
        // отношение нижнего пространства к общей высоте
        private const double RATIO_BOTTOM_SPACE = 0.06060606060606061;
        // отношение расстояния между комплектами друг от друга к общей высоте
        private const double RATIO_MIDDLE_SPACE = 0.12121212121212122;
        // ---------------------------------------------
        #endregion

        public Bitmap ControlImg;

        // ОБРАБОТЧИКИ СОБЫТИЙ ВСЕЙ ФОРМЫ
        // уведомляет о смене номер группы
        public OnNumGroupChange NumGroupChangeDelegate;
        // событие при щелчке на любом элементе ОЭБлока в режиме редактирования
        public OnRelEdit RelEditDelegate;
        // событие об изменении схемы
        public OnSchChanged SchChangedDelegate;
        public BeforeSchChanged BeforeSchChangedDelegate;
        // правый клик по мнемосхеме
        public OnRightMMClick RightMMClickDelegate;
        public OnMiddleMMClick MiddleMMClickDelegate;
        // правый клик по испонительному блоку
        public OnRightERMClick RightERMClickDelegate;
        // нельзя выбрать команду
        public OnCantSelectCmd CantSelectCmdDelegate;

        /// <summary>
        /// Zero until the first real layout, so the first resize with a nonzero size always lays
        /// out the blocks.
        /// </summary>
        private int ComponentHeight = 0;
        private int ComponentWidth = 0;
        public bool IsSizeChg = false;

        #region конструкторы
        /// <summary>
        /// Размер компонента
        /// ширина ControlHeight * 1.2121212121212122
        /// высота ControlHeight
        /// </summary>
        public ValbelorContainer()
        {
            InitializeComponent();
            // верхний управляющий модуль и нижний, исполнительный
            ubf = new UserBoxFace();
            ubb = new UserBoxBack();
            // они прозрачные: под Mono BackColorChanged при создании не приходит
            ubf.BackColor = Color.Transparent;
            ubb.BackColor = Color.Transparent;

            // Направляющая
            Guide = new SchGuide();
            // ставим положение направляющие
            Guide.Location = new Point(GUIDE_BUTTONS_WIDTH, 0);
            // The guide is sized from the width at construction time; RelocationCursorsNGude
            // repeats this on every real resize.
            Guide.Size = new Size(this.Width - 2 * GUIDE_BUTTONS_WIDTH, GUIDE_HEIGHT);

            // Надпись
            GroupCaption = new Label();
            GroupCaption.Text = "";
            GroupCaption.TextAlign = ContentAlignment.BottomCenter;

            // кнопки движения
            btLeft = new CursorButton(Dimentions.Left);
            // The movement buttons stay hidden until the guide reports through GuideWidthExceed
            // that its content does not fit.
            btLeft.Visible = false;
            btLeft.MouseClick += bts_Left_Right_Click;
            btRight = new CursorButton(Dimentions.Right);
            btRight.Visible = false;
            btRight.MouseClick += bts_Left_Right_Click;

            // добавляем верхний управляющий и нижний блоки
            Controls.Add(ubf);
            Controls.Add(ubb);

            // добавляем направляющую
            Controls.Add(Guide);
            // добавляем кнопки для движения
            Controls.Add(btLeft);
            Controls.Add(btRight);
            // добавляем надпись
            Controls.Add(GroupCaption);

            // визуализатор схемы
            sch_visualisator = new SchVisualisator();
            // передаём ему управляющий и исполнительный блоки
            sch_visualisator.ubf = ubf;
            // The visualiser is given the same block objects that are placed on this control, so
            // its state changes show up in ubf and ubb.
            sch_visualisator.ubb = ubb;
            // устанавлиаем режим просмотра схемы (юез редактирования)
            sch_visualisator.SetViewMode();

            // изменение группы
            sch_visualisator.StructGudeChangedDelegate += GudeStructChanged;

            // событие изменения схемы на визуализаторе
            sch_visualisator.SchChangedDelegate += sch_visualisator_SchChanged;
            // событие изменения схемы на визуализаторе до фактического изменения
            sch_visualisator.BeforeSchChangedDelegate += sch_visualisator_BeforeSchChanged;

            // изображение нашего компонента (для ускорения перерисовки)
            ControlImg = new Bitmap(this.Width, this.Height);


            // делегат фокуса моуса на направляющей
            Guide.NumGroupChangeDelegate = new SchGuide.OnNumGroupChange(GuideFocusChanged);
            // делегат значка об переполнении
            Guide.WidthExceedDelegate = new SchGuide.OnWidthVeryBig(GuideWidthExceed);

            // клик по управляющему модулю
            ubf.MMPanClickDelegate += MMPanClick;

            // клик по исполнительному блоку отлов
            // на уровне модуля исключены преждевременные срабатывания
            // на уровне блока все элементы обрабатываются
            ubb.RelClickDelegate += RelClick;
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            // Block images and the container image are built before the Load handlers run, so the
            // first paint has current content.
            RepaintAll();

            base.OnLoad(e);
        }

        public void RelocationCursorsNGude()
        {
            // направляющая
            Guide.Location = new Point(GUIDE_BUTTONS_WIDTH, 0);
            Guide.Size = new Size(this.Width - 2 * GUIDE_BUTTONS_WIDTH, GUIDE_HEIGHT);

            // левая кнопка
            btLeft.Width = GUIDE_BUTTONS_WIDTH;
            btLeft.Location = new Point(0, 8);
            // 5 * GUIDE_HEIGHT / 5 equals GUIDE_HEIGHT (50), the same height the right button
            // gets; both buttons sit 8 pixels down.
            btLeft.Height = 5 * GUIDE_HEIGHT / 5;
            // правая кнопка
            btRight.Width = GUIDE_BUTTONS_WIDTH;
            btRight.Height = GUIDE_HEIGHT;
            // The right button starts one button width from the right edge, e.g. at 950 for Width
            // 1000.
            btRight.Location = new Point(this.Width - 1 * GUIDE_BUTTONS_WIDTH, 8);
        }

        // клик по управляющему блоку
        public void MMPanClick(int num_mod, int num_pan, MouseEventArgs e)
        {
            // Editing reacts only to a left click on an actual key (num_pan >= 0) in edit mode.
            // Other left clicks, and all left clicks in view mode, fall through to the empty
            // branch.
            if (sch_visualisator.GetSchMode() == SchModes.Edit && (e.Button == MouseButtons.Left) && num_pan >= 0)
            {
                // Keys are addressed by a flat index with 8 positions per module; for example,
                // module 2, key 3 gives 19.
                sch_visualisator.KeyClick(num_mod * 8 + num_pan);
                PaintToBitmap();
            }
            else if (e.Button == MouseButtons.Right)
            {
                // мы хотим чтоб координата указывала относительно бой формы
                //
                if (RightMMClickDelegate != null)
                {
                    // The location is shifted by the block's offset so the receiver gets
                    // coordinates in this container; the click count is fixed at 1 and the wheel
                    // delta at 0. Right clicks are forwarded in both modes without the num_pan
                    // check, so a panel number of -1 arrives as 255 after the byte cast.
                    MouseEventArgs me = new MouseEventArgs(e.Button, 1, e.Location.X + ubf.Location.X, e.Location.Y + ubf.Location.Y, 0);

                    RightMMClickDelegate((byte)num_mod, (byte)num_pan, ubf.GetModAddr((byte)num_mod), me);
                }
            }
            else if (e.Button == MouseButtons.Middle)
            {
                // мы хотим чтоб координата указывала относительно бой формы
                if (MiddleMMClickDelegate != null)
                {
                    MouseEventArgs me =
                        new MouseEventArgs(e.Button, 1, e.Location.X + ubf.Location.X, e.Location.Y + ubf.Location.Y, 0);

                    // Middle clicks are forwarded with the same coordinate translation and byte
                    // casts as right clicks.
                    MiddleMMClickDelegate((byte)num_mod, (byte)num_pan, ubf.GetModAddr((byte)num_mod), me);
                }
            }
            else { }
        }

        #region ОБРАБОТЧИКИ СОБЫТИЙ ЭЛЕМЕНТОВ КОМПОНЕНТА

        /// <summary>
        /// Any sender other than btLeft counts as the right button. Left moves the guide by +1 and
        /// right by -1.
        /// </summary>
        private void bts_Left_Right_Click(object sender, EventArgs e)
        {
            if (sender == btLeft)
            {
                Guide.MoveGuide(1);
            }
            else
            {
                Guide.MoveGuide(-1);
            }
        }

        // показывает или скрывает кнопки движения при переполнении направляющей
        public void GuideWidthExceed(bool is_exceed)
        {
            // Both buttons are shown or hidden together, following the guide's overflow flag.
            btRight.Visible = is_exceed;
            btLeft.Visible = is_exceed;
        }
        #endregion

        # region клики на блоках
        /// <summary>
        /// Клик по блоку исполнительны реле
        /// </summary>
        /// <param name="num_erm"></param>
        /// <param name="num_blck"></param>
        /// <param name="e"></param>
        public void RelClick(int num_erm, int num_blck, MouseEventArgs e)
        {
            // As with key modules, only a left click on an actual block (num_blck >= 0) in edit
            // mode counts as an edit, and nothing happens unless RelEditDelegate is set.
            if (sch_visualisator.GetSchMode() == SchModes.Edit && (e.Button == MouseButtons.Left) && num_blck >= 0)
            {
                if (RelEditDelegate != null)
                {
                    // получим состояние ОЭ

                    bool rl1_stat = false;
                    bool rl2_stat = false;
                    bool rl3_stat = false;

                    // The three relay states of the clicked block in the current command are read
                    // before the delegate is called. The states themselves change only through
                    // RelChange.
                    sch_visualisator.GetRelStat(num_erm, num_blck, ref rl1_stat, ref rl2_stat, ref rl3_stat);

                    // вызываем у внеяхнего объекта обработчик
                    RelEditDelegate(sch_visualisator.GetCurNumCmd(), num_erm, num_blck, rl1_stat, rl2_stat, rl3_stat);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // мы хотим чтоб координата указывала относительно бой формы
                if (RightERMClickDelegate != null)
                {
                    // Same coordinate translation as for key module clicks, using ubb's offset.
                    MouseEventArgs me = new MouseEventArgs(e.Button, 1, e.Location.X + ubb.Location.X, e.Location.Y + ubb.Location.Y, 0);

                    RightERMClickDelegate((byte)num_erm, (byte)num_blck, ubb.GetModAddr((byte)num_erm), me);
                }
            }
            else { }
        }

        /// <summary>
        /// меняет состояние реле у указанного ИМ 
        /// </summary>
        /// <param name="num_rel"></param>
        /// <param name="num_erm"></param>
        public void RelChange(int num_rel, int num_erm)
        {
            sch_visualisator.RelClick(num_rel, num_erm);
            PaintToBitmap();
        }
        #endregion
        //*********************************************************
        // ЗАГРУЗКА СПИСКОВ
        /* ********************************************************** */
        // загрузка списков модулей
        // нижний
        public void ReloadKeyModulesList(int num_mods)
        {
            ubf.ReloadKeyModulesList(num_mods);
        }
        public void ReloadKeyModulesList(int num_mods, byte[] modules_addr)
        {
            ubf.ReloadKeyModulesList(num_mods, modules_addr);
        }
        public void ReloadKeyModulesList(byte[] modules_pos)
        {
            ubf.ReloadKeyModulesList(modules_pos);
        }
        public void ReloadKeyModulesList(byte[] modules_pos, byte[] modules_addr)
        {
            ubf.ReloadKeyModulesList(modules_pos, modules_addr);
        }
        public void ReloadKeyModulesList(byte[] modules_pos, byte[] modules_addr, byte ntwrkPrefix)
        {
            ubf.ReloadKeyModulesList(modules_pos, modules_addr, ntwrkPrefix);
        }

        // верхний
        public void ReloadRelModulesList(int num_mods)
        {
            ubb.ReloadRelModulesList(num_mods);
        }
        public void ReloadRelModulesList(byte[] modules_pos)
        {
            ubb.ReloadRelModulesList(modules_pos);
        }
        public void ReloadRelModulesList(int num_mods, byte[] modules_addr)
        {
            ubb.ReloadRelModulesList(num_mods, modules_addr);
        }
        public void ReloadRelModulesList(byte[] modules_pos, byte[] modules_addr)
        {
            ubb.ReloadRelModulesList(modules_pos, modules_addr);
        }
        public void ReloadRelModulesList(byte[] modules_pos, byte[] modules_addr, byte ntwrkPrefix)
        {
            ubb.ReloadRelModulesList(modules_pos, modules_addr, ntwrkPrefix);
        }


        //***********************************************************
        // ВЫБОР у модулей
        //***********************************************************
        // выбор модуля на обоих блоках по его адресу
        public void SelectModuleByAddr(int Addr)
        {
            // ubf is searched first and ubb only when ubf reports no match, so an address present
            // in both blocks is selected only in ubf.
            if (!ubf.SelectModuleByAddr(Addr))
                ubb.SelectModuleByAddr(Addr);
        }
        //**********************************************************
        // ВЫБОР у модулей
        //**********************************************************
        // снятие выбора модуля на обоих блоках по его адресу
        public void unSelectModuleByAddr(int Addr)
        {
            // Same search order as SelectModuleByAddr.
            if (!ubf.unSelectModuleByAddr(Addr))
                ubb.unSelectModuleByAddr(Addr);
        }

        //**********************************************************
        // ИМЕНА КЛЮЧЕЙ
        //**********************************************************
        /// <summary>
        /// Меняет пользовательское имя у указанной кнопки СУ
        /// </summary>
        /// <param name="num_mod"></param>
        /// <param name="num_key"></param>
        /// <param name="short_name"></param>
        /// <param name="long_name"></param>
        public void SetKeyName(int num_mod, int num_key, string short_name, string long_name)
        {
            ubf.SetKeyName(num_mod, num_key, short_name, long_name);
        }

        /// <summary>
        /// возвратит пользовательские имена у заданного количества первых модулей
        /// </summary>
        /// <param name="mod_qt"></param>
        /// <returns></returns>
        public List<string> GetKeyShortName(int mod_qt)
        {
            return ubf.GetKeyShortName(mod_qt);
        }

        //*************************************************************
        // РАБОТА С УПРАВЛЯЮЩИМ БЛОКОМ
        //*************************************************************
        //******************** установка моузового меню для блока управляющих модулей
        public void SetUBF_cMS(ContextMenuStrip cMS)
        {
            ubf.SetModules_cMS(cMS);
        }

        //*************************************************************
        // РАБОТА С РЕЖИМОМ ПРОСМОТРА - РЕДАКТИРОВАНИЯ СХЕМЫ
        //*************************************************************
        /// <summary>
        /// включает режим редактирования схемы
        /// включает на направляющей
        /// на надписи
        /// и устанавливает на визуализаторе*  
        /// </summary>
        public void SetEditSchMode()
        {
            sch_visualisator.SetEditMode();
            Guide.SetEditMode();
            GroupCaption.Text = "Выбор ключей разрешающей группы";
        }

        /// <summary>
        /// включается режим просмотра схемы
        /// устанавливает его на направляющей
        /// на надписи
        /// и устанавливает на визуализаторе
        /// </summary>
        public void SetViewSchMode()
        {
            sch_visualisator.SetViewMode();
            Guide.SetViewMode();
            GroupCaption.Text = "";
        }

        /// <summary>
        /// устанавливаем режим
        /// </summary>
        /// <param name="m"></param>
        public void SetSchMode(SchModes m)
        {
            if (m == SchModes.Edit) SetEditSchMode();
            else SetViewSchMode();
        }


        /// <summary>
        /// установливает тип логики на активной группе у активной команды
        /// </summary>
        /// <param name="lt"></param>
        public void SetLogicType(LogicTypes lt)
        {
            sch_visualisator.SetLogicType(lt);
            // The guide gets the logic type read back from the visualiser rather than lt, so it
            // shows the value the visualiser actually holds.
            Guide.ChangeCurrentGroupLogic(sch_visualisator.GetLogicType());
        }

        /// <summary>
        /// Возвращает тип логики у текущей группы
        /// </summary>
        /// <returns></returns>
        public LogicTypes GetTypeLogic()
        {
            return sch_visualisator.GetLogicType();
        }

        /// <summary>
        /// возвращает тип режима схемы
        /// </summary>
        /// <returns></returns>
        public SchModes GetSchMode()
        {
            return sch_visualisator.GetSchMode();
        }

        //***************************************************************
        // ИНТЕРФЕЙС
        //***************************************************************
        /// <summary>
        /// возвращает текущую схему
        /// </summary>
        /// <returns></returns>
        public byte[] GetSch(byte num_cmd, byte num_mod)
        {
            return sch_visualisator.GetPath(num_cmd, num_mod);
        }

        /// <summary>
        /// возвращает адрес модуля управления с указанным в схеме номером
        /// </summary>
        /// <param name="num_mod"></param>
        /// <returns></returns>
        public byte GetMMModuleAddrFromNum(byte num_mod)
        {
            return ubf.GetModAddr(num_mod);
        }


        /// <summary>
        /// возвращает лист адресов исполнительных блоков
        /// </summary>
        /// <returns></returns>
        public List<byte> GetListRelModsAddr()
        {
            return ubb.GetListRelModsAddr();
        }

        /// <summary>
        /// Возвращает список модулей управления
        /// </summary>
        /// <returns></returns>
        public List<byte> GetListMModsAddr()
        {
            return ubf.GetListMModsAddr();
        }


        // обновление кнопок назначения по заданному условию
        public void ConditionChange(byte[] my_condition)
        {
            ubf.ConditionChange(my_condition);
        }

        public void HideKeyCondition()
        {
            ubf.HideKeyCondition();
        }

        public void ShowKeyCondition()
        {
            ubf.ShowKeyCondition();
        }


        public void sch_visualisator_BeforeSchChanged()
        {
            // The current command and ERM numbers are narrowed to byte, so -1 arrives as 255.
            if (BeforeSchChangedDelegate != null)
                BeforeSchChangedDelegate((byte)sch_visualisator.GetCurNumCmd(), (byte)sch_visualisator.GetCurNumERM());

        }
        public void sch_visualisator_SchChanged()
        {
            if (SchChangedDelegate != null)
                SchChangedDelegate((byte)sch_visualisator.GetCurNumCmd(), (byte)sch_visualisator.GetCurNumERM());
        }


        /// <summary>
        /// Удаляет все схемы во всех командах
        /// </summary>
        public void DeleteAllCmd(bool update)
        {
            sch_visualisator.CmdListClear();

            // With update false the view is left as it is, so several deletions can be followed by
            // one redraw.
            if (update) UpdateView();
        }

        /// <summary>
        /// Удаляет клики для указанного в параметре модуля у всех команд (при удалении модуля)
        /// </summary>
        /// <param name="num_mm"></param>
        public void DeleteKeysOnUnexistingModule(int num_mm, bool update)
        {
            sch_visualisator.DeleteKeysOnUnexistingModule(num_mm);
            if (update) UpdateView();
        }

        /// <summary>
        /// добавляет схему в указанную команду
        /// </summary>
        /// <param name="num_cmd"></param>
        /// <param name="num_erm"></param>
        /// <param name="sch_arr"></param>
        public void AddSch(byte num_cmd, byte num_erm, byte[] sch_arr, bool update)
        {
            // добавляем схему
            sch_visualisator.PathAdd(num_cmd, num_erm, sch_arr, update);

            // если надо обновлять - рисуем
            if (update)
            {
                // говорим что схему для данного ОЭ обновили и мы рисуем для неё видимую группу
                // запускаем обновление данных (на вид)
                Guide.SetGuideStruct(num_cmd, num_erm, sch_visualisator.GetGuideStruct(num_cmd, num_erm), -1);
                // The guide is reset to this command and ERM with group -1 before the view is
                // redrawn.
                UpdateView();
            }
        }


        public void DeleteSch(byte num_cmd, byte num_erm)
        {
            // Unlike AddSch, nothing is redrawn here; UpdateView has to be called to show the
            // change.
            sch_visualisator.PathDelete(num_cmd, num_erm);
        }
        #region обработчики событий

        /// <summary>
        /// Выбор новой команды
        /// </summary>
        /// <param name="num_cmd"></param>
        /// <param name="num_mod"></param>
        public void SelectChange(byte num_cmd, byte num_mod, int numRelGrp = -1)
        {
            // если правильно выбрали команду
            if (sch_visualisator.SetCurNumCmd(num_cmd, num_mod, numRelGrp))
                Guide.SetGuideStruct(num_cmd, num_mod, sch_visualisator.GetGuideStruct(num_cmd, num_mod), numRelGrp);
            else // выводим сообщение об ошибке при чтении команды
            {
                // Reached when the visualiser rejects the selection; the guide keeps its previous
                // structure.
                MessageBox.Show("Схема с данным номером отсутствует, либо записана с ошибкой");

                if (CantSelectCmdDelegate != null) CantSelectCmdDelegate();
            }

            // The view is refreshed whether or not the command was accepted.
            UpdateView();
        }

        /// <summary>
        /// перерисовывает выбранную схему - нужно для случая принятия команд модулем 
        /// </summary>
        public void SelectRefresh()
        {
            // Re-applies the current command, ERM and relay group so the guide and the drawing
            // pick up changes made to the stored scheme.
            byte num_cmd = (byte)sch_visualisator.GetCurNumCmd();
            byte num_mod = (byte)sch_visualisator.GetCurNumERM();
            int num_rel_grp = sch_visualisator.GetCurNumRelGrp();

            // если правильно выбрали команду
            if (sch_visualisator.SetCurNumCmd(num_cmd, num_mod, (int)num_rel_grp))
                // информируем направляющую, чтобы она установила у себя отображаемую группу
                Guide.SetGuideStruct(num_cmd, num_mod, sch_visualisator.GetGuideStruct(num_cmd, num_mod), num_rel_grp);

            UpdateView();
        }

        /// <summary>
        /// Событие изменения фокуса мышки на направляющей
        /// и\или изменения номера группы
        /// </summary>
        /// <param name="sch_gd"></param>
        public void GudeStructChanged(SchGuideStruct sch_gd, int num_rel)
        {
            // The guide is set to the current command and ERM with the structure and group just
            // reported by the visualiser.
            Guide.SetGuideStruct(sch_visualisator.GetCurNumCmd(), sch_visualisator.GetCurNumERM(), sch_gd, num_rel);

            PaintToBitmap();
        }

        /// <summary>
        /// событие обработки изменения группы со стороны пользователя (фокус на направляющей)
        /// </summary>
        /// <param name="rel"></param>
        public void GuideFocusChanged(int rel)
        {
            // если режим редактирования
            if (sch_visualisator.GetModeIsEdit())
            {
                // если это основная группа то выводим сообщение 
                if (rel > -1) GroupCaption.Text = "Выбор ключей основной группы";
                // иначе это группа разрешения
                else GroupCaption.Text = "Выбор ключей разрешающей группы";
            }
            else GroupCaption.Text = "";

            // The group is stored after the caption is set and before the delegate runs, so the
            // logic type passed to NumGroupChangeDelegate belongs to the newly chosen group. A rel
            // above -1 means the main group; otherwise it is the enabling group.
            sch_visualisator.SetCurNumRelGrp(rel);

            // вызываем делегат
            if (NumGroupChangeDelegate != null)
                NumGroupChangeDelegate(rel, sch_visualisator.GetLogicType());

            // перерисовываем схему
            PaintToBitmap();

        }
        #endregion

        #region ВНУТРЕННЯЯ РАБОТА РАБОТА

        /// <summary>
        /// нужно произвести отдельную обработку этого метода т.к. методу требуется передать контекст экрана
        /// </summary>
        /// <param name="g"></param>
        private void PaintProc(Graphics g)
        {
            // The blocks are drawn from their own cached images at their current positions before
            // the scheme, so the scheme is drawn on top of them.
            g.DrawImage(ubf.ControlImg, new Rectangle(ubf.Location, ubf.Size));
            g.DrawImage(ubb.ControlImg, new Rectangle(ubb.Location, ubb.Size));

            // рисуем схему
            sch_visualisator.PaintSch(g);
        }
        private void PaintToBitmap()
        {
            // A Bitmap cannot be created with zero width or height, so a collapsed control keeps
            // its previous image.
            if (!Updating)
                // проверяем что размеры форма больше нуля
                if (this.Width > 0 && this.Height > 0)
                {
                    // создаём буфер для отрисовки
                    Bitmap buff = new Bitmap(this.Width, this.Height);
                    // получаем контекст буфера для отрисовки
                    Graphics g = Graphics.FromImage(buff);
                    // рисуем в буфер
                    this.PaintProc(g);
                    // и устанавливаем его в качестве новогое главного изображения
                    ControlImg = buff;
                    // удалем контекст
                    g.Dispose();
                    // обновим форму
                    this.Refresh();
                }
        }

        public void RepaintAll()
        {
            if (!Updating)
            {
                ubf.Repaint();
                ubb.Repaint();

                PaintToBitmap();
            }
        }

        /// <summary>
        /// While true, PaintToBitmap, RepaintAll, Refresh, OnInvalidated and OnPaint all return
        /// without drawing, so a batch of changes between BeginUpdate and EndUpdate costs a single
        /// redraw.
        /// </summary>
        public bool Updating { get; protected set; }

        public void BeginUpdate()
        {
            // Calls do not nest: a second BeginUpdate is ignored, and the first EndUpdate ends the
            // batch for this control and both blocks.
            if (!Updating)
            {
                Updating = true;

                ubf.BeginUpdate();
                ubb.BeginUpdate();
            }
        }

        public void EndUpdate(bool repaint = true)
        {
            if (Updating)
            {
                // Cleared before the blocks are released and before RepaintAll runs, because
                // RepaintAll and Refresh do nothing while Updating is true.
                Updating = false;

                ubf.EndUpdate(repaint);
                ubb.EndUpdate(repaint);

                // With repaint false, the cached ControlImg from before the batch is shown again
                // but not rebuilt.
                if (repaint) RepaintAll();
                else Refresh();
            }
        }

        public void UpdateView()
        {
            int num_cmd = sch_visualisator.GetCurNumCmd();
            // This variable holds the current ERM number, which GetGuideStruct and PathUpd take as
            // their second argument here.
            int num_rel_grp = sch_visualisator.GetCurNumERM();

            // если выбрана команда с номером МЕНЬШЕ чем 0
            // мы выбираем просмотр всех комманд
            // устанавливаем состояние на нулевое
            if (num_cmd < 0)
            {
                // A negative command means all commands are shown: the guide gets group -1 and the
                // block states are cleared instead of following one path.
                Guide.SetGuideStruct(num_cmd, num_rel_grp, sch_visualisator.GetGuideStruct(num_cmd, num_rel_grp), -1);
                sch_visualisator.ClearUbfUbbStates(false);
            }
            else // обновляем схему 
                sch_visualisator.PathUpd((byte)num_cmd, (byte)num_rel_grp);

            RepaintAll();
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            // Only the cached ControlImg is drawn here, stretched to the client rectangle; the
            // actual drawing of blocks and scheme happens in PaintToBitmap.
            if (!Updating)
            {
                // это исправление для мигания текстовых полей выбора 
                // Отныне вместо того чтоб рисовать форму целиком мы одновляем только то что обновилось - и это сами
                // элементы
                //
                // Поэтому теперь рисуем форму заново с фона

                // получаем контекст рисования нашего элемента управления
                Graphics g = e.Graphics;
                // вызов обработчика базового класса позволяет пересылать сообщение другим функциям-обработчикам
                base.OnPaint(e);

                // накладываем отрисованное в памяти содержимое компонента на представление компонента
                g.DrawImage(ControlImg, ClientRectangle);
            }
        }

        public override void Refresh()
        {
            if (!Updating)
            {
                base.Refresh();
            }
        }

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            if (!Updating)
            {
                base.OnInvalidated(e);
            }
        }


        protected override void OnResize(EventArgs e)
        {
            int new_x = 0;
            int new_y = 0;
            int ID_height_temp = 0;
            int ub_y_temp = 0;
            int buttom_avail_space_temp = 0;
            int ub_height_temp = 0;
            int ub_width_temp = 0;
            int ub_widths_temp = 0;
            int ID_height2_temp = 0;
            int total_width_temp = 0;

            base.OnResize(e);

            // если мы не изменили его размеры программой
            if (!IsSizeChg)
                // если действительно изменились размеры
                if ((ComponentHeight != this.Height) || (ComponentWidth != this.Width))
                {
                    // Set before any layout work and cleared unconditionally at the end of
                    // OnResize, so a resize raised while the blocks are being moved and sized here
                    // does not start a second layout. A caller can set IsSizeChg beforehand to
                    // skip the relayout for exactly one resize.
                    IsSizeChg = true;

                    // The last laid-out size is stored so that a resize event with no real change
                    // in width or height skips the relayout.
                    ComponentHeight = this.Height;
                    ComponentWidth = this.Width;

                    // Worked numbers for Height 660 and Width 1000: the area under the guide and
                    // caption is 660 - 50 - 10 = 600. The top and bottom margins round to 20 and
                    // 40, which leaves 540 for the blocks. The middle gap is (int)(600 * 0.1212 +
                    // 0.5) = 73 and the side margin is 23, so each block may be up to (1000 - 73 -
                    // 46) / 2 = 440 wide. The side and middle ratios are applied to that 600,
                    // while the top and bottom ratios use the full height. (int)(x + 0.5) rounds
                    // to nearest for positive values.
                    RelocationCursorsNGude();

                    // в любом случае минимально возможный отступ вверху
                    ID_height_temp = this.Height - GUIDE_HEIGHT - LABEL_HEIGHT;
                    // доступные размеры для позиционирования
                    // высота интрефейса - верхний отсту - нижний отступ
                    // находим её в константном масштабе
                    buttom_avail_space_temp = ID_height_temp - (int)(this.Height * RATIO_TOP_SPACE + 0.5) - (int)(this.Height * RATIO_BOTTOM_SPACE + 0.5);
                    // находим ширину середины
                    ID_height2_temp = (int)(ID_height_temp * RATIO_MIDDLE_SPACE + 0.5);
                    // находим левый (а значит и правый) отступы
                    new_x = (int)(ID_height_temp * RATIO_LEFT_SPACE + 0.5);
                    // находим оставшееся пространство из середины высоты формы - подразумевая ID_height2 как средний отступ ID_height2
                    // для этого отнимаем от ширины формы левые и правые отсупы
                    // а также отступ между двумя участниками
                    // и делим это на 2 участника
                    ub_widths_temp = (this.Width - ID_height2_temp - 2 * new_x) / 2;
                    // находим высоту, которую потенциально может занять форма при ширине формы, вычисленной выше
                    ub_width_temp = UserBoxFace.GetWidthFromHeight(buttom_avail_space_temp);
                    // если нашедшееся пространство меньше чем вычисленная ширина на которую мы можем разместиьть форму
                    if (ub_width_temp < ub_widths_temp)
                    {
                        // для того чтоб считать верхний и нижний блок с одной высотой (они иметь будут)
                        // сохраняем высоту под размер формы
                        ub_height_temp = buttom_avail_space_temp;
                        // а ширину устанавливаем равной той - что мы посчитали
                        ub_widths_temp = ub_width_temp;
                    }
                    else      // если OK - влезаем 
                    {
                        // высота равна высоте получаемой из 
                        ub_height_temp = UserBoxFace.GetHeightFromWidth(ub_widths_temp);
                    }

                    // под отсуп у нижней границы
                    ub_y_temp = (ID_height_temp - ub_height_temp) / 2 + GUIDE_HEIGHT + LABEL_HEIGHT;
                    // минимально допустимое положение блоков по вертикали
                    new_y = (int)(this.Height * RATIO_TOP_SPACE + 0.5) + GUIDE_HEIGHT + LABEL_HEIGHT;

                    // и проверяем что он не меньше отступа должного быть в стандартной высоте (например начало секции)
                    if (ub_y_temp <= new_y)
                    {
                        // если нет - то и положение центра блоков не рационально считать из этих данных
                        ub_y_temp = new_y;
                        // а пересчитываем отступ до нижней границы формы о реальным данным
                        ub_height_temp = this.Height - ub_y_temp - GUIDE_HEIGHT - LABEL_HEIGHT;
                    }
                    // Both blocks always get the same height. If the width derived from the
                    // available height fits into the width share, the blocks take the full
                    // available height; otherwise the height comes from the width share through
                    // UserBoxFace. Either way the blocks are centred vertically under the guide
                    // and caption. If that would put them at or above the minimum top position (80
                    // for Height 660), they are pinned there and the height is recomputed from it.
                    ubf.Height = ub_height_temp;
                    ubb.Height = ub_height_temp;
                    // формирум значение необходимое в вычислениии по отступам от краёв и позиционированию блоков
                    // используется для вычислением отступов и расположению блоков
                    total_width_temp = ubb.Width + ubf.Width + ID_height2_temp;

                    // The margin is recomputed from the widths the blocks report after their
                    // heights were set, so the pair plus the middle gap is centred. The earlier
                    // new_x only served to estimate the available width. For Width 1000 and a
                    // total of 900 the margin is 50.
                    new_x = (this.Width - total_width_temp) / 2;

                    ubf.Location = new Point(new_x, ub_y_temp);
                    // ubb is placed against the right edge with the same margin, so the odd pixel
                    // left over from halving ends up in the gap between the blocks, not in the
                    // right margin.
                    ubb.Location = new Point(this.Width - new_x - ubb.Size.Width, ub_y_temp);

                    // The caption spans from the left edge of ubf to the right edge of ubb,
                    // directly under the guide.
                    GroupCaption.Location = new Point(new_x, Guide.Location.Y + GUIDE_HEIGHT);
                    GroupCaption.Width = total_width_temp;
                }
            IsSizeChg = false;
            // Runs on every resize, including those that skip the relayout above.
            sch_visualisator.Resize();
        }
        #region Автогенерированный код


        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
        #endregion
    }
}
