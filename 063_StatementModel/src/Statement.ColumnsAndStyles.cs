/*
 * Inserts a column into a statement and maps amount and percent cell style names to related
 * variants. InsertColumn first adds a cell at the target index to every row, then names and fills
 * formulas on total-row cells and applies the C amount style to selected account rows. Only after
 * that does it add the column to Columns, optionally notify the columns that depend on it, and
 * refresh the list of column types that may still be inserted. That list lives in
 * _insertableColumnTypes, is built lazily, and raises a change event only when its contents
 * change. The static style helpers hold no state: each compares a style name case-insensitively
 * against StyleResources constants and returns a mapped name, a family of names, or a fallback.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Fsd.Common.QBAccess;

namespace StatementModel
{
    public partial class Statement : StatementBase
    {
        /// <summary>
        /// Inserts a column.
        /// </summary>
        /// <param name="column">The column to insert.</param>
        /// <param name="columnIndex">The column index within the statement.</param>
        /// <param name="dispatchUpdates">true, if column updated notification is sent for the new column and all other affected columns; false, if column updated notification is not sent when the column is inserted.</param>
        public virtual void InsertColumn(Column column, int columnIndex, bool dispatchUpdates)
        {
            // A null column returns at once. No row gets a cell, no event is raised, and the
            // insertable column list is not refreshed.
            if (column == null)
            {
                return;
            }

            // An index equal to Columns.Count is valid and appends. Anything below zero or above
            // the count is clamped to an append: with 5 columns, an index of -1 or 9 becomes 5.
            if (columnIndex < 0 || columnIndex > Columns.Count)
            {
                columnIndex = Columns.Count;
            }

            // Although named isFirstRow, this value is passed to StyleFirstRow as its
            // foundFirstRow argument. Because it starts true, no account row is styled until a
            // header row returns false and resets it.
            bool isFirstRow = true;
            // Becomes true the first time the flag drops to false and never resets. After that,
            // group header rows no longer reset the flag; only section header rows do.
            bool foundFirstSection = false;
            // Rows get their new cell before the column is added to Columns. Row cell indexes and
            // Columns therefore disagree until the insert after this loop.
            foreach (Row row in Rows)
            {
                row.InsertNewCell(column, columnIndex, row.Description);
                // Every row's new cell gets its account number through the column, which is given
                // the statement's _accounts and the same index the cell was inserted at.
                column.AssignAccountNumber(row, columnIndex, this._accounts);

                if (column is AmountColumn)
                {
                    // Only total rows where both the column and the row have names get a named
                    // cell. For a column "Q1" and a row "Sales", the cell becomes "Q1Sales".
                    if (row.IsTotalRow && !string.IsNullOrEmpty(column.Name)
                        && !string.IsNullOrEmpty(row.Name))
                    {
                        // Assign the new name to Row's cell so that the cell on every Row can have a name. 
                        // By doing so, the new column can be referenced in a formula. And The calculation
                        // result on the new cell won't be off.
                        row.Cells[columnIndex].Name = column.Name + row.Name;

                        // A formula already on the cell is kept. A row template is expanded only
                        // when the cell has no formula and the row has both a template and at
                        // least one operand.
                        if (string.IsNullOrEmpty(row.Cells[columnIndex].Formula)
                            && !string.IsNullOrEmpty(row.AmountFormula)
                            && row.AmountFormulaOperands != null && row.AmountFormulaOperands.Length > 0)
                        {
                            // The copy is rewritten step by step while the row's AmountFormula
                            // keeps its placeholders for later inserts. For example, "{0}-{1}"
                            // with operands A and B becomes "{A}-{B}" after two passes.
                            string tempAmountFormula = row.AmountFormula;
                            for (int i = 0; i < row.AmountFormulaOperands.Length; i++)
                            {
                                // Replace the placeholders with concrete operands. E.g. {0} -> {13000}, {1} -> {13001}, {2} -> {13002}
                                tempAmountFormula = tempAmountFormula.Replace("{" + i.ToString() + "}", "{" + row.AmountFormulaOperands[i] + "}");
                            }

                            row.Cells[columnIndex].Formula = tempAmountFormula;
                        }
                    }
                    else
                    {
                        // Non-total rows, and total rows lacking either name, go through first-row
                        // styling. Named total rows skip it, so they leave the flag unchanged.
                        isFirstRow = StyleFirstRow(row, columnIndex, (isFirstRow), (foundFirstSection));
                    }

                    // This overrides the default cell date substitution set in the row builder
                    SetDefaultCellDateOverride(row, column, columnIndex);
                }
                else if (column is VarianceColumn)
                {
                    // Variance columns send every row through first-row styling, total rows
                    // included, because there is no total-row branch here.
                    isFirstRow = StyleFirstRow(row, columnIndex, (isFirstRow), (foundFirstSection));
                }

                // Runs for every column type. Columns that are neither amount nor variance never
                // change the flag, so for them this only matters if the flag was already false.
                // Trace: a section header returns false, which sets this, so the next visible
                // account row is styled.
                if (!isFirstRow)
                {
                    foundFirstSection = true;
                }
            }

            // Both branches insert at the same index. Without dispatch, no column change
            // notification or balance style update happens, and callers must refresh dependents
            // themselves.
            if (!dispatchUpdates)
            {
                Columns.Insert(columnIndex, column);
            }
            else
            {
                Columns.Insert(columnIndex, column);
                // Notifies the column named by the new column's first operand, and every other
                // column that references that operand, before the full pass below.
                UpdateRelatedColumns(column, column.Operand1Name);
                // Balance styles are updated after the column is in Columns, so the new column is
                // part of that update.
                UpdateBalanceStyles();
                // Every column is notified with its current index and a true flag, including the
                // new column and the columns shifted one place right by the insert. Equations are
                // recalculated before each notification.
                for (int index = 0; index < Columns.Count; index++)
                {
                    Column currentColumn = Columns.GetColumnAt(index);
                    UpdateEquations();
                    OnColumnChanged(currentColumn, index, true);
                }
            }

            // Runs in both dispatch modes. Inserting a description column here therefore removes
            // Description from the offered types.
            UpdateInsertableColumnList();
        }

        /// <summary>
        /// Builds the list of column types the statement offers for insertion, and keeps
        /// Description in it only while no description column exists. OnInsertableColumnListChanged
        /// is raised only when the list was created or its Description entry changed.
        /// </summary>
        public void UpdateInsertableColumnList()
        {
            bool insertableColumnListChanged = false;

            // On the first call the list is created with seven base types plus whatever the
            // type-specific hook adds. The creation itself counts as a change, so listeners get an
            // initial notice.
            if (_insertableColumnTypes == null)
            {
                _insertableColumnTypes = new Collection<ColumnType>();
                _insertableColumnTypes.Add(ColumnType.Blank);
                _insertableColumnTypes.Add(ColumnType.AccountNumber);
                _insertableColumnTypes.Add(ColumnType.Percentage);
                _insertableColumnTypes.Add(ColumnType.RowTotal);
                _insertableColumnTypes.Add(ColumnType.Total);
                _insertableColumnTypes.Add(ColumnType.Variance);
                _insertableColumnTypes.Add(ColumnType.VariancePercentage);

                // The virtual hook runs after the base types, so type-specific entries always
                // follow them in the list.
                AddTypeSpecificInsertableColumns();

                insertableColumnListChanged = true;
            }

            int indexOfDescriptionColumn = Columns.GetDescriptionColumnIndex();
            // A negative index means there is no description column. Description is added only if
            // it is missing, so repeated calls never add a duplicate.
            if (indexOfDescriptionColumn < 0 && !_insertableColumnTypes.Contains(ColumnType.Description))
            {
                _insertableColumnTypes.Add(ColumnType.Description);
                insertableColumnListChanged = true;
            }
            else if (indexOfDescriptionColumn >= 0 && _insertableColumnTypes.Contains(ColumnType.Description))
            {
                _insertableColumnTypes.Remove(ColumnType.Description);
                insertableColumnListChanged = true;
            }

            // Calls that change nothing raise no event, so it is cheap to call this after every
            // insert.
            if (insertableColumnListChanged)
            {
                OnInsertableColumnListChanged();
            }
        }

        /// <summary>
        /// The base hook adds Amount. An override that does not call the base method leaves Amount
        /// out of the insertable list.
        /// </summary>
        protected virtual void AddTypeSpecificInsertableColumns()
        {
            _insertableColumnTypes.Add(ColumnType.Amount);
        }

        /// <summary>
        /// Returns null when there is no column at the index. It also passes through a null
        /// Operand1Name from a column that has no first operand.
        /// </summary>
        private string GetFirstOperandNameFrom(int columnIndex)
        {
            string firstOperandName = null;
            Column column = Columns.GetColumnAt(columnIndex);
            if (column != null)
            {
                firstOperandName = column.Operand1Name;
            }

            return firstOperandName;
        }

        /// <summary>
        /// Notifies the columns tied to operandName: first the column with that name, then every
        /// column other than totalColumn that references it. Each one is notified with a false flag
        /// after equations are recalculated.
        /// </summary>
        private void UpdateRelatedColumns(Column totalColumn, string operandName)
        {
            // A null or empty operand name does nothing, so a column without a first operand
            // triggers no related updates.
            if (!string.IsNullOrEmpty(operandName))
            {
                // A name that matches no column gives null, and that case is skipped. Referencing
                // columns are still scanned below.
                Column firstOperandColumn = Columns[operandName];
                if (firstOperandColumn != null)
                {
                    int index = Columns.IndexOf(firstOperandColumn);
                    UpdateEquations();
                    OnColumnChanged(firstOperandColumn, index, false);
                }

                for (int index = 0; index < Columns.Count; index++)
                {
                    Column column = Columns.GetColumnAt(index);
                    // The inserted column itself is skipped here, because the full pass in
                    // InsertColumn notifies it.
                    if (column != null
                        && !object.ReferenceEquals(column, totalColumn)
                        && column.HasColumn(operandName))
                    {
                        UpdateEquations();
                        OnColumnChanged(column, index, false);
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the next visible account row gets the StyleAmountsC style, and returns
        /// the updated flag. Trace of section header, account, account: false, then the first
        /// account row is styled and returns true, then the second account row keeps true and is
        /// not styled.
        /// </summary>
        private static bool StyleFirstRow(Row row, int columnIndex, bool foundFirstRow, bool foundFirstSection)
        {
            // A section header always resets the flag. The first visible account row after each
            // section is styled.
            if (row is SectionHeaderRow)
            {
                return false;
            }

            // Before any section is found, a group header also resets the flag. After that, group
            // headers fall through and keep the current flag.
            if (row is GroupHeaderRow && !foundFirstSection)
            {
                return false;
            }

            // Only visible account rows are styled, and only while the flag is false. Hidden
            // account rows leave the flag false, so the next visible one is styled.
            if (row is AccountRow && row.IsVisible && !foundFirstRow)
            {
                row.Cells[columnIndex].StyleName = Properties.StyleResources.StyleAmountsC;
                return true;
            }

            // Any other row, and an account row when the flag is already true, leaves the flag
            // unchanged.
            return foundFirstRow;
        }

        /// <summary>
        /// Maps a style name to its counterpart in the C style family, using culture-aware,
        /// case-insensitive matching. Group and subtotal styles go plain to C, U to CU, and DU to
        /// CDU. Amounts go U to CU and CU to U. Total amounts go plain to DU, C to plain, and CU to
        /// U.
        /// </summary>
        public static string GetCashRelatedStyle(string styleName)
        {
            string newStyleName = string.Empty;

            // This first test stands apart from the else-if chain below. For AmountsU it sets
            // AmountsCU, then the chain finds no match for AmountsU, so AmountsCU is returned.
            if (string.Equals(styleName, Properties.StyleResources.StyleAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleAmountsCU;
            }

            // The chain starts here, so AmountsCU is matched against the original input and maps
            // back to AmountsU.
            if (string.Equals(styleName, Properties.StyleResources.StyleAmountsCU, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleAmountsU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmounts, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleGroupTotalAmountsC;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleGroupTotalAmountsCU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmountsDU, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleGroupTotalAmountsCDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmounts, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleGroupSubTotalAmountsC;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleGroupSubTotalAmountsCU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmountsDU, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleGroupSubTotalAmountsCDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmounts, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleSubtotalAmountsC;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleSubtotalAmountsCU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmountsDU, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleSubtotalAmountsCDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleTotalAmounts, StringComparison.CurrentCultureIgnoreCase))
            {
                // Plain total amounts map to the DU variant rather than a C variant, unlike the
                // group and subtotal families.
                newStyleName = Properties.StyleResources.StyleTotalAmountsDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleTotalAmountsC, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleTotalAmounts;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleTotalAmountsCU, StringComparison.CurrentCultureIgnoreCase))
            {
                newStyleName = Properties.StyleResources.StyleTotalAmountsU;
            }

            // An unmatched or null name returns string.Empty, not the input. Callers must handle
            // an empty result.
            return newStyleName;
        }

        /// <summary>
        /// Returns every style name in the family of the given name, in a fixed order. Amount
        /// families have six members and percent families have three. Any name outside these
        /// families comes back as a one-element collection containing itself.
        /// </summary>
        public static Collection<string> GetRelatedStyles(string styleName)
        {
            Collection<string> styles = new Collection<string>();

            // Any of the six amounts variants matches, so passing AmountsDU returns all six,
            // including AmountsDU itself.
            if (string.Equals(styleName, Properties.StyleResources.StyleAmounts, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleAmountsC, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleAmountsCDU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleAmountsCU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleAmountsDU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                styles.Add(Properties.StyleResources.StyleAmounts);
                styles.Add(Properties.StyleResources.StyleAmountsC);
                styles.Add(Properties.StyleResources.StyleAmountsCDU);
                styles.Add(Properties.StyleResources.StyleAmountsCU);
                styles.Add(Properties.StyleResources.StyleAmountsDU);
                styles.Add(Properties.StyleResources.StyleAmountsU);
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmountsCDU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmountsCU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmountsDU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                styles.Add(Properties.StyleResources.StyleGroupTotalAmounts);
                styles.Add(Properties.StyleResources.StyleGroupTotalAmountsC);
                styles.Add(Properties.StyleResources.StyleGroupTotalAmountsCDU);
                styles.Add(Properties.StyleResources.StyleGroupTotalAmountsCU);
                styles.Add(Properties.StyleResources.StyleGroupTotalAmountsDU);
                styles.Add(Properties.StyleResources.StyleGroupTotalAmountsU);
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmountsCDU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmountsCU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmountsDU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                styles.Add(Properties.StyleResources.StyleGroupSubTotalAmounts);
                styles.Add(Properties.StyleResources.StyleGroupSubTotalAmountsC);
                styles.Add(Properties.StyleResources.StyleGroupSubTotalAmountsCDU);
                styles.Add(Properties.StyleResources.StyleGroupSubTotalAmountsCU);
                styles.Add(Properties.StyleResources.StyleGroupSubTotalAmountsDU);
                styles.Add(Properties.StyleResources.StyleGroupSubTotalAmountsU);
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmountsCDU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmountsCU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmountsDU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                styles.Add(Properties.StyleResources.StyleSubtotalAmounts);
                styles.Add(Properties.StyleResources.StyleSubtotalAmountsC);
                styles.Add(Properties.StyleResources.StyleSubtotalAmountsCDU);
                styles.Add(Properties.StyleResources.StyleSubtotalAmountsCU);
                styles.Add(Properties.StyleResources.StyleSubtotalAmountsDU);
                styles.Add(Properties.StyleResources.StyleSubtotalAmountsU);
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleTotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleTotalAmountsCU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleTotalAmountsDU, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleTotalAmountsP, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleTotalAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                // The total amounts family includes the P variant and has no CDU variant, so it
                // differs from the other amount families.
                styles.Add(Properties.StyleResources.StyleTotalAmounts);
                styles.Add(Properties.StyleResources.StyleTotalAmountsC);
                styles.Add(Properties.StyleResources.StyleTotalAmountsCU);
                styles.Add(Properties.StyleResources.StyleTotalAmountsDU);
                styles.Add(Properties.StyleResources.StyleTotalAmountsP);
                styles.Add(Properties.StyleResources.StyleTotalAmountsU);
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalPercent,
                StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalPercentDU,
                StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalPercentU,
                StringComparison.CurrentCultureIgnoreCase))
            {
                // Percent families have only the plain, DU and U members, so a percent name never
                // maps to a C variant here.
                styles.Add(Properties.StyleResources.StyleGroupSubTotalPercent);
                styles.Add(Properties.StyleResources.StyleGroupSubTotalPercentDU);
                styles.Add(Properties.StyleResources.StyleGroupSubTotalPercentU);
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupTotalPercent,
                StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupTotalPercentDU,
                StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupTotalPercentU,
                StringComparison.CurrentCultureIgnoreCase))
            {
                styles.Add(Properties.StyleResources.StyleGroupTotalPercent);
                styles.Add(Properties.StyleResources.StyleGroupTotalPercentDU);
                styles.Add(Properties.StyleResources.StyleGroupTotalPercentU);
            }
            else if (string.Equals(styleName, Properties.StyleResources.StylePercent,
                StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StylePercentDU,
                StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StylePercentU,
                StringComparison.CurrentCultureIgnoreCase))
            {
                styles.Add(Properties.StyleResources.StylePercent);
                styles.Add(Properties.StyleResources.StylePercentDU);
                styles.Add(Properties.StyleResources.StylePercentU);
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleSubtotalPercent,
                StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleSubtotalPercentDU,
                StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleSubtotalPercentU,
                StringComparison.CurrentCultureIgnoreCase))
            {
                styles.Add(Properties.StyleResources.StyleSubtotalPercent);
                styles.Add(Properties.StyleResources.StyleSubtotalPercentDU);
                styles.Add(Properties.StyleResources.StyleSubtotalPercentU);
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleTotalPercent,
                StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleTotalPercentP,
                StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleTotalPercentU,
                StringComparison.CurrentCultureIgnoreCase))
            {
                // The total percent family has P in place of DU, which matches the P and U inputs
                // that SwitchStyleToDoubleUnderline accepts.
                styles.Add(Properties.StyleResources.StyleTotalPercent);
                styles.Add(Properties.StyleResources.StyleTotalPercentP);
                styles.Add(Properties.StyleResources.StyleTotalPercentU);
            }
            else
            {
                // An unknown name, or null, comes back as the only element. The result is never
                // empty.
                styles.Add(styleName);
            }

            return styles;
        }

        /// <summary>
        /// Maps a style name to its double-underline variant with culture-aware, case-insensitive
        /// matching. Plain and U map to DU, and C and CU map to CDU. The total families map
        /// differently, and any name that is not matched comes back unchanged.
        /// </summary>
        public static string SwitchStyleToDoubleUnderline(string styleName)
        {
            // Format amounts styles
            if (string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                ||
                string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmountsU, StringComparison.CurrentCultureIgnoreCase)
                )
            {
                // Both plain and U inputs collapse to one DU result, so the underline variant of
                // the input is not preserved.
                return Properties.StyleResources.StyleGroupTotalAmountsDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleGroupTotalAmountsCU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StyleGroupTotalAmountsCDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupTotalPercent, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleGroupTotalPercentU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StyleGroupTotalPercentDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmountsU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StyleGroupSubTotalAmountsDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalAmountsCU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StyleGroupSubTotalAmountsCDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalPercent, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleGroupSubTotalPercentU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StyleGroupSubTotalPercentDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmountsU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StyleSubtotalAmountsDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleSubtotalAmountsCU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StyleSubtotalAmountsCDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleSubtotalPercent, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleSubtotalPercentU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StyleSubtotalPercentDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleTotalAmountsU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StyleTotalAmountsDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleTotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleTotalAmountsCU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                // For total amounts, C and CU map to plain TotalAmounts rather than a CDU variant,
                // while plain and U map to TotalAmountsDU.
                return Properties.StyleResources.StyleTotalAmounts;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleTotalPercentP, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleTotalPercentU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                // P and U map to plain TotalPercent. TotalPercent itself matches no branch and is
                // returned unchanged.
                return Properties.StyleResources.StyleTotalPercent;
            }
            // General amounts styles
            else if (string.Equals(styleName, Properties.StyleResources.StyleAmounts, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleAmountsU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StyleAmountsDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StyleAmountsC, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StyleAmountsCU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StyleAmountsCDU;
            }
            else if (string.Equals(styleName, Properties.StyleResources.StylePercent, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    string.Equals(styleName, Properties.StyleResources.StylePercentU, StringComparison.CurrentCultureIgnoreCase)
                    )
            {
                return Properties.StyleResources.StylePercentDU;
            }

            // DU and CDU names, plain TotalPercent, unknown names and null all fall through and
            // are returned as given.
            return styleName;
        }
    }
}
