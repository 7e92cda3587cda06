/*
 * While the decorator is active and not in design mode, copies an edit made in a DataGridView cell
 * to every other selected, writable cell in the same column, then commits the edit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CommClassLib.Controls.Decorators
{
    public class DGVMultiedit : CustomDecorator
    {
        #region --- Публичный интерфейс ---

        [Category("Поведение")]
        [DefaultValue(null)]
        [Description("Элемент управления, на который влияет данный декоратор.")]
        [Browsable(true)]
        public new DataGridView Control
        {
            get { return (DataGridView)base.Control; }
            set { base.Control = value; }
        }

        protected override void OnControlAttached(Control control)
        {
            DataGridView dgv = (DataGridView)control;
            // Hooks CurrentCellDirtyStateChanged, so the copy runs as soon as the current cell
            // becomes dirty rather than when editing ends.
            dgv.CurrentCellDirtyStateChanged += Control_CellEndEdit;
            base.OnControlAttached(dgv);
        }
        protected override void OnControlDetached(Control control)
        {
            DataGridView dgv = (DataGridView)control;
            dgv.CurrentCellDirtyStateChanged -= Control_CellEndEdit;
            base.OnControlDetached(dgv);
        }

        #endregion
        
        protected void Control_CellEndEdit(object sender, EventArgs e)
        {
            if (Activated && !DesignMode)
            {
                DataGridViewCell curCell = Control.CurrentCell;
                int columnindex = curCell.ColumnIndex;
                // Only cells in the current cell's column that are not read-only are written.
                // Values are compared with != on object, that is by reference, so boxed values
                // equal in content are still reassigned.
                foreach (DataGridViewCell cell in Control.SelectedCells)
                    if (cell.ColumnIndex == columnindex && !cell.ReadOnly)
                        if (cell.Value != curCell.Value)
                            cell.Value = curCell.Value;

                Control.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
    }
}
