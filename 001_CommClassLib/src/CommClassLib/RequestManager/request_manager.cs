/*
 * Manages requests to a device network: it queues sequences of reads, writes, erases and verifies
 * on an action launcher, passes device answers on to subscribers, and tracks link status and
 * per-device state. A public call such as OnStartContextRead or BeginFirmwareProcess stops and
 * clears the launcher, queues its actions, subscribes one end-of-work handler and starts it. When
 * the queue finishes, that handler unsubscribes itself, stops the launcher, and then either queues
 * a follow-up sequence or refreshes views. State shared across these steps lives in the
 * singleton's fields and in the Device_t, ViewManager and RecoveryManager singletons. Worker calls
 * block on a semaphore-like worker until an answer releases it or a timeout passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;


using CommClassLib.Utils;
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.Bootload;
using CommClassLib.Comm_client;
using CommClassLib.Events;
using CommClassLib.ViewManager;
using CommClassLib.Recovery;


using CommClassLib.Interfaces;
using CommClassLib.Scripts;

using static CommClassLib.Utils.CommonUtils;
using static CommClassLib.Comm_client.comm_client;
using static CommClassLib.Comm_client.comm_client.pc2device_frame;



namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        #region Local vars
        /// <summary>
        /// Public flag with no reads or writes in this part of the class.
        /// </summary>
        public bool TestLink = false;
        
        private bool transl_test_in_progress = false;

        /// <summary>
        /// Holds per-run results of a translation test; it is filled elsewhere in the class.
        /// </summary>
        private t_TranslTestResults _current_transl_test_result;
        private bool _fw_process_verify_result;

        /// <summary>
        /// Once true, CommClientStatusChanged and CommClientErrorProcessing ignore every call, so
        /// late status or error reports after shutdown do not touch Mode or the views.
        /// </summary>
        public  bool ResourcesClosed = false;
      
        /// <summary>
        /// The three singletons are taken when fields are initialised, which happens before the
        /// constructor body runs, so the constructor can already refresh views through
        /// view_manager.
        /// </summary>
        private ViewManager.ViewManager view_manager = ViewManager.ViewManager.Instance;
        private RecoveryManager recovery_manager = RecoveryManager.Instance;
        private Device_t device = Device_t.Instance;

       

        /// <summary>
        /// Counts repeats of the current request; WaitAnsw reports failure once it reaches 3.
        /// </summary>
        private byte req_repeat_cntr = 0;

        /// <summary>
        /// Initialised to DateTime.MinValue (the default DateTime) until a send updates it.
        /// </summary>
        public DateTime LastSentTime = new DateTime();

        #endregion






        #region Implementations of thread priority for RM

      

        private bool _Initialized = false;

        /// <summary>
        /// Background worker for requests: isReady and the transport timer check IsBusy, and the
        /// wait helpers block on it with WaitOne until AnswReceived calls Release.
        /// </summary>
        private ReqMngrWorker Worker = new ReqMngrWorker();

        private ProgressChangedEventHandler req_worker_progress_changed = null;
        private RunWorkerCompletedEventHandler req_worker_completed = null;
        private DoWorkEventHandler req_worker_do_work_handler = null;


        #endregion

        #region Object construct/destruct
        //=========================================================

        //Protected constructor

        //=========================================================
        protected RequestManager_t()
        {
            // Runs once, through Instance, and leaves the manager in t_mode.init; something else
            // must later set Mode to ready before isReady can return true.
            ModuleLog = new Log();

          

            

            
            current_req_id = 0;
            Mode = t_mode.init;
            _progress_desc = "";
            TransportCheckTimer = new System.Windows.Forms.Timer();

            transl_test_results = new System.Collections.Generic.List<t_TranslTestResults>();

            ScriptMachine = new ScriptMachine();
            // Adds a fixed waiting-message text to the script machine's TextFilter.
            ScriptMachine.TextFilter.Add("Ожидание...");

            Launcher = new ActionLauncher(this);
            // Any launcher action error goes through Launcher_OnError, which reports action_err
            // and clears lost-device marks.
            Launcher.OnError += Launcher_OnError;
            

          

            

            // Sets the starting link status and requests a link-status view refresh; this works
            // here because ResourcesClosed is still false.
            CommClientStatusChanged(t_status.status_none);

            


        }

        public static RequestManager_t Instance
        {
            get
            {
                // Creates the instance on first access and returns the same object on every later
                // access.
                return instance ?? (instance = new RequestManager_t());
            }
        }

        public ScriptMachine ScriptMachine
        {
            get;
            private set;
        }

        #endregion

        #region Device answers handlers

        /// <summary>
        /// Each handler in this region forwards a decoded device answer to its matching public
        /// delegate with the requesting holder; with no subscriber, the answer is dropped without
        /// error.
        /// </summary>
        private void LoginInfoWrited2Device(t_request_manager_req_holder_type holder)
        {
            From2deviceReqLoginInfoWritedDelegate?.Invoke(holder);
        }

        private void SupportedLinkVerReaded(t_request_manager_req_holder_type holder)
        {
            From2DevSupportedLinkVerReaded?.Invoke(holder);
        }

        /// <summary>
        /// Unlike the other forwards, this one also passes the accumulated list of translation test
        /// results.
        /// </summary>
        private void TranslTestStateChanged(t_request_manager_req_holder_type holder, List<t_TranslTestResults> result)
        {
            From2DeviceReqTranslTestStateChangedDelegate?.Invoke(holder, result);
        }

        private void LoginListFromDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqLoginListSetDelegate?.Invoke(holder);
        }

        private void ClockFromDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqClockSetDelegate?.Invoke(holder);
        }

        private void IEC101FromDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqIEC101SettingsSetDelegate?.Invoke(holder);
        }

        private void CommMxFromDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqCommMxSetDelegate?.Invoke(holder);
        }

        private void DevConfirmTestInit(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqConfirmTestInitDelegate?.Invoke(holder);
        }

        private void ERMDevEventTestStartWriteCmplt(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqERMDevEventTestStartWriteCmpltDelegate?.Invoke(holder);
        }

        private void ERMDevEventTestEndOkWriteCmplt(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqERMDevEventTestEndOkWriteCmpltDelegate?.Invoke(holder);
        }

        private void MxReactionFromDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqMxReactionSetDelegate?.Invoke(holder);
        }

        private void CbntNtwrkSpecFromDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqCbntNtwrkSpecSetDelegate?.Invoke(holder);
        }

        private void InfoFromDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqInfoSetDelegate?.Invoke(holder);
        }

        private void SettingsFromDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqSettingsSetDelegate?.Invoke(holder);
        }

        private void FirmwareVerFromDevRead(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqFirmwareVerReadDelegate?.Invoke(holder);
        }

        private void HardwareVerFromDevRead(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqHardwareVerReadDelegate?.Invoke(holder);
        }

        private void SettingsFromDevReadAfterSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqSettingsReadAfterSetDelegate?.Invoke(holder);
        }

        private void RxTxTempValueFromDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqRxTxTempValueSetDelegate?.Invoke(holder);
        }

        private void RxTx_TxI_ShiftValueFromDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqRxTx_TxI_ShiftValueSetDelegate?.Invoke(holder);
        }

        private void RxTx_TxI_ShiftDeltaOnDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqRxTx_TxI_ShiftDeltaOnDevSetDelegate?.Invoke(holder);
        }

        private void RxTx_TxQ_ShiftValueFromDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqRxTx_TxQ_ShiftValueSetDelegate?.Invoke(holder);
        }

        private void RxTx_TxQ_ShiftDeltaOnDevSet(t_request_manager_req_holder_type holder)
        {
            From2DeviceReqRxTx_TxQ_ShiftDeltaOnDevSetDelegate?.Invoke(holder);
        }

        #endregion

        #region Launcher actions

        /// <summary>
        /// Invoked when a queued action fails; reports the error to OnEventOccured and clears the
        /// lost marks so later sequences treat all devices as reachable again.
        /// </summary>
        private void Launcher_OnError()
        {
            OnEventOccured?.Invoke(t_ReqManagerMssg.action_err);
            device.LostDevices.UnlostAll();
        }

        /// <summary>
        /// First stage of a two-stage context read: firmware versions, context of address 0, block
        /// properties and hardware versions are read for the main form. The end handler then starts
        /// PollingActions_ReadCommonDevInfo with the holder saved here.
        /// </summary>
        public void OnStartContextRead(t_request_manager_req_holder_type _holder)
        {
            // Lost marks are cleared first so that devices marked lost by an earlier run are
            // polled again.
            device.LostDevices.UnlostAll();
            Launcher.Stop();
            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ, new object[] { t_request_manager_req_holder_type.MAIN_FORM }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_GET, new object[] { (byte)0, t_request_manager_req_holder_type.MAIN_FORM }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.READ_ALL_BLOCK_PROPERTIES, new object[] { t_request_manager_req_holder_type.MAIN_FORM }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ, new object[] { t_request_manager_req_holder_type.MAIN_FORM }, null, null);
            Launcher.OnEndWork += Launcher_OnStart_ContextReadEnd;
            // Stored for Launcher_OnStart_ContextReadEnd, which reads it after the queue finishes.
            _launcher_req_holder = _holder;
            Launcher.Start();
        }

        /// <summary>
        /// Queues eleven reads in a fixed order, starting with the master's network spec and device
        /// info at address 0, because later reads such as block properties use what those fill in.
        /// Only some actions use the caller's holder; the rest report to the main form.
        /// </summary>
        public void PollingActions_ReadCommonDevInfo(t_request_manager_req_holder_type _holder)
        {
            Launcher.Stop();
            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET, new object[] { device.MstrDevID.DevAddr, _holder }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_INFO_READ, new object[] { (byte)0, _holder }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_FROM_ALL_GET, new object[] { t_request_manager_req_holder_type.MAIN_FORM }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.READ_ALL_BLOCK_PROPERTIES, new object[] { t_request_manager_req_holder_type.MAIN_FORM }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ, new object[] { t_request_manager_req_holder_type.MAIN_FORM }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ, new object[] { t_request_manager_req_holder_type.MAIN_FORM }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_SETTINGS_READ, new object[] { _holder }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_HWRP_READ, new object[0], null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_IEC_SETTINGS_READ, new object[] { _holder }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_SESSION_INFO_READ, new object[] { _holder }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_STATE_READ, new object[] { _holder }, null, null);
            Launcher.OnEndWork += Launcher_OnStart_ReadCommonDevInfoEnd;
            Launcher.Start();
        }

        /// <summary>
        /// Queues one dated event read per journal, indexes 0 to 2, for a single device; rejectDate
        /// and needReject are passed through unchanged to each action.
        /// </summary>
        public void PollingActions_ReadEvJournalsFromDev(byte _to_device, bool _by_index, DateTime rejectDate, bool needReject, t_request_manager_req_holder_type _holder)
        {
            Launcher.Stop();
            Launcher.Clear();
            for (int journal = 0; journal < 3; journal++)
            {
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT, new object[] { _to_device, _by_index, rejectDate, needReject, journal }, null, null);
            }
            Launcher.OnEndWork += Launcher_OnEventsJournalReadEnd;
            Launcher.Start();
        }

        /// <summary>
        /// Same as the overload above, but it also subscribes the caller's callback to the
        /// launcher's end-of-work notification.
        /// </summary>
        public void PollingActions_ReadEvJournalsFromDev(byte _to_device, bool _by_index, DateTime rejectDate, bool needReject, t_request_manager_req_holder_type _holder, ActionLauncher.OnEndWorkDelegate _onEndWork)
        {
            Launcher.Stop();
            Launcher.Clear();
            for (int journal = 0; journal < 3; journal++)
            {
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT, new object[] { _to_device, _by_index, rejectDate, needReject, journal }, null, null);
            }
            Launcher.OnEndWork += Launcher_OnEventsJournalReadEnd;
            Launcher.OnEndWork += _onEndWork;
            Launcher.Start();
        }

        /// <summary>
        /// Same three journal reads, but each action targets all devices instead of one address.
        /// </summary>
        public void PollingActions_ReadAllEvJournalsFromAllDev(DateTime rejectDate, bool needReject, t_request_manager_req_holder_type _holder)
        {
            Launcher.Stop();
            Launcher.Clear();
            for (int journal = 0; journal < 3; journal++)
            {
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL_DATE_REJECT, new object[] { rejectDate, needReject, journal }, null, null);
            }
            Launcher.OnEndWork += Launcher_OnEventsJournalReadEnd;
            Launcher.Start();
        }

        /// <summary>
        /// Builds the address list before touching the launcher, then queues one firmware info read
        /// per address. If the master address is 0x0F the list is empty and no read is queued.
        /// </summary>
        public void PollingActions_ReadDeviceDetails(t_request_manager_req_holder_type _holder)
        {
            List<byte> addr_list = GetAddrListFromNwrkSpec();

            Launcher.Stop();
            Launcher.Clear();

            foreach (byte addr in addr_list)
            {
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_READ, new object[] { addr }, null, null);
            }

            Launcher.OnEndWork += Launcher_ReadDeviceDetailsEnd;
            Launcher.Start();
        }

        /// <summary>
        /// Unsubscribing before the next sequence matters: PollingActions_ReadCommonDevInfo
        /// subscribes its own handler, and leaving this one attached would restart the common read
        /// every time any later queue ended.
        /// </summary>
        private void Launcher_OnStart_ContextReadEnd()
        {
            Launcher.OnEndWork -= Launcher_OnStart_ContextReadEnd;
            Launcher.Stop();
            PollingActions_ReadCommonDevInfo(_launcher_req_holder);
        }

        /// <summary>
        /// Ends the polling sequence by refreshing every view and saving configuration differences
        /// per device type. Exceptions from either call are swallowed, so a failing view or save
        /// does not leave the handler half-unsubscribed (the unsubscribe runs first).
        /// </summary>
        private void Launcher_OnStart_ReadCommonDevInfoEnd()
        {
            try
            {
                Launcher.OnEndWork -= Launcher_OnStart_ReadCommonDevInfoEnd;
                Launcher.Stop();
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_types_all);
                recovery_manager.SaveAllDiffByDevTypes();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs after all three journal reads and refreshes only the events view; exceptions are
        /// swallowed.
        /// </summary>
        private void Launcher_OnEventsJournalReadEnd()
        {
            try
            {
                Launcher.OnEndWork -= Launcher_OnEventsJournalReadEnd;
                Launcher.Stop();
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_events);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Resets the saved holder to NONE and refreshes the details view after all firmware info
        /// reads finish.
        /// </summary>
        private void Launcher_ReadDeviceDetailsEnd()
        {
            Launcher.OnEndWork -= Launcher_ReadDeviceDetailsEnd;
            _launcher_req_holder = t_request_manager_req_holder_type.NONE;
            Launcher.Stop();
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_details);
        }

        #endregion

        #region Firmware update

        /// <summary>
        /// Starts a firmware update in two phases: this queues a state read and a firmware info
        /// read for the target address, and Launcher_FWInfoReadEnd then calls
        /// FirmwareInstallationActions to queue the erase, write and verify steps.
        /// </summary>
        public void BeginFirmwareProcess(t_request_manager_req_holder_type _holder, byte _dev_addr, FirmwareContainer _container)
        {
            device.LostDevices.UnlostAll();

            // Both flags are reset so that the info read and the later verify must set them
            // afresh; FirmwareInstallationActions does nothing unless FWInfoReaded becomes true.
            device.FirmwareInProcess.FWInfoReaded = false;
            device.FirmwareInProcess.VerifyResult = false;

            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_STATE_READ, new object[] { t_request_manager_req_holder_type.MAIN_FORM }, null, null);
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_READ, new object[] { _dev_addr }, null, null);
            Launcher.OnEndWork += Launcher_FWInfoReadEnd;

            // Address, holder and container are kept in fields because the second phase runs later
            // from the launcher's end handler.
            _fw_process_addr = _dev_addr;
            _fw_process_holder = _holder;
            _fw_process_container = _container;

            Launcher.Start();
        }

        private void Launcher_FWInfoReadEnd()
        {
            Launcher.OnEndWork -= Launcher_FWInfoReadEnd;
            Launcher.Stop();
            FirmwareInstallationActions();
        }

        /// <summary>
        /// Runs after each firmware action to clear lost marks, so a device that stops answering
        /// briefly during erase or write is not kept out of the next step.
        /// </summary>
        private void LaucnherAfterAction_FW()
        {
            device.LostDevices.UnlostAll();
        }

        /// <summary>
        /// Second phase of a firmware update, skipped entirely if the info read did not succeed. It
        /// picks the flash area to write, rebuilds both area headers with new CRCs, and queues:
        /// erase both header regions, erase each used sector of the chosen record, write the
        /// headers, reread info, write the record, verify, and read state.
        /// </summary>
        public void FirmwareInstallationActions()
        {
            if (device.FirmwareInProcess.FWInfoReaded)
            {
                int rec_idx = 0;
                int area = device.FirmwareInProcess.GetAreaToWrite();
                // Header size comes from record 0's header; rec_idx is still 0 at this point,
                // whichever area is chosen below.
                uint header_size = (uint)Marshal.SizeOf<t_header_struct>(_fw_process_container.Records[rec_idx].Header);

                t_header_struct[] headers = new t_header_struct[2];

                // Area 1 takes the new header from record 0 and keeps the device's current second
                // header; area 2 keeps the current first header and takes the new one from record
                // 1, so only the area being replaced changes.
                if (area == 1)
                {
                    rec_idx = 0;
                    headers[0] = _fw_process_container.Records[rec_idx].Header;
                    headers[1] = device.FirmwareInProcess.Header2;
                }

                if (area == 2)
                {
                    rec_idx = 1;
                    headers[0] = device.FirmwareInProcess.Header1;
                    headers[1] = _fw_process_container.Records[rec_idx].Header;
                }

                // headers is an array of structs, so assigning through headers[i] changes the
                // element in place. Both headers get AppArea2Start set to the chosen area, then a
                // CRC16 over the marshalled header without its last two bytes, stored in crc16.
                for (int i = 0; i < headers.Length; i++)
                {
                    headers[i].AppArea2Start = (byte)area;
                    byte[] header_bytes = MarshallStructToArray(headers[i]);
                    Array.Resize(ref header_bytes, header_bytes.Length - 2);
                    headers[i].crc16 = (ushort)CrcTool.CRC16ArrTable(header_bytes, header_bytes.Length);
                }

                Launcher.Clear();
                Launcher.OnEndWork += Launcher_OnInstallActionsEnd;

                // Also used as the second and third entries of every erase address array; each
                // matching size array has zeros in those slots.
                uint flash_addr = device.FirmwareInProcess.Header1FlashAddrStart;

                // Both header regions are erased with header_size as the length, starting at their
                // own flash addresses, before any new header is written.
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_ERASE,
                    new object[] { _fw_process_addr, new uint[] { device.FirmwareInProcess.Header1FlashAddrStart, flash_addr, flash_addr }, new uint[] { header_size, 0, 0 } },
                    new LaucnherAfterActionDelegate(LaucnherAfterAction_FW), null);
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_ERASE,
                    new object[] { _fw_process_addr, new uint[] { device.FirmwareInProcess.Header2FlashAddrStart, flash_addr, flash_addr }, new uint[] { header_size, 0, 0 } },
                    new LaucnherAfterActionDelegate(LaucnherAfterAction_FW), null);

                t_header_struct rec_header = _fw_process_container.Records[rec_idx].Header;

                // SectorOffSet is read until its first zero entry, which ends the list. For
                // example, offsets {0x4000, 0x8000, 0} with sizes {0x4000, 0x4000} queue two
                // erases, with end values 0x3FFF and 0x3FFF.
                for (int sector = 0; sector < rec_header.SectorOffSet.Length; sector++)
                {
                    if (rec_header.SectorOffSet[sector] == 0)
                        break;

                    uint sector_offset = rec_header.SectorOffSet[sector];
                    // The second array entry is the sector size minus one, not the size itself.
                    uint sector_end = rec_header.SectorSize[sector] - 1;

                    Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_ERASE,
                        new object[] { _fw_process_addr, new uint[] { sector_offset, flash_addr, flash_addr }, new uint[] { sector_end, 0, 0 } },
                        new LaucnherAfterActionDelegate(LaucnherAfterAction_FW), null);
                }

                // Headers are written before the record and the info is read back between them, so
                // the device holds the updated header pair before the firmware image is written.
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_WRITE, new object[] { _fw_process_addr, headers, (byte)area }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW), null);
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_READ, new object[] { _fw_process_addr }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW), null);
                // Writes the whole record chosen by area, then verifies it and reads the device
                // state again.
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_WRITE, new object[] { _fw_process_addr, _fw_process_container.Records[rec_idx], (byte)area }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW), null);
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_VERIFY, new object[] { _fw_process_addr }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW), null);
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_STATE_READ, new object[] { t_request_manager_req_holder_type.MAIN_FORM }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW), null);

                Launcher.Start();
            }
        }

        /// <summary>
        /// Only detaches and stops; reporting the outcome of the update is left to other handlers.
        /// </summary>
        private void Launcher_OnInstallActionsEnd()
        {
            Launcher.OnEndWork -= Launcher_OnInstallActionsEnd;
            Launcher.Stop();
        }

        #endregion

        #region Script state changes handlers
        //=====================================================

        private void EndFWUpdate(string _mess)
        {
            // Passes the end-of-update message to any subscriber; with none, nothing happens.
            OnEndFWUpdateProcess?.Invoke(_mess);

        }


        #endregion


        #region ready/busy/start/stop flags
        //=========================================================

        public bool isReady()
        {
            // Ready only when Mode is ready and the worker is idle; for example, Mode ready with
            // Worker.IsBusy true gives false.
            if (Mode == t_mode.ready && Worker != null)
            {
                if (!Worker.IsBusy)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
         }

      

       
        #endregion

        /// <summary>
        /// Returns an empty list when the master address is 0x0F. Otherwise it returns the master
        /// address plus the addresses of every known device type, sorted and with duplicates kept;
        /// for example, master 3 with types giving [5] and [4, 6] returns [3, 4, 5, 6].
        /// </summary>
        public List<byte> GetAddrListFromNwrkSpec()
        {
            List<byte> dest_list = new List<byte>();

            if (device.MstrDevID.DevAddr != 0x0F)
            {
                dest_list.Add(device.MstrDevID.DevAddr);

                List<t_cbnt_ntwrk_dev_type> dev_types_list = device.GetDeviceTypesList();

                foreach (t_cbnt_ntwrk_dev_type dev_type in dev_types_list)
                {
                    dest_list.AddRange(GetAddrListFromNwrkSpec(dev_type).ToArray());
                }

                dest_list.Sort();
            }

            return dest_list;

        }

        /// <summary>
        /// Returns an empty list when the network spec does not contain the type or returns null
        /// for it.
        /// </summary>
        public List<byte> GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type dev_type)
        {
            List<byte> DestList = new List<byte>();


            if (device.CbntNtwrkSpec.ContainsDevType(dev_type))
            {
                Device_t.t_cbnt_ntwrk_unit_spec[] specs_array = device.CbntNtwrkSpec.GetSpecUnits(dev_type);


                if (specs_array != null)
                {

                    for (int i = 0; i < specs_array.Length; i++)
                    {
                        
                        // Units with status bit value 32 set are skipped; the rest are kept only
                        // if their address is inside the type's start-to-end range, both ends
                        // inclusive.
                        if((specs_array[i].status & 32u) == 0)
                        if (specs_array[i].dev_add >= device.GetStartAddrForDevtype(dev_type) && 
                            specs_array[i].dev_add <= device.GetEndAddrForDevtype(dev_type))
                        {
                            DestList.Add(specs_array[i].dev_add);
                        }

                    }
                  
                }

            }

            // Sorting here and again in the caller keeps the combined list ordered by address.
            DestList.Sort();
            return DestList;

        }


        public int CurrentProgress
        {
            get
            {
                return _progress;
            }

            // Every set, even with an unchanged value, notifies OnActionProgressChanged with the
            // new value.
            set
            {
                _progress = value;

                if (OnActionProgressChanged != null)
                    OnActionProgressChanged(_progress);
            }
        }

        public string CurrentProgressDesc
        {
            get
            {
                return _progress_desc;
            }
        }

        public void TransportCheckTimer_Tick(object sender, EventArgs e)
        {
            // Runs only while a transport exists and neither the request worker nor the script
            // machine is working.
            if (Client.transport != null && !Worker.IsBusy && !ScriptMachine.Working)
            {
                i_comm_transport transport = Client.transport;
            }
        }


       


         #region Common commuincation

        /// <summary>
        /// An error status also switches Mode to error. Other statuses update LinkStatus without
        /// changing Mode, so leaving the error mode is handled elsewhere.
        /// </summary>
        public void CommClientStatusChanged(t_status _status)
        {
            if (!ResourcesClosed)
            {

                LinkStatus = _status;

                if (LinkStatus == t_status.status_error)
                    Mode = t_mode.error;

                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_link_status);
            }
        }

        private void CommClientErrorProcessing(t_comm_client_errors _error)
        {
            if (!ResourcesClosed)
            {
                // Only timeout and transport errors go to ReqManOnErrorDelegate. A non-valid
                // request returns Mode to ready, and CRC, no-answer and debug errors are ignored
                // here.
                switch (_error)
                {
                    case t_comm_client_errors.comm_client_crc_error:
                        break;
                    case t_comm_client_errors.comm_client_no_answer_error:
                        break;
                    case t_comm_client_errors.comm_client_timeout:
                        ReqManOnErrorDelegate?.Invoke(_error);
                        break;
                    case t_comm_client_errors.comm_client_transport_error:
                        ReqManOnErrorDelegate?.Invoke(_error);
                        break;
                    case t_comm_client_errors.comm_client_non_valid_req:
                        Mode = t_mode.ready;
                        break;
                    case t_comm_client_errors.comm_client_dbg:
                        break;

                }
            }
        }
        #endregion

        #region General device misc
        /// <summary>
        /// Stores a device's 16-bit state word and derives connection flags from it. The word is
        /// the first two bytes of the frame data, read in machine byte order.
        /// </summary>
        private void DevStateFromDevSet(pc2device_frame dev2pc_frame)
        {
            try
            {
                ushort dev_state = BitConverter.ToUInt16(GetDataFromFrame(dev2pc_frame), 0);

                // Inserts or replaces, so each address keeps only its latest state.
                if (device.BlocksDevStatesDict.ContainsKey(dev2pc_frame.to_device))
                {
                    device.BlocksDevStatesDict[dev2pc_frame.to_device] = dev_state;
                }
                else
                {
                    device.BlocksDevStatesDict.Add(dev2pc_frame.to_device, dev_state);
                }


                // Value 1024 marks this address as the one connected to the PC. It is checked
                // before value 512 so that one frame can set both the address and its boot mode.
                if ((dev_state & 1024) != 0)
                {
                    device.CommonDevInfo.Cnnctd2PCDevAddrSet(dev2pc_frame.to_device);
                }


                // Boot mode changes only when this frame comes from the device recorded as
                // connected. For example, state 1536 (1024 + 512) from address 2 sets address 2 as
                // connected and then puts it in boot mode.
                if ((dev_state & 512) != 0)
                {
                    if (device.CommonDevInfo.DevCnnctd2PCAddr == dev2pc_frame.to_device)
                    {
                        device.CommonDevInfo.Cnnctd2PCDevInBootModeSet(true);
                    }
                }
                else
                {
                    if (device.CommonDevInfo.DevCnnctd2PCAddr == dev2pc_frame.to_device)
                    {
                        device.CommonDevInfo.Cnnctd2PCDevInBootModeSet(false);
                    }
                }

                // If the frame data is too short or anything above throws, the exception is
                // swallowed and this refresh is skipped.
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_dev_state);
            }
            catch (Exception)
            {

            }


        }



        //Local pending functions for step by step actions linearity

        private void WaitForAnsw()
        {

            // Blocks the worker for up to 7000 ms, and only while the current request is valid;
            // AnswReceived ends the wait early.
            if (isCurrentReqValid)
            {
                Worker.WaitOne(7000);
            }


        }

       

        /// <summary>
        /// Waits on the same worker as the answer waits, so an answer release can also end this
        /// wait before ms passes.
        /// </summary>
        private void Wait(int ms)
        {
            Worker.WaitOne(ms);
         
        }

        

        /// <summary>
        /// Same as the parameterless version, but with a caller-given timeout in milliseconds.
        /// </summary>
        private void WaitForAnsw(int ms2wait)
        {
            
            if (isCurrentReqValid)
            {
                Worker.WaitOne(ms2wait);
            }



        }

        /// <summary>
        /// Wakes whichever WaitForAnsw, Wait or WaitAnsw call is blocked on the worker.
        /// </summary>
        private void AnswReceived()
        {
            Worker.Release();
        }

        /// <summary>
        /// Waits like WaitForAnsw, then reports success only when fewer than three repeats have
        /// been made and the connection is Good; for example, req_repeat_cntr at 3 gives false
        /// whatever the connection state.
        /// </summary>
        public bool WaitAnsw()
        {

            if (isCurrentReqValid)
            {
                Worker.WaitOne(7000);
            }


            bool answ = (req_repeat_cntr < 3);
            answ = answ && (Connection == t_ConnectionStat.Good);

            return answ;

        }

        /// <summary>
        /// Uses ReqSemaphore, not the worker, so AnswReceived does not shorten this wait.
        /// </summary>
        public void WaitTime(int ms)
        {
            ReqSemaphore.WaitOne(ms);
        }

        #endregion



    

    }
}
