/*
 * Immutable event data naming a row and its index, plus three flags. Each of the four constructor
 * overloads takes one more flag than the last. Any flag that is not passed defaults to UpdateStyle
 * true, IsVisible true and IsUnderlineStyleChange false.
 */
using System;

namespace StatementModel.Events {
	public class RowEventArgs : EventArgs {
		private readonly bool _isUnderlineStyleChange;
		private readonly bool _isVisible;
		private readonly Row  _row;
		private readonly int  _rowIndex;
		private readonly bool _updateStyle;

		#region Public Properties

		public bool IsUnderlineStyleChange {
			get { return _isUnderlineStyleChange; }
		}

		public bool IsVisible {
			get { return _isVisible; }
		}

		public Row Row {
			get { return _row; }
		}

		public int RowIndex {
			get { return _rowIndex; }
		}

		public bool UpdateStyle {
			get { return _updateStyle; }
		}
		#endregion

		/// <summary>
		/// For example, new RowEventArgs(row, 3) gives UpdateStyle true, IsVisible true and
		/// IsUnderlineStyleChange false.
		/// </summary>
		public RowEventArgs(Row row, int rowIndex) {
			_row = row;
			_rowIndex = rowIndex;
			_updateStyle = true;
			_isVisible = true;
			_isUnderlineStyleChange = false;
		}

		public RowEventArgs(Row row, int rowIndex, bool updateStyle) {
			_row = row;
			_rowIndex = rowIndex;
			_updateStyle = updateStyle;
			_isVisible = true;
			_isUnderlineStyleChange = false;
		}

		public RowEventArgs(Row row, int rowIndex, bool updateStyle, bool isVisible) {
			_row = row;
			_rowIndex = rowIndex;
			_updateStyle = updateStyle;
			_isVisible = isVisible;
			_isUnderlineStyleChange = false;
		}

		public RowEventArgs(Row row, int rowIndex, bool updateStyle, bool isVisible, bool isUnderlineStyleChange) {
			_row = row;
			_rowIndex = rowIndex;
			_updateStyle = updateStyle;
			_isVisible = isVisible;
			_isUnderlineStyleChange = isUnderlineStyleChange;
		}
	}
}
