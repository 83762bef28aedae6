using System.Windows.Forms;

namespace PelbeTec
{
    /// <summary>
    /// Plain text column of the QB entry grid (memo), not sortable like the other entry columns.
    /// </summary>
    public class DataGridViewColumnTextBoxQB : DataGridViewTextBoxColumn
    {
        public DataGridViewColumnTextBoxQB()
        {
            this.SortMode = DataGridViewColumnSortMode.NotSortable;
        }
    }
}
