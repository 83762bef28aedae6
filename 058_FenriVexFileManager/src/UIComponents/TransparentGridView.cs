using System.ComponentModel;
using System.Windows.Forms;

namespace FenriVexFileManager.UIComponents
{
    /// <summary>
    /// A grid that takes its parent's background and fills its parent's height below it.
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
        /// Takes the height its parent leaves below the grid's top.
        /// </summary>
        public void AdjustHeight()
        {
            if (Parent != null)
            {
                Height = System.Math.Max(0, Parent.ClientSize.Height - Top - 8);
            }
        }
    }
}
