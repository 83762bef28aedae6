// Stands in for the host's company file as the add-in reads it: the XML data file's employees, payroll items,
// accounts, payroll transactions and the user's permissions (stubs/README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using FenriVex;

namespace FenriVexHost
{
    internal class CompanyData
    {
        public string FileName, Sku;
        public readonly HashSet<string> Rights = new HashSet<string>();
        public readonly Dictionary<int, HostAccount> Accounts = new Dictionary<int, HostAccount>();
        public readonly Dictionary<int, HostPayrollItem> PayrollItems = new Dictionary<int, HostPayrollItem>();
        public readonly Dictionary<int, HostEmployee> Employees = new Dictionary<int, HostEmployee>();
        public readonly List<HostLine> Lines = new List<HostLine>();

        private static string A(XElement e, string name, string dflt = "") => (string)e?.Attribute(name) ?? dflt;
        private static int I(XElement e, string name) => int.Parse(A(e, name, "0"), CultureInfo.InvariantCulture);
        private static bool B(XElement e, string name) => A(e, name, "false") == "true";
        private static T En<T>(XElement e, string name, T dflt) where T : struct => e?.Attribute(name) == null ? dflt : (T)Enum.Parse(typeof(T), A(e, name));
        private static DateTime D(XElement e, string name) => A(e, name) == "" ? DateTime.MinValue : DateTime.ParseExact(A(e, name), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        private static HostAmount Amt(XElement e, string name) => new HostAmount(A(e, name, "0"));

        public static CompanyData Load(string path)
        {
            XElement root = XDocument.Load(path).Root;
            CompanyData data = new CompanyData { FileName = A(root, "file", path), Sku = A(root, "sku") };
            XElement perms = root.Element("Permissions");
            foreach (string area in new[] { "payroll", "sensitiveReports" })
            {
                foreach (string action in A(perms, area).Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    data.Rights.Add(area + ":" + action);
                }
            }
            foreach (XElement a in root.Elements("Account"))
            {
                data.Accounts[I(a, "id")] = new HostAccount { RecordNumber = I(a, "id"), Name = A(a, "name"), FullName = A(a, "fullName", A(a, "name")), AccountNumber = A(a, "number"), Type = En(a, "type", QBAccountType.atBANK) };
            }
            foreach (XElement p in root.Elements("PayrollItem"))
            {
                data.PayrollItems[I(p, "id")] = new HostPayrollItem { RecordNumber = I(p, "id"), FullName = A(p, "name"), PayItemType = En(p, "type", QBPayrollItemType.pitSALARY), TaxTracking = (QBTaxTrackingType)I(p, "taxTracking"), IsEmployeeRec = B(p, "employee"), TaxLawID = (short)I(p, "taxLaw") };
            }
            foreach (XElement e in root.Elements("Employee"))
            {
                HostEmployee ee = new HostEmployee
                {
                    RecordNumber = I(e, "id"), Name = A(e, "name"), FullName = A(e, "name"), FirstName = A(e, "first"), MiddleInitial = A(e, "mi"), LastName = A(e, "last"),
                    TaxID = A(e, "ssn"), Email = A(e, "email"), Type = QBNameType.ntEMPLOYEE, EmployeeNumber = A(e, "number"),
                    EmployeeType = En(e, "type", QBEmployeeTypeType.ettREGULAR), PayPeriod = En(e, "payPeriod", QBEmployeePayPeriodType.epptBIWEEKLY),
                    BirthDate = D(e, "birth"), HireDate = D(e, "hire"), ReleaseDate = D(e, "release"), LastPayDate = D(e, "lastPay"), Gender = A(e, "gender"),
                    HasPensionPlan = B(e, "pension"), SickBalance = I(e, "sick"), VacationBalance = I(e, "vacation"),
                    BillingAddressLines = new HostAddressLines(e.Elements("Address").Select(x => x.Value)),
                };
                foreach (XElement c in e.Elements("Custom"))
                {
                    ee.Custom[I(c, "index")] = c.Value;
                }
                XElement f = e.Element("FederalTax");
                ee.FederalTax = new HostFederalTax { FilingStatus = En(f, "status", QBFilingStatus.fsSINGLE), Allowances = (short)I(f, "allowances"), Extra = Amt(f, "extra"), SubjectToFUTA = B(f, "futa"), SubjectToSSEC = B(f, "ssec"), SubjectToMCARE = B(f, "mcare"), SubjectToAEIC = B(f, "aeic") };
                XElement s = e.Element("StateTax");
                ee.StateTax = new HostStateTax { StateWorked = En(s, "worked", QBState.stateNONE), StateLived = En(s, "lived", QBState.stateNONE), StateFilingStatus = En(s, "status", QBFilingStatus.fsSINGLE), StateAllowances = (short)I(s, "allowances"), StateExtra = Amt(s, "extra"), SubjectToSDI = B(s, "sdi"), SubjectToSUI = B(s, "sui"), Misc1 = A(s, "misc1"), Misc2 = A(s, "misc2"), Misc3 = A(s, "misc3") };
                data.Employees[ee.RecordNumber] = ee;
            }
            foreach (XElement t in root.Elements("Paycheck"))
            {
                HostTransaction txn = new HostTransaction { ReferenceDocumentNumber = A(t, "number") };
                foreach (XElement l in t.Elements("Line"))
                {
                    data.Lines.Add(new HostLine
                    {
                        masterRecordNumber = I(t, "id"), TransactionType = new HostTransactionType(En(t, "type", TransactionTypeID.ttPAYCHECK), A(t, "typeName", "Paycheck")),
                        Date = D(t, "date"), ThroughDate = D(t, "through"), PayPeriodStart = D(t, "periodStart"), PayPeriodEnd = D(t, "periodEnd"),
                        Name = data.Employees[I(t, "employee")], PayrollItem = data.PayrollItems[I(l, "item")], Item = new HostItem(A(l, "salesItem")),
                        Account = data.Accounts[I(l, "account")], Class = new HostClass(A(l, "class")), Transaction = txn,
                        IncomeSubjectToTax = Amt(l, "incomeSubjectToTax"), WageBase = Amt(l, "wageBase"), TipsWageBase = Amt(l, "tipsWageBase"),
                        UnitPrice = Amt(l, "rate"), Amount = Amt(l, "amount"), Quantity = Amt(l, "quantity"), Duration = (int)(double.Parse(A(l, "hours", "0"), CultureInfo.InvariantCulture) * 3600),
                    });
                }
            }
            return data;
        }
    }
}
