namespace Intuit.Sb.Cdm {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.intuit.com/sb/cdm/v2", IsNullable=false)]
    public partial class VendorCreditToApply : CdmBase {
        
        private TxnTypeEnum txnTypeField;
        
        private bool txnTypeFieldSpecified;
        
        private IdType vendorIdField;
        
        private string vendorNameField;
        
        private IdType aPAccountIdField;
        
        private string aPAccountNameField;
        
        private string docNumberField;
        
        private System.DateTime txnDateField;
        
        private bool txnDateFieldSpecified;
        
        private decimal creditRemainingField;
        
        private bool creditRemainingFieldSpecified;
        
        private currencyCode currencyField;
        
        private bool currencyFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public TxnTypeEnum TxnType {
            get {
                return this.txnTypeField;
            }
            set {
                this.txnTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TxnTypeSpecified {
            get {
                return this.txnTypeFieldSpecified;
            }
            set {
                this.txnTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public IdType VendorId {
            get {
                return this.vendorIdField;
            }
            set {
                this.vendorIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string VendorName {
            get {
                return this.vendorNameField;
            }
            set {
                this.vendorNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public IdType APAccountId {
            get {
                return this.aPAccountIdField;
            }
            set {
                this.aPAccountIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string APAccountName {
            get {
                return this.aPAccountNameField;
            }
            set {
                this.aPAccountNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string DocNumber {
            get {
                return this.docNumberField;
            }
            set {
                this.docNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=6)]
        public System.DateTime TxnDate {
            get {
                return this.txnDateField;
            }
            set {
                this.txnDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TxnDateSpecified {
            get {
                return this.txnDateFieldSpecified;
            }
            set {
                this.txnDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public decimal CreditRemaining {
            get {
                return this.creditRemainingField;
            }
            set {
                this.creditRemainingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreditRemainingSpecified {
            get {
                return this.creditRemainingFieldSpecified;
            }
            set {
                this.creditRemainingFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public currencyCode Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrencySpecified {
            get {
                return this.currencyFieldSpecified;
            }
            set {
                this.currencyFieldSpecified = value;
            }
        }
    }
}
