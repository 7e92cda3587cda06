namespace CommClassLib.Utils
{
    public enum t_key_group_state
    {
        KEY_PROH_PA,											// запрет работы
        KEY_PERM_PA,											// разрешение работы
        /// <summary>
        /// KEY_END is 2, equal to the number of members before it.
        /// </summary>
        KEY_END
    }
}
