namespace CommClassLib.Utils
{
    /// <summary>
    /// Members are bit numbers, not masks, so DEV_LOCK_CBNT_NTWRK_SPEC_BIT has value 0.
    /// </summary>
    public enum t_SpecStatusBits
    {															// первый байт - номера битов
        DEV_LOCK_CBNT_NTWRK_SPEC_BIT,								// 1. вход в спец. режим

    }
}
