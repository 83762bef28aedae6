// Stands in for the rest of the host's type library that the add-in's files name. The host's library is not here, so these
// are plain interfaces and enums (no type-library identity to bind to): the members the add-in calls, and
// empty declarations for the types the embedded interfaces only name. The host stand-in
// (stubs/FenriVexHost) implements them.
using System;
using System.Collections;

namespace FenriVex
{
    public interface IListElement { }
    public interface Selection { }
    public interface Names : IList { }
    public interface Terms : IList { }
    public interface Classes : IList { }
    public interface CustType : IListElement { }
    public interface VendorType : IListElement { }
    public interface JobInfo { }
    public interface ITerm : IListElement { }
    public interface ISalesRep : IListElement { }
    public interface IShipMethod : IListElement { }
    public interface ITransactions { }
    public interface ITimeActivities { }
    public interface CompanyProfile { }

    /// <summary>The host program object handed to the add-in in Initialize.</summary>
    public interface Application
    {
        AddInGoodies AddInGoodies { get; }
        string ProductSKUName { get; }
    }

    /// <summary>The host's services for add-ins: the open company and the menus an add-in adds.</summary>
    public interface AddInGoodies
    {
        /// <summary>The company file now open (a CompanyFile), or null when none is.</summary>
        object AttachToCurrentCompany();

        /// <summary>Adds a menu entry to a section of the host's menus; returns the entry's reference.</summary>
        int AddMenuItem(string menuSection, string menuLabel, string menuPlacement, string menuConstrictor, ICommandCallback handler);

        void RemoveMenuItem(int menuItemRef);
    }

    /// <summary>What the host calls when the user picks an add-in's menu entry.</summary>
    public interface ICommandCallback
    {
        void Execute();
    }

    public interface ICompanyFile
    {
        string FileName { get; }
    }

    public interface ICompanyFileEvents_Event
    {
        event ICompanyFileEvents_CompanyFileClosingEventHandler CompanyFileClosing;
    }

    public interface CompanyFile : ICompanyFile, ICompanyFile2, ICompanyFileEvents_Event
    {
        new string FileName { get; }

        /// <summary>Releases the add-in's connection to the company.</summary>
        void Detach();
    }

    public interface IPermissions
    {
        bool AllowedTo(QBPermissionsArea area, QBPermissionsAction action);
    }

    public interface Permissions : IPermissions { }

    public interface Accounts : IAccounts { }

    public interface Account : IAccount { }

    public interface Employees : IList
    {
        int Count { get; }
    }

    public interface PayrollItems : IList
    {
        int Count { get; }
    }

    /// <summary>An employee of the Employees list (by record number).</summary>
    public interface IEmployee : IName
    {
        string EmployeeNumber { get; }
        QBEmployeeTypeType EmployeeType { get; }
        QBEmployeePayPeriodType PayPeriod { get; }
        DateTime BirthDate { get; }
        DateTime HireDate { get; }
        DateTime ReleaseDate { get; }
        DateTime LastPayDate { get; }
        string Gender { get; }
        bool HasPensionPlan { get; }
        /// <summary>Balances in seconds.</summary>
        double SickBalance { get; }
        double VacationBalance { get; }
        IFederalTax3 FederalTax { get; }
        IStateTax StateTax { get; }
    }

    public interface IStateTax
    {
        QBState StateWorked { get; }
        QBState StateLived { get; }
        QBFilingStatus StateFilingStatus { get; }
        short StateAllowances { get; }
        IAmount StateExtra { get; }
        bool SubjectToSDI { get; }
        bool SubjectToSUI { get; }
        string Misc1 { get; }
        string Misc2 { get; }
        string Misc3 { get; }
    }

    public interface IPayrollTransactions
    {
        /// <summary>The payroll transaction lines dated from fromDate through toDate.</summary>
        IPayrollFilteredTxnLineItems GetFilteredTxnLineItems(DateTime fromDate, DateTime toDate);
    }

    public interface TransactionType
    {
        TransactionTypeID Type { get; }
        string LongString { get; }
    }

    public interface IPayrollReadOnlyTxnLineItem
    {
        int masterRecordNumber { get; }
        TransactionType TransactionType { get; }
        DateTime Date { get; }
        DateTime ThroughDate { get; }
        DateTime PayPeriodStart { get; }
        DateTime PayPeriodEnd { get; }
        IName Name { get; }
        IItem Item { get; }
        IPayrollItem PayrollItem { get; }
        IAccount Account { get; }
        IClass Class { get; }
        IPayrollReadOnlyTransaction Transaction { get; }
        IAmount IncomeSubjectToTax { get; }
        IAmount WageBase { get; }
        IAmount TipsWageBase { get; }
        IAmount UnitPrice { get; }
        IAmount Amount { get; }
        IAmount Quantity { get; }
        /// <summary>Seconds.</summary>
        int Duration { get; }
    }

    public enum QBListType { ltACCOUNT, ltITEM, ltNAME, ltTERMS, ltCLASS, ltEMPLOYEE, ltPAYROLLITEM }
    public enum QBPayrollServiceStatus { pssNONE, pssACTIVE, pssEXPIRED }
    public enum PayrollSubscriptionStatusType { pstNONE, pstACTIVE, pstEXPIRED }
    public enum QBItemType { itSERVICE, itINVENTORY, itNONINVENTORY, itOTHERCHARGE, itPAYROLL }

    /// <summary>Numbered as the add-in's payroll item type texts (0 salary … 12 bonus).</summary>
    public enum QBPayrollItemType
    {
        pitSALARY, pitHOURLY, pitCOMMISSION, pitADDITION, pitDEDUCTION, pitCOMPANYCONTRIBUTION, pitFEDERALTAX,
        pitSTATETAX, pitSDI, pitSUI, pitOTHERTAX, pitDIRECTDEPOSIT, pitBONUS
    }

    /// <summary>Numbered as the add-in's tax tracking texts.</summary>
    public enum QBTaxTrackingType
    {
        tttNONE = 0, tttCOMPENSATION = 1, tttREPORTEDTIPS = 4, tttFEDERALWITHHOLDING = 20, tttSSECEMPLOYEE = 22,
        tttMCAREEMPLOYEE = 23, tttSTATEWITHHOLDING = 26, tttSSECCOMPANY = 40, tttMCARECOMPANY = 41, tttFUTA = 44
    }

    public enum QBFilingStatus { fsSINGLE, fsMARRIED, fsHEADOFHOUSEHOLD, fsMARRIEDSINGLERATE, fsDONTWITHHOLD }

    public enum QBNameType { ntNONE, ntCUSTOMER, ntJOB, ntVENDOR, ntEMPLOYEE, ntPAYEE, ntOTHER }

    public enum QBState
    {
        stateNONE, stateAL, stateAK, stateAZ, stateAR, stateCA, stateCO, stateCT, stateDE, stateDC, stateFL, stateGA,
        stateHI, StateID, stateIL, stateIN, stateIA, stateKS, stateKY, stateLA, stateME, stateMD, stateMA, stateMI,
        stateMN, stateMS, stateMO, stateMT, stateNE, stateNV, stateNH, stateNJ, stateNM, stateNY, stateNC, stateND,
        stateOH, stateOK, stateOR, statePA, statePR, stateRI, stateSC, stateSD, stateTN, stateTX, stateUT, stateVT,
        stateVA, stateWA, stateWV, stateWI, stateWY, stateUS, milAA, milAE, milAP
    }

    public enum QBLinkType
    {
        linkTypeARCCRefundToCreditMemo, linkTypeARCCRefundToJournalEntry, linkTypeARCCRefundToPayment,
        linkTypeBillToCheck, linkTypeBillToCredit, linkTypeBillToCreditCard, linkTypeBillToCreditLine,
        linkTypeBillToDiscount, linkTypeCreditLineToDiscountLine, linkTypeDepositToPayment, linkTypeGiroToCheck,
        linkTypeInvoiceToCreditLine, linkTypeInvoiceToCreditMemo, linkTypeInvoiceToDiscount,
        linkTypeInvoiceToDiscountLine, linkTypeInvoiceToEstimateAmount, linkTypeInvoiceToEstimateQuantity,
        linkTypeInvoiceToPayment, linkTypeInvoiceToPaymentLine, linkTypeInvoiceToSalesOrderAmount,
        linkTypeInvoiceToSalesOrderQuantity, linkTypeJournalEntryToCreditMemo, linkTypePurchaseOrderToReceipt,
        linkTypeRefundCheckToCreditMemo, linkTypeRefundCheckToPayment
    }

    public enum QBJobStatus { jsNONE, jsPENDING, jsAWARDED, jsINPROGRESS, jsCLOSED, jsNOTAWARDED }
    public enum QBEmployeeTypeType { ettREGULAR, ettOFFICER, ettSTATUTORY, ettOWNER, ettREP }
    public enum QBEmployeePayPeriodType { epptDAILY, epptWEEKLY, epptBIWEEKLY, epptSEMIMONTHLY, epptMONTHLY, epptQUARTERLY, epptYEARLY }

    public enum QBPayrollItemSpecialType
    {
        pistNONE, pistSALARY, pistSICK_SALARY, pistVAC_SALARY, pistSICK_HOURLY, pistVAC_HOURLY, pistFEDTAX, pistAEIC,
        pistEESSEC, pistCOSSEC, pistEEMCARE, pistCOMCARE, pistFUTA, pistDIRDEP
    }

    public enum QBPermissionsArea { permAreaPayroll, permAreaSensitiveReports }
    public enum QBPermissionsAction { permActionView, permActionPrint }

    public enum TransactionTypeID
    {
        ttNONE, ttCHECK, ttDEPOSIT, ttCREDITCARD, ttCREDITCARDREFUND, ttGENERALJOURNAL, ttBILL, ttBILLREFUND,
        ttBEGINBALCHECK, ttPURCHASEORDER, ttITEMRECEIPT, ttPAYCHECK, ttINVOICE, ttCASHSALE, ttCREDITMEMO,
        ttRECEIVEDPAYMENT, ttESTIMATE, ttSTATEMENTCHARGE, ttSALESORDER, ttLIABILITYCHECK, ttLIABILITYADJUSTMENT
    }

    public enum QBAccountType
    {
        atBANK, atAR, atOCASSET, atFIXASSET, atOASSET, atAP, atCCARD, atOCLIAB, atLTLIAB, atEQUITY, atINC, atCOGS,
        atEXP, atOINC, atOEXP, atNONPOSTING
    }
}
