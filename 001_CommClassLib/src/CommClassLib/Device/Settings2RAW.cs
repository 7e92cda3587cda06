namespace CommClassLib.Device
{
    /// <summary>
    /// Профили алгоритмов исполнения ПА (значение t_profile_exe_pa_struct.profile)
    /// </summary>
    public static class AlgTypes
    {
        /// <summary>
        /// These byte values are written to the device as they are, so existing members must keep
        /// their numbers.
        /// </summary>
        public enum enum_Algorithms_Profiles : byte
        {
            ALG_Ask2 = 0
        }
    }

    /// <summary>
    /// Значения настроек ЭРМ в том виде, в каком они пишутся в устройство
    /// </summary>
    public static class ERM_Settings2RAW
    {
        public enum t_erm_type : byte
        {
            /// <summary>
            /// Zero means no module, so a slot whose type byte was never set reads as absent.
            /// </summary>
            t_NONE = 0,     // модуль отсутствует
            t_8R = 1        // ЭРМ на 8 реле
        }

        public enum t_relay_self_test_period_ms : byte
        {
            t_1s = 1        // период самотестирования реле 1 с
        }

        public enum t_ERM_Faults_Scenario : byte
        {
            USE_OUTPUT = 0  // при неисправности использовать выход
        }
    }

    /// <summary>
    /// Значения настроек МУ в том виде, в каком они пишутся в устройство
    /// </summary>
    public static class MM_Settings2RAW
    {
        public enum t_mm_type : byte
        {
            t_NONE = 0,     // модуль отсутствует
            t_12M = 1       // МУ на 12 ключей
        }
    }
}
