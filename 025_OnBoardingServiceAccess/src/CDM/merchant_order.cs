#pragma warning disable 1591

namespace OnBoardingServiceAccess.CDM {
    [System.Runtime.Serialization.DataContractAttribute(Name="MerchantOrder", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public partial class MerchantOrder : ObjectBase {
        
        /// <summary>
        /// Each field backs the property of the same name, and the bool fields ending in
        /// FieldSpecified hold the presence flags used by XmlSerializer. The DataContract name and
        /// namespace on each class apply only to DataContractSerializer, because XmlSerializer does
        /// not read those attributes.
        /// </summary>
        private string masterAccountIdField;

        private string realmIdField;

        private AttachUserType attachUserTypeField;

        /// <summary>
        /// Stays false until a caller sets it, and while it is false XmlSerializer leaves
        /// AttachUserType out even if that enum holds a non-zero value.
        /// </summary>
        private bool attachUserTypeFieldSpecified;

        private string localeField;
        
        /// <summary>
        /// Holds DateTime.MinValue until set, because a DateTime cannot be null, so
        /// submitDateFieldSpecified is the only record of whether a real date is present.
        /// </summary>
        private System.DateTime submitDateField;

        private bool submitDateFieldSpecified;
        
        /// <summary>
        /// Set to DDA in the constructor so that it starts equal to the DefaultValue on
        /// FundingType.
        /// </summary>
        private FundingTypeEnum fundingTypeField;

        private bool acceptedTermsAndConditionsField;
        
        private bool acceptedTermsAndConditionsFieldSpecified;
        
        private DecisionEnum statusField;
        
        private bool statusFieldSpecified;
        
        private string reasonField;
        
        private string qBVersionField;
        
        private ApplicationChannelTypeEnum applicationChannelField;

        private string salesRepIdField;

        private string salesRepReferralIdField;

        private string salesRepReferralLocationField;
        
        private OfferDetail offerDetailField;
        
        private BusinessInfo businessInfoField;
        
        private DepositAccount depositAccountField;

        /// <summary>
        /// No constructor creates this list or subAccountItemField, so both are null on a new order
        /// until a caller assigns them.
        /// </summary>
        private System.Collections.Generic.List<Challenge> challengeField;

        private System.Collections.Generic.List<SubscriptionBase> subAccountItemField;

        /// <summary>
        /// XmlSerializer runs this parameterless constructor before it reads, so FundingType and
        /// ApplicationChannel come back as DDA and None when their elements are missing. These
        /// start values also match the DefaultValue attributes, so XmlSerializer leaves both
        /// members out of its output until they change. DataContractSerializer creates instances
        /// without running constructors, so under that serializer a missing element leaves each
        /// enum at its zero value.
        /// </summary>
        public MerchantOrder()
        {
            this.fundingTypeField = FundingTypeEnum.DDA;
            this.applicationChannelField = ApplicationChannelTypeEnum.None;
        }
        
        /// <summary>
        /// Because no Order values are set, DataContractSerializer writes base-class members first
        /// and then this class's members in alphabetical order, not in declaration order. A null
        /// string is left out by XmlSerializer, but DataContractSerializer writes it as a nil
        /// element because EmitDefaultValue is not turned off.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MasterAccountId {
            get {
                return this.masterAccountIdField;
            }
            set {
                this.masterAccountIdField = value;
            }
        }
        
        /// <summary>
        /// Stored as an opaque string. Nothing here checks its format or relates it to
        /// MasterAccountId.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RealmId {
            get {
                return this.realmIdField;
            }
            set {
                this.realmIdField = value;
            }
        }

        /// <summary>
        /// Setting this property does not change AttachUserTypeSpecified, so a caller who wants the
        /// value sent by XmlSerializer must set both.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AttachUserType AttachUserType {
            get {
                return this.attachUserTypeField;
            }
            set {
                this.attachUserTypeField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag itself out of XmlSerializer output, where the Specified naming
        /// pattern makes it control AttachUserType instead. DataMember still puts the flag into
        /// DataContractSerializer output as an ordinary boolean member.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AttachUserTypeSpecified {
            get {
                return this.attachUserTypeFieldSpecified;
            }
            set {
                this.attachUserTypeFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// Free-form string with no culture parsing or check in this class.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Locale {
            get {
                return this.localeField;
            }
            set {
                this.localeField = value;
            }
        }
        
        /// <summary>
        /// For example, if SubmitDate is set to a date but SubmitDateSpecified stays false,
        /// XmlSerializer omits the element, and the reading side gets DateTime.MinValue with the
        /// flag false.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SubmitDate {
            get {
                return this.submitDateField;
            }
            set {
                this.submitDateField = value;
            }
        }
        
        /// <summary>
        /// When XmlSerializer reads an order that contains SubmitDate, it sets this flag to true.
        /// After a read, the flag therefore tells whether the date was present.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SubmitDateSpecified {
            get {
                return this.submitDateFieldSpecified;
            }
            set {
                this.submitDateFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// This member has no Specified partner. With DefaultValue(DDA), XmlSerializer writes it
        /// only when it differs from DDA: a new order writes no FundingType element, and an order
        /// set to any other member writes that member's name.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(FundingTypeEnum.DDA)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FundingTypeEnum FundingType {
            get {
                return this.fundingTypeField;
            }
            set {
                this.fundingTypeField = value;
            }
        }
        
        /// <summary>
        /// For example, a value of true with AcceptedTermsAndConditionsSpecified false produces no
        /// element under XmlSerializer, so the reading side sees false. An acceptance travels only
        /// when both members are set.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AcceptedTermsAndConditions {
            get {
                return this.acceptedTermsAndConditionsField;
            }
            set {
                this.acceptedTermsAndConditionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AcceptedTermsAndConditionsSpecified {
            get {
                return this.acceptedTermsAndConditionsFieldSpecified;
            }
            set {
                this.acceptedTermsAndConditionsFieldSpecified = value;
            }
        }

        /// <summary>
        /// Paired with StatusSpecified. If the flag is left false, the status is omitted, and after
        /// a round trip through XmlSerializer the reader holds the enum's zero value with the flag
        /// false.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DecisionEnum Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StatusSpecified {
            get {
                return this.statusFieldSpecified;
            }
            set {
                this.statusFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// Plain text kept beside Status. Nothing here requires it to be set for any particular
        /// Status value.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reason {
            get {
                return this.reasonField;
            }
            set {
                this.reasonField = value;
            }
        }
        
        /// <summary>
        /// Kept as a string, and no parsing or ordering of version values happens in this class.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string QBVersion {
            get {
                return this.qBVersionField;
            }
            set {
                this.qBVersionField = value;
            }
        }
        
        /// <summary>
        /// Uses the same default handling as FundingType: XmlSerializer omits None on write, and
        /// the constructor restores None when the element is missing on read.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(ApplicationChannelTypeEnum.None)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ApplicationChannelTypeEnum ApplicationChannel {
            get {
                return this.applicationChannelField;
            }
            set {
                this.applicationChannelField = value;
            }
        }

        /// <summary>
        /// SalesRepId, SalesRepReferralId and SalesRepReferralLocation are independent strings.
        /// Nothing here requires them to be set together or checks one against another.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SalesRepId {
            get {
                return this.salesRepIdField;
            }
            set {
                this.salesRepIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SalesRepReferralId {
            get {
                return this.salesRepReferralIdField;
            }
            set {
                this.salesRepReferralIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SalesRepReferralLocation {
            get {
                return this.salesRepReferralLocationField;
            }
            set {
                this.salesRepReferralLocationField = value;
            }
        }
        
        /// <summary>
        /// Serialized inline as a nested element. A null value is left out by XmlSerializer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OfferDetail OfferDetail {
            get {
                return this.offerDetailField;
            }
            set {
                this.offerDetailField = value;
            }
        }
        
        /// <summary>
        /// The setter keeps the reference it is given, so later changes to that BusinessInfo object
        /// also show up in this order.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BusinessInfo BusinessInfo {
            get {
                return this.businessInfoField;
            }
            set {
                this.businessInfoField = value;
            }
        }
        
        /// <summary>
        /// Stores the given DepositAccount reference, so the same account object can be reached
        /// from any order it was assigned to.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DepositAccount DepositAccount {
            get {
                return this.depositAccountField;
            }
            set {
                this.depositAccountField = value;
            }
        }

        /// <summary>
        /// This list has no XmlElement attribute, so XmlSerializer wraps its items in an element
        /// named after the property. BusinessInfo.BusinessOwner, by contrast, is written unwrapped.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Challenge> Challenge {
            get {
                return this.challengeField;
            }
            set {
                this.challengeField = value;
            }
        }

        /// <summary>
        /// Typed as the abstract SubscriptionBase, so any non-null item is an instance of a
        /// subclass. The XmlInclude attributes on SubscriptionBase let XmlSerializer write and read
        /// CheckSubscription and CreditCardSubscription items here, marking each with its concrete
        /// type.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<SubscriptionBase> SubAccountItem {
            get {
                return this.subAccountItemField;
            }
            set {
                this.subAccountItemField = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="OfferDetail", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public partial class OfferDetail {
        
        private string offeringProgramIdField;
        
        /// <summary>
        /// itemField and itemElementNameField form one choice: the string value, plus the enum that
        /// names which element the value is written as.
        /// </summary>
        private string itemField;
        
        private ItemChoiceType itemElementNameField;
        
        private string brandIdField;
        
        private string intuitPromoCodeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OfferingProgramId {
            get {
                return this.offeringProgramIdField;
            }
            set {
                this.offeringProgramIdField = value;
            }
        }
        
        /// <summary>
        /// XmlChoiceIdentifier makes XmlSerializer take this value's element name from
        /// ItemElementName, and on read it sets ItemElementName from the element it finds. If Item
        /// is set without ItemElementName, the value is written under whatever choice the enum
        /// already holds, which on a new object is its default zero value.
        /// </summary>
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore stops this from being written as its own element, so under XmlSerializer it
        /// shows only through the name of the Item element. DataContractSerializer writes it as a
        /// normal member next to Item.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ItemChoiceType ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        
        /// <summary>
        /// BrandId and IntuitPromoCode are independent optional strings, and XmlSerializer leaves
        /// either one out when it is null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BrandId {
            get {
                return this.brandIdField;
            }
            set {
                this.brandIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IntuitPromoCode {
            get {
                return this.intuitPromoCodeField;
            }
            set {
                this.intuitPromoCodeField = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="BusinessInfo", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public partial class BusinessInfo {
        
        private PartyTypeEnum businessTypeField;
        
        private bool businessTypeFieldSpecified;
        
        private string legalNameField;
        
        private string dBAField;
        
        private PhysicalAddress businessAddressField;
        
        private PhysicalAddress mailingAddressField;
        
        private TelephoneNumber businessPhoneField;
        
        private EmailAddress businessEmailField;
        
        private WebSiteAddress businessWebSiteField;
        
        private string industryCodeField;
        
        private string industryNameField;
        
        private string descriptionField;
        
        private System.DateTime establishmentDateField;

        private bool establishmentDateFieldSpecified;

        private string eINField;

        private string ownershipTypeField;

        private System.Collections.Generic.List<BusinessOwner> businessOwnerField;
        
        /// <summary>
        /// XmlSerializer writes this value only when BusinessTypeSpecified is true.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PartyTypeEnum BusinessType {
            get {
                return this.businessTypeField;
            }
            set {
                this.businessTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BusinessTypeSpecified {
            get {
                return this.businessTypeFieldSpecified;
            }
            set {
                this.businessTypeFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LegalName {
            get {
                return this.legalNameField;
            }
            set {
                this.legalNameField = value;
            }
        }
        
        /// <summary>
        /// Kept separate from LegalName, and nothing here fills one from the other when either is
        /// missing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DBA {
            get {
                return this.dBAField;
            }
            set {
                this.dBAField = value;
            }
        }
        
        /// <summary>
        /// BusinessAddress and MailingAddress are separate references of the same type. Setting one
        /// does not copy it into the other, and both may point to the same object.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PhysicalAddress BusinessAddress {
            get {
                return this.businessAddressField;
            }
            set {
                this.businessAddressField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PhysicalAddress MailingAddress {
            get {
                return this.mailingAddressField;
            }
            set {
                this.mailingAddressField = value;
            }
        }
        
        /// <summary>
        /// BusinessPhone, BusinessEmail and BusinessWebSite are nested objects that are serialized
        /// inline, and each is left out by XmlSerializer when null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelephoneNumber BusinessPhone {
            get {
                return this.businessPhoneField;
            }
            set {
                this.businessPhoneField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EmailAddress BusinessEmail {
            get {
                return this.businessEmailField;
            }
            set {
                this.businessEmailField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WebSiteAddress BusinessWebSite {
            get {
                return this.businessWebSiteField;
            }
            set {
                this.businessWebSiteField = value;
            }
        }
        
        /// <summary>
        /// IndustryCode and IndustryName are stored separately and are not checked against each
        /// other.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IndustryCode {
            get {
                return this.industryCodeField;
            }
            set {
                this.industryCodeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IndustryName {
            get {
                return this.industryNameField;
            }
            set {
                this.industryNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <summary>
        /// Like SubmitDate, this holds MinValue until set and depends on EstablishmentDateSpecified
        /// for XmlSerializer output.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EstablishmentDate {
            get {
                return this.establishmentDateField;
            }
            set {
                this.establishmentDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EstablishmentDateSpecified {
            get {
                return this.establishmentDateFieldSpecified;
            }
            set {
                this.establishmentDateFieldSpecified = value;
            }
        }

        /// <summary>
        /// Kept as a string with no format check, so separators and leading zeros stay exactly as
        /// given.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EIN {
            get {
                return this.eINField;
            }
            set {
                this.eINField = value;
            }
        }

        /// <summary>
        /// A free string, unlike the enum BusinessType, and the two are not compared.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OwnershipType {
            get {
                return this.ownershipTypeField;
            }
            set {
                this.ownershipTypeField = value;
            }
        }
        
        /// <summary>
        /// XmlElement makes XmlSerializer write each owner as a repeated BusinessOwner element
        /// directly inside BusinessInfo, with no wrapper. An empty or null list therefore produces
        /// no owner elements at all.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("BusinessOwner")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BusinessOwner> BusinessOwner {
            get {
                return this.businessOwnerField;
            }
            set {
                this.businessOwnerField = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="BusinessOwner", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public partial class BusinessOwner : ObjectIdBase {
        
        private string firstNameField;
        
        private string middleNameField;
        
        private string lastNameField;
        
        private PhysicalAddress ownerAddressField;
        
        private TelephoneNumber ownerPhoneField;
        
        private decimal percentOwnershipField;
        
        private bool percentOwnershipFieldSpecified;
        
        private string sSNField;
        
        private string dOBField;
        
        private bool principalField;
        
        private bool principalFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MiddleName {
            get {
                return this.middleNameField;
            }
            set {
                this.middleNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PhysicalAddress OwnerAddress {
            get {
                return this.ownerAddressField;
            }
            set {
                this.ownerAddressField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelephoneNumber OwnerPhone {
            get {
                return this.ownerPhoneField;
            }
            set {
                this.ownerPhoneField = value;
            }
        }
        
        /// <summary>
        /// A decimal with no range check. Nothing here sums the values across the owners in a
        /// BusinessInfo list, and XmlSerializer writes the value only when
        /// PercentOwnershipSpecified is true.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal PercentOwnership {
            get {
                return this.percentOwnershipField;
            }
            set {
                this.percentOwnershipField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PercentOwnershipSpecified {
            get {
                return this.percentOwnershipFieldSpecified;
            }
            set {
                this.percentOwnershipFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// Held and serialized as the exact string given, with no format check.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SSN {
            get {
                return this.sSNField;
            }
            set {
                this.sSNField = value;
            }
        }
        
        /// <summary>
        /// A string rather than a DateTime, so no date parsing happens. It has no Specified flag,
        /// and a null value is simply left out by XmlSerializer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DOB {
            get {
                return this.dOBField;
            }
            set {
                this.dOBField = value;
            }
        }
        
        /// <summary>
        /// Paired with PrincipalSpecified. Nothing here limits how many owners in one list can be
        /// marked as principal.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Principal {
            get {
                return this.principalField;
            }
            set {
                this.principalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PrincipalSpecified {
            get {
                return this.principalFieldSpecified;
            }
            set {
                this.principalFieldSpecified = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="DepositAccount", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public partial class DepositAccount : ObjectIdBase {
        
        private string bankNameField;
        
        private PhysicalAddress bankAddressField;
        
        private TelephoneNumber bankPhoneField;
        
        private string bankAliasField;
        
        private string routingNumberField;
        
        private string accountNumberField;
        
        private BankAccountTypeEnum accountTypeField;
        
        private bool accountTypeFieldSpecified;
        
        private bool cMCAccountField;
        
        private bool cMCAccountFieldSpecified;
        
        private bool activeField;
        
        private bool activeFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BankName {
            get {
                return this.bankNameField;
            }
            set {
                this.bankNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PhysicalAddress BankAddress {
            get {
                return this.bankAddressField;
            }
            set {
                this.bankAddressField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelephoneNumber BankPhone {
            get {
                return this.bankPhoneField;
            }
            set {
                this.bankPhoneField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BankAlias {
            get {
                return this.bankAliasField;
            }
            set {
                this.bankAliasField = value;
            }
        }
        
        /// <summary>
        /// RoutingNumber and AccountNumber are strings, so leading zeros are kept. No length or
        /// checksum test happens here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RoutingNumber {
            get {
                return this.routingNumberField;
            }
            set {
                this.routingNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AccountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }
        
        /// <summary>
        /// Sent by XmlSerializer only together with AccountTypeSpecified set to true.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BankAccountTypeEnum AccountType {
            get {
                return this.accountTypeField;
            }
            set {
                this.accountTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AccountTypeSpecified {
            get {
                return this.accountTypeFieldSpecified;
            }
            set {
                this.accountTypeFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// Paired with CMCAccountSpecified like the other bool members. Without the flag, a true
        /// value is dropped by XmlSerializer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CMCAccount {
            get {
                return this.cMCAccountField;
            }
            set {
                this.cMCAccountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CMCAccountSpecified {
            get {
                return this.cMCAccountFieldSpecified;
            }
            set {
                this.cMCAccountFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// False on a new account, but XmlSerializer writes it only when ActiveSpecified is true.
        /// The flag is what separates an explicit false from an unset value.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ActiveSpecified {
            get {
                return this.activeFieldSpecified;
            }
            set {
                this.activeFieldSpecified = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="Challenge", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public partial class Challenge {
        
        private string questionField;
        
        private System.Collections.Generic.List<keyedString> answerOptionField;
        
        private int answerField;
        
        private bool answerFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Question {
            get {
                return this.questionField;
            }
            set {
                this.questionField = value;
            }
        }
        
        /// <summary>
        /// A list of keyedString options. Like the other lists without an XmlElement attribute,
        /// XmlSerializer nests its items under an AnswerOption wrapper element, and the list is
        /// null until assigned.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<keyedString> AnswerOption {
            get {
                return this.answerOptionField;
            }
            set {
                this.answerOptionField = value;
            }
        }
        
        /// <summary>
        /// An int with its own Specified flag. Nothing in these classes ties its value to the id of
        /// any AnswerOption entry, so matching the two is up to the callers.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Answer {
            get {
                return this.answerField;
            }
            set {
                this.answerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AnswerSpecified {
            get {
                return this.answerFieldSpecified;
            }
            set {
                this.answerFieldSpecified = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="keyedString", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public partial class keyedString {
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string valueField;
        
        /// <summary>
        /// The lower-case names id and idSpecified stand as they are and become the serialized
        /// member names, because no Name is set on the attributes.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool idSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// XmlText makes XmlSerializer write this string as the text content of the keyedString
        /// element, while id stays a child element controlled by idSpecified.
        /// DataContractSerializer does not use XmlText and writes Value as an ordinary member.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CheckSubscription))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreditCardSubscription))]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubscriptionBase", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public abstract partial class SubscriptionBase {
        
        /// <summary>
        /// Members shared by the subscription kinds. The class is abstract, so only a subclass such
        /// as CheckSubscription or CreditCardSubscription can be created.
        /// </summary>
        private ServiceTypeEnum typeField;
        
        private bool typeFieldSpecified;
        
        private System.Collections.Generic.List<EntitlementEnum> processingOptionField;
        
        private string pricingIDField;
        
        private decimal averageMonthlyVolumeField;
        
        private bool averageMonthlyVolumeFieldSpecified;
        
        /// <summary>
        /// Has its own Specified flag, and nothing checks that this value agrees with the concrete
        /// subclass of the object.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServiceTypeEnum Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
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
        /// A list of EntitlementEnum values that is null until assigned and written with a wrapper
        /// element by XmlSerializer. Duplicates are kept as given.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<EntitlementEnum> ProcessingOption {
            get {
                return this.processingOptionField;
            }
            set {
                this.processingOptionField = value;
            }
        }
        
        /// <summary>
        /// Opaque string that is not parsed here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PricingID {
            get {
                return this.pricingIDField;
            }
            set {
                this.pricingIDField = value;
            }
        }
        
        /// <summary>
        /// A decimal with a Specified flag. No range, and no relation to the per-subclass average
        /// amounts, is enforced.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal AverageMonthlyVolume {
            get {
                return this.averageMonthlyVolumeField;
            }
            set {
                this.averageMonthlyVolumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AverageMonthlyVolumeSpecified {
            get {
                return this.averageMonthlyVolumeFieldSpecified;
            }
            set {
                this.averageMonthlyVolumeFieldSpecified = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CheckSubscription", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public partial class CheckSubscription : SubscriptionBase {
        
        private CheckProgramEnum checkProgramField;
        
        private bool checkProgramFieldSpecified;
        
        private decimal maximumCheckAmountField;
        
        private bool maximumCheckAmountFieldSpecified;
        
        private decimal averageCheckAmountField;
        
        private bool averageCheckAmountFieldSpecified;
        
        private int numberOfChecksPerMonthField;
        
        private bool numberOfChecksPerMonthFieldSpecified;
        
        private CheckProcessingChannel processingChannelField;
        
        private System.Collections.Generic.List<object> optionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CheckProgramEnum CheckProgram {
            get {
                return this.checkProgramField;
            }
            set {
                this.checkProgramField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CheckProgramSpecified {
            get {
                return this.checkProgramFieldSpecified;
            }
            set {
                this.checkProgramFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// MaximumCheckAmount and AverageCheckAmount are independent decimals with separate flags.
        /// Nothing here keeps the average at or below the maximum.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal MaximumCheckAmount {
            get {
                return this.maximumCheckAmountField;
            }
            set {
                this.maximumCheckAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MaximumCheckAmountSpecified {
            get {
                return this.maximumCheckAmountFieldSpecified;
            }
            set {
                this.maximumCheckAmountFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal AverageCheckAmount {
            get {
                return this.averageCheckAmountField;
            }
            set {
                this.averageCheckAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AverageCheckAmountSpecified {
            get {
                return this.averageCheckAmountFieldSpecified;
            }
            set {
                this.averageCheckAmountFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// No check ties this count to AverageMonthlyVolume or AverageCheckAmount. For example, 100
        /// checks at an average of 50 alongside a monthly volume of 1000 are all stored as given,
        /// even though 100 times 50 is 5000.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberOfChecksPerMonth {
            get {
                return this.numberOfChecksPerMonthField;
            }
            set {
                this.numberOfChecksPerMonthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool NumberOfChecksPerMonthSpecified {
            get {
                return this.numberOfChecksPerMonthFieldSpecified;
            }
            set {
                this.numberOfChecksPerMonthFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// A CheckProcessingChannel reference. CreditCardSubscription declares its own
        /// ProcessingChannel of a different type, so the member is not reachable through
        /// SubscriptionBase.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CheckProcessingChannel ProcessingChannel {
            get {
                return this.processingChannelField;
            }
            set {
                this.processingChannelField = value;
            }
        }
        
        /// <summary>
        /// Typed as object, so each serializer can handle only items whose runtime types it has
        /// been told about. An item of any other type makes serialization throw.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<object> Option {
            get {
                return this.optionField;
            }
            set {
                this.optionField = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CheckProcessingChannel", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public partial class CheckProcessingChannel {
        
        /// <summary>
        /// Two int values, each with its own Specified flag. Nothing here makes them add up to any
        /// total or stay non-negative.
        /// </summary>
        private int mailInOrDropOffField;
        
        private bool mailInOrDropOffFieldSpecified;
        
        private int overThePhoneField;
        
        private bool overThePhoneFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MailInOrDropOff {
            get {
                return this.mailInOrDropOffField;
            }
            set {
                this.mailInOrDropOffField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MailInOrDropOffSpecified {
            get {
                return this.mailInOrDropOffFieldSpecified;
            }
            set {
                this.mailInOrDropOffFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int OverThePhone {
            get {
                return this.overThePhoneField;
            }
            set {
                this.overThePhoneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool OverThePhoneSpecified {
            get {
                return this.overThePhoneFieldSpecified;
            }
            set {
                this.overThePhoneFieldSpecified = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CreditCardSubscription", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public partial class CreditCardSubscription : SubscriptionBase {
        
        private decimal averageSaleAmountField;
        
        private bool averageSaleAmountFieldSpecified;
        
        /// <summary>
        /// The flag and the name and reason strings after it are separate fields. The strings are
        /// kept and serialized even when the flag is false.
        /// </summary>
        private bool priorCardAquirerField;
        
        private bool priorCardAquirerFieldSpecified;
        
        private string priorCardAquirerNameField;
        
        private string priorCardAquirerDeptReasonField;
        
        private bool terminatedMerchantFileField;
        
        private CreditCardProcessingChannel processingChannelField;
        
        private System.Collections.Generic.List<object> optionField;
        
        /// <summary>
        /// Sets the field to false, matching the DefaultValue on TerminatedMerchantFile, so a new
        /// subscription omits that element under XmlSerializer until it is set to true.
        /// DataContractSerializer skips this constructor when reading, but a bool already defaults
        /// to false, so both paths start from the same value.
        /// </summary>
        public CreditCardSubscription() {
            this.terminatedMerchantFileField = false;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal AverageSaleAmount {
            get {
                return this.averageSaleAmountField;
            }
            set {
                this.averageSaleAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AverageSaleAmountSpecified {
            get {
                return this.averageSaleAmountFieldSpecified;
            }
            set {
                this.averageSaleAmountFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// For example, true with PriorCardAquirerSpecified false is dropped by XmlSerializer while
        /// a non-null PriorCardAquirerName is still written. A reader can therefore see a name
        /// while this flag is unset.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PriorCardAquirer {
            get {
                return this.priorCardAquirerField;
            }
            set {
                this.priorCardAquirerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PriorCardAquirerSpecified {
            get {
                return this.priorCardAquirerFieldSpecified;
            }
            set {
                this.priorCardAquirerFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PriorCardAquirerName {
            get {
                return this.priorCardAquirerNameField;
            }
            set {
                this.priorCardAquirerNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PriorCardAquirerDeptReason {
            get {
                return this.priorCardAquirerDeptReasonField;
            }
            set {
                this.priorCardAquirerDeptReasonField = value;
            }
        }
        
        /// <summary>
        /// No Specified flag here. With DefaultValue(false), XmlSerializer writes the element only
        /// when the value is true, and a reader that finds no element keeps the false set by the
        /// constructor.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TerminatedMerchantFile {
            get {
                return this.terminatedMerchantFileField;
            }
            set {
                this.terminatedMerchantFileField = value;
            }
        }
        
        /// <summary>
        /// A CreditCardProcessingChannel reference that XmlSerializer leaves out when null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CreditCardProcessingChannel ProcessingChannel {
            get {
                return this.processingChannelField;
            }
            set {
                this.processingChannelField = value;
            }
        }
        
        /// <summary>
        /// The same open object list as CheckSubscription.Option, with the same need for item types
        /// that the serializers already know.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<object> Option {
            get {
                return this.optionField;
            }
            set {
                this.optionField = value;
            }
        }
    }
}

#pragma warning restore 1591
