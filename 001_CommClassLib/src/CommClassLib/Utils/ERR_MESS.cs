namespace CommClassLib.Utils
{
    /// <summary>
    /// Codes are explicit and not contiguous, so 0x02, 0x09, 0x12 and 0x13 have no member. Any
    /// received number still casts to err_mess without error, so check unknown codes with
    /// Enum.IsDefined.
    /// </summary>
    public enum err_mess
    {
        ERR_CBNT_NTRWK_NO_RX_FAIL = 0x01,								// нет связи по долгой радиолинии, задержка определённое время
        ERR_RELAY_OPEN_LOOP = 0x03,
        ERR_RELAY_SHORT_CIRCUIT = 0x04,
        ERR_KEY = 0x05,
        ERR_UPASK_INPUT = 0x06,
        ERR_SOME_DEV_LOST_FROM_CBNT_NTWRK = 0x07,
        ERR_DEV_IS_NOT_IN_OPERATE = 0x08,
        ERR_CBNT_NTRWK_NO_TX_FAIL = 0x0A,
        ERR_ERM_DEV_WRONG_PA_COMM_MX = 0x0B,							// нет данных последней информации о расстояниях и взаимном расположении
        ERR_FRAM_CRC_INCORRECT = 0x0C,
        ERR_KICK_FROM_OPERATE_BY_CBNT_NTWRK = 0x0D,
        ERR_SELFKICK_FROM_OPERATE = 0x0E,
        ERR_ALARM_RELAY_IS_CLOSED = 0x0F,
        ERR_DEV_WRONG_SETTINGS = 0x10,
        ERR_FOREIGN_DEV_ON_FIRE = 0x11,
        /// <summary>
        /// Numbering jumps here from 0x11 to 0x14.
        /// </summary>
        ERR_TRANSLATION_BREAK_BY_RPT = 0x14,							// превышен таймаут и передача прервана
        ERR_WRONG_SETTINGS_INIT = 0x15,									// При инициализации ERM была считана неверная матрица настроек
        ERR_WRONG_PA_COMM_MX_INIT = 0x16,								// При инициализации ERM была считана неверная матрица взаимодействия активных ответчиков
        ERR_MCU_COMM_NO_RX = 0x17,										// ERM не отвечает на обращения
        ERR_HF_TX_AMPL_TEMPR_WARN_LVL = 0x18,							// Превышение температуры УМ радиоканала выше предупредительного уровня
        ERR_HF_TX_AMPL_TEMPR_ERR_LVL = 0x19,							// Превышение температуры УМ радиоканала выше аварийного уровня
        ERR_TX_TRSM_HF_COM_DRTN_EXCDD_LMT_WARN = 0x1A,					// Превышен лимит непрерывной передачи радиоканала
    }
}
