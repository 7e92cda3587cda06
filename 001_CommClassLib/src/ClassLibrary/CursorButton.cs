using System.Windows.Forms;

namespace ClassLibrary
{
    public class CursorButton : Button
    {
    }
}
