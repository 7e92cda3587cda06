/*
 * Checks the device model that the program works on. It covers the singleton Device_t and its
 * default addresses, a settings struct marshalled to bytes and back with its trailing CRC, report
 * settings saved to XML and loaded again, and a v2 network specification chosen from its header.
 * It also covers event descriptions by number and struct comparison that skips fields marked to be
 * ignored.
 */
using System;
using System.Runtime.InteropServices;
using CommClassLib.Device;
using CommClassLib.Reflection;
using CommClassLib.Utils;
using Xunit;

namespace IEC61850App.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void InstanceIsOneDeviceWithItsDefaults()
        {
            Device_t dev = Device_t.Instance;

            // Every access returns the same object, so state set here is seen by the other tests.
            Assert.Same(dev, Device_t.Instance);
            Assert.Equal(0x0F, dev.MstrDevID.DevAddr);
            Assert.Equal(0x0F, dev.CommonDevInfo.DevCnnctd2PCAddr);
            Assert.False(dev.CommonDevInfo.isDevCnnctd2PCInBootMode);
            Assert.NotNull(dev.LostDevices);
            Assert.NotNull(dev.FirmwareInProcess);
            Assert.Contains(dev.GetEventTypeGroupsDescriptions(), g => g.EvType == t_event_group_type.t_event_group_type_test && g.Events.Count > 0);
        }

        [Fact]
        public void SettingsStructRoundTripsThroughBytesWithItsCrc()
        {
            int size = Marshal.SizeOf(typeof(Device_t.t_ccm_settings));
            byte[] raw = new byte[size];
            // Fills every byte except the last two with i × 7, which wraps within a byte, so the
            // fields hold distinct non-zero values.
            for (int i = 0; i < size - 2; i++)
                raw[i] = (byte)(i * 7);
            ushort crc = (ushort)CrcTool.CRC16ArrTable(raw, size - 2);
            // The CRC16 of the data goes little-endian into the last two bytes, where the struct's
            // crc field lies.
            BitConverter.GetBytes(crc).CopyTo(raw, size - 2);

            var settings = (Device_t.t_ccm_settings)CommonUtils.MarshallArrayToStruct(raw, typeof(Device_t.t_ccm_settings));

            Assert.Equal(crc, settings.crc);
            Assert.True(CrcTool.CheckStructCRC(settings));
            // Marshalling back yields the same bytes, so no field is lost or padded differently.
            Assert.Equal(raw, CommonUtils.MarshallStructToArray(settings));

            // Changing any byte covered by the CRC must make the stored crc fail the check.
            settings.reserve[0] ^= 0xFF;
            Assert.False(CrcTool.CheckStructCRC(settings));
        }

        [Fact]
        public void ReportSettingsOf32CommandsLoadedFromXml()
        {
            Device_t.t_one_rcb_settings rcb = new Device_t.t_one_rcb_settings { rcbName = "brcb\0".ToCharArray(), rptID = "ID\0".ToCharArray() };
            Controller_61850_RCB_Settings saved = new Controller_61850_RCB_Settings(new Device_t.t_server61850_rcb_settings_32cmd
            {
                signal = rcb, sac = rcb, cmdRx_1_32 = rcb, cmdTx_1_32 = rcb, outputs_1_32 = rcb, output_sa_1_32 = rcb, inputs_1_32 = rcb,
                inputs_sa_1_32 = new Device_t.t_one_rcb_settings { rcbName = "brcbInputsSA\0".ToCharArray(), rptID = "SA\0".ToCharArray() }
            });
            string file = TestHelpers.TempFile(".xml");
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(file))
                new System.Xml.Serialization.XmlSerializer(typeof(Controller_61850_RCB_Settings), new System.Xml.Serialization.XmlRootAttribute("reports")).Serialize(writer, saved);

            Controller_61850_RCB_Settings loaded = new Controller_61850_RCB_Settings();
            Assert.True(loaded.TryDeserialize(file, "reports", null));
            // inputs_sa_1_32 alone has its own values, so reading them back shows the field was
            // loaded from the file and not from another member.
            Assert.Equal("brcbInputsSA\0", new string(loaded.inputs_sa_1_32.rcbName));
        }

        [Fact]
        public void NetworkSpecV2IsParsedFromItsSizeHeader()
        {
            // v2: 10 байт заголовка (size, crc, status, add2distrib), size и crc - по данным после заголовка
            int size = Marshal.SizeOf(typeof(Device_t.t_cbnt_ntwrk_spec_v2));
            byte[] raw = new byte[size];
            // The size field holds the body length, size minus the 10 header bytes. This value
            // lets the parser choose the v2 layout.
            BitConverter.GetBytes((ushort)(size - 10)).CopyTo(raw, 0);
            raw[20] = 0x12;                                   // cbnt_ntwrk_unit_erm[0].dev_add
            byte[] body = new byte[size - 10];
            Array.Copy(raw, 10, body, 0, body.Length);
            // The CRC over the body is stored at offset 2, after the 2-byte size.
            BitConverter.GetBytes((ushort)CrcTool.CRC16ArrTable(body, body.Length)).CopyTo(raw, 2);

            var spec = new Device_t.CbntNtwrkSpecification(raw);

            Assert.IsType<Device_t.t_cbnt_ntwrk_spec_v2>(spec.Data);
            Assert.Equal(0x12, spec.GetSpecUnits(t_cbnt_ntwrk_dev_type.ERM)[0].dev_add);
            Assert.Equal(new byte[] { 0x12 }, CbntNtwrk.GetAddrsList(spec.Data, t_cbnt_ntwrk_dev_type.ERM).ToArray());
        }

        [Fact]
        public void EventRecordDescriptionComesFromTheDeviceEventTypes()
        {
            Device_t dev = Device_t.Instance;
            dev.Set61850EventsTypes();

            Assert.StartsWith("[Subscriber] Начало приёма", dev.GetEventDesсription((byte)1));
            // An event number with no known type is described by its number as text.
            Assert.Equal("238", dev.GetEventDesсription((byte)238));
        }

        [Fact]
        public void ComparisonSkipsFieldsMarkedIgnoreWhenCompare()
        {
            Type type = typeof(Device_t.t_mm_settings_struct);
            byte[] raw = new byte[Marshal.SizeOf(type)];
            var a = (Device_t.t_mm_settings_struct)CommonUtils.MarshallArrayToStruct(raw, type);
            var b = (Device_t.t_mm_settings_struct)CommonUtils.MarshallArrayToStruct(raw, type);
            // The list is built from the fields of the type marked to be skipped when compared.
            var ignore = ReflectionCommon.GetIgnoreFieldsWhenCompare(type);

            Assert.Contains("key_state", ignore);
            Assert.Contains("crc", ignore);

            b.key_state = 1;
            b.crc = 0x1234;
            Assert.True(ReflectionCommon.AreObjectsEqual(a, b, ignore));
            // With no ignore list every field is compared, so the changed key_state and crc make
            // the objects differ.
            Assert.False(ReflectionCommon.AreObjectsEqual(a, b, null));

            // A changed element inside an array field still counts as a difference, so arrays are
            // compared by content.
            b.key_anti_bounce[3] = 5;
            Assert.False(ReflectionCommon.AreObjectsEqual(a, b, ignore));
        }
    }
}
