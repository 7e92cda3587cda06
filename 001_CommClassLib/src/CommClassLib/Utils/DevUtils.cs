/*
 * Converts between device network addresses, per-type table indices, numeric type codes and
 * display labels. Only addresses 18..30 (type 1) and 33..45 (type 2) get table positions: the
 * local index counts from the start of each range, and the global index puts type 1 at 0..12 and
 * type 2 at 13..25. Labels of the form label_address, such as "МИР_20", are built by
 * LIndexToString and AddrToString and split back by StringToDevType and StringToAddr. Byte2Type,
 * Byte2Sub and TypeSub2Byte map one byte code to and from the type and subtype enums, and
 * AddrToDevType returns codes from that same scheme. The class holds no fields.
 */
using CommClassLib.Device;

namespace CommClassLib.Utils
{
    //здесь хранятся все методы для работы с типами, номерами устройств
    public static class DevUtils
    {
        #region преобразования

        //cтрока -> str_type_addr (строковый вариант, ищем последнюю черту, от нее - адрес)
        //Last Index Of сделан, в массиве поисковых строк на одно устройство должно быть заведено не более одного устройства. 
        //Поэтому если строка начинается не с его имени, значит адрес берется начиная с первого символа";" 
        //та или иная функция обработки (1 или 2 типа) сами могут обрезать лишнее
        public static byte StringToAddr(string s)
        {
            byte res = 0;
            if (!string.IsNullOrEmpty(s))
            {
                // LastIndexOf gives -1 when there is no underscore, so the +1 makes the whole
                // string the address text; for "МИР_20" only "20" is parsed.
                s = s.Substring(s.LastIndexOf("_") + 1);
                // Text that is not a number in 0..255, such as "МИР_300", fails TryParse, which
                // sets res to 0, so 0 is also the failure result, as it is for null or empty
                // input.
                byte.TryParse(s, out res);
            }
            return res;
        }

        public static byte StringToDevType(string s)
        {
            byte res = 0;
            if (!string.IsNullOrEmpty(s))
            {
                int i = s.LastIndexOf("_");
                // With no underscore the whole string is taken as the label, so "МУ" alone gives
                // 2.
                if (i == -1) i = s.Length;
                s = s.Substring(0, i);
                // Only "МИР" and "МУ" map back to a code; the labels DevTypeToString produces for
                // 3..6 and any other text give 0.
                switch (s)
                {
                    case "МИР":
                        res = 1;
                        break;
                    case "МУ":
                        res = 2;
                        break;
                    default:
                        res = 0;
                        break;
                }
            }
            return res;
        }

        public static string AddrToString(byte addr)
        {
            // The label comes through Addr2TypeString and its Device_t lookups, so it can differ
            // from the labels LIndexToString builds with DevTypeToString.
            string s1 = DevUtils.Addr2TypeString(addr);
            string res = s1 + "_" + addr.ToString();
            return res;
        }

        //str_type_name устройства по "адресу строки", но не адресу в сети.
        //адрес строки нужен для того, чтобы найти в таблице индекс "отображаемого" устройства
        public static string LIndexToString(int index, byte type)
        {
            // Example: index 2 with type 1 gives address 20 and "МИР_20", which StringToDevType
            // and StringToAddr turn back into 1 and 20; type 3 gives address 0 and "RX/TX_0".
            byte addr = DevUtils.LIndexToAddr(index, type);
            string s1 = DevUtils.DevTypeToString(type);
            string res = s1 + "_" + addr.ToString();
            return res;
        }

        public static string DevTypeToString(byte type)
        {
            string res;
            // This numbering is separate from the Byte2Type codes: 1 and 2 agree, from 4 on the
            // groups differ, and anything outside 1..6 gives "НЕТ".
            switch (type)
            {
                case 1:
                    res = "МИР";
                    break;
                case 2:
                    res = "МУ";
                    break;
                case 3:
                    res = "RX/TX";
                    break;
                case 4:
                    res = "Общий";
                    break;
                case 5:
                    res = "ЦКК";
                    break;
                case 6:
                    res = "Все";
                    break;
                default:
                    res = "НЕТ";
                    break;
            }
            return res;
        }

        /// <summary>
        /// Перевод адреса устройства в тип устройства
        /// </summary>
        /// <param name="addr">адрес устройства</param>
        /// <returns>тип устройства</returns>
        public static byte AddrToDevType(byte addr)
        {
            // Ranges are tested in order and the first match wins: 20 gives 1, 40 gives 2, 51
            // gives 4, 53 gives 5, 75 gives 16, 82 gives 19, and 10 or 100 give 0.
            if ((addr >= 18) && (addr <= 30)) return 1;
            if ((addr >= 33) && (addr <= 45)) return 2;
            if ((addr >= 50) && (addr <= 53))
            {
                if ((addr >= 50) && (addr <= 51)) return 4;
                if ((addr >= 52) && (addr <= 53)) return 5;
                return 3;
            }
            // Inside 66..78 only 66 to 76 are matched, so 77 and 78 reach the later test and
            // return 0.
            if ((addr >= 66) && (addr <= 78))
            {
                if ((addr >= 66) && (addr <= 69)) return 7;
                if ((addr >= 70) && (addr <= 73)) return 8;
                if (addr == 74) return 9;
                if (addr == 75) return 16;
                if (addr == 76) return 17;
            }
            if ((addr >= 81) && (addr <= 83)) return 19;
            return 0;
        }

        public static string[] GetDevTypes()
        {
            // Eleven labels in a fixed order: CCM, ERM, MM, three RXTX variants, then five COMMON
            // subtypes; COMMON without a subtype and DEV_SUBTYPE_OTHER are left out.
            string[] list = new string[11];
            list[0] = DevUtils.TypeSub2String(t_cbnt_ntwrk_dev_type.CCM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);
            list[1] = DevUtils.TypeSub2String(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);
            list[2] = DevUtils.TypeSub2String(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);
            list[3] = DevUtils.TypeSub2String(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL);
            list[4] = DevUtils.TypeSub2String(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL);
            list[5] = DevUtils.TypeSub2String(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);
            list[6] = DevUtils.TypeSub2String(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT);
            list[7] = DevUtils.TypeSub2String(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT);
            list[8] = DevUtils.TypeSub2String(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA);
            list[9] = DevUtils.TypeSub2String(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA);
            list[10] = DevUtils.TypeSub2String(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY);
            return list;
        }
        public static int AddrToLIndex(byte addr)
        {
            // The type is derived from the address first, so only addresses 18..30 and 33..45 get
            // a real index and every other address gives -1.
            byte type = DevUtils.AddrToDevType(addr);
            int index = DevUtils.AddrToLIndex(addr, type);
            return index;
        }

        //required: index=[0;n-1] for every type. 
        //index - это индекс добавленного устройства.Оно по сути просто должно быть уникальным для таблицы определенной функции обработки.Поэтому исключительно для целей отображения и для создания таблицы и уникальное обращение, оно всегда относительно НАЧАЛА ТАБЛИЦЫ. однако для того, чтобы послать 
        //команду, мы должны знать грамотно ли заданы аддреса (не вне диапазона) и какого типа устройства. Поэтому эти параметры рассматриваются отдельно. Так что index никакие лимиты адресов не охватывает. 
        //нельзя проверять индекс в этой функции, потому NulledRange = -1, иначе надо вычитать это значение
        public static int AddrToLIndex(byte addr, byte devType)
        {
            // -1 stays the result for any type other than 1 or 2. The byte cast keeps the other
            // results in 0..255: address 20 with type 1 gives 2, 35 with type 2 gives 2, and an
            // address below its range wraps, e.g. 17 with type 1 gives 255.
            int index = -1;
            switch (devType)
            {
                case 1:
                    index = (byte)(addr - 18);
                    break;
                case 2:
                    index = (byte)(addr - 33);
                    break;
            }
            return index;
        }

        //перегоняет из адреса устройства в глобальный "класса interface" порядковый номер для DevColl
        public static int AddrToGIndex(byte addr)
        {
            // As with AddrToLIndex, only addresses of types 1 and 2 get an index; all others give
            // -1.
            byte type = DevUtils.AddrToDevType(addr);
            int index = DevUtils.AddrToGIndex(addr, type);
            return index;
        }

        public static int AddrToGIndex(byte addr, byte devType)
        {
            // Type 2 follows type 1 in one shared sequence: 18..30 give 0..12, 33..45 give 13..25,
            // e.g. 33 gives 13.
            int index = -1;
            switch (devType)
            {
                case 1:
                    index = (byte)(addr - 18);
                    break;
                case 2:
                    index = (byte)(addr - 33 + 13);
                    break;
            }
            return index;
        }

        //перегоняет из глобального "класса interface" порядкового номера для DevColl в адрес устройства
        public static byte GIndexToAddr(int index)
        {
            // Inverse of AddrToGIndex: 0..12 give 18..30, 13..25 give 33..45, and 26 or more give
            // 0; a negative index takes the first branch, e.g. -1 gives 17.
            byte addr = 0;
            if (index < 13)
            {
                addr = (byte)(index + 18);
            }
            else if (index < 26)
            {
                addr = (byte)(index - 13 + 33);
            }
            return addr;
        }

        //перегоняет из порядкового номера добавленного устройства (табличного) в его реальный адрес
        public static byte LIndexToAddr(int index, byte devType)
        {
            // Inverse of AddrToLIndex: index 2 gives 20 for type 1 and 35 for type 2; other types
            // give 0, which AddrToDevType maps to no type.
            byte addr = 0;
            if (devType == 1)
            {
                addr = (byte)(index + 18);
            }
            else if (devType == 2)
            {
                addr = (byte)(index + 33);
            }
            return addr;
        }

        //меняет в виде byte тип устройства 
        public static t_cbnt_ntwrk_dev_type Byte2Type(byte b)
        {
            // 1 and 2 are single types, 3..5 are RXTX and 6..18 COMMON whatever the subtype, 19 is
            // CCM, and everything else is NO_TYPE.
            if (b == 1) return t_cbnt_ntwrk_dev_type.ERM;
            if (b == 2) return t_cbnt_ntwrk_dev_type.MM;
            if ((b >= 3) && (b <= 5)) return t_cbnt_ntwrk_dev_type.RXTX;
            if ((b >= 6) && (b <= 18)) return t_cbnt_ntwrk_dev_type.COMMON;
            if (b == 19) return t_cbnt_ntwrk_dev_type.CCM;
            return t_cbnt_ntwrk_dev_type.NO_TYPE;
        }

        //меняет в виде byte тип подтипа
        public static t_cbnt_ntwrk_dev_subtype Byte2Sub(byte b)
        {
            // Only codes that TypeSub2Byte gives to a specific subtype are listed; group codes 3
            // and 6, codes 10..15 and all others give DEV_SUBTYPE_NONE. Example: 16 gives
            // DEV_SUBTYPE_FPA, and Byte2Type(16) gives COMMON.
            switch (b)
            {
                case 4:
                    return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL;
                case 5:
                    return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL;
                case 7:
                    return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT;
                case 8:
                    return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT;
                case 9:
                    return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA;
                case 16:
                    return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA;
                case 17:
                    return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY;
                case 18:
                    return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER;
                default:
                    return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE;
            }
        }

        //найти byte для "типа устройства"
        public static byte TypeSub2Byte(t_cbnt_ntwrk_dev_type type, t_cbnt_ntwrk_dev_subtype sub)
        {
            // b starts at 0, so a pair without a case, such as RXTX with DEV_SUBTYPE_INPUT, yields
            // 0 just like NO_TYPE.
            byte b = 0;
            switch (type)
            {
                case t_cbnt_ntwrk_dev_type.NO_TYPE:
                    b = 0;
                    break;
                case t_cbnt_ntwrk_dev_type.ERM:
                    b = 1;
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    b = 2;
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    // The RXTX code depends on the subtype: none 3, HF channel 4, digital channel
                    // 5.
                    switch (sub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                            b = 3;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                            b = 4;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            b = 5;
                            break;
                        default:
                            break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    // COMMON codes jump from 9 to 16: none 6, input 7, output 8, LPA 9, FPA 16,
                    // power supply 17, other 18. Codes 10..15 are never produced, so
                    // Byte2Type/Byte2Sub read them as COMMON without subtype, which maps back to
                    // 6.
                    switch (sub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                            b = 6;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                            b = 7;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                            b = 8;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                            b = 9;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                            b = 16;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                            b = 17;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                            b = 18;
                            break;
                        default:
                            break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.CCM:
                    b = 19;
                    break;
                default:
                    break;
            }
            return b;
        }

        //возвращает понятную строку для byte - "типа устройства"
        public static string Byte2String(byte bytetype)
        {
            // Type and subtype are both read from the same byte: 9 gives COMMON with
            // DEV_SUBTYPE_LPA and so "ЛУМ", while 0 gives NO_TYPE and an empty label.
            t_cbnt_ntwrk_dev_type type = Byte2Type(bytetype);
            t_cbnt_ntwrk_dev_subtype sub = Byte2Sub(bytetype);
            string s = TypeSub2String(type, sub);
            return s;
        }

        //возвращает понятную строку для адреса устройства
        public static string Addr2TypeString(byte addr)
        {
            t_cbnt_ntwrk_dev_type type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            t_cbnt_ntwrk_dev_subtype sub = Device_t.GetDeviceSubTypeFromDevAdd(addr);
            string s = TypeSub2String(type, sub);
            return s;
        }

        //возвращает понятную строку для "типа устройства"
        public static string TypeSub2String(t_cbnt_ntwrk_dev_type type, t_cbnt_ntwrk_dev_subtype sub)
        {
            // s keeps its empty start value for NO_TYPE and for an RXTX or COMMON subtype without
            // a case, e.g. RXTX with DEV_SUBTYPE_LPA.
            string s = "";
            switch (type)
            {
                case t_cbnt_ntwrk_dev_type.CCM:
                    s = "ЦKK";
                    break;
                case t_cbnt_ntwrk_dev_type.ERM:
                    s = "МИР";
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    s = "МУ";
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    switch (sub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                            s = "СФС";
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            s = "ЦКС";
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                            s = "ПРМ/ПРД";
                            break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    switch (sub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                            s = "Общие";
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                            s = "ВХ";
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                            s = "ВЫХ";
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                            s = "ЛУМ";
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                            s = "ФПА";
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                            s = "БП";
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                            s = "ИНОГО ТИПА";
                            break;
                    }
                    break;
            }
            return s;
        }
        #endregion
    }
}
