/*
 * Builds PDF reports about the connected device with PdfSharp: title pages, a block list,
 * per-block settings tables, event lists or event tables, and pages of bitmaps. Each public
 * Generate method creates a fresh PdfDocument, raises OnStartAction, calls a fixed sequence of
 * Add… builders that each append pages at the end, saves to the given path and raises OnEndAction.
 * The builders read shared state from the Device_t and RequestManager_t singletons held in fields.
 * Text is laid out through DrawStrings, DrawBorders, DrawPageNum or the nested PdfTable, which
 * splits long tables over pages. Settings rows come from GetSettings, which picks Get…Settings
 * helpers by the block type decoded from an address.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp;
using PdfSharp.Drawing;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.ViewManager;
using System.Windows.Forms;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.AcroForms;
using CommClassLib.Containers;
using CommClassLib.Utils;
using System.Net;

namespace CommClassLib.ReportManager
{
    /// <summary>
    /// One lazily created instance serves every caller. All per-report state lives in the
    /// PdfDocument that is local to each Generate call, so the fields only hold references to other
    /// singletons and two fonts are rebuilt on every call.
    /// </summary>
    public class ReportManager
    {
        /// <summary>
        /// Parameterless notifications raised by every Generate method: OnStartAction before the
        /// first page is built and OnEndAction after Save (and any message box) returns. If
        /// building or saving throws, the end notification is not raised, so listeners see a start
        /// without an end.
        /// </summary>
        public delegate void ReportManagerActionProcessEv();
        public event ReportManagerActionProcessEv OnStartAction;
        public event ReportManagerActionProcessEv OnEndAction;

        public delegate void OnActionProgressChangedEv(int _percent);
        public event OnActionProgressChangedEv OnActionProgressChanged;
        /// <summary>
        /// Key for EventComparer. DATE compares the parsed CP56 time, PARAMETR the hb_add_ie field,
        /// DEV lb_add_ie, JOURNAL jrnl_num and EV_TYPE obj_ie; every non-date key is a plain
        /// numeric comparison of the raw field.
        /// </summary>
        public enum SortBy
        {
            DATE,
            PARAMETR,
            DEV,
            JOURNAL,
            EV_TYPE
        }

        /// <summary>
        /// Backing field for Instance; it stays null until the first read of Instance.
        /// </summary>
        private static ReportManager instance;

        /// <summary>
        /// Captured once, when the single instance is constructed. Every page builder reads
        /// installation data, block identities, events and block settings through this reference,
        /// so a report shows whatever the device object holds at the moment a Generate method runs.
        /// </summary>
        private Device_t device = Device_t.Instance;
        /// <summary>
        /// Supplies the address list for the passport report and the transport details shown when
        /// the device has no ConnectionInfo of its own.
        /// </summary>
        private RequestManager.RequestManager_t req_manager = RequestManager.RequestManager_t.Instance;

        private ViewManager.ViewManager view_manager = ViewManager.ViewManager.Instance;

        /// <summary>
        /// ReportFontResolver.Apply runs once, when Instance first creates the object, which is
        /// before any Generate method can construct the Verdana XFont objects it uses.
        /// </summary>
        protected ReportManager()
        {
            ReportFontResolver.Apply();
        }

        /// <summary>
        /// Creates the object on the first read and returns that same object on every later read.
        /// </summary>
        public static ReportManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ReportManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Image slots per page used by AddImages. DrawImages divides the usable page height by a
        /// literal 3, so this value and that divisor have to change together; otherwise slots run
        /// off the page bottom or leave empty space.
        /// </summary>
        private const int _images_per_page = 3;

        /// <summary>
        /// Fixed-title report: the title page that does not depend on a device type, then the
        /// device events as plain text lines. The 12-point font is for the title page and the
        /// 7-point one for event text. Unicode encoding with an always-embedded font lets the
        /// Cyrillic strings be written as text and shown without Verdana being installed where the
        /// PDF is opened.
        /// </summary>
        public void GenerateFullReport(string _path)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPage(document, font);
            AddEventBlock(document, font_additional);
            document.Save(_path);
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        /// <summary>
        /// Same page sequence as the path-only overload, except that the title page chooses its
        /// heading from dev_type.
        /// </summary>
        public void GenerateFullReport1(string _path, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPage(document, font, dev_type);
            AddEventBlock(document, font_additional);
            document.Save(_path);
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        /// <summary>
        /// Renders events already formatted in a ListView, so the table shows exactly the subitem
        /// texts the user sees rather than re-reading device.dev_events.
        /// </summary>
        public void GenerateFullReport(string _path, ListView.ListViewItemCollection _events, List<string> _filters)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPage(document, font);
            AddEventBlockTableVer(document, font_additional, _events, _filters);
            document.Save(_path);
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        /// <summary>
        /// Event report: the title page with installation details, the block list page, then a
        /// table built from device.dev_events in their stored order. MessageBox.Show blocks until
        /// the user closes it, so OnEndAction fires only after the message box is dismissed.
        /// </summary>
        public void GenerateFullReport2(string _path, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPageEvents(document, font, dev_type);
            AddBlockListPage(document, font);
            AddEventBlockFromEventLstTableVer(document, font_additional);
            document.Save(_path);
            MessageBox.Show("Отчет о событиях успешно сгенерирован.");
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        /// <summary>
        /// Same page sequence as the other GenerateFullReport2, but the event table is built from a
        /// copy of the events sorted by sortBy in sort_order; device.dev_events keeps its own
        /// order.
        /// </summary>
        public void GenerateFullReport2(string _path, t_dev_type dev_type, SortBy sortBy, SortOrder sort_order)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPageEvents(document, font, dev_type);
            AddBlockListPage(document, font);
            AddEventBlockWithSortFromEventLstTableVer(document, font_additional, sort_order, sortBy);
            document.Save(_path);
            MessageBox.Show("Отчет о событиях успешно сгенерирован.");
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        /// <summary>
        /// Fullest report: title page, data-container page, block list, one settings page per
        /// address from the network specification, the settings page for address 96, then the
        /// sorted event table. The address list is fetched before OnStartAction, so a failure there
        /// happens before listeners are told the action started. Each AddSettingsPages call opens
        /// new pages through PdfTable.AddTable, so each block starts on a fresh page.
        /// </summary>
        public void GenerateFullReportWithDigitalPassport(string _path, t_dev_type dev_type, SortBy sortBy, SortOrder sort_order, DataContainerStringInfo0 dc_info)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            
            List<byte> lst_addr = req_manager.GetAddrListFromNwrkSpec();
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            // The title prefix here is the report wording; the passport and commissioning wrappers
            // call the same AddMainPage with other prefixes.
            AddMainPageAllInformation111(document, font, dev_type);
            AddDcInfoPage(document, font, dc_info);
            AddBlockListPage(document, font);
            // A block for which GetSettings returns no rows still gets a page that holds only its
            // heading and the empty table header.
            foreach (byte b in lst_addr)
            { 
                AddSettingsPages(document, font, b);
            }
            // Address 96 is the one AddSettingsPages titles as general settings. GetSettings falls
            // back to GetOneForAllSettings for it only when BlockSettingsDict has no entry for it
            // and its decoded type is ALL.
            AddSettingsPages(document, font, 96);
            AddEventBlockWithSortFromEventLstTableVer(document, font_additional, sort_order, sortBy);
            document.Save(_path);
            MessageBox.Show("Отчет успешно сгенерирован.");
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        /// <summary>
        /// Appends the bitmaps after the event list, _images_per_page to a page. The bitmaps are
        /// read and scaled copies are drawn; the list itself is not changed.
        /// </summary>
        public void GenerateFullReport(string _path, List<Bitmap> _images)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPage(document, font);
            AddEventBlock(document, font_additional);
            AddImages(document, font_additional, _images);
            document.Save(_path);
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        /// <summary>
        /// Uses the dev_type-aware title page and table builder, so a link module gets a title page
        /// without installation details and table headers naming two parameters instead of
        /// parameter and device.
        /// </summary>
        public void GenerateEventsReport(string _path, ListView.ListViewItemCollection _events, List<string> _filters, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPageEvents(document, font, dev_type);
            AddEventBlockTableVer(document, font_additional, _events, _filters, dev_type);
            document.Save(_path);
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }


        /// <summary>
        /// Electronic-passport document without events: title, data-container table, block list,
        /// one settings page per address in _addr_lst, then address 96. The address list comes from
        /// the caller, so pages follow its order and a repeated address produces a repeated page.
        /// </summary>
        public void GenerateSettings(string fileName, t_dev_type t_dev_type_cedar2, List<byte> _addr_lst, DataContainerStringInfo0 dc_info)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);

            if (OnStartAction != null)
            {
                OnStartAction();
            }
            // Must come first, because every later builder either appends pages after it or draws
            // on the last page it finds in the document.
            AddMainPageSettings(document, font, t_dev_type_cedar2);
            AddDcInfoPage(document, font, dc_info);
            AddBlockListPage(document, font);
            foreach (byte b in _addr_lst)
            {
                AddSettingsPages(document, font, b);
            }
            AddSettingsPages(document, font, 96);
            document.Save(fileName);
            MessageBox.Show("Настройки успешно сохранены.");
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }


        /// <summary>
        /// Commissioning form: only the titled main page and the block list page, with no settings
        /// or events.
        /// </summary>
        public void GenerateBlankGoWork(string fileName, t_dev_type t_dev_type_cedar2)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }

            // The main page and then the block list; AddBlockListPage draws its heading and page
            // number on the last page, which here is its own table page.
            AddMainPageBlankGoWork(document, font, t_dev_type_cedar2);
            AddBlockListPage(document, font);
            document.Save(fileName);
            MessageBox.Show("Бланк ввода в работу успешно сохранен в pdf.");
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        


        /// <summary>
        /// The three wrappers differ only in the title prefix passed to AddMainPage; the device
        /// name chosen by the switch there is appended after one space.
        /// </summary>
        private void AddMainPageBlankGoWork(PdfDocument _document, XFont _font, t_dev_type devType)
        {
            AddMainPage(_document, _font, devType, "Бланк ввода в работу");
        }

        private void AddMainPageSettings(PdfDocument _document, XFont _font, t_dev_type devType)
        {
            AddMainPage(_document, _font, devType, "Электронный паспорт ");
        }

        private void AddMainPageAllInformation111(PdfDocument _document, XFont _font, t_dev_type devType)
        {
            AddMainPage(_document, _font, devType, "Отчет ");
        }

        /// <summary>
        /// Two text blocks on one page: the title, the current time and a blank line centred
        /// vertically, and the installation block starting at half the page width near the bottom.
        /// The outline entry "MAIN" is added last and points at this page.
        /// </summary>
        private void AddMainPage(PdfDocument _document, XFont _font, t_dev_type devType, string _titul)
        {
            PdfPage page1 = _document.AddPage();
            // The 10-point inset frame is drawn before the text; each drawing call opens its own
            // XGraphics on the page and disposes it.
            DrawBorders(page1, 10);
            List<string> output_main_text = new List<string>();
            string dev_name;
            // Only the two listed device types get a specific name; any other value, including
            // t_dev_type_cedar2_linkModule, falls to the generic text.
            switch (devType)
            {
                case t_dev_type.t_dev_type_valbelor:
                    dev_name = "для аппаратуры ИСУВ ЭЛИС";
                    break;
                case t_dev_type.t_dev_type_cedar2:
                    dev_name = "УПАСК КЕДР-2.0 ";
                    break;
                default:
                    dev_name = "для какой-то аппаратуры";
                    break;
            }
            output_main_text.Add(_titul + " " + dev_name);
            output_main_text.Add(DateTime.Now.ToString());
            output_main_text.Add(char.ConvertFromUtf32(169) + " ООО \"ZENDETOR\"");
            output_main_text.Add(string.Empty);
            
            // Centring uses the full line count, the trailing blank line included. The next block
            // is placed from the page bottom, so this returned y does not position anything.
            double current_y = DrawStrings(page1, _font, output_main_text, t_OnPageOrientation.t_Center, 1.5, 0, 0);
            output_main_text.Clear();
            // Each char array is turned into a string whole, so any padding characters it holds,
            // such as trailing '\0', become part of the drawn text.
            output_main_text.Add("Место установки: " + new string(this.device.cbnt_info.cbnt_place_lbl));
            output_main_text.Add("Зав.№: " + new string(this.device.cbnt_info.cbnt_num_lbl));
            output_main_text.Add(string.Empty);
            output_main_text.Add("В работу ввёл");
            output_main_text.Add("Фамилия: " + new string(this.device.cbnt_info.cbnt_worker_surname));
            output_main_text.Add("Имя: " + new string(this.device.cbnt_info.cbnt_worker_name));
            output_main_text.Add("Отчество: " + new string(this.device.cbnt_info.cbnt_worker_patronym));
            output_main_text.Add("Организация: " + new string(this.device.cbnt_info.cbnt_company_lbl));
            DateTime ctm;
            ctm = new DateTime();
            string time_str = string.Empty;
            // When the CP56 value cannot be parsed, the raw value's ToString is shown in place of
            // a formatted date.
            if (CommonUtils.TryParseTimeFromCP56(this.device.cbnt_info.time, ref ctm))
            {
                time_str = ctm.ToString();
            }
            else
            {
                time_str = this.device.cbnt_info.time.ToString();
            }
            output_main_text.Add("Дата ввода в работу: ");
            output_main_text.Add(time_str);
            output_main_text.Add(string.Empty);
            // Three cases: no ConnectionInfo and no transport gives a fixed no-connection text, no
            // ConnectionInfo but a transport gives "IP :" plus the transport details, and
            // otherwise ConnectionInfo is used as is. Null and empty ConnectionInfo are treated
            // alike.
            string device_info;
            if ((this.device.ConnectionInfo == string.Empty || this.device.ConnectionInfo == null)
                && req_manager.Client.transport == null)
            {
                device_info = "Без подключения";
            }
            else if (this.device.ConnectionInfo == string.Empty || this.device.ConnectionInfo == null)
            {
                device_info = "IP :" + req_manager.Client.transport.GetDetails().ToString();
            }
            else
            {
                device_info = this.device.ConnectionInfo;
            }
            // Cuts off everything from the first ':' at index 5 or later, which drops a trailing
            // ":port" while the colon of the "IP :" prefix, at index 3, is passed over. For "IP
            // :abcdef:99" the search finds index 10 and leaves "IP :abcdef". IndexOf throws when
            // the start index exceeds the length, so device_info must have at least five
            // characters.
            int index = device_info.IndexOf(':', 5);
            if (index > 0)
            {
                device_info = device_info.Remove(index);
            }

            output_main_text.Add(device_info);
            // The block starts at half the page width. With t_BottomLeft its last line ends at the
            // page bottom, and the −60 offset lifts the whole block 60 points further up.
            current_y = DrawStrings(page1, _font, output_main_text, t_OnPageOrientation.t_BottomLeft, 1.5, page1.Width / 2, -60);
            _document.Outlines.Add(new PdfOutline("MAIN", page1));
        }

        /// <summary>
        /// page_count is read before AddTable appends pages, so _document.Pages[page_count] is the
        /// first page of this block's table and the heading lands there even when the table runs
        /// over several pages.
        /// </summary>
        private void AddSettingsPages(PdfDocument _document, XFont _font, byte addr)
        {
            List<string> output_main_text = new List<string>();
            int page_count = _document.Pages.Count;

            // Two columns of 210 and 300 points for caption and value; every GetSettings row is a
            // two-element array to match.
            PdfTable list_table = new PdfTable(2, new double[] { 210, 300 }, new string[] { "Название", "Значение" });

            List<string[]> lst = GetSettings(addr);
            // Rows keep the order in which the Get…Settings helpers produced them; section heading
            // rows are just rows with an empty value.
            foreach (string[] str in lst)
            {
                list_table.AddRow(str);
            }
            // A 10-point copy of the title font with the same family, style and PDF options, so
            // table text is smaller than the 12-point heading.
            XFont font_table = new XFont(_font.FontFamily.Name, 10, _font.Style, _font.PdfOptions);
            // The table starts at y 60, below the heading that DrawStrings places at the top with
            // offset 20.
            list_table.AddTable(_document, font_table, new XPoint(20, 60), 20, 20);


            // Address 96 gets a general heading; every other address is described by its decoded
            // type, subtype and block number.
            if (addr == 96)
            {
                output_main_text.Add("Общие настройки");
            }
            else
            {
                // Device type via CBNT_NTWRK_DEV_TYPE_GET, subtype via GetDeviceSubTypeFromDevAdd
                // and block number via GetBlockNum: the same triple used for the block list and
                // for the event device column.
                output_main_text.Add("Настройки блока " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr), Device_t.GetDeviceSubTypeFromDevAdd(addr)) + " №" + Device_t.GetBlockNum(addr));
            }
            DrawStrings(_document.Pages[page_count], _font, output_main_text, t_OnPageOrientation.t_TopCenter, 1.5, 0, 20);

        }


        /// <summary>
        /// Fixed two-column table of the data-container fields. Rows with an empty value and no
        /// leading spaces act as section headings, and the rows under them start with two spaces to
        /// look indented. Each row gets a new array because AddRow stores the reference, so
        /// refilling one array would make every row show the last values.
        /// </summary>
        private void AddDcInfoPage(PdfDocument _document, XFont _font, DataContainerStringInfo0 dc_info)
        {
            PdfTable list_table = new PdfTable(2, new double[] { 210, 300 }, new string[] { "Название", "Значение" });
            string[] tempMas = new string[2];

            tempMas[0] = "Идентификационные данные объекта -места эксплуатации оборудования";
            tempMas[1] = "";
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Наименование ПС";
            // Each field is a char array turned into a string whole, with any padding characters
            // kept.
            tempMas[1] = new string(dc_info.SUBSTATION_Name);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Наименование ВЛ";
            tempMas[1] = new string(dc_info.OHL_Name);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Номер рабочего проекта";
            tempMas[1] = new string(dc_info.WrkngDraftNumber);
            list_table.AddRow(tempMas);


            tempMas = new string[2];
            tempMas[0] = "Идентификационные данные оборудования";
            tempMas[1] = "";
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Наименование типа";
            tempMas[1] = new string(dc_info.EquipmentType_Name);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Заводской номер";
            tempMas[1] = new string(dc_info.FactoryNumber);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Дата выпуска";
            tempMas[1] = new string(dc_info.DateOfIssue);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Среда передачи";
            tempMas[1] = new string(dc_info.TransmissionMedium);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Полоса ПРД/L";
            tempMas[1] = new string(dc_info.TransmissionBandwith);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Полоса ПРМ/L";
            tempMas[1] = new string(dc_info.ReceptionBandwith);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Версия ПО";
            tempMas[1] = new string(dc_info.FirmwareVersion);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "Дополнительная информация";
            tempMas[1] = "";
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Бланк заполнил, ФИО, должность.";
            tempMas[1] = new string(dc_info.PerformerFullNаme_Position);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Дата заполнения";
            tempMas[1] = new string(dc_info.PerformerDate);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Куратор, ФИО, должность.";
            tempMas[1] = new string(dc_info.CuratorFullNаme_Position);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Дата";
            tempMas[1] = new string(dc_info.CuratorDate);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Начальник ЦСРЗА, ФИО";
            tempMas[1] = new string(dc_info.ChiefFullNаme);
            list_table.AddRow(tempMas);

            tempMas = new string[2];
            tempMas[0] = "  Дата";
            tempMas[1] = new string(dc_info.ChiefDate);
            list_table.AddRow(tempMas);

            // Same 10-point derived font and top offset of 60 as the settings pages, so the
            // passport pages look alike.
            XFont font_table = new XFont(_font.FontFamily.Name, 10, _font.Style, _font.PdfOptions);
            list_table.AddTable(_document, font_table, new XPoint(20, 60), 20, 20);

            // The single empty string draws nothing visible. DrawPageNum then writes "(1)" on the
            // last page the table produced, whatever that page's position in the document.
            List<string> output_text = new List<string>();
            output_text.Add("");
            DrawStrings(_document.Pages[_document.Pages.Count - 1], _font, output_text, t_OnPageOrientation.t_TopCenter, 1.5, 0, 20);
            DrawPageNum(_document.Pages[_document.Pages.Count - 1], _font, 1);
        }


        /// <summary>
        /// Five-column table listing the master block and then the network units. Each unit row
        /// replaces str_to_lit_table with a new array before filling it, because AddRow keeps
        /// references and the master row must not be overwritten.
        /// </summary>
        private void AddBlockListPage(PdfDocument _document, XFont _font)
        {
            // Column widths 70, 210 and three of 90 add up to 550 points, starting at x 20.
            PdfTable list_table = new PdfTable(5, new double[] { 70, 210, 90, 90, 90 }, new string[] { "Блок", "UID", "Версия прошивки", "Версия платы", "Исполнение" });
            string[] str_to_lit_table = new string[5];
            //Добавление мастер устройства
            if (this.device.MstrDevID.DevUID.Str != null)
            {
                str_to_lit_table[1] = this.device.MstrDevID.DevUID.ToString();
                str_to_lit_table[0] = Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), Device_t.GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) + " №" + Device_t.GetBlockNum(device.MstrDevID.DevAddr);
                // The firmware cell has the form "<off version>-<version>/<build folder>", each
                // part looked up from the device by address.
                str_to_lit_table[2] = this.device.GetOffFirmwareVerString(device.MstrDevID.DevAddr) + "-" + this.device.GetFirmwareVerString(device.MstrDevID.DevAddr) + "/" + this.device.GetFirmwareBuildFolderString(device.MstrDevID.DevAddr);
                str_to_lit_table[3] = this.device.GetHardwareVerString(device.MstrDevID.DevAddr);
                str_to_lit_table[4] = this.device.GetHardwareRendString(device.MstrDevID.DevAddr);
                list_table.AddRow(str_to_lit_table);
            }
            //Добавление устройств на ВЧ лифтинге
            List<t_cbnt_ntwrk_dev_type> lst = device.GetDeviceTypesList();
            // Every device type the network specification contains is visited, and each of its
            // units may add a row.
            foreach (t_cbnt_ntwrk_dev_type type in lst)
            {
                if (this.device.CbntNtwrkSpec.ContainsDevType(type) == true)
                {
                    Device_t.t_cbnt_ntwrk_unit_spec[] unit;
                    unit = this.device.CbntNtwrkSpec.GetSpecUnits(type);
                    // GetSpecUnits may return null for a type that is listed as present; such a
                    // type adds no rows.
                    if (unit != null)
                    {
                        foreach (Device_t.t_cbnt_ntwrk_unit_spec obj in unit)
                        {
                            {
                                // Only units whose in-type address part (CBNT_NTWRK_DEV_ADD_GET)
                                // is from 2 to 14 are listed: parts 2 and 14 qualify, parts 1 and
                                // 15 do not.
                                if ((Device_t.CBNT_NTWRK_DEV_ADD_GET(obj.dev_add) >= 2) && (Device_t.CBNT_NTWRK_DEV_ADD_GET(obj.dev_add) < 15))
                                {
                                    str_to_lit_table = new string[5];
                                    string str_mstr_dev = string.Empty;
                                    if (obj.id != null)
                                    {
                                        // The UID bytes are widened one by one to char, so bytes
                                        // 0x41 0x42 give "AB"; a null id leaves the cell empty.
                                        for (int j = 0; j < obj.id.Length; j++)
                                        {
                                            str_mstr_dev += (char)(obj.id[j]);
                                        }
                                    }
                                    str_to_lit_table[1] = str_mstr_dev;
                                    str_to_lit_table[0] = Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(obj.dev_add), Device_t.GetDeviceSubTypeFromDevAdd(obj.dev_add)) + " №" + Device_t.GetBlockNum(obj.dev_add);
                                    str_to_lit_table[2] = this.device.GetOffFirmwareVerString(obj.dev_add) + "-" + this.device.GetFirmwareVerString(obj.dev_add) + "/" + this.device.GetFirmwareBuildFolderString(obj.dev_add);
                                    str_to_lit_table[3] = this.device.GetHardwareVerString(obj.dev_add);
                                    str_to_lit_table[4] = this.device.GetHardwareRendString(obj.dev_add);
                                    list_table.AddRow(str_to_lit_table);
                                }
                            }
                        }
                    }
                }
            }

            // The "Состав:" heading and the page number 1 both go on the last page of the table,
            // so with a long table the heading is not on its first page.
            XFont font_table = new XFont(_font.FontFamily.Name, 10, _font.Style, _font.PdfOptions);
            list_table.AddTable(_document, font_table, new XPoint(20, 60), 20, 20);

            List<string> output_text = new List<string>();
            output_text.Add("Состав:");
            DrawStrings(_document.Pages[_document.Pages.Count - 1], _font, output_text, t_OnPageOrientation.t_TopCenter, 1.5, 0, 20);
            DrawPageNum(_document.Pages[_document.Pages.Count - 1], _font, 1);
        }

        /// <summary>
        /// Event-report title page. Unlike AddMainPage it names the link module explicitly, and for
        /// a link module it stops after the centred title, so no installation data is shown. The
        /// cut at ':' runs only when a connection exists, so the fixed no-connection text is never
        /// searched.
        /// </summary>
        private void AddMainPageEvents(PdfDocument _document, XFont _font, t_dev_type devType)
        {
            PdfPage page1 = _document.AddPage();
            DrawBorders(page1, 10);
            List<string> output_main_text = new List<string>();
            string dev_name;
            switch (devType)
            {
                case t_dev_type.t_dev_type_valbelor:
                    dev_name = "для аппаратуры ИСУВ ЭЛИС";
                    break;
                case t_dev_type.t_dev_type_cedar2:
                    dev_name = "для УПАСК КЕДР-2.0 ";
                    break;
                case t_dev_type.t_dev_type_cedar2_linkModule:
                    dev_name = "для сетевого модуля";
                    break;
                default:
                    dev_name = "для какой-то аппаратуры";
                    break;
            }
            // The title reads as "event report" followed by the device name, and the time line is
            // prefixed with "от".
            output_main_text.Add("Отчет по событиям " + dev_name);
            output_main_text.Add("от " + DateTime.Now.ToString());
            output_main_text.Add(char.ConvertFromUtf32(169) + " ООО \"ZENDETOR\"");
            output_main_text.Add(string.Empty);

            double current_y = DrawStrings(page1, _font, output_main_text, t_OnPageOrientation.t_Center, 1.5, 0, 0);
            // Only devices other than the link module get the installation block at the bottom
            // half of the page.
            if (devType != t_dev_type.t_dev_type_cedar2_linkModule)
            {
                output_main_text.Clear();
                output_main_text.Add("Место установки: " + new string(this.device.cbnt_info.cbnt_place_lbl));
                output_main_text.Add("Зав.№: " + new string(this.device.cbnt_info.cbnt_num_lbl));
                output_main_text.Add(string.Empty);
                output_main_text.Add("В работу ввёл");
                output_main_text.Add("Фамилия: " + new string(this.device.cbnt_info.cbnt_worker_surname));
                output_main_text.Add("Имя: " + new string(this.device.cbnt_info.cbnt_worker_name));
                output_main_text.Add("Отчество: " + new string(this.device.cbnt_info.cbnt_worker_patronym));
                output_main_text.Add("Организация: " + new string(this.device.cbnt_info.cbnt_company_lbl));

                DateTime ctm;
                ctm = new DateTime();
                string time_str = string.Empty;
                if (CommonUtils.TryParseTimeFromCP56(this.device.cbnt_info.time, ref ctm))
                {
                    time_str = ctm.ToString();
                }
                else
                {
                    time_str = this.device.cbnt_info.time.ToString();
                }
                output_main_text.Add("Дата ввода в работу: ");
                output_main_text.Add(time_str);
                output_main_text.Add(string.Empty);
                string device_info = "";
                if ((this.device.ConnectionInfo == string.Empty || this.device.ConnectionInfo == null)
                    && req_manager.Client.transport == null)
                {
                    device_info = "Без подключения";
                }
                else
                {
                    if (this.device.ConnectionInfo == string.Empty || this.device.ConnectionInfo == null)
                    {
                        device_info = "IP :" + req_manager.Client.transport.GetDetails().ToString();
                    }
                    else
                    {
                        device_info = this.device.ConnectionInfo;
                    }
                    // Same cut as in AddMainPage: the first ':' at index 5 or later ends the text,
                    // and the text must be at least five characters long.
                    int index = device_info.IndexOf(':', 5);
                    if (index > 0)
                    {
                        device_info = device_info.Remove(index);
                    }
                }

                output_main_text.Add(device_info);
                current_y = DrawStrings(page1, _font, output_main_text, t_OnPageOrientation.t_BottomLeft, 1.5, page1.Width / 2, -60);

                
            }
            // The outline entry is added for every device type, including the link module whose
            // page has only the title block.
            _document.Outlines.Add(new PdfOutline("MAIN", page1));
        }

        /// <summary>
        /// Title from dev_type, events as text lines, then image pages.
        /// </summary>
        public void GenerateFullReport(string _path, List<Bitmap> _images, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPage(document, font, dev_type);
            AddEventBlock(document, font_additional);
            AddImages(document, font_additional, _images);
            document.Save(_path);
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        /// <summary>
        /// Images without an event block: the fixed-title main page, then image pages numbered by
        /// their position in the document.
        /// </summary>
        public void GenerateImgListReport(string _path, List<Bitmap> _images)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPage(document, font);
            AddImages(document, font_additional, _images);
            document.Save(_path);
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        /// <summary>
        /// Same as the overload above, with the title chosen from dev_type.
        /// </summary>
        public void GenerateImgListReport(string _path, List<Bitmap> _images, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont font_additional = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPage(document, font, dev_type);
            AddImages(document, font_additional, _images);
            document.Save(_path);
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        /// <summary>
        /// Device-information report: just the fixed-title main page with installation data and the
        /// composition list.
        /// </summary>
        public void GenerateDevInfoReport(string _path)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPage(document, font);
            document.Save(_path);
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        public void GenerateDevInfoReport(string _path, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            AddMainPage(document, font, dev_type);
            document.Save(_path);
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }

        /// <summary>
        /// Fixed-title variant: the title block starts 100 points from the top instead of being
        /// centred, and the installation and composition lines form one centred block below it. The
        /// composition lists the master (description, block number, UID) and then each network unit
        /// whose address part is 2 to 14.
        /// </summary>
        private void AddMainPage(PdfDocument _document, XFont _font)
        {
            PdfPage page1 = _document.AddPage();
            DrawBorders(page1, 10);
            List<string> output_main_text = new List<string>();
            output_main_text.Add("Отчёт по аппаратуре ИСУВ ЭЛИС");
            output_main_text.Add("от");
            output_main_text.Add(DateTime.Now.ToString());
            output_main_text.Add(char.ConvertFromUtf32(169) + " ООО \"ZENDETOR\"");
            output_main_text.Add(string.Empty);
            // current_y (100) is passed as the y offset to both DrawStrings calls; for t_Center
            // the second block is centred on the page and then moved 100 points down, not placed
            // directly under the first block.
            double current_y = 100;
            DrawStrings(page1, _font, output_main_text, t_OnPageOrientation.t_TopCenter, 1.5, 0, current_y);
            output_main_text.Clear();
            output_main_text.Add("Место установки: " + new string(this.device.cbnt_info.cbnt_place_lbl));
            output_main_text.Add("Зав.№: " + new string(this.device.cbnt_info.cbnt_num_lbl));
            output_main_text.Add(string.Empty);
            output_main_text.Add("В работу ввёл");
            output_main_text.Add("Фамилия: " + new string(this.device.cbnt_info.cbnt_worker_surname));
            output_main_text.Add("Имя: " + new string(this.device.cbnt_info.cbnt_worker_name));
            output_main_text.Add("Отчество: " + new string(this.device.cbnt_info.cbnt_worker_patronym));
            output_main_text.Add("Организация: " + new string(this.device.cbnt_info.cbnt_company_lbl));
            DateTime ctm;
            ctm = new DateTime();
            string time_str = string.Empty;
            if (CommonUtils.TryParseTimeFromCP56(this.device.cbnt_info.time, ref ctm))
            {
                time_str = ctm.ToString();
            }
            else
            {
                time_str = this.device.cbnt_info.time.ToString();
            }
            // Unlike the titled AddMainPage, the commissioning date shares a line with its label
            // here.
            output_main_text.Add("Дата ввода в работу: " + time_str);
            output_main_text.Add(string.Empty);
            output_main_text.Add("Состав:");
            if (this.device.MstrDevID.DevUID.Str != null)
            {
                string str_mstr_dev = this.device.MstrDevID.DevUID.ToString();
                string str_mstr_type = string.Empty;
                if (this.device.MstrDevID.DevType == t_cbnt_ntwrk_dev_type.MM)
                {
                    str_mstr_type = "МУ";
                }
                else
                {
                    str_mstr_type = "ЦКК";
                }
                output_main_text.Add(Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), Device_t.GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) + " №" + Device_t.GetBlockNum(device.MstrDevID.DevAddr) +", UID:" + str_mstr_dev);
            }
            // Same unit filter as the block list page, but here units become text lines rather
            // than table rows.
            List<t_cbnt_ntwrk_dev_type> lst = device.GetDeviceTypesList();
            foreach (t_cbnt_ntwrk_dev_type type in lst)
            {
                if (this.device.CbntNtwrkSpec.ContainsDevType(type) == true)
                {
                    Device_t.t_cbnt_ntwrk_unit_spec[] unit;
                    unit = this.device.CbntNtwrkSpec.GetSpecUnits(type);
                    if (unit != null)
                    {
                        foreach (Device_t.t_cbnt_ntwrk_unit_spec obj in unit)
                        {
                            {
                                if ((Device_t.CBNT_NTWRK_DEV_ADD_GET(obj.dev_add) >= 2) && (Device_t.CBNT_NTWRK_DEV_ADD_GET(obj.dev_add) < 15))
                                {
                                    t_cbnt_ntwrk_dev_subtype dev_sbtype = Device_t.GetDeviceSubTypeFromDevAdd(obj.dev_add);
                                    // DevID is built from the unit's id bytes, its address and
                                    // sub_type cast to a device type, and only its DevUID text is
                                    // used. The number after "№" is the raw dev_add here, not
                                    // GetBlockNum as in the master line.
                                    Device_t.DevID dev_id = new Device_t.DevID(obj.id, obj.dev_add, (t_cbnt_ntwrk_dev_type)obj.sub_type);
                                    output_main_text.Add(Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(type, dev_sbtype) + " №" + obj.dev_add + ", UID:" + dev_id.DevUID.ToString());
                                }
                            }
                        }
                    }
                }
            }
            // The whole list, installation data and composition, is centred together, so a long
            // composition pushes the block's first line higher on the page.
            current_y = DrawStrings(page1, _font, output_main_text, t_OnPageOrientation.t_Center, 1.5, 0, current_y);
            _document.Outlines.Add(new PdfOutline("MAIN", page1));
        }

        /// <summary>
        /// Like the fixed-title variant, but the heading depends on dev_type (every type other than
        /// valbelor gets the КЕДР heading), the connection text is included with an "IP адрес: "
        /// label, and page number 0 is drawn at the bottom.
        /// </summary>
        private void AddMainPage(PdfDocument _document, XFont _font, t_dev_type dev_type)
        {
            PdfPage page1 = _document.AddPage();
            DrawBorders(page1, 10);
            List<string> output_main_text = new List<string>();
            if (dev_type == t_dev_type.t_dev_type_valbelor)
            {
                output_main_text.Add("Отчёт по аппаратуре ИСУВ ЭЛИС");
            }
            else
            {
                output_main_text.Add("Отчёт по УПАСК КЕДР-2.0 ");
            }               
            output_main_text.Add("от");
            output_main_text.Add(DateTime.Now.ToString());
            output_main_text.Add(char.ConvertFromUtf32(169) + " ООО \"ZENDETOR\"");
            output_main_text.Add(string.Empty);
            double current_y = 100;
            DrawStrings(page1, _font, output_main_text, t_OnPageOrientation.t_TopCenter, 1.5, 0, current_y);
            output_main_text.Clear();
            output_main_text.Add("Место установки: " + new string(this.device.cbnt_info.cbnt_place_lbl));
            output_main_text.Add("Зав.№: " + new string(this.device.cbnt_info.cbnt_num_lbl));
            output_main_text.Add(string.Empty);
            output_main_text.Add("В работу ввёл");
            output_main_text.Add("Фамилия: " + new string(this.device.cbnt_info.cbnt_worker_surname));
            output_main_text.Add("Имя: " + new string(this.device.cbnt_info.cbnt_worker_name));
            output_main_text.Add("Отчество: " + new string(this.device.cbnt_info.cbnt_worker_patronym));
            output_main_text.Add("Организация: " + new string(this.device.cbnt_info.cbnt_company_lbl));

            string device_info;
            if ((this.device.ConnectionInfo == string.Empty || this.device.ConnectionInfo == null)
                && req_manager.Client.transport == null)
            {
                device_info = "Без подключения";
            }
            else if (this.device.ConnectionInfo == string.Empty || this.device.ConnectionInfo == null)
            {
                device_info = "IP :" + req_manager.Client.transport.GetDetails().ToString();
            }
            else
            {
                device_info = this.device.ConnectionInfo;
            }
            // Same cut at the first ':' from index 5 as the other title pages, with the same
            // five-character minimum.
            int index = device_info.IndexOf(':', 5);
            if (index > 0)
            {
                device_info = device_info.Remove(index);
            }

            output_main_text.Add("IP адрес: " + device_info);
            DateTime ctm;
            ctm = new DateTime();
            string time_str = string.Empty;
            if (CommonUtils.TryParseTimeFromCP56(this.device.cbnt_info.time, ref ctm))
            {
                time_str = ctm.ToString();
            }
            else
            {
                time_str = this.device.cbnt_info.time.ToString();
            }
            output_main_text.Add("Дата ввода в работу: " + time_str);
            output_main_text.Add(string.Empty);
            output_main_text.Add("Состав:");
            if (this.device.MstrDevID.DevUID.Str != null)
            {
                string str_mstr_dev = this.device.MstrDevID.DevUID.ToString();
                string str_mstr_type = string.Empty;
                if (this.device.MstrDevID.DevType == t_cbnt_ntwrk_dev_type.MM)
                {
                    str_mstr_type = "МУ";
                }
                else
                {
                    str_mstr_type = "ЦКК";
                }
                output_main_text.Add(Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), Device_t.GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) + " №" + Device_t.GetBlockNum(device.MstrDevID.DevAddr) + ", UID:" + str_mstr_dev);
            }
            List<t_cbnt_ntwrk_dev_type> lst = device.GetDeviceTypesList();
            foreach (t_cbnt_ntwrk_dev_type type in lst)
            {
                if (this.device.CbntNtwrkSpec.ContainsDevType(type) == true)
                {
                    Device_t.t_cbnt_ntwrk_unit_spec[] unit;
                    unit = this.device.CbntNtwrkSpec.GetSpecUnits(type);
                    if (unit != null)
                    {
                        foreach (Device_t.t_cbnt_ntwrk_unit_spec obj in unit)
                        {
                            {
                                if ((Device_t.CBNT_NTWRK_DEV_ADD_GET(obj.dev_add) >= 2) && (Device_t.CBNT_NTWRK_DEV_ADD_GET(obj.dev_add) < 15))
                                {
                                    t_cbnt_ntwrk_dev_subtype dev_sbtype = Device_t.GetDeviceSubTypeFromDevAdd(obj.dev_add);
                                    Device_t.DevID dev_id = new Device_t.DevID(obj.id, obj.dev_add, (t_cbnt_ntwrk_dev_type)obj.sub_type);
                                    output_main_text.Add(Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(type, dev_sbtype) + " №" + obj.dev_add +
                                       ", UID:" + dev_id.DevUID.ToString());
                                }
                            }
                        }
                    }
                }
            }
            current_y = DrawStrings(page1, _font, output_main_text, t_OnPageOrientation.t_Center, 1.5, 0, current_y);
            // Page number 0 on the title page; image and event pages number themselves from
            // _document.Pages.Count instead.
            DrawPageNum(page1, _font, 0);
            _document.Outlines.Add(new PdfOutline("MAIN", page1));
        }

        /// <summary>
        /// Pages are added while images remain, each taking up to _images_per_page images: 7 images
        /// fill pages of 3, 3 and 1. An empty list adds no page and no "GRAPHICS" outline entry.
        /// The frame is drawn after the images, so it lies on top of them.
        /// </summary>
        private void AddImages(PdfDocument _document, XFont _font, List<Bitmap> _images)
        {
            int index = 0;
            while (index < _images.Count)
            {
                PdfPage page = _document.AddPage();
                if (index == 0)
                {
                    _document.Outlines.Add("GRAPHICS", page);
                }
                for (int i = 0; i < _images_per_page && index < _images.Count; i++)
                {
                    // i is the slot on the current page and index the position in the whole list;
                    // both advance together.
                    DrawImages(page, _images[index], i);
                    index++;
                }
                DrawBorders(page, 10);
                // Pages.Count right after this page was added equals its 1-based position in the
                // whole document.
                DrawPageNum(page, _font, _document.Pages.Count);
            }
        }

        /// <summary>
        /// Slot _indx on a page: width is page width minus 40, height a third of page height minus
        /// 40, top at 20 + _indx × height. On a 595 × 842-point page that is 555 × 267 points, with
        /// tops at 20, 287 and 554.
        /// </summary>
        private void DrawImages(PdfPage _page, Bitmap _image, int _indx)
        {
            XGraphics gfx = XGraphics.FromPdfPage(_page);
            int image_width = (int)(_page.Width - 40);
            int image_height = (int)((_page.Height - 40) / 3);

            // The slot size in points is used as the bitmap size in pixels, so one point of slot
            // becomes one pixel before PdfSharp stretches the image back into the slot.
            Bitmap bmp = ScaleImage(_image, image_width, image_height);
            System.IO.MemoryStream bmp_stream = new System.IO.MemoryStream();
            // The scaled bitmap is re-encoded as PNG into a memory stream, which XImage.FromStream
            // then reads.
            bmp.Save(bmp_stream, System.Drawing.Imaging.ImageFormat.Png);
            gfx.DrawImage(XImage.FromStream(bmp_stream), 20, _indx * image_height + 20, image_width, image_height);
            gfx.Dispose();
        }

        /// <summary>
        /// Letterboxes source onto a white width × height bitmap while keeping its aspect ratio. A
        /// source that fits is drawn at natural size and centred. Otherwise the relatively larger
        /// side is fitted exactly and the other side centred. The result is a new bitmap; source is
        /// not changed.
        /// </summary>
        private Bitmap ScaleImage(Bitmap source, int width, int height)
        {
            Bitmap newim = new Bitmap(width, height);
            using (Graphics gra = Graphics.FromImage(newim))
            {
                // The white fill shows in the margins left around an image with another aspect
                // ratio.
                gra.FillRectangle(Brushes.White, 0, 0, width, height);
                float scaleWidth = source.Width;
                float scaleHeight = source.Height;
                float destWidth = width;
                float destHeight = height;

                //Если пропорции не превышают 1 - то не масштабируем
                if (scaleWidth <= destWidth && scaleHeight <= destHeight)
                {
                    // Integer halves of the spare space: a 300 × 100 source in 555 × 267 is drawn
                    // at (127, 83).
                    int width_offset = (width - source.Width) / 2;
                    int height_offset = (height - source.Height) / 2;
                    gra.DrawImage(source, width_offset, height_offset, source.Width, source.Height);
                }
                else
                {
                    //Если больше по ширине
                    if (scaleWidth / scaleHeight > destWidth / destHeight)
                    {
                        float fnScale = scaleHeight / scaleWidth * destWidth;     //Соотношение оригинала

                        float dwYOffset = ((float)destHeight - fnScale) / 2;
                        // An offset under one pixel is set to 0, so a near-exact fit starts at the
                        // edge.
                        if (dwYOffset < 1)
                            dwYOffset = 0;
                        gra.DrawImage(source, 0, dwYOffset, destWidth, fnScale);
                    }
                    else
                    {
                        //Если больше по высоте
                        float fnScale = scaleWidth / scaleHeight * destHeight;    //Соотношение оригинала

                        float dwXOffset = ((float)destWidth - fnScale) / 2;
                        if (dwXOffset < 1)
                            dwXOffset = 0;
                        gra.DrawImage(source, dwXOffset, 0, fnScale, destHeight);
                    }
                }
                return newim;
            }
        }

        /// <summary>
        /// Plain-text event list: a heading, then two lines per event (number, time, parameter and
        /// device; then the event type). Lines are cut into pages of count_of_rows lines, each page
        /// framed and numbered with its document position, and the "EVENTS" outline entry points at
        /// the first of these pages.
        /// </summary>
        private void AddEventBlock(PdfDocument _document, XFont _font)
        {
            List<string> output_list = new List<string>();
            output_list.Add("СОБЫТИЯ АППАРАТА");
            for (int i = 0; i < device.dev_events.Count; i++)
            {
                Device_t.t_Event dev_event = device.dev_events[i];
                // GetDateTimeFromCP56 is the conversion without a success flag, unlike the table
                // builders, which show an error text for a bad time.
                DateTime ctm = CommonUtils.GetDateTimeFromCP56(dev_event.time);
                // The millisecond is appended after a colon without padding, so 5 ms reads ":5"
                // and 50 ms ":50".
                string evnt_dscr_time = "# " + dev_event.num_ev.ToString() + ", дата/время: " + ctm.ToString() + ":" + ctm.Millisecond.ToString() +
                    ", параметр: " + dev_event.hb_add_ie.ToString() +
                   ", устройство: " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_event.lb_add_ie), Device_t.GetDeviceSubTypeFromDevAdd(dev_event.lb_add_ie)) + " №" + Device_t.GetBlockNum(dev_event.lb_add_ie);
                // The type line takes its text from GetEventDesсription with the event type only,
                // unlike the tables, which also pass the device address.
                string evnt_dscr_type = "Тип события: " + device.GetEventDesсription(dev_event.obj_ie);
                output_list.Add(evnt_dscr_time);
                output_list.Add(evnt_dscr_type);
            }
            int i1 = 0;
            while (i1 < output_list.Count)
            {
                PdfPage new_page = _document.AddPage();
                if (i1 == 0)
                {
                    _document.Outlines.Add("EVENTS", new_page);
                }
                // Lines per page are the page height divided by the 1.5-spaced line height, minus
                // 4. For an 842-point page and a font height of 8: 842 / 12 = 70.2, minus 4 gives
                // 66 after truncation.
                int count_of_rows = (int)((new_page.Height) / (_font.Height * 1.5) - 4);
                List<string> current_list = new List<string>();
                // On the last page GetRange takes the whole remainder, so i1 advances by exactly
                // the lines drawn and the loop ends without an empty trailing page.
                if (output_list.Count - i1 > count_of_rows)
                {
                    current_list = output_list.GetRange(i1, count_of_rows);
                }
                else
                {
                    current_list = output_list.GetRange(i1, output_list.Count - i1);
                }
                i1 += current_list.Count;
                DrawStrings(new_page, _font, current_list, t_OnPageOrientation.t_TopLeft, 1.5, 0, 0);
                DrawBorders(new_page, 10);
                DrawPageNum(new_page, _font, _document.Pages.Count);
            }
        }

        /// <summary>
        /// ListView variant of the text event list: the filter descriptions follow the heading, and
        /// only items with exactly five subitems become event lines; other items are skipped
        /// without notice.
        /// </summary>
        private void AddEventBlock(PdfDocument _document, XFont _font, ListView.ListViewItemCollection _events, List<string> _filters_desc)
        {
            List<string> output_list = new List<string>();
            output_list.Add("СОБЫТИЯ АППАРАТА");
            foreach (string filter in _filters_desc)
            {
                output_list.Add(filter);
            }
            foreach (ListViewItem lvi in _events)
            {
                if (lvi.SubItems.Count == 5)
                {
                    // Subitem 0 is the item's own Text, so the five subitems map to number, time,
                    // parameter, device and event type.
                    string evnt_dscr_time = "# " + lvi.Text + ", дата/время: " + lvi.SubItems[1].Text + ", параметр: " + lvi.SubItems[2].Text + ", устройство: " + lvi.SubItems[3].Text;
                    string evnt_dscr_type = "Тип события: " + lvi.SubItems[4].Text;
                    output_list.Add(evnt_dscr_time);
                    output_list.Add(evnt_dscr_type);
                }
            }
            int i = 0;
            while (i < output_list.Count)
            {
                PdfPage new_page = _document.AddPage();
                if (i == 0)
                {
                    _document.Outlines.Add("EVENTS", new_page);
                }
                int count_of_rows = (int)((new_page.Height) / (_font.Height * 1.5) - 4);
                List<string> current_list = new List<string>();
                if (output_list.Count - i > count_of_rows)
                {
                    current_list = output_list.GetRange(i, count_of_rows);
                }
                else
                {
                    current_list = output_list.GetRange(i, output_list.Count - i);
                }
                i += current_list.Count;
                DrawStrings(new_page, _font, current_list, t_OnPageOrientation.t_TopLeft, 1.5, 0, 0);
                DrawBorders(new_page, 10);
                DrawPageNum(new_page, _font, _document.Pages.Count);
            }
        }

        /// <summary>
        /// Builds the six-column event table from device.dev_events in stored order; the № column
        /// is the position in that list, starting at 1. The description column gets fault or
        /// channel wording as below, then a test-event prefix.
        /// </summary>
        private void AddEventBlockFromEventLstTableVer(PdfDocument _document, XFont _font)
        {
            // Widths 30, 100, 50, 50, 100 and 200 give a 530-point table at x 20.
            PdfTable list_table = new PdfTable(6, new double[] { 30, 100, 50, 50, 100, 200 }, new string[] { "№", "Дата/время", "Параметр", "Устройство", "Журнал", "Тип события" });
            for (int i = 0; i < device.dev_events.Count; i++)
            {
                Device_t.t_Event dev_event = device.dev_events[i];
                DateTime ctm;
                ctm = new DateTime();
                // A failed CP56 parse puts the fixed error text in the time column instead of
                // throwing.
                bool res_time = CommonUtils.TryParseTimeFromCP56(dev_event.time, ref ctm);
                string[] current_row = new string[6];
                current_row[0] = (i + 1).ToString();
                if (res_time == true)
                {
                    current_row[1] = ctm.ToString() + ":" + ctm.Millisecond.ToString();
                }
                else
                {
                    current_row[1] = "Ошибка";
                }
                byte obj_ie = dev_event.obj_ie;
                byte lb_add_ie = dev_event.lb_add_ie;
                int hb_add_ie = dev_event.hb_add_ie;
                // The parameter text depends on the event type and on both the high and the low
                // address byte together.
                current_row[2] = device.GetEventParamDescription(obj_ie, hb_add_ie, lb_add_ie);
                current_row[3] = Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(lb_add_ie), Device_t.GetDeviceSubTypeFromDevAdd(lb_add_ie)) + " №" + Device_t.GetBlockNum(lb_add_ie);
                current_row[4] = device.GetTxtNameJournalByNum(dev_event.jrnl_num);
                // The base description is looked up by event type and source address; the branches
                // below only add wording around it.
                string full_event_str = device.GetEventDesсription(dev_event.obj_ie, lb_add_ie);
                //Формируем тектовую составляющую события 
                //new_fault_state
                if (dev_event.obj_ie == (byte)Device_t.t_dev_event_type.new_fault_state)
                {
                    // For fault-state events bit 7 of hb_add_ie gives the direction: set means the
                    // fault appeared, clear means it disappeared, with the fault text in quotes.
                    // hb_add_ie 0x85 gives the appeared form, 0x05 the disappeared form.
                    full_event_str = ((dev_event.hb_add_ie & 0x80) > 0) ? "Появилась неисправность " + "\"" + full_event_str + "\"" : "Пропала неисправность " + "\"" + full_event_str + "\"";
                }
                else
                {
                    // Only events from an RXTX unit of the digital-channel subtype get a channel
                    // label.
                    if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_event.lb_add_ie) == (byte)t_cbnt_ntwrk_dev_type.RXTX
                        && Device_t.GetDeviceSubTypeFromDevAdd(dev_event.lb_add_ie) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                    {
                        if (dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_GEN
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_P1_GEN
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_TX_GEN
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_TX_P1_GEN
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_ANSWER
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_P1_ANSWER
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_QUANT_ANSWER
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_P1_QUANT_ANSWER)
                        {
                            // For command generation and answer events, bit 7 of hb_add_ie set
                            // means channel 2 and clear means channel 1.
                            full_event_str = ((dev_event.hb_add_ie & 0x80) > 0) ? "Канал 2: " + full_event_str : "Канал 1: " + full_event_str;
                        }
                        else if (dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.BACKUP_TUNING_P1 ||
                                 dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.BACKUP_TUNING_P0)
                        {
                            // For backup tuning events any nonzero hb_add_ie means channel 2, so
                            // 0x01 and 0x80 both give channel 2.
                            full_event_str = (dev_event.hb_add_ie > 0) ? "Канал 2: " + full_event_str : "Канал 1: " + full_event_str;
                        }
                    }
                }
                // Bit 7 of obj_ie marks a test event; this prefix is applied last, so it comes
                // before any fault or channel wording.
                if ((dev_event.obj_ie & 0x80) != 0)
                {
                    full_event_str = "!Тестовое событие! " + full_event_str;
                }
                current_row[5] = full_event_str;
                list_table.AddRow(current_row);
            }
            
            // The table starts at (20, 20); when rows overflow, PdfTable repeats the header on
            // each new page.
            list_table.AddTable(_document, _font, new XPoint(20, 20), 20, 20);
        }



        /// <summary>
        /// Same row building as the unsorted table, but over a sorted copy. The № column numbers
        /// rows in sorted order, so it is a position in the report, not the event's own number.
        /// </summary>
        private void AddEventBlockWithSortFromEventLstTableVer(PdfDocument _document, XFont _font, SortOrder sortOrder, SortBy sortBy)
        {
            PdfTable list_table = new PdfTable(6, new double[] { 30, 100, 50, 50, 100, 200 }, new string[] { "№", "Дата/время", "Параметр", "Устройство", "Журнал", "Тип события" });

           
            // The copy keeps device.dev_events in its original order for the other report methods
            // that read it.
            List<Device_t.t_Event> new_list = new List<Device_t.t_Event>();
            for (int i = 0; i < device.dev_events.Count; i++)
            {
                new_list.Add(device.dev_events[i]);
            }


            EventComparer comparer = new EventComparer(sortOrder, sortBy);
            // List.Sort is not stable, so events with equal keys, such as the same journal, can
            // come out in any order relative to each other.
            new_list.Sort(comparer);

            for (int i = 0; i < new_list.Count; i++)
            {
                Device_t.t_Event dev_event = new_list[i];
                
                DateTime ctm;
                ctm = new DateTime();
                bool res_time = CommonUtils.TryParseTimeFromCP56(dev_event.time, ref ctm);
                string[] current_row = new string[6];
                current_row[0] = (i + 1).ToString();
                if (res_time == true)
                {
                    current_row[1] = ctm.ToString() + ":" + ctm.Millisecond.ToString();
                }
                else
                {
                    current_row[1] = "Ошибка";
                }
                byte obj_ie = dev_event.obj_ie;
                byte lb_add_ie = dev_event.lb_add_ie;
                int hb_add_ie = dev_event.hb_add_ie;
                current_row[2] = device.GetEventParamDescription(obj_ie, hb_add_ie, lb_add_ie);
                current_row[3] = Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(lb_add_ie), Device_t.GetDeviceSubTypeFromDevAdd(lb_add_ie)) + " №" + Device_t.GetBlockNum(lb_add_ie);
                current_row[4] = device.GetTxtNameJournalByNum(dev_event.jrnl_num);
                string full_event_str = device.GetEventDesсription(dev_event.obj_ie, lb_add_ie);
                //Формируем тектовую составляющую события 
                //new_fault_state
                if (dev_event.obj_ie == (byte)Device_t.t_dev_event_type.new_fault_state)
                {
                    full_event_str = ((dev_event.hb_add_ie & 0x80) > 0) ? "Появилась неисправность " + "\"" + full_event_str + "\"" : "Пропала неисправность " + "\"" + full_event_str + "\"";
                }
                else
                {
                    if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_event.lb_add_ie) == (byte)t_cbnt_ntwrk_dev_type.RXTX
                        && Device_t.GetDeviceSubTypeFromDevAdd(dev_event.lb_add_ie) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                    {
                        if (dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_GEN
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_P1_GEN
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_TX_GEN
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_TX_P1_GEN
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_ANSWER
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_P1_ANSWER
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_QUANT_ANSWER
                            || dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.COM_RX_P1_QUANT_ANSWER)
                        {
                            full_event_str = ((dev_event.hb_add_ie & 0x80) > 0) ? "Канал 2: " + full_event_str : "Канал 1: " + full_event_str;
                        }
                        else if (dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.BACKUP_TUNING_P1 ||
                                 dev_event.obj_ie == (byte)Device_t.t_rxtx_dgtl_events_nt_enum.BACKUP_TUNING_P0)
                        {
                            full_event_str = (dev_event.hb_add_ie > 0) ? "Канал 2: " + full_event_str : "Канал 1: " + full_event_str;
                        }
                    }
                }
                if ((dev_event.obj_ie & 0x80) != 0)
                {
                    full_event_str = "!Тестовое событие! " + full_event_str;
                }
                current_row[5] = full_event_str;
                list_table.AddRow(current_row);
            }

            list_table.AddTable(_document, _font, new XPoint(20, 20), 20, 20);
        }

        /// <summary>
        /// Orders events by the single field chosen with SortBy. Any sortOrder other than
        /// Ascending, SortOrder.None included, gives a descending order.
        /// </summary>
        public class EventComparer : IComparer<Device_t.t_Event>
        {
            private SortOrder sortOrder;
            private SortBy sortBy;
            public EventComparer(SortOrder _sortOrder, SortBy _sortBy)
            {
                this.sortBy = _sortBy;
                this.sortOrder = _sortOrder;
            } 

            public int Compare(Device_t.t_Event x, Device_t.t_Event y)
            {
                switch (this.sortBy)
                {
                    case SortBy.DATE:
                        DateTime xdt;
                        xdt = new DateTime();
                        // Both parse results are kept so that unparseable times can be ordered:
                        // they sort before every valid time when ascending and after them when
                        // descending, and two unparseable times compare equal.
                        bool xr = CommonUtils.TryParseTimeFromCP56(x.time, ref xdt);

                        DateTime ydt;
                        ydt = new DateTime();
                        bool yr = CommonUtils.TryParseTimeFromCP56(y.time, ref ydt);
                        if (xr == false)
                        {
                            if (yr == true)
                            {
                                return (this.sortOrder == SortOrder.Ascending) ? -1 : 1;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else
                        {
                            if (yr == true)
                            {
                                // Ascending returns 1 when x is later, which moves later events
                                // after earlier ones; descending flips every sign.
                                if (xdt > ydt)
                                {
                                    return (this.sortOrder == SortOrder.Ascending) ? 1 : -1;
                                }
                                else if (xdt < ydt)
                                {
                                    return (this.sortOrder == SortOrder.Ascending) ? -1 : 1;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else
                            {
                                return (this.sortOrder == SortOrder.Ascending) ? 1 : -1;
                            }
                        }
                    // hb_add_ie, lb_add_ie, jrnl_num and obj_ie are compared as numbers; equal
                    // values return 0, so no other field breaks ties.
                    case SortBy.PARAMETR:
                        if (x.hb_add_ie > y.hb_add_ie)
                        {
                            return (this.sortOrder == SortOrder.Ascending) ? 1 : -1;
                        }
                        else if (x.hb_add_ie < y.hb_add_ie)
                        {
                            return (this.sortOrder == SortOrder.Ascending) ? -1 : 1;
                        }
                        else
                        {
                            return 0;
                        }
                    case SortBy.DEV:
                        if (x.lb_add_ie > y.lb_add_ie)
                        {
                            return (this.sortOrder == SortOrder.Ascending) ? 1 : -1;
                        }
                        else if (x.lb_add_ie < y.lb_add_ie)
                        {
                            return (this.sortOrder == SortOrder.Ascending) ? -1 : 1;
                        }
                        else
                        {
                            return 0;
                        }
                    case SortBy.JOURNAL:
                        if (x.jrnl_num > y.jrnl_num)
                        {
                            return (this.sortOrder == SortOrder.Ascending) ? 1 : -1;
                        }
                        else if (x.jrnl_num < y.jrnl_num)
                        {
                            return (this.sortOrder == SortOrder.Ascending) ? -1 : 1;
                        }
                        else
                        {
                            return 0;
                        }
                    case SortBy.EV_TYPE:
                        if (x.obj_ie > y.obj_ie)
                        {
                            return (this.sortOrder == SortOrder.Ascending) ? 1 : -1;
                        }
                        else if (x.obj_ie < y.obj_ie)
                        {
                            return (this.sortOrder == SortOrder.Ascending) ? -1 : 1;
                        }
                        else
                        {
                            return 0;
                        }
                    // An unknown SortBy value makes every pair equal, which leaves the order to
                    // List.Sort.
                    default:
                        return 0;
                }
            }
        }



        /// <summary>
        /// Copies ListView rows into the event table. Items with six or more subitems give their
        /// first six texts; items with exactly five get the fixed journal name "Технологический" in
        /// column 4 and their fifth subitem as the description; items with fewer subitems are
        /// dropped.
        /// </summary>
        private void AddEventBlockTableVer(PdfDocument _document, XFont _font, ListView.ListViewItemCollection _events, List<string> _filters_desc)
        {
            PdfTable list_table = new PdfTable(6, new double[] { 30, 100, 50, 50, 100, 200 }, new string[] { "№", "Дата/время", "Параметр", "Устройство", "Журнал", "Тип события" });
            foreach (ListViewItem lvi in _events)
            {
                if (lvi.SubItems.Count >= 6)
                {
                    string[] current_row = new string[6];
                    current_row[0] = lvi.Text;
                    current_row[1] = lvi.SubItems[1].Text;
                    current_row[2] = lvi.SubItems[2].Text;
                    current_row[3] = lvi.SubItems[3].Text;
                    current_row[4] = lvi.SubItems[4].Text;
                    current_row[5] = lvi.SubItems[5].Text;
                    list_table.AddRow(current_row);
                    
                }
                else if (lvi.SubItems.Count == 5)
                {
                    string[] current_row = new string[6];
                    current_row[0] = lvi.Text;
                    current_row[1] = lvi.SubItems[1].Text;
                    current_row[2] = lvi.SubItems[2].Text;
                    current_row[3] = lvi.SubItems[3].Text;
                    current_row[4] = "Технологический";
                    current_row[5] = lvi.SubItems[4].Text;
                    list_table.AddRow(current_row);                    
                }
            }

            list_table.AddTable(_document, _font, new XPoint(20, 20), 20, 20);
        }

        /// <summary>
        /// Same mapping from ListView items to rows as the overload without dev_type; only the
        /// header texts of columns 2 and 3 change for a link module.
        /// </summary>
        private void AddEventBlockTableVer(PdfDocument _document, XFont _font, ListView.ListViewItemCollection _events, List<string> _filters_desc, t_dev_type dev_type)
        {
            PdfTable list_table;
            if (dev_type == t_dev_type.t_dev_type_cedar2_linkModule)
            {
                list_table = new PdfTable(6, new double[] { 30, 100, 50, 50, 100, 200 }, new string[] { "№", "Дата/время", "Параметр 1", "Параметр 2", "Журнал", "Тип события" });
            }
            else list_table = new PdfTable(6, new double[] { 30, 100, 50, 50, 100, 200 }, new string[] { "№", "Дата/время", "Параметр", "Устройство", "Журнал", "Тип события" });
            foreach (ListViewItem lvi in _events)
            {
                if (lvi.SubItems.Count >= 6)
                {
                    string[] current_row = new string[6];
                    current_row[0] = lvi.Text;
                    current_row[1] = lvi.SubItems[1].Text;
                    current_row[2] = lvi.SubItems[2].Text;
                    current_row[3] = lvi.SubItems[3].Text;
                    current_row[4] = lvi.SubItems[4].Text;
                    current_row[5] = lvi.SubItems[5].Text;
                    list_table.AddRow(current_row);

                }
                else if (lvi.SubItems.Count == 5)
                {
                    string[] current_row = new string[6];
                    current_row[0] = lvi.Text;
                    current_row[1] = lvi.SubItems[1].Text;
                    current_row[2] = lvi.SubItems[2].Text;
                    current_row[3] = lvi.SubItems[3].Text;
                    current_row[4] = "Технологический";
                    current_row[5] = lvi.SubItems[4].Text;
                    list_table.AddRow(current_row);
                }
            }

            list_table.AddTable(_document, _font, new XPoint(20, 20), 20, 20);
        }

        /// <summary>
        /// Frame inset _border points from every page edge, drawn as four lines clockwise from the
        /// top-left corner: 10 on a 595 × 842 page gives corners (10, 10) and (585, 832).
        /// </summary>
        private void DrawBorders(PdfPage _page, int _border)
        {
            XRect size = new XRect(0, 0, _page.Width, _page.Height);
            XGraphics gfx = XGraphics.FromPdfPage(_page);
            gfx.DrawLine(new XPen(XColors.Black), _border, _border, _page.Width - _border, _border);
            gfx.DrawLine(new XPen(XColors.Black), _page.Width - _border, _border, _page.Width - _border, _page.Height - _border);
            gfx.DrawLine(new XPen(XColors.Black), _page.Width - _border, _page.Height - _border, _border, _page.Height - _border);
            gfx.DrawLine(new XPen(XColors.Black), _border, _page.Height - _border, _border, _border);
            gfx.Dispose();
        }

        /// <summary>
        /// Writes "(n)" centred horizontally and bottom-aligned at the page height minus _interval
        /// font heights; with the default 2 and a font height of 14, the text bottom sits 28 points
        /// above the page edge. Each call opens and disposes its own XGraphics, so it can run after
        /// other drawing on the page.
        /// </summary>
        private void DrawPageNum(PdfPage _page, XFont _font, int _num, double _interval = 2)
        {
            XRect size = new XRect(0, 0, _page.Width, _page.Height);
            XGraphics gfx = XGraphics.FromPdfPage(_page);
            gfx.DrawString("(" + _num.ToString() + ")", _font, XBrushes.Black, _page.Width / 2, _page.Height - _font.Height * _interval, XStringFormats.BottomCenter);
            gfx.Dispose();
        }

        private enum t_OnPageOrientation
        {
            t_Center,
            t_TopLeft,
            t_BottomLeft,
            t_TopCenter,
            t_BottomCenter
        }

        /// <summary>
        /// Draws the lines one below another, stepping _font.Height × _interval per line, and
        /// returns the y just below the last line. t_Center centres the block vertically and each
        /// line on x; t_TopCenter starts one step from the top; t_TopLeft indents one step on both
        /// axes; t_BottomLeft starts so the block ends at the page bottom. x_offset and y_offset
        /// shift the start point.
        /// </summary>
        private double DrawStrings(PdfPage _page, XFont _font, List<string> _text, t_OnPageOrientation _orientation, double _interval, double x_offset, double y_offset)
        {
            XRect size = new XRect(0, 0, _page.Width, _page.Height);
            XGraphics gfx = XGraphics.FromPdfPage(_page);
            double current_y = 0;
            double current_x = 0;
            XStringFormat string_format = new XStringFormat();

            switch (_orientation)
            {
                case t_OnPageOrientation.t_Center:
                    {
                        current_x = _page.Width / 2 + x_offset;
                        // With 4 lines, font height 14 and interval 1.5 on an 842-point page the
                        // block is 84 points high, so the first line is at (842 − 84) / 2 = 379
                        // plus y_offset.
                        current_y = (_page.Height - _text.Count * _font.Height * _interval) / 2 + y_offset;
                        string_format = XStringFormats.Center;
                        break;
                    }
                case t_OnPageOrientation.t_TopCenter:
                    {
                        current_x = _page.Width / 2 + x_offset;
                        current_y = 0 + _interval * _font.Height + y_offset;
                        string_format = XStringFormats.Center;
                        break;
                    }
                case t_OnPageOrientation.t_TopLeft:
                    {
                        current_x = 0 + _interval * _font.Height + x_offset;
                        current_y = 0 + _interval * _font.Height + y_offset;
                        string_format = XStringFormats.TopLeft;
                        break;
                    }
                case t_OnPageOrientation.t_BottomLeft:
                    {
                        current_x = 0 + _interval * _font.Height + x_offset;
                        // Before y_offset the block's last line ends exactly at the page bottom;
                        // callers pass a negative offset to lift it.
                        current_y = _page.Height - _text.Count * _interval * _font.Height + y_offset;
                        string_format = XStringFormats.TopLeft;
                        break;
                    }
            }
            for (int i = 0; i < _text.Count; i++)
            {
                // XStringFormats.Center centres each string on the point, while TopLeft places its
                // top-left corner there.
                gfx.DrawString(_text[i], _font, XBrushes.Black, current_x, current_y, string_format);
                current_y += _font.Height * _interval;
            }
            gfx.Dispose();
            return current_y;
        }

        public void CloseResources()
        {
        }

        /// <summary>
        /// Decodes the device type from the address and, when BlockSettingsDict has an entry,
        /// appends the helper rows for that type in a fixed order; ERM and MM add their common part
        /// last. NO_TYPE, a null entry or a type without a case gives no rows. Without an entry
        /// only an address of type ALL gives rows, from GetOneForAllSettings.
        /// </summary>
        private List<string[]> GetSettings(byte _addr)
        {
            List<string[]> parameters = new List<string[]>();
            t_cbnt_ntwrk_dev_type type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            if (device.BlockSettingsDict.ContainsKey(_addr) == true)
            {
                BlockSettingsAbstract settings = device.BlockSettingsDict[_addr];
                if (settings != null)
                {
                    switch (type)
                    {
                        case t_cbnt_ntwrk_dev_type.NO_TYPE:
                            {
                                break;
                            }
                        case t_cbnt_ntwrk_dev_type.ERM:
                            {
                                parameters.AddRange(GetErmSettings(settings));
                                parameters.AddRange(GetRelaySpiDriver(settings));
                                parameters.AddRange(GetCommonPart(settings));
                                break;
                            }
                        case t_cbnt_ntwrk_dev_type.MM:
                            {
                                parameters.AddRange(GetMmSettings(settings));
                                parameters.AddRange(GetCommonPart(settings));
                                break;
                            }
                        case t_cbnt_ntwrk_dev_type.RXTX:
                            {
                                parameters.AddRange(GetRxSettings(settings));
                                break;
                            }
                        case t_cbnt_ntwrk_dev_type.COMMON:
                            {
                                parameters.AddRange(GetCommonDevSettings(settings));
                                break;
                            }
                        case t_cbnt_ntwrk_dev_type.CCM:
                            {
                                parameters.AddRange(GetCcmSettings(settings));
                                break;
                            }
                    }
                }
            }
            else
            {
                if (type == t_cbnt_ntwrk_dev_type.ALL)
                {
                    parameters.AddRange(GetOneForAllSettings());
                }
            }
            return parameters;
        }

        /// <summary>
        /// For COMMON blocks the rows depend on the subtype: input blocks show scan then self-test
        /// settings, output blocks relay delays, LPA blocks work-manager values, and FPA blocks
        /// Ethernet then indication; the other listed subtypes give nothing.
        /// </summary>
        private List<string[]> GetCommonDevSettings(BlockSettingsAbstract _settings)
        {
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            if (_settings != null)
            {
                switch (_settings.GetBlockSubtype())
                {
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                        {
                            parameters.AddRange(GetInputStateScan(_settings));
                            parameters.AddRange(GetInputForSelftest(_settings));
                            break;
                        }
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                        {
                            parameters.AddRange(GetRelaySpiDriver(_settings));
                            break;
                        }
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                        {
                            parameters.AddRange(GetLpaWorkManager(_settings));
                            break;
                        }
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                        {
                            parameters.AddRange(GetEthComm(_settings));
                            parameters.AddRange(GetFpaIndi(_settings));
                            break;
                        }
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                        {
                            break;
                        }
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                        {
                            break;
                        }
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_TEST:
                        {
                            break;
                        }
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                        {
                            break;
                        }
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                        {
                            break;
                        }
                }
            }
            return parameters;
        }

        /// <summary>
        /// A row is added only when the stored field is a byte; the value shown is the enum text
        /// from GetStringForEnum, not the number.
        /// </summary>
        private List<string[]> GetFpaIndi(BlockSettingsAbstract _settings)
        {
            IdentityStruct iden;
            object val;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            iden = new IdentityStruct(Device_t.enum_fpa_identity.CMDS_CS_INDI_ROUTE, -1, -1);
            if (_settings.GetSettingsField(iden, out val) == true && val is byte)
            {
                sub_param[0] = "Настройка индикации";
                sub_param[1] = _settings.GetStringForEnum(iden);
                parameters.Add(sub_param);
            }
            return parameters;
        }

        /// <summary>
        /// The Ethernet heading row is added even when none of the three addresses can be read.
        /// Each address must be stored as an array castable to byte[]; IPAddress accepts 4 bytes
        /// (IPv4) or 16 (IPv6) and throws ArgumentException for any other length.
        /// </summary>
        private List<string[]> GetEthComm(BlockSettingsAbstract _settings)
        {
            IdentityStruct iden;
            object val; bool res;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            sub_param[0] = "Настройки Ethernet";
            sub_param[1] = "";
            parameters.Add(sub_param);
            iden = new IdentityStruct(Device_t.enum_eth_comm_identity.IP, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is Array)
            {                
                sub_param = new string[2];
                sub_param[0] = "  IP-адрес" ;
                sub_param[1] = (new IPAddress((byte[])val)).ToString();
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_eth_comm_identity.GW, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is Array)
            {
                sub_param = new string[2];
                sub_param[0] = "  Шлюз";
                sub_param[1] = (new IPAddress((byte[])val)).ToString();
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_eth_comm_identity.MASK, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is Array)
            {
                sub_param = new string[2];
                sub_param[0] = "  Маска подсети";
                sub_param[1] = (new IPAddress((byte[])val)).ToString();
                parameters.Add(sub_param);
            }
            
            return parameters;
        }

        /// <summary>
        /// The version row comes only when its field is a byte. The sensor-correction heading is
        /// added in every case; each coefficient row follows when its field is a float, printed in
        /// the current culture's number format, and the DDS frequency when it is a UInt32.
        /// </summary>
        private List<string[]> GetLpaWorkManager(BlockSettingsAbstract _settings)
        {
            IdentityStruct iden;
            object val;
            bool res;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            iden = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.LF_VERSION, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is byte)
            {
                sub_param[0] = "Версия ЛФ";
                sub_param[1] = _settings.GetStringForEnum(iden);
                parameters.Add(sub_param);
            }
            sub_param = new string[2];
            sub_param[0] = "Коррекция датчиков ЛУМ";
            sub_param[1] = "";
            parameters.Add(sub_param);
            iden = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_1, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is float)
            {
                sub_param = new string[2];
                sub_param[0] = "  Коэффицент Uлф1";
                sub_param[1] = ((float)val).ToString();
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_2, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is float)
            {
                sub_param = new string[2];
                sub_param[0] = "  Коэффицент Uлф2";
                sub_param[1] = ((float)val).ToString();
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.I_LF_COEFF, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is float)
            {
                sub_param = new string[2];
                sub_param[0] = "  Коэффицент Iлф";
                sub_param[1] = ((float)val).ToString();
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.I_LF_COEFF_0, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is float)
            {
                sub_param = new string[2];
                sub_param[0] = "  Коэффицент Iлф0";
                sub_param[1] = ((float)val).ToString();
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.U_IN_COEFF, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is float)
            {
                sub_param = new string[2];
                sub_param[0] = "  Коэффицент Uвх";
                sub_param[1] = ((float)val).ToString();
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.U_IN_COEFF_0, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is float)
            {
                sub_param = new string[2];
                sub_param[0] = "  Коэффицент Uвх0";
                sub_param[1] = ((float)val).ToString();
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.DDS_FREQ, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is UInt32)
            {
                sub_param = new string[2];
                sub_param[0] = "  Частота DDS";
                sub_param[1] = ((UInt32)val).ToString();
                parameters.Add(sub_param);
            }
            return parameters;
        }

        /// <summary>
        /// The heading and the period come together and only when the period is a UInt16, so a
        /// block without it shows no self-test section at all.
        /// </summary>
        private List<string[]> GetInputForSelftest(BlockSettingsAbstract _settings)
        {
            IdentityStruct iden;
            object val;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            iden = new IdentityStruct(Device_t.t_input_for_selftest_settings_nt_enum.SLFTST_PERIOD, -1, -1);
            if (_settings.GetSettingsField(iden, out val) == true && val is UInt16)
            {
                sub_param[0] = "Настройки самотестирования";
                sub_param[1] = "";
                parameters.Add(sub_param);
                sub_param = new string[2];
                sub_param[0] = "  Период самотестирования, мс";
                sub_param[1] = ((UInt16)val).ToString();
                parameters.Add(sub_param);
            }
            return parameters;
        }

        /// <summary>
        /// The inputs heading is added in every case. Each array field is copied into int[] with
        /// Array.Copy, which widens primitive elements such as byte or ushort; an element type that
        /// does not widen to int throws. Values are listed as "№1=10  №2=20  ", numbered from 1.
        /// </summary>
        private List<string[]> GetInputStateScan(BlockSettingsAbstract _settings)
        {
            IdentityStruct iden;
            object val;
            bool res;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            sub_param[0] = "Настройки входов";
            sub_param[1] = "";
            parameters.Add(sub_param);
            iden = new IdentityStruct(Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is Array)
            {
                sub_param = new string[2];
                sub_param[0] = "   Задержка срабатывания дискретного входа (защита от дребезга контактов), мс";
                int[] tmp_inpt = new int[((Array)val).Length];
                Array.Copy((Array)val, (Array)tmp_inpt, ((Array)val).Length);
                for (int i = 0; i < tmp_inpt.Length; i++)
                {
                    sub_param[1] += "№" + (i+1).ToString() + "=" + tmp_inpt[i].ToString() + "  ";  
                }
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.t_input_state_scan_settings_nt_enum.DISA_PERIOD, -1, -1);
            if (_settings.GetSettingsField(iden, out val) == true && val is Array)
            {
                sub_param = new string[2];
                sub_param[0] = "   Период блокировки, мс";
                int[] tmp_inpt = new int[((Array)val).Length];
                Array.Copy((Array)val, (Array)tmp_inpt, ((Array)val).Length);
                for (int i = 0; i < tmp_inpt.Length; i++)
                {
                    sub_param[1] += "№" + (i + 1).ToString() + "=" + tmp_inpt[i].ToString() + "  ";
                }
                parameters.Add(sub_param);
            }
            return parameters;
        }

        /// <summary>
        /// Reads the master block's settings entry and returns no rows when it is absent. The
        /// scenario byte indexes the list below; a value past its end leaves the value cell null
        /// but still adds the row. The unboxing casts to byte and UInt32 need the fields stored
        /// with exactly those types.
        /// </summary>
        private List<string[]> GetOneForAllSettings()
        {
            IdentityStruct iden;
            object val;
            bool res;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            Device_t device = Device_t.Instance;
            if (device.BlockSettingsDict.ContainsKey(device.MstrDevID.DevAddr) == true)
            {
                BlockSettingsAbstract settings = device.BlockSettingsDict[device.MstrDevID.DevAddr];
                iden = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO, -1, -1);
                sub_param[0] = "Сценарий отработки команд";
                List<string> scenarios = new List<string>();
                scenarios.Add("Отработка со всех каналов");
                scenarios.Add("1-16 с ВЧ, 17-32 с ЦК");
                scenarios.Add("17-32 с ВЧ, 1-16 с ЦК");
                scenarios.Add("Только с ЦК");
                scenarios.Add("Только с ВЧ");
                scenarios.Add("5");
                scenarios.Add("6");
                scenarios.Add("7");
                scenarios.Add("8");
                scenarios.Add("9");
                scenarios.Add("10");
                res = settings.GetSettingsField(iden, out val);
                if (res == true)
                {
                    if ((byte)val < scenarios.Count)
                    {
                        sub_param[1] = scenarios[(byte)val];
                    }
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1);
                res = settings.GetSettingsField(iden, out val);
                if (res == true)
                {
                    sub_param = new string[2];
                    // Bit 0 set means fault acknowledgement is off ("Нет") and bit 1 set means
                    // warning acknowledgement is off: data 1 shows "Нет" for faults and "Да" for
                    // warnings.
                    UInt32 data = (UInt32)val;
                    sub_param[0] = "Настройка квитирования предупреждений и неисправностей";
                    sub_param[1] = "";
                    parameters.Add(sub_param);
                    sub_param = new string[2];
                    sub_param[0] = "  Квитирование неисправностей";
                    sub_param[1] = ((data & 0x1) > 0) ? "Нет" : "Да";
                    parameters.Add(sub_param);
                    sub_param = new string[2];
                    sub_param[0] = "  Квитирование предупреждений";
                    sub_param[1] = ((data & 0x2) > 0) ? "Нет" : "Да";
                    parameters.Add(sub_param);
                    // The limit on simultaneous commands is read only after the acknowledgement
                    // field was read, and shown only when stored as a byte.
                    iden = new IdentityStruct(Device_t.enum_profile_exe_pa_identity.DESC, -1, -1);
                    res = settings.GetSettingsField(iden, out val);
                    if (res == true && val is byte)
                    {
                        sub_param = new string[2];
                        sub_param[0] = "Максимально разрешено одновременных команд";
                        sub_param[1] = ((byte)val).ToString();
                        parameters.Add(sub_param);
                    }
                }
            }
            return parameters;
        }
        /// <summary>
        /// A version row, then four alarm relays and two discrete inputs. The relay and input rows
        /// are added in every case with GetStringForEnum text, the index i selecting the relay or
        /// input.
        /// </summary>
        private List<string[]> GetCcmSettings(BlockSettingsAbstract _settings)
        {
            IdentityStruct iden;
            object val;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            iden = new IdentityStruct(Device_t.enum_ccm_settings_identity.DEV_VERSION, -1, -1);
            if (_settings.GetSettingsField(iden, out val) == true && val is UInt16)
            {
                sub_param[0] = "  Версия";
                sub_param[1] = ((UInt16)val).ToString();
            }
            parameters.Add(sub_param);
            sub_param = new string[2];
            sub_param[0] = "Реле сигнализации";
            sub_param[1] = "";
            parameters.Add(sub_param);
            for (int i = 0; i < 4; i++)
            {
                sub_param = new string[2];
                sub_param[0] = "  Реле сигнализации " + (i + 1).ToString();
                iden = new IdentityStruct(Device_t.enum_ccm_settings_identity.ALARM_RELAY, i, -1);
                sub_param[1] = _settings.GetStringForEnum(iden);
                parameters.Add(sub_param);
            }
            sub_param = new string[2];
            sub_param[0] = "Назначение дискретных входов";
            sub_param[1] = "";
            parameters.Add(sub_param);
            for (int i = 0; i < 2; i++)
            {
                sub_param = new string[2];
                sub_param[0] = "  Вход " + (i + 1).ToString();
                iden = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, i, -1);
                sub_param[1] = _settings.GetStringForEnum(iden);
                parameters.Add(sub_param);
            }
            return parameters;
        }

        /// <summary>
        /// HF-channel blocks give one set of rows; every other subtype is handled as a digital
        /// block with two channels. Fields that cannot be read, or hold another type, are skipped.
        /// </summary>
        private List<string[]> GetRxSettings(BlockSettingsAbstract _settings)
        {
            IdentityStruct iden;
            object val;
            bool res;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            string str_hf;
            if (_settings.GetBlockSubtype() == Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
            {
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                str_hf = _settings.GetStringForEnum(iden);
                if (res == true)
                {
                    sub_param[0] = "Тип канала";
                    sub_param[1] = str_hf;
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is uint)
                {
                    sub_param = new string[2];
                    sub_param[0] = "Частота ПРМ, Fн (Гц)";
                    // The value shown is the stored one minus 2000, so 52000 shows 50000. The
                    // subtraction is unchecked uint arithmetic: a stored value below 2000 wraps to
                    // a number near 4.29 billion.
                    sub_param[1] = ((uint)val - 2000).ToString();
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is uint)
                {
                    sub_param = new string[2];
                    sub_param[0] = "Частота ПРД, Fн (Гц)";
                    sub_param[1] = ((uint)val - 2000).ToString();
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is Array)
                {
                    sub_param = new string[2];
                    sub_param[0] = "Приоритет команды ПРД";
                    decimal[] tmp = new decimal[((Array)val).Length];
                    for (int i = 0; i < ((Array)val).Length; i++)
                    {
                        // Stored priorities count from 0 and are shown plus one, so a stored 0
                        // prints as 1. The elements must be bytes.
                        tmp[i] = (byte)(((Array)val).GetValue(i)) + 1;
                        sub_param[1] += "№" + (i + 1).ToString() + "=" + tmp[i].ToString() + "  ";  
                    }
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is Array)
                {
                    iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.COMMAND_DURATION, -1, -1);
                    sub_param = new string[2];
                    byte[] tmp = new byte[((Array)val).Length];
                    for (int i = 0; i < ((Array)val).Length; i++)
                    {
                        tmp[i] = (byte)((byte)((Array)val).GetValue(i) & 0x0F);
                        if (tmp[i] < Device_t.COM_DRTN_STR.Length)
                        {
                            sub_param[1] += "№" + (i + 1).ToString() + "=" + Device_t.COM_DRTN_STR[tmp[i]].ToString() + "  ";
                        }
                    }
                    sub_param[0] = "Длительность передачи команды (мс)";
                    parameters.Add(sub_param);
                    sub_param = new string[2];
                    iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.COMMAND_LONG, -1, -1);
                    bool[] tmp_l = new bool[((Array)val).Length];
                    for (int i = 0; i < ((Array)val).Length; i++)
                    {
                        tmp_l[i] = ((byte)((byte)((Array)val).GetValue(i) & 0x20) > 0) ? true : false;
                        sub_param[1] += "№" + (i + 1).ToString() + "=" + (tmp_l[i] == true ? "I" : "O") + "  ";
                    }
                    sub_param[0] = "Длительная команда";
                    parameters.Add(sub_param);
                    sub_param = new string[2];
                    iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.COMMAND_TYPE, -1, -1);
                    bool[] tmp_t = new bool[((Array)val).Length];
                    for (int i = 0; i < ((Array)val).Length; i++)
                    {
                        tmp_t[i] = ((byte)((byte)((Array)val).GetValue(i) & 0x10) > 0) ? true : false;
                        sub_param[1] += "№" + (i + 1).ToString() + "=" + (tmp_t[i] == true ? "A" : "B") + "  ";  
                    }
                    sub_param[0] = "Тип команды (A/B)";
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is byte)
                {
                    sub_param = new string[2];
                    sub_param[0] = "Уровень передачи КС в %";
                    // Scaled so that a raw 47 shows 100 %: a raw 20 gives 42.55, rounded to 43.
                    // Math.Round rounds halves to even, and the byte cast wraps results above 255,
                    // which happens from a raw 121 (257 becomes 1).
                    float tmp =  (byte)(val) * 100.0f / 47.0f;
                    sub_param[1] = ((byte)Math.Round(tmp)).ToString();
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                // Only the success of reading FREQ_PLAN_NUM is checked; the text shown comes from
                // FREQ_PLAN_NUM_DISP.
                if (res == true)
                {
                    iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM_DISP, -1, -1);
                    str_hf = _settings.GetStringForEnum(iden);
                    sub_param = new string[2];
                    sub_param[0] = "Функциональный план";
                    sub_param[1] = str_hf;
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                // The text is fetched before the success check but is used only when the field was
                // read.
                str_hf = _settings.GetStringForEnum(iden);
                if (res == true)
                {
                    sub_param = new string[2];
                    sub_param[0] = "Функциональный план приемника";
                    sub_param[1] = str_hf;
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                str_hf = _settings.GetStringForEnum(iden);
                if (res == true)
                {
                    sub_param = new string[2];
                    sub_param[0] = "Функциональный план передатчика";
                    sub_param[1] = str_hf;
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is byte)
                {
                    sub_param = new string[2];
                    sub_param[0] = "Уровень запаса по КС, включающий сигнализацию \"Предупреждение\"";
                    sub_param[1] = ((byte)val).ToString();
                    parameters.Add(sub_param);
                }

                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is byte)
                {
                    sub_param = new string[2];
                    sub_param[0] = "Уровень запаса по КС, включающий сигнализацию \"Неисправность\"";
                    sub_param[1] = ((byte)val).ToString();
                    parameters.Add(sub_param);
                }
                sub_param = new string[2];
                sub_param[0] = "Дополнительные настройки";
                sub_param[1] = "";
                parameters.Add(sub_param);
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.PRG_ATT, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is byte)
                {
                    sub_param = new string[2];
                    sub_param[0] = "  Программный аттенюатор";
                    sub_param[1] = ((byte)val).ToString();
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is float)
                {
                    sub_param = new string[2];
                    sub_param[0] = "  Уровень чувствительности по КС";
                    sub_param[1] = ((float)val).ToString();
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.DEV_VERSION, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is ushort)
                {
                    sub_param = new string[2];
                    sub_param[0] = "  Версия";
                    sub_param[1] = ((ushort)val).ToString();
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GUARD_TRESHOLD, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is byte)
                {
                    sub_param = new string[2];
                    sub_param[0] = "  Порог срабатывания КС";
                    sub_param[1] = ((byte)val).ToString();
                    parameters.Add(sub_param);
                }
                iden = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, -1);
                res = _settings.GetSettingsField(iden, out val);
                if (res == true && val is byte)
                {
                    sub_param = new string[2];
                    bool[] tmp_t = new bool[8];
                    for (int i = 0; i < tmp_t.Length; i++)
                    {
                        // Bit i of the byte becomes entry №(i+1): 0x05 gives "№1=I  №2=O  №3=I"
                        // and O for the remaining five.
                        tmp_t[i] = ((byte)val & (1 << i)) > 0 ? true : false;
                        sub_param[1] += "№" + (i + 1).ToString() + "=" + (tmp_t[i] == true ? "I" : "O") + "  ";
                    }
                    sub_param[0] = "  Управление режимом";
                    parameters.Add(sub_param);
                }
            }
            else
            {
                // Digital blocks: channels i = 0 and 1, each opening with a heading row and its
                // type, protocol and coding rows, which are always added. The address-dependent
                // rows follow only when TX_ADD is a byte.
                for (int i = 0; i < 2; i++)
                {
                    iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE, i, 0);
                    string str_ser = _settings.GetStringForEnum(iden);
                    sub_param = new string[2];
                    sub_param[0] = "Канал №" + (i + 1).ToString();
                    sub_param[1] = "";
                    parameters.Add(sub_param);
                    sub_param = new string[2];
                    sub_param[0] = "  Тип канала №" + (i + 1).ToString();
                    sub_param[1] = str_ser;
                    parameters.Add(sub_param);

                    iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO, i, 0);
                    sub_param = new string[2];
                    sub_param[0] = "  Протокол канала №"  + (i + 1).ToString();
                    sub_param[1] = _settings.GetStringForEnum(iden);
                    parameters.Add(sub_param);
                    iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE, i, 0);
                    sub_param = new string[2];
                    sub_param[0] = "  Тип кодирования канала №" + (i + 1).ToString();
                    sub_param[1] = _settings.GetStringForEnum(iden);
                    parameters.Add(sub_param);
                    iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD, i, 0);
                    res = _settings.GetSettingsField(iden, out val);
                    if (res == true && val is byte)
                    {
                        sub_param = new string[2];
                        sub_param[0] = "  Адрес ПРД для канала №" + (i + 1).ToString();
                        sub_param[1] = ((byte)val).ToString();
                        parameters.Add(sub_param);
                        iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE, i, 0);
                        res = _settings.GetSettingsField(iden, out val);
                        if (res == true && val is byte)
                        {
                            sub_param = new string[2];
                            sub_param[0] = "  Адрес встречного ПРД для канала №" + (i + 1).ToString();
                            sub_param[1] = ((byte)val).ToString();
                            parameters.Add(sub_param);
                        }
                        iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN, i, -1);
                        res = _settings.GetSettingsField(iden, out val);
                        // The duration field must be a UInt32 array; its rows, and the relaying
                        // rows nested under it, appear only then.
                        if (res == true && val is UInt32[])
                        {
                            sub_param = new string[2];
                            UInt32[] data_tmp = (UInt32[])val;

                            byte cells_num;
                            // A firmware version string containing "2.9.17" gives 32 command cells
                            // and any other version 64; the version is looked up by the settings'
                            // own address.
                            if (device.GetFirmwareVerString(_settings.GetAddr()).Contains("2.9.17"))
                            {
                                cells_num = 32;
                            }
                            else
                            {
                                cells_num = 64;
                            }

                            byte[] ddd_tmp = new byte[cells_num];
                            for (int j = 0; j < cells_num; j++)
                            {
                                // Each cell holds a 2-bit code split across two words: bit j of
                                // the first word is the low bit and bit j of the second the high
                                // bit. Cells 0–31 use words 0 and 1, cells 32–63 words 2 and 3 at
                                // bit j − 32; cell 33 reads bit 1 of words 2 and 3, and if both
                                // are set its code is 3. With 64 cells the array needs at least
                                // four words or indexing throws.
                                int index_j = j;
                                int index_0 = 0;
                                int index_1 = 1;

                                if (index_j >= 32)
                                {
                                    index_0 += 2;
                                    index_1 += 2;
                                    index_j -= 32;
                                }

                                byte val_0 = (byte)(((ulong)data_tmp[index_0] & ((ulong)1 << index_j)) > 0 ? 1 : 0);
                                byte val_1 = (byte)(((ulong)data_tmp[index_1] & ((ulong)1 << index_j)) > 0 ? 1 : 0);
                             
                                ddd_tmp[j] = (byte)(val_1 << 1 | val_0);
                                // Codes past the end of STR_DGTL_RX_COM_DRTN_ARR are skipped,
                                // leaving a gap in the numbering.
                                if (ddd_tmp[j] < Device_t.STR_DGTL_RX_COM_DRTN_ARR.Length)
                                {
                                    sub_param[1] += "№" + (j + 1).ToString() + "=" + Device_t.STR_DGTL_RX_COM_DRTN_ARR[ddd_tmp[j]].ToString() + "  ";
                                }
                            }
                            sub_param[0] = "  Длительность передачи команды (мс) для канала №" + (i + 1).ToString();
                            parameters.Add(sub_param);
                            iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, i, 0);
                            res = _settings.GetSettingsField(iden, out val);
                            if (res == true && val is UInt64)
                            {
                                sub_param = new string[2];
                                sub_param[0] = "  Ретрансляция команд канала №" + (i + 1).ToString();
                                sub_param[1] = "";
                                parameters.Add(sub_param);
                                sub_param = new string[2];
                                bool[] tmp_t = new bool[64];
                                for (int j = 0; j < tmp_t.Length; j++)
                                {
                                    if(((UInt64)val & ((UInt64)1 << j)) != 0)
                                    {
                                        tmp_t[j] = true;
                                    }                                    
                                    sub_param[1] += "№" + (j + 1).ToString() + "=" + (tmp_t[j] == true ? "I" : "O") + "  ";
                                }
                                sub_param[0] = "    Разрешение ретрансляции команд" ;
                                parameters.Add(sub_param);
                            }
                            iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, i, -1);
                            res = _settings.GetSettingsField(iden, out val);
                            if (res == true && val is Byte)
                            {
                                sub_param = new string[2];
                                sub_param[0] = "  Разрешить все команды на отработку и включить отображение ретранслируемых команд" + (i + 1).ToString();
                                // Bit 7 of the relaying direction byte gives allowed or forbidden;
                                // the direction text itself comes from TRANSL_DIR through
                                // GetStringForEnum. This caption ends with the bare channel
                                // number.
                                sub_param[1] = (((byte)val & 0x80) > 0) ? "Разрешено" : "Запрещено";
                                parameters.Add(sub_param);

                                iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.TRANSL_DIR, i, -1);
                                sub_param = new string[2];
                                sub_param[0] = "  Направление ретрансляции команд канала №" + (i + 1).ToString();
                                sub_param[1] = _settings.GetStringForEnum(iden);
                                parameters.Add(sub_param);
                            }
                        }

                        iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, i, 0);
                        res = _settings.GetSettingsField(iden, out val);
                        // Shown whenever the field can be read; the boxed value must be an sbyte
                        // for the unboxing cast, and a negative shift prints with its sign.
                        if (res == true)
                        {
                            sub_param = new string[2];
                            sub_param[0] = "  Сдвиг команд на ретрансляцию";
                            sub_param[1] = ((sbyte)val).ToString();
                            parameters.Add(sub_param);
                        }
                        iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RX_OWN_USE, i, 0);
                        res = _settings.GetSettingsField(iden, out val);
                        if (res == true && val is System.UInt64)
                        {
                            sub_param = new string[2];
                            sub_param[0] = "   Разрешение отработки команд канала №" + (i + 1).ToString();
                            sub_param[1] = "";
                            parameters.Add(sub_param);
                            sub_param = new string[2];
                            bool[] tmp_t = new bool[64];
                            for (int j = 0; j < tmp_t.Length; j++)
                            {
                                if (((UInt64)val & ((UInt64)1 << j)) != 0)
                                {
                                    tmp_t[j] = true;
                                }
                                sub_param[1] += "№" + (j + 1).ToString() + "=" + (tmp_t[j] == true ? "I" : "O") + "  ";
                            }
                            sub_param[0] = "   Разрешение отработки на прием";
                            parameters.Add(sub_param);
                            // The transmit mask is unboxed as UInt64 with no type check, so
                            // whenever the receive mask exists the transmit mask must also be
                            // stored as a UInt64, or the cast throws.
                            iden = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.TX_OWN_USE, i, -1);
                            res = _settings.GetSettingsField(iden, out val);
                            sub_param = new string[2];
                            tmp_t = new bool[64];
                            for (int j = 0; j < tmp_t.Length; j++)
                            {
                                if (((UInt64)val & ((UInt64)1 << j)) != 0)
                                {
                                    tmp_t[j] = true;
                                }
                                sub_param[1] += "№" + (j + 1).ToString() + "=" + (tmp_t[j] == true ? "I" : "O") + "  ";
                            }
                            sub_param[0] = "   Разрешение отработки на передачу";
                            parameters.Add(sub_param);

                        }
                    }
                }
            }
            return parameters;
        }

        /// <summary>
        /// The heading and the cabinet position are added together, only when LOCATION is a byte.
        /// </summary>
        private List<string[]> GetCommonPart(BlockSettingsAbstract _settings)
        {
            IdentityStruct iden;
            object val;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            iden = new IdentityStruct(Device_t.CommonPartSettingsEnum.LOCATION, -1, -1);
            if (_settings.GetSettingsField(iden, out val) == true && val is byte)
            {
                sub_param[0] = "Прочие настройки";
                sub_param[1] = "";
                parameters.Add(sub_param);
                sub_param = new string[2];
                sub_param[0] = "  Положение в шкафу" ;
                sub_param[1] = ((byte)val).ToString();
                parameters.Add(sub_param);
            }
            return parameters;
        }

        /// <summary>
        /// The device type row is always added from the enum text; the version and the four key and
        /// input arrays follow when present, each array widened into int[] as in the input-scan
        /// lists.
        /// </summary>
        private List<string[]> GetMmSettings(BlockSettingsAbstract _settings)
        {
            IdentityStruct iden;
            object val;
            string str_type;
            bool res;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            iden = new IdentityStruct(Device_t.enum_mm_settings_identity.DEV_TYPE, -1, -1);
            str_type = _settings.GetStringForEnum(iden);
            sub_param = new string[2];
            sub_param[0] = "Тип устройства";
            sub_param[1] = str_type;
            parameters.Add(sub_param);
            iden = new IdentityStruct(Device_t.enum_mm_settings_identity.DEV_VERSION, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is UInt16)
            {
                sub_param = new string[2];
                sub_param[0] = "Версия";
                sub_param[1] = ((UInt16)val).ToString();
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_mm_settings_identity.KEY_ANTIBOUNCE, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is Array)
            {
                sub_param = new string[2];
                sub_param[0] = "  Задержка фиксации ключей";
                int[] tmp_inpt = new int[((Array)val).Length];
                Array.Copy((Array)val, (Array)tmp_inpt, ((Array)val).Length);
                for (int i = 0; i < tmp_inpt.Length; i++)
                {
                    sub_param[1] += "№" + (i).ToString() + "=" + tmp_inpt[i].ToString() + " ";  
                }
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_mm_settings_identity.KEY_LOCK_PERIOD, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is Array)
            {
                sub_param = new string[2];
                sub_param[0] = "  Период блокировки ключей";
                int[] tmp_inpt = new int[((Array)val).Length];
                Array.Copy((Array)val, (Array)tmp_inpt, ((Array)val).Length);
                for (int i = 0; i < tmp_inpt.Length; i++)
                {
                    sub_param[1] += "№" + (i + 1).ToString() + "=" + tmp_inpt[i].ToString() + "  ";
                }
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_mm_settings_identity.UPASK_INPUT_ANTIBOUNCE, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is Array)
            {
                sub_param = new string[2];
                sub_param[0] = "  Задержка фиксации входов";
                int[] tmp_inpt = new int[((Array)val).Length];
                Array.Copy((Array)val, (Array)tmp_inpt, ((Array)val).Length);
                for (int i = 0; i < tmp_inpt.Length; i++)
                {
                    sub_param[1] += "№" + (i + 1).ToString() + "=" + tmp_inpt[i].ToString() + "  ";
                }
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.enum_mm_settings_identity.UPASK_INPUT_LOCK_PERIOD, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is Array)
            {
                sub_param = new string[2];
                sub_param[0] = "  Период блокировки входов";
                int[] tmp_inpt = new int[((Array)val).Length];
                Array.Copy((Array)val, (Array)tmp_inpt, ((Array)val).Length);
                for (int i = 0; i < tmp_inpt.Length; i++)
                {
                    sub_param[1] += "№" + (i + 1).ToString() + "=" + tmp_inpt[i].ToString() + "  ";
                }
                parameters.Add(sub_param);
            }

            return parameters;
        }

        /// <summary>
        /// The delays heading is always added. Each delay field is either jagged (one ushort array
        /// per channel) or a flat ushort[]. The jagged form is flattened channel by channel using
        /// the first inner array's length and numbers every relay across channels: with 2 channels
        /// of 4 relays, relay 0 of channel 1 is index 4, shown as №5. The flat branch casts to
        /// ushort[], so other element types throw.
        /// </summary>
        private List<string[]> GetRelaySpiDriver(BlockSettingsAbstract _settings)
        {
            IdentityStruct iden;
            object val;
            bool res;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            sub_param[0] = "Задержки";
            sub_param[1] = "";
            parameters.Add(sub_param);
            iden = new IdentityStruct(Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is Array)
            {
                int num_of_ch = ((Array)val).Length;

                sub_param = new string[2];
                sub_param[0] = "  Задержка на включение реле, мс";
                if (num_of_ch > 0 && ((Array)val).GetValue(0) is Array && ((Array)((Array)val).GetValue(0)).Length > 0)
                {
                    int[] ddd_tmp = new int[num_of_ch * ((Array)((Array)val).GetValue(0)).Length];
                    for (int i = 0; i < num_of_ch; i++)
                    {
                        for (int j = 0; j < ((Array)((Array)val).GetValue(0)).Length; j++)
                        {
                            // Every inner array is read up to the first one's length, so each
                            // channel must have at least as many entries as channel 0 or GetValue
                            // throws.
                            int index = (i * ((Array)((Array)val).GetValue(0)).Length) + j;
                            ddd_tmp[index] = (ushort)((Array)((Array)val).GetValue(i)).GetValue(j);
                            sub_param[1] += "№" + (index + 1).ToString() + "=" + ddd_tmp[index].ToString() + "  ";
                        }
                    }
                }
                else
                {
                    int[] tmp_inpt = new int[((Array)val).Length];
                    Array.Copy((Array)(ushort[])val, (Array)tmp_inpt, tmp_inpt.Length);
                    for (int i = 0; i < tmp_inpt.Length; i++)
                    {
                        sub_param[1] += "№" + (i + 1).ToString() + "=" + tmp_inpt[i].ToString() + "  ";
                    }
                }
                parameters.Add(sub_param);
            }
            iden = new IdentityStruct(Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is Array)
            {
                int num_of_ch = ((Array)val).Length;

                sub_param = new string[2];
                sub_param[0] = "  Задержка на выключение реле, мс";
                if (num_of_ch > 0 && ((Array)val).GetValue(0) is Array && ((Array)((Array)val).GetValue(0)).Length > 0)
                {
                    int[] ddd_tmp = new int[num_of_ch * ((Array)((Array)val).GetValue(0)).Length];
                    for (int i = 0; i < num_of_ch; i++)
                    {
                        for (int j = 0; j < ((Array)((Array)val).GetValue(0)).Length; j++)
                        {
                            int index = (i * ((Array)((Array)val).GetValue(0)).Length) + j;
                            ddd_tmp[index] = (ushort)((Array)((Array)val).GetValue(i)).GetValue(j);
                            sub_param[1] += "№" + (index + 1).ToString() + "=" + ddd_tmp[index].ToString() + "  ";
                        }
                    }
                }
                else
                {
                    int[] tmp_inpt = new int[((Array)val).Length];
                    Array.Copy((Array)(ushort[])val, (Array)tmp_inpt, tmp_inpt.Length);
                    for (int i = 0; i < tmp_inpt.Length; i++)
                    {
                        sub_param[1] += "№" + (i + 1).ToString() + "=" + tmp_inpt[i].ToString() + "  ";
                    }
                }
                parameters.Add(sub_param);
            }
            sub_param = new string[2];
            // The self-test heading is added whether or not the period can be read.
            sub_param[0] = "Настройки самотестирования";
            sub_param[1] = "";
            parameters.Add(sub_param);
            iden = new IdentityStruct(Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);
            res = _settings.GetSettingsField(iden, out val);
            if (res == true && val is byte)
            {
                sub_param = new string[2];
                sub_param[0] = "  Период самотестирования, мс";
                sub_param[1] = ((byte)val).ToString();
            }
            parameters.Add(sub_param);
            return parameters;
        }

        /// <summary>
        /// The type row is always added from the enum text; the version is read as a UInt16.
        /// </summary>
        private List<string[]> GetErmSettings(BlockSettingsAbstract _settings)
        {
            IdentityStruct iden;
            object val;
            List<string[]> parameters = new List<string[]>();
            string[] sub_param = new string[2];
            sub_param = new string[2];
            iden = new IdentityStruct(Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1);
            string str_erm = _settings.GetStringForEnum(iden);
            sub_param[0] = "Тип устройства";
            sub_param[1] = str_erm;
            parameters.Add(sub_param);
            iden = new IdentityStruct(Device_t.enum_erm_settings_identity.DEV_VERSION, -1, -1);
            if (_settings.GetSettingsField(iden, out val) == true && val is UInt16)
            {
                sub_param = new string[2];
                sub_param[0] = "Версия";
                sub_param[1] = ((UInt16)val).ToString();
            }
            parameters.Add(sub_param);
            return parameters;
        }

        /// <summary>
        /// Minimal paged table: rows are string arrays drawn with word wrap in fixed-width columns,
        /// and AddTable opens a new page with a repeated header whenever a row does not fit. Each
        /// row is as tall as its tallest wrapped cell.
        /// </summary>
        private class PdfTable
        {
            private const double CAPTION_HEIGHT = 30;
            private const double ROW_HEIGHT = 30;
            /// <summary>
            /// Two points of padding on each side of a cell: text wraps at the column width minus 4
            /// and starts 2 points right of the column line.
            /// </summary>
            private const double LEFT_MARGIN = 2;
            private const double RIGHT_MARGIN = 2;

            public int ColumnCount
            {
                get
                {
                    return column_count;
                }
                set
                {
                    column_count = value;
                }
            }

            public double[] ColumnWidth
            {
                set
                {
                    column_width = value;
                }
            }

            /// <summary>
            /// Adds at most column_count widths onto table_width. It runs once, from the
            /// constructor, so setting ColumnWidth later leaves the horizontal lines at the old
            /// total. Widths 30, 100, 50, 50, 100 and 200 give 530.
            /// </summary>
            private void CalcTablewidth()
            {
                for (int i = 0; i < column_count && i < column_width.Length; i++)
                {
                    table_width += column_width[i];
                }
            }

            public string[] ColumnHeaders
            {
                set
                {
                    column_headers = value;
                }
            }

            private int column_count = 0;
            private double[] column_width = new double[0];
            private double table_width = 0;
            private string[] column_headers = new string[0];
            /// <summary>
            /// AddRow stores the array reference, so callers have to pass a new array for every
            /// row.
            /// </summary>
            public List<string[]> TableItems = new List<string[]>();

            public PdfTable(int _column_count, double[] _column_width, string[] _column_headers)
            {
                column_count = _column_count;
                column_width = _column_width;
                column_headers = _column_headers;
                CalcTablewidth();
            }

            public void AddRow(string[] _row)
            {
                TableItems.Add(_row);
            }

            /// <summary>
            /// Adds the first page and its header, then draws rows in order. DrawRows returns −1
            /// when a row would cross the area's bottom; a new page with a header is added and the
            /// same row is drawn there. A row taller than the whole area is drawn anyway, so the
            /// loop always advances. The fourth argument narrows the area's width and the fifth
            /// raises its bottom. The returned list holds only the last page used.
            /// </summary>
            public List<PdfPage> AddTable(PdfDocument _document, XFont _font, XPoint _offset, double _bottom_margin, double _right_margin)
            {
                List<PdfPage> pages = new List<PdfPage>();
                PdfPage page = _document.AddPage();
                double height = DrawHeaders(page, _font, _offset);
                double current_y = _offset.Y + height;
                int row = 0;
                while (row < TableItems.Count)
                {
                    // With offset (20, 60) and margins of 20 on an 842-point page the area ends at
                    // 60 + (842 − 60 − 20) = 822.
                    height = DrawRows(page, _font, new XPoint(_offset.X, current_y), new XRect(_offset.X, _offset.Y, page.Width - _offset.X - _bottom_margin, page.Height - _offset.Y - _right_margin), row);
                    if (height < 0)
                    {
                        page = _document.AddPage();
                        height = DrawHeaders(page, _font, _offset);
                        current_y = _offset.Y + height;
                    }
                    else
                    {
                        row++;
                        current_y += height;
                    }
                }
                pages.Add(page);
                return pages;
            }

            /// <summary>
            /// Draws the top line across the table, each header wrapped in its column, vertical
            /// lines at the left and after every column down to the tallest header's height, and a
            /// bottom line. It returns that height so the first row starts right below it.
            /// </summary>
            private double DrawHeaders(PdfPage _page, XFont _font, XPoint location)
            {
                XGraphics gfx = XGraphics.FromPdfPage(_page);
                gfx.DrawLine(new XPen(XColors.Black), location.X, location.Y, location.X + table_width, location.Y);
                double current_x = location.X;
                double max_height = 0;
                double height = 0;
                for (int i = 0; i < column_count && i < column_width.Length && i < column_headers.Length; i++)
                {
                    height = DrawMultiline(gfx, _font, new XPoint(current_x + LEFT_MARGIN, location.Y), MakeMultiline(gfx, _font, column_headers[i], column_width[i] - LEFT_MARGIN - RIGHT_MARGIN));
                    if (height > max_height)
                    {
                        max_height = height;
                    }
                    current_x += column_width[i];
                }
                current_x = location.X;
                gfx.DrawLine(new XPen(XColors.Black), location.X, location.Y, location.X, location.Y + max_height);
                for (int i = 0; i < column_count && i < column_width.Length && i < column_headers.Length; i++)
                {
                    current_x += column_width[i];
                    gfx.DrawLine(new XPen(XColors.Black), current_x, location.Y, current_x, location.Y + max_height);
                }
                gfx.DrawLine(new XPen(XColors.Black), location.X, location.Y + max_height, location.X + table_width, location.Y + max_height);
                gfx.Dispose();
                return max_height;
            }

            /// <summary>
            /// Wraps every cell and takes the tallest as the row height. The row is drawn only if
            /// it ends within the area or is taller than the area could ever hold; otherwise
            /// nothing is drawn and −1 is returned. Drawing indexes cells by header count, so each
            /// row needs at least as many entries as the headers drawn.
            /// </summary>
            private double DrawRows(PdfPage _page, XFont _font, XPoint location, XRect _draw_rect, int _num_row)
            {
                XGraphics gfx = XGraphics.FromPdfPage(_page);
                double max_height = 0;
                double height = 0;
                List<List<string>> cells = new List<List<string>>();
                for (int i = 0; i < column_count && i < column_width.Length && i < TableItems[_num_row].Length; i++)
                {
                    List<string> lines = MakeMultiline(gfx, _font, TableItems[_num_row][i], column_width[i] - LEFT_MARGIN - RIGHT_MARGIN);
                    cells.Add(lines);
                    height = CalcHeightMultiline(gfx, _font, lines);
                    if (height > max_height)
                    {
                        max_height = height;
                    }
                }
                if (max_height + location.Y <= _draw_rect.Y + _draw_rect.Height || max_height > _draw_rect.Height)
                {
                    double current_x = location.X;
                    for (int i = 0; i < column_count && i < column_width.Length && i < column_headers.Length; i++)
                    {
                        DrawMultiline(gfx, _font, new XPoint(current_x + LEFT_MARGIN, location.Y), cells[i]);
                        current_x += column_width[i];
                    }
                    current_x = location.X;
                    gfx.DrawLine(new XPen(XColors.Black), location.X, location.Y, location.X, location.Y + max_height);
                    for (int i = 0; i < column_count && i < column_width.Length && i < column_headers.Length; i++)
                    {
                        current_x += column_width[i];
                        gfx.DrawLine(new XPen(XColors.Black), current_x, location.Y, current_x, location.Y + max_height);
                    }
                    gfx.DrawLine(new XPen(XColors.Black), location.X, location.Y + max_height, location.X + table_width, location.Y + max_height);
                }
                else
                {
                    max_height = -1;
                }
                gfx.Dispose();
                return max_height;
            }

            /// <summary>
            /// Splits on '\n' into paragraphs, and a paragraph that fits stays one line. Otherwise
            /// words are added greedily: when the line reaches _max_width, the last fitting line is
            /// emitted and the same word starts the next one; a single word wider than the column
            /// is broken by characters. Null or empty text gives no lines and a height of 0. The
            /// last line of a wrapped paragraph keeps a trailing space.
            /// </summary>
            private List<string> MakeMultiline(XGraphics _gfx, XFont _font, string _text, double _max_width)
            {
                List<string> lines = new List<string>();
                if (_text != null && _text.Length > 0)
                {
                    string[] paragraphs = _text.Split('\n');
                    foreach (string paragraph in paragraphs)
                    {
                        if (_gfx.MeasureString(paragraph, _font).Width <= _max_width)
                        {
                            lines.Add(paragraph);
                        }
                        else
                        {
                            string[] words = paragraph.Split(' ');
                            string current_line = "";
                            string fitted_line = "";
                            int word = 0;
                            while (word < words.Length)
                            {
                                // With words "aa bb cc", where "aa bb cc" is too wide but "aa bb"
                                // fits: "aa bb" is emitted, the word index stays on "cc", and "cc
                                // " becomes the last line.
                                current_line += words[word];
                                if (_gfx.MeasureString(current_line, _font).Width >= _max_width)
                                {
                                    if (fitted_line.Length > 0)
                                    {
                                        lines.Add(fitted_line);
                                        current_line = "";
                                        fitted_line = "";
                                    }
                                    else
                                    {
                                        int ch = 0;
                                        string part = "";
                                        string fitted_part = "";
                                        // A character that makes the piece too wide ends the
                                        // current piece, which is emitted. If not even one
                                        // character fits, that character stays in the piece and
                                        // later characters keep joining it. The leftover piece
                                        // plus a space becomes the start of the next line.
                                        while (ch < words[word].Length)
                                        {
                                            part += words[word].Substring(ch, 1);
                                            if (_gfx.MeasureString(part, _font).Width >= _max_width)
                                            {
                                                if (fitted_part.Length > 0)
                                                {
                                                    lines.Add(fitted_part);
                                                    part = "";
                                                    fitted_part = "";
                                                }
                                                else
                                                {
                                                    ch++;
                                                }
                                            }
                                            else
                                            {
                                                ch++;
                                                fitted_part = part;
                                            }
                                        }
                                        current_line = part + " ";
                                        word++;
                                    }
                                }
                                else
                                {
                                    word++;
                                    fitted_line = current_line;
                                    current_line += " ";
                                }
                            }
                            if (current_line.Length > 0)
                            {
                                lines.Add(current_line);
                            }
                        }
                    }
                }
                return lines;
            }

            /// <summary>
            /// Stacks the lines at one font height each from location and returns their total
            /// height. CalcHeightMultiline computes the same value without drawing, so the fit test
            /// in DrawRows matches what is drawn.
            /// </summary>
            private double DrawMultiline(XGraphics _gfx, XFont _font, XPoint location, List<string> lst_str)
            {
                double height = 0;
                for (int i = 0; i < lst_str.Count; i++)
                {
                    _gfx.DrawString(lst_str[i], _font, XBrushes.Black, location.X, location.Y + height, XStringFormats.TopLeft);
                    height += _font.Height;
                }
                return height;
            }

            private double CalcHeightMultiline(XGraphics _gfx, XFont _font, List<string> lst_str)
            {
                return _font.Height * lst_str.Count;
            }
        }
    }
}
