/*
 * Keeps a statement's columns, rows and account mappings consistent as they change. Two static
 * helpers swap a style name between its underlined and non-underlined variants. Column removal
 * first drops the column and its cells from every row and unlinks it from the other columns. It
 * then re-defaults every remaining column's operands and refreshes the equations. Mapping
 * accounts, ranges or types onto a row moves each account out of its old row, drops rows left
 * empty, and refreshes equations, description, account number and balances. A lazily built
 * account-type map drives both the reverse-sign defaults and the compatibility check.
 */
namespace StatementModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Text;
    using System.Xml.Serialization;

    using Fsd.Common.QBAccess;
    using StatementModel.RowStrategies;
    using StatementModel.Properties;

    /// <summary>
    /// Summary description for Statement.
    /// </summary>    
    public partial class Statement : StatementBase
    {
        #region Model Switching
        /// <summary>
        /// Switch to another style without underline
        /// </summary>
        /// <param name="styleName"></param>
        /// <returns></returns>
        public static string SwitchStyleToNoUnderline(string styleName)
        {
            // Each pair of tests maps the DU and U variants of a style to its plain form. The
            // comparison is culture-aware and case-insensitive, and the first matching pair wins,
            // so the order of these tests matters if two resource strings ever share a value.
            if (string.Equals(styleName, StyleResources.StyleGroupTotalAmountsDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupTotalAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                // For example, StyleGroupTotalAmountsDU or StyleGroupTotalAmountsU both come back
                // as StyleGroupTotalAmounts.
                return StyleResources.StyleGroupTotalAmounts;
            }
            if (string.Equals(styleName, StyleResources.StyleGroupTotalAmountsCDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupTotalAmountsCU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleGroupTotalAmountsC;
            }
            if (string.Equals(styleName, StyleResources.StyleGroupTotalPercentDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupTotalPercentU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleGroupTotalPercent;
            }

            if (string.Equals(styleName, StyleResources.StyleGroupSubTotalAmountsDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupSubTotalAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleGroupSubTotalAmounts;
            }
            if (string.Equals(styleName, StyleResources.StyleGroupSubTotalAmountsCDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupSubTotalAmountsCU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleGroupSubTotalAmountsC;
            }
            if (string.Equals(styleName, StyleResources.StyleGroupSubTotalPercentDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupSubTotalPercentU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleGroupSubTotalPercent;
            }

            if (string.Equals(styleName, StyleResources.StyleSubtotalAmountsDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleSubtotalAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleSubtotalAmounts;
            }
            if (string.Equals(styleName, StyleResources.StyleSubtotalAmountsCDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleSubtotalAmountsCU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleSubtotalAmountsC;
            }
            if (string.Equals(styleName, StyleResources.StyleSubtotalPercentDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleSubtotalPercentU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleSubtotalPercent;
            }

            if (string.Equals(styleName, StyleResources.StyleTotalAmountsDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleTotalAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleTotalAmounts;
            }
            if (string.Equals(styleName, StyleResources.StyleTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleTotalAmountsCU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleTotalAmountsC;
            }
            if (string.Equals(styleName, StyleResources.StyleTotalPercent, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleTotalPercentU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleTotalPercentP;
            }

            if (string.Equals(styleName, StyleResources.StyleAmountsDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleAmountsU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleAmounts;
            }
            if (string.Equals(styleName, StyleResources.StyleAmountsCDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleAmountsCU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleAmountsC;
            }
            if (string.Equals(styleName, StyleResources.StylePercentDU, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StylePercentU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StylePercent;
            }
            // Any name that matches no pair, including null, is handed back unchanged, so callers
            // can pass every style through without checking it first.
            return styleName;
        }
        /// <summary>
        /// Switch to another style with underline
        /// </summary>
        /// <param name="styleName"></param>
        /// <returns></returns>
        public static string SwitchStyleToUnderline(string styleName)
        {
            // Mirrors SwitchStyleToNoUnderline. The plain and DU variants of a style both map to
            // its U variant, so StyleAmounts and StyleAmountsDU both give StyleAmountsU.
            if (string.Equals(styleName, StyleResources.StyleGroupTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupTotalAmountsDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleGroupTotalAmountsU;
            }
            if (string.Equals(styleName, StyleResources.StyleGroupTotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupTotalAmountsCDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleGroupTotalAmountsCU;
            }
            if (string.Equals(styleName, StyleResources.StyleGroupTotalPercent, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupTotalPercentDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleGroupTotalPercentU;
            }

            if (string.Equals(styleName, StyleResources.StyleGroupSubTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupSubTotalAmountsDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleGroupSubTotalAmountsU;
            }
            if (string.Equals(styleName, StyleResources.StyleGroupSubTotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupSubTotalAmountsCDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleGroupSubTotalAmountsCU;
            }
            if (string.Equals(styleName, StyleResources.StyleGroupSubTotalPercent, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleGroupSubTotalPercentDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleGroupSubTotalPercentU;
            }

            if (string.Equals(styleName, StyleResources.StyleSubtotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleSubtotalAmountsDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleSubtotalAmountsU;
            }
            if (string.Equals(styleName, StyleResources.StyleSubtotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleSubtotalAmountsCDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleSubtotalAmountsCU;
            }
            if (string.Equals(styleName, StyleResources.StyleSubtotalPercent, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleSubtotalPercentDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleSubtotalPercentU;
            }

            if (string.Equals(styleName, StyleResources.StyleTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleTotalAmountsDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleTotalAmountsU;
            }
            if (string.Equals(styleName, StyleResources.StyleTotalAmountsC, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleTotalAmounts, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleTotalAmountsCU;
            }
            if (string.Equals(styleName, StyleResources.StyleTotalPercentP, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleTotalPercent, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleTotalPercentU;
            }

            if (string.Equals(styleName, StyleResources.StyleAmounts, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleAmountsDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleAmountsU;
            }
            if (string.Equals(styleName, StyleResources.StyleAmountsC, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StyleAmountsCDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StyleAmountsCU;
            }
            if (string.Equals(styleName, StyleResources.StylePercent, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(styleName, StyleResources.StylePercentDU, StringComparison.CurrentCultureIgnoreCase))
            {
                return StyleResources.StylePercentU;
            }

            // Unmatched names, including names already in a U variant, are returned as given.
            return styleName;
        }

        #endregion

        #region Adding and removing columns

        /// <summary>
        /// Creates a new column and performs any necessary defaulting.
        /// </summary>
        /// <param name="columnType">Type of column to create</param>
        internal Column CreateColumn(ColumnType columnType)
        {
            // Always returns a non-null column, because the default branch covers any ColumnType
            // without its own case.
            Column column = null;

            switch (columnType)
            {
                case ColumnType.Description:
                    column = new DescriptionColumn();
                    break;
                case ColumnType.AccountNumber:
                    column = new AccountNumberColumn();
                    break;
                // Amount, Total, Actual and Budget share one AmountColumn class and differ only by
                // the type passed to its constructor. Only this branch applies
                // SetDefaultAmountProperties.
                case ColumnType.Amount:
                case ColumnType.Total:
                case ColumnType.Actual:
                case ColumnType.Budget:
                    AmountColumn amountColumn = new AmountColumn(columnType);
                    SetDefaultAmountProperties(amountColumn);
                    column = amountColumn;
                    break;
                case ColumnType.RowTotal:
                    column = new RowTotalColumn();
                    break;
                case ColumnType.Variance:
                    column = new VarianceColumn();
                    break;
                case ColumnType.VariancePercentage:
                    column = new VariancePercentageColumn();
                    break;
                case ColumnType.Percentage:
                    column = new PercentageOfTotalColumn();
                    break;
                case ColumnType.BudgetPercentage:
                    column = new BudgetPercentageColumn();
                    break;
                // Types without a dedicated class get a plain Column. ColumnType has to be set
                // here because the parameterless constructor is not given the type.
                default:
                    column = new Column();
                    column.ColumnType = columnType;
                    break;
            }
            return column;
        }
        /// <summary>
        /// Determines and sets default operand columns for the specified column.
        /// Call after any additions to the columns collection; you can pass
        /// the same column for all columns except for the new column.
        /// </summary>
        /// <param name="column">Column for which to specifiy default operands</param>
        /// <param name="columnIndex">Index of column being processed</param>
        /// <param name="columns">Columns collection for the statement</param>
        internal static ColumnCollection SetDefaultOperandColumns(
            Column column, int columnIndex, ColumnCollection columns)
        {
            // A null column or collection yields an empty collection instead of an exception, so
            // callers can use the result without a null check.
            if (column == null || columns == null)
            {
                return new ColumnCollection();
            }

            // The collection returned by InsertColumnAt is what this method returns. The operand
            // defaulting below does not change it.
            ColumnCollection result = column.InsertColumnAt(columnIndex, columns);

            // Operand columns are only searched for when the column has no operand at all. Any
            // explicitly set operand is kept.
            if (String.IsNullOrEmpty(column.Operand1Name) && 
                String.IsNullOrEmpty(column.Operand2Name))
            {
                // Only columns at or after columnIndex are offered as operands, and the column
                // itself sits at that index once inserted. Each column whose type NeedsColumn
                // accepts is added.
                for (int i = columnIndex; i < columns.Count; i++)
                {
                    Column destination = columns.GetColumnAt(i);
                    if (column.NeedsColumn(destination.ColumnType))
                    {
                        column.AddColumn(destination);
                    }
                }
            }

            // Makes both operand names equal when only one is set. For example, Operand1Name
            // "Actual" with an empty Operand2Name leaves both as "Actual". When both are empty,
            // they stay empty.
            if (String.IsNullOrEmpty(column.Operand2Name))
            {
                column.Operand2Name = column.Operand1Name;
            }
            else if (String.IsNullOrEmpty(column.Operand1Name))
            {
                column.Operand1Name = column.Operand2Name;
            }
            return result;
        }

        /// <summary>
        /// Virtual hook that points a column with no second operand at the TotalAssets row, but
        /// only when the statement has a row by that name. A missing row is left unset rather than
        /// created.
        /// </summary>
        protected virtual void SetDefaultOperandRow(Column column)
        {
            if (column != null)
            {
                if (string.IsNullOrEmpty(column.Operand2Name) && Rows[TotalAssets] != null) { column.SetRow(TotalAssets); }
            }
        }

        /// <summary>
        /// Empty virtual hook taking a row, column and column index. The base statement does
        /// nothing here.
        /// </summary>
        protected virtual void SetDefaultCellDateOverride(Row row, Column column, int columnIndex)
        {

        }

        /// <summary>
        /// Removes the specified columns from this statement.
        /// </summary>
        /// <param name="columnIndexes">Columns to remove from this statement</param>
        public void RemoveColumns(int[] columnIndexes)
        {
            // A null index array is ignored, and no equations are updated.
            if (columnIndexes == null)
            {
                return;
            }

            // Walks the indexes from last to first, so if they are sorted ascending, removing a
            // higher index never shifts a lower one still to be removed. For example, [1, 3]
            // removes 3 and then 1. An unsorted array such as [3, 1] would remove 1 first, and 3
            // would then hit the column that was originally at 4.
            for (int i = columnIndexes.Length - 1; i >= 0; i--)
            {
                int columnIndex = columnIndexes[i];

                // Out-of-range indexes are skipped silently instead of throwing.
                if (columnIndex >= 0 && columnIndex < Columns.Count)
                {
                    RemoveColumn(columnIndex);
                }
            }

            // Equations are rebuilt once after all removals rather than per column.
            UpdateEquations();
        }
        /// <summary>
        /// Removes the specified column from this statement.
        /// </summary>
        /// <param name="columnIndex">Index of column to remove from this statement</param>
        public void RemoveColumn(int columnIndex)
        {
            // Remember the name for defaulting now before we remove the column
            string name = GetFirstOperandNameFrom(columnIndex);

            // Returns null for an out-of-range index, and the whole method then does nothing: no
            // event fires and no operands are re-defaulted.
            Column c = RemoveColumnWithoutNotification(columnIndex);
            if (c != null)
            {
                // The removed-column event fires before the remaining columns are re-defaulted, so
                // handlers see the column collection already shortened but with operands not yet
                // refreshed.
                OnColumnRemoved(c, columnIndex);

                // Every remaining column is re-defaulted with its new index, since removing a
                // column shifts all later indexes down by one.
                for (int i = 0; i < Columns.Count; i++)
                {
                    SetDefaultOperandColumns(Columns[i], i, Columns);
                }

                // UpdateRelatedColumns receives the operand name captured before the removal,
                // because GetFirstOperandNameFrom reads from the column still at that index.
                UpdateRelatedColumns(c, name);
                UpdateInsertableColumnList();
            }
        }

        /// <summary>
        /// Does the structural removal without events or re-defaulting. Callers such as
        /// RemoveColumn must follow up with notification and operand updates themselves.
        /// </summary>
        private Column RemoveColumnWithoutNotification(int columnIndex)
        {
            // An invalid index returns null, which signals callers that nothing was removed.
            if (columnIndex < 0 || columnIndex >= Columns.Count)
            {
                return null;
            }

            Column oldColumn = Columns.GetColumnAt(columnIndex);
            // The column is removed from the collection before the row cells, so both use the same
            // index and stay aligned afterward.
            Columns.RemoveAt(columnIndex);

            // Rows whose cell list is too short to hold that column are left untouched instead of
            // throwing.
            foreach (Row r in Rows)
            {
                if (r.Cells.Count > columnIndex)
                {
                    r.Cells.RemoveAt(columnIndex);
                }
            }

            // References are cleared in both directions, since either column may have listed the
            // other as an operand. Each row-total formula is rebuilt without the removed column.
            foreach (Column c in Columns)
            {
                oldColumn.RemoveColumn(c);
                c.RemoveColumn(oldColumn);
                CreateRowTotalFormula(c);
            }

            return oldColumn;
        }

        /// <summary>
        /// Picks a substitute operand name for a column whose operand was removed. It searches
        /// backward from the removed index to 0, then forward from just after it. It takes the
        /// first AmountColumn that is neither the removed column nor the column being fixed, and
        /// returns an empty string if there is none.
        /// </summary>
        private string GetReplacementOperandColumn(Column column, Column removedColumn,
            int removedIndex)
        {
            // After a removal, Count can equal removedIndex, so the Count check skips that slot.
            // For example, removing index 2 of [Description, Actual, Budget] leaves two columns.
            // The search starts at i = 1 and returns the Actual column's name, because Actual is
            // created as an AmountColumn.
            for (int i = removedIndex; i >= 0; i--)
            {
                if (Columns.Count > i)
                {
                    Column testColumn = Columns[i];

                    if (testColumn != null && testColumn is AmountColumn &&
                        testColumn != removedColumn &&
                        testColumn != column)
                    {
                        return testColumn.Name;
                    }
                }
            }
            // The forward pass only runs when no AmountColumn exists at or before the removed
            // index.
            for (int i = removedIndex + 1; i < Columns.Count; i++)
            {
                Column testColumn = Columns[i];

                if (testColumn != null && testColumn is AmountColumn &&
                    testColumn != removedColumn &&
                    testColumn != column)
                {
                    return testColumn.Name;
                }
            }
            // An empty string means no other amount column exists, and callers must treat it as
            // "no operand".
            return string.Empty;
        }

        #endregion

        #region Accounts and rows

        /// <summary>
        /// Replaces the row's account mapping with the specified accounts.
        /// </summary>
        /// <param name="accountNames">Names of the accounts to set for the row</param>
        /// <param name="selectedRow">Row to replace account mapping</param>
        /// <param name="previousRow">Previous account row mapping, if known</param>
        protected void AddAccountsToRow(Collection<string> accountNames, 
            Row selectedRow, Row previousRow)
        {
            // Both arguments are required. previousRow may be null, and then each account's
            // current row is looked up by name.
            if (accountNames == null)
            {
                throw new ArgumentNullException("accountNames");
            }

            if (selectedRow == null)
            {
                throw new ArgumentNullException("selectedRow");
            }

            // Mapping a row onto itself is a no-op: no equations, descriptions or balances are
            // refreshed.
            if (selectedRow != previousRow)
            {
                // Copying the names into an array first means the loop runs over a fixed snapshot,
                // even if removing accounts alters the collection that was passed in.
                string[] names = new string[accountNames.Count];
                for (int i = 0; i < accountNames.Count; i++)
                {
                    names[i] = accountNames[i];
                }

                for (int i = 0; i < names.Length; i++)
                {
                    string name = names[i];

                    if (!string.IsNullOrEmpty(name))
                    {
                        // A known previousRow is used for every name. Otherwise each name's
                        // current row is searched separately, so names can come from different
                        // rows.
                        Row accountRowToDrag = previousRow;
                        if (accountRowToDrag == null)
                        {
                            accountRowToDrag = Rows.FindAccount(name);
                        }
                        // The account is detached from its old row before it is attached to the
                        // new one, so a name is never left mapped to two rows by this method.
                        RemoveAccount(name, accountRowToDrag);

                        // Known accounts are added as Account objects, which also applies the
                        // reverse-sign default. Unknown names are still recorded as bare names on
                        // the row.
                        if (_accounts.Contains(name))
                        {
                            Account account = _accounts[name];
                            SetDefaultReverseSign(selectedRow, account);
                            selectedRow.AddAccount(account);
                        }
                        else
                        {
                            // Names not in the statement's account list skip
                            // SetDefaultReverseSign, so the row's sign is not changed for them.
                            selectedRow.AccountNames.Add(name);
                        }

                        // Once mapped, an account stops being missing or ignored-missing, whether
                        // or not it was on either list.
                        _missingAccounts.Remove(name);
                        _ignoredMissingAccounts.Remove(name);

                        OnAccountAdded(name);
                    }
                }

                // The row-level refresh runs once after all names are processed. Equations come
                // first, then description, account number and balance fields.
                UpdateEquations();
                Columns.AssignDefaultDescription(selectedRow);
                Columns.AssignAccountNumber(selectedRow, _accounts);
                UpdateRowBalanceFields(selectedRow);
            }
        }
        /// <summary>
        /// Sets the reverse sign flag of the selected row given an account that
        /// will be mapped to that row if it is an empty row.
        /// </summary>
        /// <param name="accountRow">Selected row to which to add account</param>
        /// <param name="account">Account to map to the selected row</param>
        protected virtual void SetDefaultReverseSign(Row accountRow, Account account)
        {
            // Only acts on a row with no account names yet, so accounts added to an already-mapped
            // row never change its sign. The account argument is not null-checked.
            if (accountRow != null && accountRow.AccountNames.Count == 0)
            {
                // The map is built on first use, so this call is needed before the lookup below.
                ConstructCompatibleAccountsMap();
                if (_compatibleAccountsMap.ContainsKey(account.AccountType))
                {
                    // Types mapped to 2 set ReverseSign to true, and types mapped to 1 or 0 set it
                    // to false. For example, Expense gives true and Income gives false. Types
                    // absent from the map leave the flag unchanged.
                    accountRow.ReverseSign = _compatibleAccountsMap[account.AccountType] == 2;
                }
            }
        }
        /// <summary>
        /// Returns the RowName of the row's first sync reference, or an empty string when the row
        /// has no sync info.
        /// </summary>
        private string GetShareName(Row row)
        {
            RowReferenceInfo[] info = row.GetSyncInfo();
            string shareName = String.Empty;
            if (info != null && info.Length > 0)
            {
                shareName = info[0].RowName;
            }
            return shareName;
        }

        /// <summary>Maps the specified accounts to the specified target row.</summary>
        /// <param name="accounts">Accounts to map to the target row</param>
        /// <param name="selectedRow">Row to which selected accounts will be mapped</param>
        public string AddAccountsToRow(AccountCollection accounts, Row selectedRow)
        {
            if (accounts == null)
            {
                throw new ArgumentNullException("accounts");
            }

            if (selectedRow == null)
            {
                throw new ArgumentNullException("selectedRow");
            }

            StringBuilder changes = new StringBuilder();
            List<int> otherRowsAffected = new List<int>();

            // The target row's share name is read once, before any account is moved.
            string currentShareName = GetShareName(selectedRow);
            foreach (Account account in accounts)
            {
                if (account != null)
                {
                    // Finds the row that currently holds this account, or null if the account is
                    // unmapped.
                    Row sourceRow = Rows.FindAccount(account.FullName);

                    // Accounts already on the target row are skipped entirely: they produce no
                    // message and no event.
                    if (selectedRow != sourceRow)
                    {
                        if (sourceRow != null)
                        {
                            // We don't need to remove the account from the sourceRow as long as they do not have the same share id.
                            // They definitely are not in the same share if their share names are different.
                            if (String.IsNullOrEmpty(currentShareName) ||
                                !string.Equals(currentShareName, sourceRow.Name, StringComparison.CurrentCultureIgnoreCase))
                            {
                                // Moves the account to its new section
                               int rowCounter = Rows.IndexOf(sourceRow);
                                
                                // Removes the account from its old row. The message below uses
                                // rowCounter + 1 so it shows a 1-based row number. For example, an
                                // account taken from the row at index 4 is reported as row 5.
                                RemoveAccount(account, sourceRow);
                                changes.AppendLine(string.Format(CultureInfo.CurrentCulture, Resources.MoveAccountsMessage,
                                    rowCounter + 1, account.Balance, account.AccountNumber, account.Name));
                                
                                // Each source row index is recorded once, however many accounts
                                // leave it, so it is checked for emptiness only once later.
                                if (!otherRowsAffected.Contains(rowCounter))
                                {
                                    otherRowsAffected.Add(rowCounter);
                                }
                            }
                        }

                        // Called for every account, but it only affects the row while the row
                        // still has no account names.
                        SetDefaultReverseSign(selectedRow, account);
                        selectedRow.AddAccount(account);

                        // Unmapped accounts (no source row) are still added and cleared from the
                        // missing lists.
                        _missingAccounts.Remove(account.FullName);
                        _ignoredMissingAccounts.Remove(account.FullName);

                        OnAccountAdded(account.FullName);
                    }
                }
            }

            // Remove empty rows from the rows collection in reverse order so we don't 
            // screw up the indexes in the process.
            otherRowsAffected.Sort();
            // Indexes are sorted and walked from highest to lowest, so removing one row never
            // shifts a lower index still waiting to be checked. Rows that kept at least one
            // account stay in place.
            for (int i = otherRowsAffected.Count - 1; i >= 0; i--)
            {
                int rowIndex = otherRowsAffected[i];
                Row row = Rows[rowIndex];

                // Only rows left with no accounts are removed. A row can still have other mapping
                // data such as types or ranges, which is not checked here.
                if (row.AccountNames.Count == 0)
                {
                    RemoveRow(row, rowIndex);
                }
            }

            // The target row's names are sorted after all accounts are added, so the insertion
            // order of the collection has no effect on the final order.
            UpdateEquations();
            selectedRow.AccountNames = SortAccountNames(selectedRow.AccountNames);
            Columns.AssignDefaultDescription(selectedRow);
            Columns.AssignAccountNumber(selectedRow, _accounts);
            UpdateRowBalanceFields(selectedRow);
            // The index is read after the empty-row removals, because those can shift the target
            // row's position.
            int index = Rows.IndexOf(selectedRow);
            OnRowChanged(selectedRow, index, false, false);
            return changes.ToString();
        }
        #region For Variance Account

        /// <summary>
        /// Add the specified Account range to the current selectedRow's AccountRanges so the rows's value can be updated immediately.
        /// AccountType will be removed if exsiting!
        /// </summary>
        /// <param name="accountRanges"></param>
        /// <param name="selectedRow"></param>
        public string AddAccountRangesToRow(AccountRangeCollection accountRanges, Row selectedRow)
        {
            if (accountRanges == null)
            {
                throw new ArgumentNullException("accountRanges");
            }

            if (selectedRow == null)
            {
                throw new ArgumentNullException("selectedRow");
            }

            // A non-empty range list replaces the row's ranges. If the row was auto-expanding, its
            // account types are cleared first so the ranges alone define the row.
            if (accountRanges.Count > 0)
            {
                if (selectedRow.AutoExpand) { selectedRow.AccountTypes = new AccountTypeCollection(); }
                selectedRow.AutoExpand = false;
                selectedRow.AccountRanges = accountRanges;
            }
            else
            {
                // empty range, we need to empty it to maintain sync with statement
                // but check if the row doesn't have other account resources, like account types
                if ((selectedRow.AccountTypes.Count > 0) || (selectedRow.CashClassifications.Count > 0))
                {
                    // Clears the ranges only when types or cash classifications still define the
                    // row. The method returns without moving any accounts.
                    selectedRow.AccountRanges = accountRanges;
                }
                else
                {
                    // With no other definition left, the row goes back to auto-expanding and its
                    // existing ranges are not touched.
                    selectedRow.AutoExpand = true;
                }
                return string.Empty;
            }

            // Every statement account whose number falls in the new ranges is collected and mapped
            // through AddAccountsToRow. Its change text becomes this method's result.
            AccountCollection accounts = new AccountCollection();
            foreach (Account account in _accounts)
            {
                if (selectedRow.AccountRanges.InRange(account.AccountNumber)) { accounts.Add(account); }
            }

            return AddAccountsToRow(accounts, selectedRow);
        }

        /// <summary>
        /// Add the specified AccountType to the current selectedRow's AccountTypes so the rows's value can be updated immediately.
        /// AccountRange will be removed if exsiting!
        /// </summary>
        /// <param name="accountTypes"></param>
        /// <param name="selectedRow"></param>
        public string AddAccountTypesToRow(AccountTypeCollection accountTypes, Row selectedRow)
        {
            if (accountTypes == null)
            {
                throw new ArgumentNullException("accountTypes");
            }

            if (selectedRow == null)
            {
                throw new ArgumentNullException("selectedRow");
            }

            // Mirrors AddAccountRangesToRow: non-empty types replace the row's types, and ranges
            // are cleared only when the row was auto-expanding.
            if (accountTypes.Count > 0)
            {
                if (selectedRow.AutoExpand) { selectedRow.AccountRanges = new AccountRangeCollection(); }
                selectedRow.AutoExpand = false;
                selectedRow.AccountTypes = accountTypes;
            }
            else
            {
                // empty types, we need to empty them to maintain sync with statement
                // but check if the row doesn't have other account resources, like account ranges
                if ((selectedRow.AccountRanges.Count > 0) || (selectedRow.CashClassifications.Count > 0))
                {
                    // Types are cleared only when ranges or cash classifications remain. Otherwise
                    // the row switches to auto-expanding and keeps its current types.
                    selectedRow.AccountTypes = accountTypes;
                }
                else
                {
                    selectedRow.AutoExpand = true;
                }
                return string.Empty;
            }

            // Collects all statement accounts whose type is in the new list and maps them to the
            // row.
            AccountCollection accounts = new AccountCollection();
            foreach (Account account in _accounts)
            {
                if (accountTypes.Contains(account.AccountType)) { accounts.Add(account); }
            }

            return AddAccountsToRow(accounts, selectedRow);
        }

        /// <summary>
        /// Update accountTypes and ranges of the row.
        /// For the Variance Column module, sync rules were based on the entire account set instead of other operand rows.
        /// </summary>
        /// <param name="row"></param>
        public void UpdateAccountRangesAndTypes(Row row)
        {
            // A null row is ignored.
            if (row == null) { return; }

            foreach (Account account in _accounts)
            {
                // Adds each account's type to the row at most once, whatever the order of the
                // accounts.
                if (!row.AccountTypes.Contains(account.AccountType)) { row.AccountTypes.Add(account.AccountType); }
                // An account whose number no range covers gets a single-number range. For example,
                // account number 4000 adds the range 4000 to 4000. A later account with the same
                // number is already in range and adds nothing.
                if (!row.AccountRanges.InRange(account.AccountNumber)) { row.AccountRanges.Add(new AccountRange(account.AccountNumber, account.AccountNumber)); }
            }
        }
        #endregion
        /// <summary>Builds compatible type map using account types as indexes.</summary>       
        protected virtual void ConstructCompatibleAccountsMap()
        {
            // Built only once per statement. Later calls reuse the existing map, so a subclass
            // override that builds a different map should follow the same null check.
            if (_compatibleAccountsMap == null)
            {
                _compatibleAccountsMap = new Dictionary<AccountType, byte>();
                // Types map to 1 or 2, except UnknownAccount and Unspecified, which map to 0.
                // AreAccountsCompatible treats 0 as "no constraint".
                _compatibleAccountsMap.Add(AccountType.Expense, 2);
                _compatibleAccountsMap.Add(AccountType.Income, 1);
                _compatibleAccountsMap.Add(AccountType.OtherIncome, 1);
                _compatibleAccountsMap.Add(AccountType.OtherCurrentAsset, 2);
                _compatibleAccountsMap.Add(AccountType.OtherAsset, 2);
                _compatibleAccountsMap.Add(AccountType.OtherCurrentLiability, 2);
                _compatibleAccountsMap.Add(AccountType.LongTermLiability, 2);
                _compatibleAccountsMap.Add(AccountType.OtherExpense, 2);
                _compatibleAccountsMap.Add(AccountType.OtherLiability, 2);
                _compatibleAccountsMap.Add(AccountType.CostOfGoodsSold, 1);
                _compatibleAccountsMap.Add(AccountType.Equity, 1);
                _compatibleAccountsMap.Add(AccountType.FixedAsset, 2);
                _compatibleAccountsMap.Add(AccountType.OtherCurrentLongTermLiability, 2);
                _compatibleAccountsMap.Add(AccountType.OtherNonCurrentAsset, 2);
                _compatibleAccountsMap.Add(AccountType.UnknownAccount, 0);
                _compatibleAccountsMap.Add(AccountType.Unspecified, 0);
            }
        }
        /// <summary>
        /// Determines if the specified collection of accounts are compatible with the
        /// transactions in the system.
        /// </summary>
        /// <param name="accounts">Accounts to validate</param>
        public virtual bool AreAccountsCompatible(AccountCollection accounts)
        {
            // The map must exist before the lookups below.
            ConstructCompatibleAccountsMap();

            // Unspecified acts as "no baseline yet". Since Unspecified maps to 0 and is skipped,
            // it can only appear here before the first qualifying account.
            AccountType lastType = AccountType.Unspecified;
            byte accountTransType = 0;
            foreach (Account account in accounts)
            {
                // Accounts that are UnknownAccount, missing from the map, or mapped to 0 are
                // ignored. A list with only such accounts, or an empty list, is compatible.
                if (account.AccountType != AccountType.UnknownAccount &&
                    _compatibleAccountsMap.ContainsKey(account.AccountType) &&
                    _compatibleAccountsMap[account.AccountType] != 0)
                {
                    // The first qualifying account fixes the group value that all later accounts
                    // must match.
                    if (lastType == AccountType.Unspecified)
                    {
                        lastType = account.AccountType;
                        accountTransType = _compatibleAccountsMap[account.AccountType];
                        continue;
                    }

                    // Any account in the other group makes the set incompatible. For example,
                    // Expense (2) followed by Income (1) returns false, while Expense followed by
                    // FixedAsset (both 2) stays compatible.
                    if (_compatibleAccountsMap[account.AccountType] != accountTransType)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the header of the set of rows containing the specified row.
        /// If no header is specified, the next sum row will be returned.
        /// </summary>
        /// <param name="row">Row for which to find the group row</param>
        private Row FindGroupRowContaining(Row row)
        {
            // A null row has no group.
            if (row == null)
            {
                return null;
            }

            Row groupRow = null;

            // Footer and subtotal rows name their group header as their first operand row of that
            // type. The header is looked up by that name.
            if (row.HasRowType(RowType.GroupFooter))
            {
                RowReferenceInfo[] operandInfo =
                    row.GetOperandRowInfo(RowType.GroupFooter);
                if (operandInfo != null && operandInfo.Length > 0)
                {
                    groupRow = Rows[operandInfo[0].RowName];
                }
            }
            else if (row.HasRowType(RowType.GroupSubtotal))
            {
                RowReferenceInfo[] operandInfo =
                    row.GetOperandRowInfo(RowType.GroupSubtotal);
                if (operandInfo != null && operandInfo.Length > 0)
                {
                    groupRow = Rows[operandInfo[0].RowName];
                }
            }

            // Falls back to the next sum row after this row's index. This covers ordinary rows and
            // footers or subtotals whose named header is not found.
            if (groupRow == null)
            {
                groupRow = Rows.FindNextSumRow(Rows.IndexOf(row));
            }
            
            return groupRow;
        }
        /// <summary>Updates the group row for the specified row.</summary>
        /// <param name="rowIndex">Index of row for which group row must be updated</param>
        private void UpdateSumForGroupContaining(int rowIndex)
        {
            // The group total is recalculated for whichever row FindGroupRowContaining returns.
            // That can be a header, the next sum row, or null when neither exists.
            Row groupRow = FindGroupRowContaining(Rows.GetRowAt(rowIndex));
            UpdateGroupTotal(groupRow);
        }
        #endregion
    }
}
