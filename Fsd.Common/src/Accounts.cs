// The company's accounts as the statements use them: full names ("Parent:Child"), numbers, types, cash flow
// classes and balances, and the filters a balance query takes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Fsd.Common.QBAccess.Types;

namespace Fsd.Common.QBAccess
{
    /// <summary>
    /// One account of the host. FullName holds the colon-separated path from the top-level account
    /// down, for example "Assets:Bank:Checking"; Name and TopLevelAccount cut it at its last or
    /// first colon.
    /// </summary>
    public class Account
    {
        /// <summary>
        /// The text fields start empty rather than null, so comparisons and AccountName need no
        /// null checks. AccountType, CashClassification and Balance keep their defaults, and
        /// SpecialAccountType starts null.
        /// </summary>
        public Account()
        {
            FullName = string.Empty;
            AccountNumber = string.Empty;
            Description = string.Empty;
        }

        public Account(string fullName) : this()
        {
            FullName = fullName;
        }

        /// <summary>
        /// Copies every value except Referenced, which starts false in the copy. A null argument
        /// throws NullReferenceException.
        /// </summary>
        public Account(Account other)
        {
            FullName = other.FullName;
            AccountNumber = other.AccountNumber;
            Description = other.Description;
            AccountType = other.AccountType;
            CashClassification = other.CashClassification;
            SpecialAccountType = other.SpecialAccountType;
            Balance = other.Balance;
        }

        public string FullName { get; set; }

        /// <summary>The last part of the full name.</summary>
        public string Name
        {
            get { return AccountName(FullName); }
        }

        public string AccountNumber { get; set; }

        public string Description { get; set; }

        public AccountType AccountType { get; set; }

        public CashClassification CashClassification { get; set; }

        /// <summary>
        /// Null when the account has no special role. GetAccountsOfType compares it with
        /// RetainedEarnings, and a null never matches.
        /// </summary>
        public SpecialAccountTypes? SpecialAccountType { get; set; }

        public double Balance { get; set; }

        /// <summary>Set while a statement row holds the account.</summary>
        [XmlIgnore]
        public bool Referenced { get; set; }

        /// <summary>
        /// Keeps what follows the last colon: "Assets:Bank:Checking" gives "Checking", a name
        /// without a colon is returned whole, and "Assets:" gives an empty string.
        /// </summary>
        public static string AccountName(string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
            {
                return string.Empty;
            }
            int colon = fullName.LastIndexOf(':');
            return colon < 0 ? fullName : fullName.Substring(colon + 1);
        }

        /// <summary>
        /// Keeps what precedes the first colon: "Assets:Bank:Checking" gives "Assets". Null or
        /// empty input gives an empty string.
        /// </summary>
        public static string TopLevelAccount(string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
            {
                return string.Empty;
            }
            int colon = fullName.IndexOf(':');
            return colon < 0 ? fullName : fullName.Substring(0, colon);
        }

        public override string ToString()
        {
            return FullName;
        }
    }

    /// <summary>Accounts in the host's order, found by full name.</summary>
    public class AccountCollection : Collection<Account>
    {
        /// <summary>
        /// Returns the first account whose full name matches exactly (ordinal, case-sensitive), or
        /// null when none does. A later duplicate is never reached through this indexer.
        /// </summary>
        public Account this[string fullName]
        {
            get { return this.FirstOrDefault(a => a.FullName == fullName); }
        }

        public bool Contains(string fullName)
        {
            return this.Any(a => a.FullName == fullName);
        }

        /// <summary>
        /// Only resets the flag. The subsets built by Subset hold these same Account objects, so
        /// the reset shows in them as well.
        /// </summary>
        public void ClearReferences()
        {
            foreach (Account account in this)
            {
                account.Referenced = false;
            }
        }

        /// <summary>The accounts of the type; the host's retained earnings account is an Equity account marked as the
        /// special retained earnings account, and counts as of type RetainedEarnings too.</summary>
        public AccountCollection GetAccountsOfType(AccountType accountType)
        {
            // A retained earnings account typed Equity but marked special is returned both for
            // Equity and for RetainedEarnings.
            return Subset(a => a.AccountType == accountType
                               || (accountType == AccountType.RetainedEarnings && a.SpecialAccountType == SpecialAccountTypes.RetainedEarnings));
        }

        public AccountCollection GetAccountsOfSpecialType(SpecialAccountTypes specialType)
        {
            return Subset(a => a.SpecialAccountType == specialType);
        }

        /// <summary>
        /// Accounts with an empty number never match, and an empty ranges collection matches
        /// nothing, so both cases give an empty result.
        /// </summary>
        public AccountCollection GetAccountsInRange(AccountRangeCollection ranges)
        {
            return Subset(a => ranges.InRange(a.AccountNumber));
        }

        /// <summary>The accounts a statement of the type shows: balance sheet accounts on balance sheets, every posting
        /// account on cash flows, income and expense accounts on income statements and budgets, equity with them on
        /// retained earnings.</summary>
        public AccountCollection GetAccountsForStatementType(StatementTypes statementType)
        {
            // Each case builds a new collection over the same Account objects. An unlisted
            // statement type falls to the default, which returns every account.
            switch (statementType)
            {
                case StatementTypes.BalanceSheet:
                    return Subset(a => IsBalanceSheetType(a.AccountType));
                case StatementTypes.CashFlow:
                case StatementTypes.CashFlowStmt:
                    // Only the three non-posting types are left out, so income and expense
                    // accounts are kept along with balance sheet accounts.
                    return Subset(a => a.AccountType != AccountType.NonPosting && a.AccountType != AccountType.NonPostingOtherAsset
                                       && a.AccountType != AccountType.NonPostingOtherCurrentAsset);
                case StatementTypes.Regular:
                case StatementTypes.IncomeStatement:
                case StatementTypes.ProfitAndLossActualVsBudget:
                case StatementTypes.Budget:
                    return Subset(a => IsIncomeStatementType(a.AccountType));
                case StatementTypes.RetainedEarnings:
                    // The special retained earnings account typed Equity is already included
                    // through the Equity test.
                    return Subset(a => a.AccountType == AccountType.Equity || a.AccountType == AccountType.RetainedEarnings
                                       || IsIncomeStatementType(a.AccountType));
                default:
                    return Subset(a => true);
            }
        }

        private static bool IsIncomeStatementType(AccountType type)
        {
            switch (type)
            {
                case AccountType.Income:
                case AccountType.CostOfGoodsSold:
                case AccountType.Cost:
                case AccountType.Expense:
                case AccountType.OverheadExpense:
                case AccountType.OtherIncome:
                case AccountType.OtherExpense:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Every type that is neither an income statement type nor one of the three non-posting
        /// types counts, which includes Equity and RetainedEarnings.
        /// </summary>
        private static bool IsBalanceSheetType(AccountType type)
        {
            return !IsIncomeStatementType(type) && type != AccountType.NonPosting && type != AccountType.NonPostingOtherAsset
                   && type != AccountType.NonPostingOtherCurrentAsset;
        }

        /// <summary>Two collections are equal when they hold the same accounts (name, number, type, class) in the same order.</summary>
        public override bool Equals(object obj)
        {
            var other = obj as AccountCollection;
            // Zip pairs accounts by position, so order matters. Description, SpecialAccountType
            // and Balance are not compared, so two collections that differ only in balances are
            // equal.
            return other != null && other.Count == Count
                   && this.Zip(other, (a, b) => a.FullName == b.FullName && a.AccountNumber == b.AccountNumber && a.AccountType == b.AccountType
                                                && a.CashClassification == b.CashClassification).All(x => x);
        }

        public override int GetHashCode()
        {
            // The count serves as the hash, which agrees with Equals because equal collections
            // have equal counts. Collections of the same size therefore share a hash.
            return Count;
        }

        /// <summary>
        /// The result holds the same Account objects, not copies, so changes to Referenced or
        /// Balance show in both collections.
        /// </summary>
        private AccountCollection Subset(Func<Account, bool> test)
        {
            var result = new AccountCollection();
            foreach (Account account in this.Where(test))
            {
                result.Add(account);
            }
            return result;
        }
    }

    /// <summary>Account numbers from Start to End, both included, compared as text.</summary>
    public class AccountRange
    {
        public AccountRange()
        {
            Start = string.Empty;
            End = string.Empty;
        }

        public AccountRange(string start, string end)
        {
            Start = start ?? string.Empty;
            End = end ?? string.Empty;
        }

        public string Start { get; set; }

        public string End { get; set; }

        /// <summary>
        /// Compares as text, not as numbers. With Start "100" and End "199", "1000" and "15" are
        /// inside because they sort between those strings, while "2" is outside. An empty End or a
        /// Start above End matches no non-empty number.
        /// </summary>
        public bool InRange(string accountNumber)
        {
            return !string.IsNullOrEmpty(accountNumber)
                   && string.CompareOrdinal(accountNumber, Start) >= 0 && string.CompareOrdinal(accountNumber, End) <= 0;
        }
    }

    public class AccountRangeCollection : Collection<AccountRange>
    {
        public bool InRange(string accountNumber)
        {
            return this.Any(r => r.InRange(accountNumber));
        }

        /// <summary>Makes this collection hold the ranges of the other one.</summary>
        public void ShallowCopy(AccountRangeCollection other)
        {
            // Because the list is cleared first, passing this same collection leaves it empty, and
            // null also leaves it empty. The AccountRange objects are shared, not copied.
            Clear();
            if (other != null)
            {
                foreach (AccountRange range in other)
                {
                    Add(range);
                }
            }
        }
    }

    /// <summary>Class or job names a statement or column is filtered with; empty means no filter.</summary>
    public class FilterNamesCollection : Collection<string>
    {
        /// <summary>The names of this list that are still in the given one.</summary>
        public FilterNamesCollection ScrubFilterList(FilterNamesCollection validNames)
        {
            var result = new FilterNamesCollection();
            // A null validNames gives an empty list. Order and duplicates of this list are kept,
            // and names are compared exactly.
            foreach (string name in this.Where(n => validNames != null && validNames.Contains(n)))
            {
                result.Add(name);
            }
            return result;
        }

        public override bool Equals(object obj)
        {
            var other = obj as FilterNamesCollection;
            // SequenceEqual makes the comparison order-sensitive, so the same names in a different
            // order are not equal.
            return other != null && this.SequenceEqual(other);
        }

        public override int GetHashCode()
        {
            return Count;
        }
    }

    /// <summary>What a balance query covers: dates, basis, classes and jobs.</summary>
    public class Filters
    {
        /// <summary>
        /// The default covers a new DateRange on the Accrual basis, with no class or job filter.
        /// </summary>
        public Filters() : this(new DateRange(), Basis.Accrual)
        {
        }

        public Filters(DateRange dateRange, Basis basis) : this(dateRange, basis, new FilterNamesCollection(), new FilterNamesCollection())
        {
        }

        public Filters(DateRange dateRange, Basis basis, FilterNamesCollection classNames, FilterNamesCollection jobNames)
        {
            DateRange = dateRange;
            Basis = basis;
            // A null list is replaced by an empty one, so the constructors never leave a filter
            // null. The setters can still assign null.
            ClassNames = classNames ?? new FilterNamesCollection();
            JobNames = jobNames ?? new FilterNamesCollection();
        }

        public DateRange DateRange { get; set; }

        public Basis Basis { get; set; }

        public FilterNamesCollection ClassNames { get; set; }

        public FilterNamesCollection JobNames { get; set; }
    }

    /// <summary>The company's information as the host reports it.</summary>
    public partial class ClientInfo
    {
        /// <summary>
        /// CompanyName starts empty, the fiscal year starts in January, and both addresses start as
        /// non-null empty objects. The other strings stay null until set.
        /// </summary>
        public ClientInfo()
        {
            CompanyName = string.Empty;
            FirstMonthFiscalYear = Month.January;
            Address = new ClientAddress();
            LegalAddress = new ClientAddress();
        }

        public string CompanyName { get; set; }

        public Month FirstMonthFiscalYear { get; set; }

        public string LegalCompanyName { get; set; }
        public string CompanyType { get; set; }
        public ClientAddress Address { get; set; }
        public ClientAddress LegalAddress { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Website { get; set; }
        public string FederalEin { get; set; }
        public string SSN { get; set; }
    }

    /// <summary>A postal address of the company (qbXML Addr1..Addr4, City, State, PostalCode, Country).</summary>
    public class ClientAddress
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
    }
}
