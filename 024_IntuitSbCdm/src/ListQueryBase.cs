namespace Intuit.Sb.Cdm {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SalesTaxGroupQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ClassQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomerMsgQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UOMQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TermQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateNameQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ShipMethodQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SalesTaxQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SalesTaxCodeQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SalesRepQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PayrollItemQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PaymentMethodQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JobTypeQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ItemQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FixedAssetQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DiscountQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomerTypeQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomerQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AccountQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NameQueryBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VendorQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OtherNameQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JobQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmployeeQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VendorTypeQuery))]
    public abstract partial class ListQueryBase : QueryBase {
        
        private System.DateTime cDCAsOfField;
        
        private bool cDCAsOfFieldSpecified;
        
        private SynchronizedFilterEnumType synchronizedFilterField;
        
        private bool synchronizedFilterFieldSpecified;
        
        private DraftFilterEnumType draftFilterField;
        
        private bool draftFilterFieldSpecified;
        
        private bool customFieldEnableField;
        
        private bool customFieldEnableFieldSpecified;
        
        private CustomFieldQueryParam[] customFieldQueryParamField;
        
        private customFieldFilterEnumType customFieldFilterField;
        
        private bool customFieldFilterFieldSpecified;
        
        private IdType[] customFieldDefinitionIdSetField;
        
        private object[] itemsField;
        
        private ItemsChoiceType4[] itemsElementNameField;
        
        private bool erroredObjectsOnlyField;
        
        private bool activeOnlyField;
        
        public ListQueryBase() {
            this.erroredObjectsOnlyField = false;
            this.activeOnlyField = false;
        }
        
        /// <remarks/>
        public System.DateTime CDCAsOf {
            get {
                return this.cDCAsOfField;
            }
            set {
                this.cDCAsOfField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CDCAsOfSpecified {
            get {
                return this.cDCAsOfFieldSpecified;
            }
            set {
                this.cDCAsOfFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public SynchronizedFilterEnumType SynchronizedFilter {
            get {
                return this.synchronizedFilterField;
            }
            set {
                this.synchronizedFilterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SynchronizedFilterSpecified {
            get {
                return this.synchronizedFilterFieldSpecified;
            }
            set {
                this.synchronizedFilterFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public DraftFilterEnumType DraftFilter {
            get {
                return this.draftFilterField;
            }
            set {
                this.draftFilterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DraftFilterSpecified {
            get {
                return this.draftFilterFieldSpecified;
            }
            set {
                this.draftFilterFieldSpecified = value;
            }
        }
        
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
        [System.Xml.Serialization.XmlElementAttribute("EndCreatedTMS", typeof(System.DateTime))]
        [System.Xml.Serialization.XmlElementAttribute("StartModifiedTMS", typeof(System.DateTime))]
        [System.Xml.Serialization.XmlElementAttribute("StartCreatedTMS", typeof(System.DateTime))]
        [System.Xml.Serialization.XmlElementAttribute("ListIdSet", typeof(IdSet))]
        [System.Xml.Serialization.XmlElementAttribute("EndModifiedTMS", typeof(System.DateTime))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType4[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ErroredObjectsOnly {
            get {
                return this.erroredObjectsOnlyField;
            }
            set {
                this.erroredObjectsOnlyField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ActiveOnly {
            get {
                return this.activeOnlyField;
            }
            set {
                this.activeOnlyField = value;
            }
        }
    }
}
