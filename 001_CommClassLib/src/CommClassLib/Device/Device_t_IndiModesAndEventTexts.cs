/*
 * Turns indicator modes, event codes, journal numbers and event parameters from devices on the
 * cabinet network into Russian display text for Device_t. FillIndiModeTypes fills devIndiMode,
 * which GetIndiModeDescription reads. FillDevEventTypeGroups builds the filter groups in
 * devEventTypeGroups; each entry comes from FltSetIni, which picks an event dictionary and a label
 * prefix by device type and subtype. FltSetIni reads the per-type event dictionaries, so they must
 * already be filled before the groups are built. The Get methods look values up in these tables
 * and fall back to the raw number or enum name when no entry matches, and parameter text depends
 * on the device type and subtype taken from the device address.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// Gives each listed indi_mode one Russian label in devIndiMode. Any indi_mode value not
        /// listed here gets no entry, and GetIndiModeDescription then shows its enum name instead.
        /// </summary>
        private void FillIndiModeTypes()
        {
            devIndiMode.Add(indi_mode.INDI_ERROR, "Ошибка");
            devIndiMode.Add(indi_mode.INDI_CBNT_NTWRK_DEV_ADD, "Устройство");
            devIndiMode.Add(indi_mode.INDI_USB_DEV_STATE, "Подключен по USB");
            devIndiMode.Add(indi_mode.INDI_PA_NBR, "Команда ПА");
            devIndiMode.Add(indi_mode.INDI_DEV_WRONG_SETTINGS_ADD, "Неверные настройки");
            devIndiMode.Add(indi_mode.INDI_DEV_FIRMWARE_ONGOING, "Идёт обновление ВПО");
            devIndiMode.Add(indi_mode.INDI_ERM_DEV_WRONG_PA_COMM_MX_ADD, "Неверная исполнительная схема");
            devIndiMode.Add(indi_mode.INDI_TIME_SEC_STATE, "Старт после длительного остутсвия питания");
            devIndiMode.Add(indi_mode.INDI_EXE_APP_AREA, "Область исполнения приложения");
            devIndiMode.Add(indi_mode.INDI_HRDW_FLT, "Всё, превед, у нас хардфаулт");
            devIndiMode.Add(indi_mode.INDI_LINK_QUALITY, "Качество связи по шкафной сети");
            devIndiMode.Add(indi_mode.INDI_TEST, "Запущен тест");
            devIndiMode.Add(indi_mode.INDI_CBNT_NTWRK_TRANSLATES, "Трансляция по шкафной сети");
            devIndiMode.Add(indi_mode.INDI_TEST_ONGOING, "Тест в процессе");
            devIndiMode.Add(indi_mode.INDI_CBNT_NTWRK_LOST_DEV_ADD, "Потеряно устройство");
            devIndiMode.Add(indi_mode.INDI_DBG, "Похоже, что-то отладочное");
            devIndiMode.Add(indi_mode.INDI_BCKP_ONGOING, "Процесс создания бэкапа");
        }

        /// <summary>
        /// Starts from the enum member name from ToString and replaces it only when devIndiMode has
        /// an entry. An unlisted mode therefore still yields readable text rather than an exception
        /// or an empty string.
        /// </summary>
        public string GetIndiModeDescription(indi_mode _mess)
        {
            string res = _mess.ToString();
            if (devIndiMode.Keys.Contains(_mess))
            {
                res = devIndiMode[_mess];
            }
            return res;
        }

        /// <summary>
        /// Builds one filter entry for a device type, subtype and event number, with description
        /// text made of a Russian device-kind prefix plus the event text from the dictionary for
        /// that kind of device. The returned set keeps the event number exactly as passed in, while
        /// the description lookup uses the number with the test bit cleared.
        /// </summary>
        private stFiltrationSet FltSetIni(
            t_cbnt_ntwrk_dev_type type, t_cbnt_ntwrk_dev_subtype subtype, int num_ev)
        {
            stFiltrationSet res = new stFiltrationSet();
            res.block_type = type;
            res.block_subtype = subtype;
            res.num_event = num_ev;

            // These defaults, the common devEventTypes dictionary and an empty prefix, are what
            // remain when the type or subtype matches no case below. For example, RXTX with
            // DEV_SUBTYPE_INPUT, or COMMON with DEV_SUBTYPE_NONE, is looked up in the common
            // dictionary with no prefix.
            var targetdict = devEventTypes;
            string prefix = "";
            // NO_TYPE and ALL share the common dictionary, ERM, MM and CCM each have their own,
            // and RXTX and COMMON choose a dictionary by subtype as well.
            switch (type)
            {
                case t_cbnt_ntwrk_dev_type.NO_TYPE:
                case t_cbnt_ntwrk_dev_type.ALL:
                    {
                        targetdict = devEventTypes;
                        prefix = "";
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.ERM:
                    {
                        targetdict = devEventTypesERM;
                        prefix = "МИР: ";
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    {
                        targetdict = devEventTypesMM;
                        prefix = "ММ: ";
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    {
                        switch (subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                                {
                                    targetdict = devEventTypesRxTx_nosubtype;
                                    prefix = "ПРМ/ПРД: ";
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                {
                                    targetdict = devEventTypesRxTx_hf;
                                    prefix = "СФС: ";
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                {
                                    targetdict = devEventTypesRxTx_dgtl;
                                    prefix = "ЦКС: ";
                                }
                                break;
                        }
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    {
                        switch (subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                                {
                                    targetdict = devEventTypesIn;
                                    prefix = "ВХ: ";
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                                {
                                    targetdict = devEventTypesOut;
                                    prefix = "ВЫХ: ";
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                                {
                                    targetdict = devEventTypesLpa;
                                    prefix = "ЛУМ: ";
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                {
                                    targetdict = devEventTypesFpa;
                                    prefix = "ФПА: ";
                                }
                                break;
                        }
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.CCM:
                    {
                        targetdict = devEventTypesCCM;
                        prefix = "ЦКК: ";
                    }
                    break;
            }

            // The fields are copied before the test bit is stripped, so num_event holds the
            // original code. For example, it holds 176, not 48, and filters compare against the
            // code as stored.
            stFiltrationSet testset = new stFiltrationSet();
            testset.block_type = type;
            testset.block_subtype = subtype;
            testset.num_event = num_ev;
            // Bit 7 (0x80) marks the test version of an event. It is cleared before the lookup,
            // and "Тестовое событие" goes in front of the device prefix. Example: MM event 176 is
            // 0xB0, and clearing 0x80 gives 48. The text is then "Тестовое событие ММ: " plus the
            // MM dictionary entry for 48. Event 114 is 0x72, which has bit 7 clear, so it is
            // looked up unchanged.
            if ((num_ev & 0x80) > 0)
            {
                num_ev = num_ev & ~0x80;
                prefix = "Тестовое событие " + prefix;
            }


            // Only the text before the first '(' is kept, so a dictionary entry carrying a
            // parenthesised note appears without it. When there is no '(' IndexOf gives -1 and the
            // whole entry is used.
            if (targetdict.ContainsKey(num_ev))
            {
                var ind = targetdict[num_ev].IndexOf('(');
                testset.desc = prefix + ((ind > -1) ? targetdict[num_ev].Substring(0, ind) : targetdict[num_ev]);
            }
            else
            {
                // When the stripped number has no entry in the chosen dictionary, a modal message
                // box appears and desc is not assigned here. The entry is still returned and added
                // by the caller.
                MessageBox.Show("Bip!");
            }

            return testset;
        }

        /// <summary>
        /// Builds the event groups, each with a Russian title, a group type and a list of filter
        /// entries from FltSetIni, and appends them to devEventTypeGroups in the order shown. Every
        /// number passes through FltSetIni, so any code missing from its dictionary brings up a
        /// message box during this call. An event may belong to several groups:
        /// EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK is in both the on/off group and the faults
        /// group.
        /// </summary>
        private void FillDevEventTypeGroups()
        {
            EventGroup t;
            t = new EventGroup();
            t.Description = "Включение/выключение устройства";
            t.EvType = t_event_group_type.t_event_group_type_restart;
            // ALL with DEV_SUBTYPE_NONE resolves to the common devEventTypes dictionary with no
            // prefix, so these entries show plain event text that applies to any device.
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 1));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_POWER_REDUCTION_ON));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_POWER_REDUCTION_OFF));
            devEventTypeGroups.Add(t);

            t = new EventGroup();
            t.Description = "Информационная безопасность";
            t.EvType = t_event_group_type.t_event_group_type_inf_security;
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_PSSWRD_IS_CORRECT));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_PSSWRD_IS_INCORRECT));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_ERM_DEV_WRONG_PA_COMM_MX));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_SESSION_OPEN));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_SESSION_CLOSE));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_SESSION_ACCESS_RIGHTS_CHANGE));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_PSSWRD_CHANGED));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_COMM_MX_CHANGE_SUCC));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_COMM_MX_CHANGE_FAIL));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_DEV_SETTINGS_CHANGE_SUCC));
            // Literal numbers and named constants both go through the same lookup; 88 is looked up
            // in the common dictionary as is, since bit 7 is clear.
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 88));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_FW_UPDATED));
            devEventTypeGroups.Add(t);

            t = new EventGroup();
            t.EvType = t_event_group_type.t_event_group_type_commands_routine;
            t.Description = "Реализация команд";
            // Device-specific entries use that device's dictionary and prefix: ERM uses
            // devEventTypesERM with "МИР: ", and MM uses devEventTypesMM with "ММ: ". The same
            // number can appear several times with different text. For example, 64 is listed for
            // MM, for the HF and digital RXTX subtypes, and for RXTX with no subtype.
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 34));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 35));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 36));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 48));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 49));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 53));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_MM_KEY_SELECTED));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_MM_KEY_DESELECTED_BY_TIMEOUT));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 54));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 64));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 65));
            // PA on and off are listed under ALL, so their text comes from the common dictionary
            // and has no device prefix.
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_PA_ON));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_PA_OFF));
            // RXTX entries depend on the subtype. The HF channel uses devEventTypesRxTx_hf with
            // "СФС: ", the digital channel uses devEventTypesRxTx_dgtl with "ЦКС: ", and
            // DEV_SUBTYPE_NONE uses devEventTypesRxTx_nosubtype with "ПРМ/ПРД: ".
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL, 64));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL, 65));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 64));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 65));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 66));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 67));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 68));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 69));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 64));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 65));
            devEventTypeGroups.Add(t);

            t = new EventGroup();
            t.EvType = t_event_group_type.t_event_group_type_on_off_operate_mode;
            t.Description = "Ввод/вывод устройства";
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 9));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_DEV_OUT_OF_ORDER_OFF));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK));
            devEventTypeGroups.Add(t);

            t = new EventGroup();
            t.EvType = t_event_group_type.t_event_group_type_errors;
            t.Description = "Неисправности";
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_PA_FIXED_MORE_THAN_ALLOWED_PROFILE));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_DEV_WORK_PAUSE_IS_NOT_ALLOWED));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LOST_RECEPTION_ON_CBNT_NTWRK));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_ON));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_OFF));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_CBNT_NTWRK_LOST_DEVICE));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_CBNT_NTWRK_UNLOST_DEVICE));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_DEV_WRONG_SETTINGS));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_DEV_INFO_NOT_FILLED));
            // ERM codes 32 and 33 are listed in the faults group alongside the common ones and are
            // described from the ERM dictionary.
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 32));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 33));
            devEventTypeGroups.Add(t);

            t = new EventGroup();
            t.EvType = t_event_group_type.t_event_group_type_test;
            t.Description = "События тестирования";
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_EXTERNAL_TEST_START));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_EXTERNAL_TEST_END_OK));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 114));
            // These MM codes have bit 7 set. Stripped, they become 48, 49, 53, 51, 52, 54, 64 and
            // 65, giving test-prefixed MM texts; several of these match the MM entries in the
            // command group.
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 176));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 177));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 181));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 179));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 180));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 182));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 192));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 193));
            // 144 and 145 are 0x90 and 0x91. They are looked up as common events 16 and 17 and
            // labelled as test events with no device prefix.
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 144));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 145));
            // 163, 164 and 162 strip to ERM events 35, 36 and 34, the same numbers used in the
            // command group, now with the test prefix.
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 163));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 164));
            t.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 162));
            devEventTypeGroups.Add(t);
        }

        /// <summary>
        /// Only journal numbers 0, 1 and 2 have names. Every other byte yields "Неизвестный тип"
        /// rather than an error or an empty string.
        /// </summary>
        public string GetTxtNameJournalByNum(byte num)
        {
            string descr = "";
            switch (num)
            {
                case 0:
                    //если в памяти хранятся данные технол журнала
                    descr = "Технологический";
                    break;
                case 1:
                    //если в памяти хранятся данные оператив журнала
                    descr = "Оперативный";
                    break;
                case 2:
                    //если в памяти хранятся данные предупредителоьного журнала
                    descr = "Предупредительный";
                    break;
                default:
                    descr = "Неизвестный тип";
                    break;
            }
            return descr;
        }

        /// <summary>
        /// Looks only in the common devEventTypes dictionary, with no device-type choice, no prefix
        /// and no test-bit handling, so the byte is used as is. An unknown code comes back as its
        /// decimal text, e.g. "200".
        /// </summary>
        public string GetEventDesсription(byte obj_ie) 
        {
            string res = obj_ie.ToString();
            if (devEventTypes.ContainsKey(obj_ie))
            {
                res = devEventTypes[obj_ie];
            }
            return res;
        }

        /// <summary>
        /// Begins with the decimal text of param, may replace it with a masked value for RXTX
        /// digital channel events, and then lets a nested dictionary override it. The outer key of
        /// that dictionary is the event type and the inner key is the parameter value. Only COMMON
        /// devices with the FPA subtype use FPAEventParamArgsDictionary; every other combination
        /// uses GenericEventParamArgsDictionary.
        /// </summary>
        private string getEventParamDesc(t_cbnt_ntwrk_dev_type _device_type, t_cbnt_ntwrk_dev_subtype _device_subtype, int event_type, int param)
        {
            string res = param.ToString();
            var ptrDict = GenericEventParamArgsDictionary;

            switch (_device_type)
            {
                case t_cbnt_ntwrk_dev_type.COMMON:
                    {
                        switch (_device_subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                {
                                    ptrDict = FPAEventParamArgsDictionary;
                                }
                                break;
                        }
                    }
                    break;

                case t_cbnt_ntwrk_dev_type.RXTX:
                    {
                        switch (_device_subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                {
                                    // For digital channel devices, PA on/off and events 64 to 69
                                    // show only the low 7 bits of the parameter. Example: param
                                    // 133 (0x85) becomes "5", and 5 stays "5". Other events keep
                                    // the full decimal value.
                                    switch (event_type)
                                    {
                                        case EVENT_PA_ON:
                                        case EVENT_PA_OFF:
                                        case 64:
                                        case 65:
                                        case 66:
                                        case 67:
                                        case 68:
                                        case 69:
                                            {
                                                res = (param & 0x7F).ToString();
                                            }break;
                                        default:
                                            {
                                                res = param.ToString();
                                            }break;
                                    }
                                }break;
                        }
                    }break;
            }


            // The lookup uses the unmasked param, so a matching entry replaces the masked text.
            // For 133, an entry keyed 133 would be used, not one keyed 5. If either the event type
            // or the parameter has no entry, the numeric text set above is returned.
            if (ptrDict.ContainsKey(event_type))
            {
                var devtype = ptrDict[event_type];
                if (devtype.ContainsKey(param))
                {
                    res = devtype[param];
                }
            }

            return res;
        }

        /// <summary>
        /// Works out the device subtype and type from the address through
        /// GetDeviceSubTypeFromDevAdd and CBNT_NTWRK_DEV_TYPE_GET, then passes them on with the
        /// event and parameter. A type value that matches no case in getEventParamDesc gets the
        /// generic dictionary and no masking.
        /// </summary>
        public string GetEventParamDescription(int event_type, int param, byte addr_dev)
        {
            t_cbnt_ntwrk_dev_subtype dev_subtype = GetDeviceSubTypeFromDevAdd(addr_dev);
            t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(addr_dev);
            return getEventParamDesc(dev_type, dev_subtype, event_type, param);
        }
    }
}
