/*
 * Static helpers for WinForms grids and combo boxes that show account, class and name lists, plus
 * parsing of dates against the user's short date pattern. Lists reach a combo box in three steps:
 * CreateTable copies a DataView into a new DataTable, turning the placeholder markers written by
 * SpecialXMLencode back into control characters in string cells; the copy is bound to the combo
 * box; and the owner-drawn drop-down is sized from measured text. Grid columns are named, ordered,
 * shown or hidden and aligned from the child elements of an XML metadata node. Their visible,
 * order, alignment and columnType attributes are all read through getAttribute. GetDateTime picks
 * a ParseExact pattern from the system pattern and the length of the incoming date string. One
 * static field holds an account long name shared by every caller through its getter and setter.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using PelbeTec.Resources;

namespace PelbeTec
{
    /// <summary>
    /// Utility methods for OLBUIControlLibrary. All the methods are presumed to be static
    /// </summary>
    static public class OLBUIUtility
    {

        /// <summary>
        /// Shared by all callers of the class; it is null until SetThisAccountLongName is called,
        /// and each call replaces the previous value.
        /// </summary>
        static private string m_strThisAccountLongName;

        //--- begin methods related to DataGridViewQBEntry ---//
        /// <summary>
        /// Escapes special characters in miscgrid
        /// </summary>
        /// <param name="strTxt"></param>
        /// <returns>Returns the valid string with escape sequence (remains same for valid string)</returns>
        static public string EscapeSpecialCharacters(string strTxt)
        {
            // Wraps each '*', '%', '[' and ']' in square brackets and doubles each single quote,
            // the forms a DataColumn expression or RowFilter LIKE pattern reads as literal text;
            // every other character passes through. Example: "50% O'Neil*" becomes "50[%]
            // O''Neil[*]", and an empty string gives an empty string.
            StringBuilder strBuilder = new StringBuilder();

            string checkString = strTxt;
            for (int i = 0; i < checkString.Length; i++)
            {
                char c = checkString[i];

                switch (c)
                {
                    case '*':
                        strBuilder.Append("[*]");
                        break;
                    case '%':
                        strBuilder.Append("[%]");
                        break;
                    case '[':
                        strBuilder.Append("[[]");
                        break;
                    case ']':
                        strBuilder.Append("[]]");
                        break;
                    case '\'':
                        strBuilder.Append("''");
                        break;
                    default:
                        strBuilder.Append(c); //Simply append if not a special char
                        break;
                }
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Checks for the QB invalid character exception
        /// </summary>
        /// <param name="exp"></param>
        /// <returns></returns>
        static public bool IsXMLInvalidCharacterException(Exception exp)
        {
            if (exp.Message.ToString().Contains("invalid character"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fixed issue for tkt# 785 - if the current control is "Editing control", 
        /// don't call ProcessTabKey else call ProcessTabKey 
        /// </summary>
        static public bool IsEditingControl(Control ctrl)
        {
            // Only an AccessibleName equal to "Editing Control" by exact, case-sensitive
            // comparison counts; a null or empty name returns false before Equals is reached.
            if(!string.IsNullOrEmpty(ctrl.AccessibleName) && (ctrl.AccessibleName.Equals("Editing Control")))
            {
                return true ;
            }

            return false;
        }

        /// <summary>
        /// Inserts an Add New row to a memory data table
        /// </summary>
        /// <param name="dt"></param>
        static public void InsertAddNewRow(DataTable dt)
        {
            try
            {
                // The row takes the table's schema, so the table must have the long name, name and
                // type columns named in the resources. A missing column throws before InsertAt,
                // and the table is left without the new row.
                DataRow row = dt.NewRow();
                row[Resource.StrColumnLongName] = string.Empty;
                row[Resource.StrColumnName] = Resource.StrAddNew;
                row[Resource.StrColumnType] = Resource.StrTypeAddNew;

                // Index 0 puts the Add New entry ahead of every existing row, so a combo box bound
                // to this table lists it first.
                dt.Rows.InsertAt(row, 0);
            }
            catch (Exception ex)
            {
                // The error is shown to the user and not rethrown, so the caller cannot tell that
                // the insert failed.
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Sets the combobox value to the first name in the combo box list with the long name prefix
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="strVal"></param>
        /// <returns>whether the value is found or set in te comboBopx</returns>
        static public bool SetComboBoxValue(ComboBoxQB cb, string strVal)
        {
            // nIdx counts positions as the loop walks the items, so when the loop breaks it holds
            // the index of the first matching item.
            int nIdx = -1;
            bool blRes = false;
            bool blFound = false;

            // just set the text if the value is invalid
            if (string.IsNullOrEmpty(strVal))
            {
                // A null or empty value only sets the text and reports false; the current
                // selection is not touched.
                cb.SetFormattedText(strVal);
                return blRes;
            }
            else
            {
                // Each item must be a DataRowView. Its long name has leading spaces removed before
                // a culture-invariant, case-insensitive comparison. Example: with items "
                // Checking" and "Savings", strVal "savings" stops the loop at nIdx 1, and index 1
                // is selected.
                foreach (DataRowView drv in cb.Items)
                {
                    nIdx++;
                    string strLongName = drv.Row[Resource.StrColumnLongName].ToString().TrimStart();
                    if (strVal.Equals(strLongName, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        //found it
                        blFound = true;
                        break;
                    }
                }

                // When nothing matches, the method returns false and leaves the selection and text
                // as they were.
                if (blFound && nIdx > -1)
                {
                    blRes = true;

                    //select the Account for the comboBox now
                    cb.SelectedIndex = nIdx;
                    cb.Refresh();
                }
            }

            return blRes;
        }

        /// <summary>
        /// Returns a fixed literal, unlike most getters below, which pass a Resource string through
        /// unchanged.
        /// </summary>
        static public string GetQBAccountsTableName()
        {
            return "QBAccounts";
        }

        static public string GetQBClassesTableName()
        {
            return "QBClasses";
        }

        static public string GetQBNamesTableName()
        {
            return "QBNames";
        }

        /// <summary>
        /// The column-name getters here return the same Resource strings that InsertAddNewRow,
        /// SetComboBoxValue and InitializeComboBoxDropDown use to read columns by name.
        /// </summary>
        static public string GetCustomSortColumnName()
        {
            return Resource.StrSortOrder;
        }

        static public string GetTransactionContextQBNamesFilter()
        {
            return Resource.StrAllQBNames;
        }

        static public string GetDataSourceColumnName()
        {
            return Resource.StrColumnName;
        }

        static public string GetDataSourceColumnLongName()
        {
            return Resource.StrColumnLongName;
        }

        static public string GetDataSourceColumnTypeName()
        {
            return Resource.StrColumnType;
        }

        static public string GetAccountsPayableName()
        {
            return Resource.StrTypeAccountsPayable;
        }
        /// <summary>
        /// Fix for incorrect mixing up of columnn names, indexes
        /// </summary>
        /// <returns></returns>
        static public string GetStrAccountGridComboBox()
        {
            // Each of the three grid combo box getters returns its Resource string unchanged.
            return Resource.StrAccountGridComboBox;
        }
        /// <summary>
        /// Fix for incorrect mixing up of columnn names, indexes
        /// </summary>
        /// <returns></returns>
        static public string GetStrPayeeGridComboBox()
        {
            return Resource.StrPayeeGridComboBox;
        }
        /// <summary>
        /// Fix for incorrect mixing up of columnn names, indexes
        /// </summary>
        /// <returns></returns>
        static public string GetStrClassGridComboBox()
        {
            return Resource.StrClassGridComboBox;
        }

        static public string GetStrTypeVendor()
        {
            return Resource.StrVendor;
        }

        static public string GetStrTypeAddNew()
        {
            return Resource.StrTypeAddNew;
        }

        //--- end methods related to DataGridViewQBEntry ---//

        /// <summary>
        /// This method performs the following
        /// 1. Checks if the grid has current row with some values
        /// 2. If the current row is the defining row (the last row) i.e the 
        ///    row with the asterix symbol in the headerCell then add a new row
        /// </summary>
        /// <param name="g"></param>
        static public void MaintainGridRows(DataGridView g)
        {
            // A null grid, or a grid with no current row, is left unchanged.
            if (g == null)
                return;

            if (g.CurrentRow == null)
                return;

            // Only the last row counts, and any earlier current row returns without change.
            // Example: in a grid of 4 rows, a current index of 3 qualifies and an index of 2 does
            // not.
            int index = g.CurrentRow.Index;

            //if the current row is the last row in the grid(declaring row)
            //and if there are some values in the cells, add a new row
            if ((index > -1) && (index == (g.Rows.Count - 1)))
            {
                try
                {
                    // The first cell holding a real value triggers one insert and the loop stops,
                    // so each call adds at most one row. Null and empty values are skipped, and so
                    // is "False" in boolean cells, so a last row whose only content is an
                    // unchecked check box adds nothing.
                    foreach (DataGridViewCell cell in g.CurrentRow.Cells)
                    {
                        if (cell.Value == null || string.IsNullOrEmpty(cell.Value.ToString()))
                            continue;

                        // Type.GetType("System.Boolean") is typeof(bool), and the string test
                        // relies on bool.ToString giving "False".
                        if (cell.FormattedValueType == Type.GetType("System.Boolean") && cell.Value.ToString() == "False")
                        {
                            continue;
                        }

                        // The new blank row goes directly after the current last row.
                        g.Rows.Insert(index + 1, 1);
                        break;
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the loop or the insert is discarded, leaving the grid as
                    // it was.
                    e.ToString();
                }
            }
        }

        /// <summary>
        /// For a given dataview this initializes a combo-box
        /// </summary>
        /// <param name="dv"></param>
        /// <param name="cb"></param>
        static public void InitializeComboBox(DataView dv, ComboBoxQB cb)
        {
            // The combo box is bound to a copy of the view's rows and not to the view, so later
            // changes to the view's filter do not reach it. A view without a table yields null,
            // and the combo box is then left alone.
            DataTable dtCopy = CreateTable(dv);

            if (dtCopy != null)
                InitializeComboBox(dtCopy, cb);
        }

        /// <summary>
        /// Copies the view row by row like CreateTable, all on the calling thread. When the copy
        /// reaches exactly 100 rows, a separate snapshot of those rows is bound first so the box
        /// has entries early, and the final call replaces it with the full table. A view of fewer
        /// than 100 rows is bound once.
        /// </summary>
        static public void InitializeComboBoxAsync(DataView dv, ComboBoxQB cb)
        {
            // Clone copies only the schema, so rows are added below one at a time in the view's
            // enumeration order.
            DataTable copyTable = dv.Table.Clone();

            int i = 0;
            string[] columns = new string[copyTable.Columns.Count];

            foreach (DataColumn column in copyTable.Columns)
                columns[i++] = column.ColumnName;

            IEnumerator it = dv.GetEnumerator();

            while (it.MoveNext())
            {
                DataRowView rowview = (DataRowView)it.Current;

                DataRow newRow = copyTable.NewRow();

                try
                {
                    foreach (string column in columns)
                    {
                        // Only strings pass through ReplaceSpecialCharacters; DBNull and every
                        // other type are copied unchanged.
                        if (rowview[column].GetType().Name.Equals("String"))
                        {
                            newRow[column] = ReplaceSpecialCharacters(rowview[column].ToString());
                        }
                        else
                        {
                            newRow[column] = rowview[column];
                        }
                    }
                }
                catch (Exception e)
                {
                    // When a column copy fails, the message is shown and the partly filled row is
                    // still added below.
                    MessageBox.Show(e.Message);
                }

                copyTable.Rows.Add(newRow);

                if (copyTable.Rows.Count == 100)
                {
                    InitializeComboBox(copyTable.Copy(), cb);
                }
            }

            InitializeComboBox(copyTable, cb);
        }
        /// <summary>
        /// Helper function that initializes a combo-box with a given memory table.
        /// This functions perfoms the lower level initialization task of handling
        /// template columns, adding the data source values to the grid cell, etc.
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="cb"></param>
        static private void InitializeComboBox(DataTable dt, ComboBoxQB cb)
        {
            // initialize the combobox, unset the edit flag
            // just to be sure
            cb.SetInternalProcessing(true);
            // clear the selection if any
            cb.SelectedIndex = -1;

            // Now set the data source 
            cb.DataSource = dt;
            // Binding a data source selects the first item in WinForms, so SelectedIndex is reset
            // to -1 again after the long name column becomes the display member. The two
            // SetInternalProcessing calls bracket these changes. InitializeComboBoxDropDown
            // catches its own errors, so the closing call is reached.
            cb.DisplayMember = Resource.StrColumnLongName;

            cb.SelectedIndex = -1;

            InitializeComboBoxDropDown(cb);
            //Flag that the infr processing is done
            cb.SetInternalProcessing(false);
        }

        /// <summary>
        /// Registers a copy of the view with the grid under the column name, then configures that
        /// column. The column must exist and be a DataGridViewColumnComboBoxQB, because the as cast
        /// gives null otherwise and the next property set then throws.
        /// </summary>
        static public void InitializeGridComboBox(DataGridViewQBEntry dataGrid, DataView dv, string strColumn, string strDisplayMember)
        {
            DataTable dt = CreateTable(dv);
            dataGrid.AddComboBoxDataTable(strColumn, dt);

            DataGridViewColumnComboBoxQB dcc = dataGrid.Columns[strColumn] as DataGridViewColumnComboBoxQB;

            // Cells of this column bind to the row field named by strDisplayMember.
            dcc.DataPropertyName = strDisplayMember;
            dcc.Resizable = DataGridViewTriState.True;            
        }

        static public void InitializeComboBoxDropDown(ComboBoxQB cb)
        {
            try
            {
                //Instead of the given mode make the combo box dropdown as a owner drawn
                //fixed so we can manually set an ellipses at the end of the dropped list 
                //long text
                cb.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;

                // The data source must be a DataTable with name and type columns. If the cast or a
                // column lookup fails, the catch below discards the error after DrawMode has
                // already changed, and the drop-down widths keep their previous values.
                DataTable dt = (DataTable)(cb.DataSource);

                //Default Width requirements
                int nNameWidth = 50;
                // The widths of 50 and 30 pixels are floors that measured widths replace only when
                // larger, so a table with no rows still gets a drop-down of 5 + 50 + 20 + 30 + 25
                // = 130 pixels.
                int nTypeWidth = 30;

                foreach (DataRow dr in dt.Rows)
                {
                    string strValue = dr[Resource.StrColumnName].ToString();
                    string strType = dr[Resource.StrColumnType].ToString();

                    // Text is measured in the combo box's own font, so changing the font before
                    // this call changes every computed width.
                    Size textSize = TextRenderer.MeasureText(strValue, cb.Font);

                    if (textSize.Width > nNameWidth)
                    {
                        nNameWidth = textSize.Width;
                    }

                    textSize = TextRenderer.MeasureText(strType, cb.Font);

                    if (textSize.Width > nTypeWidth)
                    {
                        nTypeWidth = textSize.Width;
                    }

                }

                //Margin for the DropDown
                int nLeftMargin = 5;
                // Example: a widest name of 120 pixels and a widest type of 40 give a
                // DropDownWidth of 5 + 120 + 20 + 40 + 25 = 210 and a first column width of 5 +
                // 120 + 20 = 145.
                int nScrollBarWidth = 25;
                int nColumnMargin = 20;

                //set the width of the dropdown
                cb.DropDownWidth = nLeftMargin + nNameWidth + nColumnMargin + nTypeWidth + nScrollBarWidth;
                //set the width of the first column (subtract left margin)
                cb.SetFirstColumnWidth(nLeftMargin + nNameWidth + nColumnMargin);
                cb.SetLeftMargin(nLeftMargin);

            }
            catch (Exception e)
            {
                // Errors are discarded so that a bad data source does not stop combo box
                // initialization.
                e.ToString();
            }
        }

        /// <summary>
        /// Helper that Inserts a column into every row of the memory data table
        /// </summary>
        /// <param name="dt"></param>
        static private void AddDisplayColumn(DataTable dt)
        {
            // Adds two columns. The first is a string column named by the column-separator
            // resource, whose default value is the name/type separator. The second is a computed
            // column named by the drop-down display resource, whose expression is just the long
            // name column, so each row's display value follows its long name.
            string strDDCol = Resource.StrColumnDropDownDisplay;
            string strNameTypeSep = Resource.StrNameTypeSeparator;
            string strColumnSep = Resource.StrColumnSeparator;
            string strNameCol = Resource.StrColumnName;
            string strTypeCol = Resource.StrColumnType;

            StringBuilder strBuilderExpr = new StringBuilder();
            strBuilderExpr.Append(strNameCol);
            strBuilderExpr.Append(" + ");
            strBuilderExpr.Append(strColumnSep);
            strBuilderExpr.Append(" + ");
            strBuilderExpr.Append(strTypeCol);

            DataColumn col0 = new DataColumn(strColumnSep);
            col0.DataType = Type.GetType("System.String");
            col0.DefaultValue = strNameTypeSep;
            dt.Columns.Add(col0);

            // Expression columns are computed by the DataTable and are read-only, so this column's
            // values cannot be set row by row.
            DataColumn col1 = new DataColumn(strDDCol);
            col1.Expression = Resource.StrColumnLongName;
            dt.Columns.Add(col1);
        }

        /// <summary>
        /// This function creates and returns a memory data table given a dataview
        /// </summary>
        /// <param name="obDataView"></param>
        /// <returns>Memory data table</returns>
        static public DataTable CreateTable(DataView obDataView)
        {
            // A null view throws. A view with no underlying table counts as nothing to copy and
            // returns null, which InitializeComboBox(DataView, ...) checks for.
            if (obDataView == null)
                throw new ArgumentNullException("DataView", "Invalid DataView object specified");

            if(obDataView.Table == null)
            {
                return null;
            }

            // Clone gives an empty table with the same columns, and rows are then copied from the
            // view, so the view's current filter and sort decide which rows come across and in
            // what order. Example: a view filtered to 3 of 10 rows gives a 3-row copy.
            DataTable dtCopy = obDataView.Table.Clone();

            int i = 0;
            // Column names are captured once from the clone, and each row of the view is then read
            // by those names.
            string[] columns = new string[dtCopy.Columns.Count];

            foreach (DataColumn column in dtCopy.Columns)
                columns[i++] = column.ColumnName;

            IEnumerator it = obDataView.GetEnumerator();

            while (it.MoveNext())
            {
                DataRowView rowview = (DataRowView)it.Current;

                DataRow newRow = dtCopy.NewRow();

                try
                {
                    foreach (string column in columns)
                    {
                        if (rowview[column].GetType().Name.Equals("String"))
                        {
                            // Strings have the :::F and :::DC3 markers turned back into control
                            // characters.
                            newRow[column] = ReplaceSpecialCharacters(rowview[column].ToString());
                        }
                        else
                        {
                            newRow[column] = rowview[column];
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failing column shows its message, and the row is still added with the
                    // columns filled so far.
                    MessageBox.Show(e.Message);
                }

                dtCopy.Rows.Add(newRow);

            }

            return dtCopy;
        }

        /// <summary>
        /// Replaces special characters before setting the data in the XML format
        /// </summary>
        /// <param name="strTxt"></param>
        static public string SpecialXMLencode(string strTxt)
        {
            // Null and empty input both return an empty string.
            if (string.IsNullOrEmpty(strTxt))
                return string.Empty;


            // A two-character sequence, U+0013 followed by a NUL character;
            // ReplaceSpecialCharacters uses the same literal to reverse it.
            string strSPC = "\u0013\0";

            // Character 12 (form feed) becomes ":::F" and the U+0013 + NUL pair becomes ":::DC3"
            // before HTML encoding, since XML 1.0 does not allow these control characters in text.
            // Example: "A\fB&C" becomes "A:::FB&amp;C".
            strTxt = strTxt.Replace(((char)12).ToString(), ":::F");
            strTxt = strTxt.Replace(strSPC, ":::DC3");

            // HtmlEncode escapes characters such as <, >, & and the double quote; the markers
            // contain none of these, so they pass through unchanged.
            return HttpUtility.HtmlEncode(strTxt);
        }

        /// <summary>
        /// Helper function that replaces special characters
        /// </summary>
        /// <param name="strTxt"></param>
        static private string ReplaceSpecialCharacters(string strTxt)
        {
            //replace the temp string with a DC3
            string strSPC = "\u0013\0";

            // Turns ":::F" back into a form feed (U+000C) and ":::DC3" back into U+0013 followed
            // by NUL. No HTML decoding happens here, so entities such as &amp; stay as they are.
            return (strTxt.Replace(":::F", "\u000C").Replace(":::DC3", strSPC));
        }

        /// <summary>
        /// As the dataTable is placed now rather than generated column. 
        /// There could be mismatch in the columns (defined and dataTable columns). 
        /// This function resolves this issue.
        /// uses the attributes from the dataGridView XML
        /// to build and format the columns accordingly
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="dataGridView1"></param>
        static public void ConfigureTable(XPathNodeIterator nodes, DataGridView dataGridView1)
        {
            // nodes must already be positioned on the metadata element. Each child element
            // describes one grid column: the element name matches the grid column's name, and its
            // text becomes the header.
            XPathNodeIterator itemNode = nodes.Current.SelectChildren(XPathNodeType.Element);

            //Hashtable
            Hashtable hashColumnOrderTable = new Hashtable();
            // With AutoGenerateColumns off, later data binding adds no columns. Elements naming a
            // column the grid lacks are skipped below.
            dataGridView1.AutoGenerateColumns = false;
            while (itemNode.MoveNext())
            {
                //Columns
                string columnName = itemNode.Current.Name;
                string headerText;
                // Only newlines and leading and trailing spaces are removed; carriage returns and
                // tabs stay in the header text.
                headerText = itemNode.Current.Value.Replace("\n", "");
                headerText = headerText.TrimEnd(' ');
                headerText = headerText.TrimStart(' ');

                if (dataGridView1.Columns[columnName] != null)
                {
                    dataGridView1.Columns[columnName].HeaderText = headerText;
                    //order
                    string strOrderValue = getAttribute(itemNode, "order");

                    // getAttribute returns the value uppercased. Convert.ToInt32 throws on
                    // non-numeric text, and nothing here catches it. An order of -1 moves the
                    // column to the last display position at once.
                    int iOrderValue = Convert.ToInt32(strOrderValue);
                    if (-1 == iOrderValue)
                    {
                        dataGridView1.Columns[columnName].DisplayIndex = (dataGridView1.Columns.Count - 1);
                    }
                    else
                    {
                        // Other orders are stored and applied after the loop. The key is the order
                        // text, so two columns with the same order make Hashtable.Add throw an
                        // ArgumentException.
                        hashColumnOrderTable.Add(strOrderValue, columnName);
                    }

                    //visible
                    string strVisibleValue = getAttribute(itemNode, "visible");
                    // The value is already uppercased, so false in any casing hides the column;
                    // any other value makes it visible again.
                    if ("FALSE" == strVisibleValue)
                    {
                        dataGridView1.Columns[columnName].Visible = false;
                    }
                    else
                    {
                        dataGridView1.Columns[columnName].Visible = true;
                    }

                    // The test is on the trimmed header text, not the column name, and is
                    // case-sensitive.
                    if (headerText.Equals("Pmt") || headerText.Equals("Dep"))
                    {
                        dataGridView1.Columns[columnName].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                        dataGridView1.Columns[columnName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    }
                }
            }

            //Hide SortOrder From Qb Mapping Dialog grid
            if (dataGridView1.Columns.Contains(Resource.StrSortOrder))
            {
                // The sort-order column is hidden after the loop, so this overrides any visible
                // attribute the XML gave it.
                dataGridView1.Columns[Resource.StrSortOrder].Visible = false;
            }
            //reorder columns
            ReOrderColumns(hashColumnOrderTable, dataGridView1);
        }

        /// <summary>
        /// helper function to reorder columns.
        /// </summary>
        /// <param name="hashColumnOrderTable"></param>
        /// <param name="dataGridView1"></param>
        static private void ReOrderColumns(Hashtable hashColumnOrderTable, DataGridView dataGridView1)
        {
            // Each entry maps an order string to a column name. Hashtable enumeration follows no
            // numeric order, and setting one DisplayIndex shifts the display indexes of other
            // columns, so entries are applied in whatever order the table yields.
            IDictionaryEnumerator hashColumnOrderTableEnumerator = hashColumnOrderTable.GetEnumerator();

            // Iterates through the Hashtable and displays the keys and the values.
            while (hashColumnOrderTableEnumerator.MoveNext())
            {
                string columnName = (String)hashColumnOrderTableEnumerator.Value;
                string order = (String)hashColumnOrderTableEnumerator.Key;

                if (dataGridView1.Columns[columnName] != null)
                {
                    // The key already converted cleanly in ConfigureTable. A value outside 0 to
                    // the column count minus 1 makes the DisplayIndex setter throw.
                    dataGridView1.Columns[columnName].DisplayIndex = Convert.ToInt32(order);
                }
            }
        }

        ///helper function to get attribute value
        ///given a item navigator and attribute string
        static private string getAttribute(XPathNodeIterator itemNode, string attributeName)
        {
            // The navigator is cloned so that moving to the attribute does not move the iterator.
            // If the attribute is absent, MoveToAttribute returns false and the clone stays on the
            // element, so the element's text is returned instead. The result is always uppercased
            // with the current culture.
            XPathNavigator itemNodeVisible = itemNode.Current.Clone();
            itemNodeVisible.MoveToAttribute(attributeName, "");
            return itemNodeVisible.Value.ToUpper();
        }

        /// <summary>
        /// Method changes the column header text
        /// </summary>
        /// <param name="dataGridView1"></param>
        /// <param name="strColFrom"></param>
        /// <param name="strColTo"></param>
        static public void ChangeColumnHeaderText(DataGridView dataGridView1, string strColFrom, string strColTo)
        {
            // A column name the grid does not have is ignored.
            if (dataGridView1.Columns[strColFrom] != null)
            {
                dataGridView1.Columns[strColFrom].HeaderText = strColTo;
            }
        }

        /// <summary>
        /// Rebuilds the grid's columns from the XML metadata, before any data is bound. Any
        /// exception ends the work and is discarded, so the grid may keep only the columns added
        /// before the failure. The grid is passed by ref, but the reference itself is never
        /// reassigned.
        /// </summary>
        static public void ConfigureOLBCenterTable(string strXMLData, string strXmlPathForMetaData, ref DataGridView datagridviewOLBCenter)
        {
            try
            {
                // A null string leaves the grid unchanged; otherwise every existing column is
                // removed and rebuilt.
                if (strXMLData != null)
                {
                    datagridviewOLBCenter.Columns.Clear();


                    // The default namespace declaration is cut out of the XML text so that
                    // unprefixed names in the XPath expression can match; XPath 1.0 names without
                    // a prefix only match elements in no namespace.
                    StringReader strReader = new StringReader(strXMLData.Replace("xmlns=\"http://tempuri.org/OLBWorkflowData.xsd\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", ""));

                    XPathDocument xDoc = new XPathDocument(XmlReader.Create(strReader));
                    XPathNodeIterator nodes = xDoc.CreateNavigator().Select(strXmlPathForMetaData);
                    // Moves to the first node the path selects, whose child elements hold the
                    // column definitions.
                    nodes.MoveNext();


                    string toBeSent = "ToBeSent";
                    string image = "Image";
                    string imageIcon = "ImageIcon";

                    XPathNodeIterator itemNode = nodes.Current.SelectChildren(XPathNodeType.Element);

                    while (itemNode.MoveNext())
                    {
                        string columnName = itemNode.Current.Name;
                        string headerText = itemNode.Current.Value.Trim();
                        DataGridViewColumn dataGridViewColumn;
                        // The ToBeSent element becomes a check box column bound to the ToBeSent
                        // field and sized to its header. Every other element becomes an editable
                        // text column bound to the field named after the element.
                        if (columnName.Equals(toBeSent))
                        {
                            dataGridViewColumn = new DataGridViewCheckBoxColumn();
                            dataGridViewColumn.Name = columnName;
                            dataGridViewColumn.HeaderText = headerText;
                            dataGridViewColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                            dataGridViewColumn.DataPropertyName = toBeSent;
                        }
                        else
                        {
                            dataGridViewColumn = new DataGridViewTextBoxColumn();
                            dataGridViewColumn.Name = columnName;
                            dataGridViewColumn.HeaderText = headerText;
                            dataGridViewColumn.ReadOnly = false;
                            dataGridViewColumn.DataPropertyName = columnName;
                        }

                        // Columns are only ever hidden here, never shown explicitly; getAttribute
                        // uppercases, so any casing of false matches.
                        if (getAttribute(itemNode, "visible").Equals("false", StringComparison.OrdinalIgnoreCase))
                        {
                            dataGridViewColumn.Visible = false;
                        }

                        // A missing order attribute returns the element's own text, which becomes
                        // -1 below when it does not parse, so the column keeps the position given
                        // by the order of addition.
                        string strOrder = getAttribute(itemNode, "order");

                        if (strOrder != null)
                        {
                            int order;

                            try
                            {
                                order = int.Parse(strOrder);
                            }
                            catch (Exception)
                            {
                                order = -1;
                            }

                            if (order != -1)
                            {
                                // DisplayIndex is set before the column is added to the grid.
                                dataGridViewColumn.DisplayIndex = order;
                            }
                        }

                        datagridviewOLBCenter.Columns.Add(dataGridViewColumn);

                        // After the Image column is added, an extra image column named ImageIcon
                        // and bound to the ImageIcon field goes in at display index 0. The Image
                        // column itself is then hidden, so the icon shows in its place.
                        if (columnName.Equals(image))
                        {
                            dataGridViewColumn = new DataGridViewImageColumn();
                            dataGridViewColumn.Name = imageIcon;
                            dataGridViewColumn.HeaderText = imageIcon;
                            dataGridViewColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                            dataGridViewColumn.DataPropertyName = imageIcon;
                            dataGridViewColumn.DisplayIndex = 0;


                            datagridviewOLBCenter.Columns.Add(dataGridViewColumn);
                            datagridviewOLBCenter.Columns[image].Visible = false;
                        }
                    } // while
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adjusts columns that data binding has already created. Each child element either sets up
        /// the check box column for a Boolean columnType or updates the grid column of the same
        /// name, and elements with no matching column are skipped. Exceptions are discarded as in
        /// ConfigureOLBCenterTable.
        /// </summary>
        static public void ConfigureOLBCenterTableAfterBinding(string strXmlData, string strXmlPathForMetaData, ref DataGridView datagridviewOLBCenter)
        {
            try
            {
                if (strXmlData != null)
                {
                    StringReader strReader = new StringReader(strXmlData.Replace("xmlns=\"http://tempuri.org/OLBWorkflowData.xsd\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", ""));

                    XPathDocument xDoc = new XPathDocument(XmlReader.Create(strReader));
                    XPathNodeIterator nodes = xDoc.CreateNavigator().Select(strXmlPathForMetaData);
                    nodes.MoveNext();

                    XPathNodeIterator itemNode = nodes.Current.SelectChildren(XPathNodeType.Element);

                    while (itemNode.MoveNext())
                    {
                        string columnName = itemNode.Current.Name;
                        string headerText = itemNode.Current.Value.Trim();

                        DataGridViewColumn dataGridViewColumn = null;

                        // Every Boolean element acts on the column named Download, whatever the
                        // element is called. If that column does not use check box cells, it is
                        // removed and a new check box column is appended in its place.
                        if (getAttribute(itemNode, "columnType").Equals("Boolean", StringComparison.OrdinalIgnoreCase))
                        {
                            dataGridViewColumn = datagridviewOLBCenter.Columns["Download"];
                            if (dataGridViewColumn != null && (!dataGridViewColumn.CellType.Equals(typeof(DataGridViewCheckBoxCell))))
                            {
                                datagridviewOLBCenter.Columns.Remove(dataGridViewColumn);
                                dataGridViewColumn = new DataGridViewCheckBoxColumn();
                                datagridviewOLBCenter.Columns.Add(dataGridViewColumn);
                            }
                            if (dataGridViewColumn != null)
                            {
                                // The column is renamed after the element but stays bound to the
                                // Download field, with a fixed width of 60.
                                dataGridViewColumn.Name = columnName;
                                dataGridViewColumn.HeaderText = headerText;
                                dataGridViewColumn.ReadOnly = false;
                                dataGridViewColumn.Width = 60;
                                dataGridViewColumn.DataPropertyName = "Download";

                                int displayIndex = -1;
                                // TryParse sets displayIndex to 0 when the text does not parse, so
                                // the -1 start value survives only a literal -1. Example: with no
                                // order attribute, the element text, such as a header like "Get",
                                // fails to parse and the column moves to display index 0.
                                int.TryParse(getAttribute(itemNode, "order"), out displayIndex);
                                if (displayIndex != -1)
                                {
                                    dataGridViewColumn.DisplayIndex = displayIndex;
                                }
                                // Boolean columns are left-aligned, header and cells alike.
                                dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                                dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                            }
                        }
                        else
                        {
                            // Non-Boolean elements only update an existing column of the same
                            // name; no column is created here.
                            dataGridViewColumn = datagridviewOLBCenter.Columns[columnName];
                            if (dataGridViewColumn != null)
                            {
                                dataGridViewColumn.Name = columnName;
                                dataGridViewColumn.HeaderText = headerText;
                                dataGridViewColumn.ReadOnly = false;
                                dataGridViewColumn.DataPropertyName = columnName;


                                if (getAttribute(itemNode, "visible").Equals("false", StringComparison.OrdinalIgnoreCase))
                                {
                                    dataGridViewColumn.Visible = false;
                                }

                                string strAlignment = getAttribute(itemNode, "alignment");
                                // Cells default to middle-left before the alignment attribute is
                                // checked. Center and Right set both header and cells, Middle sets
                                // both to middle-left, and any other value leaves the header
                                // alignment unchanged.
                                dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

                                if (strAlignment.Equals("Center", StringComparison.OrdinalIgnoreCase))
                                {
                                    dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                                    dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                                }
                                else if (strAlignment.Equals("Right", StringComparison.OrdinalIgnoreCase))
                                {
                                    dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                                    dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                                }
                                else if (strAlignment.Equals("Middle", StringComparison.OrdinalIgnoreCase))
                                {
                                    dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                                    dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                                }

                                // Order handling matches ConfigureOLBCenterTable: text that does
                                // not parse becomes -1 and leaves the display position unchanged.
                                string strOrder = getAttribute(itemNode, "order");

                                if (strOrder != null)
                                {
                                    int order;

                                    try
                                    {
                                        order = int.Parse(strOrder);
                                    }
                                    catch (Exception)
                                    {
                                        order = -1;
                                    }

                                    if (order != -1)
                                    {
                                        dataGridViewColumn.DisplayIndex = order;
                                    }
                                }
                            }
                        }

                    } // while
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method configures the OLBCenter grid and sets the readOnly attribute for the columns
        /// </summary>
        /// <param name="strXmlData"></param>
        /// <param name="strXmlPathForMetaData"></param>
        /// <param name="datagridviewOLBCenter"></param>
        static public void ConfigureOLBCenterTableAfterBinding(string strXmlData, string strXmlPathForMetaData, ref DataGridViewWithBackImage datagridviewOLBCenter)
        {
            // Applies the same per-column updates as the DataGridView overload, without its
            // Boolean and Download handling: columns are never created, renamed or rebound. Hiding
            // compares the visible attribute with Resource.StrFALSE, ignoring case, and all
            // exceptions are discarded.
            try
            {
                if (strXmlData != null)
                {
                    StringReader strReader = new StringReader(strXmlData.Replace("xmlns=\"http://tempuri.org/OLBWorkflowData.xsd\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", ""));

                    XPathDocument xDoc = new XPathDocument(XmlReader.Create(strReader));
                    XPathNodeIterator nodes = xDoc.CreateNavigator().Select(strXmlPathForMetaData);
                    nodes.MoveNext();

                    XPathNodeIterator itemNode = nodes.Current.SelectChildren(XPathNodeType.Element);

                    while (itemNode.MoveNext())
                    {
                        string columnName = itemNode.Current.Name;
                        string headerText = itemNode.Current.Value.Trim();
                        DataGridViewColumn dataGridViewColumn = datagridviewOLBCenter.Columns[columnName];


                        if (dataGridViewColumn != null)
                        {
                            dataGridViewColumn.HeaderText = headerText;
                            dataGridViewColumn.ReadOnly = false;


                            if (getAttribute(itemNode, "visible").Equals(Resource.StrFALSE, StringComparison.OrdinalIgnoreCase))
                            {
                                dataGridViewColumn.Visible = false;
                            }

                            string strAlignment = getAttribute(itemNode, "alignment");
                            // Alignment follows the same rules as the other overload, with
                            // middle-left as the cell default.
                            dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

                            if (strAlignment.Equals("Center", StringComparison.OrdinalIgnoreCase))
                            {
                                dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                                dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            }
                            else if (strAlignment.Equals("Right", StringComparison.OrdinalIgnoreCase))
                            {
                                dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                                dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                            }
                            else if (strAlignment.Equals("Middle", StringComparison.OrdinalIgnoreCase))
                            {
                                dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                                dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                            }

                            // int.Parse throws on malformed text and the catch maps that to -1,
                            // which leaves the column where it is.
                            string strOrder = getAttribute(itemNode, "order");

                            if (strOrder != null)
                            {
                                int order;

                                try
                                {
                                    order = int.Parse(strOrder);
                                }
                                catch (Exception)
                                {
                                    order = -1;
                                }

                                if (order != -1)
                                {
                                    dataGridViewColumn.DisplayIndex = order;
                                }
                            }
                        }
                    } // while
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Currency Error(s) 30/Jul that fixes all the locale specific 
        /// date formatting issues.
        /// </summary>
        /// <param name="strQBDate"></param>
        /// <returns></returns>
        static public DateTime GetDateTime(string strQBDate)
        {
            // Chooses a ParseExact pattern from the current culture's short date pattern and the
            // length of the incoming string, then parses with the invariant culture. Empty input
            // and any parse failure both give DateTime.Now. A null string passes the empty check
            // and throws at the first length comparison in whichever branch is taken.
            DateTime dt;

            // CurrentInfo follows the current thread's culture, so the same string can parse
            // differently under another culture.
            string strSysDateFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;

            if (strQBDate == "")
            {
                return DateTime.Now;
            }


            string strDateFormat;
            // QB data gets saved in month day year format.
            // The first if gets executed when the system date format is dd/MMM/yy
            if (strSysDateFormat == "dd/MMM/yy" || strSysDateFormat == "dd-MMM-yy" || strSysDateFormat == "dd.MMM.yy")
            {
                // Example: with system pattern dd/MMM/yy, "25/12/2023" is 10 characters, longer
                // than the 9-character pattern, so it parses as dd/MM/yyyy and the month is read
                // as digits rather than an abbreviation.
                strDateFormat = HandleSystemDate_ddMMMyy(strQBDate, strSysDateFormat);
            }
            // The if gets executed when the system date format is M.d.yy or M-d-yy or M/d/yy or M.d.yyyy or M-d-yyyy or M/d/yyyy
            else if (strSysDateFormat == "M.d.yy" || strSysDateFormat == "M-d-yy" || strSysDateFormat == "M/d/yy" || strSysDateFormat == "M.d.yyyy" || strSysDateFormat == "M-d-yyyy" || strSysDateFormat == "M/d/yyyy")
            {
                // Example: with system pattern M/d/yyyy, "12/25/23" has the pattern's length of 8
                // and parses as M/d/yy, while "12/25/2023" parses as M/d/yyyy.
                strDateFormat = HandleSystemDate_Mdyyyy_OR_Mdyy(strQBDate, strSysDateFormat);
            }
            // IF the system date and the QB date length don't match
            else if (strSysDateFormat.Length != strQBDate.Length)
            {
                // Reached for other patterns when the lengths differ. Example: system pattern
                // yyyy-MM-dd with "23-12-25" gives yy-MM-dd. A pattern the helper does not list
                // gives an empty format, so ParseExact throws and DateTime.Now is returned.
                strDateFormat = HandleQBYearDifferentFromSystemYear(strQBDate, strSysDateFormat);
            }
            else
            {
                if (strSysDateFormat.Length == strQBDate.Length)
                {
                    // With equal lengths, the yyyy.MM.dd and yyyy/MM/dd system patterns parse with
                    // hyphens, expecting a string such as "2023-12-25"; every other pattern is
                    // used as is.
                    if (strSysDateFormat == "yyyy.MM.dd" || strSysDateFormat == "yyyy/MM/dd")
                    {
                        strDateFormat = "yyyy-MM-dd";
                    }
                    else
                    {
                        strDateFormat = strSysDateFormat;
                    }
                }
                else
                {
                    strDateFormat = strSysDateFormat;
                }
            }

            try
            {
                // Under the invariant culture, a '/' in the pattern matches a literal slash and
                // MMM matches English month abbreviations.
                dt = DateTime.ParseExact(strQBDate, strDateFormat, CultureInfo.InvariantCulture);
            }
            catch
            {
                // Any parse failure falls back to the current local time instead of reporting an
                // error.
                dt = DateTime.Now;
            }

            return dt;
        }

        /// <summary>
        /// This method checks when the length of the date is not same. Then it initializes the date format 
        /// accordingly.
        /// </summary>
        /// <param name="strQBDate"></param>
        /// <param name="strSystemDateFormat"></param>
        /// <returns></returns>
        static private string HandleQBYearDifferentFromSystemYear(string strQBDate, string strSystemDateFormat)
        {
            // An empty string is returned when the pattern is not one listed below, and the
            // caller's ParseExact then fails.
            string strDateFormat = "";

            // A longer system pattern means the incoming year has two digits, so the
            // four-digit-year patterns become their two-digit forms. Example: MM/dd/yyyy with
            // "12/25/23" gives MM/dd/yy.
            if (strSystemDateFormat.Length > strQBDate.Length)
            {
                if (strSystemDateFormat == "yyyy/MM/dd")
                {
                    strDateFormat = "yy/MM/dd";

                }
                else if (strSystemDateFormat == "yyyy-MM-dd")
                {
                    strDateFormat = "yy-MM-dd";

                }
                else if (strSystemDateFormat == "yyyy.MM.dd")
                {
                    strDateFormat = "yy.MM.dd";
                }
                else if (strSystemDateFormat == "MM/dd/yyyy")
                {
                    strDateFormat = "MM/dd/yy";

                }
                else if (strSystemDateFormat == "MM-dd-yyyy")
                {
                    strDateFormat = "MM-dd-yy";
                }
                else if (strSystemDateFormat == "MM.dd.yyyy")
                {
                    strDateFormat = "MM.dd.yy";
                }
            }
            else if (strSystemDateFormat.Length < strQBDate.Length)
            {
                // A shorter system pattern means a four-digit year. Patterns that begin with the
                // year all become yyyy-MM-dd with hyphens, whatever their separator, while
                // patterns that begin with the month keep their own separator. Example: yy/MM/dd
                // with "2023-12-25" gives yyyy-MM-dd.
                if (strSystemDateFormat == "yy/MM/dd")
                {
                    strDateFormat = "yyyy-MM-dd";
                }
                else if (strSystemDateFormat == "yy-MM-dd")
                {
                    strDateFormat = "yyyy-MM-dd";
                }
                else if (strSystemDateFormat == "yy.MM.dd")
                {
                    strDateFormat = "yyyy-MM-dd";
                }
                else if (strSystemDateFormat == "MM/dd/yy")
                {
                    strDateFormat = "MM/dd/yyyy";
                }
                else if (strSystemDateFormat == "MM-dd-yy")
                {
                    strDateFormat = "MM-dd-yyyy";
                }
                else if (strSystemDateFormat == "MM.dd.yy")
                {
                    strDateFormat = "MM.dd.yyyy";
                }

            }

            return strDateFormat;
        }

        /// <summary>
        ///  This method checks if the system date format is dd/MMM/yy. Then date format is initialized accordingly.
        /// </summary>
        /// <param name="strQBDate"></param>
        /// <param name="strSystemDateFormat"></param>
        /// <returns></returns>
        static private string HandleSystemDate_ddMMMyy(string strQBDate, string strSystemDateFormat)
        {
            // Maps the system patterns with a three-letter month to numeric-month patterns and
            // keeps the separator. A longer incoming string gets a four-digit year and anything
            // else a two-digit year. Example: dd-MMM-yy with "25-12-23" gives dd-MM-yy, and with
            // "25-12-2023" gives dd-MM-yyyy.
            string strDateFormat = "";

            if (strSystemDateFormat.Length < strQBDate.Length)
            {
                if (strSystemDateFormat == "dd/MMM/yy")
                {
                    strDateFormat = "dd/MM/yyyy";
                }
                else if (strSystemDateFormat == "dd-MMM-yy")
                {
                    strDateFormat = "dd-MM-yyyy";
                }
                else if (strSystemDateFormat == "dd.MMM.yy")
                {
                    strDateFormat = "dd.MM.yyyy";
                }
            }
            else
            {
                if (strSystemDateFormat == "dd/MMM/yy")
                {
                    strDateFormat = "dd/MM/yy";
                }
                else if (strSystemDateFormat == "dd-MMM-yy")
                {
                    strDateFormat = "dd-MM-yy";
                }
                else if (strSystemDateFormat == "dd.MMM.yy")
                {
                    strDateFormat = "dd.MM.yy";
                }
            }

            return strDateFormat;
        }

        /// <summary>
        /// This method checks if the system date format is M/d/yyyy or M.d.yyyy or M-d-yyyy. Then date format is initialized accordingly.
        /// </summary>
        /// <param name="strQBDate"></param>
        /// <param name="strSystemDateFormat"></param>
        /// <returns></returns>
        static private string HandleSystemDate_Mdyyyy_OR_Mdyy(string strQBDate, string strSystemDateFormat)
        {
            string strDateFormat = "";

            // For four-digit-year system patterns, an incoming string of the same length gets the
            // two-digit-year form, and any other length uses the system pattern. For
            // two-digit-year patterns, a 10-character string gets the four-digit-year form, and
            // any other length uses the system pattern itself.
            if ((strSystemDateFormat == "M/d/yyyy" || strSystemDateFormat == "M.d.yyyy" || strSystemDateFormat == "M-d-yyyy"))
            {
                if (strSystemDateFormat.Length == strQBDate.Length)
                {
                    // Date is formatted for display
                    strDateFormat = GetQB2digitDateFormatFor_Mdyyyy(strSystemDateFormat, strQBDate);
                }
                else
                {
                    strDateFormat = strSystemDateFormat;
                }
            }
            else if (strQBDate.Length == 10)
            {
                strDateFormat = GetQB4digitDateFormatFor_Mdyy(strSystemDateFormat, strQBDate);
            }
            else
            {
                strDateFormat = GetQBDateFormatFor_Mdyy(strSystemDateFormat, strQBDate);
            }

            return strDateFormat;
        }

        /// <summary>
        ///  This function will return the date when the system format is M/d/yy or M.d.yy or M-d-yy
        /// </summary>
        /// <param name="strSystemDateFormat"></param>
        /// <param name="strQBDateFormat"></param>
        /// <returns>strQBDateFormat</returns>
        static private string GetQBDateFormatFor_Mdyy(string strSystemDateFormat, string strQBDateFormat)
        {
            // Each listed pattern maps to itself, so the result equals the system pattern; for any
            // other pattern the second argument is returned unchanged.
            if (strSystemDateFormat == "M/d/yy")
            {
                strQBDateFormat = "M/d/yy";
            }
            else if (strSystemDateFormat == "M-d-yy")
            {
                strQBDateFormat = "M-d-yy";
            }
            else if (strSystemDateFormat == "M.d.yy")
            {
                strQBDateFormat = "M.d.yy";
            }
            return strQBDateFormat;
        }

        /// <summary>
        /// This function will return the date when the system format is M/d/yyyy or M.d.yyyy or M-d-yyyy
        /// </summary>
        /// <param name="strSystemDateFormat"></param>
        /// <param name="strQBDateFormat"></param>
        /// <returns>strQBDateFormat</returns>
        static private string GetQBDateFormatFor_Mdyyyy(string strSystemDateFormat, string strQBDateFormat)
        {
            // Date is formatted for display
            if (strSystemDateFormat == "M/d/yyyy")
            {
                // Each four-digit-year pattern maps to itself, and any other pattern returns the
                // second argument unchanged.
                strQBDateFormat = "M/d/yyyy";
            }
            else if (strSystemDateFormat == "M-d-yyyy")
            {
                strQBDateFormat = "M-d-yyyy";
            }
            else if (strSystemDateFormat == "M.d.yyyy")
            {
                strQBDateFormat = "M.d.yyyy";
            }
            return strQBDateFormat;
        }

        /// <summary>
        /// This function will return the date when the system format is M/d/yy or M.d.yy or M-d-yy, but the date from Fenrivex received will
        /// be in M/d/yyyy or M.d.yyyy or M-d-yyyy format
        /// </summary>
        /// <param name="strSystemDateFormat"></param>
        /// <param name="strQBDateFormat"></param>
        /// <returns>strQBDateFormat</returns>
        static private string GetQB4digitDateFormatFor_Mdyy(string strSystemDateFormat, string strQBDateFormat)
        {
            // Swaps the two-digit year of the system pattern for four digits and keeps the
            // separator. Example: M-d-yy becomes M-d-yyyy for a 10-character string such as
            // "12-25-2023".
            if (strSystemDateFormat == "M/d/yy")
            {
                strQBDateFormat = "M/d/yyyy";
            }
            else if (strSystemDateFormat == "M-d-yy")
            {
                strQBDateFormat = "M-d-yyyy";
            }
            else if (strSystemDateFormat == "M.d.yy")
            {
                strQBDateFormat = "M.d.yyyy";
            }
            return strQBDateFormat;
        }

        /// <summary>
        /// /This function will return the date when the system format is M/d/yyyy or M.d.yyyy or M-d-yyyy, but the date from Fenrivex received will
        ///  be in M/d/yy or M.d.yy or M-d-yy format
        /// </summary>
        /// <param name="strSystemDateFormat"></param>
        /// <param name="strQBDateFormat"></param>
        /// <returns>strQBDateFormat</returns>
        static private string GetQB2digitDateFormatFor_Mdyyyy(string strSystemDateFormat, string strQBDateFormat)
        {
            // Date is formatted for display
            if (strSystemDateFormat == "M/d/yyyy")
            {
                // Swaps the four-digit year for two digits and keeps the separator. Example:
                // M.d.yyyy becomes M.d.yy for an incoming string such as "12.25.23".
                strQBDateFormat = "M/d/yy";
            }
            else if (strSystemDateFormat == "M-d-yyyy")
            {
                strQBDateFormat = "M-d-yy";
            }
            else if (strSystemDateFormat == "M.d.yyyy")
            {
                strQBDateFormat = "M.d.yy";
            }
            return strQBDateFormat;
        }


        static public string GetThisAccountLongName()
        {
            // Returns null until SetThisAccountLongName has been called.
            return m_strThisAccountLongName;
        }

        static public void SetThisAccountLongName(string strName)
        {
            // Overwrites the single shared value. Null and empty strings are stored as given.
            m_strThisAccountLongName = strName;
        }
    } // public class OLBUIUtility
}
