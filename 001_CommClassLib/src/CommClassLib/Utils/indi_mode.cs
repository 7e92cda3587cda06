/*
 * Indicator modes with explicit hexadecimal codes running consecutively from 0x01 to 0x12 with no
 * gaps; no member has the value 0, so default(indi_mode) matches no named mode.
 */
namespace CommClassLib.Utils
{
    public enum indi_mode
    {
        /// <summary>
        /// Codes are explicit, so reordering members leaves each numeric value unchanged.
        /// </summary>
        INDI_ERROR = 0x01,
        INDI_CBNT_NTWRK_DEV_ADD = 0x02,
        INDI_USB_DEV_STATE = 0x03,
        INDI_TIME_SEC_STATE = 0x04,
        INDI_EXE_APP_AREA = 0x05,
        INDI_HRDW_FLT = 0x06,
        INDI_SYS_PWR = 0x07,
        INDI_LINK_QUALITY = 0x08,
        INDI_PA_NBR = 0x09,
        INDI_TEST = 0x0A,
        INDI_CBNT_NTWRK_TRANSLATES = 0x0B,
        INDI_TEST_ONGOING = 0x0C,
        INDI_CBNT_NTWRK_LOST_DEV_ADD = 0x0D,
        INDI_ERM_DEV_WRONG_PA_COMM_MX_ADD = 0x0E,
        INDI_DBG = 0x0F,
        INDI_DEV_WRONG_SETTINGS_ADD = 0x10,
        INDI_DEV_FIRMWARE_ONGOING = 0x11,
        INDI_BCKP_ONGOING = 0x12
    }
}
