/*
 * Describes a graph node: an ID, type and subtype, a list of linked Pair objects and a list of
 * group numbers, plus optional text lines, an attached UserControl and an opaque tag. Both
 * constructors start pairs empty and groups holding only the given group; caption, role, Status
 * and Value keep their defaults.
 */
using System.Collections.Generic;

using System.Windows.Forms;

namespace CommClassLib.Graph
{
    public class Vertex
    {
        public List<Pair> pairs;
        public string ID;
        public string caption;
        public RoleVertex_t role;
        public VertexTypes_t type;
        public VertexSubTypes_t subtype;
        public List<int> groups;

        public UserControl visual_control;
        public List<string> Description;
        public byte Status;
        public int Value;
        public object Tag;

        public Vertex(string _ID, VertexTypes_t _type, VertexSubTypes_t _subtype, int _group)
        {
            ID = _ID;
            subtype = _subtype;
            type = _type;
            pairs = new List<Pair>();
            pairs.Clear();
            groups = new List<int>();
            Description = new List<string>();
            groups.Clear();
            groups.Add(_group);
            Tag = null;
        }

        /// <summary>
        /// Stores the caller's list itself as Description, so later changes to that list show here,
        /// and a null list leaves Description null.
        /// </summary>
        public Vertex(string _ID, VertexTypes_t _type, VertexSubTypes_t _subtype, int _group, List<string> _txt_strings, object _tag)
        {
            ID = _ID;
            subtype = _subtype;
            type = _type;
            pairs = new List<Pair>();
            pairs.Clear();
            groups = new List<int>();
            Description = _txt_strings;
            Tag = _tag;
            groups.Clear();
            groups.Add(_group);
        }
    }

}
