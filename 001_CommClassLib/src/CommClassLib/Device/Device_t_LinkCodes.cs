namespace CommClassLib.Device
{
    /// <summary>
    /// Коды обмена ПК - устройство (тип, адрес и параметр кадра comm_client.pc2device_frame).
    /// Типы совпадают с жестко заданными в построителях запросов RequestManager_t.
    /// </summary>
    public partial class Device_t
    {
        /// <summary>
        /// Тип ответа устройства (поле type)
        /// </summary>
        public enum t_DEV2PC : byte
        {
            read_settings = 0x00,
            erm_pa_mx_read = 0x01,
            sync_time = 0x02,
            ping = 0x03,
            write_to_memory = 0x20,
            control = 0x8C,
        }

        /// <summary>
        /// Адрес чтения (поле addr при type = read_settings)
        /// </summary>
        public enum t_DEV2PC_read_param : ushort
        {
            cbnt_ntwrk_context = 0x00,
            cbnt_ntwrk_evt_in_proc = 0x01,
            cbnt_ntwrk_spec = 0x02,
            cbnt_ntwrk_info = 0x03,
            cbnt_ntwrk_key_state_old = 0x04,
            cbnt_ntwrk_devinfo = 0x05,
            common_dev_prop = 0x06,
            cbnt_ntwrk_key_state = 0x08,
            erm_mr = 0x09,
            serv_sess_info = 0x0A,
            t_fram_read = 0x0B,
            info_mess_list = 0x0C,
            info_err_list = 0x0D,
            common_dev_state_adv = 0x0E,
            state = 0x0F,
            dev_logs = 0x15,
            cbnt_ntwrk_firm_ver = 0x16,
            cbnt_ntwrk_hard_ver = 0x17,
            all_structures_version = 0x18,
            supported_lnk_ver = 0x1A,
            block_hwr_params = 0x1B,
            block_settings = 0x1C,
        }

        /// <summary>
        /// Адрес команды (поле addr при type = 0x8C)
        /// </summary>
        public enum t_PC2DEV_cmd_addr : ushort
        {
            knock = 0x1E,
            reboot = 0x1F,
        }

        /// <summary>
        /// Адреса записи в память (поле addr при type = write_to_memory)
        /// </summary>
        public enum t_PC2DEV_memory_set_param : ushort
        {
            edit_erm_mr = 0x09,
            eeprom_save = 0xFF,
        }

        public enum t_PC2DEV_set_edit_param : ushort
        {
            serv_send_reset = 0x0F,
        }

        public enum t_RX_PC2DEV : ushort
        {
            INV_I_Q_Shift = 0x0103,
            Ref_INV_I_Q_Shift = 0x0104,
            write_Temper = 0x010E,
        }

        public enum t_TX_PC2DEV : ushort
        {
            TX_INV_I_Q_Shift = 0x0101,
            TX_Ref_INV_I_Q_Shift = 0x0102,
        }

        /// <summary>
        /// Тип чтения контекста устройства (поле addr)
        /// </summary>
        public enum t_dev_context_type : ushort
        {
            DEV_CONTEXT_TYPE_SETTINGS = 0x00,
            DEV_CONTEXT_TYPE_PROPERTIES = 0x06,
            DEV_CONTEXT_TYPE_STATE = 0x0E,
            DEV_CONTEXT_TYPE_VERSION = 0x16,
        }

        public enum t_log_message_types : ushort
        {
            EVENT_LIST = 0x00,
        }

        /// <summary>
        /// Состояние сессии (t_cbnt_session_info_struct.State)
        /// </summary>
        public enum t_cbnt_session_state : byte
        {
            END_RELOGIN_ATTEMPT = 0,
            STORAGE_PROCESSING = 1,
            AFTER_RELOGIN_ACT_1 = 2,
            AFTER_RELOGIN_ACT_2 = 3,
            AFTER_RELOGIN_ACT_3 = 4,
            AFTER_RELOGIN_ACT_4 = 5,
        }

        /// <summary>
        /// Адреса блоков в сети шкафа (тип блока - старшая тетрада адреса, CBNT_NTWRK_DEV_TYPE_GET)
        /// </summary>
        public enum t_ntwk_erm_addr : byte
        {
            a = 0x11,
            end = 0x1C,
        }

        public enum t_ntwk_mm_addr : byte
        {
            a = 0x21,
        }
    }
}
