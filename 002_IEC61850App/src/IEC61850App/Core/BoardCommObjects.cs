using System.Collections.Generic;

namespace IEC61850App.Core
{
    /// <summary>
    /// Общие параметры связи с платой
    /// </summary>
    public static class BoardCommObjects
    {
        /// <summary>
        /// Every member needs an entry in DG, or indexing DG with it throws KeyNotFoundException.
        /// </summary>
        public enum DevParamsGroup
        {
            PACS_port_num
        }

        /// <summary>
        /// Значения параметров по умолчанию
        /// </summary>
        public static Dictionary<DevParamsGroup, int> DG = new Dictionary<DevParamsGroup, int>()
        {
            { DevParamsGroup.PACS_port_num, 7778 }
        };
    }
}
