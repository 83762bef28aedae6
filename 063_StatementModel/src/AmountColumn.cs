/*
 * Models an amount column on a statement, which can be a plain Amount, Actual, Budget or Total
 * column, and picks a column reference strategy to match that type. Its cell factory methods
 * return empty-text cells that differ only in style name, except that the Total header cell reads
 * "Total". The header methods edit DateDisplayFormat through a DateDisplay. They prepend job and
 * class field codes as separate lines and append a budget/actual code, and the add and remove
 * calls follow the class and job filter lists as they become empty or non-empty. The upgrade
 * methods realign a column's type and strategy with its name prefix or type, carrying the existing
 * reference memento over to the new strategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using Fsd.Common;
using Fsd.Common.QBAccess;

using StatementModel.ColumnStrategies;

namespace StatementModel
{
    /// <summary>
    /// Subclass of Column for "amount" type columns on the STATEMENT tab
    /// </summary>
    public class AmountColumn : Column
    {
		#region [Fields]

		/// <summary>
		/// Backing field for IncludeTotals; the parameterless constructor sets it to true and
		/// CreateCopy carries it to the copy.
		/// </summary>
		private bool _includeTotals;

		#endregion
		#region [Properties]

		#region IncludeTotals

		public bool IncludeTotals
		{
			get { return _includeTotals; }
			set { _includeTotals = value; }
		}

		#endregion
		#region IsActualColumn

		/// <summary>
		/// Derived from ColumnType on every read, so it is excluded from XML serialization.
		/// </summary>
		[XmlIgnore]
		public bool IsActualColumn
		{
			get { return ColumnType == ColumnType.Actual; }
		}

		#endregion
        #region IsBudgetColumn

		[XmlIgnore]
		public bool IsBudgetColumn
		{
			get { return ColumnType == ColumnType.Budget; }
		}

		#endregion
        #region DirtyOnChange

		/// <summary>
		/// Every type except Total reports true, so changes to a Total column do not mark the
		/// statement dirty.
		/// </summary>
		[XmlIgnore]
		internal override bool DirtyOnChange
		{
			get
			{
				return ColumnType != ColumnType.Total;
			}
		}
		#endregion
		#region ContainsBalanceInfo

		[XmlIgnore]
		public override bool ContainsBalanceInfo
		{
			get { return ColumnType != ColumnType.Total; }
		}

		#endregion
		#region SupportsCellOverride

		/// <summary>
		/// Only amounts on the statement - not total column amounts - have separate Budget and Actual values.
		/// </summary>
		[XmlIgnore]
        public override bool SupportsCellOverride
		{
			get
			{
				return ColumnType != ColumnType.Total;
			}
		}

		#endregion

		#endregion
		#region [Constructors]

		/// <summary>
		/// Statement amount column constructor
		/// </summary>
		public AmountColumn()
			: base()
		{
			// The typed constructor runs this first through this(), so Amount, the amount style,
			// totals on, a date header and AmountReferenceStrategy are the defaults that it then
			// overrides.
			ColumnType = ColumnType.Amount;
			StyleName = Properties.StyleResources.StyleAmounts;
			IncludeTotals = true;
			UsesDateHeader = true;
			ColumnReferenceStrategy = new AmountReferenceStrategy();
		}

		/// <summary>
		/// Column Separator Constructor
		/// </summary>
		/// <param name="columnType"></param>
		public AmountColumn(ColumnType columnType)
			: this()
		{
			// This constructor should only be used for the types of column types listed below
			if (columnType != ColumnType.Amount && columnType != ColumnType.Actual &&
				columnType != ColumnType.Budget && columnType != ColumnType.Total)
				throw new ArgumentException("Invalid column type");

			// An Amount column keeps the AmountReferenceStrategy set by the parameterless
			// constructor; Total switches to TotalReferenceStrategy and drops the date header;
			// Actual and Budget share BudgetActualReferenceStrategy.
			ColumnType = columnType;
			if (columnType == ColumnType.Total)
			{
				ColumnReferenceStrategy = new TotalReferenceStrategy();
				UsesDateHeader = false;
			}
			else if (columnType == ColumnType.Actual || columnType == ColumnType.Budget)
            {
                ColumnReferenceStrategy = new BudgetActualReferenceStrategy();
            }
		}
		#endregion

		#region [Public Methods]

		#region CreateCopy

		public override Column CreateCopy()
		{
			// The base copy is built through CreateEmptyColumn, so for this class it is normally
			// an AmountColumn and the cast succeeds.
			Column column = base.CreateCopy();
			AmountColumn amountColumn = column as AmountColumn;
			if (amountColumn != null)
				amountColumn._includeTotals = _includeTotals;
			// Both branches return the same object; the test only decides whether IncludeTotals
			// could be copied onto it.
			return amountColumn != null ? amountColumn : column;
		}

		/// <summary>
		/// Returns a column with the parameterless constructor's defaults, which the base copy is
		/// then expected to overwrite.
		/// </summary>
		protected override Column CreateEmptyColumn()
		{
			return new AmountColumn();
		}

		#endregion

		#region NewAccountCell

		/// <summary>
		/// Shared by the account, subtotal and total cell factories; the cellText arguments are
		/// ignored because amount cells start with no text.
		/// </summary>
		private Cell NewAmountCell()
		{
			Cell result = new Cell();
			result.StyleName = StyleName;
			return result;
		}

		public override Cell NewAccountCell(string cellText)
		{
			return NewAmountCell();
		}

		#endregion
		#region NewAccountSubGroupCell

		public override Cell NewAccountSubGroupCell(string cellText)
		{
			return NewAmountCell();
		}

		#endregion
		#region NewColumnHeaderCell

		public override Cell NewColumnHeaderCell()
		{
			Cell result = new Cell();
			result.StyleName = Properties.StyleResources.StyleColumnHeader;
			// Only a Total column gets header text; other amount headers stay blank here, since
			// their text comes from the date display format.
			if (ColumnType == ColumnType.Total)
			{
				result.Text = "Total";
			}
			return result;
		}

		#endregion
		#region NewGroupFooterCell

		public override Cell NewGroupFooterCell(string cellText)
		{
			// Starts from the column style, then replaces it with the group-total amount style.
			Cell result = NewAmountCell();
			result.StyleName = Properties.StyleResources.StyleGroupTotalAmounts;
			return result;
		}

		#endregion
		#region NewGroupSubTotalCell

		public override Cell NewGroupSubtotalCell(string cellText)
		{
			Cell result = NewAmountCell();
			result.StyleName = Properties.StyleResources.StyleGroupSubTotalAmounts;
			return result;
		}

		#endregion
		#region NewSubTotalCell

		public override Cell NewSubtotalCell(string cellText)
		{
			Cell result = NewAmountCell();
			result.StyleName = Properties.StyleResources.StyleSubtotalAmounts;
			return result;
		}

		#endregion
		#region NewTotalCell

		public override Cell NewTotalCell(string cellText)
		{
			Cell result = NewAmountCell();
			result.StyleName = Properties.StyleResources.StyleTotalAmounts;
			return result;
		}
		#endregion

		#region GetStandardHeaderCodesAndValues

		internal override Dictionary<string, string> GetStandardHeaderCodesAndValues()
		{
			// Maps the class field code and the job field code to display text, for example
			// ClassNames {"East","West"} gives "East, West", and an empty or null list gives the
			// matching no-filter string.
			Dictionary<string, string> keysAndValues = new Dictionary<string, string>();

			StringBuilder sb = new StringBuilder();

			AddFilter(ClassNames, Properties.Resources.NoClassFilterHeaderString, sb);
			keysAndValues.Add(Properties.Resources.FieldCodeColumnClass, sb.ToString());
			
			// A fresh builder is needed because AddFilter uses the builder's length to decide on a
			// separator; reusing the class builder would glue the job names onto the class text.
			sb = new StringBuilder();

			AddFilter(JobNames, Properties.Resources.NoJobFilterHeaderString, sb);
			keysAndValues.Add(Properties.Resources.FieldCodeColumnJob, sb.ToString());

			return keysAndValues;
		}

		/// <summary>
		/// Joins the names with ", ", adding a separator only once the builder already holds text,
		/// so the first name has no leading comma.
		/// </summary>
		private void AddFilter(FilterNamesCollection filterNames, string noFilter, StringBuilder stringBuilder)
		{
			if (filterNames != null && filterNames.Count > 0)
			{
				foreach (string name in filterNames)
				{
					if (stringBuilder.Length > 0)
						stringBuilder.Append(", ");
					stringBuilder.Append(name);
				}
			}
			else
			{
				stringBuilder.Append(noFilter);
			}
		}

		#endregion
		#region SetDefaultHeaderFieldCodes

		internal override bool SetDefaultHeaderFieldCodes()
		{
			// Returns true if the base or any of the three additions changed the header.
			bool result = base.SetDefaultHeaderFieldCodes();
			if (ListHasContent(JobNames))
			{
				// Job is added before class, and AddClassFieldCodeToHeader skips codes already
				// present, so the class line ends up above the job line.
				AddJobFieldCodeToHeader();
				result = true;
			}
			if (ListHasContent(ClassNames))
			{
				AddClassFieldCodeToHeader();
				result = true;
			}
			if (!String.IsNullOrEmpty(GetBudgetToActualFieldCodeValue()))
			{
				// The budget/actual code goes in when the column name starts with the budget or
				// actual resource name, and it is appended after the existing header text.
				AddBudgetActualFieldCodeToHeader();
				result = true;
			}

			return result;
		}

		#endregion
		#region UpdateClass

		internal override void UpdateClass(FilterNamesCollection newClassList)
		{
			// The checks compare the current ClassNames with the new list before base.UpdateClass
			// runs, so the header changes only when the list goes from empty to non-empty or back.
			if (!ListHasContent(ClassNames) && ListHasContent(newClassList))
			{
				AddClassFieldCodeToHeader();
			}
			else if (ListHasContent(ClassNames) && !ListHasContent(newClassList))
			{
				RemoveClassFieldCodeFromHeader();
			}

			base.UpdateClass(newClassList);
		}

		#endregion
		#region UpdateJob

		internal override void UpdateJob(FilterNamesCollection jobList)
        {
			// Same empty/non-empty transition rule as UpdateClass, applied to the job field code.
			if (!ListHasContent(JobNames) && ListHasContent(jobList))
            {
                AddJobFieldCodeToHeader();
            }
			else if (ListHasContent(JobNames) && !ListHasContent(jobList))
            {
                RemoveJobFieldCodeFromHeader();
            }

            base.UpdateJob(jobList);
        }

		#endregion
		#region AddClassFieldCodeToHeader

		public void AddClassFieldCodeToHeader()
		{
			// Prepends the class code as its own line only if the format is empty or lacks it, so
			// repeated calls add no duplicate.
			if (String.IsNullOrEmpty(DateDisplayFormat) || !DateDisplayFormat.Contains(Properties.Resources.FieldCodeColumnClass))
			{
				DateDisplay dDisplay = new DateDisplay(DateDisplayFormat, Month.January);
				dDisplay.PrependText(Properties.Resources.FieldCodeColumnClass + "\n");

				DateDisplayFormat = dDisplay.DisplayFormat;
			}
		}

		#endregion
		#region AddJobFieldCodeToHeader

		public void AddJobFieldCodeToHeader()
		{
			if (String.IsNullOrEmpty(DateDisplayFormat) || !DateDisplayFormat.Contains(Properties.Resources.FieldCodeColumnJob))
			{
				// When a class line is present it is taken out and put back after the job line is
				// prepended. For "C\nD" (class, date) this gives "J\nD" and then "C\nJ\nD",
				// keeping the class line first.
				bool hadClass = DateDisplayFormat != null
					&& DateDisplayFormat.Contains(Properties.Resources.FieldCodeColumnClass);
				if (hadClass)
				{
					RemoveClassFieldCodeFromHeader();
				}

				DateDisplay dDisplay = new DateDisplay(DateDisplayFormat, Month.January);
				dDisplay.PrependText(Properties.Resources.FieldCodeColumnJob + "\n");

				DateDisplayFormat = dDisplay.DisplayFormat;

				if (hadClass)
				{
					AddClassFieldCodeToHeader();
				}
			}
		}

		#endregion
		#region RemoveClassFieldCodeFromHeader

		public void RemoveClassFieldCodeFromHeader()
		{
			DateDisplay dDisplay = new DateDisplay(DateDisplayFormat, Month.January);
			dDisplay.RemoveText(Properties.Resources.FieldCodeColumnClass, true);

			// If removing the code leaves no text, DateDisplayFormat is kept as it was, code
			// included, rather than set to an empty format.
			if (!String.IsNullOrEmpty(dDisplay.Text))
			{
				DateDisplayFormat = dDisplay.DisplayFormat;
			}
		}

		#endregion
		#region RemoveJobFieldCodeFromHeader

		public void RemoveJobFieldCodeFromHeader()
        {
			DateDisplay dDisplay = new DateDisplay(DateDisplayFormat, Month.January);
			dDisplay.RemoveText(Properties.Resources.FieldCodeColumnJob, true);

			// Same rule as class removal: an empty result leaves DateDisplayFormat unchanged.
			if (!String.IsNullOrEmpty(dDisplay.Text))
			{
				DateDisplayFormat = dDisplay.DisplayFormat;
			}
        }

		#endregion

		#region GetBudgetToActualFieldCodeValue

		internal override string GetBudgetToActualFieldCodeValue()
		{
			var fieldCode = String.Empty;
			// The prefix test is culture-sensitive and tries the budget name first; a name
			// matching neither yields an empty string, which SetDefaultHeaderFieldCodes treats as
			// "no code".
			if (Name.StartsWith(Properties.Resources.BudgetColumnName, StringComparison.CurrentCulture))
				fieldCode = Properties.Resources.BudgetColumnName;
			else if (Name.StartsWith(Properties.Resources.ActualColumnName, StringComparison.CurrentCulture))
				fieldCode = Properties.Resources.ActualColumnName;

			return fieldCode;
		}

		#endregion
		#region AddBudgetActualFieldCodeToHeader

		public void AddBudgetActualFieldCodeToHeader()
		{
			DateDisplay dDisplay = new DateDisplay(DateDisplayFormat, Month.January);
			// Appends the budget/actual code on a new line after the existing date and filter
			// text, whereas class and job codes are prepended.
			dDisplay.AppendText("\n" + Properties.Resources.FieldCodeBudgetActual);

			DateDisplayFormat = dDisplay.DisplayFormat;
		}

		#endregion
		#region UpdateBudgetActualStrategy

		/// <summary>
		/// Replaces the current strategy with a BudgetActualReferenceStrategy and, when a memento
		/// exists, maps it across with the opposite column type (Budget for an Actual column and
		/// vice versa).
		/// </summary>
		private void UpdateBudgetActualStrategy(ColumnType referenceToUpdate)
		{
			var budgetActualReferenceStrategy = new BudgetActualReferenceStrategy();

			if (ColumnReferenceStrategy.ReferenceMemento != null)
			{
				budgetActualReferenceStrategy.UpdateReferenceMemento(
					ColumnReferenceStrategy.ReferenceMemento,
					referenceToUpdate);
			}
			ColumnReferenceStrategy = budgetActualReferenceStrategy;
		}

		#endregion
		#region UpgradeColumnInfo

		/// <summary>
        /// Provides a means to map 4.5 structured columns to the new availability and value structure
        /// </summary>
        internal override void UpgradeColumnInfo()
        {
            // A null strategy gets the amount default first, so the checks below can read
            // ReferenceMemento without a null strategy.
            if (ColumnReferenceStrategy == null)
            {
                ColumnReferenceStrategy = new AmountReferenceStrategy();
            }

			// A column whose name starts with the actual prefix, or whose type is already Actual,
			// becomes Actual with a budget-linked strategy. For example, an Amount-typed column
			// named with the actual prefix switches type. The return stops the Budget and Total
			// checks from running as well.
			if (Name.StartsWith(Properties.Resources.ActualColumnName, StringComparison.CurrentCulture)
				|| ColumnType == ColumnType.Actual)
            {
                // Columns that already use BudgetActualReferenceStrategy fall through unchanged,
                // which also makes a second call to this method harmless.
                if (!(ColumnReferenceStrategy is BudgetActualReferenceStrategy))
                {
                    ColumnType = ColumnType.Actual;
                    UpdateBudgetActualStrategy(ColumnType.Budget);
                    return;
                }
            }
            // Mirror of the Actual case: a matching name prefix or Budget type makes the column
            // Budget, with its memento mapped against Actual.
            if (Name.StartsWith(Properties.Resources.BudgetColumnName, StringComparison.CurrentCulture)
				|| ColumnType == ColumnType.Budget)
            {
                if (!(ColumnReferenceStrategy is BudgetActualReferenceStrategy))
                {
                    ColumnType = ColumnType.Budget;
                    UpdateBudgetActualStrategy(ColumnType.Actual);
                    return;
                }
            }
            // A Total column without a TotalReferenceStrategy gets one, with its existing memento
            // mapped as Amount references.
            if (ColumnType == ColumnType.Total && !(ColumnReferenceStrategy is TotalReferenceStrategy))
            {
                var totalReferenceStrategy = new TotalReferenceStrategy();
                if (ColumnReferenceStrategy.ReferenceMemento != null)
                    totalReferenceStrategy.UpdateReferenceMemento(ColumnReferenceStrategy.ReferenceMemento, ColumnType.Amount);
                ColumnReferenceStrategy = totalReferenceStrategy;
            }
        }

		#endregion
		#region UpgradeColumnOperands

		internal override void UpgradeColumnOperands(Column operandColumn)
        {
            if (operandColumn == null)
                return;

            // The operand is registered only when its name matches Operand1Name or Operand2Name,
            // ignoring case; other columns are skipped.
            if (String.Equals(operandColumn.Name, Operand1Name, StringComparison.CurrentCultureIgnoreCase)
                || String.Equals(operandColumn.Name, Operand2Name, StringComparison.CurrentCultureIgnoreCase))
            {
                ColumnReferenceStrategy.AddReferenceColumn(operandColumn, this);
            }
        }
        #endregion

        #endregion
    }
}
