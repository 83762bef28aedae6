using System;
using System.Windows.Forms;

namespace PelbeTec
{
    /// <summary>
    /// The ComboBoxQB that edits a ComboBoxQBCell: quick fill, add-new and the host callbacks
    /// work as in the stand-alone combo, and the text is the cell's formatted value.
    /// </summary>
    public class ComboBoxQBEditingControl : ComboBoxQB, IDataGridViewEditingControl
    {
        private DataGridView m_DataGridView = null;
        private DataGridViewQBEntry m_OwnerGrid = null;
        private int m_nRowIndex = -1;
        private bool m_bValueChanged = false;

        public ComboBoxQBEditingControl()
        {
            this.TabStop = false;
            // The clipboard notifications go to whatever handlers the owning grid holds at the time.
            this.TextSelected += delegate { if (m_OwnerGrid != null && m_OwnerGrid.TextSelectedHandler != null) m_OwnerGrid.TextSelectedHandler(); };
            this.TextUnSelected += delegate { if (m_OwnerGrid != null && m_OwnerGrid.TextUnSelectedHandler != null) m_OwnerGrid.TextUnSelectedHandler(); };
            this.PastableComponentEnter += delegate { if (m_OwnerGrid != null && m_OwnerGrid.PastableComponentEnterHandler != null) m_OwnerGrid.PastableComponentEnterHandler(); };
            this.PastableComponentLeave += delegate { if (m_OwnerGrid != null && m_OwnerGrid.PastableComponentLeaveHandler != null) m_OwnerGrid.PastableComponentLeaveHandler(); };
        }

        internal void SetOwnerGrid(DataGridViewQBEntry grid)
        {
            m_OwnerGrid = grid;
        }

        public DataGridView EditingControlDataGridView
        {
            get { return m_DataGridView; }
            set { m_DataGridView = value; }
        }

        public object EditingControlFormattedValue
        {
            get { return GetFormattedText(); }
            set
            {
                // The grid hands the cell's value in here; that is no edit.
                bool bProcessing = IsInInternalProcessingMode();
                SetInternalProcessing(true);
                SetFormattedText(value as string);
                SetInternalProcessing(bProcessing);
            }
        }

        public int EditingControlRowIndex
        {
            get { return m_nRowIndex; }
            set { m_nRowIndex = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return m_bValueChanged; }
            set { m_bValueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return Cursors.Default; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
            if (dataGridViewCellStyle.BackColor.A == 255)
            {
                this.BackColor = dataGridViewCellStyle.BackColor;
            }
        }

        /// <summary>
        /// Keys that move the caret stay in the combo, and so do the list keys while the list is
        /// open; Tab and a closed list's Enter go to the grid.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.Delete:
                case Keys.Back:
                    return true;
                case Keys.Up:
                case Keys.Down:
                    return DroppedDown || (keyData & Keys.Alt) == Keys.Alt;
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Return:
                case Keys.Escape:
                    return DroppedDown;
                case Keys.Tab:
                    return false;
            }
            return !dataGridViewWantsInputKey;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return GetFormattedText();
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
            {
                SelectAll();
            }
            else
            {
                Select(Text.Length, 0);
            }
        }

        /// <summary>
        /// A text change made by the user or by the add-new step marks the cell dirty; the set-up
        /// done under internal processing does not.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!IsInInternalProcessingMode() && m_DataGridView != null && m_DataGridView.EditingControl == this)
            {
                m_bValueChanged = true;
                m_DataGridView.NotifyCurrentCellDirty(true);
            }
        }
    }
}
