/*
 * Owner-drawn combo box over a DataTable that auto-completes ("quick fill") what the user types
 * against a long-name column. It draws each row in two columns, name and type, and optionally
 * reserves row 0 as a double-height add-new row. Text edits go from TextChanged through
 * DoProcessTextChanged, ProcessQuickFill and DoProcessQuickFill. Those query the original table
 * with DataView LIKE filters, replace Text with the first match and highlight the completed tail.
 * Internal changes to Text or SelectedIndex raise m_bProcessing so the resulting TextChanged skips
 * quick fill. m_nCurrentlySelectedIndex tracks the highlighted row apart from SelectedIndex, and
 * Enter, Tab, Escape and add-new requests go to host-supplied delegates, often deferred through
 * BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PelbeTec.Resources;

namespace PelbeTec
{
    public partial class ComboBoxQB : ClipboardNotificationComboBox
    {
        /// <summary>
        /// Callback types the host supplies through the Set... methods below; D_AddNew receives
        /// this combo box so the host can write the new item back into it.
        /// </summary>
        public delegate void D_AddNew(ComboBoxQB ctrl);
        public delegate void D_AddNewInProgress(bool bStatus);
        public delegate void D_SetIgnoreKey(Keys key);
        public delegate void D_SetControlEnterKeyPressed();
        public delegate void D_SetEnterKeyPressed();
        public delegate void D_SetPostponeHandlingSaveTransaction();
        public delegate void D_SetEnterUsedAsTab();
        public delegate void D_TextProgrammaticallyChanged();

        /// <summary>
        /// Private delegates that wrap this control's own methods so they can be queued with
        /// BeginInvoke and run after the current message has finished processing.
        /// </summary>
        private delegate void D_ReplaceText();
        private delegate void D_SetFocusBack();
        private delegate void D_ToggleDropDown(bool bOpen);
        private delegate void D_MoveCursorToPosition(int nStartSelection, int nSelectionLength);
        private delegate void D_CommitItem(string strTxt);
        private delegate void D_SendTab();
        /// <summary>
        /// Signature of the callback stored through the FuncGetTopIndex property.
        /// </summary>
        public delegate int D_GetComboBoxTopIndex();

        /// <summary>
        /// Static fields, so every instance shares them; most come from the resource strings.
        /// </summary>
        private static string m_strAddNew = Resource.StrAddNew;
        private static string m_strNameTypeSeparator = Resource.StrNameTypeSeparator;
        /// <summary>
        /// Middle dot with a space on each side, separating an account number from its name inside
        /// a long name. In "1000 · Checking" the name starts right after it.
        /// </summary>
        private static string m_strQBAccountNumberNameSeparator = " \u00B7 ";
        /// <summary>
        /// Separates parent and child segments of a long name, as in "Expenses:Rent"; several
        /// searches take the text after its last occurrence.
        /// </summary>
        private static string m_strQBNameSeparator = ":";
        private static string m_strColumnKeyDisplay = Resource.StrColumnDropDownDisplay;
        /// <summary>
        /// Public and static, and SetColumnKey overwrites it, so changing the column key on one
        /// instance changes it for all instances.
        /// </summary>
        public static string m_strColumnKeyLongName = Resource.StrColumnLongName;
        private static string m_strColumnKeyName = Resource.StrColumnName;
        private static string m_strColumnKeyType = Resource.StrColumnType;

        /// <summary>
        /// Highlight start and length (length is m_nSelectionLength) that DataSourceChanged
        /// reapplies after a quick-fill data source swap; -1 means nothing is saved yet.
        /// </summary>
        private int m_nSelectionStart = -1;
        /// <summary>
        /// Last long name placed in the text by quick fill or reached with the arrow keys; the
        /// DropDown handler compares Text with it to find the row to highlight.
        /// </summary>
        private string m_strQuickFilledText = String.Empty;
        /// <summary>
        /// Text the user had typed when add-new was triggered; the host reads it through
        /// GetUserTypedTextForAddNew to prefill the new item.
        /// </summary>
        private string m_strUserTypedTextForAddNew = String.Empty;
        /// <summary>
        /// Set by HandleKeyDown_ARROW so that the next unguarded DoProcessTextChanged records the
        /// long name of the newly highlighted row, then cleared there.
        /// </summary>
        private bool m_bSelectionChangedUsingArrowKeys = false;
        private bool m_bAddNewInProgress = false;

        /// <summary>
        /// Only a starting value; the constructor replaces it with the measured font height plus 2.
        /// </summary>
        private int m_nRowHeight = 15;
        /// <summary>
        /// X offset of the type column in DrawItemText and the item width reported in MeasureItem.
        /// </summary>
        private int m_nFirstColumnWidth = 200;
        /// <summary>
        /// Public flags set when Tab is pressed (m_bBackwardTabbing from Shift), and when Enter
        /// acts as Tab outside a grid, for the host to read.
        /// </summary>
        public bool m_bUserTabbing = false;
        public bool m_bBackwardTabbing = false;
        private string m_strThisAccount = "";

        /// <summary>
        /// True when the arrow keys left the highlight on row 0; together with index 0 it marks the
        /// add-new row as chosen by keyboard.
        /// </summary>
        private bool m_bAddNewSelectedUsingArrow = false;
        /// <summary>
        /// Row the control treats as highlighted; it drives drawing through IsItemSelected and can
        /// differ from SelectedIndex during arrow navigation. -1 means none.
        /// </summary>
        private int m_nCurrentlySelectedIndex = -1;
        private string m_strTextUserTypedForQuickFill = String.Empty;
        /// <summary>
        /// Text left behind by a backspace that cut off a highlighted completion; the next
        /// DoProcessQuickFill uses it to drop everything up to the last colon.
        /// </summary>
        private string m_strTextLastWhenUsingBackspace = String.Empty;
        /// <summary>
        /// When true, quick fill opens the drop-down even though the auto-open preference is off.
        /// </summary>
        private bool m_fToggleOnQuickFill = false;

        /// <summary>
        /// Cut and paste window messages; WndProc sets the delete-skip flag on them so the pasted
        /// or cut text is not auto-completed.
        /// </summary>
        private const int WM_CUT = 0x300;
        private const int WM_PASTE = 0x302;

        /// <summary>
        /// Called with no arguments when a row other than the add-new row is committed.
        /// </summary>
        public D_UpdateRowData m_pFuncUpdateRowData = null;

        /// <summary>
        /// Set each time a drop-down toggle is queued; only Reset clears it.
        /// </summary>
        protected bool m_bAboutToShowDropDown;
        /// <summary>
        /// Set once by SetControlInsideGrid; it changes Enter handling, validation on Leave and
        /// detection of the add-new row.
        /// </summary>
        protected bool m_bInsideGrid;
        /// <summary>
        /// Raised around DataSource assignments made by quick fill so DataSourceChanged reapplies
        /// the saved selection instead of replacing m_DataTableOriginal.
        /// </summary>
        private bool m_bDataSourceChangedByQuickFill = false;
        private int m_nSelectionLength = 0;
        /// <summary>
        /// Set by DoValidate when the text matches no long name and no add-new handler exists.
        /// </summary>
        private bool m_bInvalid = false;
        private int m_nLeftMargin = 0;
        /// <summary>
        /// Reset to 0 by the find methods; DoProcessQuickFill adds it to the typed length when
        /// placing the highlight.
        /// </summary>
        private int m_nHighlightPositionAdjustment = 0;
        /// <summary>
        /// Re-entrancy guard: while true, DoProcessTextChanged, arrow handling, add-new and
        /// commit-change handling all return early. Code that sets Text or SelectedIndex internally
        /// raises it around the assignment.
        /// </summary>
        private bool m_bProcessing = false;
        /// <summary>
        /// Raised briefly around internal clears of the text; IsInternalTextReset lets the host
        /// detect and consume it from inside the resulting TextChanged.
        /// </summary>
        private bool m_bInternalTextReset = false;
        /// <summary>
        /// Set by a Delete preview or a cut or paste message and cleared at the start of every
        /// PreviewKeyDown, so only the current edit skips quick fill.
        /// </summary>
        private bool m_bSkipQuickFillWhenUserPressedDelete = false;
        /// <summary>
        /// Set when the user presses the colon key; it limits account searches to parent matches
        /// and skips the segment-name lookup in FindMatchingNames.
        /// </summary>
        private bool m_bQuickFillSearchParentOnlyWhenUserTypedColon = false;
        /// <summary>
        /// ProcessQuickFill returns early while this is true.
        /// </summary>
        private bool m_bSkipQuickFillOnBackspace = false;
        /// <summary>
        /// True once a selection has been committed or focus has left; cleared on Enter and
        /// whenever a plain character key is pressed.
        /// </summary>
        private bool m_bSelectedItemCommitted = false;

        /// <summary>
        /// Full table as last assigned by the host; every match search queries this table, not the
        /// possibly filtered DataSource.
        /// </summary>
        private DataTable m_DataTableOriginal = null;
        /// <summary>
        /// Filtered copy with an add-new row inserted, built by quick fill only when the auto-open
        /// preference is on.
        /// </summary>
        private DataTable m_DataTableQuickFillFiltered = null;

        /// <summary>
        /// Opaque object handed in with the add-new handler and returned unchanged by
        /// GetComboBoxUserData.
        /// </summary>
        private ComboBoxUserData m_ComboBoxUserData = null;

        private D_AddNew m_DelegateAddNew = null;
        private D_AddNewInProgress m_DelegateAddNewInProgress = null;
        private D_GetPreference m_DelegateGetPreference = null;
        private D_SetIgnoreKey m_DelegateSetIgnoreKey = null;
        private D_SetEnterKeyPressed m_DelegateSetEnterKeyPressed = null;
        private D_SetPostponeHandlingSaveTransaction m_DelegatePostponeHandlingSaveTransaction = null;
        private D_SetControlEnterKeyPressed m_DelegateSetControlEnterKeyPressed = null;
        private D_SetEnterUsedAsTab m_DelegateEnterUsedAsTab = null;
        private D_ReplaceText m_FuncReplaceText = null;
        private D_ToggleDropDown m_FuncToggleDropDown = null;
        private D_SetFocusBack m_FuncSetFocusBack = null;
        private D_MoveCursorToPosition m_FuncMoveCursorToPosition = null;
        private D_CommitItem m_DelegateCommitItem = null;
        private D_GetComboBoxTopIndex m_FuncGetTopIndex = null;
        private D_SendTab m_FuncSendTab = null;

        /// <summary>
        /// Designer container; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Raised by SetEditPortionText only when non-empty text is set without highlighting.
        /// </summary>
        public event D_TextProgrammaticallyChanged TextProgrammaticallyChanged = null;

        /// <summary>
        /// Owner-drawn variable mode lets MeasureItem give row 0 double height. The event handlers
        /// are wired in InitializeComponent before the fixed font is applied.
        /// </summary>
        public ComboBoxQB()
        {
            InitializeComponent();
            this.DrawMode = DrawMode.OwnerDrawVariable;
            m_FuncReplaceText += new D_ReplaceText(this.DoReplaceText);
            m_FuncToggleDropDown += new D_ToggleDropDown(this.DoToggleDropDown);
            m_FuncSetFocusBack += new D_SetFocusBack(this.DoSetFocusBack);
            m_DelegateCommitItem += new D_CommitItem(this.DoCommitItem);
            m_FuncSendTab += new D_SendTab(this.SendTab);
            m_FuncMoveCursorToPosition += new D_MoveCursorToPosition(this.DoMoveCursorToPosition);
            this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ComboBoxQB_DrawItemHandler);
            this.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.ComboBoxQB_MeasureItemHandler);
            // The font must be set before measuring because the row height derives from it;
            // changing the font later does not update m_nRowHeight.
            this.Font = new System.Drawing.Font("Arial", 9.25f, System.Drawing.GraphicsUnit.Point);
            // The sample mixes tall letters and descenders to get a full line height. If it
            // measures 15 pixels, rows are 17 and the drop-down is 204 pixels tall.
            Size size = TextRenderer.MeasureText("Wyjpfg", this.Font);

            m_nRowHeight = size.Height + 2;
            // Twelve rows are visible; the double-height add-new row takes two of them.
            DropDownHeight = m_nRowHeight * 12;  // Set the desired height for the drop-down
        }

        /// <summary>
        /// Call before the list is drawn; it sets both the measured item width and the x offset of
        /// the type column.
        /// </summary>
        public void SetFirstColumnWidth(int nWidth)
        {
            m_nFirstColumnWidth = nWidth;
        }

        public void SetLeftMargin(int nVal)
        {
            m_nLeftMargin = nVal;
        }

        /// <summary>
        /// Compared with each row's long name in GetNameString; the matching row is drawn in gray.
        /// </summary>
        public void SetThisAccountName(string strName)
        {
            m_strThisAccount = strName;
        }

        public bool IsInInternalProcessingMode()
        {
            return m_bProcessing;
        }

        /// <summary>
        /// Lets the host suppress quick fill while it changes Text itself.
        /// </summary>
        public void SetInternalProcessing(bool bVal)
        {
            m_bProcessing = bVal;
        }

        /// <summary>
        /// Read-and-clear: returns true at most once for each time the flag is raised. Internal
        /// code lowers the flag right after its own text change, so the host sees true only when it
        /// asks during that change, such as from a TextChanged handler.
        /// </summary>
        public bool IsInternalTextReset()
        {
            if (m_bInternalTextReset)
            {
                m_bInternalTextReset = false;
                return true;
            }

            return false;
        }

        public ComboBoxQB.D_GetComboBoxTopIndex FuncGetTopIndex
        {
            get { return m_FuncGetTopIndex; }
            set { m_FuncGetTopIndex = value; }
        }

        public bool IsSelectedItemCommitted()
        {
            return m_bSelectedItemCommitted;
        }


        /// <summary>
        /// The preference callback takes a preference name and returns a bool; it is queried with
        /// "ShowAccountNumber" and "UseEnterAsTab", and a null callback reads as false for both.
        /// </summary>
        [Browsable(false)]
        public void SetDelegateGetPreference(D_GetPreference func)
        {
            m_DelegateGetPreference = func;
        }

        [Browsable(false)]
        public void SetAddNewHandler(D_AddNew handler, ComboBoxUserData userData)
        {
            m_DelegateAddNew = handler;
            m_ComboBoxUserData = userData;
        }

        [Browsable(false)]
        public void SetAddNewInProgressHandler(D_AddNewInProgress handler)
        {
            m_DelegateAddNewInProgress = handler;
        }

        [Browsable(false)]
        public void SetDelegateSetIgnoreKey(D_SetIgnoreKey handler)
        {
            m_DelegateSetIgnoreKey = handler;
        }

        [Browsable(false)]
        public void SetDelegateSetEnterKeyPressed(D_SetEnterKeyPressed handler)
        {
            m_DelegateSetEnterKeyPressed = handler;
        }

        [Browsable(false)]
        public void SetDelegateSetPostponeHandlingSaveTransaction(D_SetPostponeHandlingSaveTransaction handler)
        {
            m_DelegatePostponeHandlingSaveTransaction = handler;
        }

        [Browsable(false)]
        public void SetDelegateSetControlEnterKeyPressed(D_SetControlEnterKeyPressed handler)
        {
            m_DelegateSetControlEnterKeyPressed = handler;
        }

        [Browsable(false)]
        public ComboBoxUserData GetComboBoxUserData()
        {
            return m_ComboBoxUserData;
        }

        [Browsable(false)]
        public void SetEditPortionText(string strText, bool bHighLight)
        {
            // Ends the add-new-in-progress state first and notifies the host, since this is how
            // new text is put back after add-new.
            this.UpdateAddNewInProgressStatus(false);

            if (String.IsNullOrEmpty(strText))
            {
                // Empty input clears the selection instead of assigning an empty string.
                SelectedItem = null;
            }
            else
            {
                this.Text = strText;
            }

            this.Focus();
            // Without highlight the caret goes to the start and the remembered add-new text is
            // dropped, so a later add-new starts fresh.
            if (!bHighLight)
            {
                this.DoMoveCursorToPosition(0, 0);
                m_strUserTypedTextForAddNew = String.Empty;
            }

            if (null != this.TextProgrammaticallyChanged && false == bHighLight && false == String.IsNullOrEmpty(strText))
            {
                this.TextProgrammaticallyChanged();
            }
        }

        public void SetColumnKey(string strColumnKeyLongName, string strColumnKeyName)
        {
            // Both fields are static, so this changes the column keys of every instance.
            m_strColumnKeyLongName = strColumnKeyLongName;
            m_strColumnKeyName = strColumnKeyName;
        }

        [Browsable(false)]
        public bool IsAddNewEnabled()
        {
            if (null == m_DelegateAddNew)
            {
                return false;
            }

            return true;
        }

        [Browsable(false)]
        public bool IsInsideGrid()
        {
            return m_bInsideGrid;
        }

        [Browsable(false)]
        public bool IsAddNewItemSelected()
        {
            // Only inside a grid, and only when the arrow keys left the highlight on row 0 while
            // the list is open. If the list has closed, the arrow state is cleared so a stale
            // choice is not reused later.
            if (m_bInsideGrid)
            {
                if (0 == m_nCurrentlySelectedIndex && m_bAddNewSelectedUsingArrow)
                {
                    if (DroppedDown)
                    {
                        return true;
                    }
                    else
                    {
                        m_bAddNewSelectedUsingArrow = false;
                        m_nCurrentlySelectedIndex = -1;
                        return false;
                    }
                }
            }
            return false;
        }

        [Browsable(false)]
        public bool IsTypedTextNew()
        {
            // Only inside a grid: the displayed text, minus leading colons, is looked up as a
            // prefix of the long names. The result is true unless the first match equals the text
            // ignoring case. Typing "Off" with only "Office" in the table returns true, while
            // empty text returns false.
            if (m_bInsideGrid)
            {
                char[] cTrimChar = { ':' };
                string strText = this.GetAccessibilityObjectValueText().TrimStart(cTrimChar);
                if (0 < strText.Length)
                {
                    string strMatch = this.FindMatchingName(strText);
                    if (false == strMatch.Equals(strText, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        [Browsable(false)]
        public void SetUserTypedTextForAddNew(string strTxt)
        {
            m_strUserTypedTextForAddNew = strTxt;
        }

        [Browsable(false)]
        public string GetUserTypedTextForAddNew()
        {
            return m_strUserTypedTextForAddNew;
        }

        [Browsable(false)]
        public string GetFormattedText()
        {
            // Uses the accessibility value, which reflects what the edit portion shows.
            return GetAccessibilityObjectValueText();
        }

        [Browsable(false)]
        public void SetFormattedText(string strDisplayText)
        {
            // Clearing SelectedItem first keeps a previously bound row from restoring its text.
            // Setting Text raises TextChanged, so callers that want no quick fill raise
            // m_bProcessing around this call.
            if (String.IsNullOrEmpty(strDisplayText))
            {
                SelectedItem = null;
            }
            this.Text = strDisplayText;
        }

        [Browsable(false)]
        public void SetFormattedTextInsideGrid(string strDisplayText)
        {
            // Does nothing outside a grid.
            if (false == m_bInsideGrid)
            {
                return;
            }

            if (String.IsNullOrEmpty(strDisplayText))
            {
                this.SelectedIndex = -1;
            }
            else
            {
                // Maps the display text to the first long name, in long-name order, that starts
                // with it. When nothing matches, Text is left unchanged.
                string strMatch = FindMatchingName(strDisplayText);
                if (false == string.IsNullOrEmpty(strMatch))
                {
                    this.Text = strMatch;
                    this.DoMoveCursorToPosition(0, 0);
                }
            }
            // The remembered add-new text is cleared on every call inside a grid, whatever the
            // text.
            m_strUserTypedTextForAddNew = System.String.Empty;
        }

        protected void DoProcessTextChanged()
        {
            // Skipped while any internal change is running, so quick fill never reacts to its own
            // Text assignments.
            if (!m_bProcessing)
            {
                string strTxt = this.GetAccessibilityObjectValueText();
                if (0 < strTxt.Length)
                {
                    // The guard stays raised during quick fill so the Text, SelectedItem and
                    // DataSource changes it makes do not call back into this method.
                    m_bProcessing = true;
                    ProcessQuickFill(strTxt);
                    m_bProcessing = false;
                }
                else
                {
                    // With the text emptied, the skip and colon-only flags are reset so the next
                    // typed character is completed normally.
                    m_bQuickFillSearchParentOnlyWhenUserTypedColon = false;
                    m_bSkipQuickFillWhenUserPressedDelete = false;
                    m_bSkipQuickFillOnBackspace = false;

                    // Keeps the current list while row 0 is selected; otherwise the original table
                    // is restored.
                    if (this.SelectedIndex != 0)
                    {
                        ResetDataSourceToOriginal();
                    }
                }

                // Re-syncs the tracked index with the real selection after any quick fill.
                m_nCurrentlySelectedIndex = this.SelectedIndex;

                // Consumes the flag set by arrow navigation and records the long name of the
                // arrow-highlighted row. The DropDown handler can then find that row again.
                if (m_bSelectionChangedUsingArrowKeys)
                {
                    try
                    {
                        m_bSelectionChangedUsingArrowKeys = false;
                        if (-1 < m_nCurrentlySelectedIndex)
                        {
                            DataTable dtbl = this.DataSource as DataTable;
                            m_strQuickFilledText = dtbl.Rows[m_nCurrentlySelectedIndex][m_strColumnKeyLongName].ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }

                }
            }
        }

        private void ResetDataSourceToOriginal()
        {
            // Only when the auto-open preference is on can a filtered table have replaced the
            // original. That preference returns false, so nothing changes here.
            if (GetPreferenceAutoOpenDropDown())
            {
                if (null != m_DataTableOriginal)
                {
                    DataSource = m_DataTableOriginal;
                }
            }
        }

        private void HandleKeyDown_ARROW(bool bDown)
        {
            // The tracked index moves by one row and is then clamped.
            if (m_bProcessing)
            {
                return;
            }

            try
            {
                DataTable dt = this.DataSource as DataTable;

                // Down stops at the last row: with 5 rows and index 4, the test 5 > 5 fails and
                // nothing moves.
                if (true == bDown)
                {
                    if (dt.Rows.Count > (m_nCurrentlySelectedIndex + 1))
                    {
                        m_nCurrentlySelectedIndex++;
                        m_bSelectionChangedUsingArrowKeys = true;
                        m_bProcessing = true;
                        this.SelectedIndex = m_nCurrentlySelectedIndex;
                        m_bProcessing = false;
                    }
                }
                else
                {
                    // Up never goes below 0; from -1 or 0 it lands on row 0, the add-new row when
                    // add-new is enabled.
                    if (0 < m_nCurrentlySelectedIndex)
                    {
                        m_nCurrentlySelectedIndex--;
                    }
                    else
                    {
                        m_nCurrentlySelectedIndex = 0;
                    }

                    m_bSelectionChangedUsingArrowKeys = true;
                    // Guarded so the text change caused by the new SelectedIndex does not run
                    // quick fill; the arrow flag stays set for the next unguarded text change.
                    m_bProcessing = true;
                    this.SelectedIndex = m_nCurrentlySelectedIndex;
                    m_bProcessing = false;
                }

                // Reaching row 0 by arrow is what IsAddNewItemSelected, InvokeCommitItem and the
                // Leave handler later test.
                if (0 == m_nCurrentlySelectedIndex)
                {
                    m_bAddNewSelectedUsingArrow = true;
                }
                else
                {
                    m_bAddNewSelectedUsingArrow = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            // Repaints the owner-drawn list so the highlight, which is drawn from
            // m_nCurrentlySelectedIndex, follows the arrow; guarded against the events the refresh
            // raises.
            m_bProcessing = true;
            this.RefreshItems();
            m_bProcessing = false;
        }

        private void DoSelectionChangeCommitted()
        {
            if (m_bProcessing)
            {
                return;
            }

            // Deferred so DoProcessTextChanged sees the text after the commit has finished.
            this.BeginInvoke(m_FuncReplaceText);
        }

        /// <summary>
        /// Target of the queued caret moves; BeginInvoke passes the start and length as its two
        /// arguments.
        /// </summary>
        private void DoMoveCursorToPosition(int nStartSelection, int nSelectionLength)
        {
            try
            {
                this.Select(nStartSelection, nSelectionLength);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void DoReplaceText()
        {
            this.DoProcessTextChanged();
        }

        private void DoSetFocusBack()
        {
            this.Select();          //Forcing focus back keeps the application title bar from being shown as inactive after a new drop-down window opened
        }

        /// <summary>
        /// Compares with the tracked index rather than SelectedIndex, so drawing follows arrow
        /// navigation even while the real selection lags.
        /// </summary>
        private bool IsItemSelected(int nIndex)
        {
            bool bStatus = false;
            if (m_nCurrentlySelectedIndex == nIndex)
            {
                bStatus = true;
            }
            return bStatus;
        }

        /// <summary>
        /// Runs deferred through InvokeToggleDropDown, then restores the control's default cursor.
        /// </summary>
        private void DoToggleDropDown(bool bOpen)
        {
            this.DroppedDown = bOpen;
            this.Cursor = this.DefaultCursor;
        }

        /// <summary>
        /// Exact match, since the LIKE has no wildcard, against the current DataSource, which may
        /// be the filtered table. Returns the row's position in Rows, or -1 for empty input, no
        /// match or an error.
        /// </summary>
        private int FindMatchingNameInCurrentDataSource(string strQuickFilledText)
        {
            int nIndex = -1;

            try
            {
                if (false == String.IsNullOrEmpty(strQuickFilledText))
                {
                    // Escaped so quotes and wildcard characters typed by the user are matched
                    // literally in the filter expression.
                    string strMatch = OLBUIUtility.EscapeSpecialCharacters(strQuickFilledText);

                    StringBuilder strSB = new StringBuilder();
                    strSB.Append(m_strColumnKeyLongName);
                    strSB.Append(" LIKE '");
                    strSB.Append(strMatch);
                    strSB.Append("'");

                    DataTable dtbl = this.DataSource as DataTable;
                    DataRow[] rows;
                    rows = dtbl.Select(strSB.ToString());


                    if (rows.Length > 0)
                    {
                        nIndex = dtbl.Rows.IndexOf(rows[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return nIndex;
        }

        /// <summary>
        /// Prefix search on the original table sorted by long name, returning the first match in
        /// that order. With "Ban" and rows "Bank" and "Bandwidth" it returns "Bandwidth"; with no
        /// match or an error it returns an empty string.
        /// </summary>
        private string FindMatchingName(string strTxt)
        {
            try
            {
                m_nHighlightPositionAdjustment = 0;
                string strMatch = OLBUIUtility.EscapeSpecialCharacters(strTxt);

                StringBuilder strSB = new StringBuilder();
                strSB.Append(m_strColumnKeyLongName);
                strSB.Append(" LIKE '");
                strSB.Append(strMatch);
                strSB.Append("*'");

                // The sort argument decides which of several prefix matches is returned.
                DataView dataView = new DataView(m_DataTableOriginal, strSB.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
                if (0 < dataView.Count)
                {
                    return dataView.ToTable().Rows[0][m_strColumnKeyLongName].ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return String.Empty;
        }

        /// <summary>
        /// Tries four searches in order: parent by number, parent by name, then, unless a colon was
        /// typed, child by number and child by name. The first non-empty result wins, and the
        /// selection outputs come from that search. Filters use the escaped text, positions use the
        /// raw text.
        /// </summary>
        private string FindMatchingAccountName(string strTxt, ref int nSelectionStart, ref int nSelectionLength)
        {
            string strMatch = String.Empty;
            try
            {
                m_nHighlightPositionAdjustment = 0;
                string strEscapedTxt = OLBUIUtility.EscapeSpecialCharacters(strTxt);
                strMatch = this.FindParentAccountLongNameByNumber(strTxt, strEscapedTxt, ref nSelectionStart, ref nSelectionLength);

                if (String.IsNullOrEmpty(strMatch))
                {
                    strMatch = this.FindParentAccountLongNameByName(strTxt, strEscapedTxt, ref nSelectionStart, ref nSelectionLength);
                }

                if (false == m_bQuickFillSearchParentOnlyWhenUserTypedColon)
                {
                    if (String.IsNullOrEmpty(strMatch))
                    {
                        strMatch = this.FindChildAccountLongNameByNumber(strTxt, strEscapedTxt, ref nSelectionStart, ref nSelectionLength);
                    }

                    if (String.IsNullOrEmpty(strMatch))
                    {
                        strMatch = this.FindChildAccountLongNameByName(strTxt, strEscapedTxt, ref nSelectionStart, ref nSelectionLength);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return strMatch;
        }

        /// <summary>
        /// Matches the typed text at the start of the whole long name and highlights what follows
        /// it. Typing "10" against "1000 · Checking" gives a start of 2 and a length of 13.
        /// </summary>
        private string FindParentAccountLongNameByNumber(string strTxt, string strEscapedTxt, ref int nSelectionStart, ref int nSelectionLength)
        {
            StringBuilder strSB = new StringBuilder();
            strSB.Append(m_strColumnKeyLongName);
            strSB.Append(" LIKE '");
            strSB.Append(strEscapedTxt);
            strSB.Append("*'");

            DataView dataView = new DataView(m_DataTableOriginal, strSB.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
            if (0 < dataView.Count)
            {
                string strMatch = dataView.ToTable().Rows[0][m_strColumnKeyLongName].ToString();
                nSelectionStart = strMatch.IndexOf(strTxt, StringComparison.InvariantCultureIgnoreCase) + strTxt.Length;
                nSelectionLength = strMatch.Length - nSelectionStart;
                return strMatch;
            }
            return String.Empty;
        }

        /// <summary>
        /// The first query is the same prefix match as by number. If it fails, the method looks for
        /// the text right after the number separator in rows without a colon, that is, top-level
        /// accounts.
        /// </summary>
        private string FindParentAccountLongNameByName(string strTxt, string strEscapedTxt, ref int nSelectionStart, ref int nSelectionLength)
        {
            StringBuilder strSB = new StringBuilder();
            strSB.Append(m_strColumnKeyLongName);
            strSB.Append(" LIKE '");
            strSB.Append(strEscapedTxt);
            strSB.Append("*'");

            DataView dataView = new DataView(m_DataTableOriginal, strSB.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
            if (0 < dataView.Count)
            {
                string strMatch = dataView.ToTable().Rows[0][m_strColumnKeyLongName].ToString();
                nSelectionStart = strMatch.IndexOf(strTxt, StringComparison.InvariantCultureIgnoreCase) + strTxt.Length;
                nSelectionLength = strMatch.Length - nSelectionStart;
                return strMatch;
            }

            StringBuilder strSB2 = new StringBuilder();
            strSB2.Append(m_strColumnKeyLongName);
            strSB2.Append(" LIKE '%");
            strSB2.Append(m_strQBAccountNumberNameSeparator);            
            strSB2.Append(strEscapedTxt);
            strSB2.Append("*'");

            DataView dataView2 = new DataView(m_DataTableOriginal, strSB2.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
            if (0 < dataView2.Count)
            {
                int nIndex = -1;
                foreach (DataRow drow in dataView2.ToTable().Rows)
                {
                    // Rows containing a colon are child accounts and are skipped here; the first
                    // top-level row in long-name order wins.
                    nIndex = drow[m_strColumnKeyLongName].ToString().IndexOf(m_strQBNameSeparator);
                    if (-1 == nIndex)
                    {
                        string strMatch = drow[m_strColumnKeyLongName].ToString();
                        string strDelimited = m_strQBAccountNumberNameSeparator + strTxt;
                        // The highlight begins after separator plus typed text. Typing "Che"
                        // against "1000 · Checking" finds " · Che" at 4, giving a start of 4 + 6 =
                        // 10 and a length of 5 ("cking").
                        nSelectionStart = strMatch.IndexOf(strDelimited, StringComparison.InvariantCultureIgnoreCase) + strDelimited.Length;
                        nSelectionLength = strMatch.Length - nSelectionStart;
                        return strMatch;
                    }
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Matches the typed text right after a colon, so it finds child segments that begin with
        /// the text, usually a number.
        /// </summary>
        private string FindChildAccountLongNameByNumber(string strTxt, string strEscapedTxt, ref int nSelectionStart, ref int nSelectionLength)
        {
            StringBuilder strSB = new StringBuilder();
            strSB.Append(m_strColumnKeyLongName);
            strSB.Append(" LIKE '%");
            strSB.Append(m_strQBNameSeparator);
            strSB.Append(strEscapedTxt);
            strSB.Append("*'");

            DataView dataView = new DataView(m_DataTableOriginal, strSB.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
            if (0 < dataView.Count)
            {
                string strMatch = dataView.ToTable().Rows[0][m_strColumnKeyLongName].ToString();
                int nLastOccurredColon = strMatch.LastIndexOf(m_strQBNameSeparator);
                // Searching from the last colon places the highlight in the last segment. For
                // "Expenses:6100 · Rent" and "61": last colon 8, match at 9, start 11, length 9.
                nSelectionStart = strMatch.IndexOf(strTxt, nLastOccurredColon, StringComparison.InvariantCultureIgnoreCase) + strTxt.Length;
                nSelectionLength = strMatch.Length - nSelectionStart;
                return strMatch;
            }
            return String.Empty;
        }

        /// <summary>
        /// Matches the typed text right after a number separator, keeping only rows that contain a
        /// colon (child accounts). The colon-based second query runs only when the first query
        /// returns no rows at all.
        /// </summary>
        private string FindChildAccountLongNameByName(string strTxt, string strEscapedTxt, ref int nSelectionStart, ref int nSelectionLength)
        {
            StringBuilder strSB = new StringBuilder();
            strSB.Append(m_strColumnKeyLongName);
            strSB.Append(" LIKE '%");
            strSB.Append(m_strQBAccountNumberNameSeparator);
            strSB.Append(strEscapedTxt);
            strSB.Append("*'");

            DataView dataView = new DataView(m_DataTableOriginal, strSB.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
            if (0 < dataView.Count)
            {
                foreach (DataRow drow in dataView.ToTable().Rows)
                {
                    if (drow[m_strColumnKeyLongName].ToString().IndexOf(m_strQBNameSeparator) > -1)
                    {
                        string strMatch = drow[m_strColumnKeyLongName].ToString();
                        // Uses the first case-insensitive occurrence of the typed text in the long
                        // name to place the highlight.
                        nSelectionStart = strMatch.IndexOf(strTxt, StringComparison.InvariantCultureIgnoreCase) + strTxt.Length;
                        nSelectionLength = strMatch.Length - nSelectionStart;
                        return strMatch;
                    }
                }
            }
            else
            {
                StringBuilder strSB2 = new StringBuilder();
                strSB2.Append(m_strColumnKeyLongName);
                strSB2.Append(" LIKE '%");
                strSB2.Append(m_strQBNameSeparator);
                strSB2.Append(strEscapedTxt);
                strSB2.Append("*'");

                DataView dataView2 = new DataView(m_DataTableOriginal, strSB2.ToString(), m_strColumnKeyLongName, DataViewRowState.CurrentRows);
                if (0 < dataView2.Count)
                {
                    foreach (DataRow drow in dataView2.ToTable().Rows)
                    {
                        if (drow[m_strColumnKeyLongName].ToString().IndexOf(m_strQBNameSeparator) > -1)
                        {
                            string strMatch = drow[m_strColumnKeyLongName].ToString();
                            nSelectionStart = strMatch.IndexOf(strTxt, StringComparison.InvariantCultureIgnoreCase) + strTxt.Length;
                            nSelectionLength = strMatch.Length - nSelectionStart;
                            return strMatch;
                        }
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Non-account path. Only the segment after the last colon of the typed text is matched:
        /// "Acme:Jo" becomes "Jo". A hit in the QBNamesIndexes column, on a colon directly followed
        /// by that segment, is required before either result is produced.
        /// </summary>
        private void FindMatchingNames(ref string strQuickFillTextLongName, ref string strQuickFillTextName, ref string strQuickFillTextNameCorrespondingLongName, ref bool bFoundTextAtBegginingOfLongName, ref bool bFoundTextAtBegginingOfName, string strTxt)
        {
            string strTxtCopy = strTxt;
            int nIndex = strTxt.LastIndexOf(m_strQBNameSeparator);
            if (nIndex > -1)
            {
                strTxtCopy = strTxt.Remove(0, nIndex + m_strQBNameSeparator.Length);
            }

            string strMatch = OLBUIUtility.EscapeSpecialCharacters(strTxtCopy);

            StringBuilder strSB = new StringBuilder();
            strSB.Append("QBNamesIndexes LIKE '");
            strSB.Append("%:");
            strSB.Append(strMatch);
            strSB.Append("*'");
            string strLookUpFor = strSB.ToString();

            // An empty sort string keeps table order; this view only tests whether any row
            // matches.
            DataView dataView = new DataView(m_DataTableOriginal, strLookUpFor, "", DataViewRowState.CurrentRows);
            if (0 < dataView.Count)
            {
                // The filtered list with its add-new row is swapped in only under the auto-open
                // preference, with the flag raised so DataSourceChanged restores the saved
                // selection.
                if (GetPreferenceAutoOpenDropDown())
                {
                    m_DataTableQuickFillFiltered = dataView.ToTable();
                    OLBUIUtility.InsertAddNewRow(m_DataTableQuickFillFiltered);
                    m_bDataSourceChangedByQuickFill = true;
                    DataSource = m_DataTableQuickFillFiltered;
                    m_bDataSourceChangedByQuickFill = false;
                }

                // The full typed text, including any parents, is tried first as a prefix of a long
                // name. A hit fills the long-name outputs and ends the search.
                string strMatchedText = this.FindMatchingName(strTxt);
                if (false == string.IsNullOrEmpty(strMatchedText))
                {
                    strQuickFillTextLongName = strMatchedText;
                    bFoundTextAtBegginingOfLongName = true;
                    return;
                }

                // After a colon the search stays on parents. Otherwise the first long name, in
                // long-name order, containing ":segment" supplies both its short name and its long
                // name.
                if (false == m_bQuickFillSearchParentOnlyWhenUserTypedColon)
                {

                    StringBuilder strSB1 = new StringBuilder();
                    strSB1.Append(m_strColumnKeyLongName);
                    strSB1.Append(" LIKE '");
                    strSB1.Append("%:");
                    strSB1.Append(strMatch);
                    strSB1.Append("*'");
                    string strLookUpForx = strSB1.ToString();

                    DataView dataView1 = new DataView(m_DataTableOriginal, strLookUpForx, m_strColumnKeyLongName, DataViewRowState.CurrentRows);
                    if (0 < dataView1.Count)
                    {
                        DataRow dRow = dataView1.ToTable().Rows[0];
                        strQuickFillTextName = dRow[m_strColumnKeyName].ToString();
                        strQuickFillTextNameCorrespondingLongName = dRow[m_strColumnKeyLongName].ToString();
                        bFoundTextAtBegginingOfName = true;
                    } 
                } 
            }
        }

        /// <summary>
        /// Account path. A plain prefix match on the long name wins: typing "Ch" against "Checking"
        /// highlights from 2 for 6 characters. Otherwise the text after the last colon and the last
        /// number separator is used, so "Expenses:6100 · Re" becomes "Re".
        /// </summary>
        private void FindMatchingAccountNames(string strTxt, ref string strQuickFillTextLongName, ref int nSelectionStart,ref int nSelectionLength)
        {
            string strMatchedText = this.FindMatchingName(strTxt);
            if (string.IsNullOrEmpty(strMatchedText))
            {
                string strTxtCopy = strTxt;
                int nIndex = strTxtCopy.LastIndexOf(m_strQBNameSeparator);
                if (nIndex > -1)
                {
                    strTxtCopy = strTxt.Remove(0, nIndex + m_strQBNameSeparator.Length);
                }

                nIndex = strTxtCopy.LastIndexOf(m_strQBAccountNumberNameSeparator);
                if (nIndex > -1)
                {
                    strTxtCopy = strTxtCopy.Remove(0, nIndex + m_strQBAccountNumberNameSeparator.Length);
                }
                string strMatch = OLBUIUtility.EscapeSpecialCharacters(strTxtCopy);

                StringBuilder strSB = new StringBuilder();
                strSB.Append("QBNamesIndexes LIKE '");
                strSB.Append("%:");
                strSB.Append(strMatch);
                strSB.Append("*'");
                string strLookUpFor = strSB.ToString();

                // The row-by-row account search runs only if some QBNamesIndexes entry has a colon
                // followed by the stripped segment.
                DataView dataView = new DataView(m_DataTableOriginal, strLookUpFor, "", DataViewRowState.CurrentRows);
                if (0 < dataView.Count)
                {
                    if (GetPreferenceAutoOpenDropDown())
                    {
                        m_DataTableQuickFillFiltered = dataView.ToTable();
                        OLBUIUtility.InsertAddNewRow(m_DataTableQuickFillFiltered);
                        m_bDataSourceChangedByQuickFill = true;
                        DataSource = m_DataTableQuickFillFiltered;
                        m_bDataSourceChangedByQuickFill = false;
                    }

                    // The selection outputs are positions within the returned long name, which is
                    // exactly what the caller then puts into Text.
                    strMatchedText = this.FindMatchingAccountName(strTxtCopy, ref nSelectionStart, ref nSelectionLength);
                    if (false == String.IsNullOrEmpty(strMatchedText))
                    {
                        strQuickFillTextLongName = strMatchedText;
                        return;
                    }
                }
            }
            else
            {
                strQuickFillTextLongName = strMatchedText;
                nSelectionStart = strTxt.Length;
                nSelectionLength = (strMatchedText.Length - strTxt.Length);
            }
        }

        private bool IsAccountsWithNumbers()
        {
            // Account-number matching applies only when the preference is on and the original
            // table's name is "QBAccounts"; other tables use FindMatchingNames.
            return (GetPreferenceShowAccountNumber() && m_DataTableOriginal.TableName.Equals("QBAccounts"));
        }

        private bool GetPreferenceAutoOpenDropDown()
        {
            // Returns false unconditionally, so list filtering, restoring the data source and
            // auto-opening under this preference never happen. Opening on quick fill then depends
            // only on m_fToggleOnQuickFill.
            return false;
        }

        private bool GetPreferenceShowAccountNumber()
        {
            // A missing preference callback reads as false.
            if (null == m_DelegateGetPreference)
            {
                return false;
            }

            string strPrefName = "ShowAccountNumber";
            bool bIsOnRow = m_DelegateGetPreference(strPrefName);

            return bIsOnRow;
        }

        private bool GetPreferenceUseENTERasTAB()
        {
            if (null == m_DelegateGetPreference)
            {
                return false;
            }

            string strPrefName = "UseEnterAsTab";
            bool bIsOnRow = m_DelegateGetPreference(strPrefName);

            return bIsOnRow;
        }

        /// <summary>
        /// Records that a toggle is pending, then defers the actual DroppedDown change to
        /// DoToggleDropDown.
        /// </summary>
        private void InvokeToggleDropDown(bool bOpen)
        {
            m_bAboutToShowDropDown = true;
            this.BeginInvoke(m_FuncToggleDropDown, bOpen);
        }

        private void InvokeCommitItem()
        {
            // Empty text is committed only when the add-new row was reached by arrow; otherwise
            // the current text is captured now and committed later.
            if (String.IsNullOrEmpty(this.Text))
            {
                if (0 == m_nCurrentlySelectedIndex && m_bAddNewSelectedUsingArrow)
                {
                    this.BeginInvoke(m_DelegateCommitItem, this.Text);
                }
            }
            else
            {
                this.BeginInvoke(m_DelegateCommitItem, this.Text);
            }            
        }

        private void InvokeAddNewItem()
        {
            // Ignored during internal processing, so programmatic changes cannot start add-new.
            if (m_bProcessing)
            {
                return;
            }

            if (m_DelegateAddNew == null)
            {
                MessageBox.Show("Not supported for this type");
                return;
            }

            object[] oParam = new object[1];
            oParam[0] = this;

            // If the add-new row itself is selected, no typed text is forwarded; otherwise the
            // visible text becomes the add-new prefill.
            if (0 == this.SelectedIndex)
            {
                m_strUserTypedTextForAddNew = String.Empty;
            }
            else
            {
                m_strUserTypedTextForAddNew = this.GetAccessibilityObjectValueText();
            }
            // Clearing the selection comes after the text is captured, because clearing it can
            // change what the control shows.
            SelectedItem = null;

            UpdateAddNewInProgressStatus(true);
            // The array expands into BeginInvoke's parameter list, so the handler receives this
            // combo box as its single argument after the current event completes.
            this.BeginInvoke(m_DelegateAddNew, oParam);
        }

        private void UpdateAddNewInProgressStatus(bool bInProgress)
        {
            // Keeps the flag and the host's copy of the status in step.
            m_bAddNewInProgress = bInProgress;

            if (null != m_DelegateAddNewInProgress)
            {
                m_DelegateAddNewInProgress(m_bAddNewInProgress);
            }
        }

        [Browsable(false)]
        public bool IsAddNewInProgress()
        {
            return m_bAddNewInProgress;
        }

        private void ComboBoxQB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter and Tab are fully handled in KeyDown, so their characters are marked handled
            // to keep them out of the edit text.
            if ('\r' == e.KeyChar || '\t' == e.KeyChar)
            {
                e.Handled = true;
            }
        }

        private void ComboBoxQB_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+Up or Alt+Down toggles the list; PreviewKeyDown tests the same keys.
            if (Keys.Down == e.KeyCode || Keys.Up == e.KeyCode)
            {
                if (e.Alt == true)
                {
                    this.InvokeToggleDropDown(!this.DroppedDown);
                    return;
                }
            }

            switch (e.KeyCode)
            {
                case Keys.Return:
                    // Ctrl+Enter takes a separate path that also asks the host to postpone saving.
                    if (false == e.Control)
                    {
                        HandleKeyDown_ENTER();
                    }
                    else
                    {
                        HandleKeyDown_CONTROL_ENTER();
                    }

                    e.Handled = true;
                    break;

                case Keys.Tab:
                    // Tab reaches KeyDown only because IsInputKey claims it. The control just
                    // records it, including direction, and leaves focus movement to the host.
                    m_bUserTabbing = true;
                    m_bBackwardTabbing = e.Shift;
                    e.Handled = true;
                    break;
                case Keys.Delete:
                    HandleKeyDown_DELETE();
                    break;
                case Keys.Back:
                    HandleKeyDown_BACKSPACE();
                    break;

                case Keys.Escape:
                    this.HandleKeyDown_ESCAPE();
                    e.Handled = true;
                    break;

                case Keys.Left:
                    HandleKeyDown_LEFT();
                    break;
                case Keys.Right:
                    HandleKeyDown_RIGHT();
                    break;
                case Keys.Down:
                    // Arrows move the tracked highlight only while the list is open; they are
                    // always marked handled so a closed combo does not change selection on its
                    // own.
                    if (DroppedDown)
                    {
                        HandleKeyDown_ARROW(true);
                    }
                    e.Handled = true;
                    break;

                case Keys.Up:
                    if (DroppedDown)
                    {
                        HandleKeyDown_ARROW(false);
                    }
                    e.Handled = true;
                    break;

                // Page keys are swallowed entirely.
                case Keys.PageUp:
                case Keys.PageDown:
                    e.Handled = true;
                    break;
            }
        }

        private void ComboBoxQB_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                // Cleared for every key, so only a Delete or a cut or paste in the current edit
                // skips quick fill.
                m_bSkipQuickFillWhenUserPressedDelete = false;
                if (Keys.Down == e.KeyCode || Keys.Up == e.KeyCode)
                {
                    if (e.Alt == true)
                    {
                        this.InvokeToggleDropDown(!this.DroppedDown);
                        return;
                    }
                }

                switch (e.KeyCode)
                {
                    case Keys.Return:
                        HandlePreviewKeyDown_ENTER();
                        break;
                    case Keys.Delete:
                        HandlePreviewKeyDown_DELETE();
                        break;

                    case Keys.OemSemicolon:
                        HandlePreviewKeyDown_COLON();
                        break;

                    case Keys.Left:
                        HandlePreviewKeyDown_LEFT();
                        break;
                    case Keys.Right:
                        HandlePreviewKeyDown_RIGHT();
                        break;

                    case Keys.Back:
                    case Keys.Tab:
                    case Keys.Clear:
                    case Keys.PageUp:
                    case Keys.PageDown:
                    case Keys.End:
                    case Keys.Home:
                    case Keys.Up:
                    case Keys.Down:
                        break;

                    default:
                        // Any key without Alt or Ctrl that is not listed above counts as typing,
                        // so the selection is no longer committed.
                        if (false == e.Alt && false == e.Control)
                        {
                            m_bSelectedItemCommitted = false;
                            if (false == string.IsNullOrEmpty(this.Text))
                            {
                                // When the whole text is selected and a letter key is pressed, the
                                // text is cleared under the guard and quick fill is queued. The
                                // test keeps only key names one character long: Keys.A qualifies,
                                // Keys.D5 ("D5") does not.
                                if (0 == this.SelectionStart && this.SelectionLength == this.Text.Length)
                                {
                                    if (1 == e.KeyCode.ToString().Length)
                                    {
                                        this.SelectedItem = null;
                                        m_bSkipQuickFillOnBackspace = false;
                                        m_bProcessing = true;
                                        this.Text = String.Empty;
                                        m_bProcessing = false;
                                        this.BeginInvoke(m_FuncReplaceText);
                                    }
                                }
                            }
                            else
                            {
                                // Text is empty but the edit still shows something, so the stale
                                // selected item is dropped before the character arrives.
                                if (false == e.Shift && false == String.IsNullOrEmpty(GetAccessibilityObjectValueText()))
                                {
                                    this.SelectedItem = null;
                                    m_bSkipQuickFillOnBackspace = false;
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        protected override bool IsInputKey(Keys key)
        {
            // Claiming these keys as input stops the form from using them for navigation or its
            // accept and cancel buttons, so KeyDown receives them.
            switch (key) 
            {
                case Keys.Tab | Keys.Shift:
                case Keys.Tab:
                    return true;
                case Keys.Escape:
                    return true;
                case Keys.Return:
                case Keys.Return | Keys.Shift:
                case Keys.Return | Keys.Control:
                    return true;
            }
            return base.IsInputKey(key);
        }

        private void ComboBoxQB_Leave(object sender, EventArgs e)
        {
            m_bSelectedItemCommitted = true;

            char[] cTrimChar = { ':' };  //removing the : character. Only needed when pressing tab key and leaving combo box
            // Guarded so trimming does not trigger quick fill.
            m_bProcessing = true;
            this.Text = this.Text.TrimEnd(cTrimChar);
            m_bProcessing = false;

            // Outside a grid, leaving commits or validates here; inside a grid the host handles
            // it.
            if (false == m_bInsideGrid)
            {
                // With row 0 selected and no text, a keyboard-chosen add-new row starts add-new,
                // and otherwise the selection is cleared.
                if ((0 == this.SelectedIndex) && String.IsNullOrEmpty(this.Text))
                {
                    if (m_bAddNewSelectedUsingArrow)
                    {
                        if (this.IsAddNewEnabled())
                        {
                            this.InvokeAddNewItem();
                        }
                    }
                    else
                    {
                        SelectedItem = null;
                        m_strUserTypedTextForAddNew = String.Empty;
                    }
                }
                else
                {
                    DoValidate();
                }
            }

            // Re-synced last because the steps above may have changed the selection.
            m_nCurrentlySelectedIndex = this.SelectedIndex;
        }

        private void ComboBoxQB_SelectedValueChanged(object sender, EventArgs e)
        {
            m_nCurrentlySelectedIndex = this.SelectedIndex;
        }

        /// <summary>
        /// Raised by a user pick and also by DoCommitItem, so mouse and keyboard commits share this
        /// path.
        /// </summary>
        private void ComboBoxQB_SelectionChangeCommitted(object sender, EventArgs e)
        {
            m_bSelectedItemCommitted = true;
            m_nCurrentlySelectedIndex = this.SelectedIndex;

            // Picking row 0 with add-new enabled starts add-new instead of committing a row.
            if ((0 == this.SelectedIndex) && this.IsAddNewEnabled())
            {
                this.InvokeAddNewItem();
            }
            else
            {

                if (null != m_pFuncUpdateRowData)
                {
                    m_pFuncUpdateRowData();
                }

                this.m_nSelectionStart = 0;
                this.m_nSelectionLength = 0;

                object[] oParam = new object[2];
                oParam[0] = this.m_nSelectionStart;
                oParam[1] = this.m_nSelectionLength;
                // The caret move to the start is deferred so it runs after the control's own
                // handling of the commit.
                this.BeginInvoke(this.m_FuncMoveCursorToPosition, oParam);
            }
        }

        private void ComboBoxQB_TextChanged(object sender, EventArgs e)
        {
            // Funnels every text change into the quick-fill logic.
            DoProcessTextChanged();
        }

        private void ComboBoxQB_TextUpdate(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Runs on the key that carries the colon, before the character is inserted. It switches
        /// searches to parents only and, if the text prefixes a long name, collapses the highlight
        /// to the end.
        /// </summary>
        private void HandlePreviewKeyDown_COLON()
        {
            m_bQuickFillSearchParentOnlyWhenUserTypedColon = true;

            if (false == String.IsNullOrEmpty(FindMatchingName(this.Text)))
            {
                // Moving the caret to the end keeps the accepted completion: "Exp" completed to
                // "Expenses" becomes "Expenses:" instead of "Exp:".
                Select(this.Text.Length, 0);
            }
        }

        private void HandlePreviewKeyDown_LEFT()
        {

        }

        private void HandlePreviewKeyDown_RIGHT()
        {

        }

        private void HandlePreviewKeyDown_DELETE()
        {
            // Deleting the fully selected text clears it at once under the guard. The reset flag
            // is raised so the host can call IsInternalTextReset from the resulting TextChanged.
            m_bSkipQuickFillWhenUserPressedDelete = true;
            if (this.SelectionStart == 0 && this.SelectionLength == this.Text.Length)
            {
                m_bProcessing = true;
                m_bInternalTextReset = true;
                SetFormattedText("");
                m_bInternalTextReset = false;
                m_bProcessing = false;
            }
        }

        private void HandlePreviewKeyDown_ENTER()
        {
        }

        /// <summary>
        /// Runs as the list opens and reconciles the highlighted row with the text. Empty text
        /// clears the selection; text without a prior quick fill is left as it is.
        /// </summary>
        private void ComboBoxQB_DropDown(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text) || String.IsNullOrEmpty(m_strQuickFilledText))
            {
                if (String.IsNullOrEmpty(this.Text))
                {
                    UpdateStateForDefaultSelectedItem();
                }
                return;
            }

            try
            {
                bool bUpdateDone = false;
                // Text is still exactly the quick-filled name. The tracked row is preferred, then
                // the current SelectedIndex, each only if its long name matches, then an exact
                // search of the current list.
                if (this.Text.Equals(m_strQuickFilledText))
                {
                    if (-1 < m_nCurrentlySelectedIndex)
                    {
                        DataTable dtbl = this.DataSource as DataTable;
                        if (dtbl.Rows[m_nCurrentlySelectedIndex][m_strColumnKeyLongName].ToString().Equals(m_strQuickFilledText))
                        {
                            m_bProcessing = true;
                            this.SelectedIndex = m_nCurrentlySelectedIndex;
                            m_bProcessing = false;
                            bUpdateDone = true;
                        }
                    }
                    else if (-1 < this.SelectedIndex)
                    {
                        DataTable dtbl = this.DataSource as DataTable;
                        if (dtbl.Rows[this.SelectedIndex][m_strColumnKeyLongName].ToString().Equals(m_strQuickFilledText))
                        {
                            m_nCurrentlySelectedIndex = this.SelectedIndex;
                            bUpdateDone = true;
                        }
                    }

                    if (false == bUpdateDone)
                    {
                        int nIndex = FindMatchingNameInCurrentDataSource(m_strQuickFilledText);
                        if (nIndex > -1)
                        {
                            m_nCurrentlySelectedIndex = nIndex;
                            this.SelectedIndex = nIndex;
                            bUpdateDone = true;
                        }
                    }
                }
                else
                {
                    int nIndex = -1;
                    // The user typed past the completion, so the full text is searched exactly.
                    // Setting SelectedIndex overwrites Text, so the typed text is put back and the
                    // caret moved to its end.
                    if (this.Text.Length > m_strQuickFilledText.Length)
                    {
                        nIndex = FindMatchingNameInCurrentDataSource(this.Text);
                        if (nIndex > -1)
                        {
                            string strTemp = this.Text;
                            m_bProcessing = true;
                            m_bInternalTextReset = true;
                            m_nCurrentlySelectedIndex = nIndex;
                            this.SelectedIndex = nIndex;
                            this.Text = strTemp;
                            SelectionStart = this.Text.Length;
                            SelectionLength = 0;
                            bUpdateDone = true;
                            m_bProcessing = false;
                            m_bInternalTextReset = false;
                        }
                    }
                    else if (this.Text.StartsWith(m_strQuickFilledText))
                    {
                        nIndex = FindMatchingNameInCurrentDataSource(m_strQuickFilledText);
                        if (nIndex > -1)
                        {
                            string strTemp = this.Text;
                            m_bProcessing = true;
                            m_bInternalTextReset = true;
                            m_nCurrentlySelectedIndex = nIndex;
                            this.SelectedIndex = nIndex;
                            SelectionStart = this.Text.Length;
                            SelectionLength = 0;
                            bUpdateDone = true;
                            m_bProcessing = false;
                            m_bInternalTextReset = false;
                        }
                    }
                    else
                    {
                        nIndex = FindMatchingNameInCurrentDataSource(this.Text);
                        if (nIndex > -1)
                        {
                            string strTemp = this.Text;
                            m_bProcessing = true;
                            m_bInternalTextReset = true;
                            m_nCurrentlySelectedIndex = nIndex;
                            this.SelectedIndex = nIndex;
                            this.Text = strTemp;
                            SelectionStart = this.Text.Length;
                            SelectionLength = 0;
                            bUpdateDone = true;
                            m_bProcessing = false;
                            m_bInternalTextReset = false;
                        }
                    }
                }

                // Nothing matched, so no row is highlighted.
                if (false == bUpdateDone)
                {
                    m_nCurrentlySelectedIndex = -1;
                    UpdateStateForDefaultSelectedItem();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Clears the selection under the guard and resets the tracked index to match.
        /// </summary>
        private void UpdateStateForDefaultSelectedItem()
        {
            int nIndex = -1;

            m_bProcessing = true;
            this.SelectedIndex = nIndex;
            m_bProcessing = false;
            m_nCurrentlySelectedIndex = nIndex;
        }

        private void HandleKeyDown_CONTROL_ENTER()
        {
            // The host is told about Ctrl+Enter and asked to postpone its save before anything is
            // committed.
            try
            {
                SendControlEnterKeyPressed();
                SendPostponeHandlingSaveTransaction();
                
                if (this.DroppedDown)
                {
                    InvokeCommitItem();
                }
                else
                {
                    // With the list closed, a commit happens only if nothing is selected and the
                    // text prefixes some long name.
                    if (-1 == this.SelectedIndex)
                    {
                        if (false == String.IsNullOrEmpty(FindMatchingName(this.Text)))
                        {
                            this.InvokeCommitItem();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        [Browsable(false)]
        public bool DoProcessEnterKey()
        {
            bool bHandled = false;
            try
            {
                if (this.DroppedDown)
                {
                    if (this.IsAddNewItemSelected() || this.IsTypedTextNew())
                    {
                        this.InvokeAddNewItem();
                        bHandled = true;
                    } else { this.DroppedDown = false; }
                }
                else if (this.IsTypedTextNew())
                {
                    this.InvokeAddNewItem();
                    bHandled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return bHandled;
        }

        private void HandleKeyDown_ENTER()
        {
            try
            {
                // Enter-as-Tab preference and being inside a grid together choose the branch
                // below.
                bool bUseENTERasTAB = GetPreferenceUseENTERasTAB();

                if (this.DroppedDown)
                {
                    // With the list open, the host is told to ignore this Enter so only the combo
                    // acts on it.
                    SendIgnoreKey(Keys.Return);
                    bool bUsedENTERAsTAB = false;
                    // Inside a grid without Enter-as-Tab, choosing the add-new row or typing new
                    // text sends a Tab instead of committing.
                    if (IsInsideGrid() && !bUseENTERasTAB)
                    {
                        if (IsAddNewItemSelected() || IsTypedTextNew())
                        {
                            bUsedENTERAsTAB = true;
                            SendTab();
                        }
                        else
                        {
                            this.Focus();
                        }
                    }

                    // Any other open-list Enter commits the text, then queues a focus restore.
                    if (false == bUsedENTERAsTAB)
                    {
                        this.InvokeCommitItem();
                        this.BeginInvoke(m_FuncSetFocusBack);
                    }
                }
                else
                {
                    // Outside a grid with Enter-as-Tab, the key is also recorded as user tabbing.
                    if (bUseENTERasTAB && !IsInsideGrid())
                    {
                        m_bUserTabbing = true;
                    }

                    // Inside a grid with Enter-as-Tab: notify the host, have it ignore Enter, and
                    // queue a synthesized Tab.
                    if (bUseENTERasTAB && IsInsideGrid())
                    {
                        SendEnterUsedAsTab();
                        SendIgnoreKey(Keys.Return);
                        this.BeginInvoke(m_FuncSendTab);
                    }
                    else if (!bUseENTERasTAB && !IsInsideGrid())
                    {
                        // Plain Enter outside a grid also postpones the host's save; a commit
                        // follows only when nothing is selected and the text prefixes a long name.
                        SendEnterKeyPressed();
                        SendPostponeHandlingSaveTransaction();
                        if (-1 == this.SelectedIndex)
                        {
                            if (false == String.IsNullOrEmpty(FindMatchingName(this.Text)))
                            {
                                this.InvokeCommitItem();
                            }
                        }
                    }
                    else
                    {
                        // Covers Enter-as-Tab outside a grid and plain Enter inside a grid: notify
                        // the host and commit under the same condition, without postponing the
                        // save.
                        SendEnterKeyPressed();
                        if (-1 == this.SelectedIndex)
                        {
                            if (false == String.IsNullOrEmpty(FindMatchingName(this.Text)))
                            {
                                this.InvokeCommitItem();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void HandleKeyDown_DELETE()
        {
            // Runs after the Delete preview; if the text is now empty, the selection and the
            // grid's add-new text are cleared.
            if (String.IsNullOrEmpty(this.Text))
            {
                SelectedItem = null;

                if (m_bInsideGrid)
                {
                    m_strUserTypedTextForAddNew = String.Empty;     
                }
            }
        }

        private void HandleKeyDown_ESCAPE()
        {
            // Escape is passed to the host as a key to ignore only while the list is open.
            if (this.DroppedDown)
            {
                SendIgnoreKey(Keys.Escape);
            }
         }

        private void HandleKeyDown_LEFT()
        {
            try
            {
                // Only when Text is empty: the selection collapses to its end.
                if (String.IsNullOrEmpty(this.Text))
                {
                    int nSelStart = this.SelectionStart;
                    int nSelLen = this.SelectionLength;
                    this.SelectionStart = nSelStart + nSelLen;
                    this.SelectionLength = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void HandleKeyDown_RIGHT()
        {
            try
            {
                // Right collapses the highlight to its end, accepting the completed tail: for
                // "Checking" with 2..8 highlighted, the caret lands at 8.
                int nSelStart = this.SelectionStart;
                int nSelLen = this.SelectionLength;
                this.SelectionStart = nSelStart + nSelLen;
                this.SelectionLength = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Runs under the guard. At the end of the text it drops the highlighted completion;
        /// elsewhere it works out where the caret must land and queues that move.
        /// </summary>
        private void HandleKeyDown_BACKSPACE()
        {
            int nSelectionStart = this.SelectionStart;
            if (nSelectionStart > -1)
            {
                m_bProcessing = true;    
                try
                {
                    string strAccessibilityObj = this.GetAccessibilityObjectValueText();
                    int nLength = strAccessibilityObj.Length;

                    if (nLength > nSelectionStart)
                    {
                        if ((this.SelectionStart + this.SelectionLength) == nLength)    //Cursor is in end position of string. If user has selected pattern highlighted then whole highlighted pattern should be deleted
                        {
                            // Keeps only the part before the caret, discarding the highlight.
                            // SelectionStart - 2 is the character that will end the text once
                            // Backspace removes one more.
                            string strTemp = strAccessibilityObj.Remove(nSelectionStart);
                            nSelectionStart = SelectionStart - 2;   //-2 because it's backspace
                            // If that character is a colon, the whole text is cleared. For
                            // "Expenses:Rent" with "ent" highlighted, strTemp is "Expenses:R",
                            // index 8 holds ':', and everything is emptied.
                            if (nSelectionStart > 0 && strTemp.Substring(nSelectionStart, 1).Equals(m_strQBNameSeparator))
                            {
                                strTemp = String.Empty;                                
                            }
                            // Remembered so the next quick fill completes only the segment after
                            // the last colon.
                            m_strTextLastWhenUsingBackspace = strTemp;
                            SetFormattedText(strTemp);
                            nLength = this.Text.Length;
                            if (nLength > 0)
                            {
                                this.SelectionStart = nLength;
                                this.SelectionLength = 0;
                            }
                            // Backspacing to nothing clears the selection, closes the list and
                            // forgets the add-new text, with the reset flag raised for the host.
                            if (nLength == 0)
                            {
                                m_bProcessing = true;
                                m_bInternalTextReset = true;
                                SelectedItem = null;
                                DroppedDown = false;
                                m_strUserTypedTextForAddNew = string.Empty;      //Backspacing to the start resets the add new text
                                SetFormattedText(string.Empty);
                                m_bInternalTextReset = false;
                            }
                        }
                        else
                        {
                            if (nSelectionStart >= 1)
                            {
                                // With no selection the caret will sit one left of where it is now
                                // (caret 4 in "Checking" goes to 3); with a selection it stays at
                                // the selection start.
                                if (0 == SelectionLength)
                                {

                                    m_nSelectionStart = nSelectionStart - 1;
                                }
                                else
                                {
                                    m_nSelectionStart = nSelectionStart;
                                }

                                m_nSelectionLength = 0;

                                if (SelectionLength > 0)
                                {
                                    //If there is something highlighted, remove it.
                                    string strTemp = this.Text.Remove(nSelectionStart, SelectionLength);
                                    SetFormattedText(strTemp);
                                }
                                object[] oParam = new object[2];
                                oParam[0] = m_nSelectionStart;
                                oParam[1] = m_nSelectionLength;
                                // Deferred so the caret move runs after the control's own
                                // Backspace processing.
                                this.BeginInvoke(m_FuncMoveCursorToPosition, oParam);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                m_bProcessing = false;      
            }
        }

        /// <summary>
        /// Queued commit. Setting Text can run quick fill; the exact display-text lookup then picks
        /// the row, or -1 if none.
        /// </summary>
        private void DoCommitItem(string strTxt)
        {
            try
            {
                this.Text = strTxt;
                if (String.IsNullOrEmpty(strTxt))
                {
                    // Empty text clears the selection, except inside a grid where the add-new row
                    // at index 0 is kept.
                    if (m_bInsideGrid)
                    {
                        if (0 != m_nCurrentlySelectedIndex)
                        {
                            this.SelectedIndex = -1;
                        }
                    }
                    else
                    {
                        this.SelectedIndex = -1;
                    }
                }
                else
                {
                    int nIndex = FindStringExact(strTxt);
                    this.SelectedIndex = nIndex;
                }

                SelectionStart = 0;
                SelectionLength = 0;

                // Raising SelectionChangeCommitted directly makes a keyboard commit take the same
                // path as a mouse pick.
                this.OnSelectionChangeCommitted(new EventArgs());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Called from Leave outside a grid. Leading colons are stripped, and the text is accepted
        /// only when it equals, ignoring case, the first long name it prefixes.
        /// </summary>
        private void DoValidate()
        {
            m_bInvalid = false;

            char[] cTrimChar = { ':' };
            string strTxt = this.Text.TrimStart(cTrimChar);
            if (0 < strTxt.Length)
            {
                string strMatch = FindMatchingName(strTxt);
                bool bFound = true;
                if (String.IsNullOrEmpty(strMatch) || false == strMatch.Equals(strTxt, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    bFound = false;
                }
                else
                {
                    // An accepted ":Rent" is rewritten as "Rent" under the guard.
                    m_bProcessing = true;
                    this.Text = strTxt;
                    m_bProcessing = false;
                }

                if (false == bFound)
                {
                    // An unmatched text either marks the control invalid and shows an error, or
                    // starts add-new when a handler exists.
                    if (null == m_DelegateAddNew)       //No addnew
                    {
                        m_bInvalid = true;
                        this.DisplayErrorSelectedItemNotFound();
                    }
                    else
                    {
                        this.InvokeAddNewItem();
                    }
                }
            }
            else
            {
                // Empty text with the add-new row tracked starts add-new.
                if (0 == m_nCurrentlySelectedIndex)
                {
                    if (this.IsAddNewEnabled())
                    {
                        this.InvokeAddNewItem();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the message from two resource parts around the account name, clears the text and
        /// queues focus back to the control.
        /// </summary>
        private void DisplayErrorThisAccountSelected()
        {
            StringBuilder strSB = new StringBuilder();
            strSB.Append(Resource.StrThisAccountErrorPart1);
            strSB.Append(m_strThisAccount);
            strSB.Append(Resource.StrThisAccountErrorPart2);
            MessageBox.Show(strSB.ToString(), Resource.StrMsgTitleCurrentAccount);

            SetFormattedText("");
            this.BeginInvoke(m_FuncSetFocusBack);
        }

        /// <summary>
        /// Shows the rejected text above the not-found message, then clears the text and queues
        /// focus back so the user can retype.
        /// </summary>
        private void DisplayErrorSelectedItemNotFound()
        {
            StringBuilder strSB = new StringBuilder();
            strSB.Append(this.Text);
            strSB.Append("\n");
            strSB.Append(Resource.StrItemNotFound);
            MessageBox.Show(strSB.ToString());
            SetFormattedText("");
            this.BeginInvoke(m_FuncSetFocusBack);
        }

        private void ProcessQuickFill(string strTxt)
        {
            // Completes only while focused, so text set while the control lacks focus is left as
            // it is.
            if (this.Focused)
            {
                m_strTextUserTypedForQuickFill = strTxt;

                if (m_bSkipQuickFillWhenUserPressedDelete || m_bSkipQuickFillOnBackspace)
                {
                    return;
                }

                // Text starting with a colon is not completed.
                int nIndex = strTxt.IndexOf(':');
                if (0 == nIndex)
                {
                    return;
                }

                DoProcessQuickFill(strTxt);
            }
        }

        private bool DoProcessQuickFill(string strTxt)
        {
            bool bProcessingDone = false;

            try
            {
                // Cleared first; a successful SelectedItem assignment below updates it again
                // through SelectedValueChanged.
                m_nCurrentlySelectedIndex = -1;

                string strQuickFillTextLongName = String.Empty;
                string strQuickFillTextName = String.Empty;
                string strQuickFillTextNameCorrespondingLongName = String.Empty;
                bool bFoundTextAtBegginingOfLongName = false;
                bool bFoundTextAtBegginingOfName = false;

                if (false == String.IsNullOrEmpty(m_strTextLastWhenUsingBackspace))
                {
                    // The colon position comes from the current Text and is cut from strTxt: Text
                    // "Expenses:R" gives 8, leaving "R".
                    int nIndex = this.Text.LastIndexOf(m_strQBNameSeparator);
                    if (nIndex > 0)
                    {
                        strTxt = strTxt.Remove(0, nIndex + 1);    //must remove : character along with the rest of text
                    }
                    m_strTextLastWhenUsingBackspace = String.Empty;
                }


                if (this.IsAccountsWithNumbers())
                {
                    int nSelectionStart = 0;
                    int nSelectionLength = 0;
                    string strTemp = strTxt;
                    FindMatchingAccountNames(strTemp, ref strQuickFillTextLongName, ref nSelectionStart, ref nSelectionLength);

                    if (false == String.IsNullOrEmpty(strQuickFillTextLongName))
                    {
                        // Nothing happens if the text already equals the match ignoring case, so
                        // completing twice does not move the highlight.
                        if (false == this.Text.Equals(strQuickFillTextLongName, System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            m_strQuickFilledText = strQuickFillTextLongName;
                            this.Text = strQuickFillTextLongName;
                            this.SelectedItem = this.Text;
                            if (this.DroppedDown)
                            {
                                this.RefreshItems();
                                this.RefreshItem(this.SelectedIndex);
                            }
                            QuickFillUpdateDropDownState();
                            int nAdjustment = m_nHighlightPositionAdjustment;
                            // Highlights the span computed by the account search, then saves it
                            // for DataSourceChanged to reapply.
                            this.Select(nSelectionStart, nSelectionLength);
                            m_nSelectionStart = this.SelectionStart;
                            m_nSelectionLength = this.SelectionLength;
                            bProcessingDone = true;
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

                    if (bFoundTextAtBegginingOfLongName)
                    {
                        if (false == this.Text.Equals(strQuickFillTextLongName, System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            m_strQuickFilledText = strQuickFillTextLongName;
                            this.Text = strQuickFillTextLongName;
                            this.SelectedItem = this.Text;
                            if (this.DroppedDown)
                            {
                                this.RefreshItems();
                                this.RefreshItem(this.SelectedIndex);
                            }
                            QuickFillUpdateDropDownState();
                            // The highlight starts after the typed characters: typing "Ban"
                            // completed to "Bank" selects from 3 for 1 character.
                            int nAdjustment = m_nHighlightPositionAdjustment + strTxt.Length;
                            this.Select(nAdjustment, (strQuickFillTextLongName.Length - nAdjustment));
                            m_nSelectionStart = this.SelectionStart;
                            m_nSelectionLength = this.SelectionLength;
                            bProcessingDone = true;
                        }
                    }
                    else if (bFoundTextAtBegginingOfName)
                    {
                        string strCurrentText = this.Text;

                        this.Text = strQuickFillTextNameCorrespondingLongName;
                        this.SelectedItem = this.Text;
                        if (this.DroppedDown)
                        {
                            this.RefreshItems();
                            this.RefreshItem(this.SelectedIndex);
                        }

                        int index = -1;

                        // The long name does not start with the typed text, and the text has a
                        // colon after position 0. The last ":segment" is then located in the long
                        // name: "Acme:Jo" in "Customers:Acme:Jones" finds ":Jo" at 14, so the
                        // highlight covers 17 to 20 ("nes").
                        if (strQuickFillTextNameCorrespondingLongName.IndexOf(strTxt, StringComparison.CurrentCultureIgnoreCase) != 0 && strTxt.IndexOf(m_strQBNameSeparator) > 0)
                        {
                            index = strTxt.LastIndexOf(m_strQBNameSeparator);
                            if (index > -1)
                            {
                                string strR = strTxt.Remove(0, index);
                                index = strQuickFillTextNameCorrespondingLongName.LastIndexOf(strR, StringComparison.CurrentCultureIgnoreCase);
                                if (index > -1)
                                {
                                    m_nSelectionStart = index + strR.Length;
                                    m_nSelectionLength = strQuickFillTextNameCorrespondingLongName.Length - m_nSelectionStart;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the short name is located in the long name. With "Jo",
                            // short name "Jones" and long name "Acme:Jones", the index is 5,
                            // giving a start of 7 and a length of 3.
                            index = strQuickFillTextNameCorrespondingLongName.IndexOf(strQuickFillTextName.TrimStart(), StringComparison.InvariantCultureIgnoreCase);
                            m_nSelectionStart = strTxt.Length + index;
                            m_nSelectionLength = strQuickFillTextNameCorrespondingLongName.Length - strTxt.Length - index;
                        }
                        QuickFillUpdateDropDownState();
                        this.Select(m_nSelectionStart, m_nSelectionLength);
                        bProcessingDone = true;
                    }
                    else
                    {
                        ResetDataSourceToOriginal();
                        m_nCurrentlySelectedIndex = -1;
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions here are caught without any message, so a failed completion leaves
                // the text as typed.
                ex.ToString();
            }
            return bProcessingDone;
        }

        private void QuickFillUpdateSelectedItem()
        {
            // Sets the selected item to the displayed text.
            this.SelectedItem = this.GetAccessibilityObjectValueText();
        }

        [Browsable(false)]
        public void SetToggleDropDownOnQuickFill(bool value)
        {
            m_fToggleOnQuickFill = value;
        }

        private void QuickFillUpdateDropDownState()
        {
            // Opens the list, deferred, only when it is closed and the tracked row is past row 0,
            // so a completion never pops the list open on the add-new row.
            if (GetPreferenceAutoOpenDropDown())
            {
                if (!this.DroppedDown)
                {
                    if (m_nCurrentlySelectedIndex > 0) {
                        this.InvokeToggleDropDown(true);
                    }                        
                }
            }
            else if (m_fToggleOnQuickFill)
            {
                if (!this.DroppedDown)
                {
                    if (m_nCurrentlySelectedIndex > 0) {
                        this.InvokeToggleDropDown(true);
                    }                        
                }                
            }
        }

        private void ComboBoxQB_MeasureItemHandler(object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            // The add-new row is double height to leave room for its separator line.
            if ((0 == e.Index) && this.IsAddNewEnabled())
            {
                e.ItemHeight = m_nRowHeight * 2;
            }
            else
            {
                e.ItemHeight = m_nRowHeight;
            }

            e.ItemWidth = m_nFirstColumnWidth;
        }

        private void ComboBoxQB_DrawItemHandler(object sender, DrawItemEventArgs e) // Draw the item.
        {
            this.DrawItemBackground(e);
            this.DrawItemText(e);
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Fills only the top m_nRowHeight of the item, so a double-height add-new row is colored
        /// in its upper half. The highlight comes from the tracked index, not from the draw state.
        /// </summary>
        private void DrawItemBackground(DrawItemEventArgs e)
        {
            bool bSelected = this.IsItemSelected(e.Index);
            Rectangle rect = e.Bounds;

            rect.Height = m_nRowHeight;

            if (bSelected == true)
            {
                Brush brushHiglight = new SolidBrush(ColorTranslator.FromHtml("#4e9e19"));
                e.Graphics.FillRectangle(brushHiglight, rect);
            }
            else
            {
                Brush brushDefaultBackground = new SolidBrush(ColorTranslator.FromHtml("#f6f6f6"));
                e.Graphics.FillRectangle(brushDefaultBackground, rect); //Default background color
            }
        }
        
        private void DrawItemText(DrawItemEventArgs e)
        {
            string strName = "";
            bool bThisAccount = this.GetNameString(e.Index, ref strName);
            string strType = this.GetTypeString(e.Index);
            RectangleF laF;
            Pen separatorLine;
            int y;

            // The add-new row draws its name text and a line at 75% of its height: with 17-pixel
            // rows the bounds are 34, so the line sits 25 pixels down.
            if (e.Index == 0 && this.IsAddNewEnabled())
            {
                laF = new RectangleF(e.Bounds.X + m_nLeftMargin, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                y = e.Bounds.Y + (int)(e.Bounds.Height * .75);
                separatorLine = new Pen(ColorTranslator.FromHtml("#323232"));
                e.Graphics.DrawLine(separatorLine, e.Bounds.X, y, e.Bounds.X + e.Bounds.Width, y);
                e.Graphics.DrawString(strName, e.Font, Brushes.Black, laF);
                return;
            }

            // Name in the first column and type shifted right by m_nFirstColumnWidth; the row
            // matching this account's name is grayed.
            RectangleF listBoxPart1RightBounds = new RectangleF(e.Bounds.X + m_nLeftMargin, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            if (bThisAccount)
            {
                e.Graphics.DrawString(strName, e.Font, Brushes.Gray, listBoxPart1RightBounds);
            }
            else
            {
                e.Graphics.DrawString(strName, e.Font, Brushes.Black, listBoxPart1RightBounds);
            }

            RectangleF listBoxPart2LeftBounds = new RectangleF(e.Bounds.X + m_nLeftMargin + m_nFirstColumnWidth, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            if (bThisAccount)
            {
                e.Graphics.DrawString(strType, e.Font, Brushes.Gray, listBoxPart2LeftBounds);
            }
            else
            {
                e.Graphics.DrawString(strType, e.Font, Brushes.Black, listBoxPart2LeftBounds);
            }
        }

        /// <summary>
        /// Returns whether the row's long name equals this account's name and writes the name
        /// through the ref argument. On failure the exception text becomes the name.
        /// </summary>
        private bool GetNameString(int nIndex, ref string strName)
        {
            bool bThisAccount = false;
            try
            {
                DataTable dataTable = this.DataSource as DataTable;
                bThisAccount = m_strThisAccount.Equals(dataTable.Rows[nIndex][m_strColumnKeyLongName].ToString());
                strName = dataTable.Rows[nIndex][Resource.StrColumnName].ToString();
            }
            catch (Exception ex)
            {
                strName = ex.ToString();
            }
            return bThisAccount;
        }

        /// <summary>
        /// Reads the type column of the current DataSource; on failure the exception text is drawn
        /// in its place.
        /// </summary>
        private string GetTypeString(int nIndex)
        {
            try
            {
                DataTable dataTable = this.DataSource as DataTable;
                return dataTable.Rows[nIndex][Resource.StrColumnType].ToString();
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        private void SendIgnoreKey(Keys key) //Designed to clear the currently processed key that will otherwise be processed by the host application
        {
            if (null != m_DelegateSetIgnoreKey)
            {
                m_DelegateSetIgnoreKey(key);
            }
        }

        private void SendEnterUsedAsTab()
        {
            if (null != m_DelegateEnterUsedAsTab)
            {
                m_DelegateEnterUsedAsTab();
            }
        }

        private void SendEnterKeyPressed()
        {
            if (null != m_DelegateSetEnterKeyPressed)
            {
                m_DelegateSetEnterKeyPressed();
            }
        }

        private void SendPostponeHandlingSaveTransaction()
        {
            if (null != m_DelegatePostponeHandlingSaveTransaction)
            {
                m_DelegatePostponeHandlingSaveTransaction();
            }
        }

        private void SendControlEnterKeyPressed()
        {
            if (null != m_DelegateSetControlEnterKeyPressed)
            {
                m_DelegateSetControlEnterKeyPressed();
            }
        }

        /// <summary>
        /// Cut and paste set the skip flag before the base control applies them, so the resulting
        /// text change is not completed.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            int nKey = m.Msg;

            if (nKey == WM_CUT || nKey == WM_PASTE)
            {
                m_bSkipQuickFillWhenUserPressedDelete = true;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Clears the per-edit state. The data tables, delegates, grid flag and the
        /// add-new-in-progress and arrow flags are left as they are.
        /// </summary>
        public void Reset()
        {
            m_bAboutToShowDropDown = false;
            m_bDataSourceChangedByQuickFill = false;
            m_nSelectionStart = -1;
            m_nSelectionLength = 0;
            m_strQuickFilledText = String.Empty;
            m_strUserTypedTextForAddNew = String.Empty;
            m_bInvalid = false;
            m_nCurrentlySelectedIndex = -1;
            m_nHighlightPositionAdjustment = 0;
            m_bProcessing = false;
            m_bInternalTextReset = false;
            m_bSkipQuickFillWhenUserPressedDelete = false;
            m_bQuickFillSearchParentOnlyWhenUserTypedColon = false;
            m_bSkipQuickFillOnBackspace = false;
            m_bSelectedItemCommitted = false;
        }


        /// <summary>
        /// One-way switch; nothing in this class clears it.
        /// </summary>
        public void SetControlInsideGrid()
        {
            m_bInsideGrid = true;
        }

        private void ComboBoxQB_DataSourceChanged(object sender, EventArgs e)
        {
            // A host assignment becomes the new original table (null if it is not a DataTable);
            // quick-fill assignments reapply the saved selection and text instead.
            if (false == m_bDataSourceChangedByQuickFill)
            {
                if (null != DataSource)
                {
                    m_DataTableOriginal = (this.DataSource as DataTable);
                }
            }
            else
            {
                //Below is what does the trick for QuickFill. DroppedDown list gets erased and we need highlighted item from properties so we reapply it.
                //Having separate properties for selected item is needed because user could've navigated using up or down arrows.
                this.SelectedIndex = m_nCurrentlySelectedIndex;
                // Reapplies the quick-filled name and highlight, then zeroes the saved highlight
                // so it is used once.
                this.Text = m_strQuickFilledText;
                this.Select(m_nSelectionStart, m_nSelectionLength);
                m_nSelectionStart = 0;
                m_nSelectionLength = 0;
            }
        }

        private void ComboBoxQB_DropDownClosed(object sender, EventArgs e)
        {
            // With the add-new row selected and no Text, the displayed text is copied back under
            // the guard before the original list is restored.
            if ((0 == this.SelectedIndex) && String.IsNullOrEmpty(this.Text))
            {
                m_bProcessing = true;
                this.Text = this.GetAccessibilityObjectValueText();
                m_bProcessing = false;
            }

            ResetDataSourceToOriginal();
        }

        private void ComboBoxQB_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each new focus starts with no committed selection and no keyboard-chosen add-new row.
        /// </summary>
        private void ComboBoxQB_Enter(object sender, EventArgs e)
        {
            m_bSelectedItemCommitted = false;
            m_bAddNewSelectedUsingArrow = false;
        }

        /// <summary>
        /// When true, SendTab synthesizes a Tab keystroke with SendKeys.SendWait; hosts that move
        /// focus themselves call SetUseSendTabToFalse.
        /// </summary>
        private bool m_bUseSendTab = true;
        private void SendTab()
        {
            if (m_bUseSendTab)
            {
                System.Windows.Forms.SendKeys.SendWait("{TAB}");
            }
        }

        public void SetUseSendTabToFalse()
        {
            m_bUseSendTab = false;
        }

        /// <summary>
        /// Falls back to Text when there is no accessible value. If Text minus its first '&amp;'
        /// equals the value, Text is returned: Text "R&amp;D" with value "RD" returns "R&amp;D".
        /// </summary>
        private string GetAccessibilityObjectValueText()
        {
            if (this.AccessibilityObject == null) { return String.Empty; }
            if (this.AccessibilityObject.Value == null) { return this.Text; }
            if (String.IsNullOrEmpty(this.AccessibilityObject.Value)) { return this.Text; }

            //Bug in .NET where it returns extra & character in the string for no reason. So we resolve it here.
            if (null != this.Text)
            {
                int index = this.Text.IndexOf('&');
                if (-1 < index)
                {
                    string strCheck = this.Text.Remove(index, 1);
                    if (strCheck.Equals(this.AccessibilityObject.Value))
                    {
                        return this.Text;
                    }
                }
            }

            return this.AccessibilityObject.Value;
        }

        public void SetDelegateSetEnterUsedAsTab(D_SetEnterUsedAsTab handler)
        {
            m_DelegateEnterUsedAsTab = handler;
        }

        protected override void Dispose(bool disposing)
        {
            // Standard dispose pattern: the container only on explicit disposal, then the base
            // combo box.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CausesValidation is off, so entering this control does not validate the control being
        /// left; then every event handler of this class is attached.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.CausesValidation = false;
            this.DataSourceChanged += new System.EventHandler(this.ComboBoxQB_DataSourceChanged);
            this.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxQB_SelectionChangeCommitted);
            this.SelectedIndexChanged += new System.EventHandler(this.ComboBoxQB_SelectedIndexChanged);
            this.Leave += new System.EventHandler(this.ComboBoxQB_Leave);
            this.Enter += new System.EventHandler(this.ComboBoxQB_Enter);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ComboBoxQB_PreviewKeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBoxQB_KeyPress);
            this.SelectedValueChanged += new System.EventHandler(this.ComboBoxQB_SelectedValueChanged);
            this.DropDownClosed += new System.EventHandler(this.ComboBoxQB_DropDownClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBoxQB_KeyDown);
            this.TextUpdate += new System.EventHandler(this.ComboBoxQB_TextUpdate);
            this.DropDown += new System.EventHandler(this.ComboBoxQB_DropDown);
            this.TextChanged += new System.EventHandler(this.ComboBoxQB_TextChanged);
            this.ResumeLayout(false);
        }
    }
}
