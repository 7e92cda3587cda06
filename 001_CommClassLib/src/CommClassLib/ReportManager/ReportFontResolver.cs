using System;
using System.IO;
using PdfSharp.Fonts;

namespace CommClassLib.ReportManager
{
    /// <summary>
    /// Шрифты для PDF-отчетов: PDFsharp (сборка Core) сам шрифты машины не находит,
    /// поэтому любое семейство (Verdana и др.) берется из шрифтов DejaVu Sans машины,
    /// а где их нет - из Arial каталога шрифтов Windows.
    /// </summary>
    public class ReportFontResolver : IFontResolver
    {
        private const string DEJAVU_DIR = "/usr/share/fonts/truetype/dejavu";

        /// <summary>
        /// Установить резолвер один раз на все приложение.
        /// </summary>
        public static void Apply()
        {
            // Only the first call installs a resolver. A resolver that was set earlier is left in
            // place.
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new ReportFontResolver();
        }

        /// <summary>
        /// The family name is ignored. Every family maps to one of four face names, and these must
        /// match the cases in GetFont.
        /// </summary>
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string face = isBold ? (isItalic ? "BoldItalic" : "Bold") : (isItalic ? "Italic" : "Regular");
            return new FontResolverInfo(face);
        }

        /// <summary>
        /// Unknown face names fall through to the regular face. If neither the DejaVu file nor the
        /// Arial file exists, File.ReadAllBytes throws.
        /// </summary>
        public byte[] GetFont(string faceName)
        {
            string dejavu, arial;
            switch (faceName)
            {
                case "Bold": dejavu = "DejaVuSans-Bold.ttf"; arial = "arialbd.ttf"; break;
                case "Italic": dejavu = "DejaVuSans-Oblique.ttf"; arial = "ariali.ttf"; break;
                case "BoldItalic": dejavu = "DejaVuSans-BoldOblique.ttf"; arial = "arialbi.ttf"; break;
                default: dejavu = "DejaVuSans.ttf"; arial = "arial.ttf"; break;
            }
            string path = Path.Combine(DEJAVU_DIR, dejavu);
            if (!File.Exists(path))
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), arial);
            return File.ReadAllBytes(path);
        }
    }
}
