/*
 * Enums naming a link's endpoint and a vertex's source/sink role.
 */
namespace CommClassLib.Graph
{
    public enum LinkPointType_t
    {
        t_START,
        t_END
    }
    public enum RoleVertex_t
    {
        t_SOURCE,
        t_SINK,
        t_BOTH
    }  
}
