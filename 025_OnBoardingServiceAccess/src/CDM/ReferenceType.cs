/*
 * Refers to another object by name, type and value instead of embedding it. CDMObjectRef and
 * MerchantReferenceType derive from it and are registered through XmlInclude so the XML can carry
 * either subtype.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="ReferenceType", Namespace="http://www.intuit.com/psd/cdm/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CDMObjectRef))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MerchantReferenceType))]
    public class ReferenceType
    {
        
        private string nameField;
        
        private string typeField;
        
        private string valueField;
        
        /// <summary>
        /// The lower-case name and type properties are written as XML attributes, so each holds a
        /// single string value and is left out when null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }
        
        /// <summary>
        /// XmlText makes Value the element's text content. A reference is therefore written as one
        /// element with name and type attributes around the value text.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
