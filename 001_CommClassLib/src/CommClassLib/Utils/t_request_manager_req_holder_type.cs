/*
 * Request originators with implicit values counting from NONE at 0 up to INVALID at 12.
 */
namespace CommClassLib.Utils
{
    /// <summary>
    /// Кто инициировал запрос по интерфейсу?
    /// </summary>
    public enum t_request_manager_req_holder_type
    {
        NONE = 0,
        SINGLE_CMD_TEST,
        MAIN_FORM,
        DEVELOPER_FORM,
        REG_FORM,
        ENDING_FORM,
        DEV_61850,
        REQ_HOLDER_EXTERNAL_UTILITY,
        client_itself,
        e_REQUEST_IN_MAIN_FORM,
        /// <summary>
        /// This lowercase none is a separate member with value 10, not equal to NONE.
        /// </summary>
        none,
        sys,
        INVALID,
    };
}
