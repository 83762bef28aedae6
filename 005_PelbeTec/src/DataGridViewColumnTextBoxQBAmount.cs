using System;
using System.Windows.Forms;

namespace PelbeTec
{
    /// <summary>
    /// Amount column of the QB entry grid: its cells are edited with a TextBoxQBAmountEditingControl,
    /// which DataGridViewQBEntry asks to validate the amount when the cell is left.
    /// </summary>
    public class DataGridViewColumnTextBoxQBAmount : DataGridViewColumn
    {
        public DataGridViewColumnTextBoxQBAmount()
            : base(new TextBoxQBAmountCell())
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
                if (value != null && !(value is TextBoxQBAmountCell))
                {
                    throw new InvalidCastException("The cell template must be a TextBoxQBAmountCell.");
                }
                base.CellTemplate = value;
            }
        }
    }

    /// <summary>
    /// Cell edited with the amount text box.
    /// </summary>
    public class TextBoxQBAmountCell : QBTextCell
    {
        public override Type EditType
        {
            get { return typeof(TextBoxQBAmountEditingControl); }
        }
    }
}
