using System;
using System.Data;
using System.Windows.Forms;
using PelbeTec;

namespace Tests.PelbeTecTests
{
    /// <summary>
    /// The lists the bank-feed screens hand the controls: names and accounts with the long name,
    /// name, type, filter and name-index columns, headed by the add-new row.
    /// </summary>
    internal static class HostData
    {
        public static DataTable Names()
        {
            DataTable dt = NewTable("QBNames");
            Add(dt, "Charlie Brown", "Customer:Job", "");
            Add(dt, "Chase Bank", "Vendor", "");
            Add(dt, "Office Depot", "Vendor", "");
            Add(dt, "Olivia Stone", "Customer:Job", "");
            OLBUIUtility.InsertAddNewRow(dt);
            return dt;
        }

        public static DataTable Accounts()
        {
            DataTable dt = NewTable("QBAccounts");
            Add(dt, "1000 · Checking", "Bank", "");
            Add(dt, "1100 · Savings", "Bank", "");
            Add(dt, "1200 · Accounts Receivable", "Accounts Receivable", "CustomersJobs");
            Add(dt, "2000 · Accounts Payable", "Accounts Payable", "Vendors");
            Add(dt, "6000 · Office Supplies", "Expense", "");
            Add(dt, "2100 · Visa", "Credit Card", "");
            OLBUIUtility.InsertAddNewRow(dt);
            return dt;
        }

        private static DataTable NewTable(string strName)
        {
            DataTable dt = new DataTable(strName);
            foreach (string col in new[] { "LongName", "Name", "Type", "Filter", "QBNamesIndexes" })
            {
                dt.Columns.Add(col, typeof(string));
            }
            return dt;
        }

        /// <summary>
        /// The index holds each name segment after a colon, and for numbered accounts the name
        /// without its number too.
        /// </summary>
        private static void Add(DataTable dt, string strLongName, string strType, string strFilter)
        {
            string strIndexes = ":" + strLongName;
            int n = strLongName.IndexOf(" · ", StringComparison.Ordinal);
            if (n > -1)
            {
                strIndexes += ":" + strLongName.Substring(n + 3);
            }
            dt.Rows.Add(strLongName, strLongName, strType, strFilter, strIndexes);
        }

        /// <summary>
        /// A shown form to host a control, so focus and queued calls work as on screen.
        /// </summary>
        public static Form Host(params Control[] controls)
        {
            Form form = new Form();
            form.Size = new System.Drawing.Size(900, 700);
            int y = 5;
            foreach (Control c in controls)
            {
                c.Top = y;
                y += c.Height + 5;
                form.Controls.Add(c);
            }
            form.Show();
            Pump();
            return form;
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }
    }
}
