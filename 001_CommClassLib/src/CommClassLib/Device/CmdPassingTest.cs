/*
 * Runs a timer-driven test that checks whether one device command is carried through the network.
 * It starts the test on the device that owns the command, waits for the ERM nodes to report their
 * reaction matrices, and compares each report with a reference built locally from that node's link
 * matrix and the current key states. RunTest checks the request and picks the first stage;
 * TimerTick then does one stage per tick. The public callbacks move the stage on when the request
 * manager answers for this test's holder. A sequence mode queues command numbers in CmdList and
 * reruns RunTest for each until the list empties, a failure pauses it, or Pause or Stop is asked
 * for. State changes go out through three delegates, and progress is written to the RichTextBox.
 */
using CommClassLib.Utils;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    public class CmdPassingTest
    {
        /// <summary>
        /// Working copy of the test parameters; RunTest rewrites its nbr into the per-device
        /// command number plus 23, so it no longer holds the number the caller passed.
        /// </summary>
        private Device_t.t_test_struct Entity;
        private RequestManager.RequestManager_t ReqMan;
        private Device_t Device;
        /// <summary>
        /// Current step of the state machine; TimerTick and every callback switch on it, so a
        /// callback arriving in any other stage is ignored.
        /// </summary>
        public t_dev_test_stage_type TestStage;
        public t_cmd_passing_test_type TestType;
        public t_dev_test_state_type State;
        /// <summary>
        /// Set by processing_result and read once in CHECK_TEST_RESULT, which resets it to NONE.
        /// </summary>
        private t_dev_test_result_type Result;
        /// <summary>
        /// Addresses of nodes whose reaction matched the reference, rebuilt on each
        /// processing_result and sent in the end-OK event write.
        /// </summary>
        private List<byte> TestSuccDevList;
        /// <summary>
        /// Addresses of nodes whose reaction did not match, sent in the end-fail event write.
        /// </summary>
        private List<byte> TestUnsuccDevList;
        /// <summary>
        /// Tag passed with every request; callbacks compare the holder they get against it and drop
        /// responses that carry another holder.
        /// </summary>
        private t_request_manager_req_holder_type TestReqHolder;
        /// <summary>
        /// Address of the device that owns the command under test, from (nbr - 1) / 8 + 33;
        /// processing_result uses it again to rebuild the global command index.
        /// </summary>
        private byte DeviceUnderTestAdd;
        /// <summary>
        /// Holds the MM address list plus 33 while a command is being checked or a sequence is
        /// being built, and is then replaced by the ERM list; HostRcvdMxReaction and
        /// processing_result walk that ERM list.
        /// </summary>
        private List<byte> DevAddLst;
        /// <summary>
        /// Global 1-based command numbers still to test in sequence mode; the head is the command
        /// in progress and is removed only at the STOP stage.
        /// </summary>
        private List<ushort> CmdList;
        /// <summary>
        /// Reference reaction built per node: 24 relay flags and 64 command flags, sized in the
        /// constructor to match the loops that clear and compare it.
        /// </summary>
        private Device_t.t_mx_reaction_struct MxReactionRef;
        private RichTextBox Log;
        /// <summary>
        /// A Windows Forms timer, so ticks run on the UI thread; it is used as a one-shot that
        /// every tick stops and test_stage_set_and_timer_start rearms.
        /// </summary>
        private Timer Timer;
        private System.DateTime CurrentTime;
        /// <summary>
        /// Counts incomplete reaction replies for the current command; reset when CBNT_INIT runs.
        /// </summary>
        private int AttempGetTestResult;
        /// <summary>
        /// Unmodified copy of the parameters given to RunTest; CONTINUE_TEST_SEQ puts the next
        /// command number in it and reruns, because Entity.nbr has already been rewritten.
        /// </summary>
        private Device_t.t_test_struct TmpTestStruct;
        /// <summary>
        /// Both flags are read only at the STOP stage, after a command finishes, and RunTest clears
        /// both at the start of each command.
        /// </summary>
        private bool needPause = false;
        private bool needStop = false;

        public CmdPassingTest(RequestManager.RequestManager_t manager, Device_t obj, ref RichTextBox rtb)
        {
            //---------------------------------------
            // ссылки на сторонние объекты
            ReqMan = manager;

            // тест не запущен
            TestStage = t_dev_test_stage_type.NONE;

            //---------------------------------------
            // создаем список с адресами приборов
            DevAddLst = new List<byte>();

            //---------------------------------------
            // инициализируем счетчик
            Timer = new Timer();
            // Every stage of the test runs from this handler.
            Timer.Tick += new System.EventHandler(TimerTick);

            //---------------------------------------
            //
            CmdList = new List<ushort>();

            TestUnsuccDevList = new List<byte>();
            TestSuccDevList = new List<byte>();

            Device = obj;

            // The reference arrays are allocated once and reused for every node and command;
            // key_group_for_pa_passage_check clears them before each use.
            MxReactionRef = new Device_t.t_mx_reaction_struct();
            MxReactionRef.relay = new byte[24];
            MxReactionRef.cmd = new byte[64];

            Log = rtb;

            // Delegates can only be assigned after the constructor returns, so this READY event
            // reaches no subscriber.
            state_set(t_dev_test_state_type.READY);
        }

        // запуск теста на прохождение команды
        public bool RunTest(Device_t.t_test_struct init, t_cmd_passing_test_type test_type)
        {
            bool ret_val = false;

            Entity = init;
            // Keeps the caller's values untouched for sequence reruns, since Entity is changed
            // below.
            TmpTestStruct = init;

            // адрес устройства, к которому относится команда
            byte tmp_add = (byte)((Entity.nbr - 1) / 8 + 33);

            TestType = test_type;
            // Any stage timer from an earlier run is stopped, so a new RunTest replaces a test in
            // progress.
            Timer.Stop();

            // The test runs only when active plus passive phase is at most 1000 ms and duration is
            // at most 100 s, and only for SINGLE_CMD; otherwise the method returns false without
            // starting a timer.
            if (Entity.active_phase_ms + Entity.passive_phase_ms <= 1000 && !(Entity.duration_s > 100))
            {
                if (TestType == t_cmd_passing_test_type.SINGLE_CMD)
                {
                    // The master device address must decode to network type 2, or the request is
                    // refused.
                    if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(Device.MstrDevID.DevAddr) == 2)
                    {
                        DevAddLst = ReqMan.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.MM);
                        // Address 33 is added to the MM list, so commands 1..8 that map to address
                        // 33 are accepted.
                        DevAddLst.Add((byte)33);

                        // tmp_add picks the owner of the command, eight commands per device: nbr
                        // 10 gives (10 - 1) / 8 + 33 = 34, so the command is accepted only if 34
                        // is in the list.
                        if (DevAddLst.Exists(x => x == tmp_add))
                        {
                            DeviceUnderTestAdd = tmp_add;

                            // Converts the global number into 1..8 within the owning device: 10 %
                            // 8 = 2, and 16 % 8 = 0 becomes 8.
                            Entity.nbr = (ushort)(Entity.nbr % 8);
                            if (Entity.nbr == 0)
                            {
                                Entity.nbr = 8;
                            }

                            TestStage = t_dev_test_stage_type.HOST_INIT;
                            TestReqHolder = t_request_manager_req_holder_type.SINGLE_CMD_TEST;

                            // опрашиваем узлы в сети
                            DevAddLst = ReqMan.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
                            // With no ERM nodes there is nothing to collect reactions from, so the
                            // method returns false after setting HOST_INIT.
                            if (DevAddLst.Count != 0)
                            {
                                ret_val = true;
                                needPause = false;
                                needStop = false;

                                Log.AppendText("----------------------------------------------------\r");
                                // Rebuilds the global number for the log: local 2 on device 34
                                // gives 2 + (34 - 33) * 8 = 10.
                                log_append_text("начался тест на прохождение команды #" + (Entity.nbr + (DeviceUnderTestAdd - 33) * 8).ToString() + "\r");

                                // The value sent to the device is offset by 23, so local command 2
                                // becomes 25; processing_result takes the 23 off again.
                                Entity.nbr += 23;
                                // The first timer tick after 100 ms sends the init request, and
                                // state listeners get ONGOING right after.
                                test_stage_set_and_timer_start(t_dev_test_stage_type.CBNT_INIT, 100);
                                state_set(t_dev_test_state_type.ONGOING);
                            }
                        }
                    }
                }
            }
            // True only when all checks above passed and the stage timer was started.
            return ret_val;
        }

        // обработка шагов теста по таймеру
        private void TimerTick(object sender, System.EventArgs e)
        {
            // Stopped first so each stage runs once; the stage it runs restarts the timer if the
            // next step is time-based.
            Timer.Stop();

            if (TestType == t_cmd_passing_test_type.SINGLE_CMD)
            {
                switch (TestStage)
                {
                    // Sends the init request and waits; CbntConfirmTestInit moves on to
                    // ERM_DEV_EVENT_TEST_START_WRITE.
                    case t_dev_test_stage_type.CBNT_INIT:
                        cbnt_single_cmd_init();
                        AttempGetTestResult = 0;
                        break;

                    // Writes the start events; ERMDevEventTestStartWriteCmplt moves on to
                    // MM_DEV_RUN.
                    case t_dev_test_stage_type.ERM_DEV_EVENT_TEST_START_WRITE:
                        erm_write_events_about_test_start();
                        break;

                    // Starts the device test and arms the timer to wake after the test duration.
                    case t_dev_test_stage_type.MM_DEV_RUN:
                        test_run_and_standby_start();
                        break;

                    // Clears the stored reaction matrices before asking for new ones, so
                    // HostRcvdMxReaction can tell fresh replies by their non-null arrays.
                    case t_dev_test_stage_type.ONGOING:
                        mx_reaction_valbelor_set_null();
                        cbnt_single_cmd_result_get();
                        break;

                    case t_dev_test_stage_type.RESULT_PROCESSING:
                        processing_result();
                        break;

                    // When there are no successful nodes, nothing is written and the fail-write
                    // stage follows 10 ms later instead of waiting for a callback.
                    case t_dev_test_stage_type.ERM_DEV_EVENT_TEST_END_OK_WRITE:
                        if (!erm_write_events_about_test_end_ok())
                        {
                            test_stage_set_and_timer_start(t_dev_test_stage_type.ERM_DEV_EVENT_TEST_END_FAIL_WRITE, 10);
                        }
                        break;

                    // Likewise skips to CHECK_TEST_RESULT when no node failed.
                    case t_dev_test_stage_type.ERM_DEV_EVENT_TEST_END_FAIL_WRITE:
                        if (!erm_write_events_about_test_end_fail())
                        {
                            test_stage_set_and_timer_start(t_dev_test_stage_type.CHECK_TEST_RESULT, 10);
                        }
                        break;

                    // Success ends the command through STOP; a failure goes to PAUSE without
                    // removing the command from CmdList, so Resume retries the same command.
                    case t_dev_test_stage_type.CHECK_TEST_RESULT:
                        if (Result == t_dev_test_result_type.SUCC)
                        {
                            test_stage_set_and_timer_start(t_dev_test_stage_type.STOP, 10);
                        }
                        else if (Result == t_dev_test_result_type.FAIL)
                        {
                            test_stage_set_and_timer_start(t_dev_test_stage_type.PAUSE, 10);
                        }
                        // Any Result other than SUCC or FAIL starts no timer here, so the machine
                        // stays in this stage.
                        Result = t_dev_test_result_type.NONE;
                        break;

                    case t_dev_test_stage_type.STOP:
                        // убираем пройденную команду
                        if (CmdList.Count != 0)
                        {
                            // Removes the command just finished; in single-command runs the list
                            // is empty and this is skipped.
                            CmdList.RemoveAt(0);
                        }

                        // A pause requested during a command takes effect only here, after that
                        // command was removed, so Resume starts with the next one.
                        if (CmdList.Count != 0)
                        {
                            if (needPause)
                            {
                                test_stage_set_and_timer_start(t_dev_test_stage_type.PAUSE, 10);
                            }
                            else if (needStop)
                            {
                                // Reached only when the list still has entries after the finished
                                // command.
                                CmdList.Clear();
                                state_set(t_dev_test_state_type.READY);
                                needStop = false;
                            }
                            else
                            {
                                test_stage_set_and_timer_start(t_dev_test_stage_type.CONTINUE_TEST_SEQ, 10);
                            }
                        }
                        else
                        {
                            // Sequence finished, or a single RunTest with no queued commands.
                            state_set(t_dev_test_state_type.READY);
                        }
                        break;

                    // needPause is cleared here, so a later Resume does not pause again at once.
                    case t_dev_test_stage_type.PAUSE:
                        needPause = false;
                        state_set(t_dev_test_state_type.PAUSE);
                        break;

                    case t_dev_test_stage_type.CONTINUE_TEST_SEQ:
                        if (CmdList.Count != 0)
                        {
                            // CmdList holds global numbers, so RunTest again works out the owning
                            // device from it.
                            TmpTestStruct.nbr = CmdList[0];
                            RunTest(TmpTestStruct, t_cmd_passing_test_type.SINGLE_CMD);
                        }
                        else
                        {
                            state_set(t_dev_test_state_type.READY);
                        }
                        break;
                }
            }
        }

        // получена матрица связей
        public void HostRcvdCommMx(t_request_manager_req_holder_type holder)
        {
            // Only acted on in HOST_INIT, where it restarts the test from CBNT_INIT.
            if (holder == TestReqHolder)
            {
                if (TestType == t_cmd_passing_test_type.SINGLE_CMD)
                {
                    if (TestStage == t_dev_test_stage_type.HOST_INIT)
                    {
                        // Restarts the init step 100 ms later, the same delay RunTest uses.
                        test_stage_set_and_timer_start(t_dev_test_stage_type.CBNT_INIT, 100);
                    }
                }
            }
        }

        // завершена запись событий о начале теста
        public void ERMDevEventTestStartWriteCmplt(t_request_manager_req_holder_type holder)
        {
            // Same filtering as the other callbacks: the holder, the test type and the expected
            // stage must all match, so late or foreign answers do not move the stage.
            if (holder == TestReqHolder)
            {
                if (TestType == t_cmd_passing_test_type.SINGLE_CMD)
                {
                    if (TestStage == t_dev_test_stage_type.ERM_DEV_EVENT_TEST_START_WRITE)
                    {
                        test_stage_set_and_timer_start(t_dev_test_stage_type.MM_DEV_RUN, 10);
                    }
                }
            }
        }

        // завершена запись событий об успешном окончании теста
        public void ERMDevEventTestEndOkWriteCmplt(t_request_manager_req_holder_type holder)
        {
            if (holder == TestReqHolder)
            {
                if (TestType == t_cmd_passing_test_type.SINGLE_CMD)
                {
                    if (TestStage == t_dev_test_stage_type.ERM_DEV_EVENT_TEST_END_OK_WRITE)
                    {
                        test_stage_set_and_timer_start(t_dev_test_stage_type.ERM_DEV_EVENT_TEST_END_FAIL_WRITE, 10);
                    }
                }
            }
        }

        // завершена запись событий о неудачном окончании теста
        public void ERMDevEventTestEndFailWriteCmplt(t_request_manager_req_holder_type holder)
        {
            if (holder == TestReqHolder)
            {
                if (TestType == t_cmd_passing_test_type.SINGLE_CMD)
                {
                    if (TestStage == t_dev_test_stage_type.ERM_DEV_EVENT_TEST_END_FAIL_WRITE)
                    {
                        test_stage_set_and_timer_start(t_dev_test_stage_type.CHECK_TEST_RESULT, 10);
                    }
                }
            }
        }

        // подтверждение инициализации теста
        public void CbntConfirmTestInit(t_request_manager_req_holder_type holder)
        {
            if (holder == TestReqHolder)
            {
                if (TestType == t_cmd_passing_test_type.SINGLE_CMD)
                {
                    // The device confirmed the init; the start events are written next.
                    if (TestStage == t_dev_test_stage_type.CBNT_INIT)
                    {
                        test_stage_set_and_timer_start(t_dev_test_stage_type.ERM_DEV_EVENT_TEST_START_WRITE, 10);
                    }
                }
            }
        }

        // получены матрицы реакций с узлов
        public void HostRcvdMxReaction(t_request_manager_req_holder_type holder)
        {
            if (holder == TestReqHolder)
            {
                if (TestType == t_cmd_passing_test_type.SINGLE_CMD)
                {
                    // Expected only after cbnt_single_cmd_result_get set RESULT_GET; no timer runs
                    // in that stage, so this callback is what moves the test on.
                    if (TestStage == t_dev_test_stage_type.RESULT_GET)
                    {
                        int i;
                        bool all_received = true;

                        for (i = 0; i < DevAddLst.Count; i++)
                        {
                            // Each ERM address less 18 indexes Device.erm_mx_reaction; a null cmd
                            // or relay array means that node has not replied since the matrices
                            // were cleared.
                            if (Device.erm_mx_reaction[DevAddLst[i] - 18].cmd == null || Device.erm_mx_reaction[DevAddLst[i] - 18].relay == null)
                            {
                                all_received = false;
                                break;
                            }
                        }

                        if (all_received)
                        {
                            // All nodes have replied; the comparison runs 100 ms later.
                            test_stage_set_and_timer_start(t_dev_test_stage_type.RESULT_PROCESSING, 100);
                        }
                        else
                        {
                            // Retries go back to ONGOING, which clears the matrices and asks again
                            // after 500 ms; the third incomplete reply still retries, and the
                            // fourth (counter 4 > 3) pauses the test.
                            AttempGetTestResult++;
                            if (AttempGetTestResult > 3)
                            {
                                test_stage_set_and_timer_start(t_dev_test_stage_type.PAUSE, 50);
                            }
                            else
                            {
                                test_stage_set_and_timer_start(t_dev_test_stage_type.ONGOING, 500);
                            }
                        }
                    }
                }
            }
        }

        // инициализация теста на узлах
        private void cbnt_single_cmd_init()
        {
            DevAddAndReqHolderStruct reh;

            //формируем структуру
            reh = new DevAddAndReqHolderStruct();
            // Address 0 is passed both here and for the result request; the target is left to the
            // request manager.
            reh.add = 0;
            reh.holder = TestReqHolder;

            //---
            ReqMan.CancelAction();
            ReqMan.DevSingleCmdInit(reh);
        }

        // запись событий о начале теста
        private void erm_write_events_about_test_start()
        {
            DevAddAndReqHolderStruct reh;

            reh = new DevAddAndReqHolderStruct();
            reh.holder = TestReqHolder;

            ReqMan.CancelAction();
            ReqMan.ERMDevEventAboutTestStartWrite(reh);
        }

        // запись событий об успешном окончании теста
        private bool erm_write_events_about_test_end_ok()
        {
            // Returns false when nothing was sent, so the caller moves on by timer and does not
            // wait for the completion callback.
            bool ret_val = false;

            if (TestSuccDevList.Count != 0)
            {
                DevAddListAndReqHolderStruct reh;

                reh = new DevAddListAndReqHolderStruct();
                reh.holder = TestReqHolder;
                // The list object itself is handed over, not a copy, and processing_result clears
                // and refills this same list for the next command.
                reh.add = TestSuccDevList;

                ReqMan.CancelAction();
                ReqMan.ERMDevEventAboutTestEndOkWrite(reh);
                ret_val = true;
            }
            return ret_val;
        }

        // запись событий о неудачном окончании теста
        private bool erm_write_events_about_test_end_fail()
        {
            bool ret_val = false;

            if (TestUnsuccDevList.Count != 0)
            {
                DevAddListAndReqHolderStruct reh;

                reh = new DevAddListAndReqHolderStruct();
                reh.holder = TestReqHolder;
                reh.add = TestUnsuccDevList;

                ReqMan.CancelAction();
                ReqMan.ERMDevEventAboutTestEndFailWrite(reh);
                ret_val = true;
            }
            return ret_val;
        }

        // установка таймера и вызов перехода на следующую ветку
        private void test_stage_set_and_timer_start(t_dev_test_stage_type stage, int interval)
        {
            // Interval is in milliseconds; setting the stage before Start makes the tick see the
            // new stage.
            Timer.Interval = interval;
            TestStage = stage;
            Timer.Start();
        }

        // опрос матрицы связей с узлов
        private void comm_mx_rd()
        {
            // Asks all nodes for their link matrices under the test holder.
            ReqMan.CancelAction();
            ReqMan.GetCommMatrixFromAll(TestReqHolder);
        }

        // чтение результатов тестов с узлов
        private void cbnt_single_cmd_result_get()
        {
            DevAddAndReqHolderStruct reh;

            //формируем структуру
            reh = new DevAddAndReqHolderStruct();
            reh.add = 0;
            reh.holder = TestReqHolder;

            //---
            ReqMan.CancelAction();
            ReqMan.DevSingleCmdResultGet(reh);
            // Set without a timer: only HostRcvdMxReaction leaves this stage.
            TestStage = t_dev_test_stage_type.RESULT_GET;
        }

        // запуск устройства на выполнение и ожидание завершения испытаний
        private void test_run_and_standby_start()
        {
            // Waits for the test duration plus 2 s before asking for results, for example 5 s
            // gives 7000 ms; the ONGOING tick then fetches the reactions.
            test_stage_set_and_timer_start(
                t_dev_test_stage_type.ONGOING,
                Entity.duration_s * 1000 + 2000);
            ReqMan.write_test_req(DeviceUnderTestAdd, Entity);
        }

        private void processing_result()
        {
            // Walks the ERM list from the last entry to the first, so the log lists nodes in
            // reverse order.
            int i = DevAddLst.Count - 1;  // узлы
            // Undoes the +23 offset and returns to a zero-based global index: Entity.nbr 25 on
            // device 34 gives 25 - 23 - 1 + 8 = 9, which is command #10.
            byte j = (byte)(Entity.nbr - 23 - 1 + (DeviceUnderTestAdd - 33) * 8);   // команда
            byte erm_arr_num, k;
            bool all_test_successful = true;

            if (TestSuccDevList.Count != 0)
            {
                TestSuccDevList.Clear();
            }
            if (TestUnsuccDevList.Count != 0)
            {
                TestUnsuccDevList.Clear();
            }

            while (i > -1)
            {
                // Same address - 18 offset as HostRcvdMxReaction, so the link matrix, settings and
                // reported reaction all refer to the same node.
                erm_arr_num = (byte)(DevAddLst[i] - 18);

                Device_t.t_erm_pa_comm_mx_v2_struct sCmdMx = Device.devices_comm_mx[erm_arr_num][j];

                // Also clears MxReactionRef and fills its relay part from the rows after the
                // first; the switch below then sets the command flag.
                t_key_group_state eState = key_group_for_pa_passage_check(sCmdMx.sw_str, (t_erm_type)Device.dev_erm_settings[erm_arr_num].t_erm_type);
                switch (eState)
                {
                    case t_key_group_state.KEY_END:
                        // No rows for this command: the node is expected to report the command
                        // with no relay active.
                        MxReactionRef.cmd[j] = 1;       // установили только флаг прохождения команды
                                                        // по результатам проверки ключей

                        // обнуление матрицы выходов
                        for (k = 0; k < 24; k++)
                        {
                            MxReactionRef.relay[k] = 0;
                        }
                        break;

                    // Keys allow the command: the relay pattern computed from the remaining rows
                    // is kept as the expectation.
                    case t_key_group_state.KEY_PERM_PA:
                        MxReactionRef.cmd[j] = 1;       // установили только флаг прохождения команды
                                                        // по результатам проверки ключей
                        break;

                    // Keys block the command: only the command flag is expected, with every relay
                    // off.
                    case t_key_group_state.KEY_PROH_PA:
                        MxReactionRef.cmd[j] = 1;       // установили только флаг прохождения команды
                                                        // по результатам проверки ключей

                        // обнуление матрицы выходов
                        for (k = 0; k < 24; k++)
                        {
                            MxReactionRef.relay[k] = 0;
                        }
                        break;

                    // Any other state expects the command flag to be clear.
                    default:
                        MxReactionRef.cmd[j] = 0;
                        break;
                   
                }

                // A match means that everything the reference sets is also set in the node's
                // report; extra flags the node reports are not counted as a mismatch.
                if (mx_reaction_by_pa_is_match(j, MxReactionRef, Device.erm_mx_reaction[erm_arr_num]))
                {
                    log_append_text("тест прошел успешно для устройства #" + DevAddLst[i].ToString() + "\r");
                    TestSuccDevList.Add(DevAddLst[i]);
                    // On a match with permitted keys, the relays the node actually reported are
                    // listed with their output numbers and terminals.
                    if(eState == t_key_group_state.KEY_PERM_PA)
                    {
                        //для прохождения проверки на реальное отрабатывание выхода
                        bool res = false;
                        int[] relay_arr_num = new int[24];   //номер выхода из 24х
                        byte[] relay_cont = new byte[2] { 0, 0}; //клеммы выхода 
                        byte[,] all_relay_cont = new byte[2,24]; //все клеммы выходов
                        for (k = 0; k < 24; k++)
                        {
                            if (Device.erm_mx_reaction[erm_arr_num].relay[k] != 0)
                            {
                                // Relay index to output number depends on the node type: type 1
                                // gives k + 1, type 2 counts down, so k = 0 becomes 24; any other
                                // type leaves 0 and the relay is not listed.
                                if(Device.dev_erm_settings[erm_arr_num].t_erm_type == 1) relay_arr_num[k] = k+1;
                                if (Device.dev_erm_settings[erm_arr_num].t_erm_type == 2) relay_arr_num[k] = 24 - k;
                                if (relay_arr_num[k] != 0)
                                {
                                    relay_cont = Device_t.GetRelayContacts(relay_arr_num[k]);
                                    all_relay_cont[0, k] = relay_cont[0];
                                    all_relay_cont[1, k] = relay_cont[1];
                                }
                                // res becomes true for any reported relay, even when the node type
                                // gave no output number for it.
                                res = true;
                            }
                        }
                        // With no relay reported, the node still passed, because the reference
                        // expected none.
                        if (!res)
                        {
                            Log.AppendText("реле не отработали по состоянию ключей либо реле не назначено\r");
                        }
                        else
                        {
                            Log.AppendText("отработка на реле #\r");
                            for (k = 0; k < 24; k++)
                            {
                                if (relay_arr_num[k] != 0)
                                {
                                    Log.AppendText(relay_arr_num[k] + " (клеммы " + all_relay_cont[0,k] + "-" + all_relay_cont[1,k] + ") ");
                                }   
                            }
                            Log.AppendText("\r");
                        }
                    }
                    else if (eState == t_key_group_state.KEY_PROH_PA)
                    {
                        Log.AppendText("команда не прошла по состоянию ключей\r");
                    }
                    else if (eState == t_key_group_state.KEY_END)
                    {
                        Log.AppendText("команда не назначена\r");
                    }
                }
                else
                {
                    // One failing node makes the whole command FAIL, but every node is still
                    // checked and logged.
                    all_test_successful = false;
                    log_append_text("тест закончился неудачей для устройства #" + DevAddLst[i].ToString() + "\r");
                    TestUnsuccDevList.Add(DevAddLst[i]);
                }
                i--;
            }
            // Result is read in CHECK_TEST_RESULT after both event writes finish.
            if (all_test_successful)
            {
                Result = t_dev_test_result_type.SUCC;
            }
            else
            {
                Result = t_dev_test_result_type.FAIL;
            }
            // Event writes come next: success list, then failure list, then the result check.
            test_stage_set_and_timer_start(t_dev_test_stage_type.ERM_DEV_EVENT_TEST_END_OK_WRITE, 10);
        }

        // инициализация проверки последовательности команд
        public void TestSequenceInit(Device_t.t_test_struct _init)
        {
            // производим очистку списков уже пройденных проверку команд
            if (CmdList.Count != 0)
            {
                // Old entries are removed so a new sequence does not pick up leftovers from an
                // earlier or stopped one.
                CmdList.Clear();
            }

            // опрашиваем количество устройств в сети
            DevAddLst = ReqMan.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.MM);

            // накидываем габарит
            DevAddLst.Add((byte)33);

            // сэтим по наименьшему числу
            int arr_size, i, j;
            // At most eight devices are covered, since the command index passed to the reference
            // arrays spans 64 = 8 * 8 commands.
            if (DevAddLst.Count > 8)  
            { 
                arr_size = 8; 
            }
            else 
            { 
                arr_size = DevAddLst.Count; 
            }

            // собираем последовательнсоть для проверки
            for (i = 0; i < arr_size; i++)
            {
                for (j = 0; j < 8; j++)
                {
                    // Numbers commands eight per device: with three addresses (two MM plus 33) the
                    // list is 1..24, and command 9 maps back to address 34 in RunTest.
                    CmdList.Add((ushort)(j + 1 + i * 8));
                }
            }

            // The list always holds at least eight entries, since address 33 is always added, so
            // CmdList[0] exists below.
            Entity = _init;

            // берем первую команду
            Entity.nbr = CmdList[0];

            // The log is cleared once per sequence, while RunTest only adds a separator per
            // command.
            Log.Clear();
            log_append_text("тест на прохождение всех команд начат\r");
            // The first command runs now; later ones are started from the STOP stage through
            // CONTINUE_TEST_SEQ.
            RunTest(Entity, t_cmd_passing_test_type.SINGLE_CMD);
        }

        // обнуление последовательности проверки команд
        public void TestSequenceClear()
        {
            // Only empties the queue: a command already running finishes, and STOP then reports
            // READY because the list is empty.
            CmdList.Clear();
        }

        // Запрос на постановку в паузу последовательности проверки команд
        // Тест заершается на той команде, при проверке которой произошло выставление этого флага
        public void Pause()
        {
            // Read only at the STOP stage, and RunTest resets it when the next command starts.
            needPause = true;
        }

        // запрос на остановку процесса проверки последовательности команд
        public void Stop()
        {
            // The timer is not stopped, so the command already running goes on through its stages;
            // with the list emptied, STOP reports READY.
            needStop = true;
            CmdList.Clear();
            state_set(t_dev_test_state_type.READY);
        }

        // возвобновление последовательности
        public void Resume()
        {
            // Resumes from the head of CmdList: after a failure that is the failed command, and
            // after a requested pause it is the next one.
            test_stage_set_and_timer_start(t_dev_test_stage_type.CONTINUE_TEST_SEQ, 10);
        }

        //---------------------------------------
        #region События о состоянии

        public delegate void OnStateReady();
        public delegate void OnStateOngoing();
        public delegate void OnStatePause();

        /// <summary>
        /// Each is invoked synchronously from state_set when set; a null delegate means no
        /// notification.
        /// </summary>
        public OnStateReady StateReadyDelegate;
        public OnStateOngoing StateOngoingDelegate;
        public OnStatePause StatePauseDelegate;

        private void state_ready()
        {
            if (StateReadyDelegate != null)
                StateReadyDelegate();
        }

        private void state_ongoing()
        {
            if (StateOngoingDelegate != null)
                StateOngoingDelegate();
        }

        private void state_pause()
        {
            if (StatePauseDelegate != null)
                StatePauseDelegate();
        }

        #endregion

        /// <summary>
        /// Raises only the delegate that matches the new state; other state values are stored
        /// without an event.
        /// </summary>
        private void state_set(t_dev_test_state_type _state)
        {
            State = _state;
            if (State == t_dev_test_state_type.ONGOING)
            {
                state_ongoing();
            }
            else if (State == t_dev_test_state_type.READY)
            {
                state_ready();
            }
            else if (State == t_dev_test_state_type.PAUSE)
            {
                state_pause();
            }
        }

        private void log_append_text(string txt)
        {
            CurrentTime = System.DateTime.Now;
            // Prefixes each entry with the long time string and the milliseconds, then a line
            // break, then the text.
            Log.AppendText(CurrentTime.ToLongTimeString() + ":" + CurrentTime.Millisecond.ToString() + ":" + "\r" + txt);
        }

        //-----1.1.3-------------------------------
        // вычисление состояния группы ключей для запуска тестовой команды  
        // на вход подается массив ключей с параметрами, возвращает тип получившегося выхода по проверке
        private t_key_group_state key_group_for_pa_passage_check(byte[] sw_str, t_erm_type erm_type)
        {
            byte key;
            byte sw_str_cnt = 0;
            byte pa_key_cnt = 0;
            byte pa_nbr = 0;
            byte i;
            byte j = 0;

            t_key_group_logic_type group_logic;
            // All return paths below assign it, so the default value is never returned.
            t_key_group_state get_state = new t_key_group_state();

            // Clearing here gives every node a fresh reference, even when the method returns early
            // with KEY_END.
            mx_reaction_ref_clear();   // очищаем наш эталонный массив реакций

            // A leading 0xFF means the command has no rows at all.
            if (sw_str[sw_str_cnt] == 0xFF)
            {
                return t_key_group_state.KEY_END;
            }
            else
            {
                // получаем тип логики для первой строки
                group_logic = (t_key_group_logic_type)(Device_t.CommMX_PA_GROUP_LOGIC_TYPE_GET(sw_str[sw_str_cnt++]));

                // получаем кол-во ключей в строке
                pa_nbr = Device_t.CommMX_PA_KEY_NBR_GET(sw_str[sw_str_cnt++]);
                // The first row sets the returned state; each row starts with a logic byte and a
                // key-count byte, followed by that many key numbers.
                if (pa_nbr != 0)
                {
                    // перебераем все ключи в группе
                    for (i = 0; i < pa_nbr; i++)
                    {
                        // достаем номер ключа в строке
                        key = sw_str[sw_str_cnt++];

                        // заполняем
                        byte cell = (byte)(key / 8);
                        // Key numbers address a bit array: key 10 is byte 1, bit 2 of
                        // cbnt_key_state.bKey.
                        byte bit = (byte)(key % 8);

                        //проверяем их состоние
                        if ((Device.cbnt_key_state.bKey[cell] & (1 << bit)) != 0)
                        {
                            // pa_key_cnt counts keys that are set in this row.
                            pa_key_cnt++;
                        }
                        else
                            //если логика и то дальше не смотрим
                            if (group_logic == t_key_group_logic_type.L_TYPE_AND)
                        {
                            // With AND logic one clear key settles the row; the remaining key
                            // bytes are skipped so the next row header is read from the right
                            // place, for example 4 keys failing at i = 1 skip 2.
                            get_state = t_key_group_state.KEY_PROH_PA;
                            // пропускаем оставшиеся ключи строки
                            sw_str_cnt += (byte)(pa_nbr - i - 1);
                            break;
                        }
                    }

                    // получаем результат по ключам для первой строки
                    switch (group_logic)
                    {
                        // OR permits when at least one key is set.
                        case t_key_group_logic_type.L_TYPE_OR:
                            // логика OR
                            if (pa_key_cnt != 0)
                            {
                                get_state = t_key_group_state.KEY_PERM_PA;
                            }
                            else
                            {
                                get_state = t_key_group_state.KEY_PROH_PA;
                            }
                            break;
                        // After an early break pa_key_cnt is below pa_nbr, so this also gives
                        // KEY_PROH_PA.
                        case t_key_group_logic_type.L_TYPE_AND:
                            // логика AND
                            if (pa_key_cnt == pa_nbr)
                            {
                                get_state = t_key_group_state.KEY_PERM_PA;
                            }
                            else
                            {
                                get_state = t_key_group_state.KEY_PROH_PA;
                            }
                            break;
                        // Any other logic value blocks the command.
                        default:
                            get_state = t_key_group_state.KEY_PROH_PA;
                            break;
                    }
                }
                else
                {
                    // если кол-во ключей в строке 0, то в таком случае из-за отсутствия логических 
                    // выражений отработка пошла
                    get_state = t_key_group_state.KEY_PERM_PA;
                }

                // если строка оказалась валидной, то будем продолжать
                while (j < 24)
                {
                    // строка закончилась
                    if (sw_str[sw_str_cnt] == 0xFF)
                    {
                        // Each later row gives one relay, j from 0 to at most 23; a 0xFF marker
                        // ends the rows.
                        break;
                    }

                    // получаем тип логики для очередной строки
                    group_logic = (t_key_group_logic_type)(Device_t.CommMX_PA_GROUP_LOGIC_TYPE_GET(sw_str[sw_str_cnt++]));

                    // получаем кол-во ключей в строке
                    pa_nbr = Device_t.CommMX_PA_KEY_NBR_GET(sw_str[sw_str_cnt++]);
                    // A row with zero keys consumes only its two header bytes.
                    if (pa_nbr != 0)
                    {
                        // обнуляем кол-во ключей
                        pa_key_cnt = 0;

                        // перебераем все ключи в группе
                        for (i = 0; i < pa_nbr; i++)
                        {
                            // достаем номер ключа в строке
                            key = (byte)(sw_str[sw_str_cnt++]);

                            // заполняем
                            byte cell = (byte)(key / 8);
                            // Same byte/bit lookup as for the first row, but all keys are read
                            // since no early exit is taken.
                            byte bit = (byte)(key % 8);

                            //проверяем их состоние
                            if ((Device.cbnt_key_state.bKey[cell] & (1 << bit)) != 0)
                                pa_key_cnt++;
                        }

                        // получаем результат по ключам для очередной строки
                        switch (group_logic)
                        {
                            // OR or AND being satisfied sets the relay flag, which is 1 because
                            // the array was cleared; otherwise it is forced to 0.
                            case t_key_group_logic_type.L_TYPE_OR:
                                // логика OR
                                if (pa_key_cnt != 0)
                                {
                                    // Left nodes map row j to relay j, right nodes to relay 23 -
                                    // j: row 0 on a right node sets relay 23.
                                    if (erm_type == t_erm_type.ERM_TYPE_LEFT)
                                    {
                                        MxReactionRef.relay[j] += 1;
                                    }
                                    else if (erm_type == t_erm_type.ERM_TYPE_RIGHT)
                                    {
                                        MxReactionRef.relay[24 - j - 1] += 1;
                                    }
                                }
                                else
                                {
                                    if (erm_type == t_erm_type.ERM_TYPE_LEFT)
                                    {
                                        MxReactionRef.relay[j] = 0;
                                    }
                                    else if (erm_type == t_erm_type.ERM_TYPE_RIGHT)
                                    {
                                        MxReactionRef.relay[24 - j - 1] = 0;
                                    }
                                }
                                break;

                            // AND needs every key in the row set.
                            case t_key_group_logic_type.L_TYPE_AND:
                                // логика AND
                                if (pa_key_cnt == pa_nbr)
                                {
                                    if (erm_type == t_erm_type.ERM_TYPE_LEFT)
                                    {
                                        MxReactionRef.relay[j] += 1;
                                    }
                                    else if (erm_type == t_erm_type.ERM_TYPE_RIGHT)
                                    {
                                        MxReactionRef.relay[24 - j - 1] += 1;
                                    }
                                }
                                else
                                {
                                    if (erm_type == t_erm_type.ERM_TYPE_LEFT)
                                    {
                                        MxReactionRef.relay[j] = 0;
                                    }
                                    else if (erm_type == t_erm_type.ERM_TYPE_RIGHT)
                                    {
                                        MxReactionRef.relay[24 - j - 1] = 0;
                                    }
                                }
                                break;
                            // Unknown logic clears relay j without the left/right mirroring used
                            // above.
                            default:
                                MxReactionRef.relay[j] = 0;
                                break;
                        }
                    }
                    else
                    {
                        // A row with no keys and AND or OR logic has nothing to fail, so its relay
                        // is expected on.
                        if (group_logic == t_key_group_logic_type.L_TYPE_AND || group_logic == t_key_group_logic_type.L_TYPE_OR)
                        {
                            if (erm_type == t_erm_type.ERM_TYPE_LEFT)
                            {
                                MxReactionRef.relay[j] += 1;
                            }
                            else if (erm_type == t_erm_type.ERM_TYPE_RIGHT)
                            {
                                MxReactionRef.relay[24 - j - 1] += 1;
                            }
                        }
                        else
                        {
                            if (erm_type == t_erm_type.ERM_TYPE_LEFT)
                            {
                                MxReactionRef.relay[j] = 0;
                            }
                            else if (erm_type == t_erm_type.ERM_TYPE_RIGHT)
                            {
                                MxReactionRef.relay[24 - j - 1] = 0;
                            }
                        }
                    }
                    // One row per relay position; the loop stops after 24 rows even if no 0xFF
                    // follows.
                    j++;
                }
                // Returns the first row's verdict; the relay expectations are left in
                // MxReactionRef.
                return get_state;
            }
        }

        // обнуления массива ассоциации результатов прохождения с выходами
        private void mx_reaction_ref_clear()
        {
            byte i, j;

            // The loop bounds match the 24 and 64 sizes allocated in the constructor.
            for (i = 0; i < 24; i++)
            {
                MxReactionRef.relay[i] = 0;
            }

            for (j = 0; j < 64; j++)
            {
                MxReactionRef.cmd[j] = 0;
            }
        }

        // очистка матриц реакций
        private void mx_reaction_valbelor_set_null()
        {
            // Resets the stored node reactions so HostRcvdMxReaction sees only replies to the next
            // request.
            Device.MxReactionNullSet();
        }

        // сверка матриц реакции
        // эталонная matrix - ref_mx
        // проверяемая matrix - dev_mx
        // признаком является факт наличия признака отработки реле
        // на входе - byte pa номер проверяемой команды
        private bool mx_reaction_by_pa_is_match(byte pa, Device_t.t_mx_reaction_struct ref_mx, Device_t.t_mx_reaction_struct dev_mx)
        {
            bool ret_val = true;

            // A mismatch counts only when the node reports 0 where the reference differs:
            // reference 1 with node 0 fails, while reference 0 with node 1 passes.
            if (ref_mx.cmd[pa] != dev_mx.cmd[pa])
                if (dev_mx.cmd[pa] == 0)
                    ret_val = false;

            // для всех реле
            for (pa = 0; pa < 24; pa++)
            {
                // pa is reused as the relay index here; the same one-way rule applies, so relay 3
                // expected on but reported off fails, and the loop stops at the first such relay.
                if (ref_mx.relay[pa] != dev_mx.relay[pa])
                    if (dev_mx.relay[pa] == 0)
                    {
                        ret_val = false;
                        break;
                    }
            }
            return ret_val;
        }
    }
}
