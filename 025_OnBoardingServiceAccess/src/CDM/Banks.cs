/*
 * Collection wrapper listing Bank entries, each of which wraps one DepositAccount.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Banks", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Banks : CdmCollections
    {
        
        /// <summary>
        /// Starts null. Code that adds entries must assign a list first, and readers must handle a
        /// null list.
        /// </summary>
        private System.Collections.Generic.List<Bank> bankField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Bank> Bank
        {
            get
            {
                return this.bankField;
            }
            set
            {
                this.bankField = value;
            }
        }
    }
}
