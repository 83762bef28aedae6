/*
 * Collection wrapper listing Chargeback entries; MerchantTransaction uses the same element type in
 * its own Chargeback list.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Chargebacks", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Chargebacks : CdmCollections
    {
        
        /// <summary>
        /// Starts null. Assign a list before adding chargebacks, and treat null as no entries when
        /// reading.
        /// </summary>
        private System.Collections.Generic.List<Chargeback> chargebackField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Chargeback> Chargeback
        {
            get
            {
                return this.chargebackField;
            }
            set
            {
                this.chargebackField = value;
            }
        }
    }
}
