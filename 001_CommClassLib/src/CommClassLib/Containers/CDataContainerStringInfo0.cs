/*
 * Describes one record of text fields as fixed-size character buffers, each marked with an
 * attrFieldObj attribute that names one member of the nested enum, so an enum value can be matched
 * to the field that carries it. Every buffer is created at 255 chars when the object is
 * constructed. The enum has nineteen members while eighteen fields carry the attribute;
 * SW_VERSION_RDD is not attached to any field here.
 */
using CommClassLib.Reflection;

namespace CommClassLib.Containers
{
    public class DataContainerStringInfo0
    {
        /// <summary>
        /// Members take implicit int values in declaration order, from SUBSTATION_NAME = 0 to
        /// SW_VERSION_RDD = 18, so inserting or reordering members changes the numbers of all
        /// members that follow.
        /// </summary>
        public enum enum_data_container_string_info0identity : int
        {
            SUBSTATION_NAME,
            OHL_NAME,
            WRKNG_DRAFT_NUNBER,
            EQUIPMENT_TYPE_NAME,
            FACTORY_NUMBER,
            DATE_OF_ISSUE,
            TRANSMISSION_MEDIUM,
            TRANSMISSION_BANDWIDTH,
            RECEPTION_BANDWIDTH,
            FIRMWARE_VERSION,
            PERFORMER_FULL_NAME_POSITION,
            PERFORMER_DATE,
            CURATOR_FULL_NAME_POSITION,
            CURATOR_DATE,
            CHIEF_FULL_NAME,
            CHIEF_DATE,
            SW_VERSION,
            SW_NAME,
            SW_VERSION_RDD
        }

        /// <summary>
        /// Two text constants kept with the record; nothing in this class reads them.
        /// </summary>
        public const string sw_name_const = "КЕДР2КОНФИГУРАТОР_СО";
        public const string sw_kedr2link_const = "Кедр2Линк";

        /// <summary>
        /// Each array starts as 255 '\0' chars, so positions that are never written hold zero.
        /// Field order here differs from enum order: SW_Name comes first, but SW_NAME is member 17.
        /// </summary>
        [attrFieldObj(enum_data_container_string_info0identity.SW_NAME)] public char[] SW_Name = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.SUBSTATION_NAME)] public char[] SUBSTATION_Name = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.OHL_NAME)] public char[] OHL_Name = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.WRKNG_DRAFT_NUNBER)] public char[] WrkngDraftNumber = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.EQUIPMENT_TYPE_NAME)] public char[] EquipmentType_Name = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.FACTORY_NUMBER)] public char[] FactoryNumber = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.DATE_OF_ISSUE)] public char[] DateOfIssue = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.TRANSMISSION_MEDIUM)] public char[] TransmissionMedium = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.TRANSMISSION_BANDWIDTH)] public char[] TransmissionBandwith = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.RECEPTION_BANDWIDTH)] public char[] ReceptionBandwith = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.FIRMWARE_VERSION)] public char[] FirmwareVersion = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.PERFORMER_FULL_NAME_POSITION)] public char[] PerformerFullNаme_Position = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.PERFORMER_DATE)] public char[] PerformerDate = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.CURATOR_FULL_NAME_POSITION)] public char[] CuratorFullNаme_Position = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.CURATOR_DATE)] public char[] CuratorDate = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.CHIEF_FULL_NAME)] public char[] ChiefFullNаme = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.CHIEF_DATE)] public char[] ChiefDate = new char[255];
        [attrFieldObj(enum_data_container_string_info0identity.SW_VERSION)] public char[] SW_version = new char[255];
    }
}
