namespace Intuit.Sb.Cdm 
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.SerializableAttribute()]
    public enum requestName {
        
        AccountQuery,
        
        AccountAdd,
        
        AccountMod,
        
        AccountDel,
        
        AccountRevert,
        
        BillQuery,
        
        BillAdd,
        
        BillDel,
        
        BillPaymentQuery,
        
        BillPaymentAdd,
        
        BillPaymentMod,
        
        BillPaymentDel,
        
        BillPaymentCreditCardQuery,
        
        BillPaymentCreditCardAdd,
        
        BillPaymentCreditCardMod,
        
        BillPaymentCreditCardDel,
        
        BOMComponentQuery,
        
        CDCObjectsQuery,
        
        ChargeQuery,
        
        CheckQuery,
        
        CheckAdd,
        
        CheckDel,
        
        ClassQuery,
        
        ClassAdd,
        
        ClassDel,
        
        CompanyQuery,
        
        CompanyAdd,
        
        CompanyMod,
        
        CreditCardChargeQuery,
        
        CreditCardCreditQuery,
        
        CreditCardRefundQuery,
        
        CreditMemoAdd,
        
        CreditMemoQuery,
        
        CustomerQuery,
        
        CustomerAdd,
        
        CustomerMod,
        
        CustomerDel,
        
        CustomerRevert,
        
        CustomerMsgQuery,
        
        CustomerTypeQuery,
        
        CustomFieldQuery,
        
        CustomFieldAdd,
        
        CustomFieldMod,
        
        CustomFieldDefinitionQuery,
        
        CustomFieldDefinitionAdd,
        
        CustomFieldDefinitionMod,
        
        DepositQuery,
        
        DiscountQuery,
        
        DiscountAdd,
        
        DiscountMod,
        
        EmployeeQuery,
        
        EmployeeAdd,
        
        EmployeeMod,
        
        EmployeeDel,
        
        EmployeeRevert,
        
        ErrorRequest,
        
        EstimateQuery,
        
        EstimateAdd,
        
        EstimateMod,
        
        EstimateDel,
        
        EstimateRevert,
        
        FixedAssetQuery,
        
        FixedAssetAdd,
        
        InventoryAdjustmentQuery,
        
        InventoryAdjustmentAdd,
        
        InventoryAdjustmentDel,
        
        InvoiceQuery,
        
        InvoiceAdd,
        
        InvoiceMod,
        
        InvoiceDel,
        
        InvoiceRevert,
        
        ItemQuery,
        
        ItemAdd,
        
        ItemMod,
        
        ItemDel,
        
        ItemRevert,
        
        ItemGroupComponentQuery,
        
        ItemReceiptQuery,
        
        ItemReceiptAdd,
        
        ItemReceiptDel,
        
        JobQuery,
        
        JobAdd,
        
        JobMod,
        
        JobDel,
        
        JobRevert,
        
        JobTypeQuery,
        
        JournalEntryQuery,
        
        JournalEntryAdd,
        
        JournalEntryDel,
        
        NameValueQuery,
        
        OtherNameQuery,
        
        PaymentQuery,
        
        PaymentAdd,
        
        PaymentDel,
        
        PaymentMethodQuery,
        
        PaymentMethodAdd,
        
        PaymentMethodDel,
        
        PayrollItemQuery,
        
        PreferencesQuery,
        
        PurchaseOrderQuery,
        
        PurchaseOrderAdd,
        
        PurchaseOrderDel,
        
        RecordCountQuery,
        
        ReportAccountBalances,
        
        ReportBalanceSheet,
        
        ReportCustomersWhoOweMe,
        
        ReportIncomeBreakdown,
        
        ReportProfitAndLoss,
        
        ReportSalesSummary,
        
        ReportTopCustomersBySales,
        
        SalesOrderQuery,
        
        SalesOrderAdd,
        
        SalesOrderDel,
        
        SalesReceiptQuery,
        
        SalesReceiptAdd,
        
        SalesReceiptMod,
        
        SalesReceiptDel,
        
        SalesReceiptRevert,
        
        SalesRepAdd,
        
        SalesRepDel,
        
        SalesRepQuery,
        
        SalesTaxQuery,
        
        SalesTaxAdd,
        
        SalesTaxCodeQuery,
        
        SalesTaxGroupQuery,
        
        SalesTaxGroupAdd,
        
        SalesTaxPaymentCheckQuery,
        
        TermQuery,
        
        SalesTermAdd,
        
        SalesTermDel,
        
        ShipMethodQuery,
        
        SyncActivityQuery,
        
        SyncStatusQuery,
        
        TemplateNameQuery,
        
        TemplateRefMapQuery,
        
        TemplateRefMapAdd,
        
        TemplateRefMapMod,
        
        TimeActivityQuery,
        
        TimeActivityAdd,
        
        TimeActivityMod,
        
        TimeActivityDel,
        
        TimeActivityRevert,
        
        UOMQuery,
        
        VendorQuery,
        
        VendorAdd,
        
        VendorMod,
        
        VendorDel,
        
        VendorRevert,
        
        VendorCreditAdd,
        
        VendorCreditQuery,
        
        VendorTypeQuery,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.SerializableAttribute()]
    public enum roleType {
        
        Customer,
        
        Employee,
        
        NonEmployee,
        
        OtherName,
        
        Vendor,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.SerializableAttribute()]
    public enum seatType {
        
        concurrent,
        
        named,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.SerializableAttribute()]
    public enum sortByColumnNameAmount {
        
        Name,
        
        Amount,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.SerializableAttribute()]
    public enum sortByColumnNameAmountDueDate {
        
        Name,
        
        AmountDue,
        
        DueDate,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.SerializableAttribute()]
    public enum sortOrder {
        
        Ascending,
        
        Descending,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.SerializableAttribute()]
    public enum syncType {
        
        Upload,
        
        Writeback,
    }
}
