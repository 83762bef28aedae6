/*
 * Declares data carriers and the enums they use, built for both DataContractSerializer and
 * XmlSerializer; no class holds logic beyond field-backed properties and constructor defaults.
 * SubscriptionServiceExtended is the aggregate, holding ApprovalHistory, SignUpHistory,
 * ShippingHistory and Recon objects plus string lists. ApplyOption's two subclasses, and Owner
 * under ContactPerson, form the inheritance chains that the XmlInclude attributes declare.
 * Optional value-type members come paired with a Specified flag, which XmlSerializer reads to
 * decide whether to write the element and sets when it reads one. Every contract shares one
 * namespace string, so the wire names come from the Name arguments and that namespace, not from
 * the C# identifiers.
 */
namespace OnBoardingServiceAccess.CDM {
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    
    
    /// <summary>
    /// XmlSerializer writes or accepts an xsi:type only for derived classes listed here, so a
    /// property typed as ApplyOption can hold either subclass. A new subclass needs its own
    /// XmlInclude, or XmlSerializer throws InvalidOperationException when it meets one.
    /// DataContractSerializer ignores this attribute and resolves derived types through its own
    /// known-type mechanism. The DataContract Name and Namespace, not the class name, identify the
    /// type on the wire, so renaming the class is harmless while those strings stay.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SwiperApplyOption))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreditCardApplyOption))]
    [System.Runtime.Serialization.DataContractAttribute(Name="ApplyOption", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public abstract class ApplyOption : SubscriptionOption {
        
        /// <summary>
        /// Holds one of three values: DontApply is 0, Apply is 1 and CurrentlyAccept is 2.
        /// </summary>
        private ApplyOptionEnum orderField;
        
        /// <summary>
        /// Seeds Order with Apply, so a new object starts at the value named by
        /// DefaultValueAttribute, and so does one rebuilt by XmlSerializer, which runs the
        /// constructor before it reads elements. DataContractSerializer does not run constructors,
        /// so under it an absent Order element leaves the field at DontApply, the enum's zero
        /// value.
        /// </summary>
        public ApplyOption() {
            this.orderField = ApplyOptionEnum.Apply;
        }
        
        /// <summary>
        /// XmlSerializer skips writing Order when it equals Apply, and on reading it relies on the
        /// constructor to put Apply back. Worked case: Order = Apply is written with no element and
        /// reads back as Apply; if the constructor seeded DontApply while this attribute still
        /// named Apply, the same object would read back as DontApply, so both must name the same
        /// value. DataContractSerializer ignores this attribute and writes Order every time.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(ApplyOptionEnum.Apply)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ApplyOptionEnum Order {
            get {
                return this.orderField;
            }
            set {
                this.orderField = value;
            }
        }
    }

    /// <summary>
    /// Concrete ApplyOption that adds a mailing choice; ApplyOption's XmlInclude list lets
    /// XmlSerializer write it through a base-typed reference.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SwiperApplyOption", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class SwiperApplyOption : ApplyOption {
        
        private MailingOptionEnum mailingOptionField;
        
        /// <summary>
        /// Runs after the base constructor, so a new instance has Order = Apply and MailingOption =
        /// LocationAddress, and the second value matches the DefaultValueAttribute below for the
        /// same omit-and-restore round trip that Order uses.
        /// </summary>
        public SwiperApplyOption() {
            this.mailingOptionField = MailingOptionEnum.LocationAddress;
        }
        
        /// <summary>
        /// LocationAddress is MailingOptionEnum's zero value, so even DataContractSerializer, which
        /// skips constructors, yields LocationAddress when the element is absent.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(MailingOptionEnum.LocationAddress)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MailingOptionEnum MailingOption {
            get {
                return this.mailingOptionField;
            }
            set {
                this.mailingOptionField = value;
            }
        }
    }
    
    /// <summary>
    /// Concrete ApplyOption carrying only an account number; with no constructor of its own it gets
    /// Order = Apply from the base.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="CreditCardApplyOption", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class CreditCardApplyOption : ApplyOption {
        
        /// <summary>
        /// Null until set; being a reference type it needs no Specified flag, because XmlSerializer
        /// leaves out a null string element by default.
        /// </summary>
        private string accountNumberField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AccountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }
    }
    
    /// <summary>
    /// Aggregate record: an id and an account number, nested history and reconciliation objects,
    /// two string lists and three optional enum settings. The class has no constructor, so every
    /// member starts null, false or the enum's zero value, and callers must assign nested objects
    /// and lists before they use them.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SubscriptionServiceExtended", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class SubscriptionServiceExtended {
        
        private string idField;
        
        private string accountNumberField;
        
        private ApprovalHistory approvalHistoryField;
        
        private SignUpHistory signUpHistoryField;
        
        private ShippingHistory shippingHistoryField;
        
        /// <summary>
        /// Null until assigned; no constructor creates the list, so calling Add on a new object
        /// throws NullReferenceException.
        /// </summary>
        private List<string> userAccountField;
        
        private Recon reconField;
        
        /// <summary>
        /// Follows the same null-until-assigned rule as UserAccount; nothing here checks for
        /// duplicates or keeps any order.
        /// </summary>
        private List<string> denialReasonField;
        
        /// <summary>
        /// Defaults to IM, the zero member, so a new object reports IM even when no bank was
        /// chosen; only BankSpecified tells the two apart.
        /// </summary>
        private BankCodeEnum bankField;
        
        /// <summary>
        /// Pairs with bankField under XmlSerializer's Specified convention: when false, Bank is not
        /// written; when an incoming document contains Bank, the serializer sets this to true.
        /// Example: Bank = WF with BankSpecified false gives XML with no Bank element, and reading
        /// it back yields IM.
        /// </summary>
        private bool bankFieldSpecified;
        
        /// <summary>
        /// GatewayEnum has one member, so Gateway is always MerchantLink by name; only
        /// GatewaySpecified decides whether XmlSerializer writes it.
        /// </summary>
        private GatewayEnum gatewayField;
        
        private bool gatewayFieldSpecified;
        
        /// <summary>
        /// Also a one-member enum, so MD5 is the only named value; HashAlgorithmSpecified controls
        /// whether it appears in XmlSerializer output.
        /// </summary>
        private HashAlgorithmTypeEnum hashAlgorithmField;
        
        private bool hashAlgorithmFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ApprovalHistory ApprovalHistory {
            get {
                return this.approvalHistoryField;
            }
            set {
                this.approvalHistoryField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SignUpHistory SignUpHistory {
            get {
                return this.signUpHistoryField;
            }
            set {
                this.signUpHistoryField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ShippingHistory ShippingHistory {
            get {
                return this.shippingHistoryField;
            }
            set {
                this.shippingHistoryField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<string> UserAccount {
            get {
                return this.userAccountField;
            }
            set {
                this.userAccountField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Recon Recon {
            get {
                return this.reconField;
            }
            set {
                this.reconField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<string> DenialReason {
            get {
                return this.denialReasonField;
            }
            set {
                this.denialReasonField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BankCodeEnum Bank {
            get {
                return this.bankField;
            }
            set {
                this.bankField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag itself out of XML, but DataMember still sends it as an ordinary
        /// boolean under DataContractSerializer, which does not apply the Specified convention and
        /// writes Bank regardless.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BankSpecified {
            get {
                return this.bankFieldSpecified;
            }
            set {
                this.bankFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public GatewayEnum Gateway {
            get {
                return this.gatewayField;
            }
            set {
                this.gatewayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GatewaySpecified {
            get {
                return this.gatewayFieldSpecified;
            }
            set {
                this.gatewayFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HashAlgorithmTypeEnum HashAlgorithm {
            get {
                return this.hashAlgorithmField;
            }
            set {
                this.hashAlgorithmField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HashAlgorithmSpecified {
            get {
                return this.hashAlgorithmFieldSpecified;
            }
            set {
                this.hashAlgorithmFieldSpecified = value;
            }
        }
    }
    
    /// <summary>
    /// Approval details: monthly volume and days to fund are kept as strings, so nothing here
    /// parses or range-checks them, and the email template and email date are each gated by a
    /// Specified flag.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ApprovalHistory", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class ApprovalHistory {
        
        private string monthlyVolumeField;
        
        /// <summary>
        /// XmlSerializer writes this as the XmlEnum text of ApprovalEmailEnum, a hyphenated
        /// template name, not as the C# identifier.
        /// </summary>
        private ApprovalEmailEnum emailTemplateField;
        
        private bool emailTemplateFieldSpecified;
        
        /// <summary>
        /// DateTime cannot be null and defaults to DateTime.MinValue, so an unset date would be
        /// written as that minimum unless EmailDateSpecified stays false and XmlSerializer leaves
        /// it out.
        /// </summary>
        private System.DateTime emailDateField;
        
        private bool emailDateFieldSpecified;
        
        /// <summary>
        /// A string, so empty or non-numeric text passes through unchanged.
        /// </summary>
        private string daysToFundField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MonthlyVolume {
            get {
                return this.monthlyVolumeField;
            }
            set {
                this.monthlyVolumeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ApprovalEmailEnum EmailTemplate {
            get {
                return this.emailTemplateField;
            }
            set {
                this.emailTemplateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EmailTemplateSpecified {
            get {
                return this.emailTemplateFieldSpecified;
            }
            set {
                this.emailTemplateFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EmailDate {
            get {
                return this.emailDateField;
            }
            set {
                this.emailDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EmailDateSpecified {
            get {
                return this.emailDateFieldSpecified;
            }
            set {
                this.emailDateFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DaysToFund {
            get {
                return this.daysToFundField;
            }
            set {
                this.daysToFundField = value;
            }
        }
    }
    
    /// <summary>
    /// Sign-up record: an id, a channel, a list of promotion ids and two optional booleans.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SignUpHistory", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class SignUpHistory {
        
        private string signupIdField;
        
        /// <summary>
        /// Null until assigned; no constructor creates it.
        /// </summary>
        private List<string> promoIdField;
        
        private string signupChannelField;
        
        /// <summary>
        /// A bool alone cannot say "not sent", so it is paired with a flag. With SASignUp false and
        /// the flag true, XmlSerializer writes false; with the flag false it writes nothing, and
        /// the receiver sees the value as absent, not false.
        /// </summary>
        private bool sASignUpField;
        
        private bool sASignUpFieldSpecified;
        
        /// <summary>
        /// Same three-state pattern as SASignUp, gated by IPCRedirectSpecified.
        /// </summary>
        private bool iPCRedirectField;
        
        private bool iPCRedirectFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SignupId {
            get {
                return this.signupIdField;
            }
            set {
                this.signupIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<string> PromoId {
            get {
                return this.promoIdField;
            }
            set {
                this.promoIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SignupChannel {
            get {
                return this.signupChannelField;
            }
            set {
                this.signupChannelField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SASignUp {
            get {
                return this.sASignUpField;
            }
            set {
                this.sASignUpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SASignUpSpecified {
            get {
                return this.sASignUpFieldSpecified;
            }
            set {
                this.sASignUpFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IPCRedirect {
            get {
                return this.iPCRedirectField;
            }
            set {
                this.iPCRedirectField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IPCRedirectSpecified {
            get {
                return this.iPCRedirectFieldSpecified;
            }
            set {
                this.iPCRedirectFieldSpecified = value;
            }
        }
    }
    
    /// <summary>
    /// Shipment record: carrier and tracking strings, three decimal amounts each gated by a
    /// Specified flag, and a hardware id string. The three amounts are independent, and nothing
    /// here keeps TotalAmt equal to any sum of the others.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ShippingHistory", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class ShippingHistory {
        
        private string carrierField;
        
        private string trackingNumberField;
        
        private string trackingURLField;
        
        /// <summary>
        /// Decimal defaults to 0, so the Specified flag is what separates a real zero total from an
        /// absent one. Example: TotalAmt 0 with TotalAmtSpecified true writes a 0 element; with the
        /// flag false, XmlSerializer writes none.
        /// </summary>
        private decimal totalAmtField;
        
        private bool totalAmtFieldSpecified;
        
        private decimal salesTaxAmtField;
        
        private bool salesTaxAmtFieldSpecified;
        
        private decimal shippingAmtField;
        
        private bool shippingAmtFieldSpecified;
        
        private string hardwareIDField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Carrier {
            get {
                return this.carrierField;
            }
            set {
                this.carrierField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TrackingNumber {
            get {
                return this.trackingNumberField;
            }
            set {
                this.trackingNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TrackingURL {
            get {
                return this.trackingURLField;
            }
            set {
                this.trackingURLField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal TotalAmt {
            get {
                return this.totalAmtField;
            }
            set {
                this.totalAmtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TotalAmtSpecified {
            get {
                return this.totalAmtFieldSpecified;
            }
            set {
                this.totalAmtFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal SalesTaxAmt {
            get {
                return this.salesTaxAmtField;
            }
            set {
                this.salesTaxAmtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SalesTaxAmtSpecified {
            get {
                return this.salesTaxAmtFieldSpecified;
            }
            set {
                this.salesTaxAmtFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ShippingAmt {
            get {
                return this.shippingAmtField;
            }
            set {
                this.shippingAmtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShippingAmtSpecified {
            get {
                return this.shippingAmtFieldSpecified;
            }
            set {
                this.shippingAmtFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HardwareID {
            get {
                return this.hardwareIDField;
            }
            set {
                this.hardwareIDField = value;
            }
        }
    }
    
    /// <summary>
    /// Reconciliation settings: five free-form strings plus an optional date that starts the fee
    /// search.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Recon", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Recon {
        
        private string amexFeeDispositionField;
        
        private string depositAccountField;
        
        private string expenseAccountField;
        
        private string memoField;
        
        private string withdrawalAccountField;
        
        /// <summary>
        /// As with EmailDate, this defaults to DateTime.MinValue and needs
        /// FeeSearchStartDateSpecified to stay out of XML when unset.
        /// </summary>
        private System.DateTime feeSearchStartDateField;
        
        private bool feeSearchStartDateFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AmexFeeDisposition {
            get {
                return this.amexFeeDispositionField;
            }
            set {
                this.amexFeeDispositionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DepositAccount {
            get {
                return this.depositAccountField;
            }
            set {
                this.depositAccountField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ExpenseAccount {
            get {
                return this.expenseAccountField;
            }
            set {
                this.expenseAccountField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Memo {
            get {
                return this.memoField;
            }
            set {
                this.memoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WithdrawalAccount {
            get {
                return this.withdrawalAccountField;
            }
            set {
                this.withdrawalAccountField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime FeeSearchStartDate {
            get {
                return this.feeSearchStartDateField;
            }
            set {
                this.feeSearchStartDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool FeeSearchStartDateSpecified {
            get {
                return this.feeSearchStartDateFieldSpecified;
            }
            set {
                this.feeSearchStartDateFieldSpecified = value;
            }
        }
    }
    
    /// <summary>
    /// Extends Contact with bank name, alias, routing and account number strings, an account type
    /// and two optional flags; no member here checks the format of a routing or account number.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="BankAccount", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class BankAccount : Contact {
        
        private string bankNameField;
        
        private string bankAliasField;
        
        private string routingNumberField;
        
        /// <summary>
        /// Defaults to Checking, the zero member, so AccountTypeSpecified must be true for
        /// XmlSerializer to send even a deliberate Checking.
        /// </summary>
        private BankAccountTypeEnum accountTypeField;
        
        private bool accountTypeFieldSpecified;
        
        private string accountNumberField;
        
        /// <summary>
        /// CMCAccount and Active each use the bool-plus-Specified pattern, so a sender can leave
        /// them out instead of sending false.
        /// </summary>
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
        public string BankAlias {
            get {
                return this.bankAliasField;
            }
            set {
                this.bankAliasField = value;
            }
        }
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AccountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }
        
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
    
    /// <summary>
    /// Holds the name parts and FullName as separate strings; nothing here builds FullName from the
    /// parts or keeps them in step, so callers set each one. The XmlInclude for Owner lets
    /// XmlSerializer write an Owner through a ContactPerson-typed member.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Owner))]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContactPerson", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class ContactPerson : Contact {
        
        private string firstNameField;
        
        private string middleNameField;
        
        private string lastNameField;
        
        private string suffixField;
        
        private string fullNameField;
        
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
        public string Suffix {
            get {
                return this.suffixField;
            }
            set {
                this.suffixField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FullName {
            get {
                return this.fullNameField;
            }
            set {
                this.fullNameField = value;
            }
        }
    }
    
    /// <summary>
    /// ContactPerson with an ownership percentage, an SSN string and a date of birth; the
    /// percentage and the date are optional through Specified flags.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Owner", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Owner : ContactPerson {
        
        /// <summary>
        /// Any decimal is stored as given, with no range enforced; a new object holds 0 with
        /// PercentageSpecified false.
        /// </summary>
        private decimal percentageField;
        
        private bool percentageFieldSpecified;
        
        /// <summary>
        /// Held as a plain string and written as given by either serializer.
        /// </summary>
        private string sSNField;
        
        /// <summary>
        /// Defaults to DateTime.MinValue; DOBSpecified must be true for XmlSerializer to write it.
        /// </summary>
        private System.DateTime dOBField;
        
        private bool dOBFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PercentageSpecified {
            get {
                return this.percentageFieldSpecified;
            }
            set {
                this.percentageFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SSN {
            get {
                return this.sSNField;
            }
            set {
                this.sSNField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DOB {
            get {
                return this.dOBField;
            }
            set {
                this.dOBField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DOBSpecified {
            get {
                return this.dOBFieldSpecified;
            }
            set {
                this.dOBFieldSpecified = value;
            }
        }
    }
    
    /// <summary>
    /// Single-member wrapper; its attributes use short names that resolve through the
    /// System.Runtime.Serialization using directive at the top of the namespace.
    /// </summary>
    [DataContractAttribute(Name="RestResponse", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class RestResponse {
        
        private CdmComplexBase systemResponseField;
        
        [DataMemberAttribute()]
        public CdmComplexBase SystemResponse {
            get {
                return this.systemResponseField;
            }
            set {
                this.systemResponseField = value;
            }
        }
    }
    
    /// <summary>
    /// Wraps a list of ObjectStateTxn records in one contract element; the list is null until
    /// assigned.
    /// </summary>
    [DataContractAttribute(Name="ObjectStateTxns", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class ObjectStateTxns {
        
        private List<ObjectStateTxn> objectStateTxnField;
        
        [DataMemberAttribute()]
        public List<ObjectStateTxn> ObjectStateTxn {
            get {
                return this.objectStateTxnField;
            }
            set {
                this.objectStateTxnField = value;
            }
        }
    }
    
    /// <summary>
    /// None of the enums below carry DataContract or EnumMember attributes, so
    /// DataContractSerializer writes each value by member name, and XmlSerializer does too unless
    /// an XmlEnum attribute gives other text; renaming a member changes what goes on the wire.
    /// Values are implicit and count from 0 in declaration order, so inserting or reordering
    /// members shifts any integer that was stored or cast.
    /// </summary>
    public enum BankCodeEnum {
        
        IM,
        
        CM,
        
        WF,
    }

    /// <summary>
    /// MerchantLink is both the only value and the zero default.
    /// </summary>
    public enum GatewayEnum {
        
        MerchantLink,
    }

    public enum HashAlgorithmTypeEnum {
        
        MD5,
    }
    
    /// <summary>
    /// v1 is 0 and v2 is 1.
    /// </summary>
    public enum CDMVersion {
        
        v1,
        
        v2,
    }
    
    /// <summary>
    /// Eight outcome names whose underscores are part of the wire text, because no XmlEnum
    /// overrides them.
    /// </summary>
    public enum AckMessageCodeEnum {
        
        IHUB_ADDMOD_error,
        
        IHUB_ADD_success,
        
        IHUB_MOD_success,
        
        IHUB_Netted,
        
        IHUB_force_Netted,
        
        OUTBOUND_UPDATE_error,
        
        OUTBOUND_UPDATE_submitted,
        
        OUTBOUND_UPDATE_success,
    }
    
    public enum ObjectVersionTypeEnum {
        
        Integer,
        
        DateInteger,
    }
    
    public enum FundingStatusEnum {
        
        WithHeld,
        
        Funded,
    }
    
    /// <summary>
    /// None comes first and is therefore 0, the value an unassigned field of this type holds;
    /// HardwareStatusEnum, PurchaseOptionEnum, ApplicationChannelTypeEnum and CheckProgramEnum use
    /// the same layout.
    /// </summary>
    public enum BankAccountStatusEnum {
        
        None,
        
        Provided,
    }
    
    public enum HardwareStatusEnum {
        
        None,
        
        Ordered,
        
        Shipped,
    }
    
    public enum MasterAccountStatusEnum {
        
        Open,
        
        Closed,
        
        Suspended,
        
        ReOpened,
    }
    
    public enum MasterAccountTypeEnum {
        
        Merchant,
        
        Sender,
        
        Receiver,
        
        Beneficiary,
    }
    
    /// <summary>
    /// Unknown is last, at 4, so a default-initialized field of this type holds Capture, not
    /// Unknown.
    /// </summary>
    public enum TransactionTypeEnum {
        
        Capture,
        
        Sale,
        
        Reversal,
        
        Refund,
        
        Unknown,
    }
    
    /// <summary>
    /// Declaration order sets the integers: DiscountRateFee is 0 and SalesItem is 13.
    /// </summary>
    public enum DiscountFeeTypeEnum {
        
        DiscountRateFee,
        
        AUTH,
        
        BatchHeader,

        Chargeback,
        
        CustomerService,
        
        DebitAccess,
        
        DiscountRat8eFee,
        
        DiscountRateAdjustment,
        
        EMerchantView,
        
        GatewayAccess,
        
        LowVolumePenalty,
        
        Other,
        
        Return,
        
        SalesItem,
    }
    
    public enum FrequencyEnum {
        
        Daily,
        
        Weekly,
        
        Monthly,
    }
    
    /// <summary>
    /// The @ prefix makes a verbatim identifier, so the member's name, and with it its serialized
    /// text, is add without the @.
    /// </summary>
    public enum updateMethod {
        
        @add,
        
        update,
        
        delete,
    }
    
    public enum EquipmentTypeEnum {
        
        Terminal,
        
        Printer,
        
        PinPad,
        
        CheckReaderOrScanner,
        
        Software,
    }
    
    public enum SrcDomainEnum {
        
        OASIS,
        
        IPN,
        
        FDR,
        
        TS3,
        
        QBMAS,
        
        GOP,
        
        QBO,
        
        QBDT,
        
        UNIREG,
        
        POS,
        
        ACH,
        
        EOL,
        
        EQUIFAX,

        PAYTECH,
        
        IHUB,
    }

    public enum PurchaseOptionEnum {
        
        None,
        
        Rent,
        
        Purchase,
        
        Own,
    }
    
    public enum ContactTypeEnum {
        
        Principal,
        
        Guarantor,
        
        Shipping,
        
        Billing,
        
        General,
    }
    
    public enum PartyTypeEnum {
        
        Individual,
        
        Business,
    }
    
    public enum FundingTypeEnum {
        
        DDA,
        
        CMC,
    }
    
    /// <summary>
    /// ApplyOption depends on this order: its constructor picks Apply (1), but a
    /// DataContractSerializer read with no Order element lands on DontApply (0).
    /// </summary>
    public enum ApplyOptionEnum {
        
        DontApply,
        
        Apply,
        
        CurrentlyAccept,
    }
    
    public enum AddressTypeEnum {
        
        Company,
        
        Legal,
        
        Public,
        
        Billing,
        
        Location,
        
        Shipping,

        Mailing,
    }
    
    public enum AddressReferenceTypeEnum {
        
        Equifax,
    }
    

    public enum BankAccountTypeEnum {
        
        Checking,
        
        Savings,
    }
    
    public enum PhoneTypeEnum {
        
        Home,
        
        Business,
        
        Alt,
        
        Mobile,
        
        Fax,
        
        CustomerServicePhone,
    }
    
    public enum EmailTypeEnum {
        
        Home,
        
        Business,
        
        Alt,
    }
    
    public enum WebSiteTypeEnum {
        
        Home,
        
        Business,
        
        Alt,
    }
    
    /// <summary>
    /// Reordering these members would leave SwiperApplyOption's constructor default of
    /// LocationAddress in place but change which value DataContractSerializer yields for a missing
    /// element.
    /// </summary>
    public enum MailingOptionEnum {
        
        LocationAddress,
        
        MailingAddress,
        
        ResidenceAddress,
    }
    
    public enum ItemChoiceType {
        
        AGRID,
        
        OfferId,
        
        Item,
    }
    
    public enum ServiceTypeEnum {
        
        CreditCard,
        
        Check,
        
        GiftCard,
        
        Cash,
        
        IPN,
    }
    
    public enum ApplicationChannelTypeEnum {
        
        None,
        
        QBMSCard,
        
        QBMSBillingManager,
        
        QHG,
        
        QBTerminal,
        
        QBSmallBusinessFinanceWork,
        
        CSQB,
        
        POSMS,
        
        CRPMS,
        
        Signup,
        
        IOT,
        
        MobileApp,

        Vivonet,
        
        PAAFQBDT,
        
        PAAFQBO,
    }
    
    public enum SubscriptionAccountStatusEnum {
        
        INITIAL,
        
        PENDING,
        
        SUBSCRIBED,
        
        DENIED,
        
        CANCELLED,
        
        SUSPENDED,
        
        INTRANSITION,
    }

    public enum DecisionEnum {
        
        Created,
        
        Approved,
        
        Declined,
        
        InReview,
        
        Withdrawn,
        
        Closed,
        
        Error,

        Processing,
        
        Boarded,
        
        Complete,
    }
    
    /// <summary>
    /// Two members carry XmlEnum text with a space, which identifiers cannot hold; XmlSerializer
    /// writes and expects that text, while DataContractSerializer still uses the C# name. Unknown
    /// is 6, so it is not the default.
    /// </summary>
    public enum PaymentMethodEnum {
        
        MasterCard,
        
        Visa,
        
        Discover,
        
        [XmlEnumAttribute("American Express")]
        AmericanExpress,
        
        [XmlEnumAttribute("Diners Club")]
        DinersClub,
        
        Jcb,
        
        Unknown,
    }

    public enum PaymentTypeEnum {
        
        Credit,
        
        Debit,
    }
    
    public enum AccountStatusEnum {
        
        Approved,
        
        Declined,
        
        InReview,

        Processing,
        
        CashOnly,
        
        Error,
    }
    
    /// <summary>
    /// Honor_Star_East and HonorStarEast are separate members: the first is written as its
    /// identifier and the second as its XmlEnum text, so each wire string maps to exactly one
    /// value. Cu24 and CashstationCu24 likewise differ on the wire.
    /// </summary>
    public enum AcceptedCardsEnum {
        
        Mastercard,
        
        Star,
        
        Accel,
        
        Shazam,
        
        Airlines,
        
        Jeanie,
        
        Honor_Star_East,
        
        Discover,
        
        Amex,
        
        Discover_Full_Card,
        
        Pulsepay,
        
        Cu24,
        
        Affn,
        
        Pulse,
        
        Visa,
        
        Maestro,
        
        Nyce,
        
        Cash_Benefit,
        
        Alaska,
        
        [XmlEnumAttribute("Cashstation-Cu24")]
        CashstationCu24,
        
        [XmlEnumAttribute("Honor-Star East")]
        HonorStarEast,
        
        Star2,
        
        Diners,

        Ebt_Tape_Only,
        
        Generic,
        
        Food_Stamps,
        
        Jcb,
        
        Alaska_Option,
        
        Interlink,
        
        Amex_One_Point,
        
        [XmlEnumAttribute("Star/Explore-Star West")]
        StarExploreStarWest,
        
        [XmlEnumAttribute("Mac-Star Northeast")]
        MacStarNortheast,
    }
    
    /// <summary>
    /// Every member has XmlEnum text, because the wire names contain hyphens or dots and the
    /// identifiers drop them. Example: approvedlogin is written by XmlSerializer as approved-login,
    /// but by DataContractSerializer as approvedlogin.
    /// </summary>
    public enum ApprovalEmailEnum {
        
        [XmlEnumAttribute("approved-login-ec-only")]
        approvedlogineconly,
        
        [XmlEnumAttribute("ims-subscribed.xp")]
        imssubscribedxp,
        
        [XmlEnumAttribute("approved-login")]
        approvedlogin,
        
        [XmlEnumAttribute("approved-login-qb-and-ec")]
        approvedloginqbandec,
        
        [XmlEnumAttribute("approved-create-login-qb-and-ec")]
        approvedcreateloginqbandec,
        
        [XmlEnumAttribute("approved-no-login")]
        approvednologin,
        
        [XmlEnumAttribute("approved-login-in-qb-with-ec")]
        approvedlogininqbwithec,
        
        [XmlEnumAttribute("approved-create-login-already-mapped")]
        approvedcreateloginalreadymapped,
        
        [XmlEnumAttribute("ims-saa-subscribed.xp")]
        imssaasubscribedxp,
        
        [XmlEnumAttribute("approved-create-login-ec-only")]
        approvedcreatelogineconly,
        
        [XmlEnumAttribute("approved-create-login")]
        approvedcreatelogin,
        
        [XmlEnumAttribute("approved-no-login-ec-only")]
        approvednologineconly,
        
        [XmlEnumAttribute("approved-login-in-qb")]
        approvedlogininqb,
        
        [XmlEnumAttribute("approved-no-login-qb-and-ec")]
        approvednologinqbandec,
    }
    
    public enum EntitlementEnum {
        
        FENRIVEX,
        
        ECOMMERCE,
        
        MOBILE,
        
        PAYPAGE,
        
        QBMOBILE,
        
        POS,
        
        AMEX,
        
        DISCOVER,
        
        MASTERCARD,
        
        VISA,
        
        DINERS,
        
        JCB,
        
        SCAN,
        
        CHECK,
    }
    
    public enum AttachUserType {
        
        New,
        
        Upgrador,
    }
    
    /// <summary>
    /// Synchronized is 0, so an unset field of this type reads as Synchronized.
    /// </summary>
    public enum ObjectStateEnum {
        
        Synchronized,
        
        Created,
        
        Updated,
        
        UpdateSubmitted,
        
        Error,
        
        Netted,
    }
    
    public enum CheckProgramEnum {
        
        None,
        
        BillingManager,
        
        ECC,
        
        ECS,
        
        CSQB,
        
        IOT,
        
        GoPmnt,
    }    

    /// <summary>
    /// Eleven object names, each written as its member name.
    /// </summary>
    public enum objectName {
        
        MerchantTransaction,
        
        TransactionBatch,
        
        Transaction,
        
        Batch,
        
        Chargeback,
        
        Fee,
        
        MasterAccount,
        
        Prospect,
        
        Merchant,
        
        Order,
        
        CountryCodeMap,
    }

    /// <summary>
    /// Fourteen names: eleven end in Query, and ten of those share a prefix with an objectName
    /// member; two updates and an acknowledgement follow. Nothing in code ties the two enums
    /// together, so any pairing is by name only.
    /// </summary>
    public enum requestName {
        
        MerchantTransactionQuery,
        
        TransactionBatchQuery,
        
        TransactionQuery,
        
        ChargebackQuery,
        
        FeeQuery,
        
        ProspectQuery,
        
        MasterAccountQuery,
        
        MerchantQuery,
        
        OrderQuery,
        
        CountryCodeMapQuery,
        
        ObjectStateTxnQuery,
        
        MasterAccountUpdate,
        
        MerchantUpdate,
        
        ObjectAcknowledgement,
    }

}
