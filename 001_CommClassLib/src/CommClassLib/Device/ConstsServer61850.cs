namespace CommClassLib.Device
{
    public static class ConstsServer61850
    {
        /// <summary>
        /// FLAG0 values are single-bit masks in one byte, combined with OR and tested with AND.
        /// </summary>
        public const byte SRV61850_CONFIG_FLAG0_DETACH_BEH_AND_Q_VALIDITY = 0x01;//заменяет отсоединенным по кач-ву
        public const byte SRV61850_CONFIG_FLAG0_ENABLE_GOOSE_RCV_FAULT = 0x02;  // вкл.аварии о неисправности принимаемого GOOSE
        public const byte SRV61850_CONFIG_FLAG0_ENABLE_GOOSE_SEND_FAULT = 0x04;//вкл.аварии о неисправности передаваемого GOOS
        public const byte SRV61850_CONFIG_FLAG0_ENABLE_GOOSE_RCV_WARNING = 0x08;//вкл.аварии о некорректной работе принимаемого GOOSE
        public const byte SRV61850_CONFIG_FLAG0_ENABLE_GOOSE_SEND_WARNING = 0x10;     //вкл.аварии о некорректной работе передаваемого GOOSE
        public const byte SRV61850_CONFIG_FLAG0_ADD_TRIGGERS_MODEL = 0x20;
        public const byte SRV61850_CONFIG_FLAG0_ADD_COMMUTATOR_MODEL = 0x40;
        public const byte SRV61850_CONFIG_FLAG0_CMDDIRKEYS_MODEL = 0x80;

        /// <summary>
        /// FLAG1 bits sit in a separate byte, so 0x01 here does not clash with FLAG0.
        /// </summary>
        public const byte SRV61850_CONFIG_FLAG1_LOCSTA_IS_TRUE_ON_START = 0x01;

        /// <summary>
        /// Separate physical-parameter mask set; for example, 0x05 means HF channel and active.
        /// </summary>
        public const byte DEVICE_PHY_PARAM_HF_CHANNEL = 0x01;
        public const byte DEVICE_PHY_PARAM_DIGITAL_CHANNEL = 0x02;
        public const byte DEVICE_PHY_PARAM_IS_ACTIVE = 0x04;
    }
}
