using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
		#region Короткое замыкание входов. Состояния
        /// <summary>
        /// Перечисление ids в текущей пользовательской структуре.
        /// </summary>
        public enum InputShortCircuitStates_Desc
        {
            ////////////////////////////////////////////////////////////////
            FLAGS
        }

        #endregion
    }
}
