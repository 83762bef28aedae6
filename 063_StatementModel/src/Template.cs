using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Xml;
using System.Xml.Serialization;


using Fsd.Common;
using Fsd.Common.QBAccess;

using StatementModel.Properties;

namespace StatementModel
{
    /// <summary>
    /// The Template class is used to create an instance of a Statement that can then
    /// be displayed on the screen and printed. This class is also responsible for 
    /// serializing and deserializing a template to and from a storage device.
    /// 
    /// The Template objects are rather complicated so customizations to this class
    /// should be done with caution.
    /// 
    /// To create a new financial statement that's different than one of the three already
    /// defined in the system (balance sheet, income statement, cash flow statement), subclass
    /// this class and create a constructor that defines all of the rows of the statement 
    /// (Account, GroupHeader, GroupFooter, GroupSubtotal, Subtotal, Total rows) and a constructor
    /// that defines the columns of the statement (Amount, Variance, VariancePercentage, Percentage,
    /// and Total columns). The Template base class has methods that can be called to create these
    /// (please see the source for other templates or the designer code for the other templates); 
    /// the thing to keep in mind is that the designer creating the initial template is responsible 
    /// for creating a 'valid' statement, especially where any formulas are concerned. The Statement 
    /// contructor takes a Template instance and generates a Statement instance that is applicable 
    /// to the current FenriVex file; for instance, if a new statement has Total columns, it's the 
    /// responsbility of the template designer to ensure that the operand column exists and is spelled 
    /// properly.
    ///
    /// Sub-classes of this class that override the Load or Write methods should follow this 
    /// pattern and check the StatementType property before deserializing the read data
    /// to make sure that the Template object instance created is of the correct type.
    /// </summary>
    [XmlInclude(typeof(IncomeStatementTemplate))]
    [XmlInclude(typeof(RetainedEarningsTemplate))]
    [XmlInclude(typeof(BudgetToActualTemplate))]
    [XmlInclude(typeof(CashFlowTemplate))]
    public class Template : StatementBase
    {
        private const string ReadErrorMessage = "Unable to read template ";
        private const string WriteErrorMessage = "Unable to write template to ";
        private const string NetIncomeTemplateRowDescription = "Net Income";
        private const string ProfitForYearTemplateRowDescription = "Profit for the Year";
        private const string BeginningCashTemplateRowDescription = "Cash at Beginning of Period";
        
        private Row _firstRowInGroup;
        private Row _lastRowInGroup;
        private Row _firstRowInSection;

        private StringCollection _ignoredMissingAccounts;
        public StringCollection IgnoredMissingAccounts 
        {
            get { return _ignoredMissingAccounts; }
            // A null assignment is replaced by an empty collection, because eligibility checks
            // call Contains on this collection without a null test.
            set { _ignoredMissingAccounts = (value != null) ? value : new StringCollection(); }
        }

        #region Template constructors
        public Template()
        {
            _firstRowInGroup = null;
            _lastRowInGroup = null;
            _firstRowInSection = null;

            _ignoredMissingAccounts = new StringCollection();
        }

        /// <summary>
        /// Creates the specific Stalement instance this template is designed to use.
        /// </summary>
        /// <returns></returns>
        protected virtual Statement CreateStatementInstance()
        {
            return new Statement();
        }
        #endregion

        #region Template methods

        /// <summary>
        /// Used to get only the accounts that will be used as part of a financial statement,
        /// in other words, the accounts that are visible in the main tree view and available
        /// to the user.
        /// </summary>
        /// <param name="masterAccounts">The Account collection to retrieve accounts from.</param>
        /// <returns>Subset of masterAccounts collection, filtered by valid accounts for this template.</returns>
        protected virtual AccountCollection GetAccountsForStatementType(AccountCollection masterAccounts)
        {
            return masterAccounts.GetAccountsForStatementType(StatementTypes);
        }

        /// <summary>
        /// Creates a statement from the template; the Statement.Accounts property is
        /// set to reference the accounts contained in 'masterAccounts' that apply to 
        /// the current template.
        /// </summary>
        /// <param name="accounts">The account collection containing all QuickBook accounts for use by the statement.</param>
        /// <returns>A valid statement containing the correct number of columns, rows, and accounts.</returns>
        public Statement GenerateStatement(AccountCollection accounts)
        {
            return GenerateStatement(accounts, null);
        }

        public virtual Statement GenerateStatement(AccountCollection accounts, StatementBook statementBook)
        {
            if (accounts == null)
            {
                throw new ArgumentNullException("accounts");
            }

            // Referenced flags from a previous generation must be cleared first. Otherwise every
            // account would look already used and no row would pick it up.
            accounts.ClearReferences();

            Statement statement = this.CreateStatementInstance();
            statement.StatementBook = statementBook;
            statement.Name = this.Name;
            statement.Orientation = this.Orientation;
            statement.StatementTypes = this.StatementTypes;
            statement.PageMargins = this.PageMargins;
            statement.HeaderRows = this.HeaderRows;
            statement.Header = this.Header;
            statement.Footer = this.Footer;
            // Only the accounts for this statement type are assigned, and every row match below
            // searches this subset.
            statement.Accounts = accounts.GetAccountsForStatementType(statement.StatementTypes);
            statement.DateDisplayFormat = this.DateDisplayFormat;

            // Clear the columns; we'll recreate them below
            statement.Columns.Clear();

            // Create 'discard' statement and copy the original template columns.
            // The reason why is that we need to keep the template column names in 
            // case formulas are defined that reference the column names. This 
            // becomes important when we generate columns and rows in the statement;
            // then we rename the columns and change any referencess, but because the 
            // template columns are still available we can reference them by name.
            Statement discardStatement = this.CreateStatementInstance();
            discardStatement.StatementBook = statementBook; 
            discardStatement.Name = this.Name;
            foreach (Column templateColumn in this.Columns)
            {
                discardStatement.InsertColumn(templateColumn, -1, false);
            }

            // Create a map of old to new column names. For each column we generate
            // a unique name to make things easier for users (otherwise they could
            // have multiple columns with the same name).
            Dictionary<string, string> uniqueColumnMap = MapUniqueColumnNames(discardStatement);
            
            // For each template column we need to generate the appropriate statement
            // columns in the new statement.
            foreach (Column column in this.Columns)
            {
                // Find any references in the column formulas that refer to the template
                // columns by name, and switch them out for the generated/adjusted column
                // names.
                UpdateUniqueColumnReferences(uniqueColumnMap, column);

                // Insert the newly generated column
                statement.InsertColumn(column, -1, false);

                // generate the row total formulas for this new column, if necessary
                statement.CreateRowTotalFormula(column);
            }

            statement.Header.AttachChangeEvents(statement);
            statement.Footer.AttachChangeEvents(statement);

            // Generate rows for each template row
            InitializeAndFitBestRows(statement.Accounts, false);

            // A value of -1 means the template has no description column, and description cell
            // updates are then skipped.
            int descriptionColumnIndex = this.Columns.GetDescriptionColumnIndex();

            foreach (Row templateRow in this.Rows)
            {
                // Reset indicators per section and group
                if (templateRow.RowType == RowType.SectionHeader)
                    _firstRowInSection = null;
                if (templateRow.RowType == RowType.GroupHeader)
                {
                    _firstRowInGroup = null;
                    _lastRowInGroup = null;
                }

                // Find any references in the row formulas that refer to the template
                // rows by name, and switch them out for the generated/adjusted row
                // names.
                UpdateUniqueRowReferences(uniqueColumnMap, templateRow);

                // First we need to generate the accounts for the row in the template row,
                // and add the Accounts into the new row.
                if (templateRow.RowType == RowType.Account)
                {
                    // find any accounts that match the TemplateRow Account definitions.
                    // (either a range of accounts, or a list of account types for a section)
                    if (templateRow.AccountNames == null ||
                        templateRow.AccountNames.Count == 0)
                    {
                        // time to search for matching accounts.  If we found any,
                        // set the accounts of the templateRow.
                        if ((templateRow.AccountRanges != null && templateRow.AccountRanges.Count > 0) ||
                            (templateRow.AccountTypes != null && templateRow.AccountTypes.Count > 0))
                        {
                            if (templateRow.AccountRanges != null && templateRow.AccountRanges.Count > 0)
                            {
                                AccountCollection accountsInRange = statement.Accounts.GetAccountsInRange(
                                    templateRow.AccountRanges);

                                foreach (Account account in accountsInRange)
                                {
                                    if (IsEligibleAccountForRow(templateRow, account))
                                    {
                                        templateRow.AddAccount(account);
                                        account.Referenced = true;
                                    }
                                }
                            }

                            if (templateRow.AccountTypes != null && templateRow.AccountTypes.Count > 0)
                            {
                                foreach (Account account in statement.Accounts)
                                {
                                    if (IsEligibleAccountForRow(templateRow, account))
                                    {
                                        if (templateRow.AccountTypes.Contains(account.AccountType))
                                        {
                                            templateRow.AddAccount(account);
                                            account.Referenced = true;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (templateRow.CashClassifications != null && templateRow.CashClassifications.Count > 0)
                            {
                                foreach (Account account in statement.Accounts)
                                {
                                    // Cash-classification rows skip the account-type check,
                                    // because such rows usually carry no AccountTypes. With the
                                    // check on, they would match nothing.
                                    if (IsEligibleAccountForRow(templateRow, account, false))
                                    {
                                        if (templateRow.CashClassifications.Contains(account.CashClassification))
                                        {
                                            templateRow.AddAccount(account);
                                            account.Referenced = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // no matches - add all eligible accounts, the row is not specific
                                foreach (Account account in statement.Accounts)
                                {
                                    if (IsEligibleAccountForRow(templateRow, account))
                                    {
                                        templateRow.AddAccount(account);
                                        account.Referenced = true;
                                    }
                                }
                            }
                        }
                    }

                    if (templateRow.AutoExpand)
                    {
                        foreach (string accountName in templateRow.AccountNames)
                        {

                            // A subaccount whose top-level parent is the previous expanded row is
                            // folded into that row instead of getting its own row. For example,
                            // "Utilities:Gas" joins the "Utilities" row. Rows marked
                            // IsSeparatedSubaccount keep their subaccounts on separate lines.
                            if (_lastRowInGroup != null && !templateRow.IsSeparatedSubaccount)
                            {
                                string parentAccountName = Account.TopLevelAccount(accountName);
                                if (parentAccountName == _lastRowInGroup.Name)
                                {
                                    _lastRowInGroup.AccountNames.Add(accountName);
                                    // The folded account gets no row of its own, and
                                    // _lastRowInGroup stays on the parent row.
                                    continue;
                                }
                            }
                            AccountRow accountRow = new AccountRow();
                            // The first-row indicators are set before the clone. The row object is
                            // the same either way, but this keeps the section style target on the
                            // first expanded row.
                            UpdateFirstRowIndicators(accountRow);
                            accountRow.CloneRowWithoutAccounts(templateRow);
                            accountRow.AccountTypes.ShallowCopy(templateRow.AccountTypes);
                            accountRow.AccountRanges.ShallowCopy(templateRow.AccountRanges);
                            accountRow.AccountNames.Add(accountName);
                            foreach (CashClassification cashClassification in templateRow.CashClassifications)
                            {
                                accountRow.CashClassifications.Add(cashClassification);
                            }

                            accountRow.ExcludedAccountTypes.ShallowCopy(templateRow.ExcludedAccountTypes);
                            accountRow.Name = accountName;
                            accountRow.Description = accountName;
                            if (descriptionColumnIndex > -1)
                            {
                                // When the designer's description differs from the account and
                                // names another account of the row, it is replaced with this
                                // account's name.
                                if (!String.IsNullOrEmpty(accountRow.Cells[descriptionColumnIndex].Text))
                                {
                                    if (!String.Equals(accountName, accountRow.Cells[descriptionColumnIndex].Text,
                                                       StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        if (templateRow.AccountNames.Contains(accountRow.Cells[descriptionColumnIndex].Text))
                                        {
                                            // the Description cell might have been
                                            // specified in the template, as when
                                            // using for Summary rows on BalanceSheets.
                                            accountRow.Cells[descriptionColumnIndex].Text = accountName;
                                        }
                                        else
                                        {
                                            // the template description has
                                            // no bearing, just let it be the
                                            // same as the name.
                                            accountRow.Cells[descriptionColumnIndex].Text = string.Empty;
                                        }
                                    }
                                }
                                else
                                {
                                    // the phony description had no text,
                                    // overwrite it with the 'template' text.
                                    accountRow.Cells[descriptionColumnIndex].Text = accountName;
                                }
                            }

                            // Set the default RowIndex to 'int -1', so the row
                            // does not immediately show up in the statement. We
                            // only want to add the row to the statement if the 
                            // expanded row happens to be included.
                            statement.InsertRow((Row)accountRow, -1, string.Empty);
                            statement.ExpandEquations(accountRow);

                            // Remembering the last expanded row lets the next subaccount fold into
                            // it, and a group footer reset clears it again.
                            _lastRowInGroup = accountRow;
                        }

                        // An AutoExpand row with no accounts still gets a placeholder, unless
                        // IsRowNeeded finds that an account of one of its types was already used
                        // by another row.
                        if (templateRow.AccountNames.Count < 1 && IsRowNeeded(templateRow, statement))
                        {
                            // even though no accounts were found in the template that
                            // needed to be expanded for this account row, we need to 
                            // create a single phony row so the Statement.cs file has
                            // a row to work with.  Note this is a situation where the
                            // designer has specified for a row with AutoExpand=true
                            // to potentially auto-expand, but there was no balance for
                            // any account in the list. 
                            AccountRow phonyAccountRow = new AccountRow(templateRow);
                            phonyAccountRow.Description = Resources.RowWithNoAccountsDescriptionText;
                            if (descriptionColumnIndex > -1)
                                phonyAccountRow.Cells[descriptionColumnIndex].Text = Resources.RowWithNoAccountsDescriptionText;

                            // Set the default RowIndex to 'int -1', so the row
                            // does not immediately show up in the statement. We
                            // only want to add the row to the statement if the 
                            // expanded row happens to be included.
                            statement.InsertRow((Row)phonyAccountRow, -1, string.Empty);
                            statement.ExpandEquations(phonyAccountRow);
                            UpdateFirstRowIndicators(phonyAccountRow);
                            _lastRowInGroup = phonyAccountRow;
                        }
                    }
                    else
                    {
                        // since this account was not set to AutoExpand, the best
                        // we can do is to add all the accounts in this row to it.
                        AccountRow accountRow = new AccountRow(templateRow);
                        // A row that does not expand takes its first account name as its
                        // description and default name.
                        if (accountRow.AccountNames != null && accountRow.AccountNames.Count > 0)
                        {
                            // Update description cells if applicable
                            if (descriptionColumnIndex > -1 && string.IsNullOrEmpty(accountRow.Cells[descriptionColumnIndex].Text))
                                accountRow.Cells[descriptionColumnIndex].Text = accountRow.AccountNames[0];
                            if (string.IsNullOrEmpty(accountRow.Name))
                                accountRow.Name = accountRow.AccountNames[0];
                            accountRow.Description = accountRow.AccountNames[0];
                        }
                        else if (IsRowNeeded(templateRow, statement))
                        {
                            // If no accounts were found in the template for the account row,
                            // create a phony blank row so the statement has a row to work with.
                            // Note this is a situation where the designer did not specify for
                            // the row to AutoExpand, and there was no balance for any account
                            // in the range/type list.
                            accountRow.Description = Resources.RowWithNoAccountsDescriptionText;
                            if (descriptionColumnIndex > -1)
                                accountRow.Cells[descriptionColumnIndex].Text = Resources.RowWithNoAccountsDescriptionText;
                        }

                        // Set the default RowIndex to 'int -1', so the row
                        // does not immediately show up in the statement. We
                        // only want to add the row to the statement if the 
                        // expanded row happens to be included.
                        statement.InsertRow((Row)accountRow, -1, string.Empty);
                        statement.ExpandEquations(accountRow);
                        UpdateFirstRowIndicators(accountRow);
                        _lastRowInGroup = accountRow;
                    }
                }
                else
                {
                    // Set description cell; a row is never auto added by the statement designer
                    if (descriptionColumnIndex > -1)
                        templateRow.Description = templateRow.Cells[descriptionColumnIndex].Text;

                    statement.InsertRow(templateRow, -1, string.Empty);
                    // Default operands are resolved against the row's position in the generated
                    // statement, so the insert must come first.
                    Statement.SetDefaultOperandRows(templateRow, statement.Rows.IndexOf(templateRow), statement.Rows);
                    // The purpose of this is to take the total formula and get the rows
                    // in the formula equation to use as children of this row.
                    if (templateRow.TotalFormulaOperands != null &&
                        templateRow.TotalFormulaOperands.Length > 0)
                    {
                        // Total formula operands are looked up by name among the template rows.
                        // Names that do not exist are skipped silently.
                        foreach (string s in templateRow.TotalFormulaOperands)
                        {
                            Row row = this.Rows[s];
                            if (row != null)
                            {
                                templateRow.AddRow(row);
                            }
                        }
                    }

                    // A group footer or subtotal closes the group. The indicators are reset
                    // afterwards so the next account row starts a new group.
                    if ((templateRow.RowType == RowType.GroupFooter) ||
                        (templateRow.RowType == RowType.GroupSubtotal))
                    {
                        ProcessEndOfGroup(statement, templateRow);
                        _firstRowInGroup = null;
                        _lastRowInGroup = null;
                    }
                    else if ((templateRow.RowType == RowType.Total) ||
                            (templateRow.RowType == RowType.Subtotal))
                    {
                        ProcessEndOfSection(statement, templateRow);
                    }
                }
            }

            return statement;
        }

        /// <summary>
        /// A row with no accounts is only needed when none of its account types has an account
        /// already claimed by another row. A row that already has names is always needed.
        /// </summary>
        private bool IsRowNeeded(Row emptyRow, Statement statement)
        {
            bool needRow = true;
            if (emptyRow.AccountNames.Count < 1)
            {
                foreach (Account account in statement.Accounts)
                {
                    if (account.Referenced && 
                        emptyRow.AccountTypes.Contains(account.AccountType))
                    {
                        needRow = false;
                        break;
                    }
                }
            }

            return needRow;
        }

        protected virtual void InitializeAndFitBestRows(AccountCollection accounts, bool isInitialized)
        {
            // Assign the accounts to the best matching row.
            foreach (Row row in this.Rows)
            {
                if (row.RowType == RowType.Account)
                {
                    // Names are collected first and removed after the loop, because removing from
                    // AccountNames during the foreach would invalidate the enumerator.
                    List<string> accNamesToRemove = new List<string>();
                    foreach (string templateAccountName in row.AccountNames)
                    {
                        if (accounts.Contains(templateAccountName))
                        {
                            Account templateAccount = accounts[templateAccountName];
                            // An account named in the template is kept when its type or cash
                            // classification matches, or when the row lists no account types.
                            // Otherwise the name is dropped from the row.
                            if (row.AccountTypes.Contains(templateAccount.AccountType) ||
                                row.CashClassifications.Contains(templateAccount.CashClassification) ||
                                (row.AccountTypes.Count == 0))
                            {
                                templateAccount.Referenced = true;

                                // A subaccount named without its parent marks the row
                                // IsSeparatedSubaccount, so expansion will not fold it into the
                                // parent's row.
                                string parentAccountName = Account.TopLevelAccount(templateAccount.FullName);
                                if ((!String.Equals(parentAccountName, templateAccount.FullName,
                                                    StringComparison.CurrentCultureIgnoreCase)))
                                {
                                    if (!row.AccountNames.Contains(parentAccountName))
                                    {
                                        row.IsSeparatedSubaccount = true;
                                    }
                                }
                            }
                            else
                            {
                                accNamesToRemove.Add(templateAccountName);
                            }
                        }
                        else
                            accNamesToRemove.Add(templateAccountName);
                    }

                    foreach (string accName in accNamesToRemove)
                    {
                        row.AccountNames.Remove(accName);
                    }
                }
            }

            // Range matching runs only after every explicit name has been claimed. This way an
            // explicitly named account is never taken by a range on an earlier row.
            foreach (Row row in this.Rows)
            {
                if (row.RowType == RowType.Account)
                {
                    if ((row.AccountRanges != null) && (row.AccountRanges.Count > 0))
                    {
                        AccountCollection accountsInRange = accounts.GetAccountsInRange(
                            row.AccountRanges);

                        foreach (Account account in accountsInRange)
                        {
                            if (IsEligibleAccountForRow(row, account))
                            {
                                row.AddAccount(account);
                                account.Referenced = true;
                            }
                        }
                    }
                }
            }

            string parentName;
            int descriptionColumnIndex = this.Columns.GetDescriptionColumnIndex();

            if (descriptionColumnIndex > -1)
            {
                // if a description cell was not entered in the designer,
                // assume the row should be blank instead of copying the row's name.
                for (int i = 0; i < Rows.Count; i++)
                {
                    Row row = Rows[i];
                    if (row.RowType == RowType.Account && !row.AutoExpand)
                    {
                        // Non-expanding account rows left without names lose their designer
                        // description. The exceptions are "Net Income", "Profit for the Year",
                        // "Cash at Beginning of Period" and every row of a retained earnings
                        // statement.
                        if ((row.AccountNames == null) ||
                            ((row.AccountNames != null) && (row.AccountNames.Count == 0)))
                        {
                            // leave the standard rows that Intuit users are
                            // accustomed to displaying.
                            if (!(row.Cells[descriptionColumnIndex].Text.StartsWith(NetIncomeTemplateRowDescription, 
                                                                                    StringComparison.CurrentCultureIgnoreCase) ||
                                  row.Cells[descriptionColumnIndex].Text.StartsWith(ProfitForYearTemplateRowDescription, 
                                                                                    StringComparison.CurrentCultureIgnoreCase) ||
                                  String.Equals(row.Cells[descriptionColumnIndex].Text, 
                                                BeginningCashTemplateRowDescription, 
                                                StringComparison.CurrentCultureIgnoreCase) ||
                                  StatementTypes == Fsd.Common.StatementTypes.RetainedEarnings))
                            {
                                row.Cells[descriptionColumnIndex].Text = string.Empty;
                            }
                        }
                    }
                }
            }
            

            // now that TemplateRows have AccountNames, see
            // which accounts in the QB statement hierarchy
            // do not have exact matches.
            for (int i = 0; i < Rows.Count; i++)
            {
                Row row = Rows[i];
                if (row.RowType == RowType.Account)
                {
                    if (row.AccountNames != null &&
                        row.AccountNames.Count > 0)
                    {
                        foreach (Account account in accounts)
                        {
                            parentName = Account.TopLevelAccount(account.FullName);
                            if ((!account.Referenced) &&
                                (row.AccountNames.Contains(parentName)) &&
                                (row.AccountTypes.Contains(account.AccountType)))
                            {
                                row.AccountNames.Add(account.FullName);
                                account.Referenced = true;
                            }
                        }
                    }
                }
            }
        }

        private bool IsEligibleAccountForRow(Row row, Account account)
        {
            return IsEligibleAccountForRow(row, account, true);
        }

        /// <summary>
        /// An account that is already Referenced is never eligible. Because every match below sets
        /// Referenced, each account lands in at most one row, and the earlier template row wins.
        /// Accounts listed in IgnoredMissingAccounts are always rejected, whatever the row criteria
        /// say.
        /// </summary>
        private bool IsEligibleAccountForRow(Row row, Account account, bool checkAccountTypes)
        {
            if (!account.Referenced)
            {
                if (row.CashClassifications == null ||
                    row.CashClassifications.Count == 0 ||
                    row.CashClassifications.Contains(account.CashClassification))
                {
                    if (row.ExcludedAccountTypes == null ||
                        !row.ExcludedAccountTypes.Contains(account.AccountType) &&
                        (!checkAccountTypes ||
                        (row.AccountTypes != null && row.AccountTypes.Contains(account.AccountType))))
                    {
                        return (!_ignoredMissingAccounts.Contains(account.FullName));
                    }
                }
            }
            return false;
        }

        private void ProcessEndOfGroup(Statement statement, Row row)
        {
            if (statement == null || row == null)
                return;

            // generate all the 'group' formulas for this row.
            int j;
            AmountColumn amountColumn;
            Column column2;

            // The column index j is the position in the generated statement. Total columns sum
            // their operand column's group, using Operand1Name after the rename.
            foreach (Column column in statement.Columns)
            {
                j = statement.Columns.IndexOf(column);
                switch (column.ColumnType)
                {
                    case ColumnType.Amount:
                    case ColumnType.Actual:
                    case ColumnType.Budget:
                    {
                        amountColumn = column as AmountColumn;
                        // The cast assumes that Amount, Actual and Budget columns are always
                        // AmountColumn instances.
                        if (amountColumn.IncludeTotals)
                            statement.GenerateGroupFormula(row, j, j);
                        break;
                    }
                    case ColumnType.Total:
                    {
                        column2 = statement.Columns[column.Operand1Name];
                        if (column2 != null)
                            statement.GenerateGroupFormula(
                                row,
                                j,
                                statement.Columns.IndexOf(column2));

                        if (String.IsNullOrEmpty(column.Name))
                        {
                            // set the name of the column to a default
                            column.Name = statement.CreateUniqueColumnName(column.ColumnType.ToString(), j);
                        }
                        break;
                    }
                    case ColumnType.RowTotal:
                    {
                        statement.UpdateRowTotalEquation(row, column, j);
                        break;
                    }
                    case ColumnType.Variance:
                    case ColumnType.Percentage:
                    case ColumnType.VariancePercentage:
                    case ColumnType.BudgetPercentage:
                    {
                        statement.ExpandColumnReferences(row, row.Cells[j]);
                        statement.UpdatePercentageOfTotalEquation(row, column, j);
                        break;
                    }
                }
            }

            DefineNamedCells(statement, row);
        }

        private void ProcessEndOfSection(Statement statement, Row row)
        {
            if (statement == null || row == null)
                return;

            // Section totals expand their equations before the named cells are defined, so the
            // names point at cells whose formulas are already final.
            statement.ExpandEquations(row);
            DefineNamedCells(statement, row);

            // Set the style for this row.
            foreach (Column column in statement.Columns)
            {
                int j = statement.Columns.IndexOf(column);
                // Set the formatting; up to this point we have set style in 
                // the template (design) phase. this sets the style as the 
                // Statement is being generated.
                if (column.ContainsBalanceInfo ||
                    column.ColumnType == ColumnType.Variance)
                {
                    if (_firstRowInSection != null)
                    {
                        _firstRowInSection.Cells[j].StyleName = Properties.StyleResources.StyleAmountsC;
                    }
                }
            }
        }

        /// <summary>
        /// A column is added to the map only when its name collides with a name already in the
        /// discard statement. For example, a second "Amount" becomes whatever
        /// CreateUniqueColumnName returns for index 1. Duplicate keys would make Dictionary.Add
        /// throw.
        /// </summary>
        private Dictionary<string, string> MapUniqueColumnNames(Statement statement)
        {
            // for each column we generate a unique name to make things easier
            // for users (otherwise they could have multiple columns with the 
            // same name).
            Dictionary<string, string> uniqueColumnMap = new Dictionary<string, string>();
            for (int i = 0; i < this.Columns.Count; i++)
            {
                Column column = this.Columns[i];
                if (!statement.IsUniqueColumnName(column.Name))
                {
                    string uniqueColumnName = statement.CreateUniqueColumnName(column.Name, i);
                    uniqueColumnMap.Add(column.Name, uniqueColumnName);
                    column.Name = uniqueColumnName;
                }
            }

            return uniqueColumnMap;
        }

        /// <summary>
        /// The two operand names are swapped directly, and then any remaining embedded references
        /// are updated through HasColumn and UpdateOperandColumn.
        /// </summary>
        private void UpdateUniqueColumnReferences(Dictionary<string, string> columnMap,
                                                  Column column)
        {
            // Find any references in the column formulas that refer to the template
            // columns by name, and switch them out for the generated/adjusted column
            // names.
            if (columnMap.ContainsKey(column.Operand1Name))
            {
                column.Operand1Name = columnMap[column.Operand1Name];
            }
            if (columnMap.ContainsKey(column.Operand2Name))
            {
                column.Operand2Name = columnMap[column.Operand2Name];
            }

            foreach (string columnName in columnMap.Keys)
            {
                if (column.HasColumn(columnName))
                {
                    column.UpdateOperandColumn(columnName, columnMap[columnName]);
                }
            }
        }

        private void UpdateUniqueRowReferences(Dictionary<string, string> columnMap,
                                               Row templateRow)
        {
            // Find any references to columns in the row formulas that refer to the template
            // columns by name, and switch them out for the generated/adjusted column
            // names.
            foreach (Cell cell in templateRow.Cells)
            {
                if (!String.IsNullOrEmpty(cell.Text))
                {
                    foreach (string columnName in columnMap.Keys)
                    {
                        // Only braced references are replaced, so text such as "Amount" in a label
                        // stays unchanged while "{Amount}" is renamed.
                        cell.Text = cell.Text.Replace("{" + columnName + "}", 
                                                             "{" + columnMap[columnName] + "}");
                    }
                }
            }
        }

        /// <summary>
        /// Cells get names such as "ActualAmount" plus "GrossProfit", which gives
        /// "ActualAmountGrossProfit". Rows without a name, and columns that are not amount columns,
        /// get no cell names.
        /// </summary>
        private static void DefineNamedCells(Statement statement, Row row)
        {
            if (String.IsNullOrEmpty(row.Name))
                // user didn't name cells as part of the template,
                // so no line name was given either. Do nothing.
                return;

            // define special cells as named range.
            int j;
            foreach (Column column in statement.Columns)
            {
                // only define AmountColumns (has an obvious name), and
                // only if the Column has an associated Name.
                if ((column as AmountColumn != null) &&
                    (!String.IsNullOrEmpty(column.Name)))
                {
                    j = statement.Columns.IndexOf(column);

                    // for instance: Budget Amount,
                    //               Actual Amount,
                    // format those into:
                    //               BudgetAmount[line-name],
                    //               ActualAmount[line-name],

                    row.Cells[j].Name = column.Name + row.Name;

                    // Object example after converting into format:
                    // Name = "BudgetAmountGrossProfitActual"
                    // Obj  = "GrossProfit" Line, in Amount column beyond Budget Amount.
                }
            }
        }

        /// <summary>
        /// Only the first row after a reset is recorded, and later calls leave both trackers
        /// unchanged.
        /// </summary>
        private void UpdateFirstRowIndicators(Row row)
        {
            if (_firstRowInSection == null)
            {
                _firstRowInSection = row;
            }
            if (_firstRowInGroup == null)
            {
                _firstRowInGroup = row;
            }
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method from release builds.
        /// </summary>
        [Conditional("DEBUG")]
        private static void WriteStatementToDisk(Statement statement, string fileName)
        {
            Statement.Write(fileName, statement);
        }
        #endregion

        #region Template serialization
        /// <summary>
        /// Creates a reader for template files that does not resolve DTDs or external entities.
        /// </summary>
        private static XmlReader CreateSafeReader(Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            // Significant whitespace is kept, so spacing inside cell text and descriptions
            // survives the round trip.
            reader.WhitespaceHandling = WhitespaceHandling.Significant;
            reader.Normalization = true;
            reader.DtdProcessing = DtdProcessing.Ignore;
            reader.XmlResolver = null;
            return reader;
        }

        /// <summary>
        /// Deserializes a template file and creates a Template instance from it
        /// based on file type.
        /// </summary>
        /// <param name="fileName">The path and filename of the template</param>
        /// <param name="statementType">One of StatementType enum value</param>
        /// <returns>A valid Statement Template</returns>
        public static Template Load(string fileName, StatementTypes statementType)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                // An empty string is rejected the same way as null.
                throw new ArgumentNullException("fileName");
            }

            Template template;
            try
            {
                // The caller's statementType, not the file, selects the serializer. A file whose
                // root does not fit that type throws InvalidOperationException, which the handlers
                // below do not wrap.
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                using (XmlReader reader = CreateSafeReader(stream))
                {
                    // try to find out what kind of template this is,
                    // and create the object properly (default type is Template)
                    XmlSerializer serializer;
                    switch (statementType)
                    {
                        case StatementTypes.IncomeStatement:
                            serializer = new XmlSerializer(typeof(IncomeStatementTemplate));
                            template = (IncomeStatementTemplate)serializer.Deserialize(reader);
                            break;
                        case StatementTypes.RetainedEarnings:
                            serializer = new XmlSerializer(typeof(RetainedEarningsTemplate));
                            template = (RetainedEarningsTemplate)serializer.Deserialize(reader);
                            break;
                        case StatementTypes.Budget:
                            serializer = new XmlSerializer(typeof(BudgetToActualTemplate));
                            template = (BudgetToActualTemplate)serializer.Deserialize(reader);
                            break;
                        case StatementTypes.CashFlow:
                            serializer = new XmlSerializer(typeof(CashFlowTemplate));
                            template = (CashFlowTemplate)serializer.Deserialize(reader);
                            break;
                        default:
                            serializer = new XmlSerializer(typeof(Template));
                            template = (Template)serializer.Deserialize(reader);
                            break;
                    }
                }

                // step through the columns, update display name and operand strings if any
                template.AdjustLoadedVersion();
            }
            catch (System.IO.IOException ex)
            {
                throw new FsdException(ReadErrorMessage + fileName, ex);
            }
            catch (ArgumentException ex)
            {
                throw new FsdException(ReadErrorMessage + fileName, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new FsdException(ReadErrorMessage + fileName, ex);
            }
            catch (SecurityException ex)
            {
                throw new FsdException(ReadErrorMessage + fileName, ex);
            }

            return template;
        }

        /// <summary>
        /// Writes a Template to a disk file.
        /// </summary>
        /// <param name="fileName">The file to write the template to.</param>
        /// <param name="template">The template instance to serialize to disk.</param>
        public static void Write(string fileName, Template template)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            try
            {
                // FileMode.Create truncates an existing file. A failure during Serialize can
                // therefore leave a partial template on disk.
                using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    XmlSerializer serializer;
                    // The serializer type follows StatementTypes, not the runtime type, so a
                    // subclass must report a matching StatementTypes value to be written with its
                    // own fields.
                    switch (template.StatementTypes)
                    {
                        case StatementTypes.IncomeStatement:
                            serializer = new XmlSerializer(typeof(IncomeStatementTemplate));
                            break;
                        case StatementTypes.Budget:
                            serializer = new XmlSerializer(typeof(BudgetToActualTemplate));
                            break;
                        case StatementTypes.CashFlow:
                            serializer = new XmlSerializer(typeof(CashFlowTemplate));
                            break;
                        case StatementTypes.RetainedEarnings:
                            serializer = new XmlSerializer(typeof(RetainedEarningsTemplate));
                            break;
                        default:
                            serializer = new XmlSerializer(typeof(Template));
                            break;
                    }

                    serializer.Serialize(stream, template);
                }
            }
            catch (System.IO.IOException ex)
            {
                throw new FsdException(WriteErrorMessage + fileName, ex);
            }
            catch (ArgumentException ex)
            {
                throw new FsdException(WriteErrorMessage + fileName, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new FsdException(WriteErrorMessage + fileName, ex);
            }
            catch (SecurityException ex)
            {
                throw new FsdException(WriteErrorMessage + fileName, ex);
            }
        }

        /// <summary>
        /// Sub-classes can override this method to adjust column and row definitions
        /// found in the template file to conflorm to the latest version's requirements.
        /// </summary>
        public virtual void AdjustLoadedVersion()
        {
            AdjustColumns();
            AdjustRows();

            // Columns and rows are adjusted for every loaded file, even current ones. Only the
            // version upgrade is skipped for "ISW 3.0".
            if (string.Equals(Version, "ISW 3.0"))
            {
                return;
            }

            string msg = string.Format(
                CultureInfo.CurrentCulture, 
                "Older Template version read, Version = {0}.", 
                Version);
            FsdLogger.LogMessage(msg);

            // The comparisons run in order on purpose. A Version 1 template is first renamed to
            // IswStatementVersion2, so the Version 2 check below also upgrades it to 3.0 in the
            // same call.
            if (Version.StartsWith(InitialIswStatementVersionsPrefix, 
                                   true, 
                                   CultureInfo.CurrentCulture))
            {
                // If we read an old version template, upgrade it to Version 2
                AdjustVersion1Template();
            }

            // This is an exact, case-sensitive match, unlike the prefix test above, which ignores
            // case.
            if (string.Equals(Version, IswStatementVersion2))
            {
                // If we read an older Version 2 template, upgrade it to ISW Version 3
                AdjustVersion2Template();
            }

            // Every upgrade step must leave Version at "ISW 3.0". Any other value here, including
            // an unrecognised prefix or a Version 2 string that did not match exactly, makes
            // loading fail with a logged FsdException.
            if (!string.Equals(Version, "ISW 3.0"))
            {
                Exception ex = new FsdException(
                    string.Format(
                    CultureInfo.CurrentCulture, 
                    "Template file version {0} not supported!", 
                    Version));

                FsdLogger.LogException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Upgrade Version 1 template files to Version 2. 
        /// NOTE: We do not maintain the version number sequence because we wish to re-use the
        /// same version numbers as the mobile templates, which both began life at Version 1.
        /// </summary>
        protected void AdjustVersion1Template()
        {
            // The version number stays "2" rather than being renumbered, so it matches the mobile
            // template numbering.
            string upgradedVersion = IswStatementVersion2;

            string msg = string.Format(
                CultureInfo.CurrentCulture, 
                "Updating Template from Version {0} to {1}.", 
                Version, 
                upgradedVersion);
            FsdLogger.LogMessage(msg);

            Version = upgradedVersion;
        }

        /// <summary>
        /// Upgrade Version 2 template files to Version 3. 
        /// </summary>
        protected void AdjustVersion2Template()
        {
            string upgradedVersion = "ISW 3.0";

            string msg = string.Format(
                CultureInfo.CurrentCulture, 
                "Updating Template from Version {0} to {1}.", 
                Version, 
                upgradedVersion);
            FsdLogger.LogMessage(msg);

            // Headers and footers must be converted before Version is set to "ISW 3.0", or a
            // failed conversion would be labelled current.
            AdjustVersion2Headers();
            AdjustVersion2Footers();

            Version = upgradedVersion;
        }

        protected void AdjustColumns()
        {
            AdjustColumnInfo();

            // step through the columns, update display name and operand strings if any
            for (int i = 0; i < this.Columns.Count; i++)
            {
                Column column = this.Columns.GetColumnAt(i);

                Column templateOperandColumn1 = null;
                Column templateOperandColumn2 = null;
                int columnOperand1Index = -1;
                int columnOperand2Index = -1;
                if (!string.IsNullOrEmpty(column.Operand1Name))
                {
                    templateOperandColumn1 = this.Columns[column.Operand1Name];
                    if (templateOperandColumn1 != null)
                    {
                        columnOperand1Index = this.Columns.IndexOf(templateOperandColumn1);
                    }
                }
                if (!string.IsNullOrEmpty(column.Operand2Name))
                {
                    templateOperandColumn2 = this.Columns[column.Operand2Name];
                    if (templateOperandColumn2 != null)
                    {
                        columnOperand2Index = this.Columns.IndexOf(templateOperandColumn2);
                    }
                }

                // When both operands exist, every column between them, inclusive, is upgraded. The
                // loop runs from operand 2 toward operand 1 in either direction.
                if (columnOperand1Index > -1 && columnOperand2Index > -1)
                {
                    // first cycle any columns between the two operand
                    // columns defined by the template.
                    if (columnOperand2Index > columnOperand1Index)
                    {
                        for (int k = columnOperand2Index; k >= columnOperand1Index; k--)
                        {
                            Column templateColumn = this.Columns.GetColumnAt(k);
                            column.UpgradeColumnOperands(templateColumn);
                        }
                    }
                    else
                    {
                        for (int k = columnOperand2Index; k <= columnOperand1Index; k++)
                        {
                            Column templateColumn = this.Columns.GetColumnAt(k);
                            column.UpgradeColumnOperands(templateColumn);
                        }
                    }
                }
                else if (columnOperand1Index > -1)
                {
                    column.UpgradeColumnOperands(templateOperandColumn1);

                    // Unidirectional columns reference over and down.
                    column.SetRow(column.Operand2Name);
                }
                else if (columnOperand2Index > -1)
                {
                    column.UpgradeColumnOperands(templateOperandColumn2);
                }
                else
                {
                    // Columns without resolvable operands get the default operands for their
                    // position.
                    Statement.SetDefaultOperandColumns(column, this.Columns.IndexOf(column), this.Columns);
                }

                // The memento is captured after the operands are upgraded, so it reflects the
                // final references.
                column.ReferenceMemento = column.ColumnReferenceStrategy.ReferenceMemento;
            }
        }

        protected virtual void AdjustColumnInfo()
        {
            for (int i = 0; i < this.Columns.Count; i++)
            {
                Column column = this.Columns.GetColumnAt(i);
                if (column != null)
                {
                    // Unnamed columns get their type plus their position, for example "Amount2".
                    // Those names are used later as formula references.
                    if (String.IsNullOrEmpty(column.Name))
                    {
                        column.Name = string.Format(column.ColumnType.ToString() + i.ToString());
                    }

                    column.UpgradeColumnInfo();
                }
            }
        }

        protected virtual void AdjustRows()
        {
            AdjustRowInfo();

            for (int i = 0; i < this.Rows.Count; i++)
            {
                Row row = this.Rows.GetRowAt(i);
                // Braced names in the "=" formulas of total rows become child rows. Names that
                // match no row are ignored, so a misspelled operand drops out of the total
                // silently.
                if (row.IsTotalRow)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        // A formula that was saved in Text is moved into Formula when it starts
                        // with "=".
                        string formulaText = string.IsNullOrEmpty(cell.Formula) ? cell.Text : cell.Formula;
                        if (!string.IsNullOrEmpty(formulaText) && formulaText.StartsWith("=", StringComparison.CurrentCultureIgnoreCase))
                        {
                            cell.Formula = formulaText;
                            System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(
                                cell.Formula,
                                @"\{[^\}]+\}",
                                System.Text.RegularExpressions.RegexOptions.None);

                            if (matches != null)
                            {
                                foreach (System.Text.RegularExpressions.Match match in matches)
                                {
                                    string rowName = match.Value.Replace("{", "").Replace("}", "");
                                    Row childRow = this.Rows[rowName];
                                    if (childRow != null)
                                    {
                                        row.AddRow(childRow);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        protected virtual void AdjustRowInfo()
        {
            for (int i = 0; i < this.Rows.Count; i++)
            {
                Row row = this.Rows.GetRowAt(i);
                if (row != null)
                {
                    // Unnamed rows become their type plus their index, for example "Total7". This
                    // ensures named cells and formula lookups have a key.
                    if (String.IsNullOrEmpty(row.Name))
                    {
                        row.Name = string.Format(row.RowType.ToString() + i.ToString());
                    }

                    row.UpgradeRowInfo();
                }
            }
        }
        #endregion
    }
}
