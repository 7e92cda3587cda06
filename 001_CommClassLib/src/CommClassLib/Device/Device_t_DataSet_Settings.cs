/*
 * Maps a data set element, identified by a group number and a byte index, to IEC 61850 style names
 * and back. GetObjectName turns a group and a number 0..63 into an "LN.DO" name, GetDaName picks
 * the attribute from index / 64, and SplitLnName breaks the node part into prefix, class and
 * instance. GetFullName and GetFCDAnames build display and FCDA forms from these pieces.
 * GetElementIndexes runs the same forward mapping over groups 1..33 and numbers 0..63 and stops at
 * the first generated reference equal to the searched string, so both directions stay consistent.
 */
using System.Collections.Generic;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// Имена сигналов группы "Сигнализация" (elmt_group = 1): ключ - номер сигнала в устройстве (elmt_index % 64)
        /// </summary>
        public static class DatSetsNames
        {
            /// <summary>
            /// TryGetValue in GetObjectName returns null for numbers absent from this table, and
            /// callers treat null as "no element in this slot".
            /// </summary>
            public static Dictionary<int, string> DS_names_signal = new Dictionary<int, string>()
            {
                { 0,  "LLN0.LEDRs" },
                { 1,  "LLN0.Loc" },
                { 2,  "LLN0.Health" },
                { 3,  "LPHD1.PwrUp" },
                { 4,  "LPHD1.PhyHealth" },
                { 5,  "LCCH1.ChLiv" },
                { 6,  "LSRX1.RxOp" },
                { 7,  "LSRX1.RxBlk" },
                { 8,  "LSRX1.LosSig" },
                { 9,  "LSRX1.Test" },
                { 10, "LSRX1.LoLevHiHzAlm" },
                { 11, "LSRX1.LoSnr" },
                { 12, "LSRX1.SecHzSig" },
                { 13, "LSTX1.TxOp" },
                { 14, "LSTX1.Test" },
                { 15, "LSTX1.LoLevHiHzSig" },
                { 16, "CABIDOR1.DOpn" },
                { 17, "ICRC1.CRChg" },
                { 18, "LLN0.WrnLEDSt" },
                { 19, "LPHD1.DevAlmLEDSt" },
            };
        }

        /// <summary>
        /// Имена FCDA элемента набора данных
        /// </summary>
        public class t_FCDA_names
        {
            /// <summary>
            /// GetFCDAnames fills only ldInst and fc when the element has no object name, so the
            /// remaining fields stay null in that case.
            /// </summary>
            public string ldInst;
            public string prefix;
            public string lnClass;
            public string lnInst;
            public string doName;
            public string daName;
            public string fc;
        }

        /// <summary>
        /// Имена элементов наборов данных (elmt_group - группа логических узлов, elmt_index: 0..63 - объект данных целиком,
        /// +64 - stVal (general), +128 - q, +192 - t)
        /// </summary>
        public static class DataSet_Settings
        {
            /// <summary>
            /// Indexed by element index / 64. Indexes 0..63 have no attribute, so the reference
            /// names the whole data object. Indexes 64..127 give stVal, 128..191 give q and
            /// 192..255 give t.
            /// </summary>
            private static readonly string[] da_names = { null, "stVal", "q", "t" };

            /// <summary>
            /// Номер логического устройства (ld_num) группы
            /// </summary>
            private static int GetGroupLd(int group)
            {
                // The result is a 1-based device number. Every caller subtracts 1 before passing
                // it to GetDeviceDefaultName_byNum, and GetElementIndexes uses it to skip groups
                // that belong to another logical device.
                if (group == 5 || group == 6 || group == 34) return 2;
                if (group == 7) return 3;
                if (group >= 10 && group <= 33) return 4;
                return 1;
            }

            private static string GetGroupDescription(int group)
            {
                switch (group)
                {
                    case 1: return "Сигнализация (Signals)";
                    case 2: return "Общие ключи (SAC)";
                    case 3: return "Прием команд (CmdRx)";
                    case 4: return "Передача команд (CmdTx)";
                    case 5: return "Выходы команд (Outputs)";
                    case 6: return "Ключи блокировки команд ПРМ (SAR)";
                    case 7: return "Входы команд (Inputs)";
                    case 8: return "Светодиоды команд ПРМ";
                    case 9: return "Светодиоды команд ПРД";
                    case 34: return "Ключи направлений";
                }
                // Unit numbering starts at 1 in both ranges: group 10 gives unit 1 and group 22
                // gives unit 1. Any group not handled returns an empty description.
                if (group >= 10 && group <= 21) return "Входы и ключи МУ" + (group - 9).ToString();
                if (group >= 22 && group <= 33) return "Выходные реле МИР" + (group - 21).ToString();
                return "";
            }

            /// <summary>
            /// Имя узла и объекта данных ("LN.DO") элемента с номером num (0..63) в группе; null - элемента нет
            /// </summary>
            private static string GetObjectName(Settings_61850_t settings, int group, int num)
            {
                string name = null;
                switch (group)
                {
                    case 1: DatSetsNames.DS_names_signal.TryGetValue(num, out name); return name;
                    case 2: return num == 0 ? "LSRX1.Beh" : (num == 1 ? "LSTX1.Beh" : null);
                    // Groups 3..7 accept every number and count objects from 1. For example, group
                    // 5 with num 11 gives "RXRTPC12.NamCmd".
                    case 3: return "LSRX1.CmdRx" + (num + 1).ToString();
                    case 4: return "LSTX1.CmdTx" + (num + 1).ToString();
                    case 5: return "RXRTPC" + (num + 1).ToString() + ".NamCmd";
                    case 6: return "RXRTPC" + (num + 1).ToString() + ".Beh";
                    case 7: return "TXRTPC" + (num + 1).ToString() + ".NamCmd";
                    // Each node holds 32 indicators. For example, num 40 gives node 40/32+1 = 2
                    // and indicator 40%32+1 = 9, so the name is "LEDRXGGIO2.Ind9".
                    case 8: return "LEDRXGGIO" + ((num / 32) + 1).ToString() + ".Ind" + ((num % 32) + 1).ToString();
                    case 9: return "LEDTXGGIO" + ((num / 32) + 1).ToString() + ".Ind" + ((num % 32) + 1).ToString();
                    case 34:
                        // Direction keys depend on the device spec. Without settings, as in
                        // GetElementIndexes, group 34 yields no element.
                        if (settings == null || settings.spec == null) return null;
                        int count = 0;
                        // Walks directions 1..8 and counts only those whose output number is above
                        // zero, so num selects the num-th configured direction. For example, if
                        // only directions 2 and 5 have outputs, num 1 picks direction 5. A num
                        // past the count returns null.
                        for (int dir_num = 0; dir_num < 8; dir_num++)
                        {
                            if (settings.spec.GetOutputNum(dir_num + 1) > 0)
                            {
                                if (count == num)
                                    return "RXRTPC" + settings.spec.GetOutputNum(dir_num + 1).ToString() + ".CmdDirMod" + settings.spec.GetDirKeyIndex(dir_num + 1).ToString();
                                count++;
                            }
                        }
                        return null;
                }
                // In each group 10..21, numbers 0..7 map to Ind1..Ind8 and numbers 8..15 map to
                // SPCSO1..SPCSO8. For example, group 12 with num 9 gives "MMGGIO3.SPCSO2". Numbers
                // 16 and above give no element.
                if (group >= 10 && group <= 21 && num < 16)
                    return "MMGGIO" + (group - 9).ToString() + (num < 8 ? ".Ind" + (num + 1).ToString() : ".SPCSO" + (num - 7).ToString());
                // Groups 22..33 carry 24 indicators each. For example, group 22 with num 0 gives
                // "ERMGGIO1.Ind1".
                if (group >= 22 && group <= 33 && num < 24)
                    return "ERMGGIO" + (group - 21).ToString() + ".Ind" + (num + 1).ToString();
                return null;
            }

            private static string GetDaName(string object_name, int index)
            {
                // index / 64 must stay within the four entries, which holds for byte indexes.
                // Indexes below 64 return null, and callers then omit the attribute part.
                string da = da_names[index / 64];
                // For this one object the status attribute is named general instead of stVal.
                // GetElementIndexes goes through the same method, so searches by "general" still
                // match.
                if (da == "stVal" && object_name == "LSRX1.RxBlk") da = "general";
                return da;
            }

            /// <summary>
            /// Разбор имени узла ("RXRTPC12") на prefix, lnClass и lnInst модели устройства
            /// </summary>
            private static void SplitLnName(string ln, out string prefix, out string lnClass, out string lnInst)
            {
                prefix = "";
                lnInst = "";
                // LLN0 is taken as the class itself, with empty prefix and instance, and is not
                // split on digits.
                if (ln == "LLN0") { lnClass = "LLN0"; return; }
                // Trailing digits become the instance. For example, "RXRTPC12" gives lnInst "12"
                // and body "RXRTPC", while a name with no digits gives an empty instance.
                int k = ln.Length;
                while (k > 0 && char.IsDigit(ln[k - 1])) k--;
                lnInst = ln.Substring(k);
                string body = ln.Substring(0, k);
                // The receiver and transmitter bodies are replaced by fixed classes with an empty
                // prefix, while LPHD and LCCH keep their body as the class.
                if (body == "LSRX") lnClass = "RPRT";            // приемник
                else if (body == "LSTX") lnClass = "RGGIO";      // передатчик
                else if (body == "LPHD" || body == "LCCH") lnClass = body;
                else if (body.EndsWith("GGIO") || body.EndsWith("RTPC"))
                {
                    // The last four letters form the class and the rest forms the prefix. For
                    // example, "RXRTPC" gives "RX" + "RTPC" and "LEDTXGGIO" gives "LEDTX" +
                    // "GGIO".
                    prefix = body.Substring(0, body.Length - 4);
                    lnClass = body.Substring(body.Length - 4);
                }
                else
                {
                    // Any other body is kept whole as the prefix of a GGIO node.
                    prefix = body;
                    lnClass = "GGIO";
                }
            }

            /// <summary>
            /// [0] - имя элемента (LN.DO[.DA]), [1] - описание; пустые строки, если элемента нет
            /// </summary>
            public static string[] GetFullName(Settings_61850_t settings, t_DS_element_settings element)
            {
                // Group 0 marks an empty slot. Both strings stay empty for it and for numbers with
                // no object.
                string[] result = new string[] { "", "" };
                if (element.elmt_group == 0) return result;
                string name = GetObjectName(settings, element.elmt_group, element.elmt_index % 64);
                if (name == null) return result;
                string da = GetDaName(name, element.elmt_index);
                // For example, group 1 with index 66 gives number 2 and attribute stVal, so the
                // name is "LLN0.Health.stVal". Index 2 gives just "LLN0.Health".
                result[0] = name + (da != null ? "." + da : "");
                // The description is the logical device name in brackets followed by the group
                // text.
                result[1] = "[" + GetDeviceDefaultName_byNum(GetGroupLd(element.elmt_group) - 1) + "] " + GetGroupDescription(element.elmt_group);
                return result;
            }

            /// <summary>
            /// Количество атрибутов данных в элементе
            /// </summary>
            public static int GetElementSize(t_DS_element_settings element)
            {
                // An element below index 64 names the whole data object and counts as three
                // attributes. An element at 64 or above names a single attribute and counts as
                // one.
                if (element.elmt_group == 0) return 0;
                return element.elmt_index < 64 ? 3 : 1;
            }

            public static t_FCDA_names GetFCDAnames(Settings_61850_t settings, t_DS_element_settings element)
            {
                t_FCDA_names names = new t_FCDA_names();
                names.fc = "ST";
                // ldInst is set before the name check, so even an element without an object gets
                // its logical device name.
                names.ldInst = GetDeviceDefaultName_byNum(GetGroupLd(element.elmt_group) - 1);
                string name = GetObjectName(settings, element.elmt_group, element.elmt_index % 64);
                if (name == null) return names;
                // Splits at the first dot: the text before it is parsed into prefix, class and
                // instance, and everything after it becomes doName.
                SplitLnName(name.Remove(name.IndexOf('.')), out names.prefix, out names.lnClass, out names.lnInst);
                names.doName = name.Substring(name.IndexOf('.') + 1);
                names.daName = GetDaName(name, element.elmt_index);
                return names;
            }

            /// <summary>
            /// Поиск элемента по имени FCDA ("prefix lnClass lnInst$fc$doName[$daName]") в логическом устройстве ldInst
            /// </summary>
            public static bool GetElementIndexes(string ldInst, string fcda_name, ref t_DS_element_settings element)
            {
                // Builds every reference the forward mapping can produce and compares strings.
                // Only groups 1..33 are searched.
                for (int group = 1; group <= 33; group++)
                {
                    // Skips groups whose logical device name differs from ldInst.
                    if (GetDeviceDefaultName_byNum(GetGroupLd(group) - 1) != ldInst) continue;
                    for (int num = 0; num < 64; num++)
                    {
                        string name = GetObjectName(null, group, num);
                        if (name == null) continue;
                        string prefix, lnClass, lnInst;
                        SplitLnName(name.Remove(name.IndexOf('.')), out prefix, out lnClass, out lnInst);
                        // Prefix, class and instance are joined without separators, then "$ST$"
                        // and the data object are appended. For example, "RXRTPC12.NamCmd" gives
                        // "RXRTPC12$ST$NamCmd".
                        string do_ref = prefix + lnClass + lnInst + "$ST$" + name.Substring(name.IndexOf('.') + 1);
                        // Part 0 matches the whole object and parts 1..3 match one attribute. The
                        // stored index is part * 64 + num, so q (part 2) of num 5 gives 133.
                        for (int part = 0; part < 4; part++)
                        {
                            string da = GetDaName(name, part * 64);
                            if (fcda_name == do_ref + (da != null ? "$" + da : ""))
                            {
                                element.elmt_group = (byte)group;
                                element.elmt_index = (byte)(part * 64 + num);
                                return true;
                            }
                        }
                    }
                }
                // On no match the element passed by ref is left unchanged.
                return false;
            }
        }
    }
}
