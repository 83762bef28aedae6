/*
 * Draws grid button cells that can be turned off: the column installs the custom cell as its
 * template, so each new row gets one. The cell carries its own Enabled flag, keeps it through
 * cloning, and at paint time either hands off to the standard button painting or draws a
 * greyed-out button itself into an off-screen buffer.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Intuit.SYBEVAN.DataHelper.QBServerUtilityMgr
{
    public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
    {
        /// <summary>
        /// Setting CellTemplate here means the grid clones this cell type for every row it adds to
        /// the column.
        /// </summary>
        public DataGridViewDisableButtonColumn()
        {
            this.CellTemplate = new DataGridViewDisableButtonCell();
        }
    }

    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        /// <summary>
        /// Starts false, so every button in this column paints disabled until code sets Enabled to
        /// true on that cell.
        /// </summary>
        private bool enabledValue;
        public bool Enabled
        {
            get
            {
                return enabledValue;
            }
            set
            {
                enabledValue = value;
            }
        }

        // Override the Clone method so that the Enabled property is copied.
        public override object Clone()
        {
            // The grid builds cells by cloning the template, and the base clone creates a fresh
            // cell whose flag the constructor resets to false, so the flag must be copied across
            // by hand.
            DataGridViewDisableButtonCell cell = (DataGridViewDisableButtonCell)base.Clone();
            cell.Enabled = this.Enabled;
            return cell;
        }

        public DataGridViewDisableButtonCell()
            : base()
        {
            this.enabledValue = false;
        }

        /// <summary>
        /// The enabled state is checked on each paint, so changing Enabled takes effect only when
        /// the grid repaints the cell.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics graphics,
            System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value,
            object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // The button  cell is disabled, so paint the border,   
            // background, and disabled button for the cell.
            if (!this.enabledValue)
            {
                // Background, border, button and text are all drawn into this buffer and shown
                // together by Render below.
                using (BufferedGraphics buffer = BufferedGraphicsManager.Current.Allocate(graphics, cellBounds))
                {
                    // Draw the cell background, if specified.
                    if ((paintParts & DataGridViewPaintParts.Background) ==
                        DataGridViewPaintParts.Background)
                    {
                        using (SolidBrush cellBackground =
                            new SolidBrush(cellStyle.BackColor))
                        {
                            buffer.Graphics.FillRectangle(cellBackground, cellBounds);
                        }
                    }

                    // Draw the cell borders, if specified.
                    if ((paintParts & DataGridViewPaintParts.Border) ==
                        DataGridViewPaintParts.Border)
                    {
                        // Border drawing is skipped when the caller did not ask for the Border
                        // part, just as the background is.
                        PaintBorder(buffer.Graphics, clipBounds, cellBounds, cellStyle,
                            advancedBorderStyle);
                    }

                    // Calculate the area in which to draw the button.
                    Rectangle buttonArea = cellBounds;
                    // The returned rectangle holds border widths rather than a position; its X and
                    // Y are used as the left and top insets, and its Width and Height are taken
                    // off the size.
                    Rectangle buttonAdjustment =
                        this.BorderWidths(advancedBorderStyle);
                    buttonArea.X += buttonAdjustment.X;
                    buttonArea.Y += buttonAdjustment.Y;
                    buttonArea.Height -= buttonAdjustment.Height;
                    buttonArea.Width -= buttonAdjustment.Width;

                    // Draw the disabled button.
                    ButtonRenderer.DrawButton(buffer.Graphics, buttonArea,
                        PushButtonState.Disabled);

                    // Draw the disabled button text.
                    string buttonText = this.FormattedValue as string;
                    // A formatted value that is not a string leaves the greyed button with no
                    // caption.
                    if (buttonText != null)
                    {
                        // Uses the grid's font rather than the cell style's font, in the system
                        // grey text colour, centred both ways in the button area.
                        TextRenderer.DrawText(buffer.Graphics,
                            buttonText,
                            this.DataGridView.Font,
                            buttonArea, SystemColors.GrayText,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter |
                            TextFormatFlags.PreserveGraphicsTranslateTransform);
                    }

                    buffer.Render();
                }
            }
            else
            {
                // Enabled cells are painted exactly as a normal button cell would be.
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value,
                    formattedValue, errorText, cellStyle,
                    advancedBorderStyle, paintParts);
            }
        }
    }
}
