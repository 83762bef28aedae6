namespace Intuit.Sb.Cdm {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.Xml.Serialization.XmlRootAttribute("QueryObjects", Namespace="http://www.intuit.com/sb/cdm/v2", IsNullable=false)]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ClassQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateRefMapQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NameValueQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomFieldDefinitionQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomFieldQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JournalEntryQueryBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JournalEntryQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ItemGroupComponentQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BOMComponentQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionQueryBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VendorCreditQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeActivityQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SalesTaxPaymentCheckQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SalesOrderQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SalesReceiptQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PurchaseOrderQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PaymentQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ItemReceiptQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvoiceQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InventoryAdjustmentQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EstimateQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DepositQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreditMemoQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreditCardRefundQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreditCardCreditQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreditCardChargeQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CheckQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChargeQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BillPaymentCreditCardQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BillPaymentQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BillQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ListQueryBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VendorTypeQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UOMQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TermQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateNameQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ShipMethodQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SalesTaxQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SalesTaxGroupQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SalesTaxCodeQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SalesRepQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PayrollItemQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PaymentMethodQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JobTypeQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ItemQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FixedAssetQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DiscountQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomerTypeQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomerMsgQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AccountQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NameQueryBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VendorQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OtherNameQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JobQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmployeeQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomerQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordCountQuery))]
    public abstract partial class QueryBase {
        
        private offeringId offeringIdField;
        
        private bool offeringIdFieldSpecified;
        
        private string iteratorIdField;
        
        private string chunkSizeField;
        
        private string[] includeTagElementsField;
        
        private bool deletedObjectsField;
        
        public QueryBase() {
            this.deletedObjectsField = false;
        }
        
        /// <remarks/>
        public offeringId OfferingId {
            get {
                return this.offeringIdField;
            }
            set {
                this.offeringIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OfferingIdSpecified {
            get {
                return this.offeringIdFieldSpecified;
            }
            set {
                this.offeringIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string IteratorId {
            get {
                return this.iteratorIdField;
            }
            set {
                this.iteratorIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string ChunkSize {
            get {
                return this.chunkSizeField;
            }
            set {
                this.chunkSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IncludeTagElements")]
        public string[] IncludeTagElements {
            get {
                return this.includeTagElementsField;
            }
            set {
                this.includeTagElementsField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DeletedObjects {
            get {
                return this.deletedObjectsField;
            }
            set {
                this.deletedObjectsField = value;
            }
        }
    }
}
