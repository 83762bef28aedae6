/*
 * Hosts an account combo box inside a WPF user control and keeps its text in step with a
 * CategorizeAction data context. Account names come from the "GetQBAccounts" command. Its
 * HTML-encoded XML reply is parsed into a DataSet and bound to the combo together with an add-new
 * row. Every external call goes through ExecuteQBCommand, which passes one string in and reads one
 * string back through a native workflow call. Adding a name runs an add-new workflow, reloads the
 * list and sends "SetChangedQBAccounts". Losing focus clears text that has non-XML characters or
 * matches no account.
 */
using PelbeTec;
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Xml;
using OLB_AliasesMgmt.WPF.Model;
using PelbeTec.OLBToolBar;
using OLB_AliasesMgmt;
using OLB_AliasesMgmt.WPF.ViewModel;
using Keys = System.Windows.Forms.Keys;
using Control = System.Windows.Forms.Control;
using MessageBox = System.Windows.Forms.MessageBox;

namespace OLB_AliasesMgmt.WPF.View
{    
    /// <summary>
    /// Interaction logic for AccountComboboxQB.xaml
    /// </summary>
    public partial class AccountComboboxQB : System.Windows.Controls.UserControl
    {
        #region Data Members

        /// <summary>
        /// Set from DataContext on each data-context change; null when the context is not a
        /// CategorizeAction.
        /// </summary>
        private CategorizeAction _context;
        /// <summary>
        /// Re-entry guard for AddNewAccountName: true while an add-new run is in progress, so a
        /// second call during it returns at once.
        /// </summary>
        private bool m_bAddNewForAddMultipleEntered;
        
        #endregion

        public AccountComboboxQB()
        {
            InitializeComponent();
            // The handler reads this control's DataContext, not the host's, and copies its
            // ComboText into the combo.
            this.ComboQBAccountHost.DataContextChanged += embeddedComboQBHostDataContextChanged;
            this.ComboQBAccount.PreviewKeyDown += embeddedComboQBHost_PreviewKeyDown;
            this.ComboQBAccount.KeyUp += embeddedComboQBHost_KeyUp;
            // initialize Embedded Account Combo Box

            ComboBoxUserData accountCBoxUserData = new ComboBoxUserData();
            // PrepareForAddNew reads this type back as a string to choose the view type sent to
            // the add-new workflow.
            accountCBoxUserData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.kAddNewQBItemAccountTypeDefault);
                                                                                                                                                                                                                                
            // Registers AddNewAccountName as the combo's add-new callback, together with the user
            // data above.
            ComboQBAccount.SetAddNewHandler(new PelbeTec.ComboBoxQB.D_AddNew(AddNewAccountName), accountCBoxUserData);

            DataView dvAccounts = null;
            // Only the ref argument is used here. It stays null if the command fails or the reply
            // has no QBAccounts table.
            GetQBAccountNames(ref dvAccounts);
            BindingSource dvBindingSourceAccounts = new BindingSource();
            dvBindingSourceAccounts.DataSource = dvAccounts;

            try
            {
                // The cast only recovers dvAccounts from the binding source. Any exception from
                // binding is shown in a message box, so construction still finishes.
                OLBUIUtility.InitializeComboBox((DataView)dvBindingSourceAccounts.DataSource, ComboQBAccount);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        
        private void embeddedComboQBHostDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _context = DataContext as CategorizeAction;
            if (null != _context)
            {
                ComboQBAccount.Text = _context.ComboText;
            }
        }

        private void embeddedComboQBHost_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Acts only while the drop-down list is closed; when it is open, keys are left to the
            // combo.
            if (ComboQBAccount.DroppedDown == false)
            {
                if ((e.KeyCode == Keys.Tab) && ((Control.ModifierKeys & Keys.Shift) == Keys.Shift))
                {                    
                    ComboQBAccountHost.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));                   
                }
                else if (e.KeyCode == Keys.Tab)
                {  
                    ComboQBAccountHost.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
                else if ((e.KeyCode == Keys.Up) && ((Control.ModifierKeys & Keys.Alt) != Keys.Alt) && ((Control.ModifierKeys & Keys.Shift) != Keys.Shift) && ((Control.ModifierKeys & Keys.Control) != Keys.Control))
                {
                    ComboQBAccountHost.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                }
                else if ((e.KeyCode == Keys.Down) && ((Control.ModifierKeys & Keys.Alt) != Keys.Alt) && ((Control.ModifierKeys & Keys.Shift) != Keys.Shift) && ((Control.ModifierKeys & Keys.Control) != Keys.Control))
                {
                    ComboQBAccountHost.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                }

                // Tab also calls DoProcessEnterKey, the same call KeyUp makes for Return, so
                // leaving by Tab is handled like Enter.
                if (e.KeyCode == Keys.Tab)
                {
                    ComboQBAccount.DoProcessEnterKey();
                }
                
                ComboQBAccount.SetControlInsideGrid();
            }
        }

        private void embeddedComboQBHost_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ComboQBAccount.DoProcessEnterKey();
            }

            ComboQBAccount.SetControlInsideGrid();
        }										   

        /// <summary>
        /// Writes the combo text back to the model; the reverse copy happens in the
        /// DataContextChanged handler.
        /// </summary>
        private void AccountComboQB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.DataContext != null && this.DataContext is CategorizeAction)
            {
                (this.DataContext as CategorizeAction).ComboText = this.ComboQBAccount.Text;
            }
        }  

        private void AccountComboQB_TextChanged(object sender, System.EventArgs e)
        {
        }
      
        private void accountComboQB_LostFocus(object sender, System.EventArgs e)
        {
            //// Get only valid xml characters
            
            var validCharString = new string(this.ComboQBAccount.Text.Where(ch => XmlConvert.IsXmlChar(ch)).ToArray());

            if (validCharString.Length != this.ComboQBAccount.Text.Length)
            {
                this.ComboQBAccount.Text = "";
                return;
            }

            // Enter processing runs before the name is read, so the check below sees the text
            // after the combo has handled it.
            ComboQBAccount.DoProcessEnterKey();
            ComboQBAccount.SetControlInsideGrid();

            string accName = ComboQBAccount.Text;
            // The account list is queried afresh, and any failure counts as not found and clears
            // the text.
            if (checkIfAccNameExists(accName) == false)
            {
                this.ComboQBAccount.Text = "";
            }
        }

        /// <summary>
        /// Re-runs GetQBAccounts and parses the reply the same way GetQBAccountNames does, then
        /// scans the QBAccounts rows for a LongName equal to accName. A reply without that table or
        /// with bad XML throws inside the try and ends as false.
        /// </summary>
        private bool checkIfAccNameExists(string accName)
        {
            string strCmd = "GetQBAccounts";
            string[] strArray = { "" };

            if (ExecuteQBCommand(strCmd, ref strArray))
            {
                try
                {
                    DataSet addressDetailsDataSet = new DataSet();
                    XmlReader addressDetailsReader = XmlReader.Create(new StringReader(HttpUtility.HtmlDecode(strArray[0])));
                    addressDetailsDataSet.ReadXml(addressDetailsReader, XmlReadMode.Auto);

                    foreach (DataRow dataRow in addressDetailsDataSet.Tables["QBAccounts"].Rows)
                    {
                        string AccountName = dataRow["LongName"].ToString();
                        // CompareTo is case- and culture-sensitive. Only the stored name is
                        // trimmed, so "Gas" matches a LongName of "Gas " but " Gas" does not.
                        if (accName.CompareTo(AccountName.Trim()) == 0)
                            return true;
                    }
                }
                catch (Exception)
                {

                }

                return false;
            }

            return false;
        }
       
        // this is the handler for AddNewHandler being called by ComboQB control       
        public void AddNewAccountName(ComboBoxQB ctrl)
        {
            if (m_bAddNewForAddMultipleEntered == true) // add new name already in progress? then return
                return;

            m_bAddNewForAddMultipleEntered = true;
            string strUserInput = string.Empty;
            string strNewName = string.Empty; 

            // Builds the add-new XML from the text the user typed, split into parent and new name.
            string strAddNew = PrepareForAddNew(ctrl, out strUserInput, out strNewName);

            // Run AddNewQBName workflow via QBOLBWorkflows
            string strRetName = RunAddNewQBName(strAddNew);
            // RunAddNewQBName returns an empty string when the command fails; then the list is not
            // reloaded and the text is left unchanged.
            if (false == string.IsNullOrEmpty(strRetName))
            {                
                // get and set list of QB Accounts, so that it includes the new name that we just added.
                DataView dvEmbAccounts = null;
                // Reloading rebuilds the combo's data, including a fresh add-new row, so the new
                // account appears in the list.
                GetQBAccountNames(ref dvEmbAccounts);
                BindingSource dvBindingSourceEmbAccount = new BindingSource();
                dvBindingSourceEmbAccount.DataSource = dvEmbAccounts;

                try
                {
                    PelbeTec.OLBUIUtility.InitializeComboBox((DataView)dvBindingSourceEmbAccount.DataSource, ComboQBAccount);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }

                // Set the combo box's text, so that we it will show the newly added name as selected. 
                ComboQBAccount.SetFormattedText(strRetName);
            }

            // Notify QB we have changed some of its entity data
            string[] input = { "" };

            // Sent whether or not the add-new run succeeded.
            AccountRefreshNotifyTxnList(ref input);

            ComboQBAccount.SetControlInsideGrid();
            ComboQBAccount.Focus();
            // Cleared only at the end, so add-new requests raised while this method runs are
            // ignored.
            m_bAddNewForAddMultipleEntered = false;
        }

        #region Helper

        /// <summary>
        /// Runs GetQBAccounts, HTML-decodes the reply, reads it as XML into a DataSet and takes the
        /// QBAccounts table. InsertAddNewRow adds the add-new entry before the views are built, so
        /// both views include it. The returned view and the ref view share that table. If the
        /// command fails, the table is missing, or parsing throws (shown in a message box), both
        /// stay null.
        /// </summary>
        private System.Data.DataView GetQBAccountNames(ref System.Data.DataView dvAccounts)
        {
            System.Data.DataView dvRet = null;
            string strCmd = "GetQBAccounts";
            string[] strArray = { "" };

            if (ExecuteQBCommand(strCmd, ref strArray))
            {
                try
                {
                    DataSet addressDetailsDataSet = new DataSet();
                    XmlReader addressDetailsReader = XmlReader.Create(new StringReader(HttpUtility.HtmlDecode(strArray[0])));
                    addressDetailsDataSet.ReadXml(addressDetailsReader, XmlReadMode.Auto);
                    System.Data.DataTable dtAccounts = addressDetailsDataSet.Tables["QBAccounts"];

                    if (null != dtAccounts)
                    {
                        OLBUIUtility.InsertAddNewRow(dtAccounts);
                        dvRet = new System.Data.DataView(dtAccounts);
                        dvAccounts = new DataView(dtAccounts, "", "", DataViewRowState.CurrentRows);
                    } // if
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }

            return dvRet;
        }

        private bool AccountRefreshNotifyTxnList(ref string[] strArray)
        {
            string strCmd = "SetChangedQBAccounts";

            return ExecuteQBCommand(strCmd, ref strArray);
        }

        /// <summary>
        /// Wraps the native workflow call: strArray[0] is the payload going in and is replaced by
        /// the reply. Only an hResult of 0 counts as success. A wait cursor is shown meanwhile, and
        /// the previous cursor is restored afterwards, also after a caught exception.
        /// </summary>
        private bool ExecuteQBCommand(string strCmd, ref string[] strArray)
        {
            System.Windows.Forms.Cursor prevCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // A null element only triggers a warning. The Length read below then throws; that
            // exception is caught and shown, and the method returns false.
            if (null == strArray[0])
            {
                MessageBox.Show("You are passing null string in the array argument.\n" + @" use: strArray[0] = """";");
            }

            bool bRet = false;
            OLB_Alias.stXML stVal = new OLB_Alias.stXML();

            try
            {
                stVal.m_strData = strArray[0];
                // Size is the payload length in characters.
                stVal.m_nSize = Convert.ToUInt32(stVal.m_strData.Length);
                int hResult = OLB_Alias.QBONLI32.QBOLBWorkflow_ExecuteCmd(strCmd, ref stVal);
                // The reply is copied back before hResult is checked, so a failing call also
                // overwrites the caller's string.
                strArray[0] = stVal.m_strData;

                if ((0 == hResult))
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            System.Windows.Forms.Cursor.Current = prevCursor;

            return bRet;
        }

        /// <summary>
        /// Reads the workflow type stored in the constructor and splits the typed text into new
        /// name and parent. It then fills the view fields and returns the encoded XML; the new name
        /// also comes back through strAddNewName.
        /// </summary>
        private string PrepareForAddNew(ComboBoxQB ctrl, out string strUserInput, out string strAddNewName)
        {
            string strCbxNTypeRetVal = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();
            OLB_Alias.AddNewData addNewData = new OLB_Alias.AddNewData();

            strUserInput = ctrl.GetUserTypedTextForAddNew();
            SetParentAndNewChild(strUserInput, addNewData);
            GetAddNewNameData(strCbxNTypeRetVal, addNewData);
            strAddNewName = addNewData.strNewName;

            return GenerateAddNewXML(addNewData);
        }

        private void SetParentAndNewChild(string strUserInput, OLB_Alias.AddNewData addNewData)
        {
            string[] strArray = GetParentAndNewChild(strUserInput);

            addNewData.strNewName = strArray[0];
            addNewData.strParentName = strArray[1];
        }

        /// <summary>
        /// Only the exact string "AddNewQBItemNameVendorViewType" selects the "Vendor" view; every
        /// other value, null included, gets "Any". The default radio selection is always empty.
        /// </summary>
        private void GetAddNewNameData(string strComboboxNameType, OLB_Alias.AddNewData addNewData)
        {
            addNewData.strViewType = string.Empty;
            addNewData.strAddNewRadioButtonDefaultSelection = string.Empty;

            if (strComboboxNameType == "AddNewQBItemNameVendorViewType")
            {
                addNewData.strViewType = "Vendor";
                return;
            }

            addNewData.strViewType = "Any";            
        }

        /// <summary>
        /// Treats the text after the last colon as the new name and everything before that colon as
        /// the parent. Example: "Expenses:Utilities:Gas" splits into 3 parts, giving new name "Gas"
        /// (3 chars) and parent length 22 - 3 - 1 = 18, which is "Expenses:Utilities". With no
        /// colon the whole text is the name; "Gas:" gives an empty name and parent "Gas".
        /// </summary>
        private string[] GetParentAndNewChild(string strUserInput)
        {
            if (string.IsNullOrEmpty(strUserInput))
            {
                return new string[] { string.Empty, string.Empty };
            }

            string[] strArray = new string[2];
            string[] strBreakup = strUserInput.Split(new char[] { ':' });
            int nLen = strBreakup.Length;

            if (1 == nLen)
            {
                strArray[0] = strUserInput;
                strArray[1] = string.Empty;
            }
            else
            {
                strArray[0] = strBreakup[nLen - 1];
                int nParentFullNameLen = strUserInput.Length - strArray[0].Length;
                strArray[1] = strUserInput.Substring(0, nParentFullNameLen - 1);
            }

            return strArray;
        }

        private string GenerateAddNewXML(OLB_Alias.AddNewData addNewData)
        {
            // Each field passes through SpecialXMLencode before it is placed between tags, and the
            // encoded values are written back into addNewData.
            addNewData.strParentName = OLBUIUtility.SpecialXMLencode(addNewData.strParentName);
            addNewData.strViewType = OLBUIUtility.SpecialXMLencode(addNewData.strViewType);
            addNewData.strAddNewRadioButtonDefaultSelection = OLBUIUtility.SpecialXMLencode(
                addNewData.strAddNewRadioButtonDefaultSelection);
            addNewData.strNewName = OLBUIUtility.SpecialXMLencode(addNewData.strNewName);            

            System.Text.StringBuilder xmlString = new System.Text.StringBuilder();
            OLB_Alias.AddNewQBEdListItemXMLTags AndNewXMLTags = new OLB_Alias.AddNewQBEdListItemXMLTags();

            // Element order: root, header, parent name, view type, default view, user input,
            // footer, closing root.
            xmlString.Append(AndNewXMLTags.GetRootTag());
            xmlString.Append(AndNewXMLTags.GetHeaderTag());
            xmlString.Append(AndNewXMLTags.GetBeginParentNameTag());
            xmlString.Append(addNewData.strParentName);
            xmlString.Append(AndNewXMLTags.GetEndParentNameTag());
            xmlString.Append(AndNewXMLTags.GetBeginViewTypeTag());
            xmlString.Append(addNewData.strViewType);
            xmlString.Append(AndNewXMLTags.GetEndViewTypeTag());
            xmlString.Append(AndNewXMLTags.GetBeginDefaultViewTag());
            xmlString.Append(addNewData.strAddNewRadioButtonDefaultSelection);
            xmlString.Append(AndNewXMLTags.GetEndDefaultViewTag());
            xmlString.Append(AndNewXMLTags.GetBeginUserInputTag());
            xmlString.Append(addNewData.strNewName);
            xmlString.Append(AndNewXMLTags.GetEndUserInputTag());
            xmlString.Append(AndNewXMLTags.GetFooterTag());
            xmlString.Append(AndNewXMLTags.GetEndRootTag());

            return xmlString.ToString();
        }

        /// <summary>
        /// Sends the add-new XML with RunQBAddNewQBAccount and returns the reply string. On failure
        /// it returns an empty string, which AddNewAccountName treats as nothing added.
        /// </summary>
        public string RunAddNewQBName(string strNewQBName)
        {
            string[] strArray = { strNewQBName };
            string strCmd = "RunQBAddNewQBAccount";

            if (false == ExecuteQBCommand(strCmd, ref strArray))
            {
                strArray[0] = string.Empty;
            }

            return strArray[0];
        }         

        #endregion
    }
}
