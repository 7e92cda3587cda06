using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommClassLib.Comm_client;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using Xunit;
using static IEC61850App.Tests.TestHelpers;

namespace IEC61850App.Tests
{
    /// <summary>
    /// RequestManager_t -> comm_client -> sockets_transport (UDP) against the device stand-in started in-process.
    /// </summary>
    public class RequestManagerTests
    {
        /// <summary>
        /// A device that echoes every frame back and keeps what it got; the answer to frame number
        /// <paramref name="_other_id_at"/> (1-based) carries another id.
        /// </summary>
        static UdpClient StartEchoDevice(int port, List<byte[]> frames, int _other_id_at = 0)
        {
            // The socket is bound before the thread starts, so a request sent right after this
            // returns is already queued.
            var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            var t = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var from = new IPEndPoint(IPAddress.Any, 0);
                        // This call blocks; closing the client from the test raises one of the
                        // exceptions caught below, which ends the loop.
                        byte[] rx = udp.Receive(ref from);
                        int count;
                        // The count is taken inside the lock, giving the 1-based number of this
                        // frame. The default of 0 never matches, so every answer goes back
                        // unchanged.
                        lock (frames) { frames.Add(rx); count = frames.Count; }
                        var answer = new comm_client.pc2device_frame();
                        answer.ToStruct(rx);
                        if (count == _other_id_at)
                        {
                            // For example, id 0x05 becomes 0x45. The CRC is then recomputed so the
                            // answer differs only in its id and is not rejected for a bad
                            // checksum.
                            answer.id += 0x40;
                            answer.PutCRC();
                        }
                        byte[] tx = answer.ToArray();
                        udp.Send(tx, tx.Length, from);
                    }
                }
                catch (SocketException) { }
                catch (System.ObjectDisposedException) { }
            }) { IsBackground = true };
            t.Start();
            return udp;
        }

        [Fact]
        public void NothingListening_EndsInErrorEvent()
        {
            var rm = RequestManager_t.Instance;
            // Init toward a free port where nothing listens is expected to return false.
            Assert.False(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", FreePort()));

            int port = FreePort();
            var dev = new DeviceStandIn.DeviceStandIn();
            dev.Start(port);
            var error = new ManualResetEventSlim();
            // The initial value differs from the expected timeout, so the final assertion only
            // passes if the handler ran.
            t_comm_client_errors got = t_comm_client_errors.comm_client_dbg;
            RequestManager_t.ReqManOnError onError = e => { got = e; error.Set(); };
            rm.ReqManOnErrorDelegate += onError;
            try
            {
                Assert.True(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                dev.Stop();                                 // device gone: the request times out after its repeats
                rm.read_dev_clock_req(0);
                Assert.True(error.Wait(20000), "ReqManOnError");
                Assert.Equal(t_comm_client_errors.comm_client_timeout, got);
            }
            finally { rm.ReqManOnErrorDelegate -= onError; rm.Deinit(); }
        }

        [Fact]
        public void RequestFrame_HasTypeAddrParam_AndValidCrc()
        {
            int port = FreePort();
            var frames = new List<byte[]>();
            var udp = StartEchoDevice(port, frames);
            var rm = RequestManager_t.Instance;
            try
            {
                Assert.True(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                rm.read_dev_settings_req(3, 5, 48, 2);
                // This fixed pause lets the request reach the echo device before its frames are
                // read.
                Thread.Sleep(500);

                var f = new comm_client.pc2device_frame();
                // The last frame is taken because the request follows any find-device frame.
                lock (frames) f.ToStruct(frames[frames.Count - 1]);
                Assert.Equal(3, f.to_device);
                Assert.Equal(0x19, f.type);
                Assert.Equal(5, f.addr);
                Assert.Equal(2, f.param);
                Assert.True(f.CheckCRC());
                // The frame length is expected to be padded to a multiple of 4 bytes.
                Assert.Equal(0, frames[frames.Count - 1].Length % 4);
            }
            finally { rm.Deinit(); udp.Close(); }
        }
            [Fact]
        public void AnswerWithAnotherId_IsDroppedAndRequestRepeated()
        {
            // the answer to the request (the second frame, after the find-device one) carries another id
            int port = FreePort();
            var frames = new List<byte[]>();
            // Frame 2 is the answer to the settings request, so that is the one given another id.
            var udp = StartEchoDevice(port, frames, 2);
            var rm = RequestManager_t.Instance;
            try
            {
                Assert.True(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                rm.read_dev_settings_req(3, 5, 48, 2);
                Thread.Sleep(4500);                          // the time-out of one try is 3500 ms

                lock (frames)
                {
                    // The three frames are the find-device frame, the request, and the repeat sent
                    // after the dropped answer.
                    Assert.True(frames.Count >= 3);
                    var sent = new comm_client.pc2device_frame();
                    var repeat = new comm_client.pc2device_frame();
                    sent.ToStruct(frames[1]);
                    repeat.ToStruct(frames[2]);
                    Assert.Equal(sent.id, repeat.id);
                    Assert.Equal(sent.type, repeat.type);
                    Assert.True(repeat.CheckCRC());
                }
            }
            finally { rm.Deinit(); udp.Close(); }
        }
    }
}
