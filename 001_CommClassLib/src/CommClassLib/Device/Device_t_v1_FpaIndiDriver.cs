using System;
using System.Runtime.InteropServices;
using CommClassLib.Device;
using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        #region ФПА. Панель. Состояния. Индикация
        /// <summary>
        /// Описание состояний устройства
        /// </summary>
        public enum FpaIndiDriverStates_Desc
        {
            /// <summary>
            /// Поступившие с интерфейсного устройства (или неисправных
            /// каналов прямой полосы передачи) коды команд реализации ПА,
            /// предназначенных для передачи из устройства в прямую полосу
            /// </summary>
            tx_cmds,

            /// <summary>
            /// Поступившие с интерфейсного устройства (или неисправных
            /// каналов обратной полосы передачи) коды команд реализации ПА,
            /// предназначенных для передачи из устройства в обратную полосу
            /// </summary>
            rx_cmds,

            /// <summary>
            /// Принятые из прямой полосы устройством или полученные
            /// неисправными каналами коды команд реализации ПА, которые могут
            /// быть переданы идентично по каналам обратной полосы передачи
            /// и интерфейсному устройству
            /// </summary>
            disp_tx_cmds,

            /// <summary>
            /// Принятые из обратной полосы устройством или полученные
            /// неисправными каналами коды команд реализации ПА, которые могут
            /// быть переданы идентично по каналам прямой полосы передачи и
            /// интерфейсному устройству
            /// </summary>
            disp_rx_cmds,

            /// <summary>
            /// No explicit values: the four command sets take 0 to 3, so tx_cf1 is 4, tx_cf2 5,
            /// rx_cf1 6, rx_cf2 7.
            /// </summary>
            tx_cf1,
            tx_cf2,
            rx_cf1,
            rx_cf2,

            /// <summary>
            /// device_state is 8 and com_keys is 9; reordering any member above shifts these ids.
            /// </summary>
            device_state,
            com_keys
        };

        /// <summary>
        /// Флаги состояния индикации
        /// </summary>
        public enum FpaIndiState
        {
            /// <summary>
            /// Each member is a distinct power of two, so states combine with bitwise OR; Empty = 0
            /// means no bit set. The enum has no [Flags] attribute, so ToString of a combined value
            /// prints its number.
            /// </summary>
            Empty = 0,
            FaultChannel = 1,
            FaultUpask = 2,
            Warning = 4,
            Working = 8,
            TestGoose = 16,
            ControlLocal = 32,
            ControlRemote = 64,
            /// <summary>
            /// The highest bit, 128; all eight states fit in one byte, giving combined values from
            /// 0 to 255.
            /// </summary>
            Output = 128,
        }
        #endregion

        #region ФПА. Панель. Настойки. Индикация
        /// <summary>
        /// Pack = 1 with one byte field: the struct marshals to exactly 1 byte.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FpaIndiPartSettingsV1
        {
            [attrFieldObj(enum_fpa_identity.CMDS_CS_INDI_ROUTE)]
            public byte cmds_cs_indi_route;
        }
        #endregion
    }
}
