// Stand-in for the host's lists and reports over the company data kept beside the company file (see CompanyData):
// AccountQuery, ClassQuery, CustomerQuery (customers and jobs), PreferencesQuery, and the reports
// GeneralSummaryReportQuery (TrialBalance, ProfitAndLossStandard), BudgetSummaryReportQuery (ProfitAndLossVsBudget) and
// GeneralDetailReportQuery (GeneralLedger, GeneralJournal: the lines themselves, of the ReportAccountFilter's accounts).
// The lists are the stored AccountRet, ClassRet, CustomerRet and PreferencesRet elements. Reports are summed from the
// stored transaction lines (TxnLineRet: TxnDate, AccountRef/FullName, Amount in the account's own direction, optional
// ClassRef/FullName, EntityRef/FullName, and AccrualOnly=true for lines that count on the accrual basis only, such as
// unpaid invoices) and budget lines (BudgetLineRet: AccountRef, ClassRef, Date, Amount). A trial balance holds the
// balance sheet accounts as of the end date and the income and expense accounts over the period, as the host's does.
// A report asked with DisplayReport=true is one the host would show in its own window: that is recorded as one line of
// HostCalls.log in the host's log folder ([Host] LogFolder, else DataFolder, else the current folder), as the native
// host stand-ins record theirs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Interop.QBXMLRP2
{
    internal partial class CompanyData
    {
        private static readonly string[] IncomeStatementTypes = { "Income", "CostOfGoodsSold", "Expense", "OtherIncome", "OtherExpense" };

        private XElement QueryLists(XElement rq)
        {
            switch (rq.Name.LocalName)
            {
                case "AccountQueryRq": return List("AccountQueryRs", ActiveOnly(rq, store.Elements("AccountRet")));
                case "ClassQueryRq": return List("ClassQueryRs", ActiveOnly(rq, store.Elements("ClassRet")));
                case "CustomerQueryRq": return List("CustomerQueryRs", ActiveOnly(rq, store.Elements("CustomerRet")));
                case "PreferencesQueryRq": return List("PreferencesQueryRs", store.Elements("PreferencesRet"));
                case "GeneralSummaryReportQueryRq": return GeneralSummaryReport(rq);
                case "BudgetSummaryReportQueryRq": return BudgetSummaryReport(rq);
                case "GeneralDetailReportQueryRq": return GeneralDetailReport(rq);
                default: return null;
            }
        }

        private static IEnumerable<XElement> ActiveOnly(XElement rq, IEnumerable<XElement> list)
        {
            string status = (string)rq.Element("ActiveStatus") ?? "ActiveOnly";
            return status == "All" ? list : list.Where(e => (string)e.Element("IsActive") != "false");
        }

        private static XElement List(string name, IEnumerable<XElement> items)
        {
            var list = items.ToList();
            return list.Count == 0 ? Rs(name, 1, "A query request did not find a matching object")
                                   : Rs(name, 0, "Status OK", list.Select(e => new XElement(e)));
        }

        private XElement GeneralSummaryReport(XElement rq)
        {
            string type = (string)rq.Element("GeneralSummaryReportType");
            if (type != "TrialBalance" && type != "ProfitAndLossStandard")
            {
                return Rs("GeneralSummaryReportQueryRs", 3, $"The report {type} is not supported");
            }
            string basis = (string)rq.Element("ReportBasis") ?? PreferredBasis();
            var sums = Sum(rq, basis, store.Elements("TxnLineRet"), type == "TrialBalance");
            if (type == "ProfitAndLossStandard")
            {
                sums = sums.Where(s => IsIncomeStatementAccount(s.Key)).ToDictionary(s => s.Key, s => s.Value);
            }
            return Rs("GeneralSummaryReportQueryRs", 0, "Status OK", Report(type, basis, sums));
        }

        private XElement BudgetSummaryReport(XElement rq)
        {
            // The host runs budget reports on the company's summary report basis, whatever the request.
            string basis = PreferredBasis();
            var actual = Sum(rq, basis, store.Elements("TxnLineRet"), false).Where(s => IsIncomeStatementAccount(s.Key))
                .ToDictionary(s => s.Key, s => s.Value);
            var budget = Sum(rq, basis, store.Elements("BudgetLineRet"), false);
            var report = Report((string)rq.Element("BudgetSummaryReportType"), basis, actual, budget);
            return Rs("BudgetSummaryReportQueryRs", 0, "Status OK", report);
        }

        // One DataRow per line (date, account, amount) of the filtered accounts (every account when none is named), by date;
        // detail reports are on the accrual basis unless the request names another.
        private XElement GeneralDetailReport(XElement rq)
        {
            string type = (string)rq.Element("GeneralDetailReportType");
            if (type != "GeneralLedger" && type != "GeneralJournal")
            {
                return Rs("GeneralDetailReportQueryRs", 3, $"The report {type} is not supported");
            }
            string basis = (string)rq.Element("ReportBasis") ?? "Accrual";
            var accounts = rq.Elements("ReportAccountFilter").Elements("FullName").Select(e => e.Value).ToList();
            var rows = Lines(rq, basis, store.Elements("TxnLineRet"), false)
                .Where(l => accounts.Count == 0 || accounts.Contains((string)l.Element("AccountRef").Element("FullName")))
                .OrderBy(l => (DateTime)l.Element("TxnDate"))
                .Select(l => new XElement("DataRow", new[] { l.Element("TxnDate"), l.Element("AccountRef").Element("FullName"), l.Element("Amount") }
                    .Select((value, i) => new XElement("ColData", new XAttribute("colID", i + 1), new XAttribute("value", value.Value))))).ToList();
            if ((string)rq.Element("DisplayReport") == "true")
            {
                XElement period = rq.Element("ReportPeriod");
                RecordHostCall($"QBXMLRP2 DisplayReport {type} {basis} {(string)period?.Element("FromReportDate")} {(string)period?.Element("ToReportDate")}: "
                    + string.Join(" | ", rows.Select(r => string.Join(" ", r.Elements("ColData").Select(c => (string)c.Attribute("value"))))));
            }
            return Rs("GeneralDetailReportQueryRs", 0, "Status OK",
                new XElement("ReportRet", new XElement("ReportTitle", type), new XElement("ReportBasis", basis), new XElement("ReportData", rows)));
        }

        private static void RecordHostCall(string what)
        {
            string dir = new[] { RequestProcessor2.HostSetting("LogFolder"), RequestProcessor2.HostSetting("DataFolder"), "." }.First(d => !string.IsNullOrEmpty(d));
            File.AppendAllText(Path.Combine(dir, "HostCalls.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + what + "\n");
        }

        private static string Amount(Dictionary<string, decimal> sums, string account)
        {
            decimal value;
            return (sums.TryGetValue(account, out value) ? value : 0m).ToString(CultureInfo.InvariantCulture);
        }

        private string PreferredBasis()
        {
            return (string)store.Elements("PreferencesRet").Elements("ReportsPreferences").Elements("SummaryReportBasis").FirstOrDefault() ?? "Accrual";
        }

        private bool IsIncomeStatementAccount(string fullName)
        {
            XElement account = store.Elements("AccountRet").FirstOrDefault(a => (string)a.Element("FullName") == fullName);
            return account != null && IncomeStatementTypes.Contains((string)account.Element("AccountType"));
        }

        // Sums the lines by account over the report period, basis and class/entity filters.
        private Dictionary<string, decimal> Sum(XElement rq, string basis, IEnumerable<XElement> lines, bool asOfEnd)
        {
            var sums = new Dictionary<string, decimal>();
            foreach (XElement line in Lines(rq, basis, lines, asOfEnd))
            {
                string account = (string)line.Element("AccountRef").Element("FullName");
                decimal amount = decimal.Parse((string)line.Element("Amount"), CultureInfo.InvariantCulture);
                sums[account] = (sums.ContainsKey(account) ? sums[account] : 0m) + amount;
            }
            return sums;
        }

        // The lines of the report period, basis and class/entity filters. With asOfEnd, balance sheet accounts take every
        // line up to the end date.
        private IEnumerable<XElement> Lines(XElement rq, string basis, IEnumerable<XElement> lines, bool asOfEnd)
        {
            XElement period = rq.Element("ReportPeriod");
            DateTime from = period?.Element("FromReportDate") != null ? (DateTime)period.Element("FromReportDate") : DateTime.MinValue;
            DateTime to = period?.Element("ToReportDate") != null ? (DateTime)period.Element("ToReportDate") : DateTime.MaxValue;
            var classes = rq.Elements("ReportClassFilter").Elements("FullName").Select(e => e.Value).ToList();
            var entities = rq.Elements("ReportEntityFilter").Elements("FullName").Select(e => e.Value).ToList();
            foreach (XElement line in lines)
            {
                string account = (string)line.Element("AccountRef")?.Element("FullName");
                DateTime date = (DateTime)(line.Element("TxnDate") ?? line.Element("Date"));
                bool inPeriod = date.Date <= to.Date && (date.Date >= from.Date || (asOfEnd && !IsIncomeStatementAccount(account)));
                if (account == null || !inPeriod
                    || (basis == "Cash" && (string)line.Element("AccrualOnly") == "true")
                    || (classes.Count > 0 && !classes.Contains((string)line.Element("ClassRef")?.Element("FullName")))
                    || (entities.Count > 0 && !entities.Contains((string)line.Element("EntityRef")?.Element("FullName"))))
                {
                    continue;
                }
                yield return line;
            }
        }

        // One DataRow per account, in the order of the account list: column 1 the sums, column 2 the budget (budget reports).
        private XElement Report(string title, string basis, Dictionary<string, decimal> sums, Dictionary<string, decimal> budget = null)
        {
            var data = new XElement("ReportData");
            foreach (string account in store.Elements("AccountRet").Select(a => (string)a.Element("FullName"))
                         .Where(a => sums.ContainsKey(a) || (budget != null && budget.ContainsKey(a))))
            {
                XElement row = DataRow(account, sums.ContainsKey(account) ? sums[account] : 0m);
                if (budget != null)
                {
                    row.Add(new XElement("ColData", new XAttribute("colID", "2"), new XAttribute("value", Amount(budget, account))));
                }
                data.Add(row);
            }
            return new XElement("ReportRet", new XElement("ReportTitle", title), new XElement("ReportBasis", basis), data);
        }

        private static XElement DataRow(string account, decimal amount)
        {
            return new XElement("DataRow", new XElement("RowData", new XAttribute("rowType", "account"), new XAttribute("value", account)),
                new XElement("ColData", new XAttribute("colID", "1"), new XAttribute("value", amount.ToString(CultureInfo.InvariantCulture))));
        }
    }
}
