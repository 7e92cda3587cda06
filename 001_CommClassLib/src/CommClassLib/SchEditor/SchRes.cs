/*
 * Builds SVG images of schematic symbols as UTF-8 byte arrays. Each public property wraps a fixed
 * drawing body between a shared header and closing tag through Svg, so every symbol has the same
 * 120 by 80 canvas. Each drawing keeps its connection line at y = 40, the vertical middle, with
 * ends at x = 0 and x = 120, so symbols placed side by side join. Every get builds a new array, so
 * a caller can change the returned bytes without affecting later calls.
 */
using System.Text;

namespace CommClassLib.SchEditor
{
    /// <summary>
    /// SVG-символы схемы (ключ, порт команды, клемма, катушка и контакт реле), которые SVGKeeper пишет в файлы.
    /// Простые чертежи: линия связи проходит по средней линии символа.
    /// </summary>
    public static class SchRes
    {
        /// <summary>
        /// The viewBox matches width and height one to one, so the coordinates in the drawing
        /// bodies below are pixels of the 120 by 80 canvas.
        /// </summary>
        private const string SVG_HEAD = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
            "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"120\" height=\"80\" viewBox=\"0 0 120 80\">\n";
        private const string SVG_TAIL = "</svg>\n";

        // Ключ: разомкнутый контакт
        public static byte[] key
        {
            get
            {
                // Open contact: leads run from 0 to 40 and from 80 to 120, and the blade rises
                // from (40,40) to (80,20), leaving a gap above the right lead.
                return Svg("<line x1=\"0\" y1=\"40\" x2=\"40\" y2=\"40\" stroke=\"black\" stroke-width=\"3\"/>\n" +
                           "<line x1=\"40\" y1=\"40\" x2=\"80\" y2=\"20\" stroke=\"black\" stroke-width=\"3\"/>\n" +
                           "<line x1=\"80\" y1=\"40\" x2=\"120\" y2=\"40\" stroke=\"black\" stroke-width=\"3\"/>\n");
            }
        }

        // Порт команды: прямоугольник со стрелкой
        public static byte[] cmdport
        {
            get
            {
                // The rectangle spans x 10 to 80, so the output lead starts exactly at its right
                // edge; the triangle points right, toward that lead.
                return Svg("<rect x=\"10\" y=\"20\" width=\"70\" height=\"40\" fill=\"white\" stroke=\"black\" stroke-width=\"3\"/>\n" +
                           "<line x1=\"80\" y1=\"40\" x2=\"120\" y2=\"40\" stroke=\"black\" stroke-width=\"3\"/>\n" +
                           "<polygon points=\"25,30 25,50 60,40\" fill=\"black\"/>\n");
            }
        }

        // Клемма: кружок на линии
        public static byte[] clemma
        {
            get
            {
                // The leads stop at x 48 and 72, which are the circle's edges (60 − 12 and 60 +
                // 12), so no line crosses the white-filled circle.
                return Svg("<line x1=\"0\" y1=\"40\" x2=\"48\" y2=\"40\" stroke=\"black\" stroke-width=\"3\"/>\n" +
                           "<circle cx=\"60\" cy=\"40\" r=\"12\" fill=\"white\" stroke=\"black\" stroke-width=\"3\"/>\n" +
                           "<line x1=\"72\" y1=\"40\" x2=\"120\" y2=\"40\" stroke=\"black\" stroke-width=\"3\"/>\n");
            }
        }

        // Катушка реле: прямоугольник
        public static byte[] RelayCoil
        {
            get
            {
                // The leads meet the rectangle at x = 35 and x = 85 (35 + 50).
                return Svg("<line x1=\"0\" y1=\"40\" x2=\"35\" y2=\"40\" stroke=\"black\" stroke-width=\"3\"/>\n" +
                           "<rect x=\"35\" y=\"20\" width=\"50\" height=\"40\" fill=\"white\" stroke=\"black\" stroke-width=\"3\"/>\n" +
                           "<line x1=\"85\" y1=\"40\" x2=\"120\" y2=\"40\" stroke=\"black\" stroke-width=\"3\"/>\n");
            }
        }

        // Контакт реле: замыкающий контакт с упором
        public static byte[] relaycontact
        {
            get
            {
                // Like key, but with a short vertical stop at x = 80 from y 30 to 40, just below
                // the blade tip at (80,25).
                return Svg("<line x1=\"0\" y1=\"40\" x2=\"40\" y2=\"40\" stroke=\"black\" stroke-width=\"3\"/>\n" +
                           "<line x1=\"40\" y1=\"40\" x2=\"80\" y2=\"25\" stroke=\"black\" stroke-width=\"3\"/>\n" +
                           "<line x1=\"80\" y1=\"30\" x2=\"80\" y2=\"40\" stroke=\"black\" stroke-width=\"3\"/>\n" +
                           "<line x1=\"80\" y1=\"40\" x2=\"120\" y2=\"40\" stroke=\"black\" stroke-width=\"3\"/>\n");
            }
        }

        private static byte[] Svg(string body)
        {
            // The body must sit between the header and the closing tag for the document to be well
            // formed.
            return Encoding.UTF8.GetBytes(SVG_HEAD + body + SVG_TAIL);
        }
    }
}
