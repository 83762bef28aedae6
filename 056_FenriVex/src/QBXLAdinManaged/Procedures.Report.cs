/*
 * Reads the options of Excel's request from the registry into Procedures' shared static fields,
 * then turns the filtered payroll transaction lines into report rows that follow the header's
 * column order. ReadQueryOptions has to run before WriteReport, because WriteReport reads
 * qbTransactionSubset, qbBasis and qbTransactionDetailLevel and never reads the registry itself.
 * WriteReport writes the header and filters the lines by subset and basis. It groups them by
 * transaction, then asks CreateReportLine for each source or detail row. CreateReportLine fills a
 * dictionary keyed by column name and emits it in header order.
 */
using System.Collections.Generic;
using Microsoft.VisualBasic;

namespace QBXLAdinManaged;
internal static partial class Procedures
{
    /// <summary>Where Excel's side (ExcelPayrollDataSourceManaged) leaves the options of a request before it asks.</summary>
    private const string QueryKey = "Software\\FenriVex\\ExcelPayrollData\\Query";

    /// <summary>Transaction types of each subset a report asks for; a subset not named here (allAccounting) takes all.</summary>
    private static readonly Dictionary<string, FenriVex.TransactionTypeID[]> subsetTypes = new Dictionary<string, FenriVex.TransactionTypeID[]>
    {
        ["allSalesDetail"] = new[] { FenriVex.TransactionTypeID.ttINVOICE, FenriVex.TransactionTypeID.ttCASHSALE, FenriVex.TransactionTypeID.ttCREDITMEMO, FenriVex.TransactionTypeID.ttSTATEMENTCHARGE },
        ["allPurchasesDetail"] = new[] { FenriVex.TransactionTypeID.ttBILL, FenriVex.TransactionTypeID.ttBILLREFUND, FenriVex.TransactionTypeID.ttITEMRECEIPT, FenriVex.TransactionTypeID.ttCHECK, FenriVex.TransactionTypeID.ttCREDITCARD },
        ["allCashDisbursementsDetail"] = new[] { FenriVex.TransactionTypeID.ttCHECK, FenriVex.TransactionTypeID.ttPAYCHECK, FenriVex.TransactionTypeID.ttLIABILITYCHECK, FenriVex.TransactionTypeID.ttBEGINBALCHECK, FenriVex.TransactionTypeID.ttCREDITCARD },
        ["allCashReceiptsDetail"] = new[] { FenriVex.TransactionTypeID.ttDEPOSIT, FenriVex.TransactionTypeID.ttRECEIVEDPAYMENT, FenriVex.TransactionTypeID.ttCASHSALE, FenriVex.TransactionTypeID.ttCREDITCARDREFUND },
        ["allPayrollDetail"] = new[] { FenriVex.TransactionTypeID.ttPAYCHECK, FenriVex.TransactionTypeID.ttLIABILITYCHECK, FenriVex.TransactionTypeID.ttLIABILITYADJUSTMENT },
    };

    /// <summary>The options of Excel's request; a request that names no query type asks for the payroll list.</summary>
    public static void ReadQueryOptions()
    {
        // Every option comes from the value of the same name under QueryKey in HKEY_CURRENT_USER.
        qbQueryType = queryOption("QueryType");
        // IsNullOrEmpty handles a missing value and an empty one the same way, so qbQueryType is
        // never left empty.
        if (string.IsNullOrEmpty(qbQueryType))
        {
            qbQueryType = "qbPayrollList";
        }
        // The other three are kept exactly as read. Any value that WriteReport does not test for,
        // empty included, means no cash filter, all transaction types, and both source and detail
        // rows.
        qbBasis = queryOption("Basis");
        qbTransactionSubset = queryOption("TransactionSubset");
        qbTransactionDetailLevel = queryOption("TransactionDetailLevel");
    }

    private static string queryOption(string valueName)
    {
        // QueryValue takes its arguments by ref, and a const can't be passed by ref, so the key
        // name is copied into a local first.
        string keyName = QueryKey;
        return RegAccess.QueryValue(RegAccess.HKEY_CURRENT_USER, ref keyName, ref valueName);
    }

    /// <summary>
    /// The report of a query other than the payroll list, after the CreateHeader2 header: for each transaction of the
    /// range in the subset asked for, its source row (Is Source, the total of its lines), its detail rows (one per
    /// line), or both (allDetails), as the detail level asks. On cash basis, lines on A/R and A/P accounts (not yet
    /// paid or received) are left out. Returns the number of rows written.
    /// </summary>
    public static int WriteReport(ref int fileNum, FenriVex.IPayrollFilteredTxnLineItems lines, ref FenriVex.Application qbApp, ref FenriVex.ICompanyFile coFile)
    {
        string outputLine = "";
        CreateHeader2(ref outputLine);
        WriteStringToFile(ref fileNum, ref outputLine);
        // Splitting the header text on NUL gives the column names, and every later row is built in
        // this order.
        string[] columns = Strings.Split(outputLine, "\0");

        // transactions keeps the groups in the order each transaction first appears, and byId
        // finds a group by its record number. For example, lines with record numbers 7, 9, 7 give
        // group 7 (first and third lines), then group 9.
        List<List<FenriVex.IPayrollReadOnlyTxnLineItem>> transactions = new List<List<FenriVex.IPayrollReadOnlyTxnLineItem>>();
        Dictionary<int, List<FenriVex.IPayrollReadOnlyTxnLineItem>> byId = new Dictionary<int, List<FenriVex.IPayrollReadOnlyTxnLineItem>>();
        foreach (FenriVex.IPayrollReadOnlyTxnLineItem line in lines)
        {
            // A null subset is looked up as "" because Dictionary throws on a null key; "" is not
            // a key, so no line is dropped.
            if (subsetTypes.TryGetValue(qbTransactionSubset ?? "", out FenriVex.TransactionTypeID[] types) && System.Array.IndexOf(types, line.TransactionType.Type) < 0)
            {
                continue;
            }
            // A line with no account is kept even on cash basis.
            if (qbBasis == "optCash" && line.Account != null && (line.Account.Type == FenriVex.QBAccountType.atAR || line.Account.Type == FenriVex.QBAccountType.atAP))
            {
                continue;
            }
            if (!byId.TryGetValue(line.masterRecordNumber, out List<FenriVex.IPayrollReadOnlyTxnLineItem> transaction))
            {
                // A group is created only when its first line arrives, so no group in transactions
                // is ever empty.
                transaction = byId[line.masterRecordNumber] = new List<FenriVex.IPayrollReadOnlyTxnLineItem>();
                transactions.Add(transaction);
            }
            transaction.Add(line);
        }

        int rows = 0;
        foreach (List<FenriVex.IPayrollReadOnlyTxnLineItem> transaction in transactions)
        {
            // The source row uses the first line for the shared fields and the whole group for the
            // summed amount.
            if (qbTransactionDetailLevel != "detailOnly")
            {
                CreateReportLine(ref outputLine, columns, transaction[0], transaction, ref qbApp, ref coFile);
                WriteStringToFile(ref fileNum, ref outputLine);
                rows++;
            }
            // With any other level, a transaction of 3 lines gives 1 source row plus 3 detail
            // rows, so rows grows by 4.
            if (qbTransactionDetailLevel != "summaryOnly")
            {
                foreach (FenriVex.IPayrollReadOnlyTxnLineItem line in transaction)
                {
                    CreateReportLine(ref outputLine, columns, line, null, ref qbApp, ref coFile);
                    WriteStringToFile(ref fileNum, ref outputLine);
                    rows++;
                }
            }
        }
        // The header line is not counted.
        return rows;
    }

    /// <summary>One report row in the header's columns: the transaction's source row when source holds its lines, else the line's.</summary>
    private static void CreateReportLine(ref string szOutputString, string[] columns, FenriVex.IPayrollReadOnlyTxnLineItem targ, List<FenriVex.IPayrollReadOnlyTxnLineItem> source, ref FenriVex.Application qbApp, ref FenriVex.ICompanyFile coFile)
    {
        empRecord employee = default(empRecord);
        piRecord payrollItem = default(piRecord);
        dnRecord detail = default(dnRecord);
        // The three cache lookups fill these records from targ's data before any value is taken
        // from them.
        employee.Initialize();
        detail.Initialize();
        bool noDetail = false;
        GetEmpDataFromCache(ref targ, ref employee, ref noDetail, ref noDetail);
        GetPiDataFromCache(ref targ, ref payrollItem);
        GetDnDataFromCache(ref targ, ref detail, ref noDetail, ref qbApp, ref coFile, ref noDetail, ref noDetail, ref noDetail);

        Dictionary<string, object> values = new Dictionary<string, object>
        {
            ["Trans ID"] = targ.masterRecordNumber,
            ["Transaction Type"] = targ.TransactionType.LongString,
            ["Is Source"] = source != null,
            ["Date"] = targ.Date.ToString("d"),
            ["Num"] = detail.transactionDocumentNumber,
            ["Transaction Name"] = employee.sourceName,
            ["Transaction Company Name"] = employee.companyName,
            ["Transaction First Name"] = employee.sourceFirstName,
            ["Transaction MI"] = employee.sourceMI,
            ["Transaction Last Name"] = employee.sourceLast,
            ["Transaction Name Street 1"] = employee.addr1,
            ["Transaction Name Street 2"] = employee.addr2,
            ["Transaction Name City"] = employee.city,
            ["Transaction Name State"] = employee.state,
            ["Transaction Name ZIP"] = employee.ZIP,
            ["Transaction Name email"] = employee.email,
        };
        // Custom field names take two digits: index 3 gives "03" and index 12 gives Right("012",
        // 2), which is "12". cfields is read at positions 1 through 15.
        for (int index = 1; index <= 15; index++)
        {
            values["Transaction Name Custom " + Strings.Right("0" + index, 2)] = employee.cfields[index];
        }

        double amount = 0;
        if (source != null)
        {
            // The source row's amount is the sum of its lines: lines of 100 and -30 give 70.
            foreach (FenriVex.IPayrollReadOnlyTxnLineItem line in source)
            {
                amount += line.Amount.Double;
            }
            values["Transaction Account"] = detail.sourceAccount;
            values["Transaction Account Type"] = GetAccountType(detail.sourceAccountType);
        }
        else
        {
            // A detail row takes its amount and item, account, class and payroll fields from its
            // own line.
            amount = targ.Amount.Double;
            values["Item"] = targ.Item.FullName;
            values["Detail Account"] = getRealFullAccountName((FenriVex.Account)targ.Account);
            values["Detail Account Number"] = targ.Account.AccountNumber;
            values["Detail Account Type"] = GetAccountType(targ.Account.Type);
            values["Class"] = targ.Class.FullName;
            values["Sales Price"] = targ.UnitPrice.Double;
            values["Quantity"] = targ.Quantity.Double;
            values["Payroll Item"] = payrollItem.FullName;
            values["Payroll Item Type"] = getPayrollItemTypeText(ref payrollItem);
            values["Detail Name"] = employee.sourceName;
        }
        values["Amount"] = amount;
        // A positive amount goes to Debit and a negative one, negated, to Credit. So 70 gives
        // Debit 70 and -25 gives Credit 25, and 0 leaves both empty.
        values["Debit"] = amount > 0 ? (object)amount : "";
        values["Credit"] = amount < 0 ? (object)(-amount) : "";

        szOutputString = "";
        foreach (string column in columns)
        {
            // A header column without an entry in values gets an empty cell, and an entry with no
            // matching column is not written.
            AddColumn(ref szOutputString, values.TryGetValue(column, out object value) ? value : "");
        }
        RemoveTrailingSeparator(ref szOutputString);
    }
}
