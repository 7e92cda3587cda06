/*
 * Builds runnable script objects that drive devices through the shared RequestManager_t and
 * Device_t singletons. Each public factory fills a ScriptMethod, or a ScriptContainer of other
 * scripts, with display text, a signature, a worker delegate and an Arguments array, and the
 * matching private worker unpacks those arguments when the script runs. Workers follow one
 * pattern: send a request, block on WaitAnsw, then check answer_req or the device model fields
 * updated from the answer. Most loops only act while RequestManager.Mode is ready and spin
 * otherwise. The firmware chain (read info, erase, write headers, write data, verify, launch)
 * depends on FirmwareInProcess state left by earlier steps.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CommClassLib.Scripts;
using CommClassLib.Device;
using System.Threading;
using System.Runtime.InteropServices;
using CommClassLib.Utils;
using CommClassLib.Bootload;
using CommClassLib.TcpIpComm;
using CommClassLib.Containers;

namespace CommClassLib.RequestManager
{
    /// <summary>
    /// Besides the two singleton references, the class holds no state. Every worker reads the same
    /// RequestManager.answer_req, so each check of it must follow directly after that worker's own
    /// WaitAnsw.
    /// </summary>
    public static class CommScripts
    {
        /// <summary>
        /// Workers read this model right after a WaitAnsw, for example GetDevState after
        /// read_devstate_req and FirmwareInProcess after firmware requests, so answers are taken
        /// from here.
        /// </summary>
        private static Device_t      device = Device_t.Instance;
        /// <summary>
        /// Shared request channel; its Mode, Connection, Initialized and answer_req are what every
        /// worker polls or checks.
        /// </summary>
        private static RequestManager_t RequestManager = RequestManager_t.Instance;

        /// <summary>
        /// The delay travels boxed in Arguments[0]; the worker unboxes it with an int cast, so the
        /// stored value must stay an int.
        /// </summary>
        public static Script Wait(int ms)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Ожидание...";
            script.Signature = CommClassLib.Scripts.ScriptSignature.Wait;
            // Overload resolution picks the (ScriptMethod, ScriptResultArgs) overload that fits
            // the delegate; that overload forwards to the int overload which does the sleeping.
            script.Method = wrkWait;
            script.Arguments = new Object[] { ms };
            return script;

        }

        /// <summary>
        /// Sleeps in 100 ms slices so progress can be reported between them, then sleeps the
        /// remainder. Example: ms = 350 gives i = 3 slices with reports 0/3, 1/3 and 2/3, then a 50
        /// ms sleep and a final report of 100.
        /// </summary>
        private static bool wrkWait(ScriptMethod script, int ms)
        {
            const int _progress_inc = 100;
            int i = ms/ _progress_inc;
            for (int t=0; t<i; t++)
            {
                Thread.Sleep(_progress_inc);
                // Reports t before the next slice, so the last slice in the loop reports i-1 of i;
                // the closing call below raises it to 100.
                script.ProgressReport(t, i);
            }
            // Remainder of the integer division, between 0 and 99 ms for a non-negative ms.
            Thread.Sleep(ms- _progress_inc*i);
            script.ProgressReport(100);
            return true;
        }

        private static bool wrkWait(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkWait(script, (int)script.Arguments[0]);
        }

        /// <summary>
        /// Shares the Wait signature, so anything that switches on Signature handles this script
        /// like Wait.
        /// </summary>
        public static Script WaitForReady()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Ожидание...";
            script.Signature = CommClassLib.Scripts.ScriptSignature.Wait;
            script.Method = WaitForReady;
            script.Arguments = new Object[] { };
            return script;
        }

        /// <summary>
        /// Polls Mode once per second with no timeout; the script finishes only once the manager
        /// reports ready.
        /// </summary>
        private static bool WaitForReady(ScriptMethod script, ScriptResultArgs result)
        {
            while (RequestManager.Mode != RequestManager_t.t_mode.ready) Thread.Sleep(1000);
            return true;
        }


        /// <summary>
        /// Carries empty text and the Break signature; its worker does nothing.
        /// </summary>
        public static Script Break()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "";
            script.Signature = CommClassLib.Scripts.ScriptSignature.Break;
            script.Method = wrkBreak;
            script.Arguments = new Object[] { };
            return script;
        }

        /// <summary>
        /// Returns false unconditionally, so running this script always reports failure to whatever
        /// executes it.
        /// </summary>
        private static bool wrkBreak(ScriptMethod script, ScriptResultArgs result)
        {
            return false;
        }

        /// <summary>
        /// The session info and password are read from the device model when the script is built,
        /// not when it runs.
        /// </summary>
        public static Script OpenSession()
        {
            return OpenSession(device.session_info, device._pw);
        }

        public static Script OpenSession(Device_t.t_cbnt_session_info_struct info, String password)
        {
            ScriptMethod script = new ScriptMethod();
            // The password goes through GetFixedLengthSubstring with length 8 before it is stored;
            // the worker sends the resulting char array unchanged.
            char[] pass = CommonUtils.GetFixedLengthSubstring(password, 8);
            script.Text = "Вход в систему";
            script.Signature = CommClassLib.Scripts.ScriptSignature.OpenSession;
            script.Method = wrkOpenSession;
            script.Arguments = new Object[] { info, pass };
            return script;
        }

        /// <summary>
        /// Arguments must stay in the order info, password, matching how the factory packs them.
        /// </summary>
        private static bool wrkOpenSession(ScriptMethod script, ScriptResultArgs result)
        {
            Device_t.t_cbnt_session_info_struct info = (Device_t.t_cbnt_session_info_struct)script.Arguments[0];
            char[] pass = (char[])script.Arguments[1];
            bool b = wrkOpenSession(script, info, pass);
            return b;
        }

        /// <summary>
        /// Two-step state machine. State 0 sends the marshalled session info in chunks of at most
        /// 48 bytes, each with its start offset, and waits for an answer after each one. State 1
        /// sends the password, and state 2 leaves the loop. A failed WaitAnsw anywhere returns
        /// false at once. Example: 64 bytes go out as 48 bytes at offset 0, then 16 bytes at offset
        /// 48.
        /// </summary>
        private static bool wrkOpenSession(ScriptMethod script, Device_t.t_cbnt_session_info_struct info, char[] pass)
        {
            byte[] _session_info_arr = CommonUtils.MarshallStructToArray(info);
            // Forces exactly 64 bytes: a longer marshalled struct is cut and a shorter one is
            // padded with zeros.
            Array.Resize(ref _session_info_arr, 64);
            int state = 0;
            int i = 0;
            int length = 0;
            int progress = 0;
            bool termination = false;
            // Session state is set to 0xFF before anything is sent, so session_info.State holds
            // that value until an answer updates it.
            device.session_info.State = 0xFF;
            while (state < 2)
            {
                // Nothing is sent while the manager is busy; the loop spins on Mode without
                // sleeping.
                if (RequestManager.Mode == RequestManager_t.t_mode.ready)
                {
                    switch (state)
                    {
                        case 0:
                            if (i < _session_info_arr.Length)
                            {
                                // Strictly greater: a remaining piece of exactly 48 bytes is
                                // treated as the last chunk.
                                if (_session_info_arr.Length > i + 48)
                                {
                                    length = 48;
                                    termination = false;
                                }
                                else
                                {
                                    length = _session_info_arr.Length - i;
                                    termination = true;
                                }
                                // Share of bytes already sent before this chunk: 0 for the first
                                // chunk of 64 bytes and 75 for the second.
                                progress = (int)((float)i / (float)(_session_info_arr.Length) * 100);
                                script.ProgressReport(progress);
                                byte[] _info_buffer = new Byte[length];

                                Array.Copy(_session_info_arr, i, _info_buffer, 0, length);
                                // Request goes to address 0 and carries the chunk's start offset
                                // i.
                                RequestManager.write_session_info_req(0, _info_buffer, i);
                                // The offset advances before the answer is checked; on failure the
                                // method returns, so no chunk is resent.
                                i += length;
                                if (RequestManager.WaitAnsw() == false)
                                    return false;
                            }
                            else
                            {
                                state++;
                            }
                            break;
                        case 1:
                            // The password is sent only after every session-info chunk has been
                            // answered.
                            RequestManager.write_dev_psswrd_req(0, pass);
                            if (RequestManager.WaitAnsw() == false) return false;
                            state++;
                            break;
                    }
                }
            }
            progress = 100;
            script.ProgressReport(progress);
            return true;
        }

        /// <summary>
        /// Defaults to address 0.
        /// </summary>
        public static Script CloseSession()
        {
            return CloseSession(0);
        }

        public static Script CloseSession(byte addr)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Закрытие сессии";
            script.Signature = CommClassLib.Scripts.ScriptSignature.CloseSession;
            script.Method = wrkCloseSession;
            script.Arguments = new Object[] { addr };
            return script;
        }

        /// <summary>
        /// The close result is ignored and true is returned, so this script reports success even
        /// when no close request was sent.
        /// </summary>
        private static bool wrkCloseSession(ScriptMethod script, ScriptResultArgs result)
        {
            wrkCloseSession(script, (byte)script.Arguments[0]);
            return true;
        }
        /// <summary>
        /// Sends the close request only while Connection is Good and otherwise returns false
        /// without sending anything. Progress reaches 100 only after a successful answer.
        /// </summary>
        private static bool wrkCloseSession(ScriptMethod script, byte dev)
        {
            bool b = false;
            if (RequestManager.Connection == CommClassLib.Utils.t_ConnectionStat.Good)
            {
                RequestManager.close_session_req(dev);
                b = RequestManager.WaitAnsw();
                if (b)
                    script.ProgressReport(100);
            }
            return b;
        }

        /// <summary>
        /// Rebuilds the init arguments from the live transport. Only a sockets_transport gives a
        /// script, using its remote IP and port with the Ethernet connection type; any other
        /// transport gives null.
        /// </summary>
        public static Script RequestManagerInit()
        {
            Script script = null;
            if (RequestManager.Client.transport is sockets_transport)
            {
                sockets_transport sock = (sockets_transport)RequestManager.Client.transport;
                t_lolevel_connection_type type = t_lolevel_connection_type.t_lolevel_connection_eth;
                string addr = sock.RemoteIP;
                int port = sock.RemotePort;
                script = RequestManagerInit(type, addr, port);
            }
            return script;
        }

        /// <summary>
        /// Arguments are boxed in the order type, address, port; the worker unboxes them in that
        /// order and with those exact types.
        /// </summary>
        public static Script RequestManagerInit(t_lolevel_connection_type type, String addr, int port)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Инициализация...";
            script.Signature = CommClassLib.Scripts.ScriptSignature.RequestManagerInit;
            script.Method = wrkRequestManagerInit;
            script.Arguments = new Object[] { type, addr, port };
            return script;
        }

        /// <summary>
        /// The inner result is ignored and true is returned; the inner loop only ends once
        /// Initialized is true.
        /// </summary>
        private static bool wrkRequestManagerInit(ScriptMethod script, ScriptResultArgs result)
        {
            t_lolevel_connection_type type = (t_lolevel_connection_type)script.Arguments[0];
            string addr = (string)script.Arguments[1];
            int port = (int)script.Arguments[2];
            wrkRequestManagerInit(script, type, addr, port);
            return true;
        }

        private static bool wrkRequestManagerInit(ScriptMethod script, t_lolevel_connection_type type, String addr, int port)
        {
            // Calls Init again and again until Initialized becomes true, with no delay or attempt
            // limit between calls.
            while (RequestManager.Initialized == false)
                RequestManager.Init(type, addr, port);
            script.ProgressReport(100);
            return true;
        }

        public static Script RequestManagerDeinit()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Деинициализация...";
            script.Signature = CommClassLib.Scripts.ScriptSignature.RequestManagerDeinit;
            script.Method = wrkRequestManagerDeinit;
            script.Arguments = new Object[] { };
            return script;
        }

        private static bool wrkRequestManagerDeinit(ScriptMethod script, ScriptResultArgs result)
        {
            // Calls Deinit repeatedly until Initialized turns false, with no delay or attempt
            // limit.
            while (RequestManager.Initialized == true)
                RequestManager.Deinit();
            script.ProgressReport(100);
            return true;
        }

        /// <summary>
        /// Composite whose children run in list order: close the session, pause 500 ms, deinit,
        /// re-init with the current socket settings, pause 500 ms, then reopen with the stored
        /// session info and password.
        /// </summary>
        public static Script RebootSession()
        {
            ScriptContainer script = new ScriptContainer();
            script.Text = "Перезапуск сессии";
            script.Signature = CommClassLib.Scripts.ScriptSignature.RebootSession;
            script.Arguments = new Object[] { };

            Script close_session = CommScripts.CloseSession();
            // The close step gets signature 0 instead of CloseSession, and the open step below
            // gets the same. The other children keep their own signatures.
            close_session.Signature = 0;
            script.Stack.Add(close_session);

            script.Stack.Add(CommScripts.Wait(500));
            script.Stack.Add(CommScripts.RequestManagerDeinit());
            // The transport's IP and port are read when this composite is built, not when it runs.
            script.Stack.Add(CommScripts.RequestManagerInit());
            script.Stack.Add(CommScripts.Wait(500));

            Script open_session = CommScripts.OpenSession();
            open_session.Signature = 0;
            script.Stack.Add(open_session);

            return script;
        }

        public static Script PutOffWork()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Вывод из работы";
            script.Signature = CommClassLib.Scripts.ScriptSignature.PutOffWork;
            script.Method = wrkPutOffWork;
            script.Arguments = new Object[] { };
            return script;
        }

        /// <summary>
        /// Walks every address in the network spec. For each one it reads the state; if the bit
        /// with value 2 is set, it sends command 10, requires answer param 5, rereads the state and
        /// requires that bit to be clear. It stops at the first failure. An empty address list
        /// counts as failure.
        /// </summary>
        private static bool wrkPutOffWork(ScriptMethod script, ScriptResultArgs result)
        {
            bool b = true;
            int i = 0;
            List<byte> addrs = RequestManager.GetAddrListFromNwrkSpec();
            UInt16 state = 0;
            String text = script.Text;

            // With no spec addresses nothing is sent and b becomes false, which reports index 0
            // below.
            if (addrs.Count > 0)
            {
                while ((b == true) && (i < addrs.Count))
                {
                    // The index advances only inside this block, so while the manager is busy the
                    // loop spins without sending.
                    if (RequestManager.Mode == RequestManager_t.t_mode.ready)
                    {
                        // The displayed address comes from GIndexToAddr on the loop index, while
                        // the requests below go to the spec list entry addrs[i].
                        byte addr = DevUtils.GIndexToAddr(i);
                        script.Text = text + " [" + DevUtils.AddrToString(addr) + "]";

                        // The state must be freshly read before GetDevState, which returns what
                        // the answer stored.
                        RequestManager.read_devstate_req(addrs[i]);
                        b = RequestManager.WaitAnsw();
                        if (b != true) break;

                        state = device.GetDevState(addrs[i]);
                        // Only devices with the value-2 bit set get the command; the others are
                        // just counted as done.
                        if ((state & 2) != 0)
                        {
                            RequestManager.command_req(addrs[i], 10, 0);
                            b = RequestManager.WaitAnsw();
                            if (b != true) break;
                            // Any param other than 5 counts as a failed command even though an
                            // answer arrived.
                            if (RequestManager.answer_req.param != 5) { b = false; break; }

                            RequestManager.read_devstate_req(addrs[i]);
                            b = RequestManager.WaitAnsw();
                            if (b != true) break;

                            state = device.GetDevState(addrs[i]);
                            // After the command the bit must read clear; otherwise this device
                            // counts as failed.
                            if ((state & 2) != 0) { b = false; break; }
                        }

                        i++;
                        script.ProgressReport(i, addrs.Count);
                    }
                }
            }
            else b = false;

            // On failure, the loop index at which it stopped is turned into an address and
            // returned in result.Information.
            if(!b)
                result.Information = new object[] { DevUtils.GIndexToAddr(i) };
            
            return b;
        }


        public static Script ReadDevsStates()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Получение состояния модулей";
            script.Signature = CommClassLib.Scripts.ScriptSignature.ReadDevsStates;
            script.Method = wrkReadDevsStates;
            script.Arguments = new Object[] { };
            return script;
        }

        /// <summary>
        /// Reads the state at address 0 first, then the state of each spec address in order. After
        /// each answer it updates the text counter and progress. Any missing answer ends the script
        /// with false.
        /// </summary>
        private static bool wrkReadDevsStates(ScriptMethod script, ScriptResultArgs result)
        {
            // Address 0 is read before the address list is built, and a failure here stops the
            // script before any per-device request.
            RequestManager.read_devstate_req(0);
            if (RequestManager.WaitAnsw() == false)
            {
                return false;
            }

            int i = 0;
            String text = script.Text;
            // The list comes from the network spec already held by the manager; this worker does
            // not refresh it.
            List<byte> addrs = RequestManager.GetAddrListFromNwrkSpec();
            script.ProgressReport(0, addrs.Count);
            while (i < addrs.Count)
            {
                // Busy periods are skipped by spinning; i only advances after an answered request.
                if (RequestManager.Mode == RequestManager_t.t_mode.ready)
                {
                    // Shows i before the increment, so the first device reads 0 of n.
                    script.Text = text + " [" + i + "/" + addrs.Count + "]";
                    RequestManager.read_devstate_req(addrs[i]);
                    if (RequestManager.WaitAnsw() == false)
                    {
                        return false;
                    }
                    i++;
                    script.ProgressReport(i, addrs.Count);
                }
            }
            script.ProgressReport(100);
            return true;
        }

        public static Script ReadDevsSettings()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Получение настроек от модулей";
            script.Signature = CommClassLib.Scripts.ScriptSignature.ReadDevsSettings;
            script.Method = wrkReadDevsSettings;
            script.Arguments = new Object[] { };
            return script;
        }

        /// <summary>
        /// Reads the network spec and then the UID from address 33 before building the address
        /// list, which depends on that spec. For each listed address it reads the device context
        /// with arguments 6 and 0, then the iec101 settings. Any failed answer returns false at
        /// once.
        /// </summary>
        private static bool wrkReadDevsSettings(ScriptMethod script, ScriptResultArgs result)
        {
            bool b;
            
            // Spec first, because GetAddrListFromNwrkSpec below depends on it.
            RequestManager.read_cbnt_ntwrk_spec_req(33);
            b = RequestManager.WaitAnsw();

            if (!b)
                return b;

            RequestManager.read_UID_req(33);
            b = RequestManager.WaitAnsw();
            if (!b) return b;

            String text = script.Text;
            List <byte> addrs = RequestManager.GetAddrListFromNwrkSpec();

            for (int i = 0; i < addrs.Count; i++)
            {
                byte addr = addrs[i];
                script.Text = text + " [" + (i+1) + "/" + addrs.Count + "]";
                // Context and settings are read back to back for one address before moving to the
                // next.
                RequestManager.read_dev_context_req(addr, 6, 0);
                b = RequestManager.WaitAnsw();
                if (!b) return b;

                RequestManager.read_iec101_settings_req(addr);
                b = RequestManager.WaitAnsw();
                if (!b) return b;

                script.ProgressReport(i, addrs.Count);
            }
            // With an empty address list b still holds the UID read result, which is true at this
            // point.
            return b;
        }

        public static Script ReadBlank()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "...";
            script.Signature = CommClassLib.Scripts.ScriptSignature.ReadBlank;
            script.Method = wrkReadBlank;
            script.Arguments = new Object[] { };
            return script;
        }

        /// <summary>
        /// Reads the UID, the network spec and the address-0 device info, ignoring every WaitAnsw
        /// result, and returns true whatever the answers were.
        /// </summary>
        private static bool wrkReadBlank(ScriptMethod script, ScriptResultArgs result)
        {
            RequestManager.read_UID_req(33);
            RequestManager.WaitAnsw();
            RequestManager.read_cbnt_ntwrk_spec_req(33);
            RequestManager.WaitAnsw();
            RequestManager.read_dev_info_req(0);
            RequestManager.WaitAnsw();
            return true;
        }

        public static Script WriteBlank()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Запись бланка ввода в работу";
            script.Signature = CommClassLib.Scripts.ScriptSignature.WriteBlank;
            script.Method = wrkWriteBlank;
            script.Arguments = new Object[] { };
            return script;
        }

        /// <summary>
        /// Sends the marshalled cbnt_info blank to every spec address in chunks of up to 48 bytes.
        /// Each chunk carries its offset, and the last one also carries a termination flag.
        /// Progress spans all devices. Example: a 100-byte blank on three devices, after the second
        /// chunk (offset 96) of the second device, reports 96 + 100 of 300.
        /// </summary>
        private static bool wrkWriteBlank(ScriptMethod script, ScriptResultArgs result)
        {
            // The blank is marshalled once and the same bytes go to every device.
            byte[] _info_blank = CommonUtils.MarshallStructToArray(device.cbnt_info);
            byte[] addrs = RequestManager.GetAddrListFromNwrkSpec().ToArray();
            for (int i = 0; i < addrs.Length; i++)
            {
                byte addr = addrs[i];
                int state = 0;
                // Here state is a byte offset into the blank, not a step number, and it restarts
                // at 0 for each device.
                while (state < _info_blank.Length)
                {
                    if (RequestManager.Mode == RequestManager_t.t_mode.ready)
                    {
                        int length = 0;
                        bool termination = false;
                        // Strictly greater: a final piece of exactly 48 bytes is marked as
                        // terminating.
                        if (_info_blank.Length > state + 48)
                        {
                            length = 48;
                            termination = false;
                        }
                        else
                        {
                            length = _info_blank.Length - state;
                            termination = true;
                        }
                        byte[] _info_buffer = new Byte[length];
                        Array.Copy(_info_blank, state, _info_buffer, 0, length);
                        // termination is true only for the final chunk of the blank.
                        RequestManager.write_dev_info_req(addr, _info_buffer, state, termination);
                        // A missing answer ends the whole loop, so later devices are not written.
                        if (RequestManager.WaitAnsw() == false) return false;
                        state += length;
                        script.ProgressReport(state + i * _info_blank.Length, addrs.Length * _info_blank.Length);
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// The target address is shown in the text and stored boxed as a byte.
        /// </summary>
        public static Script ReadTime(byte addr)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Получение данных о времени [" + DevUtils.AddrToString(addr) +"]";
            script.Signature = CommClassLib.Scripts.ScriptSignature.TimeOpen;
            script.Method = wrkReadTime;
            script.Arguments = new Object[] { addr };
            return script;
        }

        /// <summary>
        /// Waits for the manager to be ready, then sends read_dev_clock_req until an answer of type
        /// 0 arrives or the retry count passes 3, which allows at most four requests.
        /// </summary>
        private static bool wrkReadTime(ScriptMethod script, ScriptResultArgs result)
        {
            byte addr = (byte)script.Arguments[0];
            byte retries = 0;
            bool b = false;
            while (b == false)
            {
                if (RequestManager.Mode == RequestManager_t.t_mode.ready)
                {
                    while (true)
                    {
                        RequestManager.read_dev_clock_req(addr);
                        RequestManager.WaitAnsw();
                        if (RequestManager.answer_req.type == 0) {
                            retries = 0;
                            b = true;
                            break;
                        } else if (++retries > 3) {
                            b = true;
                            break;
                        }
                   }
                }
            }
            return b;
        }
        
        public static Script WriteTime(byte addr)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Запись данных о времени [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = CommClassLib.Scripts.ScriptSignature.TimeWrite;
            script.Method = wrkWriteTime;
            script.Arguments = new Object[] { addr };
            return script;
        }

        /// <summary>
        /// The time is taken when the worker runs, not when the script is built, so time spent
        /// waiting in a queue does not age it.
        /// </summary>
        private static bool wrkWriteTime(ScriptMethod script, ScriptResultArgs result)
        {
            byte addr = (byte)script.Arguments[0];
            // The current time is encoded by GetCurrentTimeInCP56 right before sending.
            RequestManager.timesynch_req(addr, CommonUtils.GetCurrentTimeInCP56());
            bool b = RequestManager.WaitAnsw();
            return b;
        }

        /// <summary>
        /// The password is fitted to 8 characters by GetFixedLengthSubstring before it is stored
        /// with the level.
        /// </summary>
        public static Script WritePassword(String password, byte lvl)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Запись пароля";
            script.Signature = CommClassLib.Scripts.ScriptSignature.WritePassword;
            script.Method = wrkWritePassword;
            char[] pass = CommonUtils.GetFixedLengthSubstring(password, 8);
            script.Arguments = new Object[] { pass, lvl };
            return script;
        }

        private static bool wrkWritePassword(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkWritePassword(script, (char[])script.Arguments[0], (byte)script.Arguments[1]);
        }

        /// <summary>
        /// Iterates the spec addresses, updates the text with each address and calls
        /// ChangeDevPassword with the same password and level on every pass. The first missing
        /// answer returns false; an empty list returns true.
        /// </summary>
        private static bool wrkWritePassword(ScriptMethod script, char[] password, byte lvl)
        {
            String text = script.Text;
            {
                byte[] _info_blank = CommonUtils.MarshallStructToArray(device.cbnt_info);
                byte[] addrs = RequestManager.GetAddrListFromNwrkSpec().ToArray();
                for (int i = 0; i < addrs.Length; i++)
                {
                    byte addr = addrs[i];
                    script.Text = text + " [" + DevUtils.AddrToString(addr) + "]";
                    RequestManager.ChangeDevPassword(password, lvl);
                    if (RequestManager.WaitAnsw() == false)
                    {
                        return false;
                    }
                    // Reports i before the current device is counted, so the last report is n-1 of
                    // n.
                    script.ProgressReport(i, addrs.Length);
                }
            }
            return true;
        }

        public static Script EraseDevInfo()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Удаление бланка ввода в работу";
            script.Signature = CommClassLib.Scripts.ScriptSignature.EraseDevInfo;
            script.Method = wrkEraseDevInfo;
            script.Arguments = new Object[] { };
            return script;
        }

        /// <summary>
        /// Sends command 35 to each spec address in order. The first missing answer ends the loop,
        /// and that false is returned. An empty list returns true.
        /// </summary>
        private static bool wrkEraseDevInfo(ScriptMethod script, ScriptResultArgs result)
        {
            {
                bool b = true;
                byte[] addrs = RequestManager.GetAddrListFromNwrkSpec().ToArray();
                for (int i = 0; i < addrs.Length; i++)
                {
                    byte addr = addrs[i];
                    RequestManager.command_req(addr, 35, 0);
                    b= RequestManager.WaitAnsw();
                    if (b != true) break;
                    script.ProgressReport(i, addrs.Length);
                }
                return b;
            }
        }

        public static Script GetContext()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Получение контекста устройтсва";
            script.Signature = CommClassLib.Scripts.ScriptSignature.GetContext;
            script.Method = wrkGetContext;
            script.Arguments = new Object[] { };
            return script;
        }

        private static bool wrkGetContext(ScriptMethod script, ScriptResultArgs result)
        {
            bool b;

            // Same preamble as reading settings: the spec and then the UID from address 33 must
            // answer before the address list is built.
            RequestManager.read_cbnt_ntwrk_spec_req(33);
            b = RequestManager.WaitAnsw();
            if (!b)
                return b;

            RequestManager.read_UID_req(33);
            b = RequestManager.WaitAnsw();
            if (!b) return b;

            String text = script.Text;
            List<byte> addrs = RequestManager.GetAddrListFromNwrkSpec();

            for (int i = 0; i < addrs.Count; i++)
            {
                byte addr = addrs[i];
                script.Text = text + " [" + (i + 1) + "/" + addrs.Count + "]";
                // One com-context read per address; its answer must arrive before the next
                // address.
                RequestManager.read_dev_com_context_req(addr);

                b = RequestManager.WaitAnsw();
                if (!b) return b;

                script.ProgressReport(i, addrs.Count);
            }
            // With no addresses the result is the UID read result, true at this point.
            return b;
        }

        public static Script LockSpec()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Блокировка спецификации";
            script.Signature = CommClassLib.Scripts.ScriptSignature.LockSpec;
            script.Method = wrkLockSpec;
            script.Arguments = new Object[] { };
            ReadDevsStates();
            return script;
        }

        /// <summary>
        /// Sends commands 25, 26 and 13 to address 33 in turn, each only if the previous answer's
        /// param was 5. b is true only when all three answer 5, and a param of 32 on the last step
        /// is passed on in result.Information[0]. The state of address 33 is reread whatever
        /// happened, and a missing answer there returns false regardless of b.
        /// </summary>
        private static bool wrkLockSpec(ScriptMethod script, ScriptResultArgs result)
        {
            bool b = false;
            // Information starts as a one-element array holding 0, so callers can always read slot
            // 0.
            result.Information = new Object[] { 0 };
            if (RequestManager.Mode == RequestManager_t.t_mode.ready)
            {
                // Each WaitAnsw result is ignored; the decision rests on answer_req.param alone.
                RequestManager.command_req(33, 25, 0);
                RequestManager.WaitAnsw();
                script.ProgressReport(1, 3);
                if (RequestManager.answer_req.param == 5)
                {
                    RequestManager.command_req(33, 26, 0);
                    RequestManager.WaitAnsw();
                    script.ProgressReport(2, 3);
                    if (RequestManager.answer_req.param == 5)
                    {
                        RequestManager.command_req(33, 13, 0);
                        RequestManager.WaitAnsw();
                        script.ProgressReport(3, 3);
                        if (RequestManager.answer_req.param == 5)
                        {
                            b = true;
                        }
                        else if (RequestManager.answer_req.param == 32)
                        {
                            result.Information[0] = 32;
                        }
                    }
                }
            }
            // Runs even after a failed or skipped command sequence, so the device state is
            // refreshed in every case.
            RequestManager.read_devstate_req(33);

            if (RequestManager.WaitAnsw() == false)
            {
                return false;
            }

            script.ProgressReport(100);
            return b;
        }

        public static Script UnlockSpec()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Разблокировка спецификации";
            script.Signature = CommClassLib.Scripts.ScriptSignature.UnlockSpec;
            script.Method = wrkUnlockSpec;
            script.Arguments = new Object[] { };
            return script;
        }

        private static bool wrkUnlockSpec(ScriptMethod script, ScriptResultArgs result)
        {
            // Sends command 14 to address 33 and keeps its answer flag as the result, then rereads
            // the state. A missing state answer overrides the result with false.
            RequestManager.command_req(33, 14, 0);
            bool b = RequestManager.WaitAnsw();
            script.ProgressReport(50);
            RequestManager.read_devstate_req(33);

            if (RequestManager.WaitAnsw() == false)
            {
                return false;
            }

            script.ProgressReport(100);
            return b;
        }

        public static Script ResetMstr()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Сброс мастер-модуля";
            script.Signature = ScriptSignature.ResetMstr;
            script.Method = wrkResetMstr;
            script.Arguments = new Object[] { };
            return script;
        }

        /// <summary>
        /// Sends command 40 and then command 34 to address 33, each needing answer param 5. b is
        /// true only when both succeed.
        /// </summary>
        private static bool wrkResetMstr(ScriptMethod script, ScriptResultArgs result)
        {
            bool b = false;
            result.Information = new Object[] { 0 };
            if (RequestManager.Mode == RequestManager_t.t_mode.ready)
            {
                RequestManager.command_req(33, 40, 0);
                RequestManager.WaitAnsw();
                if (RequestManager.answer_req.param == 5)
                {
                    script.ProgressReport(1, 2);
                    RequestManager.command_req(33, 34, 0);
                    RequestManager.WaitAnsw();
                    if (RequestManager.answer_req.param == 5)
                    {
                        b = true;
                        script.ProgressReport(2, 2);
                    }
                }
            }
            // Reads whatever answer came last, which can be from either command or, if Mode was
            // not ready, from an earlier request.
            if (RequestManager.answer_req.param == 32) result.Information[0] = 32;
            return b;
        }

        public static Script ResetSpec()
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Сброс спецификации";
            script.Signature = ScriptSignature.ResetSpc;
            script.Method = wrkResetSpec;
            script.Arguments = new Object[] { };
            return script;
        }

        /// <summary>
        /// Sends command 15 first to address 18 and then to address 33, and both must answer param
        /// 5. Progress moves by a third per stage, and a final param of 32 is passed on in
        /// Information[0].
        /// </summary>
        private static bool wrkResetSpec(ScriptMethod script, ScriptResultArgs result)
        {
            bool b = false;
            result.Information = new Object[] { 0 };
            if (RequestManager.Mode == RequestManager_t.t_mode.ready)
            {
                // Address 18 is reset before 33; if it does not answer param 5, address 33 is not
                // contacted.
                RequestManager.command_req(18, 15, 0);
                RequestManager.WaitAnsw();
                script.ProgressReport(1, 3);
                if (RequestManager.answer_req.param == 5)
                {
                    RequestManager.command_req(33, 15, 0);
                    RequestManager.WaitAnsw();
                    script.ProgressReport(2, 3);
                    if (RequestManager.answer_req.param == 5)
                    {
                        b = true;
                        script.ProgressReport(3, 3);
                    }
                }
            }
            if (RequestManager.answer_req.param == 32) result.Information[0] = 32;
            return b;
        }

        /// <summary>
        /// The address is shown in the text and boxed as a byte argument.
        /// </summary>
        public static Script ReadFWInfo(byte addr)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Получение сведений о ВПО [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = ScriptSignature.ReadFWInfo;
            script.Method = wrkReadFWInfo;
            script.Arguments = new Object[] { addr };
            return script;
        }

        private static bool wrkReadFWInfo(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkReadFWInfo(script, (byte)script.Arguments[0]);
        }

        /// <summary>
        /// State machine with retries per state. State 0 is a pass-through, 1 fetches the executing
        /// area into sector, 2 reads flash addresses for areas 1 and 2, 3 picks a header start, and
        /// 4 reads both headers of headerLen bytes each. A state that does not advance is retried,
        /// and four failed tries in the same state return false. Success sets FWInfoReaded, which
        /// EraseFWFull requires.
        /// </summary>
        private static bool wrkReadFWInfo(ScriptMethod script, byte _to_device)
        {
            byte offset = 0;
            byte sector = 0;
            uint addr = 0;
            // Both headers are read with the marshalled size of Header1.
            uint headerLen = (uint)Marshal.SizeOf(device.FirmwareInProcess.Header1);
            byte state = (byte)0;
            byte retries = 0;
            // If the attached device is not in boot mode, its state is read first.
            if (device.CommonDevInfo.isDevCnnctd2PCInBootMode == false)
                RequestManager._wrkr_read_dev_state();

            while (state <= 4)
            {
                if (RequestManager.Mode == RequestManager_t.t_mode.ready)
                {
                    byte prev_state = state;
                    switch (state)
                    {
                        case 0: state++; break;

                        case 1:
                            // Advances only on an answer of type 0x88; then sector holds the
                            // executing area taken from FirmwareInProcess.
                            RequestManager.get_fw_exe_area_req(_to_device);
                            RequestManager.WaitAnsw();
                            if (RequestManager.answer_req.type == 0x88)
                            {
                                sector = device.FirmwareInProcess.CrrntExeArea;
                                offset = 0;
                                script.ProgressReport (20);
                                state++;
                            }
                            break;
                        case 2:
                            // Both area flash-address reads must return type 0x87, and area 1 is
                            // read before area 2.
                            RequestManager.read_fw_flash_addr_req(_to_device, offset, 1);
                            RequestManager.WaitAnsw();
                            if (RequestManager.answer_req.type == 0x87)
                            {
                                RequestManager.read_fw_flash_addr_req(_to_device, offset, 2);
                                RequestManager.WaitAnsw();
                                if (RequestManager.answer_req.type == 0x87)
                                {
                                    state++;
                                    script.ProgressReport(40);
                                }
                            }
                            break;
                        case 3:
                            // Chooses the start address of the executing sector's header; state 4
                            // then reads each header from its own start address.
                            if (offset == 0)
                            {
                                if (sector == 1)
                                {
                                    addr = device.FirmwareInProcess.Header1FlashAddrStart;
                                }
                                else
                                    addr = device.FirmwareInProcess.Header2FlashAddrStart;
                            }
                            device.FirmwareInProcess.BytesReaded = 0;
                            state++;
                            script.ProgressReport(60);
                            break;
                        case 4:
                            // BytesReaded is reset before each header read.
                            device.FirmwareInProcess.BytesReaded = 0;
                            addr = device.FirmwareInProcess.Header1FlashAddrStart;

                            // Header 2 is read only after header 1 returned type 0x80.
                            RequestManager.read_fw_flash_req(_to_device, addr, headerLen);
                            RequestManager.WaitAnsw();
                            if (RequestManager.answer_req.type == 0x80)
                            {
                                device.FirmwareInProcess.BytesReaded = 0;
                                addr = device.FirmwareInProcess.Header2FlashAddrStart;
                                RequestManager.read_fw_flash_req(_to_device, addr, headerLen);
                                RequestManager.WaitAnsw();
                                if (RequestManager.answer_req.type == 0x80)
                                {
                                    script.ProgressReport(100);
                                    device.FirmwareInProcess.FWInfoReaded = true;
                                    state++;
                                    return true;
                                }
                            }
                            break;
                    }
                    // Progress resets the retry counter. Otherwise the fourth consecutive failure
                    // in one state returns false, counted only while Mode is ready.
                    if (state != prev_state) retries = 0;
                    else if (++retries > 3) return false;
                }
            }
            return false;
        }

        public static Script EraseFWFull(byte addr, FirmwareContainer container)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Удаление ВПО [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = ScriptSignature.EraseFWFull;
            script.Method = wrkEraseFWFull;
            script.Arguments = new Object[] { addr, container };
            return script;
        }

        private static bool wrkEraseFWFull(ScriptMethod script, ScriptResultArgs result)
        {
            byte dev = (byte)script.Arguments[0];
            FirmwareContainer container = (FirmwareContainer)script.Arguments[1];
            return wrkEraseFWFull(script, dev, container);
        }

        /// <summary>
        /// Needs FWInfoReaded from a prior ReadFWInfo, and returns false without sending anything
        /// if it is not set. It cancels pending actions and picks the record for the area to write:
        /// area 2 uses record 1, and area 1 or any other value uses record 0. It then erases three
        /// regions: both header slots with header length, and the data sectors.
        /// </summary>
        private static bool wrkEraseFWFull(ScriptMethod script, byte dev, FirmwareContainer container)
        {
            bool b = false;
            if ((device.FirmwareInProcess.FWInfoReaded == true) && (device.FirmwareInProcess.FWInfoReaded == true))
            {
                {
                    // Pending actions are cancelled before any erase request is built.
                    RequestManager.CancelAction();
                    uint erase_header_addr = 0;
                    int erase_header = 0;
                    int launchedArea = device.FirmwareInProcess.GetAreaToWrite();
                    if (launchedArea == 2)
                    {
                        erase_header_addr = device.FirmwareInProcess.Header2FlashAddrStart;
                        erase_header = 1;
                    }
                    else if (launchedArea == 1)
                    {
                        erase_header_addr = device.FirmwareInProcess.Header1FlashAddrStart;
                        erase_header = 0;
                    }

                    // The record is indexed from erase_header, which stays 0 when the area is
                    // neither 1 nor 2.
                    FWRecord record = container.Records[erase_header];
                    uint hdrLen = (uint)Marshal.SizeOf(record.Header);
                    uint hdrOffset = record.Header.SectorOffSet[0];
                    uint totalSectorSize = 0;
                    // Total erase size for the data region, summing each listed sector size.
                    // Example: sizes {4096, 0, 2048} give 6144.
                    for (int i = 0; i < record.Header.SectorSize.Length; i++)
                    {
                        if (record.Header.SectorSize[i] != 0)
                            totalSectorSize += record.Header.SectorSize[i];
                    }

                    // Index-aligned with sizes: header 1 slot, header 2 slot, then the data region
                    // starting at the first sector offset.
                    uint[] addrs = new uint[] { device.FirmwareInProcess.Header1FlashAddrStart, device.FirmwareInProcess.Header2FlashAddrStart, hdrOffset };
                    uint[] sizes = new uint[] { hdrLen, hdrLen, totalSectorSize };
                    b = wrkEraseFWInfo(script, dev, addrs, sizes);
                }
            }
            return b;
        }

        /// <summary>
        /// Erases the given address/size pairs. For address 0 or the device attached to the PC, it
        /// marks that device as in boot mode and erases directly. For any other device it first
        /// suspends all devices and gives up if that fails. Success needs answer param 5, followed
        /// by ten 300 ms waits (about 3 s) with progress from 0 to 90.
        /// </summary>
        private static bool wrkEraseFWInfo(ScriptMethod script, byte dev, uint[] addrs, uint[] sizes)
        {
            bool b = false;
            // Copies of both arrays are used on the suspend path; the direct path sends the
            // originals.
            uint[] addrs_dp = new uint[addrs.Length];
            Array.Copy(addrs, addrs_dp, addrs.Length);

            uint[] sizes_dp = new uint[sizes.Length];
            Array.Copy(sizes, sizes_dp, sizes.Length);

            bool accel = false;
            if ((dev == 0) || (dev == device.CommonDevInfo.DevCnnctd2PCAddr))
                accel = true;

            if (device.CommonDevInfo.isDevCnnctd2PCInBootMode == false)
                RequestManager._wrkr_read_dev_state();

            if (accel == true)
            {
                // The attached device is flagged as being in boot mode before the erase request
                // goes out.
                device.CommonDevInfo.Cnnctd2PCDevInBootModeSet(true);
                RequestManager.erase_fw_flash_req(dev, addrs, sizes);
                RequestManager.WaitAnsw();
                if (RequestManager.answer_req.param == 5)
                    b = true;
            }
            else
            {
                // Other devices are only erased after every device has been suspended
                // successfully.
                if (RequestManager._wrkr_suspend_all_devices())
                {
                    RequestManager.erase_fw_flash_req(dev, addrs_dp, sizes_dp);
                    RequestManager.WaitAnsw();
                    if (RequestManager.answer_req.param == 5)
                        b = true;
                }
            }

            if (b == true)
            {
                for (int i = 0; i < 10; i++)
                {
                    script.ProgressReport(i * 10);
                    // The pause is spent in RequestManager.WaitTime, giving the device time after
                    // the erase before the next step.
                    RequestManager.WaitTime(300);
                }
            }
            return b;
        }

        public static Script WriteFWHeader(byte addr, FirmwareContainer container)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Запись заголовка ВПО [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = ScriptSignature.WriteFWHeader;
            script.Method = wrkWriteFWHeader;
            script.Arguments = new Object[] { addr, container };
            return script;
        }

        private static bool wrkWriteFWHeader(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkWriteFWHeader(script, (byte)script.Arguments[0], (FirmwareContainer)script.Arguments[1]);
        }

        /// <summary>
        /// Builds the two headers to write. The slot of the area to write takes the container's
        /// header, and the other slot keeps the header read from the device. Both get AppArea2Start
        /// set to the area number and a new CRC16.
        /// </summary>
        private static bool wrkWriteFWHeader(ScriptMethod script, byte addr, FirmwareContainer container)
        {
            const byte DFLT_HDR_CNT = 2;
            int id = 0;
            // Also selects which slot gets the new header: 1 means slot 0, 2 means slot 1.
            int launcedArea = device.FirmwareInProcess.GetAreaToWrite();
            uint hdrLen = (uint)Marshal.SizeOf(container.Records[id].Header);
            uint[] headersAddrs = new uint[DFLT_HDR_CNT + 1];
            uint[] headersSizes = new uint[DFLT_HDR_CNT + 1];
            CommClassLib.Bootload.t_header_struct[] _headers = new t_header_struct[DFLT_HDR_CNT];
            if (launcedArea == 1)
            {
                id = 0;
                // The slot being replaced takes the container header, and the slot kept uses the
                // header FirmwareInProcess read from the device.
                _headers[0] = container.Records[id].Header;
                _headers[1] = device.FirmwareInProcess.Header2;
            }
            if (launcedArea == 2)
            {
                id = 1;
                _headers[0] = device.FirmwareInProcess.Header1;
                _headers[1] = container.Records[id].Header;
            }
            for (int i = 0; i < _headers.Length; i++)
            {
                // Set before the CRC is computed, so the checksum covers the new value.
                _headers[i].AppArea2Start = (byte)launcedArea;

                byte[] _bytes = CommonUtils.MarshallStructToArray(_headers[i]);
                Array.Resize(ref _bytes, _bytes.Length - 2);
                // The CRC covers every marshalled byte except the last two. Example: a 64-byte
                // header is checksummed over its first 62 bytes.
                _headers[i].crc16 = (UInt16)CrcTool.CRC16ArrTable(_bytes, _bytes.Length);
            }

            bool b = wrkWriteFWHeader(script, addr, _headers);

            return b;
        }

        /// <summary>
        /// Runs once per header. State 0 marshals the next header, 1 reads the flash address for
        /// the current area, 2 is a pass-through, 3 sets the write address to that area's header
        /// start, and 4 writes in 224-byte chunks. After area 1 it switches to area 2 and starts
        /// again at state 0; after area 2 it returns true. headers[0] goes to area 1 and headers[1]
        /// to area 2.
        /// </summary>
        private static bool wrkWriteFWHeader(ScriptMethod script, byte addr, CommClassLib.Bootload.t_header_struct[] headers)
        {
            byte[] _data = null;
            byte areaNum = 1;
            int state = 0;
            int i = 0;
            int length = 0;
            int progress = 0;
            bool termination = false;
            uint writeAddr = 0;
            int headerIndex = 0;
            areaNum = 1;
            if (device.CommonDevInfo.isDevCnnctd2PCInBootMode == false)
                RequestManager._wrkr_read_dev_state();
            // Nothing is written unless suspending all devices succeeds; otherwise the method
            // returns false.
            if (RequestManager._wrkr_suspend_all_devices())
            {
                while (state <= 4)
                {
                    if (RequestManager.Mode == RequestManager_t.t_mode.ready)
                    {
                        switch (state)
                        {
                            case 0:
                                {
                                    if (headers.Length > headerIndex)
                                    {
                                        _data = CommonUtils.MarshallStructToArray(headers[headerIndex++]);
                                        state++;
                                    }
                                    else
                                    {
                                        state = 0xFF;
                                        // Running out of headers before both areas are written
                                        // ends with false.
                                        return false;
                                    }
                                }
                                break;

                            case 1:
                                // Advances only on a type 0x87 answer; any other answer repeats
                                // the request with no limit.
                                RequestManager.read_fw_flash_addr_req(addr, 0, areaNum);
                                RequestManager.WaitAnsw();
                                if (RequestManager.answer_req.type == 0x87) state++;
                                break;

                            case 2:
                                state++;
                                break;

                            case 3:
                                if (areaNum == 1)
                                    writeAddr = device.FirmwareInProcess.Header1FlashAddrStart;
                                else
                                    writeAddr = device.FirmwareInProcess.Header2FlashAddrStart;
                                // The write address must be accepted with type 0xAA and param 16
                                // before any data chunk is sent.
                                RequestManager.write_fw_flash_wr_addr_req(addr, writeAddr);
                                RequestManager.WaitAnsw();
                                if ((RequestManager.answer_req.type == 0xAA) &&
                                    (RequestManager.answer_req.param == 16)) state++;
                                break;

                            case 4:
                                if (i < _data.Length)
                                {
                                    // Example: a 300-byte header goes out as 224 bytes at offset
                                    // 0, then 76 bytes at offset 224 padded to 224.
                                    if (_data.Length > i + 224)
                                    {
                                        length = 224;
                                        termination = false;
                                    }
                                    else
                                    {
                                        length = _data.Length - i;
                                        termination = true;
                                    }
                                    progress = (int)((float)i / (float)(_data.Length) * 100);
                                    script.ProgressReport(progress);
                                    byte[] _fw_info_data = new Byte[length];
                                    if (termination)
                                    {
                                        // The final chunk is grown to 224 and filled with 0xFF,
                                        // then the real bytes are copied over its front, so the
                                        // tail is 0xFF.
                                        Array.Resize(ref _fw_info_data, 224);
                                        for (int j = 0; j < _fw_info_data.Length; j++)
                                            _fw_info_data[j] = 0xFF;
                                    }
                                    Array.Copy(_data, i, _fw_info_data, 0, length);
                                    // The chunk offset is cast to ushort, and the last argument is
                                    // false here, while WriteFWData passes true.
                                    RequestManager.write_fw_flash_req(addr, _fw_info_data, (ushort)(i), false);
                                    RequestManager.WaitAnsw();
                                    // The offset advances only on a 0xAA answer with param 16;
                                    // otherwise the same chunk is resent on the next pass, with no
                                    // limit.
                                    if ((RequestManager.answer_req.type == 0xAA) &&
                                        (RequestManager.answer_req.param == 16)) i += length;
                                }
                                else
                                {
                                    if (areaNum == 1)
                                    {
                                        areaNum = 2;
                                        // Restarting at state 0 marshals headers[1] and repeats
                                        // the address read and write-address steps for area 2.
                                        state = 0;
                                        i = 0;
                                    }
                                    else
                                    {
                                        state = 0xFF;
                                        return true;
                                    }
                                }
                                break;

                            default:
                                script.ProgressReport(100);
                                return true;
                        }
                    }
                }
            }
            return false;
        }
        
        public static Script WriteFWData(byte addr, FirmwareContainer container)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Запись данных ВПО [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = ScriptSignature.WriteFWData;
            script.Method = wrkWriteFWData;
            script.Arguments = new Object[] { addr, container };
            return script;
        }

        private static bool wrkWriteFWData(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkWriteFWData(script, (byte)script.Arguments[0], (FirmwareContainer)script.Arguments[1]);
        }

        /// <summary>
        /// Reads the executing area, picks record area-1, reads the area's flash address and sends
        /// the record key. For each sector it sets the write address to the sector start and writes
        /// its strings in groups of up to three, each at the first string's offset. Each step
        /// repeats until its expected answer arrives, with no limit. It returns true after
        /// Header.SectorCount sectors.
        /// </summary>
        private static bool wrkWriteFWData(ScriptMethod script, byte addr, FirmwareContainer container)
        {
            byte state = 0;
            byte areaNum = 0;
            FWRecord record = null;
            int secID = 0;
            int id = 0;
            while (state <= 6)
            {
                if (RequestManager.Mode == RequestManager_t.t_mode.ready)
                {
                    switch (state)
                    {
                        case 0:
                            // Only a missing answer aborts here; GetAreaToWrite then reads the
                            // area from FirmwareInProcess.
                            RequestManager.get_fw_exe_area_req(addr);
                            if (RequestManager.WaitAnsw() == false) return false;
                            areaNum = device.FirmwareInProcess.GetAreaToWrite();
                            // Areas are numbered from 1 and records from 0, so area 2 uses
                            // Records[1].
                            record = container.Records[areaNum - 1];
                            state++;
                            break;

                        case 1:
                            // This step passes 1 as the second argument, while the header writer
                            // passes 0.
                            RequestManager.read_fw_flash_addr_req(addr, 1, areaNum);
                            RequestManager.WaitAnsw();
                            if (RequestManager.answer_req.type == 0x87) state++;
                            break;

                        case 2:
                            // The record key must be accepted (0xAA, param 16) before data is
                            // written.
                            RequestManager.write_fw_key_req(addr, record.Key);
                            RequestManager.WaitAnsw();
                            if ((RequestManager.answer_req.type == 0xAA) &&
                                (RequestManager.answer_req.param == 16)) state++;
                            break;

                        case 3:
                            state++;
                            break;

                        case 4:
                            // Sets the flash write base to the current sector's start; string
                            // offsets in later requests are relative to it.
                            RequestManager.write_fw_flash_wr_addr_req(addr, record.Firmware[secID].StartAddr);
                            RequestManager.WaitAnsw();
                            if ((RequestManager.answer_req.type == 0xAA) &&
                                (RequestManager.answer_req.param == 16)) state++;
                            break;

                        case 5:
                            CommClassLib.Bootload.FirmwareBlock firmware = record.Firmware[secID];
                            // When every string in the sector has been sent, control moves to the
                            // next sector or ends.
                            if (id < firmware.FW_StringList.Count)
                            {
                                UInt32[] _data = firmware.FW_StringList[id].FWString;
                                UInt32[] _data2 = null;
                                UInt32[] _data3 = null;
                                int length = _data.Length;
                                // Up to three consecutive strings are packed into one request when
                                // the list has them.
                                if (id + 1 < firmware.FW_StringList.Count)
                                {
                                    _data2 = firmware.FW_StringList[id + 1].FWString;
                                    length += _data2.Length;
                                }
                                if (id + 2 < firmware.FW_StringList.Count)
                                {
                                    _data3 = firmware.FW_StringList[id + 2].FWString;
                                    length += _data3.Length;
                                }
                                // The group is written at the offset of its first string.
                                UInt32 _startAddr = (UInt32)firmware.FW_StringList[id].FW_StringOffSet;

                                // Each UInt32 becomes 4 bytes in BitConverter's host byte order.
                                // Example: three strings of 4 words give 48 bytes.
                                byte[] buff = new byte[length * 4];
                                int offset = 0;
                                for (int i = 0; i < _data.Length; i++)
                                {
                                    byte[] temp = BitConverter.GetBytes(_data[i]);
                                    Array.Copy(temp, 0, buff, offset, 4);
                                    offset += 4;
                                }
                                if (_data2 != null)
                                    for (int i = 0; i < _data2.Length; i++)
                                    {
                                        byte[] temp = BitConverter.GetBytes(_data2[i]);
                                        Array.Copy(temp, 0, buff, offset, 4);
                                        offset += 4;
                                    }
                                if (_data3 != null)
                                    for (int i = 0; i < _data3.Length; i++)
                                    {
                                        byte[] temp = BitConverter.GetBytes(_data3[i]);
                                        Array.Copy(temp, 0, buff, offset, 4);
                                        offset += 4;
                                    }

                                RequestManager.write_fw_flash_req(addr, buff, (ushort)_startAddr, true);
                                RequestManager.WaitAnsw();
                                if ((RequestManager.answer_req.type == 0xAA) &&
                                    (RequestManager.answer_req.param == 16))
                                {
                                    // id skips every string in the group, so 10 strings go as
                                    // groups starting at 0, 3, 6 and 9, the last holding one
                                    // string.
                                    id++;

                                    if (_data2 != null)
                                        id++;
                                    if (_data3 != null)
                                        id++;

                                    // Progress is per sector and restarts from near 0 when the
                                    // next sector begins.
                                    float progress = (float)id / (float)firmware.FW_StringList.Count * 100;
                                    script.ProgressReport(progress);
                                }
                                else
                                {
                                    Console.Write("11");
                                }
                            }
                            else
                            {
                                {
                                    secID++;
                                    // The sector count comes from the record header, not from the
                                    // length of record.Firmware.
                                    if (secID < record.Header.SectorCount)
                                    {
                                        id = 0;
                                        state = 4;
                                    }
                                    else
                                        state++;
                                }
                            }
                            break;

                        case 6:
                            return true;

                        default:
                            script.ProgressReport(100);
                            break;
                    }
                }
            }
            return false;
        }

        public static Script VerifyFW(byte addr)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Верификация ВПО [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = ScriptSignature.VerifyWrFW;
            script.Method = wrkVerifyFW;
            script.Arguments = new Object[] { addr };
            return script;
        }

        private static bool wrkVerifyFW(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkVerifyFW(script, (byte)script.Arguments[0]);
        }

        /// <summary>
        /// Success needs an answer from WaitAnsw and then type 0xAA with param 49. Any other answer
        /// returns false after progress has already been set to 100.
        /// </summary>
        private static bool wrkVerifyFW(ScriptMethod script, byte _2dev)
        {
            bool b = false;
            RequestManager.verify_fw_req(_2dev);

            if (RequestManager.WaitAnsw() == false)
                return false;

            script.ProgressReport(100);
            if ((RequestManager.answer_req.type == 0xAA) &&
                (RequestManager.answer_req.param == 49)) b = true;
            return b;
        }

        public static Script StrVerifyFW(byte addr, FirmwareContainer container)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Построчная верификация ВПО [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = ScriptSignature.StrVerifyFW;
            script.Method = wrkStrVerifyFW;
            script.Arguments = new Object[] { addr, container };
            return script;
        }

        private static bool wrkStrVerifyFW(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkStrVerifyFW(script, (byte)script.Arguments[0], (FirmwareContainer)script.Arguments[1]);
        }

        /// <summary>
        /// Takes this address's firmware state from DevFirmware and picks record area-1. It fetches
        /// the exe area, reads the flash address and sends the key, then sends groups of up to
        /// three strings with absolute addresses for comparison. A VerifyResult left false after an
        /// answer ends with false. A missing answer returns false at once.
        /// </summary>
        private static bool wrkStrVerifyFW(ScriptMethod script, byte _to_device, FirmwareContainer container)
        {
            Device_t device = Device_t.Instance;
            // Firmware state is looked up per device through a DataStorageKey built from the
            // address.
            DataStorageKey key = new DataStorageKey(_to_device);
            Firmware firmware = device.DevFirmware.Get(key);

            // The record is chosen from the area stored before this worker sends any request.
            FWRecord record = container.Records[firmware.GetAreaToWrite() - 1];
            byte[] _data;
            byte areaNum = 0;
            bool b = false;
            int secID = 0;
            int id = 0;
            int progress = 0;
            byte state = 0;

            while (state <= 3)
            {
                if (RequestManager.Mode == RequestManager_t.t_mode.ready)
                {
                    switch (state)
                    {
                        case 0:
                            RequestManager.get_fw_exe_area_req(_to_device);
                            b = RequestManager.WaitAnsw();
                            if (b != true) return b;
                            // The area is read again after the exe-area answer and used for the
                            // flash address request.
                            areaNum = firmware.GetAreaToWrite();
                            state++;
                            break;

                        case 1:
                            RequestManager.read_fw_flash_addr_req(_to_device, 1, areaNum);
                            b = RequestManager.WaitAnsw();
                            if (b != true) return b;
                            state++;
                            break;

                        case 2:
                            RequestManager.write_fw_key_req(_to_device, record.Key);
                            b = RequestManager.WaitAnsw();
                            if (b != true) return b;
                            state++;
                            break;

                        case 3:
                            // Reset before each request; the check below reads it after the answer
                            // to this group.
                            firmware.VerifyResult = false;

                            UInt32[] _data1 = record.Firmware[secID].FW_StringList[id].FWString;
                            UInt32[] _data2 = null;
                            UInt32[] _data3 = null;
                            int length = _data1.Length;
                            if (id + 1 < record.Firmware[secID].FW_StringList.Count)
                            {
                                _data2 = record.Firmware[secID].FW_StringList[id + 1].FWString;
                                length += _data2.Length;
                            }
                            if (id + 2 < record.Firmware[secID].FW_StringList.Count)
                            {
                                _data3 = record.Firmware[secID].FW_StringList[id + 2].FWString;
                                length += _data3.Length;
                            }

                            UInt32 _startAddr = (UInt32)record.Firmware[secID].FW_StringList[id].FW_StringOffSet;
                            // Verification sends the absolute address, sector StartAddr plus
                            // string offset, whereas writing sets the sector start once and sends
                            // only the offset.
                            UInt32 realAddr = _startAddr + record.Firmware[secID].StartAddr;

                            int offset = 0;
                            _data = new Byte[length * 4];
                            for (int i = 0; i < _data1.Length; i++)
                            {
                                byte[] temp = BitConverter.GetBytes(_data1[i]);
                                Array.Copy(temp, 0, _data, offset, 4);
                                offset += 4;
                            }
                            if (_data2 != null)
                                for (int i = 0; i < _data2.Length; i++)
                                {
                                    byte[] temp = BitConverter.GetBytes(_data2[i]);
                                    Array.Copy(temp, 0, _data, offset, 4);
                                    offset += 4;
                                }
                            if (_data3 != null)
                                for (int i = 0; i < _data3.Length; i++)
                                {
                                    byte[] temp = BitConverter.GetBytes(_data3[i]);
                                    Array.Copy(temp, 0, _data, offset, 4);
                                    offset += 4;
                                }

                            // Compares one group of up to three strings at its absolute flash
                            // address.
                            RequestManager.verify_by_string_fw_flash_req(_to_device, _data, (UInt32)realAddr);
                            b = RequestManager.WaitAnsw();
                            if (b != true) return b;

                            // Progress is computed before id advances, so it lags by one group.
                            progress = (int)((float)id / (float)(record.Firmware[secID].FW_StringList.Count) * 100);
                            script.ProgressReport(progress);

                            // A mismatch stops verification immediately with b false.
                            if (firmware.VerifyResult == false)
                            {
                                b = false;
                                state++;
                            }
                            else
                            {
                                id++;

                                if (_data2 != null)
                                    id++;
                                if (_data3 != null)
                                    id++;

                                // Example: with 5 strings, groups start at 0 and 3; after the
                                // second group id is 5, so the next sector starts or the loop ends
                                // with b true.
                                if (id >= record.Firmware[secID].FW_StringList.Count)
                                {
                                    secID++;
                                    if (secID < record.Header.SectorCount)
                                        id = 0;
                                    else
                                    {
                                        b = true;
                                        state++;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            return b;
        }

        /// <summary>
        /// Chains the firmware steps in a fixed order. Erase needs FWInfoReaded from ReadFWInfo,
        /// and header and data writes use FirmwareInProcess addresses and the area to write, so the
        /// order must be kept. The steps are built up front with the same address and container.
        /// </summary>
        public static Script UpdateFW(byte addr, FirmwareContainer container, bool launch)
        {
            ScriptContainer script = new ScriptContainer();
            script.Text = "Обновление ВПО [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = ScriptSignature.UpdateFW;

            script.Stack.Add(ReadFWInfo(addr));
            script.Stack.Add(EraseFWFull(addr, container));
            script.Stack.Add(WriteFWHeader(addr, container));
            script.Stack.Add(WriteFWData(addr, container));
            script.Stack.Add(VerifyFW(addr));
            // Launch is added only when requested, so without it the new firmware is written and
            // verified but not started.
            if (launch)
                script.Stack.Add(LaunchFW(addr));

            script.Arguments = new Object[] { addr, container };
            script.SeparateProgress = true;
            return script;
        }

        public static Script LaunchFW(byte addr)
        {
            ScriptMethod script = new ScriptMethod();
            script.Text = "Запуск ВПО [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = ScriptSignature.LaunchFW;
            script.Method = wrkLaunchFW;
            script.Arguments = new Object[] { addr };
            return script;
        }

        private static bool wrkLaunchFW(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkLaunchFW(script, (byte)script.Arguments[0]);
        }

        /// <summary>
        /// Sends the completion request and returns false if no answer arrives. Unless
        /// AddrToDevType gives 5, it then waits ten 500 ms intervals (5 s), reporting 10 each time.
        /// Type 5 skips the wait and reports 100.
        /// </summary>
        private static bool wrkLaunchFW(ScriptMethod script, byte addr)
        {
            RequestManager.fw_complete_req(addr);
            bool b = RequestManager.WaitAnsw();
            if (b != true) return b;
            if (DevUtils.AddrToDevType(addr) != 5)
            {
                for (int i = 0; i < 10; i++)
                {
                    System.Threading.Thread.Sleep(500);
                    script.ProgressReport(10);
                }
            }
            else
                script.ProgressReport(100);
            return b;
        }
    }
}
