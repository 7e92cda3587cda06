/*
 * Opens a HID device through HidSharp, exchanges raw reports with it, and lists the HID devices
 * present. HIDManager.GetInfoSets supplies the DevicePath values that HIDDevice.Init takes. Init
 * must run before ReadRawData or WriteRawOutputReport, because both use the stream that Init
 * opens.
 */
using System.Collections.Generic;
using System.Linq;

namespace SimpleHID
{
    /// <summary>
    /// Устройство HID (обертка над HidSharp)
    /// </summary>
    public class HIDDevice
    {
        HidSharp.HidStream stream;

        public void Init(string devicePath)
        {
            // First throws InvalidOperationException when no local HID device has this path.
            HidSharp.HidDevice dev = HidSharp.DeviceList.Local.GetHidDevices().First(d => d.DevicePath == devicePath);
            stream = dev.Open();
            // With an infinite timeout, ReadRawData blocks until a report arrives.
            stream.ReadTimeout = System.Threading.Timeout.Infinite;
        }

        /// <summary>
        /// Входной отчет: байт номера отчета и данные
        /// </summary>
        public byte[] ReadRawData()
        {
            return stream.Read();
        }

        public void WriteRawOutputReport(byte[] data)
        {
            stream.Write(data);
        }
    }

    public class HIDInfoSet
    {
        public string ProductString { get; private set; }
        public string VendorString { get; private set; }
        public string DevicePath { get; private set; }
        public ushort VendorID { get; private set; }
        public ushort ProductID { get; private set; }
        public ushort VersionNumber { get; private set; }

        public HIDInfoSet(string productString, string vendorString, string devicePath, ushort vendorID, ushort productID, ushort versionNumber)
        {
            ProductString = productString;
            VendorString = vendorString;
            DevicePath = devicePath;
            VendorID = vendorID;
            ProductID = productID;
            VersionNumber = versionNumber;
        }
    }

    public static class HIDManager
    {
        public static List<HIDInfoSet> GetInfoSets()
        {
            List<HIDInfoSet> list = new List<HIDInfoSet>();
            foreach (HidSharp.HidDevice d in HidSharp.DeviceList.Local.GetHidDevices())
            {
                string product = "", vendor = "";
                // Name queries can throw for some devices; the device is still listed, with an
                // empty string for any name that was not read.
                try { product = d.GetProductName(); vendor = d.GetManufacturer(); } catch (System.Exception) { }
                // The vendor ID, the product ID and the BCD release number are each cast to
                // ushort.
                list.Add(new HIDInfoSet(product, vendor, d.DevicePath, (ushort)d.VendorID, (ushort)d.ProductID, (ushort)d.ReleaseNumberBcd));
            }
            return list;
        }
    }
}
