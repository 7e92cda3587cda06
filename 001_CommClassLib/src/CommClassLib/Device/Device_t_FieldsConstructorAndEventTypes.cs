using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CommClassLib.Utils;
using CommClassLib.Device.DevDataTypes;
using CommClassLib.Bootload;
using CommClassLib.Containers;
using CommClassLib.IEC61850;
using CommClassLib.IEC61850.DataTypes;
using System.Data;

namespace CommClassLib.Device {
	public partial class Device_t {
		public Dictionary<Controlle61850_DeviceTypes, String> Dictionary61850_DeviceNames = new Dictionary<Controlle61850_DeviceTypes, string>();
		public Dictionary<int, String> Dictionary61850_TimeZones = new Dictionary<int, string>();

		public Settings_61850_t Settings_61850 = new Settings_61850_t();    // настройки, отправленные по 61850 
		public Settings_61850_t Settings_61850_rd = new Settings_61850_t(); // прочитанные настройки по 61850 
		/// <summary>
		/// Every Device_t instance gets its own full set of settings objects, one per
		/// BI2_settings_types entry listed in CreateAllSettingsDictionary.
		/// </summary>
		public Dictionary<BI2_settings_types, Controller_61850_Settings>  Settings_61850_rd_list = CreateAllSettingsDictionary(); // список прочитанных настроек по 61850 
		public t_userSub[] Subs_61850 = new t_userSub[32];
		public t_subCommands[] SubTab_61850_cmd = new t_subCommands[256];

		public DevState_61850_t Logs_61850 = new DevState_61850_t(); // журнал событий

		public List<FileInfo> FileNameList = new List<FileInfo>();
		public FileReadState ReadFile = new FileReadState(); // состояние процесса чтения файла

		public TestResults_t TestResults;  // информация  о прохождении  тестов

		public DeviceBlock_info block_master = new DeviceBlock_info(); // прочитанная с устройства информация о головном блоке
		public DeviceBlock_info block_slave = new DeviceBlock_info();  // прочитанная с устройства информация о ведомом блоке

		/// <summary>
		/// Настройки конвертера Ese400-Регион
		/// </summary>
		public sConfig_ConverterLink Settings_ConverterLink = new sConfig_ConverterLink();

		/// <summary>
		/// События Конвертера Ese400-Регион
		/// </summary>
		public List<sEvent_ConverterLink> Events_ConverterLink = new List<sEvent_ConverterLink>();

		/// <summary>
		/// Информация о Конвертере Ese400-Регион
		/// </summary>
		public sLogInfo_ConverterLink LogInfo_ConverterLink = new sLogInfo_ConverterLink();

		/// <summary>
		/// Схема работы Конвертера Ese400-Регион
		/// </summary>
		public List<sSchema_ConverterLink> Schema_ConverterLink = new List<sSchema_ConverterLink>();


		/// <summary>
		/// Accesors to settings via data storage
		/// </summary>
		public System.Data.DataSet ConverterLink_DataSet = new System.Data.DataSet();

		/// <summary>
		/// Dictionary between device type and types that can be serialized for this device type.
		/// </summary>
		private IDictionary<t_DevSerializeTypes, Type> devSupportedSerializeableTypes = GetSupportedSerializableTypesDictionary();

		/// <summary>
		/// Первый уровень indexOf(type) второй уровень indexOf(Param), имя параметра
		/// </summary>
		private Dictionary<int,Dictionary<int,string>> FPAEventParamArgsDictionary = new Dictionary<int,Dictionary<int,string>>
		{
			{48,					new Dictionary<int,string> { {1,"ПУСК"},{2,"СБРОС"},{3,"ТЕСТ"} } },
			{23,		new Dictionary<int,string> { {0,"Дистанционно"},{1,"Кнопкой \"СБРОС\""} } }
		};

		/// <summary>
		/// Первый уровень indexOf(type) второй уровень indexOf(Param), имя параметра
		/// </summary>
		private Dictionary<int, Dictionary<int, string>> GenericEventParamArgsDictionary = new Dictionary<int, Dictionary<int, string>>
		{
			{23,		new Dictionary<int,string> { {0,"Дистанционно"},{1,"Кнопкой \"СБРОС\""} } }
		};

		/// <summary>
		/// Значения настроек по блокам для сохранения в файл
		/// </summary>
		private Dictionary<byte, List<DevDataTypes.BlockSettings.SavingSettingsClass>> dict_val = new Dictionary<byte, List<DevDataTypes.BlockSettings.SavingSettingsClass>>();

		/// <summary>
		/// Two slots each. SetDigitalSettingsStruct indexes them by address minus 52.
		/// </summary>
		public t_rx_dgtl_settings_struct_v002[] dev_rx_dgtl_v002_settings = new t_rx_dgtl_settings_struct_v002[2];
		public t_rx_dgtl_settings_struct_v002[] dev_rx_dgtl_v002_settings_rd = new t_rx_dgtl_settings_struct_v002[2];
		public t_rx_dgtl_settings_struct_v002[] dev_rx_dgtl_v002_settings_wr = new t_rx_dgtl_settings_struct_v002[2];

		public t_rx_dgtl_settings_struct_v001[] dev_rx_dgtl_v001_settings = new t_rx_dgtl_settings_struct_v001[2];
		public t_rx_dgtl_settings_struct_v001[] dev_rx_dgtl_v001_settings_rd = new t_rx_dgtl_settings_struct_v001[2];
		public t_rx_dgtl_settings_struct_v001[] dev_rx_dgtl_v001_settings_wr = new t_rx_dgtl_settings_struct_v001[2];

		public t_rx_dgtl_settings_struct_v000[] dev_rx_dgtl_v000_settings = new t_rx_dgtl_settings_struct_v000[2];
		public t_rx_dgtl_settings_struct_v000[] dev_rx_dgtl_v000_settings_rd = new t_rx_dgtl_settings_struct_v000[2];
		public t_rx_dgtl_settings_struct_v000[] dev_rx_dgtl_v000_settings_wr = new t_rx_dgtl_settings_struct_v000[2];
		public String[] RET_DIRECTION_STR = { "-", "К1", "К2" };
		public String[] COM_ANTIBOUNCE_STR = { "0", "5", "10" };


		public t_rx_hf_settings_struct_v002[] dev_rx_hf_v002_settings = new t_rx_hf_settings_struct_v002[2];
		public t_rx_hf_settings_struct_v002[] dev_rx_hf_v002_settings_rd = new t_rx_hf_settings_struct_v002[2];
		public t_rx_hf_settings_struct_v002[] dev_rx_hf_v002_settings_wr = new t_rx_hf_settings_struct_v002[2];

		public t_rx_hf_settings_struct_v001[] dev_rx_hf_v001_settings = new t_rx_hf_settings_struct_v001[2];
		public t_rx_hf_settings_struct_v001[] dev_rx_hf_v001_settings_rd = new t_rx_hf_settings_struct_v001[2];
		public t_rx_hf_settings_struct_v001[] dev_rx_hf_v001_settings_wr = new t_rx_hf_settings_struct_v001[2];

		public t_rx_hf_settings_struct_v000[] dev_rx_hf_v000_settings = new t_rx_hf_settings_struct_v000[2];
		public t_rx_hf_settings_struct_v000[] dev_rx_hf_v000_settings_rd = new t_rx_hf_settings_struct_v000[2];
		public t_rx_hf_settings_struct_v000[] dev_rx_hf_v000_settings_wr = new t_rx_hf_settings_struct_v000[2];

		/// <summary>
		/// Хранилище бработанных данных об описаниях дополнительных функций для всех блоках устройства по сети
		/// </summary>
		public DeviceDataStorage<CommonDevUtilityDesc> CommonDevUtilityDescriptions = new DeviceDataStorage<CommonDevUtilityDesc>();

		/// <summary>
		/// Dictionary between device block physical address and FirmwareVersion.
		/// </summary>
		public Dictionary<Byte, FirmwareVersion> BlocksFirmwareDict = new Dictionary<Byte, FirmwareVersion>();

		/// <summary>
		/// Словарь, ассоциирующий кабинетный адрес с версий аппаратной части блоков
		/// </summary>
		public Dictionary<Byte, HardwareVersion> BlocksHardwareDict = new Dictionary<byte, HardwareVersion>();

		/// <summary>
		/// Словарь, ассоциирующий кабинетный адрес с версией поддерживаемого блоком протокола 
		/// передачи данных на верхний уровень
		/// </summary>
		public Dictionary<Byte, SupportedLinkVersion> SupportedLinkVerDict = new Dictionary<Byte, SupportedLinkVersion>();

		/// <summary>
		/// Словарь, ассоциирующий кабинетный адрес с параметрами блока
		/// </summary>
		public Dictionary<Byte, BlockSettingsAbstract> BlockSettingsDict = new Dictionary<Byte, BlockSettingsAbstract>();

		/// <summary>
		/// Словарь, ассоциирующий кабинетный адрес с считанными параметрами аппаратной части блока
		/// </summary>
		public Dictionary<Byte, BlockSettingsAbstract> BlockHWRParametersDict = new Dictionary<Byte, BlockSettingsAbstract>();

		/// <summary>
		/// Словарь, ассоциирующий кабинетный адрес с загруженными параметрами блока из БД
		/// </summary>  
		public Dictionary<Byte, BlockSettingsAbstract> BlockLoadedSettingsDict = new Dictionary<Byte, BlockSettingsAbstract>();

		/// <summary>
		///  Результат обработки полученных данных о строковой информации
		/// </summary>
		public DataContainerStringInfo0 dc_info = new DataContainerStringInfo0();

		/// <summary>
		/// Словарь, ассоциирующий типы устройств с поддерживаемой версией структуры
		/// "Специфинация: SpecificationsSupported"
		/// </summary>
		public Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> DictSupportedVersionsStruct_Specifications = FillDictStructuresVersion_SpecificationsSupported();

		/// <summary>
		/// Словарь, ассоциирующий типы устройств с поддерживаемой версией структуры
		/// "Общие настройки устройства: SpecificSettings"
		/// </summary>
		public Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> DictSupportedVersionsStruct_SpecificSettings = FillDictStructuresVersion_SpecificSettingsSupported();

		/// <summary>
		/// Словарь, ассоциирующий типы устройств с поддерживаемой версией структуры
		/// "Обобщённые настройки: GeneralizedSettings"
		/// </summary>
		public Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> DictSupportedVersionsStruct_GeneralizedSettings = FillDictStructuresVersion_GeneralizedSettingsSupported();

		/// <summary>
		///  Словарь, ассоциирующий кабинетный адрес с версией структуры
		/// </summary>
		public Dictionary<Byte, StructuresVersion> DictBlockStructureVersion = new Dictionary<byte, StructuresVersion>();

		/// <summary>
		///  Типы событий устройства в файле
		/// </summary>
		private Dictionary<Int32, String> devEventTypes = GetDevEventTypesDictionary();

		/// <summary>
		///  Типы событий устройства при работе через сеть
		/// </summary>
		private Dictionary<Int32, String> devEventTypesFlt = GetDevEventTypesFltrDictionary();

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока МУ
		/// </summary>
		private Dictionary<Int32, String> devEventTypesMM = GetDevEventTypesMMDictionary();

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока ERM
		/// </summary>
		private Dictionary<Int32, String> devEventTypesERM = GetDevEventTypesERMDictionary();

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока RXTX_HF
		/// </summary>
		private Dictionary<Int32, String> devEventTypesRxTx_hf = GetDevEventTypesRXTX_HF_Dictionary();

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока RXTX_DGTL
		/// </summary>
		private Dictionary<Int32, String> devEventTypesRxTx_dgtl = GetDevEventTypesRXTX_DGTL_Dictionary();

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока RXTX без подтипа
		/// </summary>
		private Dictionary<Int32, String> devEventTypesRxTx_nosubtype = GetDevEventTypesRXTX_NoSybtype_Dictionary();


		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока IN
		/// </summary>
		private Dictionary<Int32, String> devEventTypesIn = GetDevEventTypesINDictionary();

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока OUT
		/// </summary>
		private Dictionary<Int32, String> devEventTypesOut = GetDevEventTypesOUTDictionary();

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока CCM
		/// </summary>
		private Dictionary<Int32, String> devEventTypesCCM = GetDevEventTypesCCMDictionary();

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока FPA
		/// </summary>
		private Dictionary<Int32, String> devEventTypesFpa = GetDevEventTypesFPADictionary();

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока LPA
		/// </summary>
		private Dictionary<Int32, String> devEventTypesLpa = GetDevEventTypesLPADictionary();

		/// <summary>
		/// Модельный ряд доступа
		/// </summary>
		public List<sLinkApp> PACS_LinkApps = new List<sLinkApp>() ;

		/// <summary>
		/// Requests types
		/// </summary>
		public List<Byte> PACS_ReqTypes = new List<byte>();

		/// <summary>
		/// Logout
		/// </summary>
		public sPACS_LogoutInfo PACS_LogoutInfo = new sPACS_LogoutInfo();

		/// <summary>
		/// Users
		/// </summary>
		public List<sPACS_User> PACS_Users = new List<sPACS_User>();

		/// <summary>
		/// Информация о работе с журналом событий СКДП
		/// </summary>
		public sPACS_LogInfo PACS_LogInfo = new sPACS_LogInfo();

		/// <summary>
		/// События СКДП
		/// </summary>
		public List<sPACS_Event> PACS_Events = new List<sPACS_Event>();

		/// <summary>
		/// Accesors to settings via data storage
		/// </summary>
		public System.Data.DataSet PACS_DataSet = new System.Data.DataSet();	

		/// <summary>
		/// Link layer receive buffer.
		/// </summary>
		public Byte[] PACS_LinkBuffer = new Byte[2024];

		/// <summary>
		/// Lengh data in PACS_LinkBuffer.
		/// </summary>
		public Int32 PACS_LinkBufferLength = 0;

		/// <summary>
		/// Device layer receive buffer.
		/// </summary>
		public Byte[] PACS_DeviceBuffer = new Byte[2024];

		/// <summary>
		/// Length data in PACS_DeviceBuffer
		/// </summary>
		public Int32 PACS_DeviceBufferLength = 0;

		/// <summary>
		/// Answer ready
		/// </summary>
		public Boolean PACS_AnswerReady = false;

		/// <summary>
		/// Хранилище обработанных данных с прошивками
		/// </summary>
		public DeviceDataStorage<Firmware> DevFirmware = new DeviceDataStorage<Firmware>();

		/// <summary>
		/// *** Общая информация о устройстве ***
		/// </summary>
		public CommonDevInfo_t CommonDevInfo = new CommonDevInfo_t();

		/// <summary>
		/// Хранилище обработанных данных об информации сегмента
		/// </summary>
		public DeviceDataStorage<CbntNtwrkContext> CbntNtwrkContexts = new DeviceDataStorage<CbntNtwrkContext>();

		/// <summary>
		/// *** События ***
		/// </summary>
		public SynchList<t_Event> dev_events = new SynchList<t_Event>();

		/// <summary>
		/// List содержит информацию об устройствах, от которых получен ответ (None, Master, Slave, Both).
		/// </summary>
		public List<dev_info_where_events_from> lst_Where_Events_From = new List<dev_info_where_events_from>();

		/// <summary>
		/// Хранилище обработанных данных из журналов событий 
		/// Лог должен быть только у устройства!!!
		/// </summary>
		public SynchList<t_dev_logs_class> dev_logs = new SynchList<t_dev_logs_class>();

		/// <summary>
		/// События при тестах
		/// </summary>
		public SynchList<t_Event> dev_test_events = new SynchList<t_Event>();

		/// <summary>
		/// Спецификация используемая в текущем сегменте, загружается при обновлении заводских настроек
		/// </summary>
		public CbntNtwrkSpecification CbntNtwrkSpec = new CbntNtwrkSpecification();

		/// <summary>
		/// Хранилище данных об ошибках
		/// </summary>
		public DeviceDataStorage<t_indi_list> DevErrLists = new DeviceDataStorage<t_indi_list>();
 
		/// <summary>
		/// Хранилище данных об информационных сообщениях
		/// </summary>
		public DeviceDataStorage<t_indi_list> DevMessLists = new DeviceDataStorage<t_indi_list>();

		/// <summary>
		/// Словарь, ассоциирующий кабинетный адрес с состоянием блока
		/// </summary>
		public Dictionary<Byte, UInt16> BlocksDevStatesDict = new Dictionary<Byte, UInt16>();

		/// <summary>
		/// Хранилище обработанных "общих" данных по блокам устройства.
		/// </summary>
		public DeviceDataStorage<t_CommonDevSetting> CommonDevSettings = new DeviceDataStorage<t_CommonDevSetting>();

		/// <summary>
		/// Словарь, ассоциирующий кабинетный адрес с состоянием блока
		/// </summary>
		public Dictionary<Byte, CommonDevStates> BlocksCommonUtilsStatesDict = new Dictionary<Byte, CommonDevStates>();

		/// <summary>
		/// Словарь, ассоциирующий кабинетный адрес с общими свойствами блока
		/// </summary>
		public Dictionary<Byte, CommonDevProperties> BlocksCommonDevPropertiesDict = new Dictionary<Byte, CommonDevProperties>();

		/// <summary>
		/// Словарь, ассоциирующий кабинетный адрес с общими настройками блока
		/// </summary>
		public Dictionary<Byte, CommonDevSettings_nt> BlocksCommonDevSettings_ntDict = new Dictionary<Byte, CommonDevSettings_nt>();

		/// <summary>
		/// Словарь, ассоциирующий кабинетный адрес с считанными общими настройками блока
		/// </summary>
		public Dictionary<Byte, CommonDevSettings_nt> BlocksCommonDevSettings_rd_ntDict = new Dictionary<Byte, CommonDevSettings_nt>();

		/// <summary>
		/// Словарь, ассоциирующий кабинетный адрес с изменёнными общими настройками блока
		/// </summary>
		public Dictionary<Byte, CommonDevSettings_nt> BlocksCommonDevSettings_wr_ntDict = new Dictionary<Byte, CommonDevSettings_nt>();

		public t_erm_settings_struct[] dev_erm_settings_wr = new t_erm_settings_struct[12]; // массив с настройками модулей ERM устройства, которые нужно записать в устройства

		public t_mm_settings_struct[] dev_mm_settings_wr = new t_mm_settings_struct[12];   // массив с настройками модулей MM устройства, которые нужно записать в устройства

		public t_rxtx_hf_settings_struct[] dev_rx_hf_settings_wr = new t_rxtx_hf_settings_struct[2]; // массив с настройками модулей RXTX_HF устройства, которые нужно записать в устройства

		public t_ccm_settings[] dev_ccm_settings_wr = new t_ccm_settings[2];   // массив с настройками модулей CCM устройства, которые нужно записать в устройства

		// массив с информацией, какие устройства были открыты, и какое max количество unik может быть у этих устройств
		public SynchList<t_cbnt_session_info_struct> login_list = new SynchList<t_cbnt_session_info_struct>();

		public Controller61850MainInfo mainInfo61850 = new Controller61850MainInfo();

		/// <summary>
		/// Конструктор класса
		/// </summary>
		private Device_t()
		{
			/// <summary>
			/// Мастер должен иметь null - подключение USB
			/// </summary>
			this.MstrDevID.DevAddr = 15;
			this.MstrDevID.DevType = t_cbnt_ntwrk_dev_type.NO_TYPE;

			/// <summary>
			/// Поиск потеряных устройств в сегменте
			/// </summary>
			this.LostDevices = new LostDevices_t(this);

			/// <summary>
			/// Инициализация структур и массивов
			/// </summary>
			this.pa_comm_mx = new t_erm_pa_comm_mx_struct[64];
			this.current_dev_pa_comm_mx = new t_erm_pa_comm_mx_v2_struct[64];
			// The outer size comes from the EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK constant, and
			// every row gets 64 entries.
			this.devices_comm_mx = new t_erm_pa_comm_mx_v2_struct[EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK][];
			this.devices_comm_mx_for_compare = new t_erm_pa_comm_mx_v2_struct[EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK][];
			for (int i = 0; i < this.devices_comm_mx.Length; i++ )
			{												
				this.devices_comm_mx[i] = new t_erm_pa_comm_mx_v2_struct[64];
				this.devices_comm_mx_for_compare[i] = new t_erm_pa_comm_mx_v2_struct[64];
				for (Int32 j = 0; j < 64; j++ )
				{
					// Default entry: priority is the row index, sw_str holds 66 bytes, and its
					// first byte is set to Byte.MaxValue.
					t_erm_pa_comm_mx_v2_struct CommMXInfo = new t_erm_pa_comm_mx_v2_struct(); CommMXInfo.sw_str = new Byte[66]; 
																							  CommMXInfo.priority = (Byte)i;
																							  CommMXInfo.sw_str[0] = Byte.MaxValue;
					// The CRC covers every marshalled byte except the last two. This relies on crc
					// being the final UInt16 of the marshalled layout. The CRC is set only after
					// marshalling.
					Byte[] BufCrc = CommonUtils.MarshallStructToArray(CommMXInfo); Array.Resize<Byte>(ref BufCrc, BufCrc.Length - sizeof(UInt16));
					 	  			 				   			  CommMXInfo.crc = (UInt16)CrcTool.CRC16ArrTable(BufCrc, BufCrc.Length);	
				    // Both tables receive the same sw_str array instance. Changing its contents
				    // through one table shows in the other.
				    this.devices_comm_mx[i][j] = CommMXInfo;
				    this.devices_comm_mx_for_compare[i][j] = CommMXInfo;
				}
			}																		
			
			this.dev_mm_settings = new t_mm_settings_struct[EVENT_DEV_WAS_REPLACED];
			this.dev_erm_settings = new t_erm_settings_struct[EVENT_DEV_WAS_REPLACED];
			this.dev_rx_hf_settings = new t_rxtx_hf_settings_struct[5];
			this.dev_ccm_settings = new t_ccm_settings[3];

			this.dev_mm_settings_rd = new t_mm_settings_struct[EVENT_DEV_WAS_REPLACED];
			this.dev_erm_settings_rd = new t_erm_settings_struct[EVENT_DEV_WAS_REPLACED];
			this.dev_rx_hf_settings_rd = new t_rxtx_hf_settings_struct[5];
			this.dev_ccm_settings_rd = new t_ccm_settings[3];

			this.cbnt_key_state.bKey = new Byte[EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK];
			this.erm_mx_reaction = new t_mx_reaction_struct[EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK];

			this.dev_test_events = new SynchList<t_Event>();

			this.devEventTypeGroups = new List<EventGroup>();
			this.devErrMess = new Dictionary<err_mess, string>();
			this.devIndiMode = new Dictionary<indi_mode, string>();
			
			this.FirmwareInProcess = new Firmware();

			/// <summary>
			/// Информация о сеансах связи
			/// </summary>
			this.login_list = new SynchList<t_cbnt_session_info_struct>();

			/// <summary>
			/// Состояние выходов устройства напряжения питания
			/// </summary>
			this.PwrState = new bool[31];
			this.PwrState.Initialize();

			this.iec101_settings = new t_iec101_settings();
			// 42 separate lists, each created here so FRAM_Value_Add and FRAM_Values_Clear never
			// meet a null slot.
			this.FRAM = new SynchList<t_fram>[42];
			for (int a = 0; a < FRAM.Length; a++) this.FRAM[a] = new SynchList<t_fram>();

			//Fill common information with defauly values.
			this.CommonDevInfo.SetDefault();

			// These calls come after devEventTypeGroups, devErrMess and devIndiMode are created
			// above.
			FillDevEventTypeGroups();
			FillErrMessTypes();
			FillIndiModeTypes();

			// The RXTX temperature and I/Q shifts read 0 until RxTxTempSet or the shift setters
			// receive data.
			this.rxtx_prop = new t_rxtx_properties_struct(); 
			this.rxtx_prop.self_temper = 0.0f;
			this.rxtx_prop.tx_i_shift = 0.0f;
			this.rxtx_prop.tx_q_shift = 0.0f;
		}

		/// <summary>
		/// Словарь типов событий
		/// </summary>
		/// <returns></returns>
		public static Dictionary<Int32, String> GetDevEventTypesDictionary()
		{
			// Shared event texts. Dictionary.Add throws on a repeated key, and this runs from a
			// field initializer of Device_t. A constant that equals another key, including the
			// literals 1, 2, 9, 88 and 114, makes construction fail.
			Dictionary<Int32, String> dict = new Dictionary<Int32, String>();

			dict.Add(1, "Рестарт");
			dict.Add(2, "Несовпадение сигнализации на блоках");
			dict.Add(9, "Устройство выведено из работы");
			dict.Add(EVENT_DEV_OUT_OF_ORDER_OFF, "Устройство введено в работу");

			dict.Add(EVENT_DEV_WORK_PAUSE_IS_NOT_ALLOWED, "Недопустимая  пауза в  работе устройства (отсутствие питания 24В более 10 секунд)");
			dict.Add(EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK, "Поступил запрос по  ШС на вывод устройства (номер  устройства, с которого пришел запрос в столбце ПАРАМЕТР)");
			dict.Add(EVENT_DEV_WAS_REPLACED, "Устройство было заменено (адрес устройства в столбце ПАРАМЕТР)");

			// Codes listed here are matched before any block table in GetEventDesсription, so they
			// hide block entries with the same number.
			dict.Add(EVENT_PA_ON, "Начало приёма команды (номер команды в столбце ПАРАМЕТР)");
			dict.Add(EVENT_PA_OFF, "Конец приёма команды (номер команды в столбце ПАРАМЕТР)");

			dict.Add(EVENT_PA_EXT_LOCK_IS_IN_WORK, "Внешняя блокировка введена");
			dict.Add(EVENT_PA_EXT_LOCK_IS_NOT_IN_WORK, "Внешняя блокировка выведена");
			dict.Add(EVENT_PA_TEST_ENA_KEY_IS_TURNED_ON, "Ключ 'RST-включение тестового режима' введен");
			dict.Add(EVENT_PA_TEST_ENA_KEY_IS_TURNED_OFF, "Ключ 'RST-включение тестового режима' выведен");
			dict.Add(EVENT_PA_FIXED_MORE_THAN_ALLOWED_PROFILE, "Количество зафиксированных одновременно команд превышает разрешенное профилем");
			dict.Add(EVENT_ALARM_WAS_RESET, "Сигнализация сброшена (причина в в столбце ПАРАМЕТР)");

			dict.Add(EVENT_POWER_REDUCTION_ON, "Снижение напряжения питания");
			dict.Add(EVENT_POWER_REDUCTION_OFF, "Напряжение питания восстановлено");

			dict.Add(EVENT_COMM_MX_CHANGE_SUCC, "Исполнительная схема успешно изменена");
			dict.Add(EVENT_COMM_MX_CHANGE_FAIL, "Не удалось изменить исполнительную схему");
			dict.Add(EVENT_ERM_DEV_WRONG_PA_COMM_MX, "Устройство содержит неверную исп. схему (номер устройства в столбце ПАРАМЕТР)");
			dict.Add(EVENT_DEV_WRONG_SETTINGS, "Неверные настройки устройства (номер устройства в столбце ПАРАМЕТР)");
			dict.Add(EVENT_DEV_INFO_NOT_FILLED, "Обнаружен пустой бланк ввода в работу");
			dict.Add(EVENT_DEV_SETTINGS_CHANGE_SUCC, "Настройки устройства успешно изменены");
			dict.Add(88, "Не удалось изменить настройки устройства");
			dict.Add(EVENT_CBNT_NTWRK_RECEPTION_RESUMED, "Восстановлен прием по ШС");
			dict.Add(EVENT_DEV_INFO_FILLED, "Заполнен бланк ввода в работу");
			dict.Add(EVENT_DEV_INFO_ERASED, "Очищен бланк ввода в работу");
			dict.Add(EVENT_LOST_RECEPTION_ON_CBNT_NTWRK, "Нет приёма по ШС");
			dict.Add(EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_ON, "Ухудшение качества связи по ШС.");
			dict.Add(EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_OFF, "Качество связи по ШС восстановлено.");
			dict.Add(EVENT_CBNT_NTWRK_LOST_DEVICE, "Потеряно устройство из ШС (номер устройства в столбце ПАРАМЕТР)");
			dict.Add(EVENT_CBNT_NTWRK_UNLOST_DEVICE, "В ШС появилось потерянное ранее устройство (номер устройства в столбце ПАРАМЕТР)");
			dict.Add(EVENT_CBNT_NTWRK_FIND_DEVICE_ON_FIRE, "В ШС обнаружено устройство с неисправностью  (номер  устройства  в  столбце ПАРАМЕТР)");
			dict.Add(EVENT_BLOCK_RX_ON, "Блокировка ПРМ введена");
			dict.Add(EVENT_BLOCK_RX_OFF, "Блокировка ПРМ выведена");
			dict.Add(EVENT_BLOCK_TX_ON, "Блокировка ПРД введена");
			dict.Add(EVENT_BLOCK_TX_OFF, "Блокировка ПРД выведена");

			dict.Add(EVENT_EXTERNAL_TEST_START, "Запуск внешнего теста");
			dict.Add(EVENT_EXTERNAL_TEST_END_OK, "Внешний тест завершен успешно");
			dict.Add(114, "Внешний тест завершен неуспешно");

			dict.Add(EVENT_LINK_SESSION_OPEN, "Открыт сеанс связи с ПК");
			dict.Add(EVENT_LINK_SESSION_CLOSE, "Закрыт сеанс связи с ПК");
			dict.Add(EVENT_LINK_SESSION_ACCESS_RIGHTS_CHANGE, "Изменён уровень прав пользователя (новый уровень прав в столбце ПАРАМЕТР)");
			dict.Add(EVENT_LINK_PSSWRD_CHANGED, "Пароль изменён");
			dict.Add(EVENT_LINK_PSSWRD_IS_INCORRECT, "Введен неверный пароль");
			dict.Add(EVENT_LINK_PSSWRD_IS_CORRECT, "Введен верный пароль");

			dict.Add(EVENT_LOG_READED, "Прочитан журнал событий");
			dict.Add(EVENT_LOG_SAVED_TO_FILE, "Журнал событий сохранен в файл");

			dict.Add(EVENT_FW_UPDATED, "ВПО успешно обновлено");
			dict.Add(EVENT_CLOCK_CORRECTED, "Часы устройства скорректированы");

			return dict;
		}

		/// <summary>
		/// Словарь, связывающий типы событий и их описания МУ
		/// </summary>
		/// <returns></returns>
		public static Dictionary<Int32, String> GetDevEventTypesMMDictionary()
		{
			// MM event texts. The keys must be unique within this table only, but a key also
			// present in the shared table is never reached through GetEventDesсription.
			Dictionary<Int32, String> dict = new Dictionary<Int32, String>();

			dict.Add(48, "Нажата кнопка (тип в столбце ПАРАМЕТР)");
			dict.Add(49, "ВЫКЛ КУ (номер КУ в столбце ПАРАМЕТР)");
			dict.Add(EVENT_MM_KEY_FAIL, "Выход КУ из строя (номер КУ в столбце ПАРАМЕТР)");
			dict.Add(EVENT_MM_KEY_SELECTED, "КУ выбран запросом по 101 протоколу");
			dict.Add(EVENT_MM_KEY_DESELECTED_BY_TIMEOUT, "Выбор КУ снят по таймауту");
			dict.Add(53, "Переключено на местное управление");
			dict.Add(54, "КУ изменён запросом дистанционно (номер КУ в столбце ПАРАМЕТР)");
			dict.Add(55, "Переключено на дистанционное управление");
			dict.Add(64, "Начало приёма команды с выхода УПАСК (номер входа МУ в столбце ПАРАМЕТР)");
			dict.Add(65, "Конец приёма команды с выхода УПАСК (номер входа МУ в столбце ПАРАМЕТР)");
			dict.Add(67, "Ошибка автоконтроля цепи КУ (номер КУ в столбце ПАРАМЕТР)");
			return dict;
		}

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока ERM
		/// </summary>
		/// <returns></returns>
		public static Dictionary<Int32, String> GetDevEventTypesERMDictionary()
		{
			Dictionary<Int32, String> dict = new Dictionary<Int32, String>();

			dict.Add(32, "Короткое замыкание в обмотке реле (номер реле в столбце ПАРАМЕТР)");
			dict.Add(33, "Обрыв обмотки реле  (номер реле в столбце ПАРАМЕТР)");
			dict.Add(34, "Команда разрешена к исполнению (номер команды в столбце ПАРАМЕТР)");
			dict.Add(35, "Замкнуто исполнительное реле (номер реле в столбце ПАРАМЕТР) ");
			dict.Add(36, "Разомкнуто исполнительное реле (номер реле в столбце ПАРАМЕТР) ");
			return dict;
		}

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока RXTX_HF
		/// </summary>
		/// <returns></returns>
		public static Dictionary<Int32, String> GetDevEventTypesRXTX_HF_Dictionary()
		{
			// HF event texts. 103 and 104 have different meanings here than in the digital table,
			// so the subtype decides which text is shown.
			Dictionary<Int32, String> dict = new Dictionary<Int32, String>();

			dict.Add(64, "Начало передачи команды в ВЧ канал (номер команды в столбце ПАРАМЕТР)");
			dict.Add(65, "Конец передачи команды в ВЧ канал (номер команды в столбце ПАРАМЕТР)");
			dict.Add(103, "Зафиксировано пропадание ВЧ-сигнала");
			dict.Add(104, "Восстановлен уверенный приём ВЧ-сигнала");
			return dict;
		}

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока RXTX_DGTL
		/// </summary>
		/// <returns></returns>
		public static Dictionary<Int32, String> GetDevEventTypesRXTX_DGTL_Dictionary()
		{
			// Digital-channel event texts. EVENT_DGTL_NO_RX_SGNL must differ from 64–69, 103 and
			// 104, or Add throws.
			Dictionary<Int32, String> dict = new Dictionary<Int32, String>();

			dict.Add(64, "Начало передачи команды в цифровой канал (номер команды в столбце ПАРАМЕТР)");
			dict.Add(65, "Конец передачи команды в цифровой канал (номер команды в столбце ПАРАМЕТР)");
			dict.Add(EVENT_DGTL_NO_RX_SGNL, "Зафиксировано пропадание сигнала");
			dict.Add(103, "Восстановлен прием сигнала");
			dict.Add(104, "Отсутствует прием сигнала");
			dict.Add(66, "Начало приема команды для местной отработки");
			dict.Add(67, "Конец приема команды для местной отработки");
			dict.Add(68, "Начало приема команды для ретрансляции");
			dict.Add(69, "Конец приема команды для ретрансляции");

			return dict;
		}

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока RXTX без подтипа
		/// </summary>
		/// <returns></returns>
		public static Dictionary<Int32, String> GetDevEventTypesRXTX_NoSybtype_Dictionary()
		{
			// Used for RXTX addresses whose subtype resolves to neither HF nor digital, i.e.
			// outside 50–53.
			Dictionary<Int32, String> dict = new Dictionary<Int32, String>();

			dict.Add(64, "Начало передачи команды (номер команды в столбце ПАРАМЕТР)");
			dict.Add(65, "Конец передачи команды (номер команды в столбце ПАРАМЕТР)");
			dict.Add(EVENT_DGTL_NO_RX_SGNL, "Зафиксировано пропадание сигнала");
			dict.Add(103, "Восстановлен прием сигнала");
			dict.Add(104, "Отсутствует прием cигнала");
			return dict;
		}

		/// <summary>
		/// Словарь, связывающий типы событий и их описания для блока IN
		/// </summary>
		/// <returns></returns>
		public static Dictionary<Int32, String> GetDevEventTypesINDictionary()
		{
			// IN block event texts, used for addresses 66–69.
			Dictionary<Int32, String> dict = new Dictionary<Int32, String>();

			dict.Add(64, "Начало воздействия на ВХ (номер входа в столбце ПАРАМЕТР)");
			dict.Add(65, "Конец воздействия на ВХ (номер входа ПАРАМЕТР)");
			dict.Add(68, "Возникла ошибка автоконтроля цепи ВХ (номер ВХ в столбце ПАРАМЕТР)");
			dict.Add(69, "Исчезла ошибка автоконтроля цепи ВХ (номер ВХ в столбце ПАРАМЕТР)");
			dict.Add(70, "Возникла утечка в цепи ВХ (номер ВХ в столбце ПАРАМЕТР)");
			dict.Add(71, "Исчезла утечка в цепи ВХ (номер ВХ в столбце ПАРАМЕТР)");
			dict.Add(72, "Возникла неисправность в источнике напряжения ВХ");
			dict.Add(73, "Исчезла неисправность в источнике напряжения ВХ");
			dict.Add(74, "Возникло короткое замыкание в цепи ВХ");
			dict.Add(75, "Исчезло короткое замыкание в цепи ВХ");
			return dict;
		}
	}
}
