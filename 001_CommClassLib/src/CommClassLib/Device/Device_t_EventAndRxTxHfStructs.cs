using CommClassLib.Reflection;
using CommClassLib.Utils;
using System;
using System.Runtime.InteropServices;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        #region const

        #endregion

        #region enum & struct declaration

        /// <summary>
        /// Members take implicit values by position from 0, as the 6 marked on
        /// U_ENUM_EXTERNAL_WATCH_DOG shows, and U_ENUM_DDS_AD9833 is 36. Inserting or reordering a
        /// member renumbers every member after it.
        /// </summary>
        public enum t_CommonDevUtilityNum : int
        {
            U_ENUM_NONE,
            U_ENUM_SYS_PWR_CNTRL,
            U_ENUM_FRAM_SPI,
            U_ENUM_RTC,
            U_ENUM_RELAY_SPI_DRIVER,
            U_ENUM_RELAY_PWR_MANAGEMENT,
            U_ENUM_EXTERNAL_WATCH_DOG,  //6
            U_ENUM_SEVEN_SEG_INDI,
            U_ENUM_DBG_LEDS,
            U_ENUM_INPUTS_STATE_SCAN,
            U_ENUM_INPUTS_SELFTEST,
            U_ENUM_INPUTS_VOL_CNTRL,
            U_ENUM_INPUTS_SHORT_CIRCUIT_CNTRL,
            U_ENUM_USART_IEC_101,
            U_ENUM_ALARM_RELAY,
            U_ENUM_DRIVERS_TLC59213_MANAGER,
            U_ENUM_FPA_INDI,
            U_ENUM_BUTTONS_MANAGER,
            U_ENUM_BUFFERS_MC74AC245DT_MANAGER,
            U_ENUM_INPUT_PINS_MANAGER,
            U_ENUM_LEDS_ON_DRIVERS,
            U_ENUM_LCD_WH2004A,
            U_ENUM_FPA_LCD,
            U_ENUM_ACCESS_STICK,
            U_ENUM_THERMOMETER_DS18B20,
            U_ENUM_ADC_MANAGER,
            U_ENUM_FREQUENCY_MEASUREMENT,
            U_ENUM_LPA_WORK_MANAGER,
            U_ENUM_VAL_IN_CHAR_ARR_MNGR,
            U_ENUM_LPA_PC_CONNECTION,
            U_ENUM_DIGITAL_JUNCTION,
            U_ENUM_E1_ON_PEF2256,
            U_ENUM_INTERNAL_WATCHDOG,
            U_ENUM_ETHERNET_COMM,
            U_ENUM_FPGA_COMM,
            U_ENUM_BOARD_FUNCTIONAL_CONTROL,
            U_ENUM_DDS_AD9833,
        }

        /// <summary>
        /// Also positional: LPA_TX_CF is 0 and LPA_TX_CMD is 1.
        /// </summary>
        public enum lpa_tx_state_e
        {
            LPA_TX_CF,
            LPA_TX_CMD
        }

        /// <summary>
        /// This struct holds a managed string and carries no marshalling attributes. It is an
        /// in-memory record, not a fixed byte layout like the structs below.
        /// </summary>
        public struct stFiltrationSet
        {
            public int num_event;                        //№ события в энергонезависимой журнале
            public t_cbnt_ntwrk_dev_type block_type;    //тип блока
            public t_cbnt_ntwrk_dev_subtype block_subtype;    //ТОЛЬКО для блоков защиты
            public string desc;
        }

        /// <summary>
        /// Members are distinct single bits 0 through 9, so they combine with |. Without [Flags],
        /// ToString on a combination prints the number, not the names.
        /// </summary>
        public enum settings_spec_status_bits : int
        {
            SPEC_STATUS_USE_MM_KEY_AS_COMM_MX = (1 << 0),   //команды использовать испльзовать ключи ММ в качестве ключей блокировки
            SPEC_STATUS_SLAVE_BRIDGE = (1 << 1),   //выключить интерфейс 485 (ставится при активированной MasterBridge)
            SPEC_STATUS_VALBELOR_BRIDGE = (1 << 2),   //включить эмулятор VALBELOR стенда с поддержкой ключей и 61850GOOSE
            SPEC_STATUS_KEYS_FROM_BKD485 = (1 << 3),   //ключи в пришли по RS-485 из BKD
            SPEC_STATUS_KEYS_FROM_INPUTS = (1 << 4),   //ключи изменились по сахённому адресу по интерфейам, типа в релюхе чиспи
            SPEC_STATUS_KEYS_FROM_MDV101 = (1 << 5),   //ключи пришли в протоколе 104 (типа их сменил МДВ-101)

            SPEC_STATUS_MMKEYS_FROM_BKD485 = (1 << 6),      //ключи ММ пришли по RS-485 из BKD
            SPEC_STATUS_MMKEYS_FROM_MDV101 = (1 << 7),      //ключи ММ изменились по сахённому адресу по интерфейам 845,104, типа в релюхе чиспи


            SPEC_STATUS_CMDDIRKEYS_FROM_BKD485 = (1 << 8),      //команда-направление пришли по RS-485 из BKD
            SPEC_STATUS_CMDDIRKEYS_FROM_MDV101 = (1 << 9),      //команда-направление изменились по сахённому адресу по интерфейам 845,104, типа в релюхе чиспи
        }


        /// <summary>
        /// Single bits 0 through 9, combined with |; for example STOP_SRV | SET_TEST_MODE is 1 | 4
        /// = 5.
        /// </summary>
        public enum settings_board_control_bits : int
        {
            BOARD_CFG_CONTROL_BIT_STOP_SRV = (1 << 0), //bit0 - stop service
            BOARD_CFG_CONTROL_BIT_SET_FW_ALARM = (1 << 1), //bit1 - FIRMWARE_ALARM_FLAG
            BOARD_CFG_CONTROL_BIT_SET_TEST_MODE = (1 << 2), //bit2 - FACTORY_TEST_MODE
            BOARD_CFG_CONTROL_BIT_SET_USE_PRP = (1 << 3),  //bit3 - USE_PERF_REDUND_PROTOCOL
            BOARD_CFG_CONTROL_BIT_SAVE_DEBUG_MSG = (1 << 4),  //bit4 - SAVE_DEBUG_MESSAGES
            BOARD_CFG_CONTROL_BIT_RCV_ALL_CMDS = (1 << 5),  //bit5 - RCV_ALL_CMDS_AND_PUT_TO_LIST
            BOARD_CFG_CONTROL_BIT_SINGLE_PORT_ETH = (1 << 6),  //bit6 - 1СЕТЪ на двоих_ не поддерживает PRP
            BOARD_CFG_CONTROL_BIT_EXTKEYS_ALARM_EN = (1 << 7), //bit7 - EXTKEYS_ALARM_EN       //тревога по реле только по ключам
            BOARD_CFG_CONTROL_BIT_NETWORK_ALARM_EN = (1 << 8), //bit8 - NETWORK_ALARM_EN       //тревога по ВСЕМУ (ключи, диоды, поддержка 61850 GOOSE)
            BOARD_CFG_CONTROL_BIT_STAY_IN_BOOTLOADER = (1 << 9), //bit9 - STAY_IN_BOOTLOADER
        }



        #region structures


        //общая структура для xml - конверсации
        //UTILITIES USAGE
        //свернуть все вложенные структуры подутилит в кучу
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_CommonDevSettingUtility
        {
            /// <summary>
            /// A 2-byte Size plus 254 bytes gives a fixed 256-byte record, whatever value Size
            /// holds.
            /// </summary>
            public UInt16 Size;
            /// <summary>
            /// When marshalled into unmanaged memory, a ByValArray must have at least SizeConst
            /// elements; a shorter array makes the marshaller throw. The same holds for every fixed
            /// array in this file.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 254, ArraySubType = UnmanagedType.U1)]
            public byte[] ByteArr;
        }

        /// <summary>
        /// Twelve bytes, one per key, in KEY1..KEY12 order.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_key_state_struct
        {
            //KEY1..KEY12 как они выходят из железки
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)] //12
            public byte[] bKey;
        }


        //записи всех событий
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_Event
        {
            /****************************************************************/
            /*   Номер события                                              */
            /****************************************************************/
            public UInt16 num_ev;// 2
                                 /****************************************************************/
                                 /*   Адрес информационных элементов                             */
                                 /****************************************************************/
#pragma warning disable 169
            public byte hb_add_ie, lb_add_ie;// 2
#pragma warning restore 169
            /****************************************************************/
            /*   Информационные элементы сигнализации о событии            */
            /****************************************************************/
            public byte obj_ie;// 1
            /****************************************************************/
            /*   Время события                                              */
            /****************************************************************/
            [MarshalAs(UnmanagedType.Struct)]
            public sCP56 time;// 7
            /****************************************************************/
            /*   Номер журнала                                              */
            /****************************************************************/
            public byte jrnl_num;// 1
                                 /****************************************************************/
                                 /*   CRC                                                        */
                                 /****************************************************************/
            public UInt16 crc;// 2
        }


        //мини-структура для событий с инфоблоков (структура события из post. записи)
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_Event_simple
        {
            /// <summary>
            /// Same fields as t_Event without jrnl_num, at offsets 0, 2, 4, 5 and 12. Counting time
            /// as 7 bytes, as the comments do, that is 14 bytes in all. With jrnl_num absent, crc
            /// sits at 12 here but at 13 in t_Event, so one record can't be read as the other.
            /// </summary>
            public UInt16 num_ev;//0
            public byte hb_add_ie, lb_add_ie;//2
            public byte obj_ie;//4
            [MarshalAs(UnmanagedType.Struct)]
            public sCP56 time;//5
            public UInt16 crc;//12   // 14
        }



        /// <summary>
        /// No CharSet is given, so the default Ansi applies and each char is marshalled as one
        /// byte. That is why the offsets count 10 + 16 × 5 = 90 before time. Text goes through the
        /// system ANSI code page, so how Cyrillic labels come out depends on that code page.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_info_struct
        {
            //«Номер узла»	10 символов
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public char[] cbnt_num_lbl;// 10

            //«Место установки»	16 символов
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_place_lbl;// 16	    26

            //«ФИО наладчика»
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_worker_name;// 16	    42
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_worker_surname;// 16	    58
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_worker_patronym;// 16	    74

            //«Предприятие» 16 символов
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_company_lbl;// 16		90

            /// <summary>
            /// time starts at offset 90 and crc at 97, which gives 99 bytes with a 7-byte time.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            public sCP56 time;// 7	                    97
            public UInt16 crc;// 2	                    // 99
        }
        #endregion


        #region utilities settings


        #endregion utilities settings



        #region PulsarM ETH server settings




        #region ethernet

        //структура для извлечения RX и TX мониторов с ETH сервера, для вывода в отладочное меню ETH
        public struct server61850_dbg_monitor_sub
        {
            /// <summary>
            /// Nine UInt32 fields make 36 bytes. With only 4-byte fields there is no padding, even
            /// without Pack = 1.
            /// </summary>
            public UInt32 state;

            public UInt32 gMissed;
            public UInt32 rData3;
            public UInt32 rCmd;

            public UInt32 curStNum;
            public UInt32 curSqNum;

            public UInt32 rErrors;

            public UInt32 rData8;
            public UInt32 rData9;

        }

        /// <summary>
        /// 32 × 36 = 1152 bytes.
        /// </summary>
        public struct server61850_dbg_monitor
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public server61850_dbg_monitor_sub[] subs_info;

        }

        #endregion ethernet

        #endregion PulsarM ETH server settings








        //уточненные сообщения считаных
        //info о комплекте энер-независимом
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rxtx_hf_rx_calib_t
        {
            /// <summary>
            /// Three Int16 at offsets 0, 2 and 4, 6 bytes in all. Same order and identities as
            /// s_ex1_rx_dsp_settings, so the two byte layouts match.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT)]
            public Int16 freq_shift;
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;

            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;
        }

        /// <summary>
        /// This struct holds the same five tagged values as s_ex1_tx_dsp_settings, but with the
        /// Singles first: scale_i 0, scale_q 4, then the three Int16 at 8, 10 and 12, 14 bytes in
        /// all. s_ex1_tx_dsp_settings puts the Int16 first, so one cannot be copied byte for byte
        /// into the other even though the sizes match.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rxtx_hf_tx_calib_t
        {
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_I)]
            public Single scale_i;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_Q)]
            public Single scale_q;

            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT)]
            public Int16 freq_shift;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;
        }

        //критическая информация для настроек принимаемых и передаваемых команд журнал, без учета структуры ТЕЛО целиком

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_hf_sett_t_v000
        {

            /// <summary>
            /// Pack = 1 keeps each field at the offset counted here. tx_com_prio is 0..63,
            /// frequency_tx 64, frequency_rx 68, guard_treshold 72 and tx_com_flags_drtn 73..136.
            /// The three single bytes follow at 137..139, then rx_com_flags_set 140..203,
            /// guard_margin 204, permssbl_guard_margin_drop 205, rx_guard_pow_sense_lvl 206,
            /// rx_prg_att 210 and ex1_dsp_settings 211..231: 232 bytes in all. The Single at 206 is
            /// not on a 4-byte boundary, so default packing would pad before it and move every
            /// later field.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO)]
            //Приоритеты до 64 команд // см сроой анализ массива с настройками
            public byte[] tx_com_prio;

            //частота на передачу
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_TX)]
            public UInt32 frequency_tx;

            //частота на прием
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_RX)]
            public UInt32 frequency_rx;

            //уровень принимаемого сигнала отстройка от шума
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_TRESHOLD)]
            public byte guard_treshold;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN)]
            //Битмаппинг передаваемых команд, служебные команды не передаются, их всего 64, части -  nRTC_command
            public byte[] tx_com_flags_drtn;

            //мощность передачи
            [attrFieldObj(enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL)]
            public byte transmission_level;

            //номер частотного плана для работы с обычными и расширенным количеством тонов
            //FREQ_PLAN_NUM_STD 1 //это будет Сабантуй!! 27+18*15 или 24 ==СТАРЫЙ ПЛАН 8 каналов по 5 тональностей
            //FREQ_PLAN_NUM_NEW 0 //это будет Сабантуй!! 35+20*15 или 24 ==НОВЫЙ ПЛАН 4 каналов по 9 тональностей
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM)]
            public byte frequency_plan_num;

            //тип канала
            [attrFieldObj(enum_rxtx_hf_settings_identity.CHANNEL_TYPE)]
            public byte ch_type;

            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_COM_FLAG_SET)]
            //Битмаппинг принимаемых команд, служебные команды не принимаются, их всего 64, части - nRT_command
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] rx_com_flags_set;

            //уровень шума в канале полезный сигнал
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN)]
            public byte guard_margin;

            //потенциально допустимый ДРОП порога
            [attrFieldObj(enum_rxtx_hf_settings_identity.PERM_GUARD_MARGIN_DROP)]
            public byte permssbl_guard_margin_drop;

            //уровень скидывания сигнала в дБ и ниже
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL)]
            public Single rx_guard_pow_sense_lvl;

            [attrFieldObj(enum_rxtx_hf_settings_identity.PRG_ATT)]
            public byte rx_prg_att;


            //доп параметры
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_dsp_settings_v000 ex1_dsp_settings;
        }
        /// <summary>
        /// This layout drops the 64-byte rx_com_flags_set of v000 and has guard_margin_warn and
        /// guard_margin_fault where v000 has guard_margin and permssbl_guard_margin_drop. So
        /// everything after ch_type sits 64 bytes earlier than in v000: guard_margin_warn 140,
        /// guard_margin_fault 141, rx_guard_pow_sense_lvl 142, rx_prg_att 146, ex1_dsp_settings
        /// 147..167. That is 168 bytes in all against 232.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_hf_sett_t
        {

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO)]
            //Приоритеты до 64 команд // см сроой анализ массива с настройками
            public byte[] tx_com_prio;

            //частота на передачу
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_TX)]
            public UInt32 frequency_tx;

            //частота на прием
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_RX)]
            public UInt32 frequency_rx;

            //уровень принимаемого сигнала отстройка от шума
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_TRESHOLD)]
            public byte guard_treshold;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN)]
            //Битмаппинг передаваемых команд, служебные команды не передаются, их всего 64, части -  nRTC_command
            public byte[] tx_com_flags_drtn;

            //мощность передачи
            [attrFieldObj(enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL)]
            public byte transmission_level;

            //номер частотного плана для работы с обычными и расширенным количеством тонов
            //FREQ_PLAN_NUM_STD 1 //это будет Сабантуй!! 27+18*15 или 24 ==СТАРЫЙ ПЛАН 8 каналов по 5 тональностей
            //FREQ_PLAN_NUM_NEW 0 //это будет Сабантуй!! 35+20*15 или 24 ==НОВЫЙ ПЛАН 4 каналов по 9 тональностей
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM)]
            public byte frequency_plan_num;

            //тип канала
            [attrFieldObj(enum_rxtx_hf_settings_identity.CHANNEL_TYPE)]
            public byte ch_type;

            //уровень шума в канале предупреждения о связи
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN)]
            public byte guard_margin_warn;

            //уровень шума в канале вывода из работы защиты о потере связи
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT)]
            public byte guard_margin_fault;


            //уровень скидывания сигнала в дБ и ниже
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL)]
            public Single rx_guard_pow_sense_lvl;

            //Программируемое ослабление по приему, дБ
            [attrFieldObj(enum_rxtx_hf_settings_identity.PRG_ATT)]
            public byte rx_prg_att;


            //доп параметры
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_dsp_settings ex1_dsp_settings;


        }





        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_hf_sett_t_v001
        {

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO)]
            //Приоритеты до 64 команд // см сроой анализ массива с настройками
            public byte[] tx_com_prio;

            //частота на передачу
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_TX)]
            public UInt32 frequency_tx;

            //частота на прием
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_RX)]
            public UInt32 frequency_rx;

            //уровень принимаемого сигнала отстройка от шума
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_TRESHOLD)]
            public byte guard_treshold;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN)]
            //Битмаппинг передаваемых команд, служебные команды не передаются, их всего 64, части -  nRTC_command
            public byte[] tx_com_flags_drtn;

            //мощность передачи
            [attrFieldObj(enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL)]
            public byte transmission_level;

            //номер частотного плана для работы с обычными и расширенным количеством тонов
            //FREQ_PLAN_NUM_STD 1 //это будет Сабантуй!! 27+18*15 или 24 ==СТАРЫЙ ПЛАН 8 каналов по 5 тональностей
            //FREQ_PLAN_NUM_NEW 0 //это будет Сабантуй!! 35+20*15 или 24 ==НОВЫЙ ПЛАН 4 каналов по 9 тональностей
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM)]
            public byte frequency_plan_num;

            //тип канала
            [attrFieldObj(enum_rxtx_hf_settings_identity.CHANNEL_TYPE)]
            public byte ch_type;


            //уровень шума в канале предупреждения о связи
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN)]
            public byte guard_margin_warn;

            //уровень шума в канале вывода из работы защиты о потере связи
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT)]
            public byte guard_margin_fault;


            //уровень скидывания сигнала в дБ и ниже
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL)]
            public Single rx_guard_pow_sense_lvl;

            //Программируемое ослабление по приему, дБ
            [attrFieldObj(enum_rxtx_hf_settings_identity.PRG_ATT)]
            public byte rx_prg_att;


            //доп параметры
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_dsp_settings_v001 ex1_dsp_settings;


        }




        /// <summary>
        /// 4 + 228 = 232 bytes, the same total as rx_tx_hf_sett_t_v000; any change to reserve
        /// changes that total.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_dgtl_sett_t_v000
        {
            /// <summary>
            /// One type byte for each of four channels here, whereas v001 and v003 hold two
            /// per-channel records.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public byte[] channels_types; //DGTL ch
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 228)]
            public byte[] reserve;
        }



        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_dgtl_sett_t_v001
        {
            /// <summary>
            /// Exactly two per-channel records; the size of this struct follows from
            /// dgtl_ch_sett_t.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public dgtl_ch_sett_t[] by_channel;
        }


        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_dgtl_sett_t_v003
        {
            /// <summary>
            /// Same shape as v001, two records, but of dgtl_ch_sett_t_3.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public dgtl_ch_sett_t_3[] by_channel;
        }




        /// <summary>
        /// 4 × 32 = 128 flag bits in 16 bytes, then crc at offset 16, 18 bytes in all.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rxtx_d_ch_com_drtn_flags_t
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.COM_DRTN)]
            public UInt32[] flags;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.COM_DRTN_CRC)]
            public UInt16 crc;

        }




        /// <summary>
        /// Byte-sized so it fits a one-byte field. Values 1 and 2 name the channel by its 1-based
        /// number; 0 means no relaying.
        /// </summary>
        public enum relaying_dir_t : byte
        {
            RELAYING_DIR_NONE = 0, //ретранслятора нет
            RELAYING_DIR_DGTL_CH1 = 1, //ретранслируем в канал 1
            RELAYING_DIR_DGTL_CH2 = 2  //ретранслируем в канал 2
        }






        /// <summary>
        /// 21 bytes: tx at 0, rx at 14, rxtx_mode_key at 20. It sits at offset 211 of
        /// rx_tx_hf_sett_t_v000.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_dsp_settings_v000
        {
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_tx_dsp_settings_v000 tx;
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_rx_dsp_settings_v000 rx;
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY)]
            public byte rxtx_mode_key;
        }



        /// <summary>
        /// The same 21-byte layout; it sits at offset 147 of rx_tx_hf_sett_t_v001.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_dsp_settings_v001
        {
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_tx_dsp_settings_v001 tx;
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_rx_dsp_settings_v001 rx;
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY)]
            public byte rxtx_mode_key;
        }




        /// <summary>
        /// A 14-byte tx block, a 6-byte rx block and one mode byte make 21 bytes, in the same order
        /// as the _v000 and _v001 forms. It sits at offset 147 of rx_tx_hf_sett_t.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_dsp_settings
        {
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_tx_dsp_settings tx;
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_rx_dsp_settings rx;
            public byte rxtx_mode_key;
        }


        /// <summary>
        /// Same 14-byte layout as s_ex1_tx_dsp_settings.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_tx_dsp_settings_v000
        {
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT)]
            public Int16 freq_shift;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;

            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_I)]
            public Single scale_i;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_Q)]
            public Single scale_q;
        }





        //от SD-800
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_tx_dsp_settings
        {
            /// <summary>
            /// The Int16 sit at 0, 2 and 4, then scale_i at 6 and scale_q at 10, 14 bytes in all.
            /// The Singles are unaligned, which Pack = 1 allows. Same layout as the _v000 and _v001
            /// forms.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT)]
            public Int16 freq_shift;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;

            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_I)]
            public Single scale_i;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_Q)]
            public Single scale_q;
        }





        /// <summary>
        /// Same 14-byte layout as s_ex1_tx_dsp_settings.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_tx_dsp_settings_v001
        {
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT)]
            public Int16 freq_shift;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;

            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_I)]
            public Single scale_i;
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_Q)]
            public Single scale_q;
        }




        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_rx_dsp_settings_v000
        {
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT)]
            public Int16 freq_shift;
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;

            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;

        }




        //от SD-800
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_rx_dsp_settings
        {
            /// <summary>
            /// Three Int16 at 0, 2 and 4, 6 bytes, the same as the _v000 and _v001 forms.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT)]
            public Int16 freq_shift;
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;

            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_rx_dsp_settings_v001
        {
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT)]
            public Int16 freq_shift;
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;

            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;
        }







        #endregion

    }
}
