namespace CommClassLib.Utils
{
    public enum t_fault_scenario
    {
        /// <summary>
        /// Сценарий срабатывания при неисправности - не определено 
        /// </summary>
        FAULT_SCENARIO_NONE,
        /// <summary>
        /// Сценарий срабатывания при неисправности - при неисправности любого из устройств в СХК - отключение
        /// </summary>
        FAULT_SCENARIO_WITHDRAWAL_ALL,
        /// <summary>
        /// Сценарий срабатывания при неисправности - при неисправности своего устройства - отключение
        /// </summary>
        FAULT_SCENARIO_WITHDRAWAL_IF_OWN_FAILURE,
        /// <summary>
        /// These three carry the values 3, 4 and 5 that match their names, because the three
        /// members before them count 0 to 2.
        /// </summary>
        FAULT_SCENARIO_3,
        FAULT_SCENARIO_4,
        FAULT_SCENARIO_5
    }
}
