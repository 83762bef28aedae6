/*
 * Builds NUL-separated text rows from payroll transaction lines, writes each row to a binary file,
 * and turns numeric codes and enum values into display text. A run starts with CreateHeader or
 * CreateHeader2, which resets the shared employee, payroll item and detail caches through
 * ClearDataFromCache. CreateLine then fills one employee, payroll item and detail record from
 * those caches and appends columns in the same order as CreateHeader. WriteStringToFile stores
 * each finished row as a length prefix followed by key-XORed bytes. The permission checks set
 * isEnterprise before hasRightsForQuery reads it, and payrollItemRightsIssue blanks some columns
 * in CreateLine and getTaxTrackingName.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace QBXLAdinManaged;
internal static partial class Procedures
{
    /// <summary>
    /// Growth steps for the cached arrays. ClearDataFromCache allocates each array with step + 1
    /// slots, so indexes 0 through the step are valid; with 50, that is 51 slots.
    /// </summary>
    private const short NB_INCREMENT_EMPS = 50;
    private const short NB_INCREMENT_PIS = 50;
    private const short NB_INCREMENT_DNS = 50;
    private const short NB_INCREMENT_SUM_TTLS = 50;
    /// <summary>
    /// The count of 15 custom fields also appears as a literal in the loops of BuildHeader and
    /// CreateLine, and 30 matches the size of dnRecord.customNameFields.
    /// </summary>
    public const short size_of_custom_name_fields = 30;
    public const short size_of_custom_item_fields = 15;
    public const short size_of_sum_by_cols = 100;

    /// <summary>
    /// Cutoff for FormatDateOrBlank: earlier dates, including DateTime.MinValue in an unset
    /// DateTime field, print as blank instead of a meaningless year.
    /// </summary>
    private static readonly DateTime MinimumDisplayDate = new DateTime(1928, 1, 1);

    public static string tempVisibleName;
    public static string tempQBCommand;
    public static string fileToLaunch;
    /// <summary>
    /// Cache arrays share one pattern: nbXInArray counts the filled slots, and nbMaxXInArray is the
    /// highest valid index, because every array has length nbMaxXInArray + 1.
    /// </summary>
    public static empRecord[] arrayEmpRecord;
    public static int nbEmpsInArray;
    public static int nbMaxEmpsInArray;
    public static piRecord[] arrayPiRecord;
    public static int nbPiInArray;
    public static int nbMaxPiInArray;
    public static dnRecord[] arrayDnRecord;
    public static int nbDnInArray;
    public static int nbMaxDnInArray;
    /// <summary>
    /// Read by CreateLine and getTaxTrackingName: when true, the payroll item type, tax tracking
    /// and paid-by columns print blank instead of text derived from possibly unfilled payroll item
    /// values.
    /// </summary>
    public static bool payrollItemRightsIssue;
    public static bool employeeRightsIssue;
    /// <summary>
    /// Set by both checkRightsAndNotify overloads and read by hasRightsForQuery, which picks a
    /// stricter or looser report permission test and a different message from it.
    /// </summary>
    public static bool isEnterprise;
    /// <summary>
    /// hasRightsForQuery switches on this value, so it must be set before either
    /// checkRightsAndNotify overload runs.
    /// </summary>
    public static string qbQueryType;
    public static string qbQuerySubType;
    public static string qbBasis;
    public static string qbPostingStatus;
    public static int qbDOWStart;
    public static string qbNameFilter;
    public static string qbSourceAccountFilter;
    public static string qbAccountFilter;
    public static string qbModDateFrom;
    public static string qbModDateTo;
    public static string qbTransactionSubset;
    public static string qbNameTypeFilter;
    public static string qbNameFilterLevel;
    public static bool qbSummarySort;
    public static string qbTransactionDetailLevel;
    public static string qbAdditionalCountryNames;
    public static FenriVex.Employees eeList;
    public static FenriVex.Accounts accountList;

    /// <summary>
    /// Writes one row to an open file number as a 4-byte integer length followed by one byte per
    /// character. Each character code is XORed with a key character, and the key repeats, so XORing
    /// the stored bytes with the same key sequence restores the text.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
    public static void WriteStringToFile(ref int uFileNum, ref string szOutputString)
    {
        // The key length sets how often the XOR sequence repeats.
        string key = "KEY_PLACEHOLDER";
        // The trailing separator is stripped first so the length prefix matches the number of
        // bytes that follow.
        RemoveTrailingSeparator(ref szOutputString);
        // Record number -1 writes at the current file position, so successive rows follow each
        // other in call order.
        FileSystem.FilePut(uFileNum, Strings.Len(szOutputString), -1L);
        int length = Strings.Len(szOutputString);
        for (int position = 1; position <= length; position++)
        {
            // The key index is position mod L plus 1 for a key of length L, so character 1 pairs
            // with key character 2, character L-1 with key character L, and character L wraps to
            // key character 1. The checked cast throws OverflowException if the XOR result exceeds
            // 255, which happens only when Strings.Asc returns a code above 255.
            byte encoded = checked((byte)(Strings.Asc(Strings.Mid(szOutputString, position, 1)) ^ Strings.Asc(Strings.Mid(key, position % Strings.Len(key) + 1, 1))));
            FileSystem.FilePut(uFileNum, encoded, -1L);
        }
    }

    /// <summary>
    /// Appends the trimmed text of a value. Strings go through Conversions.ToString. Anything else
    /// uses its own ToString, so doubles print in the current culture's number format and booleans
    /// as True or False. A null value reaches szText.ToString() and throws, which is why
    /// AddTextWithTab replaces null first.
    /// </summary>
    public static void AddText(ref string szOutputString, ref object szText)
    {
        if (Information.VarType(szText) == VariantType.String)
        {
            szOutputString = szOutputString + Strings.Trim(Conversions.ToString(szText));
            return;
        }
        szOutputString = szOutputString + Strings.Trim(szText.ToString());
    }

    /// <summary>
    /// Appends the value followed by a NUL character, the column separator in every row. Every
    /// column therefore ends with NUL, and RemoveTrailingSeparator drops the final one.
    /// </summary>
    public static void AddTextWithTab(ref string szOutputString, ref object szText)
    {
        if (szText == null)
        {
            // A null value still takes its column slot as an empty string, so later columns keep
            // their positions.
            szText = "";
        }
        AddText(ref szOutputString, ref szText);
        object separator = "\0";
        AddText(ref szOutputString, ref separator);
    }

    /// <summary>
    /// The boxed value is a local parameter, so passing it by ref into AddTextWithTab never changes
    /// the caller's variable.
    /// </summary>
    private static void AddColumn(ref string szOutputString, object value)
    {
        AddTextWithTab(ref szOutputString, ref value);
    }

    /// <summary>
    /// Removes exactly one trailing NUL. For "a", NUL, NUL, the row of column "a" and an empty
    /// column, the result is "a" plus one NUL, so the empty last column survives. An empty string
    /// is left unchanged because Strings.Right returns "".
    /// </summary>
    private static void RemoveTrailingSeparator(ref string szOutputString)
    {
        if (Strings.Right(szOutputString, 1) == "\0")
        {
            szOutputString = Strings.Left(szOutputString, Strings.Len(szOutputString) - 1);
        }
    }

    /// <summary>
    /// Uses the culture's short date pattern ("d"), so the text format depends on the machine's
    /// regional settings.
    /// </summary>
    private static string FormatDateOrBlank(DateTime value)
    {
        return value >= MinimumDisplayDate ? value.ToString("d") : "";
    }

    /// <summary>
    /// Starts a new output: clears the row, resets all caches so records from a previous run are
    /// not reused, then appends the fixed column names and 15 numbered custom columns.
    /// </summary>
    private static void BuildHeader(ref string szOutputString, string[] columns, string customPrefix)
    {
        szOutputString = "";
        ClearDataFromCache();
        foreach (string column in columns)
        {
            AddColumn(ref szOutputString, column);
        }
        // Strings.Right("0" + n, 2) pads to two digits: 7 becomes "07", and 12 becomes "012" and
        // is cut back to "12".
        for (int index = 1; index <= 15; index++)
        {
            AddColumn(ref szOutputString, customPrefix + Strings.Right("0" + Conversions.ToString(index), 2));
        }
        // The trailing separator is dropped here so the header ends on the last custom column
        // name, just as CreateLine's rows do.
        RemoveTrailingSeparator(ref szOutputString);
    }

    /// <summary>
    /// The column order here matches the AddColumn sequence in CreateLine one for one, including
    /// the four date columns and the nineteen tax setup columns that CreateLine blanks for
    /// non-employees. A column added or moved in one place must be changed in the other.
    /// </summary>
    public static void CreateHeader(ref string szOutputString)
    {
        string[] columns =
        {
            "Type", "Date", "Num", "Name", "Source Name", "Paid Through", "Item", "SSN/Tax ID",
            "Payroll Item", "Income Subject To Tax", "Wage Base", "Wage Base (Tips)", "Account", "Class",
            "Sales Price", "Amount", "Source first name", "Source MI", "Source last name", "Payroll Item Type",
            "Duration", "Quantity", "Type", "Tax tracking type", "Paid by", "Trans ID", "Jurisdiction",
            "Agency", "Agency ID", "TaxLaw ID", "Employee Number", "Street 1", "Street 2", "City", "State",
            "ZIP", "Employee Type", "Birth Date", "Hire Date", "Release Date", "Last Pay Date", "email",
            "Gender", "Has Pension Plan", "Account Type", "PItem ID", "Taxes Effected", "Sick Balance",
            "Vacation Balance", "Federal Status", "Federal Allowances", "Federal Extra", "Has AEIC",
            "Has FUTA", "Has Medicare", "Has Social Security", "State Status", "State Allowances",
            "State Extra", "Has SDI", "Has SUI", "State Worked In", "State Withholding", "State Misc1",
            "State Misc2", "State Misc3", "Pay Type", "Rate Multiplier", "Pay Period Start", "Pay Period End"
        };
        BuildHeader(ref szOutputString, columns, "Custom ");
    }

    /// <summary>
    /// Same layout as CreateHeader with a transaction-level column list. Its custom columns come
    /// out as "Transaction Name Custom 01" through "Transaction Name Custom 15".
    /// </summary>
    public static void CreateHeader2(ref string szOutputString)
    {
        string[] columns =
        {
            "Trans ID", "Transaction Type", "Is Source", "Date", "Num", "Item", "Item Type",
            "Transaction Account", "Transaction Account Type", "Detail Account", "Detail Account Number",
            "Detail Account Type", "Detail Account Group", "Detail Account Tax Line", "Description", "Class",
            "Sales Price", "Quantity", "Amount", "Debit", "Credit", "Open Balance", "Due Date", "Overdue Days",
            "Sales Rep", "Payment Method", "Payroll Item", "Payroll Item Type", "Transaction Name",
            "Transaction Company Name", "Transaction Name Type", "Transaction Name SubType",
            "Transaction First Name", "Transaction MI", "Transaction Last Name", "Transaction Name Address To",
            "Transaction Name Address To 2", "Transaction Name Street 1", "Transaction Name Street 2",
            "Transaction Name City", "Transaction Name State", "Transaction Name ZIP", "Transaction Name Country",
            "Transaction Name Shippping Address To", "Transaction Name Shippping Address To 2",
            "Transaction Name Shipping Street 1", "Transaction Name Shipping Street 2",
            "Transaction Name Shipping City", "Transaction Name Shipping State", "Transaction Name Shipping ZIP",
            "Transaction Name Shipping Country", "Transaction Name is1099Vendor", "Transaction Name email",
            "Detail Name", "Detail Name Type", "Job Name", "Job Type", "Job Status", "Job Start",
            "Job Projected End", "Job End", "Ship Via", "Ship Date", "FOB", "Ref Number",
            "Transaction Name Balance", "Detail Account Ending Balance", "Detail ID", "Cleared"
        };
        BuildHeader(ref szOutputString, columns, "Transaction Name Custom ");
    }

    /// <summary>
    /// Reallocates the employee, payroll item and detail arrays at their starting size and zeroes
    /// their counts. Employee and detail entries get Initialize so their inner arrays exist.
    /// piRecord has no Initialize method, so its entries stay at default values.
    /// </summary>
    public static void ClearDataFromCache()
    {
        nbMaxEmpsInArray = NB_INCREMENT_EMPS;
        arrayEmpRecord = new empRecord[nbMaxEmpsInArray + 1];
        for (int index = 0; index <= nbMaxEmpsInArray; index++)
        {
            arrayEmpRecord[index].Initialize();
        }
        nbEmpsInArray = 0;
        nbMaxPiInArray = NB_INCREMENT_PIS;
        arrayPiRecord = new piRecord[nbMaxPiInArray + 1];
        nbPiInArray = 0;
        nbMaxDnInArray = NB_INCREMENT_DNS;
        arrayDnRecord = new dnRecord[nbMaxDnInArray + 1];
        for (int index = 0; index <= nbMaxDnInArray; index++)
        {
            arrayDnRecord[index].Initialize();
        }
        nbDnInArray = 0;
    }

    /// <summary>
    /// Normalizes a country name. It trims the name, collapses double spaces in one pass, compares
    /// the upper-cased result with a list of aliases and passes anything unmatched to properCase.
    /// For example, " usa " becomes "United States". The Replace runs once, so four spaces become
    /// two, not one. The ref argument is read but not changed.
    /// </summary>
    public static string standardizeCountry(ref string countryS)
    {
        string country = Strings.Trim(Strings.Replace(countryS, "  ", " "));
        switch (Strings.UCase(country))
        {
            case "U.S.":
            case "U.S.A.":
            case "US":
            case "USA":
            case "UNITED STATES":
            case "US OF A":
            case "UNITED STATES OF AMERICA":
                country = "United States";
                break;
            case "CA":
                country = "Canada";
                break;
            case "THE NETHERLANDS":
                country = "Netherlands";
                break;
            case "USSR":
            case "CCCP":
                // These two aliases are returned in upper case instead of going through
                // properCase.
                country = Strings.UCase(country);
                break;
            case "UAE":
                country = "United Arab Emirates";
                break;
            case "NZ":
                country = "New Zealand";
                break;
            case "ENGLAND":
            case "UK":
                country = "United Kingdom";
                break;
            case "ANTIGUA":
            case "ANTIGUA AND BARBUDA":
                country = "Antigua And Barbuda";
                break;
            case "TURKS & CAICOS":
            case "TURKS AND CAICOS":
            case "TURKS & CAICOS ISLANDS":
                country = "Turks And Caicos Islands";
                break;
            default:
                country = properCase(ref country);
                break;
        }
        return country;
    }

    /// <summary>
    /// Sets the payroll item's localJurisdiction and localTaxLevel from its locality code. The
    /// result always goes out through the ref record, and the return value is always null. Locality
    /// 0 leaves both fields empty. Any other code starts at level "State Tax", and some codes
    /// switch it to "Local Tax" or "Federal Tax". Codes not listed get "New-" plus the number, so
    /// 250 gives "New-250".
    /// </summary>
    public static string setLocalTaxJurisdiction(ref piRecord thisPI)
    {
        // Both fields are cleared first, so a record reused from the cache never keeps an earlier
        // jurisdiction.
        thisPI.localJurisdiction = "";
        thisPI.localTaxLevel = "";
        if (thisPI.locality != 0)
        {
            thisPI.localTaxLevel = "State Tax";
            switch (thisPI.locality)
            {
                case 54:
                case 55:
                case 56:
                case 57:
                    thisPI.localJurisdiction = "NY";
                    thisPI.localTaxLevel = "Local Tax";
                    break;
                case 58:
                    thisPI.localJurisdiction = "MI";
                    thisPI.localTaxLevel = "Local Tax";
                    break;
                case 59:
                    thisPI.localJurisdiction = "IN";
                    thisPI.localTaxLevel = "Local Tax";
                    break;
                case 60:
                    thisPI.localJurisdiction = "OH";
                    thisPI.localTaxLevel = "Local Tax";
                    break;
                case 142: thisPI.localJurisdiction = "CA"; break;
                case 144: thisPI.localJurisdiction = "AL"; break;
                case 145: thisPI.localJurisdiction = "AK"; break;
                case 146: thisPI.localJurisdiction = "ID"; break;
                case 147:
                case 165:
                case 166:
                    thisPI.localJurisdiction = "MT";
                    break;
                case 148: thisPI.localJurisdiction = "NE"; break;
                case 149: thisPI.localJurisdiction = "KY"; break;
                case 150: thisPI.localJurisdiction = "MA"; break;
                case 151: thisPI.localJurisdiction = "TN"; break;
                case 152: thisPI.localJurisdiction = "NY"; break;
                case 153: thisPI.localJurisdiction = "CO"; break;
                case 154: thisPI.localJurisdiction = "GA"; break;
                case 155: thisPI.localJurisdiction = "HI"; break;
                case 156: thisPI.localJurisdiction = "IA"; break;
                case 157: thisPI.localJurisdiction = "ME"; break;
                case 158: thisPI.localJurisdiction = "MN"; break;
                case 159: thisPI.localJurisdiction = "NV"; break;
                case 160:
                case 180:
                    thisPI.localJurisdiction = "RI";
                    break;
                case 161: thisPI.localJurisdiction = "SC"; break;
                case 162: thisPI.localJurisdiction = "SD"; break;
                case 163: thisPI.localJurisdiction = "TX"; break;
                case 164: thisPI.localJurisdiction = "WA"; break;
                case 167:
                case 168:
                case 169:
                case 170:
                case 171:
                    thisPI.localJurisdiction = "NJ";
                    break;
                case 172:
                case 173:
                    thisPI.localJurisdiction = "OR";
                    thisPI.localTaxLevel = "Local Tax";
                    break;
                case 174:
                case 175:
                case 176:
                    thisPI.localJurisdiction = "OR";
                    break;
                // This code sets no jurisdiction but still changes the level to "Local Tax", so
                // getPayrollItemTypeText reports "Local Tax" while the Jurisdiction column in
                // CreateLine stays blank.
                case 177:
                    thisPI.localJurisdiction = "";
                    thisPI.localTaxLevel = "Local Tax";
                    break;
                case 178: thisPI.localJurisdiction = "NC"; break;
                case 179: thisPI.localJurisdiction = "AZ"; break;
                case 181:
                    thisPI.localJurisdiction = "MI";
                    thisPI.localTaxLevel = "Local Tax";
                    break;
                case 182: thisPI.localJurisdiction = "PR"; break;
                case 183: thisPI.localJurisdiction = "LA"; break;
                case 184: thisPI.localJurisdiction = "WY"; break;
                case 185: thisPI.localJurisdiction = "NH"; break;
                case 186: thisPI.localJurisdiction = "IA"; break;
                case 187: thisPI.localJurisdiction = "MI"; break;
                case 188: thisPI.localJurisdiction = "DC"; break;
                case 189: thisPI.localJurisdiction = "ME"; break;
                case 190:
                case 191:
                case 192:
                    thisPI.localJurisdiction = "NM";
                    break;
                case 193: thisPI.localJurisdiction = "MA"; break;
                case 194: thisPI.localJurisdiction = "NJ"; break;
                case 195: thisPI.localJurisdiction = "MO"; break;
                // These two codes change the level to "Federal Tax", and getPayrollItemTypeText
                // reads that level for payroll item type 10.
                case 196:
                case 200:
                    thisPI.localJurisdiction = "FED";
                    thisPI.localTaxLevel = "Federal Tax";
                    break;
                case 197: thisPI.localJurisdiction = "NY"; break;
                case 198: thisPI.localJurisdiction = "SD"; break;
                default:
                    thisPI.localJurisdiction = "New-" + Conversions.ToString((int)thisPI.locality);
                    break;
            }
        }
        return null;
    }

    /// <summary>
    /// Turns a state enum into its two-letter code. Military codes map to AA, AE and AP, stateUS
    /// maps to "FED", stateNONE maps to "None", and any other value maps to "Unknown". The ref
    /// argument is only read.
    /// </summary>
    public static string getStateName(ref FenriVex.QBState thisItem)
    {
        switch (thisItem)
        {
            case FenriVex.QBState.milAA: return "AA";
            case FenriVex.QBState.milAE: return "AE";
            case FenriVex.QBState.milAP: return "AP";
            case FenriVex.QBState.stateAL: return "AL";
            case FenriVex.QBState.stateAK: return "AK";
            case FenriVex.QBState.stateAZ: return "AZ";
            case FenriVex.QBState.stateAR: return "AR";
            case FenriVex.QBState.stateCA: return "CA";
            case FenriVex.QBState.stateCO: return "CO";
            case FenriVex.QBState.stateCT: return "CT";
            case FenriVex.QBState.stateDE: return "DE";
            case FenriVex.QBState.stateDC: return "DC";
            case FenriVex.QBState.stateFL: return "FL";
            case FenriVex.QBState.stateGA: return "GA";
            case FenriVex.QBState.stateHI: return "HI";
            case FenriVex.QBState.StateID: return "ID";
            case FenriVex.QBState.stateIL: return "IL";
            case FenriVex.QBState.stateIN: return "IN";
            case FenriVex.QBState.stateIA: return "IA";
            case FenriVex.QBState.stateKS: return "KS";
            case FenriVex.QBState.stateKY: return "KY";
            case FenriVex.QBState.stateLA: return "LA";
            case FenriVex.QBState.stateME: return "ME";
            case FenriVex.QBState.stateMD: return "MD";
            case FenriVex.QBState.stateMA: return "MA";
            case FenriVex.QBState.stateMI: return "MI";
            case FenriVex.QBState.stateMN: return "MN";
            case FenriVex.QBState.stateMS: return "MS";
            case FenriVex.QBState.stateMO: return "MO";
            case FenriVex.QBState.stateMT: return "MT";
            case FenriVex.QBState.stateNE: return "NE";
            case FenriVex.QBState.stateNV: return "NV";
            case FenriVex.QBState.stateNH: return "NH";
            case FenriVex.QBState.stateNJ: return "NJ";
            case FenriVex.QBState.stateNM: return "NM";
            case FenriVex.QBState.stateNY: return "NY";
            case FenriVex.QBState.stateNC: return "NC";
            case FenriVex.QBState.stateND: return "ND";
            case FenriVex.QBState.stateOH: return "OH";
            case FenriVex.QBState.stateOK: return "OK";
            case FenriVex.QBState.stateOR: return "OR";
            case FenriVex.QBState.statePA: return "PA";
            case FenriVex.QBState.statePR: return "PR";
            case FenriVex.QBState.stateRI: return "RI";
            case FenriVex.QBState.stateSC: return "SC";
            case FenriVex.QBState.stateSD: return "SD";
            case FenriVex.QBState.stateTN: return "TN";
            case FenriVex.QBState.stateTX: return "TX";
            case FenriVex.QBState.stateUT: return "UT";
            case FenriVex.QBState.stateVT: return "VT";
            case FenriVex.QBState.stateVA: return "VA";
            case FenriVex.QBState.stateWA: return "WA";
            case FenriVex.QBState.stateWV: return "WV";
            case FenriVex.QBState.stateWI: return "WI";
            case FenriVex.QBState.stateWY: return "WY";
            case FenriVex.QBState.stateUS: return "FED";
            case FenriVex.QBState.stateNONE: return "None";
            default: return "Unknown";
        }
    }

    /// <summary>
    /// Builds one output row for a payroll transaction line. It fills employee, payroll item and
    /// detail records through the three cache helpers, with fixed flag values, and then appends
    /// columns in CreateHeader order. Employee-only columns are blanked for other name types so
    /// every row has the same column count.
    /// </summary>
    public static void CreateLine(ref string szOutputString, ref FenriVex.IPayrollReadOnlyTxnLineItem targ, ref FenriVex.Application qbApp, ref FenriVex.ICompanyFile coFile)
    {
        empRecord employee = default(empRecord);
        piRecord payrollItem = default(piRecord);
        dnRecord detail = default(dnRecord);
        // Initialize allocates cfields before the cache lookup, so the custom-field loop at the
        // end can read indexes 1 to 15 even if the lookup sets nothing. The detail record's
        // Initialize likewise allocates its address lines and custom name fields.
        employee.Initialize();
        detail.Initialize();

        bool empFlag1 = true;
        bool empFlag2 = false;
        GetEmpDataFromCache(ref targ, ref employee, ref empFlag1, ref empFlag2);
        GetPiDataFromCache(ref targ, ref payrollItem);
        bool dnFlag1 = false;
        bool dnFlag2 = false;
        bool dnFlag3 = false;
        bool dnFlag4 = false;
        GetDnDataFromCache(ref targ, ref detail, ref dnFlag1, ref qbApp, ref coFile, ref dnFlag2, ref dnFlag3, ref dnFlag4);

        szOutputString = "";
        AddColumn(ref szOutputString, targ.TransactionType.LongString);
        // The transaction date is always printed, while the paid-through date goes through
        // FormatDateOrBlank and is blank before 1928.
        AddColumn(ref szOutputString, targ.Date.ToString("d"));
        AddColumn(ref szOutputString, detail.transactionDocumentNumber);
        AddColumn(ref szOutputString, targ.Name.FullName);
        AddColumn(ref szOutputString, employee.sourceName);
        AddColumn(ref szOutputString, FormatDateOrBlank(targ.ThroughDate));
        AddColumn(ref szOutputString, targ.Item.FullName);
        AddColumn(ref szOutputString, employee.ssnTaxID);
        AddColumn(ref szOutputString, payrollItem.FullName);
        // Amounts are passed as doubles, so AddText prints them with the current culture's number
        // format.
        AddColumn(ref szOutputString, targ.IncomeSubjectToTax.Double);
        AddColumn(ref szOutputString, targ.WageBase.Double);
        AddColumn(ref szOutputString, targ.TipsWageBase.Double);
        AddColumn(ref szOutputString, getRealFullAccountName((FenriVex.Account)targ.Account));
        AddColumn(ref szOutputString, targ.Class.FullName);
        AddColumn(ref szOutputString, targ.UnitPrice.Double);
        AddColumn(ref szOutputString, targ.Amount.Double);
        AddColumn(ref szOutputString, employee.sourceFirstName);
        AddColumn(ref szOutputString, employee.sourceMI);
        AddColumn(ref szOutputString, employee.sourceLast);

        // Type 0 is both "Salary" and the default of an unfilled piRecord. When payroll item
        // access failed, this blanks the column instead of printing "Salary" for every line.
        if (payrollItem.payItemType == 0 && payrollItemRightsIssue)
        {
            AddColumn(ref szOutputString, "");
        }
        else
        {
            AddColumn(ref szOutputString, getPayrollItemTypeText(ref payrollItem));
        }

        // Duration is divided by 3600, so 5400 prints as 1.5. The sick and vacation balances later
        // are scaled the same way.
        AddColumn(ref szOutputString, targ.Duration / 3600d);
        AddColumn(ref szOutputString, targ.Quantity.Double);

        // Customers and jobs both print as "Customer". Unknown name types print blank but still
        // fill the column.
        switch (employee.Type)
        {
            case FenriVex.QBNameType.ntCUSTOMER:
            case FenriVex.QBNameType.ntJOB:
                AddColumn(ref szOutputString, "Customer");
                break;
            case FenriVex.QBNameType.ntVENDOR:
                AddColumn(ref szOutputString, "Vendor");
                break;
            case FenriVex.QBNameType.ntEMPLOYEE:
                AddColumn(ref szOutputString, "Employee");
                break;
            case FenriVex.QBNameType.ntPAYEE:
                AddColumn(ref szOutputString, "Payee");
                break;
            default:
                AddColumn(ref szOutputString, "");
                break;
        }

        AddColumn(ref szOutputString, getTaxTrackingName(ref payrollItem));

        // The checks run in this order, and the first match wins. A rights failure gives blank.
        // Then employee-side records, item types 0, 3, 4 and 12 (Salary, Addition, Deduction and
        // Bonus in getPayrollItemTypeText) and tax tracking 1 or 4 (Compensation and Reported
        // Tips) all give "Employee". Anything else is "Company".
        if (payrollItemRightsIssue)
        {
            AddColumn(ref szOutputString, "");
        }
        else if (payrollItem.IsEmployeeRec)
        {
            AddColumn(ref szOutputString, "Employee");
        }
        else if (payrollItem.payItemType == 3 || payrollItem.payItemType == 4 || payrollItem.payItemType == 12 || payrollItem.payItemType == 0)
        {
            AddColumn(ref szOutputString, "Employee");
        }
        else if (payrollItem.TaxTracking == 1 || payrollItem.TaxTracking == 4)
        {
            AddColumn(ref szOutputString, "Employee");
        }
        else
        {
            AddColumn(ref szOutputString, "Company");
        }

        AddColumn(ref szOutputString, targ.masterRecordNumber);

        // A state-level record prints its state code, and item type 6 (Federal Tax) prints "FED".
        // Otherwise the column falls back to the jurisdiction set by setLocalTaxJurisdiction, or
        // blank.
        if (payrollItem.isStateRec)
        {
            AddColumn(ref szOutputString, getStateName(ref payrollItem.state));
        }
        else if (payrollItem.payItemType == 6)
        {
            AddColumn(ref szOutputString, "FED");
        }
        else if (!string.IsNullOrEmpty(payrollItem.localJurisdiction))
        {
            AddColumn(ref szOutputString, payrollItem.localJurisdiction);
        }
        else
        {
            AddColumn(ref szOutputString, "");
        }

        AddColumn(ref szOutputString, payrollItem.agency);
        if (string.IsNullOrEmpty(payrollItem.agencyID))
        {
            AddColumn(ref szOutputString, "");
        }
        else
        {
            // The ="..." wrapper makes a spreadsheet opening the output treat the ID as text,
            // which keeps leading zeros that number parsing would drop.
            AddColumn(ref szOutputString, "=\"" + payrollItem.agencyID + "\"");
        }
        // A tax table ID of 0 prints as blank instead of "0".
        if (payrollItem.taxTableID == 0)
        {
            AddColumn(ref szOutputString, "");
        }
        else
        {
            AddColumn(ref szOutputString, payrollItem.taxTableID);
        }

        AddColumn(ref szOutputString, employee.eeNumber);
        AddColumn(ref szOutputString, employee.addr1);
        AddColumn(ref szOutputString, employee.addr2);
        AddColumn(ref szOutputString, employee.city);
        AddColumn(ref szOutputString, employee.state);
        // Strings.Trim returns "" for null, so a missing ZIP prints blank. A present ZIP is
        // wrapped as text so "02134" keeps its leading zero.
        if (Strings.Trim(employee.ZIP) == "")
        {
            AddColumn(ref szOutputString, "");
        }
        else
        {
            AddColumn(ref szOutputString, "=\"" + employee.ZIP + "\"");
        }
        AddColumn(ref szOutputString, employee.subType);

        // The four date columns apply only to employees. Other name types get four blanks, which
        // keeps the column count equal to the header's.
        if (employee.Type == FenriVex.QBNameType.ntEMPLOYEE)
        {
            AddColumn(ref szOutputString, FormatDateOrBlank(employee.birthDate));
            AddColumn(ref szOutputString, FormatDateOrBlank(employee.hireDate));
            AddColumn(ref szOutputString, FormatDateOrBlank(employee.terminateDate));
            AddColumn(ref szOutputString, FormatDateOrBlank(employee.lastPayDate));
        }
        else
        {
            for (int index = 1; index <= 4; index++)
            {
                AddColumn(ref szOutputString, "");
            }
        }

        AddColumn(ref szOutputString, employee.email);
        AddColumn(ref szOutputString, employee.eeGender);
        AddColumn(ref szOutputString, employee.eeHasPensionPlan);
        AddColumn(ref szOutputString, GetAccountType(targ.Account.Type));
        AddColumn(ref szOutputString, payrollItem.piRecNum);
        AddColumn(ref szOutputString, payrollItem.taxesAffected);

        // The nineteen tax setup columns read taxFedSetup and taxStateSetup, which only employee
        // records use here. For other types the loop below writes exactly nineteen blanks in their
        // place.
        if (employee.Type == FenriVex.QBNameType.ntEMPLOYEE)
        {
            AddColumn(ref szOutputString, employee.balanceSick / 3600d);
            AddColumn(ref szOutputString, employee.balanceVacation / 3600d);
            // Both filing statuses are looked up with the state of residence, and the last
            // argument tells getFilingStatus whether the federal or the state status is wanted.
            AddColumn(ref szOutputString, getFilingStatus(employee.taxFedSetup.FilingStatus, employee.taxStateSetup.StateLived, "FED"));
            AddColumn(ref szOutputString, employee.taxFedSetup.Allowances);
            AddColumn(ref szOutputString, employee.taxFedSetup.get_Extra().Amount);
            AddColumn(ref szOutputString, employee.taxFedSetup.SubjectToAEIC);
            AddColumn(ref szOutputString, employee.taxFedSetup.SubjectToFUTA);
            AddColumn(ref szOutputString, employee.taxFedSetup.SubjectToMCARE);
            AddColumn(ref szOutputString, employee.taxFedSetup.SubjectToSSEC);
            AddColumn(ref szOutputString, getFilingStatus(employee.taxStateSetup.StateFilingStatus, employee.taxStateSetup.StateLived, "STATE"));
            AddColumn(ref szOutputString, employee.taxStateSetup.StateAllowances);
            AddColumn(ref szOutputString, employee.taxStateSetup.StateExtra.Amount);
            AddColumn(ref szOutputString, employee.taxStateSetup.SubjectToSDI);
            AddColumn(ref szOutputString, employee.taxStateSetup.SubjectToSUI);
            // The state values are copied into a local because getStateName takes a ref argument,
            // and C# cannot pass a property by ref.
            FenriVex.QBState stateCode = employee.taxStateSetup.StateWorked;
            AddColumn(ref szOutputString, getStateName(ref stateCode));
            stateCode = employee.taxStateSetup.StateLived;
            AddColumn(ref szOutputString, getStateName(ref stateCode));
            // Each misc field is decoded according to the state of residence and its field number,
            // as getMiscStateStatus does.
            AddColumn(ref szOutputString, getMiscStateStatus(employee.taxStateSetup.StateLived, employee.taxStateSetup.Misc1, 1));
            AddColumn(ref szOutputString, getMiscStateStatus(employee.taxStateSetup.StateLived, employee.taxStateSetup.Misc2, 2));
            AddColumn(ref szOutputString, getMiscStateStatus(employee.taxStateSetup.StateLived, employee.taxStateSetup.Misc3, 3));
        }
        else
        {
            for (int index = 1; index <= 19; index++)
            {
                AddColumn(ref szOutputString, "");
            }
        }

        AddColumn(ref szOutputString, payrollItem.payItemSpecialType);
        AddColumn(ref szOutputString, payrollItem.otFactor);
        AddColumn(ref szOutputString, detail.payPeriodStart.ToString("d"));
        AddColumn(ref szOutputString, detail.payPeriodEnd.ToString("d"));

        // The custom fields use indexes 1 to 15, and index 0 is never read. A numeric value that
        // starts with "0", such as "00123", is written as ="00123" so the leading zeros survive.
        // "123" is written plain. The check reads the untrimmed value, so " 012" starts with a
        // space and is also written plain.
        for (int index = 1; index <= 15; index++)
        {
            string customValue = employee.cfields[index];
            if (Versioned.IsNumeric(customValue) && Strings.Left(customValue, 1) == "0")
            {
                AddColumn(ref szOutputString, "=\"" + Strings.Trim(customValue) + "\"");
            }
            else
            {
                AddColumn(ref szOutputString, Strings.Trim(customValue));
            }
        }

        // Dropping the last NUL leaves exactly one separator between columns, matching the header.
        RemoveTrailingSeparator(ref szOutputString);
    }

    /// <summary>
    /// Turns a raw state misc field into display text, depending on the state and field number. The
    /// raw value is returned unchanged unless it is numeric and a rule below applies. For example,
    /// AZ field 1 "2500" becomes "2.5%".
    /// </summary>
    public static string getMiscStateStatus(FenriVex.QBState stateCode, string valS, int fieldNum)
    {
        string result = valS;
        bool isNumeric = Versioned.IsNumeric(valS);
        switch (stateCode)
        {
            case FenriVex.QBState.stateAZ:
            case FenriVex.QBState.stateMI:
            case FenriVex.QBState.stateNE:
            case FenriVex.QBState.stateVT:
                // Stored in thousandths of a percent: the integer is divided by 1000 and a "%" is
                // appended.
                if (fieldNum == 1 && isNumeric)
                {
                    result = Conversions.ToString(Conversions.ToInteger(valS) / 1000d) + "%";
                }
                break;
            case FenriVex.QBState.StateID:
            case FenriVex.QBState.stateWV:
                // Only 0 and 1 are translated, and any other numeric value keeps its raw text.
                if (fieldNum == 1 && isNumeric)
                {
                    if (Conversions.ToDouble(valS) == 0d)
                    {
                        result = "No";
                    }
                    else if (Conversions.ToDouble(valS) == 1d)
                    {
                        result = "Yes";
                    }
                }
                break;
            case FenriVex.QBState.stateMD:
                // For MD, field 1 uses 100000 as the Yes value, while field 2 follows the
                // thousandths-of-a-percent rule.
                if (fieldNum == 1 && isNumeric)
                {
                    if (Conversions.ToDouble(valS) == 0d)
                    {
                        result = "No";
                    }
                    else if (Conversions.ToDouble(valS) == 100000d)
                    {
                        result = "Yes";
                    }
                }
                else if (fieldNum == 2 && isNumeric)
                {
                    result = Conversions.ToString(Conversions.ToInteger(valS) / 1000d) + "%";
                }
                break;
            case FenriVex.QBState.stateNJ:
                if (fieldNum == 1 && isNumeric)
                {
                    // Codes 1 to 5 map to Rate A to Rate E. Other integers fall through and leave
                    // the raw text.
                    switch (Conversions.ToInteger(valS))
                    {
                        case 1: result = "Rate A"; break;
                        case 2: result = "Rate B"; break;
                        case 3: result = "Rate C"; break;
                        case 4: result = "Rate D"; break;
                        case 5: result = "Rate E"; break;
                    }
                }
                break;
            case FenriVex.QBState.statePR:
                if (fieldNum == 1 && isNumeric)
                {
                    // Divided by 100, with no percent sign, so "150" becomes "1.5".
                    result = Conversions.ToString(Conversions.ToInteger(valS) / 100d);
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Maps a payroll item's tax tracking code to a label. Codes 0, 3 and 49 also look at
    /// taxTableID and IsEmployeeRec to pick "Other Tax" or "Company Paid Other Tax". Codes not
    /// listed, such as 16, give "Unknown Type 16".
    /// </summary>
    private static string getTaxTrackingName(ref piRecord payrollItem)
    {
        switch (payrollItem.TaxTracking)
        {
            case 0:
                // Code 0 is also the default of an unfilled record, so after a rights failure it
                // prints blank instead of "None" or an other-tax label.
                if (payrollItemRightsIssue) return "";
                if (payrollItem.taxTableID == 0) return "None";
                return payrollItem.IsEmployeeRec ? "Other Tax" : "Company Paid Other Tax";
            case 1: return "Compensation";
            case 2: return "Non Taxable Sick Pay";
            case 3:
                if (payrollItem.taxTableID == 0) return "Other";
                return payrollItem.IsEmployeeRec ? "Other Tax" : "Company Paid Other Tax";
            case 4: return "Reported Tips";
            case 5: return "AEIC";
            case 6: return "Dependent Care Flex Spend";
            case 7: return "457 Distribution";
            case 8: return "Non-Qualified Plan Distribution";
            case 9: return "Fringe Benefit";
            case 10: return "Other Moving Expense";
            case 11: return "401-k";
            case 12: return "403-b";
            case 13: return "408-k";
            case 14: return "457";
            case 15: return "501-c";
            case 17: return "Local Tax";
            case 19: return "Local Tax";
            case 20: return "Federal Withholding";
            case 22: return "Social Security Employee";
            case 23: return "Medicare Employee";
            case 26: return "State Withholding";
            case 27: return "SDI Employee";
            case 28: return "SUI Employee";
            case 29: return "Qualified Moving Expense";
            case 31: return "State Withholding";
            case 40: return "Social Security Company";
            case 41: return "Medicare Company";
            case 42: return "SDI Company";
            case 43: return "SUI Company";
            case 44: return "FUTA";
            case 45: return "Medical Savings Benefit";
            case 46: return "Simple IRA";
            case 47: return "Adoption Benefits";
            case 48: return "Dependent Care Addition";
            case 49: return payrollItem.IsEmployeeRec ? "Other Tax" : "Company Paid Other Tax";
            case 50: return "Taxable Group Term Life";
            case 51: return "Allocated Tips";
            case 52: return "Medical Care Flex Spend";
            case 53: return "Premium Only Plan";
            case 54: return "SCorp Medical Premium";
            case 55: return "Secondary Loc. Tax";
            case 56: return "HSA (Obsolete)";
            case 57: return "Roth 401(k)";
            case 58: return "Roth 403(b)";
            case 59: return "New Tracking Type 6";
            case 60: return "HSA Company Taxable";
            case 61: return "HSA Company NonTaxable";
            case 62: return "HSA Employee Taxable";
            case 63: return "HSA Employee NonTaxable";
            case 64: return "Roth 457-b";
            case 65: return "401-k Co Match";
            case 66: return "403-b Co Match";
            case 67: return "457-b Co Match";
            case 68: return "408-k(6) Co Match";
            case 69: return "SIMPLE IRA Co Match";
            case 70: return "Health Coverage Cost";
            case 71: return "Medicare Additional Tax";
            case 72: return "New Tracking Type 19";
            case 73: return "New Tracking Type 20";
            default: return "Unknown Type " + Conversions.ToString(payrollItem.TaxTracking);
        }
    }

    /// <summary>
    /// Same label as getTaxTrackingName, except that locality 196 replaces it with "Federal Cobra
    /// Credit" whatever the tracking code is.
    /// </summary>
    public static string getTaxTrackingText(ref piRecord payrollItem)
    {
        string text = getTaxTrackingName(ref payrollItem);
        if (payrollItem.locality == 196)
        {
            text = "Federal Cobra Credit";
        }
        return text;
    }

    /// <summary>
    /// Finds the custom W2 code an employee has assigned to a payroll item by exact, case-sensitive
    /// name match. The scan starts one past the lower bound, at index 1, and stops at the first
    /// match or the first empty name, so entries are expected to be packed from index 1. A blank
    /// item name returns "". custW2Item must be allocated by empRecord.Initialize, or reading its
    /// bounds throws NullReferenceException.
    /// </summary>
    public static string getW2CodeForItem(ref empRecord employee, ref piRecord payrollItem)
    {
        string code = "";
        if (!string.IsNullOrEmpty(payrollItem.FullName))
        {
            int lastIndex = employee.custW2Item.GetUpperBound(0);
            for (int index = employee.custW2Item.GetLowerBound(0) + 1; index <= lastIndex; index++)
            {
                if (employee.custW2Item[index].pItemName == payrollItem.FullName)
                {
                    code = employee.custW2Item[index].w2Code;
                    break;
                }
                if (string.IsNullOrEmpty(employee.custW2Item[index].pItemName))
                {
                    break;
                }
            }
        }
        return code;
    }

    /// <summary>
    /// Plain enum-to-text mapping. Values not listed give "Unknown".
    /// </summary>
    public static string getLinkTypeText(ref FenriVex.QBLinkType linkType)
    {
        switch (linkType)
        {
            case FenriVex.QBLinkType.linkTypeARCCRefundToCreditMemo: return "ARCCRefundToCreditMemo";
            case FenriVex.QBLinkType.linkTypeARCCRefundToJournalEntry: return "ARCCRefundToJournalEntry";
            case FenriVex.QBLinkType.linkTypeARCCRefundToPayment: return "ARCCRefundToPayment";
            case FenriVex.QBLinkType.linkTypeBillToCheck: return "BillToCheck";
            case FenriVex.QBLinkType.linkTypeBillToCredit: return "BillToCredit";
            case FenriVex.QBLinkType.linkTypeBillToCreditCard: return "BillToCreditCard";
            case FenriVex.QBLinkType.linkTypeBillToCreditLine: return "BillToCreditLine";
            case FenriVex.QBLinkType.linkTypeBillToDiscount: return "BillToDiscount";
            case FenriVex.QBLinkType.linkTypeCreditLineToDiscountLine: return "CreditLineToDiscountLine";
            case FenriVex.QBLinkType.linkTypeDepositToPayment: return "DepositToPayment";
            case FenriVex.QBLinkType.linkTypeGiroToCheck: return "GiroToCheck";
            case FenriVex.QBLinkType.linkTypeInvoiceToCreditLine: return "InvoiceToCreditLine";
            case FenriVex.QBLinkType.linkTypeInvoiceToCreditMemo: return "InvoiceToCreditMemo";
            case FenriVex.QBLinkType.linkTypeInvoiceToDiscount: return "InvoiceToDiscount";
            case FenriVex.QBLinkType.linkTypeInvoiceToDiscountLine: return "InvoiceToDiscountLine";
            case FenriVex.QBLinkType.linkTypeInvoiceToEstimateAmount: return "InvoiceToEstimateAmount";
            case FenriVex.QBLinkType.linkTypeInvoiceToEstimateQuantity: return "InvoiceToEstimateQuantity";
            case FenriVex.QBLinkType.linkTypeInvoiceToPayment: return "InvoiceToPayment";
            case FenriVex.QBLinkType.linkTypeInvoiceToPaymentLine: return "InvoiceToPaymentLine";
            case FenriVex.QBLinkType.linkTypeInvoiceToSalesOrderAmount: return "InvoiceToSalesOrderAmount";
            case FenriVex.QBLinkType.linkTypeInvoiceToSalesOrderQuantity: return "InvoiceToSalesOrderQuantity";
            case FenriVex.QBLinkType.linkTypeJournalEntryToCreditMemo: return "JournalEntryToCreditMemo";
            case FenriVex.QBLinkType.linkTypePurchaseOrderToReceipt: return "PurchaseOrderToReceipt";
            case FenriVex.QBLinkType.linkTypeRefundCheckToCreditMemo: return "RefundCheckToCreditMemo";
            case FenriVex.QBLinkType.linkTypeRefundCheckToPayment: return "RefundCheckToPayment";
            default: return "Unknown";
        }
    }

    /// <summary>
    /// Returns the status text boxed as object. Values not listed give an empty string.
    /// </summary>
    public static object getJobStatusString(ref FenriVex.QBJobStatus jobStatus)
    {
        switch (jobStatus)
        {
            case FenriVex.QBJobStatus.jsAWARDED: return "Awarded";
            case FenriVex.QBJobStatus.jsCLOSED: return "Closed";
            case FenriVex.QBJobStatus.jsINPROGRESS: return "In progress";
            case FenriVex.QBJobStatus.jsNONE: return "None";
            case FenriVex.QBJobStatus.jsNOTAWARDED: return "Not awarded";
            case FenriVex.QBJobStatus.jsPENDING: return "Pending";
            default: return "";
        }
    }

    /// <summary>
    /// Employee type enum to text. Values not listed give "".
    /// </summary>
    public static string getEEType(ref FenriVex.QBEmployeeTypeType pyPeriod)
    {
        switch (pyPeriod)
        {
            case FenriVex.QBEmployeeTypeType.ettOFFICER: return "Officer";
            case FenriVex.QBEmployeeTypeType.ettOWNER: return "Owner";
            case FenriVex.QBEmployeeTypeType.ettREGULAR: return "Regular";
            case FenriVex.QBEmployeeTypeType.ettREP: return "Rep";
            case FenriVex.QBEmployeeTypeType.ettSTATUTORY: return "Statutory";
            default: return "";
        }
    }

    /// <summary>
    /// Account type 1 is Checking and 2 is Savings. Any other number gives "".
    /// </summary>
    public static string getDDBankType(ref int acctType)
    {
        switch (acctType)
        {
            case 1: return "Checking";
            case 2: return "Savings";
            default: return "";
        }
    }

    /// <summary>
    /// Pay period enum to text. Values not listed give "".
    /// </summary>
    public static string getEEPayPeriod(ref FenriVex.QBEmployeePayPeriodType pyPeriod)
    {
        switch (pyPeriod)
        {
            case FenriVex.QBEmployeePayPeriodType.epptBIWEEKLY: return "BiWeekly";
            case FenriVex.QBEmployeePayPeriodType.epptDAILY: return "Daily";
            case FenriVex.QBEmployeePayPeriodType.epptMONTHLY: return "Monthly";
            case FenriVex.QBEmployeePayPeriodType.epptQUARTERLY: return "Quarterly";
            case FenriVex.QBEmployeePayPeriodType.epptSEMIMONTHLY: return "SemiMonthly";
            case FenriVex.QBEmployeePayPeriodType.epptWEEKLY: return "Weekly";
            case FenriVex.QBEmployeePayPeriodType.epptYEARLY: return "Yearly";
            default: return "";
        }
    }

    /// <summary>
    /// Sorts transaction types into two groups: one labeled "Detail" and one labeled "Source".
    /// Types in neither list give "None".
    /// </summary>
    public static string getJobNameType(ref FenriVex.TransactionType transType)
    {
        switch (transType.Type)
        {
            case FenriVex.TransactionTypeID.ttCREDITCARD:
            case FenriVex.TransactionTypeID.ttDEPOSIT:
            case FenriVex.TransactionTypeID.ttCHECK:
            case FenriVex.TransactionTypeID.ttGENERALJOURNAL:
            case FenriVex.TransactionTypeID.ttBILL:
            case FenriVex.TransactionTypeID.ttCREDITCARDREFUND:
            case FenriVex.TransactionTypeID.ttBILLREFUND:
            case FenriVex.TransactionTypeID.ttBEGINBALCHECK:
            case FenriVex.TransactionTypeID.ttPURCHASEORDER:
            case FenriVex.TransactionTypeID.ttITEMRECEIPT:
            case FenriVex.TransactionTypeID.ttPAYCHECK:
                return "Detail";
            case FenriVex.TransactionTypeID.ttINVOICE:
            case FenriVex.TransactionTypeID.ttCASHSALE:
            case FenriVex.TransactionTypeID.ttCREDITMEMO:
            case FenriVex.TransactionTypeID.ttRECEIVEDPAYMENT:
            case FenriVex.TransactionTypeID.ttESTIMATE:
            case FenriVex.TransactionTypeID.ttSTATEMENTCHARGE:
            case FenriVex.TransactionTypeID.ttSALESORDER:
                return "Source";
            default:
                return "None";
        }
    }

    /// <summary>
    /// Text comparison makes the SKU prefix test case-insensitive.
    /// </summary>
    public static bool IfEnterpriseSKU(ref FenriVex.Application qb)
    {
        string prefix = "bel";
        CompareMethod compare = CompareMethod.Text;
        return StringStartsWith(qb.ProductSKUName, ref prefix, ref compare);
    }

    /// <summary>
    /// Compares the first Len(CheckFor) characters of strValue with CheckFor. A prefix longer than
    /// the value returns false. Strings.Len counts null as 0, so a null value with a non-empty
    /// prefix is false. An empty prefix always returns true. The default Binary compare is
    /// case-sensitive.
    /// </summary>
    public static bool StringStartsWith(string strValue, ref string CheckFor, [Optional] [DefaultParameterValue(CompareMethod.Binary)] ref CompareMethod CompareType)
    {
        bool result = false;
        int length = Strings.Len(CheckFor);
        if (length <= Strings.Len(strValue))
        {
            result = Strings.StrComp(Strings.Left(strValue, length), CheckFor, CompareType) == 0;
        }
        return result;
    }

    /// <summary>
    /// Reads the current VB Err state, so it must run before that state is cleared. Both
    /// checkRightsAndNotify overloads call it inside their error checks.
    /// </summary>
    private static void showPermissionCheckError()
    {
        Interaction.MsgBox("There was an error attempting to check permissions for this feature.\r\n" + Conversions.ToString(Information.Err().Number) + " " + Information.Err().Description, MsgBoxStyle.OkOnly, "FenriVex Reports");
    }

    /// <summary>
    /// Decides whether the current qbQueryType may run, and shows a message when it may not.
    /// List-style queries pass without any check. The payroll list needs payroll View and Print.
    /// Enterprise other queries need both Print and View on sensitive reports. Non-enterprise
    /// queries, including the payroll list, need sensitive reports Print. isEnterprise must already
    /// be set by the caller.
    /// </summary>
    private static bool hasRightsForQuery(FenriVex.Permissions permissions)
    {
        switch (qbQueryType)
        {
            case "qbCOA":
            case "qbPayrollItems":
            case "qbEmployees":
            case "qbNames":
            case "qbVendorNames":
            case "qbCustomerNames":
            case "qbEmployeeNames":
            case "qbOtherNames":
            case "qbClasses":
            case "qbSalesItems":
            case "qbTimeRecords":
            case "qbTerms":
            case "qbPaySchedules":
            case "qbTripRecords":
                return true;
        }

        bool isPayrollList = qbQueryType == "qbPayrollList";
        bool canView = true;
        bool canPrint = true;
        if (isPayrollList)
        {
            canView = permissions.AllowedTo(FenriVex.QBPermissionsArea.permAreaPayroll, FenriVex.QBPermissionsAction.permActionView);
            canPrint = permissions.AllowedTo(FenriVex.QBPermissionsArea.permAreaPayroll, FenriVex.QBPermissionsAction.permActionPrint);
        }

        // In enterprise mode the payroll list needs no report permission at all. View is tested
        // only when Print passed, so a missing Print stops the test there.
        bool canReport;
        if (isEnterprise)
        {
            if (isPayrollList)
            {
                canReport = true;
            }
            else
            {
                canReport = permissions.AllowedTo(FenriVex.QBPermissionsArea.permAreaSensitiveReports, FenriVex.QBPermissionsAction.permActionPrint);
                if (canReport)
                {
                    canReport = permissions.AllowedTo(FenriVex.QBPermissionsArea.permAreaSensitiveReports, FenriVex.QBPermissionsAction.permActionView);
                }
            }
        }
        else
        {
            canReport = permissions.AllowedTo(FenriVex.QBPermissionsArea.permAreaSensitiveReports, FenriVex.QBPermissionsAction.permActionPrint);
        }

        // Any single missing permission blocks the query, and the message wording depends on
        // isEnterprise.
        if (!canView || !canPrint || !canReport)
        {
            string message = isEnterprise
                ? "Missing permissions to Employees & Payroll and/or Reports. Results will not be generated."
                : "Missing permissions to Employees & Payroll and/or Sensitive Reporting. Results will not be generated.";
            showRightsFailureMessage(ref message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Attaches to the current company file, reads its permissions through ICompanyFile2, sets
    /// isEnterprise from the product SKU and then checks the query. Any exception or VB error gives
    /// a permission error message and false.
    /// </summary>
    public static bool checkRightsAndNotify(ref FenriVex.Application m_qbApp)
    {
        // Err is cleared first so an error left over from earlier code does not trigger the error
        // message below.
        Information.Err().Clear();
        ProjectData.ClearProjectError();
        bool hasRights = false;
        try
        {
            FenriVex.Permissions permissions = (FenriVex.Permissions)((FenriVex.ICompanyFile2)m_qbApp.AddInGoodies.AttachToCurrentCompany()).Permissions;
            isEnterprise = IfEnterpriseSKU(ref m_qbApp);
            hasRights = hasRightsForQuery(permissions);
            if (Information.Err().Number != 0)
            {
                showPermissionCheckError();
                hasRights = false;
            }
        }
        catch (Exception ex)
        {
            // SetProjectError copies the exception into Err, so Err().Number is normally non-zero
            // here and the user sees its number and description. hasRights is still false because
            // the assignment in the try block never completed.
            ProjectData.SetProjectError(ex);
            if (Information.Err().Number != 0)
            {
                showPermissionCheckError();
                hasRights = false;
            }
            ProjectData.ClearProjectError();
        }
        return hasRights;
    }

    /// <summary>
    /// Does the same check for a company file that is already attached and an SKU passed in as
    /// text. This overload only ever sets isEnterprise to true.
    /// </summary>
    public static bool checkRightsAndNotify(ref FenriVex.ICompanyFile cf, string productSku)
    {
        Information.Err().Clear();
        ProjectData.ClearProjectError();
        bool hasRights = false;
        try
        {
            FenriVex.Permissions permissions = (FenriVex.Permissions)((FenriVex.ICompanyFile2)cf).Permissions;
            string prefix = "bel";
            CompareMethod compare = CompareMethod.Text;
            if (StringStartsWith(productSku, ref prefix, ref compare))
            {
                isEnterprise = true;
            }
            hasRights = hasRightsForQuery(permissions);
            if (Information.Err().Number != 0)
            {
                showPermissionCheckError();
                hasRights = false;
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            if (Information.Err().Number != 0)
            {
                showPermissionCheckError();
                hasRights = false;
            }
            ProjectData.ClearProjectError();
        }
        return hasRights;
    }

    /// <summary>
    /// Maps a payroll item type code to text. Type 10 uses the level set by
    /// setLocalTaxJurisdiction. For example, locality 196 sets "Federal Tax", so the item prints as
    /// "Federal Tax". A blank or "Local Tax" level prints "Local Tax". Codes not listed give "".
    /// </summary>
    public static string getPayrollItemTypeText(ref piRecord payrollItem)
    {
        switch (payrollItem.payItemType)
        {
            case 0: return "Salary";
            case 1: return "Hourly salary";
            case 2: return "Commission";
            case 3: return "Addition";
            case 4: return "Deduction";
            case 5: return "Company Contribution";
            case 6: return "Federal Tax";
            case 7: return "State Tax";
            case 8: return "SDI";
            case 9: return "SUI";
            case 10:
                if (payrollItem.localTaxLevel == "State Tax") return "State Tax";
                if (payrollItem.localTaxLevel == "Federal Tax") return "Federal Tax";
                return "Local Tax";
            case 11: return "Direct Deposit";
            case 12: return "Bonus";
            default: return "";
        }
    }

    /// <summary>
    /// Special payroll item types to text. Types not listed give "".
    /// </summary>
    public static string getPayrollItemSpecialTypeText(ref FenriVex.QBPayrollItemSpecialType thisType)
    {
        switch (thisType)
        {
            case FenriVex.QBPayrollItemSpecialType.pistAEIC: return "AEIC";
            case FenriVex.QBPayrollItemSpecialType.pistCOMCARE: return "Medicare Company";
            case FenriVex.QBPayrollItemSpecialType.pistCOSSEC: return "Social Security Company";
            case FenriVex.QBPayrollItemSpecialType.pistEEMCARE: return "Medicare Employee";
            case FenriVex.QBPayrollItemSpecialType.pistEESSEC: return "Social Security Employee";
            case FenriVex.QBPayrollItemSpecialType.pistFEDTAX: return "Federal Withholding";
            case FenriVex.QBPayrollItemSpecialType.pistFUTA: return "Federal Unemployment";
            case FenriVex.QBPayrollItemSpecialType.pistSALARY: return "Salary";
            case FenriVex.QBPayrollItemSpecialType.pistSICK_HOURLY: return "Sick Hourly";
            case FenriVex.QBPayrollItemSpecialType.pistSICK_SALARY: return "Sick Salary";
            case FenriVex.QBPayrollItemSpecialType.pistVAC_HOURLY: return "Vacation Hourly";
            case FenriVex.QBPayrollItemSpecialType.pistVAC_SALARY: return "Vacation Salary";
            case FenriVex.QBPayrollItemSpecialType.pistDIRDEP: return "Direct Deposit";
            default: return "";
        }
    }

    /// <summary>
    /// Cached data for one name record. cfields and custW2Item are null until Initialize runs.
    /// Copying the struct copies the array references, not the arrays, so copies share custom field
    /// contents.
    /// </summary>
    public struct empRecord
    {
        public int employeeRecNum;
        public string sourceName;
        public string ssnTaxID;
        public string sourceFirstName;
        public string sourceMI;
        public string sourceLast;
        public FenriVex.QBNameType Type;
        public string addrSalutation1;
        public string addrSalutation2;
        public string addr1;
        public string addr2;
        public string city;
        public string state;
        public string ZIP;
        public string country;
        public string countryCalculated;
        public string SaddrSalutation1;
        public string SaddrSalutation2;
        public string Saddr1;
        public string Saddr2;
        public string Scity;
        public string Sstate;
        public string Szip;
        public string Scountry;
        public string ScountryCalculated;
        public string eeNumber;
        /// <summary>
        /// VBFixedArray(15) means upper bound 15, so there are 16 elements. CreateLine reads
        /// indexes 1 to 15.
        /// </summary>
        [VBFixedArray(15)]
        public string[] cfields;
        public string subType;
        public DateTime birthDate;
        public DateTime hireDate;
        public DateTime terminateDate;
        public DateTime lastPayDate;
        public bool is1099Vendor;
        public string email;
        public string eeGender;
        public bool eeHasPensionPlan;
        public string companyName;
        public double nameBalance;
        public string contact1;
        public string contact2;
        public string phone1;
        public string phone2;
        /// <summary>
        /// Upper bound 12 gives 13 elements. getW2CodeForItem starts at index 1 and treats the
        /// first empty name as the end.
        /// </summary>
        [VBFixedArray(12)]
        public customW2Item[] custW2Item;
        public double balanceVacation;
        public double balanceSick;
        public FenriVex.IFederalTax3 taxFedSetup;
        public FenriVex.IStateTax taxStateSetup;
        public bool isHidden;
        public short seasonalEmp;
        public short partTimeEmp;
        public string SOC;

        /// <summary>
        /// Allocates the arrays to match their VBFixedArray bounds and clears the tax setup
        /// references. It must run before cfields or custW2Item are read.
        /// </summary>
        public void Initialize()
        {
            cfields = new string[16];
            custW2Item = new customW2Item[13];
            taxFedSetup = null;
            taxStateSetup = null;
        }
    }

    public struct cfNameLabelArray
    {
        public string cfLabel;
        public bool inclVendor;
        public bool inclCustomer;
        public bool inclEmployee;
    }

    public struct myQBRptLineItem
    {
        public string key;
        public object sumByFieldName;
        public double amount;
        public double Debit;
        public double Credit;
        public double wageBase;
        public double tipsWagebase;
        public double ISTT;
        public double qty;
        public double hours;
        public double openBalance;
    }

    public struct parsedAddress
    {
        public string salutation1;
        public string salutation2;
        public string street1;
        public string street2;
        public string city;
        public string state;
        public string ZIP;
        public string country;
        public string calcedCountry;
    }

    /// <summary>
    /// Cached per-transaction detail. The address blocks and custom name fields are allocated only
    /// by Initialize.
    /// </summary>
    public struct dnRecord
    {
        public int masterRecordNumber;
        public string transactionDocumentNumber;
        public string sourceAccount;
        public FenriVex.QBAccountType sourceAccountType;
        public string repFullName;
        public string shipVia;
        public DateTime shipDate;
        public string FOB;
        public string PONumber;
        public string transPmtMethod;
        public float accruedSick;
        public float accruedVacation;
        public DateTime payPeriodStart;
        public DateTime payPeriodEnd;
        public addressBlock AddressBillingBlock;
        public parsedAddress AddressBillingParsed;
        public addressBlock AddressShippingBlock;
        public parsedAddress AddressShippingParsed;
        public string terms;
        /// <summary>
        /// Upper bound 29 gives 30 elements, equal to size_of_custom_name_fields.
        /// </summary>
        [VBFixedArray(29)]
        public string[] customNameFields;
        public string Other;
        public string Other2;

        /// <summary>
        /// The address blocks are fields, so calling Initialize on them changes the stored structs
        /// in place and not a copy.
        /// </summary>
        public void Initialize()
        {
            AddressBillingBlock.Initialize();
            AddressShippingBlock.Initialize();
            customNameFields = new string[30];
        }
    }

    /// <summary>
    /// Upper bound 5 gives 6 line slots once Initialize has run. Before that, lines is null.
    /// </summary>
    public struct addressBlock
    {
        [VBFixedArray(5)]
        public string[] lines;

        public void Initialize()
        {
            lines = new string[6];
        }
    }

    public struct customW2Item
    {
        public string w2Code;
        public string pItemName;
    }

    /// <summary>
    /// Cached payroll item data. It has no Initialize method, and its defaults matter elsewhere:
    /// payItemType 0 reads as "Salary", TaxTracking 0 as "None", and taxTableID 0 prints blank.
    /// localJurisdiction and localTaxLevel stay null until setLocalTaxJurisdiction fills them.
    /// </summary>
    public struct piRecord
    {
        public int piRecNum;
        public string FullName;
        public int payItemType;
        public int TaxTracking;
        public bool IsEmployeeRec;
        public string payItemSpecialType;
        public bool isStateRec;
        /// <summary>
        /// Zero means no locality. setLocalTaxJurisdiction then leaves both local fields empty.
        /// </summary>
        public short locality;
        public string agencyID;
        public string agency;
        public FenriVex.QBState state;
        public string localJurisdiction;
        public string localTaxLevel;
        public short taxTableID;
        public string taxesAffected;
        public string otFactor;
        public string earningsType;
    }
}
