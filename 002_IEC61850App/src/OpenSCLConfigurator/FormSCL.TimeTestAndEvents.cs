/*
 * Drives the test and event pages of the configurator form. It saves the server's 61850 data-set
 * settings to XML, runs a clock test, shows per-command test results, and loads, saves, sorts and
 * annotates the device event log. In the clock test, start_next_test (or the master-sync button)
 * sets the shared testTime_* fields and syncs address 209. timer_testTicks then calls
 * TestTime_readTimeReq once per tick. timeTest_updateTime handles each clock reply: it compares
 * the reply with a predicted time and chooses nextRequestedAddr. Event views are rebuilt from
 * device.dev_events. Because _ev_list_refresh only appends rows past the current item count,
 * callers clear lv_events first.
 */
using CommClassLib;
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Device = CommClassLib.Device;


namespace OpenSCLConfigurator
{
    public partial class FormSCL
    {
        /// <summary>
        /// Writes the current data-set settings as indented XML to the file the user picks. The
        /// cast requires server61850_ds.Get() to return a t_server61850_DS_settings object, or it
        /// throws. Cancelling the dialog writes nothing.
        /// </summary>
        private void toolStripMenuItem_save_Click(object sender, EventArgs e)
        {
            using (var sfd = new SaveFileDialog())
            {
                sfd.Filter = "XML (*.xml)|*.xml";
                sfd.DefaultExt = "xml";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    var settings = new XmlWriterSettings();
                    settings.Indent = true;
                    XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(Device.Device_t.t_server61850_DS_settings));
                    using (XmlWriter writer = XmlWriter.Create(sfd.FileName, settings))
                    {
                        Device.Device_t.t_server61850_DS_settings dsSet = (Device.Device_t.t_server61850_DS_settings)device.Settings_61850.server61850_ds.Get();
                        x.Serialize(writer, dsSet);
                    }
                }
            }
        }


        /// <summary>
        /// Rebuilds the parameter list from the members of mainInfo61850.sub_monitor, with their
        /// values. When mainInfo61850 is null the list is left empty.
        /// </summary>
        private void UpdateDebugView()
        {
            lv_Params.Items.Clear();
            if (device.mainInfo61850 != null)
                lv_Params.Items.AddRange(ViewUtils.GetStructMembersWithValues(device.mainInfo61850.sub_monitor, device.mainInfo61850.sub_monitor.GetType()));
        }


        # region TimeTest

        /// <summary>
        /// Handles one clock reading from a device during a clock test. It works out which address
        /// answered and compares the reading with a predicted time. It then fills that address's
        /// columns in the current row, updates the warning and fault counters, and sets
        /// nextRequestedAddr for the next timer tick. Readings that arrive while no test is active
        /// are ignored.
        /// </summary>
        private void timeTest_updateTime(DateTime device_time, byte sourceAddr = 0)
        {
            Console.WriteLine("--> Get time from ");

            /* ПОЛУЧЕНО ВРЕМЯ */


            if (testTime_isActive)
            {

                // Clearing the wait flag lets the next timer tick send a new request at once,
                // instead of spending a tick on the 1000 ms grace wait.
                testTime_waitAnsw = false;
                // A nonzero sourceAddr names the responder directly. Otherwise the reply is
                // credited to the address stored by the last request.
                byte deviceAddr = requestedAddr;
                if (sourceAddr > 0)
                {
                    deviceAddr = sourceAddr;
                }

                // Milliseconds of PC time between the test start and the moment the last request
                // was sent, not the moment the reply arrived.
                int realTimeDiff = (int)(testTime_lastReqRealTime - testTime_startTestRealTime).TotalMilliseconds;

                DateTime predictedTime;
                // With a sync, the expected device time is the time that was sent plus the elapsed
                // PC time. For example, set time 06:59:50.851 and a request 3000 ms after the
                // start give 06:59:53.851. In spying mode there is no sync, so the PC clock at the
                // request is the reference.
                if (!testWithoutSynch)
                {
                    predictedTime = testTime_startTestSetTime.AddMilliseconds(realTimeDiff);
                }
                else
                {
                    predictedTime = testTime_lastReqRealTime;
                }

                // Only minutes, seconds and milliseconds are compared; hour and date do not enter
                // the difference. For example, predicted 06:59:53.851 against device 06:59:53.700
                // gives 151 ms.
                int deltaMSec = (predictedTime.Minute - device_time.Minute) * 60 * 1000 + (predictedTime.Second - device_time.Second) * 1000 + predictedTime.Millisecond - device_time.Millisecond;

                // ColumnSkip is the index of this address's time column; the delta goes in the
                // next column. addr_type indexes the counter and previous-delta arrays. An address
                // outside the five handled below leaves both at 0.
                int ColumnSkip = 0;

                int addr_type = 0;
                Label warning_label = null;
                Label fault_label = null;

                // Each 209 reading starts a new row, and readings from other addresses fill
                // columns of the last row. Per-cell styling is turned off on that row so the
                // colours set below on single cells are drawn.
                if (lv_timeTest.Items.Count > 0 && deviceAddr != 209)
                {
                    lv_timeTest.Items[lv_timeTest.Items.Count - 1].UseItemStyleForSubItems = false;
                }

                // Address 209 opens the row. It writes the row number and the predicted time to
                // columns 0 and 1, and its own reading to columns 2 and 3. The first row after a
                // sync is shaded gray.
                if (deviceAddr == 209)
                {
                    string resTime = predictedTime.ToShortDateString() + " " + predictedTime.ToLongTimeString() + "."
                                     + predictedTime.Millisecond.ToString();

                    ListViewItem i = new ListViewItem();
                    i.Text = (lv_timeTest.Items.Count + 1).ToString();
                    i.SubItems.Add(resTime);
                    if (testTime_firstData)
                    {
                        i.SubItems[0].BackColor = Color.Gray;
                        i.SubItems[1].BackColor = Color.Gray;
                        testTime_firstData = false;
                    }
                    lv_timeTest.Items.Add(i);

                    ColumnSkip = 2;

                    // Normal rotation is 209, 81, 75, 82, 210, then back to 209. The bridge-only
                    // box shortens it to 209 and 210.
                    if (cb_timeTest_bridgeOnly.Checked)
                    {
                        nextRequestedAddr = 210;
                    }
                    else
                    {
                        nextRequestedAddr = 81;
                    }


                    // Index 0 of timeTest_req_counters counts requests sent. Indexes 1 to 5 count
                    // replies per address: 209→1, 81→2, 82→3, 210→4, 75→5.
                    timeTest_req_counters[1]++;
                    addr_type = 1;
                    warning_label = label_timeTest_br_2;
                    fault_label = label_timeTest_br_3;

                    label_timeTest_br_1.Text = "Ответов: " + timeTest_req_counters[1].ToString();
                }
                else if (deviceAddr == 81)
                {
                    ColumnSkip = 4;
                    timeTest_req_counters[2]++;
                    addr_type = 2;
                    warning_label = label_timeTest_mstrCab_2;
                    fault_label = label_timeTest_mstrCab_3;

                    label_timeTest_mstrCab_1.Text = "Ответов: " + timeTest_req_counters[2].ToString();

                    // With the master-only box checked, the rotation is just 209 and 81.
                    if (cb_timeTest_masterOnly.Checked)
                    {
                        nextRequestedAddr = 209;
                    }
                    else
                    {
                        nextRequestedAddr = 75;
                    }
                }
                else if (deviceAddr == 75)
                {
                    // Address 75 has no status labels, so only its counters and columns 10 and 11
                    // are updated.
                    timeTest_req_counters[5]++;
                    addr_type = 5;
                    warning_label = null;
                    fault_label = null;
                    ColumnSkip = 10;
                    nextRequestedAddr = 82;
                }
                else if (deviceAddr == 82)
                {
                    timeTest_req_counters[3]++;
                    addr_type = 3;
                    warning_label = label_timeTest_slvCab_2;
                    fault_label = label_timeTest_slvCab_3;

                    label_timeTest_slvCab_1.Text = "Ответов: " + timeTest_req_counters[3].ToString();


                    ColumnSkip = 6;
                    nextRequestedAddr = 210;
                }
                else if (deviceAddr == 210)
                {
                    timeTest_req_counters[4]++;
                    addr_type = 4;
                    warning_label = label_timeTest_slvBr_2;
                    fault_label = label_timeTest_slvBr_3;

                    label_timeTest_slvBr_1.Text = "Ответов: " + timeTest_req_counters[4].ToString();

                    ColumnSkip = 8;
                    nextRequestedAddr = 209;
                }

                Console.WriteLine(addr_type.ToString());

                try
                {
                    // Pads the last row with empty cells so that the indexes ColumnSkip and
                    // ColumnSkip + 1 exist. If the list has no rows, Items[Count - 1] throws and
                    // the catch below discards the reading.
                    while (lv_timeTest.Items[lv_timeTest.Items.Count - 1].SubItems.Count < ColumnSkip + 2)
                    {
                        lv_timeTest.Items[lv_timeTest.Items.Count - 1].SubItems.Add("");
                    }

                    lv_timeTest.Items[lv_timeTest.Items.Count - 1].SubItems[ColumnSkip].Text = device_time.ToLongTimeString() + "." + device_time.Millisecond.ToString();
                    lv_timeTest.Items[lv_timeTest.Items.Count - 1].SubItems[ColumnSkip + 1].Text = deltaMSec.ToString();
                    // More than 900 ms off marks the cell tomato. It counts as a fault only if the
                    // previous delta for the same address type was also above 900 ms. For example,
                    // -950 followed by 920 is one fault, while 50 followed by 920 is only
                    // coloured.
                    if (Math.Abs(deltaMSec) > 900)
                    {
                        lv_timeTest.Items[lv_timeTest.Items.Count - 1].SubItems[ColumnSkip + 1].BackColor = Color.Tomato;
                        if (Math.Abs(timeTest_previous_delta[addr_type]) > 900)
                        {
                            timeTest_fault_counters[addr_type]++;

                            // With stop-on-error checked, test_count = 0 stops any further cycle.
                            // For 210 it also sets the remaining tick count to 20000, so the
                            // current run keeps polling that many more ticks.
                            if (cb_timeTest_stopInError.Checked)
                            {
                                if (deviceAddr == 209)
                                {
                                    test_count = 0;
                                }
                                else if (deviceAddr == 210)
                                {
                                    test_count = 0;
                                    testTime_reqCount = 500 * 40;
                                }
                            }

                            // Copies the whole faulty row, number and every cell, into the fault
                            // list.
                            ListViewItem err_item = new ListViewItem();
                            err_item.Text = lv_timeTest.Items[lv_timeTest.Items.Count - 1].Text;
                            lv_TimeTestFaults.Items.Add(err_item);

                            for (int subitem_count = 1; subitem_count < lv_timeTest.Items[lv_timeTest.Items.Count - 1].SubItems.Count; subitem_count++)
                            {
                                lv_TimeTestFaults.Items[lv_TimeTestFaults.Items.Count - 1].SubItems.Add(lv_timeTest.Items[lv_timeTest.Items.Count - 1].SubItems[subitem_count].Text);
                            }
                        }
                    }
                    else if (Math.Abs(deltaMSec) > 100)
                    {
                        lv_timeTest.Items[lv_timeTest.Items.Count - 1].SubItems[ColumnSkip + 1].BackColor = Color.Gold;
                        timeTest_warning_counters[addr_type]++;
                    }

                    // Stored on every reading, so the fault rule above always compares two
                    // consecutive readings from the same address type.
                    timeTest_previous_delta[addr_type] = deltaMSec;

                    if (warning_label != null)
                    {
                        warning_label.Text = "Предупр: " + timeTest_warning_counters[addr_type].ToString();
                    }

                    if (fault_label != null)
                    {
                        fault_label.Text = "Ошибок:" + timeTest_fault_counters[addr_type].ToString();
                    }
                }
                catch (Exception exp)
                {

                }


            }
        }

        /// <summary>
        /// Sends one clock-read request to req_addr; address 0 is ignored. Any pending
        /// request-manager action is cancelled first. requestedAddr is stored so that a reply
        /// without a source address is credited to this address.
        /// </summary>
        private void TestTime_readTimeReq(byte req_addr)
        {
            if (req_addr > 0)
            {
                DevAddAndReqHolderStruct temp = new DevAddAndReqHolderStruct();

                ReqMan.CancelAction();
                temp.add = req_addr;
                temp.holder = t_request_manager_req_holder_type.REQ_HOLDER_EXTERNAL_UTILITY;
                requestedAddr = req_addr;


                ReqMan.ReadDevClock(temp);
                // Taken after ReadDevClock is issued. timeTest_updateTime measures its predicted
                // time from this moment.
                testTime_lastReqRealTime = DateTime.Now;

                // Addresses of 128 and above use REQ; lower ones use REQ_CTRL.
                if (req_addr >= 128)
                {
                    ReqType = t_ph_iec_101_symbols.REQ;
                }
                else
                {
                    ReqType = t_ph_iec_101_symbols.REQ_CTRL;
                }
                timeTest_req_counters[0]++;
                label57.Text = "Запросов: " + timeTest_req_counters[0].ToString();

                Console.WriteLine("<-- Read time from " + req_addr.ToString());
            }
        }

        /// <summary>
        /// Test pacing: each tick uses up one unit of testTime_reqCount. When it reaches 0 or below
        /// the run stops, and another cycle starts if test_count is not 0. Otherwise the tick
        /// either grants a 1000 ms grace for an outstanding reply or sends the next request.
        /// </summary>
        private void timer_testTicks_Tick(object sender, EventArgs e)
        {
            // The 10000 ms first interval set at start and the 1000 ms grace last one tick only.
            // Each tick goes back to 250 ms.
            timer_testTicks.Interval = 250;
            testTime_reqCount--;
            if (testTime_reqCount <= 0)
            {
                l_timeTest_cycleCounter.Text = "Циклов:" + timeTest_cycleCounter.ToString();
                timer_testTicks.Stop();
                timer_testTicks.Enabled = false;
                testTime_isActive = false;

                if (test_count != 0)
                {
                    start_next_test();
                }
            }
            else
            {
                // Still waiting means no reply came within the last tick. This tick only clears
                // the flag and waits 1000 ms; the request after that is sent whether or not a
                // reply came.
                if (testTime_waitAnsw)
                {
                    testTime_waitAnsw = false;
                    timer_testTicks.Interval = 1000;
                    return;
                }
                // nextRequestedAddr is then reset to 209. If a reply arrives, timeTest_updateTime
                // overwrites it with the next address in the rotation. If no reply arrives, the
                // rotation starts again at 209.
                TestTime_readTimeReq(nextRequestedAddr);
                nextRequestedAddr = 209;

                testTime_waitAnsw = true;
            }
        }






        #region Create_Spying_buttons

        /// <summary>
        /// Starts one run synced to a fixed time of today 06:01:52, with 41 ticks and a 10000 ms
        /// first wait. It keeps the current testWithoutSynch and nextRequestedAddr.
        /// </summary>
        private void but_timeTest_sendSynchToMaster_Click(object sender, EventArgs e)
        {
            testTime_firstData = true;

            //10000 миллисекунд таймаут
            timer_testTicks.Interval = 10000;
            timer_testTicks.Enabled = true;
            testTime_reqCount = 41;


            lv_timeTest.Items.Clear();
            lv_TimeTestFaults.Items.Clear();

            testTime_isActive = true;
            testTime_startTestRealTime = DateTime.Now;
            // testTime_startTestSetTime has 0 ms here. The extra 300 ms goes only into the mSec
            // value sent below, not into this base that predictions start from.
            testTime_startTestSetTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 6, 1, 52);


            sCP56 syncTime;
            // The sCP56 year is stored as an offset from 2000, in one byte.
            syncTime.Year = (byte)(testTime_startTestSetTime.Year - 2000);
            syncTime.Month = (byte)(testTime_startTestSetTime.Month);
            syncTime.Day = (byte)(testTime_startTestSetTime.Day);
            syncTime.Hour = (byte)(testTime_startTestSetTime.Hour);
            syncTime.Min = (byte)(testTime_startTestSetTime.Minute);
            syncTime.mSec = (UInt16)(testTime_startTestSetTime.Second * 1000 + 300);
            requestedAddr = 209;
            ReqMan.timesynch_req(209, syncTime);
            Console.WriteLine("<-- Set time to master bridge");
        }

        private void but_timeTest_sendSynchToSlave_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Setting both counters to 0 makes the next tick end the run, and test_count 0 stops a
        /// further cycle from starting.
        /// </summary>
        private void but_timeTest_stopCyclicTest_Click(object sender, EventArgs e)
        {
            test_count = 0;
            testTime_reqCount = 0;
        }


        /// <summary>
        /// Starts test_count synced cycles. The base time is today 06:59:50.220. start_next_test
        /// adds 631 ms before each sync, so cycle 1 syncs to 06:59:50.851 and cycle 2 to
        /// 06:59:51.482.
        /// </summary>
        private void but_timeTest_startCyclicTest_Click(object sender, EventArgs e)
        {
            lv_timeTest.Items.Clear();
            lv_TimeTestFaults.Items.Clear();

            testTime_startTestSetTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 6, 59, 50);
            testTime_startTestSetTime = testTime_startTestSetTime.AddMilliseconds(220);

            test_add_val = 631;
            timeTest_cycleCounter = 0;
            // start_next_test decrements the count before each run, and runs stop when it reaches
            // 0. A value of N therefore gives N runs.
            test_count = Convert.ToInt32(nud_timeTest_cycleQuantity.Value);
            testWithoutSynch = false;
            start_next_test();
        }



        /// <summary>
        /// One run without a sync. Device clocks are compared with the PC clock at each request.
        /// The first request goes to whatever nextRequestedAddr currently holds.
        /// </summary>
        private void b_timeTest_startSpying_Click(object sender, EventArgs e)
        {
            lv_timeTest.Items.Clear();
            lv_TimeTestFaults.Items.Clear();

            timeTest_cycleCounter = 0;
            test_count = 1;
            testWithoutSynch = true;
            start_next_test();
        }

        private void b_timeTest_stopSpying_Click(object sender, EventArgs e)
        {
            test_count = 0;
            testTime_reqCount = 0;
        }

        /// <summary>
        /// Begins one run: it marks the next 209 row as first (gray), uses up one cycle and shifts
        /// the sync time. It arms the timer with a 10000 ms first wait, sets the tick budget and,
        /// unless spying, syncs address 209.
        /// </summary>
        private void start_next_test()
        {
            testTime_firstData = true;
            test_count--;
            testTime_startTestSetTime = testTime_startTestSetTime.AddMilliseconds(test_add_val);

            timeTest_cycleCounter++;


            timer_testTicks.Interval = 10000;
            timer_testTicks.Enabled = true;

            if (!testWithoutSynch)
            {
                // Five ticks per rotation plus one, for example 8 cycles × 5 + 1 = 41 ticks. Grace
                // ticks also use up the budget, so missed replies shorten the run.
                testTime_reqCount = Convert.ToInt32(nud_timeTest_requestCyclesCount.Value) * 5 + 1;
            }
            else
            {
                testTime_reqCount = Convert.ToInt32(nud_timeTest_spyingCyclesCount.Value) * 5 + 1;
            }

            testTime_isActive = true;
            testTime_startTestRealTime = DateTime.Now;

            if (!testWithoutSynch)
            {
                sCP56 syncTime;
                syncTime.Year = (byte)(testTime_startTestSetTime.Year - 2000);
                syncTime.Month = (byte)(testTime_startTestSetTime.Month);
                syncTime.Day = (byte)(testTime_startTestSetTime.Day);
                syncTime.Hour = (byte)(testTime_startTestSetTime.Hour);
                syncTime.Min = (byte)(testTime_startTestSetTime.Minute);
                // Seconds and milliseconds packed into one value, for example 50.851 s → 50851.
                // The maximum, 59999, fits in UInt16.
                syncTime.mSec = (UInt16)(testTime_startTestSetTime.Second * 1000 + testTime_startTestSetTime.Millisecond);
                requestedAddr = 209;
                // The rotation restarts at 209 after every sync.
                nextRequestedAddr = 209;
                ReqMan.timesynch_req(209, syncTime);
                Console.WriteLine("<-- Set time to master bridge");
            }
        }

        #endregion Create_Spying_buttons

        /// <summary>
        /// Sends the three text-box values as a test configuration to address 209. Convert.ToUInt16
        /// throws on text that is not a number or is above 65535, and nothing is sent then.
        /// </summary>
        private void button_startTest_Click(object sender, EventArgs e)
        {
            Device.Device_t.t_test_struct TestSettings = new Device.Device_t.t_test_struct();
            TestSettings.active_phase_ms = Convert.ToUInt16(textBox_test_actLen.Text);
            TestSettings.nbr = Convert.ToUInt16(textBox_test_nbr32.Text);
            TestSettings.passive_phase_ms = Convert.ToUInt16(textBox_test_pauseLen.Text);

            ReqMan.write_test_req(209, TestSettings);
        }

        /// <summary>
        /// Only requests the results. The grid is filled by UpdateTestResultStatus from
        /// device.TestResults.
        /// </summary>
        private void button_getLogTest_Click(object sender, EventArgs e)
        {
            ReqMan.ReadTestResults(t_request_manager_req_holder_type.REQ_HOLDER_EXTERNAL_UTILITY, 209);
        }

        /// <summary>
        /// The target address comes from the cabinet-test text box; Convert.ToByte throws unless
        /// the text is 0 to 255.
        /// </summary>
        private void button_ClrSettings_Click(object sender, EventArgs e)
        {
            //target_address, req_holder
            ReqMan.ResetSettings(Convert.ToByte(tb_CabinetTest_addr.Text), t_request_manager_req_holder_type.REQ_HOLDER_EXTERNAL_UTILITY);
        }

        /// <summary>
        /// Fills one grid row per command for up to 32 commands. cmd_count holds four counters per
        /// command: no control, local, remote and fault at i*4 to i*4+3. A command gets a row only
        /// when all four exist, so a null or short array leaves rows missing.
        /// </summary>
        public void UpdateTestResultStatus()
        {
            dgv_testResult.Rows.Clear();
            for (int i = 0; i < 32; i++)
            {
                if (device.TestResults.cmd_count != null && device.TestResults.cmd_count.Length > i * 4 + 3)
                {

                    ushort non_control = device.TestResults.cmd_count[i * 4];
                    ushort local = device.TestResults.cmd_count[i * 4 + 1];
                    ushort remote = device.TestResults.cmd_count[i * 4 + 2];
                    ushort fault = device.TestResults.cmd_count[i * 4 + 3];
                    // The sum is taken as an int, so four ushort counters cannot overflow it. A
                    // zero sum leaves every percentage at 0 and avoids dividing by zero.
                    int sum = non_control + local + remote + fault;
                    float local_perc = 0;
                    float remote_perc = 0;
                    float non_perc = 0;
                    float fault_perc = 0;
                    if (sum > 0)
                    {
                        // Percentages are rounded to three decimals. For example, counts 1, 2, 1,
                        // 0 give sum 4, so 25%, 50%, 25% and 0%.
                        local_perc = (float)Math.Round((local * 100.0f) / sum, 3);
                        non_perc = (float)Math.Round((non_control * 100.0f) / sum, 3);
                        remote_perc = (float)Math.Round((remote * 100.0f) / sum, 3);
                        fault_perc = (float)Math.Round((fault * 100.0f) / sum, 3);
                    }

                    string _non_control = non_control.ToString() + " (" + non_perc.ToString() + "%)";
                    string _local = local.ToString() + " (" + local_perc.ToString() + "%)";
                    string _remote = remote.ToString() + " (" + remote_perc.ToString() + "%)";
                    string _fault = fault.ToString() + " (" + fault_perc.ToString() + "%)";
                    string _min = device.TestResults.min_time[i].ToString();
                    string _max = device.TestResults.max_time[i].ToString();
                    string _avg = device.TestResults.mean_time[i].ToString();
                    string _missed = device.TestResults.missed_cmd[i].ToString();



                    // Grid columns: 1-based command number, the four counts with percentages, then
                    // min, max and mean time and missed commands.
                    dgv_testResult.Rows.Add((i + 1), _non_control, _local, _remote, _fault, _min, _max, _avg, _missed);
                }
            }
        }

        #endregion TimeTest

        #region Events

        private void btn_get_events_from_dev_Click_1(object sender, EventArgs e)
        {
            // Asks the request manager for all events of the device at CurrToDevAddr.
            ReqMan.GetAllEvents(CurrToDevAddr);
        }

        private void btn_get_all_events_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Appends events from a saved compressed container to device.dev_events, then rebuilds the
        /// list.
        /// </summary>
        private void btn_load_events_Click(object sender, EventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    var DevDataFlow = new DeviceDataFlow();

                    var dataLoaded = new DeviceDataContainer();

                    ofd.Filter = "ZIP (*.zip)|*.zip";
                    ofd.DefaultExt = "zip";
                    // The serializer needs the device's extra types to read the event array stored
                    // inside the container.
                    DevDataFlow.extraTypes = Device.Device_t.GetSupportedSerializeableTypes();
                    DevDataFlow.LoadCompressedXml(ref dataLoaded, ofd.FileName);

                    // The do/while(false) gives a block that each check can leave with break. A
                    // missing Info or a container that is not an event container is skipped
                    // without a message; only a failed hash is reported.
                    do
                    {
                        if (dataLoaded.Info == null)
                        {
                            break;
                        }

                        if (!dataLoaded.CheckHash())
                        {
                            MessageBox.Show("События в файле были повреждены");
                            break;
                        }

                        if (dataLoaded.ContainerType != t_ContainerType.DEVICE_EVENTS)
                        {
                            break;
                        }
                        // Save writes the events as element 0 of an object array, so element 0 is
                        // read back here. Loaded events are added to those already present, not
                        // put in their place.
                        var evLooded = ((object[])dataLoaded.Info)[0] as Device.Device_t.t_Event[];
                        device.dev_events.AddRange(evLooded);
                        // Cleared because refresh only appends past the current row count; without
                        // it the merged list would not be redrawn from the start.
                        lv_events.Items.Clear();
                        UpdateEvents();
                        break;
                    }
                    while (false);
                }
            }
        }



        private void b_save_events_as_Click(object sender, EventArgs e)
        {
        }

        private void b_save_events_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The save format follows the chosen extension, compared case-insensitively. PDF reports
        /// the rows currently in lv_events, so an active filter applies. ZIP stores every event in
        /// device.dev_events. Any other extension writes nothing, and errors are shown in a message
        /// box.
        /// </summary>
        private void b_save_events_xml_Click(object sender, EventArgs e)
        {
            using (var sfd = new SaveFileDialog())
            {
                sfd.Filter = "PDF (*.pdf)|*.pdf|ZIP (*.zip)|*.zip";
                sfd.DefaultExt = "zip";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        string ext = Path.GetExtension(sfd.FileName);
                        switch (ext.ToLower())
                        {

                            case ".pdf":
                                var comments = new List<string>();

                                // Passes an empty comment list and the BSDU_61850 device type to
                                // the report generator.
                                report_manager.GenerateEventsReport(sfd.FileName, lv_events.Items, comments, t_dev_type.BSDU_61850);
                                break;
                            case ".zip":
                                using (var DevDataFlow = new DeviceDataFlow())
                                {
                                    DevDataFlow.extraTypes = Device.Device_t.GetSupportedSerializeableTypes();
                                    var dataSaved = new DeviceDataContainer();
                                    dataSaved.User = new String(device.session_info.cbnt_worker_surname);
                                    dataSaved.DevType = t_cbnt_ntwrk_dev_type.OSU;
                                    dataSaved.ContainerType = t_ContainerType.DEVICE_EVENTS;
                                    List<object> evList = new List<object>();
                                    // The whole event array is wrapped as a single element,
                                    // matching the index 0 that the load path reads.
                                    evList.Add(device.dev_events.ToArray());

                                    dataSaved.Info = evList.ToArray();
                                    // Computed after all fields are set; loading rejects the file
                                    // when CheckHash fails.
                                    dataSaved.ComputeHash();

                                    DevDataFlow.Save2CompressedXml(ref dataSaved, sfd.FileName, "events.xml");
                                }
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        private void b_clear_events_Click(object sender, EventArgs e)
        {
        }

        private void btn_ev_filters_cancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The list is cleared first because refresh only appends; UpdateEvents then rebuilds it
        /// with or without filters.
        /// </summary>
        private void btn_ev_filters_apply_Click(object sender, EventArgs e)
        {
            lv_events.Items.Clear();
            UpdateEvents();
        }

        private void b_clear_events_list_Click(object sender, EventArgs e)
        {
            // Removes the events from memory as well as from the view, so a later save or PDF
            // report has no events.
            device.dev_events.Clear();
            lv_events.Items.Clear();
            UpdateEvents();
        }

        private void b_get_events_from_fram_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sorts the event list by the clicked column. The sort direction is kept as a "&gt; "
        /// (ascending) or "&lt; " (descending) prefix on the header text. A new column starts
        /// ascending, and clicking the same column again switches the direction.
        /// </summary>
        private void lv_events_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ColumnHeader new_sorting_column = lv_events.Columns[e.Column];
            SortOrder sorting_order;
            if (SortingColumn == null)
            {
                // New column. Sort ascending.
                sorting_order = SortOrder.Ascending;
            }
            else
            {
                // See if this is the same column.
                if (new_sorting_column == SortingColumn)
                {
                    // Same column. Switch the sort order.
                    if (SortingColumn.Text.StartsWith("> "))
                    {
                        sorting_order = SortOrder.Descending;
                    }
                    else
                    {
                        sorting_order = SortOrder.Ascending;
                    }
                }
                else
                {
                    // New column. Sort ascending.
                    sorting_order = SortOrder.Ascending;
                }

                // Remove the old sort indicator.
                SortingColumn.Text = SortingColumn.Text.Substring(2);
            }

            // Display the new sort order.
            SortingColumn = new_sorting_column;
            if (sorting_order == SortOrder.Ascending)
            {
                SortingColumn.Text = "> " + SortingColumn.Text;
            }
            else
            {
                SortingColumn.Text = "< " + SortingColumn.Text;
            }

            //// Create a comparer.
            lv_events.ListViewItemSorter =
               new ListViewComparer(e.Column, sorting_order);

            //// Sort.
            lv_events.Sort();
        }

        /// <summary>
        /// Chooses between the filtered and unfiltered refresh. Filtering is used when the
        /// time-sync box or either date picker is checked. The filtered refresh gets the date range
        /// and the event-type and object-type lists, which are passed empty.
        /// </summary>
        private void UpdateEvents()
        {
            List<t_event_group_type> ev_items_ev_type = new List<t_event_group_type>();
            // Unchecked date pickers leave the widest range, from DateTime.MinValue to
            // DateTime.MaxValue.
            DateTime dat_time_from = DateTime.MinValue;
            DateTime dat_time_to = DateTime.MaxValue;




            List<byte> ev_items_obj_type = new List<byte>();

            List<string> filters = new List<string>();

            bool do_filter = false;

            if (cb_filter_timeSynchEvents.Checked == true)
            {
                do_filter = true;
            }

            if (date_pckr_event_filters_from.Checked)
            {
                // .Date cuts the picked value to midnight of that day.
                dat_time_from = date_pckr_event_filters_from.Value.Date;
                filters.Add("(По дате: от " + dat_time_from.ToShortDateString() + ")");
                do_filter = true;
            }

            if (date_pckr_event_filters_to.Checked)
            {

                dat_time_to = date_pckr_event_filters_to.Value.Date;
                filters.Add("(По дате: до " + dat_time_to.ToShortDateString() + ")");
                do_filter = true;
            }

            if (do_filter)
            {
                _ev_list_refresh(ev_items_ev_type, dat_time_from, dat_time_to, ev_items_obj_type, ref lv_events);
            }
            else
            {
                _ev_list_refresh(ref lv_events);
            }
        }

        /// <summary>
        /// Appends list rows for events not yet shown, starting at the current row count. This
        /// assumes the existing rows match the first events in dev_events, in order. Rows are built
        /// in a temporary list and added in one batch between BeginUpdate and EndUpdate.
        /// </summary>
        private void _ev_list_refresh(ref ListView _sender)
        {
            bool GlobalFormat = false;


            device_event_count = device.dev_events.Count;
            List<ListViewItem> tempItems = new List<ListViewItem>();

            _sender.BeginUpdate();

            for (int i = _sender.Items.Count; i < device.dev_events.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                Device.Device_t.t_Event curElement = device.dev_events[i];

                DateTime date_time;

                date_time = new DateTime();
                try
                {
                    // An exception while parsing the CP56 time is handled like a failed parse.
                    GlobalFormat = CommonUtils.TryParseTimeFromCP56(curElement.time, ref date_time);
                }
                catch
                {
                    GlobalFormat = false;
                }


                item.Text = (i + 1).ToString();
                ListViewItem.ListViewSubItem new_dat = new ListViewItem.ListViewSubItem();

                if (GlobalFormat)
                {
                    new_dat.Text = date_time.ToString() + ":" + date_time.Millisecond.ToString();
                    new_dat.Tag = date_time;
                }
                else
                {
                    // A time that cannot be parsed shows the raw value in a bold pink row. The Tag
                    // holds the default DateTime.
                    new_dat.Text = "[!!!]Неверная дата/время: " + curElement.time.ToString(); ;
                    new_dat.Tag = date_time;
                    Font itemFont = new Font(item.Font, FontStyle.Bold);
                    item.Font = itemFont;
                    item.BackColor = Color.Pink;
                }

                item.SubItems.Add(new_dat);

                item.SubItems.Add(curElement.hb_add_ie.ToString());
                item.SubItems.Add(curElement.lb_add_ie.ToString());

                byte buf_iec10x = curElement.obj_ie;

                // Bit 0x80 of obj_ie marks a test event. The bit is cleared before the description
                // lookup, for example 0x85 → 0x05, and test events get no detail text.
                if ((buf_iec10x & 0x80) != 0)
                {
                    buf_iec10x ^= 0x80;
                    string ev_desc = "!!!Тестовое событие!!! " + device.GetEventDesсription(buf_iec10x);

                    Font itemFont = new Font(item.Font, FontStyle.Bold);
                    item.SubItems.Add(ev_desc);
                    item.Font = itemFont;
                    item.BackColor = Color.Pink;
                }
                else
                {
                    // Normal events get their base description plus detail text built from the two
                    // parameter bytes.
                    string ev_desc2 = _ev_list_event_modification(device.GetEventDesсription(curElement.obj_ie), curElement.obj_ie, curElement.hb_add_ie, curElement.lb_add_ie);




                    item.SubItems.Add(ev_desc2);
                }

                tempItems.Add(item);
            }

            _sender.Items.AddRange(tempItems.ToArray());
            _sender.EndUpdate();
        }

        /// <summary>
        /// Unchecks the event-type filters and both date pickers. Every control in
        /// gb_ev_filters_type must be a CheckBox, or the cast throws.
        /// </summary>
        private void _clear_ev_filters()
        {
            foreach (var gb_item in gb_ev_filters_type.Controls)
            {
                ((CheckBox)gb_item).Checked = false;
            }

            date_pckr_event_filters_from.Checked = false;
            date_pckr_event_filters_to.Checked = false;
        }

        /// <summary>
        /// Appends detail text to an event description, based on the event type and the two
        /// parameter bytes. Combinations that are not handled return event_text unchanged.
        /// </summary>
        private string _ev_list_event_modification(string event_text, byte type, byte param1, byte param2)
        {
            string res = event_text;
            string set_name = "";

            switch ((Device.Device_t.BI2_event_types)type)
            {
                case Device.Device_t.BI2_event_types.AccessDenial:

                    if (param1 == 1)
                    {
                        res += "Открыт сеанс связи с ПК";
                    }
                    else
                    if (param1 == 2)
                    {
                        res += "Закрыт сеанс связи с ПК";
                    }
                    else
                    if (param1 == 3)
                    {
                        res += "Прочитан журнал событий сетевого модуля";
                    }
                    else
                    if (param1 == 4)
                    {
                        res += "Применены новые настройки";
                        // When param2 has no entry, TryGetValue sets set_name to null, and adding
                        // null to a string adds nothing.
                        settings_type_names_collection.TryGetValue(param2, out set_name);
                        res += set_name;
                    }
                    else
                    if (param1 == 5)
                    {
                        res += "Получен запрос на сохранение новых настроек";
                        settings_type_names_collection.TryGetValue(param2, out set_name);
                        res += set_name;
                    }

                    break;

                case Device.Device_t.BI2_event_types.clockSync:
                    if (param2 == 1)
                    {
                        res += "NTP: найден";
                    }
                    else if (param2 == 2)
                    {
                        res += "NTP: потерян";
                    }
                    else if (param2 == 0x21)
                    {
                        res += "NMEA: найден";
                    }
                    else if (param2 == 0x22)
                    {
                        res += "NMEA: потерян";
                    }
                    break;
                case Device.Device_t.BI2_event_types.Time_Synchronization:
                    if (param2 == 2)
                    {
                        res += " по NTP";
                    }
                    else if (param2 == 3)
                    {
                        res += " по NMEA";
                    }
                    break;
                case Device.Device_t.BI2_event_types.Restarted:
                    settings_type_names_collection.TryGetValue(param1, out set_name);
                    res += set_name;
                    break;
                case Device.Device_t.BI2_event_types.MMS_connstuchedSwitch:
                    if (param1 == 0)
                    {
                        res += " при ошибке";
                    }
                    else if (param1 == 5)
                    {
                        res += " по запросу от пользователя.";
                    }
                    else if (param1 == 9)
                    {
                        res += " по истечению периода следящего таймера.";
                    }
                    break;
                case Device.Device_t.BI2_event_types.IEC104ConnectionClose:
                    // When isDeviceFwOlder("1.2.16") returns true, param1 is forced to 0, so every
                    // such event reads as a new-connection request.
                    if (device.mainInfo61850.isDeviceFwOlder("1.2.16")) //прошивка была доработана по коду 
                    {
                        param1 = 0;
                    }


                    if (param1 == 0)
                    {
                        res += "Получен запрос от клиента на новое соединение.";
                    }
                    else if (param1 == 1)
                    {
                        res += "Получен запрос от клиента на закрытие соединения.";
                    }
                    else if (param1 == 2)
                    {
                        res += "Закрытие соединения.";
                    }
                    else if (param1 == 3)
                    {
                        res += "Закрытие соединения (Вышел таймаут Т1).";
                    }
                    else if (param1 == 4)
                    {
                        res += "Закрытие соединения (Вышел таймаут Т3).";
                    }
                    else if (param1 > 16)
                    {
                        res += "Закрытие соединения ";
                        if (param1 == 17)
                        {
                            res += "(Сообщение формата I имеет неверную длину " + param2.ToString() + " байт).";
                        }
                        else if (param1 == 18)
                        {
                            res += "(Ошибка порядкого номера принятых кадров. Длина " + param2.ToString() + " байт).";
                        }
                        else if (param1 == 19)
                        {
                            res += "(Ошибка порядкого номера отправленных кадров. Длина " + param2.ToString() + " байт).";
                        }
                        else if (param1 == 20)
                        {
                            res += "(Ошибка порядкого номера отправленных кадров в сообщении формата S. Длина " + param2.ToString() + " байт).";
                        }
                    }

                    break;
                case Device.Device_t.BI2_event_types.ControlKeysSwitching:
                    // param1 above 0x80 numbers a command-direction key, for example 0x83 → 3.
                    // Exactly 0x80 and below counts as a general key with its raw number.
                    if (param1 > 0x80)
                    {
                        res += " направлений команд №" + (param1 - 0x80).ToString();
                    }
                    else
                    {
                        res += " общего №" + (param1).ToString();
                    }
                    // param2 0 means off; any other value means on.
                    if (param2 == 0)
                    {
                        res += " (ОТКЛЮЧЕН-OFF)";
                    }
                    else
                    {
                        res += " (ВКЛЮЧЕН-ON)";
                    }
                    break;
                case Device.Device_t.BI2_event_types.AWP_Timer:
                    // param1 is zero-based here, so 0 is shown as №1.
                    res += " №" + (param1 + 1).ToString() + " НЕ АКТИВНА (Закончен период TimeAllowedToLive)";
                    break;
                case Device.Device_t.BI2_event_types.Link_State_Change:
                case Device.Device_t.BI2_event_types.Link_State_Change_Two:
                    // param1 2 means LAN_B; every other value is shown as LAN_A.
                    if (param1 == 2)
                        res += " (LAN_B)";
                    else res += " (LAN_A)";
                    break;
                case Device.Device_t.BI2_event_types.AWP_TimerStart:
                    // Here the number comes from param2, not param1, and is also shown one-based.
                    res += " №" + (param2 + 1).ToString() + " АКТИВНА";
                    break;
                case Device.Device_t.BI2_event_types.AlarmIndication:
                    // param1 is read as an alarm parameter; values with no case below add nothing.
                    switch ((Device.Device_t.BI2_event_alarm_params)param1)
                    {
                        case Device.Device_t.BI2_event_alarm_params.BOD_RX_Goose_Fault:
                            res += ". Неисправность приема Goose";
                            break;
                        case Device.Device_t.BI2_event_alarm_params.BOD_TX_Goose_Fault:
                            res += ". Неисправность отправки Goose";
                            break;
                        case Device.Device_t.BI2_event_alarm_params.BOD_RX_Goose_Violation:
                            res += ". Нарушение приема Goose";
                            break;
                        case Device.Device_t.BI2_event_alarm_params.BOD_TX_Goose_Violation:
                            res += ". Нарушение отправки Goose";
                            break;
                        case Device.Device_t.BI2_event_alarm_params.BOD_KC_Request_Violation:
                            res += ". Нарушение опроса ключей команд";
                            break;
                        default: break;
                    }
                    break;
                default: break;
            }

            return res;
        }


        #endregion Events
    }
}
