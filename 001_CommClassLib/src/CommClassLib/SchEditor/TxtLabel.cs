/*
 * Places and draws a text string in black relative to an anchor point, measuring it with
 * Graphics.MeasureString first. The H variants center the text horizontally just above the point;
 * the V variants start it at the point and center it vertically.
 */
using System.Drawing;

namespace CommClassLib.SchEditor
{
    public class TxtLabel
    {
        string TxtString;
        Font TxtFont;

        public TxtLabel(string txt,Font font)
        {
            TxtString = txt;
            TxtFont = font;
        }

        public Point GetLocFromHCentralPoint(Graphics g,Point CentralPoint)
        {
            SizeF msrstr = g.MeasureString(TxtString, TxtFont);
            // Example: text measuring 40x12 anchored at (100, 50) starts at (80, 38), so its
            // bottom edge sits on the point.
            Point p = new Point(CentralPoint.X - (int)(msrstr.Width / 2), CentralPoint.Y -(int)msrstr.Height);
            return p;
        }

        public Point GetLocFromVCentralPoint(Graphics g, Point LeftCPoint)
        {
            SizeF msrstr = g.MeasureString(TxtString, TxtFont);
            Point p = new Point(LeftCPoint.X, LeftCPoint.Y - (int)msrstr.Height / 2);
            return p;
        }

        public void DrawFromHCentralPoint(Graphics g, Point CentralPoint)
        {
            g.DrawString(TxtString, TxtFont, Brushes.Black, GetLocFromHCentralPoint(g, CentralPoint));
        }

        public void DrawFromVCentralPoint(Graphics g, Point LeftPoint)
        {
            g.DrawString(TxtString, TxtFont, Brushes.Black, GetLocFromVCentralPoint(g, LeftPoint));
        }
    }
}
