/*
 * Joins a from vertex to a to vertex, carrying a float value and a fill brush.
 */
using System.Linq;

using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.Graph
{
    public class Pair
    {
        public Vertex from, to;
        public float value;
        public SolidBrush brush;
        public Pair(Vertex _from, Vertex _to, SolidBrush _brush)
        {
            from = _from;
            to = _to;
            brush = _brush;
        }

        /// <summary>
        /// Leaves from, to and brush null until assigned.
        /// </summary>
        public Pair()
        { 
            
        }
    }
}
