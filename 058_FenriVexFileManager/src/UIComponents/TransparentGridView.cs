using System.ComponentModel;
using System.Windows.Forms;

namespace FenriVexFileManager.UIComponents
{
    /// <summary>
    /// A grid that takes its parent's background and fits its height to its rows within its parent.
    /// </summary>
    public class TransparentGridView : DataGridView
    {
        public TransparentGridView(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>
        /// As tall as the header and rows need, but no taller than the parent leaves below the grid's top.
        /// </summary>
        public void AdjustHeight()
        {
            int needed = (ColumnHeadersVisible ? ColumnHeadersHeight : 0) + Rows.GetRowsHeight(DataGridViewElementStates.Visible) + 2;
            if (Parent != null)
            {
                needed = System.Math.Min(needed, System.Math.Max(0, Parent.ClientSize.Height - Top - 4));
            }
            Height = needed;
        }
    }
}
