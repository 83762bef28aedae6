using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel.Extensions;

using Fsd.Common;
using Fsd.Common.QBAccess;
using EvvoNex;
using EvvoNex.Office2003;
using EvvoNex.Properties;
using Fsd.UI;
using StatementModel;
using StatementModel.Events;
using StatementModel.Interfaces;

namespace EvvoNex.ExcelUI
{
   using Statement = StatementModel.Statement;
   using Style = Microsoft.Office.Interop.Excel.Style;
   using FsdDataSheetHelper = EvvoNex.ExcelUI.QuatalorDataSheetHelper;

   /// <summary>
   /// This is the implementation of the interface defined for interaction
   /// with an Excel instance.
   /// </summary>
   public partial class FsdWorkbook : IDisposable, IWorkbook
   {
      #region Event declarations

      /// <summary>
      ///  Occurs when the selected sheet changes.
      /// </summary>
      public event EventHandler<SheetEventArgs> SelectedSheetChanged;

      /// <summary>
      /// Occurs when the workbook is activated.
      /// </summary>
      public event EventHandler WorkbookActivated;

      /// <summary>
      /// Occurs when the workbook is deactivated.
      /// </summary>
      public event EventHandler WorkbookDeactivated;

      #endregion

      #region Private constants

      /// <summary>
      /// These are format templates, and {0} takes one of the digit patterns below. '_(' and '_)'
      /// pad by the width of a parenthesis so values align with bracketed negatives, and '* ' fills
      /// the remaining cell width with spaces. The '$' forms are used for currency styles.
      /// </summary>
      private const string _numberFormat = "_(* {0}_)";
      private const string _dollarFormat = "_($* {0}_)";
      /// <summary>
      /// There is no trailing '_)' here because the section's closing parenthesis takes that place.
      /// </summary>
      private const string _numberParensFormat = "_(* {0}";
      private const string _dollarParensFormat = "_($* {0}";
      private const string _hideDecimalFormat = "#,##0";
      private const string _showDecimalFormat = "#,##0.00";

      /// <summary>
      /// These are zero-section bodies: the empty literal shows nothing and the dash literal shows
      /// '-'.
      /// </summary>
      private const string _zeroAsBlank = "\"\"";
      private const string _zeroAsDash = "\"-\"";

      /// <summary>
      /// These wrap the negative section, in the order applied by SetStyleNumberFormat.
      /// </summary>
      private const string _negativeMinus = "-{0}";
      private const string _negativeParens = "({0})";
      private const string _negativeRed = "[Red]{0}";

      /// <summary>
      /// These are name tests for the '$' forms: a style name containing the first, or equal to the
      /// second.
      /// </summary>
      private const string _currencyStyle = "AmountsC";
      private const string _currencyTotalStyle = "ISW.Total Amounts";

      /// <summary>
      /// These are indexes into the ';'-separated sections of an Excel number format.
      /// </summary>
      private const int _positiveFormatSection = 0;
      private const int _negativeFormatSection = 1;
      private const int _zeroFormatSection = 2;
      private const char _numberFormatSeparator = ';';

      private const string _statementLookupPrefix = "StatementType";

      /// <summary>
      /// This is the infix for moving a clashing converted file aside, e.g. 'Report.xml' becomes
      /// 'Report_backup1.xml'.
      /// </summary>
      private const string _backupBaseName = "_backup";

      private const string NewLine = "\r\n";

      // The names for the subtotal amount named styles.
      private const string _subtotalAmountReference = "ISW.Subtotal Amounts";
      /// <summary>
      /// Variant names are the reference name plus a suffix. InsertStyle picks the family by
      /// prefix, and the Create methods then match the full name ignoring case.
      /// </summary>
      private const string _subtotalAmountsP = "ISW.Subtotal AmountsP";
      private const string _subtotalAmountsC = "ISW.Subtotal AmountsC";
      private const string _subtotalAmountsCDU = "ISW.Subtotal AmountsCDU";
      private const string _subtotalAmountsCU = "ISW.Subtotal AmountsCU";
      private const string _subtotalAmountsDU = "ISW.Subtotal AmountsDU";

      // The names for the subtotal percent named styles.
      private const string _subtotalPercentReference = "ISW.Subtotal Percent";
      private const string _subtotalPercentP = "ISW.Subtotal PercentP";
      private const string _subtotalPercentDU = "ISW.Subtotal PercentDU";

      // The names for the total amount styles; note the currency total is also used for a few other styles.
      private const string _totalAmountsReference = "ISW.Total Amounts"; // Reference style only used to find other totals
      private const string _totalAmountsC = "ISW.Total AmountsC";
      private const string _totalAmountsCU = "ISW.Total AmountsCU";
      private const string _totalAmountsDU = "ISW.Total AmountsDU";
      private const string _totalAmountsP = "ISW.Total AmountsP";
      private const string _totalAmountsU = "ISW.Total AmountsU";

      // The names for the total percent styles.
      private const string _totalPercentReference = "ISW.Total Percent"; // Reference style only used to find other totals
      private const string _totalPercentP = "ISW.Total PercentP";
      private const string _totalPercentU = "ISW.Total PercentU";

      #endregion

      #region Preference keys and defaults

      /// <summary>
      /// These are read once when the type loads.
      /// </summary>
      private static readonly string DefaultStylesheetFileNameKey = PreferenceInfo.DefaultStylesheetFileNameKey;
      private static readonly string DefaultStylesheetFileName = Path.Combine(FilePath.DefaultStyleSheetFolder, PreferenceInfo.DefaultStylesheetFileName);
      private static readonly string ShowAccountsMovedDefault = PreferenceInfo.ShowAccountsMovedDefault;
      private static readonly string ShowAccountsChangedDefault = PreferenceInfo.ShowAccountsChangedDefault;
      private static readonly string ShowAccountsDeletedDefault = PreferenceInfo.ShowAccountsDeletedDefault;
      private static readonly string ShowIncompatibleAccountsDefault = PreferenceInfo.ShowIncompatibleAccountsDefault;
      private static readonly string ShowBasisChangedDefault = PreferenceInfo.ShowBasisChangedMessageDefault;
      private static readonly string ShowDifferentBasisUsedDefault = PreferenceInfo.ShowDifferentBasisUsedMessageDefault;
      private static readonly string UIPrefsDisplayColumnHeaderKey = PreferenceInfo.UIPrefsDisplayColumnHeaderKey;
      private static readonly string UIPrefsDisplayColumnHeaderDefault = PreferenceInfo.UIPrefsDisplayColumnHeaderDefault;
      private static readonly string UIPrefsDisplayInactiveAccountsKey = PreferenceInfo.UIPrefsDisplayInactiveAccountsKey;
      private static readonly string UIPrefsDisplayInactiveAccountsDefault = PreferenceInfo.UIPrefsDisplayInactiveAccountsDefault;
      private static readonly string UIPrefsDivideByKey = PreferenceInfo.UIPrefsDivideByKey;
      private static readonly string UIPrefsDivideByDefault = PreferenceInfo.UIPrefsDivideByDefault;
      private static readonly string UIPrefsDisplayDecimalKey = PreferenceInfo.UIPrefsDisplayDecimalKey;
      private static readonly string UIPrefsDisplayDecimalDefault = PreferenceInfo.UIPrefsDisplayDecimalDefault;
      private static readonly string UIPrefsDisplayNegativeKey = PreferenceInfo.UIPrefsNegativeNumberKey;
      private static readonly string UIPrefsDisplayNegativeDefault = PreferenceInfo.UIPrefsNegativeNumberDefault;
      private static readonly string UIPrefsDisplayZeroesKey = PreferenceInfo.UIPrefsDisplayZeroesKey;
      private static readonly string UIPrefsDisplayZeroesDefault = PreferenceInfo.UIPrefsDisplayZeroesDefault;
      private static readonly string UIPrefsDisplayZeroValuesKey = PreferenceInfo.UIPrefsDisplayZeroValueKey;
      private static readonly string UIPrefsDisplayZeroValuesDefault = PreferenceInfo.UIPrefsDisplayZeroValueDefault;
      private static readonly string UIPrefsUseSmartUnderlinesKey = PreferenceInfo.UIPrefsUseSmartUnderlinesKey;
      private static readonly string UIPrefsUseSmartUnderlinesDefault = PreferenceInfo.UIPrefsUseSmartUnderlinesDefault;

      #endregion

      #region Private properties

      #region Excel Workbook

      /// <summary>
      /// This is a reference to the actual Excel workbook. It is only
      /// populated when and EvvoNex is running within Excel.
      /// </summary>
      private ThisWorkbook _workbook;

      // This is the collection of FsdSheets the user has added
      private List<FsdSheet> _sheets;

      /// <summary>
      /// Null when the Excel sheet in front holds no statement.
      /// </summary>
      private ISheet _activeSheet;   // Current displayed sheet

      /// <summary>
      /// Captured in SheetDeactivate so the next SheetActivate can tell whether the sheet just left
      /// was deleted.
      /// </summary>
      private FsdSheet _previousSheet;              // This is a reference to the previous sheet shown
      private Microsoft.Office.Tools.Excel.Worksheet _previousVstoSheet;      // This is a reference to the previous sheet (VSTO version)

      private Stack<Microsoft.Office.Tools.Excel.Worksheet> _availableSheets;   // A stack of available sheets - those at the end of the
                                                                                // workbook used to implement the underlying statement views
      private List<Microsoft.Office.Tools.Excel.Worksheet> _usedSheets;   // A list of sheets that are being used by FSD statements.

      #endregion Excel Workbook

      #region ExcelUI

      /// <summary>
      /// This is a reference to the actions pane control.
      /// </summary>
      private ActionsPaneControl _actionPane;

      /// <summary>
      /// This is a reference to Account List Window.
      /// </summary>
      private AccountListWindow _accountListDialog;

      /// <summary>
      /// Whether we should display the message box that tells the user that some accounts moved.
      /// </summary>
      private bool _showAccountMovedMessage;

      /// <summary>
      /// Whether we should display the message box that tells the user that some accounts changed.
      /// </summary>
      private bool _showAccountChangedMessage;

      /// <summary>
      /// Whether we should display the message box that tells the user that some accounts were deleted.
      /// </summary>
      private bool _showAccountDeletedMessage;

      /// <summary>
      /// Whether we should display the message box that lists all incompatible accounts.
      /// </summary>
      private bool _showIncompatibleAccounts;

      /// <summary>
      /// Whether we should display the message box that indicates the statement has switched basis.
      /// </summary>
      private bool _showBasisChangedMessage;

      /// <summary>
      /// Whether we should display the message box that indicates an account used a different basis.
      /// </summary>
      private bool _showDifferentBasisUsedMessage;

      /// <summary>
      /// Whether the object has been disposed.
      /// </summary>
      private bool _isDisposed;

      #endregion ExcelUI

      #region Workbook Settings

      /// <summary>
      /// Whether we should repeat the column header.
      /// </summary>
      private bool _repeatColumnHeader;

      /// <summary>
      /// Number to divide values by; 1 = actual, 1000 = thousands, etc.
      /// </summary>
      private int _divideBy;

      /// <summary>
      /// Cached report-specific preference
      /// </summary>
      private ReportPreferences _reportSpecificPreferences;

      #endregion

      #region Storage for current master preference settings

      /// <summary>
      /// Whether we should show the decimal portion (i.e. cents) of the amounts.
      /// </summary>
      private bool _showDecimal;

      /// <summary>
      /// Whether we should use smart underlines.
      /// </summary>
      private bool _updateUnderlines;

      /// <summary>
      /// Whether we should show inactive accounts.
      /// </summary>
      private bool _showInactiveAccounts;

      /// <summary>
      /// Whether we should show zero balances.
      /// </summary>
      private bool _showZeroBalances;

      /// <summary>
      /// How should we display zero amounts.
      /// </summary>
      private ZeroFormat _zeroFormat;

      /// <summary>
      /// How should we display negative values.
      /// </summary>
      private NegativeFormat _negativeFormat;

      /// <summary>
      /// This is a snapshot of the workbook's styles, rebuilt by CacheCurrentStyles and built
      /// lazily by GetCurrentStyles. Header and footer updates read this snapshot, not the live
      /// styles.
      /// </summary>
      private Stylesheet _cachedStylesheet;

      /// <summary>
      /// The progress bar used to show something is happening during the create or open process.
      /// </summary>
      private static LoadingForm _openCreateProgressBarForm;

      #endregion

      #endregion Private properties

      #region Event handlers

      /// <summary>
      /// Handler for the main Excel window being activated.
      /// </summary>
      /// <param name="Wn">The Excel Window object.</param>
      private void WorkbookWindowActivate(Window Wn)
      {
         //Make the action pane visible
         if (!_workbook.ActionsPane.Visible)
         {
            // Restores the pane every time the window is activated, even if the user closed it.
            _workbook.ActionsPane.Visible = true;
         }

         //Make the quick access Analysis Statements group visible
         if (_workbook.Application.DisplayDocumentActionTaskPane == false)
         {
            _workbook.Application.DisplayDocumentActionTaskPane = true;
         }
      }

      #endregion Event handlers

      #region Destructor

      /// <summary>
      /// This is the finalizer; it simply calls the Dispose method.
      /// </summary>
      ~FsdWorkbook()
      {
         // On the finalizer path, only the connection is closed; forms are left alone because they
         // may already have been finalized.
         Dispose(false);
      }

      #endregion Destructor

      #region Private methods

      /// <summary>
      /// This method loads the previously configured statements, filters, etc.
      /// </summary>
      /// <returns><b>true</b> if the statement was loaded without error; otherwise <b>false</b>.</returns>
      private bool LoadCachedStatement()
      {
         bool success = false;
         Thread loadingThread = null;

         try
         {
            // there was data in the worksheet so load the cached statement information.
            // make the connection to fenrivex
            SetStatusMessage(StatusMsgResource.OpeningStatement);
            // The progress form runs its own modal loop on a separate thread, so it keeps painting
            // while this thread is blocked in Excel and FenriVex calls.
            loadingThread = new Thread(ShowOpenCreateProgressBarForm);
            loadingThread.Start(Resources.OpenReportProgressBarText);
            // Alerts stay off until the finally block turns them back on, on every path.
            _workbook.Application.DisplayAlerts = false;

            // Add event handlers after connecting but before loading, so that more informative info is provided
            _workbook.StatementBook.AccountMissing += StatementBookAccountStatusChanged;
            _workbook.StatementBook.AccountStatusChanged += StatementBookAccountStatusChanged;
            _workbook.StatementBook.DifferentBasisUsed += StatementBookDifferentBasisUsed;
            _workbook.StatementBook.ClientInfoChanged += StatementBookClientInfoChanged;

            // Have to load the statement book first to get client information.
            foreach (Statement stmt in _workbook.StatementBook.Statements)
            {
               // The back-reference is set first so the calls that follow have the owning book.
               stmt.StatementBook = _workbook.StatementBook;
               stmt.AdjustLoadedVersion();

               // Connect all internal events.
               stmt.ConnectInternalEvents();
               // Binds the statement to the existing sheet with the same name; nothing is redrawn
               // here.
               PopulateExistingWorksheet(stmt);
            }

            // Give visual feedback that we're reading the actual data now.
            _actionPane.DisplayOpeningRefreshMessage();
            // Pumps pending window messages so the refresh message is painted before the blocking
            // reload.
            System.Windows.Forms.Application.DoEvents();

            _workbook.Application.ScreenUpdating = false;

            // Update the settings from this workbook that aren't cached in the saved statement.
            SetStatementBookPreferences();

            // Update the statement with the latest FenriVex data.
            _workbook.StatementBook.UpdateAllStatements = true;
            // With UpdateAllStatements set and the report marked dirty before ReloadQBData(true),
            // every statement is included in this reload.
            _workbook.StatementBook.SetReportDirty();
            _workbook.StatementBook.ReloadQBData(true);

            _workbook.Application.ScreenUpdating = true;
            _actionPane.HideRefreshWarning();

            success = true;
            SetStatusMessage(StatusMsgResource.Ready);
         }
         catch (FsdSdkException ex)
         {
            // SDK failures are fatal: Excel is quit before the error is shown. An FsdException
            // also closes the FenriVex connection first. Any other exception is wrapped and
            // rethrown to the caller.
            success = false;
            _workbook.Application.Quit();
            OpsManager.FatalError(ex.Message);
         }
         catch (FsdException ex)
         {
            success = false;
            QBDataAccess.CloseConnection();
            _workbook.Application.Quit();
            OpsManager.FatalError(ex.Message);
         }
         catch (Exception ex)
         {
            success = false;
            throw new FsdException(ErrorMsgResource.StatementOpenFailed, ex);
         }
         finally
         {
            // Runs even after Quit, so alerts are restored and the progress thread is ended.
            _workbook.Application.DisplayAlerts = true;
            CloseProgressBarForm(loadingThread, _openCreateProgressBarForm);
         }

         return success;
      }

      /// <summary>
      /// This method creates a new statement.
      /// </summary>
      /// <param name="multiStatementData">An object that has all statement data.</param>
      private void CreateNewStatement(NewMultiStatementData multiStatementData)
      {
         CreateNewStatement(multiStatementData, false);
      }

      /// <summary>
      /// This method creates a new statement.
      /// </summary>
      /// <param name="multiStatementData">An object that has all statement data.</param>
      /// <param name="updateOutOfBalance">Whether the out-of-balance rows should be updated after this statement is created.</param>
      private void CreateNewStatement(NewMultiStatementData multiStatementData, bool updateOutOfBalance)
      {
         Thread loadingThread = null;

         try
         {
            FsdLogger.LogMessage("Creating the new statement ... ");
            FsdLogger.LogMessage(string.Format(CultureInfo.CurrentCulture, "StatementName : {0}", multiStatementData.StatementName));
            FsdLogger.LogMessage(string.Format(CultureInfo.CurrentCulture, "Basis: {0}", multiStatementData.StatementBasis.ToString()));
            if (multiStatementData.StatementDateRange != null)
            {
               FsdLogger.LogMessage(string.Format(CultureInfo.CurrentCulture, "DateRange: {0}, {1}", multiStatementData.StatementDateRange.FromDate, multiStatementData.StatementDateRange.ToDate));
            }

            // Give visual feedback that we're creating the report.
            SetStatusMessage(StatusMsgResource.CreatingStatement);

            // This is true only while the first statement of a brand-new book is pending. That
            // statement is drawn onto the sheet already active, and every later one takes a sheet
            // from the pool.
            bool firstStatement = false;

            // Show a progress bar while creating the report.
            loadingThread = new Thread(ShowOpenCreateProgressBarForm);
            loadingThread.Start(Resources.CreateReportProgressBarText);

            // Hide any alert messages while this might be calling the save-as dialog.
            _workbook.Application.DisplayAlerts = false;

            // Create the statement book if it doesn't exist already; there will only be
            // one statement book per workbook.
            if (_workbook.StatementBook == null)
            {
               // The statement book manages one or more statements.
               _workbook.StatementBook = new StatementBook();

               // This sets the continuous page numbering to be the same for all statements in the book.
               _workbook.StatementBook.ContinuousPageNumbering = true;

               // This sets the date range for the book overall; this will mean that it will not be
               // necessary to override this when adding new statements to the book.
               if (multiStatementData.StatementDateRange != null)
               {
                  // A null date range leaves the book's own range as it was.
                  _workbook.StatementBook.ReportDateRange = multiStatementData.StatementDateRange;
               }

               // This sets the basis for the book overall; this will mean that it will not be
               // necessary to override this when adding new statements to the book.
               _workbook.StatementBook.ReportBasis = multiStatementData.StatementBasis;

               // This sets the class filter for the book overall; this will mean that it will not be
               // necessary to override this when adding new statements to the book.
               _workbook.StatementBook.ClassFilter = (multiStatementData.StatementClassFilter != null) ? multiStatementData.StatementClassFilter : new FilterNamesCollection();

               // Add event handlers before FenriVex list them so that we add the informative messages.
               _workbook.StatementBook.AccountMissing += StatementBookAccountStatusChanged;
               _workbook.StatementBook.AccountStatusChanged += StatementBookAccountStatusChanged;
               _workbook.StatementBook.DifferentBasisUsed += StatementBookDifferentBasisUsed;

               // Set the hidden user preferences.
               SetStatementBookPreferences();

               // Get the data from fenrivex.
               _workbook.StatementBook.ReloadQBData();

               // Set the client info, basis and dates for all other Excel files to use.
               FsdDataSheetHelper.UpdateClientInfo(_workbook.StatementBook.ClientInfo);
               // every statement sheet's basis field (Basis, then Basis_3 … Basis_17) holds the book's basis
               for (int offset = 0; offset < BasisFieldCount; offset++) FsdDataSheetHelper.UpdateBasis(_workbook.StatementBook.ReportBasis, offset);
               FsdDataSheetHelper.UpdateDates(_workbook.StatementBook.ReportDateRange);

               // Make sure we update the client info if set from within a FenriVex report.
               _workbook.StatementBook.ClientInfoChanged += StatementBookClientInfoChanged;

               // set the statement name
               _workbook.StatementBook.StatementName = multiStatementData.StatementName;

               // Save a copy within the client's statement folder.
               string fileName = Path.Combine(multiStatementData.StatementFileLocation, multiStatementData.StatementName);
               // SaveAs moves the workbook into the statement folder under the statement name with
               // the Excel extension. The returned name is the one put on the recent-reports list.
               string newFileName = SwitchStatementFile(fileName);
               RecentlyOpenedReports.AddNewReport(newFileName, _workbook.StatementBook.ClientInfo.CompanyName);

               SetStatusMessage(StatusMsgResource.LoadingStyles);
               // Uses the user's chosen appearance file, or the preference default when that file
               // does not exist.
               LoadDefaultStylesheet(multiStatementData.StatementAppearanceLocation);
               FsdDataSheetHelper.UpdateAccountantInfo();

               firstStatement = true;
            }

            Microsoft.Office.Tools.Excel.Worksheet vstoNewWorksheet;
            Statement statement;
            Collection<double> outOfBalanceValues;
            FsdSheet newSheet;

            // go through each statement being added
            foreach (NewStatementData newStatementData in multiStatementData.NewStatementDataList)
            {
               // Types that are neither valid statement types nor OtherDocument are skipped
               // without a message.
               if (StatementTypeHelper.IsValidStatementType(newStatementData.StatementType))
               {
                  if (!firstStatement)
                  {
                     // If the pool is exhausted, the user is warned and the loop stops. Statements
                     // already added stay in the book and are still saved below.
                     vstoNewWorksheet = AcquireSheet();
                     if (vstoNewWorksheet != null)
                     {
                        vstoNewWorksheet.Select(Type.Missing);
                     }
                     else
                     {
                        OpsManager.WarningMessage(ErrorMsgResource.ExceededAvailableSheets, ErrorMsgResource.TooManySheets);
                        break;
                     }
                  }

                  // Create the statement from the user specified settings.
                  _workbook.StatementBook.CreateStatement(newStatementData);
                  // CreateStatement appends, so the new statement is the last one in the
                  // collection.
                  statement = _workbook.StatementBook.Statements[_workbook.StatementBook.Statements.Count - 1];

                  // Give visual feedback that we're writing the data to Excel now.
                  SetStatusMessage(StatusMsgResource.WritingToExcel);

                  // Draws the statement onto the existing sheet and adds it to the hash map.
                  AddStatement(statement, true);

                  // Only the add-template path asks for this. The check runs on whatever sheet
                  // _activeSheet holds after AddStatement.
                  if (updateOutOfBalance)
                  {
                     outOfBalanceValues = new Collection<double>();
                     newSheet = _activeSheet as FsdSheet;
                     // VerifyOutOfBalance runs only when DisplayOutOfBalanceRow returns true. It
                     // uses the values collected there and the current divide-by and decimal
                     // settings.
                     if (newSheet.DisplayOutOfBalanceRow(outOfBalanceValues))
                     {
                        newSheet.VerifyOutOfBalance(outOfBalanceValues, _divideBy, _showDecimal);
                     }
                  }

                  // The first statement sends no SelectedSheetChanged event; every later one
                  // notifies for the sheet just drawn.
                  if (firstStatement)
                  {
                     firstStatement = false;
                  }
                  else
                  {
                     OnSelectedSheetChanged(this, new SheetEventArgs(_activeSheet));
                  }
               }
               else if (newStatementData.StatementType == StatementTypes.OtherDocument)
               {
                  // Other documents get no worksheet; they are only recorded in the book along
                  // with the statement folder.
                  _workbook.StatementBook.AddDocument(newStatementData.TemplateFileName, multiStatementData.StatementFileLocation);
               }
            }

            // Repeat the column header if the user works for and audit, compile, review firm; this is not
            // a setting, but a quirk so that we do not have to keep track of "extraordinary" users. Just
            // reset it every time so that they can't change it.
            RepeatColumnHeader(_repeatColumnHeader);

            // Saved once after all statements are added; for a new book this is the file set by
            // SwitchStatementFile.
            Save();
            SetStatusMessage(StatusMsgResource.Ready);
         }
         catch (FsdSdkException ex)
         {
            _workbook.Application.Quit();
            OpsManager.FatalError(ex.Message);
         }
         catch (FsdException ex)
         {
            QBDataAccess.CloseConnection();
            _workbook.Application.Quit();
            OpsManager.FatalError(ex.Message);
         }
         catch (Exception ex)
         {
            throw new FsdException(ErrorMsgResource.StatementCreateFailed, ex);
         }
         finally
         {
            _workbook.Application.DisplayAlerts = true;
            CloseProgressBarForm(loadingThread, _openCreateProgressBarForm);
         }
      }

      /// <summary>
      /// This method tries to read the specified file as a template bundle (i.e. NewMultiStatementData).
      /// </summary>
      /// <param name="fileName">The file to try to read.</param>
      /// <returns>The file data in the new statement format.</returns>
      private NewMultiStatementData LoadTemplateBundleFile(string fileName)
      {
         NewMultiStatementData data = null;

         try
         {
            // Returns null when the file cannot be accessed or is not a bundle. A read failure is
            // expected for converted FSD files, so it is only logged.
            FileAccessStatus status = FileCreator.IsFileAccessible(fileName);
            if (status == FileAccessStatus.Success)
            {
               FsdLogger.LogMessage("Attempting to read file '" + fileName + "' as a template bundle.");
               data = NewMultiStatementData.Read(fileName);
            }
            else
            {
               data = null;
            }
         }
         catch (Exception ex)
         {
            data = null;
            FsdLogger.LogMessage("File '" + fileName + "' is not a template bundle but might be a converted FSD file. Failed to read: " + ex.ToString());
         }

         return data;
      }

      /// <summary>
      /// This method loads the converted qsm statement.
      /// </summary>
      /// <param name="fileName">The file name.</param>
      /// <returns><b>true</b> if the statement load was successful.</returns>
      private bool LoadXmlStatement(string fileName)
      {
         bool success = false;
         Thread loadingThread = null;

         try
         {
            FsdLogger.LogMessage("Loading converted xml statement " + fileName);

            // Give visual feedback that we're opening the report.
            SetStatusMessage(StatusMsgResource.OpeningStatement);

            // Show a progress bar while creating the report.
            loadingThread = new Thread(ShowOpenCreateProgressBarForm);
            loadingThread.Start(Resources.OpenReportProgressBarText);

            // Hide any alert messages while this might be calling the save-as dialog.
            _workbook.Application.DisplayAlerts = false;

            // Create the statement book if it doesn't exist already; there will only be
            // one statement book per workbook.
            if (_workbook.StatementBook == null)
            {
               // The statement book manages one or more statements.
               _workbook.StatementBook = new StatementBook();

               // This sets the continuous page numbering to be the same for all statements in the book.
               _workbook.StatementBook.ContinuousPageNumbering = true;

               // Set the hidden user preferences.
               SetStatementBookPreferences();
            }

            // Add event handlers before FenriVex list them so that we add the informative messages.
            _workbook.StatementBook.AccountMissing += StatementBookAccountStatusChanged;
            _workbook.StatementBook.AccountStatusChanged += StatementBookAccountStatusChanged;
            _workbook.StatementBook.DifferentBasisUsed += StatementBookDifferentBasisUsed;

            // Give visual feedback that we're reading the sheet data now.
            SetStatusMessage(StatusMsgResource.LoadingStyles);

            LoadDefaultStylesheet(); // required for create sheet so do this first

            // Actually create the statement.
            string returnMessage;
            // With isFirstStatement true, the import is drawn onto the active sheet, and its date
            // range and basis become the book's.
            if (!InsertWorksheetFromXml(fileName, true, out returnMessage))
            {
               OpsManager.Error(returnMessage);
               SetStatusMessage(StatusMsgResource.Ready);
               // The finally block still restores alerts and closes the progress form on this
               // early return.
               return false;
            }

            // Give visual feedback that we're opening the statement now.
            SetStatusMessage(StatusMsgResource.OpeningStatement);

            // Set the client info for all other Excel files to use.
            FsdDataSheetHelper.UpdateClientInfo(_workbook.StatementBook.ClientInfo);

            // Make sure we update the client info if set from within a FenriVex report.
            _workbook.StatementBook.ClientInfoChanged += StatementBookClientInfoChanged;

            // Moves any same-named file aside; SwitchStatementFile then saves the workbook with
            // the Excel extension in the new folder.
            fileName = CreateWorkbookNameForConvertedFile(fileName);
            SwitchStatementFile(fileName);
            FsdDataSheetHelper.UpdateAccountantInfo();

            Save();

            success = true;
            SetStatusMessage(StatusMsgResource.Ready);
         }
         catch (FsdSdkException ex)
         {
            success = false;
            _workbook.Application.Quit();
            OpsManager.FatalError(ex.Message);
         }
         catch (FsdException ex)
         {
            success = false;
            QBDataAccess.CloseConnection();
            _workbook.Application.Quit();
            OpsManager.FatalError(ex.Message);
         }
         catch (Exception ex)
         {
            success = false;
            FsdLogger.LogMessage("Failed to load converted xml statement");
            throw new FsdException(ErrorMsgResource.StatementLoadConvertedFailed, ex);
         }
         finally
         {
            _workbook.Application.DisplayAlerts = true;
            CloseProgressBarForm(loadingThread, _openCreateProgressBarForm);
         }

         return success;
      }

      /// <summary>
      /// This method checks if a workbook with same name exists.
      /// If yes it renames the workbook
      /// otherwise creates a new folder for the workbook.
      /// </summary>
      /// <param name="fileName">The file name to which the converted xml will be saved</param>
      /// <returns>Complete path and file name to which the converted xml will be saved.</returns>
      private string CreateWorkbookNameForConvertedFile(string fileName)
      {
         string workbookName = fileName;
         try
         {
            // get client name.
            string clientName = QBDataAccess.GetClientCompanyInfo().CompanyName;
            string clientStatementFolder = FilePath.GetDefaultClientStatementFolder(clientName);

            // make a folder with same name as the qsm file name
            string qsmFileName = Path.GetFileNameWithoutExtension(fileName);
            clientStatementFolder = Path.Combine(clientStatementFolder, qsmFileName);
            Directory.CreateDirectory(clientStatementFolder);

            // add cient folder to the workbookname
            workbookName = Path.GetFileName(fileName);
            workbookName = Path.Combine(clientStatementFolder, workbookName);
            // Only when the source file already sits at the target path is it moved to a backup
            // name. The comparison uses the current culture and ignores case.
            if (string.Equals(fileName, workbookName, StringComparison.CurrentCultureIgnoreCase))
            {
               // There a workbook exists with the same name.
               // Rename the existing workbook
               FsdLogger.LogMessage("Same workbook name as converted file: " + workbookName);
               string workbookFileName = Path.GetFileNameWithoutExtension(fileName);
               string extension = Path.GetExtension(fileName);
               string backupWorkookName = string.Empty;
               int counter = 1;
               // The counter starts at 1 and climbs until a free name is found:
               // 'Report_backup1.xml', then 'Report_backup2.xml', and so on.
               do
               {
                  backupWorkookName = workbookFileName + _backupBaseName + counter.ToString();
                  backupWorkookName = Path.Combine(clientStatementFolder, backupWorkookName);
                  backupWorkookName = Path.ChangeExtension(backupWorkookName, extension);
                  counter++;
               }
               while (File.Exists(backupWorkookName));
               FsdLogger.LogMessage("Backup name is: " + backupWorkookName);

               File.Move(fileName, backupWorkookName);
            }
         }
         catch (IOException ex)
         {
            // Filesystem failures while naming or moving are all rethrown as the same
            // FsdException.
            throw new FsdException(ErrorMsgResource.UniqueBackupNameFailed, ex);
         }
         catch (ArgumentException ex)
         {
            throw new FsdException(ErrorMsgResource.UniqueBackupNameFailed, ex);
         }
         catch (UnauthorizedAccessException ex)
         {
            throw new FsdException(ErrorMsgResource.UniqueBackupNameFailed, ex);
         }
         catch (NotSupportedException ex)
         {
            throw new FsdException(ErrorMsgResource.UniqueBackupNameFailed, ex);
         }

         return workbookName;
      }

      /// <summary>
      /// This method creates a new statement sheet from an xml file.
      /// </summary>
      /// <param name="xmlFilePath">The file name.</param>
      /// <param name="isFirstStatement">Whether this is the first statement being created.</param>
      /// <param name="errorMessage">If an error occurs, it is specified in the given message.</param>
      /// <returns><b>true</b> if one or more statements were successfully added.</returns>
      private bool InsertWorksheetFromXml(string xmlFilePath, bool isFirstStatement, out string errorMessage)
      {
         // errorMessage is empty on success, and can also be empty on failure, e.g. when
         // Statement.Read returns null.
         errorMessage = string.Empty;

         // Exit if there is no file to insert
         if (string.IsNullOrEmpty(xmlFilePath))
         {
            errorMessage = ErrorMsgResource.Import2010Failed;
            return false;
         }

         bool success = false;

         // Check if the file is accessible and readable.
         FileAccessStatus status;
         try
         {
            status = FileCreator.IsFileAccessible(xmlFilePath);
            // Any FileAccessStatus not listed here leaves success false with an empty message.
            switch (status)
            {
               case FileAccessStatus.Success:
                  Statement statement = Statement.Read(xmlFilePath, _workbook.StatementBook);
                  if (statement != null)
                  {
                     // Imports after the first need a fresh sheet from the pool; the first one
                     // uses the active sheet.
                     if (!isFirstStatement)
                     {
                        Microsoft.Office.Tools.Excel.Worksheet vstoNewWorksheet = AcquireSheet();
                        if (vstoNewWorksheet != null)
                        {
                           vstoNewWorksheet.Select(Type.Missing);
                        }
                        else
                        {
                           errorMessage = ErrorMsgResource.ExceededAvailableSheets;
                           return false;
                        }
                     }

                     _workbook.StatementBook.AddStatement(statement);

                     // Finds every account name used in a statement and tries to link them to an account.
                     _workbook.StatementBook.ReloadQBData(false);

                     // Runs after account names are linked and before the statement is drawn.
                     statement.AssignMissingRowCriteria();

                     // Draws the statement onto the existing sheet.
                     AddStatement(statement, true);

                     // Give visual feedback that we're refreshing the data now.
                     SetStatusMessage(StatusMsgResource.RefreshingData);

                     // Adjust the conversion to current workbook settings.
                     if (!isFirstStatement)
                     {
                        statement.DateRange = _workbook.StatementBook.ReportDateRange;
                        statement.Basis = _workbook.StatementBook.ReportBasis;
                     }
                     else
                     {
                        // The first import sets the book-wide range and basis from itself; later
                        // imports adopt the book's instead.
                        _workbook.StatementBook.ReportDateRange = statement.DateRange;
                        _workbook.StatementBook.ReportBasis = statement.Basis;
                     }

                     // Refresh using all these new settings
                     RefreshCurrentStatementOnly();

                     success = true;
                  }
                  break;

               case FileAccessStatus.AccessFailure:
                  errorMessage = ErrorMsgResource.QuatalorFailAccess;
                  break;

               case FileAccessStatus.FileLocked:
                  errorMessage = ErrorMsgResource.QuatalorFailLock;
                  break;

               case FileAccessStatus.FileReadOnly:
                  errorMessage = ErrorMsgResource.QuatalorFailReadOnly;
                  break;
            }

         }
         catch (FsdSdkException ex)
         {
            success = false;
            _workbook.Application.Quit();
            OpsManager.FatalError(ex.Message);
         }
         catch (FsdException ex)
         {
            success = false;
            QBDataAccess.CloseConnection();
            _workbook.Application.Quit();
            OpsManager.FatalError(ex.Message);
         }
         catch (Exception ex)
         {
            // Unexpected errors are returned through errorMessage rather than quitting Excel.
            success = false;
            errorMessage = ErrorMsgResource.StatementLoadConvertedFailed + ": " + ex.Message;
            FsdLogger.LogMessage("Failed to load converted xml statement: " + ex.Message);
         }

         return success;
      }

      /// <summary>
      /// Inserts a statement from a qsm file
      /// </summary>
      /// <param name="qsmFilePath">The path of the qsm file to insert.</param>
      private void InsertWorksheetFromQsm(string qsmFilePath)
      {
         // Exit if there is no file to insert
         if (string.IsNullOrEmpty(qsmFilePath))
         {
            return;
         }

         try
         {
            // Check if the file is accessible and readable.
            FileAccessStatus status = FileCreator.IsFileAccessible(qsmFilePath);
            if (status == FileAccessStatus.Success)
            {
               // generate a name for the temporary xml file
               string directoryName = Path.GetDirectoryName(_workbook.FullName);
               string tempXmlFileName = Path.GetFileName(qsmFilePath);
               tempXmlFileName = Path.Combine(directoryName, tempXmlFileName);
               tempXmlFileName = Path.ChangeExtension(tempXmlFileName, ".xml");

               // find the version of the qsm
               int reportVersion = ExcelOpenActions2003.GetReportVersion(qsmFilePath, FilePath.ManifestFSDAssembly);

               // Only version 1 files are inserted. Version 2 gets its own warning, and any other
               // version an invalid-file warning.
               if (reportVersion == 2)
               {
                  OpsManager.WarningMessage(ErrorMsgResource.Import2010Warning, ErrorMsgResource.QswStdWarningCaption);
                  return;
               }

               // This is an unknown version for insert
               if (reportVersion != 1)
               {
                  OpsManager.WarningMessage(ErrorMsgResource.Import2010Invalid, ErrorMsgResource.QswStdWarningCaption);
                  return;
               }

               // extract the statement xml part.
               if (ExcelOpenActions2003.ExtractStatementXml(qsmFilePath, FilePath.ManifestFSDAssembly, tempXmlFileName))
               {
                  Statement statement = Statement.Read(tempXmlFileName, _workbook.StatementBook);
                  if (statement != null)
                  {
                     // An insert always takes a new sheet from the pool; the active statement's
                     // sheet is never reused.
                     Microsoft.Office.Tools.Excel.Worksheet vstoNewWorksheet = AcquireSheet();
                     if (vstoNewWorksheet != null)
                     {
                        vstoNewWorksheet.Select(Type.Missing);
                     }
                     else
                     {
                        OpsManager.WarningMessage(ErrorMsgResource.ExceededAvailableSheets, ErrorMsgResource.TooManySheets);
                        return;
                     }

                     _workbook.StatementBook.AddStatement(statement);

                     // Finds every account name used in a statement and tries to link them to an account.
                     _workbook.StatementBook.ReloadQBData(false);

                     // Draws the statement onto the existing sheet.
                     AddStatement(statement, true);

                     // Give visual feedback that we're refreshing data now.
                     SetStatusMessage(StatusMsgResource.RefreshingData);

                     // Adjust the conversion to current workbook settings.
                     statement.DateRange = _workbook.StatementBook.ReportDateRange;
                     // Unlike the first xml import, a qsm insert always takes the book's date
                     // range and basis.
                     statement.Basis = _workbook.StatementBook.ReportBasis;
                     RefreshCurrentStatementOnly();

                     // Give visual feedback that we're all done.
                     SetStatusMessage(StatusMsgResource.Ready);
                     OnSelectedSheetChanged(this, new SheetEventArgs(_activeSheet));
                  }
               }
            }
            else
            {
               OpsManager.WarningMessage(ErrorMsgResource.FileOpenLocked, ErrorMsgResource.FileOpenLockedCaption);
            }
         }
         catch (FsdException ex)
         {
            // Only FsdException is caught and shown; other exceptions propagate to the caller.
            OpsManager.Error(ex.Message, ex);
         }
      }

      #region Special handling for Excel 2003

      /// <summary>
      /// This method sets up the Word actions used with Office 2003.
      /// </summary>
      public static void InitializeWord2003Instance()
      {
         WordActionsHandler.WordActions = new WordActions2003();
      }

      #endregion Special handling for Excel 2003

      /// <summary>
      /// This method switches the statement from the template to a user file.
      /// </summary>
      /// <param name="templateFileName">The template file name to switch.</param>
      /// <returns>The new file name the statement was saved as.</returns>
      private string SwitchStatementFile(string templateFileName)
      {
         try
         {
            // Make sure that we change the extension of the file as well.
            templateFileName = Path.ChangeExtension(templateFileName, FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Excel));

            // Saved in xlWorkbookNormal format. The two false arguments are the
            // read-only-recommended and create-backup flags.
            _workbook.SaveAs(
                templateFileName,
                XlFileFormat.xlWorkbookNormal, Type.Missing, Type.Missing, false, false, XlSaveAsAccessMode.xlNoChange,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            //Delete the starter workbook

            //Get the Full Name
            string clientName = QBDataAccess.GetClientCompanyInfo().CompanyName;
            string starterWbName = Path.GetFileName(FilePath.StarterWorkBookFile);
            string clientStatementFolder = FilePath.GetDefaultClientStatementFolder(clientName);
            // The starter workbook is looked for in the client's default statement folder.
            // File.Delete does not throw when the file is absent.
            starterWbName = Path.Combine(clientStatementFolder, starterWbName);

            //Delete the File
            File.Delete(starterWbName);
         }
         catch (ArgumentException ex)
         {
            throw new FsdException(ErrorMsgResource.WorkbookSwitchFailed, ex);
         }
         catch (IOException ex)
         {
            throw new FsdException(ErrorMsgResource.WorkbookTempFailed, ex);
         }
         catch (FsdSdkException ex)
         {
            // On an SDK failure, Excel is quit and the renamed file name is still returned.
            _workbook.Application.Quit();
            OpsManager.FatalError(ex.Message);
         }

         return templateFileName;
      }

      /// <summary>
      /// This method displays the new statement form if there are no pre-existing statements in the worksheet.
      /// </summary>
      private bool DisplayNewStatementForm()
      {
         bool success = true;
         bool cancelled = false;

         try
         {
            if (success)
            {
               // display the new statement form
               cancelled = DisplayNewStatementDialog();

               // DisplayNewStatementDialog returns true only when a statement was added. When none
               // was added, Excel quits with prompts suppressed, and this method returns that same
               // value.
               if (!cancelled)
               {
                  // close excel
                  _workbook.Application.DisplayAlerts = false;
                  _workbook.Application.Quit();
               }
            }
            else
            {
               cancelled = true;
            }
         }
         catch (InvalidOperationException ex)
         {
            throw new FsdException(ErrorMsgResource.UIStartupFailed, ex);
         }

         return cancelled;
      }

      /// <summary>
      /// Loads the default statement.
      /// </summary>
      private void LoadDefaultStylesheet()
      {
         LoadDefaultStylesheet(string.Empty);
      }

      /// <summary>
      /// Loads the default statement.
      /// </summary>
      /// <param name="stylesheetFileName">A file to load, if valid.</param>
      private void LoadDefaultStylesheet(string stylesheetFileName)
      {
         // If the given style name is invalid, try using the default style name
         if (string.IsNullOrEmpty(stylesheetFileName) || !File.Exists(stylesheetFileName))
         {
            // An empty or nonexistent file name falls back to the stored preference, whose own
            // default is the stock stylesheet in the default folder.
            stylesheetFileName = Preferences.ReadString(Preferences.VersionSection, DefaultStylesheetFileNameKey, DefaultStylesheetFileName, true);
         }

         // load the style sheet
         FsdLogger.LogMessage("loading appearance " + stylesheetFileName);
         Stylesheet loadedSheet = Stylesheet.Load(stylesheetFileName);

         // When the file cannot be loaded, a warning is shown and the workbook's styles are left
         // unchanged.
         if (loadedSheet == null)
         {
            OpsManager.WarningMessage(Resources.ErrStylesheetNotLoaded);
            return;
         }

         ApplyStylesheet(loadedSheet);
      }

      /// <summary>
      /// Format of decimals or negatives has changed.
      /// </summary>
      private void SetStyleNumberFormat(Style style)
      {
         // check params
         if (style == null)
         {
            return;
         }

         try
         {
            UnprotectSheets();
            // The style's format is split on ';' into Excel's positive;negative;zero sections, and
            // only the sections already present are rewritten. A one-section format stays one
            // section, so negatives and zeros keep following the first section.
            string[] formatString = style.NumberFormat.Split(_numberFormatSeparator);
            if (formatString == null || formatString.Length == 0)
            {
               return;
            }

            // Worked example, with decimals shown, parentheses for negatives and zeros as a dash
            // on a non-currency style. Positive is '_(* #,##0.00_)', negative is '_(* (#,##0.00)'
            // and zero is '_(* "-"_)'. They are joined as '_(* #,##0.00_);_(* (#,##0.00);_(*
            // "-"_)'.
            string format = _showDecimal ? _showDecimalFormat : _hideDecimalFormat;

            // Currency is decided by name alone. Any name containing 'AmountsC' gets the '$' form,
            // and that includes the 'CU' and 'CDU' variants. So does a name exactly equal to
            // 'ISW.Total Amounts'. Both tests are case-sensitive, unlike the case-insensitive
            // prefix checks in ApplyNumberFormats.
            bool currency = style.Name.Contains(_currencyStyle) || style.Name.Equals(_currencyTotalStyle);
            string numberFormat = !currency ? _numberFormat : _dollarFormat;
            // The parentheses templates drop the trailing '_)' padding because the section's own
            // closing parenthesis takes that width, which keeps negatives lined up with positives.
            string numberParensFormat = !currency ? _numberParensFormat : _dollarParensFormat;

            // Positive styleName (first section has no prefix characters)
            formatString[_positiveFormatSection] = string.Format(numberFormat, format);

            // Negative styleName (second section has prefix of parentheses or minus)
            if (formatString.Length > 1)
            {
               string secondSection = format;

               // Nesting order matters. The minus sign goes inside the padding ('_(* -#,##0_)'),
               // while the colour code wraps the whole section ('[Red]_(* #,##0_)') because Excel
               // wants it at the start of a section. With an explicit negative section Excel adds
               // no sign of its own, so CurrencyRed shows negatives by colour only.
               switch (_negativeFormat)
               {
                  case NegativeFormat.CurrencyRed:
                     secondSection = string.Format(numberFormat, secondSection);
                     secondSection = string.Format(_negativeRed, secondSection);
                     break;

                  case NegativeFormat.MinusSignAndCurrency:
                     secondSection = string.Format(_negativeMinus, secondSection);
                     secondSection = string.Format(numberFormat, secondSection);
                     break;

                  case NegativeFormat.MinusSignAndCurrencyRed:
                     secondSection = string.Format(_negativeMinus, secondSection);
                     secondSection = string.Format(numberFormat, secondSection);
                     secondSection = string.Format(_negativeRed, secondSection);
                     break;

                  case NegativeFormat.ParenthesesAndCurrencyRed:
                     secondSection = string.Format(_negativeParens, secondSection);
                     secondSection = string.Format(numberParensFormat, secondSection);
                     secondSection = string.Format(_negativeRed, secondSection);
                     break;

                  case NegativeFormat.Parentheses:
                  // Parentheses is also the result for any NegativeFormat value not listed above.
                  default:
                     secondSection = string.Format(_negativeParens, secondSection);
                     secondSection = string.Format(numberParensFormat, secondSection);
                     break;
               }

               formatString[_negativeFormatSection] = secondSection;
            }

            // Zero styleName (third section has various properties)
            if (formatString.Length > 2)
            {
               string zero = string.Empty;
               switch (_zeroFormat)
               {
                  case ZeroFormat.Blank:
                     zero = _zeroAsBlank;
                     break;

                  case ZeroFormat.Dash:
                     zero = _zeroAsDash;
                     break;

                  case ZeroFormat.ZeroDecimal:
                  // ZeroDecimal and any unknown value print zero as a number with the current
                  // decimal setting, e.g. '_(* #,##0.00_)'.
                  default:
                     zero = format;
                     break;
               }

               formatString[_zeroFormatSection] = string.Format(numberFormat, zero);
            }

            // Combine all three sections and apply them to the current style
            string newStyleFormat = formatString[_positiveFormatSection];
            for (int i = 1; i < formatString.Length; i++)
            {
               newStyleFormat += _numberFormatSeparator + formatString[i];
            }

            UnprotectSheets();
            style.NumberFormat = newStyleFormat;
            ProtectSheets();
         }
         catch (Exception ex)
         {
            // Any failure is only logged; the style keeps the format it had.
            FsdLogger.LogException(ex);
         }
      }

      /// <summary>
      /// This method sets the preferences set by the user that are stored in the statement book.
      /// </summary>
      private void SetStatementBookPreferences()
      {
         // Pushes the cached workbook settings into the book; it runs before reloads so the data
         // uses them.
         _workbook.StatementBook.ShowInactiveAccounts = _showInactiveAccounts;
         _workbook.StatementBook.DivideBy = _divideBy;
         _workbook.StatementBook.DecimalVisible = _showDecimal;
      }

      /// <summary>
      /// This method refreshes the workbook's QB data, but only for the current sheet.
      /// </summary>
      private void RefreshCurrentStatementOnly()
      {
         // Limits RefreshQBData to the current statement, then puts back the caller's setting.
         bool updateAll = _workbook.StatementBook.UpdateAllStatements;
         _workbook.StatementBook.UpdateAllStatements = false;
         RefreshQBData();
         _workbook.StatementBook.UpdateAllStatements = updateAll;
      }

      /// <summary>
      /// This is a helper method for getting the statement associated with code name
      /// from the FsdSheet collection.
      /// </summary>
      /// <param name="codeName">The name of the sheet to find a match to.</param>
      /// <returns>The FsdSheet with the given name; <b>null</b> if not found.</returns>
      private FsdSheet GetSheetForCodeName(string codeName)
      {
         // Matches on the Excel code name, which does not change when the tab is renamed, ignoring
         // case. A null or empty name never matches.
         if (!string.IsNullOrEmpty(codeName))
         {
            foreach (FsdSheet currentSheet in _sheets)
            {
               if (string.Equals(currentSheet.CodeName, codeName, StringComparison.CurrentCultureIgnoreCase))
               {
                  return currentSheet;
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Returns the vsto sheet that corresponds to the given excel sheet.
      /// </summary>
      /// <param name="excelSheet">The excel sheet.</param>
      /// <returns>the vsto sheet.</returns>
      private Microsoft.Office.Tools.Excel.Worksheet GetVstoSheet(Worksheet excelSheet)
      {
         // Only sheets in the used list are found; pooled or other sheets return null.
         if (excelSheet == null)
         {
            return null;
         }

         // Make sure the collection exists.
         if (_usedSheets == null)
         {
            _usedSheets = new List<Microsoft.Office.Tools.Excel.Worksheet>();
         }

         // Find the sheet.
         foreach (Microsoft.Office.Tools.Excel.Worksheet vstoSheet in _usedSheets)
         {
            // Compared by reference to the underlying COM object.
            if (vstoSheet.InnerObject == excelSheet)
            {
               return vstoSheet;
            }
         }

         return null;
      }

      /// <summary>
      /// Returns a collection of names for sheets that are not being used by ISW.
      /// </summary>
      /// <returns>Sheets not being used by ISW.</returns>
      public Collection<string> GetNonIswSheetNames()
      {
         Collection<string> nonIswSheets = new Collection<string>();
         try
         {
            Sheets sheets = _workbook.Sheets;

            // Excel's Sheets collection is 1-based. A sheet is reported when it is neither in use,
            // nor pooled, nor the template Sheet2.
            for (int i = 1; i <= sheets.Count; ++i)
            {
               Worksheet excelSheet = sheets.get_Item(i) as Worksheet;
               if (excelSheet == null)
               {
                  continue;
               }

               // See if it's in the used list.
               bool isUsed = false;
               if (_usedSheets != null)
               {
                  foreach (Microsoft.Office.Tools.Excel.Worksheet sheet in _usedSheets)
                  {
                     if (sheet.InnerObject == excelSheet)
                     {
                        isUsed = true;
                        break;
                     }
                  }
               }

               // See if it's in the available list.
               bool isAvailable = false;
               if (_availableSheets != null)
               {
                  foreach (Microsoft.Office.Tools.Excel.Worksheet sheet in _availableSheets)
                  {
                     if (sheet.InnerObject == excelSheet)
                     {
                        isAvailable = true;
                        break;
                     }
                  }
               }

               // See if it is part of the template.
               if ((!isUsed) && (!isAvailable) && (Globals.Sheet2.InnerObject != excelSheet))
               {
                  nonIswSheets.Add(excelSheet.Name);
               }
            }
         }
         catch (Exception ex)
         {
            throw new FsdException("Error while determining non-ISW worksheets", ex);
         }

         return nonIswSheets;
      }

      /// <summary>
      /// Initializes the list of available worksheets.
      /// </summary>
      private void InitializeAvailableSheets()
      {
         // Hide the template sheet.
         _availableSheets = new Stack<Microsoft.Office.Tools.Excel.Worksheet>();
         _usedSheets = new List<Microsoft.Office.Tools.Excel.Worksheet>();
         // Sheet2 is the template. Very hidden means it cannot be unhidden from Excel's own menus,
         // and it is never placed in the pool.
         Globals.Sheet2.Visible = XlSheetVisibility.xlSheetVeryHidden;

         // Release any unused sheets.  These are always the last ones in the stack.
         ReleaseUnusedSheet(Globals.Sheet17);
         ReleaseUnusedSheet(Globals.Sheet16);
         ReleaseUnusedSheet(Globals.Sheet15);
         ReleaseUnusedSheet(Globals.Sheet14);
         ReleaseUnusedSheet(Globals.Sheet13);
         ReleaseUnusedSheet(Globals.Sheet12);
         ReleaseUnusedSheet(Globals.Sheet11);
         ReleaseUnusedSheet(Globals.Sheet10);
         ReleaseUnusedSheet(Globals.Sheet9);
         ReleaseUnusedSheet(Globals.Sheet8);
         ReleaseUnusedSheet(Globals.Sheet7);
         ReleaseUnusedSheet(Globals.Sheet6);
         ReleaseUnusedSheet(Globals.Sheet5);
         ReleaseUnusedSheet(Globals.Sheet4);
         ReleaseUnusedSheet(Globals.Sheet3);
         ReleaseUnusedSheet(Globals.Sheet1);

         // The available sheets have been initialized.
      }

      /// <summary>
      /// Releases the given sheet to be reused for another statement view.
      /// </summary>
      /// <param name="sheet">The sheet to release.</param>
      private void ReleaseUnusedSheet(Microsoft.Office.Tools.Excel.Worksheet sheet)
      {
         if (sheet == null)
         {
            return;
         }

         // Check if a workbook is loaded
         // If not, Globals.Sheet1 is the only used sheet
         if (_workbook.StatementBook == null)
         {
            // With no statement book yet, Sheet1 is the only sheet in use and every other sheet
            // goes to the pool.
            if (sheet != Globals.Sheet1)
            {
               ReleaseSheet(sheet);
            }
            else
            {
               _usedSheets.Add(sheet);
            }

            return;
         }

         try
         {
            // Check if the Excel sheet still exists
            Worksheet innerSheet = sheet.InnerObject;
            if (innerSheet != null)
            {
               // Check if the sheet is being used
               FsdSheet fsdSheet = GetSheetForCodeName(innerSheet.CodeName);

               // A sheet stays in use only if an FsdSheet has the same code name. Contains stops
               // the same sheet being listed twice.
               if (fsdSheet == null)
               {
                  ReleaseSheet(sheet);
               }
               else if (!_usedSheets.Contains(sheet))
               {
                  _usedSheets.Add(sheet);
               }
            }
         }
         catch
         {
            // Will throw an exception if the sheet can't be found
         }
      }

      /// <summary>
      /// Gets the next available sheet.
      /// </summary>
      /// <returns>The next available sheet; null if none are available.</returns>
      private Microsoft.Office.Tools.Excel.Worksheet AcquireSheet()
      {
         Microsoft.Office.Tools.Excel.Worksheet nextSheet = null;

         // Returns null when the pool is empty, and callers then warn the user and stop adding.
         if (_availableSheets.Count > 0)
         {
            nextSheet = _availableSheets.Pop();
            // Pooled sheets are hidden by ReleaseSheet, so the sheet is made visible before it
            // receives a statement.
            nextSheet.Visible = XlSheetVisibility.xlSheetVisible;
            _usedSheets.Add(nextSheet);
         }

         return nextSheet;
      }

      /// <summary>
      /// Releases the given sheet to be reused for another statement view.
      /// </summary>
      /// <param name="sheet">The sheet to release.</param>
      private void ReleaseSheet(Microsoft.Office.Tools.Excel.Worksheet sheet)
      {
         if (sheet == null)
         {
            return;
         }

         // Contains keeps a sheet from being pushed twice; a sheet already pooled is not removed
         // from the used list again.
         if (!_availableSheets.Contains(sheet))
         {
            _availableSheets.Push(sheet);
            _usedSheets.Remove(sheet);
         }

         // Hide the excel worksheet; when a new workbook is created the first time,
         // it can't set the sheet to hidden.
         try
         {
            // This is plain hidden, unlike the template's very hidden state. A failure here is
            // ignored.
            sheet.Visible = XlSheetVisibility.xlSheetHidden;
         }
         catch
         {
         }
      }

      /// <summary>
      /// Determines if a sheet has been deleted.
      /// </summary>
      /// <param name="sheet">The sheet to check if deleted.</param>
      /// <returns>Sheet has been deleted or not</returns>
      private static bool IsDeletedSheet(FsdSheet sheet)
      {
         bool deleted = false;
         try
         {
            // Touching a deleted sheet's COM object throws, and that counts as deleted just as a
            // null code name does.
            if (sheet.CodeName == null)
            {
               deleted = true;
            }
         }
         catch (COMException)
         {
            deleted = true;
         }
         return deleted;
      }

      /// <summary>
      /// Populates a Excel worksheet created from initial workbook opening and add FsdSheet to FsdSheets collection for each sheet it encounters.
      /// </summary>
      /// <param name="statement">The statement to populate.</param>
      private void PopulateExistingWorksheet(Statement statement)
      {
         if (statement == null)
         {
            throw new ArgumentNullException("statement");
         }

         //Loop through the excel worksheets that the user already has.
         for (int excelSheetServer = 1; excelSheetServer <= _workbook.Sheets.Count; excelSheetServer++)
         {
            // Statements are tied to sheets by tab name, compared ignoring case. A sheet already
            // owned by an FsdSheet is skipped.
            Worksheet excelSheet = _workbook.Sheets[excelSheetServer] as Worksheet;

            // Checks if the sheet name matched the statement name and if it doesn't
            // already contain a reference to the sheet.
            if (excelSheet != null
             && string.Equals(excelSheet.Name, statement.Name, StringComparison.CurrentCultureIgnoreCase))
            {
               FsdSheet currentSheet = GetSheetForCodeName(excelSheet.CodeName);
               if (currentSheet == null)
               {
                  // This is a new FsdSheet and we need to make it unprotected so we can draw to it
                  currentSheet = new FsdSheet(this, excelSheet, statement, false);
                  _sheets.Add(currentSheet);

                  // Make sure the hidden field used for acquiring the statement exists.
                  _workbook.StatementBook.CreateUniqueStatementName(statement);
                  // The statement's name is made unique before its hidden field cell is set.
                  _workbook.StatementBook.SetUniqueHiddenFieldCell(statement);

                  // Only the sheet Excel shows on open becomes active and is centred.
                  Worksheet activeSheet = _workbook.ActiveSheet as Worksheet;
                  if (activeSheet != null
                      && activeSheet.Name == excelSheet.Name)
                  {
                     SetActiveSheet(currentSheet);

                     // Perform any positioning required on opening.
                     currentSheet.CenterOnOpen();
                  }
               }
            }
         }
      }

      /// <summary>
      /// Sets the specified sheet as the active sheet and the account for the workbook.
      /// </summary>
      /// <param name="activeSheet">Statement sheet to set as the active sheet.</param>
      private void SetActiveSheet(ISheet activeSheet)
      {
         _activeSheet = activeSheet;
         // A null sheet clears _activeSheet but leaves the book's ActiveStatement as it was.
         if (activeSheet != null)
         {
            _workbook.StatementBook.ActiveStatement = activeSheet.Statement;
         }
      }

      /// <summary>
      /// Gets a reference to any statement; used for methods that work from a statement context, but not a specific one.
      /// </summary>
      /// <returns>A reference to a statement; <b>null</b> if none are loaded.</returns>
      private FsdSheet GetAnySheet()
      {
         // Prefers the active sheet, then the first non-null entry; returns null when there are no
         // statements.
         FsdSheet activeSheet = _activeSheet as FsdSheet;
         if (activeSheet == null)
         {
            foreach (FsdSheet sheet in _sheets)
            {
               if (sheet != null)
               {
                  activeSheet = sheet;
                  break;
               }
            }
         };

         return activeSheet;
      }

      #region Update functions

      /// <summary>
      /// Update the formatting related settings.
      /// </summary>
      private void ReadFormattingSettings()
      {
         // Update the one time message settings
         _showAccountMovedMessage = Preferences.ReadBool(Preferences.VersionSection, FsdButtonHandler.ShowAccountsMovedKey, ShowAccountsMovedDefault);
         // The one-time message flags come from the version section of the preferences, not from
         // the report.
         _showAccountDeletedMessage = Preferences.ReadBool(Preferences.VersionSection, FsdButtonHandler.ShowAccountsDeletedKey, ShowAccountsDeletedDefault);
         _showAccountChangedMessage = Preferences.ReadBool(Preferences.VersionSection, FsdButtonHandler.ShowAccountsChangedKey, ShowAccountsChangedDefault);
         _showIncompatibleAccounts = Preferences.ReadBool(Preferences.VersionSection, FsdButtonHandler.ShowIncompatibleAccountsKey, ShowIncompatibleAccountsDefault);
         _showBasisChangedMessage = Preferences.ReadBool(Preferences.VersionSection, PreferenceInfo.ShowBasisChangedMessageKey, ShowBasisChangedDefault);
         _showDifferentBasisUsedMessage = Preferences.ReadBool(Preferences.VersionSection, PreferenceInfo.ShowDifferentBasisUsedMessageKey, ShowDifferentBasisUsedDefault);

         // Other global preferences
         _updateUnderlines = Preferences.ReadBool(Preferences.VersionSection, UIPrefsUseSmartUnderlinesKey, UIPrefsUseSmartUnderlinesDefault);

         UpdateReportSpecificSettings();
      }

      /// <summary>
      /// Settings come from the book's report preferences when it has them, else from the last
      /// cached set. Failing both, new preferences are built from the global ones and attached to
      /// the book. The result is then applied to every sheet.
      /// </summary>
      private void UpdateReportSpecificSettings()
      {
         if (_workbook.StatementBook != null)
         {
            _reportSpecificPreferences = _workbook.StatementBook.ReportSpecificPreferences;
         }

         if (_reportSpecificPreferences == null)
         {
            _reportSpecificPreferences = new ReportPreferences();
            _reportSpecificPreferences.UseGlobalPreferences();
            if (_workbook.StatementBook != null)
            {
               _workbook.StatementBook.ReportSpecificPreferences = _reportSpecificPreferences;
            }
         }

         // Things within report-specific preferences
         _divideBy = _reportSpecificPreferences.DivideBy;
         _negativeFormat = _reportSpecificPreferences.NegativePresentation;
         _repeatColumnHeader = _reportSpecificPreferences.ColumnHeaderOnEachPage;
         _showDecimal = _reportSpecificPreferences.DecimalsVisible;
         _showInactiveAccounts = _reportSpecificPreferences.InactiveAccountsUsed;
         _showZeroBalances = _reportSpecificPreferences.ZeroBalanceRowsVisible;
         _zeroFormat = _reportSpecificPreferences.ZeroRepresentation;

         // Update all appropriate items
         ApplyNumberFormats(_showDecimal, _negativeFormat, _zeroFormat);
         ShowInactiveAccounts(_showInactiveAccounts);
         RepeatColumnHeader(_repeatColumnHeader);
         SetZeroBalanceRowVisibility(_showZeroBalances);
      }

      /// <summary>
      /// Displays the default settings in the UI.
      /// </summary>
      private void UpdateFormatting()
      {
         // Update the workbook settings and UI
         ReadFormattingSettings();
         // ReadFormattingSettings already applied these through UpdateReportSpecificSettings. This
         // pass also pushes them into the book via SetStatementBookPreferences.
         ApplyNumberFormats(_showDecimal, _negativeFormat, _zeroFormat);
         ShowInactiveAccounts(_showInactiveAccounts);
         RepeatColumnHeader(_repeatColumnHeader);
         SetStatementBookPreferences();
         SetZeroBalanceRowVisibility(_showZeroBalances);
      }

      #endregion

      #region Delegates

      /// <summary>
      /// Displays the progess bar form.
      /// </summary>
      /// <param name="formText">The message to display on the progress bar form.</param>
      private static void ShowOpenCreateProgressBarForm(object formText)
      {
         // The form is kept in a static field so CloseProgressBarForm can reach it from the
         // calling thread. Only one open or create progress form can be tracked at a time.
         _openCreateProgressBarForm = new LoadingForm((string)formText);
         _openCreateProgressBarForm.ShowDialog();
      }

      /// <summary>
      /// Stops the progress bar thread and closes its form.
      /// </summary>
      /// <param name="progressBarThread">The thread showing the progress bar form.</param>
      /// <param name="progressBarForm">The progress bar form to close.</param>
      private static void CloseProgressBarForm(Thread progressBarThread, LoadingForm progressBarForm)
      {
         // Nothing happens when no thread was created. The thread is aborted before the form is
         // signalled to close.
         if (progressBarThread != null)
         {
            // Wait until the progress thread has created its form, unless that thread has ended.
            while (_openCreateProgressBarForm == null && progressBarThread.IsAlive)
            {
               Thread.Sleep(0);
            }

            progressBarThread.Abort();
            LoadingForm currentForm = _openCreateProgressBarForm;
            if (currentForm != null)
            {
               currentForm.SignalClose();
            }

            _openCreateProgressBarForm = null;
         }
      }

      /// <summary>
      /// Gets handle to the new active sheet.
      /// </summary>
      /// <param name="sheet">The active sheet.</param>
      private void SheetActivate(object sheet)
      {
         Worksheet excelSheet = sheet as Worksheet;
         // Chart sheets and other non-worksheets clear the active sheet, and listeners are told
         // with a null sheet.
         if (excelSheet == null)
         {
            SetActiveSheet(null);
            OnSelectedSheetChanged(this, new SheetEventArgs(null));
            return;
         }

         // Excel raises SheetDeactivate for the old sheet before SheetActivate for the new one. A
         // sheet the user deleted is therefore only discovered here, on the next activation, and
         // its statement is then dropped from the book.
         if (_previousSheet != null)
         {
            if (IsDeletedSheet(_previousSheet))
            {
               _workbook.StatementBook.RemoveStatement(_previousSheet.Statement);
               _sheets.Remove(_previousSheet);
               _previousSheet.ReleaseWorksheet();

               if (_previousVstoSheet != null)
               {
                  try
                  {
                     _usedSheets.Remove(_previousVstoSheet);
                     // With no used and no pooled sheets left, nothing can host a statement, so
                     // the pane is disabled.
                     if (_usedSheets.Count < 1 && _availableSheets.Count < 1)
                     {
                        OpsManager.Error(ErrorMsgResource.ExceededIswSheets, ErrorMsgResource.NoMoreSheets);
                        _actionPane.Enabled = false;
                     }
                  }
                  catch (Exception ex)
                  {
                     // this exception can be thrown by _previousVstoSheet.InnerObject
                     // if a new excel workbook is opening while another workbook is open
                     // and removing some sheets.
                     // we log this exception so null reference exception thrown by
                     // _previousVstoSheet.InnerObject doesn't remain hidden.
                     FsdLogger.LogException(ex);
                  }
               }
            }

            // Cleared on every activation, so each departed sheet is checked for deletion only
            // once.
            _previousSheet = null;
         }

         SetActiveSheet(GetSheetForCodeName(excelSheet.CodeName));
         OnSelectedSheetChanged(this, new SheetEventArgs(_activeSheet));
      }

      /// <summary>
      /// Gets handle to the previous deactive sheet.
      /// </summary>
      /// <param name="sheet">The deactive sheet.</param>
      private void SheetDeactivate(object sheet)
      {
         Worksheet excelSheet = sheet as Worksheet;
         if (excelSheet != null)
         {
            // Both lookups give null for a sheet without a statement or outside the used list.
            _previousSheet = GetSheetForCodeName(excelSheet.CodeName);
            _previousVstoSheet = GetVstoSheet(excelSheet);
         }
      }

      /// <summary>
      /// Gets notification the whole workbook is active now.
      /// </summary>
      private void WorkbookActivateEvent()
      {
         // Let the UI handler now that the workbook has been activated
         OnWorkbookActivated();

         // Also let the statement know that the workbook has been activated
         Worksheet excelSheet = _workbook.ActiveSheet as Worksheet;
         if (excelSheet != null)
         {
            FsdSheet sheet = GetSheetForCodeName(excelSheet.CodeName);
            if (sheet != null)
            {
               sheet.UpdateQuickZoomState();
            }
         }
      }

      /// <summary>
      /// Updates the statement name if saved to a different file name.
      /// </summary>
      private void WorkbookBeforeSave(bool SaveAsUI, ref bool Cancel)
      {
         // Runs before every save, including Save As, so statement names are refreshed first.
         UpdateStatementNames();
      }

      /// <summary>
      /// Gets notification the whole workbook is inactive now.
      /// </summary>
      private void WorkbookDeactivate()
      {
         // Let the UI handler now that the workbook has been deactivated
         OnWorkbookDeactivated();
      }

      /// <summary>
      /// This method displays a message box indicating that accounts changed to or from
      /// active status.
      /// </summary>
      /// <param name="sender">The object sending the event.</param>
      /// <param name="e">The event arguments with the message to show.</param>
      private void StatementBookAccountStatusChanged(object sender, AccountEventArgs e)
      {
         // This handles both AccountMissing and AccountStatusChanged, and both are governed by the
         // account-changed flag. Ticking do-not-show-again goes through the property, which saves
         // the preference.
         if (_showAccountChangedMessage && !string.IsNullOrEmpty(e.AccountMessage))
         {
            using (OneTimeMessage otm = new OneTimeMessage(e.AccountMessage.ToString(), Resources.ChangedAccountStatusTitle, false, true))
            {
               otm.ShowDialog();
               ShowAccountChangedMessage = !otm.DoNotShowAgain;
            }
         }
      }

      /// <summary>
      /// This method displays a message box indicating that an account didn't have any information
      /// for the requested basis.
      /// </summary>
      /// <param name="sender">The object sending the event.</param>
      /// <param name="e">The event arguments with the message to show.</param>
      private void StatementBookDifferentBasisUsed(object sender, DifferentBasisEventArgs e)
      {
         if (_showDifferentBasisUsedMessage && !string.IsNullOrEmpty(e.DifferentBasisUsedMessage))
         {
            using (OneTimeMessage otm = new OneTimeMessage(e.DifferentBasisUsedMessage.ToString(), Resources.DifferentBasisUsedStatusTitle, false, false))
            {
               otm.ShowDialog();
               ShowDifferentBasisUsedMessage = !otm.DoNotShowAgain;
            }
         }
      }

      /// <summary>
      /// Makes sure that the client info passed by the Qsw is recorded in the statement book and all statements.
      /// </summary>
      /// <param name="sender">The object sending the event.</param>
      /// <param name="e">The event arguments, not used.</param>
      private void StatementBookClientInfoChanged(object sender, System.EventArgs e)
      {
         // update headers and footers if client name changes
         bool nameChanged = FsdDataSheetHelper.HasCompanyNameChanged(_workbook.StatementBook.ClientInfo);

         // Set the values in the data source sheet
         FsdDataSheetHelper.UpdateClientInfo(_workbook.StatementBook.ClientInfo);
         // nameChanged was taken before UpdateClientInfo ran, so it compares against the
         // previously stored name.
         if (nameChanged)
         {
            UpdateAllHeadersAndFooters();
         }
      }

      #endregion Delegates

      #region Notifiers

      /// <summary>
      /// Sends a notification that the selected sheet has been changed.
      /// </summary>
      /// <param name="sender">The object sending the event.</param>
      /// <param name="e">Any supporting arguments of the event.</param>
      private void OnSelectedSheetChanged(object sender, SheetEventArgs e)
      {
         if (SelectedSheetChanged != null)
         {
            SelectedSheetChanged(sender, e);
         }
      }

      /// <summary>
      /// This method sends a notification that the worksheet has been activated.
      /// </summary>
      private void OnWorkbookActivated()
      {
         if (WorkbookActivated != null)
         {
            WorkbookActivated(this, new EventArgs());
         }
      }

      /// <summary>
      /// This method sends a notification that the worksheet has been deactivated.
      /// </summary>
      private void OnWorkbookDeactivated()
      {
         if (WorkbookDeactivated != null)
         {
            WorkbookDeactivated(this, new EventArgs());
         }
      }

      #endregion Notifiers

      /// <summary>
      /// The object has been disposed
      /// </summary>
      private void AccountListDialogDisposed(object sender, EventArgs e)
      {
         _accountListDialog = null;
      }

      #endregion Private Methods

      #region Public properties

      /// <summary>
      /// Get the currently active ISheet
      /// </summary>
      public ISheet ActiveSheet
      {
         get { return _activeSheet; }
      }

      /// <summary>
      /// This counts sheets that hold statements. The list is created on first read, so it works
      /// before InitializeAvailableSheets runs.
      /// </summary>
      public int NumberOfIswSheets
      {
         get
         {
            if (_usedSheets == null)
            {
               _usedSheets = new List<Microsoft.Office.Tools.Excel.Worksheet>();
            }

            return _usedSheets.Count;
         }
      }

      /// <summary>
      /// Returns whether to display a message when accounts move.
      /// </summary>
      public bool ShowAccountMovedMessage
      {
         get { return _showAccountMovedMessage; }
         set
         {
            // Only a real change is written, and the shared preferences timestamp is then renewed.
            if (_showAccountMovedMessage != value)
            {
               _showAccountMovedMessage = value;
               Preferences.WriteBool(Preferences.VersionSection, FsdButtonHandler.ShowAccountsMovedKey, _showAccountMovedMessage);
               Preferences.SetNewPreferencesTimestamp();
            }
         }
      }

      /// <summary>
      /// Returns whether to display a message when accounts change status.
      /// </summary>
      public bool ShowAccountChangedMessage
      {
         get { return _showAccountChangedMessage; }
         set
         {
            if (_showAccountChangedMessage != value)
            {
               _showAccountChangedMessage = value;
               Preferences.WriteBool(Preferences.VersionSection, FsdButtonHandler.ShowAccountsChangedKey, _showAccountChangedMessage);
               Preferences.SetNewPreferencesTimestamp();
            }
         }
      }

      /// <summary>
      /// Gets or sets whether to display the message listing accounts that were deleted from FenriVex.
      /// </summary>
      public bool ShowAccountDeletedMessage
      {
         get { return _showAccountDeletedMessage; }
         set
         {
            if (_showAccountDeletedMessage != value)
            {
               _showAccountDeletedMessage = value;
               Preferences.WriteBool(Preferences.VersionSection, FsdButtonHandler.ShowAccountsDeletedKey, _showAccountDeletedMessage);
               Preferences.SetNewPreferencesTimestamp();
            }
         }
      }

      /// <summary>
      /// Returns whether to display the message box about incompatible accounts when rolling them up.
      /// </summary>
      public bool ShowIncompatibleAccounts
      {
         get { return _showIncompatibleAccounts; }
         set
         {
            if (_showIncompatibleAccounts != value)
            {
               _showIncompatibleAccounts = value;
               Preferences.WriteBool(Preferences.VersionSection, FsdButtonHandler.ShowIncompatibleAccountsKey, _showIncompatibleAccounts);
               Preferences.SetNewPreferencesTimestamp();
            }
         }
      }

      /// <summary>
      /// Returns whether to display the message box that indicates the statement has switched basis.
      /// </summary>
      public bool ShowBasisChangedMessage
      {
         get { return _showBasisChangedMessage; }
         set
         {
            if (_showBasisChangedMessage != value)
            {
               _showBasisChangedMessage = value;
               Preferences.WriteBool(Preferences.VersionSection, PreferenceInfo.ShowBasisChangedMessageKey, _showBasisChangedMessage);
               Preferences.SetNewPreferencesTimestamp();
            }
         }
      }

      /// <summary>
      /// Returns whether to display the message box that indicates an account used a different basis.
      /// </summary>
      public bool ShowDifferentBasisUsedMessage
      {
         get { return _showDifferentBasisUsedMessage; }
         set
         {
            if (_showDifferentBasisUsedMessage != value)
            {
               _showDifferentBasisUsedMessage = value;
               Preferences.WriteBool(Preferences.VersionSection, PreferenceInfo.ShowDifferentBasisUsedMessageKey, _showDifferentBasisUsedMessage);
               Preferences.SetNewPreferencesTimestamp();
            }
         }
      }

      /// <summary>
      /// This can be null; several methods here test for that before use.
      /// </summary>
      public StatementBook StatementBook
      {
         get { return _workbook.StatementBook; }
      }

      /// <summary>
      /// This property gets and sets the smart underline setting based on what's stored in workbook.
      /// </summary>
      public bool UpdateUnderlines
      {
         get { return _updateUnderlines; }
         set { _updateUnderlines = value; }
      }

      /// <summary>
      /// Returns the fully qualified path to the Excel workbook.
      /// </summary>
      public string FullName
      {
         get { return _workbook.FullName; }
      }

      #endregion Public properties

      #region Public methods

      /// <summary>
      /// This method adds another statement to the existing sheet and to the collection of statements open.
      /// </summary>
      /// <param name="statement">A new statement to add.</param>
      /// <param name="displayOnSheet">Whether to display the new statement on the current sheet.</param>
      public void AddStatement(Statement statement, bool displayOnSheet)
      {
         if (statement == null)
         {
            throw new ArgumentNullException("statement");
         }

         Worksheet excelSheet = _workbook.ActiveSheet as Worksheet;
         if (excelSheet == null)
         {
            return;
         }

         FsdSheet currentSheet = GetSheetForCodeName(excelSheet.CodeName);

         // Only an active sheet without an FsdSheet receives the statement; otherwise the call
         // draws nothing.
         if (currentSheet == null)
         {
            // Give visual feedback that we're refreshing the data now.
            SetStatusMessage(StatusMsgResource.WritingToExcel);

            // Create new sheet; however, do not draw out on sheet since this called AddStatement will draw the statement onto the sheet.
            currentSheet = new FsdSheet(this, excelSheet, statement, displayOnSheet);
            _sheets.Add(currentSheet);

            // Give visual feedback that we're refreshing the data now.
            SetStatusMessage(StatusMsgResource.Ready);

            SetActiveSheet(currentSheet);
            _workbook.StatementBook.ActiveStatement = statement;
         }
      }

      /// <summary>
      /// Checks if the accounts can be rolled up; display error messages, if not, and asks the user if they want to continue.
      /// </summary>
      /// <param name="accounts">The accounts to check for compatibility.</param>
      /// <returns><b>true</b> if the accounts are compatible or the user tells us to ignore incompatibilities.</returns>
      public bool AreAccountsValidForRollup(AccountCollection accounts)
      {
         // With this message turned off, incompatible accounts are rolled up without asking. An
         // active statement sheet is required.
         if (_showIncompatibleAccounts && !_activeSheet.Statement.AreAccountsCompatible(accounts))
         {
            string message = Resources.WarnIncompatibleAccounts1 +
                             "\r\n" +
                             Resources.WarnIncompatibleAccounts2 +
                             "\r\n\r\n" +
                             Resources.WarnIncompatibleAccounts3;

            using (OneTimeMessage otm = new OneTimeMessage(message, Resources.IncompatibleAccountTitle, true))
            {
               DialogResult dr = otm.ShowDialog();
               ShowIncompatibleAccounts = !otm.DoNotShowAgain;
               // Only OK continues the rollup; the do-not-show choice is saved either way.
               return (dr == DialogResult.OK);
            }
         }
         else
         {
            // Account compatibility is not being checked or they're compatible, so go ahead and roll up.
            return true;
         }
      }

      /// <summary>
      /// This method puts the Excel workbook in front of all other applications.
      /// </summary>
      public void BringToFront()
      {
         // The active sheet is read before the workbook is activated and then activated again.
         Worksheet activeSheet = _workbook.ActiveSheet as Worksheet;
         _workbook.Activate();
         if (activeSheet != null)
         {
            activeSheet.Activate();
         }
      }

      /// <summary>
      /// This method deletes the active sheet if it is a statement, otherwise only the sheet is removed.
      /// </summary>
      public void DeleteStatement()
      {
         Worksheet activeSheet = _workbook.ActiveSheet as Worksheet;
         if (activeSheet != null)
         {
            FsdSheet currentSheet = GetSheetForCodeName(activeSheet.CodeName);

            // The last statement sheet cannot be removed. Any other statement sheet is emptied and
            // returned to the pool rather than deleted, so the fixed set of backing sheets is
            // kept.
            if (currentSheet != null)
            {
               //if all the statements/sheets have not been deleted
               if (_usedSheets.Count > 1)
               {
                  //ask the user if statement should really be deleted
                  DialogResult result = OpsManager.Show(
                     Resources.WarnDeleteSheet,
                     Resources.DeleteSheetCaption,
                     MessageBoxButtons.OKCancel,
                     MessageBoxIcon.Warning,
                     MessageBoxDefaultButton.Button2);

                  if (result == DialogResult.OK)
                  {
                     // Reset the backing worksheet.
                     Microsoft.Office.Tools.Excel.Worksheet vstoSheet = GetVstoSheet(activeSheet);
                     ReleaseSheet(vstoSheet);

                     _workbook.StatementBook.RemoveStatement(currentSheet.Statement);
                     _sheets.Remove(currentSheet);
                     currentSheet.UnprotectSheet();
                     currentSheet.ReleaseWorksheet();
                     // Renamed to an unused generic name so the statement's tab name is free
                     // again.
                     activeSheet.Name = CreateUniqueWorksheetName();
                     Worksheet excelSheet = vstoSheet.InnerObject;
                     excelSheet.Cells.Clear();
                  }
               }
               else
               {
                  OpsManager.Show(
                     Resources.WarnLastSheet,
                     Resources.LastSheetCaption,
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Warning,
                     MessageBoxDefaultButton.Button1);
               }
            }
            else
            {
               // if it's not a statement, just delete the excel sheet
               activeSheet.Delete();
            }
         }
      }

      /// <summary>
      /// Creates a unique name for a worksheet that doen't already exist in the workbook
      /// </summary>
      /// <returns>Unique name for a worksheet in the workbook</returns>
      private string CreateUniqueWorksheetName()
      {
         string sheetName = string.Empty;
         int sheetNumber = 3;       //SheetNames starting with Sheet3
         List<string> currentSheetNames = new List<string>();
         foreach (Worksheet item in _workbook.Worksheets)
         {
            currentSheetNames.Add(item.Name);
         }

         // Numbers climb from 3 until the formatted name is not among the current worksheet names.
         // Contains here is case-sensitive.
         do
         {
            sheetName = string.Format(CultureInfo.CurrentCulture, Resources.ExcelSheetNameFormat, sheetNumber++);
         }
         while (currentSheetNames.Contains(sheetName));
         return sheetName;
      }

      /// <summary>
      /// This method displays a warning to the user that rows have been deleted from FenriVex.
      /// </summary>
      public void DisplayAccountsDeletedMessage(string message)
      {
         // Movement warnings
         if (_showAccountDeletedMessage && !string.IsNullOrEmpty(message))
         {
            StringBuilder newMessage = new StringBuilder();
            newMessage.AppendLine(Resources.DeleteAccountLine1);
            newMessage.AppendLine();
            newMessage.AppendLine(message);
            newMessage.AppendLine(Resources.DeleteAccountLine2);
            newMessage.AppendLine(Resources.DeleteAccountLine3);
            newMessage.AppendLine(Resources.DeleteAccountLine4);
            newMessage.AppendLine();
            newMessage.AppendLine(Resources.DeleteAccountLine5);
            newMessage.AppendLine(Resources.DeleteAccountLine6);
            newMessage.AppendLine(Resources.DeleteAccountLine7);

            using (OneTimeMessage otm = new OneTimeMessage(newMessage.ToString(), Resources.DeleteRowsTitle, false, true))
            {
               otm.ShowDialog();
               ShowAccountDeletedMessage = !otm.DoNotShowAgain;
            }
         }
      }

      /// <summary>
      /// This method displays a warning to the user that rows have been moved within the FenriVex hierarchy.
      /// </summary>
      public void DisplayAccountsMovedMessage(string message)
      {
         // Movement warnings
         if (_showAccountMovedMessage && !string.IsNullOrEmpty(message))
         {
            StringBuilder newMessage = new StringBuilder();
            newMessage.AppendLine(Resources.MoveAccountLine1);
            newMessage.AppendLine(Resources.MoveAccountLine2);
            newMessage.AppendLine(Resources.MoveAccountLine3);
            newMessage.AppendLine();
            newMessage.AppendLine(Resources.MoveAccountLine4);
            newMessage.AppendLine();
            newMessage.AppendLine(Resources.MoveAccountLine5);
            newMessage.Append(message);

            using (OneTimeMessage otm = new OneTimeMessage(newMessage.ToString(), Resources.MoveAccountsTitle, false, true))
            {
               otm.ShowDialog();
               ShowAccountMovedMessage = !otm.DoNotShowAgain;
            }
         }
      }

      /// <summary>
      /// This method displays a list of all accounts discovered in the workbook.
      /// </summary>
      public void DisplayAccountList()
      {
         // Make sure we behave as if dialogs are modal even though they're not so that they can tell what cell they're updating.
         if (_accountListDialog == null)
         {
            // Only one list window exists at a time. Disposed clears the field so the next call
            // creates a new one, while a live window is restored and raised.
            _accountListDialog = new AccountListWindow(this);
            _accountListDialog.Show();
            _accountListDialog.Disposed += AccountListDialogDisposed;
         }
         else
         {
            _accountListDialog.WindowState = FormWindowState.Normal;
            _accountListDialog.BringToFront();
         }
      }

      /// <summary>
      /// This method displays the action pane for the Excel workbook.
      /// </summary>
      /// <param name="enabled">Whether to display the pane; if <b>false</b>, by default FSU statements open with it showing.</param>
      public void DisplayActionPane(bool enabled)
      {
         _workbook.Application.DisplayDocumentActionTaskPane = enabled;
      }

      /// <summary>
      /// This method displays or hides the one-time messages for all the statements in the workbook.
      /// </summary>
      /// <param name="enabled">Whether to show or hide the one-time messages.</param>
      public void DisplayOneTimeMessages(bool enabled)
      {
         // Fields are set directly, bypassing the property setters, so no per-key preference is
         // written here.
         _showAccountMovedMessage = enabled;
         _showAccountDeletedMessage = enabled;
         _showAccountChangedMessage = enabled;
         _showIncompatibleAccounts = enabled;
         _showBasisChangedMessage = enabled;
         _showDifferentBasisUsedMessage = enabled;

         foreach (FsdSheet fsdSheet in _sheets)
         {
            fsdSheet.ShowFormulaChanged = enabled;
         }

         FsdButtonHandler.EnableStatementOneTimeMessages(enabled);
         Preferences.SetNewPreferencesTimestamp();
      }

      /// <summary>
      /// This method brings up the new statement form so the user may add statements to the workbook.
      /// </summary>
      /// <returns><b>true</b> if OK was clicked; <b>false</b> otherwise.</returns>
      public bool DisplayNewStatementDialog()
      {
         NewMultiStatementForm newMultiStatementForm = null;
         bool addedNewStatement = false;

         try
         {
            newMultiStatementForm = new NewMultiStatementForm();

            DialogResult result = newMultiStatementForm.ShowDialog();

            // The forms report acceptance as DialogResult.Yes, not OK.
            if (result == DialogResult.Yes)
            {
               NewMultiStatementData newMultiStatementData = newMultiStatementForm.NewMultiStatementData;
               if (newMultiStatementData != null)
               {
                  CreateNewStatement(newMultiStatementData, false);
                  addedNewStatement = true;
               }
            }
         }
         catch (InvalidOperationException ex)
         {
            throw new FsdException(ErrorMsgResource.UIStartupFailed, ex);
         }
         finally
         {
            if (newMultiStatementForm != null)
            {
               newMultiStatementForm.Dispose();
            }
         }

         return addedNewStatement;
      }

      /// <summary>
      /// This method brings up the new statement form so the user may add statements to the workbook.
      /// </summary>
      /// <returns><b>true</b> if OK was clicked; <b>false</b> otherwise.</returns>
      public bool DisplayAddTemplateDialog(TemplateTypes templateTypes)
      {
         AddTemplateForm addTemplateForm = null;
         bool addedNewStatement = false;

         try
         {
            addTemplateForm = new AddTemplateForm(StatementBook.ReportBasis, StatementBook.ClassFilter, StatementBook.ReportDateRange, templateTypes);

            DialogResult result = addTemplateForm.ShowDialog();

            if (result == DialogResult.Yes)
            {
               NewMultiStatementData newMultiStatementData = addTemplateForm.NewMultiStatementData;
               if (newMultiStatementData != null)
               {
                  // Statements added from templates also get their out-of-balance rows checked.
                  CreateNewStatement(newMultiStatementData, true);
                  addedNewStatement = true;
               }
            }
         }
         catch (InvalidOperationException ex)
         {
            throw new FsdException(ErrorMsgResource.UIStartupFailed, ex);
         }
         finally
         {
            if (addTemplateForm != null)
            {
               addTemplateForm.Dispose();
            }
         }

         return addedNewStatement;
      }

      /// <summary>
      /// This method displays the busy indicator cursor.
      /// </summary>
      /// <param name="enabled">Whether to display the busy indicator cursor.</param>
      public void DisplayBusyIndicator(bool enabled)
      {
         _workbook.Application.Cursor = (enabled) ? XlMousePointer.xlWait : XlMousePointer.xlDefault;
      }

      /// <summary>
      /// Returns the index of an existing sheet with a given statement. This is
      /// stored in a hidden field in the Excel sheet.
      /// </summary>
      /// <param name="worksheet">Worksheet for which the index is required.</param>
      /// <returns>The index of the element in the hidden worksheet that stores
      /// the statement field (-1 if not found).</returns>
      public int GetSheetIndex(ISheet worksheet)
      {
         if (worksheet != null)
         {
            FsdSheet fsdSheet = worksheet as FsdSheet;
            // Looked up by statement name in the book's hidden-field map. Null sheets, sheets that
            // are not FsdSheets and unmapped names all give -1.
            if (fsdSheet != null
             && fsdSheet.Statement != null
             && _workbook.StatementBook.HiddenFieldMap.ContainsKey(fsdSheet.Statement.Name))
            {
               return _workbook.StatementBook.HiddenFieldMap[fsdSheet.Statement.Name];
            }
         }

         return -1;
      }

      /// <summary>
      /// This method inserts and creates a new statement sheet from an xml file.
      /// </summary>
      /// <param name="xmlFilePath">The xml file path.</param>
      public void InsertFromXml(string xmlFilePath)
      {
         _workbook.Application.ScreenUpdating = false;

         // Add an additional worksheet and insert
         FsdLogger.LogMessage("Importing  xml statement: " + xmlFilePath);
         SetStatusMessage(StatusMsgResource.OpeningStatement);

         string returnMessage;
         // With false, each imported statement goes on a new pooled sheet and takes the book's
         // date range and basis.
         if (!InsertWorksheetFromXml(xmlFilePath, false, out returnMessage))
         {
            OpsManager.WarningMessage(returnMessage, ErrorMsgResource.Import2010Failed);
         }
         else
         {
            OnSelectedSheetChanged(this, new SheetEventArgs(_activeSheet));
         }

         SetStatusMessage(StatusMsgResource.Ready);

         _workbook.Application.ScreenUpdating = true;
      }

      /// <summary>
      /// Inserts a converted QSM statement.
      /// </summary>
      /// <param name="qsmFilePath">The path of the qsm file to insert.</param>
      public void InsertFromQsm(string qsmFilePath)
      {
         _workbook.Application.ScreenUpdating = false;
         InsertWorksheetFromQsm(qsmFilePath);
         _workbook.Application.ScreenUpdating = true;
      }

      /// <summary>
      /// Refreshes all statements.
      /// </summary>
      public void RefreshQBData()
      {
         _workbook.Application.ScreenUpdating = false;

         // Refresh user preferences
         if (Preferences.PreferencesHaveChanged())
         {
            // Changed preferences are applied before the reload so the reload uses them.
            UpdatePreferences();
         }

         _workbook.StatementBook.ReloadQBData();
         // Out-of-balance checks need the reloaded amounts; after them, the client info file is
         // rewritten.
         SetOutOfBalanceVisibility();
         SavePrintPreviewInfo();

         _workbook.Application.ScreenUpdating = true;
      }

      /// <summary>
      /// This method sets the column header repeat row option each page.
      /// </summary>
      /// <param name="enable">Whethter to enable or disable repeating the column header.</param>
      public void RepeatColumnHeader(bool enable)
      {
         _workbook.Application.ScreenUpdating = false;
         foreach (FsdSheet currentSheet in _sheets)
         {
            currentSheet.RepeatColumnHeader(enable);
         }
         _workbook.Application.ScreenUpdating = true;
      }

      /// <summary>
      /// This method resets and redraws the statement tables, etc.
      /// </summary>
      /// <param name="statement">The statement to reset with.</param>
      public void ResetStatement(Statement statement)
      {
         _workbook.Application.ScreenUpdating = false;

         // Determine the current activeSheet and reset the statements
         _activeSheet.ResetStatement(statement);

         _workbook.StatementBook.ActiveStatement = statement;

         // Sending null first makes listeners treat the same sheet as a fresh selection.
         OnSelectedSheetChanged(this, new SheetEventArgs(null));
         OnSelectedSheetChanged(this, new SheetEventArgs(_activeSheet));

         _workbook.Application.ScreenUpdating = true;
      }

      /// <summary>
      /// This method rolls up the selected accounts and updates the balances.
      /// </summary>
      public void RollupSelectedRows()
      {
         // Getting accounts selected for rollup
         AccountCollection accounts = _activeSheet.GetRollupAccounts();

         // No selected accounts means no rollup and no compatibility prompt.
         if (accounts.Count > 0 && AreAccountsValidForRollup(accounts))
         {
            _activeSheet.RollupSelectedRows();
         }
      }

      /// <summary>
      /// This method saves the workbook.
      /// </summary>
      public void Save()
      {
         _workbook.Save();
      }

      /// <summary>
      /// This method saves the workbook with the given file name.
      /// </summary>
      /// <param name="fileName">The file name of the workbook to save as.</param>
      public void SaveAs(string fileName)
      {
         try
         {
            _workbook.SaveAs(fileName, XlFileFormat.xlWorkbookNormal, Type.Missing, Type.Missing, false, false, XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
         }
         catch (COMException ex)
         {
            // A COM failure is logged and the caption is left unchanged.
            FsdLogger.LogException(ex);
            return;
         }

         _workbook.Application.Caption = _workbook.Name;
      }

      /// <summary>
      /// This method saves the active statement as a template.
      /// </summary>
      /// <param name="fileName">The file name of the template.</param>
      /// <param name="templateName">The name of the template.</param>
      public void SaveAsTemplate(string fileName, string templateName)
      {
         if (string.IsNullOrEmpty(fileName))
         {
            throw new ArgumentNullException("fileName");
         }

         if (string.IsNullOrEmpty(templateName))
         {
            throw new ArgumentNullException("templateName");
         }

         if (_activeSheet != null)
         {
            _activeSheet.SaveAsTemplate(fileName, templateName);
         }
      }

      /// <summary>
      /// This method saves the workbook with the given file name without securing the statement.
      /// </summary>
      /// <param name="fileName">The file name of the workbook to save as.</param>
      public void SaveCopyWithoutRestrictionAs(string fileName)
      {
         // The copy is written while statement sheets are unprotected, and the open workbook is
         // protected again afterwards.
         UnprotectSheets();
         _workbook.SaveCopyAs(fileName);
         ProtectSheets();
      }

      /// <summary>
      /// Saves the client info in xml format so it can be imported to the Reset screen.
      /// </summary>
      private void SavePrintPreviewInfo()
      {
         // The reset screen expects the xml file to be named <FolderName>_ClientInfo.xml in the working folder.
         string clientInfoPath = Path.GetDirectoryName(_workbook.FullName);
         // The file is named after the workbook's own folder: for '...\Reports\Book.xls' it is
         // '...\Reports\Reports_ClientInfo.xml'. Client info is fetched from FenriVex each time,
         // not taken from the book.
         clientInfoPath = Path.Combine(clientInfoPath, Path.GetFileName(clientInfoPath) + "_ClientInfo.xml");

         // Get the updated client information and save it.
         ClientInfo clientInfo = QBDataAccess.GetClientCompanyInfo();
         ClientInfo.Write(clientInfoPath, clientInfo);
      }

      /// <summary>
      /// Gets and sets if the report has been displayed by dividing.
      /// </summary>
      /// <param name="divideBy">The divisor used to balance.</param>
      public void SetDivideBy(string divideBy)
      {
         if (string.IsNullOrEmpty(divideBy))
         {
            return;
         }

         // Report-specific
         if (!int.TryParse(divideBy, out _divideBy))
         {
            _divideBy = 1;
         }

         if (_workbook != null && _workbook.StatementBook != null)
         {
            _workbook.StatementBook.DivideBy = _divideBy;
            // The report's own preferences are what the book saves and reads back on open.
            _reportSpecificPreferences.DivideBy = _divideBy;
            _workbook.StatementBook.ReportSpecificPreferences = _reportSpecificPreferences;
         }
      }

      /// <summary>
      /// Handles when the statement bases changes.
      /// </summary>
      /// <param name="basis">The new basis.</param>
      public void SetStatementBasis(Basis basis)
      {
         Dictionary<StatementTypes, string> messages = _workbook.StatementBook.UpdateBasis(basis);
         for (int offset = 0; offset < BasisFieldCount; offset++) FsdDataSheetHelper.UpdateBasis(basis, offset);

         // Display a message for each statement type that didn't update
         foreach (string message in messages.Values)
         {
            // The flag is re-read for each message, so once do-not-show-again is ticked, the
            // remaining messages are skipped.
            if (_showBasisChangedMessage)
            {
               using (OneTimeMessage otm = new OneTimeMessage(message, Resources.ChangedBasisStatusTitle, false, false))
               {
                  otm.ShowDialog();
                  ShowBasisChangedMessage = !otm.DoNotShowAgain;
               }
            }
         }
      }

      /// <summary>
      /// Handles when the statement date range changes.
      /// </summary>
      /// <param name="dateRange">The new date range to use.</param>
      public void SetStatementDateRange(DateRange dateRange)
      {
         _workbook.StatementBook.UpdateDateRange(dateRange);
         FsdDataSheetHelper.UpdateDates(dateRange);
      }

      /// <summary>
      /// Handles updating client classes for accounts
      /// </summary>
      /// <param name="classFilter">The new class names to use.</param>
      public void SetStatementClassFilter(FilterNamesCollection classFilter)
      {
         _workbook.StatementBook.UpdateAllStatementsClass(classFilter);
      }

      /// <summary>
      /// This method sets the status bar text.
      /// </summary>
      /// <param name="message">The new message the status bar will display.</param>
      /// <returns>The value of the previous message displayed.</returns>
      public object SetStatusMessage(object message)
      {
         if (message == null)
         {
            throw new ArgumentNullException("message");
         }

         // no need to unprotect worksheet, since we're only changing the status bar
         object oldMessage = _workbook.Application.StatusBar;
         // Returns the previous text so callers can put it back.
         _workbook.Application.StatusBar = message;
         return oldMessage;
      }

      /// <summary>
      /// This method sets whether the entire workbook should be updated or only the current sheets.
      /// </summary>
      /// <param name="enabled">Whether to update all statements.</param>
      public void SetUpdateAllStatements(bool enabled)
      {
         if (_workbook != null && _workbook.StatementBook != null)
         {
            _workbook.StatementBook.UpdateAllStatements = enabled;
         }
      }

      /// <summary>
      /// Hide the zero balance rows if the user hasn't asked to display them
      /// </summary>
      public void SetZeroBalanceRowVisibility(bool visible)
      {
         foreach (FsdSheet sheet in _sheets)
         {
            if (sheet != null)
            {
               sheet.DisplayZeroBalanceRows(visible);
            }
         }
      }

      /// <summary>
      /// This method displays the out-of-balance row for all statements if they are out-of-balance or hides
      /// them if they're not out-of-balance.
      /// </summary>
      private void SetOutOfBalanceVisibility()
      {
         // This works in two passes. Each sheet first checks its own balance; if any showed an
         // out-of-balance row, sheets of type OutOfBalanceRows are then updated with rounding.
         bool statementsWereRounded = false;
         foreach (FsdSheet currentSheet in _sheets)
         {
            if (currentSheet != null)
            {
               Collection<double> outOfBalanceValues = new Collection<double>();
               if (currentSheet.DisplayOutOfBalanceRow(outOfBalanceValues))
               {
                  currentSheet.VerifyOutOfBalance(outOfBalanceValues, _divideBy, _showDecimal);
                  statementsWereRounded = true;
               }
            }
         }

         // We have to line up the other statements if there were rounding adjustments.
         if (statementsWereRounded)
         {
            foreach (FsdSheet currentSheet in _sheets)
            {
               if (currentSheet.Statement != null && currentSheet.Statement.StatementTypes == StatementTypes.OutOfBalanceRows)
               {
                  currentSheet.UpdateWithRounding(_divideBy, _showDecimal);
               }
            }
         }
      }

      /// <summary>
      /// This method sets the current report preferences for inactive accounts.
      /// </summary>
      /// <param name="enabled">Whether to show inactive accounts on the reports used.</param>
      public void ShowInactiveAccounts(bool enabled)
      {
         _showInactiveAccounts = enabled;
         if (_workbook.StatementBook != null)
         {
            _workbook.StatementBook.ShowInactiveAccounts = _showInactiveAccounts;
         }
      }

      /// <summary>
      /// Updates all headers and footers on all sheets based on current workbook settings
      /// </summary>
      public void UpdateAllHeadersAndFooters()
      {
         Stylesheet loadedSheet = GetCurrentStyles();
         foreach (FsdSheet currentSheet in _sheets)
         {
            // overwrite the header for each sheet
            if (currentSheet != null)
            {
               currentSheet.UpdateHeader(loadedSheet);
               currentSheet.UpdateFooter(loadedSheet);
            }
         }
      }

      /// <summary>
      /// Updates all headers on all sheets based on current workbook settings
      /// </summary>
      public void UpdateAllHeaders()
      {
         Stylesheet loadedSheet = GetCurrentStyles();
         foreach (FsdSheet currentSheet in _sheets)
         {
            // overwrite the header for each sheet
            if (currentSheet != null)
            {
               currentSheet.UpdateHeader(loadedSheet);
            }
         }
      }

      /// <summary>
      /// Updates all footers on all sheets based on current workbook settings
      /// </summary>
      public void UpdateAllFooters()
      {
         Stylesheet loadedSheet = GetCurrentStyles();
         foreach (FsdSheet currentSheet in _sheets)
         {
            // overwrite the footer for each sheet
            if (currentSheet != null)
            {
               currentSheet.UpdateFooter(loadedSheet);
            }
         }
      }

      /// <summary>
      /// Updates the user attributes to reflect the data in the accountant info sheet.
      /// </summary>
      public void UpdateAccountantInfo()
      {
         FsdDataSheetHelper.UpdateAccountantInfo();
      }

      /// <summary>
      /// Updates the data on the hidden preferences worksheet.
      /// </summary>
      public void UpdatePreferences()
      {
         //save updated timestamp
         Preferences.UpdatePreferencesTimestamp();

         UpdateAccountantInfo();
         UpdateFormatting();
      }

      /// <summary>
      /// Updates the data on the hidden preferences worksheet according to the report-specific preferences
      /// </summary>
      public void UpdateReportPreferences()
      {
         UpdateReportSpecificSettings();
      }

      /// <summary>
      /// Updates the names of all statements based on the current excel workbook name.
      /// </summary>
      public void UpdateStatementNames()
      {
         foreach (FsdSheet currentSheet in _sheets)
         {
            currentSheet.UpdateStatementName();
         }
      }

      /// <summary>
      /// This method quits the Excel instance if possible.
      /// </summary>
      public void Quit()
      {
         _workbook.Application.Quit();
      }

      /// <summary>
      /// This method loads the given stylesheet, thus modifying any currently open statements.
      /// </summary>
      /// <param name="loadedSheet">The stylesheet to load.</param>
      public void ApplyStylesheet(Stylesheet loadedSheet)
      {
         if (loadedSheet == null)
         {
            throw new ArgumentNullException("loadedSheet");
         }

         UnprotectSheets();
         _workbook.Application.ScreenUpdating = false;
         // Order matters here. Styles are loaded first, then cached under the stylesheet's name
         // and path, and headers and footers are then rebuilt from that cache.
         foreach (Fsd.Common.Style style in loadedSheet.Styles)
         {
            LoadStyle(style);
         }

         // Update the styles just loaded
         CacheCurrentStyles(loadedSheet.Name, loadedSheet.Path);


         // overwrite headers of all sheets
         UpdateAllHeadersAndFooters();

         _workbook.Application.ScreenUpdating = true;
         ProtectSheets();
      }

      /// <summary>
      ///  This method applies the number formats to the amount styles, thus modifying any currently open statements.
      /// </summary>
      public void ApplyNumberFormats(bool showDecimal, NegativeFormat negativeFormat, ZeroFormat zeroFormat)
      {
         // The fields below are set before the loop because SetStyleNumberFormat reads them, not
         // the parameters.
         UnprotectSheets();
         _workbook.Application.ScreenUpdating = false;

         // Update the current settings
         _showDecimal = showDecimal;
         _negativeFormat = negativeFormat;
         _zeroFormat = zeroFormat;

         // Check all style names based on prefix of "Amounts" since that's what style formats we need to tweak.
         foreach (Style style in _workbook.Styles)
         {
            // Matches five style-name prefixes, ignoring case.
            if (style.Name.StartsWith(Resources.StyleAmounts, StringComparison.CurrentCultureIgnoreCase)
             || style.Name.StartsWith(Resources.StyleSubtotalAmounts, StringComparison.CurrentCultureIgnoreCase)
             || style.Name.StartsWith(Resources.StyleGroupTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
             || style.Name.StartsWith(Resources.StyleGroupSubTotalAmounts, StringComparison.CurrentCultureIgnoreCase)
             || style.Name.StartsWith(Resources.StyleTotalAmounts, StringComparison.CurrentCultureIgnoreCase))
            {
               SetStyleNumberFormat(style);
            }
         }

         // Update the cached styles
         CacheCurrentStyles("", "");

         // Save the new display decimal setting in the workbook statement since this effects out of balance row.
         if (_workbook.StatementBook != null)
         {
            _workbook.StatementBook.DecimalVisible = showDecimal;
         }
         SetOutOfBalanceVisibility();

         _workbook.Application.ScreenUpdating = true;
         ProtectSheets();
      }

      /// <summary>
      /// Inserts a new style to the Excel workbook based on an existing style
      /// </summary>
      /// <param name="styleName">The name of the style to add.</param>
      /// <returns>Result of the insertion.</returns>
      public bool InsertStyle(string styleName)
      {
         bool created = false;

         UnprotectSheets();
         try
         {
            // The family is chosen by prefix, and a name outside the four families creates
            // nothing. Errors are logged and reported as false, and the sheets are protected again
            // in every case.
            if (!string.IsNullOrEmpty(styleName))
            {
               // Find the named style we want to copy from
               if (styleName.StartsWith(_subtotalAmountReference, StringComparison.CurrentCultureIgnoreCase))
               {
                  created = CreateSubtotalAmountStyle(styleName);
               }
               else if (styleName.StartsWith(_subtotalPercentReference, StringComparison.CurrentCultureIgnoreCase))
               {
                  created = CreateSubtotalPercentStyle(styleName);
               }
               else if (styleName.StartsWith(_totalAmountsReference, StringComparison.CurrentCultureIgnoreCase))
               {
                  created = CreateTotalAmountStyle(styleName);
               }
               else if (styleName.StartsWith(_totalPercentReference, StringComparison.CurrentCultureIgnoreCase))
               {
                  created = CreateTotalPercentStyle(styleName);
               }
            }
         }
         catch (Exception ex)
         {
            FsdLogger.LogException(ex);
         }

         ProtectSheets();

         return created;
      }

      /// <summary>
      /// Create a subtotal amount named style dynamically
      /// </summary>
      /// <param name="styleName">The name of the style to create.</param>
      /// <returns>The result of the creation.</returns>
      private bool CreateSubtotalAmountStyle(string styleName)
      {
         bool created = false;

         // The reference style itself is never recreated. It must already exist, since every
         // variant is copied from it. Names are matched ignoring case.
         if (!string.IsNullOrEmpty(styleName) && !string.Equals(styleName, _subtotalAmountReference, StringComparison.CurrentCultureIgnoreCase))
         {
            Style defaultStyle = FindStyle(_subtotalAmountReference);

            if (defaultStyle != null)
            {
               Fsd.Common.Style defaultFsdStyle = new Fsd.Common.Style(defaultStyle);
               Fsd.Common.Style newFsdStyle = null;
               if (string.Equals(styleName, _subtotalAmountsC, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateDollarWithoutUnderline(defaultFsdStyle, _subtotalAmountsC);
               }
               else if (string.Equals(styleName, _subtotalAmountsCDU, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateDollarWithDoubleUnderline(defaultFsdStyle, _subtotalAmountsCDU);
               }
               else if (string.Equals(styleName, _subtotalAmountsCU, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateDollarWithUnderline(defaultFsdStyle, _subtotalAmountsCU);
               }
               else if (string.Equals(styleName, _subtotalAmountsDU, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateDoubleUnderlineWithoutDollar(defaultFsdStyle, _subtotalAmountsDU);
               }
               else if (string.Equals(styleName, _subtotalAmountsP, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateNoDollarOrUnderline(defaultFsdStyle, _subtotalAmountsP);
               }

               if (newFsdStyle != null)
               {
                  Style newExcelStyle = _workbook.Styles.Add(styleName, Type.Missing);
                  // IncludeProtection is turned off so applying the style does not change a cell's
                  // locking.
                  newExcelStyle.IncludeProtection = false;
                  newFsdStyle.ToExcel(newExcelStyle);
                  created = true;
               }
            }
         }

         return created;
      }

      /// <summary>
      /// Create a subtotal percent named style dynamically
      /// </summary>
      /// <param name="styleName">The name of the style to create.</param>
      /// <returns>The result of the creation.</returns>
      private bool CreateSubtotalPercentStyle(string styleName)
      {
         bool created = false;

         if (!string.IsNullOrEmpty(styleName) && !string.Equals(styleName, _subtotalPercentReference, StringComparison.CurrentCultureIgnoreCase))
         {
            Style defaultStyle = FindStyle(_subtotalPercentReference);

            if (defaultStyle != null)
            {
               Fsd.Common.Style defaultFsdStyle = new Fsd.Common.Style(defaultStyle);
               Fsd.Common.Style newFsdStyle = null;
               if (string.Equals(styleName, _subtotalPercentDU, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateDoubleUnderlineWithoutDollar(defaultFsdStyle, _subtotalPercentDU);
               }
               else if (string.Equals(styleName, _subtotalPercentP, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateNoDollarOrUnderline(defaultFsdStyle, _subtotalPercentP);
               }

               if (newFsdStyle != null)
               {
                  // Same creation steps as the subtotal amount styles.
                  Style newExcelStyle = _workbook.Styles.Add(styleName, Type.Missing);
                  newExcelStyle.IncludeProtection = false;
                  newFsdStyle.ToExcel(newExcelStyle);
                  created = true;
               }
            }
         }

         return created;
      }

      /// <summary>
      /// Create a total amount named style dynamically
      /// </summary>
      /// <param name="styleName">The name of the style to create.</param>
      /// <returns>The result of the creation.</returns>
      private bool CreateTotalAmountStyle(string styleName)
      {
         bool created = false;

         if (!string.IsNullOrEmpty(styleName) && !string.Equals(styleName, _totalAmountsReference, StringComparison.CurrentCultureIgnoreCase))
         {
            Style defaultStyle = FindStyle(_totalAmountsReference);

            if (defaultStyle != null)
            {
               Fsd.Common.Style defaultFsdStyle = new Fsd.Common.Style(defaultStyle);
               Fsd.Common.Style newFsdStyle = null;
               if (string.Equals(styleName, _totalAmountsC, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateDollarWithoutUnderline(defaultFsdStyle, _totalAmountsC);
               }
               else if (string.Equals(styleName, _totalAmountsCU, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateDollarWithUnderline(defaultFsdStyle, _totalAmountsCU);
               }
               else if (string.Equals(styleName, _totalAmountsDU, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateDoubleUnderlineWithoutDollar(defaultFsdStyle, _totalAmountsDU);
               }
               else if (string.Equals(styleName, _totalAmountsP, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateNoDollarOrUnderline(defaultFsdStyle, _totalAmountsP);
               }
               else if (string.Equals(styleName, _totalAmountsU, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateUnderlineWithoutDollar(defaultFsdStyle, _totalAmountsU);
               }

               if (newFsdStyle != null)
               {
                  Style newExcelStyle = _workbook.Styles.Add(styleName, Type.Missing);
                  newExcelStyle.IncludeProtection = false;
                  newFsdStyle.ToExcel(newExcelStyle);
                  created = true;
               }
            }
         }

         return created;
      }

      /// <summary>
      /// Create a total percent named style dynamically
      /// </summary>
      /// <param name="styleName">The name of the style to create.</param>
      /// <returns>The result of the creation.</returns>
      private bool CreateTotalPercentStyle(string styleName)
      {
         bool created = false;

         if (!string.IsNullOrEmpty(styleName) && !string.Equals(styleName, _totalPercentReference, StringComparison.CurrentCultureIgnoreCase))
         {
            Style defaultStyle = FindStyle(_totalPercentReference);
            if (defaultStyle != null)
            {
               Fsd.Common.Style defaultFsdStyle = new Fsd.Common.Style(defaultStyle);
               Fsd.Common.Style newFsdStyle = null;
               if (string.Equals(styleName, _totalPercentP, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateNoDollarOrUnderline(defaultFsdStyle, _totalPercentP);
               }
               else if (string.Equals(styleName, _totalPercentU, StringComparison.CurrentCultureIgnoreCase))
               {
                  newFsdStyle = Stylesheet.CreateUnderlineWithoutDollar(defaultFsdStyle, _totalPercentU);
               }

               if (newFsdStyle != null)
               {
                  Style newExcelStyle = _workbook.Styles.Add(styleName, Type.Missing);
                  newExcelStyle.IncludeProtection = false;
                  newFsdStyle.ToExcel(newExcelStyle);
                  created = true;
               }
            }
         }

         return created;
      }

      /// <summary>
      /// Searches for specific Excel style based on the style name
      /// </summary>
      /// <param name="styleName">Name of the style to search for</param>
      /// <returns>The style if found</returns>
      private Style FindStyle(string styleName)
      {
         Style foundStyle = null;
         foreach (Style currentStyle in _workbook.Styles)
         {
            // Scans for a match ignoring case, then fetches the style by the requested name.
            if (string.Equals(currentStyle.Name, styleName, StringComparison.CurrentCultureIgnoreCase))
            {
               foundStyle = _workbook.Styles[styleName];
               foundStyle.IncludeProtection = false;
               break;
            }
         }

         return foundStyle;
      }

      /// <summary>
      /// This method loads the style reset by the user.
      /// </summary>
      /// <param name="style">The new style to load.</param>
      public void LoadStyle(Fsd.Common.Style style)
      {
         if (style == null)
         {
            return;
         }

         UnprotectSheets();

         bool styleFound = false;

         Style excelStyle = null;

         // An existing style is found ignoring case; otherwise one is added under the incoming
         // name.
         foreach (Style currentStyle in _workbook.Styles)
         {
            if (string.Equals(currentStyle.Name, style.Name, StringComparison.CurrentCultureIgnoreCase))
            {
               styleFound = true;
               excelStyle = _workbook.Styles[style.Name];
               excelStyle.IncludeProtection = false;
               break;
            }
         }

         if (!styleFound)
         {
            excelStyle = _workbook.Styles.Add(style.Name, Type.Missing);
            excelStyle.IncludeProtection = false;
         }

         // Update the style with the new settings
         style.ToExcel(excelStyle);

         // ensure all scale and locked props are correct
         excelStyle.IncludeProtection = false;
         // Both are set after ToExcel so they override whatever the stylesheet carried.
         excelStyle.Locked = false;

         // set the styleName
         if (style.Name.StartsWith(Resources.StyleAmounts))
         {
            // Amount styles get the current decimal, negative and zero settings on top of the
            // stylesheet's format. The prefix test above is case-sensitive.
            SetStyleNumberFormat(excelStyle);
         }

         // ensure proper alignment and wrap text options
         if (style.Name.Equals(Resources.StyleColumnHeader, StringComparison.CurrentCultureIgnoreCase)
          || style.Name.Equals(Resources.StyleHeader3, StringComparison.CurrentCultureIgnoreCase))
         {
            excelStyle.WrapText = true;
         }

         ProtectSheets();
      }

      /// <summary>
      /// This method gets the styles for the active workbook and its sheets.
      /// </summary>
      /// <returns>A stylesheet containing the styles from the active workbook.</returns>
      public Stylesheet GetCurrentStyles()
      {
         // Built on first use.
         if (_cachedStylesheet == null)
         {
            CacheCurrentStyles("", "");
         }

         return _cachedStylesheet;
      }

      /// <summary>
      /// Caches the current styles.
      /// </summary>
      public void CacheCurrentStyles(string name, string path)
      {
         // With no name or path given, the cached ones are kept, or the default stylesheet's are
         // used when nothing is cached yet. The snapshot copies every style in the workbook.
         if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(path))
         {
            if (_cachedStylesheet != null)
            {
               name = _cachedStylesheet.Name;
               path = _cachedStylesheet.Path;
            }
            else
            {
               name = PreferenceInfo.DefaultStylesheetFileName;
               path = FilePath.DefaultStyleSheetFolder;
            }
         }

         Stylesheet stylesheet = new Stylesheet();

         foreach (Style excelStyle in _workbook.Styles)
         {
            Fsd.Common.Style newStyle = new Fsd.Common.Style(excelStyle);
            stylesheet.Styles.Add(newStyle);
         }

         stylesheet.Name = name;
         stylesheet.Path = path;
         _cachedStylesheet = stylesheet;
      }

      /// <summary>
      /// Protect all the sheets in the workbook.
      /// </summary>
      private void ProtectSheets()
      {
         // Only statement sheets are covered; other sheets are left as they are.
         foreach (FsdSheet stmt in _sheets)
         {
            stmt.ProtectSheet();
         }
      }

      /// <summary>
      /// Unprotect all the sheets in the workbook.
      /// </summary>
      private void UnprotectSheets()
      {
         foreach (FsdSheet stmt in _sheets)
         {
            stmt.UnprotectSheet();
         }
      }

      #endregion Public methods

      #region Basic disposer

      /// <summary>
      /// This method performs deallocation of resources as needed, essentially closing the
      /// database connection.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// This method performs deallocation of resources as needed, essentially closing the
      /// database connection.
      /// </summary>
      /// <param name="disposing">Whether this is being called from the Dispose method (on the IDispose interface) or the finalizer (on a garbage collection).</param>
      protected virtual void Dispose(bool disposing)
      {
         // Repeated calls do nothing.
         if (_isDisposed == false)
         {
            // The connection is closed on both paths; the forms are touched only when called from
            // Dispose.
            QBDataAccess.CloseConnection();

            if (disposing)
            {
               // Call to popup forms from workbook, such as account list, need to be explicitly removed, otherwise excel does not unload the addin.
               if (_accountListDialog != null)
               {
                  _accountListDialog.Close();
               }

               if (_actionPane != null)
               {
                  _actionPane.Dispose();
               }
            }

            // this object has been disposed.
            _isDisposed = true;
         }
      }

      #endregion Basic disposer
   }
}
