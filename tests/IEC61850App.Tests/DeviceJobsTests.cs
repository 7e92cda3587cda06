/*
 * Checks the device clock jobs of RequestManager_t against an in-process DeviceStandIn listening
 * on a free local port. The test reads the clock, sets it from the PC time and reads it again. The
 * device starts three hours behind, so the test sees the time move from that offset to the current
 * time. The finally block always deinitialises the request manager and stops the device.
 */
using System;
using System.Threading;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using Xunit;
using static IEC61850App.Tests.TestHelpers;

namespace IEC61850App.Tests
{
    /// <summary>
    /// Device jobs of the main window through the RequestManager_t calls its handlers make, against the stand-in started in-process.
    /// </summary>
    public class DeviceJobsTests
    {
        // clock: timeread_OnClick (ReadDevClock to CurrToDevAddr 128) shows bridge_time; timesynch_OnClick sets the clock
        [Fact]
        public void Clock_ReadSyncRead()
        {
            int port = FreePort();
            // Because of the ClockOffset of minus three hours, the first read has to land near the
            // current time minus three hours.
            var dev = new DeviceStandIn.DeviceStandIn { ClockOffset = TimeSpan.FromHours(-3) };
            dev.Start(port);
            var rm = RequestManager_t.Instance;
            var par = new DevAddAndReqHolderStruct { add = 128, holder = t_request_manager_req_holder_type.sys };
            try
            {
                // Connects over Ethernet to the local port. Every later request goes through this
                // one connection.
                Assert.True(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                Device_t.Instance.CommonDevInfo.AppType = t_app_type.APP_TYPE_IEC61850_CONFIGURATOR;
                // RunAction waits for the read to finish, so bridge_time has been updated by the
                // time the assert runs.
                RunAction(rm, () => rm.ReadDevClock(par));
                // Device clock readings are accepted when they fall within one minute of the
                // expected time.
                Assert.True(Math.Abs((DateTime.Now.AddHours(-3) - Device_t.Instance.bridge_time).TotalMinutes) < 1);

                rm.timesynch_req(128, CommonUtils.GetCurrentTimeInCP56());
                // The sync request is not waited on, so the test pauses for a second before it
                // checks the device's offset.
                Thread.Sleep(1000);
                Assert.True(Math.Abs(dev.ClockOffset.TotalMinutes) < 1);

                // After the sync, bridge_time has to be within a minute of the current local time.
                RunAction(rm, () => rm.ReadDevClock(par));
                Assert.True(Math.Abs((DateTime.Now - Device_t.Instance.bridge_time).TotalMinutes) < 1);
            }
            finally { rm.Deinit(); dev.Stop(); }
        }
    }
}
