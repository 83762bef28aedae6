/*
 * Collection wrapper that holds a list of PhysicalAddress entries under the Address member, on top
 * of whatever CdmCollections supplies.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Addresses", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Addresses : CdmCollections
    {
        
        /// <summary>
        /// Starts null, not empty. Callers must create the list before adding items and must check
        /// for null after reading.
        /// </summary>
        private System.Collections.Generic.List<PhysicalAddress> addressField;
        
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
    }
}
