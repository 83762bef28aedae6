/*
 * Descriptive data about a merchant's business, attached to MerchantRoleBase as BusinessInfo:
 * industry code and name, free-text description, establishment date, ownership type and EIN. Every
 * field is a plain string except EstablishmentDate. That one is a DateTime, which cannot be null,
 * so it is paired with EstablishmentDateSpecified to say whether a date was actually given.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="BusinessDetails", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class BusinessDetails
    {
        
        /// <summary>
        /// These strings are stored exactly as given. No format or length check is made on any of
        /// them, the industry code and EIN included.
        /// </summary>
        private string industryCodeField;
        
        private string industryNameField;
        
        private string descriptionField;
        
        /// <summary>
        /// Holds DateTime.MinValue until set. Readers should check EstablishmentDateSpecified
        /// instead of comparing against that value.
        /// </summary>
        private System.DateTime establishmentDateField;
        
        private bool establishmentDateFieldSpecified;
        
        private string ownershipTypeField;
        
        private string eINField;
        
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
        public string IndustryName
        {
            get
            {
                return this.industryNameField;
            }
            set
            {
                this.industryNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EstablishmentDate
        {
            get
            {
                return this.establishmentDateField;
            }
            set
            {
                this.establishmentDateField = value;
            }
        }
        
        /// <summary>
        /// Set this to true whenever EstablishmentDate is assigned, or XmlSerializer will leave the
        /// date out when writing. XmlIgnore keeps the flag out of the XML, but because of the
        /// DataMember attribute DataContractSerializer still writes it as its own member.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EstablishmentDateSpecified
        {
            get
            {
                return this.establishmentDateFieldSpecified;
            }
            set
            {
                this.establishmentDateFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OwnershipType
        {
            get
            {
                return this.ownershipTypeField;
            }
            set
            {
                this.ownershipTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EIN
        {
            get
            {
                return this.eINField;
            }
            set
            {
                this.eINField = value;
            }
        }
    }
}
