/*
 * Holds the static lookup data and helpers for device configuration. There are tables that turn
 * event codes and enum values into display labels and turn labels back into values. Two methods
 * give the allowed nesting of application type, then device type, then device subtype. A nested
 * class compares version strings to decide which features a 61850 controller's firmware supports.
 * The default dataset names for each logical device are built once, when the type is first used.
 * Every label table is rebuilt on each access, so callers always receive a new dictionary they can
 * change freely.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.Windows.Forms;
using CommClassLib;
using CommClassLib.Communication;
using CommClassLib.Utils;

namespace CommClassLib.Device
{    
        public partial class Device_t
        {
            #region Readable event field names
            /// <summary>
            /// Each call builds a new dictionary that maps an event code to its description, so
            /// changing the returned instance never affects other callers. If two keys are equal,
            /// including a named constant that equals a literal, the collection initializer throws
            /// ArgumentException when the method is called.
            /// </summary>
            public static Dictionary<int, string> GetDevEventTypesOUTDictionary() { return new Dictionary<int, string>() { 
                { 32, "Короткое замыкание в обмотке реле (номер реле в столбце ПАРАМЕТР)" },
                { 33, "Обрыв обмотки реле  (номер реле в столбце ПАРАМЕТР)" },
                { 34, "Команда разрешена к исполнению (номер команды в столбце ПАРАМЕТР)" }, 
                { 35, "Замкнуто исполнительное реле (номер реле в столбце ПАРАМЕТР) " }, 
                { 36, "Разомкнуто исполнительное реле (номер реле в столбце ПАРАМЕТР) " } 
            }; }

            /// <summary>
            /// Code 48 also appears in the CCM table with a different meaning, so a code only makes
            /// sense together with the table it is looked up in.
            /// </summary>
            public static Dictionary<int, string> GetDevEventTypesFPADictionary() { return new Dictionary<int, string>() { 
                { 48, "Нажата кнопка (тип в столбце ПАРАМЕТР)" }
            }; }

            /// <summary>
            /// Mixes codes from the 48 range and the 64 range. Code 48 here is not the same event
            /// as code 48 in the FPA table.
            /// </summary>
            public static Dictionary<int, string> GetDevEventTypesCCMDictionary() { return new Dictionary<int, string>() {
                { 48, "ВКЛ КУ (номер КУ в столбце ПАРАМЕТР)" },
                { 49, "ВЫКЛ КУ (номер КУ в столбце ПАРАМЕТР)" },
                { 53, "Переключено на местное управление" },
                { 54, "КУ изменён запросом дистанционно (номер КУ в столбце ПАРАМЕТР)" },
                { 55, "Переключено на дистанционное управление" },
                { 64, "Начало воздействия на виртуальном входе (номер входа в столбце ПАРАМЕТР)" },
                { 65, "Конец воздействия на виртуальном входе (номер входа в столбце ПАРАМЕТР)" }
            }; }

            /// <summary>
            /// Literal codes 64 to 75 come first, and four named constants follow them. None of
            /// these constants may equal a literal already in the table, or building it throws.
            /// </summary>
            public static Dictionary<int, string> GetDevEventTypesLPADictionary() { return new Dictionary<int, string>() {
                { 64, "Температура блока повышена" },
                { 65, "Температура блока достигла критического уровня" },
                { 66, "Температура блока вернулась к нормальному уровню" },
                { 67, "Зафиксирована неисправность преобразователя напряжения" },
                { 68, "Неисправность преобразователя напряжения устранена" },
                { 69, "Зафиксирована неисправность блока" },
                { 70, "Неисправность блока устранена" },
                { 71, "Зафиксировано понижение уровня выходного напряжения" },
                { 72, "Зафиксировано повышение уровня выходного напряжения " },
                { 73, "Уровень выходного напряжения вернулся к нормальным значениям" },
                { 74, "Зафиксировано снижение сопротивления нагрузки" },
                { 75, "Зафиксировано превышение сопротивления нагрузки" },
                { EVENT_LPA_LOAD_BECAME_NORMAL,         "Сопротивление нагрузки вернулось к нормальным значениям" },
                { EVENT_LPA_INPUT_VOLTAGE_BECAME_LOW,   "Зафиксированно понижение уровня входного напряжения" },
                { EVENT_LPA_INPUT_VOLTAGE_BECAME_HIGH,  "Зафиксированно превышение уровня входного напряжения" },
                { EVENT_LPA_INPUT_VOLTAGE_BECAME_NORMAL,"Уровень входного напряжения вернулся к нормальным значениям" }
            }; }

            /// <summary>
            /// Holds the general events shared by devices, mostly as named constants mixed with a
            /// few literals (1, 9, 88, 114). As with the other tables, every key must be unique or
            /// the method throws when it builds the dictionary.
            /// </summary>
            public static Dictionary<int, string> GetDevEventTypesFltrDictionary() { return new Dictionary<int, string>() { 
                { 1, "Рестарт" },
                { 9, "Устройство выведено из работы" },
                { EVENT_DEV_OUT_OF_ORDER_OFF, "Устройство введено в работу" },
                { EVENT_DEV_WORK_PAUSE_IS_NOT_ALLOWED, "Недопустимая  пауза в  работе устройства (отсутствие питания 24В более 10 секунд)" },
                { EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK, "Поступил запрос по  ШС на вывод устройства" },
                { EVENT_DEV_WAS_REPLACED, "Устройство было заменено" },

                { EVENT_PA_ON, "Начало приёма команды" },
                { EVENT_PA_OFF, "Конец приёма команды" },

                { EVENT_PA_EXT_LOCK_IS_IN_WORK, "Внешняя блокировка введена" },
                { EVENT_PA_EXT_LOCK_IS_NOT_IN_WORK, "Внешняя блокировка выведена" },

                { EVENT_PA_TEST_ENA_KEY_IS_TURNED_ON, "Ключ 'RST-включение тестового режима' введен" },
                { EVENT_PA_TEST_ENA_KEY_IS_TURNED_OFF, "Ключ 'RST-включение тестового режима' выведен" },

                { EVENT_PA_FIXED_MORE_THAN_ALLOWED_PROFILE, "Количество зафиксированных одновременно команд превышает разрешенное профилем" },
                { EVENT_ALARM_WAS_RESET, "Сигнализация сброшена" },

                { EVENT_POWER_REDUCTION_ON, "Снижение напряжения питания" },
                { EVENT_POWER_REDUCTION_OFF, "Напряжение питания восстановлено" },

                { EVENT_COMM_MX_CHANGE_SUCC, "Исполнительная схема успешно изменена" },
                { EVENT_COMM_MX_CHANGE_FAIL, "Не удалось изменить исполнительную схему" },
                { EVENT_ERM_DEV_WRONG_PA_COMM_MX, "Устройство содержит неверную исп. схему" },

                { EVENT_DEV_WRONG_SETTINGS, "Неверные настройки устройства" },
                { EVENT_DEV_INFO_NOT_FILLED, "Не заполнен бланк ввода в работу"},
                { EVENT_DEV_SETTINGS_CHANGE_SUCC, "Настройки устройства успешно изменены" },
                { 88, "Не удалось изменить настройки устройства" },
                { EVENT_CBNT_NTWRK_RECEPTION_RESUMED, "Восстановлен прием по ШС" },
                { EVENT_DEV_INFO_FILLED, "Заполнен бланк ввода в работу"},

                { EVENT_LOST_RECEPTION_ON_CBNT_NTWRK, "Нет приёма по ШС" },
                { EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_ON, "Ухудшение качества связи по ШС." },
                { EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_OFF, "Качество связи по ШС восстановлено." },

                { EVENT_CBNT_NTWRK_LOST_DEVICE, "Потеряно устройство из ШС" },
                { EVENT_CBNT_NTWRK_UNLOST_DEVICE, "В ШС появилось потерянное ранее устройство" },
                { EVENT_CBNT_NTWRK_FIND_DEVICE_ON_FIRE, "В ШС обнаружено устройство с неисправностью" },
                
                { EVENT_BLOCK_RX_ON, "Блокировка ПРМ введена" },
                { EVENT_BLOCK_RX_OFF, "Блокировка ПРМ выведена" },
                { EVENT_BLOCK_TX_ON, "Блокировка ПРД введена" },
                { EVENT_BLOCK_TX_OFF, "Блокировка ПРД выведена" },
                                
                { EVENT_EXTERNAL_TEST_START, "Запуск внешнего теста" },
                { EVENT_EXTERNAL_TEST_END_OK, "Внешний тест завершен успешно" },
                { 114, "Внешний тест завершен неуспешно" },

                { EVENT_LINK_SESSION_OPEN, "Открыт сеанс связи с ПК" },
                { EVENT_LINK_SESSION_CLOSE, "Закрыт сеанс связи с ПК" },
                { EVENT_LINK_SESSION_ACCESS_RIGHTS_CHANGE, "Изменён уровень прав пользователя" },
                { EVENT_LINK_PSSWRD_CHANGED, "Пароль изменён" },
                { EVENT_LINK_PSSWRD_IS_INCORRECT, "Введен неверный пароль" },
                { EVENT_LINK_PSSWRD_IS_CORRECT, "Введен верный пароль" },

                { EVENT_LOG_READED, "Прочитан журнал событий" },
                { EVENT_LOG_SAVED_TO_FILE, "Журнал событий сохранен в файл" },

                { EVENT_FW_UPDATED, "ВПО успешно обновлено" },
                { EVENT_CLOCK_CORRECTED, "Часы устройства скорректированы" },
            }; }
            #endregion


            /// <summary>
            /// Rebuilt on every access, so each call to AppTypeValueGet or AppTypeDescGet allocates
            /// a new dictionary. The labels must stay unique, because the reverse lookup returns
            /// the first matching key.
            /// </summary>
            private static Dictionary<t_app_type, string> AppTypeDictionary
            {
                get
                {
                    Dictionary<t_app_type, string> Dic = new Dictionary<t_app_type, string>();
                    Dic.Add(t_app_type.t_APP_TYPE_NONE, "Не задан");
                    Dic.Add(t_app_type.t_APP_TYPE_UPASK, "КЕДР-2.0");
                    Dic.Add(t_app_type.t_APP_TYPE_ACS_CONTROLLER, "Контроллер АСУ ТП (БИ-2)");
                    Dic.Add(t_app_type.t_APP_TYPE_ACS_CONVERTER, "Конвертер протоколов");
                    Dic.Add(t_app_type.t_APP_TYPE_ALICE, "ИСУВ ЭЛИС");
                    Dic.Add(t_app_type.t_APP_TYPE_PACS, "СКУД");
                return Dic;
                }
            }

            /// <summary>
            /// Returns a new list with all six application types that AppTypeDictionary labels, but
            /// in a different order. The order here is the order callers receive.
            /// </summary>
            public static List<t_app_type> GetAllowedAppType()
            {
                List<t_app_type> Dic = new List<t_app_type>();
                Dic.Add(t_app_type.t_APP_TYPE_NONE);
                Dic.Add(t_app_type.t_APP_TYPE_ACS_CONVERTER);
                Dic.Add(t_app_type.t_APP_TYPE_ACS_CONTROLLER);
                Dic.Add(t_app_type.t_APP_TYPE_ALICE);
                Dic.Add(t_app_type.t_APP_TYPE_UPASK);
                Dic.Add(t_app_type.t_APP_TYPE_PACS);
                return Dic;
            }

	        /// <summary>
	        /// Gives the device types allowed under an application type. For example, UPASK gives
	        /// five types, ALICE gives ERM and MM, and the other listed applications give only
	        /// NO_TYPE. An enum value with no case returns an empty list, not null.
	        /// </summary>
	        public static List<t_cbnt_ntwrk_dev_type> GetAllowedDevType(t_app_type app)
	        {
	            List<t_cbnt_ntwrk_dev_type> Dic = new List<t_cbnt_ntwrk_dev_type>();
                switch (app)
                {
                    case t_app_type.t_APP_TYPE_NONE:
                        Dic.Add(t_cbnt_ntwrk_dev_type.NO_TYPE);
                        break;
                    case t_app_type.t_APP_TYPE_ACS_CONTROLLER:
                        Dic.Add(t_cbnt_ntwrk_dev_type.NO_TYPE);		
                        break;
                    case t_app_type.t_APP_TYPE_ACS_CONVERTER:
                        Dic.Add(t_cbnt_ntwrk_dev_type.NO_TYPE);		
                        break;
                    case t_app_type.t_APP_TYPE_ALICE:
                        Dic.Add(t_cbnt_ntwrk_dev_type.ERM);		
                        Dic.Add(t_cbnt_ntwrk_dev_type.MM);	
                        break;
                    case t_app_type.t_APP_TYPE_UPASK:
                        Dic.Add(t_cbnt_ntwrk_dev_type.ERM);		
                        Dic.Add(t_cbnt_ntwrk_dev_type.MM);	
                        Dic.Add(t_cbnt_ntwrk_dev_type.CCM);		
                        Dic.Add(t_cbnt_ntwrk_dev_type.COMMON);		
                        Dic.Add(t_cbnt_ntwrk_dev_type.RXTX);		
                        break;
                    case t_app_type.t_APP_TYPE_PACS:
                        Dic.Add(t_cbnt_ntwrk_dev_type.NO_TYPE);		
                        break;
                }
                return Dic;
	        }

	        /// <summary>
	        /// The second level of the hierarchy: it gives the subtypes allowed for a device type
	        /// from GetAllowedDevType. For example, COMMON gives five subtypes and RXTX gives the
	        /// two channel subtypes. A type with no case returns an empty list.
	        /// </summary>
	        public static List<t_cbnt_ntwrk_dev_subtype> GetAllowedDevSubType(t_cbnt_ntwrk_dev_type dev)
	        {
	            List<t_cbnt_ntwrk_dev_subtype> Dic = new List<t_cbnt_ntwrk_dev_subtype>();
                switch (dev)
                {
                    case t_cbnt_ntwrk_dev_type.NO_TYPE:
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);		
                        break;
                    case t_cbnt_ntwrk_dev_type.ERM:
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);		
                        break;
                    case t_cbnt_ntwrk_dev_type.MM:
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);		
                        break;
                    case t_cbnt_ntwrk_dev_type.CCM:
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);		
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER);		
                        break;
                    case t_cbnt_ntwrk_dev_type.COMMON:
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA);		
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA);
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT);		
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT);		
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY);		
                        break;
                    case t_cbnt_ntwrk_dev_type.RXTX:
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL);		
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL);		
                        break;
                }
                return Dic;
	        }


	        /// <summary>
	        /// Rebuilt on each access. The labels are unique, so DevTypeValueGet("МУ") gives MM and
	        /// DevTypeValueGet("RX/TX") gives RXTX.
	        /// </summary>
	        private static Dictionary<t_cbnt_ntwrk_dev_type, string> DevTypeDictionary
	        {
	            get
	            {
	                Dictionary<t_cbnt_ntwrk_dev_type, string> Dic = new Dictionary<t_cbnt_ntwrk_dev_type, string>();
			        Dic.Add(t_cbnt_ntwrk_dev_type.CCM, "ЦКК");		
			        Dic.Add(t_cbnt_ntwrk_dev_type.COMMON, "COMMON");		
			        Dic.Add(t_cbnt_ntwrk_dev_type.RXTX, "RX/TX");
			        Dic.Add(t_cbnt_ntwrk_dev_type.ERM, "МИР");		
			        Dic.Add(t_cbnt_ntwrk_dev_type.MM, "МУ");		
			        Dic.Add(t_cbnt_ntwrk_dev_type.NO_TYPE, "-");		
			        return Dic;
	            }
	        }

	        /// <summary>
	        /// Rebuilt on each access. Its nine entries cover every subtype returned by
	        /// GetAllowedDevSubType, so each allowed subtype has a label.
	        /// </summary>
	        private static Dictionary<t_cbnt_ntwrk_dev_subtype, string> DevSubTypeDictionary
	        {
	            get
	            {
	                Dictionary<t_cbnt_ntwrk_dev_subtype, string> Dic = new Dictionary<t_cbnt_ntwrk_dev_subtype, string>();
			            Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA, "ЛУМ");		
			            Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA, "ФПА");		
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT, "ВХ");		
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, "-");		
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT, "ВЫХ");
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY, "БП");		
                        Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, "ЦКС");		
			            Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL, "СФС");		
			            Dic.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER, "Other");		
			            return Dic;
	            }
	        }


	        /// <summary>
	        /// Searches the pairs one by one and returns the key of the first value that is equal
	        /// to val. For string values, Equals compares ordinally and is case-sensitive, so
	        /// "other" does not match "Other".
	        /// </summary>
	        private static TKey GetKeyForValue<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TValue val)
	        {
		        foreach (KeyValuePair<TKey, TValue> pair in dictionary)
			        if (pair.Value.Equals(val))
				        return pair.Key;

		        // If nothing matches, it returns default(TKey), which is zero for enum keys. An
		        // unknown label therefore cannot be told apart from a key whose numeric value is
		        // zero.
		        return default(TKey);
	        }

            /// <summary>
            /// The forward lookup. A value that has no entry gives string.Empty rather than an
            /// exception, so a caller that shows the result gets a blank label.
            /// </summary>
            private static string GetDescriptionByValue<T>(T _arg, Dictionary<T, string> _dic)
            {
                if (_dic.ContainsKey(_arg))
                {
                    return _dic[_arg];
                }
                else
                    return string.Empty;
            }

            /// <summary>
            /// Reverse lookup by description. It has the same first-match and zero-default
            /// behaviour as GetKeyForValue.
            /// </summary>
            private static T GetValueByDescription<T>(string _desc, Dictionary<T, string> _dic)
            {
                return GetKeyForValue(_dic, _desc);
            }

	        /// <summary>
	        /// Turns a label from AppTypeDictionary back into its enum value. A label that is not
	        /// in the table gives the zero value of t_app_type.
	        /// </summary>
	        public static t_app_type AppTypeValueGet(string app_type)
	        {
		        return GetKeyForValue(AppTypeDictionary, app_type);
	        }

	        /// <summary>
	        /// Does the same reverse lookup for device types. For example, "ЦКК" gives CCM.
	        /// </summary>
	        public static t_cbnt_ntwrk_dev_type DevTypeValueGet(string dev_type)
	        {
		        return GetKeyForValue(DevTypeDictionary, dev_type);
	        }

	        /// <summary>
	        /// For example, "Other" gives DEV_SUBTYPE_OTHER, while a misspelled label gives the
	        /// zero subtype value.
	        /// </summary>
	        public static t_cbnt_ntwrk_dev_subtype DevSubTypeValueGet(string dev_sub_type)
	        {
		        return GetKeyForValue(DevSubTypeDictionary, dev_sub_type);
	        }

	        /// <summary>
	        /// Gives the display label for an application type, or string.Empty if the value has no
	        /// entry.
	        /// </summary>
	        public static string AppTypeDescGet(t_app_type app_type)
	        {
                return GetDescriptionByValue(app_type, AppTypeDictionary);
	        }

	        public static string DevTypeDescGet(t_cbnt_ntwrk_dev_type dev_type)
	        {
                return GetDescriptionByValue(dev_type, DevTypeDictionary);
	        }

	        public static string DevSubTypeDescGet(t_cbnt_ntwrk_dev_subtype dev_sub_type)
	        {
                return GetDescriptionByValue(dev_sub_type, DevSubTypeDictionary);
	        }

            /// <summary>
            /// Clears the cmd and relay references of each erm_mx_reaction entry whose index is
            /// below EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK. The array must have at least that
            /// many entries, or indexing throws IndexOutOfRangeException. Entries at or above that
            /// index are left as they are.
            /// </summary>
            public void MxReactionNullSet()
            {
                for (byte i = 0; i < EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK; ++i)
                {
                    if (erm_mx_reaction[i].cmd != null)
                    {
                        erm_mx_reaction[i].cmd = null;
                    }
                    if (erm_mx_reaction[i].relay != null)
                    {
                        erm_mx_reaction[i].relay = null;
                    }
                }
            }

            
            /// <summary>
            /// Marked [Serializable], so binary serialization also writes the private
            /// fw_version_last field and the sub_monitor member.
            /// </summary>
            [Serializable]
            public class Controller61850MainInfo
            {
                public byte IsTest = 0;
                public byte IsSimPub = 0;
                public byte IsSimRcv = 0;
                public Device_t.server61850_dbg_monitor sub_monitor;

                public bool fw_version_have_got = false;
                /// <summary>
                /// This is the controller's firmware version, the one that every
                /// FuncIsAvailableInFW_* check compares against. Until it is replaced, the checks
                /// treat the controller as version 1.0.0.
                /// </summary>
                public string fw_version = "1.0.0";
                /// <summary>
                /// Private, and only GetHighestVersionOfFW reads it.
                /// </summary>
                string fw_version_last = "7.7.7";

                public bool NextRunInBootMode = false;
                public string GetHighestVersionOfFW()
                {
                    return fw_version_last;
                }

                /// <summary>
                /// MemberwiseClone makes a shallow copy. Value fields are duplicated, but any
                /// member of reference type refers to the same object in both the copy and the
                /// original.
                /// </summary>
                public Controller61850MainInfo GetCopy()
                {
                    Controller61850MainInfo ret = (Controller61850MainInfo)this.MemberwiseClone();
                    return ret;
                }


                /* first - major; second - minor; third - correction */
                uint[] GetNumFwPartialNum(string fw)
                {
                    // Splits a version string into [major, minor, correction] and starts from
                    // three zeros. A null input returns zeros. Any parse failure is caught, and
                    // the result keeps the parts already filled, so "abc" gives [0,0,0]. Trace for
                    // "1.2.39-beta": the parts are "1" and "2", and on the third pass the text is
                    // cut at "-", giving [1,2,39].
                    uint[] ret = new uint[3];
                    if (fw != null)
                    {
                        try
                        {
                            int cnt_of_prnts = 0;
                            string substr = "";
                            // Drops everything up to and including the first '-'. When there is no
                            // '-', IndexOf gives -1 and Remove(0, 0) leaves the string unchanged,
                            // so both "x-1.3.3" and "1.3.3" give [1,3,3].
                            string this_fw = fw.Remove(0, fw.IndexOf('-') + 1);
                            foreach (char c in this_fw)
                            {
                                if (c == '.')
                                    cnt_of_prnts++;
                            }
                            // The dot count keeps track of how many '.'-separated parts are left.
                            // When it reaches zero, the branches below switch to reading one
                            // character at a time.
                            for (int i = 0; i < 3; i++)
                            {
                                int buff_len = 0;
                                if (this_fw.IndexOf('.') < 0)
                                    buff_len = this_fw.Length;
                                else
                                    buff_len = this_fw.Substring(0, this_fw.IndexOf('.')).Length;
                                // A part of more than one character that starts with '0' is split
                                // just after the zero. The zero becomes its own component, and the
                                // rest moves into the next component.
                                if (buff_len > 1 && this_fw[0] == '0')
                                {
                                    this_fw = this_fw.Insert(1, ".");
                                    cnt_of_prnts++;
                                }

                                // While dots remain, it takes the text before the next dot. For
                                // "1.2.1" this gives 1, then 2, and the last pass reads "1"
                                // through the i == 2 branch, giving [1,2,1].
                                if (cnt_of_prnts > 0)
                                {
                                    substr = this_fw.Substring(0, this_fw.IndexOf('.'));
                                    this_fw = this_fw.Remove(0, this_fw.IndexOf('.') + 1);
                                    cnt_of_prnts--;
                                }
                                else if (i == 2)
                                {
                                    // The last component ends at the first '.', '-' or '/'. A
                                    // divider at index 0 leaves the whole string, so Convert
                                    // throws and the component stays 0.
                                    int idx_of_divider = this_fw.IndexOfAny(new char[] { '.', '-', '/' });
                                    if (idx_of_divider > 0)
                                        substr = this_fw.Substring(0, idx_of_divider);
                                    else
                                        substr = this_fw;
                                }
                                else if (this_fw.Length > 1)
                                {
                                    // When there are no dots, major and minor take one digit each,
                                    // so "123" gives [1,2,3]. A single remaining character before
                                    // the third pass hits the break, so "5" gives [0,0,0].
                                    substr = this_fw.Substring(0, 1);
                                    this_fw = this_fw.Remove(0, 1);
                                }
                                else
                                    break;
                                // A non-digit text or a value too large for uint throws here. The
                                // catch stops parsing and keeps the components already set.
                                ret[i] = Convert.ToUInt32(substr);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // There are always three elements, so isDeviceFwOlder can index [0] to [2]
                    // without checking the length.
                    return ret;
                }

                /* true: newer,    false: older */
                public bool isDeviceFwOlder(string fw)
                {
                    // Compares the parts in order and returns true only when fw is strictly
                    // greater than this.fw_version. Equal versions give false. For example, with
                    // fw_version "1.2.0", the call isDeviceFwOlder("1.2.1") compares [1,2,1] with
                    // [1,2,0] and returns true.
                    uint[] device_maj = GetNumFwPartialNum(fw);
                    uint[] program_maj = GetNumFwPartialNum(this.fw_version);

                    // Major decides first. Minor is only checked when the majors are equal, and
                    // correction only when both major and minor are equal.
                    if (device_maj[0] > program_maj[0])
                        return true;
                    if (device_maj[0] == program_maj[0])
                    {
                        if (device_maj[1] > program_maj[1])
                            return true;
                        if (device_maj[1] == program_maj[1])
                        {
                            if (device_maj[2] > program_maj[2])
                                return true;
                        }
                    }

                    return false;
                }

                /// <summary>
                /// Returns true when fw_version is at least 1.2.1. With the default "1.0.0" it
                /// returns false.
                /// </summary>
                public bool FuncIsAvailableInFW_dynamicDS()
                {
                    if (isDeviceFwOlder("1.2.1"))
                        return false;
                    return true;
                }

                public bool FuncIsAvailableInFW_cmtModel()
                {
                    if (isDeviceFwOlder("1.2.8"))
                        return false;
                    return true;
                }

                /// <summary>
                /// The opposite of the dynamicDS check: it returns true only while fw_version is
                /// below 1.2.1. For any version, at most one of these two checks returns true.
                /// </summary>
                public bool FuncIsAvailableInFW_txDefaultGOOSE()
                {
                    if (isDeviceFwOlder("1.2.1"))
                        return true;
                    return false;
                }


                public bool FuncIsAvailableInFW_confDSinRCB()
                {
                    if (isDeviceFwOlder("1.1.14"))
                        return false;
                    return true;
                }

                public bool FuncIsAvailableInFW_triggersModel()
                {
                    if (isDeviceFwOlder("1.1.16"))
                        return false;
                    return true;
                }

                public bool FuncIsAvailableInFW_cmdDirKeys()
                {
                    if (isDeviceFwOlder("1.2.17"))
                        return false;
                    return true;
                }

                public bool FuncIsAvailableInFW_FPADevStateLedsInModel()
                {
                    if (isDeviceFwOlder("1.2.18"))
                        return false;
                    return true;
                }

                /// <summary>
                /// Returns true for versions from 1.2.39 up to but not including 1.3.0, and for
                /// 1.3.3 and above. For example, "1.2.40" gives true, "1.3.1" gives false and
                /// "1.2.38" gives false.
                /// </summary>
                public bool FuncIsAvailableInFW_fwWriteSizeIsU16()
                {
                    // This branch is taken when fw_version is below 1.3.0. The inner check then
                    // asks whether it is also below 1.2.39.
                    if (isDeviceFwOlder("1.3.0"))
                    {
                        if (isDeviceFwOlder("1.2.39"))
                            return false;
                        return true;
                    }
                    // This is reached only when fw_version is at least 1.3.0. Here
                    // !isDeviceFwOlder("1.3.3") is true exactly when fw_version is at least 1.3.3.
                    if (!isDeviceFwOlder("1.3.3"))
                        return true;
                    return false;
                }

            }

            /// <summary>
            /// Describes one logical device: its name, its type and two views of its dataset names,
            /// keyed by dataset index.
            /// </summary>
            public class t_lDevice
            {
                public string name;
                public Controller_61850_Constants.LogicalDeviceTypes type;
                public Dictionary<int, string> dset_names;
                public Dictionary<int, string> dset_def_names;

                public t_lDevice(string name, Controller_61850_Constants.LogicalDeviceTypes type, Dictionary<int, string> dict)
                {
                    this.name = name;
                    this.type = type;
                    // Copies the dictionary into dset_names, so changing this instance's dataset
                    // names does not affect other devices.
                    this.dset_names = new Dictionary<int, string>(dict);
                    // Keeps the dictionary that was passed in, not a copy. If dset_def_names is
                    // changed, the shared static default table changes for every device built from
                    // it.
                    this.dset_def_names = dict;
                }
            }

            /// <summary>
            /// Keys run from 0 to 13 with no gaps.
            /// </summary>
            public static Dictionary<int, string> default_DS_full = new Dictionary<int, string>() {
                { 0, "DataSetSignal" },
                { 1, "DataSetSAC" },
                { 2, "DataSetCmdRx_1_32" },
                { 3, "DataSetCmdRx_33_64" },
                { 4,"DataSetCmdTx_1_32" },
                { 5, "DataSetCmdTx_33_64" },
                { 6,     "DataSetOUTPUTS_1_32" },
                { 7,    "DataSetOUTPUTS_33_64" },
                { 8,"DataSetOUTPUTS_attr_1_32" },
                { 9,"DataSetOUTPUTS_attr_33_64" },
                { 10,        "DataSetSARx_1_32" },
                { 11,       "DataSetSARx_33_64" },
                { 12,     "DataSetINPUTS_1_32" },
                { 13,    "DataSetINPUTS_33_64" },
                
            };
            /// <summary>
            /// Key 2 is absent, so entries must be read by key and not by position. A loop from 0
            /// to Count-1 would skip key 6.
            /// </summary>
            public static Dictionary<int, string> default_DS_sys = new Dictionary<int, string>() {
                { 0, "DataSetSignal" },
                { 1, "DataSetSAC" },

                { 3, "DataSetCmdRx_1_32" },
                { 4, "DataSetCmdRx_33_64" },
                { 5,"DataSetCmdTx_1_32" },
                { 6, "DataSetCmdTx_33_64" },
            };
            /// <summary>
            /// The same as default_DS_sys, with four LED datasets added at keys 7 to 10. Key 2 is
            /// absent here as well.
            /// </summary>
            public static Dictionary<int, string> default_DS_sys_withTrgs = new Dictionary<int, string>() {
                { 0, "DataSetSignal" },
                { 1, "DataSetSAC" },

                { 3, "DataSetCmdRx_1_32" },
                { 4, "DataSetCmdRx_33_64" },
                { 5,"DataSetCmdTx_1_32" },
                { 6, "DataSetCmdTx_33_64" },

                { 7, "DataSetCmdRxLEDs_1_32" },
                { 8,"DataSetCmdRxLEDs_33_64" },
                { 9, "DataSetCmdTxLEDs_1_32" },
                { 10, "DataSetCmdTxLEDs_33_64" },
            };
            /// <summary>
            /// Keys run from 0 to 5 with no gaps. This is the default table for the RX01 logical
            /// device.
            /// </summary>
            public static Dictionary<int, string> default_DS_rx = new Dictionary<int, string>()
            {
                { 0,     "DataSetOUTPUTS_1_32" },
                { 1,    "DataSetOUTPUTS_33_64" },
                { 2,"DataSetOUTPUTS_attr_1_32" },
                { 3,"DataSetOUTPUTS_attr_33_64" },
                { 4,        "DataSetSARx_1_32" },
                { 5,       "DataSetSARx_33_64" }
            };
            /// <summary>
            /// Keys run from 0 to 3. This is the default table for the TX01 logical device.
            /// </summary>
            public static Dictionary<int, string> default_DS_tx = new Dictionary<int, string>()
            {
                { 0,     "DataSetINPUTS_1_32" },
                { 1,    "DataSetINPUTS_33_64" },
                { 2,"DataSetINPUTS_attr_1_32" },
                { 3,"DataSetINPUTS_attr_33_64" },
            };
             
            /// <summary>
            /// Empty, so CMT01 starts with no default dataset names.
            /// </summary>
            private static Dictionary<int, string> default_DS_cmt = new Dictionary<int, string>()
            {
            };

            /// <summary>
            /// Static initializers run in textual order within this file, so every default_DS_*
            /// table must be declared above this list. If one were declared after it, it would
            /// still be null here, and the dictionary copy would throw during type initialization.
            /// </summary>
            private static List<t_lDevice> _logicalDeviceList = new List<t_lDevice>() {
                new t_lDevice("SYS",        Controller_61850_Constants.LogicalDeviceTypes.SYS,  Device_t.default_DS_sys_withTrgs),
                new t_lDevice("RX01",	    Controller_61850_Constants.LogicalDeviceTypes.RX,   Device_t.default_DS_rx),
                new t_lDevice("TX01",	    Controller_61850_Constants.LogicalDeviceTypes.TX,   Device_t.default_DS_tx),
                new t_lDevice("CMT01",	    Controller_61850_Constants.LogicalDeviceTypes.CMT,  Device_t.default_DS_cmt),
            };

            /// <summary>
            /// A mutable static field shared by every Device_t user. It starts undefined until code
            /// sets it.
            /// </summary>
            public static Controlle61850_DeviceTypes CurrDevType = Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_UNDEF;
            /// <summary>
            /// Several device types share the same label, so a label alone cannot identify the
            /// type.
            /// </summary>
            public static Dictionary<Controlle61850_DeviceTypes, string> Controlle61850_DeviceNames = new Dictionary<Controlle61850_DeviceTypes, string>()
            {
                { Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_UNDEF, "Устройство"},
                { Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_BI2, "Устройство"},
                { Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_MASTER_CCM, "Основной (Master)"},
                { Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SLAVE_CCM, "Дополнительный (Slave)"},
                { Controlle61850_DeviceTypes.CTRL_61850_DEVTYPE_SINGLE_CCM, "Устройство"},
            };

            /// <summary>
            /// Three duration labels, chosen by position.
            /// </summary>
            public static string[] STR_DGTL_RX_COM_DRTN_ARR = new string[3]{ "50 мс", "100 мс", "Длительная" };

            // DO NOT CHANGE THEM EVER!!!
            public static string[] COM_DRTN_STR = new string[10] { "50", "10", "20", "30", "40", "60", "70", "80", "90", "100" };
            /// <summary>
            /// Nine entries, and "50" appears at both index 0 and index 6. A reverse search by text
            /// for "50" finds index 0 first.
            /// </summary>
            public static string[] COM_DRTN_STR_CONFIGURATOR = new string[9] { "50", "100", "90", "80", "70", "60", "50", "40", "30" };

            /// <summary>
            /// Collects status snapshots (time sync, peer info, serial, PPS and Ethernet
            /// statistics, and the logs) in one object.
            /// </summary>
            public class DevState_61850_t
            {
                public Device_t.DevState_NTP_t ntp;
                public Device_t.DevState_TimeSource_t timesource;
                public Device_t.DevState_Device_Info_t master_info;
                public Device_t.DevState_Device_Info_t slave_info;
                public Device_t.DevState_master60870_Info_t client60870;
                public Device_t.DevState_rs_Info_t rs485_stats;
                public Device_t.DevState_rs_Info_t rs232_stats;
                public Device_t.DevState_pps_Info_t pps_stats;
                public Device_t.DevState_eth_Info_t eth_stats;
                public uint[] MCU_Comm_xchange_state;
                public Device_t.DevLog_t device_logs;

                /// <summary>
                /// Starts both logs as new empty lists with their finished flags cleared. The other
                /// members keep their default values.
                /// </summary>
                public DevState_61850_t()
                {
                    device_logs.debugLog = new List<t_logMsg>();
                    device_logs.debugLog_finished = false;
                    device_logs.errorLog = new List<t_logMsg>();
                    device_logs.errorLog_finished = false;
                }
            }

            public partial class DeviceBlock_info
            {
                /// <summary>
                /// A shallow MemberwiseClone, the same as Controller61850MainInfo.GetCopy.
                /// Reference members stay shared with the original.
                /// </summary>
                public DeviceBlock_info GetCopy()
                {
                    DeviceBlock_info ret = (DeviceBlock_info)this.MemberwiseClone();
                    return ret;
                }

            }



            /// <summary>
            /// Readonly, so the object used for locking keeps the same identity for as long as the
            /// program runs.
            /// </summary>
            private static readonly object s_lock = new object();
            /// <summary>
            /// Static and null when the program starts.
            /// </summary>
            private static Device_t instance = null;
        }
}
