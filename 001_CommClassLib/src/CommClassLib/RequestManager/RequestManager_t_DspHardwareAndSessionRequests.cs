/*
 * Runs device jobs on the shared background Worker. These jobs cover a PC-to-device transfer test,
 * device state and power state polling, a backup before exit, session close, suspend and operate
 * passes over the network, DSP readouts and shift writes, a settings read, and board hardware and
 * link version reads and writes. Most public entry points return at once if Worker.IsBusy.
 * Otherwise they record DoWorkHandler and ReqHolder, attach a private DoWork handler through
 * ReloadWorker, and start it with RunWorkerAsync, sometimes passing an argument. Each handler
 * sends a request through a *_req helper and blocks in WaitForAnsw, then reads the reply from the
 * shared answer_req field. Results go into shared state such as device,
 * _current_transl_test_result, transl_test_results and _progress_desc.
 */
#define PACKET_ERROR_STAT_ENABLED
#define CNTRTOTAL_IDX_0

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;

using CommClassLib;
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.Reflection;
using CommClassLib.Utils;



namespace CommClassLib.RequestManager {
  public partial class RequestManager_t {
    
#region update device dependent settings
    /// <summary>
    /// Worker handler for the transfer test. For each address in turn it writes random packets and
    /// reads a full packet back until BytesToSendPerDev is reached. It updates counters and
    /// per-second speed figures in _current_transl_test_result and appends each finished result to
    /// transl_test_results.
    /// </summary>
    private void pc2dev_transl_test_routine( object sender, DoWorkEventArgs e ) {
      int progress = 0;
      int i = 0;
      byte test_device;
      Random rnd = new Random();
      uint bytes_2_send_per_dev = 0;
      List<byte> addr_lst = new List<byte>();
      int ciur = 0;

      // The argument is either a bare uint byte target, in which case addresses come from the
      // network specification, or a transl_test_worker_arg that carries its own address list. Any
      // other type leaves addr_lst empty, so the handler only reports 100.
      if ( e.Argument.GetType() == typeof(uint) ) {
        bytes_2_send_per_dev = (uint)e.Argument;
        addr_lst = GetAddrListFromNwrkSpec();
      }
      else if ( e.Argument.GetType() == typeof(transl_test_worker_arg) ) {
        transl_test_worker_arg _a = (transl_test_worker_arg)e.Argument;
        addr_lst = _a._addr_lst;
        bytes_2_send_per_dev = _a._bytes;
      }
      if ( addr_lst.Count > 0 ) {
        // ciur indexes addr_lst and selects the device under test; it only advances in the else
        // branch below, once a device has reached its byte target.
        test_device = addr_lst[ciur];

        _current_transl_test_result = new t_TranslTestResults();
        _current_transl_test_result.Device = test_device;

        // One buffer of DefPacketMaxDataSize bytes is reused, and it is refilled with random bytes
        // before every write.
        byte[] write_bytes = new byte[DefPacketMaxDataSize];

        _current_transl_test_result.BytesToSendPerDev = bytes_2_send_per_dev;

        #region ininitalize
        // The TX and RX timestamps start at the same moment, so the first speed sample for each
        // direction is taken on the first reply that arrives more than a second later.
        _current_transl_test_result.LastTranslSpeedMeasureTimeStampTX = DateTime.Now;
        _current_transl_test_result.LastTranslSpeedMeasureTimeStampRX = DateTime.Now;
        #endregion

        // The loop runs until PC2DEVTranslTestInProgress turns false, either externally or through
        // PC2DEVTranslTestStop after the last device, or until the current device is marked lost.
        while ( PC2DEVTranslTestInProgress() && !device.LostDevices.IsLost(test_device) ) {
          // Bytes from both the write and the read requests count toward BytesSended, so each pass
          // moves the device closer to its target by the sizes of two requests.
          if ( _current_transl_test_result.BytesSended < bytes_2_send_per_dev ) {
            rnd.NextBytes( write_bytes );
            device.LostDevices.UnlostAll();
            debug_write_req( test_device, write_bytes );
            WaitForAnsw();
            // Only a write-type reply whose param is DefFrmParam_write_context_response counts as
            // a successful write. Any other reply increments WrongAnsweredWriteRequests and leaves
            // the byte counters unchanged.
            if ( answer_req.type == DefFrmTip_write && answer_req.param == DefFrmParam_write_context_response ) {
              _current_transl_test_result.BytesSended += (uint)current_req.PacketSize;
              _current_transl_test_result.BytesReceived += (uint)answer_req.PacketSize;
              _current_transl_test_result.WriteTranslations++;
              #region write translation time meas
              // Client.LastReqProcessingTime is summed per write, and the sum is cleared after
              // each one-second sample, so it only covers the writes inside the current sample
              // window.
              TimeSpan _trnsl_time = Client.LastReqProcessingTime;
              _current_transl_test_result.TotalWriteTranslTime += _trnsl_time;
              #endregion

              DateTime _tmstmp = DateTime.Now;
              double _interval = (_tmstmp - _current_transl_test_result.LastTranslSpeedMeasureTimeStampTX).TotalMilliseconds;
              // A sample is taken once more than 1000 ms have passed since the last one. The speed
              // is the number of bytes sent since that sample divided by 1024. For example, 51200
              // new bytes gives 50 regardless of whether 1.1 s or 1.9 s elapsed.
              if ( _interval > 1000 ) {
                uint _res = _current_transl_test_result.BytesSended - _current_transl_test_result.LastTranslSpeedMeasureBytesSended;
                _current_transl_test_result.AverageWriteSpeed = (float)_res / (float)1024;
                _current_transl_test_result.LastTranslSpeedMeasureTimeStampTX = _tmstmp;
                _current_transl_test_result.LastTranslSpeedMeasureBytesSended = _current_transl_test_result.BytesSended;
                // Writes in the window are found by differencing against WriteTranslationsPrev.
                // The average time is the window's summed processing time divided by that count;
                // for example, 400 ms over 20 writes gives 20.
                _current_transl_test_result.WriteTranslationsIn_1Sec = _current_transl_test_result.WriteTranslations - _current_transl_test_result.WriteTranslationsPrev;
                _current_transl_test_result.WriteTranslAverageTime = (float)(_current_transl_test_result.TotalWriteTranslTime.TotalMilliseconds / ((double)_current_transl_test_result.WriteTranslationsIn_1Sec));
                _current_transl_test_result.TotalWriteTranslTime = new TimeSpan();
                _current_transl_test_result.WriteTranslationsPrev = _current_transl_test_result.WriteTranslations;
              }
            }
            else {
              _current_transl_test_result.WrongAnsweredWriteRequests++;
            }
            device.LostDevices.UnlostAll();
            debug_read_req( test_device, DefPacketMaxDataSize );
            WaitForAnsw();
            // A read counts as answered only when the reply is read-type and addressed to
            // DefAddr_for_dbg_read_command.
            if ( answer_req.type == DefFrmTip_read && answer_req.addr == DefAddr_for_dbg_read_command ) {
              _current_transl_test_result.ReadTranslations++;
              #region read translation time meas
              TimeSpan _trnsl_time = Client.LastReqProcessingTime;
              _current_transl_test_result.TotalReadTranslTime += _trnsl_time;
              #endregion
              // When the reply carries data, its PacketSize is added; when data is null, a fixed
              // 13 is added instead.
              if ( answer_req.data != null ) {
                uint _val = (uint)GetDataFromFrame( answer_req ).Length;
                _current_transl_test_result.BytesReceived += (uint)answer_req.PacketSize;
              }
              else {
                _current_transl_test_result.BytesReceived += 13;
              }
              _current_transl_test_result.BytesSended += (uint)current_req.PacketSize;
              DateTime _tmstmp = DateTime.Now;
              double _interval = (_tmstmp - _current_transl_test_result.LastTranslSpeedMeasureTimeStampRX).TotalMilliseconds;
              // The RX sample mirrors the TX sample above, but it uses BytesReceived, the RX
              // timestamp and the read counters.
              if ( _interval > 1000 ) {
                uint _res = _current_transl_test_result.BytesReceived - _current_transl_test_result.LastTranslSpeedMeasureBytesReceived;
                _current_transl_test_result.AverageReadSpeed = (float)_res / (float)1024;
                _current_transl_test_result.LastTranslSpeedMeasureTimeStampRX = _tmstmp;
                _current_transl_test_result.LastTranslSpeedMeasureBytesReceived = _current_transl_test_result.BytesReceived;
                _current_transl_test_result.ReadTranslationsIn_1Sec = _current_transl_test_result.ReadTranslations - _current_transl_test_result.ReadTranslationsPrev;
                _current_transl_test_result.ReadTranslAverageTime = (float)(_current_transl_test_result.TotalReadTranslTime.TotalMilliseconds / ((double)_current_transl_test_result.ReadTranslationsIn_1Sec));
                _current_transl_test_result.TotalReadTranslTime = new TimeSpan();
                _current_transl_test_result.ReadTranslationsPrev = _current_transl_test_result.ReadTranslations;
              }
            }
            else {
              _current_transl_test_result.WrongAnsweredReadRequests++;
            }

            // progress is a cyclic 0..99 counter rather than real completion; it wraps to 0 after
            // 99.
            if ( ( ++progress ) > 99 ) { progress = 0; }
            // Progress is reported on every sixth pass: i counts 1 to 6 and is reset after each
            // report, which limits how many progress events reach the UI.
            if ( ( ++i ) > 5 ) { Worker.ReportProgress( progress ); i = 0; }
          }
          else {
            // The device has reached its byte target. Its result is stored and the next address
            // gets a fresh result object; after the last address the test is stopped, which ends
            // the while loop.
            transl_test_results.Add( _current_transl_test_result );
            if ( ( ++ciur ) < addr_lst.Count ) {
              _current_transl_test_result = new t_TranslTestResults();
              test_device = addr_lst[ciur];
              _current_transl_test_result.Device = test_device;
              _current_transl_test_result.BytesToSendPerDev = bytes_2_send_per_dev;
            }
            else {
              PC2DEVTranslTestStop();
            }

          }
        }
      }
      // The final 100 is reported whether the test completed, was stopped externally, ended on a
      // lost device or had no addresses.
      progress = 100;
      Worker.ReportProgress( progress );
    }

    /// <summary>
    /// Starts a state read of the connected device and every device in the network specification.
    /// It also sets transl_test_in_progress and clears transl_test_results, the same shared fields
    /// the transfer test uses.
    /// </summary>
    [attrMethodReqManagerActionType( t_req_worker_handler_type.DEV_STATE_READ )]
    public void CheckDevStateFromAll( t_request_manager_req_holder_type _holder ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DEV_STATE_READ;
        Worker.ReqHolder = _holder;
        transl_test_in_progress = true;
        transl_test_results = new List<t_TranslTestResults>();
        ReloadWorker( new DoWorkEventHandler( devstate_read_from_all ) );
        Worker.RunWorkerAsync();
      }
    }
    /// <summary>
    /// Delegates all the requests to _wrkr_read_dev_state and then reports completion.
    /// </summary>
    private void devstate_read_from_all( object sender, DoWorkEventArgs e ) {
      _wrkr_read_dev_state();
      Worker.ReportProgress( 100 );
    }

    /// <summary>
    /// Starts a power-state poll of every network device and sets the Russian progress description
    /// shown to the user.
    /// </summary>
    [attrMethodReqManagerActionType( t_req_worker_handler_type.DEV_PWR_STATE_READ )]
    public void CheckDevPWRFromAll( t_request_manager_req_holder_type _holder ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DEV_PWR_STATE_READ;
        Worker.ReqHolder = _holder;
        transl_test_in_progress = true;
        transl_test_results = new List<t_TranslTestResults>();
        ReloadWorker( new DoWorkEventHandler( dev_pwr_state_read_from_all ) );
        _progress_desc = "Получение состояния питания устройств";
        Worker.RunWorkerAsync();
      }
    }
    /// <summary>
    /// Sends a power-state read to each address. The index advances only while Mode is ready, so in
    /// other modes the loop keeps checking until Mode becomes error or cancellation is requested.
    /// </summary>
    private void dev_pwr_state_read_from_all( object sender, DoWorkEventArgs e ) {
      List<byte> addr_lst = GetAddrListFromNwrkSpec();
      int i = 0;
      while ( ( i < addr_lst.Count ) && ( Mode != t_mode.error ) && ( !Worker.CancellationPending ) ) {
        if ( Mode == t_mode.ready ) {
          read_dev_pwr_state_req( addr_lst[i] );
          WaitForAnsw();
          // Only a set-type reply with DefFrmParam_set_responce_after_operation changes PwrState.
          // The device type taken from to_device decides the slot, and that slot is set to false.
          if ( answer_req.type == DefFrmTip_set && answer_req.param == DefFrmParam_set_responce_after_operation ) {
            var _byte = Device_t.CBNT_NTWRK_DEV_TYPE_GET( answer_req.to_device );
            switch ( _byte ) {
              // Terminal slots are computed as address - 18 + 12 and translator slots as address -
              // 33. For example, a terminal at 20 maps to index 14 and a translator at 35 maps to
              // index 2.
              case (byte)t_cbnt_ntwrk_dev_type.CBNT_TERMINAL: device.PwrState[answer_req.to_device - 18 + 12] = false; break;
              case (byte)t_cbnt_ntwrk_dev_type.CBNT_TRANSLATOR: device.PwrState[answer_req.to_device - 33] = false; break;
            }
          }
          i++;
        }
      }
      Worker.ReportProgress( 100 );
    }

    [attrMethodReqManagerActionType( t_req_worker_handler_type.DEV_BACKUP_BEFORE_EXIT )]
    public void BackUpBeforeExit( t_request_manager_req_holder_type _holder ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DEV_BACKUP_BEFORE_EXIT;
        Worker.ReqHolder = _holder;
        ReloadWorker( new DoWorkEventHandler( dev_backup_before_exit ) );
        _progress_desc = "Сохранение данных на устройстве";
        Worker.RunWorkerAsync();
      }
    }
    /// <summary>
    /// If the master is not already storing a backup, a command with code 13 is sent to it first.
    /// The backup state is then read once and polled while isMstrStoreBackUpNow stays true.
    /// </summary>
    private void dev_backup_before_exit( object sender, DoWorkEventArgs e ) {
      int i = 0;
      if ( !device.CommonDevInfo.isMstrStoreBackUpNow ) {
        command_req( device.MstrDevID.DevAddr, 13, 0 );
        WaitForAnsw();
      }
      read_backup_state_req( device.MstrDevID.DevAddr );
      WaitForAnsw();
      // Polling stops when the flag clears or after 30 rounds. Each round waits for the answer and
      // then waits a further 1000 ms, so the loop is bounded to roughly 30 seconds plus the reply
      // times. Unlike most handlers, this one reports no progress.
      while ( ( device.CommonDevInfo.isMstrStoreBackUpNow ) && ( i < 30 ) ) {
        read_backup_state_req( device.MstrDevID.DevAddr );
        WaitForAnsw();
        WaitForAnsw( 1000 );
        i++;
      }
    }

    [attrMethodReqManagerActionType( t_req_worker_handler_type.DEV_CLOSE_SESSION )]
    public void CloseSession(t_request_manager_req_holder_type _holder ) {
      // Any running action is cancelled first. The close request is then sent on the calling
      // thread rather than through the Worker, and only if the Worker is idle and the session
      // state is not DefDeviceFrmSession_Inactive.
      CancelAction();
      if ( !Worker.IsBusy && ( device.session_info.State != DefDeviceFrmSession_Inactive ) ) {
        close_session_req( device.CommonDevInfo.DevCnnctd2PCAddr );
        WaitForAnsw( DefDelayBetweenInstallActions );
      }
    }
    private void dev_close_session( object sender, DoWorkEventArgs e ) {
      close_session_req( device.CommonDevInfo.DevCnnctd2PCAddr );
      WaitForAnsw();
      Worker.ReportProgress( 100 );
    }


    /// <summary>
    /// Reads the state of the device at address 0 first. The rest of the network is queried only
    /// when the device connected to the PC is not in boot mode, one address per pass while Mode is
    /// ready, with a progress description built from the device type, subtype and block number.
    /// </summary>
    public void _wrkr_read_dev_state() {
      List<byte> addr_lst = GetAddrListFromNwrkSpec();
      int i = 0;
      read_devstate_req( 0 );
      WaitForAnsw();
      if ( !device.CommonDevInfo.isDevCnnctd2PCInBootMode ) {
        while ( ( i < addr_lst.Count ) && ( Mode != t_mode.error ) && ( !Worker.CancellationPending ) ) {
          if ( Mode == t_mode.ready ) {
            _progress_desc = "Получение состояния устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription( (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET( addr_lst[i] ), Device_t.GetDeviceSubTypeFromDevAdd( addr_lst[i] ) ) + " №" + Device_t.GetBlockNum( addr_lst[i] );
            read_devstate_req( addr_lst[i] );
            WaitForAnsw();
            i++;
          }
        }
      }
    }

    /// <summary>
    /// Takes every device out of the operate state one by one and returns false on the first
    /// refusal, on a state that stays operate, or on error or cancellation. It returns true if the
    /// list is empty or every device ends up out of operate.
    /// </summary>
    public bool _wrkr_suspend_all_devices() {
      bool result = true;
      List<byte> _lst;
      // In boot mode only the device connected to the PC is handled, because the network
      // specification is not used.
      if ( !device.CommonDevInfo.isDevCnnctd2PCInBootMode ) {
        _lst = GetAddrListFromNwrkSpec();
      }
      else {
        _lst = new List<byte>();
        _lst.Add( device.CommonDevInfo.DevCnnctd2PCAddr );
      }
      int i = 0;
      UInt16 _dev_state = 0;
      // The terminal address is moved to the end of the list, so it is the last device suspended.
      if ( _lst.Contains( DefAddr_for_terminal ) ) {
        _lst.Remove( DefAddr_for_terminal );
        _lst.Add( DefAddr_for_terminal );
      }
      if ( _lst.Count > 0 ) {
        while ( result && ( i < _lst.Count ) ) {
          if ( Mode == t_mode.ready ) {
            read_devstate_req( _lst[i] );
            WaitForAnsw();
            _dev_state = device.GetDevState( _lst[i] );
            // Only devices whose state has the DefDeviceOperationalState_OPERATE bit set are sent
            // the clear_dev_info request. Devices already out of operate are simply skipped.
            if ( ( _dev_state & DefDeviceOperationalState_OPERATE ) != 0 )
              {
              clear_dev_info( null, null );
              WaitForAnsw();
              if ( answer_req.param == DefFrmParam_answer_accept_cmd ) {
                read_devstate_req( _lst[i] );
                WaitForAnsw();
                // If GetDevState throws, the exception is swallowed and i stays unchanged, so the
                // same device is queried again on the next pass.
                try {
                  _dev_state = device.GetDevState( _lst[i] );
                  if ( ( _dev_state & DefDeviceOperationalState_OPERATE ) == 0 ) { i++; } else { result = false; }
                }
                catch ( Exception ) { }
              }
              else { result = false; }
            }
            else { i++; }
          }
          else if ( Mode == t_mode.error || Worker.CancellationPending ) { result = false; }
        }
      }
      return result;
    }

    /// <summary>
    /// Sends DefDevCmd_Operate to each network device and confirms the operate bit by a fresh state
    /// read. It stops with false at the first device that refuses or does not switch. An empty
    /// address list also yields false, unlike _wrkr_suspend_all_devices.
    /// </summary>
    private bool _wrkr_put_on_operate_all_devices() {
      bool result = true;
      List<byte> _lst = GetAddrListFromNwrkSpec();
      int i = 0;

      if ( _lst.Count > 0 ) {
        while ( result && i < _lst.Count ) { // если ошибки еще не возникало и еще есть устройства для перевода
          // In modes other than ready, error and cancellation-pending, the loop neither advances
          // nor fails; it keeps checking until Mode changes.
          if ( Mode == t_mode.ready ) {
            command_req( _lst[i], DefDevCmd_Operate, 0 );
            WaitForAnsw();
            if ( answer_req.param == DefFrmParam_answer_accept_cmd ) {  // если команда приянта, то переходим к проверке состояния устройства
              read_devstate_req( _lst[i] );
              WaitForAnsw();
              UInt16 _dev_state = 0;
              _dev_state = device.GetDevState( _lst[i] ); // если устройтво в состоянии Боевой режим, то переходим к следующему
              if ( ( _dev_state & DefDeviceOperationalState_OPERATE ) != 0 ) { i++; }
              else { result = false; }   // иначе ошибка перевода в боевой режим
            }
            else { result = false; }
          }
          else if ( Mode == t_mode.error || Worker.CancellationPending ) { result = false; }
        }
      }
      else { result = false; }
      return result;
    }
#endregion update device dependent settings

#region DSP
    /// <summary>
    /// Starts a repeated read of the DSP temperature sensor value.
    /// </summary>
    [attrMethodReqManagerActionType( t_req_worker_handler_type.DSP_TEMP_SENS_VALUE_GET )]
    public void DSPTempSensorValueGet( t_request_manager_req_holder_type holder ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DSP_TEMP_SENS_VALUE_GET;
        Worker.ReqHolder = holder;
        ReloadWorker( new DoWorkEventHandler( dsp_temp_sensor_value_get ) );
        _progress_desc = "temp_get";
        Worker.RunWorkerAsync();
      }
    }
    /// <summary>
    /// The request is resent until a read-type reply arrives or cancellation is requested. The
    /// value itself is handled by the reply processing, not here.
    /// </summary>
    private void dsp_temp_sensor_value_get( object sender, DoWorkEventArgs e ) {
      bool bln_frst_ansrd = false;
      while ( !Worker.CancellationPending && !bln_frst_ansrd  ) {
        read_dsp_temp_sens_value_req();
        WaitForAnsw();
        if ( answer_req.type == DefFrmTip_read ) {
          bln_frst_ansrd = true;
        }
      }
      Worker.ReportProgress( 100 );
    }

    [attrMethodReqManagerActionType( t_req_worker_handler_type.DSP_DAC_SHIFT_I_VALUE_GET )]
    public void DSP_TX_I_ShiftValueGet( t_request_manager_req_holder_type holder ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DSP_DAC_SHIFT_I_VALUE_GET;
        Worker.ReqHolder = holder;
        ReloadWorker( new DoWorkEventHandler( dsp_tx_i_shift_value_get ) );
        _progress_desc = "tx_i_shift_get";
        Worker.RunWorkerAsync();
      }
    }
    /// <summary>
    /// Uses the same retry-until-read-reply scheme as the temperature read, here for the I-channel
    /// shift value.
    /// </summary>
    private void dsp_tx_i_shift_value_get( object sender, DoWorkEventArgs e ) {
      bool bln_frst_ansrd = false;
      while ( !Worker.CancellationPending && !bln_frst_ansrd ) {
        read_dsp_tx_i_shift_value_req();
        WaitForAnsw();
        if ( answer_req.type == DefFrmTip_read ) {
          bln_frst_ansrd = true;
        }
      }
      Worker.ReportProgress( 100 );
    }

    [attrMethodReqManagerActionType( t_req_worker_handler_type.DSP_DAC_SHIFT_Q_VALUE_GET )]
    public void DSP_TX_Q_ShiftValueGet( t_request_manager_req_holder_type holder ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DSP_DAC_SHIFT_Q_VALUE_GET;
        Worker.ReqHolder = holder;
        ReloadWorker( new DoWorkEventHandler( dsp_tx_q_shift_value_get ) );
        _progress_desc = "tx_q_shift_get";
        Worker.RunWorkerAsync();
      }
    }
    /// <summary>
    /// Uses the same retry-until-read-reply scheme, here for the Q-channel shift value.
    /// </summary>
    private void dsp_tx_q_shift_value_get( object sender, DoWorkEventArgs e ) {
      bool bln_frst_ansrd = false;
      while ( !Worker.CancellationPending && !bln_frst_ansrd ) {
        read_dsp_tx_q_shift_value_req();
        WaitForAnsw();
        if ( answer_req.type == DefFrmTip_read ) {
          bln_frst_ansrd = true;
        }
      }
      Worker.ReportProgress( 100 );
    }

    /// <summary>
    /// Starts writing an I-channel shift delta. The argument list holds the delta and a channel
    /// selector of 1.
    /// </summary>
    [attrMethodReqManagerActionType( t_req_worker_handler_type.DSP_DAC_SHIFT_I_DELTA_SET )]
    public void DSP_TX_I_ShiftDeltaSet( UInt16 param, t_request_manager_req_holder_type holder ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DSP_DAC_SHIFT_I_DELTA_SET;
        Worker.ReqHolder = holder; 
        ReloadWorker( new DoWorkEventHandler( dsp_tx_shift_delta_set ) );
        _progress_desc = "tx_i_shift_delta_set";
        List<object> _args = new List<object>();
        _args.Add( param );
        byte _acc = 1;
        _args.Add( _acc );
        Worker.RunWorkerAsync( _args );
      }
    }

    /// <summary>
    /// Starts writing a Q-channel shift delta through the same handler as the I-channel write, with
    /// a channel selector of 2.
    /// </summary>
    [attrMethodReqManagerActionType( t_req_worker_handler_type.DSP_DAC_SHIFT_Q_DELTA_SET )]
    public void DSP_TX_Q_ShiftDeltaSet( UInt16 param, t_request_manager_req_holder_type holder ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DSP_DAC_SHIFT_Q_DELTA_SET;
        Worker.ReqHolder = holder; 
        ReloadWorker( new DoWorkEventHandler( dsp_tx_shift_delta_set ) );
        _progress_desc = "tx_q_shift_delta_set";
        List<object> _args = new List<object>();
        _args.Add( param ); byte _acc = 2;
        _args.Add( _acc );
        Worker.RunWorkerAsync( _args );
      }
    }

    /// <summary>
    /// Unpacks the delta as UInt16 and the selector as byte; these casts rely on the exact boxed
    /// types added by the two starters. Selector 1 writes I, selector 2 writes Q, and any other
    /// value ends the loop without sending.
    /// </summary>
    private void dsp_tx_shift_delta_set( object sender, DoWorkEventArgs e ) {
      List<object> _args = e.Argument as List<object>;
      UInt16 _param = (UInt16)_args[0];
      byte _adc = (byte)_args[1];
      bool bln_frst_ansrd = false;
      while ( !Worker.CancellationPending && !bln_frst_ansrd ) {
        if ( _adc == 1 ) { write_dsp_tx_i_shift_delta_req( _param ); }
        else if ( _adc == 2 ) { write_dsp_tx_q_shift_delta_req( _param ); }
        else { bln_frst_ansrd = true; }
        if ( !bln_frst_ansrd ) {
          WaitForAnsw();
          // The write is repeated until a read-type reply arrives or cancellation is requested, so
          // one call can send the delta several times.
          if ( answer_req.type == DefFrmTip_read ) {
            bln_frst_ansrd = true;
          }
        }
      }
      Worker.ReportProgress( 100 );
    }
#endregion DSP

    #region common contexts

    [attrMethodReqManagerActionType( t_req_worker_handler_type.DEV_RESET_SETTINGS )]
    public void ResetSettings( byte _to_device, t_request_manager_req_holder_type holder ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DEV_RESET_SETTINGS;
        Worker.ReqHolder = holder;
        ReloadWorker( new DoWorkEventHandler( reset_settings ) );
        Worker.RunWorkerAsync( _to_device );
      }
    }
    /// <summary>
    /// Builds a read frame for DefAddr_for_cbnt_ntwrk_common_context with no data, addressed to the
    /// byte passed as the worker argument, and sends it through req_complete. After the answer it
    /// asks the view manager to refresh the settings view.
    /// </summary>
    private void reset_settings( object sender, DoWorkEventArgs e ) {
      _progress_desc = "Получение настроек от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription( (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET( (byte)e.Argument ), Device_t.GetDeviceSubTypeFromDevAdd( (byte)e.Argument ) ) + " №" + Device_t.GetBlockNum( (byte)e.Argument );
      comm_client.pc2device_frame _a = new comm_client.pc2device_frame();
      _a.to_device = (byte)e.Argument; _a.type = DefFrmTip_read; _a.addr = DefAddr_for_cbnt_ntwrk_common_context; _a.param = 0; _a.size = 0; _a.data = null;
      req_complete( _a );
      WaitForAnsw();
      view_manager.NeedRefreshView( t_view_man_refresh_view_type.view_man_refresh_view_type_settings );
      Worker.ReportProgress( 100 );
    }

    [attrMethodReqManagerActionType( t_req_worker_handler_type.DEV_HARDWARE_VERSION_WRITE )]
    public void SetHWVersion( byte _to_device ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DEV_HARDWARE_VERSION_WRITE;
        ReloadWorker( new DoWorkEventHandler( set_hw_version ) );
        Worker.RunWorkerAsync( _to_device );
      }
    }
    /// <summary>
    /// Writes the stored board version of one address. The payload is the BitConverter bytes of
    /// HWRendition, in host byte order, followed by the HWVersion byte, and it is sent in a frame
    /// of type 50.
    /// </summary>
    private void set_hw_version( object sender, DoWorkEventArgs e ) {
      List<byte> _a = new List<byte>();
      byte _addr = (byte)e.Argument;
      // An address without an entry in BlocksHardwareDict sends nothing, and the handler only
      // reports 100.
      if ( device.BlocksHardwareDict.ContainsKey( _addr ) ) {
        _a.AddRange( BitConverter.GetBytes( device.BlocksHardwareDict[_addr].HWRendition ) );
        _a.Add( device.BlocksHardwareDict[_addr].HWVersion );
        _progress_desc = "Запись версии платы в устройство " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription( (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET( _addr ), Device_t.GetDeviceSubTypeFromDevAdd( _addr ) ) + " №" + Device_t.GetBlockNum( _addr );
        comm_client.pc2device_frame _b = new comm_client.pc2device_frame();
        _b.to_device = (byte)e.Argument; _b.type = 50; _b.param = 0; _b.size = 0; _b.data = _a.ToArray();
        req_complete( _b );
        WaitForAnsw();
        view_manager.NeedRefreshView( t_view_man_refresh_view_type.view_man_refresh_view_type_settings );
      }
      Worker.ReportProgress( 100 );
    }

    [attrMethodReqManagerActionType( t_req_worker_handler_type.DEV_HARDWARE_VERSION_READ )]
    public void GetDevHardwareVer( byte _to_device ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DEV_HARDWARE_VERSION_READ;
        ReloadWorker( new DoWorkEventHandler( get_device_hardware_version ) );
        Worker.RunWorkerAsync( _to_device );
      }
    }
    /// <summary>
    /// Reads the hardware version context of one device. If Mode is not ready when the handler
    /// runs, nothing is sent and no progress is reported.
    /// </summary>
    private void get_device_hardware_version( object sender, DoWorkEventArgs e ) {
      byte _to_dev = (byte)e.Argument;
      if ( Mode == t_mode.ready ) {
        _progress_desc = "Получение версии платы от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription( (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET( _to_dev ), Device_t.GetDeviceSubTypeFromDevAdd( _to_dev ) ) + " №" + Device_t.GetBlockNum( _to_dev );
        read_dev_context_req( _to_dev, DefAddr_for_cbnt_ntwrk_hardware_ver, 0 );
        WaitForAnsw();
        view_manager.NeedRefreshView( t_view_man_refresh_view_type.view_man_refresh_view_type_settings );
        Worker.ReportProgress( 100 );
      }
    }

    [attrMethodReqManagerActionType( t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ )]
    public void GetAllDevHardwareVer( t_request_manager_req_holder_type holder ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ;
        Worker.ReqHolder = holder;
        ReloadWorker( new DoWorkEventHandler( get_all_dev_hardware_ver ) );
        Worker.RunWorkerAsync();
      }
    }
    /// <summary>
    /// Reads the network specification from the master first. The hardware version of each listed
    /// device is queried only if the reply has the specification type and address.
    /// </summary>
    private void get_all_dev_hardware_ver( object sender, DoWorkEventArgs e ) {
      UInt16 _dev_cntr = 0;
      byte _to_dev;
      int _progress;
      bool _repeat = true;

      read_cbnt_ntwrk_spec_req( device.MstrDevID.DevAddr );
      WaitForAnsw();
      if ( answer_req.type == DefFrmTip_cbnt_ntwrk_spec && answer_req.addr == DefAddr_for_cbnt_ntwrk_spec ) {
        List<byte> _addr_lst = GetAddrListFromNwrkSpec();
        if ( _addr_lst.Count > 0 ) {
          while ( !Worker.CancellationPending && _repeat ) {
            if ( Mode == t_mode.ready ) {
              if ( _dev_cntr < _addr_lst.Count ) {
                _to_dev = _addr_lst[_dev_cntr];
                _progress_desc = "Получение версии платы от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription( (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET( _to_dev ), Device_t.GetDeviceSubTypeFromDevAdd( _to_dev ) ) + " №" + Device_t.GetBlockNum( _to_dev );
                read_dev_context_req( _to_dev, DefAddr_for_cbnt_ntwrk_hardware_ver, 0 );
                WaitForAnsw();
                // Progress is computed before the counter increments, so with four devices it
                // reports 0, 25, 50 and 75 as each request completes.
                _progress = (int)( ( (float)_dev_cntr / (float)_addr_lst.Count ) * 100 );
                Worker.ReportProgress( _progress );
                _dev_cntr++;
              }
              else {
                _repeat = false;
              }
            }
            // The settings view refresh and the 100 report run on every pass of the while loop,
            // after each device and also on passes where Mode is not ready.
            view_manager.NeedRefreshView( t_view_man_refresh_view_type.view_man_refresh_view_type_settings );
            Worker.ReportProgress( 100 );
          }
        }
      }
    }

    [attrMethodReqManagerActionType( t_req_worker_handler_type.DEV_SUPPORTED_LINK_VERSION_READ )]
    public void GetSupportedLinkVersion( byte _to_device, t_request_manager_req_holder_type _holder ) {
      if ( !Worker.IsBusy ) {
        Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SUPPORTED_LINK_VERSION_READ;
        Worker.ReqHolder = _holder;
        ReloadWorker( new DoWorkEventHandler( get_supported_link_version ) );
        Worker.RunWorkerAsync( _to_device );
      }
    }
    /// <summary>
    /// Reads the network specification from the given device rather than from the master. It then
    /// requests the supported link version from each listed device whose version is not yet
    /// recorded, as reported by IsSupportedLinkVerWasRead.
    /// </summary>
    private void get_supported_link_version( object sender, DoWorkEventArgs e ) {
      byte _to_dev = (byte)e.Argument;
      UInt16 _dev_cntr = 0;
      int _progress;
      bool _repeat = true;

      read_cbnt_ntwrk_spec_req( _to_dev );
      WaitForAnsw();
      if ( answer_req.type == DefFrmTip_cbnt_ntwrk_spec && answer_req.addr == DefAddr_for_cbnt_ntwrk_spec ) {
        List<byte> _addr_lst = GetAddrListFromNwrkSpec();
        if ( _addr_lst.Count > 0 ) {
          while ( !Worker.CancellationPending && _repeat ) {
            if ( Mode == t_mode.ready ) {
              if ( _dev_cntr < _addr_lst.Count ) {
                _to_dev = _addr_lst[_dev_cntr];
                if ( !device.IsSupportedLinkVerWasRead( _to_dev ) ) {
                  read_dev_context_req( _to_dev, DefAddr_for_go2boot_supportedlinkver, 0 );
                  WaitForAnsw();
                }
                // Devices that are skipped still advance the counter and the progress value, so
                // the percentage covers the whole list.
                _progress = (int)( ( (float)_dev_cntr / (float)_addr_lst.Count ) * 100 );
                Worker.ReportProgress( _progress );
                _dev_cntr++;
              }
              else {
                _repeat = false;
              }
            }
            Worker.ReportProgress( 100 );
          }
        }
      }
    }

#endregion common contexts
    
#region definition and processing of events
    /// <summary>
    /// These events are raised by action start, end, progress and status handling.
    /// </summary>
    public event ReqManagerActionProcessEv OnStartAction;
    public event ReqManagerActionProcessEv OnEndAction;


    public event OnEndFWUpdateProcessMessageEv OnEndFWUpdateProcess;

    public event OnActionProgressChangedEv OnActionProgressChanged;
    public event OnClientStatusChangedEv OnClientStatusChanged;
    public event OnEventOccuredEv OnEventOccured;

    /// <summary>
    /// Each forwarder below invokes its delegate only when one is assigned, so a missing subscriber
    /// causes no call rather than a NullReferenceException.
    /// </summary>
    private void EventsFromCbntUpdate( t_request_manager_req_holder_type holder ) {
      if ( From2DeviceReqEventsUpdateDelegate != null ) { From2DeviceReqEventsUpdateDelegate( holder ); }
    }
    
    
    private void BackUpEnd( t_request_manager_req_holder_type holder ) {
      if ( OnFrom2DeviceBackupEndDelegate != null ) { OnFrom2DeviceBackupEndDelegate( holder ); }
    }
    private void DevPWRStateRead( t_request_manager_req_holder_type holder ) {
      if ( From2deviceReqDevPWRStateReadDelegate != null ) { From2deviceReqDevPWRStateReadDelegate( holder ); }
    }
    private void DevFRAMReaded( t_request_manager_req_holder_type holder ) {
      if ( From2deviceReqDevFRAMReadDelegate != null ) { From2deviceReqDevFRAMReadDelegate( holder ); }
    }

    private void DevStateFromDevSet( t_request_manager_req_holder_type holder ) {
      if ( From2deviceReqDevStateReadDelegate != null ) { From2deviceReqDevStateReadDelegate( holder ); }
    }
    private void DevAllStateAdvancedFromDevSet( t_request_manager_req_holder_type holder ) {
      if ( From2deviceReqDevAllAdvancedStateReadDelegate != null ) { From2deviceReqDevAllAdvancedStateReadDelegate( holder ); }
    }
    private void LogsFromDevGet( t_request_manager_req_holder_type holder ) {
      if ( From2deviceReqReadLogsDelegate != null ) { From2deviceReqReadLogsDelegate( holder ); }
    }
    private void IndiLstFromDevSet( t_request_manager_req_holder_type holder ) {
      if ( From2deviceReqReadIndiLstDelegate != null ) { From2deviceReqReadIndiLstDelegate( holder ); }
    }
    private void CommonCbntNtwrkContextFromDevSet( t_request_manager_req_holder_type holder ) {
      if ( From2deviceReadCommonContextDelegate != null ) { From2deviceReadCommonContextDelegate( holder ); }
    }
#endregion definition and processing of events

    /// <summary>
    /// Notifies the From2deviceReqStructVersionsDelegate subscriber, if any, that the supported
    /// structure versions have been read. It passes no holder, unlike the other forwarders.
    /// </summary>
    private void SupportedStructsVerReaded() {
        
      if ( From2deviceReqStructVersionsDelegate != null ) { From2deviceReqStructVersionsDelegate(); }}
  }
}
