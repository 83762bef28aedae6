// One statement drawn on one Excel worksheet (the first commit lacks the class): the statement's rows and columns go
// to the sheet's rows and columns (row i of the statement on Excel row i+1), each cell's formula or value with its
// style and the style's number format; every change the statement reports is drawn again. The user's commands on the
// selected row or column go to the statement.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Fsd.Common;
using Fsd.Common.QBAccess;
using Microsoft.Office.Interop.Excel;
using StatementModel;
using StatementModel.Events;
using StatementModel.Interfaces;

namespace EvvoNex.ExcelUI
{
    using Statement = StatementModel.Statement;
    using Style = Microsoft.Office.Interop.Excel.Style;
    using Cell = StatementModel.Cell;

    /// <summary>
    /// Keeps one Excel worksheet in step with one Statement. Attach subscribes to the statement's
    /// row, column and refresh events, and every handler calls Draw, which rewrites the whole
    /// sheet. Commands act on the statement at the selected row or column and then call Draw
    /// themselves. The selection is two zero-based indices that only SelectCell sets; both start at
    /// zero.
    /// </summary>
    public class FsdSheet : ISheet
    {
        private readonly FsdWorkbook _workbook;
        /// <summary>
        /// ReleaseWorksheet sets this to null; Draw and the CodeName and Name properties check for
        /// that.
        /// </summary>
        private Worksheet _sheet;
        /// <summary>
        /// Replaced only through ResetStatement, which moves the event subscriptions to the new
        /// statement.
        /// </summary>
        private Statement _statement;
        /// <summary>
        /// This is the statement row, zero-based, so the Excel row is one more. It may point one
        /// past the last row, which IsSelectionValidForInsert accepts.
        /// </summary>
        private int _selectedRow;
        private int _selectedColumn;
        private bool _repeatColumnHeader;

        /// <summary>
        /// Subscribes before drawing, so a sheet built with displayOnSheet false is still drawn on
        /// the statement's next change event. With displayOnSheet true it is drawn at once.
        /// </summary>
        public FsdSheet(FsdWorkbook workbook, Worksheet excelSheet, Statement statement, bool displayOnSheet)
        {
            _workbook = workbook;
            _sheet = excelSheet;
            _statement = statement;
            Attach();
            if (displayOnSheet)
            {
                Draw();
            }
        }

        /// <summary>
        /// SelectCell raises this only when the selected row index exists in the statement.
        /// </summary>
        public event EventHandler<RowEventArgs> RowSelectionChanged;
        public event EventHandler<ColumnEventArgs> ColumnSelectionChanged;
        /// <summary>
        /// Carries whether the statement can quick-zoom the selected cell. It is raised on every
        /// SelectCell and on every UpdateQuickZoomState.
        /// </summary>
        public event EventHandler<QuickZoomEventArgs> QuickZoomStateChanged;

        /// <summary>
        /// Both names are null once ReleaseWorksheet has cleared _sheet.
        /// </summary>
        public string CodeName { get { return _sheet == null ? null : _sheet.CodeName; } }
        public string Name { get { return _sheet == null ? null : _sheet.Name; } }
        public Worksheet Worksheet { get { return _sheet; } }
        public Statement Statement { get { return _statement; } }
        public int SelectedRow { get { return _selectedRow; } }
        public int SelectedColumn { get { return _selectedColumn; } }
        public bool ShowFormulaChanged { get; set; }

        /// <summary>
        /// Every row event, every column event and the refresh event lead to a full Draw. Detach
        /// must remove the same handlers so that ResetStatement and ReleaseWorksheet stop the old
        /// statement from drawing on this sheet.
        /// </summary>
        private void Attach()
        {
            _statement.RowAdded += StatementRowsChanged;
            _statement.RowRemoved += StatementRowsChanged;
            _statement.RowChanged += StatementRowsChanged;
            _statement.RowVisibilityChanged += StatementRowsChanged;
            _statement.ColumnAdded += StatementColumnsChanged;
            _statement.ColumnRemoved += StatementColumnsChanged;
            _statement.ColumnChanged += StatementColumnsChanged;
            _statement.StatementRefreshed += StatementChanged;
        }

        /// <summary>
        /// Mirrors Attach line by line. A handler left out here would let the old statement keep
        /// redrawing this sheet after a reset.
        /// </summary>
        private void Detach()
        {
            _statement.RowAdded -= StatementRowsChanged;
            _statement.RowRemoved -= StatementRowsChanged;
            _statement.RowChanged -= StatementRowsChanged;
            _statement.RowVisibilityChanged -= StatementRowsChanged;
            _statement.ColumnAdded -= StatementColumnsChanged;
            _statement.ColumnRemoved -= StatementColumnsChanged;
            _statement.ColumnChanged -= StatementColumnsChanged;
            _statement.StatementRefreshed -= StatementChanged;
        }

        /// <summary>
        /// The event details are ignored, so any row change, even a change to one row's visibility,
        /// redraws the whole sheet.
        /// </summary>
        private void StatementRowsChanged(object sender, RowEventArgs e) { Draw(); }
        private void StatementColumnsChanged(object sender, ColumnEventArgs e) { Draw(); }
        private void StatementChanged(object sender, EventArgs e) { Draw(); }

        #region Drawing

        /// <summary>Writes the whole statement onto the sheet.</summary>
        public void Draw()
        {
            // After ReleaseWorksheet, _sheet is null and drawing does nothing.
            if (_sheet == null)
            {
                return;
            }
            // Range.Clear removes contents and formats together, so cells of rows or columns the
            // statement no longer has do not linger. The sheet is also renamed after the statement
            // on every draw.
            _sheet.Cells.Clear();
            _sheet.Name = _statement.Name;
            // Statement row r goes to Excel row r+1 and cell c to column c+1. Each row writes its
            // own cell count, so the width drawn follows the rows, not the Columns collection.
            // After the cells, the Excel row is hidden or shown from the row's IsVisible flag;
            // this is set on every draw, so a row made visible again reappears.
            for (int r = 0; r < _statement.Rows.Count; r++)
            {
                Row row = _statement.Rows[r];
                for (int c = 0; c < row.Cells.Count; c++)
                {
                    WriteCell(r, c);
                }
                ((Range)_sheet.Cells[r + 1, 1]).EntireRow.Hidden = !row.IsVisible;
            }
            // The print area is set after each draw so it follows rows and columns that were added
            // or removed.
            UpdatePrintArea();
        }

        /// <summary>
        /// Writes one statement cell to its Excel cell, applying the style first and then the
        /// content.
        /// </summary>
        private void WriteCell(int rowIndex, int columnIndex)
        {
            Row row = _statement.Rows[rowIndex];
            Cell cell = row.Cells[columnIndex];
            var range = (Range)_sheet.Cells[rowIndex + 1, columnIndex + 1];
            // A cell without its own style name takes its row's style. When both names are empty,
            // no style or number format is applied.
            string styleName = string.IsNullOrEmpty(cell.StyleName) ? row.StyleName : cell.StyleName;
            if (!string.IsNullOrEmpty(styleName))
            {
                // Applies the workbook style by name. Its number format is also copied to the
                // range from the style that FindStyle finds; if no style of that name exists, that
                // step is skipped.
                range.Style = styleName;
                Style style = FindStyle(styleName);
                if (style != null)
                {
                    range.NumberFormat = style.NumberFormat;
                }
            }
            // The cell's text holds its formula with the operands resolved (Formula keeps the pattern).
            double number;
            // Text starting with "=" goes in as a formula. Otherwise, text that parses under the
            // invariant culture is written as a double: NumberStyles.Any allows thousands
            // separators, parentheses and currency signs, so "1,234.50" becomes 1234.5 and "(50)"
            // becomes -50. Anything else, including empty or null text, goes in unchanged.
            if (!string.IsNullOrEmpty(cell.Text) && cell.Text.StartsWith("=", StringComparison.Ordinal))
            {
                range.Formula = cell.Text;
            }
            else if (double.TryParse(cell.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
            {
                range.Value2 = number;
            }
            else
            {
                range.Value2 = cell.Text;
            }
        }

        /// <summary>
        /// Searches the parent workbook's styles by name ignoring case, so "header1" matches
        /// "Header1". Returns null when none matches.
        /// </summary>
        private Style FindStyle(string styleName)
        {
            return _sheet.Parent.Styles.Cast<Style>().FirstOrDefault(s => string.Equals(s.Name, styleName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Rewrites only this one cell from the statement; row visibility and the print area are
        /// left as they are.
        /// </summary>
        public void RefreshCellContents(int rowIndex, int columnIndex, bool updateStyle)
        {
            WriteCell(rowIndex, columnIndex);
        }

        /// <summary>
        /// Rewrites the selected cell from the statement, picking up its current style and number
        /// format.
        /// </summary>
        public void ReloadActiveCellStyle()
        {
            WriteCell(_selectedRow, _selectedColumn);
        }

        /// <summary>
        /// The text is stored in the statement's cell first and then written out, so the sheet
        /// shows what WriteCell makes of it; for example, a leading "=" turns it into a formula.
        /// </summary>
        public void SetActiveCellText(string text)
        {
            _statement.Rows[_selectedRow].Cells[_selectedColumn].Text = text;
            WriteCell(_selectedRow, _selectedColumn);
        }

        /// <summary>
        /// Covers the statement's columns from column A and its rows from row 1: 3 columns and 10
        /// rows give "$A$1:$C$10". An empty statement still gives "$A$1:$A$1", because both counts
        /// are raised to at least one.
        /// </summary>
        public void UpdatePrintArea()
        {
            int columns = _statement.Columns.Count;
            _sheet.PageSetup.PrintArea = "$A$1:$" + ConvertIndexToColumnId(Math.Max(columns - 1, 0)) + "$" + Math.Max(_statement.Rows.Count, 1);
        }

        /// <summary>
        /// With 2 header rows the print titles become "$1:$2", which repeats those rows on every
        /// printed page. When disabled, or when the statement has no header rows, the titles are
        /// cleared.
        /// </summary>
        public void RepeatColumnHeader(bool enabled)
        {
            _repeatColumnHeader = enabled;
            _sheet.PageSetup.PrintTitleRows = enabled && _statement.HeaderRows > 0 ? "$1:$" + _statement.HeaderRows : string.Empty;
        }

        /// <summary>
        /// The left and right sections go to Excel as the statement formats them. The center
        /// section goes through LineFonts with the four header line styles, so {Line1} to {Line4}
        /// receive their fonts.
        /// </summary>
        public void UpdateHeader(Stylesheet stylesheet)
        {
            _sheet.PageSetup.LeftHeader = _statement.Header.FormattedLeftText;
            _sheet.PageSetup.CenterHeader = LineFonts(_statement.Header.FormattedCenterText, stylesheet, EvvoNex.Properties.Resources.StyleHeader1,
                EvvoNex.Properties.Resources.StyleHeader2, EvvoNex.Properties.Resources.StyleHeader3, EvvoNex.Properties.Resources.StyleHeader4);
            _sheet.PageSetup.RightHeader = _statement.Header.FormattedRightText;
        }

        /// <summary>
        /// Works like UpdateHeader but with three footer line styles, for {Line1} to {Line3}.
        /// </summary>
        public void UpdateFooter(Stylesheet stylesheet)
        {
            _sheet.PageSetup.LeftFooter = _statement.Footer.FormattedLeftText;
            _sheet.PageSetup.CenterFooter = LineFonts(_statement.Footer.FormattedCenterText, stylesheet, EvvoNex.Properties.Resources.StyleFooter1,
                EvvoNex.Properties.Resources.StyleFooter2, EvvoNex.Properties.Resources.StyleFooter3);
            _sheet.PageSetup.RightFooter = _statement.Footer.FormattedRightText;
        }

        /// <summary>The center section's line placeholders ({LineN} and the delimiter after it) as Excel font codes of the
        /// line's style in the stylesheet; nothing for a style the stylesheet lacks.</summary>
        private static string LineFonts(string text, Stylesheet stylesheet, params string[] lineStyles)
        {
            // Line N uses lineStyles[N-1]. For example, a Header1 style in Arial, bold, 12 pt
            // turns "{Line1}&" into &"Arial,Bold"&12 followed by a space. A size of 10.5 becomes
            // 10, since the int cast truncates. A placeholder not followed by "&" is left
            // untouched.
            for (int line = 0; line < lineStyles.Length; line++)
            {
                Fsd.Common.Style style = stylesheet == null ? null : stylesheet.Styles.FirstOrDefault(s => s.Name == lineStyles[line]);
                string code = style == null ? string.Empty : string.Format(CultureInfo.InvariantCulture, "&\"{0},{1}\"&{2} ", style.Font.Name,
                    style.Font.Bold ? (style.Font.Italic ? "Bold Italic" : "Bold") : (style.Font.Italic ? "Italic" : "Regular"), (int)style.Font.Size);
                // Replace changes every occurrence of the placeholder; when the code is empty, the
                // placeholder and its "&" are simply removed.
                text = text.Replace("{Line" + (line + 1) + "}&", code);
            }
            return text;
        }

        /// <summary>
        /// Counts the characters of the three formatted sections, treating a null section as empty;
        /// the stylesheet plays no part in the count.
        /// </summary>
        public int GetHeaderLength(Header header, Stylesheet stylesheet)
        {
            return (header.FormattedLeftText ?? string.Empty).Length + (header.FormattedCenterText ?? string.Empty).Length + (header.FormattedRightText ?? string.Empty).Length;
        }

        /// <summary>
        /// Gives the same character count for the footer's three sections.
        /// </summary>
        public int GetFooterLength(Footer footer, Stylesheet stylesheet)
        {
            return (footer.FormattedLeftText ?? string.Empty).Length + (footer.FormattedCenterText ?? string.Empty).Length + (footer.FormattedRightText ?? string.Empty).Length;
        }

        /// <summary>Excel's limit of a header or footer.</summary>
        public int GetMaxHeaderLength() { return 255; }
        /// <summary>
        /// Uses the same 255-character limit as the header.
        /// </summary>
        public int GetMaxFooterLength() { return 255; }

        public void AdjustHeight(string cellFormula, string cellText)
        {
        }

        /// <summary>
        /// Activating first makes this the sheet Excel shows. SelectRow(0) then selects the first
        /// row in the current column and raises the selection events.
        /// </summary>
        public void CenterOnOpen()
        {
            _sheet.Activate();
            SelectRow(0);
        }

        /// <summary>
        /// Only renames the worksheet; Draw also does this on every redraw.
        /// </summary>
        public void UpdateStatementName()
        {
            _sheet.Name = _statement.Name;
        }

        #endregion

        #region Selection

        /// <summary>What Excel reports when the user selects a cell: the row and column of the statement under it.</summary>
        public void SelectCell(int rowIndex, int columnIndex)
        {
            // The indices are stored first, so the handlers of the events below, and
            // UpdateQuickZoomState, read the new selection.
            _selectedRow = rowIndex;
            _selectedColumn = columnIndex;
            ((Range)_sheet.Cells[rowIndex + 1, columnIndex + 1]).Select();
            // The events are raised only for indices inside the statement. Selecting the position
            // just past the last row, as an insert point, updates the fields without raising
            // RowSelectionChanged.
            if (RowSelectionChanged != null && rowIndex < _statement.Rows.Count)
            {
                RowSelectionChanged(this, new RowEventArgs(_statement.Rows[rowIndex], rowIndex));
            }
            if (ColumnSelectionChanged != null && columnIndex < _statement.Columns.Count)
            {
                ColumnSelectionChanged(this, new ColumnEventArgs(_statement.Columns[columnIndex], columnIndex));
            }
            // The quick zoom state is reported on every selection, even one that is out of range.
            UpdateQuickZoomState();
        }

        public void SelectRow(int rowIndex)
        {
            // Keeps the current column and changes only the row.
            SelectCell(rowIndex, _selectedColumn);
        }

        public bool SelectedColumnsContain(int columnIndex)
        {
            // The selection holds a single column, so this is true only for that one index.
            return _selectedColumn == columnIndex;
        }

        public void UpdateQuickZoomState()
        {
            if (QuickZoomStateChanged != null)
            {
                // CanQuickZoomCell receives the stored indices, which may lie outside the
                // statement.
                QuickZoomStateChanged(this, new QuickZoomEventArgs(_statement.CanQuickZoomCell(_selectedRow, _selectedColumn)));
            }
        }

        public bool IsSelectionValidForDelete()
        {
            // Header rows cannot be deleted: with 2 header rows and 10 rows, only rows 2 to 9
            // qualify.
            return _selectedRow >= _statement.HeaderRows && _selectedRow < _statement.Rows.Count;
        }

        public bool IsSelectionValidForInsert()
        {
            // Accepts one position past the last row. With 10 rows, indices 0 to 10 pass, and 10
            // means adding at the end.
            return _selectedRow >= 0 && _selectedRow <= _statement.Rows.Count;
        }

        /// <summary>
        /// Converts a zero-based index into Excel column letters, building from the last letter
        /// leftwards in base 26 with no zero digit. Index 25 is column 26: 25 % 26 = 25 gives "Z",
        /// then 25 / 26 = 0 stops. Index 27 is column 28: 27 % 26 = 1 gives "B", then 27 / 26 = 1
        /// gives "A", for "AB".
        /// </summary>
        public string ConvertIndexToColumnId(int index)
        {
            string letters = string.Empty;
            for (int column = index + 1; column > 0; column = (column - 1) / 26)
            {
                letters = (char)('A' + (column - 1) % 26) + letters;
            }
            return letters;
        }

        public string GetColumnId(string columnName)
        {
            // Finds the column by name and converts its position to letters. Returns null when the
            // lookup yields no column.
            Column column = _statement.Columns[columnName];
            return column == null ? null : ConvertIndexToColumnId(_statement.Columns.IndexOf(column));
        }

        public string GetDescriptionFromRow(int rowIndex)
        {
            // The description of the row at that index comes from the statement.
            return _statement.GetRowDescription(_statement.Rows[rowIndex]);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Inserts exactly one row of the given kind at the selected index, then redraws.
        /// </summary>
        public void InsertRows(RowType rowType)
        {
            _statement.InsertRows(rowType, _selectedRow, 1);
            Draw();
        }

        /// <summary>
        /// Removes only the selected row and returns the statement's message to the caller after
        /// the redraw.
        /// </summary>
        public string RemoveRows()
        {
            string message = _statement.RemoveRows(new[] { _selectedRow });
            Draw();
            return message;
        }

        /// <summary>
        /// Inserts exactly one column of the given kind at the selected column index.
        /// </summary>
        public void InsertColumns(ColumnType columnType)
        {
            _statement.InsertColumns(columnType, _selectedColumn, 1);
            Draw();
        }

        public void RemoveColumns()
        {
            _statement.RemoveColumns(new[] { _selectedColumn });
            Draw();
        }

        /// <summary>
        /// Changes the type of the selected row only.
        /// </summary>
        public void UpdateRowType(RowType rowType)
        {
            _statement.UpdateRowType(rowType, _selectedRow);
            Draw();
        }

        public void UpdateColumnType(ColumnType columnType)
        {
            _statement.UpdateColumnType(columnType, _selectedColumn);
            Draw();
        }

        /// <summary>
        /// The indices are passed through as given rather than taken from the selection.
        /// </summary>
        public void UpdateColumnOperands(int columnIndex, int operandColumnIndex, int operandIndex)
        {
            _statement.UpdateColumnOperand(columnIndex, operandColumnIndex, operandIndex);
            Draw();
        }

        /// <summary>
        /// This method and the two below take the target row as an argument rather than from the
        /// selection, and return the statement's message after redrawing.
        /// </summary>
        public string AddAccounts(AccountCollection accounts, Row row)
        {
            string message = _statement.AddAccountsToRow(accounts, row);
            Draw();
            return message;
        }

        public string AddAccountRanges(AccountRangeCollection accountRanges, Row row)
        {
            string message = _statement.AddAccountRangesToRow(accountRanges, row);
            Draw();
            return message;
        }

        public string AddAccountTypes(AccountTypeCollection accountTypes, Row row)
        {
            string message = _statement.AddAccountTypesToRow(accountTypes, row);
            Draw();
            return message;
        }

        /// <summary>
        /// Removes the named accounts from the statement as a whole, not just from the selected
        /// row.
        /// </summary>
        public void RemoveAccounts(Collection<string> accounts)
        {
            _statement.RemoveAccounts(accounts);
            Draw();
        }

        /// <summary>The accounts of the selected row (the ones a roll-up combines).</summary>
        public AccountCollection GetRollupAccounts()
        {
            // Names are matched exactly against the statement's accounts. A name with no matching
            // account is skipped, so the result can hold fewer entries than the row has names.
            var accounts = new AccountCollection();
            foreach (string name in _statement.GetRowAccountNames(_selectedRow))
            {
                Account account = _statement.Accounts.FirstOrDefault(a => a.Name == name);
                if (account != null)
                {
                    accounts.Add(account);
                }
            }
            return accounts;
        }

        /// <summary>Combines the selected account row with the account rows below it up to the next other row.</summary>
        public void RollupSelectedRows()
        {
            // Collects consecutive account rows starting at the selection. With rows 5, 6 and 7 of
            // account type and row 8 a subtotal, selecting row 5 rolls up 5, 6 and 7. If the
            // selected row is not an account row, or lies past the end, the list stays empty and
            // nothing changes.
            var rows = new List<int>();
            for (int r = _selectedRow; r < _statement.Rows.Count && _statement.Rows[r].RowType == RowType.Account; r++)
            {
                rows.Add(r);
            }
            if (rows.Count > 0)
            {
                _statement.RollupRows(rows.ToArray());
                Draw();
            }
        }

        public void SplitOutSelectedAccounts(int startingRowIndex, Collection<string> accounts)
        {
            // The starting row comes from the caller, not from the selection.
            _statement.SplitOutRows(startingRowIndex, accounts);
            Draw();
        }

        public void DisplayZeroBalanceRows(bool enabled)
        {
            // Redraws so that every row's hidden state is set again from the statement.
            _statement.DisplayZeroBalanceRows(enabled);
            Draw();
        }

        public void ResetStatement(Statement statement)
        {
            // Detaching before the swap stops the old statement's events from redrawing this
            // sheet. The new statement is then attached and drawn at once.
            Detach();
            _statement = statement;
            Attach();
            Draw();
        }

        public void SaveAsTemplate(string fileName, string templateName)
        {
            // Nothing on the sheet changes, so there is no redraw.
            _statement.SaveAsTemplate(fileName, templateName);
        }

        /// <summary>The amounts of the statement's rounding adjustments; true when the statement needs its out-of-balance row.</summary>
        public bool DisplayOutOfBalanceRow(Collection<double> outOfBalanceValues)
        {
            // Appends to the caller's collection without clearing it, so values already there
            // stay, and a null RoundingAdjustments adds nothing. The return value comes from
            // NeedsRoundOffAccount either way.
            if (_statement.RoundingAdjustments != null)
            {
                foreach (double value in _statement.RoundingAdjustments)
                {
                    outOfBalanceValues.Add(value);
                }
            }
            return _statement.NeedsRoundOffAccount();
        }

        public void VerifyOutOfBalance(Collection<double> outOfBalanceValues, int divideBy, bool showDecimal)
        {
            // The balance fields are recomputed and the sheet redrawn only when the statement
            // finds a round-off error in the given values.
            if (_statement.HasRoundOffError(outOfBalanceValues))
            {
                UpdateWithRounding(divideBy, showDecimal);
            }
        }

        public void UpdateWithRounding(int divideBy, bool showDecimal)
        {
            // divideBy and showDecimal are passed straight to the statement, and the whole sheet
            // is then redrawn.
            _statement.UpdateAllBalanceFields(divideBy, showDecimal);
            Draw();
        }

        public void ProtectSheet()
        {
            // Protect is called with no password or options, so Excel applies its default
            // protection.
            _sheet.Protect();
        }

        public void UnprotectSheet()
        {
            _sheet.Unprotect();
        }

        /// <summary>Gives the sheet back: the statement's events are let go and its cells cleared.</summary>
        public void ReleaseWorksheet()
        {
            // Detaching first stops later statement events from reaching the sheet. Once _sheet is
            // null, Draw returns at once and CodeName and Name give null.
            Detach();
            if (_sheet != null)
            {
                _sheet.Cells.Clear();
            }
            _sheet = null;
        }

        #endregion
    }
}
