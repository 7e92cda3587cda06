/*
 * Converts an IEC 61850 controller's device settings into iTextSharp PdfPTable objects for a PDF
 * settings report. Each public method reads one settings structure and flattens it into an ordered
 * list of display strings. Along the way it decodes bit flags into ВКЛ/ВЫКЛ or True/False, byte
 * arrays into addresses, and masks into key ranges or signal lists. It then wraps the list in a
 * TableInfo with a Map member and passes it to one of three private layout builders: a two-column
 * parameter/value grid, a 16-column bit grid for Comtrade channels, or a numbered three-column
 * data-set list. In the grids, a value's list position decides which label it sits beside, so rows
 * must keep their order. All tables share the static fonts created once from PdfExporter.FontPath.
 */
using System;
using System.Collections.Generic;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using CommClassLib.Device;
using System.Linq;

namespace IEC61850App.Utils.Pdf.SettingsExport
{
    /// <summary>
    /// Keeps no state between calls apart from the static fonts; every method builds a fresh list
    /// and a fresh table.
    /// </summary>
    static class PdfPTableBuilder
    {
        #region Public methods

        /// <summary>
        /// Runs during type initialization with Identity-H encoding, so Unicode text such as the
        /// Cyrillic labels can be drawn; if the font file cannot be loaded, the first use of the
        /// class throws TypeInitializationException.
        /// </summary>
        static BaseFont baseFont = BaseFont.CreateFont(PdfExporter.FontPath, BaseFont.IDENTITY_H, false);
        /// <summary>
        /// font is used for header and value cells; boldFont is used for each table's title row.
        /// </summary>
        static Font font = new Font(baseFont, 12, Font.NORMAL);
        static Font boldFont = new Font(baseFont, 12, (int)Font.BOLD);
        static Font headerFont = new Font(baseFont, 14, (int)Font.BOLD);

        /// <summary>
        /// формирование таблицы с настройками GCB
        /// </summary>
        /// <param name="settings">настройки GCB блока</param>
        /// <param name="setver61850_ds">имена наборов данных</param>
        /// <param name="name">имя таблицы</param>
        /// <returns>таблица pdf с настройками GCB</returns>
        public static PdfPTable GCBToTable(Device_t.t_one_gcb_settings settings, Controller_61850_DataSets_Settings setver61850_ds, string name)
        {
            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(name, list, Map.GCB);

            // The order of these Add calls is the row order of the table, so it must line up with
            // the labels kept for Map.GCB.
            list.Add(settings.confRev.ToString());
            // BitConverter.ToString renders the MAC as uppercase hex pairs joined by hyphens, for
            // example 01-02-03-04-05-06.
            list.Add(BitConverter.ToString(settings.dst_mac));
            list.Add(settings.appID.ToString());
            // goID is copied char for char. The next rows decode startConditions: the first is
            // True when bit 4 (value 16) is clear, and the next two are True when bit 0 or bit 2
            // is set, so 17 gives False, True, False. tci is split like an IEEE 802.1Q tag: the
            // top three bits, bit 12, then the low 12 bits, so 0x8005 gives 4, False, 5.
            list.Add(new string(settings.goID));
            // bit 4
            list.Add((settings.startConditions & 16) == 0 ? Boolean.TrueString : Boolean.FalseString);
            // bit 0
            list.Add((settings.startConditions & 1) > 0 ? Boolean.TrueString : Boolean.FalseString);
            // bit 2
            list.Add((settings.startConditions & 4) > 0 ? Boolean.TrueString : Boolean.FalseString);

            // первые 3 bit
            list.Add((settings.tci >> 13).ToString());
            // 4-й bit     
            list.Add((settings.tci & 4096) > 0 ? Boolean.TrueString : Boolean.FalseString);
            // оставшиеся bit
            list.Add((settings.tci & 4095).ToString()); // не уточняется использует ли emac это поле

            // ds_num is used directly as a position in ds_list, so it must be a valid index or the
            // lookup throws.
            list.Add(setver61850_ds.ds_list[settings.ds_num].GetDataSetName()); // получение string имени DS по порядковому числу

            // The filled list is assigned back as Values before layout so CreateTable sees every
            // row added above.
            tableInfo.Values = list;
            return CreateTable(tableInfo);
        }

        /// <summary>
        /// формирование таблицы с настройками Comtrade-частичный перенос
        /// </summary>
        /// <param name="block">настройки Comtrade блока</param>
        /// <param name="name">имя таблицы</param>
        /// <returns>таблица pdf с настройками Comtrade-частичный перенос</returns>
        public static PdfPTable ComtradeToTable(Device_t.DeviceBlock_info block, string name)
        {
            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(name, list, Map.Comtrade);

            // The four identifier char arrays are turned into strings as they stand, with no
            // trimming of trailing characters.
            list.Add(new string(block.settings.comtrade_settings.ID_station));
            list.Add(new string(block.settings.comtrade_settings.ID_device));
            list.Add(new string(block.settings.comtrade_settings.ID_panel));
            list.Add(new string(block.settings.comtrade_settings.ID_fsk_division));

            return CreateTable(tableInfo);
        }

        /// <summary>
        /// формирование таблицы с настройками каналов Comtrade
        /// </summary>
        /// <param name="block">настройки Comtrade блока</param>
        /// <param name="name">имя таблицы</param>
        /// <returns>таблица pdf с настройками каналов Comtrade</returns>
        public static PdfPTable ComtradeChannelsToTable(Device_t.DeviceBlock_info block, string name)
        {
            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(name, list, Map.ComtradeChannels);
            
            // SetChannels appends 14 strings: an edge word and a 32-character bit string for each
            // of seven channel groups, in pairs.
            SetChannels(block.settings.comtrade_settings, list);

            // Uses the 16-column layout instead of CreateTable because odd entries are bit strings
            // drawn one character per cell.
            return CreateComtradeChannelsTable(tableInfo);
        }

        /// <summary>
        /// формирование таблицы протокола АСУ
        /// </summary>
        /// <param name="block">Блок АСУ</param>
        /// <param name="name">Имя таблицы</param>
        /// <returns>таблица pdf с настройками протокола АСУ</returns>
        public static PdfPTable AsuToTable(Device_t.DeviceBlock_info block, string name)
        {
            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(name, list, Map.Asu);

            // The protocol row is chosen by flag priority in GetAsuProtocol, not by the lowest set
            // bit.
            list.Add(GetAsuProtocol(block.settings.config));
            list.Add(block.settings.server61850_common.GetIEDName());
            // The displayed offset is the sum of the IEC 61850 server timezone and the NTP
            // timezone. For example 3 and 0 give "UTC+3", and a sum of -2 gives "UTC-2" because
            // the minus sign comes from ToString.
            int tz = block.settings.server61850_common.timezone + block.settings.ntp.Timezone;
            list.Add(string.Format("UTC{0}", tz >= 0 ? "+" + tz : tz.ToString()));
            // Bit 0 of the first common flag byte gives the last row.
            list.Add((block.settings.server61850_common.flags[0] & 1) > 0 ? Boolean.TrueString : Boolean.FalseString);

            return CreateTable(tableInfo);
        }

        /// <summary>
        /// GetAsuProtocol - получнение настройки выбранного протокола АСУ 
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        private static string GetAsuProtocol(Controller_61850_Config_Settings config)
        {
            // Bits are tested in the order 2, 16, 32, 1024, so with several set the earliest wins:
            // 48 (16|32) gives "IEC60870-5-101". When none is set, the result falls back to MMS.
            if ((config.functions_config & 2u) != 0)
                return "IEC61850 (MMS)";
            else if ((config.functions_config & 16u) != 0)
                return "IEC60870-5-101";
            else if ((config.functions_config & 32u) != 0)
                return "IEC60870-5-104";
            else if ((config.functions_config & 1024u) != 0)
                return "IEC60870-5-103";
            else
                return "IEC61850 (MMS)";
        }

        /// <summary>
        /// NetworkToTable - cоздание таблицы сетевых настроек для устройства
        /// </summary>
        /// <param name="block">Блок АСУ</param>
        /// <param name="name">Имя таблицы</param>
        /// <returns>таблица pdf с сетевыми настройками устрйоства</returns>
        public static PdfPTable NetworkToTable(Device_t.DeviceBlock_info block, string name)
        {

            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(name, list, Map.Network);

            StringBuilder ipAddr = new StringBuilder();
            StringBuilder maskAddr = new StringBuilder();
            StringBuilder gwAddr = new StringBuilder();

            // The MAC row comes first; the three address rows follow in the order IP, gateway,
            // mask, which is not the order the builders are declared.
            list.Add(BitConverter.ToString(block.settings.network.Self_mac_addr));
            for (int i = 0; i < 4; i++)
            {
                string point = i < 3 ? "." : string.Empty;
                ipAddr.Append(block.settings.network.Self_ip_addr[i] + point);
                gwAddr.Append(block.settings.network.Self_gw_addr[i] + point);
                maskAddr.Append(block.settings.network.Self_mask_addr[i] + point);
            }
            list.Add(ipAddr.ToString());
            list.Add(gwAddr.ToString());
            list.Add(maskAddr.ToString());

            return CreateTable(tableInfo);
        }

        /// <summary>
        /// KeysToTable - создание таблицы ключей ПРМ, ПРД, ключей блоков МУ
        /// </summary>
        /// <param name="block">блок АСУ</param>
        /// <param name="name">Имя таблицы</param>
        /// <returns>Таблица pdf с ключами ПРМ, ПРД и ключами МУ</returns>
        public static PdfPTable KeysToTable(Device_t.DeviceBlock_info block, string name)
        {

            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(name, list, Map.Keys);

            // Only the exact value 1 counts as on; any other value is shown as ВЫКЛ.
            list.Add(block.settings.keys_state.RSAC_outputKey == 1 ? "ВКЛ" : "ВЫКЛ");
            list.Add(block.settings.keys_state.TSAC_inputKey == 1 ? "ВКЛ" : "ВЫКЛ");

            // The command key bytes go through the byte overload, which expands the eight bits
            // into flags before building ranges such as "1-3; 5; ".
            list.Add(GetActiveKeysString(block.settings.keys_state.CMD_outputKey));
            list.Add(GetActiveKeysString(block.settings.keys_state.CMD_inputKey));

            // The overload used for the MM and direction keys is picked by the declared type of
            // these fields.
            list.Add(GetActiveKeysString(block.settings.spec.mm_keys));
            list.Add(GetActiveKeysString(block.settings.spec.dir_keys));

            return CreateTable(tableInfo);
        }

        /// <summary>
        /// CheckoutTable - создание таблицы конфигурации устройства
        /// </summary>
        /// <param name="block">блок АСУ</param>
        /// <param name="name">Имя таблицы</param>
        /// <returns>Таблица pdf с конфигурацией устройства</returns>
        public static PdfPTable CheckoutTable(Device_t.DeviceBlock_info block, string name)
        {
            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(name, list, Map.Checkout);

            // Rows 1 and 3 read bits 3 (8) and 2 (4) of functions_config, each followed by its
            // matching input or output count.
            list.Add((block.settings.config.functions_config & 8u) > 0 ? "ВКЛ" : "ВЫКЛ");
            list.Add(block.settings.config.inputs_count.ToString());
            list.Add((block.settings.config.functions_config & 4u) > 0 ? "ВКЛ" : "ВЫКЛ");
            list.Add(block.settings.config.outputs_count.ToString());
            list.Add(block.settings.config.controls.CheckBits(1u) ? "ВКЛ" : "ВЫКЛ");
            list.Add(block.settings.config.controls.CheckBits(16u) ? "ВКЛ" : "ВЫКЛ");
            // This row is inverted: ВКЛ is shown when bit 0 of spec.status is clear.
            list.Add((block.settings.spec.status & 1u) != 1u ? "ВКЛ" : "ВЫКЛ");
            list.Add(block.settings.spec.mm_count.ToString());
            list.Add(block.settings.spec.erm_count.ToString());
            list.Add(GetPhyActiveChannels(block.settings.spec));
            // Bits 5, 6 and 7 (32, 64, 128) of the first common flag byte give three consecutive
            // rows.
            list.Add((block.settings.server61850_common.flags[0] & 32) > 0 ? "ВКЛ" : "ВЫКЛ");
            list.Add((block.settings.server61850_common.flags[0] & 64) > 0 ? "ВКЛ" : "ВЫКЛ");
            list.Add((block.settings.server61850_common.flags[0] & 128) > 0 ? "ВКЛ" : "ВЫКЛ");
            list.Add(block.settings.config.controls.CheckBits(2u) ? "ВКЛ" : "ВЫКЛ");
            // The last row lists the alarm signals from bits 0–2 of the same flag byte, or "-"
            // when none is set.
            list.Add(GetActiveAlarmSignals(block.settings.server61850_common));

            return CreateTable(tableInfo);
        }

        /// <summary>
        /// keysCheckoutTable - создание таблицы источников ключей и направлений команд
        /// </summary>
        /// <param name="block">блок АСУ</param>
        /// <param name="name">Имя таблицы</param>
        /// <returns>Таблица pdf с источниками ключей</returns>
        public static PdfPTable keysCheckoutTable(Device_t.DeviceBlock_info block, string name)
        {
            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(name, list, Map.KeysCheckout);

            // Each of the four rows names a source or a per-direction command list decoded from
            // spec.
            list.Add(GetSourceOfLockKeys(block.settings.spec));
            list.Add(GetSourceOfMMKeys(block.settings.spec));
            list.Add(GetCmdDirectionKeys(block.settings.spec));
            list.Add(GetCommandDirection(block.settings.spec));

            return CreateTable(tableInfo);
        }

        /// <summary>
        /// GetCommandDirection - получение команд, назначенных направлениям
        /// </summary>
        /// <param name="spec"></param>
        /// <returns></returns>
        private static string GetCommandDirection(Controller_61850_Specification_Settings spec)
        {
            StringBuilder sb = new StringBuilder();

            // Writes one line per entry in dir_keys_cmd, numbered from 1. An empty array gives an
            // empty string.
            for (int i = 0; i < spec.dir_keys_cmd.Length; i++)
            {
                sb.Append(string.Format("Направл. {0}: ", i + 1));
                // 0 means no command; for example [0,5] yields "Направл. 1: Команда не назначена"
                // and then "Направл. 2: Команда: 5".
                sb.Append(spec.dir_keys_cmd[i] == 0 ? "Команда не назначена" : string.Format("Команда: {0}", spec.dir_keys_cmd[i]));
                if (i < spec.dir_keys_cmd.Length - 1)
                    sb.Append("\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// GetSourceOfLockKeys - определение источника ключей блокировки
        /// </summary>
        /// <param name="spec"></param>
        /// <returns></returns>
        private static string GetSourceOfLockKeys(Controller_61850_Specification_Settings spec)
        {
            // Bit 32 is tested before bit 8, so when both are set the discrete-input module is
            // reported; with neither set, the MU block keys are the source.
            if (spec.status.CheckBits(32u))
                return "Модуль дискр. входов";
            else if (spec.status.CheckBits(8u))
                return "Модуль БКД485";
            else
                return "Ключи блоков МУ";
        }

        /// <summary>
        /// GetCmdDirectionKeys - определение источника ключей направлений команд
        /// </summary>
        /// <param name="spec"></param>
        /// <returns></returns>
        private static string GetCmdDirectionKeys(Controller_61850_Specification_Settings spec)
        {
            // Same priority scheme as the lock keys, using bits 512 then 256.
            if (spec.status.CheckBits(512u))
                return "Модуль дискр. входов";
            else if (spec.status.CheckBits(256u))
                return "Модуль БКД485";
            else
                return "Ключи блоков МУ";
        }

        /// <summary>
        /// GetSourceOfMMKeys - определение источника ключей МУ
        /// </summary>
        /// <param name="spec"></param>
        /// <returns></returns>
        private static string GetSourceOfMMKeys(Controller_61850_Specification_Settings spec)
        {
            // Same priority scheme, using bits 128 then 64.
            if (spec.status.CheckBits(128u))
                return "Модуль дискр. входов";
            else if (spec.status.CheckBits(64u))
                return "Модуль БКД485";
            else
                return "Ключи блоков МУ";
        }

        /// <summary>
        /// GetActiveAlarmSignals - определение работающих аварийных сигналов
        /// </summary>
        /// <param name="common"></param>
        /// <returns></returns>
        private static string GetActiveAlarmSignals(Controller_61850_Server_Common_Settings common)
        {
            // Label positions 0, 1 and 2 correspond to flag bits 0, 1 and 2 through the floor(i /
            // 2) mapping below.
            var value = new List<string>()
                { "GOOSE подписки - Неисправность ",
                "GOOSE публикация - Неисправность",
                "GOOSE подписки - Предупреждение" };

            StringBuilder sb = new StringBuilder();

            // i runs through 1, 2 and 4 as bit masks, and floor(i / 2) maps them to indexes 0, 1
            // and 2. For flags[0] = 5 this yields label 0, a newline, then label 2.
            for (int i = 1; i <= 4; i *= 2)
            {
                if ((common.flags[0] & i) > 0)
                {
                    sb.Append(value[(int)Math.Floor(i / 2D)]);
                    if (i != 4)
                        sb.Append("\n");
                }
            }
            // When no alarm bit is set, "-" is returned instead of an empty cell.
            if (sb.Length > 0)
                return sb.ToString();
            else
                return "-";
        }

        /// <summary>
        /// GetPhyActiveChannels - определение какие физические интерфейсы работают в устройстве
        /// </summary>
        /// <param name="spec"></param>
        /// <returns></returns>
        private static string GetPhyActiveChannels(Controller_61850_Specification_Settings spec)
        {
            // Labels are matched to spec.phy entries by position, so the list order is the
            // physical interface order.
            List<string> value = new List<string>
            {
                "СФС1 (ВЧ)",
                "СФС2 (ВЧ)",
                "ЦКС1 (ЦК1)",
                "ЦКС1 (ЦК2)",
                "ЦКС2 (ЦК1)",
                "ЦКС2 (ЦК2)"
            };

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < spec.phy.Length; i++)
            {
                // Only the first six phy entries have labels; entries past them produce no text.
                if (i < value.Count)
                {
                    string delitel = " | \"LCCH";
                    string str = value[i];
                    int index = str.IndexOf(delitel);
                    if (index > 0)
                        str = str.Remove(index);
                    // A channel is listed only when bit 2 (value 4) of its parameters is set. For
                    // example phy[1] with parameters 4 and model_num 3 gives "СФС2 (ВЧ) |
                    // \"LCCH3\"".
                    if ((spec.phy[i].parameters & 4) > 0)
                    {
                        str = str + delitel + spec.phy[i].model_num.ToString() + "\"";
                        sb.Append(str);
                        // The newline is decided by the phy array length, not by whether a later
                        // channel is active.
                        if (i < spec.phy.Length - 1)
                            sb.Append("\n");
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// IEC101ToTable - создание таблицы для настроек интерфейса IEC60870-5-10.
        /// </summary>
        /// <param name="block">Блок АСУ</param>
        /// <param name="name">Имя таблицы</param>
        /// <returns>Таблица pdf с настройками интерфейса IEC60870-5-10</returns>
        public static PdfPTable IEC101ToTable(Device_t.DeviceBlock_info block, string name)
        {

            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(name, list, Map.Iec101);

            // Rows run in this order: link address size, link address, then ASDU, IOA and COT
            // field sizes.
            list.Add(block.settings.slave60870_101.Ll_link_address_size.ToString());
            list.Add(block.settings.slave60870_101.Link_address.ToString());

            list.Add(block.settings.slave60870_101.Al_ASDU_size.ToString());
            list.Add(block.settings.slave60870_101.Al_IOA_size.ToString());
            list.Add(block.settings.slave60870_101.Al_COT_size.ToString());

            // The serial line settings come from the rs485 block: speed, parity text, then stop
            // bits.
            list.Add(block.settings.rs485.speed.ToString());
            // Parity codes 0, 1 and 2 map to None, Even and Odd.
            switch (block.settings.rs485.parity)
            {
                case 0:
                    list.Add("None");
                    break;
                case 1:
                    list.Add("Even");
                    break;
                case 2:
                    list.Add("Odd");
                    break;
            }
            list.Add(block.settings.rs485.stopbit.ToString());

            // The interrogation and sending masks are both decoded by GetIec60870Signals into one
            // line per enabled signal group.
            list.Add(GetIec60870Signals(block.settings.slave60870_101.DataForInterrogation));
            list.Add(GetIec60870Signals(block.settings.slave60870_101.DataForSending));

            return CreateTable(tableInfo);
        }

        /// <summary>
        /// GetIEC60870Signals - формирование списка сигналов протокола IEC60870-5
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string GetIec60870Signals(UInt16 data)
        {
            // Each key is a bit position in the 16-bit mask. Bit 5 and bits 13–15 have no entry
            // and never appear in the output.
            var value = new Dictionary<int, string>
            {
                { 0, "Общие сигналы" },
                { 1, "Общие ключи (\"Вывод ПРМ\")" },
                { 2, "Состояние выходов" },
                { 3, "Состояние входов" },
                { 4, "Ключи принимаемых команд" },
                { 6, "Принятые команды" },
                { 7, "Переданные команды" },
                { 8, "Ключи МУ" },
                { 9, "Состояние входов МУ" },
                { 10, "Состояние выходов МИР" },
                { 11, "Светодиоды команд ПРМ" },
                { 12, "Светодиоды команд ПРД" }
            };

            StringBuilder sb = new StringBuilder();

            // проходим по всем элементам словаря показывая сигналы, которые включены
            foreach (var signal in value)
            {
                // For example data = 261 (bits 0, 2 and 8) yields three lines: general signals,
                // output states and MU keys. A mask of 0 yields an empty string.
                if ((data & (1 << signal.Key)) > 0)
                {
                    // A newline is placed before every entry except the first, so the result never
                    // ends with one.
                    if (sb.Length > 0)
                        sb.Append("\n");
                    sb.Append(signal.Value);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// IEC104ToTable - создание таблицы с настройками протокола IEC60870-5-104
        /// </summary>
        /// <param name="block">Блок АСУ</param>
        /// <param name="header">Название устройства</param>
        /// <returns>Таблица pdf с настройками протокола IEC60870-5-104</returns>
        public static PdfPTable IEC104ToTable(Device_t.DeviceBlock_info block, string header)
        {

            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(header, list, Map.Iec104);
            // Rows are K, W, the timers T0–T3 and the COT size, followed by the two signal lists.
            list.Add(block.settings.slave60870_104.K.ToString());
            list.Add(block.settings.slave60870_104.W.ToString());
            list.Add(block.settings.slave60870_104.T0.ToString());
            list.Add(block.settings.slave60870_104.T1.ToString());
            list.Add(block.settings.slave60870_104.T2.ToString());
            list.Add(block.settings.slave60870_104.T3.ToString());
            list.Add(block.settings.slave60870_104.Al_COT_size.ToString());

            list.Add(GetIec60870Signals(block.settings.slave60870_104.DataForInterrogation));
            list.Add(GetIec60870Signals(block.settings.slave60870_104.DataForSending));

            return CreateTable(tableInfo);
        }

        /// <summary>
        /// RCBToTable - создание таблицы с настройками для отчетов
        /// </summary>
        /// <param name="settings">Настройки отчета</param>
        /// <param name="index">Номер отчета</param>
        /// <returns>Таблица pdf с настройками отчета</returns>
        public static PdfPTable RCBToTable(Device_t.t_one_rcb_settings settings, int index)
        {
            // Device name and data-set name are resolved through the Device_t singleton from the
            // report settings and index.
            var device = Device_t.Instance;
            var deviceName = device.RCB_getDeviceName(settings, index);
            // index is zero-based, so index 0 is titled "Report 1"; trailing NUL characters are
            // trimmed from the report name in the title.
            var header = "Report " + (index + 1) + " - " + deviceName + ": " + (new string(settings.rcbName)).TrimEnd('\0');
            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(header, list, Map.Reports);

            list.Add(deviceName);
            list.Add(new string(settings.rcbName));
            list.Add(new string(settings.rptID));
            list.Add(device.RCB_getDataSetName(settings, index));
            list.Add(settings.confRev.ToString());
            list.Add(settings.bufTm.ToString());
            list.Add(settings.intgPd.ToString());
            // trgOpt is shown in binary, left-padded to six digits, so 5 becomes "000101".
            list.Add(Convert.ToString(settings.trgOpt, 2).PadLeft(6, '0'));
            // optFlds is padded to nine binary digits and a "0" is appended, so 3 becomes
            // "0000000110".
            list.Add(Convert.ToString(settings.optFlds, 2).PadLeft(9, '0') + "0");
            // Bit 0 of startConditions selects a buffered or an unbuffered report.
            list.Add((settings.startConditions & 1) > 0 ? "BUFFERED" : "UNBUFFERED");

            return CreateTable(tableInfo);
        }

        /// <summary>
        /// TimeSyncProtToTable - создание таблицы с настройками протоколов синхронизации времени
        /// </summary>
        /// <param name="block">Блок АСУ</param>
        /// <param name="name">Имя таблицы</param>
        /// <returns>Таблица pdf с настройками протоколов ПТО</returns>
        public static PdfPTable TimeSyncProtToTable(Device_t.DeviceBlock_info block, string name)
        {
            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(name, list, Map.TimeSyncProt);

            // The three protocol rows read functions_config bits 64, 256 and 2048.
            list.Add((block.settings.config.functions_config & 64u) > 0 ? "ВКЛ" : "ВЫКЛ");
            list.Add((block.settings.config.functions_config & 256u) > 0 ? "ВКЛ" : "ВЫКЛ");
            list.Add((block.settings.config.functions_config & 2048u) > 0 ? "ВКЛ" : "ВЫКЛ");

            return CreateTable(tableInfo);
        }

        /// <summary>
        /// NmeaToTable - создание таблицы с настройками NMEA
        /// </summary>
        /// <param name="block">Блок АСУ</param>
        /// <param name="name">Имя таблицы</param>
        /// <returns>Таблица pdf с настройками NMEA</returns>
        public static PdfPTable NmeaToTable(Device_t.DeviceBlock_info block, string name)
        {
            var list = new List<string>();
            TableInfo tableInfo = new TableInfo(name, list, Map.Nmea);

            // The NMEA timezone always gets a "UTC+" prefix, so 3 is shown as "UTC+3".
            list.Add("UTC+" + block.settings.nmea.Timezone);
            list.Add(block.settings.rs232.speed.ToString());
            // 0 maps to NONE and 1 to EVEN; every other parity value is shown as ODD.
            list.Add(block.settings.rs232.parity == 0 ? "NONE" :
                     block.settings.rs232.parity == 1 ? "EVEN" :
                     "ODD");
            list.Add(block.settings.rs232.stopbit.ToString());

            return CreateTable(tableInfo);
        }

        /// <summary>
        /// NtpToTable - создание таблицы с настройками SNTP
        /// </summary>
        /// <param name="block">Блок АСУ</param>
        /// <param name="name">Имя таблицы</param>
        /// <returns>Таблица pdf с настройками SNTP</returns>
        public static PdfPTable NtpToTable(Device_t.DeviceBlock_info block, string name)
        {
            // The table is built only when bit 64 or bit 2048 of functions_config is set; these
            // are the first and third flags shown by TimeSyncProtToTable.
            if ((block.settings.config.functions_config & 64u) > 0 ||
                (block.settings.config.functions_config & 2048u) > 0)
            {
                var list = new List<string>();
                TableInfo tableInfo = new TableInfo(name, list, Map.Ntp);

                StringBuilder ipAddr1 = new StringBuilder();
                StringBuilder ipAddr2 = new StringBuilder();

                // The two server addresses are formatted as dotted quads in the same way as in
                // NetworkToTable.
                for (int i = 0; i < 4; i++)
                {
                    string point = i < 3 ? "." : string.Empty;
                    ipAddr1.Append(block.settings.ntp.IP_addr1[i] + point);
                    ipAddr2.Append(block.settings.ntp.IP_addr2[i] + point);
                }
                list.Add(ipAddr1.ToString());
                list.Add(ipAddr2.ToString());

                list.Add(block.settings.ntp.UpdtIntervalSec.ToString());
                list.Add("UTC+" + block.settings.ntp.Timezone);

                return CreateTable(tableInfo);
            }

            // Callers get null when neither flag is set, so they must check before adding the
            // table to a document.
            return null;
        }

        /// <summary>
        /// DataSetsToTable - создание таблицы с содержимым набора данных
        /// </summary>
        /// <param name="settings">Набор данных</param>
        /// <returns>Таблица pdf с содержимым набора данных</returns>
        public static PdfPTable DataSetsToTable(Device_t.t_one_DS_settings settings)
        {
            var value = new List<string>();

            // Enum.GetName returns null for an ld_num not defined in LogicalDeviceTypes, which
            // leaves "[] " in front of the name.
            var header = "[" + Enum.GetName(typeof(Controller_61850_Constants.LogicalDeviceTypes), settings.ld_num) + "] "
                       // можно было сделать string(settings.name), но так пытаемся избежать всяких нулевых символов 
                       + (Encoding.ASCII.GetString(settings.name)).TrimEnd('\0');

            TableInfo tableInfo = new TableInfo(header, value, Map.None);

            // Maps 1-based row numbers to element names for the Наименование column.
            Dictionary<int, string> name = new Dictionary<int, string>();

            for (int i = 0; i < settings.element_list.Length; i++)
            {
                string[] allname = Device_t.DataSet_Settings.GetFullName(Device_t.Instance.Settings_61850,
                    settings.element_list[i]);
                // Elements whose name or description is empty are skipped. The key value.Count + 1
                // is taken before the Add, so numbering stays contiguous with no gaps.
                if (!string.IsNullOrEmpty(allname[0]) && !string.IsNullOrEmpty(allname[1]))
                {
                    name.Add(value.Count + 1, allname[0]);
                    value.Add(allname[1]);
                }
            }
            tableInfo.IndexToName = name;
            return CreateDataSetsTable(tableInfo);
        }

        /// <summary>
        /// Returns exactly 32 characters with bit 0 first, which is the reverse of usual binary
        /// notation: 5 gives "101" followed by 29 zeros.
        /// </summary>
        public static string UintToBits(UInt32 _uint)
        {
            string value = "";
            int[] bits = new int[32];

            for (int i = 0; i < bits.Length; i++)
            {
                int tmp = 0;
                // The cast to int leaves the bit pattern unchanged, and masking with 1 after each
                // shift keeps bit 31 correct even when the int is negative.
                tmp = ((int)_uint >> i) & 1;
                bits[i] = tmp;
                value += bits[i];
            }
            return value;
        }



        #endregion

        #region Private methods

        #region Utils
        /// <summary>
        /// GetActiveKeys - полкучение активных ключей из байта
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        private static string GetActiveKeysString(byte keys)
        {
            // Expands the byte into eight 0/1 flags so the range builder can work on it.
            byte[] keysArray = new byte[8];

            for (int i = 0; i < 8; i++)
            {
                // Bit position i is stored at index i, so it is shown as key number i + 1.
                if (keys.CheckBitByNum(i))
                {
                    keysArray[i] = 1;
                }
            }
            return GetActiveKeysString(keysArray);
        }
        /// <summary>
        /// GetActiveKeys - полкучение активных ключей из массива байт
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        private static string GetActiveKeysString(byte[] keys)
        {
            // first and last hold the 1-based bounds of the current run of 1s; -1 means no run is
            // open.
            int first = -1;
            int last = -1;

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i] == 1 && first == -1)
                {
                    first = i + 1;
                    last = i + 1;
                }
                else if (keys[i] == 1 && first > 0)
                {
                    last += 1;
                }
                // A run is written out when a non-1 value ends it or the array ends.
                // [1,1,1,0,1,0,0,1] gives "1-3; 5; 8; ", each range followed by "; ".
                if ((last > 0) && (first > 0))
                {
                    if ((keys[i] != 1) || (i == (keys.Length - 1)))
                    {
                        if (last != first)
                        {
                            sb.Append(first);
                            sb.Append("-");
                            sb.Append(last);
                            sb.Append("; ");
                        }
                        else
                        {
                            sb.Append(first);
                            sb.Append("; ");
                        }
                        first = -1;
                        last = -1;
                    }
                }
            }
            var str = sb.ToString();

            // When no element equals 1, the placeholder text is returned instead of an empty
            // string.
            if (string.IsNullOrWhiteSpace(str))
                str = "Нет введенных ключей";

            return str;
        }

        /// <summary>
        /// GetActiveKeys - полкучение активных ключей из массива беззнаковых целых(четырех-байт)
        /// для ключей МУ
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        private static string GetActiveKeysString(uint[] keys)
        {
            // Same run-length logic as the byte[] overload; only elements exactly equal to 1 count
            // as active.
            int first = -1;
            int last = -1;

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i] == 1 && first == -1)
                {
                    first = i + 1;
                    last = i + 1;
                }
                else if (keys[i] == 1 && first > 0)
                {
                    last += 1;
                }
                if ((last > 0) && (first > 0))
                {
                    if ((keys[i] != 1) || (i == (keys.Length - 1)))
                    {
                        if (last != first)
                        {
                            sb.Append(first);
                            sb.Append("-");
                            sb.Append(last);
                            sb.Append("; ");
                        }
                        else
                        {
                            sb.Append(first);
                            sb.Append("; ");
                        }
                        first = -1;
                        last = -1;
                    }
                }
            }
            var str = sb.ToString();

            if (string.IsNullOrWhiteSpace(str))
                str = "Нет введенных ключей";

            return str;
        }

        /// <summary>
        /// CreateTable - создание pdf таблицы с двумя столбцами
        /// по форме: Параметр - Значение
        /// </summary>
        /// <param name="t">Информация для создания таблицы</param>
        /// <returns>Созданыая таблица</returns>
        private static PdfPTable CreateTable(TableInfo t)
        {
            // Builds the two-column layout: a borderless title row across both columns, a gray
            // header row, then one label/value row per entry.
            PdfPTable table = new PdfPTable(2);

            PdfPCell cell;
            // HorizontalAlignment 1 centers the text in iTextSharp.
            cell = new PdfPCell(new Phrase(t.Name, boldFont)) { PaddingBottom = 5, PaddingTop = 10, Colspan = 2, HorizontalAlignment = 1, Border = 0 };
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(new Phrase("Параметр", font)));
            cell.BackgroundColor = iTextSharp.text.BaseColor.LightGray;
            cell.HorizontalAlignment = 1;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(new Phrase("Значение", font)));
            cell.BackgroundColor = iTextSharp.text.BaseColor.LightGray;
            cell.HorizontalAlignment = 1;
            table.AddCell(cell);
            for (int i = 0; i < t.Values.Count; i++)
            {
                // The label for value i is looked up under key i + 1 in IndexToName. If
                // IndexToName is null, the null-conditional access leaves the label cell empty.
                cell = new PdfPCell(new Phrase(t.IndexToName?[i + 1], font)) { PaddingBottom = 5 };
                table.AddCell(cell);

                cell = new PdfPCell(new Phrase(t.Values[i], font)) { PaddingBottom = 5 };
                table.AddCell(new Phrase(t.Values[i], font));
            }

            return table;
        }

        /// <summary>
        /// CreateComtradeChannelsTable - создание pdf таблицы с несколькими ячейками
        /// </summary>
        /// <param name="t">Информация для создания таблицы</param>
        /// <returns>Созданыая таблица</returns>
        private static PdfPTable CreateComtradeChannelsTable(TableInfo t)
        {
            // Sixteen columns let each 32-character mask fill exactly two rows, with channel 1 in
            // the top-left cell.
            PdfPTable table = new PdfPTable(16);
            PdfPCell cell;

            cell = new PdfPCell(new Phrase(t.Name, boldFont)) { PaddingBottom = 5, PaddingTop = 10, Colspan = 16, HorizontalAlignment = 1, Border = 0 };
            table.AddCell(cell);

            int counter = 1;
            for (int i = 0; i < t.Values.Count; i++)
            {
                // Even entries are edge words and become full-width caption rows. counter starts
                // at 1 and advances only on them, so the seven groups use labels 1–7.
                if (i % 2 == 0)
                {
                    cell = new PdfPCell(new Phrase(Map.ComtradeChannels[counter] + ": " + t.Values[i], font)) { PaddingBottom = 5, PaddingTop = 10, Colspan = 16, HorizontalAlignment = 1, Border = 0 };
                    counter++;
                    table.AddCell(cell);
                }
                else
                {
                    // Odd entries are bit strings from UintToBits, and each character gets its own
                    // cell.
                    foreach (var item in t.Values[i].ToCharArray())
                    {
                        table.AddCell(new Phrase(item.ToString()));
                    }
                }
            }

            return table;

        }

        private static PdfPTable CreateDataSetsTable(TableInfo t)
        {
            PdfPTable table = new PdfPTable(3);
            // Relative widths make the number column narrow and split the rest evenly between name
            // and description.
            table.SetWidths(new float[] { 40, 100, 100 });

            PdfPCell cell;

            cell = new PdfPCell(new Phrase(t.Name, boldFont)) { PaddingBottom = 5, PaddingTop = 10, Colspan = 3, HorizontalAlignment = 1, Border = 0 };
            table.AddCell(cell);

            cell = new PdfPCell(new Phrase(new Phrase("Номер", font)));
            cell.BackgroundColor = iTextSharp.text.BaseColor.LightGray;
            cell.HorizontalAlignment = 1;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(new Phrase("Наименование", font)));
            cell.BackgroundColor = iTextSharp.text.BaseColor.LightGray;
            cell.HorizontalAlignment = 1;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(new Phrase("Описание", font)));
            cell.BackgroundColor = iTextSharp.text.BaseColor.LightGray;
            cell.HorizontalAlignment = 1;
            table.AddCell(cell);
            for (int i = 0; i < t.Values.Count; i++)
            {
                // The row number i + 1 is also the key used to fetch the element name, matching
                // the numbering built in DataSetsToTable.
                cell = new PdfPCell(new Phrase((i + 1).ToString(), font)) { PaddingBottom = 5, HorizontalAlignment = 1 };
                table.AddCell(cell);
                cell = new PdfPCell(new Phrase(t.IndexToName?[i + 1], font)) { PaddingBottom = 5 };
                table.AddCell(cell);
                cell = new PdfPCell(new Phrase(t.Values[i], font)) { PaddingBottom = 5 };
                table.AddCell(new Phrase(t.Values[i], font));
            }
            return table;
        }

        private static void SetChannels(Controller_61850_Comtrade_Settings _setting, List<string> result)
        {
            // The order of these seven calls fixes both the pairing with the channel labels and
            // the order of the rows in the table.
            Comtrade_v2SettingsListCreation(_setting.ch_virt_in_1_32, result);
            Comtrade_v2SettingsListCreation(_setting.ch_virt_out_1_32, result);
            Comtrade_v2SettingsListCreation(_setting.ch_phy_in_1_32, result);
            Comtrade_v2SettingsListCreation(_setting.ch_phy_out_1_32, result);
            Comtrade_v2SettingsListCreation(_setting.ch_rx_cmd_1_32, result);
            Comtrade_v2SettingsListCreation(_setting.ch_tx_cmd_1_32, result);
            Comtrade_v2SettingsListCreation(_setting.ch_signals, result);
        }

        private static void Comtrade_v2SettingsListCreation(Device_t.t_comtrade_osc_channels_v2_settings _setting, List<string> result)
        {
            // Edge 0 is shown as "спад"; any other value is shown as "фронт".
            if (_setting.Edge == 0)
            {
                result.Add("спад");
            }
            else
            {
                result.Add("фронт");
            }

            // The mask is written with channel 1 as the first character, because UintToBits puts
            // bit 0 first.
            result.Add(UintToBits(_setting.ChannelsMask));
        }

        #endregion
        #endregion

    }
}
