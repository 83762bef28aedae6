using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using System.Xml.Schema;
using Fsd.Common;
using Fsd.Common.QBAccess;
using StatementModel.ColumnStrategies;
using StatementModel.Properties;
using StatementModel.RowStrategies;

namespace StatementModel
{
    /// <summary>
    /// A Statement is a financial statement that is made up of Rows and Columns.
    /// Balances are calculated based on the the contents of the Columns.
    /// </summary>
    public partial class Statement : StatementBase
    {
        #region RowType Specific Calculations

        /// <summary>
        /// Update visibility of totals that are disabled or hidden if auto hide totals is on.
        /// </summary>
        /// <param name="groupRows">A List of row indexes.</param>
        private void UpdateGroupVisibility(List<int> groupRows)
        {
            foreach (int groupIndex in groupRows)
            {
                Row groupRow = Rows.GetRowAt(groupIndex);
                RowReferenceInfo[] references = groupRow.GetOperandRowInfo(RowType.None);

                List<int> indexes = new List<int>();
                foreach (RowReferenceInfo reference in references)
                {
                    Row targetRow = Rows[reference.RowName];
                    int index = Rows.IndexOf(targetRow);

                    if (index != -1)
                    {
                        indexes.Add(Rows.IndexOf(targetRow));
                    }
                    else
                    {
                        // A reference whose row is no longer in Rows is dropped from the group so
                        // the next pass does not see it again.
                        groupRow.RemoveRowByName(reference.RowName);
                    }
                }
                indexes.Sort();

                // Iteratively check if any rows in the group are visible
                bool doSummaryDisplay = false;
                // indexes is sorted, so the loop stops at the first visible member in row order. A
                // group with no visible member, or an empty group, hides its summary rows.
                foreach (int rowIndex in indexes)           
                {
                    Row row = Rows[rowIndex];
                    if (row.IsVisible)
                    {
                        doSummaryDisplay = true;
                        break;
                    }
                }
                // Add footer or subtotal back into left over portion of group
                indexes.Add(groupIndex);

                // Make this group visible/non-visible adding underline styles to balance lines
                foreach (int rowIndex in indexes)           
                {
                    Row row = Rows[rowIndex];
                    // Account rows keep the visibility set by the zero-balance rules; only
                    // non-account members and the group row follow the group.
                    if ((row.RowType != RowType.Account) && (row.IsVisible != doSummaryDisplay))
                    {
                        //only subs and footers should be visible
                        if ((row.RowType == RowType.GroupSubtotal) && (!row.Equals(groupRow))) continue;

                        row.IsVisible = doSummaryDisplay;
                        OnRowVisibilityChanged(row, rowIndex, row.IsVisible);
                    }
                }
            }            
        }

        /// <summary>
        /// Update the underline styling on row and in the Columns collection to indicate the last row in the
        /// group that is currently visible.
        /// </summary>
        /// <param name="totalRows">A List of row indexes.</param>
        private void UpdateUnderlineRows(List<int> totalRows)
        {
            foreach (int totalIndex in totalRows)
            {
                Row total = Rows.GetRowAt(totalIndex);
                // The out-of-balance row is skipped both as a total and as an operand, so it never
                // gets underline styling.
                if ((total.IsVisible) && (total.AmountFormulaOperands != null) && (!String.Equals(total.Name, OutOfBalance, StringComparison.CurrentCultureIgnoreCase)))
                {
                    RowReferenceInfo[] references = total.GetOperandRowInfo(RowType.None);

                    List<int> indexes = new List<int>();
                    foreach (RowReferenceInfo reference in references)
                    {
                        Row targetRow = Rows[reference.RowName];

                        if ((targetRow != null) && (!String.Equals(targetRow.Name, OutOfBalance, StringComparison.CurrentCultureIgnoreCase))
                            && (Rows.IndexOf(targetRow) < totalIndex))
                        {
                            indexes.Add(Rows.IndexOf(targetRow));
                        }
                    }
                    indexes.Sort();

                    bool underlined = false;
                    // Walking backwards from the total, only the nearest visible operand above it
                    // is underlined, and every other visible operand has its underline removed.
                    // Operands at or below the total and the out-of-balance row are not
                    // considered.
                    for (int j = indexes.Count - 1; j >= 0; --j)
                    {
                        Row targetRow = Rows[indexes[j]];
                        if (targetRow.IsVisible)
                        {
                            this.SetUnderlineStyle(targetRow, indexes[j], !underlined);
                            underlined = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the styling that indicates the range of rows that is totalled.
        /// </summary>
        private void UpdateBalanceStyles()
        {
            List<int> groupRows = this.GetIndexesOfRows(RowType.GroupSubtotal);
            List<int> groupFooters = this.GetIndexesOfRows(RowType.GroupFooter);
            List<int> sectionHeaders = this.GetIndexesOfRows(RowType.SectionHeader);
            List<int> subtotalRows = this.GetIndexesOfRows(RowType.Subtotal);
            List<int> totalRows = this.GetIndexesOfRows(RowType.Total);

            // Visibility must be settled before the underline and balance passes because both of
            // them read IsVisible.
            this.UpdateGroupVisibility(groupRows);
            this.UpdateGroupVisibility(groupFooters);

            this.UpdateUnderlineRows(groupRows);
            this.UpdateUnderlineRows(groupFooters);
            this.UpdateUnderlineRows(subtotalRows);
            this.UpdateUnderlineRows(totalRows);

            // When a statement has no section headers, column header rows mark where sections
            // begin. If neither kind of row exists, currentSectionHeader stays 0.
            if (sectionHeaders.Count == 0) sectionHeaders = this.GetIndexesOfRows(RowType.ColumnHeader);

            int sectionHeaderIndex = 0;
            int currentSectionHeader = (sectionHeaders.Count > 0) ? sectionHeaders[0] : 0;
            groupFooters.AddRange(groupRows);
            // Group footers come first and group subtotals follow them; the list is not re-sorted,
            // so the pairing with currentSectionHeader relies on this order, and groupFooters
            // itself is extended here, so it must not be reused after this point.
            foreach (int groupIndex in groupFooters)
            {
                Row groupRow = Rows.GetRowAt(groupIndex);
                if (!groupRow.IsVisible) continue;

                RowReferenceInfo[] references = groupRow.GetRowInfo(RowType.Account);

                List<int> indexes = new List<int>();
                foreach (RowReferenceInfo reference in references)
                {
                    Row targetRow = Rows[reference.RowName];
                    indexes.Add(Rows.IndexOf(targetRow));
                }
                indexes.Sort();

                Row lastRow = null;
                int lastIndex = -1;
                Row firstRow = null;
                int firstIndex = -1;
                // A group that lies after the current section header gets the "C"/"U" bracket
                // styles: the first visible account closes the range (C) and the last visible one
                // is underlined (U). A group at or before the header only has its last visible
                // account underlined.
                if (groupIndex > currentSectionHeader)
                {
                    if (indexes.Count == 1)
                    {
                        if (Rows[indexes[0]].IsVisible)
                        { 
                            int index = indexes[0];
                            lastRow = firstRow = Rows[index];
                            lastIndex = firstIndex = index;
                        }
                    }
                    else
                    {
                        // In this pass lastRow keeps the first visible account by index and
                        // firstRow ends up as the last one. Each earlier visible row is reset to
                        // the plain style as the next visible one replaces it, so only the two
                        // ends keep a bracket style.
                        for (int i = 0; i < indexes.Count; ++i)
                        {
                            int index = indexes[i];
                            Row targetRow = Rows[index];
                            if (targetRow.IsVisible)
                            {
                                if (lastRow == null)
                                {
                                    lastRow = targetRow;
                                    lastIndex = index;
                                }

                                if (firstRow != null)
                                {
                                    // firstIndex equals lastIndex only when the row being restyled
                                    // is the first visible row, which takes the closing "C" style;
                                    // rows in the middle get the plain style.
                                    string amountStyle = (firstIndex != lastIndex)
                                       ? StyleResources.StyleAmounts
                                       : StyleResources.StyleAmountsC;

                                    this.SetBalanceStyle(amountStyle, StyleResources.StylePercent, firstRow, firstIndex);
                                }
                                firstRow = targetRow;
                                firstIndex = index;
                            }
                        }
                    }

                    if (lastRow != null) 
                    {
                        // A single visible account is both the start and the end of the range, so
                        // it gets the combined closing-and-underline style.
                        if (lastIndex == firstIndex)
                        {
                            SetBalanceStyle(StyleResources.StyleAmountsCU, StyleResources.StylePercentU, lastRow, lastIndex);
                        }
                        else
                        {
                            SetBalanceStyle(StyleResources.StyleAmountsC, StyleResources.StylePercent, lastRow, lastIndex);

                            if (firstRow != null)
                            {
                                SetBalanceStyle(StyleResources.StyleAmountsU, StyleResources.StylePercentU, firstRow, firstIndex);
                            }
                        }

                        // Resetting these fields here has no effect on later groups, because they
                        // are declared again inside the loop for each group.
                        firstRow = null;
                        lastRow = null;
                        lastIndex = firstIndex = -1;
                        ++sectionHeaderIndex;

                        // Once a group past the header has been styled, the method moves to the
                        // next section header. If there are no more headers, Rows.Count is used so
                        // that no later group index can pass it again. Example: with headers at 3
                        // and 10, groups at 8 and 12 both compare against 3, then 10.
                        currentSectionHeader = (sectionHeaders.Count > sectionHeaderIndex) ? sectionHeaders[sectionHeaderIndex] : Rows.Count;
                    }
                }
                else
                {
                    int prevIndex = -1;
                    for (int i = 0; i < indexes.Count; ++i)
                    {
                        int index = indexes[i];
                        if (Rows[index].IsVisible)
                        {
                            if (prevIndex != -1)
                            {
                                // The previous visible row loses any underline it took when it was
                                // the latest visible row. After the loop only prevIndex, the last
                                // visible account, keeps the underline.
                                this.SetBalanceStyle(StyleResources.StyleAmounts, StyleResources.StylePercent, Rows[prevIndex], prevIndex);
                            }
                            prevIndex = (int)index;
                            // Whether a row is treated as last depends on its position in indexes,
                            // not on whether it is visible. The fix-up after the loop makes sure
                            // the last visible row is underlined even when hidden rows follow it.
                            string amountStyle = (i < indexes.Count - 1) ? StyleResources.StyleAmounts : StyleResources.StyleAmountsU;
                            string percentStyle = (i < indexes.Count - 1) ? StyleResources.StylePercent : StyleResources.StylePercentU;
                            this.SetBalanceStyle(amountStyle, percentStyle, Rows[index], index);
                        }
                    }

                    if (prevIndex != -1)
                    {
                        this.SetBalanceStyle(StyleResources.StyleAmountsU, StyleResources.StylePercentU, Rows[prevIndex], prevIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Set the underline style on the row and the appropriate Column styles.
        /// </summary>
        /// <param name="row">Row to set underline style on</param>
        /// <param name="rowIndex">Index of the row</param>
        /// <param name="doUnderline">A bool indicating whether the row should be underlined or not</param>
        private void SetUnderlineStyle(Row row, int rowIndex, bool doUnderline)
        {
            bool dispatchUpdates = false;
            for (int i = 0; i < Columns.Count; ++i)
            {
                string style = row.Cells[i].StyleName;
                // Only the underline variant of each cell's existing style is switched, so the
                // rest of the style is kept. A change notification is raised only when at least
                // one cell actually changed.
                string newStyle = (doUnderline) ? SwitchStyleToUnderline(style) : SwitchStyleToNoUnderline(style);
                if (!String.Equals(style, newStyle, StringComparison.CurrentCultureIgnoreCase))
                {
                    row.Cells[i].StyleName = newStyle;
                    dispatchUpdates = true;
                }
            }
            if (dispatchUpdates) OnRowChanged(row, rowIndex, false, true);
        }

        /// <summary>
        /// Set the underline style on the row to the balance style.
        /// </summary>
        /// <param name="balanceStyle">Style to use for balance columns</param>
        /// <param name="percentStyle">Style to use for percent columns</param>
        /// <param name="row">Row to set underline style on</param>
        /// <param name="rowIndex">Index of the row</param>
        private void SetBalanceStyle(string balanceStyle, string percentStyle, Row row, int rowIndex)
        {
            bool dispatchUpdates = false;
            for (int i = 0; i < Columns.Count; ++i)
            {
                Column column = Columns.GetColumnAt(i);
                // Only amount-like and percent-like columns are restyled; other columns keep their
                // cell styles.
                if ((column is AmountColumn) || (column is VarianceColumn) || (column is RowTotalColumn))
                {
                    if (!String.Equals(balanceStyle, row.Cells[i].StyleName, StringComparison.InvariantCulture))
                    {
                        row.Cells[i].StyleName = balanceStyle;
                        dispatchUpdates = true;
                    }
                }
                else if ((column is VariancePercentageColumn) || (column is PercentageOfTotalColumn) || (column is BudgetPercentageColumn))
                {
                    if (!String.Equals(percentStyle, row.Cells[i].StyleName, StringComparison.InvariantCulture))
                    {
                        row.Cells[i].StyleName = percentStyle;
                        dispatchUpdates = true;
                    }
                }
            }
            if (dispatchUpdates) OnRowChanged(row, rowIndex, true, true);
        }

        /// <summary>
        /// Get a list of indexes of rows of the specified type.
        /// </summary>
        /// <param name="rowType">Type of Row to find</param>
        /// <returns>A List that contains the indexes of the matching rows</returns>
        private List<int> GetIndexesOfRows(RowType rowType)
        {
            RowCollection rows = Rows.FindRowsOfType(rowType);
            List<int> indexes = new List<int>(rows.Count);
            foreach (Row row in rows)
            {
                indexes.Add((int)Rows.IndexOf(row));
            }
            indexes.Sort();
            return indexes;
        }
        #endregion

        #region Add/Remove Row Methods

        /// <summary>
        /// Update the calculations for group totals of the specified type.
        /// </summary>
        /// <param name="groupType">Type of group row</param>
        private void UpdateGroupTotals(RowType groupType)
        {
            RowCollection totalRows = Rows.FindRowsOfType(groupType);
            foreach (Row row in totalRows)
            {
                this.UpdateGroupTotal(row);
            }
        }

        /// <summary>
        /// Update the calculations for the specified group row.
        /// </summary>
        /// <param name="groupRow">Group row to update</param>
        private void UpdateGroupTotal(Row groupRow)
        {
            if (groupRow != null &&
                (groupRow.RowType == RowType.GroupFooter || groupRow.RowType == RowType.GroupSubtotal))
            {
                ExpandEquations(groupRow);
                OnRowChanged(groupRow, Rows.IndexOf(groupRow), false, false);
            }
        }

        /// <summary>
        /// Update the calculations for all total rows 
        /// </summary>
        private void UpdateTotalRows()
        {
            foreach (Row row in Rows)
            {
                if (row.RowType == RowType.Total || row.RowType == RowType.Subtotal)
                {
                    ExpandEquations(row);
                    OnRowChanged(row, Rows.IndexOf(row), false, false);
                }
            }
        }

        /// <summary>
        /// Removes each of the specified accounts from the row that uses it.
        /// </summary>
        /// <param name="accountNames">Names of the accounts to remove.</param>
        /// <returns>A <see cref="System.String"/> that lists the processed account names, one per line.</returns>
        public string RemoveAccounts(Collection<string> accountNames)
        {
            // A null or empty list returns an empty string; null or empty names in the list are
            // skipped rather than raising the ArgumentNullException that RemoveAccount would
            // throw.
            if (accountNames == null || accountNames.Count == 0) return String.Empty;

            // The names are copied first so the loop does not read accountNames while accounts are
            // being removed.
            string[] names = new string[accountNames.Count];
            accountNames.CopyTo(names, 0);

            StringBuilder removedNames = new StringBuilder();
            foreach (string name in names)
            {
                if (!String.IsNullOrEmpty(name))
                {
                    RemoveAccount(name);
                    // Every non-empty name is appended, even if no row used that account.
                    removedNames.AppendLine(name);
                }
            }
            return removedNames.ToString();
        }

        /// <summary>
        /// Removes the account from the row that uses it.
        /// </summary>
        /// <param name="accountName">Name of the account to remove.</param>
        /// <returns>The <see cref="Row"/> that used the account, or null if none did.</returns>
        /// <exception cref="System.ArgumentNullException">The value specified for accountName was null or empty.</exception>
        public Row RemoveAccount(string accountName)
        {
            if (String.IsNullOrEmpty(accountName))
                throw new ArgumentNullException("accountName");

            Row row = Rows.FindAccount(accountName);
            if (row != null)
            {
                RemoveAccount(accountName, row);
            }
            return row;
        }

        private void RemoveAccount(Account account, Row row)
        {
            if (row != null)
            {
                RemoveAccount(account.FullName, row);
            }
        }

        private void RemoveAccount(string accountName, Row row)
        {
            if (row != null)
            {
                // Removals through these overloads always mark the account as an ignored missing
                // account.
                RemoveAccount(accountName, row, true);
            }
        }

        private void RemoveAccount(string accountName, Row row, bool ignoreMissing)
        {
            if (row != null)
            {
                // The account is listed as missing and, by default, as ignored, before the row's
                // balance and description are recalculated. Each list is kept free of duplicates.
                row.AccountNames.Remove(accountName);
                if (!_missingAccounts.Contains(accountName)) _missingAccounts.Add(accountName);
                if (ignoreMissing && !_ignoredMissingAccounts.Contains(accountName)) _ignoredMissingAccounts.Add(accountName);
                OnAccountRemoved(accountName);
                UpdateRowBalanceAndDescription(row, accountName);
            }
        }
        #endregion

        #region Row Methods

        /// <summary>
        /// Find the index of the row that references the account.
        /// </summary>
        /// <param name="account">Account to find</param>
        /// <returns>An <see cref="System.Int32"/> that indicates the index of the 
        /// <see cref="Row"/> or -1 if the account is not used.
        /// </returns>
        public int FindAccount(Account account)
        {
            if (account == null) return -1;
            
            Row row = Rows.FindAccount(account.FullName);

            if (row == null) return -1;

            return Rows.IndexOf(row);
        }
        #endregion

        #region Header Methods

        /// <summary>
        /// Get the text of the column header
        /// </summary>
        /// <param name="columnIndex">Index of the column</param>
        /// <returns>The header text of the column, or an empty string if there is none</returns>
        public string GetHeaderText(int columnIndex)
        {
            Column column = Columns.GetColumnAt(columnIndex);
            if (column != null)
            {
                RowCollection headerRows = Rows.FindRowsOfType(RowType.ColumnHeader);
                if ((headerRows != null) && (headerRows.Count > 0))
                {
                    // The text comes from the first header row that has a cell at columnIndex;
                    // later header rows are not consulted.
                    foreach (Row row in headerRows)
                    {
                        if ((row != null) && (row.Cells.Count > columnIndex))
                        {
                            string text = row.Cells[columnIndex].Text;
                            return (!String.IsNullOrEmpty(text)) ? text : String.Empty;
                        }
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Set the text of the column header.
        /// </summary>
        /// <param name="header">New header text</param>
        /// <param name="columnIndex">Index of the column</param>
        public void UpdateHeaderText(string header, int columnIndex)
        {
            if (header == null) header = String.Empty;
            Column column = Columns.GetColumnAt(columnIndex);
            if (column != null)
            {
                RowCollection headerRows = Rows.FindRowsOfType(RowType.ColumnHeader);
                if ((headerRows != null) && (headerRows.Count > 0))
                {
                    foreach (Row row in headerRows)
                    {
                        // Every column header row gets the same text. A columnIndex at or beyond a
                        // header row's cell count throws here, unlike GetHeaderText, which checks
                        // the bounds.
                        row.Cells[columnIndex].Text = header;
                        OnRowChanged(row, Rows.IndexOf(row), false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Sets whether the row will reverse the sign of the calculated amount. This method will
        /// notify any bound listeners.
        /// </summary>
        /// <param name="rowNumber">Target row to reverse the sign of.</param>
        /// <param name="reverseSign">True to reverse the sign, false to leave as is.</param>
        public void ReverseSignAtRow(int rowNumber, bool reverseSign)
        {
            if ((rowNumber >= 0) && (rowNumber < Rows.Count))
            {
                Row row = Rows[rowNumber];
                if (row != null)
                {
                    row.ReverseSign = reverseSign;
                    UpdateRowBalanceFields(row);
                }
            }
        }

        /// <summary>
        /// Sets whether a row that has a zero balance should be displayed.  The system value
        /// to display zero balances must also be set to true for this row's value to have an effect.
        /// </summary>
        /// <param name="rowNumber">Target row to be set.</param>
        /// <param name="printZeroBalance">True to display even if balance is 0, false to hide.</param>
        public void SetPrintZeroBalanceAtRow(int rowNumber, bool printZeroBalance)
        {
            Row targetRow = Rows.GetRowAt(rowNumber);
            if (targetRow != null)
            {
                targetRow.PrintZeroBalance = printZeroBalance;
            }
        }

        /// <summary>
        /// Update the visibility of all zero balance rows in the rows collection.
        /// </summary>
        /// <param name="enable">True to show zero balance rows, false to hide them.</param>
        public void DisplayZeroBalanceRows(bool enable)
        {
            // Nothing is recalculated when the setting does not change; otherwise visibility is
            // updated first and styles after, since the styles depend on visibility.
            if (_showZeroBalanceRows != enable)
            {
                _showZeroBalanceRows = enable;
                DisplayZeroBalanceRows();
                UpdateBalanceStyles();
            }
        }

        /// <summary>
        /// Update the visibility of all account rows depending on the current setting of ShowZeroBalanceRows.
        /// </summary>
        internal void DisplayZeroBalanceRows()
        {
            RowCollection rows = Rows.FindRowsOfType(RowType.Account);
            Collection<int> indexes = Columns.FindBalanceIndexes();
            foreach (Row row in rows)
            {
                DisplayZeroBalanceRow(row, indexes);
            }
        }

        /// <summary>
        /// Update the visibility of the specified row depending on the current setting of ShowZeroBalanceRows.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="amountColumnIndexes"></param>
        internal void DisplayZeroBalanceRow(Row row, Collection<int> amountColumnIndexes)
        {
            bool visible = true;
            // A zero-balance account row is hidden only when the global setting is off and the
            // row's own PrintZeroBalance flag is false.
            if (!_showZeroBalanceRows && row.IsZeroBalanceRow(amountColumnIndexes))
            {
                visible = row.PrintZeroBalance;
            }
            // The visibility event is raised only on an actual change.
            if (visible != row.IsVisible)
            {
                row.IsVisible = visible;
                OnRowVisibilityChanged(row, Rows.IndexOf(row), row.IsVisible);
            }
        }


        /// <summary>
        /// Gets the description for a specific Row.
        /// </summary>
        /// <param name="targetRow">Row to get the description from</param>
        /// <returns>A <see cref="System.String"/> that indicates the description for the
        /// specified row</returns>
        public string GetRowDescription(Row targetRow)
        {
            if (targetRow == null)
                throw new ArgumentNullException("targetRow");

            string retVal = "";

            int descColIndex = Columns.GetDescriptionColumnIndex();
            if (descColIndex >= 0 && descColIndex < targetRow.Cells.Count)
            {
                retVal = targetRow.Cells[descColIndex].Text;
            }

            return retVal;
        }

        /// <summary>
        /// Modifies the description for a row.  This method will notify any bound listeners.
        /// </summary>
        /// <param name="text">New description for the row.</param>
        /// <param name="targetRow">Target row to modify.</param>
        public void UpdateRowDescription(string text, int targetRow)
        {
            if (text == null)
                text = "";

            Row row = Rows.GetRowAt(targetRow);
            if (row != null)
            {
                row.Description = text;
                int descColIndex = Columns.GetDescriptionColumnIndex();
                if (descColIndex >= 0 && descColIndex < row.Cells.Count)
                {
                    row.Cells[descColIndex].Text = text;
                    OnRowChanged(row, targetRow, false, false);
                }
            }
        }

        public void UpdateRowType(RowType newType, int rowIndex)
        {
            if (rowIndex < 0) throw new ArgumentException(ErrorMessageResources.InvalidRow);

            Row oldRow = Rows.GetRowAt(rowIndex);

            Row newRow = null;
            RowCollection removedRows = new RowCollection();
            bool changedRow = false;

            if (oldRow == null)
            {
                // An index past the end fills the gap with text rows before the requested row is
                // inserted. Example: with 5 rows and rowIndex 7, text rows go at 5 and 6 and the
                // new row at 7.
                for (int i = Rows.Count; i < rowIndex; ++i)
                {
                    this.InsertRow(RowType.Text, i);
                }
                newRow = this.InsertRow(newType, rowIndex);
                changedRow = true;
            }
            else if (oldRow.RowType != newType)
            {
                // Changing a Subtotal into a Total leaves the row in place. changedRow stays
                // false, so no recalculation or notification follows.
                if ((oldRow.RowType != RowType.Subtotal) || (newType != RowType.Total))
                {
                    RowCollection groupSubtotalRows = new RowCollection();
                    Row removedRow = this.RemoveRowWithoutNotification(rowIndex, groupSubtotalRows);
                    string text = String.Empty;
                    int descColIndex = Columns.GetDescriptionColumnIndex();
                    // The bounds check is made on oldRow but the text is read from removedRow, the
                    // row that was removed at the same index.
                    if (descColIndex >= 0 && oldRow.Cells.Count > descColIndex)
                    {
                        text = removedRow.Cells[descColIndex].Text;
                    }

                    newRow = this.InsertRowWithoutNotification(newType, rowIndex, text, removedRows);
                    changedRow = true;
                    // Totals are recalculated right after the swap and again in the common block
                    // below, after the group totals are updated.
                    this.UpdateTotalRows();
                }
            }

            if (changedRow && (newRow != null))
            {
                this.OnRowChanged(newRow, rowIndex, true, false);
                this.UpdateGroupTotals(RowType.GroupSubtotal);
                this.UpdateGroupTotals(RowType.GroupFooter);
                this.UpdateTotalRows();
                this.UpdateBalanceStyles();
                // Column header rows carry the header text, so the columns are synced to them
                // again.
                if (newType == RowType.ColumnHeader)
                {
                    //re-sync my column headers
                    this.UpdateColumnHeaders();
                }
            }
        }

        #endregion

        #region Column Methods

        /// <summary>
        /// Updates the class filter for all columns on the statement to the passed in value. 
        /// This method will notify any bound listeners and mark the <see cref="StatementModel.StatementBook">StatementBook</see>
        /// as dirty.
        /// </summary>
        /// <param name="classList"><see cref="Quatalor.Common.QBAccess.FilterNamesCollection">List of classes</see> to filter with.</param>
        public void UpdateAllColumnsClass(FilterNamesCollection classList)
        {
            for (int i = 0; i < Columns.Count; ++i)
            {
                this.UpdateColumnClass(classList, i);
            }
            // The statement-level filter is stored and the event is raised only after every column
            // has been updated.
            ClassFilter = classList;
            this.OnClassFilterChanged();
        }

        /// <summary>
        /// Updates the class filter for the specified column to the passed in value. 
        /// This method will notify any bound listeners and mark the <see cref="StatementModel.StatementBook">StatementBook</see>
        /// as dirty.
        /// </summary>
        /// <param name="classList"><see cref="Quatalor.Common.QBAccess.FilterNamesCollection">List of classes</see> to filter with.</param>
        /// <param name="columnIndex">Index of the column to set class for</param>
        public void UpdateColumnClass(FilterNamesCollection classList, int columnIndex)
        {
            Column column = Columns.GetColumnAt(columnIndex);
            // A column whose ClassNames is null is skipped, and so is one that already has this
            // filter. Synced columns get the same filter, and the statement is marked dirty once
            // per changed column.
            if (column != null && column.ClassNames != null && !column.ClassNames.Equals(classList))
            {
                column.UpdateClass(classList);
                ColumnReferenceInfo[] references = column.GetSyncInfo();
                ColumnCollection columns = this.GetColumnsFromReferenceInfo(references);

                foreach (Column c in columns)
                {
                    c.UpdateClass(classList);
                }
                this.OnStatementDirtied();
            }
        }

        public void ValidateClassFilters(FilterNamesCollection newClientClassList)
        {
            ClassFilter = ClassFilter.ScrubFilterList(newClientClassList);

            for (int i = 0; i < Columns.Count; ++i)
            {
                Column column = Columns.GetColumnAt(i);
                if (column != null)
                {
                    // Each column's filter is scrubbed against the new client list and reapplied,
                    // so columns that did not change are not dirtied.
                    var newColumnClassList = column.ClassNames.ScrubFilterList(newClientClassList);
                    UpdateColumnClass(newColumnClassList, i);
                }
            }
        }

        public void UpdateAllColumnsJob(FilterNamesCollection jobList)
        {
            for (int i = 0; i < Columns.Count; ++i)
            {
                this.UpdateColumnJob(jobList, i);
            }
            JobFilter = jobList;
            this.OnJobFilterChanged();
        }

        /// <summary>
        /// Updates the job filter for the specified column to the passed in value. 
        /// This method will notify any bound listeners and mark the <see cref="StatementModel.StatementBook">StatementBook</see>
        /// as dirty.
        /// </summary>
        /// <param name="jobList">List of jobs to filter with.</param>
        /// <param name="columnIndex">Index of the column to set job for</param>
        public void UpdateColumnJob(FilterNamesCollection jobList, int columnIndex)
        {
            Column column = Columns.GetColumnAt(columnIndex);
            // Unlike the class filter, JobNames is not checked for null here.
            if (column != null && !column.JobNames.Equals(jobList))
            {
                column.UpdateJob(jobList);
                ColumnReferenceInfo[] references = column.GetSyncInfo();
                ColumnCollection columns = this.GetColumnsFromReferenceInfo(references);

                foreach (Column c in columns)
                {
                    c.UpdateJob(jobList);
                }
                this.OnStatementDirtied();
            }
        }

        public void ValidateJobFilters(FilterNamesCollection jobList)
        {
            JobFilter = JobFilter.ScrubFilterList(jobList);

            for (int i = 0; i < Columns.Count; ++i)
            {
                Column column = Columns.GetColumnAt(i);
                if (column != null)
                {
                    var newColumnJobList = column.JobNames.ScrubFilterList(jobList);
                    UpdateColumnJob(newColumnJobList, i);
                }
            }
        }

        /// <summary>
        /// Converts the specified column to the parameter type and notifies listeners.
        /// </summary>
        /// <param name="newType">The type to convert the column to.</param>
        /// <param name="columnIndex">Index of column to convert.</param>
        public void UpdateColumnType(ColumnType newType, int columnIndex)
        {
            this.UpdateColumnType(newType, columnIndex, false);
        }

        /// <summary>
        /// Converts the specified column to the parameter type and notifies listeners.
        /// </summary>
        /// <param name="newType">The type to convert the column to.</param>
        /// <param name="columnIndex">The index of the column to convert.</param>
        /// <param name="dispatchUpdates">True to dispatch update events.</param>
        public void UpdateColumnType(ColumnType newType, int columnIndex, bool dispatchUpdates)
        {
            if (columnIndex < 0) throw new ArgumentException(ErrorMessageResources.InvalidColumn);

            // The old first operand is read before the column is replaced, because the replacement
            // loses it.
            string oldOperand1Name = GetFirstOperandNameFrom(columnIndex);
            Column oldColumn = Columns.GetColumnAt(columnIndex);
            Column newColumn = null;

            // Insert empty columns if original columns is null
            if (oldColumn == null)
            {
                // An index past the end fills the gap with blank columns before the new column is
                // inserted.
                for (int i = Columns.Count; i < columnIndex; ++i)
                {
                    this.InsertColumn(ColumnType.Blank, i, dispatchUpdates);
                }
                newColumn = InsertColumn(newType, columnIndex, dispatchUpdates);
                // On this insert path the default operands are not recomputed and the balance
                // styles are not refreshed.
                UpdateRelatedColumns(newColumn, newColumn.Operand1Name);
            }
            else if (oldColumn.ColumnType != newType)
            {
                // The column is replaced without notification; one ColumnChanged event is raised
                // after styles are recalculated.
                this.RemoveColumnWithoutNotification(columnIndex);
                newColumn = this.InsertColumnWithoutNotification(newType, columnIndex, dispatchUpdates);

                this.UpdateBalanceStyles();
                this.OnColumnChanged(newColumn, columnIndex, true);

                // Default operands are recomputed for every column because the replaced column may
                // have been one of their operands.
                for (int i = 0; i < Columns.Count; ++i)
                {
                    SetDefaultOperandColumns(Columns[i], i, Columns);
                }

                // Columns tied to both the old and the new first operand are refreshed, since the
                // operand can differ after the change of type.
                this.UpdateRelatedColumns(newColumn, oldOperand1Name);
                this.UpdateRelatedColumns(newColumn, newColumn.Operand1Name);
            }

            if (newColumn != null)
            {
                this.UpdateColumnHeader(newColumn, columnIndex, false);

                if (newColumn.DirtyOnChange)
                {
                    this.OnStatementDirtied();
                }
            }
        }

        /// <summary>
        /// Renames the column at the specified index to a unique name made from the new name
        /// followed by the first free number starting at index.
        /// </summary>
        /// <param name="columnIndex">Index of the column to rename</param>
        /// <param name="newName">The common part of the new column name</param>
        /// <param name="index">First number to try after the common name; negative values are treated as 0</param>
        public void ReplaceColumnName(int columnIndex, string newName, int index)
        {
            if (String.IsNullOrEmpty(newName)) return;
            if (index < 0) index = 0;
            Column column = Columns.GetColumnAt(columnIndex);

            if (column != null)
            {
                column.Name = this.CreateUniqueColumnName(newName, index);
            }
        }

        /// <summary>
        /// Checks whether no column in this statement book uses the specified name.
        /// </summary>
        /// <remarks>
        /// Checks only those statements which share configurations since
        /// a column name must be unique within such a set of statements.
        /// </remarks>
        /// <param name="columnName">Column name to check.</param>
        internal bool IsUniqueColumnName(string columnName)
        {
            // check the whole statement book
            if (StatementBook != null && StatementBook.Statements.Count > 0)
                return StatementBook.IsUniqueColumnName(columnName);

            // if not in a book, just check this statement's columns
            return Columns[columnName] == null;
        }

        /// <summary>
        /// Generates a unique column name for the current letter and column index.
        /// </summary>
        /// <param name="commonName">Common string for column name, prepended to column index.</param>
        /// <param name="columnIndex">Starting column index to use.</param>
        /// <returns>New unique column name.</returns>
        internal string CreateUniqueColumnName(string commonName, int columnIndex)
        {
            var index = columnIndex;
            var newName = String.Format(CultureInfo.CurrentCulture, "{0}{1}", commonName, index);
            // Numbers are tried upward from columnIndex until a name is free, so the result can
            // have a higher number than requested. Example: "Amount0" is taken, so "Amount1" is
            // returned.
            while (!IsUniqueColumnName(newName))
            {
                index++;
                newName = String.Format(CultureInfo.CurrentCulture, "{0}{1}", commonName, index);
            }

            return newName;
        }

        /// <summary>
        /// Creates the name for a new column that is based on this localizations
        /// style of naming new columns. For instance U.S. statements would have
        /// columns named as 'Amount0', 'Amount1'.
        /// </summary>
        /// <param name="newColumn">The column being checked.</param>
        /// <param name="columnIndex">The index of the column.</param>
        /// <returns>A <see cref="String"/> with the name of the column.</returns>
        internal virtual string CreateNewColumnName(Column newColumn, int columnIndex)
        {
            return CreateUniqueColumnName(newColumn.ColumnType.ToString(), columnIndex);
        }

        /// <summary>
        /// Updates the operand for the AmountColumn at the columnIndex and the sibling operand specified
        /// by operandIndex that is also located at columnIndex fires a Statement.ColumnChanged event.
        /// operandIndex is 1 based: 1 = Operand1Name, 2 = Operand2Name
        /// </summary>
        /// <param name="columnIndex">Target column.</param>
        /// <param name="operandColumnIndex">Source column to use as the operand.</param>
        /// <param name="operandIndex">1 or 2 indicating which operand to change.</param>
        public void UpdateColumnOperand(int columnIndex, int operandColumnIndex, int operandIndex)
        {
            StatementModel.Column column = Columns.GetColumnAt(columnIndex);
            StatementModel.Column operand = Columns.GetColumnAt(operandColumnIndex);
            if (column != null && operand != null)
            {
                UpdateColumnOperand(operand.Name, columnIndex, column, operandIndex, true);
            }
        }

        /// <summary>
        /// Updates the operand for the AmountColumn at the columnIndex and the sibling operand specified
        /// by operandIndex that is also located at columnIndex fires a Statement.ColumnChanged event.
        /// operandIndex is 1 based: 1 = Operand1Name, 2 = Operand2Name
        /// </summary>
        /// <param name="operand">New operand name.</param>
        /// <param name="columnIndex">Target column index.</param>
        /// <param name="column">The target column to update.</param>
        /// <param name="operandIndex">The 2 in operand2.</param>
        /// <param name="notify">True to notify column changed, false to not.</param>
        private void UpdateColumnOperand(string operand, int columnIndex, Column column, int operandIndex, bool notify)
        {
            if (string.IsNullOrEmpty(operand) || column == null) return;

            // operandIndex arrives 1-based and becomes 0-based here: 0 selects Operand1Name and
            // any other value selects Operand2Name.
            operandIndex--;
            string targetOperand = operandIndex == 0 ? column.Operand1Name : column.Operand2Name;

            if (!string.Equals(operand, targetOperand))
            {
                Column newBaseColumn = Columns[operand];
                Column oldOperand1 = Columns[column.Operand1Name];
                Column oldOperand2 = Columns[column.Operand2Name];
                // Both operands are removed and re-added in slot order, position 1 before position
                // 0, so the replaced operand lands in its own slot.
                column.RemoveColumn(oldOperand1);
                column.RemoveColumn(oldOperand2);
                if (operandIndex == 0)
                    oldOperand1 = newBaseColumn;
                else
                    oldOperand2 = newBaseColumn;
                column.AddColumnAt(1, oldOperand2);
                column.AddColumnAt(0, oldOperand1);

                // When the first operand ends up empty, the second one is used as the first.
                if (string.IsNullOrEmpty(column.Operand1Name))
                    column.Operand1Name = column.Operand2Name;

                //refresh formula values
                UpdateEquations();

                if (notify)
                    OnColumnChanged(column, columnIndex, false);
            }
        }

        /// <summary>
        /// Changes the date range for this statement.  Only valid for Income and Cash Flow statements.
        /// </summary>
        /// <param name="dateRange">New date range for the statement.</param>
        /// <returns>True if the range was successfully changed.</returns>
        internal bool ChangeStatementDateRange(DateRange dateRange)
        {
            if (dateRange != null)
            {
                _dateRange = dateRange;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether a date range is valid for this statement.
        /// </summary>
        /// <remarks>
        /// By default, just checks that the from date is not after
        /// the to date. Inherited classes may have other rules.
        /// </remarks>
        /// <param name="fromDate">From date of the date range.</param>
        /// <param name="toDate">To date of the date range.</param>
        /// <returns>A <see cref="bool"/> that indicates whether the date range can be used.</returns>
        public virtual bool IsValidDateRangeForStatement(DateTime fromDate, DateTime toDate)
        {
            // A range whose start equals its end is valid.
            return (fromDate.CompareTo(toDate) <= 0);
        }

        /// <summary>
        /// Determines if the specified period and increment is valid for this statement type.
        /// </summary>
        /// <remarks>
        /// By default, calls the new <see cref="IsValidDateRangeForStatement"/> method, and verifies date ranges from 
        /// the start of the fiscal year.  Inherited classes make verify additional ranges, and they allow rows to
        /// have a more strict rule set than columns.
        /// </remarks>
        /// <param name="period">Period type.</param>
        /// <param name="increment">Period increment.</param>
        /// <returns>A <see cref="System.Boolean"/> that indicates whether the period and increment can be used.</returns>
        public virtual bool IsValidPeriodForStatement(PeriodType period, int increment)
        {
            // Without a book or client info there is no fiscal year to measure from, so every
            // period is accepted.
            if (StatementBook != null && StatementBook.ClientInfo != null)
            {
                DateInfo dateInfo = new DateInfo(period, increment);
                DateRange dateRange = dateInfo.GetDateRange(DateRange, StatementBook.ClientInfo.FirstMonthFiscalYear);

                return IsValidDateRangeForStatement(dateRange.FromDate, dateRange.ToDate);
            }
            return true;
        }

        /// <summary>
        /// Determine whether the specified date is valid for the row.
        /// </summary>
        /// <param name="period">Type of period used for date range</param>
        /// <param name="increment">Increment of period used</param>
        /// <param name="rowIndex">Row to test with the rules</param>
        /// <returns>True if valid, otherwise, false</returns>
        public virtual bool IsValidPeriodForRow(PeriodType period, int increment, int rowIndex)
        {
            return IsValidPeriodForStatement(period, increment);
        }

        /// <summary>
        /// Updates the absolute date range of any non-variable DateInfo column in this statement.
        /// </summary>
        /// <remarks>
        /// Also updates dependent columns.
        /// </remarks>
        /// <param name="startDate">The start date to be used when calculating the new date range.</param>
        /// <param name="endDate">The end date to be used when calculating the new date range.</param>
        /// <param name="targetColumn">The target column to be changed.</param>
        public void UpdateColumnAbsoluteDateRange(DateTime startDate, DateTime endDate, int targetColumn)
        {
            Column column = Columns.GetColumnAt(targetColumn);
            if (column != null)
            {
                DateRange dateRange = new DateRange();
                dateRange.ToDate = endDate;
                // Retained earnings columns always start at a fixed early date and ignore
                // startDate; synced columns are still passed the original startDate.
                if (StatementTypes == StatementTypes.RetainedEarnings)
                {
                    // RE statements should use a range from the beginning of time,
                    // but we need some value here to avoid weirdness on the VB side.
                    // Make it a long time before QB existed...
                    dateRange.FromDate = new DateTime(1970, 01, 01);
                }
                else
                {
                    dateRange.FromDate = startDate;
                }

                // avoid a state where the dates made it over and not the range
                if (!(column.DateInfo.IsAbsolute && column.DateInfo.DateRange.FromDate.Equals(dateRange.FromDate)
                    && column.DateInfo.DateRange.ToDate.Equals(dateRange.ToDate)))
                {
                    column.DateInfo.DateRange = dateRange;
                    UpdateReferenceAbsoluteDateRange(column, startDate, endDate);
                    OnStatementDirtied();
                }
            }
        }

        private void UpdateReferenceAbsoluteDateRange(Column column, DateTime startDate, DateTime endDate)
        {
            if (column == null)
                throw new ArgumentNullException("column");

            ColumnReferenceInfo[] references = column.GetSyncInfo();
            ColumnCollection columns = this.GetColumnsFromReferenceInfo(references);
            foreach (Column c in columns)
            {
                // Each synced column takes the same range through the public method, so its own
                // synced columns are updated in turn.
                this.UpdateColumnAbsoluteDateRange(startDate, endDate, Columns.IndexOf(c));
            }
        }

        internal virtual void SetDefaultAmountProperties(AmountColumn amountColumn)
        {
            PeriodType defaultType;
            // Retained earnings columns default to Month; all other statements default to
            // SinceInception, with increment 0.
            if (StatementTypes == StatementTypes.RetainedEarnings)
                defaultType = PeriodType.Month;
            else
                defaultType = PeriodType.SinceInception;
            amountColumn.DateInfo = new DateInfo(defaultType, 0);
        }

        /// <summary>
        /// Clears the text of the total rows in the amount column that a total column uses as its first operand,
        /// and notifies listeners that this amount column changed.
        /// </summary>
        /// <param name="column">The total column being checked.</param>
        /// <param name="columnIndex">The index of the total column.</param>
        private void AddOperandToTotal(Column column, int columnIndex)
        {
            if (column.ColumnType == ColumnType.Total)
            {
                AmountColumn total = column as AmountColumn;
                if (total != null && !String.IsNullOrEmpty(total.Operand1Name))
                {
                    AmountColumn amountOperand = Columns[total.Operand1Name] as AmountColumn;
                    if (amountOperand != null)
                    {
                        int refIndex = Columns.IndexOf(amountOperand);
                        foreach (Row row in Rows)
                        {
                            // Only total rows lose the operand column's cached text, so they are
                            // recalculated.
                            if (row.IsTotalRow && row.Cells.Count > refIndex && !String.IsNullOrEmpty(row.Cells[refIndex].Text))
                            {
                                row.Cells[refIndex].Text = String.Empty; // clear old value
                            }
                        }

                        OnColumnChanged(amountOperand, refIndex, false);
                    }
                }
            }
        }

        private void SetDateDisplayFormat(Column column)
        {
            //if amount column and the date display format is not set
            //make it match its sibling columns.
            if (String.IsNullOrEmpty(column.DateDisplayFormat))
            {
                // The first non-empty format among the balance columns is cached and reused for
                // every later column, even after the sibling columns change.
                if (String.IsNullOrEmpty(_defaultDateDisplayFormat))
                {
                    Collection<int> columnIndexes = Columns.FindBalanceIndexes();
                    foreach (int c in columnIndexes)
                    {
                        if (!String.IsNullOrEmpty(Columns[c].DateDisplayFormat))
                        {
                            _defaultDateDisplayFormat = Columns[c].DateDisplayFormat;
                            break;
                        }
                    }
                }
                column.DateDisplayFormat = _defaultDateDisplayFormat;
            }
        }
        #endregion

    }
}
