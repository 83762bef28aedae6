/*
 * Collection wrapper listing Batch items under the Batch member, in the same form as the other
 * CdmCollections subclasses.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Batches", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Batches : CdmCollections
    {
        
        /// <summary>
        /// Null until a list is assigned. The getter hands out this same list instance, not a copy.
        /// </summary>
        private System.Collections.Generic.List<Batch> batchField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Batch> Batch
        {
            get
            {
                return this.batchField;
            }
            set
            {
                this.batchField = value;
            }
        }
    }
}
