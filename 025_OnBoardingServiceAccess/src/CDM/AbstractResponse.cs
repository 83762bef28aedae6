/*
 * Common shape of a service reply, shared by SuccessResponse and ErrorResponse. It holds an
 * untyped payload, the kind of request answered, the time it was processed and the request
 * identifier sent back. RequestName and ProcessedTime are value types that cannot be null, so each
 * has a Specified flag recording whether it holds a real value.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Xml.Serialization;
    
    /// <summary>
    /// The two XmlInclude entries let XmlSerializer turn a member declared as AbstractResponse into
    /// the success or error subtype.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AbstractResponse", Namespace="http://www.intuit.com/psd/cdm/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SuccessResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ErrorResponse))]
    public class AbstractResponse : CdmComplexBase
    {
        
        /// <summary>
        /// The payload can be of any type, so the reader must test and cast it. It stays null until
        /// something assigns it.
        /// </summary>
        private object itemField;
        
        private requestName requestNameField;
        
        private bool requestNameFieldSpecified;
        
        private System.DateTime processedTimeField;
        
        private bool processedTimeFieldSpecified;
        
        private string requestIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public requestName RequestName
        {
            get
            {
                return this.requestNameField;
            }
            set
            {
                this.requestNameField = value;
            }
        }
        
        /// <summary>
        /// XmlSerializer uses this flag to decide about RequestName. When it is false, the element
        /// is left out on writing, and the flag stays false on reading if the element was absent.
        /// XmlIgnore keeps the flag itself out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RequestNameSpecified
        {
            get
            {
                return this.requestNameFieldSpecified;
            }
            set
            {
                this.requestNameFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ProcessedTime
        {
            get
            {
                return this.processedTimeField;
            }
            set
            {
                this.processedTimeField = value;
            }
        }
        
        /// <summary>
        /// Same pattern for ProcessedTime. While the flag is false, the DateTime holds
        /// DateTime.MinValue, which carries no meaning.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ProcessedTimeSpecified
        {
            get
            {
                return this.processedTimeFieldSpecified;
            }
            set
            {
                this.processedTimeFieldSpecified = value;
            }
        }
        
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
