/*
 * Builds its data from an XML file, puts a quick-fill combo, a check entry with splits and a
 * manual-match list on one form, drives each as a user would, and prints what they report to the
 * console. Main runs the steps in order: it fills the payee combo and types into it, loads the
 * split grid and its lists before writing the check and its splits, then binds the register and
 * works its radio buttons, selection and sort. List and Table turn XML elements into string-column
 * DataTables for every control.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using PelbeTec;
using PelbeTec.Resources;

namespace BankFeedHost
{
    /// <summary>
    /// Does the bank-feed screen's part: builds the name, account and register lists from an XML
    /// file, hosts a quick-fill combo, a check entry with splits and the manual-match list on one
    /// form, drives them as a user would and prints what they report.
    /// Usage: BankFeedHost.exe data.xml [--show]
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            // args[0] must name the XML file; it is read once, and every later query runs on this
            // navigator.
            XPathNavigator data = new XPathDocument(args[0]).CreateNavigator();
            Form form = new Form { Text = "Bank feed", Width = 1000, Height = 900 };
            ComboBoxQB payee = new ComboBoxQB { Left = 10, Top = 10, Width = 250 };
            TextBox other = new TextBox { Left = 300, Top = 10 };
            SimpleTransaction txn = new SimpleTransaction { Left = 10, Top = 50, Width = 560, Height = 420 };
            ManualMatch match = new ManualMatch { Left = 10, Top = 480 };
            form.Controls.AddRange(new Control[] { payee, other, txn, match });
            form.Show();
            // Pending window messages are handled here, so the form and its controls are up before
            // they are driven.
            Application.DoEvents();

            // quick fill and add-new
            OLBUIUtility.InitializeComboBox(List(data, "Names", "QBNames").DefaultView, payee);
            payee.SetAddNewHandler(c => Console.WriteLine("add new requested for: " + c.GetUserTypedTextForAddNew()), new ComboBoxUserData());
            // The combo gets focus before the typing below, as it would when a user clicks into
            // it.
            payee.Focus();
            Application.DoEvents();
            foreach (string typed in data.Select("/BankFeed/Type").Cast<XPathNavigator>().Select(n => n.Value))
            {
                payee.Text = typed;
                // Prints what the combo made of each typed text, so quick fill can be seen against
                // the input.
                Console.WriteLine("typed '" + typed + "' -> '" + payee.Text + "'");
            }
            // Moving focus to the other box makes the combo lose focus, as when a user tabs away.
            other.Focus();
            Application.DoEvents();

            // check entry with splits
            txn.PayeeNameChanged += () => Console.WriteLine("PayeeNameChanged: " + txn.GetPayeeName());
            txn.DateChanged += () => Console.WriteLine("DateChanged: " + txn.strDate);
            txn.NumberChanged += () => Console.WriteLine("NumberChanged: " + txn.strNumber);
            XPathNodeIterator layout = data.Select("/BankFeed/SplitLayout");
            // A fresh XPathNodeIterator stands before its first match, so MoveNext puts it on the
            // first SplitLayout node before the grid reads it.
            layout.MoveNext();
            // The split grid's layout is set before the payee and account lists are bound and
            // before any split rows are added.
            txn.InitializeGridExpenses(layout, Resource.StrAllQBNames);
            txn.SetPayeeDataBindingAndDisplay(new BindingSource(List(data, "Names", "QBNames").DefaultView, null), Resource.StrColumnLongName);
            txn.SetSplitTableAccountDataBindingAndDisplay(new BindingSource(List(data, "Accounts", "QBAccounts").DefaultView, null), Resource.StrColumnLongName);
            XPathNavigator check = data.SelectSingleNode("/BankFeed/Check");
            txn.SetPayeeName(check.GetAttribute("payee", ""));
            txn.strDate = check.GetAttribute("date", "");
            txn.strNumber = check.GetAttribute("number", "");
            XPathNavigator[] splits = check.Select("Split").Cast<XPathNavigator>().ToArray();
            // One empty row is added per Split element; the loop below fills them by index from 0.
            txn.m_DataGridViewExpenses.Rows.Add(splits.Length);
            for (int i = 0; i < splits.Length; i++)
            {
                txn.m_DataGridViewExpenses.Rows[i].Cells[Resource.StrAccountGridComboBox].Value = splits[i].GetAttribute("account", "");
                txn.m_DataGridViewExpenses.Rows[i].Cells[Resource.StrAmountGridTextBox].Value = splits[i].GetAttribute("amount", "");
            }
            Console.WriteLine("running total: " + txn.GetRunningTotal());

            // manual match against the register
            DataTable register = Table(data, "/BankFeed/Register/Txn", "ID", "Date", "Number", "Payee", "Payment", "Deposit");
            BindingSource bs = new BindingSource(register.DefaultView, null);
            // Picking the 30-day option filters the view to the IDs of the Txn elements marked
            // recent='1'. For IDs 7 and 9 the filter is "ID IN ('7','9')"; they are quoted because
            // Table makes every column a string.
            match.ThirtyDayCheckBoxChanged += () => bs.Filter = "ID IN (" + string.Join(",", data.Select("/BankFeed/Register/Txn[@recent='1']/@ID").Cast<XPathNavigator>().Select(n => "'" + n.Value + "'")) + ")";
            // Show all drops the filter, so every register row is listed again.
            match.ShowAllCheckBoxChanged += () => bs.Filter = null;
            match.LoadData(bs);
            Console.WriteLine("register, newest first: " + Ids(match));
            match.Set30dayRadio();
            Console.WriteLine("last 30 days: " + Ids(match));
            match.m_RadioButtonAll.Checked = true;
            Console.WriteLine("show all: " + Ids(match));
            // Selects the last listed row, so that the sort below can show whether the selection
            // follows it.
            match.m_DataGridView.Rows[match.m_DataGridView.Rows.Count - 1].Selected = true;
            Console.WriteLine("selected: " + match.GetSelectedQBRegTxnID() + " amount " + match.GetSelectedQBRegTxnAmount());
            match.m_DataGridView.Sort(match.m_DataGridView.Columns["Payment"], System.ComponentModel.ListSortDirection.Descending);
            Console.WriteLine("by payment: " + Ids(match) + ", selected still " + match.GetSelectedQBRegTxnID());

            // The flag may stand anywhere in args. Without it the program prints its report and
            // ends without waiting on the form.
            if (args.Contains("--show"))
            {
                Application.Run(form);
            }
            return 0;
        }

        private static string Ids(ManualMatch match)
        {
            // Row IDs joined by commas in display order, so filters and sorts show up as a changed
            // sequence.
            return string.Join(",", match.m_DataGridView.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ID"].Value));
        }

        /// <summary>
        /// A name or account list: long name, name, type, filter and the name index, headed by the
        /// add-new row.
        /// </summary>
        private static DataTable List(XPathNavigator data, string strElement, string strTableName)
        {
            // Rows keep the document order of the Item elements.
            DataTable dt = Table(data, "/BankFeed/" + strElement + "/Item", "LongName", "Type", "Filter");
            dt.TableName = strTableName;
            dt.Columns.Add("Name");
            dt.Columns.Add("QBNamesIndexes");
            foreach (DataRow row in dt.Rows)
            {
                string strLongName = row["LongName"].ToString();
                int n = strLongName.IndexOf(" · ", StringComparison.Ordinal);
                row["Name"] = strLongName;
                // The index holds the long name and, after the " · " separator, the part behind
                // it. For "Utilities · Electric" the separator sits at 9, so Substring(12) gives
                // "Electric" and the index is ":Utilities · Electric:Electric"; "Rent" has no
                // separator and gives ":Rent".
                row["QBNamesIndexes"] = ":" + strLongName + (n > -1 ? ":" + strLongName.Substring(n + 3) : "");
            }
            OLBUIUtility.InsertAddNewRow(dt);
            return dt;
        }

        private static DataTable Table(XPathNavigator data, string strPath, params string[] columns)
        {
            DataTable dt = new DataTable();
            foreach (string col in columns)
            {
                // The columns carry no type, so every value is a string.
                dt.Columns.Add(col);
            }
            foreach (XPathNavigator item in data.Select(strPath))
            {
                // Each matched node gives one row whose cells are its same-named attributes;
                // GetAttribute returns an empty string for a missing attribute.
                dt.Rows.Add(columns.Select(c => (object)item.GetAttribute(c, "")).ToArray());
            }
            return dt;
        }
    }
}
