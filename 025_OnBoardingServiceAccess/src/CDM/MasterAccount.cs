/*
 * Top-level account record derived from ObjectBase. It links a party and a parent by reference and
 * identifies the merchant user, realm, signup email, locale and industry code. It also carries a
 * type, a status, a list of SubAccount entries and a raw XML LegacyBlob. Type and Status are
 * enums, which are value types, so each has a Specified flag; the references, strings and lists
 * simply stay null when unset. Records of this type travel together in the MasterAccounts
 * collection.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="MasterAccount", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class MasterAccount : ObjectBase
    {
        
        /// <summary>
        /// Holds the enum's zero value until set. TypeSpecified, not that value, shows whether a
        /// type was given.
        /// </summary>
        private MasterAccountTypeEnum typeField;
        
        private bool typeFieldSpecified;
        
        /// <summary>
        /// PartyRef and ParentRef are generic ReferenceType values: name and type attributes plus a
        /// text value, not the referenced objects themselves.
        /// </summary>
        private ReferenceType partyRefField;
        
        private ReferenceType parentRefField;
        
        /// <summary>
        /// Identifier and contact strings are stored exactly as assigned; this class validates none
        /// of them.
        /// </summary>
        private string merchantUserIdField;
        
        private string realmIdField;
        
        private string signupEmailField;
        
        private string localeField;
        
        private string industryCodeField;
        
        /// <summary>
        /// Status follows the same rule as Type: check StatusSpecified before relying on it.
        /// </summary>
        private MasterAccountStatusEnum statusField;
        
        private bool statusFieldSpecified;
        
        /// <summary>
        /// Named SubscriptionService but typed as a list of SubAccount. It starts null, and once a
        /// list is assigned, the getter returns that same instance, so items added through the
        /// getter land here.
        /// </summary>
        private System.Collections.Generic.List<SubAccount> subscriptionServiceField;
        
        /// <summary>
        /// Raw XML elements held in an IntuitAnyType; this class does not interpret their content.
        /// </summary>
        private IntuitAnyType legacyBlobField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MasterAccountTypeEnum Type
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
        
        /// <summary>
        /// When this is false, XmlSerializer omits Type, so assign Type and set this flag to true
        /// together.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TypeSpecified
        {
            get
            {
                return this.typeFieldSpecified;
            }
            set
            {
                this.typeFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ReferenceType PartyRef
        {
            get
            {
                return this.partyRefField;
            }
            set
            {
                this.partyRefField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ReferenceType ParentRef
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
        public string MerchantUserId
        {
            get
            {
                return this.merchantUserIdField;
            }
            set
            {
                this.merchantUserIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RealmId
        {
            get
            {
                return this.realmIdField;
            }
            set
            {
                this.realmIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SignupEmail
        {
            get
            {
                return this.signupEmailField;
            }
            set
            {
                this.signupEmailField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Locale
        {
            get
            {
                return this.localeField;
            }
            set
            {
                this.localeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IndustryCode
        {
            get
            {
                return this.industryCodeField;
            }
            set
            {
                this.industryCodeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MasterAccountStatusEnum Status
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
        
        /// <summary>
        /// Flag for Status. XmlIgnore hides it from the XML, while DataMember keeps it in
        /// DataContractSerializer output.
        /// </summary>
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IntuitAnyType LegacyBlob
        {
            get
            {
                return this.legacyBlobField;
            }
            set
            {
                this.legacyBlobField = value;
            }
        }
    }
}
