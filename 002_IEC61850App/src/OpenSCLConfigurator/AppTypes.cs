using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace OpenSCLConfigurator
{
    /// <summary>
    /// Тип сборки конфигуратора: выпуск или наладка
    /// </summary>
    public enum IEDConfigurator_app_types
    {
        APP_TYPE_RELEASE,
        APP_TYPE_DEBUG
    }

    public delegate void OnTransportLogUpdateDelegate(List<string> log_strings);
    public delegate void OnClientLogUpdateDelegate(List<string> log_strings);
    public delegate void OnTransportLogMessagesUpdateDelegate(List<CommClassLib.Utils.LogMessage> log_strings);
    public delegate void OnClientLogMessagesUpdateDelegate(List<CommClassLib.Utils.LogMessage> log_strings);

    /// <summary>
    /// Номера битов status_flag в DevState_Device_Info_t
    /// </summary>
    public enum Controller61850_block_types
    {
        SLAVE_DEV_TYPE_N = 1,       // есть дополнительный блок (Slave)
        WAIT_TO_UPDATE = 2,         // блок ожидает обновления ВПО
        ACCESS_POINT_TYPE_N = 3     // ЦКК2.х (иначе ЦКК1.х)
    }

    /// <summary>
    /// Тип последнего запроса времени (ReqType): у моста или у устройства через мост
    /// </summary>
    public static class t_ph_iec_101_symbols
    {
        public const int REQ = 1;
        public const int REQ_CTRL = 2;
    }

    /// <summary>
    /// Открытый SCL-файл и его имя (Tag узла дерева)
    /// </summary>
    public struct tSCLObjectRef
    {
        public OpenSCL.Object _obj;
        public string _ref;
    }

    /// <summary>
    /// Сортировка строк ListView по колонке
    /// </summary>
    public class ListViewComparer : IComparer
    {
        private int ColumnNumber;
        private SortOrder SortOrder;

        public ListViewComparer(int column_number, SortOrder sort_order)
        {
            ColumnNumber = column_number;
            SortOrder = sort_order;
        }

        public int Compare(object x, object y)
        {
            ListViewItem item_x = x as ListViewItem;
            ListViewItem item_y = y as ListViewItem;
            string string_x = item_x.SubItems.Count > ColumnNumber ? item_x.SubItems[ColumnNumber].Text : "";
            string string_y = item_y.SubItems.Count > ColumnNumber ? item_y.SubItems[ColumnNumber].Text : "";
            object tag_x = item_x.SubItems.Count > ColumnNumber ? item_x.SubItems[ColumnNumber].Tag : null;
            object tag_y = item_y.SubItems.Count > ColumnNumber ? item_y.SubItems[ColumnNumber].Tag : null;

            int result;
            if (tag_x is DateTime && tag_y is DateTime)
                result = DateTime.Compare((DateTime)tag_x, (DateTime)tag_y);
            else if (double.TryParse(string_x, out double double_x) && double.TryParse(string_y, out double double_y))
                result = double_x.CompareTo(double_y);
            else
                result = String.Compare(string_x, string_y);

            return SortOrder == SortOrder.Ascending ? result : -result;
        }
    }
}
