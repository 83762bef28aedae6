using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using Fsd.Common;
using Fsd.Common.QBAccess;
using StatementModel.Events;
using StatementModel.Properties;
using StatementModel.ColumnStrategies;
using StatementModel.RowStrategies;

namespace StatementModel
{
  /// <summary>
  /// Summary description for Statement.
  /// </summary>
  public partial class Statement : StatementBase
  {
    #region Methods

    #region Account Checking After Validation
    /// <summary>
    /// Checks if there are missing FenriVex accounts in this statement.
    /// </summary>
    /// <returns>A message containing details of any missing accounts.</returns>
    public string CheckMissingAccounts()
    {
      _missingAccounts.Clear();

      // find unaccounted for accounts
      Collection<string> statementAccountRefs = new Collection<string>();
      foreach (Row row in Rows)
      {
        foreach (string accountRef in row.AccountNames)
        {
          statementAccountRefs.Add(accountRef);
        }
      }
      foreach (Account account in _accounts)
      {
        // Bank accounts are never reported as missing, and each missing name is added only once.
        if (account.AccountType != AccountType.Bank && !statementAccountRefs.Contains(account.FullName))
        {
          if (!_missingAccounts.Contains(account.FullName))
          {
            _missingAccounts.Add(account.FullName);
          }
          // Accounts receivable that are missing from a cash flow or balance sheet statement are
          // also recorded as ignored, so they are not listed or totalled below and
          // PlaceMissingAccounts does not place them.
          if(account.AccountType == AccountType.AccountsReceivable)
          {
            if(StatementTypes == StatementTypes.CashFlow || StatementTypes == StatementTypes.BalanceSheet)
            {
              if (!_ignoredMissingAccounts.Contains(account.FullName))
              {
                _ignoredMissingAccounts.Add(account.FullName);
              }
            }
          }
        }
      }

      StringBuilder sb = new StringBuilder();
      if (_missingAccounts.Count > 0)
      {
        double totalBalance = 0d;
        sb.AppendLine(Resources.WarnMissingAccounts);
        sb.AppendLine();
        // The header length is remembered so the code can tell afterwards whether any account line
        // was written.
        int headerLength = sb.Length;
        foreach (string accountRef in _missingAccounts)
        {
          if (!_ignoredMissingAccounts.Contains(accountRef))
          {
            Account account = _accounts[accountRef];
            totalBalance += account.Balance;
            sb.AppendLine(String.Format(CultureInfo.CurrentCulture,
              Resources.WarnMissingAccountsFormat, account.FullName, account.Balance));
          }
        }
        // no account was listed, so there is nothing to report
        if (sb.Length == headerLength)
        {
          // When every missing account is an ignored one, an empty string is returned instead of a
          // header with no lines.
          return String.Empty;
        }
        sb.AppendLine();
        sb.AppendFormat(CultureInfo.CurrentCulture,
          Resources.WarnMissingAccountsTotal, totalBalance);
      }
      return sb.ToString();
    }
    #endregion Account Checking After Validation

    #region Account Methods
    /// <summary>
    /// Sorts the given account names in the order of the FenriVex accounts.
    /// </summary>
    /// <param name="accountNames">The account names to sort.</param>
    /// <returns>The sorted account names.</returns>
    public Collection<string> SortAccountNames(Collection<string> accountNames)
    {
      Collection<string> sortedAccountNames = new Collection<string>();
      // The order comes from the account list, not from the given names; names that are not in the
      // account list are dropped.
      foreach (Account account in _accounts)
      {
        if (accountNames.Contains(account.FullName))
        {
          sortedAccountNames.Add(account.FullName);
        }
      }
      return sortedAccountNames;
    }

    /// <summary>
    /// Updates the statement accounts with FenriVex missing and obsolete accounts.
    /// </summary>
    /// <returns>A message containing details of the updated accounts.</returns>
    public string UpdateAccounts()
    {
      // Missing accounts are placed before obsolete ones are removed, so the message built
      // afterwards uses the row numbers left after removal.
      Dictionary<Account, Row> placedAccountMap = PlaceMissingAccounts();
      Dictionary<string, Row> removedAccountMap = RemoveObsoleteAccounts();

      string placedAccountsMessage = CreatePlacedAccountsMessage(placedAccountMap);
      string removedAccountsMessage = CreateObsoleteAccountsMessage(removedAccountMap);

      string accountUpdateMessage = String.Empty;
      // The removed accounts message follows the placed accounts message after a line break; when
      // no accounts were placed it stands alone.
      if (!String.IsNullOrEmpty(placedAccountsMessage))
      {
        accountUpdateMessage = placedAccountsMessage + "\n" + removedAccountsMessage;
      }
      else
      {
        accountUpdateMessage = removedAccountsMessage;
      }
      // Equations are rebuilt only when something was placed or removed.
      if (!String.IsNullOrEmpty(accountUpdateMessage))
      {
        UpdateEquations();
      }
      return accountUpdateMessage;
    }

    /// <summary>
    /// Places missing accounts into the statement.
    /// </summary>
    /// <returns>A mapping of FenriVex accounts to statement rows.</returns>
    private Dictionary<Account, Row> PlaceMissingAccounts()
    {
      Dictionary<Account, Row> accountRowMap = new Dictionary<Account, Row>();
      Row previousRow = null;
      RowCollection emptyRowCollection = new RowCollection();
      int descriptionColumnIndex = Columns.GetDescriptionColumnIndex();

      foreach (Account account in _accounts)
      {
        // Bank accounts and ignored accounts are never placed.
        if (account.AccountType != AccountType.Bank &&
          !_ignoredMissingAccounts.Contains(account.FullName))
        {
          // first check if there's a row where its ranges includes given account
          Row insertRow = Rows.FindAccount(account.FullName);
          // An account already covered by some row is not added again, but that row still becomes
          // the previous row for the next account.
          if (insertRow == null)
          {
            // Since this account does not exist in the rows,
            // find the nearest, auto-rollup (true and false), or normal non-autoexpanded row
            // for insert.
            insertRow = FindInsertLocation(account, previousRow);

            if (insertRow != null)
            {
              // Only rows that are not auto-expand can take the account directly, and only if its
              // number is in the row's ranges or the row rolls up its account type; otherwise a
              // new row is made.
              if (!insertRow.AutoExpand)
              {
                bool acceptableRow = false;
                // check if the account can fit in the current row
                if (insertRow.AccountRanges.InRange(account.AccountNumber))
                {
                  acceptableRow = true;
                }
                else if (insertRow.RollupAccountTypes &&
                  insertRow.AccountTypes.Contains(account.AccountType))
                {
                  acceptableRow = true;
                }

                if (acceptableRow)
                {
                  // add the rollup account to the row.
                  insertRow.AddAccount(account);
                  // Existing rows report a change here, while new rows are inserted without
                  // notification and then reported as added once they are filled in.
                  OnRowChanged(insertRow, Rows.IndexOf(insertRow), false, false);

                  if (!accountRowMap.ContainsKey(account))
                  {
                    accountRowMap.Add(account, insertRow);
                  }
                  previousRow = insertRow;
                  // The account is placed, so the new row step below is skipped.
                  continue;
                }
              }

              // insert a new row after this row type so it doesn't mess up the rows
              // e.g. inserting income in an expense row.
              Row missingAccountRow = InsertRowWithoutNotification(RowType.Account,
                Rows.IndexOf(insertRow) + 1, String.Empty, emptyRowCollection);
              if (missingAccountRow != null)
              {
                insertRow = missingAccountRow;

                // Formats the new row with settings specific to its account type.
                SetDefaultReverseSign(insertRow, account);

                // add the rollup account to the row.
                insertRow.AddAccount(account);

                // Description for all new rows are set to the default accounting
                // rollup description.
                insertRow.Description = account.Name;
                // Also the description of the new row in the Description column is set.
                if (descriptionColumnIndex != -1 && insertRow.Cells.Count > descriptionColumnIndex)
                {
                  insertRow.Cells[descriptionColumnIndex].Text = account.Name;
                }

                OnRowAdded(insertRow, Rows.IndexOf(insertRow));
                if (!accountRowMap.ContainsKey(account))
                {
                  accountRowMap.Add(account, insertRow);
                }
              }
            }
          }

          // save the previous placed account row
          if (insertRow != null)
          {
            // The row just used becomes the next account's first guess, since the accounts are
            // walked in order and nearby accounts tend to share a row.
            previousRow = insertRow;
          }
        }
      }
      return accountRowMap;
    }

    /// <summary>
    /// Finds the appropriate row to insert the given account in.
    /// </summary>
    /// <param name="account">The account for which the location is found.</param>
    /// <param name="previousRow">The previous row used to match against the account.</param>
    /// <returns>The matching statement row.</returns>
    protected virtual Row FindInsertLocation(Account account, Row previousRow)
    {
      // First, find the appropriate auto-expand row to placed the account in.
      Row matchingRow = FindAutoRollupRow(account);
      // Second, if no match was found find the best guess matching row to place the
      // account in.
      if (matchingRow == null)
      {
        matchingRow = FindNearestMatchingRow(account, previousRow);
      }
      return matchingRow;
    }

    /// <summary>
    /// Finds the nearest row matching a given account.
    /// </summary>
    /// <param name="account">The account to find the nearest row for.</param>
    /// <param name="previousRow">The previous row used to match against the account.</param>
    /// <returns>The matching statement row.</returns>
    internal Row FindNearestMatchingRow(Account account, Row previousRow)
    {
      if (account == null)
      {
        return null;
      }

      Row matchingRow = null;

      // The previous row is reused when the account's number or type fits it, its cash
      // classification is allowed (an empty list allows every one) and its type is not excluded.
      if (previousRow != null)
      {
        // Match if any of the following is true:
        // 1. the account's number is in this row's accounts ranges
        // or 2. the account's type is in this row's account types
        if ((previousRow.AccountRanges != null && previousRow.AccountRanges.InRange(account.AccountNumber)) ||
          (previousRow.AccountTypes.Contains(account.AccountType)))
        {
          // Match if all of the following is true:
          // 1. the account's cash classification if is found in this row's cash classifications
          // and 2. either there are no excluded account types or the account's type is not in this
          // row's excluded account types
          if (previousRow.CashClassifications.Count == 0 || previousRow.CashClassifications.Contains(account.CashClassification))
          {
            if (previousRow.ExcludedAccountTypes.Count == 0 || (!previousRow.ExcludedAccountTypes.Contains(account.AccountType)))
            {
              return previousRow;
            }
          }
        }
      }

      // otherwise, find the nearest row matching the account.
      matchingRow = FindMatchingRow(account.AccountNumber, account.AccountType, account.CashClassification);

      return matchingRow;
    }

    /// <summary>
    /// Finds the row in the statement where the given account matches the 
    /// account ranges or account types specified by the row.
    /// </summary>
    /// <param name="account">The account to find a row for.</param>
    /// <returns>The first row where the given account can be added to.</returns>
    internal Row FindAutoRollupRow(Account account)
    {
      if (account == null)
      {
        return null;
      }

      // Rows are searched by account range first and by account type second, so a range match in
      // any row beats a type match in an earlier row.
      foreach (Row row in Rows)
      {
        if (!row.AutoExpand && row.AccountRanges.InRange(account.AccountNumber))
        {
          return row;
        }
      }

      foreach (Row row in Rows)
      {
        if (!row.AutoExpand && row.AccountTypes.Contains(account.AccountType))
        {
          return row;
        }
      }

      return null;
    }

    /// <summary>
    /// Removes obsolete accounts that are not found in FenriVex.
    /// </summary>
    /// <returns>A mapping of obsolete accounts to statement rows.</returns>
    private Dictionary<string, Row> RemoveObsoleteAccounts()
    {
      Dictionary<string, Row> accountRowMap = new Dictionary<string, Row>();

      for (int i = 0; i < Rows.Count; i++)
      {
        Row row = Rows[i];
        foreach (string accountRef in row.AccountNames)
        {
          // Each obsolete name is recorded only once, with the first row that holds it.
          if (!_accounts.Contains(accountRef) && !accountRowMap.ContainsKey(accountRef))
          {
            accountRowMap.Add(accountRef, row);
          }
        }
      }

      // Remove the obsolete accounts.
      foreach (KeyValuePair<string, Row> obsoleteAccount in accountRowMap)
      {
        RemoveAccount(obsoleteAccount.Key, obsoleteAccount.Value, false);
        // A row left with no accounts after the removal is removed as well.
        if (obsoleteAccount.Value.AccountNames.Count < 1)
        {
          RemoveRow(obsoleteAccount.Value, Rows.IndexOf(obsoleteAccount.Value));
        }
      }
      // Equations are rebuilt here and again in UpdateAccounts when accounts were removed.
      if (accountRowMap.Count > 0)
      {
        UpdateEquations();
      }
      return accountRowMap;
    }
    #endregion Account Methods

    #region Account Messages Methods
    /// <summary>
    /// Creates the message for placed accounts in the given map of accounts to rows.
    /// </summary>
    /// <param name="accountRowMap">The map of placed accounts to rows.</param>
    /// <returns>The placed account message finished.</returns>
    private string CreatePlacedAccountsMessage(Dictionary<Account, Row> accountRowMap)
    {
      if (accountRowMap == null || accountRowMap.Count < 1)
      {
        return String.Empty;
      }

      SortedDictionary<int, string> sortedMessages = new SortedDictionary<int, string>();
      int messagesLength = 0;
      foreach (KeyValuePair<Account, Row> accountRow in accountRowMap)
      {
        Account account = accountRow.Key;
        Row row = accountRow.Value;
        // Messages are grouped and sorted by row index, and shown to the user as 1-based row
        // numbers; several accounts in one row share one entry, joined by line breaks.
        int rowIndex = Rows.IndexOf(row);

        // add message for placed accounts
        string message = String.Format(CultureInfo.CurrentCulture,
          Resources.WarnNewAccountsMessageFormat,
          rowIndex + 1,
          account.Balance,
          account.AccountNumber,
          account.FullName);
        if (!sortedMessages.ContainsKey(rowIndex))
        {
          sortedMessages.Add(rowIndex, message);
        }
        else
        {
          sortedMessages[rowIndex] += "\r\n" + message;
        }
        // The two extra characters per message cover the line break, so the builder capacity is
        // only an estimate.
        messagesLength += message.Length + 2;
      }

      // combine the messages
      int baseMessageLength = Resources.WarnNewAccounts.Length +
        Resources.WarnNewAccountsHeader.Length +
        Resources.WarnNewAccountsLine.Length + 8;
      StringBuilder updateMessage =
        new StringBuilder(baseMessageLength + messagesLength);

      updateMessage.AppendLine(Resources.WarnNewAccounts);
      updateMessage.AppendLine();
      updateMessage.AppendLine(Resources.WarnNewAccountsHeader);
      updateMessage.AppendLine(Resources.WarnNewAccountsLine);
      foreach (KeyValuePair<int, string> pair in sortedMessages)
      {
        updateMessage.AppendLine(pair.Value);
      }

      return updateMessage.ToString();
    }

    /// <summary>
    /// Creates the message for obsolete accounts in the given map of accounts to rows.
    /// </summary>
    /// <param name="accountRowMap">The map of obsolete accounts to rows.</param>
    /// <returns>The obsolete account message created.</returns>
    private string CreateObsoleteAccountsMessage(Dictionary<string, Row> accountRowMap)
    {
      if (accountRowMap == null || accountRowMap.Count < 1)
      {
        return String.Empty;
      }

      SortedDictionary<int, string> sortedMessages = new SortedDictionary<int, string>();
      int messagesLength = 0;
      foreach (KeyValuePair<string, Row> accountRow in accountRowMap)
      {
        string accountName = accountRow.Key;
        Row row = accountRow.Value;
        // A row removed because it lost all its accounts is no longer in the statement; it is
        // given -1 and shown with an empty row number, and all such accounts are sorted first.
        int rowIndex = Rows.Contains(row) ? Rows.IndexOf(row) + 1: -1;

        // add message for removed account
        string stringRow = (rowIndex != -1 ? rowIndex.ToString(NumberFormatInfo.CurrentInfo) : string.Empty);
        string message = String.Format(CultureInfo.CurrentCulture,
          Resources.WarnDeletedAccountsMessageFormat, stringRow, accountName);
        if (!sortedMessages.ContainsKey(rowIndex))
        {
          sortedMessages.Add(rowIndex, message);
        }
        else
        {
          sortedMessages[rowIndex] += "\r\n" + message;
        }
        messagesLength += message.Length + 2;
      }

      // combine the messages
      int baseMessageLength = Resources.WarnDeletedAccounts.Length +
        Resources.WarnDeletedAccountsHeader.Length +
        Resources.WarnDeletedAccountsLine.Length + 8;
      StringBuilder updateMessage =
        new StringBuilder(baseMessageLength + messagesLength);

      updateMessage.AppendLine(Resources.WarnDeletedAccounts);
      updateMessage.AppendLine();
      updateMessage.AppendLine(Resources.WarnDeletedAccountsHeader);
      updateMessage.AppendLine(Resources.WarnDeletedAccountsLine);
      foreach (KeyValuePair<int, string> pair in sortedMessages)
      {
        updateMessage.AppendLine(pair.Value);
      }

      return updateMessage.ToString();
    }
    #endregion Account Messages Methods

    #region Row Conversion Methods
    /// <summary>
    /// Finds the row matching an account by the account's number type and cash classification.
    /// </summary>
    /// <param name="accountNumber">The account's number.</param>
    /// <param name="accountType">The account's type.</param>
    /// <param name="cashClassification">The account's cash classification.</param>
    /// <returns>The matching row or <c>null</c> if no matching row is found.</returns>
    private Row FindMatchingRow(string accountNumber, AccountType accountType, CashClassification cashClassification)
    {
      foreach (Row row in Rows)
      {
        // Only account rows can be matched; the first matching row wins.
        if (row is AccountRow)
        {
          // Match if all of the following is true:
          // 1. the account's cash classification if is found in this row's cash classifications
          // and 2. either there are no excluded account types or the account's type is not in this
          // row's excluded account types
          if (row.CashClassifications.Count == 0 || row.CashClassifications.Contains(cashClassification))
          {
            // Match if any of the following is true:
            // 1. the account's number is in this row's accounts ranges
            // 2. the account's type is in this row's account types
            // 3. there are no excluded account types
            // or 4. the account's type is not in this row's excluded account types
            if ((row.AccountRanges != null && row.AccountRanges.InRange(accountNumber)) ||
              (row.AccountTypes == null) || row.AccountTypes.Contains(accountType))
            {
              if (row.ExcludedAccountTypes.Count == 0 || (!row.ExcludedAccountTypes.Contains(accountType)))
              {
                return row;
              }
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Changes the row's row reference strategy to a GroupSubtotalReferenceStrategy.
    /// </summary>
    /// <returns>The newly converted row, or <c>null</c> if a conversion is not possible.</returns>
    public GroupFooterRow ChangeToGroupSubtotal(GroupFooterRow row)
    {
      if (row != null)
      {
        GroupSubtotalReferenceStrategy newRowReferenceStrategy = new GroupSubtotalReferenceStrategy();
        // The reference info is copied from the old strategy before it is swapped, so the row
        // keeps its references as a group subtotal.
        newRowReferenceStrategy.CopyReferenceInfo(row.RowReferenceStrategy);
        row.RowReferenceStrategy = newRowReferenceStrategy;
        row.ReferenceMemento = newRowReferenceStrategy.ReferenceMemento;
        row.RowType = RowType.GroupSubtotal;
      }
      return row;
    }
    #endregion Row Conversion Methods

    #region Formula Methods
    /// <summary>
    /// Determines if a change in the formula will change the formulas of the other cells:
    /// If the cell (specified by the given column and row index) is a total row,
    /// and if the formula changes the total row, it will change all the formulas of other
    /// columns in the total row.
    /// </summary>
    /// <param name="formula">The changed formula text.</param>
    /// <param name="columnIndex">The index of the column of the cell.</param>
    /// <param name="rowIndex">The index of the row of the cell.</param>
    /// <param name="changeFormulaType">The type of formula changed to: Column-to-Column formula or
    /// column-to-Row formula.</param>
    /// <returns><c>true</c> if the formula will change other cells formula.
    /// <c>false</c> otherwise.</returns>
    public bool ChangesAllFormulas(string formula, int columnIndex, int rowIndex, out FormulaType changeFormulaType)
    {
      return UpdateFromFormula(formula, columnIndex, rowIndex, false, out changeFormulaType);
    }

    /// <summary>
    /// Determines if a change in the formula will change the formulas of the other cells
    /// and updates the statement with the new formula.
    /// </summary>
    /// <param name="formula">The changed formula text.</param>
    /// <param name="columnIndex">The index of the column of the cell.</param>
    /// <param name="rowIndex">The index of the row of the cell.</param>
    public void UpdateFromFormula(string formula, int columnIndex, int rowIndex)
    {
      FormulaType type;
      UpdateFromFormula(formula, columnIndex, rowIndex, true, out type);
    }

    /// <summary>
    /// Determines if a change in the formula will change the formulas of the other cells.
    /// Optionally, it can update the columns from the formula.
    /// </summary>
    /// <param name="formula">The changed formula text.</param>
    /// <param name="columnIndex">The index of the column of the cell.</param>
    /// <param name="rowIndex">The index of the row of the cell.</param>
    /// <param name="commitChange">Update the statement with the new formula.</param>
    /// <param name="changeFormulaType">The type of formula changed to: Column-to-Column formula or
    /// column-to-Row formula.</param>
    /// <returns><c>true</c> if the formula will change other cells formula.
    /// <c>false</c> otherwise.</returns>
    private bool UpdateFromFormula(string formula, int columnIndex, int rowIndex, bool commitChange, out FormulaType changeFormulaType)
    {
      changeFormulaType = FormulaType.Unknown;
      // An index outside the columns or rows returns false, with the type left as Unknown.
      if (columnIndex < 0 || columnIndex >= Columns.Count)
      {
        return false;
      }

      if (rowIndex < 0 || rowIndex >= Rows.Count)
      {
        return false;
      }

      // A null formula is treated as empty text so the comparison and the parsing below never see
      // null.
      if (formula == null)
      {
        formula = string.Empty;
      }

      bool changedAll = false;
      Column column = Columns.GetColumnAt(columnIndex);
      Row row = Rows.GetRowAt(rowIndex);
      if (column != null && row != null)
      {
        // A row may have fewer cells than there are columns; such a cell cannot be updated and
        // false is returned.
        if (columnIndex >= row.Cells.Count)
        {
          // Cannot update this cell since it cannot be found for this row.
          return changedAll;
        }
        Cell cell = row.Cells[columnIndex];

        // A formula equal to the cell text, ignoring case, changes nothing and returns false.
        if (!string.Equals(cell.Text, formula, StringComparison.CurrentCultureIgnoreCase))
        {
          // A row total column in a row with a formula rewrites the whole column, while a total
          // row in an amount column rewrites the whole row; any other cell just gets the new text.
          if (column.ColumnType == ColumnType.RowTotal && row.HasFormula)
          {
            changedAll = UpdateRowTotal(column, formula, commitChange);
            changeFormulaType = FormulaType.ColumnToColumn;
          }
          else if (row.IsTotalRow && column is AmountColumn)
          {
            StringCollection cellIds = ExtractCellIds(formula);
            changeFormulaType = FormulaType.ColumnToRow;
            // if all the cells are in the same column,
            if (AreInSameColumn(cellIds))
            {
              // The group footer is converted to a group subtotal only when the change is
              // committed, so asking beforehand leaves the row unchanged.
              if (commitChange && row.RowType == RowType.GroupFooter
                && row is GroupFooterRow)
              {
                row = ChangeToGroupSubtotal(row as GroupFooterRow);
              }
              changedAll = UpdateTotalRow(row, formula, commitChange);
            }
          }
          else
          {
            cell.Text = formula;
          }
        }
      }

      return changedAll;
    }

    /// <summary>
    /// Extracts the cell ids from a formula.
    /// A cell id is a string that identifies the row and column of a cell, which begins with
    /// a alphabetic sequence of characters followed by a numeric sequence of characters
    /// E.g. A1, B10, ZZ923
    /// </summary>
    /// <param name="formula">The formula text to extract cell ids from.</param>
    /// <returns>A string collection of cell ids.</returns>
    private static StringCollection ExtractCellIds(string formula)
    {
      StringCollection cellIds = new StringCollection();
      // Only text starting with "=" counts as a formula; anything else gives an empty collection,
      // which AreInSameRow and AreInSameColumn then treat as false.
      if (string.IsNullOrEmpty(formula) || !formula.StartsWith("="))
      {
        return cellIds;
      }

      MatchCollection cellIdMatches = Regex.Matches(formula, CellIdPattern, RegexOptions.IgnoreCase);
      foreach (Match cellIdMatch in cellIdMatches)
      {
        cellIds.Add(cellIdMatch.Value);
      }
      return cellIds;
    }

    /// <summary>
    /// Extracts the cell id ranges from a formula.
    /// A cell id range is a string that has a format of cell_id:cell_id,
    /// where each cell id identifies the row and column of a cell, which begins with
    /// a alphabetic sequence of characters followed by a numeric sequence of characters
    /// E.g. A1:C12, B10:BB12
    /// </summary>
    /// <param name="formula">The formula text to extract cell ids from.</param>
    /// <param name="cellIds">A string collection to place the extracted cell id ranges in.</param>
    private static void ExtractCellRanges(string formula, StringCollection cellIds)
    {
      if (string.IsNullOrEmpty(formula) || !formula.StartsWith("="))
      {
        return;
      }

      MatchCollection cellIdMatches = Regex.Matches(formula, CellRangePattern, RegexOptions.IgnoreCase);
      foreach (Match cellIdMatch in cellIdMatches)
      {
        cellIds.Add(cellIdMatch.Value);
      }
    }

    /// <summary>
    /// Gets the statement columns associated with cells specified by a string collection of cell ids.
    /// </summary>
    /// <param name="cellIds">The string collection of cell ids to determine the 
    /// statement columns from.</param>
    /// <returns>The collection of statement column objects.</returns>
    private ColumnCollection GetColumnsFromCells(StringCollection cellIds)
    {
      ColumnCollection matchingColumns = new ColumnCollection();
      if (cellIds == null)
      {
        return matchingColumns;
      }
      foreach (string cellId in cellIds)
      {
        MatchCollection alphabeticMatches = Regex.Matches(cellId, AlphabeticPattern, RegexOptions.IgnoreCase);
        // Each column is added only once, even when several ids or ranges point at it.
        if (alphabeticMatches != null)
        {
          // Two letter groups mean a range such as "B1:D1"; the ends are swapped when written
          // backwards, so "D1:B1" covers the same columns as "B1:D1".
          if (alphabeticMatches.Count == 2)
          {
            // if the cell id is a range,
            int cellIdStart = GetColumnIndexFromText(alphabeticMatches[0].Value);
            int cellIdEnd = GetColumnIndexFromText(alphabeticMatches[1].Value);
            if (cellIdStart > cellIdEnd)
            {
              int swapIndex = cellIdStart;
              cellIdStart = cellIdEnd;
              cellIdEnd = swapIndex;
            }
            for (int columnIndex = cellIdStart; columnIndex <= cellIdEnd; columnIndex++)
            {
              Column column = Columns.GetColumnAt(columnIndex);
              if (column != null && !matchingColumns.Contains(column))
              {
                matchingColumns.Add(column);
              }
            }
            // The range is fully handled, so the loop below, meant for single ids, is skipped.
            continue;
          }

          foreach (Match alphabeticMatch in alphabeticMatches)
          {
            int columnIndex = GetColumnIndexFromText(alphabeticMatch.Value);
            Column column = Columns.GetColumnAt(columnIndex);
            if (column != null && !matchingColumns.Contains(column))
            {
              matchingColumns.Add(column);
            }
          }
        }
      }
      return matchingColumns;
    }

    /// <summary>
    /// Gets the column index for an Excel column id (e.g. A or B or ZZ or AB).
    /// </summary>
    /// <param name="columnId">The Excel column id to get the formula from.</param>
    /// <returns>The column index for the Excel column id.</returns>
    public static int GetColumnIndexFromText(string columnId)
    {
      // Empty ids and ids of three or more letters return -1, and the callers treat that as no
      // column because GetColumnAt is then asked for an index that does not exist.
      if (string.IsNullOrEmpty(columnId) || columnId.Length > 2)
      {
        return -1;
      }
      columnId = columnId.ToUpper();
      int columnIndex = 0;
      for (int i = 0; i < columnId.Length; i++)
      {
        columnIndex *= 26;
        // Letters map from 'A' (code 65) to 1, so "A" gives 0 after the final minus one, "B" gives
        // 1, and "AA" gives 26*1+1-1 = 26. Ids longer than two letters return -1 earlier, so the
        // largest index is "ZZ" = 26*26+26-1 = 701.
        columnIndex += columnId[i] - 65 + 1;
      }
      return columnIndex - 1;
    }

    /// <summary>
    /// Determines if a cell is contained in a string collection of cell ids.
    /// </summary>
    /// <param name="cellIds">A string collection of cell ids.</param>
    /// <returns><c>true</c> if all the cell ids are in the same row. <c>false</c> otherwise.</returns>
    private static bool AreInSameRow(StringCollection cellIds)
    {
      if (cellIds == null || cellIds.Count < 1)
      {
        return false;
      }

      bool sameRow = true;
      string firstRow = string.Empty;
      foreach (string cellId in cellIds)
      {
        Match numberMatch = Regex.Match(cellId, NumberPattern);

        // The first cell id sets the row to compare against; any later id with a different number
        // makes the result false. An id with no number match gives an empty value, which counts as
        // not yet set.
        if (string.IsNullOrEmpty(firstRow))
        {
          firstRow = numberMatch.Value;
        }
        else if (!string.Equals(numberMatch.Value, firstRow))
        {
          sameRow = false;
          break;
        }
      }
      return sameRow;

    }

    /// <summary>
    /// Determines if a cell is contained in a string collection of cell ids.
    /// </summary>
    /// <param name="cellIds">A string collection of cell ids.</param>
    /// <returns><c>true</c> if all the cell ids are in the same column. <c>false</c> otherwise.</returns>
    private static bool AreInSameColumn(StringCollection cellIds)
    {
      if (cellIds == null || cellIds.Count < 1)
      {
        return false;
      }

      bool sameColumn = true;
      string firstColumn = string.Empty;
      foreach (string cellId in cellIds)
      {
        Match alphabeticMatch = Regex.Match(cellId, AlphabeticPattern, RegexOptions.IgnoreCase);

        // The first cell id sets the column letters; a later id with other letters makes the
        // result false. The comparison is case-sensitive, so "b1" and "B2" count as different
        // columns.
        if (string.IsNullOrEmpty(firstColumn))
        {
          firstColumn = alphabeticMatch.Value;
        }
        else if (!string.Equals(alphabeticMatch.Value, firstColumn))
        {
          sameColumn = false;
          break;
        }
      }
      return sameColumn;

    }

    #region Row Total Methods

    /// <summary>
    /// Updates a row total with a formula.
    /// </summary>
    /// <param name="column">The column of the row total.</param>
    /// <param name="formula">The formula to update with.</param>
    /// <param name="commitChange">Update the statement with the new formula.</param>
    /// <returns><c>true</c> if the formula will change other cells formula.
    /// <c>false</c> otherwise.</returns>
    private bool UpdateRowTotal(Column column, string formula, bool commitChange)
    {
      bool changedAll = false;

      StringCollection cellIdRanges = ExtractCellIds(formula);

      // if all the cells are found in the same row,
      if (AreInSameRow(cellIdRanges))
      {
        // The formula counts as changing all cells when every referenced cell is in one row; this
        // is reported even when commitChange is false, so callers can ask before committing.
        changedAll = true;
        if (commitChange)
        {
          // The ranges are appended after the single ids have already passed the same-row check,
          // so the ranges themselves never take part in that check.
          ExtractCellRanges(formula, cellIdRanges);
          ColumnCollection matchingColumns = GetColumnsFromCells(cellIdRanges);

          // Store the total pairings
          ColumnReferenceInfo[] removeColumnInfos = column.GetOperandInfo();
          // Every old operand column is detached before the new ones are added, so operands that
          // are no longer in the formula do not stay on the column.
          foreach (ColumnReferenceInfo columnReferenceInfo in removeColumnInfos)
          {
            // Remove regular operand columns.
            column.RemoveColumn(Columns[columnReferenceInfo.ColumnName]);
          }


          // Add new regular operand columns.
          StringDictionary totalMappings = new StringDictionary();
          foreach(Column splitColumn in matchingColumns)
          {
            column.AddColumn(splitColumn);
            if(splitColumn.HasColumnType(ColumnType.Total))
            {
              ColumnReferenceInfo [] totalColumnInfo = splitColumn.GetColumnTypeInfo(ColumnType.Total);
              ColumnCollection totalColumns = GetColumnsFromReferenceInfo(totalColumnInfo);
              if(totalColumns != null && totalColumns.Count > 0)
              {
                // Only the first total column of an operand is used when building the mapping, and
                // the row number 1 is dropped again by CreateFormulaColumnId, so it only serves to
                // build a valid address.
                int columnIndexWithTotal = Columns.IndexOf(totalColumns[0]);
                string totalColumnFormula = GetCellAddress(1, columnIndexWithTotal);
                totalColumnFormula = CreateFormulaColumnId(totalColumnFormula);
                string operandColumnFormula = GetCellAddress(1, Columns.IndexOf(splitColumn));
                operandColumnFormula = CreateFormulaColumnId(operandColumnFormula);
                totalMappings.Add(operandColumnFormula, totalColumnFormula);
              }
            }
          }

          string newFormula = CreateRowTotalFormula(formula, cellIdRanges);
          string newTotalFormula = CreateRowTotalTotalFormula(formula, cellIdRanges, totalMappings);

          column.SetFormula(newFormula);
          column.SetTotalFormula(newTotalFormula);
          int columnIndex = Columns.IndexOf(column);
          UpdateEquations();

          OnColumnChanged(column, columnIndex, false);
        }
      }
      return changedAll;
    }

    /// <summary>
    /// Creates a new Row Total formula on the given cell id formula,
    /// where the new formula is the original formula with each cell id matched in the pattern
    /// replaced with a formula column id:
    /// For cellIds with pattern in the form: B1:B100 becomes B{0}
    /// Given formula = "=B1:B100-B200-C1" would be converted to "=B{0}-B{0}-C{0}"
    /// </summary>
    /// <param name="formula">The cell id formula to parse.</param>
    /// <param name="cellIds">The cell ids whose id ranges are to be parsed out.</param>
    /// <returns>A row total formula composed of formula column ids.</returns>
    private string CreateRowTotalFormula(string formula, StringCollection cellIds)
    {
      string newFormula = formula;

      foreach (string cellId in cellIds)
      {
        string formulaColumnId = CreateFormulaColumnId(cellId);
        // The cell id is used as a regex pattern and matches case-insensitively anywhere in the
        // formula, so every occurrence of the same cell id is replaced in one pass.
        newFormula = Regex.Replace(newFormula, cellId, formulaColumnId, RegexOptions.IgnoreCase);
      }
      return newFormula;
    }

    /// <summary>
    /// Creates a new Row Total Total formula on the given cell id formula,
    /// where the new formula is the original formula with each cell id matched in the pattern
    /// replaced with a formula column id:
    /// For cellIds with pattern in the form: B1:B100 becomes B{0}
    /// Given formula = "=B1:B100-B200-C1" would be converted to "=B{0}-B{0}-C{0}"
    /// </summary>
    /// <param name="formula">The cell id formula to parse.</param>
    /// <param name="cellIds">The cell ids whose id ranges are to be parsed out.</param>
    /// <returns>A row total formula composed of formula column ids.</returns>
    private string CreateRowTotalTotalFormula(string formula, StringCollection cellIds, StringDictionary offsetCellIds)
    {
      string newFormula = formula;

      foreach (string cellId in cellIds)
      {
        string formulaColumnId = CreateFormulaColumnId(cellId);
        // Operand columns that have a Total column are switched to that total's column id; others
        // keep their own id. The keys were built in the same "letters plus placeholder" form,
        // which is why the lookup can find them.
        formulaColumnId = offsetCellIds.ContainsKey(formulaColumnId) ? offsetCellIds[formulaColumnId] : formulaColumnId;
        newFormula = Regex.Replace(newFormula, cellId, formulaColumnId, RegexOptions.IgnoreCase);
      }
      return newFormula;
    }

    /// <summary>
    /// Creates a Row Total formula from the columns referenced by the given column.
    /// </summary>
    /// <param name="column">The column to reference columns from.</param>
    internal void CreateRowTotalFormula(Column column)
    {
      if (column != null)
      {
        // For a column that is not a row total column, its first row total column is rebuilt
        // instead; when it has none, nothing changes.
        if (!(column is RowTotalColumn))
        {
          ColumnReferenceInfo[] referenceInfos = column.GetColumnTypeInfo(ColumnType.RowTotal);
          ColumnCollection totalColumns = GetColumnsFromReferenceInfo(referenceInfos);
          if (totalColumns.Count < 1)
          {
            return;
          }
          column = totalColumns[0];
        }

        ColumnReferenceInfo[] columnReferenceInfos = column.GetOperandInfo();
        ColumnCollection columns = GetColumnsFromReferenceInfo(columnReferenceInfos);
        string formula = CreateNewRowTotalFormula(columns, false);
        string totalFormula = CreateNewRowTotalFormula(columns, true);
        column.SetFormula(formula);
        column.SetTotalFormula(totalFormula);
      }
    }

    /// <summary>
    /// Creates a new Row Total formula on the given columns,
    /// where the new formula is the original formula with each cell id matched in the pattern
    /// replaced with a formula column id:
    /// For cellIds with pattern in the form: B1:B100 becomes B{0}
    /// Given formula = "=B1:B100-B200-C1" would be converted to "=B{0}-B{0}-C{0}"
    /// </summary>
    /// <param name="columns">The columns to parse the cell ids from.</param>
    /// <returns>A row total formula composed of formula column ids.</returns>
    private string CreateNewRowTotalFormula(ColumnCollection columns, bool includeOffsetTotal)
    {
      string formula = string.Empty;
      if (columns != null && columns.Count > 0)
      {
        if(includeOffsetTotal)
        {
          ColumnCollection offsetColumns = new ColumnCollection();
          foreach(Column column in columns)
          {
            ColumnReferenceInfo [] offsetInfos = column.GetColumnTypeInfo(ColumnType.Total);
            ColumnCollection offsetCols = GetColumnsFromReferenceInfo(offsetInfos);
            // An operand column with no Total column falls back to itself, so the total formula
            // still references every operand even when only some of them have a total.
            if(offsetCols.Count < 1)
            {
              offsetColumns.Add(column);
            }
            else
            {
              offsetColumns.Add(offsetCols[0]);
            }
          }
          columns = offsetColumns;
        }
        List<int> columnIndexes = new List<int>();
        for (int i = 0; i < columns.Count; i++)
        {
          columnIndexes.Add(Columns.IndexOf(columns[i]));
        }
        // The indexes must be sorted before runs are built, because consecutive columns are only
        // detected when they come next to each other in the list.
        columnIndexes.Sort();

        StringCollection sumOperands = new StringCollection();
        int sumStart = -1;
        int sumEnd = -1;
        for (int i = 0; i < columnIndexes.Count; i++)
        {
          if (sumStart == -1)
          {
            sumStart = sumEnd = columnIndexes[i];
            continue;
          }

          // A run of indexes grows only while each sorted index is exactly one past the previous
          // end; a gap closes the current run and starts a new one. For indexes 1,2,3,5 this gives
          // two operands, the range 1..3 and the single column 5.
          if (columnIndexes[i] == sumEnd + 1)
          {
            sumEnd = columnIndexes[i];
            continue;
          }

          sumOperands.Add(CreateSumOperandColumn(sumStart, sumEnd));
          sumStart = sumEnd = columnIndexes[i];
        }
        // The last open run is never closed inside the loop, so it is added here; when the column
        // list gives no indexes, sumStart stays -1 and nothing is added.
        if (sumStart != -1)
        {
          sumOperands.Add(CreateSumOperandColumn(sumStart, sumEnd));
        }

        StringBuilder sumFormula = new StringBuilder();
        if (sumOperands.Count > 0)
        {
          int separatorIndex = sumOperands.Count - 1;
          for (int i = 0; i < separatorIndex; i++)
          {
            // The operands are joined with commas, for example "B{0}:D{0},F{0}".
            sumFormula.Append(sumOperands[i] + ",");
          }
          sumFormula.Append(sumOperands[separatorIndex]);
        }

        formula = RowTotalFormulaStart + sumFormula.ToString() +
          RowTotalFormulaEnd;
      }
      return formula;
    }

    /// <summary>
    /// Creates a formula column id from a cell id.
    /// Extracts the alphabetic character 
    /// E.g. A1 -> A{0}, B3 -> B{0}, B12 -> B{0}
    /// </summary>
    /// <param name="cellId">The cell Id to create the formula column id from.</param>
    /// <returns>The formula column id created from the cell id.</returns>
    private string CreateFormulaColumnId(string cellId)
    {
      if (string.IsNullOrEmpty(cellId))
      {
        return string.Empty;
      }

      // All digits are removed and the placeholder is appended, so "B12" becomes "B{0}" and a
      // range keeps both letter parts.
      string baseFormulaText = Regex.Replace(cellId, NumberPattern, string.Empty);
      return baseFormulaText + PlaceHolder;
    }

    /// <summary>
    /// Creates a formula sum operand for the given sum start and end operands.
    /// E.g. (2, 4) -> B{0}:D{0}, (3,3) -> K{0}
    /// </summary>
    /// <param name="sumStart">The index of the start sum operand column.</param>
    /// <param name="sumEnd">The index of the end sum operand column</param>
    /// <returns>The sum operand for the given parameters.</returns>
    private string CreateSumOperandColumn(int sumStart, int sumEnd)
    {
      string sumOperand = string.Empty;
      // A run of one column gives a single id; a longer run gives a start:end range, for example
      // (1, 3) gives B{0}:D{0}.
      if (sumStart != sumEnd)
      {
        string sumStartText = CreateFormulaColumnId(GetCellAddress(1, sumStart));
        string sumEndText = CreateFormulaColumnId(GetCellAddress(1, sumEnd));
        sumOperand = sumStartText + ":" + sumEndText;
      }
      else
      {
        sumOperand = CreateFormulaColumnId(GetCellAddress(1, sumStart));
      }
      return sumOperand;
    }
    #endregion Row Total Methods
    #endregion Formula Methods
    #endregion Methods
  }
}
