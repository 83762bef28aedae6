namespace StatementModel.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PreferenceInfo {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PreferenceInfo() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("StatementModel.Properties.PreferenceInfo", typeof(PreferenceInfo).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to left.
        /// </summary>
        internal static string FooterAlignmentDefault {
            get {
                return ResourceManager.GetString("FooterAlignmentDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingFooterAlignment.
        /// </summary>
        internal static string FooterAlignmentKey {
            get {
                return ResourceManager.GetString("FooterAlignmentKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to true.
        /// </summary>
        internal static string FooterExtraLineEnabledDefault {
            get {
                return ResourceManager.GetString("FooterExtraLineEnabledDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingFooterExtraLineEnabled.
        /// </summary>
        internal static string FooterExtraLineEnabledKey {
            get {
                return ResourceManager.GetString("FooterExtraLineEnabledKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingFooterExtraLineText.
        /// </summary>
        internal static string FooterExtraLineTextKey {
            get {
                return ResourceManager.GetString("FooterExtraLineTextKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to true.
        /// </summary>
        internal static string FooterPageNumberEnabledDefault {
            get {
                return ResourceManager.GetString("FooterPageNumberEnabledDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingFooterPageNumberEnabled.
        /// </summary>
        internal static string FooterPageNumberEnabledKey {
            get {
                return ResourceManager.GetString("FooterPageNumberEnabledKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingFooterPageNumberFormat.
        /// </summary>
        internal static string FooterPageNumberFormatKey {
            get {
                return ResourceManager.GetString("FooterPageNumberFormatKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to center.
        /// </summary>
        internal static string HeaderAlignmentDefault {
            get {
                return ResourceManager.GetString("HeaderAlignmentDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingHeaderAlignment.
        /// </summary>
        internal static string HeaderAlignmentKey {
            get {
                return ResourceManager.GetString("HeaderAlignmentKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to true.
        /// </summary>
        internal static string HeaderBasisEnabledDefault {
            get {
                return ResourceManager.GetString("HeaderBasisEnabledDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingHeaderBasisEnabled.
        /// </summary>
        internal static string HeaderBasisEnabledKey {
            get {
                return ResourceManager.GetString("HeaderBasisEnabledKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to true.
        /// </summary>
        internal static string HeaderCompanyNameEnabledDefault {
            get {
                return ResourceManager.GetString("HeaderCompanyNameEnabledDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingHeaderCompanyNameEnabled.
        /// </summary>
        internal static string HeaderCompanyNameEnabledKey {
            get {
                return ResourceManager.GetString("HeaderCompanyNameEnabledKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .
        /// </summary>
        internal static string HeaderCompanyNameOverrideDefault {
            get {
                return ResourceManager.GetString("HeaderCompanyNameOverrideDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingHeaderCompanyNameOverride.
        /// </summary>
        internal static string HeaderCompanyNameOverrideKey {
            get {
                return ResourceManager.GetString("HeaderCompanyNameOverrideKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to true.
        /// </summary>
        internal static string HeaderPreparationDateEnabledDefault {
            get {
                return ResourceManager.GetString("HeaderPreparationDateEnabledDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingHeaderPreparationDateEnabled.
        /// </summary>
        internal static string HeaderPreparationDateEnabledKey {
            get {
                return ResourceManager.GetString("HeaderPreparationDateEnabledKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to d.
        /// </summary>
        internal static string HeaderPreparationDateFormatKey {
            get {
                return ResourceManager.GetString("HeaderPreparationDateFormatKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to true.
        /// </summary>
        internal static string HeaderReportTitleEnabledDefault {
            get {
                return ResourceManager.GetString("HeaderReportTitleEnabledDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingHeaderReportTitleEnabled.
        /// </summary>
        internal static string HeaderReportTitleEnabledKey {
            get {
                return ResourceManager.GetString("HeaderReportTitleEnabledKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to true.
        /// </summary>
        internal static string HeaderStatementDateEnabledDefault {
            get {
                return ResourceManager.GetString("HeaderStatementDateEnabledDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingHeaderStatementDateEnabled.
        /// </summary>
        internal static string HeaderStatementDateEnabledKey {
            get {
                return ResourceManager.GetString("HeaderStatementDateEnabledKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to true.
        /// </summary>
        internal static string HeaderSubtitleEnabledDefault {
            get {
                return ResourceManager.GetString("HeaderSubtitleEnabledDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingHeaderSubtitleEnabled.
        /// </summary>
        internal static string HeaderSubtitleEnabledKey {
            get {
                return ResourceManager.GetString("HeaderSubtitleEnabledKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .
        /// </summary>
        internal static string HeaderSubtitleTextDefault {
            get {
                return ResourceManager.GetString("HeaderSubtitleTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingHeaderSubtitleText.
        /// </summary>
        internal static string HeaderSubtitleTextKey {
            get {
                return ResourceManager.GetString("HeaderSubtitleTextKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to false.
        /// </summary>
        internal static string UIPrefsDisplayColumnHeaderDefault {
            get {
                return ResourceManager.GetString("UIPrefsDisplayColumnHeaderDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingDisplayColumnHeader.
        /// </summary>
        internal static string UIPrefsDisplayColumnHeaderKey {
            get {
                return ResourceManager.GetString("UIPrefsDisplayColumnHeaderKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2.
        /// </summary>
        internal static string UIPrefsDisplayDecimalDefault {
            get {
                return ResourceManager.GetString("UIPrefsDisplayDecimalDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingDisplayDecimal.
        /// </summary>
        internal static string UIPrefsDisplayDecimalKey {
            get {
                return ResourceManager.GetString("UIPrefsDisplayDecimalKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to false.
        /// </summary>
        internal static string UIPrefsDisplayInactiveAccountsDefault {
            get {
                return ResourceManager.GetString("UIPrefsDisplayInactiveAccountsDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingDisplayInactiveAccounts.
        /// </summary>
        internal static string UIPrefsDisplayInactiveAccountsKey {
            get {
                return ResourceManager.GetString("UIPrefsDisplayInactiveAccountsKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to allzeroes.
        /// </summary>
        internal static string UIPrefsDisplayZeroesDefault {
            get {
                return ResourceManager.GetString("UIPrefsDisplayZeroesDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingDisplayZeroes.
        /// </summary>
        internal static string UIPrefsDisplayZeroesKey {
            get {
                return ResourceManager.GetString("UIPrefsDisplayZeroesKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dash.
        /// </summary>
        internal static string UIPrefsDisplayZeroValueDefault {
            get {
                return ResourceManager.GetString("UIPrefsDisplayZeroValueDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingDisplayZeroValue.
        /// </summary>
        internal static string UIPrefsDisplayZeroValueKey {
            get {
                return ResourceManager.GetString("UIPrefsDisplayZeroValueKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ThousandsUnit.
        /// </summary>
        internal static string UIPrefsDivideByDefault {
            get {
                return ResourceManager.GetString("UIPrefsDivideByDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingDivideBy.
        /// </summary>
        internal static string UIPrefsDivideByKey {
            get {
                return ResourceManager.GetString("UIPrefsDivideByKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to leftMinus.
        /// </summary>
        internal static string UIPrefsNegativeNumberDefault {
            get {
                return ResourceManager.GetString("UIPrefsNegativeNumberDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LastPrintingNegativeNumber.
        /// </summary>
        internal static string UIPrefsNegativeNumberKey {
            get {
                return ResourceManager.GetString("UIPrefsNegativeNumberKey", resourceCulture);
            }
        }
    }
}
