using System;

namespace StatementModel.Events
{
    /// <summary>
    /// Defines event arguments involved in a column event
    /// </summary>
    public class ColumnEventArgs : EventArgs
    {
        private readonly Column _column;
        private readonly int _columnIndex;
        private readonly bool _updateStyle;
        /// <summary>
        /// Returns a column
        /// </summary>
        public Column Column { get { return _column; } }
        /// <summary>
        /// Index of the column
        /// </summary>
        public int ColumnIndex { get { return _columnIndex; } }
        /// <summary>
        /// Gets a value indicating if the style for the new column should be updated to reflect siblings style
        /// </summary>
        public bool UpdateStyle { get { return _updateStyle; } }

        /// <summary>
        /// Initializes a new instance of the ColumnEventArgs class
        /// </summary>
        /// <param name="column">Column involved in the event</param>
        /// <param name="columnIndex">Index of the column</param>
        public ColumnEventArgs(Column column, int columnIndex)
        {
            _column = column;
            _columnIndex = columnIndex;
            // Without an explicit flag, the style is updated from sibling columns.
            _updateStyle = true;
        }

        /// <summary>
        /// Initializes a new instance of the ColumnEventArgs class
        /// </summary>
        /// <param name="column">Column involved in the event</param>
        /// <param name="columnIndex">Index of the column</param>
        /// <param name="updateStyle">True if Style shoud be updated based on sibling</param>
        public ColumnEventArgs(Column column, int columnIndex, bool updateStyle)
        {
            _column = column;
            _columnIndex = columnIndex;
            _updateStyle = updateStyle;
        }
    }
}
