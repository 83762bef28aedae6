/*
 * Abstract merchant record built on Party and shared by MerchantRole and MerchantProxyRole. It
 * adds a parent reference, an account status, a primary account number, business details, two
 * monthly limits with an update date, a partner string, and lists of deposit accounts, payment
 * methods, business owners and offer references. The status, the two decimal limits and the date
 * are value types, each paired with a Specified flag. The other members are references that stay
 * null when unset. Merchants holds its entries by this base type, so the XmlInclude entries are
 * what let the concrete subtype survive a round trip.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    /// <summary>
    /// Without these XmlInclude entries, XmlSerializer could neither write a MerchantRole or
    /// MerchantProxyRole held in a member or list typed as MerchantRoleBase nor map the xsi:type
    /// back to the right class.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="MerchantRoleBase", Namespace="http://www.intuit.com/psd/cdm/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantRole))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantProxyRole))]
    public abstract class MerchantRoleBase : Party
    {
        
        /// <summary>
        /// Typed as MerchantReferenceType, so the parent is identified by name and type attributes
        /// and a text value, not by an embedded merchant object.
        /// </summary>
        private MerchantReferenceType parentRefField;
        
        /// <summary>
        /// MerchantStatus has meaning only when MerchantStatusSpecified is true; otherwise it holds
        /// the enum's zero value.
        /// </summary>
        private AccountStatusEnum merchantStatusField;
        
        private bool merchantStatusFieldSpecified;
        
        /// <summary>
        /// Stored exactly as given; this class applies no format check.
        /// </summary>
        private string primaryAccountNumberField;
        
        private BusinessDetails businessInfoField;
        
        /// <summary>
        /// MonthlyLimit and MonthlyBalanceLimit are decimals whose default of 0 can be told apart
        /// from a real 0 only through their Specified flags.
        /// </summary>
        private decimal monthlyLimitField;
        
        private bool monthlyLimitFieldSpecified;
        
        private decimal monthlyBalanceLimitField;
        
        private bool monthlyBalanceLimitFieldSpecified;
        
        /// <summary>
        /// Holds DateTime.MinValue until set, so read MonthlyLimitUpdateDateSpecified first.
        /// </summary>
        private System.DateTime monthlyLimitUpdateDateField;
        
        private bool monthlyLimitUpdateDateFieldSpecified;
        
        private string partnerField;
        
        /// <summary>
        /// All four lists start null, not empty. Callers must assign a list before adding items and
        /// must guard against null when reading.
        /// </summary>
        private System.Collections.Generic.List<DepositAccount> depositAccountField;
        
        /// <summary>
        /// Payment methods are free strings, not an enum, so any value is accepted.
        /// </summary>
        private System.Collections.Generic.List<string> paymentMethodField;
        
        private System.Collections.Generic.List<BusinessOwner> businessOwnerField;
        
        private System.Collections.Generic.List<ReferenceType> offerRefField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MerchantReferenceType ParentRef
        {
            get
            {
                return this.parentRefField;
            }
            set
            {
                this.parentRefField = value;
            }
        }
        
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
        
        /// <summary>
        /// Flag for MerchantStatus, following the same Specified pattern.
        /// </summary>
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
        public string PrimaryAccountNumber
        {
            get
            {
                return this.primaryAccountNumberField;
            }
            set
            {
                this.primaryAccountNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BusinessDetails BusinessInfo
        {
            get
            {
                return this.businessInfoField;
            }
            set
            {
                this.businessInfoField = value;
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
        
        /// <summary>
        /// Example: to send a limit of 5000, set MonthlyLimit = 5000m and MonthlyLimitSpecified =
        /// true. If the flag is left false, XmlSerializer drops the element, and a reader keeps 0
        /// with the flag false.
        /// </summary>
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
        
        /// <summary>
        /// Flag for MonthlyBalanceLimit. XmlIgnore keeps it out of the XML, while DataMember still
        /// sends it through DataContractSerializer.
        /// </summary>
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime MonthlyLimitUpdateDate
        {
            get
            {
                return this.monthlyLimitUpdateDateField;
            }
            set
            {
                this.monthlyLimitUpdateDateField = value;
            }
        }
        
        /// <summary>
        /// Flag for MonthlyLimitUpdateDate; if the date is set without this flag, XmlSerializer
        /// omits it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MonthlyLimitUpdateDateSpecified
        {
            get
            {
                return this.monthlyLimitUpdateDateFieldSpecified;
            }
            set
            {
                this.monthlyLimitUpdateDateFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Partner
        {
            get
            {
                return this.partnerField;
            }
            set
            {
                this.partnerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<DepositAccount> DepositAccount
        {
            get
            {
                return this.depositAccountField;
            }
            set
            {
                this.depositAccountField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> PaymentMethod
        {
            get
            {
                return this.paymentMethodField;
            }
            set
            {
                this.paymentMethodField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BusinessOwner> BusinessOwner
        {
            get
            {
                return this.businessOwnerField;
            }
            set
            {
                this.businessOwnerField = value;
            }
        }
        
        /// <summary>
        /// Offers appear here only as ReferenceType references, each made of a name, a type and a
        /// text value.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ReferenceType> OfferRef
        {
            get
            {
                return this.offerRefField;
            }
            set
            {
                this.offerRefField = value;
            }
        }
    }
}
