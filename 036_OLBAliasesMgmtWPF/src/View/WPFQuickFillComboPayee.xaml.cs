/*
 * An editable WPF payee combo box lets the user pick an existing name or type a new one. When the
 * text is new, it builds an XML request and runs an external add-name command through the shared
 * NewRuleRepository singleton. An add starts in one of three ways: Tab in OnPreviewKeyDown,
 * closing the drop-down on an "AddNew" row, or losing focus with new text. Each path sets
 * m_bAddNewForAddMultipleEntered before calling AddNewQBName and clears it when the sequence
 * finishes, so a nested trigger fired during the add is skipped. Afterwards the payee list is
 * refreshed, the text is cleared or matched to a row stored as PayeeNameItem, and it is mirrored
 * into a RenamePayeeAction data context.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;

using PelbeTec.WPF.Utility;

namespace OLB_AliasesMgmt.WPF.View
{
  public class WPFQuickFillComboPayee : WPFQuickFillComboBase
  {
    /// <summary>
    /// Set to true by SetEnterKeyUsedAsTab, which the constructor hands to the base class as a
    /// delegate.
    /// </summary>
    private bool _EnterKeyUsedAsTab;
    /// <summary>
    /// Guard for the add sequence: while true, the Tab, drop-down-closed and lost-focus handlers do
    /// not start another add, since the add itself can move focus or close the drop-down.
    /// </summary>
    private bool m_bAddNewForAddMultipleEntered;

    public WPFQuickFillComboPayee()
    {
      /*
       * Register to Events and Delegates
       */
      this.DropDownClosed += new EventHandler(WPFCombobox_DropDownClosed);
      this.LostFocus += new RoutedEventHandler(WPFCombobox_LostFocus);
      this.Loaded += new RoutedEventHandler(WPFQuickFillComboPayee_Loaded);
      this.DataContextChanged += new DependencyPropertyChangedEventHandler(WPFQuickFillComboPayee_DataContextChanged);
      // Registers the callback so the base class can set _EnterKeyUsedAsTab on this instance.
      SetDelegateSetEnterUsedAsTab(new WPFQuickFillComboBase.D_SetEnterUsedAsTab(SetEnterKeyUsedAsTab));

      // The static flag is cleared after one refresh, so only the first payee combo built after an
      // edit-rule launch reloads the payee list.
      if (Model.NewRuleRepository.isEditRuleLaunching)
      {
        Model.NewRuleRepository.Instance.RefreshPayeeList();
        Model.NewRuleRepository.isEditRuleLaunching = false;
      }
    }

    //===================================================================
    // Call Backs Functions
    //===================================================================
    public void SetEnterKeyUsedAsTab()
    {
      _EnterKeyUsedAsTab = true;
    }

    //===================================================================
    // Sub/Helper Functions
    // Functions Called by other function(s) in this file
    //===================================================================
    bool IsValidVendor(string strUserInput)
    {
      // Text with a colon is rejected, so AddNewQBName skips the add for hierarchical input such
      // as "Acme:East".
      if (strUserInput.Contains(":"))
      {
        return false;
      }

      return true;
    }
    /// <summary>
    /// Returns the new name in element 0 and its parent path in element 1, the reverse of the
    /// method name's order. Example: "Acme:East:Store" splits into three parts, so element 0 is
    /// "Store", nIndex = 15 - 5 = 10, and element 1 is Substring(0, 9) = "Acme:East".
    /// </summary>
    string[] GetParentAndNewChild(string strUserInput)
    {
      // Null or empty input yields two empty strings, not an exception.
      if (string.IsNullOrEmpty(strUserInput))
      {
        return new string[] { string.Empty, string.Empty };
      }

      string[] ancestorInfo = new string[2];
      string[] InputCheck = strUserInput.Split(new Char[] { ':' });
      int nCount = InputCheck.Length;
      // No colon means the whole input is the new name with no parent.
      if (1 == nCount)
      {
        ancestorInfo[0] = strUserInput;
        ancestorInfo[1] = string.Empty;
        return ancestorInfo;
      }

      ancestorInfo[0] = InputCheck[nCount - 1]; //Gets newly added name.
      int nIndex = strUserInput.Length - ancestorInfo[0].Length;
      // The extra minus one drops the colon before the last part. With a trailing colon, as in
      // "Acme:", the new name is empty and the parent is "Acme".
      ancestorInfo[1] = strUserInput.Substring(0, nIndex - 1);

      return ancestorInfo;
    }

    void SetParentAndNewChild(string strUserInput, OLB_Alias.AddNewData addNewData)
    {
      string[] strAncestorInfo = GetParentAndNewChild(strUserInput);
      addNewData.strNewName = strAncestorInfo[0];
      addNewData.strParentName = strAncestorInfo[1];
    }

    /// <summary>
    /// Only "AddNewQBItemNameVendorViewType" selects the "Vendor" view. PrepareForAddNew passes
    /// "AddNewQBItemNameVendorSelection", so its requests always carry "Any".
    /// </summary>
    void GetAddNewNameData(string strComboboxNameType, OLB_Alias.AddNewData addNewData)
    {
      addNewData.strViewType = string.Empty;
      // This overwrites the default selection set in PrepareForAddNew, so that value is emptied
      // before the XML is built.
      addNewData.strAddNewRadioButtonDefaultSelection = string.Empty;

      if (strComboboxNameType == "AddNewQBItemNameVendorViewType")
      {
        addNewData.strViewType = "Vendor";
        return;
      }

      addNewData.strViewType = "Any";
    }

    /// <summary>
    /// Encodes the four fields in place on addNewData and then joins them between tags in a fixed
    /// order: root, header, parent, view type, default view, user input, footer, end root. Because
    /// strNewName is changed here, callers reading it afterwards get the encoded form.
    /// </summary>
    string GenerateAddNewXML(OLB_Alias.AddNewData addNewData)
    {
      addNewData.strParentName = PelbeTec.OLBUIUtility.SpecialXMLencode(addNewData.strParentName);
      addNewData.strViewType = PelbeTec.OLBUIUtility.SpecialXMLencode(addNewData.strViewType);
      addNewData.strAddNewRadioButtonDefaultSelection = PelbeTec.OLBUIUtility.SpecialXMLencode(addNewData.strAddNewRadioButtonDefaultSelection);
      addNewData.strNewName = PelbeTec.OLBUIUtility.SpecialXMLencode(addNewData.strNewName);

      StringBuilder addNewXMLText = new StringBuilder();
      OLB_Alias.AddNewQBEdListItemXMLTags addNewQBEdListItemXMLTags = new OLB_Alias.AddNewQBEdListItemXMLTags();

      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetRootTag());
      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetHeaderTag());
      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetBeginParentNameTag());
      addNewXMLText.Append(addNewData.strParentName);
      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetEndParentNameTag());
      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetBeginViewTypeTag());
      addNewXMLText.Append(addNewData.strViewType);
      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetEndViewTypeTag());
      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetBeginDefaultViewTag());
      addNewXMLText.Append(addNewData.strAddNewRadioButtonDefaultSelection);
      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetEndDefaultViewTag());
      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetBeginUserInputTag());
      addNewXMLText.Append(addNewData.strNewName);
      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetEndUserInputTag());
      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetFooterTag());
      addNewXMLText.Append(addNewQBEdListItemXMLTags.GetEndRootTag());

      return addNewXMLText.ToString();
    }

    /// <summary>
    /// Picks the name to add, splits it into parent and child, and returns the XML request.
    /// strAddNewName receives the encoded child name, and strUserInput receives the raw text used.
    /// </summary>
    string PrepareForAddNew(out string strUserInput, out string strAddNewName)
    {
      string strComboboxNameType = "AddNewQBItemNameVendorSelection";

      OLB_Alias.AddNewData addNewData = new OLB_Alias.AddNewData();
      addNewData.strAddNewRadioButtonDefaultSelection = "AddNewQBItemNameVendorSelection";
      //Get previous user input
      string nameType = string.Empty;
      if (Model.NewRuleRepository.Instance.PayeeNameItem != null)
      {
        // The row's third column holds the name type. "AddNew" marks the special add row, whose
        // typed name was kept in PayeeName rather than in the combo text.
        nameType = Model.NewRuleRepository.Instance.PayeeNameItem.Row.ItemArray[2] as string; // NameType 
      }
      // With no selected row, nameType stays empty and the current combo text is used.
      if (nameType.CompareTo("AddNew") == 0) { strUserInput = Model.NewRuleRepository.Instance.PayeeName; }
      else { strUserInput = this.Text; }

      SetParentAndNewChild(strUserInput, addNewData);

      GetAddNewNameData(strComboboxNameType, addNewData);

      strAddNewName = addNewData.strNewName;

      string strParentWithAddNewChild;
      strParentWithAddNewChild = GenerateAddNewXML(addNewData);
      return strParentWithAddNewChild;
    }

    /// <summary>
    /// Passes the XML as the only element of a parameter array by ref and returns whatever the
    /// command leaves in that slot. On failure it returns an empty string, which AddNewQBName
    /// treats as "nothing added".
    /// </summary>
    public string RunAddNewQBName(string strNewQBName)
    {
      string[] strParm = new string[1];
      strParm[0] = strNewQBName;
      string strCommand = Model.NewRuleRepository.Instance.GetCommand("RunQBAddNewQBName");
      bool bResult = Model.NewRuleRepository.Instance.ExecuteQBCommand(strCommand, ref strParm);
      if (!bResult) { strParm[0] = string.Empty; }
      return strParm[0];
    }

    public void AddNewQBName()
    {
      string strUserInput = string.Empty;
      string strAddNewName;

      string strNewQBName = string.Empty;
      string strResultQBName = string.Empty;

      // The colon check uses Text, even when PrepareForAddNew later takes the name from PayeeName.
      if (IsValidVendor(Text))
      {
        strNewQBName = PrepareForAddNew(out strUserInput, out strAddNewName);
        strResultQBName = RunAddNewQBName(strNewQBName);
      }

      // Name data is reloaded only when the command returned a name.
      if (!String.IsNullOrEmpty(strResultQBName))
      {
        System.Data.DataView dvNameList = null;
        Model.NewRuleRepository.Instance.GetQBNames(ref dvNameList);

        // The WinForms BindingSource only wraps the DataView, which is cast back out for
        // IntializeDataSource.
        System.Windows.Forms.BindingSource ParentParentBindingSource;
        ParentParentBindingSource = new System.Windows.Forms.BindingSource();
        ParentParentBindingSource.DataSource = dvNameList;

        try
        {
          IntializeDataSource((DataView)ParentParentBindingSource.DataSource, true);
        }
        catch (Exception ex)
        {
          // A reload failure is shown to the user, and the method still goes on to set the text.
          System.Windows.Forms.MessageBox.Show(ex.ToString());
        }

        // The combo shows the name returned by the command, which may differ from what was typed.
        Text = strResultQBName;

        if (_context != null)
        {
          if (!string.IsNullOrEmpty(Text))
            _context.ComboText = Text;
          else if (!String.IsNullOrEmpty(strResultQBName))
            _context.ComboText = strResultQBName;
        }
      }

      // The transaction list is notified with one empty parameter whether or not an add took
      // place.
      string[] strParm = new string[1];
      strParm[0] = "";
      Model.NewRuleRepository.Instance.VendorRefreshNotifyTxnList(ref strParm);
      this.Focus();
    }

    /// <summary>
    /// Set on every DataContextChanged; null when the context is not a RenamePayeeAction.
    /// </summary>
    private Model.RenamePayeeAction _context;
    private void WPFQuickFillComboPayee_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      _context = this.DataContext as Model.RenamePayeeAction;
      if (_context != null)
      {
        // Seeds PayeeName from the view model, which PrepareForAddNew later reads for an "AddNew"
        // row.
        this.Text = _context.ComboText;
        Model.NewRuleRepository.Instance.PayeeName = this.Text;
      }
    }

    //===================================================================
    // Keydown Related Functions
    //===================================================================
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      // Check if a modifier key is pressed
      if (Keyboard.Modifiers != ModifierKeys.None)
      {
        // Oem1 is the semicolon/colon key on US layouts, so Shift+Oem1 types the hierarchy
        // separator. The source is reloaded first, then the colon is handled by the base class.
        if (e.Key == Key.Oem1)
        {
          m_bInsideGrid = true;
          this.IntializeDataSource(Model.NewRuleRepository.Instance.PayeeSource, false);
          HandlePreviewKeyDown_COLON();
        }
        // Every key pressed with a modifier stops here after base processing, so none of the
        // handling below applies to it.
        base.OnPreviewKeyDown(e);
        return;
      }

      // Escape only closes an open drop-down and consumes the key. With the list closed, it falls
      // through to normal handling.
      if (e.Key == Key.Escape && IsDropDownOpen)
      {
        IsDropDownOpen = false;
        e.Handled = true;
        return;
      }

      // Initialize data source
      m_bInsideGrid = true;
      // Every unmodified key reloads the payee source before any other handling.
      this.IntializeDataSource(Model.NewRuleRepository.Instance.PayeeSource, false);

      // Handle add new and add multiple cases
      if (e.Key == Key.Tab && IsTypedTextNew() && !m_bAddNewForAddMultipleEntered)
      {
        m_bAddNewForAddMultipleEntered = true;
        AddNewQBName();
        string strText = this.Text;

        Model.NewRuleRepository.Instance.RefreshPayeeList();
        this.IntializeDataSource(Model.NewRuleRepository.Instance.PayeeSource, true);

        // If the text is still new after the refresh, the add did not produce a usable name and
        // the text is cleared. Otherwise the pre-refresh text is restored when it matches, and its
        // row becomes PayeeNameItem.
        if (IsTypedTextNew())
        {
          this.Text = string.Empty;
        }
        else
        {
          if (GetMatchingNameView(strText) != null)
          {
            this.Text = strText;
          }
          Model.NewRuleRepository.Instance.PayeeNameItem = GetMatchingNameView(this.Text);
        }

        // The key is marked handled, but there is no return, so the drop-down checks and base
        // processing below still run.
        e.Handled = true;
        m_bAddNewForAddMultipleEntered = false;

        this.Focus();
      }

      // With the list closed, Up and Down move focus to neighbouring controls instead of changing
      // the selection.
      if (!IsDropDownOpen)  // Normal Key Processing (No Grid Activity).
      {

        if (e.Key == Key.Down)
        {
          e.Handled = true;
          this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
          return;
        }
        else if (e.Key == Key.Up)
        {
          e.Handled = true;
          this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
          return;
        }
      }
      else  // Grid is active and open
      {

        // With the list open, Tab moves focus without marking the key handled, so base processing
        // still runs.
        if (e.Key == System.Windows.Input.Key.Tab)
        {
          // Reverse tab key processing
          if (Keyboard.Modifiers == ModifierKeys.Shift)
          {
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
          }
          // Normal tab key processing
          else
          {
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
          }
        }
      }

      // Enter is passed to the base class's HandleKeyDown_ENTER and always consumed.
      if (e.Key == Key.Return)
      {
        m_bInsideGrid = true;
        HandleKeyDown_ENTER();
        e.Handled = true;
        return;
      }

      // All other keys, call the base implementation
      base.OnPreviewKeyDown(e);
    }

    private void WPFCombobox_DropDownClosed(object sender, EventArgs e)
    {

      m_bInsideGrid = true;
      this.IntializeDataSource(Model.NewRuleRepository.Instance.PayeeSource, false);
      bool bEntered = false;
      try
      {
        // If PayeeNameItem is null, this line throws inside the try. bEntered is still false, so
        // the catch ignores it silently.
        if ((Model.NewRuleRepository.Instance.PayeeNameItem.Row.ItemArray[2] as string).CompareTo("AddNew") == 0 && !m_bAddNewForAddMultipleEntered)
        {
          m_bAddNewForAddMultipleEntered = true;
          bEntered = true;

          AddNewQBName();

          string strText = this.Text;

          // The selection is cleared after the add, once PrepareForAddNew has read the name stored
          // for the "AddNew" row.
          Model.NewRuleRepository.Instance.PayeeNameItem = null;

          Model.NewRuleRepository.Instance.RefreshPayeeList();
          this.IntializeDataSource(Model.NewRuleRepository.Instance.PayeeSource, true);

          if (IsTypedTextNew())
          {
            this.Text = string.Empty;
          }
          else
          {
            if (GetMatchingNameView(strText) != null)
            {
              this.Text = strText;
            }
            Model.NewRuleRepository.Instance.PayeeNameItem = GetMatchingNameView(this.Text);
          }

          m_bAddNewForAddMultipleEntered = false;

          this.Focus();
        }
      }
      catch (Exception ex)
      {
        // Only failures after the guard was taken are shown, and the guard is reset then so later
        // adds still work.
        if (bEntered)
        {
          m_bAddNewForAddMultipleEntered = false;
          System.Windows.Forms.MessageBox.Show(ex.ToString());
        }
      }
    }

    private void WPFCombobox_LostFocus(object sender, RoutedEventArgs e)
    {
      // Reject text with invalid xml characters
      var strCleaned = new string(this.Text.Where(ch => System.Xml.XmlConvert.IsXmlChar(ch)).ToArray());
      // Any character that XmlConvert.IsXmlChar rejects, such as U+0001, clears the whole text.
      // Saving and adding are skipped, since the text can end up inside the add-name XML.
      if (strCleaned.Length != Text.Length)
      {
        this.Text = "";
        return;
      }
      m_bInsideGrid = true;
      this.IntializeDataSource(Model.NewRuleRepository.Instance.PayeeSource, true);

      // update vm (non default wpf property need to update here)
      if (this.DataContext != null && this.DataContext is Model.RenamePayeeAction)
      {
        (this.DataContext as Model.RenamePayeeAction).ComboText = this.Text;
      }

      // Same add-and-rematch sequence as the Tab path, run when focus leaves with new text.
      if (IsTypedTextNew() && !m_bAddNewForAddMultipleEntered)
      {
        m_bAddNewForAddMultipleEntered = true;

        AddNewQBName();

        string strText = this.Text;

        Model.NewRuleRepository.Instance.RefreshPayeeList();
        this.IntializeDataSource(Model.NewRuleRepository.Instance.PayeeSource, true);

        if (IsTypedTextNew())
        {
          this.Text = string.Empty;
        }
        else
        {
          if (GetMatchingNameView(strText) != null)
          {
            this.Text = strText;
          }
          Model.NewRuleRepository.Instance.PayeeNameItem = GetMatchingNameView(this.Text);
        }

        // Marking the event handled stops LostFocus from bubbling to parent elements.
        e.Handled = true;
        m_bAddNewForAddMultipleEntered = false;

        this.Focus();
      }
    }

    /// <summary>
    /// On load, forces the combo to be editable and puts keyboard focus in its inner text box.
    /// </summary>
    private void WPFQuickFillComboPayee_Loaded(object sender, RoutedEventArgs e)
    {
      if (sender != null)
      {
        ComboBox cb = sender as ComboBox;
        if (cb != null)
        {
          cb.IsEditable = true;
          // GetTemplateChild returns null until the template is applied, hence the check before
          // focusing.
          var textBox = GetTemplateChild("PART_EditableTextBox") as TextBox;
          if (textBox != null)
          {
            textBox.Focus();
          }
        }
      }
    }
  }
}
