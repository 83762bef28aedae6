/*
 * Defines plain data classes for contacts, addresses and query filters that XmlSerializer and
 * DataContractSerializer both convert to and from XML. Every property reads and writes one private
 * field, with no checks or conversion. Inheritance carries shared members. ObjectIdBase gives Id
 * and ExternalKey to Contact and PhysicalAddress. GlobalParameter gives paging, modified-date,
 * merchant and id-set filters to each parameter class, and GlobalTransactionParameter adds date
 * and amount ranges on top. ObjectStateTxnQuery and CountryCodeMapQuery each wrap one parameter
 * object, while QueryBase declares its own copies of those filters. Most value-typed members come
 * with a bool ...Specified property, and XmlSerializer writes the member only when that flag is
 * true.
 */
namespace OnBoardingServiceAccess.CDM {
    using System.Xml.Serialization;

    /// <summary>
    /// XmlInclude names BankAccount, ContactPerson and Owner as derived types. This lets
    /// XmlSerializer write and read them, tagged with xsi:type, wherever a member is typed as
    /// Contact. DataContractSerializer does not read XmlInclude; for it the DataContract attribute
    /// fixes the contract name and namespace.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BankAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ContactPerson))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Owner))]
    [System.Runtime.Serialization.DataContractAttribute(Name="Contact", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public abstract class Contact : ObjectIdBase {
        
        /// <summary>
        /// Starts as General through the constructor and matches the DefaultValue on ContactType,
        /// so a new Contact and one whose ContactType was never changed serialize alike under
        /// XmlSerializer.
        /// </summary>
        private ContactTypeEnum contactTypeField;
        
        private PhysicalAddress addressField;
        
        private TelephoneNumber phoneField;
        
        private EmailAddress emailField;
        
        private WebSiteAddress webField;
        
        /// <summary>
        /// XmlSerializer runs this constructor when reading, so incoming XML with no ContactType
        /// element yields General. DataContractSerializer creates objects without running
        /// constructors, so there a missing member leaves the field at the enum's zero value.
        /// </summary>
        public Contact() {
            this.contactTypeField = ContactTypeEnum.General;
        }
        
        /// <summary>
        /// With DefaultValue, XmlSerializer omits the element whenever the value equals General.
        /// For example, a Contact left at its constructor value writes no ContactType at all, while
        /// any other value is written. DataContractSerializer ignores this attribute and, with
        /// EmitDefaultValue left at true, always writes the member.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(ContactTypeEnum.General)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ContactTypeEnum ContactType {
            get {
                return this.contactTypeField;
            }
            set {
                this.contactTypeField = value;
            }
        }
        
        /// <summary>
        /// Address, Phone, Email and Web are references with no Specified flag. XmlSerializer
        /// leaves out a null one and writes a set one as a nested element of its declared type.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PhysicalAddress Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelephoneNumber Phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EmailAddress Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WebSiteAddress Web {
            get {
                return this.webField;
            }
            set {
                this.webField = value;
            }
        }
    }

    /// <summary>
    /// Holds every address part as free text, so City, PostalCode and the rest accept any string,
    /// including null or empty. Only the three value-typed members Type, Default and RefIdType have
    /// a Specified flag. Each is written by XmlSerializer only when its flag is true.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="PhysicalAddress", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public class PhysicalAddress : ObjectIdBase {
        
        private string line1Field;
        
        private string line2Field;
        
        private string line3Field;
        
        private string cityField;
        
        private string countryField;
        
        private string countryCodeField;
        
        private string countrySubDivisionCodeField;
        
        private string postalCodeField;
        
        private string postalCodeSuffixField;
        
        private string latField;
        
        private string longField;
        
        private AddressTypeEnum typeField;
        
        private bool typeFieldSpecified;
        
        private bool defaultField;
        
        private bool defaultFieldSpecified;
        
        private string refIdField;
        
        private AddressReferenceTypeEnum refIdTypeField;
        
        private bool refIdTypeFieldSpecified;
        
        /// <summary>
        /// Line1, Line2 and Line3 are independent; nothing requires Line1 to be filled before
        /// Line2, and each non-null one is written as its own element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Line1 {
            get {
                return this.line1Field;
            }
            set {
                this.line1Field = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Line2 {
            get {
                return this.line2Field;
            }
            set {
                this.line2Field = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Line3 {
            get {
                return this.line3Field;
            }
            set {
                this.line3Field = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <summary>
        /// Country and CountryCode are stored separately and never compared, so an address can
        /// carry a name and a code that disagree.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CountryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CountrySubDivisionCode {
            get {
                return this.countrySubDivisionCodeField;
            }
            set {
                this.countrySubDivisionCodeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
            }
        }
        
        /// <summary>
        /// PostalCodeSuffix is not joined to PostalCode here; the two travel as separate elements
        /// and any combining happens elsewhere.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostalCodeSuffix {
            get {
                return this.postalCodeSuffixField;
            }
            set {
                this.postalCodeSuffixField = value;
            }
        }
        
        /// <summary>
        /// Lat and Long are strings, so no numeric parsing or range check takes place here.
        /// Whatever text is set is written back unchanged.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Lat {
            get {
                return this.latField;
            }
            set {
                this.latField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Long {
            get {
                return this.longField;
            }
            set {
                this.longField = value;
            }
        }
        
        /// <summary>
        /// Assigning Type does not set TypeSpecified. Setting only Type = some value therefore
        /// leaves the Type element out of XmlSerializer output until the flag is also set to true.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AddressTypeEnum Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag itself out of XmlSerializer output; there it only gates Type
        /// and is set to true when a Type element is read. DataMember still makes
        /// DataContractSerializer write it as an ordinary member, where it does not gate Type.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// Default is a bool whose unset value is false. Only DefaultSpecified tells an address
        /// marked false apart from one with no Default at all: with the flag false XmlSerializer
        /// writes nothing, and with it true it writes the actual true or false value.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Default {
            get {
                return this.defaultField;
            }
            set {
                this.defaultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DefaultSpecified {
            get {
                return this.defaultFieldSpecified;
            }
            set {
                this.defaultFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// RefId has no flag and is written whenever it is non-null. RefIdType is written only when
        /// RefIdTypeSpecified is true, so either one can appear without the other.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RefId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AddressReferenceTypeEnum RefIdType {
            get {
                return this.refIdTypeField;
            }
            set {
                this.refIdTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RefIdTypeSpecified {
            get {
                return this.refIdTypeFieldSpecified;
            }
            set {
                this.refIdTypeFieldSpecified = value;
            }
        }
    }

    // The XmlInclude list lets a member typed ObjectIdBase hold any of the listed derived classes
    // under XmlSerializer, which marks the element with xsi:type. Being abstract, ObjectIdBase
    // itself is never instantiated.
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BusinessOwner))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DepositAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SubAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IPNSubAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GiftCardSubAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreditCardSubAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CheckSubAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CashSubAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Preferences))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Batch))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Fee))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Chargeback))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Transaction))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionBatch))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantOrder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Party))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProspectRole))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantRoleBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantRole))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantProxyRole))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MasterAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WebSiteAddress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmailAddress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TelephoneNumber))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PhysicalAddress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Contact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BankAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ContactPerson))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Owner))]
    [System.Runtime.Serialization.DataContractAttribute(Name="ObjectIdBase", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public abstract class ObjectIdBase {
        
        private string idField;
        
        private System.Collections.Generic.List<ExternalKey> externalKeyField;
        
        // Id is an unchecked string; when it is null, XmlSerializer leaves the element out.
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        // Without XmlArray attributes, XmlSerializer still treats the list as an array. It writes
        // an ExternalKey wrapper holding one ExternalKey element per entry, and nothing when the
        // list is null. The list is never created here, so a caller must assign one before calling
        // Add, or a NullReferenceException follows.
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ExternalKey> ExternalKey {
            get {
                return this.externalKeyField;
            }
            set {
                this.externalKeyField = value;
            }
        }
    }

    /// <summary>
    /// Does not derive from ObjectIdBase, so a key has no Id or nested keys of its own. NaturalKey
    /// and KeyName are unchecked strings.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ExternalKey", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public class ExternalKey {
        
        private string naturalKeyField;
        
        private string keyNameField;
        
        private SrcDomainEnum sourceSystemField;
        
        private bool sourceSystemFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NaturalKey {
            get {
                return this.naturalKeyField;
            }
            set {
                this.naturalKeyField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KeyName {
            get {
                return this.keyNameField;
            }
            set {
                this.keyNameField = value;
            }
        }
        
        /// <summary>
        /// Setting SourceSystem leaves SourceSystemSpecified false. For example, a key built with
        /// SourceSystem assigned but no flag set reaches the XML with only NaturalKey and KeyName.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SrcDomainEnum SourceSystem {
            get {
                return this.sourceSystemField;
            }
            set {
                this.sourceSystemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SourceSystemSpecified {
            get {
                return this.sourceSystemFieldSpecified;
            }
            set {
                this.sourceSystemFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// Wraps one ObjectStateTxnParameter as a child element. If that parameter is null,
    /// XmlSerializer simply leaves the element out.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ObjectStateTxnQuery", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public class ObjectStateTxnQuery {
        
        private ObjectStateTxnParameter objectStateTxnParameterField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectStateTxnParameter ObjectStateTxnParameter {
            get {
                return this.objectStateTxnParameterField;
            }
            set {
                this.objectStateTxnParameterField = value;
            }
        }
    }

    /// <summary>
    /// Adds the Ack and ObjectState members to the inherited GlobalParameter ones. Under both
    /// serializers the inherited members are written first, then these.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ObjectStateTxnParameter", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public class ObjectStateTxnParameter : GlobalParameter {
        
        private string ackRequestIdField;
        
        private string ackBatchIdField;
        
        private AckMessageCodeEnum ackMessageCodeField;
        
        private bool ackMessageCodeFieldSpecified;
        
        private ObjectStateEnum objectStateField;
        
        private bool objectStateFieldSpecified;
        
        private System.DateTime ackGeneratedStartField;
        
        private System.DateTime ackGeneratedEndField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AckRequestId {
            get {
                return this.ackRequestIdField;
            }
            set {
                this.ackRequestIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AckBatchId {
            get {
                return this.ackBatchIdField;
            }
            set {
                this.ackBatchIdField = value;
            }
        }
        
        /// <summary>
        /// AckMessageCode and ObjectState each follow the flag rule: the enum is sent by
        /// XmlSerializer only while its own Specified property is true, and reading the element
        /// sets that property back to true.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AckMessageCodeEnum AckMessageCode {
            get {
                return this.ackMessageCodeField;
            }
            set {
                this.ackMessageCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AckMessageCodeSpecified {
            get {
                return this.ackMessageCodeFieldSpecified;
            }
            set {
                this.ackMessageCodeFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectStateEnum ObjectState {
            get {
                return this.objectStateField;
            }
            set {
                this.objectStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ObjectStateSpecified {
            get {
                return this.objectStateFieldSpecified;
            }
            set {
                this.objectStateFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// AckGeneratedStart and AckGeneratedEnd have no Specified flag, so XmlSerializer writes
        /// both on every call. If never assigned, they go out as DateTime.MinValue. Nothing ties
        /// start to end, so an end earlier than the start is carried as given.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AckGeneratedStart {
            get {
                return this.ackGeneratedStartField;
            }
            set {
                this.ackGeneratedStartField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AckGeneratedEnd {
            get {
                return this.ackGeneratedEndField;
            }
            set {
                this.ackGeneratedEndField = value;
            }
        }
    }

    /// <summary>
    /// Serves as the base for each parameter class here. QueryBase repeats these members without
    /// inheriting them, so it is not a GlobalParameter. The XmlInclude list lets XmlSerializer
    /// handle a member typed GlobalParameter that holds any of the listed subclasses.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectStateTxnParameter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantParameter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GlobalTransactionParameter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChargebackParameter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FeeParameter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionParameter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CountryCodeMapParameter))]
    [System.Runtime.Serialization.DataContractAttribute(Name="GlobalParameter", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public abstract class GlobalParameter {
        
        /// <summary>
        /// The paging values are strings, so nothing here parses them or checks their order. For
        /// example, StartPageNumber "2" with EndPageNumber "1", or ObjectsPerPage "abc", is stored
        /// and sent unchanged.
        /// </summary>
        private string startPageNumberField;
        
        private string endPageNumberField;
        
        private string objectsPerPageField;
        
        private System.DateTime startSystemModifiedField;
        
        private bool startSystemModifiedFieldSpecified;
        
        private System.DateTime endSystemModifiedField;
        
        private bool endSystemModifiedFieldSpecified;
        
        private string merchantAccountNumberField;
        
        /// <summary>
        /// Stays null until a caller assigns a list, and a null list produces no wrapper element at
        /// all under XmlSerializer.
        /// </summary>
        private System.Collections.Generic.List<string> objectIdSetField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StartPageNumber {
            get {
                return this.startPageNumberField;
            }
            set {
                this.startPageNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EndPageNumber {
            get {
                return this.endPageNumberField;
            }
            set {
                this.endPageNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectsPerPage {
            get {
                return this.objectsPerPageField;
            }
            set {
                this.objectsPerPageField = value;
            }
        }
        
        /// <summary>
        /// StartSystemModified and EndSystemModified are each written only when their own Specified
        /// flag is true. Either side can be sent alone, and nothing checks that the start precedes
        /// the end.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartSystemModified {
            get {
                return this.startSystemModifiedField;
            }
            set {
                this.startSystemModifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartSystemModifiedSpecified {
            get {
                return this.startSystemModifiedFieldSpecified;
            }
            set {
                this.startSystemModifiedFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndSystemModified {
            get {
                return this.endSystemModifiedField;
            }
            set {
                this.endSystemModifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EndSystemModifiedSpecified {
            get {
                return this.endSystemModifiedFieldSpecified;
            }
            set {
                this.endSystemModifiedFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// MerchantAccountNumber is free text with no format check; a null value is left out of
        /// XmlSerializer output.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MerchantAccountNumber {
            get {
                return this.merchantAccountNumberField;
            }
            set {
                this.merchantAccountNumberField = value;
            }
        }
        
        /// <summary>
        /// In XML the list is written as a wrapper element holding one Id element per entry.
        /// Because IsNullable=false, null entries are skipped rather than written as nil elements.
        /// Declaration order fixes the wrapper's position under XmlSerializer.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute("Id", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> ObjectIdSet {
            get {
                return this.objectIdSetField;
            }
            set {
                this.objectIdSetField = value;
            }
        }
    }

    /// <summary>
    /// Adds three match strings to the inherited filters. They are plain text, and no pattern
    /// syntax or length is checked here.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="MerchantParameter", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public class MerchantParameter : GlobalParameter {
        
        private string merchantNameMatchField;
        
        private string merchantEmailMatchField;
        
        private string merchantUserIdMatchField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MerchantNameMatch {
            get {
                return this.merchantNameMatchField;
            }
            set {
                this.merchantNameMatchField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MerchantEmailMatch {
            get {
                return this.merchantEmailMatchField;
            }
            set {
                this.merchantEmailMatchField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MerchantUserIdMatch {
            get {
                return this.merchantUserIdMatchField;
            }
            set {
                this.merchantUserIdMatchField = value;
            }
        }
    }

    /// <summary>
    /// Gives ChargebackParameter, FeeParameter and TransactionParameter the same date and amount
    /// ranges. It repeats those three in its own XmlInclude list, so a member typed
    /// GlobalTransactionParameter can carry any of them under XmlSerializer.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChargebackParameter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FeeParameter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionParameter))]
    [System.Runtime.Serialization.DataContractAttribute(Name="GlobalTransactionParameter", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public abstract class GlobalTransactionParameter : GlobalParameter {
        
        private System.DateTime startTransactionDateField;
        
        private bool startTransactionDateFieldSpecified;
        
        private System.DateTime endTransactionDateField;
        
        private bool endTransactionDateFieldSpecified;
        
        private System.DateTime startBatchCycleDateField;
        
        private bool startBatchCycleDateFieldSpecified;
        
        private System.DateTime endBatchCycleDateField;
        
        private bool endBatchCycleDateFieldSpecified;
        
        private decimal startAmountField;
        
        private bool startAmountFieldSpecified;
        
        private decimal endAmountField;
        
        private bool endAmountFieldSpecified;
        
        /// <summary>
        /// Every range bound has its own Specified flag, and assigning a bound never sets it. For
        /// example, StartAmount = 10.00m with StartAmountSpecified left false is dropped by
        /// XmlSerializer, so the filter goes out with no lower amount.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTransactionDate {
            get {
                return this.startTransactionDateField;
            }
            set {
                this.startTransactionDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartTransactionDateSpecified {
            get {
                return this.startTransactionDateFieldSpecified;
            }
            set {
                this.startTransactionDateFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndTransactionDate {
            get {
                return this.endTransactionDateField;
            }
            set {
                this.endTransactionDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EndTransactionDateSpecified {
            get {
                return this.endTransactionDateFieldSpecified;
            }
            set {
                this.endTransactionDateFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// The batch-cycle dates work like the transaction dates: each side is gated by its own
        /// flag and can be sent without the other.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartBatchCycleDate {
            get {
                return this.startBatchCycleDateField;
            }
            set {
                this.startBatchCycleDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartBatchCycleDateSpecified {
            get {
                return this.startBatchCycleDateFieldSpecified;
            }
            set {
                this.startBatchCycleDateFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndBatchCycleDate {
            get {
                return this.endBatchCycleDateField;
            }
            set {
                this.endBatchCycleDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EndBatchCycleDateSpecified {
            get {
                return this.endBatchCycleDateFieldSpecified;
            }
            set {
                this.endBatchCycleDateFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// Amounts are decimal, so a value such as 0.10 keeps its exact digits. Nothing checks that
        /// StartAmount does not exceed EndAmount, or that either one is positive.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal StartAmount {
            get {
                return this.startAmountField;
            }
            set {
                this.startAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartAmountSpecified {
            get {
                return this.startAmountFieldSpecified;
            }
            set {
                this.startAmountFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal EndAmount {
            get {
                return this.endAmountField;
            }
            set {
                this.endAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EndAmountSpecified {
            get {
                return this.endAmountFieldSpecified;
            }
            set {
                this.endAmountFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// Adds no members and carries only the inherited filters. Its type name alone sets it apart:
    /// XmlSerializer writes it as xsi:type when the declared member type is a base class.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ChargebackParameter", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public class ChargebackParameter : GlobalTransactionParameter {
    }

    /// <summary>
    /// FeeFrequency and DiscountFeeType follow the same rule as the inherited ranges: each is
    /// written only while its Specified flag is true.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="FeeParameter", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public class FeeParameter : GlobalTransactionParameter {
        
        private FrequencyEnum feeFrequencyField;
        
        private bool feeFrequencyFieldSpecified;
        
        private DiscountFeeTypeEnum discountFeeTypeField;
        
        private bool discountFeeTypeFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FrequencyEnum FeeFrequency {
            get {
                return this.feeFrequencyField;
            }
            set {
                this.feeFrequencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool FeeFrequencySpecified {
            get {
                return this.feeFrequencyFieldSpecified;
            }
            set {
                this.feeFrequencyFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DiscountFeeTypeEnum DiscountFeeType {
            get {
                return this.discountFeeTypeField;
            }
            set {
                this.discountFeeTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DiscountFeeTypeSpecified {
            get {
                return this.discountFeeTypeFieldSpecified;
            }
            set {
                this.discountFeeTypeFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// Adds funding-status, payment-method, payment-type and transaction-type enums, each gated by
    /// its own flag, plus two unflagged card-number strings.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="TransactionParameter", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public class TransactionParameter : GlobalTransactionParameter {
        
        private FundingStatusEnum fundingStatusField;
        
        private bool fundingStatusFieldSpecified;
        
        private PaymentMethodEnum paymentMethodField;
        
        private bool paymentMethodFieldSpecified;
        
        private PaymentTypeEnum paymentTypeField;
        
        private bool paymentTypeFieldSpecified;
        
        private TransactionTypeEnum transactionTypeField;
        
        private bool transactionTypeFieldSpecified;
        
        private string cCNumberFirstSixField;
        
        private string cCNumberLastFourField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FundingStatusEnum FundingStatus {
            get {
                return this.fundingStatusField;
            }
            set {
                this.fundingStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool FundingStatusSpecified {
            get {
                return this.fundingStatusFieldSpecified;
            }
            set {
                this.fundingStatusFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PaymentMethodEnum PaymentMethod {
            get {
                return this.paymentMethodField;
            }
            set {
                this.paymentMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PaymentMethodSpecified {
            get {
                return this.paymentMethodFieldSpecified;
            }
            set {
                this.paymentMethodFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PaymentTypeEnum PaymentType {
            get {
                return this.paymentTypeField;
            }
            set {
                this.paymentTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PaymentTypeSpecified {
            get {
                return this.paymentTypeFieldSpecified;
            }
            set {
                this.paymentTypeFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TransactionTypeEnum TransactionType {
            get {
                return this.transactionTypeField;
            }
            set {
                this.transactionTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TransactionTypeSpecified {
            get {
                return this.transactionTypeFieldSpecified;
            }
            set {
                this.transactionTypeFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// CCNumberFirstSix and CCNumberLastFour are plain strings with no length or digit check. A
        /// value of any length is stored and serialized as given, and null is left out.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CCNumberFirstSix {
            get {
                return this.cCNumberFirstSixField;
            }
            set {
                this.cCNumberFirstSixField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CCNumberLastFour {
            get {
                return this.cCNumberLastFourField;
            }
            set {
                this.cCNumberLastFourField = value;
            }
        }
    }

    /// <summary>
    /// Derives directly from GlobalParameter, so it has the paging and modified-date members but
    /// none of the transaction ranges. Its CountryCode is a separate member from
    /// PhysicalAddress.CountryCode, because the two classes share no base.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="CountryCodeMapParameter", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public class CountryCodeMapParameter : GlobalParameter {
        
        private string tCPIPaddressField;
        
        private string countryCodeField;
        
        private string countryNameMatchField;
        
        /// <summary>
        /// TCPIPaddress is a string with no address parsing; any text is accepted and written
        /// unchanged.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TCPIPaddress {
            get {
                return this.tCPIPaddressField;
            }
            set {
                this.tCPIPaddressField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CountryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CountryNameMatch {
            get {
                return this.countryNameMatchField;
            }
            set {
                this.countryNameMatchField = value;
            }
        }
    }

    /// <summary>
    /// Holds one CountryCodeMapParameter, in the same way ObjectStateTxnQuery holds its parameter.
    /// A null parameter means no child element under XmlSerializer.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="CountryCodeMapQuery", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public class CountryCodeMapQuery {

        private CountryCodeMapParameter countryCodeMapParameterField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CountryCodeMapParameter CountryCodeMapParameter {
            get {
                return this.countryCodeMapParameterField;
            }
            set {
                this.countryCodeMapParameterField = value;
            }
        }
    }

    /// <summary>
    /// Does not derive from GlobalParameter. It declares its own copies of the paging,
    /// modified-date, merchant account and id-set members, plus the three MerchantParameter match
    /// strings. A change to GlobalParameter or MerchantParameter therefore does not reach this
    /// class. ProspectQuery and OrderQuery are listed for XmlSerializer.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProspectQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OrderQuery))]
    [System.Runtime.Serialization.DataContractAttribute(Name="QueryBase", Namespace="http://www.vendor.example/psd/cdm/v1")]
    public abstract class QueryBase {
        
        /// <summary>
        /// CDMVersion is declared first, so XmlSerializer writes it ahead of the paging members,
        /// and only when CDMVersionSpecified is true. A query that never sets the flag carries no
        /// version element.
        /// </summary>
        private CDMVersion cDMVersionField;
        
        private bool cDMVersionFieldSpecified;
        
        private string startPageNumberField;
        
        private string endPageNumberField;
        
        private string objectsPerPageField;
        
        private System.DateTime startSystemModifiedField;
        
        private bool startSystemModifiedFieldSpecified;
        
        private System.DateTime endSystemModifiedField;
        
        private bool endSystemModifiedFieldSpecified;
        
        private string merchantAccountNumberField;
        
        private System.Collections.Generic.List<string> objectIdSetField;
        
        private string merchantNameMatchField;
        
        private string merchantEmailMatchField;
        
        private string merchantUserIdMatchField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CDMVersion CDMVersion {
            get {
                return this.cDMVersionField;
            }
            set {
                this.cDMVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CDMVersionSpecified {
            get {
                return this.cDMVersionFieldSpecified;
            }
            set {
                this.cDMVersionFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// These paging strings behave as in GlobalParameter: nothing parses them, checks their
        /// range or orders them.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StartPageNumber {
            get {
                return this.startPageNumberField;
            }
            set {
                this.startPageNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EndPageNumber {
            get {
                return this.endPageNumberField;
            }
            set {
                this.endPageNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectsPerPage {
            get {
                return this.objectsPerPageField;
            }
            set {
                this.objectsPerPageField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartSystemModified {
            get {
                return this.startSystemModifiedField;
            }
            set {
                this.startSystemModifiedField = value;
            }
        }
        
        /// <summary>
        /// StartSystemModifiedSpecified and EndSystemModifiedSpecified gate their dates just as the
        /// matching GlobalParameter flags do; a date that is assigned but left unflagged is dropped
        /// by XmlSerializer.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartSystemModifiedSpecified {
            get {
                return this.startSystemModifiedFieldSpecified;
            }
            set {
                this.startSystemModifiedFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndSystemModified {
            get {
                return this.endSystemModifiedField;
            }
            set {
                this.endSystemModifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EndSystemModifiedSpecified {
            get {
                return this.endSystemModifiedFieldSpecified;
            }
            set {
                this.endSystemModifiedFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MerchantAccountNumber {
            get {
                return this.merchantAccountNumberField;
            }
            set {
                this.merchantAccountNumberField = value;
            }
        }
        
        /// <summary>
        /// The wrapper here sits one place later than in GlobalParameter, because the
        /// CDMVersion member comes first.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute("Id", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> ObjectIdSet {
            get {
                return this.objectIdSetField;
            }
            set {
                this.objectIdSetField = value;
            }
        }
        
        /// <summary>
        /// Declaration order gives the same XmlSerializer element order as MerchantParameter, with
        /// CDMVersion in front. DataContractSerializer, however, sorts one class's members by name.
        /// Here that places the match strings between MerchantAccountNumber and ObjectIdSet,
        /// whereas in MerchantParameter they follow every inherited member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MerchantNameMatch {
            get {
                return this.merchantNameMatchField;
            }
            set {
                this.merchantNameMatchField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MerchantEmailMatch {
            get {
                return this.merchantEmailMatchField;
            }
            set {
                this.merchantEmailMatchField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MerchantUserIdMatch {
            get {
                return this.merchantUserIdMatchField;
            }
            set {
                this.merchantUserIdMatchField = value;
            }
        }
    }
}
