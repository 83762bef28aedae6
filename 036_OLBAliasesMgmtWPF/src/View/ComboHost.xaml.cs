using System;
using System.Data;
using System.Windows.Controls;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Text;
using System.Web;
using System.Windows.Input;
using PelbeTec;
using OLB_Alias;
using OLB_AliasesMgmt.WPF.Model;


namespace OLB_AliasesMgmt.WPF.View {
    /// <summary>
    /// Interaction logic for QBComboBoxHostControl.xaml
    /// </summary>
    public partial class QBComboBoxHostControl : System.Windows.Controls.UserControl {
        #region Private Member Variables

        // Protects against Add New code generating more than once.
        private bool m_bAddNewForAddMultipleEntered;
        //Member variable to save the DataContext, holding the parent RenamePayeeAction Object  
        private RenamePayeeAction _context;

        #endregion

        #region QB-specific methods

        /// <summary>
        /// ExecuteQBCommand method communicate with QB dll by passing in command and data blob via stXML struct.
        /// </summary>
        /// <param name="strCmd"> QB command eg GetQBNames, AddNewQBItemValidateVendorQBServer.</param>
        /// <param name="strArray"> command data for QB Command </param>
        /// <returns> true if successfully execute QB dll command, else false </returns>
        private bool ExecuteQBCommand(string strCmd, ref string[] strArray) {

            // Reports success only when the native call returns 0; any exception is shown to the
            // user and also yields false.
            bool boolSuccess = false;
            // The current cursor is saved so it can be put back after the wait cursor, on both the
            // success and the failure path.
            System.Windows.Forms.Cursor curCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            //This is actually not supposed to happen
            if (strArray[0] == null) {
                MessageBox.Show("You are passing null string in the array argument.\n use: strArray[0] = \"\";");
            }
            stXML XMLobj = new stXML();
            try {
                // A null first element still reaches this line after the warning, and reading its
                // Length then throws into the catch below.
                XMLobj.m_strData = strArray[0];
                XMLobj.m_nSize = (uint)XMLobj.m_strData.Length;
                // m_nSize carries the character count of the outgoing text, not a byte count.
                int result = QBONLI32.QBOLBWorkflow_ExecuteCmd(strCmd, ref XMLobj);

                // The native call writes its reply into the same struct, so the caller's array
                // element is overwritten with the result text.
                strArray[0] = XMLobj.m_strData;

                if (result == 0) {
                    boolSuccess = true;
                }
            }
            catch (Exception exp) {
                MessageBox.Show(exp.ToString());
            }

            System.Windows.Forms.Cursor.Current = curCursor;
            return boolSuccess;
        }

        /// <summary>
        /// GetCommand method construct XML command tag.
        /// </summary>
        /// <param name="strCmd"> QB command eg GetQBNames, AddNewQBItemValidateVendorQBServer.</param>
        /// <returns> XML command tag </returns>
        private string GetCommand(string strCmd) {
            StringBuilder strXML = new StringBuilder();
            strXML.Append(strCmd);
            return strXML.ToString();
        }

        /// <summary>
        /// GetQBNames method retrieve a list of vendors from Fenrivex.
        /// </summary>
        /// <param name="strArray"> empty string </param>
        /// <returns> true if successfully retrieve the list of vendor from Fenrivex, else false </returns>
        private bool GetQBNames(ref string[] strArray) {
            string strCmd = GetCommand("GetQBNames");
            return ExecuteQBCommand(strCmd, ref strArray);
        }

        private bool vendorRefreshNotifyTxnList(ref string[] strArray) {
            string strCmd = GetCommand("SetChangedQBNames");
            return ExecuteQBCommand(strCmd, ref strArray);
        }

        #endregion

        #region  Create Vendor Table


        /// <summary>
        /// CreateEmptyNamesTable method create a new empty DataTable with columns LongName, Name and Type.
        /// </summary>
        /// <param name="strName"> QBNames or QBClasses </param>
        /// <returns> empty DataTable with columns LongName, Name and Type, or null for any other name </returns>
        private DataTable CreateEmptyNamesTable(string strName) {
            StringBuilder strXML = new StringBuilder();

            if (strName.Equals("QBNames")) {
                //create root start tag
                strXML.Append("<OLBWorkflowDataType><ListOfQBNames>");

                //create empty data row
                strXML.Append("<QBNames><LongName>dummy</LongName><Name>dummy</Name><Type>dummy</Type></QBNames>");

                //create xml header, define column name for QBName.
                strXML.Append("<DictionaryQBNames><LongName order=\"0\" visible=\"TRUE\">LongName</LongName><Name order=\"0\" visible=\"TRUE\">Name</Name><Type order=\"0\" visible=\"TRUE\">Type</Type></DictionaryQBNames>");
                //create root end tag
                strXML.Append("</ListOfQBNames></OLBWorkflowDataType>");
            }
            else if (strName.Equals("QBClasses")) {
                //create root start tag
                strXML.Append("<OLBWorkflowDataType><ListOfQBClasses>");

                //create empty data row
                strXML.Append("<QBClasses><LongName>dummy</LongName><Name>dummy</Name><Type>dummy</Type></QBClasses>");

                //create xml header, define column name for QBClass.
                strXML.Append("<DictionaryQBClasses><LongName order=\"0\" visible=\"TRUE\">LongName</LongName><Name order=\"0\" visible=\"TRUE\">Name</Name><Type order=\"0\" visible=\"TRUE\">Type</Type></DictionaryQBClasses>");
                //create root end tag
                strXML.Append("</ListOfQBClasses></OLBWorkflowDataType>");
            }
            else {
                return null;
            }
            
            // The table is built by parsing a one-row sample so ReadXml infers the LongName, Name
            // and Type columns; the sample row is then cleared, leaving an empty table with the
            // same shape as a real reply.
            StringReader StrRdr = new StringReader(strXML.ToString());
            XmlReader xmlReader = XmlReader.Create(StrRdr);
            DataSet dataSet = new DataSet();
            dataSet.ReadXml(xmlReader, XmlReadMode.Auto);
            // The table name inferred from the XML matches strName, so lookup by that name finds
            // the sample table.
            DataTable workingTable = dataSet.Tables[strName];
            workingTable.Rows.Clear();

            return workingTable;
        }

        /// <summary>
        /// GetQBNames method create a DataView containing a list of Fenrivex vendor.
        /// </summary>
        /// <param name="dvVendors"> 1. returning QB vendor dataview.  </param>
        /// <returns>  1. full dataview </returns>
        private DataView GetQBNames(ref DataView dvVendors) {
            // Only dvVendors gets the filtered view; the returned dvName is the unfiltered view,
            // and it stays null whenever the command or the parsing fails.
            DataView dvName = null;
            string[] strArray = new string[1];
            strArray[0] = "";

            //Call the Vendor command to get the vendor XML string.
            if (GetQBNames(ref strArray)) {
                try {
                    //build the data table
                    DataSet dataSet = new DataSet();
                    // The reply arrives HTML-encoded, so it is decoded before being parsed as XML.
                    StringReader StrRdr = new StringReader(HttpUtility.HtmlDecode(strArray[0]));
                    XmlReader xmlReader = XmlReader.Create(StrRdr);
                    dataSet.ReadXml(xmlReader, XmlReadMode.Auto);
                    DataTable workingTable = dataSet.Tables["QBNames"];

                    // A reply with no QBNames rows yields no table, so an empty table of the same
                    // shape is used and the Add New row can still be inserted.
                    if (workingTable == null)
                    {
                        workingTable = this.CreateEmptyNamesTable("QBNames");
                    }

                    if (workingTable != null) {
                        //Add new view with Add New Row.
                        //This will enable this combobox to add new Vendor from within the Combo replacing the need for Add New button.
                          OLBUIUtility.InsertAddNewRow(workingTable); 

                        //..filter for all vendor and add new.
                        dvName = new DataView(workingTable);
                        // The filter keeps only vendor, Employee, Customer:Job, Other Name and the
                        // Add New row; other name types in the table are hidden from the
                        // drop-down.
                        StringBuilder strCondition = new StringBuilder();
                        strCondition.Append(OLBUIUtility.GetDataSourceColumnTypeName());
                        strCondition.Append(" = '");
                        strCondition.Append(OLBUIUtility.GetStrTypeVendor());
                        strCondition.Append("' OR " );
                        strCondition.Append(OLBUIUtility.GetDataSourceColumnTypeName());
                        strCondition.Append(" = '");
                        strCondition.Append("Employee"); //Didnt create option in iQBEdListObj..the string used in QB to differentiate.
                        strCondition.Append("' OR ");
                        strCondition.Append(OLBUIUtility.GetDataSourceColumnTypeName());
                        strCondition.Append(" = '");
                        strCondition.Append("Customer:Job"); //Didnt create option in iQBEdListObj..the string used in QB to differentiate.
                        strCondition.Append("' OR ");
                        strCondition.Append(OLBUIUtility.GetDataSourceColumnTypeName());
                        strCondition.Append(" = '");
                        strCondition.Append("Other Name"); //Didnt create option in iQBEdListObj..the string used in QB to differentiate.
                        strCondition.Append("' OR ");
                        strCondition.Append(OLBUIUtility.GetDataSourceColumnTypeName());
                        strCondition.Append(" = '");
                        strCondition.Append(OLBUIUtility.GetStrTypeAddNew());
                        strCondition.Append("'");
                        // dvVendors is left unchanged, which may be null, when the command fails
                        // or parsing throws.
                        dvVendors = new DataView(workingTable,strCondition.ToString(),"",DataViewRowState.CurrentRows);
                    }
                }
                catch (Exception exp) {
                    System.Windows.Forms.MessageBox.Show(exp.ToString());
                }
            }
            return dvName;
        }

       #endregion

        /// <summary>
        /// A colon marks a Parent:Child name, so typed text containing one is rejected here and the
        /// Add New command is never run.
        /// </summary>
        private bool IsValidVendor(string strUserInput) {
            //":" is in payee name
            if (strUserInput.Contains(":")) {
                return false;
            }
            return true;
        }

        private string[] GetParentAndNewChild(string strUserInput) {
            //String Format is Parent:NewChild
            if (String.IsNullOrEmpty(strUserInput)) {
                return new string[] { String.Empty, String.Empty };
            }

            string[] pagesArray = new string[2];
            // Only the last colon separates the child from the parent. For example, "A:B:C" gives
            // the new name "C" and the parent "A:B"; the extra 1 removed from the parent length
            // drops the separating colon.
            string[] strUserInputArray = strUserInput.Split(':');
            int length = strUserInputArray.Length;
            // Text without a colon is treated as a new name with an empty parent.
            if (1 == length) {
                pagesArray[0] = strUserInput; //New
                pagesArray[1] = String.Empty; //Parent
            }
            else {
                pagesArray[0] = strUserInputArray[(length - 1)]; //New
                int nParentLength = strUserInput.Length - pagesArray[0].Length;
                pagesArray[1] = strUserInput.Substring(0, nParentLength - 1); //Parent
            }
            return pagesArray;
        }

        /// <summary>
        /// Index 0 holds the new name and index 1 holds the parent, which is the reverse of the
        /// "Parent:NewChild" order in the text.
        /// </summary>
        private void SetParentAndNewChild(string strUserInput,AddNewData addNewData) {
            string[] pagesArray = GetParentAndNewChild(strUserInput);
            addNewData.strNewName = pagesArray[0];
            addNewData.strParentName = pagesArray[1];
        }

        private void GetAddNewNameData(string strComboboxNameType, AddNewData addNewData) {
            addNewData.strViewType = String.Empty;
            addNewData.strAddNewRadioButtonDefaultSelection = String.Empty;

            // Only the vendor workflow type narrows the add-new view to Vendor; every other type
            // gets "Any".
            if (strComboboxNameType == "AddNewQBItemNameVendorViewType") {
                addNewData.strViewType = "Vendor";
                return;
            }
             addNewData.strViewType = "Any";
        }

        private string GenerateAddNewXML(AddNewData addNewData) {
            // Every field is encoded before it is placed between the tags, so typed characters
            // cannot break the XML structure.
            addNewData.strParentName = OLBUIUtility.SpecialXMLencode(addNewData.strParentName);
            addNewData.strViewType = OLBUIUtility.SpecialXMLencode(addNewData.strViewType);
            addNewData.strAddNewRadioButtonDefaultSelection = OLBUIUtility.SpecialXMLencode(addNewData.strAddNewRadioButtonDefaultSelection);
            addNewData.strNewName = OLBUIUtility.SpecialXMLencode(addNewData.strNewName);

            StringBuilder strXML = new StringBuilder();
            AddNewQBEdListItemXMLTags xmlTags = new AddNewQBEdListItemXMLTags();

            strXML.Append(xmlTags.GetRootTag());
            strXML.Append(xmlTags.GetHeaderTag());
            strXML.Append(xmlTags.GetBeginParentNameTag());
            strXML.Append(addNewData.strParentName);
            strXML.Append(xmlTags.GetEndParentNameTag());
            strXML.Append(xmlTags.GetBeginViewTypeTag());
            strXML.Append(addNewData.strViewType);
            strXML.Append(xmlTags.GetEndViewTypeTag());
            strXML.Append(xmlTags.GetBeginDefaultViewTag());
            strXML.Append(addNewData.strAddNewRadioButtonDefaultSelection);
            strXML.Append(xmlTags.GetEndDefaultViewTag());
            strXML.Append(xmlTags.GetBeginUserInputTag());
            strXML.Append(addNewData.strNewName);
            strXML.Append(xmlTags.GetEndUserInputTag());
            strXML.Append(xmlTags.GetFooterTag());
            strXML.Append(xmlTags.GetEndRootTag());
            
            return strXML.ToString();
        }

        private string PrepareForAddNew(ComboBoxQB ctrl,out string strUserInput, out string strAddNewName) {

            string strAddNewQBItemNameChildWorkflowType = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();

            AddNewData addNewData;
            addNewData = new AddNewData();
            // This default selection is cleared again by GetAddNewNameData, so the generated XML
            // carries an empty default selection.
            addNewData.strAddNewRadioButtonDefaultSelection = "AddNewQBItemNameVendorSelection";
            
            strUserInput = ctrl.GetUserTypedTextForAddNew();
            SetParentAndNewChild(strUserInput,addNewData);

            GetAddNewNameData(strAddNewQBItemNameChildWorkflowType,addNewData);
            strAddNewName = addNewData.strNewName;
            return GenerateAddNewXML(addNewData);
        }

         public string RunAddNewQBName(string strNewQBName) {
                
            string[] strArray = new string[1];
            strArray[0] = strNewQBName;

            string strCmd = GetCommand("RunQBAddNewQBName");
            // An empty string means the add failed or was cancelled, and the caller uses that to
            // skip refreshing the combo.
            if (!ExecuteQBCommand(strCmd, ref strArray)) {
                strArray[0] = string.Empty;
            }
            return strArray[0];
       }

        public void AddNewQBName(ComboBoxQB ctrl) {
            
            //Prevent the preview key down processing from happening ...
            //The add new code will likley now trigger a select index to be created.
            if(m_bAddNewForAddMultipleEntered)
            {
                return;
            }
            
            //To be reset before returning from this method...
            m_bAddNewForAddMultipleEntered = true;

            //Add New Vendor in QB
            string strUserInput = string.Empty;
            string strAddNewName;  //This is the passed back string...
            string strNewQBName = string.Empty;
            string strRetCombinedNewName = string.Empty;
            // The validity check reads ComboQBName and not the ctrl argument, so both must refer
            // to the same combo.
            if (IsValidVendor(ComboQBName.GetUserTypedTextForAddNew()))
            {
                strNewQBName = PrepareForAddNew(ctrl,out strUserInput, out strAddNewName);
                strRetCombinedNewName = RunAddNewQBName(strNewQBName);
            }

            string[] strArray;
            if (!string.IsNullOrEmpty(strRetCombinedNewName))
            {
                //Get and Fill Vendor BindingSource.
                DataView dvVendors = null;
                // The whole list is fetched again so the new name appears in the drop-down before
                // it is selected.
                GetQBNames(ref dvVendors);

                BindingSource bs = new BindingSource();
                bs.DataSource = dvVendors;

                //Fill ComboBox QBName
                try {
                    OLBUIUtility.InitializeComboBox((DataView)bs.DataSource, ComboQBName);
                }
                catch (Exception exp) {
                    MessageBox.Show(exp.ToString());
                }

                ComboQBName.SetFormattedText(strRetCombinedNewName);
                
                //Each QB combobox needs to call these statements to sync up with UI model.
                if (_context != null)
                {
                    // The selected text is preferred; if the combo did not resolve the new name,
                    // the name returned by the add command is stored instead.
                    if (ComboQBName.SelectedText != string.Empty && ComboQBName.SelectedText != "")
                    {
                        _context.ComboText = ComboQBName.SelectedText;
                    }
                    else if (strRetCombinedNewName != string.Empty && strRetCombinedNewName != "")
                    {
                        _context.ComboText = strRetCombinedNewName;
                    }
                }
            }

            strArray = new string[1];
            strArray[0] = "";
            // The changed-names notice is sent even when nothing was added.
            vendorRefreshNotifyTxnList(ref strArray);

            //To be set to allow ad new processing entering code for this.
            m_bAddNewForAddMultipleEntered = false;

            ComboQBName.SetControlInsideGrid();
            ComboQBName.Focus();
        }

        private void ComboQBName_SelectedIndexChanged(object sender, EventArgs e) {
            if ((this.DataContext != null) && (this.DataContext is RenamePayeeAction)) {
                (this.DataContext as RenamePayeeAction).ComboText = ComboQBName.Text;
            }
        }

        public void InitializeQBComboBox()
        {
             //Add a Callback handler to handle the Running of Add New QB Payee.
            ComboBoxUserData comboBoxUserData = new ComboBoxUserData();

            //Set up our preferred setup and then call against combobox for expected setup.
            comboBoxUserData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.kAddNewQBItemNameVendorViewType);

            //Reset to provide AddNew Running in place to process the Add New Qbeditem.
            ComboQBName.SetAddNewHandler(new ComboBoxQB.D_AddNew(AddNewQBName),comboBoxUserData);

            //Set the Delegate advisement code that mimmics ExtObjs ProcessPreviewKeyDown.
            ComboQBName.SetDelegateSetIgnoreKey(new ComboBoxQB.D_SetIgnoreKey(SetIgnoreKeyHandling));

            //Initialize the Combobox passing in a binding source to update the bound controls from the embedded host
            //the user control updates, and in return updates, the underlying model accordingly.
            DataView dvVendors = null;
            GetQBNames(ref dvVendors);

            BindingSource bs = new BindingSource();
            bs.DataSource = dvVendors;

            //Fill ComboBox QBName
            try {
                OLBUIUtility.InitializeComboBox((DataView)bs.DataSource, ComboQBName);
            }
            catch (Exception exp) {
                System.Windows.Forms.MessageBox.Show(exp.ToString());
            }
        }

        public void SetIgnoreKeyHandling(Keys key)
        {
            //Currently No Processing is needed for the PelbeTec Keyup Handler.
        }

        public QBComboBoxHostControl() {
            this.InitializeComponent();

            //Initialize the Combobox...
            this.InitializeQBComboBox();

            this.ComboQBNameHost.DataContextChanged +=new System.Windows.DependencyPropertyChangedEventHandler(embeddedComboQBHostDataContextChanged);
            this.ComboQBName.PreviewKeyDown +=new System.Windows.Forms.PreviewKeyDownEventHandler(embeddedComboQBHost_PreviewKeyDown);
            this.ComboQBName.KeyUp += new System.Windows.Forms.KeyEventHandler(embeddedComboQBHost_KeyUp);
        }

        private void embeddedComboQBHostDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
             _context = this.DataContext as OLB_AliasesMgmt.WPF.Model.RenamePayeeAction;
             if (_context != null)
             {
                 // Pushes the model's saved text into the combo whenever a new RenamePayeeAction
                 // becomes the DataContext.
                 ComboQBName.Text = _context.ComboText;
             }
        }

            private void embeddedComboQBHost_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab) {
                    //Need to allow Ezdrop Control to do this.
                    ComboQBName.DoProcessEnterKey();
                }
                //Need to allow Ezdrop Control to do this.
                ComboQBName.SetControlInsideGrid();
            }

         //Responsible for hosted combobox key handling...
        private void embeddedComboQBHost_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
             //Only process when combobox is not dropped down...
             if (false == this.ComboQBName.DroppedDown) {
                    // Shift+Tab moves to the previous WPF element; a plain Tab moves to the next
                    // one.
                    if (e.KeyCode == Keys.Tab && (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
                        this.ComboQBNameHost.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                    else if (e.KeyCode == Keys.Tab) {
                        this.ComboQBNameHost.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else if ((e.KeyCode == Keys.Up) && (System.Windows.Forms.Control.ModifierKeys & Keys.Alt) != Keys.Alt && (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != Keys.Shift
                        && (System.Windows.Forms.Control.ModifierKeys & Keys.Control) != Keys.Control) {
                        this.ComboQBNameHost.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                    }
                    else if ((e.KeyCode == Keys.Down) && (System.Windows.Forms.Control.ModifierKeys & Keys.Alt) != Keys.Alt && (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != Keys.Shift
                        && (System.Windows.Forms.Control.ModifierKeys & Keys.Control) != Keys.Control ) {
                        this.ComboQBNameHost.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                    }
            }
            //Need to allow the Combo to execute the following...
            if (e.KeyCode == Keys.Tab) {
                //Need to allow Ezdrop Control to do this.
                ComboQBName.DoProcessEnterKey();
            }
            //Need to allow Ezdrop Control to do this.
            ComboQBName.SetControlInsideGrid();
        }

        private void ComboQBName_TextChanged(object sender, EventArgs e)
        {
            if ((this.DataContext != null) && (this.DataContext is RenamePayeeAction))
            {  // set the view model property bound to text
                (this.DataContext as RenamePayeeAction).ComboText = ComboQBName.Text;
            }
        }
    }
}
