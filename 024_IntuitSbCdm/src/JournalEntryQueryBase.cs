namespace Intuit.Sb.Cdm {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JournalEntryQuery))]
    public abstract partial class JournalEntryQueryBase : QueryBase {
        
        private bool customFieldEnableField;
        
        private bool customFieldEnableFieldSpecified;
        
        private CustomFieldQueryParam[] customFieldQueryParamField;
        
        private customFieldFilterEnumType customFieldFilterField;
        
        private bool customFieldFilterFieldSpecified;
        
        private IdType[] customFieldDefinitionIdSetField;
        
        private IdSet itemField;
        
        private ItemChoiceType9 itemElementNameField;
        
        private System.DateTime startCreatedTMSField;
        
        private bool startCreatedTMSFieldSpecified;
        
        private System.DateTime endCreatedTMSField;
        
        private bool endCreatedTMSFieldSpecified;
        
        private System.DateTime startModifiedTMSField;
        
        private bool startModifiedTMSFieldSpecified;
        
        private System.DateTime endModifiedTMSField;
        
        private bool endModifiedTMSFieldSpecified;
        
        private System.DateTime startTransactionDateField;
        
        private bool startTransactionDateFieldSpecified;
        
        private System.DateTime endTransactionDateField;
        
        private bool endTransactionDateFieldSpecified;
        
        /// <remarks/>
        public bool CustomFieldEnable {
            get {
                return this.customFieldEnableField;
            }
            set {
                this.customFieldEnableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CustomFieldEnableSpecified {
            get {
                return this.customFieldEnableFieldSpecified;
            }
            set {
                this.customFieldEnableFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CustomFieldQueryParam")]
        public CustomFieldQueryParam[] CustomFieldQueryParam {
            get {
                return this.customFieldQueryParamField;
            }
            set {
                this.customFieldQueryParamField = value;
            }
        }
        
        /// <remarks/>
        public customFieldFilterEnumType CustomFieldFilter {
            get {
                return this.customFieldFilterField;
            }
            set {
                this.customFieldFilterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CustomFieldFilterSpecified {
            get {
                return this.customFieldFilterFieldSpecified;
            }
            set {
                this.customFieldFilterFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Id", IsNullable=false)]
        public IdType[] CustomFieldDefinitionIdSet {
            get {
                return this.customFieldDefinitionIdSetField;
            }
            set {
                this.customFieldDefinitionIdSetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TransactionIdSet", typeof(IdSet))]
        [System.Xml.Serialization.XmlElementAttribute("ContactIdSet", typeof(IdSet))]
        [System.Xml.Serialization.XmlElementAttribute("AccountIdSet", typeof(IdSet))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public IdSet Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType9 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime StartCreatedTMS {
            get {
                return this.startCreatedTMSField;
            }
            set {
                this.startCreatedTMSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartCreatedTMSSpecified {
            get {
                return this.startCreatedTMSFieldSpecified;
            }
            set {
                this.startCreatedTMSFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime EndCreatedTMS {
            get {
                return this.endCreatedTMSField;
            }
            set {
                this.endCreatedTMSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndCreatedTMSSpecified {
            get {
                return this.endCreatedTMSFieldSpecified;
            }
            set {
                this.endCreatedTMSFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime StartModifiedTMS {
            get {
                return this.startModifiedTMSField;
            }
            set {
                this.startModifiedTMSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartModifiedTMSSpecified {
            get {
                return this.startModifiedTMSFieldSpecified;
            }
            set {
                this.startModifiedTMSFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime EndModifiedTMS {
            get {
                return this.endModifiedTMSField;
            }
            set {
                this.endModifiedTMSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndModifiedTMSSpecified {
            get {
                return this.endModifiedTMSFieldSpecified;
            }
            set {
                this.endModifiedTMSFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime StartTransactionDate {
            get {
                return this.startTransactionDateField;
            }
            set {
                this.startTransactionDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartTransactionDateSpecified {
            get {
                return this.startTransactionDateFieldSpecified;
            }
            set {
                this.startTransactionDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime EndTransactionDate {
            get {
                return this.endTransactionDateField;
            }
            set {
                this.endTransactionDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndTransactionDateSpecified {
            get {
                return this.endTransactionDateFieldSpecified;
            }
            set {
                this.endTransactionDateFieldSpecified = value;
            }
        }
    }
}
