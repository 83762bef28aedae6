/*
 * Collection wrapper listing MerchantOrder entries under the MerchantOrder member, even though the
 * class itself is named Orders.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Orders", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Orders : CdmCollections
    {
        
        /// <summary>
        /// Starts null. Assign a list before adding orders, and check for null when reading.
        /// </summary>
        private System.Collections.Generic.List<MerchantOrder> merchantOrderField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MerchantOrder> MerchantOrder
        {
            get
            {
                return this.merchantOrderField;
            }
            set
            {
                this.merchantOrderField = value;
            }
        }
    }
}
