namespace SimpleHID
{
    public class HIDDevice
    {
    }

    public class HIDInfoSet
    {
    }
}
