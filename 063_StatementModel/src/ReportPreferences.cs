/*
 * Holds a report's display options: column headers on each page, visible decimals, a divide-by
 * value, inactive accounts, zero-balance rows, and the formats for negative and zero amounts.
 * Values come from the parameterless defaults, from a copy of another instance, from explicit
 * arguments, or from UseGlobalPreferences. That last method reads each option from the stored
 * preferences under the version section. Text settings read that way are parsed into a number or
 * an enum value, and any that cannot be parsed falls back to the default the parameterless
 * constructor uses.
 */
using System;
using Fsd.Common;
using StatementModel.Properties;

namespace StatementModel
{
    public class ReportPreferences
    {
        private bool _columnHeaderOnEachPage;
        private bool _decimalsVisible;
        /// <summary>
        /// Stored as given: neither the constructors nor the setter reject zero or negative values.
        /// </summary>
        private int _divideBy;
        private bool _inactiveAccountsUsed;
        private NegativeFormat _negativePresentation;
        private bool _zeroBalanceRowsVisible;
        private ZeroFormat _zeroRepresentation;


        public bool ColumnHeaderOnEachPage
        {
            get { return _columnHeaderOnEachPage; }
            set { _columnHeaderOnEachPage = value; }
        }


        public bool DecimalsVisible
        {
            get { return _decimalsVisible; }
            set { _decimalsVisible = value; }
        }


        public int DivideBy
        {
            get { return _divideBy; }
            set { _divideBy = value; }
        }


		public bool InactiveAccountsUsed
        {
            get { return _inactiveAccountsUsed; }
            set { _inactiveAccountsUsed = value; }
        }


        public NegativeFormat NegativePresentation
        {
            get { return _negativePresentation; }
            set { _negativePresentation = value; }
        }


        public bool ZeroBalanceRowsVisible
        {
            get { return _zeroBalanceRowsVisible; }
            set { _zeroBalanceRowsVisible = value; }
        }


        public ZeroFormat ZeroRepresentation
        {
            get { return _zeroRepresentation; }
            set { _zeroRepresentation = value; }
        }


        public ReportPreferences()
        {
            // The chained assignment sets all three flags to false.
            _columnHeaderOnEachPage =
                _inactiveAccountsUsed = _zeroBalanceRowsVisible = false;
            _decimalsVisible = true;
            _divideBy = 1;
            _negativePresentation = NegativeFormat.ParenthesisAndBlack;
            _zeroRepresentation = ZeroFormat.AsIs_HideZeroRows;
        }

        
        /// <summary>
        /// Copies every field one by one; a null argument throws a NullReferenceException.
        /// </summary>
        public ReportPreferences(ReportPreferences preferences)
        {
            _columnHeaderOnEachPage = preferences._columnHeaderOnEachPage;
            _decimalsVisible = preferences._decimalsVisible;
            _divideBy = preferences._divideBy;
            _inactiveAccountsUsed = preferences._inactiveAccountsUsed;
            _negativePresentation = preferences._negativePresentation;
            _zeroBalanceRowsVisible = preferences._zeroBalanceRowsVisible;
            _zeroRepresentation = preferences._zeroRepresentation;
        }

        
        public ReportPreferences(bool columnHeaderOnEachPage, bool decimalsVisible, int divideBy,
            bool inactiveAccountsUsed, NegativeFormat negativePresentation, bool zeroBalanceRowsVisible,
            ZeroFormat zeroRepresentation)
        {
            _columnHeaderOnEachPage = columnHeaderOnEachPage;
            _decimalsVisible = decimalsVisible;
            _divideBy = divideBy;
            _inactiveAccountsUsed = inactiveAccountsUsed;
            _negativePresentation = negativePresentation;
            _zeroBalanceRowsVisible = zeroBalanceRowsVisible;
            _zeroRepresentation = zeroRepresentation;
        }

        
        /// <summary>
        /// Keys and defaults are copied from PreferenceInfo once, when the class is first used. The
        /// defaults are strings, handed to the readers alongside their keys.
        /// </summary>
        private static readonly string UIPrefsDisplayColumnHeaderKey =
            PreferenceInfo.UIPrefsDisplayColumnHeaderKey;

        private static readonly string UIPrefsDisplayColumnHeaderDefault =
            PreferenceInfo.UIPrefsDisplayColumnHeaderDefault;

        private static readonly string UIPrefsDisplayDecimalKey =
            PreferenceInfo.UIPrefsDisplayDecimalKey;

        private static readonly string UIPrefsDisplayDecimalDefault =
            PreferenceInfo.UIPrefsDisplayDecimalDefault;

        private static readonly string UIPrefsDivideByKey =
            PreferenceInfo.UIPrefsDivideByKey;

        private static readonly string UIPrefsDivideByDefault =
            PreferenceInfo.UIPrefsDivideByDefault;

        private static readonly string UIPrefsDisplayInactiveAccountsKey =
            PreferenceInfo.UIPrefsDisplayInactiveAccountsKey;

        private static readonly string UIPrefsDisplayInactiveAccountsDefault =
            PreferenceInfo.UIPrefsDisplayInactiveAccountsDefault;

        private static readonly string UIPrefsDisplayNegativeKey =
            PreferenceInfo.UIPrefsNegativeNumberKey;

        private static readonly string UIPrefsDisplayNegativeDefault =
            PreferenceInfo.UIPrefsNegativeNumberDefault;

        /// <summary>
        /// Two separate settings: the zero-values key drives whether zero-balance rows are shown,
        /// and the zeroes key holds the ZeroFormat name.
        /// </summary>
        private static readonly string UIPrefsDisplayZeroValuesKey =
            PreferenceInfo.UIPrefsDisplayZeroValueKey;

        private static readonly string UIPrefsDisplayZeroValuesDefault =
            PreferenceInfo.UIPrefsDisplayZeroValueDefault;

        private static readonly string UIPrefsDisplayZeroesKey =
            PreferenceInfo.UIPrefsDisplayZeroesKey;

        private static readonly string UIPrefsDisplayZeroesDefault =
            PreferenceInfo.UIPrefsDisplayZeroesDefault;

        
        /// <summary>
        /// Overwrites every field from the stored preferences. Each field is set on its own, so the
        /// order of the reads does not matter.
        /// </summary>
        public void UseGlobalPreferences()
        {
            _columnHeaderOnEachPage = Preferences.ReadBool(Preferences.VersionSection, UIPrefsDisplayColumnHeaderKey, UIPrefsDisplayColumnHeaderDefault);
            _decimalsVisible = Preferences.ReadBool(Preferences.VersionSection, UIPrefsDisplayDecimalKey, UIPrefsDisplayDecimalDefault);
            _inactiveAccountsUsed = Preferences.ReadBool(Preferences.VersionSection, UIPrefsDisplayInactiveAccountsKey,
                                                    UIPrefsDisplayInactiveAccountsDefault);
            _zeroBalanceRowsVisible = Preferences.ReadBool(Preferences.VersionSection, UIPrefsDisplayZeroValuesKey,
                                                    UIPrefsDisplayZeroValuesDefault);

            string zeroPresentation = Preferences.ReadString(Preferences.VersionSection, UIPrefsDisplayZeroesKey,
                                                    UIPrefsDisplayZeroesDefault);

            // Enum.Parse is case-sensitive here and also accepts a numeric string, even one
            // matching no member. Any exception, such as for null, empty or unknown text, falls
            // back to AsIs_HideZeroRows.
            try
            {
                _zeroRepresentation = (ZeroFormat)Enum.Parse(typeof(ZeroFormat), zeroPresentation);
            }
            catch
            {
                _zeroRepresentation = ZeroFormat.AsIs_HideZeroRows;
            }

            string divideBy = Preferences.ReadString(Preferences.VersionSection, UIPrefsDivideByKey,
                                                    UIPrefsDivideByDefault);
            // On failure TryParse writes 0 into _divideBy, so the fallback is needed to restore 1.
            // For example "abc" ends as 1, while "0" parses and stays 0.
            if (!Int32.TryParse(divideBy, out _divideBy))
            {
                _divideBy = 1;
            }

            string negFormat = Preferences.ReadString(Preferences.VersionSection, UIPrefsDisplayNegativeKey,
                                                    UIPrefsDisplayNegativeDefault);
            // Same pattern as the zero format: text that cannot be parsed gives
            // ParenthesisAndBlack.
            try
            {
                _negativePresentation = (NegativeFormat)Enum.Parse(typeof(NegativeFormat), negFormat);
            }
            catch
            {
                _negativePresentation = NegativeFormat.ParenthesisAndBlack;
            }
		   
		}
    }
}
