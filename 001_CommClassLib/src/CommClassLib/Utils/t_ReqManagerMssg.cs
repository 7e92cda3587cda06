namespace CommClassLib.Utils
{
    /// <summary>
    /// Values are explicit and run without gaps from 0 to 15. none (0) is the default, so a message
    /// that was never set reads as none.
    /// </summary>
    public enum t_ReqManagerMssg
    {
        none = 0,
        req2dev_when_cnnctd_dev_in_bootmode = 1,
        psswrd_changed = 2,
        fw_verify_err = 3,
        fw_verify_ok = 4,
        out_of_order_err = 5,   // нажатие кнопок "Запретить работу" и "Разрешить работу" в режиме Разработчика по отношению к не сетевому прибору
        put_on_operate_err = 6,
        comm_mx_have_no_changes = 7,   // в матрице попарных взаимодействий не произошло изменений при считывании
        comm_mx_written = 8,           // матрица попарных взаимодействий изменена при считывании - перечитать все таблицы в матпанели
        user_rights_err = 9,
        wrong_pass = 10,
        fw_process_err = 11,
        set_settings_err = 12,
        set_settings_ok = 13,
        action_err = 14,
        pacs_access_denied = 15
    };
}
