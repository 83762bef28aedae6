/*
 * Holds arbitrary XML content as raw XmlElement nodes; MasterAccount uses it for its LegacyBlob
 * member.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Xml;
    using System.Collections.Generic;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="IntuitAnyType", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class IntuitAnyType
    {
        
        private System.Collections.Generic.List<System.Xml.XmlElement> anyField;
        
        /// <summary>
        /// Because of XmlAnyElement, XmlSerializer gathers every child element into this list when
        /// reading and writes the elements back out, without checking them against any schema.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<System.Xml.XmlElement> Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }
    }
}
