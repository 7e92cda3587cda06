/*
 * Declares the state identifiers for input voltage control, with explicit gaps between groups, and
 * a struct that pairs one identifier with an int index.
 */
using CommClassLib.Device;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        #region Состояния входов. Состояния
        /// <summary>
        /// Перечисление ids в текущей пользовательской структуре.
        /// </summary>
        public enum InputVolCntrlStates_Desc
        {
            ////////////////////////////////////////////////////////////////
            INPUT_FLAGS0,
            INPUT_VOLTAGE0 = 40,

            /// <summary>
            /// The explicit 100 sets the numbering that follows: INPUT_VOL_ERR_BIN_INDI is 101 and
            /// VOL_SOURCE_FLAGS is 102.
            /// </summary>
            SOURCE_VOLTAGE = 100,
            INPUT_VOL_ERR_BIN_INDI,
            VOL_SOURCE_FLAGS,
        }

        public struct InputVolCntrlStates_Desc_struct
        {
            public InputVolCntrlStates_Desc desc;
            public int index;
        }
        #endregion
    }
}
