/*
 * Abstract root for subscription choices, supplying an Id and a description. Its XmlInclude list
 * names five subtypes, among them EquipmentOption and CreditCardEquipmentOption, so members typed
 * as SubscriptionOption can hold any of them in XML.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Xml.Serialization;
    
    /// <summary>
    /// CreditCardEquipmentOption is listed here as well as on EquipmentOption, so XmlSerializer
    /// knows about it even when it starts from this root type.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SubscriptionOption", Namespace="http://www.intuit.com/psd/cdm/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EquipmentOption))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreditCardEquipmentOption))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ApplyOption))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SwiperApplyOption))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreditCardApplyOption))]
    public abstract class SubscriptionOption
    {
        
        private string idField;
        
        private string descField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Desc
        {
            get
            {
                return this.descField;
            }
            set
            {
                this.descField = value;
            }
        }
    }
}
