/*
 * Defines the serializable message types of a shared data model. Each type is a plain holder of
 * private fields behind get/set properties with no logic, marked so that both
 * DataContractSerializer and XmlSerializer can read and write it. Each value-typed member (enum,
 * bool, decimal, DateTime) is paired with a bool property named after it plus Specified.
 * XmlSerializer writes such a value only when its flag is true, and sets the flag when it reads
 * the element, so whoever builds a message must set both. Reference-typed members have no flag and
 * are left out of XmlSerializer output when null. ObjectBase adds modification metadata and names
 * its derived types for polymorphic XML, while Preferences and TransactionBatch nest further types
 * through List properties that start out null.
 */
namespace OnBoardingServiceAccess.CDM
{
    using System.Runtime.Serialization;
    using System.Collections.Generic;

    /// <summary>
    /// A phone number kept as separate string parts plus a free-form form. The DataContract Name
    /// fixes the contract name only for DataContractSerializer. XmlSerializer ignores it and uses
    /// the class name, so renaming the class still changes what XmlSerializer writes.
    /// </summary>
    [DataContract(Name = "TelephoneNumber", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class TelephoneNumber : ObjectIdBase {
        /// <summary>
        /// The parts are strings, so leading zeros survive, and no format or length is checked.
        /// Nothing ties them to FreeFormNumber, so a caller may fill the parts, the free form, or
        /// both.
        /// </summary>
        private string countryCodeField;

        private string areaCodeField;

        private string exchangeCodeField;

        private string extensionField;

        private string freeFormNumberField;

        /// <summary>
        /// Holds the enum's zero value until assigned. That value can't be told apart from a
        /// deliberate choice, which is why typeFieldSpecified travels alongside it.
        /// </summary>
        private PhoneTypeEnum typeField;

        private bool typeFieldSpecified;

        private bool defaultField;

        private bool defaultFieldSpecified;

        /// <summary>
        /// DataMember with no arguments uses the property name as the member name and marks the
        /// member optional. A sender may leave CountryCode out, and the reader then sees null.
        /// </summary>
        [DataMember()]
        public string CountryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }

        [DataMember()]
        public string AreaCode {
            get {
                return this.areaCodeField;
            }
            set {
                this.areaCodeField = value;
            }
        }

        [DataMember()]
        public string ExchangeCode {
            get {
                return this.exchangeCodeField;
            }
            set {
                this.exchangeCodeField = value;
            }
        }

        [DataMember()]
        public string Extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }

        [DataMember()]
        public string FreeFormNumber {
            get {
                return this.freeFormNumberField;
            }
            set {
                this.freeFormNumberField = value;
            }
        }

        /// <summary>
        /// Setting Type does not touch TypeSpecified. With the flag left false, XmlSerializer
        /// writes no Type element even after a value has been assigned.
        /// </summary>
        [DataMember()]
        public PhoneTypeEnum Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        /// <summary>
        /// XmlSerializer pairs this flag with Type by its name, and XmlIgnore keeps the flag itself
        /// out of XML. DataContractSerializer does not read XmlIgnore, so under that serializer the
        /// flag is written as a member of its own, and Type is written whether or not it was set.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }

        /// <summary>
        /// A bool can't be absent, so false here may mean either "not the default entry" or "not
        /// sent". Only DefaultSpecified tells the two apart under XmlSerializer.
        /// </summary>
        [DataMember()]
        public bool Default {
            get {
                return this.defaultField;
            }
            set {
                this.defaultField = value;
            }
        }

        /// <summary>
        /// Must be set to true together with Default whenever a true or false value is meant to
        /// reach XmlSerializer output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool DefaultSpecified {
            get {
                return this.defaultFieldSpecified;
            }
            set {
                this.defaultFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// Same shape as TelephoneNumber minus the number parts: one address string, a type enum and a
    /// Default flag, with each value member carrying its Specified partner.
    /// </summary>
    [DataContract(Name = "EmailAddress", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class EmailAddress : ObjectIdBase {
        /// <summary>
        /// Stored exactly as given. Nothing here checks the address format or trims it.
        /// </summary>
        private string addressField;

        private EmailTypeEnum typeField;

        private bool typeFieldSpecified;

        private bool defaultField;

        private bool defaultFieldSpecified;

        [DataMember()]
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }

        /// <summary>
        /// When incoming XML has a Type element, XmlSerializer sets TypeSpecified to true. A
        /// message without the element leaves Type at the enum's zero value and the flag false.
        /// </summary>
        [DataMember()]
        public EmailTypeEnum Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }

        [DataMember()]
        public bool Default {
            get {
                return this.defaultField;
            }
            set {
                this.defaultField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool DefaultSpecified {
            get {
                return this.defaultFieldSpecified;
            }
            set {
                this.defaultFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// A web address record. URI is a plain string rather than System.Uri, so nothing parses it,
    /// and relative or malformed text passes through unchanged.
    /// </summary>
    [DataContract(Name = "WebSiteAddress", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class WebSiteAddress : ObjectIdBase {
        private string uRIField;

        private WebSiteTypeEnum typeField;

        private bool typeFieldSpecified;

        private bool defaultField;

        private bool defaultFieldSpecified;

        /// <summary>
        /// The upper-case property name is the element name under both serializers. Renaming it to
        /// Uri would change the contract.
        /// </summary>
        [DataMember()]
        public string URI {
            get {
                return this.uRIField;
            }
            set {
                this.uRIField = value;
            }
        }

        [DataMember()]
        public WebSiteTypeEnum Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        /// <summary>
        /// Follows the same pairing rule as the other Specified flags. A caller sending Type must
        /// also set this to true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }

        [DataMember()]
        public bool Default {
            get {
                return this.defaultField;
            }
            set {
                this.defaultField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool DefaultSpecified {
            get {
                return this.defaultFieldSpecified;
            }
            set {
                this.defaultFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// XmlSerializer only knows about derived types it is told of. When a member is declared as
    /// ObjectBase, these attributes let it write the runtime type with an xsi:type marker and
    /// rebuild that type on read. A new subclass that isn't listed here makes XmlSerializer throw
    /// when it meets one through an ObjectBase reference. DataContractSerializer does not read
    /// XmlInclude.
    /// </summary>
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
    [DataContract(Name = "ObjectBase", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public abstract class ObjectBase : ObjectIdBase {
        /// <summary>
        /// A reference type, so it needs no Specified flag, and null means no metadata.
        /// XmlSerializer omits a null element, while DataContractSerializer writes it as a nil
        /// element.
        /// </summary>
        private ModificationMetaData metaDataField;

        [DataMember()]
        public ModificationMetaData MetaData {
            get {
                return this.metaDataField;
            }
            set {
                this.metaDataField = value;
            }
        }
    }

    /// <summary>
    /// Bookkeeping attached to each ObjectBase: version text, state, creation and modification
    /// times, and who made the change. It does not derive from ObjectIdBase, so it carries none of
    /// the members that class supplies.
    /// </summary>
    [DataContract(Name = "ModificationMetaData", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class ModificationMetaData {
        /// <summary>
        /// The version is opaque text here. Nothing in this type compares, parses or increments it.
        /// </summary>
        private string objectVersionField;

        private ObjectStateEnum objectStateField;

        /// <summary>
        /// Together with ObjectState, this follows the same pairing: an unset flag keeps the state
        /// out of XmlSerializer output even when ObjectState holds a non-zero value.
        /// </summary>
        private bool objectStateFieldSpecified;

        /// <summary>
        /// DateTime defaults to DateTime.MinValue. With createdTimeFieldSpecified false,
        /// XmlSerializer skips it, but DataContractSerializer still writes that minimum value. The
        /// stored value keeps the Kind it was assigned with, so whether local or UTC time is sent
        /// depends on the caller.
        /// </summary>
        private System.DateTime createdTimeField;

        private bool createdTimeFieldSpecified;

        private string modifiedByField;

        /// <summary>
        /// Independent of ModifiedBy. Setting either one sets neither the other nor
        /// modifiedTimeFieldSpecified.
        /// </summary>
        private System.DateTime modifiedTimeField;

        private bool modifiedTimeFieldSpecified;

        [DataMember()]
        public string ObjectVersion {
            get {
                return this.objectVersionField;
            }
            set {
                this.objectVersionField = value;
            }
        }

        [DataMember()]
        public ObjectStateEnum ObjectState {
            get {
                return this.objectStateField;
            }
            set {
                this.objectStateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool ObjectStateSpecified {
            get {
                return this.objectStateFieldSpecified;
            }
            set {
                this.objectStateFieldSpecified = value;
            }
        }

        [DataMember()]
        public System.DateTime CreatedTime {
            get {
                return this.createdTimeField;
            }
            set {
                this.createdTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool CreatedTimeSpecified {
            get {
                return this.createdTimeFieldSpecified;
            }
            set {
                this.createdTimeFieldSpecified = value;
            }
        }

        [DataMember()]
        public string ModifiedBy {
            get {
                return this.modifiedByField;
            }
            set {
                this.modifiedByField = value;
            }
        }

        /// <summary>
        /// Example under XmlSerializer: ModifiedTime assigned but ModifiedTimeSpecified left false
        /// writes no ModifiedTime element, and the receiver reads DateTime.MinValue.
        /// </summary>
        [DataMember()]
        public System.DateTime ModifiedTime {
            get {
                return this.modifiedTimeField;
            }
            set {
                this.modifiedTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool ModifiedTimeSpecified {
            get {
                return this.modifiedTimeFieldSpecified;
            }
            set {
                this.modifiedTimeFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// Grouped name/value settings: a list of categories, each holding named preferences. No value
    /// in it is typed; every setting travels as text.
    /// </summary>
    [DataContract(Name = "Preferences", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class Preferences : ObjectBase {
        /// <summary>
        /// Starts null. Callers must assign a new List before adding, and readers must check for
        /// null when no Category element arrived.
        /// </summary>
        private List<Category> categoryField;

        /// <summary>
        /// XmlSerializer writes the list as a wrapper element named Category holding one Category
        /// element per item. An empty list gives an empty wrapper, and a null list gives none at
        /// all.
        /// </summary>
        [DataMember()]
        public List<Category> Category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
            }
        }
    }

    /// <summary>
    /// Derives from neither ObjectBase nor ObjectIdBase, so a category carries only its name and
    /// its list of preferences, with no id or metadata.
    /// </summary>
    [DataContract(Name = "Category", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class Category {
        /// <summary>
        /// Null until assigned, like the other lists in this model. Adding to it before assignment
        /// throws a NullReferenceException.
        /// </summary>
        private List<Preference> preferenceField;
        private string nameField;

        [DataMember()]
        public List<Preference> Preference {
            get {
                return this.preferenceField;
            }
            set {
                this.preferenceField = value;
            }
        }

        /// <summary>
        /// The lower-case property name is the element name under both serializers, so renaming it
        /// to Name would change the contract.
        /// </summary>
        [DataMember()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    /// <summary>
    /// Under XmlSerializer, one setting becomes a single Preference element. Its name attribute
    /// carries name, and its text content carries Value. DataContractSerializer ignores
    /// XmlAttribute and XmlText and writes name and Value as child elements instead, so the two
    /// serializers produce different shapes for the same object.
    /// </summary>
    [DataContract(Name = "Preference", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class Preference {
        private string nameField;
        private string valueField;

        /// <summary>
        /// Because this maps to an attribute, XmlSerializer leaves the attribute out entirely when
        /// name is null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <summary>
        /// The value is untyped text. Nothing here converts it, checks it or limits its length.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        [DataMember()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <summary>
    /// One batch summary: number, cycle date, funding status and date, and sales and refund totals,
    /// with no transactions attached. TransactionBatch repeats these members and adds a list. The
    /// two are siblings under ObjectBase, not parent and child, so code written for one does not
    /// accept the other.
    /// </summary>
    [DataContract(Name = "Batch", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class Batch : ObjectBase {
        /// <summary>
        /// Held as decimal rather than an integer type, so fractional and very large values fit.
        /// Nothing here rounds or range-checks it.
        /// </summary>
        private decimal batchNumberField;

        private bool batchNumberFieldSpecified;

        private System.DateTime batchCycleDateField;

        private bool batchCycleDateFieldSpecified;

        private FundingStatusEnum fundingStatusField;

        private bool fundingStatusFieldSpecified;

        private System.DateTime fundedDateField;

        private bool fundedDateFieldSpecified;

        /// <summary>
        /// decimal keeps exact base-10 digits, so an amount such as 0.10 round-trips without binary
        /// rounding.
        /// </summary>
        private decimal batchSalesAmountField;

        private bool batchSalesAmountFieldSpecified;

        /// <summary>
        /// The totals are separate and nothing combines them. Sales of 1000.00 and refunds of
        /// 150.00 are stored as given, a caller wanting the net 850.00 must compute it, and nothing
        /// checks that refunds stay within sales.
        /// </summary>
        private decimal batchRefundAmountField;

        private bool batchRefundAmountFieldSpecified;

        [DataMember()]
        public decimal BatchNumber {
            get {
                return this.batchNumberField;
            }
            set {
                this.batchNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool BatchNumberSpecified {
            get {
                return this.batchNumberFieldSpecified;
            }
            set {
                this.batchNumberFieldSpecified = value;
            }
        }

        [DataMember()]
        public System.DateTime BatchCycleDate {
            get {
                return this.batchCycleDateField;
            }
            set {
                this.batchCycleDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool BatchCycleDateSpecified {
            get {
                return this.batchCycleDateFieldSpecified;
            }
            set {
                this.batchCycleDateFieldSpecified = value;
            }
        }

        /// <summary>
        /// FundingStatus and FundedDate are independent. Setting a status neither sets nor clears
        /// the date or either flag.
        /// </summary>
        [DataMember()]
        public FundingStatusEnum FundingStatus {
            get {
                return this.fundingStatusField;
            }
            set {
                this.fundingStatusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool FundingStatusSpecified {
            get {
                return this.fundingStatusFieldSpecified;
            }
            set {
                this.fundingStatusFieldSpecified = value;
            }
        }

        [DataMember()]
        public System.DateTime FundedDate {
            get {
                return this.fundedDateField;
            }
            set {
                this.fundedDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool FundedDateSpecified {
            get {
                return this.fundedDateFieldSpecified;
            }
            set {
                this.fundedDateFieldSpecified = value;
            }
        }

        [DataMember()]
        public decimal BatchSalesAmount {
            get {
                return this.batchSalesAmountField;
            }
            set {
                this.batchSalesAmountField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool BatchSalesAmountSpecified {
            get {
                return this.batchSalesAmountFieldSpecified;
            }
            set {
                this.batchSalesAmountFieldSpecified = value;
            }
        }

        [DataMember()]
        public decimal BatchRefundAmount {
            get {
                return this.batchRefundAmountField;
            }
            set {
                this.batchRefundAmountField = value;
            }
        }

        /// <summary>
        /// The last of the six value/flag pairs in this type. Each pair must be set as a pair for
        /// the value to reach XmlSerializer output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool BatchRefundAmountSpecified {
            get {
                return this.batchRefundAmountFieldSpecified;
            }
            set {
                this.batchRefundAmountFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// A single fee tied to a batch cycle date, with its type, frequency, amount and the date it
    /// was deducted. Each value member has its own flag, so a partial fee can be sent with only
    /// some members marked.
    /// </summary>
    [DataContract(Name = "Fee", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class Fee : ObjectBase {
        private System.DateTime batchCycleDateField;

        private bool batchCycleDateFieldSpecified;

        /// <summary>
        /// Typed with the discount/fee enum, so its values are limited to that enum's members. The
        /// zero member is what an unsent Type reads back as.
        /// </summary>
        private DiscountFeeTypeEnum typeField;

        private bool typeFieldSpecified;

        private FrequencyEnum frequencyField;

        private bool frequencyFieldSpecified;

        /// <summary>
        /// The sign is not constrained. Whether a fee is stored as positive or negative is left to
        /// the code that fills it.
        /// </summary>
        private decimal amountField;

        private bool amountFieldSpecified;

        /// <summary>
        /// Separate from BatchCycleDate, and neither date is checked against the other.
        /// </summary>
        private System.DateTime deductedDateField;

        private bool deductedDateFieldSpecified;

        [DataMember()]
        public System.DateTime BatchCycleDate {
            get {
                return this.batchCycleDateField;
            }
            set {
                this.batchCycleDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool BatchCycleDateSpecified {
            get {
                return this.batchCycleDateFieldSpecified;
            }
            set {
                this.batchCycleDateFieldSpecified = value;
            }
        }

        [DataMember()]
        public DiscountFeeTypeEnum Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }

        [DataMember()]
        public FrequencyEnum Frequency {
            get {
                return this.frequencyField;
            }
            set {
                this.frequencyField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool FrequencySpecified {
            get {
                return this.frequencyFieldSpecified;
            }
            set {
                this.frequencyFieldSpecified = value;
            }
        }

        [DataMember()]
        public decimal Amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool AmountSpecified {
            get {
                return this.amountFieldSpecified;
            }
            set {
                this.amountFieldSpecified = value;
            }
        }

        [DataMember()]
        public System.DateTime DeductedDate {
            get {
                return this.deductedDateField;
            }
            set {
                this.deductedDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool DeductedDateSpecified {
            get {
                return this.deductedDateFieldSpecified;
            }
            set {
                this.deductedDateFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// A chargeback record with only a transaction date, an amount and a batch cycle date. It holds
    /// no reference to a Transaction object, so matching the two is left to the caller.
    /// </summary>
    [DataContract(Name = "Chargeback", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class Chargeback : ObjectBase {
        private System.DateTime transactionDateField;

        private bool transactionDateFieldSpecified;

        /// <summary>
        /// Nothing here ties this amount to any transaction amount, and its sign is not checked.
        /// </summary>
        private decimal amountField;

        private bool amountFieldSpecified;

        private System.DateTime batchCycleDateField;

        private bool batchCycleDateFieldSpecified;

        [DataMember()]
        public System.DateTime TransactionDate {
            get {
                return this.transactionDateField;
            }
            set {
                this.transactionDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool TransactionDateSpecified {
            get {
                return this.transactionDateFieldSpecified;
            }
            set {
                this.transactionDateFieldSpecified = value;
            }
        }

        [DataMember()]
        public decimal Amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool AmountSpecified {
            get {
                return this.amountFieldSpecified;
            }
            set {
                this.amountFieldSpecified = value;
            }
        }

        /// <summary>
        /// Follows the same rule as the other flagged dates: BatchCycleDateSpecified must be true
        /// for XmlSerializer to write it.
        /// </summary>
        [DataMember()]
        public System.DateTime BatchCycleDate {
            get {
                return this.batchCycleDateField;
            }
            set {
                this.batchCycleDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool BatchCycleDateSpecified {
            get {
                return this.batchCycleDateFieldSpecified;
            }
            set {
                this.batchCycleDateFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// A card transaction record. The card number appears only as two strings, the first six and
    /// the last four digits. Strings keep leading zeros that a numeric type would drop.
    /// </summary>
    [DataContract(Name = "Transaction", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class Transaction : ObjectBase {
        private string cCNumberFirstSixField;

        private string cCNumberLastFourField;

        private PaymentTypeEnum paymentTypeField;

        private bool paymentTypeFieldSpecified;

        private PaymentMethodEnum paymentMethodField;

        private bool paymentMethodFieldSpecified;

        private TransactionTypeEnum transactionTypeField;

        private bool transactionTypeFieldSpecified;

        /// <summary>
        /// A free string, while payment type, payment method and transaction type are enums. Only
        /// the enum members have Specified flags.
        /// </summary>
        private string cardTypeField;

        private decimal amountField;

        private bool amountFieldSpecified;

        /// <summary>
        /// Example under XmlSerializer: a transaction built with Amount 42.50 and a
        /// TransactionDate, but with AmountSpecified and TransactionDateSpecified left false, is
        /// written with neither element. Reading that XML back gives Amount 0 and TransactionDate
        /// DateTime.MinValue.
        /// </summary>
        private System.DateTime transactionDateField;

        private bool transactionDateFieldSpecified;

        /// <summary>
        /// A reference type with no flag. Null is left out of XmlSerializer output, while an empty
        /// string is written as an empty element.
        /// </summary>
        private string authCodeField;

        /// <summary>
        /// Kept as opaque text, with no uniqueness or format check in this type.
        /// </summary>
        private string customerTransactionIDField;

        [DataMember()]
        public string CCNumberFirstSix {
            get {
                return this.cCNumberFirstSixField;
            }
            set {
                this.cCNumberFirstSixField = value;
            }
        }

        [DataMember()]
        public string CCNumberLastFour {
            get {
                return this.cCNumberLastFourField;
            }
            set {
                this.cCNumberLastFourField = value;
            }
        }

        [DataMember()]
        public PaymentTypeEnum PaymentType {
            get {
                return this.paymentTypeField;
            }
            set {
                this.paymentTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool PaymentTypeSpecified {
            get {
                return this.paymentTypeFieldSpecified;
            }
            set {
                this.paymentTypeFieldSpecified = value;
            }
        }

        [DataMember()]
        public PaymentMethodEnum PaymentMethod {
            get {
                return this.paymentMethodField;
            }
            set {
                this.paymentMethodField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool PaymentMethodSpecified {
            get {
                return this.paymentMethodFieldSpecified;
            }
            set {
                this.paymentMethodFieldSpecified = value;
            }
        }

        [DataMember()]
        public TransactionTypeEnum TransactionType {
            get {
                return this.transactionTypeField;
            }
            set {
                this.transactionTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool TransactionTypeSpecified {
            get {
                return this.transactionTypeFieldSpecified;
            }
            set {
                this.transactionTypeFieldSpecified = value;
            }
        }

        [DataMember()]
        public string CardType {
            get {
                return this.cardTypeField;
            }
            set {
                this.cardTypeField = value;
            }
        }

        [DataMember()]
        public decimal Amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool AmountSpecified {
            get {
                return this.amountFieldSpecified;
            }
            set {
                this.amountFieldSpecified = value;
            }
        }

        [DataMember()]
        public System.DateTime TransactionDate {
            get {
                return this.transactionDateField;
            }
            set {
                this.transactionDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool TransactionDateSpecified {
            get {
                return this.transactionDateFieldSpecified;
            }
            set {
                this.transactionDateFieldSpecified = value;
            }
        }

        [DataMember()]
        public string AuthCode {
            get {
                return this.authCodeField;
            }
            set {
                this.authCodeField = value;
            }
        }

        [DataMember()]
        public string CustomerTransactionID {
            get {
                return this.customerTransactionIDField;
            }
            set {
                this.customerTransactionIDField = value;
            }
        }
    }

    /// <summary>
    /// The same batch summary as Batch, plus the transactions in it. The totals are stored, not
    /// computed, so BatchSalesAmount need not equal the sum of the listed transactions' amounts.
    /// </summary>
    [DataContract(Name = "TransactionBatch", Namespace = "http://www.payments.example/psd/cdm/v1")]
    public class TransactionBatch : ObjectBase {
        /// <summary>
        /// Held as decimal, as in Batch. Code moving a number between the two types needs no
        /// conversion.
        /// </summary>
        private decimal batchNumberField;

        private bool batchNumberFieldSpecified;

        private System.DateTime batchCycleDateField;

        private bool batchCycleDateFieldSpecified;

        private FundingStatusEnum fundingStatusField;

        private bool fundingStatusFieldSpecified;

        private System.DateTime fundedDateField;

        private bool fundedDateFieldSpecified;

        private decimal batchSalesAmountField;

        private bool batchSalesAmountFieldSpecified;

        private decimal batchRefundAmountField;

        private bool batchRefundAmountFieldSpecified;

        /// <summary>
        /// Starts null. Callers must assign a list before adding, and a batch read without any
        /// transactions leaves it null rather than empty.
        /// </summary>
        private List<Transaction> transactionField;

        [DataMember()]
        public decimal BatchNumber {
            get {
                return this.batchNumberField;
            }
            set {
                this.batchNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool BatchNumberSpecified {
            get {
                return this.batchNumberFieldSpecified;
            }
            set {
                this.batchNumberFieldSpecified = value;
            }
        }

        [DataMember()]
        public System.DateTime BatchCycleDate {
            get {
                return this.batchCycleDateField;
            }
            set {
                this.batchCycleDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool BatchCycleDateSpecified {
            get {
                return this.batchCycleDateFieldSpecified;
            }
            set {
                this.batchCycleDateFieldSpecified = value;
            }
        }

        [DataMember()]
        public FundingStatusEnum FundingStatus {
            get {
                return this.fundingStatusField;
            }
            set {
                this.fundingStatusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool FundingStatusSpecified {
            get {
                return this.fundingStatusFieldSpecified;
            }
            set {
                this.fundingStatusFieldSpecified = value;
            }
        }

        [DataMember()]
        public System.DateTime FundedDate {
            get {
                return this.fundedDateField;
            }
            set {
                this.fundedDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool FundedDateSpecified {
            get {
                return this.fundedDateFieldSpecified;
            }
            set {
                this.fundedDateFieldSpecified = value;
            }
        }

        [DataMember()]
        public decimal BatchSalesAmount {
            get {
                return this.batchSalesAmountField;
            }
            set {
                this.batchSalesAmountField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool BatchSalesAmountSpecified {
            get {
                return this.batchSalesAmountFieldSpecified;
            }
            set {
                this.batchSalesAmountFieldSpecified = value;
            }
        }

        /// <summary>
        /// As in Batch, refunds are a separate stored total. Nothing derives this figure from
        /// transactions of a refund type in the list.
        /// </summary>
        [DataMember()]
        public decimal BatchRefundAmount {
            get {
                return this.batchRefundAmountField;
            }
            set {
                this.batchRefundAmountField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember()]
        public bool BatchRefundAmountSpecified {
            get {
                return this.batchRefundAmountFieldSpecified;
            }
            set {
                this.batchRefundAmountFieldSpecified = value;
            }
        }

        /// <summary>
        /// Items keep the order of the list. Nothing sorts them or checks that each transaction's
        /// date falls in this batch's cycle.
        /// </summary>
        [DataMember()]
        public List<Transaction> Transaction {
            get {
                return this.transactionField;
            }
            set {
                this.transactionField = value;
            }
        }
    }
}
