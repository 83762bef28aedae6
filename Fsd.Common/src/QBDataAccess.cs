// Reads the company data from the host over its qbXML request processor: one session on the company file the host
// has open for every call (the request processor finds it), and the lists and reports the statements use.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Fsd.Common.QBAccess.Types;
using Interop.QBXMLRP2;

namespace Fsd.Common.QBAccess
{
    public static partial class QBDataAccess
    {
        /// <summary>
        /// Application name passed to OpenConnection, by which the host identifies this reader.
        /// </summary>
        private const string AppName = "Fsd Financial Statements";
        /// <summary>
        /// Version written into the qbXML processing instruction of every request; the request
        /// elements built below have to be ones this version accepts.
        /// </summary>
        private const string QbXmlVersion = "13.0";

        /// <summary>
        /// Builds one Account per AccountRet of an AccountQueryRq; with includeInactive false only
        /// active accounts are asked for (ActiveStatus ActiveOnly), else All.
        /// </summary>
        public static AccountCollection GetAccounts(bool includeInactive)
        {
            var accounts = new AccountCollection();
            XElement rq = new XElement("AccountQueryRq", new XElement("ActiveStatus", includeInactive ? "All" : "ActiveOnly"));
            foreach (XElement ret in Query(rq).Elements("AccountRet"))
            {
                // Each field falls back when its element is absent: text to empty, types to
                // Undefined or None through ParseEnum, and balance to 0. SpecialAccountType is set
                // only for the exact text RetainedEarnings and is null otherwise. The double? cast
                // reads XML number form, so "1234.56" gives 1234.56 whatever the machine's
                // culture.
                accounts.Add(new Account((string)ret.Element("FullName"))
                {
                    AccountNumber = (string)ret.Element("AccountNumber") ?? string.Empty,
                    Description = (string)ret.Element("Desc") ?? string.Empty,
                    AccountType = ParseEnum((string)ret.Element("AccountType"), AccountType.Undefined),
                    CashClassification = ParseEnum((string)ret.Element("CashFlowClassification"), CashClassification.None),
                    SpecialAccountType = (string)ret.Element("SpecialAccountType") == "RetainedEarnings" ? SpecialAccountTypes.RetainedEarnings : (SpecialAccountTypes?)null,
                    Balance = (double?)ret.Element("Balance") ?? 0d
                });
            }
            return accounts;
        }

        /// <summary>
        /// Full names of the classes the host returns for an unfiltered ClassQueryRq.
        /// </summary>
        public static FilterNamesCollection GetClassNames()
        {
            return Names(Query(new XElement("ClassQueryRq")).Elements("ClassRet"));
        }

        /// <summary>The customers' jobs (customers below the top level).</summary>
        public static FilterNamesCollection GetJobNames()
        {
            // Sublevel 0 marks a top-level customer. A CustomerRet without Sublevel casts to null,
            // and null > 0 is false, so it is left out as well.
            return Names(Query(new XElement("CustomerQueryRq")).Elements("CustomerRet").Where(c => (int?)c.Element("Sublevel") > 0));
        }

        public static ClientInfo GetClientCompanyInfo()
        {
            // With no CompanyRet, every field of the returned ClientInfo keeps its default.
            // Otherwise missing elements give null, apart from CompanyName (empty) and
            // FirstMonthFiscalYear (January).
            XElement company = Query(new XElement("CompanyQueryRq")).Element("CompanyRet");
            var info = new ClientInfo();
            if (company != null)
            {
                info.CompanyName = (string)company.Element("CompanyName") ?? string.Empty;
                info.FirstMonthFiscalYear = ParseEnum((string)company.Element("FirstMonthFiscalYear"), Month.January);
                info.LegalCompanyName = (string)company.Element("LegalCompanyName");
                info.CompanyType = (string)company.Element("CompanyType");
                info.Address = ReadAddress(company.Element("Address"));
                info.LegalAddress = ReadAddress(company.Element("LegalAddress"));
                info.Phone = (string)company.Element("Phone");
                info.Fax = (string)company.Element("Fax");
                info.Email = (string)company.Element("Email");
                info.Website = (string)company.Element("CompanyWebSite");
                info.FederalEin = (string)company.Element("EIN");
                info.SSN = (string)company.Element("SSN");
            }
            return info;
        }

        /// <summary>
        /// Returns an empty ClientAddress rather than null when the element is absent, so callers
        /// can read its fields without a check; lines missing inside it stay null.
        /// </summary>
        private static ClientAddress ReadAddress(XElement address)
        {
            return address == null ? new ClientAddress() : new ClientAddress
            {
                Address1 = (string)address.Element("Addr1"), Address2 = (string)address.Element("Addr2"),
                Address3 = (string)address.Element("Addr3"), Address4 = (string)address.Element("Addr4"),
                City = (string)address.Element("City"), State = (string)address.Element("State"),
                PostalCode = (string)address.Element("PostalCode"), Country = (string)address.Element("Country"),
            };
        }

        /// <summary>Balance sheet accounts as of the end date and income and expense accounts over the period, for the given accounts.</summary>
        public static AccountCollection GetTrialBalance(Filters filters, AccountCollection accounts)
        {
            // Column 1 of the summary report is taken as the balance; GeneralSummary sends the
            // filters' period, basis, classes and jobs.
            return Balances(GeneralSummary("TrialBalance", filters), 1, accounts);
        }

        public static AccountCollection GetProfitAndLoss(Filters filters, AccountCollection accounts)
        {
            // Same request shape as the trial balance, on the standard profit and loss report,
            // again reading column 1.
            return Balances(GeneralSummary("ProfitAndLossStandard", filters), 1, accounts);
        }

        /// <summary>Actual (index 0) and budget (index 1) balances of a budget report; basis is set to the basis the host used.</summary>
        public static AccountCollection[] GetBudgetData(BudgetSummaryReportType reportType, Filters filters, BudgetCriterion criterion,
            SummarizeBudgetColumnsBy columnsBy, SummarizeBudgetRowsBy rowsBy, AccountCollection accounts, ref Basis basis)
        {
            // The class filter is sent only for DisplayByClass; for AccountsOnly the null is
            // dropped by XElement, so the budget covers all classes. The filters' jobs and basis
            // are not sent in this request.
            XElement rq = new XElement("BudgetSummaryReportQueryRq", new XElement("BudgetSummaryReportType", reportType.ToString()),
                Period(filters), new XElement("SummarizeBudgetColumnsBy", columnsBy.ToString()), new XElement("SummarizeBudgetRowsBy", rowsBy.ToString()),
                criterion == BudgetCriterion.DisplayByClass ? ClassFilter(filters) : null);
            XElement report = Query(rq).Element("ReportRet");
            // The caller's basis stays when the report has no ReportBasis or its text matches no
            // Basis member.
            basis = ParseEnum((string)report.Element("ReportBasis"), basis);
            // Both collections come from the same rows: column 1 becomes the actual balance and
            // column 2 the budget. A row without a column 2 therefore appears only in the actual
            // set.
            return new[] { Balances(report, 1, accounts), Balances(report, 2, accounts) };
        }

        private static XElement GeneralSummary(string type, Filters filters)
        {
            // XElement drops null content, so a filter helper that returns null simply leaves its
            // element out of the request.
            XElement rq = new XElement("GeneralSummaryReportQueryRq", new XElement("GeneralSummaryReportType", type), Period(filters),
                ReportBasis(filters), ClassFilter(filters), EntityFilter(filters));
            // The response's ReportRet, or null when the host returned none.
            return Query(rq).Element("ReportRet");
        }

        private static XElement ReportBasis(Filters filters)
        {
            // Only Cash asks for a cash report; None and Accrual both ask for Accrual.
            return new XElement("ReportBasis", filters.Basis == Basis.Cash ? "Cash" : "Accrual");
        }

        private static XElement EntityFilter(Filters filters)
        {
            // A null or empty job list gives null, so no entity filter is sent and all names are
            // reported.
            return filters.JobNames != null && filters.JobNames.Count > 0
                ? new XElement("ReportEntityFilter", filters.JobNames.Select(n => new XElement("FullName", n)))
                : null;
        }

        private static XElement Period(Filters filters)
        {
            // Only the date part of each DateTime is sent, in the yyyy-MM-dd form that qbXML dates
            // use.
            return new XElement("ReportPeriod", new XElement("FromReportDate", filters.DateRange.FromDate.ToString("yyyy-MM-dd")),
                new XElement("ToReportDate", filters.DateRange.ToDate.ToString("yyyy-MM-dd")));
        }

        private static XElement ClassFilter(Filters filters)
        {
            // Works like the entity filter: a null or empty class list sends no class filter.
            return filters.ClassNames != null && filters.ClassNames.Count > 0
                ? new XElement("ReportClassFilter", filters.ClassNames.Select(n => new XElement("FullName", n)))
                : null;
        }

        // The report's rows for the given accounts (all accounts when none are given), with the column's amount as balance.
        private static AccountCollection Balances(XElement report, int column, AccountCollection accounts)
        {
            var result = new AccountCollection();
            // Only DataRow elements are read, so the report's text, subtotal and total rows never
            // become accounts.
            foreach (XElement row in report.Element("ReportData").Elements("DataRow"))
            {
                string name = (string)row.Element("RowData").Attribute("value");
                // When accounts are given, a row is kept only if the lookup by its name yields an
                // account, and the new entry is built from that account. Without them, every row
                // gets a bare Account named after the row.
                Account known = accounts != null && accounts.Count > 0 ? accounts[name] : new Account(name);
                // The amount is the ColData whose colID equals the requested column; a row lacking
                // that column is skipped.
                XElement col = row.Elements("ColData").FirstOrDefault(c => (int)c.Attribute("colID") == column);
                if (known == null || col == null)
                {
                    continue;
                }
                // Parsed with the invariant culture to match the report's text, so "-250.00" gives
                // −250 on any machine.
                result.Add(new Account(known) { Balance = double.Parse((string)col.Attribute("value"), CultureInfo.InvariantCulture) });
            }
            return result;
        }

        private static FilterNamesCollection Names(System.Collections.Generic.IEnumerable<XElement> rets)
        {
            var names = new FilterNamesCollection();
            foreach (XElement ret in rets)
            {
                names.Add((string)ret.Element("FullName"));
            }
            return names;
        }

        private static T ParseEnum<T>(string text, T fallback) where T : struct
        {
            T value;
            // Case is ignored, so "cash" matches Basis.Cash; null or unmatched text gives the
            // fallback.
            return Enum.TryParse(text, true, out value) ? value : fallback;
        }

        // Sends one request in a session of its own; a failed request raises FsdException with the host's message, a failed
        // connection or session (the request processor's COMException) FsdSdkException, which the add-in treats as fatal.
        private static XElement Query(XElement rq)
        {
            // A new processor, connection and session for each request; nothing is kept between
            // calls.
            var processor = new RequestProcessor2();
            processor.OpenConnection(string.Empty, AppName);
            try
            {
                string ticket;
                try
                {
                    // The empty file name asks for the company file the host has open, and
                    // qbFileOpenDoNotCare accepts whatever mode it is open in.
                    ticket = processor.BeginSession(string.Empty, QBFileMode.qbFileOpenDoNotCare);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    throw new FsdSdkException(ex.Message, ex);
                }
                try
                {
                    // The caller's request element gets requestID 1. One request is sent per
                    // message set, so the response to read is the first child.
                    rq.SetAttributeValue("requestID", "1");
                    var request = new XDocument(new XProcessingInstruction("qbxml", "version=\"" + QbXmlVersion + "\""),
                        new XElement("QBXML", new XElement("QBXMLMsgsRq", new XAttribute("onError", "stopOnError"), rq)));
                    XElement rs = XElement.Parse(processor.ProcessRequest(ticket, request.ToString())).Element("QBXMLMsgsRs").Elements().First();
                    // qbXML uses 0 for success and 1 for a query that matched nothing; both return
                    // the response, in which callers then find no Ret elements. Higher codes throw
                    // with the host's status message.
                    int code = (int)rs.Attribute("statusCode");
                    if (code > 1)
                    {
                        throw new FsdException((string)rs.Attribute("statusMessage"));
                    }
                    return rs;
                }
                finally
                {
                    // The session ends even when the request or the status check throws, and it
                    // ends before the outer finally closes the connection.
                    processor.EndSession(ticket);
                }
            }
            finally
            {
                processor.CloseConnection();
            }
        }
    }
}
