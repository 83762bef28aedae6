/*
 * Declares data contracts for a common data model: two abstract roots, wrapper classes that each
 * hold one List property, a country-code range record, a sub-account type with five subtypes, and
 * prospect and party records. Each property only reads and writes its own private backing field.
 * No class validates, computes or defaults a value, so every list stays null until a caller
 * assigns one. DataContract and DataMember attributes drive DataContractSerializer, while
 * XmlInclude and XmlIgnore attributes drive XmlSerializer. Most value-type members that may be
 * absent are paired with a bool property named after them plus Specified.
 */
namespace OnBoardingServiceAccess.CDM
{
    // XmlInclude lists the types that XmlSerializer accepts wherever CdmComplexBase is the
    // declared type. Each derived instance is written with an xsi:type attribute naming it, and
    // that same list is needed to read it back. A subclass missing from the list makes
    // XmlSerializer throw InvalidOperationException through a CdmComplexBase-typed member. The
    // class has no members, so it only gives the wrappers and response types one shared declared
    // type.
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CdmCollections))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectAcknowledgements))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CountryCodeMaps))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Subscriptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Prospects))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Orders))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Merchants))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Fees))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Chargebacks))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Batches))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Transactions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionBatches))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantTransactions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MasterAccounts))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Banks))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Addresses))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SuccessResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ErrorResponse))]
    [System.Runtime.Serialization.DataContractAttribute(Name = "CdmComplexBase", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public abstract class CdmComplexBase
    {
    }

    /// <summary>
    /// Repeats the wrapper entries from CdmComplexBase so that a member declared as CdmCollections
    /// can also carry any of these wrappers under XmlSerializer. The abstract class adds no
    /// members, so each wrapper's contract consists only of its own list property.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectAcknowledgements))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CountryCodeMaps))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Subscriptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Prospects))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Orders))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Merchants))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Fees))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Chargebacks))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Batches))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Transactions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionBatches))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantTransactions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MasterAccounts))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Banks))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Addresses))]
    [System.Runtime.Serialization.DataContractAttribute(Name = "CdmCollections", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public abstract class CdmCollections : CdmComplexBase
    {
    }

    /// <summary>
    /// Its single list is declared with the concrete item type ObjectAcknowledgement.
    /// ObjectStateTxn shares the ObjectAckBase parent but does not derive from
    /// ObjectAcknowledgement, so it cannot be put in this list.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "ObjectAcknowledgements", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class ObjectAcknowledgements : CdmCollections
    {
        /// <summary>
        /// Null until assigned. XmlSerializer leaves a null list out. DataContractSerializer writes
        /// it as a nil element, because DataMember keeps EmitDefaultValue at true. The other list
        /// wrappers in this file behave the same way.
        /// </summary>
        private System.Collections.Generic.List<ObjectAcknowledgement> objectAcknowledgementField;

        /// <summary>
        /// With XmlSerializer's defaults, the list becomes an ObjectAcknowledgement element that
        /// wraps one ObjectAcknowledgement element per item. The same name therefore appears at two
        /// levels.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ObjectAcknowledgement> ObjectAcknowledgement
        {
            get
            {
                return this.objectAcknowledgementField;
            }
            set
            {
                this.objectAcknowledgementField = value;
            }
        }
    }

    /// <summary>
    /// Same single-list wrapper shape as ObjectAcknowledgements, here holding CountryCodeMap rows.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CountryCodeMaps", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class CountryCodeMaps : CdmCollections
    {
        private System.Collections.Generic.List<CountryCodeMap> countryCodeMapField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<CountryCodeMap> CountryCodeMap
        {
            get
            {
                return this.countryCodeMapField;
            }
            set
            {
                this.countryCodeMapField = value;
            }
        }
    }

    /// <summary>
    /// One row linking an address range to a country. The start bound, end bound, code and name are
    /// all strings. Nothing here parses them, checks that start is not after end, or ties the code
    /// to the name.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CountryCodeMap", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class CountryCodeMap
    {
        private string startTCPIPaddressField;

        private string endTCPIPaddressField;

        private string countryCodeField;

        private string countryNameField;

        /// <summary>
        /// No DataMember sets an Order, so DataContractSerializer writes these members
        /// alphabetically: CountryCode, CountryName, EndTCPIPaddress, StartTCPIPaddress.
        /// XmlSerializer follows declaration order instead, starting with StartTCPIPaddress. The
        /// two serializers therefore produce different element orders for the same object.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StartTCPIPaddress
        {
            get
            {
                return this.startTCPIPaddressField;
            }
            set
            {
                this.startTCPIPaddressField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EndTCPIPaddress
        {
            get
            {
                return this.endTCPIPaddressField;
            }
            set
            {
                this.endTCPIPaddressField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CountryCode
        {
            get
            {
                return this.countryCodeField;
            }
            set
            {
                this.countryCodeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CountryName
        {
            get
            {
                return this.countryNameField;
            }
            set
            {
                this.countryNameField = value;
            }
        }
    }

    /// <summary>
    /// Holds sub-accounts under the member name SubscriptionService. An item may be any SubAccount
    /// subtype, which XmlSerializer marks with xsi:type through SubAccount's XmlInclude list.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "Subscriptions", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class Subscriptions : CdmCollections
    {
        private System.Collections.Generic.List<SubAccount> subscriptionServiceField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<SubAccount> SubscriptionService
        {
            get
            {
                return this.subscriptionServiceField;
            }
            set
            {
                this.subscriptionServiceField = value;
            }
        }
    }

    /// <summary>
    /// Base record for a subscribed service account. Its five subtypes are listed so that
    /// XmlSerializer can write and read them where SubAccount is declared, as in
    /// Subscriptions.SubscriptionService. IPNSubAccount and CashSubAccount add no members, so only
    /// their type name sets them apart from a plain SubAccount.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IPNSubAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GiftCardSubAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreditCardSubAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CheckSubAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CashSubAccount))]
    [System.Runtime.Serialization.DataContractAttribute(Name = "SubAccount", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class SubAccount : ObjectIdBase
    {
        private ServiceTypeEnum serviceTypeField;

        /// <summary>
        /// An enum member always holds some value. This flag records whether serviceTypeField was
        /// actually supplied, and statusFieldSpecified plays the same role for statusField.
        /// </summary>
        private bool serviceTypeFieldSpecified;

        private string accountNumberField;

        private SubscriptionAccountStatusEnum statusField;

        private bool statusFieldSpecified;

        private string terminalIdField;

        /// <summary>
        /// The three decimal limits default to 0. Only their Specified flags tell an unset limit
        /// apart from an explicit zero.
        /// </summary>
        private decimal approvedLimitField;

        private bool approvedLimitFieldSpecified;

        private decimal monthlyLimitField;

        private bool monthlyLimitFieldSpecified;

        private decimal monthlyBalanceLimitField;

        private bool monthlyBalanceLimitFieldSpecified;

        /// <summary>
        /// A null list already means absent, so Entitlement needs no Specified flag. Duplicates and
        /// item order are kept exactly as assigned.
        /// </summary>
        private System.Collections.Generic.List<EntitlementEnum> entitlementField;

        private string serviceIdField;

        private string serviceNameField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServiceTypeEnum ServiceType
        {
            get
            {
                return this.serviceTypeField;
            }
            set
            {
                this.serviceTypeField = value;
            }
        }

        /// <summary>
        /// XmlSerializer treats a bool property named after a member plus Specified as that
        /// member's switch. When false, ServiceType is left out of the output whatever its value.
        /// When reading, the serializer sets the flag to true only if the element was present.
        /// XmlIgnore keeps the flag itself out of the XML. DataMember still makes
        /// DataContractSerializer write it as a member of its own.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ServiceTypeSpecified
        {
            get
            {
                return this.serviceTypeFieldSpecified;
            }
            set
            {
                this.serviceTypeFieldSpecified = value;
            }
        }

        /// <summary>
        /// String members need no Specified flag, since XmlSerializer omits them when null. The
        /// same holds for TerminalId, ServiceId and ServiceName.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AccountNumber
        {
            get
            {
                return this.accountNumberField;
            }
            set
            {
                this.accountNumberField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SubscriptionAccountStatusEnum Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StatusSpecified
        {
            get
            {
                return this.statusFieldSpecified;
            }
            set
            {
                this.statusFieldSpecified = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TerminalId
        {
            get
            {
                return this.terminalIdField;
            }
            set
            {
                this.terminalIdField = value;
            }
        }

        /// <summary>
        /// Example: setting ApprovedLimit to 500 alone still leaves it out of XmlSerializer output,
        /// because ApprovedLimitSpecified stays false. Both must be set. DataContractSerializer
        /// writes the value either way, giving 0 when it was never set.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ApprovedLimit
        {
            get
            {
                return this.approvedLimitField;
            }
            set
            {
                this.approvedLimitField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ApprovedLimitSpecified
        {
            get
            {
                return this.approvedLimitFieldSpecified;
            }
            set
            {
                this.approvedLimitFieldSpecified = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal MonthlyLimit
        {
            get
            {
                return this.monthlyLimitField;
            }
            set
            {
                this.monthlyLimitField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MonthlyLimitSpecified
        {
            get
            {
                return this.monthlyLimitFieldSpecified;
            }
            set
            {
                this.monthlyLimitFieldSpecified = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal MonthlyBalanceLimit
        {
            get
            {
                return this.monthlyBalanceLimitField;
            }
            set
            {
                this.monthlyBalanceLimitField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MonthlyBalanceLimitSpecified
        {
            get
            {
                return this.monthlyBalanceLimitFieldSpecified;
            }
            set
            {
                this.monthlyBalanceLimitFieldSpecified = value;
            }
        }

        /// <summary>
        /// An empty list is not the same as null here. XmlSerializer writes an empty wrapper
        /// element for an empty list, but leaves the member out entirely when it is null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<EntitlementEnum> Entitlement
        {
            get
            {
                return this.entitlementField;
            }
            set
            {
                this.entitlementField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServiceId
        {
            get
            {
                return this.serviceIdField;
            }
            set
            {
                this.serviceIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServiceName
        {
            get
            {
                return this.serviceNameField;
            }
            set
            {
                this.serviceNameField = value;
            }
        }
    }

    /// <summary>
    /// Adds no members, so its data is exactly SubAccount's. The distinct contract name alone marks
    /// this kind of sub-account.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "IPNSubAccount", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class IPNSubAccount : SubAccount
    {
    }

    /// <summary>
    /// Adds UserId and Password as plain strings with no Specified flags. A null value leaves
    /// either one out under XmlSerializer.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "GiftCardSubAccount", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class GiftCardSubAccount : SubAccount
    {
        private string userIdField;

        private string passwordField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserId
        {
            get
            {
                return this.userIdField;
            }
            set
            {
                this.userIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Password
        {
            get
            {
                return this.passwordField;
            }
            set
            {
                this.passwordField = value;
            }
        }
    }

    /// <summary>
    /// Adds TerminalIdCNP next to the inherited TerminalId, plus a list of accepted card values. It
    /// also adds bank-account and swiper status enums, each paired with its own Specified flag.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CreditCardSubAccount", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class CreditCardSubAccount : SubAccount
    {
        private string terminalIdCNPField;

        private System.Collections.Generic.List<AcceptedCardsEnum> acceptedCardsField;

        private BankAccountStatusEnum bankAccountStatusField;

        private bool bankAccountStatusFieldSpecified;

        private HardwareStatusEnum swiperStatusField;

        private bool swiperStatusFieldSpecified;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TerminalIdCNP
        {
            get
            {
                return this.terminalIdCNPField;
            }
            set
            {
                this.terminalIdCNPField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AcceptedCardsEnum> AcceptedCards
        {
            get
            {
                return this.acceptedCardsField;
            }
            set
            {
                this.acceptedCardsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public BankAccountStatusEnum BankAccountStatus
        {
            get
            {
                return this.bankAccountStatusField;
            }
            set
            {
                this.bankAccountStatusField = value;
            }
        }

        /// <summary>
        /// Same switch pattern as ServiceTypeSpecified. Leave this false to keep BankAccountStatus
        /// out of XmlSerializer output, and SwiperStatusSpecified works the same way below.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BankAccountStatusSpecified
        {
            get
            {
                return this.bankAccountStatusFieldSpecified;
            }
            set
            {
                this.bankAccountStatusFieldSpecified = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public HardwareStatusEnum SwiperStatus
        {
            get
            {
                return this.swiperStatusField;
            }
            set
            {
                this.swiperStatusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SwiperStatusSpecified
        {
            get
            {
                return this.swiperStatusFieldSpecified;
            }
            set
            {
                this.swiperStatusFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// Adds scanner details and two identifiers as strings. ScannerStatus is its only value-type
    /// member, so it alone has a Specified flag.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CheckSubAccount", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class CheckSubAccount : SubAccount
    {
        private string echoIdField;

        private string mIDField;

        private string scannerField;

        private string scannerModelField;

        private HardwareStatusEnum scannerStatusField;

        private bool scannerStatusFieldSpecified;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EchoId
        {
            get
            {
                return this.echoIdField;
            }
            set
            {
                this.echoIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MID
        {
            get
            {
                return this.mIDField;
            }
            set
            {
                this.mIDField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Scanner
        {
            get
            {
                return this.scannerField;
            }
            set
            {
                this.scannerField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ScannerModel
        {
            get
            {
                return this.scannerModelField;
            }
            set
            {
                this.scannerModelField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public HardwareStatusEnum ScannerStatus
        {
            get
            {
                return this.scannerStatusField;
            }
            set
            {
                this.scannerStatusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ScannerStatusSpecified
        {
            get
            {
                return this.scannerStatusFieldSpecified;
            }
            set
            {
                this.scannerStatusFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// Like IPNSubAccount, it adds no members and is told apart from a plain SubAccount only by its
    /// type.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CashSubAccount", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class CashSubAccount : SubAccount
    {
    }

    /// <summary>
    /// Holds ProspectRole items under the member name Prospect. The declared item type is the
    /// concrete ProspectRole, so other Party subtypes cannot be put in this list.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "Prospects", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class Prospects : CdmCollections
    {
        private System.Collections.Generic.List<ProspectRole> prospectField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ProspectRole> Prospect
        {
            get
            {
                return this.prospectField;
            }
            set
            {
                this.prospectField = value;
            }
        }
    }

    /// <summary>
    /// Adds a merchant status, an effective date and a contact list to the Party data. Both
    /// value-type members have Specified flags. An unset EffectiveDate holds DateTime.MinValue,
    /// which XmlSerializer would write as a real date if EffectiveDateSpecified were true.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "ProspectRole", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class ProspectRole : Party
    {
        private AccountStatusEnum merchantStatusField;

        private bool merchantStatusFieldSpecified;

        private System.DateTime effectiveDateField;

        private bool effectiveDateFieldSpecified;

        private System.Collections.Generic.List<Contact> contactField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public AccountStatusEnum MerchantStatus
        {
            get
            {
                return this.merchantStatusField;
            }
            set
            {
                this.merchantStatusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MerchantStatusSpecified
        {
            get
            {
                return this.merchantStatusFieldSpecified;
            }
            set
            {
                this.merchantStatusFieldSpecified = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EffectiveDate
        {
            get
            {
                return this.effectiveDateField;
            }
            set
            {
                this.effectiveDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EffectiveDateSpecified
        {
            get
            {
                return this.effectiveDateFieldSpecified;
            }
            set
            {
                this.effectiveDateFieldSpecified = value;
            }
        }

        /// <summary>
        /// The property shares its name with its element type Contact. C# resolves the name to the
        /// property where a member is expected, and to the type where a type is expected.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Contact> Contact
        {
            get
            {
                return this.contactField;
            }
            set
            {
                this.contactField = value;
            }
        }
    }

    /// <summary>
    /// Abstract base for party records, listing its four subtypes for XmlSerializer. The address,
    /// phone, email and web members are lists that stay null until assigned. Each list may hold any
    /// number of entries, and none is marked as the primary one.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProspectRole))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantRoleBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantRole))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantProxyRole))]
    [System.Runtime.Serialization.DataContractAttribute(Name = "Party", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public abstract class Party : ObjectBase
    {
        private PartyTypeEnum typeField;

        private string companyNameField;

        private string legalNameField;

        private string dBAField;

        private System.Collections.Generic.List<PhysicalAddress> addressField;

        private System.Collections.Generic.List<TelephoneNumber> phoneField;

        private System.Collections.Generic.List<EmailAddress> emailField;

        private System.Collections.Generic.List<WebSiteAddress> webField;

        /// <summary>
        /// No TypeSpecified flag exists, so both serializers always write this member. When it was
        /// never set, they write the enum's default value.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PartyTypeEnum Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CompanyName
        {
            get
            {
                return this.companyNameField;
            }
            set
            {
                this.companyNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LegalName
        {
            get
            {
                return this.legalNameField;
            }
            set
            {
                this.legalNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DBA
        {
            get
            {
                return this.dBAField;
            }
            set
            {
                this.dBAField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<PhysicalAddress> Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<TelephoneNumber> Phone
        {
            get
            {
                return this.phoneField;
            }
            set
            {
                this.phoneField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<EmailAddress> Email
        {
            get
            {
                return this.emailField;
            }
            set
            {
                this.emailField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<WebSiteAddress> Web
        {
            get
            {
                return this.webField;
            }
            set
            {
                this.webField = value;
            }
        }
    }
}
