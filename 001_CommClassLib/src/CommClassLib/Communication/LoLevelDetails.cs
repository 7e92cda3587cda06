/*
 * Describes the physical link behind a transport. i_comm_transport.GetDetails returns one of
 * these, and each subclass's ToString gives IP:port for Ethernet or a fixed label for either USB
 * kind.
 */
namespace CommClassLib.Communication
{
    public class LoLevelDetails
    {
        
    }

    public class Eth_Details : LoLevelDetails
    {
        public string IP;
        public int Port;
        public override string ToString()
        {
            // An unset IP prints as NULL rather than a bare :port.
            if (IP != null)
            {
                return IP + ":" + Port.ToString();
            }
            else
            {
                return "NULL";
            }

        }
    }
    public class USB_HID_Details : LoLevelDetails
    {
        public override string ToString()
        {
            return "USB-HID устройство";
        }
    }
    public class USB_CDC_Details : LoLevelDetails
    {
        public override string ToString()
        {
            return "USB-CDC устройство";
        }
    }
}
