using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Security;
using System.Xml.Serialization;
using Fsd.Common;
using Fsd.Common.QBAccess;
using StatementModel.ColumnStrategies;
using StatementModel.Events;
using StatementModel.Properties;

using QuatalorLogger = Fsd.Common.FsdLogger;
using QuatalorException = Fsd.Common.FsdException;

namespace StatementModel
{
    /// <summary>
    /// This object contains a complete statement.
    /// NOTE: Properties should be ordered by name, methods by type (public/private) and then name---all done consistently.
    /// Data members are put below the properties and methods, and in the order that they're serialized.
    /// </summary>
    public partial class Statement : StatementBase
    {
        #region methods

        #region public methods

        /// <summary>
        /// update column date range based on version's relative date range
        /// </summary>
        /// <param name="periodType">new date range period</param>
        /// <param name="increment">new date range amount</param>
        /// /// <param name="targetColumn">column index to change</param>
        public void UpdateColumnRelativeDateRange(PeriodType periodType, int increment, int targetColumn)
        {
            Column currentColumn = Columns.GetColumnAt(targetColumn);

            if (currentColumn != null)
            {
                // This check is what ends the recursion between synced columns. Updating a
                // referenced column calls back into this method for that column's own references,
                // which can point back here. Once a column already holds the requested relative
                // range, it is skipped and the chain stops.
                if (!currentColumn.DateInfo.IsRelative ||
                    currentColumn.DateInfo.RelativeDateRange.PeriodType != periodType ||
                    currentColumn.DateInfo.RelativeDateRange.Increment != increment)
                {
                    // Update current modified column with specified date range
                    RelativeDateRange range = new RelativeDateRange(periodType, increment);

                    // The range is assigned before the references are walked, so when a referenced
                    // column syncs back to this one, the guard above sees the new value.
                    currentColumn.DateInfo.RelativeDateRange = range;

                    // Every synced column is given the same period type and increment. Each of
                    // them then passes the change on to its own references through this method.
                    UpdateReferenceRelativeDateRange(currentColumn, periodType, increment);

                    // The statement is marked dirty once for each column that actually changed, so
                    // one edit can raise several dirtied events.
                    OnStatementDirtied();
                }
            }
        }

        /// <summary>
        /// update referenced column date range based on version's relative date range
        /// </summary>
        /// <param name="column">column whose references are to be changed</param>
        /// <param name="periodType">new date range period</param>
        /// <param name="increment">new date range amount</param>
        private void UpdateReferenceRelativeDateRange(Column column, PeriodType periodType, int increment)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            ColumnReferenceInfo[] referenceColumns = column.GetSyncInfo();
            ColumnCollection columns = GetColumnsFromReferenceInfo(referenceColumns);

            foreach (Column referenceColumn in columns)
            {
                // IndexOf returns -1 for a column that is not in Columns, and that index is passed
                // on as it is.
                UpdateColumnRelativeDateRange(periodType, increment, Columns.IndexOf(referenceColumn));
            }
        }

        /// <summary>
        /// update column period amount based on version's relative date range
        /// </summary>
        /// <param name="increment">new date range amount</param>
        /// <param name="targetColumn">column index to change</param>
        public void UpdateColumnRelativeIncrement(int increment, int targetColumn)
        {
            Column currentColumn = Columns.GetColumnAt(targetColumn);

            // Columns that are not relative are left unchanged, and so are their references. As
            // above, an increment that already matches stops the recursion through synced columns.
            if (currentColumn != null && currentColumn.DateInfo.IsRelative &&
                currentColumn.DateInfo.RelativeDateRange.Increment != increment)
            {
                //Update changed column(s)
                currentColumn.DateInfo.RelativeDateRange.Increment = increment;

                // The increment is written first so that columns referring back to this one find
                // it already equal and stop.
                UpdateReferenceRelativeIncrement(currentColumn, increment);

                OnStatementDirtied();
            }
        }

        /// <summary>
        /// update referenced column period amount based on version's relative date range
        /// </summary>
        /// <param name="column">column whose reference column ranges should change</param>
        /// <param name="increment">new date range amount</param>
        private void UpdateReferenceRelativeIncrement(Column column, int increment)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            ColumnReferenceInfo[] referenceColumns = column.GetSyncInfo();
            ColumnCollection columns = GetColumnsFromReferenceInfo(referenceColumns);

            foreach (Column referenceColumn in columns)
            {
                UpdateColumnRelativeIncrement(increment, Columns.IndexOf(referenceColumn));
            }
        }

        /// <summary>
        /// update column period amount based on version's relative date range
        /// </summary>
        /// <param name="periodType">column specified period type</param>
        /// <param name="targetColumn">column index to change</param>
        public void UpdateColumnRelativePeriod(PeriodType periodType, int targetColumn)
        {
            Column currentColumn = Columns.GetColumnAt(targetColumn);

            // As with the increment, only relative columns take a new period type, and a matching
            // period type ends the recursion.
            if (currentColumn != null && currentColumn.DateInfo.IsRelative &&
                currentColumn.DateInfo.RelativeDateRange.PeriodType != periodType)
            {
                //Update changed column(s)
                currentColumn.DateInfo.RelativeDateRange.PeriodType = periodType;

                // The period type is written first so that references pointing back to this column
                // stop on the equality check.
                UpdateReferenceRelativePeriod(currentColumn, periodType);

                OnStatementDirtied();
            }
        }

        /// <summary>
        /// update referenced column period amount based on version's relative date range
        /// </summary>
        /// <param name="column">column whose reference column ranges should change</param>
        /// <param name="periodType">new date range period</param>
        private void UpdateReferenceRelativePeriod(Column column, PeriodType periodType)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            ColumnReferenceInfo[] referenceColumns = column.GetSyncInfo();
            ColumnCollection columns = GetColumnsFromReferenceInfo(referenceColumns);

            foreach (Column referenceColumn in columns)
            {
                UpdateColumnRelativePeriod(periodType, Columns.IndexOf(referenceColumn));
            }
        }

        /// <summary>
        /// This resolves sync references by column name into distinct Column objects. Names that do
        /// not resolve are dropped, and a column named twice is kept once. A null array gives an
        /// empty collection.
        /// </summary>
        private ColumnCollection GetColumnsFromReferenceInfo(ColumnReferenceInfo[] referenceColumns)
        {
            // Figure out which columns need to change
            ColumnCollection columns = new ColumnCollection();
            if (referenceColumns != null)
            {
                foreach (ColumnReferenceInfo i in referenceColumns)
                {
                    Column referenceColumn = Columns[i.ColumnName];
                    if (referenceColumn != null && !columns.Contains(referenceColumn))
                    {
                        columns.Add(referenceColumn);
                    }
                }
            }
            return columns;
        }
        private Column GetLinkedColumn(Column firstColumn, int firstIndex)
        {
            int linkedColumnIndex = GetLinkedColumnIndex(firstColumn, firstIndex);

            return Columns.GetColumnAt(linkedColumnIndex);
        }
        /// <summary>
        /// This finds the balance column nearest to firstIndex whose DateInfo equals that of
        /// firstColumn. It returns -1 if there is none.
        /// </summary>
        private int GetLinkedColumnIndex(Column firstColumn, int firstIndex)
        {
            int linkedColumnIndex = -1;

            // find linked column(s) for second header for expense columns

            // if there are ever more than 2 columns linked at the same level, calculate closest based on distance from column being modified
            Collection<int> balanceColumnIndexes = Columns.FindBalanceIndexes();
            // The column is removed from the candidates so that it cannot link to itself. Because
            // of that, a distance of 0 never occurs.
            balanceColumnIndexes.Remove(firstIndex);

            int distance = int.MaxValue;

            foreach (int secondIndex in balanceColumnIndexes)
            {
                Column secondColumn = Columns[secondIndex];

                // do the balance sections both start in the same spot?
                if (secondColumn.DateInfo.Equals(firstColumn.DateInfo))
                {
                    int tempDistance = Math.Abs(firstIndex - secondIndex);
                    // The comparison is strict, so when two candidates are equally far away, the
                    // one met first in the FindBalanceIndexes order is kept.
                    if (tempDistance < distance)
                    {
                        distance = tempDistance;
                        linkedColumnIndex = secondIndex;
                        // A distance of 1 is the smallest possible once the column itself is
                        // excluded, so the search can stop early. For example, with firstIndex 4
                        // and candidates 1 and 5, index 5 is returned.
                        if (distance == 1)
                        {
                            break;
                        }
                    }
                }
            }
            return linkedColumnIndex;
        }

        #region Cell override methods

        public void UpdateCellOverrideDateInfo(DateInfo dateInfo, int targetColumn, int targetRow)
        {
            Column column = Columns.GetColumnAt(targetColumn);
            Row row = Rows.GetRowAt(targetRow);

            if (column != null && row != null)
            {
                if (StatementTypes == StatementTypes.ClassSummary)
                {
                    // find linked column asssociated with this cell override
                    int linkedColumnIndex = GetLinkedColumnIndex(column, targetColumn);

                    // On a class summary, the linked balance column gets the same override as the
                    // edited cell, so the two stay in step. When no linked column exists, only the
                    // target cell is set.
                    if (linkedColumnIndex != -1)
                    {
                        // Each cell is given its own DateInfo instance, built from the argument,
                        // rather than the caller's object.
                        row.Cells[linkedColumnIndex].DateOverride = new DateInfo(dateInfo);
                    }
                }

                row.Cells[targetColumn].DateOverride = new DateInfo(dateInfo);

                OnStatementDirtied();
            }
        }

        public void ClearCellOverrideDateRange(int targetColumn, int targetRow)
        {
            Column column = Columns.GetColumnAt(targetColumn);
            Row row = Rows.GetRowAt(targetRow);

            if (column != null && row != null)
            {
                ColumnReferenceInfo[] referenceColumns = column.GetSyncInfo();
                ColumnCollection columns = GetColumnsFromReferenceInfo(referenceColumns);

                foreach (Column referenceColumn in columns)
                {
                    int referenceColumnIndex = Columns.IndexOf(referenceColumn);

                    // The index is checked against this row's cell count because IndexOf can
                    // return -1 and a row may hold fewer cells than there are columns.
                    if (referenceColumnIndex >= 0 && referenceColumnIndex < row.Cells.Count)
                    {
                        row.Cells[referenceColumnIndex].ClearDateOverride();
                    }
                }

                // The synced cells are cleared first, then the target cell. Columns that have no
                // sync references only clear the target.
                row.Cells[targetColumn].ClearDateOverride();

                OnStatementDirtied();
            }
        }

        #endregion

        #region Report Calculation

        protected virtual AccountCollection GetAccountBalances(Filters filter, AccountCollection accounts)
        {
            // Retrieve balances from the current QB company
            return QBDataAccess.GetTrialBalance(filter, accounts);
        }

        protected virtual AccountCollection GetCellAccountBalances(Filters filters, AccountCollection accounts,
                                                                              Column column)
        {
            return GetAccountBalances(filters, accounts);
        }

        #endregion

        #region Cell QuickZoom Methods

		/// <summary>
		/// Check if a cell can be QuickZoomed into
		/// </summary>
		/// <param name="rowIndex">cell's row index</param>
		/// <param name="columnIndex">cell's column index</param>
		/// <returns>true if can be zoomed into, otherwise false</returns>
        public bool CanQuickZoomCell(int rowIndex, int columnIndex)
        {
            // Indexes outside the row or column range report false instead of throwing.
            if (rowIndex >= 0 && rowIndex < Rows.Count && columnIndex >= 0 && columnIndex < Columns.Count)
            {
                if (Rows[rowIndex].RowType == RowType.Account && Columns[columnIndex].ContainsBalanceInfo)
                {
                    return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Get the appropriate Basis when QuickZooming in
		/// </summary>
		/// <returns>the basis to zoom to</returns>
        public Basis GetQuickZoomBasis()
        {
            // Cash basis is kept unless this is a cash flow statement...
            if (_statementBasis == Basis.Cash && StatementTypes != StatementTypes.CashFlow)
            {
                return Basis.Cash;
            }

			// ... otherwise accrual is used
            return Basis.Accrual;
        }

		/// <summary>
		/// Get the appropriate date range when QuickZooming in.
		/// This takes Column and Row overrides into account
		/// </summary>
		/// <param name="rowIndex">cell's row index</param>
		/// <param name="columnIndex">cell's column index</param>
		/// <returns>date range for QuickZoom</returns>
        public DateRange GetCellDateRange(int rowIndex, int columnIndex)
        {
            DateRange dateRange = new DateRange();

            // Any failure is logged and swallowed, and the caller gets the default DateRange built
            // above. Invalid indexes also return that default.
            try
            {
                if (rowIndex >= 0 && rowIndex < Rows.Count && columnIndex >= 0 && columnIndex < Columns.Count)
                {
                    // When the statement book has no client info, the fiscal year is taken to
                    // start in January.
                    Month fiscalYear = (StatementBook.ClientInfo == null)
                                          ? Month.January
                                          : StatementBook.ClientInfo.FirstMonthFiscalYear;

                    // The column's own date range is resolved against the statement range first.
                    // Any cell override is then resolved within that column range.
                    DateRange statementDateRange = Columns[columnIndex].DateInfo.GetDateRange(DateRange, fiscalYear);

                    dateRange =
                        Rows[rowIndex].Cells[columnIndex].GetDateRange(statementDateRange, fiscalYear);
                }
            }
            catch (Exception ex)
            {
                // Row, Column, or Statement Date Range is probably invalid
                QuatalorLogger.LogErrorMessage("Failed to get cell override date range: " + ex.ToString());
            }

            return dateRange;
        }

		/// <summary>
		/// Retrieve account list for a specific row
		/// </summary>
		/// <param name="rowIndex">row to pick accounts from</param>
		/// <returns>account list for QuickZooming</returns>
        public Collection<string> GetRowAccountNames(int rowIndex)
        {
            // Non-account rows and out-of-range indexes give a new empty collection, never null.
            if (rowIndex >= 0 && rowIndex < Rows.Count)
            {
                if (Rows[rowIndex].RowType == RowType.Account)
                {
                    return Rows[rowIndex].AccountNames;
                }
            }
            return new Collection<string>();
        }

		/// <summary>
		/// Returns the report type which should be opened when QuickZooming in
		/// based on the account list and statement type.
		/// </summary>
		/// <param name="accountFullNames">selected accounts</param>
		/// <returns>the report type to QuickZoom to</returns>
        public GeneralDetailReportType GetQuickZoomReportType(Collection<string> accountFullNames)
        {
            // Balance sheets zoom to the general journal. All other statement types zoom to the
            // general ledger. The account list does not affect the result.
            if (StatementTypes == StatementTypes.BalanceSheet)
            {
                return GeneralDetailReportType.GeneralJournal;
            }
            return GeneralDetailReportType.GeneralLedger;
        }

        #endregion
		#endregion

        #region private methods

        private void OnAccountAdded(string accountName)
        {
            if (a != null)
            {
                a(this, new AccountEventArgs(accountName));
            }
        }
        private void OnAccountRemoved(string accountName)
        {
            if (b != null)
            {
                b(this, new AccountEventArgs(accountName));
            }
        }
        private void OnColumnAdded(Column column, int columnIndex)
        {
            if (h != null)
            {
                h(this, new ColumnEventArgs(column, columnIndex));
            }
        }
        private void OnColumnRemoved(Column column, int columnIndex)
        {
            if (i != null)
            {
                i(this, new ColumnEventArgs(column, columnIndex));
            }
        }
        private void OnColumnChanged(Column column, int columnIndex, bool updateStyle)
        {
            if (j != null)
            {
                j(this, new ColumnEventArgs(column, columnIndex, updateStyle));
            }
        }
        private void OnInsertableColumnListChanged()
        {
            if (k != null)
            {
                k(this, new EventArgs());
            }
        }
        private void OnRowAdded(Row row, int rowIndex)
        {
            if (c != null)
            {
                c(this, new RowEventArgs(row, rowIndex));
            }
        }

        private void OnRowRemoved(Row row, int rowIndex)
        {
            if (d != null)
            {
                d(this, new RowEventArgs(row, rowIndex));
            }
        }
        private void OnRowChanged(Row row, int rowIndex, bool updateStyle, bool isUnderlineStyleChange)
        {
            if (f != null)
            {
                f(this, new RowEventArgs(row, rowIndex, updateStyle, true, isUnderlineStyleChange));
            }
        }

        private void OnRowVisibilityChanged(Row row, int rowIndex, bool isVisible)
        {
            if (g != null)
            {
                g(this, new RowEventArgs(row, rowIndex, true, isVisible));
            }
        }
        #region global change methods

        /// <summary>
        /// The flag is set before the handlers run, so handlers already see the statement as dirty.
        /// </summary>
        internal void OnStatementDirtied()
        {
            _isDirty = true;

            if (l != null)
            {
                l(this, new EventArgs());
            }
        }

        internal void OnStatementRefreshed()
        {
            // The dirty flag is cleared before the refreshed handlers run.
            _isDirty = false;

            if (m != null)
            {
                m(this, new EventArgs());
            }
        }

        internal void OnDateRangeChanged()
        {
            // The event fires only when a change has been flagged. The flag is reset only after
            // the handlers run, so with no subscribers it stays set until a later call finds one.
            if (n != null && _dateChanged)
            {
                n(this, new EventArgs());

                _dateChanged = false;
            }
        }

        internal void OnBasisChanged()
        {
            if (o != null && _basisChanged)
            {
                o(this, new EventArgs());

                _basisChanged = false;
            }
        }

        internal void OnBudgetCriterionChanged()
        {
            if (p != null)
            {
                p(this, new EventArgs());
            }
        }

        internal void OnClassFilterChanged()
        {
            if (q != null && _classFilterChanged)
            {
                q(this, new EventArgs());
                _classFilterChanged = false;
            }
        }

        internal void OnJobFilterChanged()
        {
            if (r != null && _jobFilterChanged)
            {
                r(this, new EventArgs());
                _jobFilterChanged = false;
            }
        }

        #endregion

        #endregion

        #region static methods

        #region Serialization methods

        /// <summary>
        /// This reads with no statement book, so the column name uniqueness check in the version 1
        /// upgrade is skipped.
        /// </summary>
        public static Statement Read(string fileName)
        {
            return Read(fileName, null);
        }

        public static Statement Read(string fileName, StatementBook statementBook)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            Statement statement;

            try
            {
                // Load document from a file and create a new XmlDocument object.
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(Statement));
                    statement = (Statement)xs.Deserialize(fs);
                }

				// The statement book has to be attached before the upgrade, because the version 1
				// upgrade uses it to check that column names are unique.
				statement.StatementBook = statementBook;

				// The upgrade runs before events are connected, so the renames and row removals it
				// makes raise no internal events.
				statement.AdjustLoadedVersion();

                // Connect events to child objects
                statement.ConnectInternalEvents();
            }
            catch (IOException ex)
            {
                throw new QuatalorException(ReadErrorMessage + fileName, ex);
            }
            catch (ArgumentException ex)
            {
                throw new QuatalorException(ReadErrorMessage + fileName, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new QuatalorException(ReadErrorMessage + fileName, ex);
            }
            catch (SecurityException ex)
            {
                throw new QuatalorException(ReadErrorMessage + fileName, ex);
            }

            return statement;
        }

        public static void Write(string fileName, Statement statement)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }
            if (statement == null)
            {
                throw new ArgumentNullException("statement");
            }

            try
            {
                // FileMode.Create truncates an existing file, so a failed serialize can leave the
                // file partly written.
                using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(Statement));
                    xs.Serialize(fs, statement);
                }
            }
            catch (IOException ex)
            {
                throw new QuatalorException(WriteErrorMessage + fileName, ex);
            }
            catch (ArgumentException ex)
            {
                throw new QuatalorException(WriteErrorMessage + fileName, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new QuatalorException(WriteErrorMessage + fileName, ex);
            }
            catch (SecurityException ex)
            {
                throw new QuatalorException(WriteErrorMessage + fileName, ex);
            }
        }

		#endregion

        #region Assign missing account type

		/// <summary>
		/// Account templates didn't set account type in early SMR versions. 
        /// This resolves that issue by assigning missing types.
		/// </summary>
        public virtual void AssignMissingRowCriteria()
        {
            foreach (Row row in Rows)
            {
                // Only account rows that have names but no account types and no ranges are filled
                // in. Names that are not in Accounts are skipped, and each type is added once.
                if (row.RowType == RowType.Account && row.AccountNames.Count > 0 && row.AccountTypes.Count == 0 && row.AccountRanges.Count == 0)
                {
                    foreach (string accountName in row.AccountNames)
                    {
                        if (Accounts.Contains(accountName) && !row.AccountTypes.Contains(Accounts[accountName].AccountType))
                        {
                            row.AccountTypes.Add(Accounts[accountName].AccountType);
                        }
                    }
                }
            }
        }

		#endregion

		#region Upgrade methods

		/// <summary>
		/// check to see if statement is an older version,
		/// if it is then upgrade to new version
		/// </summary>
		public virtual void AdjustLoadedVersion()
		{
			// The current version returns at once, and nothing is logged.
			if (string.Equals(Version, "ISW 3.0"))
			{
				return;
			}

			QuatalorLogger.LogMessage(string.Format(CultureInfo.CurrentCulture, "Older Statement version read, Version = {0}.", Version));

			if (Version.StartsWith(InitialIswStatementVersionsPrefix, true, CultureInfo.CurrentCulture)
				|| Version.StartsWith(AlternateInitialVersionPrefix, StringComparison.CurrentCultureIgnoreCase))
			{
				// The version 1 upgrade sets Version to IswStatementVersion2, so the next check
				// also runs the version 2 step. An old file therefore moves through every step in
				// one call.
				AdjustVersion1Statement();
			}

			if (string.Equals(Version, IswStatementVersion2))
			{
				AdjustVersion2Statement();
			}

			// Anything still not at the current version after the upgrade steps is rejected. The
			// exception is logged, then thrown to the caller.
			if (!string.Equals(Version, "ISW 3.0"))
			{
				QuatalorException ex =
					new QuatalorException(string.Format(CultureInfo.CurrentCulture,
										   "Statement file version {0} not supported!",
										   Version));

				QuatalorLogger.LogException(ex);
				throw ex;
			}
		}
		/// <summary>
		/// Adjust v1 version of file to v2
		/// </summary>
		protected void AdjustVersion1Statement()
		{
			// Version is changed only after every step has run, so during these steps Version
			// still holds the old value.
			string temp = IswStatementVersion2;

			QuatalorLogger.LogMessage(string.Format(CultureInfo.CurrentCulture, "Updating Statement from Version {0} to {1}.", Version, temp));

			for (int i = 0; i < this.Columns.Count; i++)
			{
				Column currentColumn = this.Columns.GetColumnAt(i);

				// The column gets a name before the uniqueness check, so the check always tests a
				// non-empty name.
				if (string.IsNullOrEmpty(currentColumn.Name))
				{
					currentColumn.Name = CreateNewColumnName(currentColumn, i);
				}
				if (StatementBook != null && !StatementBook.IsUniqueColumnName(currentColumn))
				{
					currentColumn.Name = CreateUniqueColumnName(currentColumn.Name, i);
				}

				// Cell names are built from column name plus row name, so they depend on the
				// columns named so far.
				AdjustNamedCells();
				SetDefaultOperandColumns(this.Columns[i], i, this.Columns);
				SetDefaultOperandRow(currentColumn);
			}

			for (int i = 0; i < this.Rows.Count; i++)
			{
				Row currentRow = this.Rows.GetRowAt(i);

				if (string.IsNullOrEmpty(currentRow.Name))
				{
					currentRow.Name = CreateNewRowName(currentRow, i);
				}
				else if (currentRow.RowType == RowType.SectionHeader &&
					string.Equals(currentRow.Name, "TotalLiabilitiesAndEquity",
					StringComparison.CurrentCultureIgnoreCase))
				{
					currentRow.Name = "TotalLiabilitiesAndEquitySection";
				}

				SetDefaultOperandRows(currentRow, i, this.Rows);
			}

			// Header field codes are set after every column has been named.
			AdjustVersion1ColumnHeaders();
			AdjustVersion1Headers();
			AdjustVersion1Footers();

			Version = temp;
		}
		
		private void AdjustNamedCells()
		{
			foreach (Row row in Rows)
			{
				if (!string.IsNullOrEmpty(row.Name))
				{
					foreach (Column column in Columns)
					{
						if (column is AmountColumn && !string.IsNullOrEmpty(column.Name))
						{
							int columnIndex = Columns.IndexOf(column);

							row.Cells[columnIndex].Name = (column.Name + row.Name);
						}
					}
				}
			}
		}

		/// <summary>
		/// v1 version doesn't support errors so don't let given header
		/// get set if an operator exists
		/// </summary>
		protected void AdjustVersion1ColumnHeaders()
		{
			for (int i = 0; i < Columns.Count; i++)
			{
				Column column = Columns[i];
				if (column.SetDefaultHeaderFieldCodes())
				{
					QuatalorLogger.LogMessage(string.Format(CultureInfo.CurrentCulture, "Field codes added to Column {0}.", i));
				}
			}
		}

		/// <summary>
		/// In v1 all header rows were removed from the statement
		/// </summary>
		protected void AdjustVersion1Headers()
		{
			int count;

			// Rows are removed from the last header row back to the first, so the lower indexes
			// stay valid. For example, HeaderRows = 3 removes rows 2, 1 and then 0.
			for (count = HeaderRows; count >= 1; count--)
			{
				RemoveRow(count - 1);
			}

			HeaderRows = 0;

			QuatalorLogger.LogMessage(string.Format(CultureInfo.CurrentCulture,
				"{0} header rows removed from statement.", HeaderRows));
		}

		/// <summary>
		/// In v1 the footer is always converted to v2 ones
		/// </summary>
		private void AdjustVersion1Footers()
		{
			// Whatever footer was loaded is replaced with a new default Footer.
			this.Footer = new Footer();

			QuatalorLogger.LogMessage(string.Format(CultureInfo.CurrentCulture,
				"ISW v1 footer removed from statement.", HeaderRows));
		}

		/// <summary>
		/// check to see if statement is an older version,
		/// if it is then upgrade to new version
		/// </summary>
		protected void AdjustVersion2Statement()
		{
			string temp = "ISW 3.0";

			QuatalorLogger.LogMessage(string.Format(CultureInfo.CurrentCulture, "Updating Statement from Version {0} to {1}.", Version, temp));

			// The headers are adjusted before the footers, and Version is set to the current value
			// only after both.
			AdjustVersion2Headers();
			AdjustVersion2Footers();

			Version = temp;
		}
		#endregion

        /// <summary>
        /// Called OnLoad to connect internal event handlers
        /// </summary>
        public virtual void ConnectInternalEvents()
        {
        }

		// the following are needed for the UI layer

		#region Statement Presets

		/// <summary>
		/// fills the placeholders within the header footer string
		/// </summary>
		/// <param name="stringWithFieldCodes">string with field codes</param>
		/// <param name="statementTypePlaceholder">field code to replace</param>
		/// <returns>replaced field codes</returns>
		public string ReplaceStatementTypeFields(string stringWithFieldCodes, string statementTypePlaceholder)
		{
			string statementTypeCode = statementTypePlaceholder;

			// leaving only the beginning of field code (no closing bracket '}')
			statementTypeCode = statementTypeCode.Remove(statementTypeCode.Length - 1, 1);

			int fieldIndex = -1;
			int searchStart = 0;
			// loop thru string and find all field codes
			while (searchStart < stringWithFieldCodes.Length &&
				(fieldIndex = stringWithFieldCodes.IndexOf(statementTypeCode, searchStart)) != -1)
			{
				// The next search starts just past this match. After a replacement, the text
				// shifts by the length difference between the code and the name put in its place.
				searchStart = fieldIndex + 1;

				int finalBracket = -1;
				if ((finalBracket = stringWithFieldCodes.IndexOf('}', fieldIndex)) > -1)
				{
					// This is the length between the braces, with both braces left out. For
					// example, with '{' at 5 and '}' at 10, run = 4, covering characters 6 to 9.
					int run = (finalBracket - 1) - (fieldIndex + 1) + 1;
					string fieldCode = stringWithFieldCodes.Substring(fieldIndex + 1, run);
					string paramString = "";

					string[] splitFieldCode = fieldCode.Split(':');
					if (splitFieldCode.Length > 1 && !string.IsNullOrEmpty(splitFieldCode[1]))
					{
						paramString = splitFieldCode[1];
					}
					// Only parameters of 0 to 2 characters are replaced. Longer ones stay in the
					// string as they are.
					if (paramString.Length < 3)
					{
						int index;
						try
						{
							// Convert.ToInt32 throws FormatException on an empty or non-numeric
							// string, so "{T}" or "{T:x}" uses preset 1. A value such as "-1"
							// parses, finds no resource, and gets the does-not-exist text.
							index = Convert.ToInt32(paramString);
						}
						catch (FormatException)
						{
							index = 1;
						}
						string statementTypeName = GetPresetStatementTypeName(index);

						// Replace changes every identical occurrence of this code at once, not
						// only the one just found.
						stringWithFieldCodes = stringWithFieldCodes.Replace(string.Concat("{", fieldCode, "}"), statementTypeName);
					}
				}
			}
			return stringWithFieldCodes;
		}

		/// <summary>
		/// gets the child statement type specialized for the editor view
		/// NOTE: Title and Subtitle are not in the same enum as column date info
		/// NOTE: This method relies on writing all localized resources in the localized project invariant culture first!!
		/// </summary>
		/// <param name="presetIndex">specified preset index</param>
		/// <returns>localized preset string</returns>
		public string GetPresetStatementTypeName(int presetIndex)
		{
			// The key is the statement type name, then "Title", then the index, for example
			// "BalanceSheetTitle2".
			string key = StatementTypes.ToString() + "Title" + presetIndex.ToString();
			string resourceValue = "";
			try
            {
                resourceValue = HeaderFooterResource.ResourceManager.GetString(key);
			}
			catch (InvalidOperationException)
			{
				resourceValue = "";
			}
            catch (System.Resources.MissingManifestResourceException)
            {
                resourceValue = "";
            }

			// An empty value, a missing value and a lookup exception all give the same
			// does-not-exist text, which callers use to detect the end of the presets.
			if (string.IsNullOrEmpty(resourceValue))
			{
				resourceValue = HeaderFooterResource.StatementTitlePresetDoesNotExist;
			}
			return resourceValue;
		}

        /// <summary>
        /// gets the child statement type specialized for the editor view for each preset index.
        /// </summary>
        public StringCollection GetAllPresetStatementTypeNames()
        {
            StringCollection list = new StringCollection();

            int counter = 0;
            string presetName = "";

            // Presets are read from index 1 upward and stop at the first missing index, so a gap
            // hides all later presets. A real title equal to the fallback text also stops the
            // loop.
            while ((presetName = GetPresetStatementTypeName(counter + 1)) != HeaderFooterResource.StatementTitlePresetDoesNotExist)
            {
                list.Add(presetName);
                counter++;
            }
            return list;
        }

		#endregion
		
		#endregion

        #endregion
    }
}
