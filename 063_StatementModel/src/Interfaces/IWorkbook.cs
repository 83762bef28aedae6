/*
 * Contract for the workbook that holds statement sheets. It exposes the active ISheet and the
 * StatementBook, and raises events when the selected sheet changes or the workbook is activated or
 * deactivated. It offers workbook-wide operations: adding, deleting and refreshing statements;
 * setting basis, date range, class filter and divide-by; saving; applying number formats and
 * stylesheets; updating headers and footers; and showing dialogs, messages and the busy indicator.
 */
using System;
using System.Collections.ObjectModel;
using Fsd.Common;
using Fsd.Common.QBAccess;
using StatementModel.Events;

namespace StatementModel.Interfaces {
	public interface IWorkbook {
		#region Events

		event EventHandler<SheetEventArgs> SelectedSheetChanged;
		event EventHandler WorkbookActivated;
		event EventHandler WorkbookDeactivated;
		#endregion

		#region Public Properties

		ISheet ActiveSheet { get; }
		string FullName { get; }
		int NumberOfIswSheets { get; }
		/// <summary>
		/// Each of the six Show... properties is a separate settable flag for one kind of message.
		/// </summary>
		bool ShowAccountMovedMessage { get; set; }
		bool ShowAccountChangedMessage { get; set; }
		bool ShowAccountDeletedMessage { get; set; }
		bool ShowIncompatibleAccounts { get; set; }
		bool ShowBasisChangedMessage { get; set; }
		bool ShowDifferentBasisUsedMessage { get; set; }
		StatementBook StatementBook { get; }
		bool UpdateUnderlines { get; set; }
		#endregion

		#region Methods

		void AddStatement(Statement statement, bool displayOnSheet);
		void ApplyNumberFormats(bool showDecimal, NegativeFormat negativeFormat, ZeroFormat zeroFormat);
		bool AreAccountsValidForRollup(AccountCollection accounts);
		void BringToFront();
		void DeleteStatement();

		#region Messages

		void DisplayAccountsDeletedMessage(string message);
		void DisplayAccountsMovedMessage(string message);
		#endregion

		void DisplayAccountList();

		#region Show/Hide Pane Method

		void DisplayActionPane(bool enabled);
		#endregion

		void DisplayOneTimeMessages(bool enabled);
		/// <summary>
		/// Both dialog methods return a bool reporting the outcome.
		/// </summary>
		bool DisplayNewStatementDialog();
		bool DisplayAddTemplateDialog(TemplateTypes templateTypes);
		void DisplayBusyIndicator(bool enabled);
		int GetSheetIndex(ISheet worksheet);
		void InsertFromXml(string xmlFilePath);
		void InsertFromQsm(string qsmFilePath);
		void RefreshQBData();
		void RepeatColumnHeader(bool enabled);
		void ResetStatement(Statement statement);
		void RollupSelectedRows();
		void Save();
		void SaveAs(string fileName);
		void SaveAsTemplate(string fileName, string templateName);
		void SaveCopyWithoutRestrictionAs(string fileName);
		void SetDivideBy(string divideBy);
		void SetStatementBasis(Basis basis);
		void SetStatementDateRange(DateRange dateRange);
		void SetStatementClassFilter(FilterNamesCollection classFilter);
		/// <summary>
		/// Takes and returns object, so any message value can be passed and one is handed back.
		/// </summary>
		object SetStatusMessage(object message);
		void SetUpdateAllStatements(bool enabled);
		void SetZeroBalanceRowVisibility(bool visible);
		void ShowInactiveAccounts(bool enabled);
		void UpdateAccountantInfo();

		#region Update Headers and Footers

		/// <summary>
		/// The combined header-and-footer update sits beside separate header-only and footer-only
		/// updates.
		/// </summary>
		void UpdateAllHeadersAndFooters();
		void UpdateAllHeaders();
		void UpdateAllFooters();
		#endregion

		void UpdatePreferences();
		void UpdateReportPreferences();
		void UpdateStatementNames();
		void Quit();
		Collection<string> GetNonIswSheetNames();
		void ApplyStylesheet(Stylesheet loadedSheet);
		bool InsertStyle(string styleName);
		void LoadStyle(Style style);
		Stylesheet GetCurrentStyles();
		#endregion
	}
}
