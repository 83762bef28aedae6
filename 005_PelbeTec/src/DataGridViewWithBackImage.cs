using System.Drawing;
using System.Windows.Forms;

namespace PelbeTec
{
    /// <summary>
    /// DataGridView that draws an image over its background.
    /// The image can be passed to the constructor or set through BackImage.
    /// </summary>
    public class DataGridViewWithBackImage : System.Windows.Forms.DataGridView
    {
        /// <summary>
        /// Null means only the default grid background is painted.
        /// </summary>
        private Image m_Image;

        public DataGridViewWithBackImage()
        {
            m_Image = null;
        }

        public DataGridViewWithBackImage(Image image)
        {
            m_Image = image;
        }

        /// <summary>
        /// The image is drawn after the base background so it covers it, stretched to fill
        /// gridBounds.
        /// </summary>
        protected override void PaintBackground(Graphics graphics, Rectangle clipBounds, Rectangle gridBounds)
        {
            // Draw the background of the DataGridView control.
            base.PaintBackground(graphics, clipBounds, gridBounds);

            // Draw the desired background image.
            if (null != m_Image)
                graphics.DrawImage(m_Image, gridBounds);
        }

        public Image BackImage
        {
            // Assigning does not invalidate the grid, so a new image appears on the next repaint.
            set { m_Image = value; }
            get { return m_Image; }
        }
    }
}
