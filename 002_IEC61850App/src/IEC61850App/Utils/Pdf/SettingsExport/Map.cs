/*
 * Row captions for the settings PDF, one dictionary per settings section. Every map is keyed from
 * 1 with no gaps, so a caption's key is its position within its section. None is a null map for
 * sections that have no captions.
 */
using System.Collections.Generic;

namespace IEC61850App.Utils.Pdf.SettingsExport
{
    static class Map
    {
        public static Dictionary<int, string> None = null;

        /// <summary>
        /// Captions of the checkout section. Keys 2 and 4 share the same text, so only the position
        /// tells which count is meant.
        /// </summary>
        public static Dictionary<int, string> Checkout = new Dictionary<int, string>{
            {1, "Включить виртуальные входы"},
            {2, "Количество"},
            {3, "Включить виртуальные выходы"},
            {4, "Количество"},
            {5, "Останавливать Сервер61850 в случае ошибки"},
            {6, "Сохранять отладочные события"},
            {7, "Использовать МУ в качестве ключей ПРМ"},
            {8, "Количество МУ"},
            {9, "Количество МИР"},
            {10, "Активные каналы передачи команд"},
            {11, "Триггеры команд"},
            {12, "Модель блоков коммутатора"},
            {13, "Количетсов ключей команд"},
            {14, "Включить сигнализация сетевого модуля"},
            {15, "Активные сигналы сигнализации"},
        };

        public static Dictionary<int, string> KeysCheckout = new Dictionary<int, string>
        {
            {1, "Источник ключей блокировки команд"},
            {2, "Источник ключей МУ"},
            {3, "Настройка ключей направлений принимаемых команд"},
            {4, "Выбор команд направления"},
        };

        public static Dictionary<int, string> Network = new Dictionary<int, string>
        {
            {1, "MAC-адрес"},
            {2, "IP-адрес"},
            {3, "Шлюз"},
            {4, "Маска"},
        };

        /// <summary>
        /// The caption under key 3 is the same text as Ntp key 4 and Nmea key 1.
        /// </summary>
        public static Dictionary<int, string> Asu = new Dictionary<int, string>
        {
            {1, "Протокол связи с АСУ ТП"},
            {2, "Имя устройства"},
            {3, "Временная зона"},
            {4, "Отвязать Beh и q.validity"},
        };

        /// <summary>
        /// Unlike the other maps, these entries name time synchronisation protocols rather than
        /// field captions.
        /// </summary>
        public static Dictionary<int, string> TimeSyncProt = new Dictionary<int, string>
        {
            {1, "NTP(SNTP)"},
            {2, "NMEA+1PPS"},
            {3, "SNTP+1PPS"},
        };

        public static Dictionary<int, string> Ntp = new Dictionary<int, string>
        {
            {1, "NTP-адрес1"},
            {2, "NTP-адрес2"},
            {3, "Интервал(сек)"},
            {4, "Временная зона"},
        };

        /// <summary>
        /// Keys 2 to 4 carry the same serial-line texts as Iec101 keys 6 to 8.
        /// </summary>
        public static Dictionary<int, string> Nmea = new Dictionary<int, string>
        {
            {1, "Временная зона"},
            {2, "Скорость, бод"},
            {3, "Бит четности"},
            {4, "Стопбит"}
        };

        public static Dictionary<int, string> Keys = new Dictionary<int, string>
        {
            {1, "ПРМ (RSAC)"},
            {2, "ПРД (TSAC)"},
            {3, "ПРМ (RXRTPCNN)"},
            {4, "ПРД (TXRTPCNN)"},
            {5, "МУ (MMGGIONN.K)"},
            {6, "Ключи направления"}
        };

        public static Dictionary<int, string> Iec101 = new Dictionary<int, string>
        {
            {1, "Длина адреса станции"},
            {2, "Общий адрес станции"},
            {3, "Длина общего адреса ASDU"},
            {4, "Длина адреса объекта информации"},
            {5, "Длина прричины передачи"},
            {6, "Скорость, бод"},
            {7, "Бит четности"},
            {8, "Стопбит"},
            {9, "Сигналы для отправки при общем опросе"},
            {10, "Сигналы для отправки спорадически"},
        };

        /// <summary>
        /// k, w and t0 to t3 are the standard IEC 60870-5-104 parameter names, left as they are.
        /// </summary>
        public static Dictionary<int, string> Iec104 = new Dictionary<int, string>
        {
            {1, "k"},
            {2, "w"},
            {3, "t0"},
            {4, "t1"},
            {5, "t2"},
            {6, "t3"},
            {7, "Размер адреса причины передачи"},
            {8, "Сигналы для отправки при общем опросе"},
            {9, "Сигналы для отправки спорадически"},
        };

        /// <summary>
        /// Captions for a GOOSE control block; the VLAN entries name the IEEE 802.1Q priority, CFI
        /// and VLAN ID fields.
        /// </summary>
        public static Dictionary<int, string> GCB = new Dictionary<int, string>
        {
            {1, "confRev"},
            {2, "DstMac"},
            {3, "AppID"},
            {4, "GoID"},
            {5, "Включить в модель IED"},
            {6, "Вкл. на старте"},
            {7, "Использовать VLAN"},
            {8, "VLAN:PCP"},
            {9, "VLAN:CFI"},
            {10, "VLAN:VID"},
            {11, "DataSet"},
        };

        public static Dictionary<int, string> Comtrade = new Dictionary<int, string>
        {
            {1, "ПС"},
            {2, "ID устройства"},
            {3, "Панель"},
            {4, "Компания"}
        };

        /// <summary>
        /// Captions for a report control block; most are IEC 61850 attribute names such as bufTm,
        /// intgPd, trgOps and OptFlds, and the last caption is in Russian.
        /// </summary>
        public static Dictionary<int, string> Reports = new Dictionary<int, string>
        {
            {1, "LDevice"},
            {2, "rcbName"},
            {3, "rptID"},
            {4, "DataSet"},
            {5, "confRev"},
            {6, "bufTm"},
            {7, "intgPd"},
            {8, "trgOps"},
            {9, "OptFlds"},
            {10, "Тип отчета"}
        };

        /// <summary>
        /// Seven channel categories for the COMTRADE channel section, in this fixed order.
        /// </summary>
        public static Dictionary<int, string> ComtradeChannels = new Dictionary<int, string>
        {
            {1, "Виртуальные входы"},
            {2, "Виртуальные выходы"},
            {3, "Физические входы"},
            {4, "Физические выходы"},
            {5, "Прием из канала"},
            {6, "Передача в канал"},
            {7, "Системные сигналы"}
        };

        /// <summary>
        /// Holds the same texts as Keys 3 to 6, renumbered from 1.
        /// </summary>
        public static Dictionary<int, string> KeysCategory = new Dictionary<int, string>
        {
            {1, "ПРМ (RXRTPCNN)"},
            {2, "ПРД (TXRTPCNN)"},
            {3, "МУ (MMGGIONN.K)"},
            {4, "Ключи направления"}
        };
    }
}
