using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Fsd.Common;
using Fsd.Common.QBAccess;
using Fsd.Common.QBAccess.Types;
using StatementModel.Events;
using StatementModel.Properties;

namespace StatementModel {
    /// <summary>
    /// Contains the statements and account information for a client.
    /// </summary>
    [Serializable]
    public class StatementBook {
        /// <summary>
        /// Prefix of the resource keys holding the default statement names.
        /// </summary>
        private const string _statementLookupPrefix = "StatementType";
        /// <summary>
        /// Error when the statement book cannot be written.
        /// </summary>
        private const string WriteErrorMessage = "Unable to write statement book to ";
        /// <summary>
        /// Error when the statement book cannot be read.
        /// </summary>
        private const string ReadErrorMessage = "Unable to read statement book ";

        #region Private Fields
        /// <summary>
        /// Client's name.
        /// </summary>
        private string _statementName;
        /// <summary>
        /// Account information from FenriVex.
        /// </summary>
        private AccountCollection _accounts;
        /// <summary>
        /// Names of all the client's classes.
        /// </summary>
        private FilterNamesCollection _classNames;
        /// <summary>
        /// Names of all the client's jobs.
        /// </summary>
        private FilterNamesCollection _jobNames;
        /// <summary>
        /// FenriVex report customisation information.
        /// </summary>
        [NonSerialized]
        private ClientInfo _clientInfo;
        /// <summary>
        /// If all the statements in this book should be updated when QB data 
        /// is refreshed.
        /// </summary>
        private bool _updateAllStatements;
        /// <summary>
        /// The report statement being edited by the reporter.
        /// </summary>
        private Statement _activeStatement;
        /// <summary>
        /// Report Statements and their associated information to create
        /// reports for the client.
        /// </summary>
        private Collection<Statement> _statements;
        /// <summary>
        /// List of statements that have open changes in them.  These statements
        /// should get refreshed.
        /// </summary>
        private Collection<Statement> _dirtyStatements;
        /// <summary>
        /// A list of the documents that the client needs to send to the 
        /// accountant.
        /// </summary>
        private Collection<string> _documents;
        /// <summary>
        /// A list of the names of each report in the book.  This way the cell
        /// range can be given a unique name.
        /// </summary>
        private Collection<string> _namesInUse;
        /// <summary>
        /// List of the statements in the order they are to be printed.  This
        /// is for the user's sake only.  It will not always be current.
        /// </summary>
        private List<string> _printOrder;
        /// <summary>
        /// Set to true if the statement book is to be printed as one, 
        /// continuous report.
        /// </summary>
        private bool _continuousPageNumbering;
        /// <summary>
        /// The index of the statement where the page numbering will start from.
        /// </summary>
        private int _startPageNumberingIndex;
        /// <summary>
        /// Set to true if the client's header is to be printed.
        /// </summary>
        private bool _headerEnabled;
        /// <summary>
        /// Set to true if the client's footer is to be printed.
        /// </summary>
        private bool _footerEnabled;
        /// <summary>
        /// Basis used to refresh the report.
        /// </summary>
        private Basis _reportBasis;
        /// <summary>
        /// FenriVex class names filter list for all report statements.
        /// </summary>
        private FilterNamesCollection _classFilter;
        /// <summary>
        /// Date to refresh report to.
        /// </summary>
        private DateRange _reportDateRange;
        /// <summary>
        /// Dictionary of statement name to field location.
        /// </summary>
        private SerializableDictionary<string, int> _hiddenFieldMap;
        /// <summary>
        /// Optional report preferences for each report, for a given level of the heirarchy (book, statement, column
        /// </summary>
        private ReportPreferences _reportSpecificPreferences;
        /// <summary>
        /// Adds inactive accounts to the report statements.
        /// TRUE to add inactive accounts.
        /// FALSE to not add inactive accounts.
        /// </summary>
        private bool _showInactiveAccounts;
        private bool _decimalVisible;
        private int _divideBy;
        /// <summary> 
        /// The round off account name.
        /// </summary>
        private string _roundOffAccountName;
        /// <summary>
        /// Checks if the round off account is being updated.
        /// </summary>
        private bool _updatingRoundOffAccount;

        #endregion

        #region Events

        /// <summary>
        /// Raised when accounts used by the statements are missing.
        /// </summary>
        public event EventHandler<AccountEventArgs> AccountMissing;
        /// <summary>
        /// Raised when accounts were added or removed during a refresh.
        /// </summary>
        public event EventHandler<AccountEventArgs> AccountStatusChanged;
        /// <summary>
        /// Raised when a different basis than what is set has been used for an account in the report.  
        /// </summary>
        public event EventHandler<DifferentBasisEventArgs> DifferentBasisUsed;
        /// <summary>
        /// Raised when the client's report customisation information has
        /// changed.
        /// </summary>
        public event EventHandler ClientInfoChanged;
        /// <summary>
        /// Raised when the client class list has changed.
        /// </summary>
        public event EventHandler ClientClassListChanged;
        /// <summary>
        /// Raised when the job list has changed.
        /// </summary>
        public event EventHandler JobListChanged;
        /// <summary>
        /// Raised when the document list changed.
        /// </summary>
        public event EventHandler DocumentListChanged;
        /// <summary>
        /// Raised when the account list has changed.
        /// </summary>
        public event EventHandler AccountListChanged;
        /// <summary>
        /// Raised when a round off account has been changed.
        /// </summary>
        public event EventHandler RoundOffAccountChanged;
        /// <summary>
        /// Raised when the data for the report has become dirty.
        /// </summary>
        public event EventHandler<ReportEventArgs> ReportDirtyChanged;

        #endregion

        #region Public Properties
        /// <summary>
        /// Client's name.
        /// </summary>
        public string StatementName {
            get { return _statementName; }
            set { _statementName = value; }
        }
        /// <summary>
        /// Report Statements and their associated information to create
        /// reports for the client.
        /// </summary>
        public Collection<Statement> Statements {
            get { return _statements; }
        }
        /// <summary>
        /// A list of the documents that the client needs to send to the 
        /// accountant.
        /// </summary>
        public Collection<string> Documents {
            get { return _documents; }
            // Replacing the whole list raises DocumentListChanged, even when the new value is
            // null.
            set {
                _documents = value;
                OnDocumentListChanged();
            }
        }
        /// <summary>
        /// The report statement being edited by the reporter.
        /// </summary>
        public Statement ActiveStatement {
            get { return _activeStatement; }
            set { _activeStatement = value; }
        }
        /// <summary>
        /// If all the statements in this book should be updated when QB data 
        /// is refreshed.
        /// </summary>
        public bool UpdateAllStatements {
            get { return _updateAllStatements; }
            set { _updateAllStatements = value; }
        }
        /// <summary>
        /// Account information from FenriVex.
        /// </summary>
        public AccountCollection Accounts {
            get { return _accounts; }
        }
        /// <summary>
        /// Names of all the client's classes.
        /// </summary>
        public FilterNamesCollection ClassNames {
            get { return _classNames; }
        }
        /// <summary>
        /// Names of all the client's jobs.
        /// </summary>
        public FilterNamesCollection JobNames {
            get { return _jobNames; }
        }
        /// <summary>
        /// FenriVex class names filter list for all report statements.
        /// </summary>
        public FilterNamesCollection ClassFilter {
            get { return _classFilter; }
            set { _classFilter = value; }
        }
        /// <summary>
        /// FenriVex report customisation information.
        /// </summary>
        public ClientInfo ClientInfo {
            get { return _clientInfo; }
            set {
                // A null value is replaced with a new ClientInfo, so this setter never stores
                // null.
                _clientInfo = (value != null) ? value : new ClientInfo();
            }
        }
        /// <summary>
        /// List of the statements in the order they are to be printed.  This
        /// is for the user's sake only.  It will not always be current.
        /// </summary>
        public List<string> PrintOrderList {
            get { return _printOrder; }
            set { _printOrder = value; }
        }
        /// <summary>
        /// Set to true if the statement book is to be printed as one, 
        /// continuous report.
        /// </summary>
        public bool ContinuousPageNumbering {
            get { return _continuousPageNumbering; }
            set { _continuousPageNumbering = value; }
        }
        /// <summary>
        /// The index of the statement where the page numbering will start from.
        /// </summary>
        public int StartPageNumberingIndex {
            get { return _startPageNumberingIndex; }
            set { _startPageNumberingIndex = value; }
        }
        /// <summary>
        /// Set to true if the client's header is to be printed.
        /// </summary>
        public bool HeaderEnabled {
            get { return _headerEnabled; }
            set { _headerEnabled = value; }
        }
        /// <summary>
        /// Set to true if the client's footer is to be printed.
        /// </summary>
        public bool FooterEnabled {
            get { return _footerEnabled; }
            set { _footerEnabled = value; }
        }
        /// <summary>
        /// Basis used to refresh the report.
        /// </summary>
        public Basis ReportBasis {
            get { return _reportBasis; }
            // The setter goes through UpdateBasis and discards the per-type basis messages it
            // returns.
            set { UpdateBasis(value); }
        }
        /// <summary>
        /// Date to refresh report to.
        /// </summary>
        public DateRange ReportDateRange {
            get { return _reportDateRange; }
            set { UpdateDateRange(value); }
        }
        /// <summary>
        /// Optional report preferences for each report, for a given level of the heirarchy (book, statement, column
        /// </summary>
        public ReportPreferences ReportSpecificPreferences {
            set { _reportSpecificPreferences = value; }
            get { return _reportSpecificPreferences; }
        }
        /// <summary>
        /// Adds inactive accounts to the report statements.
        /// TRUE to add inactive accounts.
        /// FALSE to not add inactive accounts.
        /// </summary>
        [XmlIgnore()]
        public bool ShowInactiveAccounts {
            get { return _showInactiveAccounts; }
            set { UpdateInactiveAccounts(value); }
        }
        /// <summary>
        /// If all the balance fields, capital fields and retained earning fields should display decimal places or not.
        /// </summary>
        [XmlIgnore()]
        public bool DecimalVisible {
            get { return _decimalVisible; }
            set { UpdateDecimalVisible(value); }
        }
        /// <summary>
        /// Value for all balance fields to be divided by.
        /// </summary>
        [XmlIgnore()]
        public int DivideBy {
            get { return _divideBy; }
            set { UpdateDivideBy(value); }
        }
        /// <summary>
        /// An empty name is the default, so XmlSerializer leaves the element out when no round-off
        /// account is set.
        /// </summary>
        [DefaultValue("")]
        public string RoundOffAccountName {
            get { return _roundOffAccountName; }
            // Assigning this property always dirties Report statements when the name changes,
            // including during XML deserialization.
            set { SetRoundOffAccountName(value, true); }
        }
        /// <summary>
        /// Determines if a statement in this book is dirty.
        /// </summary>
        public bool IsDirty {
            // This is true while any statement waits in the dirty queue, not when a statement's
            // own IsDirty flag is set.
            get { return (_dirtyStatements.Count > 0); }
        }
        /// <summary>
        /// Dictionary of statement name to field location.
        /// </summary>
        public SerializableDictionary<string, int> HiddenFieldMap {
            get { return _hiddenFieldMap; }
            set { _hiddenFieldMap = value; }
        }
        #endregion

        #region Constructor
        public StatementBook() {
            _statementName = "";
            _statements = new Collection<Statement>();
            _dirtyStatements = new Collection<Statement>();
            _namesInUse = new Collection<string>();
            // A new book updates every statement on refresh. Header and footer printing are on by
            // default.
            _updateAllStatements = true;
            _printOrder = new List<string>();
            _continuousPageNumbering = false;
            _startPageNumberingIndex = 0;
            _documents = new Collection<string>();
            _headerEnabled = true;
            _footerEnabled = true;
            _classFilter = new FilterNamesCollection();
            _reportDateRange = new DateRange();
            _hiddenFieldMap = new SerializableDictionary<string, int>();
            _roundOffAccountName = String.Empty;
            _updatingRoundOffAccount = false;
        }

        public StatementBook(NewStatementData statementData) : this() {
            // FenriVex data is loaded before the first statement is created, because
            // CreateStatement generates from _accounts.
            ReloadQBData();

            _activeStatement = CreateStatement(statementData);
            // The book range and class filter are set after the statement is created, straight to
            // the fields, without going through UpdateDateRange or UpdateAllStatementsClass.
            _reportDateRange = statementData.DateRange;
            _classFilter = statementData.ClassFilter;
        }
        #endregion

        #region Statement Methods

        /// <summary>
        /// Add a statement to the statement book.  If the statement is null
        /// nothing happens.
        /// </summary>
        /// <param name="statement">The statement to add.</param>
        public void AddStatement(Statement statement) {
            // No statement to add
            if (statement == null) {
                return;
            }
            // The name is made unique before the hidden-field slot is picked, because the slot map
            // is keyed by the final name.
            CreateUniqueStatementName(statement);
            SetUniqueHiddenFieldCell(statement);

            _statements.Add(statement);
            statement.StatementBook = this;
            _dirtyStatements.Add(statement);
            statement.IsDirty = true;
            // Each add subscribes the handler. Adding the same instance twice therefore subscribes
            // it twice and lists it twice.
            statement.StatementDirtied += new EventHandler<EventArgs>(this.StatementDirtied);
        }

        /// <summary>
        /// Delete a statement from the book.
        /// </summary>
        /// <param name="statement">The statement to remove.</param>
        public void RemoveStatement(Statement statement) {
            if (statement != null) {
                try {
                    // This runs before the statement is removed from the lists. The name is freed
                    // under its current Name, so renaming a statement after it was added leaves
                    // the old name reserved.
                    statement.StatementDirtied -= new EventHandler<EventArgs>(this.StatementDirtied);
                } catch {
                    // It is possible that an ArgumentException is thrown for 
                    // mismatched event because the StatementDirtied handler has
                    // lost its binding to the StatementBook.
                }
                _statements.Remove(statement);
                // Releasing the name and the hidden-field slot lets a later statement reuse both.
                _namesInUse.Remove(statement.Name);
                _hiddenFieldMap.Remove(statement.Name);
                _dirtyStatements.Remove(statement);
            }
        }

        #endregion

        #region Document Methods

        /// <summary>
        /// Add a document to the document list.  Does not accept a null or
        /// empty string.
        /// </summary>
        /// <param name="document">The name of the document you want to save.
        /// </param>
        public void AddDocument(string document) {
            if (String.IsNullOrEmpty(document)) {
                return;
            }
            // Duplicates are ignored, and the comparison is case-sensitive. The event fires only
            // when a document is actually added.
            if (!_documents.Contains(document)) {
                _documents.Add(document);
                OnDocumentListChanged();
            }
        }

        /// <summary>
        /// Add a document and its path to the document list.  Will not accept
        /// null or empty strings.
        /// </summary>
        /// <param name="documentFileName">Name of the document in the 
        /// Templates folder(not null or empty).</param>
        /// <param name="folderPath">Path to the document in the Templates 
        /// folder(not null or empty).</param>
        public bool AddDocument(string documentFileName, string folderPath) {
            if (String.IsNullOrEmpty(documentFileName) || 
                          String.IsNullOrEmpty(folderPath)) {
                return false;
            }
            // DocumentActions decides whether the template is added, and the event is raised only
            // when it reports success.
            if (DocumentActions.AddTemplateToDocumentList(
                    _documents, documentFileName, folderPath)) {
                OnDocumentListChanged();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a document from the document list.  Does not accept a null
        /// or empty string.
        /// </summary>
        /// <param name="document">The name of the document you want to 
        /// remove.</param>
        public void RemoveDocument(string document) {
            if (String.IsNullOrEmpty(document)) {
                return;
            }
            if (_documents.Contains(document)) {
                _documents.Remove(document);
                OnDocumentListChanged();
            }
        }

        #endregion

        #region Create Statement Methods

        /// <summary>
        /// Create a new statement based on the the new statement data provided.
        /// Sets the statement's data range, basis and class.
        /// </summary>
        /// <param name="newStatementData">Information needed to create a new
        /// statement.</param>
        /// <returns>The newly created statement.</returns>
        public Statement CreateStatement(NewStatementData newStatementData) {
            // Check if the account list hasn't been initialized, which means
            // there is no FenriVex data available
            if (_accounts == null || _accounts.Count == 0) {
                ReloadQBData();
            }

            string templateFile = FilePath.GetTemplateFileLocation(
                newStatementData.TemplateFileName,
                newStatementData.TemplateLocation);
            // An empty template path returns null without raising any event.
            if (string.IsNullOrEmpty(templateFile)) {
                return null;
            }

            Template template = Template.Load(templateFile,
                newStatementData.StatementType);
            Statement statement = template.GenerateStatement(_accounts, this);

            statement.DateRange = newStatementData.DateRange;
            statement.Basis = newStatementData.Basis;
            statement.UpdateAllColumnsClass(newStatementData.ClassFilter);
            
            // The statement name is replaced with the resource string keyed by the prefix plus the
            // statement type. AddStatement then makes it unique by appending a counter.
            statement.Name = Properties.Resources.ResourceManager.GetString(_statementLookupPrefix + statement.StatementTypes.ToString());
            statement.RetainedEarningsAcctName = FindFirstRetainedEarningsAccountName();

            // Account changes and missing accounts are checked before AddStatement, while the
            // statement is not yet in the book. The events are raised only after recalculation, so
            // handlers see a finished statement.
            string changedAccountsMsg = UpdateAccounts(statement);
            string missingAccountsMsg = statement.CheckMissingAccounts();
            AddStatement(statement);
            statement.Recalculate(_divideBy,_decimalVisible);
            // AddStatement has just queued the new statement as dirty, and Recalculate has already
            // run, so it is taken back off the queue. IsDirty on the statement itself is left at
            // the true value AddStatement set.
            _dirtyStatements.Remove(statement);

            string differentBasisUsed = statement.DifferentBasisUsedMessage;

            if (!String.IsNullOrEmpty(changedAccountsMsg)) {
                OnAccountStatusChanged(changedAccountsMsg);
            }
            if (!String.IsNullOrEmpty(missingAccountsMsg)) {
                OnAccountMissing(missingAccountsMsg);
            }
            if (!String.IsNullOrEmpty(differentBasisUsed)) {
                OnDifferentBasisUsed(differentBasisUsed);
            }
            return statement;
        }

        #endregion

        #region Refresh Methods

        /// <summary>
        /// Mark the whole report dirty and in need of a refresh.
        /// </summary>
        public void SetReportDirty() {
            foreach (var statement in _statements) {
                if (statement != null && !_dirtyStatements.Contains(statement) ) {
                    statement.IsDirty = true;
                    _dirtyStatements.Add(statement);
                    // Only statements that were not already queued are marked and subscribed.
                    // ReportDirtyChanged(true) is raised even when there are no statements.
                    statement.StatementDirtied += new EventHandler<EventArgs>(this.StatementDirtied);
                }
            }
            OnReportDirtyChanged(true);
        }

        /// <summary>
        /// Refreshes the account list and client class list and updates the
        /// report statements with any changes.
        /// </summary>
        public void ReloadQBData() {
            ReloadQBData(true);
        }

        /// <summary>
        /// Refreshes the account list and client class list.  If
        /// updateStatements is true the statement book will also update the report as well.
        /// </summary>
        public void ReloadQBData(bool updateStatements) {
            var tdqbAccounts = QBDataAccess.GetAccounts(_showInactiveAccounts);
            var tdqbClassNames = QBDataAccess.GetClassNames();
            var tdqbJobNames = QBDataAccess.GetJobNames();
           
            // Each list is replaced and validated only when it differs from the cached one, so
            // unchanged data raises no list-changed events.
            if (!tdqbAccounts.Equals(_accounts)) {
                _accounts = tdqbAccounts;
                ValidateRoundOffAccountName();
            }

            if (!tdqbClassNames.Equals(_classNames)) {
                _classNames = tdqbClassNames;
                ValidateAllStatementClassFilters(_classNames);
            }

            if (!tdqbJobNames.Equals(_jobNames)) {
                _jobNames = tdqbJobNames;
                ValidateJobFilters(_jobNames);
            }

            // The job names are read a second time after the validation above. If this read
            // differs, it overwrites _jobNames with no further validation.
            var qbJobNames = QBDataAccess.GetJobNames();
            if (!qbJobNames.Equals(_jobNames)) {
                _jobNames = qbJobNames;
            }
            
            // Client info is fetched again on every reload, and ClientInfoChanged is raised at the
            // end whether or not it changed.
            _clientInfo = QBDataAccess.GetClientCompanyInfo();

            StringBuilder missingAccounts = new StringBuilder();
            StringBuilder changedAccounts = new StringBuilder();
            StringBuilder differentBasisUsed = new StringBuilder();
            
            // Report-type statements are updated in a first pass before every other statement. The
            // loop comment ties this pass to column rounding information, which FindRoundoffInfo
            // reads only from Report statements, so reversing the two loops could let other
            // statements recalculate before that information is refreshed.
            if (_updateAllStatements) {
                //Sets the Column Rounding Information 
                foreach (var statement in _statements) {
                    if (statement.StatementTypes == StatementTypes.Report) {
                        UpdateStatement(statement, changedAccounts, missingAccounts, differentBasisUsed,updateStatements);
                    }
                }
                //Updates and recalculates everything.
                foreach (var statement in _statements) {
                    if (statement.StatementTypes != StatementTypes.Report) {
                        UpdateStatement(statement, changedAccounts, missingAccounts, differentBasisUsed,updateStatements);
                    }
                }
            } else if (_activeStatement != null) {
                UpdateStatement(_activeStatement, changedAccounts, 
                    missingAccounts, differentBasisUsed,
                    updateStatements);
            }
            if (changedAccounts.Length > 0) {
                OnAccountStatusChanged(changedAccounts.ToString());
            }
            // The missing-accounts builder is compared against the length of
            // Resources.WarnMissingAccounts rather than zero, so a result no longer than that text
            // does not raise AccountMissing.
            if (missingAccounts.Length >
                Resources.WarnMissingAccounts.Length) {
                OnAccountMissing(missingAccounts.ToString());
            }
            if (differentBasisUsed.Length > 0) {
                OnDifferentBasisUsed(differentBasisUsed.ToString());
            }
            OnReportDirtyChanged(_dirtyStatements.Count > 0);
            OnClientInfoChanged();
        }

        /// <summary>
        /// Determines if any of the refreshed statements have temporary overrides on them (signifying that the
        /// basis of the report has been changed, inactive accounts have possibly been included, or dates have
        /// changed.
        /// </summary>
        public bool RefreshStatementsHaveTemporaryOverrides() {
            bool temporaryOverridesFound = false;
            if (_updateAllStatements) {
                foreach (var statement in _statements) {
                    if (statement.HasTemporaryOverrides) {
                        temporaryOverridesFound = true;
                    }
                }
            }
            else {
                // This path reads _activeStatement with no null check, so it requires an active
                // statement whenever UpdateAllStatements is false.
                temporaryOverridesFound = _activeStatement.HasTemporaryOverrides;
            }
            return temporaryOverridesFound;
        }

        /// <summary>
        /// Determines if there are any other cash flow statements apart from the active statement that have temporary
        /// overrides.
        /// </summary>
        public bool OtherCashFlowStatementsWithTemporaryOverrides()  {
            bool temporaryOverridesFound = false;
            foreach (var statement in _statements) {
                if (statement != _activeStatement &&
                    statement.StatementTypes == StatementTypes.CashFlow && 
                    statement.HasTemporaryOverrides) {
                    temporaryOverridesFound = true;
                }
            }
            return temporaryOverridesFound;
        }

        /// <summary>
        /// Updates a statement to the latest from FenriVex.          
        /// </summary>
        /// <param name="statement">The statement to update.</param>
        /// <param name="changedAccountsMessage">Changed accounts accumulator.</param>
        /// <param name="missingAccountsMessage">Missing accounts accumulator.</param>
        /// <param name="differentBasisUsedMessage">Different basis used accumulator.</param>
        private void UpdateStatement(Statement statement,
            StringBuilder changedAccountsMessage,
            StringBuilder missingAccountsMessage,
            StringBuilder differentBasisUsedMessage,
            bool recalculate) {
            statement.StatementBook = this;
            StatementTypes accountsStatementType;
            // Cover pages take their accounts from the Balance statement type.
            if (statement.StatementTypes == StatementTypes.CoverPage) {
                accountsStatementType = StatementTypes.Balance;
            }
            else {
                accountsStatementType = statement.StatementTypes;
            }
            // Rounding adjustments are reset to a new, empty collection before every update.
            statement.RoundingAdjustments = new Collection<double>();
            statement.Accounts = _accounts.GetAccountsForStatementType(accountsStatementType);
            string changedAccounts = UpdateAccounts(statement);
            string missingAccounts = statement.CheckMissingAccounts();
            statement.RetainedEarningsAcctName = FindFirstRetainedEarningsAccountName();
            if (!String.IsNullOrEmpty(changedAccounts)) {
                changedAccountsMessage.AppendLine(changedAccounts);
                changedAccountsMessage.AppendLine();
            }
            if (!String.IsNullOrEmpty(missingAccounts)) {
                missingAccountsMessage.AppendLine(missingAccounts);
                missingAccountsMessage.AppendLine();
            }
            // When recalculation is skipped, the statement keeps its dirty state and stays in the
            // queue. Accounts and messages are still refreshed.
            if (recalculate) {
                _dirtyStatements.Remove(statement);
                statement.Recalculate(_divideBy,_decimalVisible);

                statement.IsDirty = false;
                statement.HasTemporaryOverrides = false;      
            }
            // Only the first statement's different-basis message is kept: once the accumulator
            // holds text, later statements add nothing, so the event reports a single message per
            // refresh.
            if (!String.IsNullOrEmpty(statement.DifferentBasisUsedMessage) && differentBasisUsedMessage.Length == 0 ) {
                differentBasisUsedMessage.AppendLine(statement.DifferentBasisUsedMessage);
                differentBasisUsedMessage.AppendLine();
            }
        }   
        
        /// <summary>
        /// Returns the first Report statement's rounding entry whose column filters equal the given
        /// filter. If none matches, it returns a new RoundOffInfo with empty filters, an empty name
        /// and 0, never null.
        /// </summary>
        internal RoundOffInfo FindRoundoffInfo(Filters filter) {
            var nullRoundoffInfo = new RoundOffInfo(new Filters(), string.Empty, 0);
            RoundOffInfo roundoffInfo = nullRoundoffInfo;
            bool found = false;
            foreach (var statement in _statements) {
                if (statement.StatementTypes == StatementTypes.Report) {
                    foreach (var roundoff in statement.RoundingInfo.Values) {
                        if (roundoff.ColumnFilters.Equals(filter)) {
                            roundoffInfo = roundoff;
                            found = true;
                            break;
                        }
                    }
                }
                if (found) {
                    break;
                }
            }
            return roundoffInfo;
        }

        #endregion

        #region Update Statement Methods

        /// <summary>
        /// Updates the basis of the report when changed.
        /// </summary>
        /// <param name="basis">Accrual or cash.</param>
        public Dictionary<StatementTypes, string> UpdateBasis(Basis basis) {
            var basisMessages = new Dictionary<StatementTypes, string>();
            // Setting the same basis again does nothing: no statements are touched, no messages
            // are built and no event is raised.
            if (_reportBasis != basis) {
                _reportBasis = basis;
                foreach (var statement in _statements) {
                    statement.Basis = basis;
                    // A statement is queued only if its own IsDirty became true after the basis
                    // was set. The book event is still raised with true regardless.
                    if (statement.IsDirty && !_dirtyStatements.Contains(statement)) {
                        _dirtyStatements.Add(statement);
                    }
                    if (!String.IsNullOrEmpty(statement.BasisMessage) &&
                        !basisMessages.ContainsKey(statement.StatementTypes)) {
                        basisMessages.Add(statement.StatementTypes, 
                            statement.BasisMessage);
                    }
                }
                OnReportDirtyChanged(true);
            }
            return basisMessages;
        }

        /// <summary>
        /// Updates the date range of the report when changed.
        /// </summary>
        /// <param name="dateRange">Date to report to.</param>
        public void UpdateDateRange(DateRange dateRange) {
            // Unlike the basis setter, this has no equality check. Every assignment pushes the
            // range to all statements and raises ReportDirtyChanged.
            _reportDateRange = dateRange;
            foreach (var statement in _statements) {
                statement.DateRange = dateRange;
                if (statement.IsDirty && !_dirtyStatements.Contains(statement)) {
                    _dirtyStatements.Add(statement);
                }
            }
            OnReportDirtyChanged(true);
        }

        /// <summary>
        /// Updates the report to use inactive accounts.        
        /// </summary>
        /// <param name="showInactiveAccounts">True to add inactive accounts.
        /// False to not add inactive accounts.</param>
        public void UpdateInactiveAccounts(bool showInactiveAccounts) {
            if (_showInactiveAccounts != showInactiveAccounts) {
                _showInactiveAccounts = showInactiveAccounts;
                foreach (var statement in _statements) {
                    statement.IsDirty = true;
                    if (!_dirtyStatements.Contains(statement)) {
                        _dirtyStatements.Add(statement);
                    }
                }
                OnReportDirtyChanged(true);
            }
        }

        /// <summary>
        /// Notify all columns in all reports that they need to update their
        /// balance fields to reflect new decimalvisible changes.
        /// </summary>
        /// <param name="visible">True to display decimal places.</param>
        public void UpdateDecimalVisible(bool visible) {
            if (_decimalVisible != visible) {
                _decimalVisible = visible;
                foreach (var statement in _statements) {
                    // This reattaches statements whose book back-reference is null before their
                    // balance fields are redrawn. Decimal changes redraw fields directly and do
                    // not mark anything dirty.
                    if (statement.StatementBook == null) {
                        statement.StatementBook = this;
                    }
                    statement.UpdateAllBalanceFields(_divideBy,_decimalVisible);
                }
            }
        }

        /// <summary>
        /// Marks all statements dirty so their balance fields reflect the new divide by value.
        /// </summary>
        /// <param name="divideBy">Value for all balance fields to be divided by.</param>
        public void UpdateDivideBy(int divideBy) {
            // A divide-by change is not applied immediately. Every statement is queued, and the
            // new value takes effect on the next Recalculate.
            if (_divideBy != divideBy) {
                _divideBy = divideBy;
                foreach (var statement in _statements) {
                    statement.IsDirty = true;
                    if (!_dirtyStatements.Contains(statement)) {
                        _dirtyStatements.Add(statement);
                    }
                }
                OnReportDirtyChanged(true);
            }
        }

        /// <summary>
        /// Updates the whole statement book's classFilter value.
        /// </summary>
        /// <param name="classList">The updated class list.</param>
        public void UpdateAllStatementsClass(FilterNamesCollection classList) {
            foreach (var statement in _statements) {
                statement.UpdateAllColumnsClass(classList);
            }
            // The book filter is assigned after every statement has been updated, so it is the
            // last thing to change.
            _classFilter = classList;
        }

        /// <summary>
        /// Validate all statements in the report book and scrub their
        /// class filter lists.
        /// </summary>
        /// <param name="newClientClassList">The new client class list to 
        /// validate against.</param>
        public void ValidateAllStatementClassFilters(
                        FilterNamesCollection newClientClassList) {
            // The assignment goes through the ClassFilter property, which stores the value
            // directly and raises no event of its own.
            ClassFilter = ClassFilter.ScrubFilterList(newClientClassList);
            foreach (Statement statement in _statements) {
                statement.ValidateClassFilters(newClientClassList);
            }
            OnClientClassListChanged();
        }

        /// <summary>
        /// Validate all statements in the report book and scrub their
        /// job filter lists.
        /// </summary>
        /// <param name="jobNames">The new client's job names list to 
        /// validate against.</param>
        public void ValidateJobFilters(FilterNamesCollection jobNames) {
            // The current job list is scrubbed against the new one before it is stored.
            // ReloadQBData has already assigned the new list to _jobNames just before calling
            // this.
            _jobNames = _jobNames.ScrubFilterList(jobNames);
            foreach (Statement statement in _statements) {
                statement.ValidateJobFilters(jobNames);
            }
            OnJobListChanged();
        }

        /// <summary>
        /// Checks if the roundoff account name is in the account list.
        /// If not it will be set to an empty string
        /// </summary>
        public void ValidateRoundOffAccountName() {
            // Clearing through the property runs SetRoundOffAccountName with dirtying enabled.
            // AccountListChanged is raised whether or not the name was cleared.
            if (!String.IsNullOrEmpty(RoundOffAccountName) && !
                _accounts.Contains(
                    RoundOffAccountName)) {
                RoundOffAccountName = String.Empty;
            }
            OnAccountListChanged();
        }

        /// <summary>
        /// Sets the round off account name and updates all statements in
        /// the statement book, if the account name is different.
        /// </summary>
        /// <param name="accountName">The round off account name.</param>
        public void SetRoundOffAccountName(string accountName, 
                    bool setStatementsDirtyOnChange) {
            // This guard stops re-entry while statements are being updated. While the flag is set,
            // any nested call returns at once and raises no event.
            if (!_updatingRoundOffAccount) {
                // A null name is stored as String.Empty, so the property never holds null after
                // this setter.
                if (String.IsNullOrEmpty(accountName)) {
                    accountName = String.Empty;
                }
                // The comparison ignores case under the current culture, so changing only the
                // letter case is not treated as a change and leaves the stored name as it was.
                if (!String.Equals(_roundOffAccountName, accountName,
                             StringComparison.CurrentCultureIgnoreCase)) {
                    _updatingRoundOffAccount = true;
                    _roundOffAccountName = accountName;
                    foreach (Statement statement in _statements) {
                        if (statement.StatementTypes == 
                            StatementTypes.Report &&
                            !String.Equals(statement.RoundOffAccountName, 
                                 _roundOffAccountName, 
                                 StringComparison.CurrentCultureIgnoreCase)) {
                            statement.SetRoundOffAccountName(
                                _roundOffAccountName, 
                                setStatementsDirtyOnChange);
                        }
                    }
                }
                // RoundOffAccountChanged is raised on every call that is not re-entrant, even when
                // the name did not change.
                OnRoundOffAccountChanged();
                _updatingRoundOffAccount = false;
            }
        }

        /// <summary>
        /// Calls the UpdateAccounts method in the statement class.
        /// If any accounts changes where made it will return a string
        /// of the accounts that where changed.
        /// </summary>
        /// <param name="statement">The statement to update.</param>
        /// <returns>String containing updated account information.</returns>
        private string UpdateAccounts(Statement statement) {
            string changedAccounts = statement.UpdateAccounts();
            if (!String.IsNullOrEmpty(changedAccounts)) {
                // The capacity is the message length plus the header length plus 14. The 14 is
                // only a sizing hint, since StringBuilder grows as needed.
                StringBuilder warnings = new StringBuilder(
                   changedAccounts.Length +
                   Resources.WarnChangedAccountsStatus.Length + 14);
                warnings.AppendLine(Resources.WarnChangedAccountsStatus);
                warnings.AppendLine();
                warnings.Append(changedAccounts);
                changedAccounts = warnings.ToString();
            }
            return changedAccounts;
        }
        #endregion

        #region Check Name Methods

        /// <summary>
        /// Checks of the provided column name is unique to the all the 
        /// reports.
        /// </summary>
        /// <param name="columnName">The string you want to check for.</param>
        /// <returns>True if the name is unique.
        /// False if the name is not unique.</returns>
        public bool IsUniqueColumnName(string columnName) {
            foreach (Statement statement in _statements) {
                if (statement.Columns[columnName] != null) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if the Column's range is unique.
        /// </summary>
        /// <param name="column">The column to check.</param>
        /// <returns>True if the column's range is unique.
        /// False if the column's range is not unique.</returns>
        public bool IsUniqueColumnName(Column column) {
            foreach (Statement statement in _statements) {
                if (statement.Columns[column.Name] != null &&
                   (statement.Columns[column.Name] != column)) {
                    return false;                     
                }
            }
            return true;
        }

        /// <summary>
        /// Creates a unique for the input statement and adds to the statement book.
        /// </summary>
        /// <param name="statement">The statement you wish to make unique.</param>
        public void CreateUniqueStatementName(Statement statement) {
            string names = statement.Name;
            // A null or empty name falls back to the resource default for the statement type.
            if (String.IsNullOrEmpty(names)) {
                names = Resources.ResourceManager.GetString(_statementLookupPrefix + statement.StatementTypes.ToString());
            }
            int count = 1;
            string name = names;
            // The suffix counter starts at 1 and only grows until a free name is found. If
            // "Balance" and "Balance1" are taken, the result is "Balance2". The chosen name is
            // then reserved in _namesInUse.
            while (_namesInUse.Contains(name)) {
                name = names + count++;
            }
            statement.Name = name;
            _namesInUse.Add(name);
        }


        /// <summary>
        /// Generates a unqiue field location that correlates to the hidden sheet in the excel report.
        /// </summary>
        /// <param name="statement">The statement to update</param>
        public void SetUniqueHiddenFieldCell(Statement statement) {
            if (statement == null) {
                return;
            }
            // A statement already in the map keeps its slot. Otherwise it takes the lowest value
            // from 0 to 15 that no other statement holds. When all 16 are in use, nothing is added
            // and the statement has no entry.
            if (!_hiddenFieldMap.ContainsKey(statement.Name)) {
                for (int i = 0; i < 16; i++) {
                    if (!_hiddenFieldMap.ContainsValue(i)) {
                        _hiddenFieldMap.Add(statement.Name, i);
                        break;
                    }
                }
                
            }
        }
        #endregion        

        #region Event Handlers

        /// <summary>
        /// Reached from each statement's StatementDirtied event, which AddStatement and
        /// SetReportDirty subscribe; it only queues the sender. It raises no ReportDirtyChanged, so
        /// IsDirty turns true without any notification.
        /// </summary>
        private void StatementDirtied(object sender, EventArgs e) {
            Statement statement = sender as Statement;
            if (statement != null && !_dirtyStatements.Contains(statement)) {
                _dirtyStatements.Add(statement);
            }
        }
        #endregion

        #region Event Methods

        /// <summary>
        /// Handles raising the account missing event.
        /// Use to inform the statements accounts do not exist.
        /// </summary> 
        /// <param name="message">The missing accounts message.</param>
        private void OnAccountMissing(String message) {
            if (AccountMissing != null) {
                AccountMissing(this, new AccountEventArgs(string.Empty,
                    message));
            }
        }

        /// <summary>
        /// Handles raising the account changed event.
        /// Use to inform the accounts have changed due to refresh.
        /// </summary>
        /// <param name="message">The changed accounts message.</param>
        private void OnAccountStatusChanged(String message) {
            if (AccountStatusChanged != null) {
                AccountStatusChanged(this, new AccountEventArgs(string.Empty,
                    message));
            }
        }

        /// <summary>
        /// Raises the differnet basis event.        
        /// </summary>
        /// <param name="message">The different basis message.</param>
        private void OnDifferentBasisUsed(string message) {
            if (DifferentBasisUsed != null) {
                DifferentBasisUsed(this,new DifferentBasisEventArgs(message));
            }
        }

        /// <summary>
        /// Handles raising the client info changed event.
        /// Use to inform the client info has changed.
        /// </summary>
        private void OnClientInfoChanged() {
            if (ClientInfoChanged != null) {
                ClientInfoChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises the client class list changed event.
        /// </summary>
        internal void OnClientClassListChanged() {
            if (ClientClassListChanged != null) {
                ClientClassListChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises the job list changed event.
        /// </summary>
        internal void OnJobListChanged() {
            if (JobListChanged != null) {
                JobListChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises the document list changed event.
        /// </summary>
        internal void OnDocumentListChanged() {
            if (DocumentListChanged != null) {
                DocumentListChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises the account list changed event.
        /// </summary>
        internal void OnAccountListChanged() {
            if (AccountListChanged != null) {
                AccountListChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises the round off account changed event.
        /// </summary>
        internal void OnRoundOffAccountChanged() {
            if (RoundOffAccountChanged != null) {
                RoundOffAccountChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises the report dirty change event.
        /// </summary>
        /// <param name="needsRefresh">True if the statement needs a refresh.
        ///  False if the statement does not need a refresh.</param>
        internal void OnReportDirtyChanged(bool needsRefresh) {
            if (ReportDirtyChanged != null) {
                ReportDirtyChanged(this, new ReportEventArgs(needsRefresh));
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Finds the full name of the first retained earnings account.
        /// </summary>
        /// <returns>The account's full name, or an empty string if there is none.</returns>
        private string FindFirstRetainedEarningsAccountName() {
            AccountCollection specialAccounts =
                _accounts.GetAccountsOfSpecialType(
                    SpecialAccountTypes.RetainedEarnings);
            if (specialAccounts.Count > 0) {
                return specialAccounts[0].FullName;
            }
            return String.Empty;
        }

        /// <summary>
        /// Creates XML reader settings that do not process DTDs or resolve
        /// external resources.
        /// </summary>
        private static XmlReaderSettings CreateSafeReaderSettings() {
            var settings = new XmlReaderSettings();
            // The reader prohibits DTDs and has no resolver, so deserialization cannot pull in
            // entities or external documents.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return settings;
        }
        #endregion

        #region XML Serialization

        /// <summary>
        /// Deserializes the contents of a statement book xml string.
        /// </summary>
        /// <param name="xmlString">The text that represents the statement book
        /// xml string.</param>
        /// <returns>A StatementBook instance that corresponds to the file.
        /// </returns>
        public static StatementBook ReadXml(string xmlString) {
            if (String.IsNullOrEmpty(xmlString)) {
                // An empty string is reported as ArgumentNullException as well as a null one.
                throw new ArgumentNullException("xmlString");
            }
            StatementBook report = null;
            try {
                using (var reader = new StringReader(xmlString))
                using (var xmlReader = XmlReader.Create(reader, CreateSafeReaderSettings())) {
                    var serializer = new XmlSerializer(typeof(StatementBook));
                    report = (StatementBook)serializer.Deserialize(xmlReader);
                }
            } catch (InvalidOperationException ex) {
                // Only InvalidOperationException, which XmlSerializer uses for malformed content,
                // is wrapped, and the full XML text is put into the message.
                throw new FsdException(ReadErrorMessage + xmlString, ex);
            }
            return report;
        }

        /// <summary>
        /// Deserializes the contents of a statement book XML file.
        /// </summary>
        /// <param name="fileName">Name of XML file containing
        /// a statement book.</param>
        /// <returns>A StatementBook instance that corresponds to the file.
        /// </returns>
        public static StatementBook Read(string fileName) {
            if (String.IsNullOrEmpty(fileName)) {
                throw new ArgumentNullException("fileName");
            }
            StatementBook report;
            try {
                using (var reader = File.Open(fileName, FileMode.Open,
                    FileAccess.Read))
                using (var xmlReader = XmlReader.Create(reader, CreateSafeReaderSettings())) {
                    var serializer = new XmlSerializer(typeof(StatementBook));
                    report = (StatementBook)serializer.Deserialize(xmlReader);
                }
            } catch (IOException ex) {
                throw new FsdException(ReadErrorMessage + fileName, ex);
            } catch (ArgumentException ex) {
                throw new FsdException(ReadErrorMessage + fileName, ex);
            } catch (UnauthorizedAccessException ex) {
                throw new FsdException(ReadErrorMessage + fileName, ex);
            } catch (SecurityException ex) {
                throw new FsdException(ReadErrorMessage + fileName, ex);
            }
            return report;
        }

        /// <summary>
        /// Writes a statement book to XML format.
        /// </summary>
        /// <param name="fileName">The path where you want the file written
        /// to.</param>
        /// <param name="statementBook">The statement to write to file.</param>
        public static void Write(string fileName, StatementBook statementBook) {
            if (String.IsNullOrEmpty(fileName)) {
                throw new ArgumentNullException("fileName");

            }
            if (statementBook == null) {
                throw new ArgumentNullException("statement");
            }
            try {
                // FileMode.Create truncates an existing file. A serialization failure partway
                // through can therefore leave a partial file behind.
                using (var writer = new FileStream(fileName, FileMode.Create,
                    FileAccess.Write)) {
                    var serializer = new XmlSerializer(typeof(StatementBook));
                    serializer.Serialize(writer, statementBook);
                }
            } catch (IOException ex) {
                throw new FsdException(WriteErrorMessage + fileName, ex);
            } catch (ArgumentException ex) {
                throw new FsdException(WriteErrorMessage + fileName, ex);
            } catch (UnauthorizedAccessException ex) {
                throw new FsdException(WriteErrorMessage + fileName, ex);
            } catch (SecurityException ex) {
                throw new FsdException(WriteErrorMessage + fileName, ex);
            }
        }
        #endregion
    }
}
