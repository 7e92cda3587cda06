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
    };
}
