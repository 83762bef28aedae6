using System;
using System.Windows.Forms;

namespace PelbeTec
{
    /// <summary>
    /// Grid column whose cells are edited with a ComboBoxQB (ComboBoxQBEditingControl). The list
    /// shown comes from DataGridViewQBEntry.GetComboBoxDataTable under the column's name.
    /// </summary>
    public class DataGridViewColumnComboBoxQB : DataGridViewColumn
    {
        public DataGridViewColumnComboBoxQB()
            : base(new ComboBoxQBCell())
        {
            this.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                if (value != null && !(value is ComboBoxQBCell))
                {
                    throw new InvalidCastException("The cell template must be a ComboBoxQBCell.");
                }
                base.CellTemplate = value;
            }
        }
    }
}
