/*
 * Collection wrapper listing Fee entries, the same element type that MerchantTransaction keeps in
 * its own Fee list.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Fees", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Fees : CdmCollections
    {
        
        /// <summary>
        /// Starts null, so assign a list before adding fees. The getter returns the stored list
        /// itself, so edits made through it change this object.
        /// </summary>
        private System.Collections.Generic.List<Fee> feeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Fee> Fee
        {
            get
            {
                return this.feeField;
            }
            set
            {
                this.feeField = value;
            }
        }
    }
}
