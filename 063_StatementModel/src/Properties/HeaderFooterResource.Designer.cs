namespace StatementModel.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class HeaderFooterResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal HeaderFooterResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("StatementModel.Properties.HeaderFooterResource", typeof(HeaderFooterResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string BalanceSheetTitle1 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle1", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle10 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle10", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle11 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle11", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle12 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle12", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle13 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle13", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle14 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle14", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle2 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle2", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle3 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle3", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle4 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle4", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle5 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle5", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle6 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle6", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle7 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle7", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle8 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle8", resourceCulture);
            }
        }
        
        public static string BalanceSheetTitle9 {
            get {
                return ResourceManager.GetString("BalanceSheetTitle9", resourceCulture);
            }
        }
        
        public static string BasisPlaceholder {
            get {
                return ResourceManager.GetString("BasisPlaceholder", resourceCulture);
            }
        }
        
        public static string BudgetToActualTitle1 {
            get {
                return ResourceManager.GetString("BudgetToActualTitle1", resourceCulture);
            }
        }
        
        public static string BudgetToActualTitle2 {
            get {
                return ResourceManager.GetString("BudgetToActualTitle2", resourceCulture);
            }
        }
        
        public static string BudgetToActualTitle3 {
            get {
                return ResourceManager.GetString("BudgetToActualTitle3", resourceCulture);
            }
        }
        
        public static string BudgetToActualTitle4 {
            get {
                return ResourceManager.GetString("BudgetToActualTitle4", resourceCulture);
            }
        }
        
        public static string BudgetToActualTitle5 {
            get {
                return ResourceManager.GetString("BudgetToActualTitle5", resourceCulture);
            }
        }
        
        public static string BudgetToActualTitle6 {
            get {
                return ResourceManager.GetString("BudgetToActualTitle6", resourceCulture);
            }
        }
        
        public static string CashFlowTitle1 {
            get {
                return ResourceManager.GetString("CashFlowTitle1", resourceCulture);
            }
        }
        
        public static string CashFlowTitle2 {
            get {
                return ResourceManager.GetString("CashFlowTitle2", resourceCulture);
            }
        }
        
        public static string CashFlowTitle3 {
            get {
                return ResourceManager.GetString("CashFlowTitle3", resourceCulture);
            }
        }
        
        public static string CashFlowTitle4 {
            get {
                return ResourceManager.GetString("CashFlowTitle4", resourceCulture);
            }
        }
        
        public static string CompanyNamePlaceholder {
            get {
                return ResourceManager.GetString("CompanyNamePlaceholder", resourceCulture);
            }
        }
        
        public static string DatePreparedPlaceholder {
            get {
                return ResourceManager.GetString("DatePreparedPlaceholder", resourceCulture);
            }
        }
        
        public static string DefaultFooterExtraLine {
            get {
                return ResourceManager.GetString("DefaultFooterExtraLine", resourceCulture);
            }
        }
        
        public static string DefaultFooterPageNumberFormat {
            get {
                return ResourceManager.GetString("DefaultFooterPageNumberFormat", resourceCulture);
            }
        }
        
        public static string DefaultPreparationDateFormat {
            get {
                return ResourceManager.GetString("DefaultPreparationDateFormat", resourceCulture);
            }
        }
        
        public static string FormatCodeDelimiter {
            get {
                return ResourceManager.GetString("FormatCodeDelimiter", resourceCulture);
            }
        }
        
        public static string FormatCodeFooterLeft {
            get {
                return ResourceManager.GetString("FormatCodeFooterLeft", resourceCulture);
            }
        }
        
        public static string FormatCodeFooterLine1 {
            get {
                return ResourceManager.GetString("FormatCodeFooterLine1", resourceCulture);
            }
        }
        
        public static string FormatCodeFooterLine2 {
            get {
                return ResourceManager.GetString("FormatCodeFooterLine2", resourceCulture);
            }
        }
        
        public static string FormatCodeFooterLine3 {
            get {
                return ResourceManager.GetString("FormatCodeFooterLine3", resourceCulture);
            }
        }
        
        public static string FormatCodeFooterRight {
            get {
                return ResourceManager.GetString("FormatCodeFooterRight", resourceCulture);
            }
        }
        
        public static string FormatCodeHeaderLeft {
            get {
                return ResourceManager.GetString("FormatCodeHeaderLeft", resourceCulture);
            }
        }
        
        public static string FormatCodeHeaderLine1 {
            get {
                return ResourceManager.GetString("FormatCodeHeaderLine1", resourceCulture);
            }
        }
        
        public static string FormatCodeHeaderLine2 {
            get {
                return ResourceManager.GetString("FormatCodeHeaderLine2", resourceCulture);
            }
        }
        
        public static string FormatCodeHeaderLine3 {
            get {
                return ResourceManager.GetString("FormatCodeHeaderLine3", resourceCulture);
            }
        }
        
        public static string FormatCodeHeaderLine4 {
            get {
                return ResourceManager.GetString("FormatCodeHeaderLine4", resourceCulture);
            }
        }
        
        public static string FormatCodeHeaderRight {
            get {
                return ResourceManager.GetString("FormatCodeHeaderRight", resourceCulture);
            }
        }
        
        public static string IncomeTitle1 {
            get {
                return ResourceManager.GetString("IncomeTitle1", resourceCulture);
            }
        }
        
        public static string IncomeTitle10 {
            get {
                return ResourceManager.GetString("IncomeTitle10", resourceCulture);
            }
        }
        
        public static string IncomeTitle11 {
            get {
                return ResourceManager.GetString("IncomeTitle11", resourceCulture);
            }
        }
        
        public static string IncomeTitle12 {
            get {
                return ResourceManager.GetString("IncomeTitle12", resourceCulture);
            }
        }
        
        public static string IncomeTitle13 {
            get {
                return ResourceManager.GetString("IncomeTitle13", resourceCulture);
            }
        }
        
        public static string IncomeTitle14 {
            get {
                return ResourceManager.GetString("IncomeTitle14", resourceCulture);
            }
        }
        
        public static string IncomeTitle15 {
            get {
                return ResourceManager.GetString("IncomeTitle15", resourceCulture);
            }
        }
        
        public static string IncomeTitle16 {
            get {
                return ResourceManager.GetString("IncomeTitle16", resourceCulture);
            }
        }
        
        public static string IncomeTitle2 {
            get {
                return ResourceManager.GetString("IncomeTitle2", resourceCulture);
            }
        }
        
        public static string IncomeTitle3 {
            get {
                return ResourceManager.GetString("IncomeTitle3", resourceCulture);
            }
        }
        
        public static string IncomeTitle4 {
            get {
                return ResourceManager.GetString("IncomeTitle4", resourceCulture);
            }
        }
        
        public static string IncomeTitle5 {
            get {
                return ResourceManager.GetString("IncomeTitle5", resourceCulture);
            }
        }
        
        public static string IncomeTitle6 {
            get {
                return ResourceManager.GetString("IncomeTitle6", resourceCulture);
            }
        }
        
        public static string IncomeTitle7 {
            get {
                return ResourceManager.GetString("IncomeTitle7", resourceCulture);
            }
        }
        
        public static string IncomeTitle8 {
            get {
                return ResourceManager.GetString("IncomeTitle8", resourceCulture);
            }
        }
        
        public static string IncomeTitle9 {
            get {
                return ResourceManager.GetString("IncomeTitle9", resourceCulture);
            }
        }
        
        public static string PageNumberPlaceholder {
            get {
                return ResourceManager.GetString("PageNumberPlaceholder", resourceCulture);
            }
        }
        
        public static string RetainedEarningsTitle1 {
            get {
                return ResourceManager.GetString("RetainedEarningsTitle1", resourceCulture);
            }
        }
        
        public static string RetainedEarningsTitle10 {
            get {
                return ResourceManager.GetString("RetainedEarningsTitle10", resourceCulture);
            }
        }
        
        public static string RetainedEarningsTitle2 {
            get {
                return ResourceManager.GetString("RetainedEarningsTitle2", resourceCulture);
            }
        }
        
        public static string RetainedEarningsTitle3 {
            get {
                return ResourceManager.GetString("RetainedEarningsTitle3", resourceCulture);
            }
        }
        
        public static string RetainedEarningsTitle4 {
            get {
                return ResourceManager.GetString("RetainedEarningsTitle4", resourceCulture);
            }
        }
        
        public static string RetainedEarningsTitle5 {
            get {
                return ResourceManager.GetString("RetainedEarningsTitle5", resourceCulture);
            }
        }
        
        public static string RetainedEarningsTitle6 {
            get {
                return ResourceManager.GetString("RetainedEarningsTitle6", resourceCulture);
            }
        }
        
        public static string RetainedEarningsTitle7 {
            get {
                return ResourceManager.GetString("RetainedEarningsTitle7", resourceCulture);
            }
        }
        
        public static string RetainedEarningsTitle8 {
            get {
                return ResourceManager.GetString("RetainedEarningsTitle8", resourceCulture);
            }
        }
        
        public static string RetainedEarningsTitle9 {
            get {
                return ResourceManager.GetString("RetainedEarningsTitle9", resourceCulture);
            }
        }
        
        public static string StatementEndingDatePlaceholder {
            get {
                return ResourceManager.GetString("StatementEndingDatePlaceholder", resourceCulture);
            }
        }
        
        public static string StatementStartingDatePlaceholder {
            get {
                return ResourceManager.GetString("StatementStartingDatePlaceholder", resourceCulture);
            }
        }
        
        public static string StatementTitlePresetDoesNotExist {
            get {
                return ResourceManager.GetString("StatementTitlePresetDoesNotExist", resourceCulture);
            }
        }
        
        public static string StatementTypePlaceholder {
            get {
                return ResourceManager.GetString("StatementTypePlaceholder", resourceCulture);
            }
        }
        
        public static string TotalPagesPlaceholder {
            get {
                return ResourceManager.GetString("TotalPagesPlaceholder", resourceCulture);
            }
        }
    }
}
