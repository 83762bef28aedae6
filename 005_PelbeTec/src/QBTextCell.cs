using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelbeTec
{
    /// <summary>
    /// A string cell drawn like a text cell, for the QB entry grid's cells with their own editing
    /// control. It derives from DataGridViewCell rather than the text cell because Mono's text cell
    /// puts its own text box in place of the editing control the cell's EditType names.
    /// </summary>
    public class QBTextCell : DataGridViewCell
    {
        public override Type ValueType
        {
            get { return typeof(string); }
        }

        public override Type FormattedValueType
        {
            get { return typeof(string); }
        }

        public override object DefaultNewRowValue
        {
            get { return null; }
        }

        /// <summary>
        /// Drawn as a text cell: background, border and the text.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool bSelected = (cellState & DataGridViewElementStates.Selected) != 0;
            if ((paintParts & DataGridViewPaintParts.Background) != 0)
            {
                using (Brush brush = new SolidBrush(bSelected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                {
                    graphics.FillRectangle(brush, cellBounds);
                }
            }
            if ((paintParts & DataGridViewPaintParts.Border) != 0)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
            string strText = formattedValue as string;
            if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0 && !string.IsNullOrEmpty(strText))
            {
                Rectangle textBounds = new Rectangle(cellBounds.X + 2, cellBounds.Y, cellBounds.Width - 4, cellBounds.Height - 1);
                TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
                TextRenderer.DrawText(graphics, strText, cellStyle.Font, textBounds, bSelected ? cellStyle.SelectionForeColor : cellStyle.ForeColor, flags);
            }
        }

    }
}
