using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    /// <summary>
    /// Вложенные типы Device_t, которые используют части класса
    /// </summary>
    public partial class Device_t
    {
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cmmn_dev_settings
        {
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_session_info_struct
        {
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_ccm_settings
        {
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_unit_spec
        {
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_spec_v1
        {
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_spec_v2
        {
        }

        public enum t_dev_opts
        {
        }

        public enum t_lcd_control_mode_UMU
        {
        }

        public enum t_confirm_test_mode_state
        {
        }

        public class CommonDevInfo_t
        {
        }

        public class sConfig_ConverterLink
        {
        }

        public class sEvent_ConverterLink
        {
        }

        public class sLogInfo_ConverterLink
        {
        }

        public class sSchema_ConverterLink
        {
        }

        public class EventGroup
        {
        }
    }
}
