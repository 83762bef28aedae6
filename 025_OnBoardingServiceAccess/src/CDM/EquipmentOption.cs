/*
 * Equipment choice in the SubscriptionOption hierarchy. It adds a purchase order mode and an
 * equipment identifier to the inherited Id and Desc, and CreditCardEquipmentOption extends it
 * further.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="EquipmentOption", Namespace="http://www.intuit.com/psd/cdm/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreditCardEquipmentOption))]
    public class EquipmentOption : SubscriptionOption
    {
        
        private PurchaseOptionEnum orderField;
        
        /// <summary>
        /// Free-form identifier string; nothing checks its format.
        /// </summary>
        private string eTCEquipmentIDField;
        
        /// <summary>
        /// Sets Order to PurchaseOptionEnum.None so that a new instance agrees with the
        /// DefaultValue below. XmlSerializer can then skip Order until a different mode is chosen.
        /// </summary>
        public EquipmentOption()
        {
            this.orderField = PurchaseOptionEnum.None;
        }
        
        [System.ComponentModel.DefaultValueAttribute(PurchaseOptionEnum.None)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PurchaseOptionEnum Order
        {
            get
            {
                return this.orderField;
            }
            set
            {
                this.orderField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ETCEquipmentID
        {
            get
            {
                return this.eTCEquipmentIDField;
            }
            set
            {
                this.eTCEquipmentIDField = value;
            }
        }
    }
}
