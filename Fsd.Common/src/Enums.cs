// Enumerations of the common library, with the members its callers name.
namespace Fsd.Common
{
    public enum Basis { None, Accrual, Cash }

    public enum Month { January = 1, February, March, April, May, June, July, August, September, October, November, December }

    public enum PeriodType { Today, Daily, Weekly, SemiMonthly, Month, BeginningOfPeriod, EndOfPeriod, BeginningBalance, SinceInception }

    public enum StatementTypes
    {
        // CashFlowAnalysis and RetainedEarningsSchedule (StatementTypeHelper's names) are CashFlow and RetainedEarnings (the
        // templates'); laid out so that XmlSerializer and Mono's ToString give the templates' names (the resource keys)
        None, BalanceSheet, IncomeStatement, CashFlow, CashFlowStmt, RetainedEarnings, RetainedEarningsSchedule = RetainedEarnings, ProfitAndLossActualVsBudget,
        Budget, Balance, ClassSummary, FinancialRatios, CoverPage, Report, Regular, OutOfBalanceRows, DocumentTemplates,
        WorksheetTemplates, OtherDocument, CashFlowAnalysis = CashFlow
    }

    public enum TemplateTypes { DocumentTemplates, WorksheetTemplates }

    public enum NegativeFormat { MinusSignAndCurrency, MinusSignAndCurrencyRed, Parentheses, ParenthesisAndBlack, ParenthesesAndCurrencyRed, CurrencyRed }

    public enum ZeroFormat { ZeroDecimal, Dash, Blank, AsIs_HideZeroRows }

    public enum FormulaType { Unknown, ColumnToColumn, ColumnToRow }

    public enum GeneralDetailReportType { GeneralJournal, GeneralLedger }

    public enum BudgetSummaryReportType { ProfitAndLossVsBudget }

    /// <summary>How a budget is broken down: by account only, or by account and class.</summary>
    public enum BudgetCriterion { AccountsOnly, DisplayByClass }

    public enum SummarizeBudgetRowsBy { TotalOnly }

    public enum SummarizeBudgetColumnsBy { Total }
}

namespace Fsd.Common.QBAccess
{
    // The host's account types (qbXML AccountType) followed by the groups the statements use.
    public enum AccountType
    {
        None, Undefined, Unspecified, UnknownAccount, Bank, AccountsReceivable, OtherCurrentAsset, FixedAsset, OtherAsset, OtherNonCurrentAsset,
        Asset, AccountsPayable, CreditCard, OtherCurrentLiability, OtherCurrentLongTermLiability, LongTermLiability, OtherLiability, Liability,
        Equity, RetainedEarnings, Income, CostOfGoodsSold, Cost, Expense, OverheadExpense, OtherIncome, OtherExpense, Other, NonPosting,
        NonPostingOtherAsset, NonPostingOtherCurrentAsset
    }

    public enum CashClassification { None, Operating, Investing, Financing, BeginningOfPeriod }
}

namespace Fsd.Common.QBAccess.Types
{
    public enum SpecialAccountTypes { RetainedEarnings }
}
