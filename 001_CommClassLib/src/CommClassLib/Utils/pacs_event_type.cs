/*
 * Event kinds with explicit int values 0 to 14, consecutive, so each code from 0 to 14 maps to
 * exactly one member.
 */
namespace CommClassLib.Utils
{
    public enum pacs_event_type : int
    {
        system_started = 0,
        user_login = 1,
        user_logout = 2,
        user_logout_forced = 3,
        user_disconected = 4,
        user_created = 5,
        user_edited = 6,
        user_deleted = 7,
        db_restored = 8,
        log_cleared = 9,
        log_readed = 10,
        log_saved = 11,
        config_saved = 12,
        config_restored = 13,
        error = 14
    }
}
