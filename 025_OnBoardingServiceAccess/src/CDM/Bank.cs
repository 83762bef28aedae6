/*
 * Wraps one DepositAccount so that it can appear as an element of the Banks collection.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Bank", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Bank
    {
        
        /// <summary>
        /// Null until assigned or read in; this type never creates a DepositAccount itself.
        /// </summary>
        private DepositAccount depositAccountField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DepositAccount DepositAccount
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
    }
}
