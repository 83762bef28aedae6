/*
 * Abstract base for the Update and Query request messages, which both inherit its single request
 * identifier.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Xml.Serialization;
    
    /// <summary>
    /// These XmlInclude entries register Update and Query, so XmlSerializer can write and read a
    /// member typed as AbstractRequest as either subtype, marking it with xsi:type.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AbstractRequest", Namespace="http://www.intuit.com/psd/cdm/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Update))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Query))]
    public abstract class AbstractRequest
    {
        
        private string requestIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RequestId
        {
            get
            {
                return this.requestIdField;
            }
            set
            {
                this.requestIdField = value;
            }
        }
    }
}
