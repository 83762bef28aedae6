// Stands in for the host's company objects the add-in reads (company file, lists, employees, payroll items,
// accounts, payroll transaction lines, amounts, permissions), each answering from the company data file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FenriVex;

namespace FenriVexHost
{
    public class HostCompanyFile : CompanyFile, ILists, IPayroll, IPayrollTransactions, Permissions
    {
        private readonly CompanyData data;
        private readonly Action<HostCompanyFile> detached;

        internal HostCompanyFile(CompanyData data, Action<HostCompanyFile> detached)
        {
            this.data = data;
            this.detached = detached;
        }

        public event ICompanyFileEvents_CompanyFileClosingEventHandler CompanyFileClosing;
        internal void RaiseClosing() => CompanyFileClosing?.Invoke();
        internal bool HasClosingListener => CompanyFileClosing != null;

        public void Detach() => detached(this);

        public string FileName => data.FileName;
        public int CreationID => 0;
        public ITransactions Transactions => null;
        public ILists Lists => this;
        public IPayroll Payroll => this;
        public IPermissions Permissions => this;
        public ICompanyInfo CompanyInfo => null;
        public ITimeActivities TimeActivities => null;
        public CompanyProfile CompanyProfile => null;

        public bool AllowedTo(QBPermissionsArea area, QBPermissionsAction action)
        {
            string a = area == QBPermissionsArea.permAreaPayroll ? "payroll" : "sensitiveReports";
            string b = action == QBPermissionsAction.permActionView ? "view" : "print";
            return data.Rights.Contains(a + ":" + b);
        }

        public FenriVex.IList GetList(QBListType whichList) => null;
        public IAccounts Accounts => new HostList<HostAccount>(data.Accounts);
        public IItems Items => null;
        public Names Names => null;
        public Terms Terms => null;
        public Classes Classes => null;
        public Employees Employees => new HostList<HostEmployee>(data.Employees);
        public PayrollItems PayrollItems => new HostList<HostPayrollItem>(data.PayrollItems);

        public IPayrollTransactions PayrollTransactions => this;
        public QBPayrollServiceStatus PayrollServiceStatus => QBPayrollServiceStatus.pssNONE;

        public IPayrollFilteredTxnLineItems GetFilteredTxnLineItems(DateTime fromDate, DateTime toDate)
        {
            return new HostLineItems(data.Lines.Where(l => l.Date.Date >= fromDate.Date && l.Date.Date <= toDate.Date).ToList());
        }
    }

    /// <summary>A host list: Item(record number).</summary>
    public class HostList<T> : Accounts, Employees, PayrollItems
    {
        private readonly Dictionary<int, T> items;
        internal HostList(Dictionary<int, T> items) { this.items = items; }
        public object Item(object index) => items.TryGetValue(Convert.ToInt32(index), out T item) ? (object)item : throw new ArgumentException("no list element " + index);
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.Values.GetEnumerator();
    }

    public class HostLineItems : IPayrollFilteredTxnLineItems
    {
        private readonly List<HostLine> lines;
        internal HostLineItems(List<HostLine> lines) { this.lines = lines; }
        public IPayrollReadOnlyTxnLineItem PayrollItem(object index) => lines[Convert.ToInt32(index)];
        public int Count => lines.Count;
        public IEnumerator GetEnumerator() => lines.GetEnumerator();
    }

    public class HostLine : IPayrollReadOnlyTxnLineItem
    {
        public int masterRecordNumber { get; set; }
        public TransactionType TransactionType { get; set; }
        public DateTime Date { get; set; }
        public DateTime ThroughDate { get; set; }
        public DateTime PayPeriodStart { get; set; }
        public DateTime PayPeriodEnd { get; set; }
        public IName Name { get; set; }
        public IItem Item { get; set; }
        public IPayrollItem PayrollItem { get; set; }
        public IAccount Account { get; set; }
        public IClass Class { get; set; }
        public IPayrollReadOnlyTransaction Transaction { get; set; }
        public IAmount IncomeSubjectToTax { get; set; }
        public IAmount WageBase { get; set; }
        public IAmount TipsWageBase { get; set; }
        public IAmount UnitPrice { get; set; }
        public IAmount Amount { get; set; }
        public IAmount Quantity { get; set; }
        public int Duration { get; set; }
    }

    public class HostTransaction : IPayrollReadOnlyTransaction
    {
        public string ReferenceDocumentNumber { get; set; }
        public string FOB { get; set; } = "";
        public DateTime ShipDate { get; set; }
        public ITerm Terms => null;
        public ISalesRep SalesRep => null;
        public IShipMethod ShipVia => null;
    }

    public class HostTransactionType : TransactionType
    {
        public HostTransactionType(TransactionTypeID type, string longString) { Type = type; LongString = longString; }
        public TransactionTypeID Type { get; }
        public string LongString { get; }
    }

    public class HostAmount : IAmount
    {
        public HostAmount(string text) { Amount = text; }
        public bool IsPercent => false;
        public bool IsBlank => Amount == "";
        public string Amount { get; set; }
        public double Double
        {
            get => Amount == "" ? 0 : double.Parse(Amount, CultureInfo.InvariantCulture);
            set => Amount = value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class HostItem : IItem
    {
        public HostItem(string name) { FullName = name; }
        public int RecordNumber => 0;
        public string FullName { get; }
        public QBItemType Type { get; set; } = QBItemType.itPAYROLL;
        public IAmount get_SalesPrice() => new HostAmount("");
        public void set_SalesPrice(object pVal) { }
        public object Item(object index) => null;
        public IEnumerator GetEnumerator() => Enumerable.Empty<object>().GetEnumerator();
    }

    public class HostClass : IClass
    {
        public HostClass(string name) { FullName = name; }
        public int RecordNumber => 0;
        public string FullName { get; }
    }

    public class HostAccount : Account
    {
        public int RecordNumber { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public QBAccountType Type { get; set; }
        public string AccountNumber { get; set; }
        public IAmount BalanceTotal => new HostAmount("0");
    }

    public class HostPayrollItem : IPayrollItem
    {
        public int RecordNumber { get; set; }
        public string FullName { get; set; }
        public long ID => RecordNumber;
        public QBPayrollItemType PayItemType { get; set; }
        public QBTaxTrackingType TaxTracking { get; set; }
        public bool IsEmployeeRec { get; set; }
        public short TaxLawID { get; set; }
    }

    public class HostAddressLines : IAddressLines
    {
        private readonly List<string> lines;
        internal HostAddressLines(IEnumerable<string> lines) { this.lines = lines.ToList(); }
        /// <summary>Lines from 1.</summary>
        public string this[short index]
        {
            get => index >= 1 && index <= lines.Count ? lines[index - 1] : "";
            set { while (lines.Count < index) lines.Add(""); lines[index - 1] = value; }
        }
        public int Count => lines.Count;
        public IEnumerator GetEnumerator() => lines.GetEnumerator();
    }

    public class HostEmployee : IEmployee
    {
        internal readonly Dictionary<int, string> Custom = new Dictionary<int, string>();
        public int RecordNumber { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public bool Hidden { get; set; }
        public string CompanyName { get; set; } = "";
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }
        public string TelephoneNumber1 { get; set; } = "";
        public string TelephoneNumber2 { get; set; } = "";
        public string ContactName1 { get; set; } = "";
        public string ContactName2 { get; set; } = "";
        public QBNameType Type { get; set; }
        public string AccountNumber { get; set; } = "";
        public IAmount BalanceTotal => new HostAmount("0");
        public string TaxID { get; set; }
        public CustType get_CustomerType() => null;
        public void set_CustomerType(object pVal) { }
        public VendorType get_VendorType() => null;
        public void set_VendorType(object pVal) { }
        public string this[short line]
        {
            get => Custom.TryGetValue(line, out string v) ? v : "";
            set => Custom[line] = value;
        }
        public bool VendorIs1099Vendor { get; set; }
        public string Email { get; set; }
        public IAddressLines BillingAddressLines { get; set; }
        public IAddressLines ShippingAddressLines => BillingAddressLines;
        public JobInfo JobInfo => null;
        public string PrintOnCheckAs { get; set; } = "";

        public string EmployeeNumber { get; set; }
        public QBEmployeeTypeType EmployeeType { get; set; }
        public QBEmployeePayPeriodType PayPeriod { get; set; }
        public DateTime BirthDate { get; set; }
        public DateTime HireDate { get; set; }
        public DateTime ReleaseDate { get; set; }
        public DateTime LastPayDate { get; set; }
        public string Gender { get; set; }
        public bool HasPensionPlan { get; set; }
        public double SickBalance { get; set; }
        public double VacationBalance { get; set; }
        public IFederalTax3 FederalTax { get; set; }
        public IStateTax StateTax { get; set; }
    }

    public class HostFederalTax : IFederalTax3
    {
        internal IAmount Extra = new HostAmount("");
        public QBFilingStatus FilingStatus { get; set; }
        public short Allowances { get; set; }
        public IAmount get_Extra() => Extra;
        public void set_Extra(object pVal) => Extra = new HostAmount(Convert.ToString(pVal, CultureInfo.InvariantCulture));
        public bool SubjectToFUTA { get; set; }
        public bool SubjectToSSEC { get; set; }
        public bool SubjectToMCARE { get; set; }
        public bool SubjectToAEIC { get; set; }
        public IAmount get_FedDeductionAmount() => new HostAmount("");
        public void set_FedDeductionAmount(object pVal) { }
        public IAmount get_FedOtherIncomeAmount() => new HostAmount("");
        public void set_FedOtherIncomeAmount(object pVal) { }
        public IAmount get_FedDependentAmount() => new HostAmount("");
        public void set_FedDependentAmount(object pVal) { }
        public short FedW4Year { get; set; }
        public bool FedMultipleJobsBool { get; set; }
    }

    public class HostStateTax : IStateTax
    {
        public QBState StateWorked { get; set; }
        public QBState StateLived { get; set; }
        public QBFilingStatus StateFilingStatus { get; set; }
        public short StateAllowances { get; set; }
        public IAmount StateExtra { get; set; }
        public bool SubjectToSDI { get; set; }
        public bool SubjectToSUI { get; set; }
        public string Misc1 { get; set; }
        public string Misc2 { get; set; }
        public string Misc3 { get; set; }
    }
}
