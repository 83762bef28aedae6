/*
 * Kinds of statement column; budget-percentage columns reference only Actual and Budget.
 */
namespace StatementModel {
	public enum ColumnType {
		None,
		Blank,
		Description,
		Amount,
		Variance,
		Percentage,
		VariancePercentage,
		BudgetPercentage,
		Total,
		RowTotal,
		Actual,
		Budget,
		AccountNumber
	}
}
