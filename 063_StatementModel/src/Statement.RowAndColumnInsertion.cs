namespace StatementModel
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.Linq;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Xml.Serialization;
  using Fsd.Common;
  using Fsd.Common.QBAccess;
  // using StatementModel.Deserializers; (declared nowhere, nothing used)
  using StatementModel.Events;
  using StatementModel.Properties;
  using StatementModel.RowStrategies;

  public partial class Statement : StatementBase
  {
    /// <summary>Saves this statement as a new template.</summary>
    /// <param name="fileName">The name of the file to save.</param>
    /// <param name="templateName">The unique name for the template.</param>
    /// <remarks>
    /// Saves a statement using a uniquely defined combination of 
    /// filter and data out templates and the statement type.
    /// </remarks>
    public void SaveAsTemplate(string fileName, string templateName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new System.ArgumentNullException("fileName");
      }

      if (string.IsNullOrEmpty(templateName))
      {
        throw new System.ArgumentException("templateName");
      }

      Template template = CreateTemplate();

      template.Name = templateName;
      template.Orientation = this.Orientation;
      template.StatementTypes = this.StatementTypes;
      template.PageMargins = this.PageMargins;
      template.DateDisplayFormat = this.DateDisplayFormat;
      template.Header = this.Header;
      template.Footer = this.Footer;
      template.IgnoredMissingAccounts = _ignoredMissingAccounts;

      foreach (Column column in this.Columns)
      {
        template.Columns.Add(column);
      }

      Collection<RowInfo> processedRows = new Collection<RowInfo>();

      AccountTypeCollection previousAccountTypes = new AccountTypeCollection();
      Row previousRow = null;

      // Process each row 
      for (int rowIndex = 0; rowIndex < this.Rows.Count; rowIndex++)
      {
        Row row = this.Rows.GetRowAt(rowIndex);

        // if the row is not an account row, simply copy the row to the new template
        if (!(row is AccountRow))
        {
          Row bucketRow = CreateBucketRow(previousAccountTypes, previousRow);

          previousAccountTypes = new AccountTypeCollection();
          previousRow = null;

          if (bucketRow != null)
          {
            template.Rows.Add(bucketRow);
          }

          Row newRow;

          switch (row.RowType)
          {
            case RowType.ColumnHeader:
              newRow = new ColumnHeaderRow();
              break;

            case RowType.GroupHeader:
              newRow = new GroupHeaderRow();
              break;

            case RowType.GroupFooter:
            case RowType.GroupSubtotal:
              newRow = new GroupFooterRow(row.RowType);
              break;

            case RowType.SectionHeader:
              newRow = new SectionHeaderRow();
              break;

            case RowType.Subtotal:
              newRow = new SubtotalRow();
              break;

            case RowType.Text:
              newRow = new TextRow();
              break;

            case RowType.Total:
              newRow = new TotalRow();
              break;

            default:
              newRow = new Row();
              break;
          }

          newRow.CloneRowForTemplate(row);
          newRow.Name = row.Name;
          template.Rows.Add(newRow);
        }
        else
        {
          // the row is an account row
          // if there is an earlier parent with a bucket and if the same bucket is used in this row, 
          // remove it since it will be covered by the parent bucket
          if (previousAccountTypes.Count > 0)
          {
            foreach (Fsd.Common.QBAccess.AccountType type in row.AccountTypes)
            {
              previousAccountTypes.Remove(type);
            }

            // just save it if none of the accounts appear here again.
            if (previousAccountTypes.Count > 0)
            {
              Row bucketRow = CreateBucketRow(previousAccountTypes, previousRow);
              if (bucketRow != null)
              {
                template.Rows.Add(bucketRow);
              }
            }
          }

          RowInfo info = new RowInfo(row.AccountNames, row.AccountRanges, row.AccountTypes, row.CashClassifications, row.AutoExpand);

          bool mustSaveTemplateRow = MustSaveTemplateRow(row);

          // If this template row has accounts, only save accounts not already saved earlier 
          if (!info.IsEmpty)
          {
            // Rows whose account names, ranges, types, cash classifications and auto-expand flag
            // equal a row already written are skipped, unless MustSaveTemplateRow asks for every
            // row. In this class it always returns true, so the check only has an effect in
            // overrides.
            if (!processedRows.Contains(info) || mustSaveTemplateRow)
            {
              AccountRangesInRow(row as AccountRow);
              AccountTypesInRow(row as AccountRow);

              Row newRow = new AccountRow();
              newRow.CloneRowForTemplate(row);

              template.Rows.Add(newRow);

              processedRows.Add(info);
              if (mustSaveTemplateRow)
              {
                newRow.Name = row.Name;
              }
            }
          }

          // The row's account types become the pending bucket for the next row. A non-account row,
          // or a later account row with none of these types, turns them into a bucket row.
          previousAccountTypes.ShallowCopy(row.AccountTypes);
          previousRow = row;
        }
      }

      // Write the template
      Template.Write(fileName, template);
    }

    /// <summary>Creates a bucket row with only the account type information and no account names.</summary>
    /// <param name="previousAccountTypes">The previous account types.</param>
    /// <param name="previousRow">The previous row.</param>
    /// <returns>The newly created row.</returns>
    protected virtual Row CreateBucketRow(AccountTypeCollection previousAccountTypes, Row previousRow)
    {
      // A bucket row is only made when there are leftover account types and a row to copy.
      // Otherwise null is returned and the caller adds nothing.
      Row bucketRow = null;

      // if the previous row has more buckets than this one and this row's buckets are
      // the same as these, just continue on to the next row
      if (previousAccountTypes.Count > 0 && previousRow != null)
      {
        // Replicate the previous row since it has non-bucket info in it
        bucketRow = new AccountRow();
        bucketRow.CloneRowForTemplate(previousRow);

        // Copy the rest of the bucket information from the previous row
        bucketRow.AccountTypes.ShallowCopy(previousAccountTypes);

        // Clear out unnecessary bucket information from the newly created row
        bucketRow.AccountRanges = new AccountRangeCollection();
        bucketRow.AccountNames = new Collection<string>();
        bucketRow.AutoExpand = true;
      }

      return bucketRow;
    }

    /// <summary>Creates the right type of template based on the type of statement.</summary>
    /// <returns>The newly created statement template.</returns>
    protected virtual Template CreateTemplate()
    {
      return new Template();
    }

    /// <summary>Determines whether given row must be saved to template or not.</summary>
    /// <param name="row">The row to be checked for.</param>
    /// <returns>True, if the given row must be saved to template; otherwise False.</returns>
    protected virtual bool MustSaveTemplateRow(Row row)
    {
      return true;
    }

    /// <summary>Takes a row (presumably of type AccountTotal) and moves the account names to a new
    /// row for each.</summary>
    /// <param name="startingRowIndex">Index of the starting row to put the split accounts.</param>
    /// <param name="accounts">The root accounts in the row.</param>
    public void SplitOutRows(int startingRowIndex, Collection<string> accounts)
    {
      // Out-of-range indexes, negative or past the end, are clamped to append at the end, the same
      // way InsertRow clamps them.
      if (startingRowIndex < 0 || startingRowIndex > this.Rows.Count)
      {
        startingRowIndex = this.Rows.Count;
      }

      // With no accounts given, the accounts of the row just above the insert point are split
      // instead. When inserting at index 0 there is no such row, and the method returns without
      // changes.
      if (accounts == null || accounts.Count < 1)
      {
        if (startingRowIndex > 0)
        {
          Row srcRow = this.Rows[startingRowIndex - 1];

          if (accounts == null)
          {
            accounts = new Collection<string>();
          }

          // Copy the account names from the previous row
          foreach (string name in srcRow.AccountNames)
          {
            accounts.Add(name);
          }
        }
      }

      if (accounts == null || accounts.Count < 1)
      {
        return;
      }

      // The first account finds the row that currently holds all of the accounts. isOwnedAccount
      // stays true only if every account in that row is in the list being split.
      Row totalRow = this.Rows.FindAccount(accounts[0]);
      bool isOwnedAccount = true;

      foreach (string accountName in totalRow.AccountNames)
      {
        if (!accounts.Contains(accountName))
        {
          isOwnedAccount = false;
          break;
        }
      }

      string description = totalRow.Name;
      int orgCount = totalRow.AccountNames.Count;
      int descColumnIndex = this.Columns.GetDescriptionColumnIndex();
      if ((descColumnIndex != -1) && (totalRow.Cells.Count > descColumnIndex))
      {
        description = totalRow.Cells[descColumnIndex].Text;
      }

      for (int i = 0; i < accounts.Count; i++)
      {
        if (totalRow != null)
        {
          // A row holding one account or fewer has nothing left to split, so every iteration is
          // skipped. AddAccountsToRow can take accounts out of totalRow, so the count is checked
          // again on each pass.
          if (totalRow.AccountNames.Count <= 1)
          {
            continue;
          }
        }

        // If the row's description equals an account's name and the row owns only the listed
        // accounts, that account stays in the original row rather than getting a row of its own.
        if (isOwnedAccount && string.Equals(description, accounts[i], System.StringComparison.CurrentCultureIgnoreCase))
        {
          continue;
        }

        // Create a row
        Row row = this.InsertRow(RowType.Account, startingRowIndex);
        if (totalRow != null)
        {
          row.CopyProperties(totalRow, false);
        }

        Collection<string> op2rows = new Collection<string>();
        op2rows.Add(accounts[i]);
        AddAccountsToRow(op2rows, row, totalRow);

        OnRowChanged(row, this.Rows.IndexOf(row), false, false);
        // Each new row is placed below the one before it, so the split accounts come out in list
        // order.
        startingRowIndex++;
      }

      if (totalRow != null)
      {
        // AutoExpand is left on only when the original row has fewer than two accounts left.
        totalRow.AutoExpand = totalRow.AccountNames.Count < 2;

        if (totalRow.AccountNames.Count != orgCount)
        {
          OnRowChanged(totalRow, this.Rows.IndexOf(totalRow), false, false);
        }
      }

      // startingRowIndex now points just past the last inserted row, so this updates the sum of
      // the group that contains the new rows.
      UpdateSumForGroupContaining(startingRowIndex);
      UpdateBalanceStyles();
    }

    /// <summary>Inserts the rows.</summary>
    /// <param name="rowType">New type of row.</param>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="numberOfRows">The number of rows.</param>
    /// <returns>Inserted rows.</returns>
    public RowCollection InsertRows(RowType rowType, int rowIndex, int numberOfRows)
    {
      RowCollection insertedRows = new RowCollection();
      RowCollection changedRows = new RowCollection();

      for (int rowCount = 0; rowCount < numberOfRows; rowCount++)
      {
        // Rows are inserted at consecutive indexes, so a batch comes out in order. Group, total
        // and balance updates run once after the loop instead of once per row.
        Row insertedRow = InsertRowWithoutNotification(rowType, rowIndex + rowCount, string.Empty, changedRows);

        if (insertedRow != null)
        {
          OnRowAdded(insertedRow, this.Rows.IndexOf(insertedRow));
          insertedRows.Add(insertedRow);
        }
      }

      // Group subtotals are recalculated before group footers, and both before total rows, so each
      // level sees the level below it already updated.
      if (insertedRows.Count > 0)
      {
        this.UpdateGroupTotals(RowType.GroupSubtotal);
        this.UpdateGroupTotals(RowType.GroupFooter);
        this.UpdateTotalRows();
        this.UpdateBalanceStyles();

        if (rowType == RowType.ColumnHeader)
        {
          this.UpdateColumnHeaders();
        }
      }

      return insertedRows;
    }

    /// <summary>Inserts a new row above the specified row.</summary>
    /// <param name="rowType">Type of the row.</param>
    /// <param name="rowIndex">Index of the row.</param>
    /// <returns>The newly created row.</returns>
    public Row InsertRow(RowType rowType, int rowIndex)
    {
      RowCollection insertedRows = InsertRows(rowType, rowIndex, 1);

      if (insertedRows.Count > 0)
      {
        return insertedRows[0];
      }

      return null;
    }

    /// <summary>Inserts the row without notification.</summary>
    /// <param name="rowType">Type of the row.</param>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="descriptionText">The description text.</param>
    /// <param name="changedRows">The changed rows.</param>
    /// <returns>The newly added row.</returns>
    internal Row InsertRowWithoutNotification(RowType rowType, int rowIndex, string descriptionText, RowCollection changedRows)
    {
      if (rowIndex < 0 || rowIndex > this.Rows.Count)
      {
        rowIndex = this.Rows.Count;
      }

      Row newRow = CreateRow(rowType);

      // The name is built from the row type and index and made unique before SetDefaultOperandRows
      // runs, because total formulas refer to rows by name in braces.
      newRow.Name = CreateNewRowName(newRow, rowIndex);

      // The operand links are set up before the row is put into the collection, and they are given
      // the index where the row will go.
      RowCollection rows = SetDefaultOperandRows(newRow, rowIndex, this.Rows);

      changedRows.AddCollection(rows);

      this.InsertRow(newRow, rowIndex, string.Empty);

      UpdateRowOperands(newRow);
      UpdateRowOperators(newRow);

      return newRow;
    }

    /// <summary>Inserts a temp row.</summary>
    /// <param name="row">Temp row which is not added to rows.</param>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="rowLabel">The row label.</param>
    public void InsertClonedRow(Row row, int rowIndex, string rowLabel, bool notifyObservers)
    {
      if (rowIndex < 0 || rowIndex > this.Rows.Count)
      {
        rowIndex = this.Rows.Count;
      }

      SetDefaultOperandRows(row, rowIndex, this.Rows);

      this.InsertRow(row, rowIndex, string.Empty);

      UpdateRowOperands(row);
      UpdateRowOperators(row);
      UpdateGroupTotals(RowType.GroupSubtotal);
      UpdateGroupTotals(RowType.GroupFooter);
      UpdateTotalRows();
      this.UpdateBalanceStyles();
    }

    /// <summary>Inserts a new row above the specified row.</summary>
    /// <param name="row">Row to insert.</param>
    /// <param name="rowIndex">Position to insert</param>
    /// <param name="rowLabel">Label of the row to insert.</param>
    public virtual void InsertRow(Row row, int rowIndex, string rowLabel)
    {
      InsertRow(row, rowIndex, rowLabel, false);
    }

    /// <summary>Inserts a new row above the specified row.</summary>
    /// <param name="row">Row to insert.</param>
    /// <param name="rowIndex">Position to insert</param>
    /// <param name="rowLabel">Label of the row to insert.</param>
    public virtual void InsertRow(Row row, int rowIndex, string rowLabel, bool notifyObservers)
    {
      if (row == null)
      {
        return;
      }

      if (rowIndex < 0 || rowIndex > this.Rows.Count)
      {
        rowIndex = this.Rows.Count;
      }

      if (row.Cells.Count == 0)
      {
        foreach (Column column in this.Columns)
        {
          row.InsertNewCell(column, this.Columns.IndexOf(column), rowLabel);
        }
      }

      this.Rows.Insert(rowIndex, row);

      if (notifyObservers)
      {
        if ((row.AccountNames != null) && row.AccountNames.Count > 0)
        {
          foreach (string account in row.AccountNames)
          {
            if (_missingAccounts.Contains(account))
            {
              _missingAccounts.Remove(account); // This account now exists.
            }
          }

          OnAccountAdded(row.AccountNames[0]);
        }
      }
    }

    /// <summary>Creates the new row of the specified type.</summary>
    /// <param name="rowType">Type of the row.</param>
    /// <returns>Instance of new row type.</returns>
    internal Row CreateRow(RowType rowType)
    {
      Row row = null;

      switch (rowType)
      {
        case RowType.Account:
          row = new AccountRow();
          break;

        case RowType.ColumnHeader:
          row = new ColumnHeaderRow();
          break;

        case RowType.GroupFooter:
        case RowType.GroupSubtotal:
          row = new GroupFooterRow(rowType);
          break;

        case RowType.GroupHeader:
          row = new GroupHeaderRow();
          break;

        case RowType.SectionHeader:
          row = new SectionHeaderRow();
          break;

        case RowType.Subtotal:
          row = new SubtotalRow();
          break;

        case RowType.Total:
          row = new TotalRow();
          break;

        default:
          row = new TextRow();
          break;
      }

      return row;
    }

    /// <summary>Sets the default operand rows.</summary>
    /// <param name="row">The newly inserted row.</param>
    /// <param name="rowIndex">The row index at which newly row is inserted.</param>
    /// <param name="rows">The existing rows.</param>
    /// <returns>The default operand rows.</returns>
    internal static RowCollection SetDefaultOperandRows(Row row, int rowIndex, RowCollection rows)
    {
      if (row == null || rows == null)
      {
        return new RowCollection();
      }

      // InsertAt hands back the rows whose operands changed because of the insert. The special
      // handling below only applies when exactly one row changed.
      RowCollection changedRows = row.InsertAt(rowIndex, rows);

      if (changedRows != null && changedRows.Count == 1)
      {
        Row changedRow = changedRows[0];
        RowReferenceInfo[] subtotalRows = changedRow.GetOperandRowInfo(RowType.None);

        // Check if changed row is used in operand rows.
        Row commonRow = null;
        foreach (RowReferenceInfo subtotalRow in subtotalRows)
        {
          // If the changed row already uses the new row as an operand, nothing needs to be spliced
          // into a total. The method goes straight to adding the row to the next sum row.
          if (string.Equals(row.Name, subtotalRow.RowName, System.StringComparison.CurrentCultureIgnoreCase))
          {
            commonRow = changedRow;
            break;
          }
        }

        if (commonRow == null)
        {
          RowReferenceInfo[] totalRows = changedRow.GetOperatorRowInfo(RowType.None);
          RowReferenceInfo[] existingRows = row.GetOperatorRowInfo(RowType.None);

          // Check for add row to total
          foreach (RowReferenceInfo totalRow in totalRows)
          {
            foreach (RowReferenceInfo existingRow in existingRows)
            {
              // If the new row and the changed row feed the same total, that total's formula is
              // rewritten so the new row is added next to the changed row. The method then returns
              // without touching the next sum row.
              if (string.Equals(existingRow.RowName, totalRow.RowName, System.StringComparison.CurrentCultureIgnoreCase))
              {
                commonRow = rows[existingRow.RowName];

                AddRowToTotal(row, changedRow, commonRow);

                return changedRows;
              }
            }
          }

          if (existingRows.Length > 0)
          {
            commonRow = rows[existingRows[0].RowName];
          }
        }
      }

      // If not common add row to the first sum row.
      Row sumRow = rows.FindNextSumRow(rowIndex);

      if (sumRow != null)
      {
        if (sumRow.AddRow(row))
        {
          changedRows.Add(sumRow);
        }
      }

      return changedRows;
    }

    /// <summary>Adds the group to total.</summary>
    /// <param name="newRow">The new row.</param>
    /// <param name="existingRow">The existing row.</param>
    /// <param name="rows">The rows.</param>    
    private static void AddGroupToTotal(Row newRow, Row existingRow, RowCollection rows)
    {
      RowReferenceInfo[] totalRows = existingRow.GetRowInfo(RowType.Total);
      RowReferenceInfo[] subTotalRows = existingRow.GetRowInfo(RowType.Subtotal);

      AddGroupToTotal(newRow, existingRow, rows, totalRows);
      AddGroupToTotal(newRow, existingRow, rows, subTotalRows);
    }

    /// <summary>Adds the group to total.</summary>
    /// <param name="newRow">The new row.</param>
    /// <param name="existingRow">The existing row.</param>
    /// <param name="rows">The rows.</param>
    /// <param name="totalRows">The total rows.</param>
    private static void AddGroupToTotal(Row newRow, Row existingRow, RowCollection rows, RowReferenceInfo[] totalRows)
    {
      if (totalRows != null && totalRows.Length > 0)
      {
        foreach (RowReferenceInfo totalRow in totalRows)
        {
          Row tRow = rows[totalRow.RowName];
          if (tRow != null)
          {
            if (tRow.AddRow(newRow))
            {
              // Update operand formula for total/subtotal rows.
              foreach (Cell cell in tRow.Cells)
              {
                if (cell.Formula.Contains("{" + existingRow.Name + "}"))
                {
                  // The operand is replaced with a bracketed sum. For example, "{A}-{B}" with new
                  // row N next to B becomes "{A}-({N}+{B})", which keeps the sign that applied to
                  // B. AmountFormula is cleared because it no longer matches.
                  cell.Formula = cell.Formula.Replace("{" + existingRow.Name + "}", "({" + newRow.Name + "}+{" + existingRow.Name + "})");
                  tRow.AmountFormula = string.Empty;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>Adds the row to total.</summary>
    /// <param name="newRow">The new row.</param>
    /// <param name="existingRow">The existing row.</param>
    /// <param name="totalRow">The total row.</param>
    private static void AddRowToTotal(Row newRow, Row existingRow, Row totalRow)
    {
      if (newRow != null && existingRow != null && totalRow != null)
      {
        foreach (Cell cell in totalRow.Cells)
        {
          if (cell.Formula.Contains("{" + existingRow.Name + "}"))
          {
            cell.Formula = cell.Formula.Replace("{" + existingRow.Name + "}", "({" + newRow.Name + "}+{" + existingRow.Name + "})");
            totalRow.AmountFormula = string.Empty;
          }
        }
      }
    }

    /// <summary>Removes the group from total.</summary>
    /// <param name="groupRow">The group row total.</param>
    /// <param name="totalRow">The total row.</param>    
    private void RemoveGroupFromTotal(Row groupRow, Row totalRow)
    {
      if (groupRow == null || totalRow == null)
      {
        return;
      }

      if (groupRow.RowType == RowType.GroupFooter || groupRow.RowType == RowType.GroupSubtotal)
      {
        if (totalRow.RowType == RowType.Subtotal || totalRow.RowType == RowType.Total)
        {
          string matchString = "{" + groupRow.Name + "}";
          foreach (Cell cell in totalRow.Cells)
          {
            if (cell.Formula.Contains(matchString))
            {
              // The group operand is removed together with the operator in front of it, for
              // example "{A}+{G}" becomes "{A}". If it is the first operand, the operator after it
              // is removed instead, so "{G}+{A}" becomes "{A}". A cell whose only operand is the
              // group is left unchanged.
              if (Regex.IsMatch(cell.Formula, @"\s*[\+\-\*\/]+\s*" + matchString, RegexOptions.IgnoreCase))
              {
                cell.Formula = Regex.Replace(cell.Formula, @"[\+\-\*\/]+\s*" + matchString, string.Empty, RegexOptions.IgnoreCase);
                totalRow.AmountFormula = string.Empty;
              }
              else if (Regex.IsMatch(cell.Formula, matchString + @"\s*[\+\-\*\/]+\s*", RegexOptions.IgnoreCase))
              {
                cell.Formula = Regex.Replace(cell.Formula, matchString + @"\s*[\+\-\*\/]+\s*", string.Empty, RegexOptions.IgnoreCase);
                totalRow.AmountFormula = string.Empty;
              }
            }
          }
        }
      }
    }

    /// <summary>Creates a new file name based on the RowType.</summary>
    /// <param name="row">The row.</param>
    /// <param name="rowIndex">Index of the row.</param>
    /// <returns>The new name for the row.</returns>
    internal string CreateNewRowName(Row row, int rowIndex)
    {
      return CreateUniqueRowName(row.RowType.ToString(), rowIndex);
    }

    /// <summary>Creates the new name for a row.</summary>
    /// <param name="commonName">The common name.</param>
    /// <param name="rowIndex">Index of the row.</param>
    /// <returns>The string.</returns>
    internal string CreateUniqueRowName(string commonName, int rowIndex)
    {
      int newRowIndex = rowIndex;
      string name = string.Format(CultureInfo.CurrentCulture, "{0}{1}", commonName, newRowIndex);

      // The index keeps going up until the name is unused. For example, if "Account3" is taken,
      // the next tries are "Account4", "Account5" and so on.
      while (this.Rows[name] != null)
      {
        newRowIndex++;
        name = string.Format(CultureInfo.CurrentCulture, "{0}{1}", commonName, newRowIndex);
      }

      return name;
    }

    /// <summary>Removes the rows.</summary>
    /// <param name="rowIndexes">The row indexes to remove.</param>
    /// <remarks>
    /// Be certain that the array of Rows indexes is sorted in ascending index order.
    /// </remarks>
    /// <returns>The account name removed.</returns>
    public string RemoveRows(int[] rowIndexes)
    {
      if (rowIndexes == null || rowIndexes.Length < 1)
      {
        return string.Empty;
      }

      StringBuilder removedAccounts = new StringBuilder();

      // Process the array in descending order so that the right rows are removed
      for (int rowIndex = rowIndexes.Length - 1; rowIndex >= 0; rowIndex--)
      {
        int index = rowIndexes[rowIndex];
        if (index >= 0 && index < this.Rows.Count)
        {
          removedAccounts.Append(RemoveRow(this.Rows[index], index));
        }
      }
      
      UpdateEquations();
      UpdateBalanceStyles();

      return removedAccounts.ToString();
    }

    /// <summary>Remove the row at given index location.</summary>
    /// <param name="rowIndex">Index of the row to remove.</param>
    public void RemoveRow(int rowIndex)
    {
      RemoveRow(rowIndex, false);
    }

    /// <summary>Remove the row at given index location.</summary>
    /// <param name="rowIndex">Index of the row to remove.</param>
    /// <param name="forceRemove">If false, the row will be removed from a regroup unless it and its parent group are the only row in the statement. If the parent is not a group it will not be removed.</param>
    public void RemoveRow(int rowIndex, bool forceRemove)
    {
      if (rowIndex < 0 || rowIndex >= this.Rows.Count)
      {
        return;
      }

      RemoveRow(this.Rows[rowIndex], rowIndex, forceRemove);
      UpdateEquations();
    }

    private string RemoveRow(Row row, int rowIndex)
    {
      return RemoveRow(row, rowIndex, false);
    }

    /// <summary>Remove the row.</summary>
    /// <param name="row">The row to remove.</param>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="forceRemove">If false, the row will be removed from a regroup unless it and its parent group are the only row in the statement. If the parent is not a group it will not be removed.</param>
    private string RemoveRow(Row row, int rowIndex, bool forceRemove)
    {
      string removedAccountNames = RemoveAccounts(row.AccountNames);

      // An account row that is the only account in its group is kept, and only its description is
      // cleared, so the group is not left empty. forceRemove skips this rule.
      if (!(row is AccountRow) || !IsOnlyRowInGroup(rowIndex) || forceRemove)
      {
        RowCollection changedRows = new RowCollection();

        Row removedRow = RemoveRowWithoutNotification(rowIndex, changedRows);
        if (removedRow != null)
        {
          OnRowRemoved(row, rowIndex);
        }
      }
      else
      {
        int descColumnIndex = this.Columns.GetDescriptionColumnIndex();
        if (descColumnIndex >= 0 && row.Cells.Count > descColumnIndex)
        {
          row.Cells[descColumnIndex].Text = string.Empty;
        }

        OnRowChanged(row, rowIndex, false, false);
      }

      return removedAccountNames;
    }

    /// <summary>Removes the row without notification.</summary>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="changedRows">The changed rows.</param>
    /// <returns>The removed rows.</returns>
    private Row RemoveRowWithoutNotification(int rowIndex, RowCollection changedRows)
    {
      if (rowIndex < 0 || rowIndex >= this.Rows.Count)
      {
        return null;
      }

      Row rowRemoved = this.Rows.GetRowAt(rowIndex);
      this.Rows.RemoveAt(rowIndex); // Now remove the row at the given index

      // The removed row is taken out of the operand lists of every remaining row. A group footer
      // or subtotal row is also cut out of the formulas of the totals and subtotals that used it.
      foreach (Row r in this.Rows)
      {
        if (rowRemoved.RemoveRow(r))
        {
          if (rowRemoved.RowType == RowType.GroupFooter || rowRemoved.RowType == RowType.GroupSubtotal)
          {
            if (r.RowType == RowType.Total || r.RowType == RowType.Subtotal)
            {
              RemoveGroupFromTotal(rowRemoved, r);
              changedRows.Add(r);
            }
          }
        }

        r.RemoveRow(rowRemoved);
        UpdateRowOperands(r);
        UpdateRowOperators(r);
      }

      // When a group footer or subtotal goes away, the account rows it covered are handed to the
      // next summary row below it. Accounts that already belong to another summary row are left
      // alone.
      if (rowRemoved.RowType == RowType.GroupFooter || rowRemoved.RowType == RowType.GroupSubtotal)
      {
        //// Get the next SUBTOTAL, TOTAL, GROUP FOOTER, OR GROUP SUBTOTAL below this
        Row row = null;
        for (int index = rowIndex; index < this.Rows.Count; index++)
        {
          Row r = this.Rows[index];
          if (r.RowType == RowType.GroupFooter ||
              r.RowType == RowType.GroupSubtotal ||
              r.RowType == RowType.Subtotal ||
              r.RowType == RowType.Total)
          {
            row = r;
            break;
          }
        }

        if (row != null)
        {
          //// Get the previous Value, Summary or Header above this
          int idx = rowIndex;
          if (idx > 0)
          {
            // The scan moves up from the gap the removed row left and stops at the first header or
            // summary row above it.
            for (int localIndex = idx; localIndex >= 0; localIndex--)
            {
              Row r = this.Rows[localIndex];
              if (r != row &&
                  (r.RowType == RowType.Total ||
                  r.RowType == RowType.Subtotal ||
                  r.RowType == RowType.SectionHeader ||
                  r.RowType == RowType.ColumnHeader ||
                  r.RowType == RowType.GroupHeader ||
                  r.RowType == RowType.GroupFooter ||
                  r.RowType == RowType.GroupSubtotal))
              {
                break;
              }

              // Make sure it isn't already part of a subtotal, total or group total. We want it dependent on the original subtotal (or whatever).
              if (r.RowType == RowType.Account)
              {
                if (!r.HasRowType(RowType.GroupFooter) && !r.HasRowType(RowType.GroupSubtotal) && !r.HasRowType(RowType.Subtotal) && !r.HasRowType(RowType.Total))
                {
                  row.AddRow(r);
                  UpdateRowOperands(row);
                  UpdateRowOperators(row);
                }
              }
            }
          }
        }
      }

      return rowRemoved;
    }

    /// <summary>Determines whether or not the row is the only row in its group.</summary>
    /// <param name="rowIndex">Index of the row.</param>
    /// <returns>True if the row's parent group is the default: its only child is the row at rowIndex, return false otherwise.</returns>
    public bool IsOnlyRowInGroup(int rowIndex)
    {
      bool isOnlyRowInGroup = false;

      // Find the parent row (calculation or summary)
      Row row = this.Rows.GetRowAt(rowIndex);
      Row ancestorRow = FindGroupRowContaining(row);

      // If an ancestorRow exists, check to see if its children
      // consists only of one account.
      if (ancestorRow != null)
      {
        RowReferenceInfo[] refRows = ancestorRow.GetRowInfo(RowType.Account);
        isOnlyRowInGroup = (refRows != null && refRows.Length == 1);
      }

      return isOnlyRowInGroup;
    }

    /// <summary>Rollup two or more Account rows into a single account row and aggregating all the account names.</summary>
    /// <param name="rowIndexes">Indexes of the accounts to rollup. Zero offset index.</param>
    public void RollupRows(int[] rowIndexes)
    {
      if (rowIndexes == null || rowIndexes.Length < 2)
      {
        return;
      }

      // Validate indexes
      foreach (int i in rowIndexes)
      {
        if (i < 0 || i >= this.Rows.Count)
        {
          // Every index is checked before anything changes, so an invalid or non-account row
          // throws without having merged any rows.
          throw new FsdException(ErrorMessageResources.InvalidRow);
        }

        Row row = this.Rows[i];
        if (row.RowType != RowType.Account)
        {
          throw new FsdException(ErrorMessageResources.InvalidRow);
        }
      }

      // Extract first row which is used for the group rollup.
      Row leadRow = this.Rows[rowIndexes[0]];
      int accountNamesCount = leadRow.AccountNames.Count;

      // Process remaining rows.
      for (int i = rowIndexes.Length - 1; i > 0; i--)
      {
        Row row = this.Rows[rowIndexes[i]];

        AddAccountsToRow(row.AccountNames, leadRow, row);
        RemoveRow(row, rowIndexes[i]);
      }

      leadRow.AccountNames = SortAccountNames(leadRow.AccountNames);
      // AutoExpand is left on only when the merged row has fewer than two accounts.
      leadRow.AutoExpand = leadRow.AccountNames.Count < 2;
      if (leadRow.AccountNames.Count != accountNamesCount)
      {
        OnRowChanged(leadRow, this.Rows.IndexOf(leadRow), false, false);
      }

      UpdateEquations();
      UpdateBalanceStyles();
    }

    /// <summary>Generates the group sum.</summary>
    /// <param name="row">The row.</param>
    /// <param name="column">The column.</param>
    /// <param name="cellIndex">Index of the cell.</param>
    /// <param name="firstRow">The first row.</param>
    /// <param name="lastRow">The last row.</param>
    internal void GenerateGroupSum(Row row, Column column, int cellIndex, Row firstRow, Row lastRow)
    {
      string[] operands = new string[2];

      // When one end is missing, the other end is used for both, so the formula covers a single
      // cell. When both are null, the operands stay null.
      if (lastRow == null)
      {
        // If only one row, then there is no need for a Sum formula, just an equal sign e.g. (=H4)
        lastRow = firstRow;
      }
      else if (firstRow == null)
      {
        // If no row, then there is no need for a Sum formula, just an equal sign e.g. (=H4)
        firstRow = lastRow;
      }

      if (firstRow != null)
      {
        operands[0] = this.GetCellAddress(firstRow, column);
        operands[1] = this.GetCellAddress(lastRow, column);
      }

      row.ApplyFormula(row.Cells[cellIndex], operands);
    }

    /// <summary>Changes the column formula row.</summary>
    /// <param name="columnIndex">Index of the column.</param>
    /// <param name="rowIndex">Index of the row.</param>
    public void ChangeColumnFormulaRow(int columnIndex, int rowIndex)
    {
      if ((this.Columns != null) && columnIndex > -1 && columnIndex < this.Columns.Count && (this.Rows != null) && rowIndex > -1 && rowIndex < this.Rows.Count)
      {
        Row row = this.Rows[rowIndex];
        if (row != null)
        {
          this.Columns[columnIndex].SetRow(row.Name);
          UpdateEquations();
        }
      }
    }

    /// <summary>Inserts a new empty column to the left of the specified Column.</summary>
    /// <param name="columnType">Type of the column.</param>
    /// <param name="columnIndex">The column index.</param>
    /// <param name="numberOfColumns">Number of columns to be inserted.</param>
    /// <returns>The inserted columns.</returns>
    public ColumnCollection InsertColumns(ColumnType columnType, int columnIndex, int numberOfColumns)
    {
      return this.InsertColumns(columnType, columnIndex, numberOfColumns, false);
    }

    /// <summary>Inserts a new empty column to the left of the specified Column.</summary>
    /// <param name="columnType">Type of the column.</param>
    /// <param name="columnIndex">The column index.</param>
    /// <param name="numberOfColumns">Number of columns to be inserted.</param>
    /// <param name="dispatchUpdates">Whether to publish relevant statement level events or not.</param>
    /// <returns>The inserted columns.</returns>
    public ColumnCollection InsertColumns(ColumnType columnType, int columnIndex, int numberOfColumns, bool dispatchUpdates)
    {
      ColumnCollection insertedColumns = new ColumnCollection();

      // Columns go into consecutive positions. Equations are then rebuilt for every column from
      // columnIndex on, because their positions have moved.
      for (int colCount = 0; colCount < numberOfColumns; colCount++)
      {
        Column insertedColumn = InsertColumnWithoutNotification(columnType, columnIndex + colCount, dispatchUpdates);

        if (insertedColumn != null)
        {
          OnColumnAdded(insertedColumn, this.Columns.IndexOf(insertedColumn));
          insertedColumns.Add(insertedColumn);
        }
      }

      //// Update total column's row formula for rows in case of group row
      foreach (Column column in insertedColumns)
      {
        UpdateRelatedColumns(column, column.Operand1Name);
      }

      this.UpdateBalanceStyles();

      // Do the updates and notifications at the end of the InsertColumns method
      // Update operator and operand column links
      for (int columnCount = columnIndex; columnCount < this.Columns.Count; columnCount++)
      {
        Column column = this.Columns.GetColumnAt(columnCount);
        this.UpdateEquations();

        OnColumnChanged(column, this.Columns.IndexOf(column), true);
      }

      if (insertedColumns.Count > 0)
      {
        // Only the first inserted column is checked for balance info. All columns in a batch share
        // the same type, so this covers the whole batch.
        if (insertedColumns[0].ContainsBalanceInfo)
        {
          OnStatementDirtied();
        }
      }

      return insertedColumns;
    }

    /// <summary>Inserts a new empty column to the left of the specified Column.</summary>
    /// <param name="columnType">Type of the column.</param>
    /// <param name="columnIndex">The column index.</param>
    public Column InsertColumn(ColumnType columnType, int columnIndex)
    {
      return this.InsertColumn(columnType, columnIndex, false);
    }


    /// <summary>Inserts a new empty column to the left of the specified Column.</summary>
    /// <param name="columnType">Type of the column.</param>
    /// <param name="columnIndex">The column index.</param>
    /// <param name="dispatchUpdates">Whether to publish relevant statement level events or not.</param>
    public Column InsertColumn(ColumnType columnType, int columnIndex, bool dispatchUpdates)
    {
      Column insertedColumn = InsertColumnWithoutNotification(columnType, columnIndex, dispatchUpdates);
      if (insertedColumn != null)
      {
        this.OnColumnAdded(insertedColumn, this.Columns.IndexOf(insertedColumn));
        this.UpdateBalanceStyles();
        OnColumnChanged(insertedColumn, this.Columns.IndexOf(insertedColumn), true);
      }

      return insertedColumn;
    }


    /// <summary>Inserts the column without notification.</summary>
    /// <param name="columnType">Type of the column.</param>
    /// <param name="columnIndex">The column index.</param>
    /// <returns>Inserted Column.</returns>
    internal virtual Column InsertColumnWithoutNotification(ColumnType columnType, int columnIndex)
    {
      return this.InsertColumnWithoutNotification(columnType, columnIndex, false);
    }

    /// <summary>Inserts the column without notification.</summary>
    /// <param name="columnType">Type of the column.</param>
    /// <param name="columnIndex">The column index.</param>
    /// <param name="dispatchUpdates">Whether to publish relevant statement level events or not.</param>
    /// <returns>Inserted Column.</returns>
    internal Column InsertColumnWithoutNotification(ColumnType columnType, int columnIndex, bool dispatchUpdates)
    {
      // Indexes out of range are clamped to append at the end.
      if (columnIndex < 0 || columnIndex > this.Columns.Count)
      {
        columnIndex = this.Columns.Count;
      }

      Column newColumn = CreateColumn(columnType);
      newColumn.Width = 12f;
      newColumn.Name = CreateNewColumnName(newColumn, columnIndex);      

      this.SetDefaultOperandRow(newColumn);
      // Operand links are set and the row total formula is built before the column is inserted.
      // The columns whose operands changed are then rebuilt at their new positions.
      ColumnCollection changedColumns = SetDefaultOperandColumns(newColumn, columnIndex, this.Columns);

      CreateRowTotalFormula(newColumn);

      this.InsertColumn(newColumn, columnIndex, dispatchUpdates);

      foreach (Column column in changedColumns)
      {
        this.CreateRowTotalFormula(column);
        this.UpdateEquations();
        this.OnColumnChanged(column, this.Columns.IndexOf(column), false);
      }

      return newColumn;
    }

    /// <summary>Inserts a new column.</summary>
    /// <param name="column">The column.</param>
    public void InsertNewColumn(Column column)
    {
      InsertColumn(column, -1, false);
    }
  }
}
