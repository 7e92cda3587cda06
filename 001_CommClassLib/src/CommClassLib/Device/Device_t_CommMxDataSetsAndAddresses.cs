/*
 * Builds and checks the executive-scheme structure and the default IEC 61850 data sets, and maps
 * device addresses to types and settings slots. Comm_MX_PA_Calc and GetRandomPACommMX_v2 pack
 * group headers and key bytes into a 66-byte sw_str list ended by 0xFF. They then stamp a CRC16
 * over the marshalled struct minus its last two bytes, the same span Comm_MX_PA_CRC_Check
 * verifies. The data-set helpers read and write Settings_61850.server61850_ds. The address-range
 * methods share bounds with IsValidDevAddr, which GetSerializableObject uses to turn an address
 * into an index into the per-type settings arrays.
 */
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.Device
{
    /// <summary>
    /// Класс денных устройства (данные ERM, MM и т.д.)
    /// </summary>
    public partial class Device_t
    {
        #region Устройство(ERM)

        /// <summary>
        /// рассчитать массив для исполнительной схемы v2
        /// </summary>
        /// <returns></returns>
        public static t_erm_pa_comm_mx_v2_struct Comm_MX_PA_Calc(t_key_group_logic_type[] sw_group_logic, byte[][] sw_group)
        {
            // If the input check below fails, this value is returned as constructed: sw_str is
            // never allocated and crc is never computed.
            t_erm_pa_comm_mx_v2_struct result = new t_erm_pa_comm_mx_v2_struct();

            // Both arrays must be present and the same length, because group i's logic type is
            // paired with group i's key list.
            if (sw_group_logic != null && sw_group != null && sw_group.Length == sw_group_logic.Length)
            {
                int id_cnt = 0;

                int not_empty_gr_count = 0;

                //находим количество не пустых групп
                for (int i = 0; i < sw_group_logic.Length; i++)
                {
                    // Records the last non-null index plus one, so trailing null groups are
                    // dropped but null groups in the middle are kept. Example: groups [a, null, b,
                    // null] give 3.
                    if (sw_group[i] != null) not_empty_gr_count = i + 1;
                }

                // The buffer has a fixed size of 66 bytes and is filled from the start. Each group
                // entry is one header byte followed by its key bytes, and one more byte holds the
                // 0xFF end marker.
                result.sw_str = new byte[66];

                for (int i = 0; i < not_empty_gr_count; i++)
                {
                    if (sw_group[i] != null && sw_group[i].Length > 0)
                    {
                        byte key_count = 0;
                        // The key count is the group length truncated to a byte.
                        // CommMX_PA_GROUP_LOGIC_TYPE_SET then merges the group's logic type into a
                        // copy of it to form the header byte.
                        key_count = (byte)(sw_group[i].Length & 0xFF);

                        byte tmp_key_count = key_count;

                        CommMX_PA_GROUP_LOGIC_TYPE_SET(ref tmp_key_count, sw_group_logic[i]);

                        // Writes the header, then the keys. Example: a group {3, 5} with L_TYPE_OR
                        // writes the header for count 2 with OR merged in, then 3, then 5.
                        result.sw_str[id_cnt++] = tmp_key_count;

                        for (int j = 0; j < sw_group[i].Length; j++)
                        {
                            result.sw_str[id_cnt++] = sw_group[i][j];
                        }
                    }

                    else
                    {
                        // A null or empty group inside the used range still takes one header byte,
                        // with count 0 and L_TYPE_NONE, so the groups after it keep their order in
                        // the list.
                        byte key_count = 0;

                        byte tmp_key_count = key_count;

                        CommMX_PA_GROUP_LOGIC_TYPE_SET(ref tmp_key_count, t_key_group_logic_type.L_TYPE_NONE);

                        result.sw_str[id_cnt++] = tmp_key_count;
                    }

                }

                //конец списка
                result.sw_str[id_cnt] = 0xFF;

                // When Comm_MX_PA_IsEmpty reports the scheme as empty, the first byte becomes the
                // end marker, so readers see a list that ends at once.
                if (Comm_MX_PA_IsEmpty(result))
                {
                    result.sw_str[0] = 0xFF;
                }

                //рассчитываем контрольную сумму для понятия изменилась ли схема
                byte[] ptr_tmp_key_str = CommonUtils.MarshallStructToArray(result);

                // The last two bytes of the marshalled struct are removed before hashing, so the
                // CRC covers exactly the span that Comm_MX_PA_CRC_Check hashes (length minus 2).
                Array.Resize(ref ptr_tmp_key_str, ptr_tmp_key_str.Length - 2);

                result.crc = (ushort)CrcTool.CRC16ArrTable(ptr_tmp_key_str, ptr_tmp_key_str.Length);
            }
            
            return result;
        }

        /// <summary>
        /// Проверка контрольных сумм структур исполнительной схемы
        /// </summary>
        /// <param name="_dev_mx"></param>
        /// <returns></returns>
        public static bool Comm_MX_PA_CRC_Check(t_erm_pa_comm_mx_v2_struct[] _dev_mx)
        {
            // An empty array returns true. The loop stops at the first scheme whose stored crc
            // differs from the recomputed one.
            bool result = true;

            for (int i = 0; i < _dev_mx.Length; i++)
            {
                byte[] ptr_tmp_key_str = CommonUtils.MarshallStructToArray(_dev_mx[i]);

                // Hashes all but the last two bytes of the marshalled struct, matching the span
                // used when the crc was stamped in Comm_MX_PA_Calc and GetRandomPACommMX_v2.
                int CalcCRC = CrcTool.CRC16ArrTable(ptr_tmp_key_str, ptr_tmp_key_str.Length - 2);

                if (CalcCRC != _dev_mx[i].crc)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Fills entries 0 to 7 of current_dev_pa_comm_mx with random schemes. A single Random
        /// instance is shared so the eight draws continue one sequence instead of being built from
        /// separately created generators.
        /// </summary>
        public void SetRandomCommMXv2()
        {
            Random rnd = new Random();
            for (int dev_num = 0; dev_num < 8; dev_num++)
            {
                current_dev_pa_comm_mx[dev_num] = GetRandomPACommMX_v2(rnd);
            }
        }

        /// <summary>
        /// Рассчитываем структуру исполнительной схемы для блока передатчика
        /// работает неэффективно! при одинаковом запросе генерирует разное
        /// </summary>
        /// <returns></returns>
        private t_erm_pa_comm_mx_v2_struct GetRandomPACommMX_v2(Random r)
        {
            // sw_str is allocated at the same fixed 66 bytes as in Comm_MX_PA_Calc, and every
            // group is written with L_TYPE_OR.
            t_erm_pa_comm_mx_v2_struct result = new t_erm_pa_comm_mx_v2_struct();
            result.sw_str = new byte[66];

            result.priority = 1;

            // Random.Next has an exclusive upper bound, so _total is between 4 and 39.
            int _total = r.Next(4, 40); // определить количество пар ВЧ вилок для работы в случайном режиме
            // создать случайный список ключей для включения в выбранную ВЧ вилку

            List<byte> used_pa = new List<byte>();

            byte tmp_pa = 0x00;

            // used_pa becomes 0, 1, …, _total-1. Groups take consecutive runs of these values in
            // order.
            while (used_pa.Count < _total) { used_pa.Add(tmp_pa++); }

            int wrk_indx = 0;

            int ki_count = 0;

            int first_key = r.Next(0, _total);

            // Each pass writes one header and takes tmp_key_add keys starting at position
            // ki_count. A draw of 0 writes a header with count 0 and leaves ki_count unchanged.
            // Example with _total = 5: the first draw of 2 writes the header, 0 and 1. The next
            // draw of 2 writes 2 and 3, ki_count reaches 4 and the loop ends, so value 4 is not
            // placed.
            while (ki_count < _total - 1)
            {
                byte tmp_key_add;

                if (ki_count == 0)
                {
                    //первая группа предназначается для включения всех бгч напрямую, для включения всех бгч без резерва сделать комплекс без резерва
                    tmp_key_add = (byte)r.Next(0, _total - 1);
                }
                else
                {
                    // For later groups the draw is at most _total-ki_count-1, so ki_count can
                    // reach _total-1 but never exceed it.
                    tmp_key_add = (byte)r.Next(0, _total - ki_count);
                }

                byte tmp_key_count = tmp_key_add;

                CommMX_PA_GROUP_LOGIC_TYPE_SET(ref tmp_key_count, t_key_group_logic_type.L_TYPE_OR);

                result.sw_str[wrk_indx++] = tmp_key_count;

                if (tmp_key_add > 0)
                {
                    for (int i = 0; i < tmp_key_add; i++)
                    {
                        result.sw_str[wrk_indx++] = used_pa[ki_count + i];
                    }
                    ki_count += tmp_key_add;
                }
            }

            //конец списка
            result.sw_str[wrk_indx++] = 0xFF;

            //рассчитываем контрольную сумму для понятия изменилась ли схема
            byte[] ptr_tmp_key_str = CommonUtils.MarshallStructToArray(result);

            // Drops the trailing two bytes so the CRC span matches Comm_MX_PA_CRC_Check.
            Array.Resize(ref ptr_tmp_key_str, ptr_tmp_key_str.Length - 2);

            result.crc = (ushort)CrcTool.CRC16ArrTable(ptr_tmp_key_str, ptr_tmp_key_str.Length);

            return result;
        }


        /// <summary>
        /// Array.Clone gives each device a new outer array in devices_comm_mx_for_compare.
        /// Replacing an element in devices_comm_mx afterwards therefore does not change the
        /// snapshot; the copy is shallow, not deep.
        /// </summary>
        public void SetCommMxForCompareEqualCurrent()
        {
            for (int dev_num = 0; dev_num < devices_comm_mx.Length; dev_num++)
            {
                devices_comm_mx_for_compare[dev_num] = (t_erm_pa_comm_mx_v2_struct[])devices_comm_mx[dev_num].Clone();
            }
        }


        #endregion



        #region методы доступа к данным



        /// <summary>
        /// Получить структуру исполнительной схемы указанного блока передатчика
        /// </summary>
        /// <param name="pa"></param>
        /// <returns></returns>
        public t_erm_pa_comm_mx_v2_struct ObtainCommMxByIndexByPa(byte index, byte pa)
        {
            // index selects the device and pa selects the scheme within that device. Neither is
            // range-checked here.
            return devices_comm_mx[index][pa];
        }

        public t_mx_reaction_struct ObtainMxReactionByIndex(byte index)
        {
            return erm_mx_reaction[index];
        }


        #endregion

        #region Methods

        /// <summary>
        /// Each read creates a new BindingSource bound to the ds_list array that is current at that
        /// moment.
        /// </summary>
        public BindingSource DataSetCollection
        {
            get
            {
                BindingSource bind_ds_collection = new BindingSource();

                bind_ds_collection.DataSource = Settings_61850.server61850_ds.ds_list;

                return bind_ds_collection;
            }
        }


        /// <summary>
        /// Writes quantity consecutive entries starting at element 0, with indexes start_indx and
        /// up. The writes land in the element_list array that the caller's entry refers to.
        /// Example: (group 3, 32, 32) gives elements 0–31 group 3 with indexes 32–63.
        /// </summary>
        private static void SetSerriesOneDefSettings(t_one_DS_settings _ds_settings, byte group, byte quantity, byte start_indx)
        {
            for (int i = 0; i < quantity; i++)
            {
                _ds_settings.element_list[i].elmt_group = group;
                _ds_settings.element_list[i].elmt_index = (byte)(i + start_indx);
            }
        }

        public static t_server61850_DS_settings CreateDefDataSets()
        {
            t_server61850_DS_settings result = new t_server61850_DS_settings();
            result.ds_list = CreateDefDataSetsList();
            return result;
        }

        public static t_one_DS_settings[] CorrectDefaultDSList(t_one_DS_settings[] ds_list, byte input_count, byte output_count)
        {
            return ds_list;
        }

        /// <summary>
        /// Создание списка датасетов
        /// </summary>
        /// <returns></returns>
        public static t_one_DS_settings[] CreateDefDataSetsList()
        {
            // The array length is EVENT_PA_ON and each element_list has
            // EVENT_LOST_RECEPTION_ON_CBNT_NTWRK entries. Entries left unset keep ld_num 0, which
            // the listing and OUTPUTS-grouping methods skip.
            t_one_DS_settings[] result = new t_one_DS_settings[CommClassLib.Device.Device_t.EVENT_PA_ON];

            for (int i = 0; i < result.Length; i++)
            {
                result[i].element_list = new t_DS_element_settings[CommClassLib.Device.Device_t.EVENT_LOST_RECEPTION_ON_CBNT_NTWRK];
                result[i].name = new byte[32];
            }

            //DataSetSignal
            result[0].name = Encoding.ASCII.GetBytes("DataSetSignal");
            result[0].ld_num = 1;
            // Group 1, 17 elements with indexes 0–16. Because the name is replaced by the bytes of
            // the string, it is shorter than the 32-byte buffer allocated above.
            SetSerriesOneDefSettings(result[0], 1, 17, 0);

            //DataSetSAC
            result[1].name = Encoding.ASCII.GetBytes("DataSetSAC");
            result[1].ld_num = 1;
            SetSerriesOneDefSettings(result[1], 2, 2, 0);

            //DataSetCmdRx_1_32
            result[2].name = Encoding.ASCII.GetBytes("DataSetCmdRx_1_32");
            result[2].ld_num = 1;
            // This pair of data sets splits group 3 into two halves of 32 by start index: 0–31
            // here and 32–63 in the next one. The Tx and OUTPUTS pairs below follow the same
            // pattern.
            SetSerriesOneDefSettings(result[2], 3, 32, 0);

            //DataSetCmdRx_33_64
            result[3].name = Encoding.ASCII.GetBytes("DataSetCmdRx_33_64");
            result[3].ld_num = 1;
            SetSerriesOneDefSettings(result[3], 3, 32, 32);

            //DataSetCmdTx_1_32
            result[4].name = Encoding.ASCII.GetBytes("DataSetCmdTx_1_32");
            result[4].ld_num = 1;
            SetSerriesOneDefSettings(result[4], 4, 32, 0);

            //DataSetCmdTx_33_64
            result[5].name = Encoding.ASCII.GetBytes("DataSetCmdTx_33_64");
            result[5].ld_num = 1;
            SetSerriesOneDefSettings(result[5], 4, 32, 32);

            //DataSetOUTPUTS_1_32
            result[6].name = Encoding.ASCII.GetBytes("DataSetOUTPUTS_1_32");
            result[6].ld_num = 2;
            SetSerriesOneDefSettings(result[6], 5, 32, 0);

            //DataSetOUTPUTS_33_64
            result[7].name = Encoding.ASCII.GetBytes("DataSetOUTPUTS_33_64");
            result[7].ld_num = 2;
            SetSerriesOneDefSettings(result[7], 5, 32, 32);

            //DataSetOUTPUTS_attr_1_32
            result[8].name = Encoding.ASCII.GetBytes("DataSetOUTPUTS_attr_1_32");
            result[8].ld_num = 2;
            // Each output i takes three consecutive elements with indexes 64+i, 128+i and 192+i in
            // group 5, which uses 96 entries. Example: i = 2 fills elements 6, 7 and 8 with 66,
            // 130 and 194.
            for (int i = 0; i < 32; i++)
            {
                result[8].element_list[3 * i].elmt_group = 5;
                result[8].element_list[3 * i].elmt_index = (byte)(64 + i);
                result[8].element_list[3 * i + 1].elmt_group = 5;
                result[8].element_list[3 * i + 1].elmt_index = (byte)(128 + i);
                result[8].element_list[3 * i + 2].elmt_group = 5;
                result[8].element_list[3 * i + 2].elmt_index = (byte)(192 + i);
            }

            //DataSetOUTPUTS_attr_33_64
            result[9].name = Encoding.ASCII.GetBytes("DataSetOUTPUTS_attr_33_64");
            result[9].ld_num = 2;
            // Same layout shifted by 32. For i = 0 the indexes are 96, 160 and 224; for i = 31 the
            // last one is 192+31+32 = 255, which still fits in a byte.
            for (int i = 0; i < 32; i++)
            {
                result[9].element_list[3 * i].elmt_group = 5;
                result[9].element_list[3 * i].elmt_index = (byte)(64 + i + 32);
                result[9].element_list[3 * i + 1].elmt_group = 5;
                result[9].element_list[3 * i + 1].elmt_index = (byte)(128 + i + 32);
                result[9].element_list[3 * i + 2].elmt_group = 5;
                result[9].element_list[3 * i + 2].elmt_index = (byte)(192 + i + 32);
            }

            //DataSetSARx_1_32
            result[EVENT_DEV_OUT_OF_ORDER_OFF].name = Encoding.ASCII.GetBytes("DataSetSARx_1_32");
            // These entries are positioned by the EVENT_* constants used as array indexes rather
            // than by literal numbers.
            result[EVENT_DEV_OUT_OF_ORDER_OFF].ld_num = 2;
            SetSerriesOneDefSettings(result[EVENT_DEV_OUT_OF_ORDER_OFF], 6, 32, 0);

            //DataSetSARx_33_64
            result[EVENT_DEV_WORK_PAUSE_IS_NOT_ALLOWED].name = Encoding.ASCII.GetBytes("DataSetSARx_33_64");
            result[EVENT_DEV_WORK_PAUSE_IS_NOT_ALLOWED].ld_num = 2;
            SetSerriesOneDefSettings(result[EVENT_DEV_WORK_PAUSE_IS_NOT_ALLOWED], 6, 32, 32);

            //DataSetINPUTS_1_32
            result[EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK].name = Encoding.ASCII.GetBytes("DataSetINPUTS_1_32");
            result[EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK].ld_num = 3;
            SetSerriesOneDefSettings(result[EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK], 7, 32, 0);

            //DataSetINPUTS_33_64
            result[EVENT_DEV_WAS_REPLACED].name = Encoding.ASCII.GetBytes("DataSetINPUTS_33_64");
            result[EVENT_DEV_WAS_REPLACED].ld_num = 3;
            SetSerriesOneDefSettings(result[EVENT_DEV_WAS_REPLACED], 7, 32, 32);

            return result;
        }

        public List<string> GetDeviceDataSet_asList(bool forGoose)
        {
            List<string> result = new List<string>();
            // If no data-set settings are loaded, the defaults are created and stored first, so
            // later calls see the same object.
            if (Settings_61850.server61850_ds == null) Settings_61850.server61850_ds = new Controller_61850_DataSets_Settings(CreateDefDataSets());
            foreach (t_one_DS_settings _ds in Settings_61850.server61850_ds.ds_list)
            {
                // Only entries with ld_num above 0 are listed. Trailing NULs from the 32-byte name
                // buffers are stripped so names compare as plain strings.
                if (_ds.ld_num > 0) result.Add(Encoding.ASCII.GetString(_ds.name).TrimEnd('\0'));
            }
            return result;
        }

        public List<byte>[] GetArray_DataSetsWithOUTPUTS()
        {
            // There are 64 buckets, one per output number. Each bucket collects the data sets that
            // reference that output.
            List<byte>[] OUTPUTS_group = new List<byte>[64];

            //elmt_group равно 5 означает, что эл.параметр лежит в простратсве OUTPUTSGGIO
            for (int i = 0; i < OUTPUTS_group.Length; i++) OUTPUTS_group[i] = new List<byte>();
            // result[k] will list the other data sets that share at least one output with data set
            // k. Its length equals ds_list, so indexes match data-set numbers.
            List<byte>[] result = new List<byte>[Settings_61850.server61850_ds.ds_list.Length];
            for (int i = 0; i < result.Length; i++) result[i] = new List<byte>();

            //группа датасетов, которые работают с одним и тем же OUTPUT
            for (byte ds_cnt = 0; ds_cnt < Settings_61850.server61850_ds.ds_list.Length; ds_cnt++)
                if (Settings_61850.server61850_ds.ds_list[ds_cnt].ld_num > 0)
                    for (int i = 0; i < EVENT_LOST_RECEPTION_ON_CBNT_NTWRK; i++)
                    {
                        byte tmp_elmt_group = Settings_61850.server61850_ds.ds_list[ds_cnt].element_list[i].elmt_group;
                        byte tmp_elmt_index = Settings_61850.server61850_ds.ds_list[ds_cnt].element_list[i].elmt_index;
                        if (tmp_elmt_group == 5)
                        {
                            // index % 64 folds the attribute indexes 64+i, 128+i and 192+i back
                            // onto output i, and Contains stops a data set being added twice.
                            // Example: index 130 in data set 8 lands in bucket 2.
                            if (OUTPUTS_group[tmp_elmt_index % 64] == null || !OUTPUTS_group[tmp_elmt_index % 64].Contains(ds_cnt))
                                OUTPUTS_group[tmp_elmt_index % 64].Add(ds_cnt);
                        }
                    }

            // Every pair of different data sets in a bucket is linked in both directions, each
            // link added once. Example: bucket 0 holding {6, 8} adds 8 to result[6] and 6 to
            // result[8].
            for (int i = 0; i < 64; i++)
                foreach (byte d1 in OUTPUTS_group[i])
                    foreach (byte d2 in OUTPUTS_group[i])
                        if (d1 != d2)
                        {
                            if (result[d1] == null || !result[d1].Contains(d2))
                                result[d1].Add(d2);
                        }

            return result;
        }

        public byte GetDataSetIndex_byName(string name)
        {
            // A name that is not found also returns 0, which gives the same result as a match at
            // index 0.
            byte result = 0;

            for (byte ds_num = 0; ds_num < Settings_61850.server61850_ds.ds_list.Length; ds_num++)
                if (Encoding.ASCII.GetString(Settings_61850.server61850_ds.ds_list[ds_num].name).TrimEnd('\0') == name)
                {
                    result = ds_num;
                    break;
                }

            return result;
        }
        /// <summary>
        /// The high nibble holds the type. Example: 0x25 gives 2.
        /// </summary>
        public static byte CBNT_NTWRK_DEV_TYPE_GET(byte _nbr) { return (byte)((_nbr & 0xF0) >> 4); }   // получить тип из номера устройства 

        public ushort GetDevState(byte dev_addr)
        {
            ushort result = 0x00;
            // An address missing from BlocksDevStatesDict yields state 0.
            if (BlocksDevStatesDict.ContainsKey(dev_addr))
            {
                result = BlocksDevStatesDict[dev_addr];
            }
            return result;
        }

        /// <summary>
        /// ORs the type into the high nibble without clearing bits already there, so _nbr's high
        /// nibble should be zero first. Example: 0x05 with type 2 gives 0x25.
        /// </summary>
        public static void CBNT_NTWRK_DEV_TYPE_SET(ref byte _nbr, byte DevType) { _nbr = (byte)(_nbr | (byte)(DevType << 4)); }  // установить тип в номере устройства

        /// <summary>
        /// The low nibble holds the address. Example: 0x25 gives 5.
        /// </summary>
        public static byte CBNT_NTWRK_DEV_ADD_GET(byte _nbr) { return (byte)(_nbr & 0x0F); }                      // Получить адрес из номера устройства




        /// <summary>
        /// Вычисление времени и даты из структуры CP56Time2a
        /// </summary>
        /// 
        public void UpdateDevTimeFromBCDStruct()
        {
            // mSec is split into a seconds part (the quotient by 1000, passed through BCDtoByte)
            // and a milliseconds part (the remainder, used without conversion). The year is
            // decoded and offset by 2000.
            ushort tmp_ms = (ushort)CommonUtils.BCDtoByte((byte)(dev_time_BCD.mSec / 1000));
            int _ms = (int)dev_time_BCD.mSec % 1000;
            // If any decoded field is out of range, the DateTime constructor throws; the exception
            // is swallowed and dev_time keeps its previous value.
            try
            {
                dev_time = new DateTime(
                    CommonUtils.BCDtoByte(dev_time_BCD.Year) + 2000,
                    CommonUtils.BCDtoByte(dev_time_BCD.Month), 
                    CommonUtils.BCDtoByte(dev_time_BCD.Day), 
                    CommonUtils.BCDtoByte(dev_time_BCD.Hour), 
                    CommonUtils.BCDtoByte(dev_time_BCD.Min), 
                    tmp_ms,
                    _ms);   
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Compares the second session against the first, so sorting with this puts the newest
        /// begin time first. If either timestamp fails to parse, the pair is reported as equal.
        /// </summary>
        public static int CompareSessionInfoByBeginTime(t_cbnt_session_info_struct _struct1, t_cbnt_session_info_struct _struct2)
        {
            DateTime timestamp1 = new DateTime();
            DateTime timestamp2 = new DateTime();

            if (CommonUtils.TryParseTimeFromCP56(_struct1.BeginTimeStamp, ref timestamp1) &&
                CommonUtils.TryParseTimeFromCP56(_struct2.BeginTimeStamp, ref timestamp2))
                return timestamp2.CompareTo(timestamp1);
            else
                return 0;
        }

        /// <summary>
        /// Reads the first _count ERM units from the spec, where _count is the value
        /// GetCurrentNobodyDevAdd returns. Units without an id are skipped.
        /// </summary>
        private DevID[] GetDeviceUIDsERM()
        {
            List<DevID> result = new List<DevID>();
            t_cbnt_ntwrk_unit_spec[] tmp_unit_list = CbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.ERM);
            if (tmp_unit_list != null)
            {
                int _count = CbntNtwrkSpec.GetCurrentNobodyDevAdd(t_cbnt_ntwrk_dev_type.ERM);
                if (_count > 0)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        t_cbnt_ntwrk_unit_spec tmp_unit = tmp_unit_list[i];
                        byte unit_add = tmp_unit.dev_add;
                        if (tmp_unit.id != null)
                        {
                            result.Add(new DevID(tmp_unit.id, unit_add, t_cbnt_ntwrk_dev_type.ERM));
                        }
                        unit_add++;
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Same walk as the ERM version, over MM units.
        /// </summary>
        private DevID[] GetDeviceUIDsMM()
        {
            List<DevID> result = new List<DevID>();
            t_cbnt_ntwrk_unit_spec[] tmp_unit_list = CbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.MM);
            if (tmp_unit_list != null)
            {
                int _count = CbntNtwrkSpec.GetCurrentNobodyDevAdd(t_cbnt_ntwrk_dev_type.MM);
                if (_count > 0)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        t_cbnt_ntwrk_unit_spec tmp_unit = tmp_unit_list[i];
                        byte unit_add = tmp_unit.dev_add;
                        if (tmp_unit.id != null)
                        {
                            result.Add(new DevID(tmp_unit.id, unit_add, t_cbnt_ntwrk_dev_type.MM));
                        }
                        unit_add++;
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Получить стартовый адрес списка блоков определенного типа
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        public byte GetStartAddrForDevtype(t_cbnt_ntwrk_dev_type _type)
        {
            // Start addresses per type. Each matches the lower bound checked in IsValidDevAddr and
            // the base subtracted in GetSerializableObject; unlisted types get 0x0F.
            byte result = 0x0F;
            switch (_type)
            {
                case t_cbnt_ntwrk_dev_type.ERM:
                    result = CommClassLib.Device.Device_t.EVENT_PA_EXT_LOCK_IS_IN_WORK;
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    result = 0x21;
                    break;
                case t_cbnt_ntwrk_dev_type.CCM:
                    result = CommClassLib.Device.Device_t.EVENT_POWER_REDUCTION_OFF;
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    result = CommClassLib.Device.Device_t.EVENT_MM_KEY_FAIL;
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    result = 0x42;
                    break;
                default:
                    result = 0x0F;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Получить конечный адрес списка блоков определенного типа
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        public byte GetEndAddrForDevtype(t_cbnt_ntwrk_dev_type _type)
        {
            // End addresses per type, matching the inclusive upper bounds in IsValidDevAddr;
            // unlisted types get 0x0F.
            byte result = 0x0F;
            switch (_type)
            {
                case t_cbnt_ntwrk_dev_type.ERM:
                    result = 0x1E;
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    result = 0x2D;
                    break;
                case t_cbnt_ntwrk_dev_type.CCM:
                    result = CommClassLib.Device.Device_t.EVENT_COMM_MX_CHANGE_FAIL;
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    result = 0x35;
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    result = CommClassLib.Device.Device_t.EVENT_LPA_INPUT_VOLTAGE_BECAME_HIGH;
                    break;

                default:
                    result = 0x0F;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Получить список типов устройств, занесенных в спецификацию
        /// </summary>
        /// <returns></returns>
        public List<t_cbnt_ntwrk_dev_type> GetDeviceTypesList()
        {
            List<t_cbnt_ntwrk_dev_type> result = new List<t_cbnt_ntwrk_dev_type>();

            // Steps the enum by one from NO_TYPE up to ALL, with ALL excluded, and keeps each type
            // the spec reports.
            for (t_cbnt_ntwrk_dev_type i = t_cbnt_ntwrk_dev_type.NO_TYPE; i < t_cbnt_ntwrk_dev_type.ALL; i++)
            {
                if (CbntNtwrkSpec.ContainsDevType(i))
                {
                    result.Add(i);
                }
            }
            return result;
        }


        /// <summary>
        /// Получить список или одно устройство по его UID
        /// </summary>
        /// <param name="_dev_type"></param>
        /// <returns></returns>
        public DevID[] GetDeviceUIDs(t_cbnt_ntwrk_dev_type _dev_type)
        {
            // NO_TYPE returns null, not an empty array, so callers must check for null.
            if (_dev_type == t_cbnt_ntwrk_dev_type.NO_TYPE) return null;

            // CCM is answered from MstrDevID alone, without reading the spec.
            if (_dev_type == t_cbnt_ntwrk_dev_type.CCM) return new DevID[1] { MstrDevID };

            List<t_cbnt_ntwrk_dev_type> search_types = new List<t_cbnt_ntwrk_dev_type>();
            // ALL collects every type the spec contains and then appends CCM when the spec data is
            // a v1 or v2 spec.
            if (_dev_type == t_cbnt_ntwrk_dev_type.ALL)
            {
                //найти и добавить список устройств
                for (t_cbnt_ntwrk_dev_type i = t_cbnt_ntwrk_dev_type.NO_TYPE; i < t_cbnt_ntwrk_dev_type.ALL; i++)
                {
                    if (CbntNtwrkSpec.ContainsDevType(i))
                    {
                        search_types.Add(i);
                    }
                }
                //найти и добавить МСК
                if (CbntNtwrkSpec.Data is t_cbnt_ntwrk_spec_v1)
                {
                    search_types.Add(t_cbnt_ntwrk_dev_type.CCM);
                }
                else if (CbntNtwrkSpec.Data is t_cbnt_ntwrk_spec_v2)
                {
                    search_types.Add(t_cbnt_ntwrk_dev_type.CCM);
                }
            }
            else
            {
                search_types.Add(_dev_type);
            }

            List<DevID> result = new List<DevID>();
            foreach (t_cbnt_ntwrk_dev_type _type in search_types)
            {
                t_cbnt_ntwrk_unit_spec[] tmp_unit_list = CbntNtwrkSpec.GetSpecUnits(_type);
                if (tmp_unit_list != null)
                {
                    // As in the per-type helpers, only the first _count units of each type are
                    // read, and units with a null id are skipped.
                    int _count = CbntNtwrkSpec.GetCurrentNobodyDevAdd(_type);
                    if (_count > 0)
                    {
                        for (int i = 0; i < _count; i++)
                        {
                            t_cbnt_ntwrk_unit_spec tmp_unit = tmp_unit_list[i];
                            byte unit_add = tmp_unit.dev_add;
                            if (tmp_unit.id != null)
                            {
                                result.Add(new DevID(tmp_unit.id, unit_add, _type));
                            }
                            unit_add++;
                        }
                    }
                }

            }

            return result.ToArray();
        }

        #endregion

        #region получение объекта по типу структуры

        /// <summary>
        /// Returns null when the supported-types dictionary is null or has no entry for _type.
        /// </summary>
        public static Type GetSerializableType(t_DevSerializeTypes _type)
        {
            Type result = null;
            Dictionary<t_DevSerializeTypes, Type> types_dict = GetSupportedSerializableTypesDictionary();
            if (types_dict != null)
            {
                if (types_dict.ContainsKey(_type))
                {
                    result = types_dict[_type];
                }
            }
            return result;
        }

        public string GetSerializableTypeDesc(t_DevSerializeTypes _type)
        {
            // Types not listed in the switch return an empty string.
            string result = string.Empty;

            switch (_type)
            {
                case t_DevSerializeTypes.t_101_SETTINGS:
                    result = ("Настройки IEC101");
                    break;
                case t_DevSerializeTypes.t_CBNT_NTWRK_SPEC:
                    result = ("Спецификация ШС");
                    break;
                case t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_COMM_MX:
                case t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR:
                    result = ("Исполнительная схема");
                    break;
                case t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_ERM_SETTINGS:
                    result = ("Настройки МИР");
                    break;
                case t_DevSerializeTypes.t_EVENTS_ARR:
                    result = ("События");
                    break;
                case t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_MM_SETTINGS:
                    result = ("Настройки МУ");
                    break;
                case t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS:
                    result = ("Настройки ЦКК");
                    break;
                case t_DevSerializeTypes.t_RXTX_HF_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_RXTX_HF_SETTINGS:
                    result = ("Настройки СФС");
                    break;
                case t_DevSerializeTypes.t_RXTX_DGTL_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_RXTX_DGTL_SETTINGS:
                    result = ("Настройки ЦКС");
                    break;
                case t_DevSerializeTypes.t_SESSION_INFO:
                    result = ("Данные о пользователе");
                    break;
                case t_DevSerializeTypes.t_UIDLIST:
                    result = ("Состав UID'ов устройства");
                    break;
            }


            return result;
        }

        /// <summary>
        /// Each range is inclusive and uses the same bounds as GetStartAddrForDevtype and
        /// GetEndAddrForDevtype; any other type returns false.
        /// </summary>
        public bool IsValidDevAddr(byte _addr, t_cbnt_ntwrk_dev_type _type)
        {
            if (_type == t_cbnt_ntwrk_dev_type.ERM)
            {
                if (_addr >= CommClassLib.Device.Device_t.EVENT_PA_EXT_LOCK_IS_IN_WORK &&
                    _addr <= 0x1E)
                {
                    return true;
                }
            }
            if (_type == t_cbnt_ntwrk_dev_type.MM)
            {
                if (_addr >= 0x21 &&
                    _addr <= 0x2D)
                {
                    return true;
                }
            }
            if (_type == t_cbnt_ntwrk_dev_type.CCM)
            {
                if (_addr >= CommClassLib.Device.Device_t.EVENT_POWER_REDUCTION_OFF &&
                    _addr <= CommClassLib.Device.Device_t.EVENT_COMM_MX_CHANGE_FAIL)
                {
                    return true;
                }
            }
            if (_type == t_cbnt_ntwrk_dev_type.RXTX)
            {
                if (_addr >= CommClassLib.Device.Device_t.EVENT_MM_KEY_FAIL &&
                    _addr <= 0x35)
                {
                    return true;
                }
            }
            if (_type == t_cbnt_ntwrk_dev_type.COMMON)
            {
                if (_addr >= 0x42 &&
                    _addr <= CommClassLib.Device.Device_t.EVENT_LPA_INPUT_VOLTAGE_BECAME_HIGH)
                {
                    return true;
                }
            }
            return false;
        }

        public object GetSerializableObject(t_DevSerializeTypes _type, DevID uid)
        {
            object result = null;
            // An address outside its type's range yields null. Inside the range, the range start
            // is subtracted to get an array index. Example: MM address 0x23 reads
            // dev_mm_settings[2].
            if (IsValidDevAddr(uid.DevAddr, uid.DevType))
            {
                switch (_type)
                {
                    case t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE:
                        if (uid.DevType == t_cbnt_ntwrk_dev_type.MM)
                        {
                            result = dev_mm_settings[uid.DevAddr - 0x21];
                        }
                        break;
                    case t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE:
                        if (uid.DevType == t_cbnt_ntwrk_dev_type.ERM)
                        {
                            result = dev_erm_settings[uid.DevAddr - CommClassLib.Device.Device_t.EVENT_PA_EXT_LOCK_IS_IN_WORK];
                        }
                        break;
                    case t_DevSerializeTypes.t_RXTX_HF_SETTINGS_ONE_DEVICE:
                        // RXTX addresses are split by subtype: a high-frequency channel reads
                        // dev_rx_hf_settings, and a digital channel goes through
                        // GetRxDgtlSettingsObj.
                        if (uid.DevType == t_cbnt_ntwrk_dev_type.RXTX &&
                            GetDeviceSubTypeFromDevAdd(uid.DevAddr) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                        {
                            result = dev_rx_hf_settings[uid.DevAddr - CommClassLib.Device.Device_t.EVENT_MM_KEY_FAIL];
                        }
                        break;
                    case t_DevSerializeTypes.t_RXTX_DGTL_SETTINGS_ONE_DEVICE:
                        if (uid.DevType == t_cbnt_ntwrk_dev_type.RXTX &&
                            GetDeviceSubTypeFromDevAdd(uid.DevAddr) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                        {
                            result = GetRxDgtlSettingsObj(uid.DevAddr);
                        }
                        break;
                    case t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS:
                        if (uid.DevType == t_cbnt_ntwrk_dev_type.CCM)
                        {
                            // Returns the whole CCM settings array rather than one element.
                            result = dev_ccm_settings;
                        }
                        break;
                    case t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE:
                        if (uid.DevType == t_cbnt_ntwrk_dev_type.CCM)
                        {
                            result = dev_ccm_settings[uid.DevAddr - CommClassLib.Device.Device_t.EVENT_POWER_REDUCTION_OFF];
                        }
                        break;
                    case t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE:
                        if (uid.DevType == t_cbnt_ntwrk_dev_type.ERM)
                        {
                            result = devices_comm_mx[uid.DevAddr - CommClassLib.Device.Device_t.EVENT_PA_EXT_LOCK_IS_IN_WORK];
                        }
                        break;
                    default:
                        // Other types fall through to the overload that takes no uid, but only
                        // after the address check above has passed.
                        result = GetSerializableObject(_type);
                        break;
                }
            }
            return result;
        }

        #endregion
    }
}
