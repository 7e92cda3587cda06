/*
 * Event data for one graph vertex whose display element is being created. It carries the
 * identifier, caption, role, type and subtype, groups, text lines, value, status and a free Tag.
 * The fields have no initial values, so both lists stay null unless the sender sets them.
 */
using System;
using System.Collections.Generic;
using CommClassLib.Graph;

namespace CommClassLib.Events
{
    public class GraphEvArgs : EventArgs
    {
        public Vertex OwnerVertex;          // Вершина, для которой создан элемент отображения
        public int NodeValue;               // Значение ноды (адрес устройства, номер ПА)
        public string ID;
        public string caption;
        public RoleVertex_t role;
        public VertexTypes_t type;
        public VertexSubTypes_t subtype;
        public List<int> groups;
        public List<string> TxtStrings;
        public int Value;
        public int Status;
        public object Tag;
    }
}
