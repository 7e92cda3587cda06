/*
 * Keeps a multi-cell selection in a DataGridView from being lost when the user clicks into it.
 * Mouse down records the selected cells. The next SelectionChanged restores that whole selection
 * if any recorded cell is still selected and in edit mode.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CommClassLib.Controls.Decorators
{
    public class DGVSelectionKeeper : CustomDecorator
    {
        /// <summary>
        /// Set by a mouse press and cleared by the first selection change that follows, so only
        /// that change is checked.
        /// </summary>
        protected bool WaitSelect = false;
        protected DataGridViewCell[] SelectedCells;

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
            dgv.MouseDown += Control_MouseDown;
            dgv.SelectionChanged += Control_SelectionChanged;
            base.OnControlAttached(dgv);
        }
        protected override void OnControlDetached(Control control)
        {
            DataGridView dgv = (DataGridView)control;
            dgv.MouseDown -= Control_MouseDown;
            dgv.SelectionChanged -= Control_SelectionChanged;
            base.OnControlDetached(dgv);
        }

        #endregion
        #region --- Обработчики событий ---

        protected void Control_MouseDown(object sender, MouseEventArgs e)
        {
            if (Activated && !DesignMode)
            {
                // Copied to an array because Control.SelectedCells reflects the live selection,
                // which changes as soon as the click is handled.
                SelectedCells = new DataGridViewCell[Control.SelectedCells.Count];
                Control.SelectedCells.CopyTo(SelectedCells, 0);
                WaitSelect = true;
            }
        }

        protected void Control_SelectionChanged(object sender, EventArgs e)
        {
            if (Activated && !DesignMode)
            {
                if (WaitSelect)
                {
                    // Cleared before ClearSelection and the Selected assignments below. Their own
                    // SelectionChanged events then pass through without restoring again.
                    WaitSelect = false;
                    bool needSelect = false;
                    foreach (DataGridViewCell cell in SelectedCells)
                        if (Control.SelectedCells.Contains(cell) && cell.IsInEditMode) { needSelect = true; break; }

                    if (needSelect)
                    {
                        Control.ClearSelection();
                        foreach (DataGridViewCell cell in SelectedCells)
                            cell.Selected = true;
                    }
                }
            }
        }

        #endregion
    }
}
