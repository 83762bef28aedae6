/*
 * Keeps one shared store for the rules screen: it builds the description and action option lists
 * from resources, fetches names from the host through a native command call, and turns rule XML
 * into RuleModel objects. LoadData stores the host's rules XML and runs InitializeRepository,
 * which resets the account list, rebuilds both option lists and then rebuilds the rule list.
 * ExecuteQBCommand passes one string each way through the first element of an array. GetQBNames
 * parses the reply into a DataTable, returns an unfiltered view and hands a filtered one back
 * through its ref argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Web;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using OLB_AliasesMgmt.WPF.Resources;
using OLB_AliasesMgmt.WPF.Model.Generated;
using PelbeTec;

namespace OLB_AliasesMgmt.WPF.Model
{
    public class NewRuleRepository : BusinessBase
    {
        #region Singleton

        /// <summary>
        /// Created on the first read of Instance and reused afterwards; the private constructor
        /// keeps other code from making a second one.
        /// </summary>
        static NewRuleRepository _repository = null;

        public static NewRuleRepository Instance
        {
            get
            {
                if (_repository == null)
                {
                    _repository = new NewRuleRepository();
                }

                return _repository;
            }

        }

        #endregion Singleton

        #region Private Variables

        /// <summary>
        /// Window handle kept through QBParent; it starts as IntPtr.Zero and nothing else in this
        /// class reads it.
        /// </summary>
        IntPtr _qbParent = IntPtr.Zero;


        #endregion Private Variables


        #region Private Methods

        private NewRuleRepository()
        {

        }

        #endregion Private Methods

        #region POC Data Properties

        private ObservableCollection<DesciptionRuleOption> _descriptionRuleOptions;
        private DataSet _ruleDataSet;
        private ObservableCollection<FIAccount> _fiAccountList;
        private ObservableCollection<ActionOption> _actionOptions;

        private ObservableCollection<RuleModel> _autoCreateRulesList;
        private ObservableCollection<RuleModel> _rulesList;
        private bool _selectAllInModel;
        private bool _selectAllInAutoRuleModel;

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool SelectAllInModel
        {
            get
            {
                return _selectAllInModel;
            }
            set
            {
                _selectAllInModel = value;
                NotifyPropertyChanged("SelectAllInModel");
            }
        }

        /// <summary>
        /// Like SelectAllInModel, this notifies on each assignment.
        /// </summary>
        public bool SelectAllInAutoRuleModel
        {
            get
            {
                return _selectAllInAutoRuleModel;
            }
            set
            {
                _selectAllInAutoRuleModel = value;
                NotifyPropertyChanged("SelectAllInAutoRuleModel");
            }
        }

        #endregion POC Data Properties

        #region Sync 2 QB Properties

        /// <summary>
        /// Sends one command and the text in strArray[0] to the host through
        /// QBOLBWorkflow_ExecuteCmd, with m_nSize set to the text's length, then writes the host's
        /// reply back into strArray[0]. It returns true only when the native call returns 0; an
        /// exception is shown in a message box and gives false. The wait cursor is shown during the
        /// call, and the earlier cursor is put back afterwards in both cases, since the catch does
        /// not rethrow.
        /// </summary>
        public bool ExecuteQBCommand(string strCmd, ref string[] strArray)
        {
            Cursor saveCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // A null first element is only reported here. The Length read below then throws inside
            // the try, so the call returns false without reaching the host.
            if (strArray[0] == null)
            {
                MessageBox.Show("You are passing null string in the array argument.\n use: strArray[0] = \"\";");
            }

            bool retVal = false;
            OLB_Alias.stXML stQBData = new OLB_Alias.stXML();

            try
            {
                stQBData.m_strData = strArray[0];
                stQBData.m_nSize = (uint)stQBData.m_strData.Length;

                int resultValue = OLB_Alias.QBONLI32.QBOLBWorkflow_ExecuteCmd(strCmd, ref stQBData);

                // The reply is copied back before the result is checked, so the caller gets the
                // host's text even when the call reports failure.
                strArray[0] = stQBData.m_strData;

                if (resultValue == 0)
                {
                    retVal = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            Cursor.Current = saveCursor;
            return retVal;
        }

        /// <summary>
        /// Returns the command name unchanged; every caller passes a fixed name.
        /// </summary>
        public string GetCommand(string strCmd)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(strCmd);

            return sb.ToString();
        }

        /// <summary>
        /// Asks the host for the names list; the XML reply comes back in strArray[0].
        /// </summary>
        private bool GetQBNames(ref string[] strArray)
        {
            string command = GetCommand("GetQBNames");
            return ExecuteQBCommand(command, ref strArray);
        }

        /// <summary>
        /// Sends a '::'-joined list of names to the host; its reply replaces strArray[0].
        /// </summary>
        private bool ValidateQBNames(ref string[] strArray)
        {
            string command = GetCommand("ValidateQBNames");
            return ExecuteQBCommand(command, ref strArray);
        }

        /// <summary>
        /// Sends the SetChangedQBNames command with the caller's text and returns the host's answer
        /// in the same slot.
        /// </summary>
        public bool VendorRefreshNotifyTxnList(ref string[] strArray)
        {
            string command = GetCommand("SetChangedQBNames");
            return ExecuteQBCommand(command, ref strArray);
        }

        public bool ShowMessageBoxNonPrintableCharactersInQBNames(ref string[] strArray)
        {
            string command = GetCommand("ShowMessageBoxNonPrintableCharactersInQBNames");
            return ExecuteQBCommand(command, ref strArray);
        }

        /// <summary>
        /// Builds a table with the right columns but no rows for QBNames or QBClasses, and returns
        /// null for any other name. The XML holds one dummy record plus a dictionary element, so
        /// DataSet.ReadXml infers a table named after strName with LongName, Name and Type columns;
        /// the dummy row is then cleared. For example, 'QBNames' gives a QBNames table with those
        /// three columns and a Rows.Count of 0.
        /// </summary>
        private DataTable CreateEmptyNamesTable(string strName)
        {
            StringBuilder sb = new StringBuilder();

            if (strName.Equals("QBNames"))
            {
                sb.Append("<OLBWorkflowDataType>");
                sb.Append("<ListOfQBNames>");
                sb.Append("<QBNames>");
                sb.Append("<LongName>dummy</LongName>");
                sb.Append("<Name>dummy</Name>");
                sb.Append("<Type>dummy</Type>");
                sb.Append("</QBNames>");
                sb.Append("<DictionaryQBNames>");
                sb.Append("<LongName order=\"0\" visible=\"TRUE\">LongName</LongName>");
                sb.Append("<Name order=\"0\" visible=\"TRUE\">Name</Name>");
                sb.Append("<Type order=\"0\" visible=\"TRUE\">Type</Type>");
                sb.Append("</DictionaryQBNames>");
                sb.Append("</ListOfQBNames>");
                sb.Append("</OLBWorkflowDataType>");
            }
            else if (strName.Equals("QBClasses"))
            {
                sb.Append("<OLBWorkflowDataType>");
                sb.Append("<ListOfQBClasses>");
                sb.Append("<QBClasses>");
                sb.Append("<LongName>dummy</LongName>");
                sb.Append("<Name>dummy</Name>");
                sb.Append("<Type>dummy</Type>");
                sb.Append("</QBClasses>");
                sb.Append("<DictionaryQBClasses>");
                sb.Append("<LongName order=\"0\" visible=\"TRUE\">LongName</LongName>");
                sb.Append("<Name order=\"0\" visible=\"TRUE\">Name</Name>");
                sb.Append("<Type order=\"0\" visible=\"TRUE\">Type</Type>");
                sb.Append("</DictionaryQBClasses>");
                sb.Append("</ListOfQBClasses>");
                sb.Append("</OLBWorkflowDataType>");
            }
            else
            {
                return null;
            }

            StringReader stringReader = new StringReader(sb.ToString());

            XmlReader xmlReader = XmlReader.Create(stringReader);

            DataSet dataSet = new DataSet();

            dataSet.ReadXml(xmlReader, XmlReadMode.Auto);

            // The lookup succeeds for both recognised names because each record element carries
            // exactly the same text as strName.
            DataTable dataTable = dataSet.Tables[strName];

            dataTable.Rows.Clear();

            return dataTable;
        }
        #endregion Sync 2 QB Properties


        #region Other Methods
        /// <summary>
        /// Get the QB Vendor List.
        /// </summary>
        /// <param name="dvVendors"></param>
        /// <returns></returns>
        public DataView GetQBNames(ref DataView dvVendors)
        {
            // Null unless the host call succeeds and the reply parses; the caller also gets null
            // when characters had to be stripped from the reply.
            DataView dataView = null;

            // One-element array holding an empty string, since ExecuteQBCommand needs a non-null
            // first element.
            string[] strVendors = new string[1];
            strVendors[0] = "";

            if (GetQBNames(ref strVendors))
            {
                try
                {
                    DataSet ds = new DataSet();
                    // The reply arrives HTML-encoded. After decoding, every character that
                    // XmlConvert.IsXmlChar rejects is dropped so ReadXml can read the rest; a
                    // 120-character reply containing two such characters leaves 118.
                    string strXMLData = HttpUtility.HtmlDecode(strVendors[0]);
                    string strXMLValidatedData = new string((strXMLData.Where(ch => XmlConvert.IsXmlChar(ch)).ToArray()));

                    System.IO.StringReader sr = new System.IO.StringReader(strXMLValidatedData);

                    XmlReader xmlReader = XmlReader.Create(sr);

                    ds.ReadXml(xmlReader, XmlReadMode.Auto);

                    // Null when the reply held no QBNames records; the empty-table step below
                    // covers that case.
                    DataTable dataTable = ds.Tables["QBNames"];

                    // If any character was dropped, the first column of every row is sent to the
                    // host for validation, joined as '::name1::name2', and the method returns
                    // without a view.
                    if (strXMLData.Length != strXMLValidatedData.Length)
                    {
                        //identify the discrepancy.
                        string sourceStrings = string.Empty;
                        foreach (DataRow dataRow in dataTable.Columns[0].Table.Rows)
                        {
                            sourceStrings = sourceStrings + "::" + dataRow.ItemArray[0];
                        }
                        strVendors[0] = sourceStrings;
                        //send it to strucutred data repository
                        ValidateQBNames(ref strVendors);
                        string[] separator = new string[] { "::" };
                        string[] stringComponents = strVendors[0].Split(separator, System.StringSplitOptions.None);
                        string stringToShow = string.Empty;
                        foreach (string singleComponent in stringComponents)
                        {
                            if (singleComponent != "")
                            {
                                stringToShow = stringToShow + ", " + singleComponent;
                            }
                        }

                        return dataView;
                    }
                    // An empty but correctly shaped table lets both views below be built anyway.
                    if (dataTable == null)
                    {
                        dataTable = CreateEmptyNamesTable("QBNames");
                    }

                    if (dataTable != null)
                    {
                        // Called before either view is made, so both views include whatever row it
                        // adds.
                        OLBUIUtility.InsertAddNewRow(dataTable);
                        dataView = new DataView(dataTable);

                        // Builds a RowFilter of the form Col = 'x' OR Col = 'Employee' OR Col =
                        // 'Customer:Job' OR Col = 'Other Name' OR Col = 'y'. The column name and
                        // the first and last type values come from OLBUIUtility. Only dvVendors is
                        // filtered; the returned view shows every row.
                        StringBuilder sb = new StringBuilder();
                        sb.Append(OLBUIUtility.GetDataSourceColumnTypeName());
                        sb.Append(" = '");
                        sb.Append(OLBUIUtility.GetStrTypeVendor());
                        sb.Append("' OR ");
                        sb.Append(OLBUIUtility.GetDataSourceColumnTypeName());
                        sb.Append(" = '");
                        sb.Append("Employee");
                        sb.Append("' OR ");
                        sb.Append(OLBUIUtility.GetDataSourceColumnTypeName());
                        sb.Append(" = '");
                        sb.Append("Customer:Job");
                        sb.Append("' OR ");
                        sb.Append(OLBUIUtility.GetDataSourceColumnTypeName());
                        sb.Append(" = '");
                        sb.Append("Other Name");
                        sb.Append("' OR ");
                        sb.Append(OLBUIUtility.GetDataSourceColumnTypeName());
                        sb.Append(" = '");
                        sb.Append(OLBUIUtility.GetStrTypeAddNew());
                        sb.Append("'");
                        dvVendors = new DataView(dataTable, sb.ToString(), "", DataViewRowState.CurrentRows);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are shown to the user, and dataView is returned as it stood when the
                    // error occurred.
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                }
            }
            return dataView;
        }
        #endregion Other Methods


        #region Public Methods
        private DataRowView _payeeNameItem;

        public DataRowView PayeeNameItem
        {
            get
            {
                return this._payeeNameItem;
            }
            set
            {
                if (this._payeeNameItem != value)
                {
                    _payeeNameItem = value;
                    this.NotifyPropertyChanged("PayeeNameItem");
                }

            }
        }
        public DataView PayeeSource;
        public IList PayeeSourceList;
        public String PayeeName;
        public Dictionary<string, ObservableCollection<DescriptionCondition>> PayeeNameToDescriptionRulesMap;

        public static bool isEditRuleLaunching = false;

        /// <summary>
        /// GetQBNames first writes the filtered view into PayeeSource through ref, then the
        /// assignment replaces it with the returned unfiltered view. PayeeSource therefore ends up
        /// holding every row, or null on failure. When it is null, PayeeSourceList keeps its old
        /// value, but the change notification is still raised.
        /// </summary>
        public void RefreshPayeeList()
        {
            PayeeSource = Instance.GetQBNames(ref PayeeSource);

            if (PayeeSource != null)
            {
                // Converts the view into a table and exposes that table as an IList for binding.
                DataTable dt = OLBUIUtility.CreateTable(PayeeSource);
                PayeeSourceList = ((IListSource)dt).GetList();
            }

            this.NotifyPropertyChanged("PayeeSourceList");
        }

        #endregion Public Methods

        #region Auto create rule.

        /// <summary>
        /// Runs the full initialisation, then starts a new empty auto-created rules list that
        /// replaces any earlier one.
        /// </summary>
        public void InitializeRepositoryForAutoRules()
        {
            InitializeRepository();
            AutoCreateRulesList = new ObservableCollection<RuleModel>();
        }
        /// <summary>
        /// Clears the auto-created rules but keeps the same collection; a null or empty list is
        /// left alone.
        /// </summary>
        public void DisposeAutoCreateRepository()
        {
            if (AutoCreateRulesList != null && AutoCreateRulesList.Count != 0)
            {
                AutoCreateRulesList.Clear();
            }
        }

        #endregion

        #region New REPO

        /// <summary>
        /// Order matters: the rule list, built last, reads the XML stored by LoadData, and the
        /// action options rebuilt here are what ActionBase.InitBase copies.
        /// </summary>
        public void InitializeRepository()
        {
            PopulateFIAccounts();
            PopulateStaticLists();
            PopulateRuleList();
        }

        public IntPtr QBParent
        {
            get
            {
                return _qbParent;
            }
            set { _qbParent = value; }
        }

        private string rulesXml = string.Empty;

        public void ParseRulesXML()
        {
        }
        /// <summary>
        /// Rebuilds both option lists from resources. The counts come from RuleStaticData strings,
        /// and int.Parse throws if one is not a whole number. Ids run from 1 to the count, and each
        /// name is looked up under its prefix plus the id; with an action count of 3, the keys are
        /// ACTION_OPTION_1 to ACTION_OPTION_3.
        /// </summary>
        public void PopulateStaticLists()
        {
            _descriptionRuleOptions = new ObservableCollection<DesciptionRuleOption>();
            int decriptionConditionCount = int.Parse(RuleStaticData.DescriptionRuleOptionsCount);
            for (int i = 0; i < decriptionConditionCount; i++)
            {
                int id = i + 1;
                DesciptionRuleOption desciptionRuleOption = new DesciptionRuleOption();
                desciptionRuleOption.Id = id;
                desciptionRuleOption.DescriptionRuleOptionName = DisplayStringResources.ResourceManager.GetString(ConstantAndEnums.DescriptionRuleOptionsPrefix + id);
                _descriptionRuleOptions.Add(desciptionRuleOption);

            }

            _actionOptions = new ObservableCollection<ActionOption>();
            int actionOptionsCount = int.Parse(RuleStaticData.ActionOptionsCount);

            for (int i = 0; i < actionOptionsCount; i++)
            {
                int id = i + 1;
                ActionOption actionOption = new ActionOption();
                actionOption.Id = id;
                // A key missing from the resources gives a null name, and the Equals call below
                // then throws.
                actionOption.ActionOptionName = DisplayStringResources.ResourceManager.GetString(ConstantAndEnums.ActionOptionsPrefix + id);

                // Only names exactly equal to Rename or Categorize are kept, so the collection can
                // hold fewer items than the count and its indexes need not follow the ids.
                // CategorizeAction.Initialize takes index 1, which needs at least two kept
                // options.
                if (actionOption.ActionOptionName.Equals("Rename"))
                {
                    _actionOptions.Add(actionOption);
                }
                else if (actionOption.ActionOptionName.Equals("Categorize"))
                {
                    _actionOptions.Add(actionOption);
                }
            }

        }

        #region Rules List

        /// <summary>
        /// The setter stores a different reference without raising a change notification.
        /// </summary>
        public ObservableCollection<DesciptionRuleOption> DescriptionRuleOptions
        {
            get
            {
                return _descriptionRuleOptions;
            }
            set
            {
                if (_descriptionRuleOptions != value)
                {
                    _descriptionRuleOptions = value;
                }
            }

        }

        /// <summary>
        /// Disposing off rule list.
        /// </summary>
        public void Dispose()
        {
            // Empties the list before dropping it, so views still bound to the old collection see
            // it cleared; the next PopulateRuleList then creates a new one.
            if (this._rulesList != null)
            {
                this._rulesList.Clear();
            }

            this._rulesList = null;
        }

        public void PopulateRuleList()
        {

            // A new collection is created on first use or after Dispose; otherwise the existing
            // one is emptied and reused, so holders of RulesList keep the same instance.
            if (_rulesList == null)
            {
                _rulesList = new ObservableCollection<RuleModel>();
            }
            else
            {
                for (int i = 0; i < _rulesList.Count(); i--,i++)
                {
                    RuleModel ruleModel = _rulesList[i];
                    _rulesList.Remove(ruleModel);
                }
            }

            //1 read the rule from copncise preferences file
            OLB_Alias.ProxyQBOLB objOLBInterface = new OLB_Alias.ProxyQBOLB();
            // The rule keys come from the host's preferences. When none are stored, the
            // TNARuleKeys resource is used and saved back, so later loads find it.
            string tnaRules = string.Empty;
            objOLBInterface.getTNARulefromPrefs(ref tnaRules);
            if (tnaRules == "" || tnaRules == string.Empty)
            {
                tnaRules = DisplayStringResources.ResourceManager.GetString("TNARuleKeys");
                objOLBInterface.setTNARuleToPrefs(tnaRules);
            }
            //2. replace TNA-Rule-ReplaceTag with each of the rules
            string[] rulesArray = tnaRules.Split(' ');
            // Each space-separated key fills the matching numbered tag in the TNARuleFormat
            // resource: with the keys 'A B', TNA-Rule-ReplaceTag-1 becomes A and
            // TNA-Rule-ReplaceTag-2 becomes B. Keys that have no tag change nothing, and tags
            // without a key stay in the text.
            string TNARuleFormat = DisplayStringResources.ResourceManager.GetString("TNARuleFormat");

            int index = 1;
            foreach (string rule in rulesArray)
            {
                    TNARuleFormat = TNARuleFormat.Replace("TNA-Rule-ReplaceTag-" + index.ToString(), rule);
                index++;
            }
            //3. replace the final xml
            if (rulesXml == "" || rulesXml == string.Empty)
            {
                // Without host XML the list stays empty, even though the format text was built.
                return;
            }
            // Puts the built rules in place of the root opening tag. The format text must supply
            // the root element itself. The host's XML is kept as given, so each initialisation
            // merges the rule in once.
            string mergedRulesXml = rulesXml.Replace("<TxnMappingRules>", TNARuleFormat);
            if (!string.IsNullOrEmpty(mergedRulesXml))
            {
                try
                {
                    // Deserialises the merged document; each TxnMappingRule becomes one RuleModel,
                    // in document order.
                    TxnMappingRules txnMappingRules = XmlParser.GetXmlDeserializedObject<TxnMappingRules>(mergedRulesXml);
                    if (txnMappingRules.Items != null)
                    {
                        foreach (TxnMappingRulesTxnMappingRule rule in txnMappingRules.Items)
                        {
                            RuleModel ruleModel = new RuleModel(rule);
                            _rulesList.Add(ruleModel);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The failing XML is written to the trace along with the exception; rules
                    // added before the failure stay in the list.
                    TraceMessage.Error("Couldnt load the incoming xml in Rules" + ex + mergedRulesXml);
                }
            }
            // The merged rule comes first; a failed parse leaves the list empty.
            if (_rulesList.Count > 0)
            {
                // Overwrites, with fixed text, whatever description RuleModel built for the first
                // rule.
                _rulesList[0].ActionDescription = "Leave Payee & Account Blank";
            }

        }

        /// <summary>
        /// Only stores the XML. Parsing happens in PopulateRuleList, called through
        /// InitializeRepository, so each call rebuilds every list from the newly stored text.
        /// </summary>
        public void LoadData(string strXMLData)
        {

            try
            {

                this.rulesXml = strXMLData;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Unable to parse the passed XML from C++: " + ex.ToString());
            }

            this.InitializeRepository();
        }

        /// <summary>
        /// Replaces the account list with a new empty collection on each initialisation.
        /// </summary>
        public void PopulateFIAccounts()
        {
            _fiAccountList = new ObservableCollection<FIAccount>();
        }

        #endregion Rules List

        #region Referenced Lists

        public ObservableCollection<FIAccount> FIAccountList
        {
            get
            {
                return _fiAccountList;
            }
            set
            {
                // Assigns without raising a change notification.
                _fiAccountList = value;
            }
        }

        /// <summary>
        /// Holds only the kept Rename and Categorize options; each ActionBase copies this list in
        /// InitBase.
        /// </summary>
        public ObservableCollection<ActionOption> ActionOptions
        {
            get
            {
                return _actionOptions;
            }
            set
            {
                if (!ReferenceEquals(_actionOptions, value))
                {
                    _actionOptions = value;
                }
            }
        }

        #endregion Referenced Lists

        #region Auto Rules List

        /// <summary>
        /// Auto created rues list.
        /// </summary>
        public ObservableCollection<RuleModel> AutoCreateRulesList
        {
            get
            {
                return _autoCreateRulesList;
            }
            set
            {
                _autoCreateRulesList = value;
            }
        }

        #endregion

        #region Rules List

        /// <summary>
        /// Return the list of rules in the preferences.
        /// </summary>
        public ObservableCollection<RuleModel> RulesList
        {
            get
            {
                // Null after Dispose until PopulateRuleList runs again.
                return _rulesList;
            }
            set
            {
                _rulesList = value;
            }
        }

        #endregion Rules List

        #endregion New Repo
    }

}
