using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    public class LbTx : UserControl
    {
        public enum location_type
        {
            Vertical
        }
    }

    public class RoundButton : Button
    {
    }
}
