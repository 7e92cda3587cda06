/*
 * Column captions for the GOOSE PDF tables, keyed from 1 so that caption k labels the k-th value
 * or column: Header feeds the two-column header table, GooseData the eight-column data table, and
 * None stands for no map.
 */
using System.Collections.Generic;

namespace IEC61850App.Utils.Pdf.PdfGooseExport
{
    static class Map
    {
        public static Dictionary<int, string> None = null;

        public static Dictionary<int, string> Header = new Dictionary<int, string>
        {
            {1, "APPID"},
            {2, "ConfRev"},
            {3, "GOID"},
            {4, "DatSet"},
            {5, "GoCBRef"},
            {6, "DstMac"},
            {7, "Сигнализация"}
        };

        public static Dictionary<int, string> GooseData = new Dictionary<int, string>
        {
            {1, "Сообщение"},
            {2, "GOID"},
            {3, "GoCBRef"},
            {4, "APPID"},
            {5, "ConfRev"},
            {6, "Значение"},
            {7, "Качество"},
            {8, "Номер ПА"}
        };
    }
}
