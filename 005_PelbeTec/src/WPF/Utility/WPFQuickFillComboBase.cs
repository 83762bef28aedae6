/*
 * Auto-completes ("quick fills") text typed into an editable WPF ComboBox against a DataTable of
 * names, and maps Enter and mouse-wheel input to selection, focus and Tab moves. Text changes
 * enter through DoProcessTextChanged, which is guarded by m_bProcessing, and pass to
 * ProcessQuickFill and DoProcessQuickFill. DoProcessQuickFill takes one of two paths: an
 * account-number search when IsAccountsWithNumbers holds, or otherwise a colon-section name
 * search. It then writes the completed LongName into Text and selects the appended tail, so the
 * next keystroke overwrites it. Every search builds a DataView row filter with LIKE patterns over
 * the LongName, Name and QBNamesIndexes columns, mostly on m_DataTableOriginal, which
 * IntializeDataSource fills. The host shapes behavior by registering delegates through the Set...
 * methods, and HandleKeyDown_ENTER and HandlePreviewKeyDown_COLON are called from outside for
 * those keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelbeTec.WPF.Utility
{
    /// <summary>
    /// Relies on the ComboBox template providing a TextBox named PART_EditableTextBox for caret and
    /// selection control; without it, the highlight of the auto-filled tail is silently skipped.
    /// </summary>
    public class WPFQuickFillComboBase : ComboBox
    {
        #region delegate function pointer

        private delegate void D_ToggleDropDown(bool bOpen);
        private delegate void D_ReplaceText();
        private delegate void D_SetFocusBack();
        private delegate void D_MoveCursorToPosition(int nStartSelection, int nSelectionLength);
        private delegate void D_CommitItem(string strTxt);
        /// <summary>
        /// Public signature of FuncGetTopIndex, through which a host or derived class can supply
        /// the index of the top visible item.
        /// </summary>
        public  delegate int D_GetComboBoxTopIndex();
        private delegate void D_SendTab();
        /// <summary>
        /// Signature of the handler stored by SetAddNewHandler; it receives a ComboBoxQB control.
        /// </summary>
        public delegate void D_AddNew(ComboBoxQB ctrl);
        public delegate void D_AddNewInProgress(bool bStatus);
        public delegate void D_SetControlEnterKeyPressed();
        public delegate void D_SetEnterKeyPressed();
        public delegate void D_SetEnterUsedAsTab();
        /// <summary>
        /// Host key notifications use System.Windows.Forms.Keys values even though this is a WPF
        /// control; HandleKeyDown_ENTER passes Keys.Return.
        /// </summary>
        public delegate void D_SetIgnoreKey(System.Windows.Forms.Keys key);
        public delegate void D_SetPostponeHandlingSaveTransaction();
        public delegate void D_TextProgrammaticallyChanged();
    
        #endregion

        #region string variables

        /// <summary>
        /// Display text for the add-new entry; kept exactly as written.
        /// </summary>
        private static string m_strAddNew = "&lt; Add New… &gt";
        private static string m_strColumnKeyDisplay = "DisplayColumns";
        /// <summary>
        /// Public column name that every prefix and section search filters and sorts on. Its values
        /// hold sections separated by m_strQBNameSeparator, and in account mode a number and name
        /// separated by m_strQBAccountNumberNameSeparator.
        /// </summary>
        public static string m_strColumnKeyLongName = "LongName";
        private static string m_strColumnKeyName = "Name";
        private static string m_strColumnKeyType = "Type";
        private static string m_strNameTypeSeparator = " ";
        /// <summary>
        /// Separator between an account number and its name inside LongName.
        /// FindMatchingAccountNames drops typed text up to and including the last occurrence, so
        /// "1000 · Ba" is searched as "Ba".
        /// </summary>
        private static string m_strQBAccountNumberNameSeparator = " · ";
        /// <summary>
        /// Section separator. The section searches use only the text after the last ':', so
        /// "Utilities:Ga" is searched as "Ga".
        /// </summary>
        private static string m_strQBNameSeparator = ":";
        /// <summary>
        /// Last text handed to ProcessQuickFill while focused; it is recorded even when quick fill
        /// is then skipped.
        /// </summary>
        private string m_strTextUserTypedForQuickFill = null;
        /// <summary>
        /// One-shot flag read by DoProcessQuickFill. When non-empty, the typed text is cut after
        /// the last ':' of Text, and the field is then emptied so only the next fill is affected.
        /// </summary>
        private string m_strTextLastWhenUsingBackspace = null;

        #endregion

        #region bool variables

        /// <summary>
        /// Set through SetToggleDropDownOnQuickFill. QuickFillUpdateDropDownState may open the list
        /// when this or the auto-open preference is true.
        /// </summary>
        private bool m_fToggleOnQuickFill = false;
        private D_ReplaceText m_FuncReplaceText = null;
        private D_ToggleDropDown m_FuncToggleDropDown = null;
        private D_SetFocusBack m_FuncSetFocusBack = null;
        private D_MoveCursorToPosition m_FuncMoveCursorToPosition = null;
        private D_CommitItem m_DelegateCommitItem = null;
        private D_GetComboBoxTopIndex m_FuncGetTopIndex = null;
        private D_SendTab m_FuncSendTab = null;

        private bool m_bUseSendTab = true;

        public D_UpdateRowData m_pFuncUpdateRowData = null;

        /// <summary>
        /// Set true by InvokeToggleDropDown just before it opens the list, so code reacting to the
        /// open can tell it was requested here; protected for derived classes.
        /// </summary>
        protected bool m_bAboutToShowDropDown;

        /// <summary>
        /// Switches grid behavior in DoCommitItem, IsTypedTextNew and HandleKeyDown_ENTER;
        /// protected so derived classes can set it.
        /// </summary>
        protected bool m_bInsideGrid;

        /// <summary>
        /// Set true when Enter is used as Tab outside a grid with the list closed; public so the
        /// host can read and reset it.
        /// </summary>
        public bool m_bUserTabbing;

        /// <summary>
        /// True only while SetItemSource swaps ItemsSource to the quick-fill filtered table, so
        /// handlers reached during that swap can tell it apart from other data source changes.
        /// </summary>
        private bool m_bDataSourceChangedByQuickFill;

        private bool m_bInvalid;

        private int m_nLeftMargin;

        /// <summary>
        /// Re-entrancy guard. DoProcessTextChanged raises it while quick fill rewrites Text, and
        /// UpdateStateForDefaultSelectedItem raises it while clearing SelectedIndex, so a text
        /// change triggered by those writes does not start another fill.
        /// </summary>
        private bool m_bProcessing = false;  // Multi-thread sick ESQB code call this from all over the place, need to protect against it executing twice

        // AUG 2011
        // Adding New, to handle special behaviour when that option is selected
        private bool m_bInternalTextReset = false;

        // NOV 2013 keeping track when user presses delete, and to skip typeaheadquickfill
        private bool m_bSkipQuickFillWhenUserPressedDelete = false;
        /// <summary>
        /// Set by HandlePreviewKeyDown_COLON and cleared when Text becomes empty. While set,
        /// FindMatchingAccountName skips both child searches and FindMatchingNames skips its
        /// match-anywhere fallback.
        /// </summary>
        private bool m_bQuickFillSearchParentOnlyWhenUserTypedColon = false;
        /// <summary>
        /// Together with the delete flag, makes ProcessQuickFill return before searching; both
        /// flags are cleared in DoProcessTextChanged when Text is empty.
        /// </summary>
        private bool m_bSkipQuickFillOnBackspace = false;


        /// <summary>
        /// -1 means no tracked item. DoProcessQuickFill resets it to -1, and DoProcessTextChanged
        /// then copies SelectedIndex into it. QuickFillUpdateDropDownState opens the list only when
        /// it is above 0, and DoCommitItem inside a grid keeps the selection when it is 0.
        /// </summary>
        private int m_nCurrentlySelectedIndex = -1;   // We track this ourselves, to account for autofill when mouse and arrow key select happens
        /// <summary>
        /// Starts false; exposed through IsSelectedItemCommitted.
        /// </summary>
        private bool m_bSelectedItemCommitted = false;   // once it's committed dont do it more than once,
        // if user selects an Item using mouse or arrow keys ... we should protect against repetitive commits
        // (replaces text, then selects text, (double time)), and shouldnt.

        private bool m_bSelectionChangedUsingArrowKeys = false;
        #endregion

        #region int variables

        /// <summary>
        /// Highlight range computed by the section-match branch of DoProcessQuickFill and passed to
        /// DoMoveCursorToPosition. When a branch finds no position, the values from the previous
        /// fill are reused.
        /// </summary>
        private int m_nSelectionStart = -1;
        private int m_nSelectionLength = 0;

        /// <summary>
        /// Reset to 0 at the start of GetMatchingNameView, FindMatchingName and
        /// FindMatchingAccountName.
        /// </summary>
        private int m_nHighlightPositionAdjustment = 0;


        #endregion

        #region string variables

        /// <summary>
        /// LongName most recently written into Text by quick fill, or taken from the row chosen
        /// with the arrow keys.
        /// </summary>
        private string m_strQuickFilledText = string.Empty;
        private string m_strUserTypedTextForAddNew = string.Empty;
        /// <summary>
        /// Layout values with their defaults.
        /// </summary>
        private int m_nRowHeight = 15;
        private int m_nFirstColumnWidth = 200;
        private string m_strThisAccount = "";
        #endregion

        #region object variables

        /// <summary>
        /// Full list of names, built by IntializeDataSource. All searches except the two filters in
        /// FindMatchingNames run against it, and the mouse-wheel handler bounds SelectedIndex by
        /// its row count.
        /// </summary>
        private DataTable m_DataTableOriginal = null;
        /// <summary>
        /// Filtered copy of the matches with an add-new row inserted by
        /// OLBUIUtility.InsertAddNewRow. It is bound as ItemsSource only when
        /// GetPreferenceAutoOpenDropDown returns true.
        /// </summary>
        private DataTable m_DataTableQuickFillFiltered = null;

        /// <summary>
        /// Stored together with the add-new handler in SetAddNewHandler and returned unchanged by
        /// GetComboBoxUserData.
        /// </summary>
        private ComboBoxUserData m_ComboBoxUserData = null;

        // AUG 2012 Event handling if user selects <ADD NEW...> line item from the dropdown
        private D_AddNew m_DelegateAddNew = null;
        private D_AddNewInProgress m_DelegateAddNewInProgress = null;

        /// <summary>
        /// Host callback that answers preference queries by key string; when it is null, every
        /// preference reads as false.
        /// </summary>
        private D_GetPreference m_DelegateGetPreference = null;
        private D_SetIgnoreKey m_DelegateSetIgnoreKey = null;
        private D_SetEnterKeyPressed m_DelegateSetEnterKeyPressed = null;
        private D_SetPostponeHandlingSaveTransaction m_DelegatePostponeHandlingSaveTransaction = null;
        private D_SetControlEnterKeyPressed m_DelegateSetControlEnterKeyPressed = null;
        private D_SetEnterUsedAsTab m_DelegateEnterUsedAsTab = null;

        #endregion

        /// <summary>
        /// Public event with a parameterless D_TextProgrammaticallyChanged signature that hosts can
        /// subscribe to.
        /// </summary>
        public event D_TextProgrammaticallyChanged TextProgrammaticallyChanged;

        public WPFQuickFillComboBase()
            : base()
        {
            // Hooks the tunneling wheel event, so the handler can mark wheel input handled before
            // the default ComboBox handling sees it.
            PreviewMouseWheel += new MouseWheelEventHandler(WPFQuickFillComboBase_PreviewMouseWheel);
        }
        /// <summary>
        /// Builds m_DataTableOriginal through OLBUIUtility.CreateTable only on the first call or
        /// when force is true; later calls with force false keep the first table. The
        /// non-short-circuit '|' evaluates both bool operands, which gives the same result as '||'
        /// here.
        /// </summary>
        public void IntializeDataSource(DataView source,bool force)
        {
            if (m_DataTableOriginal == null|force)
            {
                m_DataTableOriginal = OLBUIUtility.CreateTable(source);
            }
        }
        /// <summary>
        /// With the list open, each wheel notch steps the selection by one: Delta &gt; 0 (away from
        /// the user) moves up, Delta &lt; 0 moves down. With the list closed, the wheel moves
        /// keyboard focus to the neighboring element instead, so it never changes the selection.
        /// </summary>
        private void WPFQuickFillComboBase_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (IsDropDownOpen)
            {
                // When the pointer is directly over a TextBlock or Border, the event is left
                // unhandled and default scrolling applies.
                if (e.MouseDevice.DirectlyOver is TextBlock || e.MouseDevice.DirectlyOver is Border) return;

                try
                {
                    e.Handled = true;
                    // From index 0, one notch up gives -1 and clears the selection. The upper
                    // bound is compared against the row count of m_DataTableOriginal.
                    if (e.Delta > 0 && SelectedIndex > -1)
                    {
                        --SelectedIndex;
                    }
                    else if (e.Delta < 0 && SelectedIndex < m_DataTableOriginal.Rows.Count)
                    {
                        ++SelectedIndex;
                    }
                }
                catch (Exception e1)
                {
                    // Any exception raised while stepping the index leaves the combo with no
                    // selection.
                    SelectedIndex = -1;
                }
            }
            else
            {
                e.Handled = true;
                // Example: Delta -120, one notch toward the user, moves focus Down, as if to the
                // next field.
                if (e.Delta < 0)
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                }
                if (e.Delta > 0)
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                }
            }
        }
        /// <summary>
        /// Selects characters in the template's text box so the auto-completed tail appears
        /// highlighted. Example: the user typed "Ba" and Text became "Bank", so Select(2, 2)
        /// highlights "nk". Nothing happens if the template part is absent.
        /// </summary>
        private void DoMoveCursorToPosition(int nStartSelection, int nSelectionLength)
        {
            TextBox editableText = this.GetTemplateChild("PART_EditableTextBox") as TextBox;
            if (editableText != null)
            {
                editableText.Select(nStartSelection, nSelectionLength);
            }
        }

        /// <summary>
        /// Writes the committed text. An empty value also clears the selection, except inside a
        /// grid when the tracked index is 0, which keeps the first row selected. Exceptions are
        /// shown in a message box.
        /// </summary>
        private void DoCommitItem(string strTxt)
        {
            try
            {
                this.Text = strTxt;

                if (string.IsNullOrEmpty(strTxt))
                {
                    if (m_bInsideGrid)
                    {
                        // ALERT:  Why manage this ... its only for first row in grid
                        if (m_nCurrentlySelectedIndex != 0)
                            SelectedIndex = -1;
                    }
                    else
                    {
                        SelectedIndex = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        private void DoToggleDropDown(bool bOpen)
        {
            IsDropDownOpen = bOpen;
        }

        /// <summary>
        /// Reruns the text-change pipeline on the current Text.
        /// </summary>
        private void DoReplaceText()
        {
            DoProcessTextChanged();
        }

        private void DoSetFocusBack()
        {
            Focus();
        }

        /// <summary>
        /// Prefix search on LongName, sorted by LongName, returning the first row as a DataRowView
        /// of a new table produced by ToTable, so edits to it do not reach m_DataTableOriginal.
        /// Example: "Ba" builds "LongName LIKE 'Ba*'"; with rows "Bank" and "Bank:Checking", it
        /// returns "Bank". Returns null when nothing matches or any exception occurs.
        /// </summary>
        public DataRowView GetMatchingNameView(string strTxt)
        {
            try
            {
                m_nHighlightPositionAdjustment = 0;
                string strEscapedTxt = OLBUIUtility.EscapeSpecialCharacters(strTxt);

                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.Append(m_strColumnKeyLongName);
                queryBuilder.Append(" LIKE '");
                queryBuilder.Append(strEscapedTxt);
                queryBuilder.Append("*'");

                DataView dv = new DataView(m_DataTableOriginal, queryBuilder.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
                if (0 < dv.Count)
                {
                    return dv.ToTable().DefaultView[0];
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Only inside a grid can typed text count as new. Leading colons are trimmed, and the text
        /// is new unless it equals, ignoring case, the first LongName it prefixes. Example: "Ban"
        /// with "Bank" present is new; "bank" is not. Text that is empty after trimming is never
        /// new.
        /// </summary>
        public bool IsTypedTextNew()
        {
            if (m_bInsideGrid)
            {
                char[] chrTrim = { ':' };
                string strContent = this.Text.TrimStart(chrTrim);
                if (strContent.Length > 0)
                {
                    if (!FindMatchingName(strContent).Equals(strContent, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Exact LIKE (no wildcard) against the DataTable in DataContext, returning the index of
        /// the first matching row in that table, or -1 for empty input or no match. If DataContext
        /// is not a DataTable, the resulting exception is shown in a message box and -1 is
        /// returned.
        /// </summary>
        private int FindMatchingNameInCurrentDataSource(string strQuickFilledText)
        {
            int nIndex = -1;
            try
            {
                if (!string.IsNullOrEmpty(strQuickFilledText))
                {
                    string strEscapedTxt = OLBUIUtility.EscapeSpecialCharacters(strQuickFilledText);

                    StringBuilder queryBuilder = new StringBuilder();
                    queryBuilder.Append(m_strColumnKeyLongName);
                    queryBuilder.Append(" LIKE '");
                    queryBuilder.Append(strEscapedTxt);
                    queryBuilder.Append("'");

                    DataTable dt = this.DataContext as DataTable;
                    DataRow[] rows = dt.Select(queryBuilder.ToString());
                    if (0 < rows.Length)
                    {
                        nIndex = dt.Rows.IndexOf(rows[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
            return nIndex;
        }

        // ALERT: The speed of this needs to be rethought; 50% into GL screen we have noticable delay for each keystroke
        private void UpdateStateForDefaultSelectedItem()
        {
            // Clears the selection with m_bProcessing raised, so any text-change processing
            // triggered by the clear is skipped, then records -1 as the tracked index.
            int nDefaultindex = -1;
            m_bProcessing = true;
            SelectedIndex = nDefaultindex;
            m_bProcessing = false;
            m_nCurrentlySelectedIndex = nDefaultindex;
        }

        /// <summary>
        /// Moves focus as if the user had pressed Tab, by pushing a synthetic Tab key-down through
        /// the WPF InputManager so normal keyboard navigation handles it. Only a KeyDown is sent.
        /// m_bUseSendTab starts true.
        /// </summary>
        private void SendTab()
        {
            if (m_bUseSendTab)
            {
                KeyEventArgs eArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Tab);
                eArgs.RoutedEvent = Keyboard.KeyDownEvent;
                InputManager.Current.ProcessInput(eArgs);
            }
        }

        /// <summary>
        /// Always returns false. Code gated on it (ResetDataSourceToOriginal and the
        /// filtered-ItemsSource branches) therefore leaves ItemsSource unchanged, and the list
        /// opens on quick fill only through m_fToggleOnQuickFill.
        /// </summary>
        private bool GetPreferenceAutoOpenDropDown()
        {
            // ALERT Blocking AutoOpenDropDown behavior as it was annoying in GL
            return false;
        }

        /// <summary>
        /// Account mode requires both the ShowAccountNumber preference and a table named exactly
        /// "QBAccounts" (case-sensitive comparison); it reads m_DataTableOriginal, so that table
        /// must already exist.
        /// </summary>
        private bool IsAccountsWithNumbers()
        {
            if (GetPreferenceShowAccountNumber() && m_DataTableOriginal.TableName.Equals("QBAccounts"))
            {
                return (true);
            }
            else
            {
                return (false);
            }
        }

        private bool GetPreferenceShowAccountNumber()
        {
            if (m_DelegateGetPreference == null)
            {
                return false;
            }
            string preference = "ShowAccountNumber";
            bool ret = m_DelegateGetPreference(preference);
            return ret;

        }

        /// <summary>
        /// Same lookup as GetPreferenceShowAccountNumber, using the "UseEnterAsTab" key.
        /// </summary>
        private bool GetPreferenceUseENTERasTAB()
        {
            if (m_DelegateGetPreference == null)
            {
                return false;
            }
            string preference = "UseEnterAsTab";
            bool ret = m_DelegateGetPreference(preference);
            return ret;

        }

        /// <summary>
        /// Raises m_bAboutToShowDropDown before changing IsDropDownOpen, so handlers run by the
        /// open already see the flag.
        /// </summary>
        private void InvokeToggleDropDown(bool bOpen)
        {
            m_bAboutToShowDropDown = true;
            object[] parameters = { (bool)bOpen };
            DoToggleDropDown(bOpen);
        }

        /// <summary>
        /// Each Send... helper forwards to the host delegate when one is registered and does
        /// nothing otherwise.
        /// </summary>
        private void SendIgnoreKey(System.Windows.Forms.Keys key)
        {
            if (m_DelegateSetIgnoreKey != null)
            {
                m_DelegateSetIgnoreKey(key);
            }
        }

        private void SendPostponeHandlingSaveTransaction()
        {
            if (m_DelegatePostponeHandlingSaveTransaction != null)
            {
                m_DelegatePostponeHandlingSaveTransaction();
            }
        }

        private void SendEnterUsedAsTab()
        {
            if (m_DelegateEnterUsedAsTab != null)
            {
                m_DelegateEnterUsedAsTab();
            }
        }
        private void SendEnterKeyPressed()
        {
            if (m_DelegateSetEnterKeyPressed != null)
            {
                m_DelegateSetEnterKeyPressed();
            }
        }
        /// <summary>
        /// Rebinds the full list only when the auto-open preference is on, undoing a previous
        /// filtered binding.
        /// </summary>
        private void ResetDataSourceToOriginal()
        {
            if ((GetPreferenceAutoOpenDropDown()) && m_DataTableOriginal != null)
            {
                // MOD: To resolve: Quick fill not kicking off when key pressed is removed...
                // Previously, user would make list drop down larger and then back to small... now, 
                // so only if we an drop down option, do we modify the presentation ... otherwise
                // the autofill would not be as effective
                DataTable dt = m_DataTableOriginal;
                this.ItemsSource = (dt as IListSource).GetList();
            }
        }
        /// <summary>
        /// For a DataTable, IListSource.GetList yields its DefaultView, so the bound items are
        /// DataRowView objects. ConvertToDataTable expects exactly that.
        /// </summary>
        private void SetItemSource(DataTable newTable)
        {
            this.ItemsSource = (newTable as IListSource).GetList();
        }

        private string GetAccessibilityObjectValueText()
        {
            return (Text);
        }

        #region IntelliSense
        /// <summary>
        /// Fills only while the control itself reports IsFocused, so programmatic Text changes made
        /// while unfocused are not completed. Text starting with ':' is never completed; for
        /// example, ":Gas" is left as typed.
        /// </summary>
        private void ProcessQuickFill(string strTxt)
        {
            if (this.IsFocused)
            {
                m_strTextUserTypedForQuickFill = strTxt;
                if (m_bSkipQuickFillWhenUserPressedDelete || m_bSkipQuickFillOnBackspace)
                {
                    return;
                }
                int nIndexOfColon = strTxt.IndexOf(':');
                if (nIndexOfColon == 0)
                {
                    // No QuickFill, when a Name starts with ':'
                    return;
                }
                DoProcessQuickFill(strTxt);
            }
        }

        /// <summary>
        /// First tries a plain LongName prefix. On a hit, the highlight runs from the end of the
        /// typed text to the end of the match: typed "Ban", match "Bank", gives start 3 and length
        /// 1. Otherwise it strips the typed text to the part after the last ':' and the last " · ".
        /// If some QBNamesIndexes value contains ':' followed by that part, it runs the four-step
        /// FindMatchingAccountName. When nothing is found, the ref outputs are left unchanged.
        /// </summary>
        private void FindMatchingAccountNames(string strTxt, ref string strQuickFillTextLongName, ref int nSelectionStart, ref int nSelectionLength)
        {
            string strMatch = FindMatchingName(strTxt);
            if (string.IsNullOrEmpty(strMatch))
            {
                string strNewTyped = strTxt;
                int nIndexOfColon = strNewTyped.LastIndexOf(m_strQBNameSeparator);
                if (nIndexOfColon > -1)
                {
                    strNewTyped = strTxt.Remove(0, nIndexOfColon + m_strQBNameSeparator.Length);
                }
                // Remove number if user typed one
                nIndexOfColon = strNewTyped.LastIndexOf(m_strQBAccountNumberNameSeparator);
                if (nIndexOfColon > -1)
                {
                    strNewTyped = strNewTyped.Remove(0, nIndexOfColon + m_strQBAccountNumberNameSeparator.Length);
                }
                string strEscapedTxt = OLBUIUtility.EscapeSpecialCharacters(strNewTyped);

                StringBuilder queryBuilder = new StringBuilder();
                // Pattern "%:text*" matches values containing ':' followed directly by the typed
                // text. If the column is absent, the DataView constructor throws; nothing here
                // catches that, so it reaches DoProcessQuickFill's catch.
                queryBuilder.Append("QBNamesIndexes LIKE '");
                queryBuilder.Append("%:");
                queryBuilder.Append(strEscapedTxt);
                queryBuilder.Append("*'");
                string strQuery = queryBuilder.ToString();

                DataView dv = new DataView(m_DataTableOriginal, strQuery, "", DataViewRowState.CurrentRows);
                if (0 < dv.Count)
                {
                    if (GetPreferenceAutoOpenDropDown())
                    {
                        m_DataTableQuickFillFiltered = dv.ToTable();
                        OLBUIUtility.InsertAddNewRow(m_DataTableQuickFillFiltered);
                        m_bDataSourceChangedByQuickFill = true;
                        SetItemSource(m_DataTableQuickFillFiltered);
                        m_bDataSourceChangedByQuickFill = false;
                    }
                    // Now, try to find the hit and then tell the QB it should autofill, presenting the match in the displaybox
                    strMatch = FindMatchingAccountName(strNewTyped, ref nSelectionStart, ref nSelectionLength);
                    if (!string.IsNullOrEmpty(strMatch))
                    {
                        strQuickFillTextLongName = strMatch;
                        return;
                    }
                }
            }
            else
            {
                strQuickFillTextLongName = strMatch;
                nSelectionStart = strTxt.Length;
                nSelectionLength = (strMatch.Length - strTxt.Length);
            }
        }

        /// <summary>
        /// Prefix search on m_DataTableOriginal, sorted by LongName; returns the alphabetically
        /// first LongName that starts with the text, or an empty string. Exceptions are shown in a
        /// message box and also yield an empty string. IsTypedTextNew, the colon handler and both
        /// match routines rely on it.
        /// </summary>
        private string FindMatchingName(string strTxt)
        {
            try
            {
                m_nHighlightPositionAdjustment = 0;
                string strEscapedTxt = OLBUIUtility.EscapeSpecialCharacters(strTxt);

                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.Append(m_strColumnKeyLongName);
                queryBuilder.Append(" LIKE '");
                queryBuilder.Append(strEscapedTxt);
                queryBuilder.Append("*'");

                DataView dv = new DataView(m_DataTableOriginal, queryBuilder.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
                if (0 < dv.Count)
                {
                    return (dv.ToTable().Rows[0][m_strColumnKeyLongName].ToString());
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
            return string.Empty;
        }

        /// <summary>
        /// Runs up to four searches in a fixed order, and the first non-empty result wins: parent
        /// by number, parent by name, then, unless the colon flag is set, child by number and child
        /// by name. Each search also writes the highlight range through the ref parameters.
        /// Exceptions are shown and an empty string is returned.
        /// </summary>
        private string FindMatchingAccountName(string strTxt, ref int nSelectionStart, ref int nSelectionLength)
        {
            string strReturn = string.Empty;
            try
            {
                m_nHighlightPositionAdjustment = 0;
                string strEscapedTxt = OLBUIUtility.EscapeSpecialCharacters(strTxt);
                // try first by using account number & name
                strReturn = FindParentAccountLongNameByNumber(strTxt, strEscapedTxt, ref nSelectionStart, ref nSelectionLength);
                if (string.IsNullOrEmpty(strReturn))
                {
                    // try then only by using account name
                    strReturn = FindParentAccountLongNameByName(strTxt, strEscapedTxt, ref nSelectionStart, ref nSelectionLength);
                }
                // now look for child: account and account numbers (same order as above...
                if (!m_bQuickFillSearchParentOnlyWhenUserTypedColon)
                {
                    if (string.IsNullOrEmpty(strReturn))    // if user typed the colon after the child account,now search for children
                    {
                        strReturn = FindChildAccountLongNameByNumber(strTxt, strEscapedTxt, ref nSelectionStart, ref nSelectionLength);
                    }
                    if (string.IsNullOrEmpty(strReturn))
                    {
                        // try then only by using account name
                        strReturn = FindChildAccountLongNameByName(strTxt, strEscapedTxt, ref nSelectionStart, ref nSelectionLength);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
            return strReturn;
        }

        /// <summary>
        /// Prefix match on LongName. The highlight starts after the first case-insensitive
        /// occurrence of the typed text. Example: "1000" against "1000 · Bank" gives start 0 + 4 =
        /// 4 and length 11 - 4 = 7.
        /// </summary>
        private string FindParentAccountLongNameByNumber(string strTxt, string strEscapedTxt, ref int nSelectionStart, ref int nSelectionLength)
        {
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append(m_strColumnKeyLongName);
            queryBuilder.Append(" LIKE '");
            queryBuilder.Append(strEscapedTxt);
            queryBuilder.Append("*'");
            DataView dv = new DataView(m_DataTableOriginal, queryBuilder.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
            if (0 < dv.Count)
            {
                string strReturn = dv.ToTable().Rows[0][m_strColumnKeyLongName].ToString();
                nSelectionStart = strReturn.IndexOf(strTxt, StringComparison.InvariantCultureIgnoreCase) + strTxt.Length;
                nSelectionLength = strReturn.Length - nSelectionStart;
                return strReturn;
            }
            return (string.Empty);
        }

        /// <summary>
        /// Tries the same prefix match first. If it finds nothing, it looks for a number-separator
        /// followed by the text, and takes the first such row that has no ':', which is a top-level
        /// entry.
        /// </summary>
        private string FindParentAccountLongNameByName(string strTxt, string strEscapedTxt, ref int nSelectionStart, ref int nSelectionLength)
        {
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append(m_strColumnKeyLongName);
            queryBuilder.Append(" LIKE '");
            queryBuilder.Append(strEscapedTxt);
            queryBuilder.Append("*'");
            DataView dv = new DataView(m_DataTableOriginal, queryBuilder.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
            if (0 < dv.Count)
            {
                string strReturn = dv.ToTable().Rows[0][m_strColumnKeyLongName].ToString();
                nSelectionStart = strReturn.IndexOf(strTxt, StringComparison.InvariantCultureIgnoreCase) + strTxt.Length;
                nSelectionLength = strReturn.Length - nSelectionStart;
                return strReturn;
            }
            else
            {
                // Example: typed "Ba" searches "% · Ba*". In "1000 · Bank", " · Ba" sits at index
                // 4, so the start is 4 + 5 = 9 and the length is 11 - 9 = 2.
                StringBuilder builder = new StringBuilder();
                builder.Append(m_strColumnKeyLongName);
                builder.Append(" LIKE '%");
                builder.Append(m_strQBAccountNumberNameSeparator);
                builder.Append(strEscapedTxt);
                builder.Append("*'");
                DataView dv1 = new DataView(m_DataTableOriginal, builder.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
                if (0 < dv1.Count)
                {
                    int nIndex = -1;
                    foreach (DataRow row in dv1.ToTable().Rows)
                    {
                        nIndex = row[m_strColumnKeyLongName].ToString().IndexOf(m_strQBNameSeparator);
                        if (-1 == nIndex)
                        {
                            string strReturn = row[m_strColumnKeyLongName].ToString();
                            string strSearch = m_strQBAccountNumberNameSeparator + strTxt;
                            nSelectionStart = strReturn.IndexOf(strSearch, StringComparison.InvariantCultureIgnoreCase) + strSearch.Length;
                            nSelectionLength = strReturn.Length - nSelectionStart;
                            return strReturn;
                        }
                    }
                }
            }
            return (string.Empty);
        }

        /// <summary>
        /// Looks for ':' followed by the text. The highlight is searched from the last ':' onward.
        /// Example: "Ga" in "Utilities:Gas": the last ':' is at 9, "Ga" is found at 10, so the
        /// start is 12 and the length 13 - 12 = 1.
        /// </summary>
        private string FindChildAccountLongNameByNumber(string strTxt, string strEscapedTxt, ref int nSelectionStart, ref int nSelectionLength)
        {
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append(m_strColumnKeyLongName);
            queryBuilder.Append(" LIKE '%");
            queryBuilder.Append(m_strQBNameSeparator);
            queryBuilder.Append(strEscapedTxt);
            queryBuilder.Append("*'");
            DataView dv = new DataView(m_DataTableOriginal, queryBuilder.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
            if (0 < dv.Count)
            {
                string strReturn = dv.ToTable().Rows[0][m_strColumnKeyLongName].ToString();
                int nIndex = strReturn.LastIndexOf(m_strQBNameSeparator);
                nSelectionStart = strReturn.IndexOf(strTxt, nIndex, StringComparison.InvariantCultureIgnoreCase) + strTxt.Length;
                nSelectionLength = strReturn.Length - nSelectionStart;
                return strReturn;
            }
            return (string.Empty);
        }

        /// <summary>
        /// Looks for " · " followed by the text, and takes the first row that contains ':', which
        /// is a child entry. The highlight follows the first occurrence of the text anywhere in
        /// LongName. Example: "Ga" in "6000 · Utilities:6100 · Gas" is first found at 24, so the
        /// start is 26 and the length 1.
        /// </summary>
        private string FindChildAccountLongNameByName(string strTxt, string strEscapedTxt, ref int nSelectionStart, ref int nSelectionLength)
        {
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append(m_strColumnKeyLongName);
            queryBuilder.Append(" LIKE '%");
            queryBuilder.Append(m_strQBAccountNumberNameSeparator);
            queryBuilder.Append(strEscapedTxt);
            queryBuilder.Append("*'");
            DataView dv = new DataView(m_DataTableOriginal, queryBuilder.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
            if (0 < dv.Count)
            {
                foreach (DataRow row in dv.ToTable().Rows)
                {
                    if (row[m_strColumnKeyLongName].ToString().IndexOf(m_strQBNameSeparator) > -1)
                    {
                        string strReturn = row[m_strColumnKeyLongName].ToString();
                        nSelectionStart = strReturn.IndexOf(strTxt, StringComparison.InvariantCultureIgnoreCase) + strTxt.Length;
                        nSelectionLength = strReturn.Length - nSelectionStart;
                        return strReturn;
                    }
                }
            }
            else
            {
                // This fallback (':' followed by the text) runs only when the " · " query returns
                // no rows at all. If it returns rows but none contain ':', the result is empty.
                StringBuilder builder = new StringBuilder();
                builder.Append(m_strColumnKeyLongName);
                builder.Append(" LIKE '%");
                builder.Append(m_strQBNameSeparator);
                builder.Append(strEscapedTxt);
                builder.Append("*'");
                DataView dv1 = new DataView(m_DataTableOriginal, builder.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
                if (0 < dv1.Count)
                {
                    foreach (DataRow row in dv1.ToTable().Rows)
                    {
                        if (row[m_strColumnKeyLongName].ToString().IndexOf(m_strQBNameSeparator) > -1)
                        {
                            string strReturn = row[m_strColumnKeyLongName].ToString();
                            nSelectionStart = strReturn.IndexOf(strTxt, StringComparison.InvariantCultureIgnoreCase) + strTxt.Length;
                            nSelectionLength = strReturn.Length - nSelectionStart;
                            return strReturn;
                        }
                    }
                }
            }
            return (string.Empty);
        }
        /// <summary>
        /// Rebuilds a DataTable from the DataRowView items of ItemsSource, using the rows' column
        /// properties as the columns, so a row filter can run over the current list. Null
        /// property values become DBNull.
        /// </summary>
        public System.Data.DataTable ConvertToDataTable(System.Collections.IList data)
        {
            ITypedList typedList = data as ITypedList;
            // Column descriptors come from the list itself when it is an ITypedList, as a DataView
            // is. Otherwise they come from the first item, or from DataRowView when the list is
            // empty.
            PropertyDescriptorCollection properties = typedList != null ? typedList.GetItemProperties(null) : (data.Count > 0 ? TypeDescriptor.GetProperties(data[0]) : TypeDescriptor.GetProperties(typeof(DataRowView)));
            DataTable table = new DataTable();
            foreach (PropertyDescriptor prop in properties)
            {
                // DataColumn cannot take a Nullable<T> type, so the underlying type is used, and
                // nulls are stored as DBNull.
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }
            // Every item is cast to DataRowView; any other item type throws InvalidCastException.
            foreach (DataRowView item in data)
            {
                DataRow row = table.NewRow();
                foreach (PropertyDescriptor prop in properties)
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }
        /// <summary>
        /// Name-mode search that reports through its ref outputs. The first filter runs on the last
        /// colon section, over a table rebuilt from the current ItemsSource. If any row matches, a
        /// full-text LongName prefix hit sets the long-name flag. Failing that, and unless the
        /// colon flag is set, the alphabetically first LongName containing ':' plus the section
        /// supplies Name and LongName and sets the name flag. With no first-filter rows, nothing is
        /// set.
        /// </summary>
        private void FindMatchingNames(ref string strQuickFillTextLongName, ref string strQuickFillTextName, ref string strQuickFillTextNameCorrespondingLongName, ref bool bFoundTextAtBegginingOfLongName, ref bool bFoundTextAtBegginingOfName, string strTxt)
        {
            // QuickFills on any Colon Section of a typed QuickFill string 
            string strNewTyped = strTxt;
            int nIndexOfColon = strNewTyped.LastIndexOf(m_strQBNameSeparator);
            if (nIndexOfColon > -1)
            {
                strNewTyped = strTxt.Remove(0, nIndexOfColon + m_strQBNameSeparator.Length);
            }

            string strEscapedTxt = OLBUIUtility.EscapeSpecialCharacters(strNewTyped);
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append("QBNamesIndexes LIKE '");
            queryBuilder.Append("%:");
            queryBuilder.Append(strEscapedTxt);
            queryBuilder.Append("*'");
            string strQuery = queryBuilder.ToString();
            // Reads the bound list, not m_DataTableOriginal, so the filter sees whatever
            // ItemsSource currently holds.
            System.Collections.IList listOriginal = this.ItemsSource as System.Collections.IList;
            DataView dv = new DataView(ConvertToDataTable(listOriginal), strQuery, "", DataViewRowState.CurrentRows);
            if (0 < dv.Count)
            {
                if (GetPreferenceAutoOpenDropDown())
                {

                    m_DataTableQuickFillFiltered = dv.ToTable();
                    OLBUIUtility.InsertAddNewRow(m_DataTableQuickFillFiltered);
                    m_bDataSourceChangedByQuickFill = true;
                    SetItemSource(m_DataTableQuickFillFiltered);
                    m_bDataSourceChangedByQuickFill = false;
                }
                // Now, try to find the hit and then tell the QB it should autofill, presenting the match in the displaybox
                string strMatch = FindMatchingName(strTxt);
                if (!string.IsNullOrEmpty(strMatch))
                {
                    strQuickFillTextLongName = strMatch;
                    bFoundTextAtBegginingOfLongName = true;
                    return;
                }
                // Match anywhere, used for adding line without colon; 
                if (!m_bQuickFillSearchParentOnlyWhenUserTypedColon)
                {
                    StringBuilder queryBuilder2 = new StringBuilder();
                    queryBuilder2.Append(m_strColumnKeyLongName);
                    queryBuilder2.Append(" LIKE '");
                    queryBuilder2.Append("%:");
                    queryBuilder2.Append(strEscapedTxt);
                    queryBuilder2.Append("*'");
                    string strQuery2 = queryBuilder2.ToString();
                    listOriginal = this.ItemsSource as System.Collections.IList;
                    DataView dv1 = new DataView(ConvertToDataTable(listOriginal), strQuery2, m_strColumnKeyLongName, DataViewRowState.CurrentRows);
                    if (0 < dv1.Count)
                    {
                        DataRow row = dv1.ToTable().Rows[0];
                        strQuickFillTextName = row[m_strColumnKeyName].ToString();
                        strQuickFillTextNameCorrespondingLongName = row[m_strColumnKeyLongName].ToString();
                        bFoundTextAtBegginingOfName = true;
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Returns true only when Text was rewritten with a completion. Any exception is swallowed
        /// and the value reached so far is returned.
        /// </summary>
        private bool DoProcessQuickFill(string strTxt)
        {
            bool bNeedToDisplay = false;
            try
            {
                m_nCurrentlySelectedIndex = -1;
                string strQuickFillTextLongName = string.Empty;
                string strQuickFillTextName = string.Empty;
                string strQuickFillTextNameCorrespondingLongName = string.Empty;
                bool bFoundTextAtBegginingOfLongName = false;
                bool bFoundTextAtBegginingOfName = false;
                // Example: Text "Utilities:Ga" has its last ':' at 9, so the first 10 characters
                // are cut and "Ga" is searched. The cut applies only when the ':' is past position
                // 0.
                if (!string.IsNullOrEmpty(m_strTextLastWhenUsingBackspace))
                {
                    int nIndex = Text.LastIndexOf(m_strQBNameSeparator);
                    if (nIndex > 0)
                    { strTxt = strTxt.Remove(0, nIndex + 1); }
                    m_strTextLastWhenUsingBackspace = string.Empty;
                }
                if (IsAccountsWithNumbers())
                {
                    int nSelection = 0;
                    int nSelectionLength = 0;
                    string strNewTyped = strTxt;
                    FindMatchingAccountNames(strNewTyped, ref strQuickFillTextLongName, ref nSelection, ref nSelectionLength);
                    if (!string.IsNullOrEmpty(strQuickFillTextLongName))
                    {
                        // Text that already equals the match, ignoring case, is left with the
                        // user's casing and no highlight.
                        if (!Text.Equals(strQuickFillTextLongName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            m_strQuickFilledText = strQuickFillTextLongName;
                                                        
                            // Text is set first, and SelectedItem is then given the same string.
                            Text = strQuickFillTextLongName;
                            this.SelectedItem = Text;

                            QuickFillUpdateDropDownState();
                            bNeedToDisplay = true;
                            DoMoveCursorToPosition(nSelection, nSelectionLength);
                        }
                    }
                    else
                    {
                        ResetDataSourceToOriginal();
                        m_nCurrentlySelectedIndex = -1;
                    }
                }
                else
                {
                    FindMatchingNames(ref strQuickFillTextLongName, ref strQuickFillTextName, ref strQuickFillTextNameCorrespondingLongName, ref bFoundTextAtBegginingOfLongName, ref bFoundTextAtBegginingOfName, strTxt);
                    // Long-name hit: the highlight runs from the end of the typed text. Typed
                    // "Ban" with Text now "Bank" gives Select(3, 1).
                    if (bFoundTextAtBegginingOfLongName)
                    {
                        if (!Text.Equals(strQuickFillTextLongName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            m_strQuickFilledText = strQuickFillTextLongName;
                            Text = strQuickFillTextLongName;
                            this.SelectedItem = Text;
                            QuickFillUpdateDropDownState();
                            bNeedToDisplay = true;
                            DoMoveCursorToPosition(strTxt.Length, Text.Length - strTxt.Length);
                        }
                    }
                    else
                    {
                        // Section hit: Text becomes the row's full LongName, even if it is
                        // unchanged, and a highlight range is computed to cover only the completed
                        // tail.
                        if (bFoundTextAtBegginingOfName)
                        {
                            string strPreviousText = this.Text;
                            Text = strQuickFillTextNameCorrespondingLongName;
                            this.SelectedItem = Text;
                            int nIndex = -1;
                            // Used when the LongName does not start with the typed text and the
                            // typed text has ':' after its first character. Example: typed
                            // "Util:Ga" takes ":Ga", found in "Utilities:Gas" at 9, giving start
                            // 12 and length 1.
                            if (strQuickFillTextNameCorrespondingLongName.IndexOf(strTxt, StringComparison.CurrentCultureIgnoreCase) != 0 && strTxt.IndexOf(m_strQBNameSeparator) > 0)
                            {
                                nIndex = strTxt.LastIndexOf(m_strQBNameSeparator);
                                if (nIndex > -1)
                                {
                                    string strPartOfString = strTxt.Remove(0, nIndex);
                                    nIndex = strQuickFillTextNameCorrespondingLongName.LastIndexOf(strPartOfString, StringComparison.CurrentCultureIgnoreCase);
                                    if (nIndex > -1)
                                    {
                                        m_nSelectionStart = nIndex + strPartOfString.Length;
                                        m_nSelectionLength = strQuickFillTextNameCorrespondingLongName.Length - m_nSelectionStart;
                                    }
                                }
                            }
                            else
                            {
                                // Example: typed "Ga" with Name "Gas" and LongName
                                // "Utilities:Gas": the Name sits at 10, so the start is 2 + 10 =
                                // 12 and the length 13 - 2 - 10 = 1.
                                nIndex = strQuickFillTextNameCorrespondingLongName.IndexOf(strQuickFillTextName.TrimStart(), StringComparison.InvariantCultureIgnoreCase);
                                m_nSelectionStart = strTxt.Length + nIndex;
                                m_nSelectionLength = strQuickFillTextNameCorrespondingLongName.Length - strTxt.Length - nIndex;
                            }
                            QuickFillUpdateDropDownState();
                            bNeedToDisplay = true;
                            DoMoveCursorToPosition(m_nSelectionStart, m_nSelectionLength);
                        }
                        else
                        {
                            ResetDataSourceToOriginal();
                            m_nCurrentlySelectedIndex = -1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //"Reset selector box while it is open. cannot modify items in this manner"
            }
            return bNeedToDisplay;
        }

        /// <summary>
        /// Uses the raw Text string as the selected item.
        /// </summary>
        private void QuickFillUpdateSelectedItem()
        {
            this.SelectedItem = GetAccessibilityObjectValueText(); 
        }

        public void SetToggleDropDownOnQuickFill(bool value)
        {
            m_fToggleOnQuickFill = value;
        }

        /// <summary>
        /// Opens the list only when it is closed, the tracked index is above 0, and either the
        /// auto-open preference or m_fToggleOnQuickFill is on.
        /// </summary>
        private void QuickFillUpdateDropDownState()
        {
            if ((GetPreferenceAutoOpenDropDown()) || m_fToggleOnQuickFill)
            {
                if (!IsDropDownOpen && m_nCurrentlySelectedIndex > 0)
                {
                    //If we show dropdown when adding new rows to a transaction, dropdown may be show behing grid, not sure if this behaviour changed with WPF
                    // For instance select Transaction->Expense screen, goto a new row, now type in pencil-> Dropdown card menu appears behind application area
                    InvokeToggleDropDown(true);
                }
            }
        }

        /// <summary>
        /// Non-empty text runs quick fill under the m_bProcessing guard. Empty text clears the
        /// colon, delete and backspace flags and, unless the first item is selected, restores the
        /// full list. In both cases the tracked index is then synced from SelectedIndex.
        /// </summary>
        protected void DoProcessTextChanged()
        {
            if (m_bProcessing == false)
            {
                string sText = GetAccessibilityObjectValueText();
                if (sText.Length > 0)
                {
                    m_bProcessing = true;
                    ProcessQuickFill(sText);
                    m_bProcessing = false;
                }
                else
                {
                    m_bQuickFillSearchParentOnlyWhenUserTypedColon = false;
                    m_bSkipQuickFillWhenUserPressedDelete = false;
                    m_bSkipQuickFillOnBackspace = false;
                    if (SelectedIndex != 0)
                    {
                        ResetDataSourceToOriginal();
                    }
                }
                m_nCurrentlySelectedIndex = SelectedIndex;
                if (m_bSelectionChangedUsingArrowKeys)
                {
                    try
                    {
                        // The arrow-key flag is one-shot. It is cleared first, and then the
                        // LongName of the selected row is recorded as the quick-filled text;
                        // failures are shown in a message box.
                        m_bSelectionChangedUsingArrowKeys = false;
                        if (m_nCurrentlySelectedIndex > -1)
                        {
                            // Gave a ChangedText & updated SelectedIndex... time to Commit the change...
                            DataTable dt = this.ItemsSource as DataTable;
                            m_strQuickFilledText = dt.Rows[m_nCurrentlySelectedIndex][m_strColumnKeyLongName].ToString();
                        }
                    }
                    catch (Exception e)
                    {
                        System.Windows.MessageBox.Show(e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Each setter replaces any previously registered delegate; passing null makes the matching
        /// Send... call a no-op.
        /// </summary>
        public void SetDelegateSetEnterUsedAsTab(D_SetEnterUsedAsTab handler)
        {
            m_DelegateEnterUsedAsTab = handler;
        }

        /// <summary>
        /// Read-only view of m_bSelectedItemCommitted.
        /// </summary>
        public bool IsSelectedItemCommitted()
        {
            return (m_bSelectedItemCommitted);
        }


        /// <summary>
        /// With no delegate registered, ShowAccountNumber and UseEnterAsTab both read as false.
        /// </summary>
        public void SetDelegateGetPreference(D_GetPreference func)
        {
            m_DelegateGetPreference = func;
        }

        // AUG 2012 Allow external handler to control when we call event "add new" if user selects item from list.
        public void SetAddNewHandler(D_AddNew handler, ComboBoxUserData userData)
        {
            // The handler and its user data are stored as a pair; GetComboBoxUserData hands back
            // the latter.
            m_DelegateAddNew = handler;
            m_ComboBoxUserData = userData;
        }

        public void SetAddNewInProgressHandler(D_AddNewInProgress handler)
        {
            m_DelegateAddNewInProgress = handler;
        }

        // Nov 2012 If this control returns true for handling keyup event, grid control will not process it
        public void SetDelegateSetIgnoreKey(D_SetIgnoreKey handler)
        {
            m_DelegateSetIgnoreKey = handler;
        }
        // Oct 11 2013 Allow external handler to be called on enter key pressed after postponingsaveandclear
        public void SetDelegateSetEnterKeyPressed(D_SetEnterKeyPressed handler)
        {
            m_DelegateSetEnterKeyPressed = handler;
        }
        // Nov 25 2015 Allow external handler to be called on charactercasing to postpone it triggering in FinalReview
        public void SetDelegateSetPostponeHandlingSaveTransaction(D_SetPostponeHandlingSaveTransaction handler)
        {
            m_DelegatePostponeHandlingSaveTransaction = handler;
        }
        // Apr 14 2016 Used to prevent adding a newline, when pressing ENTER on a QBComboBox inside NP or other grids
        public void SetDelegateSetControlEnterKeyPressed(D_SetControlEnterKeyPressed handler)
        {
            m_DelegateSetControlEnterKeyPressed = handler;
        }
        public ComboBoxUserData GetComboBoxUserData()
        {
            return m_ComboBoxUserData;
        }

        /// <summary>
        /// Called before ':' reaches the text. It restricts later searches to parents until Text is
        /// emptied, then collapses the selection to the end of the current prefix match. Example:
        /// after "Ut" was filled to "Utilities" with "ilities" highlighted, the caret moves to 9,
        /// so the ':' is appended instead of replacing the completion.
        /// </summary>
        public void  HandlePreviewKeyDown_COLON()
        {
            m_bQuickFillSearchParentOnlyWhenUserTypedColon = true;
            string strMatch = FindMatchingName(Text);
            if (!string.IsNullOrEmpty(strMatch))
            {
                TextBox editableText = this.GetTemplateChild("PART_EditableTextBox") as TextBox;
                if (editableText != null)
                {
                    editableText.Select(strMatch.Length, 0);
                }
            }
        }
        /// <summary>
        /// Handles Enter according to three inputs: whether the list is open, whether the control
        /// is inside a grid, and the UseEnterAsTab preference. Exceptions are shown in a message
        /// box.
        /// </summary>
        public void HandleKeyDown_ENTER()
        {
            try
            {
                bool bUseENTERasTAB = GetPreferenceUseENTERasTAB();
  
                // With the list open, the host is always told to ignore Return. Inside a grid
                // without the preference, new text moves on with a Tab, and otherwise the list
                // closes and focus returns here. Inside a grid with the preference, a Tab is sent.
                // Outside a grid, nothing more happens.
                if (IsDropDownOpen) // it takes two steps to fill out what was typed in 'add= new row',
                {
                    SendIgnoreKey(System.Windows.Forms.Keys.Return);
                    if (m_bInsideGrid && !bUseENTERasTAB)
                    {
                        if (IsTypedTextNew())
                        {
                            SendEnterUsedAsTab();
                            SendTab();  // NOV 2013 requirement  to keep esqb intelligence where user typed a new value into a table, and hit enter, to close the thema
                        }
                        else
                        {
                            // else the dropdown is open, we close it, if there is no new value to be added, like when pressing escape or enter to commit a selection
                            IsDropDownOpen = false;
                            Focus();
                        }

                    }
                    else if (m_bInsideGrid & bUseENTERasTAB)
                    {
                        SendTab();
                    }
                }
                else
                {
                    // With the list closed outside a grid, Enter-as-Tab only raises m_bUserTabbing
                    // and sends no Tab.
                    if (bUseENTERasTAB && !m_bInsideGrid)
                    {
                        m_bUserTabbing = true;
                    }
                    // Inside a grid with the preference, the host is notified, a Tab is sent, and
                    // Return is then marked to be ignored.
                    if (bUseENTERasTAB && m_bInsideGrid)
                    {
                        SendEnterUsedAsTab();
                        SendTab(); // user has pressed tab when the drop down is closed
                        SendIgnoreKey(System.Windows.Forms.Keys.Return);
                    }
                    else if (!bUseENTERasTAB && !m_bInsideGrid)
                    {
                        // Outside a grid without the preference, the host gets the Enter-pressed
                        // call followed by the postpone-save call, in that order.
                        SendEnterKeyPressed();
                        SendPostponeHandlingSaveTransaction();
                    }
                    else if (IsTypedTextNew())
                    {
                        SendEnterUsedAsTab();
                        SendTab();  // NOV 2013 requirement  to keep esqb intelligence where user typed a new value into a table, and hit enter, to close the thema
                        SendIgnoreKey(System.Windows.Forms.Keys.Return);
                    }
                }
            }
            catch(Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        #region properties used in derived/related classes

        /// <summary>
        /// Plain accessor over m_FuncGetTopIndex with no validation; null is accepted.
        /// </summary>
        public D_GetComboBoxTopIndex FuncGetTopIndex { get { return m_FuncGetTopIndex; } set { m_FuncGetTopIndex = value; } }
        #endregion
    }
}
