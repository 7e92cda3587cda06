namespace CommClassLib.Utils
{
    /// <summary>
    /// тип устройства, к которому подцключен компьютер
    /// </summary>
    public enum t_dev_type
    {
        /// <summary>
        /// Values are implicit from zero, so t_dev_type_valbelor is the default device type.
        /// </summary>
        t_dev_type_valbelor,
        t_dev_type_cedar2,
        t_dev_type_cedar2_linkModule,
		t_dev_type_bi2,
		BSDU_61850
    }
}
