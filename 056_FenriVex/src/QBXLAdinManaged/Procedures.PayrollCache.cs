/*
 * Caches the host's name, payroll-item and transaction data while payroll lines are read. Each
 * kind lives in a 1-based array of the partial Procedures class, with a count (nbEmpsInArray,
 * nbPiInArray, nbDnInArray) and a capacity (the nbMax fields). Each GetXxxDataFromCache call
 * searches its array linearly by record number. On a miss it reads the fields from the host, grows
 * the array by a fixed increment when it is full, and appends the new record. Helpers give filing
 * status and account type text, split address lines, and look up an account's current name.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace QBXLAdinManaged;
internal static partial class Procedures
{
    /// <summary>
    /// Capitalizes each word through VB StrConv; text itself is not changed, despite being passed
    /// by ref.
    /// </summary>
    public static string properCase(ref string text)
    {
        return Strings.StrConv(text, VbStrConv.ProperCase);
    }

    /// <summary>The filing status text of the federal ("FED") or state ("STATE") setup.</summary>
    public static string getFilingStatus(FenriVex.QBFilingStatus status, FenriVex.QBState stateLived, string level)
    {
        // No state setup for an employee who lives in no state.
        if (level == "STATE" && stateLived == FenriVex.QBState.stateNONE)
        {
            return "";
        }
        switch (status)
        {
            case FenriVex.QBFilingStatus.fsSINGLE: return "Single";
            case FenriVex.QBFilingStatus.fsMARRIED: return "Married";
            case FenriVex.QBFilingStatus.fsHEADOFHOUSEHOLD: return "Head of Household";
            case FenriVex.QBFilingStatus.fsMARRIEDSINGLERATE: return "Married (withhold at higher Single rate)";
            case FenriVex.QBFilingStatus.fsDONTWITHHOLD: return "Don't Withhold";
            // Any other status, including an unlisted value, gives an empty string.
            default: return "";
        }
    }

    /// <summary>
    /// The name of the line (an employee on payroll lines), from the cache or read once from the host. With
    /// getEmployeeDetail the employee's payroll setup is read from the Employees list; with getW2Items, the
    /// payroll items it reports under a custom W-2 code.
    /// </summary>
    public static void GetEmpDataFromCache(ref FenriVex.IPayrollReadOnlyTxnLineItem targ, ref empRecord employee, ref bool getEmployeeDetail, ref bool getW2Items)
    {
        FenriVex.IName name = targ.Name;
        int recNum = name.RecordNumber;
        // Slot 0 is unused; records sit at 1 to nbEmpsInArray. A hit returns the stored record
        // without asking the host again.
        for (int index = 1; index <= nbEmpsInArray; index++)
        {
            if (arrayEmpRecord[index].employeeRecNum == recNum)
            {
                employee = arrayEmpRecord[index];
                return;
            }
        }

        // On a miss, the caller's record is filled in place without being reset first, so only the
        // fields set below change.
        employee.employeeRecNum = recNum;
        employee.sourceName = name.FullName;
        employee.ssnTaxID = name.TaxID;
        employee.sourceFirstName = name.FirstName;
        employee.sourceMI = name.MiddleInitial;
        employee.sourceLast = name.LastName;
        employee.Type = name.Type;
        employee.email = name.Email;
        employee.companyName = name.CompanyName;
        employee.isHidden = name.Hidden;
        readAddress(name.BillingAddressLines, ref employee.addr1, ref employee.addr2, ref employee.city, ref employee.state, ref employee.ZIP);
        // Copies custom fields 1 to 15 of the name, so cfields must have room up to index 15.
        for (short field = 1; field <= 15; field++)
        {
            employee.cfields[field] = name[field];
        }

        // Employee details are read only on request, and only for names of employee type.
        if (getEmployeeDetail && employee.Type == FenriVex.QBNameType.ntEMPLOYEE)
        {
            try
            {
                FenriVex.IEmployee ee = (FenriVex.IEmployee)eeList.Item(recNum);
                employee.eeNumber = ee.EmployeeNumber;
                FenriVex.QBEmployeeTypeType eeType = ee.EmployeeType;
                employee.subType = getEEType(ref eeType);
                employee.birthDate = ee.BirthDate;
                employee.hireDate = ee.HireDate;
                employee.terminateDate = ee.ReleaseDate;
                employee.lastPayDate = ee.LastPayDate;
                employee.eeGender = ee.Gender;
                employee.eeHasPensionPlan = ee.HasPensionPlan;
                employee.balanceSick = ee.SickBalance;
                employee.balanceVacation = ee.VacationBalance;
                employee.taxFedSetup = ee.FederalTax;
                employee.taxStateSetup = ee.StateTax;
            }
            catch (Exception ex)
            {
                // The user may not see employee details; the line goes out without them.
                ProjectData.SetProjectError(ex);
                // employeeRightsIssue lets the caller report the failure. The name is cached as
                // ntOTHER, so later lines for the same name come from the cache and never retry
                // the employee read.
                employeeRightsIssue = true;
                employee.Type = FenriVex.QBNameType.ntOTHER;
                ProjectData.ClearProjectError();
            }
        }

        // Grows the array when the count reaches capacity. The new array has capacity + 1 slots
        // because slot 0 is unused. Example: at capacity 100 with 100 records, the capacity
        // becomes 100 + NB_INCREMENT_EMPS and records 1 to 100 are copied over.
        if (nbEmpsInArray >= nbMaxEmpsInArray)
        {
            nbMaxEmpsInArray += NB_INCREMENT_EMPS;
            arrayEmpRecord = (empRecord[])Utils.CopyArray(arrayEmpRecord, new empRecord[nbMaxEmpsInArray + 1]);
        }
        // The record is cached even when the employee details could not be read.
        nbEmpsInArray++;
        arrayEmpRecord[nbEmpsInArray] = employee;
    }

    /// <summary>Street lines, then "City, ST ZIP" as the last line of the block.</summary>
    private static void readAddress(FenriVex.IAddressLines lines, ref string street1, ref string street2, ref string city, ref string state, ref string zip)
    {
        // Every output is reset first, so a missing or empty block gives empty strings.
        street1 = ""; street2 = ""; city = ""; state = ""; zip = "";
        if (lines == null || lines.Count == 0)
        {
            return;
        }
        int last = lines.Count;
        string cityLine = Strings.Trim(lines[(short)last]);
        // The last comma splits the city from the state and ZIP. Example: a last line
        // "Springfield, IL 62701" gives city Springfield, state IL and ZIP 62701, and that line is
        // not used as a street.
        int comma = Strings.InStrRev(cityLine, ",");
        if (comma > 0)
        {
            city = Strings.Trim(Strings.Left(cityLine, comma - 1));
            string[] stateZip = Strings.Split(Strings.Trim(Strings.Mid(cityLine, comma + 1)), " ");
            state = stateZip[0];
            // The ZIP is the last space-separated part; when only a state follows the comma, the
            // ZIP is empty.
            zip = stateZip.Length > 1 ? stateZip[stateZip.Length - 1] : "";
            last--;
        }
        // Only the first two street lines are kept. When the last line has no comma, it counts as
        // a street line too.
        if (last >= 1) street1 = lines[1];
        if (last >= 2) street2 = lines[2];
    }

    /// <summary>The payroll item of the line, from the cache or read once from the host.</summary>
    public static void GetPiDataFromCache(ref FenriVex.IPayrollReadOnlyTxnLineItem targ, ref piRecord payrollItem)
    {
        FenriVex.IPayrollItem item = targ.PayrollItem;
        if (item == null)
        {
            // A line without a payroll item gets an empty record, which is not cached.
            payrollItem = default(piRecord);
            return;
        }
        int recNum = item.RecordNumber;
        for (int index = 1; index <= nbPiInArray; index++)
        {
            if (arrayPiRecord[index].piRecNum == recNum)
            {
                payrollItem = arrayPiRecord[index];
                return;
            }
        }

        // Unlike the name record, the item record starts from default, so nothing from the
        // caller's earlier value carries over.
        payrollItem = default(piRecord);
        payrollItem.piRecNum = recNum;
        payrollItem.FullName = item.FullName;
        payrollItem.payItemType = (int)item.PayItemType;
        payrollItem.TaxTracking = (int)item.TaxTracking;
        payrollItem.IsEmployeeRec = item.IsEmployeeRec;
        payrollItem.taxTableID = item.TaxLawID;
        payrollItem.payItemSpecialType = "";
        setLocalTaxJurisdiction(ref payrollItem);

        // Grows the array the same way as the name cache, by NB_INCREMENT_PIS slots.
        if (nbPiInArray >= nbMaxPiInArray)
        {
            nbMaxPiInArray += NB_INCREMENT_PIS;
            arrayPiRecord = (piRecord[])Utils.CopyArray(arrayPiRecord, new piRecord[nbMaxPiInArray + 1]);
        }
        nbPiInArray++;
        arrayPiRecord[nbPiInArray] = payrollItem;
    }

    /// <summary>
    /// The transaction of the line (its number, pay period …), from the cache or read once from the host. The
    /// flags add the name's address blocks, its custom fields, the shipping details and the employee's accruals.
    /// </summary>
    public static void GetDnDataFromCache(ref FenriVex.IPayrollReadOnlyTxnLineItem targ, ref dnRecord detail, ref bool getAddresses, ref FenriVex.Application qbApp, ref FenriVex.ICompanyFile coFile, ref bool getCustomFields, ref bool getShipping, ref bool getAccruals)
    {
        // Transactions are cached by the line's masterRecordNumber, so all lines of one
        // transaction share one record. The flags passed on the first read decide which parts that
        // record holds.
        int recNum = targ.masterRecordNumber;
        for (int index = 1; index <= nbDnInArray; index++)
        {
            if (arrayDnRecord[index].masterRecordNumber == recNum)
            {
                detail = arrayDnRecord[index];
                return;
            }
        }

        detail.masterRecordNumber = recNum;
        FenriVex.IPayrollReadOnlyTransaction transaction = targ.Transaction;
        // A line without a transaction gets an empty document number and no shipping details.
        detail.transactionDocumentNumber = transaction == null ? "" : transaction.ReferenceDocumentNumber;
        detail.payPeriodStart = targ.PayPeriodStart;
        detail.payPeriodEnd = targ.PayPeriodEnd;
        if (targ.Account != null)
        {
            detail.sourceAccount = getRealFullAccountName((FenriVex.Account)targ.Account);
            detail.sourceAccountType = targ.Account.Type;
        }
        FenriVex.IName name = targ.Name;
        if (getAddresses && name != null)
        {
            readAddressBlock(name.BillingAddressLines, ref detail.AddressBillingBlock);
            readAddressBlock(name.ShippingAddressLines, ref detail.AddressShippingBlock);
        }
        if (getCustomFields && name != null)
        {
            // Fills custom fields from 1 up to the upper bound of customNameFields.
            for (short field = 1; field <= Information.UBound(detail.customNameFields); field++)
            {
                detail.customNameFields[field] = name[field];
            }
        }
        if (getShipping && transaction != null)
        {
            detail.FOB = transaction.FOB;
            detail.shipDate = transaction.ShipDate;
        }
        if (getAccruals && name != null && name.Type == FenriVex.QBNameType.ntEMPLOYEE && eeList != null)
        {
            FenriVex.IEmployee ee = (FenriVex.IEmployee)eeList.Item(name.RecordNumber);
            // Balances are divided by 3600; for example, a balance of 28800 becomes 8.
            detail.accruedSick = (float)(ee.SickBalance / 3600d);
            detail.accruedVacation = (float)(ee.VacationBalance / 3600d);
        }

        // Grows the array the same way as the other caches, by NB_INCREMENT_DNS slots.
        if (nbDnInArray >= nbMaxDnInArray)
        {
            nbMaxDnInArray += NB_INCREMENT_DNS;
            arrayDnRecord = (dnRecord[])Utils.CopyArray(arrayDnRecord, new dnRecord[nbMaxDnInArray + 1]);
        }
        nbDnInArray++;
        arrayDnRecord[nbDnInArray] = detail;
    }

    private static void readAddressBlock(FenriVex.IAddressLines lines, ref addressBlock block)
    {
        if (lines == null)
        {
            return;
        }
        // Copies from index 1, at most as many lines as the block holds. Extra host lines are
        // dropped, and unfilled block lines keep their earlier value.
        for (short line = 1; line <= Math.Min(lines.Count, Information.UBound(block.lines)); line++)
        {
            block.lines[line] = lines[line];
        }
    }

    /// <summary>The account's full name as the chart of accounts has it now, else as the line holds it.</summary>
    public static string getRealFullAccountName(FenriVex.Account account)
    {
        if (account == null)
        {
            return "";
        }
        // When there is no account list, or the lookup throws or finds nothing, the name the line
        // holds is returned.
        if (accountList != null)
        {
            try
            {
                FenriVex.IAccount listed = (FenriVex.IAccount)accountList.Item(account.RecordNumber);
                if (listed != null)
                {
                    return listed.FullName;
                }
            }
            catch (Exception ex)
            {
                // The lookup error is cleared so that the fallback below runs.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }
        return account.FullName;
    }

    public static string GetAccountType(FenriVex.QBAccountType accountType)
    {
        switch (accountType)
        {
            case FenriVex.QBAccountType.atBANK: return "Bank";
            case FenriVex.QBAccountType.atAR: return "Accounts Receivable";
            case FenriVex.QBAccountType.atOCASSET: return "Other Current Asset";
            case FenriVex.QBAccountType.atFIXASSET: return "Fixed Asset";
            case FenriVex.QBAccountType.atOASSET: return "Other Asset";
            case FenriVex.QBAccountType.atAP: return "Accounts Payable";
            case FenriVex.QBAccountType.atCCARD: return "Credit Card";
            case FenriVex.QBAccountType.atOCLIAB: return "Other Current Liability";
            case FenriVex.QBAccountType.atLTLIAB: return "Long Term Liability";
            case FenriVex.QBAccountType.atEQUITY: return "Equity";
            case FenriVex.QBAccountType.atINC: return "Income";
            case FenriVex.QBAccountType.atCOGS: return "Cost of Goods Sold";
            case FenriVex.QBAccountType.atEXP: return "Expense";
            case FenriVex.QBAccountType.atOINC: return "Other Income";
            case FenriVex.QBAccountType.atOEXP: return "Other Expense";
            case FenriVex.QBAccountType.atNONPOSTING: return "Non-Posting";
            // An unlisted account type gives an empty string.
            default: return "";
        }
    }

    private static void showRightsFailureMessage(ref string message)
    {
        // Shows a modal box with only an OK button; the call returns once the user closes it.
        Interaction.MsgBox(message, MsgBoxStyle.OkOnly | MsgBoxStyle.Exclamation, "FenriVex Reports");
    }
}
