/*
 * Collection wrapper listing MasterAccount records, the form in which several accounts travel
 * together.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="MasterAccounts", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class MasterAccounts : CdmCollections
    {
        
        /// <summary>
        /// Starts null. Callers must assign a list before adding accounts and should treat null as
        /// no accounts when reading.
        /// </summary>
        private System.Collections.Generic.List<MasterAccount> masterAccountField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MasterAccount> MasterAccount
        {
            get
            {
                return this.masterAccountField;
            }
            set
            {
                this.masterAccountField = value;
            }
        }
    }
}
