/*
 * Request that submits one untyped object together with an update method, and inherits RequestId
 * from AbstractRequest.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Update", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Update : AbstractRequest
    {
        
        /// <summary>
        /// Typed as object, so the caller must supply a type the serializer knows about; nothing
        /// here checks it.
        /// </summary>
        private object cDMObjectField;
        
        private updateMethod methodField;
        
        private bool methodFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object CDMObject
        {
            get
            {
                return this.cDMObjectField;
            }
            set
            {
                this.cDMObjectField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public updateMethod method
        {
            get
            {
                return this.methodField;
            }
            set
            {
                this.methodField = value;
            }
        }
        
        /// <summary>
        /// XmlSerializer writes method only when methodSpecified is true. If the flag is left
        /// false, the enum is dropped, and a reader sees its zero value with the flag false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool methodSpecified
        {
            get
            {
                return this.methodFieldSpecified;
            }
            set
            {
                this.methodFieldSpecified = value;
            }
        }
    }
}
