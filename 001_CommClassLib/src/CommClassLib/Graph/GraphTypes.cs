/*
 * Enums classifying graphs and vertices: the graph kind, the main vertex type, and a finer subtype
 * for logic gates and device kinds. t_NONE is the unset value.
 */
namespace CommClassLib.Graph
{
    public enum GraphType_t
    {
        t_NONE,
        t_CBNT_NTWRK,
        t_COMM_MX_V1,
        t_COMM_MX_V2,
        t_MM
    }
    public enum VertexTypes_t
    {
        t_COMMAND,
        t_LOGIC,
        t_SWITCH,
        t_RELAY,
        t_DEVICE,
        t_PERMIT_SWITCH_GROUP,
        t_SWITCH_GROUP,
        t_LINK_LINE       
    }

    //Расширенная классификация вершин
    public enum VertexSubTypes_t
    {
        t_NONE,
        t_AND,
        t_OR,
        t_NOT,
        t_XOR,


        t_ERM,
        t_MM,
        t_RX,


        t_COMMON_DEV,
        t_MSTR,

        t_COMM_MX_V2
    }
}
