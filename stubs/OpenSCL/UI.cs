// Stand-in for LibOpenSCL: OpenSCL.UI, the tree view filler and the open-file dialog for SCL files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace OpenSCL.UI
{
    public class TreeViewSCL
    {
        static readonly string[] keyAttributes =
            { "name", "id", "iedName", "apName", "ldInst", "cbName", "prefix", "lnClass", "inst", "lnInst", "doName", "daName", "fc", "type", "datSet" };

        /// <summary>Adds below <paramref name="node"/> one node per SCL element of <paramref name="obj"/> (element name and
        /// identifying attributes as text, the model object as Tag), with the elements it holds below it.</summary>
        public void GetNodes(Object obj, TreeNode node)
        {
            if (obj?.Configuration != null)
                Add(node, "SCL", obj.Configuration);
        }

        static void Add(TreeNode parent, string element, object item)
        {
            TreeNode node = parent.Nodes.Add(Label(element, item));
            node.Tag = item;
            foreach (FieldInfo field in Fields(item.GetType()))
            {
                object value = field.GetValue(item);
                if (value is IEnumerable list && !(value is string))
                {
                    string itemName = field.GetCustomAttribute<XmlArrayItemAttribute>()?.ElementName ?? field.Name;
                    foreach (object child in list)
                        if (IsModel(child)) Add(node, itemName, child);
                }
                else if (IsModel(value))
                    Add(node, field.Name, value);
            }
        }

        /// <summary>The public fields of a type, those of its base types first (the order of the SCL elements).</summary>
        static IEnumerable<FieldInfo> Fields(Type type) => type == typeof(object) ? Enumerable.Empty<FieldInfo>()
            : Fields(type.BaseType).Concat(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly));

        static bool IsModel(object value) => value != null && value.GetType().IsClass && value.GetType().Namespace == "IEC61850.SCL";

        /// <summary>The element name, the identifying attributes that are set (name=value) and the text of the element.</summary>
        static string Label(string element, object item)
        {
            var parts = new List<KeyValuePair<int, string>>();
            foreach (MemberInfo member in item.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                var attribute = member.GetCustomAttribute<XmlAttributeAttribute>();
                bool isText = member.IsDefined(typeof(XmlTextAttribute));
                string name = attribute == null ? null : attribute.AttributeName.Length > 0 ? attribute.AttributeName : member.Name;
                int order = isText ? keyAttributes.Length : Array.IndexOf(keyAttributes, name);
                if (!isText && order < 0)
                    continue;
                object value = member is FieldInfo field ? field.GetValue(item) : ((PropertyInfo)member).GetValue(item);
                string text = Convert.ToString(value);
                if (!string.IsNullOrEmpty(text))
                    parts.Add(new KeyValuePair<int, string>(order, isText ? text : name + "=" + text));
            }
            return string.Join(" ", new[] { element }.Concat(parts.OrderBy(p => p.Key).Select(p => p.Value)));
        }
    }

    public class openDialog
    {
        /// <summary>Asks for an SCL file; returns its path, or string.Empty when none was chosen.</summary>
        public string openDialogs()
        {
            using (var dialog = new OpenFileDialog
            {
                Title = "Open SCL file",
                Filter = "SCL files (*.scd;*.cid;*.icd;*.iid;*.ssd;*.sed)|*.scd;*.cid;*.icd;*.iid;*.ssd;*.sed|All files (*.*)|*.*",
                RestoreDirectory = true,
            })
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : string.Empty;
        }
    }
}
