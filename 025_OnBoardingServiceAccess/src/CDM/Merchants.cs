/*
 * Collection wrapper listing merchants by their abstract base type, so each entry may be a
 * MerchantRole or a MerchantProxyRole.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Merchants", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Merchants : CdmCollections
    {
        
        /// <summary>
        /// The element type is abstract, so every entry must be a concrete subtype. The list starts
        /// null until assigned.
        /// </summary>
        private System.Collections.Generic.List<MerchantRoleBase> merchantField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MerchantRoleBase> Merchant
        {
            get
            {
                return this.merchantField;
            }
            set
            {
                this.merchantField = value;
            }
        }
    }
}
