/*
 * Remembers which nodes of a TreeView are expanded and re-expands them whenever the tree is
 * invalidated, so a tree refilled with nodes at the same positions regains its expansion. The
 * state is saved after each expand or collapse as a flat list of child indexes. An index steps
 * into that expanded node, and -1 steps back out.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Collections.Generic;

namespace CommClassLib.Controls.Decorators
{
    public class TreeViewKeeper : CustomDecorator
    {
        protected List<int> ExpansionState;

        #region --- Публичный интерфейс ---

        [Category("Поведение")]
        [DefaultValue(null)]
        [Description("Элемент управления, на который влияет данный декоратор.")]
        [Browsable(true)]
        public new TreeView Control
        {
            get { return (TreeView)base.Control; }
            set { base.Control = value; }
        }

        protected override void OnControlAttached(Control control)
        {
            TreeView tv = (TreeView)control;
            tv.AfterExpand += ExpansionState_Save;
            tv.AfterCollapse += ExpansionState_Save;
            tv.Invalidated += ExpansionState_Load;
            base.OnControlAttached(tv);
        }
        protected override void OnControlDetached(Control control)
        {
            TreeView tv = (TreeView)control;
            tv.AfterExpand -= ExpansionState_Save;
            tv.AfterCollapse -= ExpansionState_Save;
            tv.Invalidated -= ExpansionState_Load;
            base.OnControlDetached(tv);
        }

        #endregion

        private void ExpansionState_Load(object sender, EventArgs e)
        {
            SetExpansionState(Control.Nodes, ExpansionState);
        }
        private void ExpansionState_Save(object sender, EventArgs e)
        {
            ExpansionState = GetExpansionState(Control.Nodes);
        }

        /// <summary>
        /// Works depth-first: for each expanded node it adds the node's index, then its expanded
        /// descendants, then -1. Example: root 0 expanded with its child 1 expanded, plus root 2
        /// expanded, gives [0, 1, -1, -1, 2, -1].
        /// </summary>
        protected List<int> GetExpansionState(TreeNodeCollection nodes, List<int> lst)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                TreeNode node = nodes[i];
                if (node.IsExpanded)
                {
                    lst.Add(i);
                    GetExpansionState(node.Nodes, lst);
                    lst.Add(-1);
                }
            }
            return lst;
        }
        protected List<int> GetExpansionState(TreeNodeCollection nodes)
        {
            List<int> result = new List<int>();
            GetExpansionState(nodes, result);
            return result;
        }

        /// <summary>
        /// Only expands; nodes already expanded but absent from the list stay expanded. lst stays
        /// the list passed in, even though Expand raises AfterExpand, which assigns a new list to
        /// ExpansionState.
        /// </summary>
        protected void SetExpansionState(TreeNodeCollection nodes, List<int> lst)
        {
            TreeNodeCollection treeNodes = nodes;
            Stack<TreeNodeCollection> parents = new Stack<TreeNodeCollection>();
            for (int i = 0; i < lst.Count; i++)
            {
                int index = lst[i];
                if (index < 0)
                {
                    if (parents.Count > 0)
                        treeNodes = parents.Pop();
                    continue;
                }
                // Pushed before the range check so each index still pairs with its -1. When a
                // saved index no longer exists, treeNodes becomes null and the entries beneath it
                // are skipped until that -1 restores the parent.
                parents.Push(treeNodes);
                if (treeNodes != null && treeNodes.Count > index)
                {
                    TreeNode node = treeNodes[index];
                    node.Expand();
                    treeNodes = node.Nodes;
                }
                else
                {
                    treeNodes = null;
                }
            }
        }

        public TreeViewKeeper() : base()
        {
            ExpansionState = new List<int>();
        }
    }
}
