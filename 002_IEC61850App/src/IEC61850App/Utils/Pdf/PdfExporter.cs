using CommClassLib.Device;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Collections.Generic;
using System.IO;

namespace IEC61850App.Utils.Pdf
{
    /// <summary>
    /// Основа экспорта в PDF: устройство и шрифты
    /// </summary>
    public class PdfExporter
    {
        /// <summary>
        /// Шрифт с кириллицей: Arial в Windows, иначе DejaVu
        /// </summary>
        public static readonly string FontPath = File.Exists(@"C:\Windows\Fonts\arial.ttf") ? @"C:\Windows\Fonts\arial.ttf" : "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        protected Device_t device = Device_t.Instance;
        protected BaseFont baseFont;
        protected Font headerFont;

        public PdfExporter()
        {
            baseFont = BaseFont.CreateFont(FontPath, BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
            headerFont = new Font(baseFont, 14, Font.BOLD);
        }
    }

    /// <summary>
    /// Данные одной таблицы: заголовок, значения и имена строк (номер строки с 1 -> имя)
    /// </summary>
    public class TableInfo
    {
        public string Name;
        public List<string> Values;
        public Dictionary<int, string> IndexToName;

        public TableInfo(string name, List<string> values, Dictionary<int, string> map)
        {
            Name = name;
            Values = values;
            IndexToName = map;
        }
    }
}
