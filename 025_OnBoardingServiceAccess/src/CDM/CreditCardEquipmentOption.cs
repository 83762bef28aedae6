/*
 * Credit-card equipment choice within the SubscriptionOption hierarchy. It adds equipment cost,
 * equipment type, sales tax, PIN pad and PIN debit settings to the order mode and equipment ID
 * from EquipmentOption. Three members carry DefaultValue attributes, and the constructor sets
 * their backing fields to those same values. A new instance therefore matches its declared
 * defaults, and XmlSerializer leaves those members out of the XML until they change.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="CreditCardEquipmentOption", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class CreditCardEquipmentOption : EquipmentOption
    {
        
        private decimal equiptCostField;
        
        private EquipmentTypeEnum equipmentTypeField;
        
        private decimal salesTaxField;
        
        private bool pinPadField;
        
        private decimal pinPadCostField;
        
        private bool pinDebitField;
        
        /// <summary>
        /// The base constructor runs first and sets Order to PurchaseOptionEnum.None. This
        /// constructor then sets the three defaulted fields to the zero values C# would already
        /// give them, which makes the defaults explicit.
        /// </summary>
        public CreditCardEquipmentOption()
        {
            this.salesTaxField = 0M;
            this.pinPadField = false;
            this.pinPadCostField = 0M;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal EquiptCost
        {
            get
            {
                return this.equiptCostField;
            }
            set
            {
                this.equiptCostField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EquipmentTypeEnum EquipmentType
        {
            get
            {
                return this.equipmentTypeField;
            }
            set
            {
                this.equipmentTypeField = value;
            }
        }
        
        /// <summary>
        /// Because of DefaultValue 0, XmlSerializer omits SalesTax when it equals 0. A reader then
        /// finds no element and keeps the 0 set by the constructor.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal SalesTax
        {
            get
            {
                return this.salesTaxField;
            }
            set
            {
                this.salesTaxField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PinPad
        {
            get
            {
                return this.pinPadField;
            }
            set
            {
                this.pinPadField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal PinPadCost
        {
            get
            {
                return this.pinPadCostField;
            }
            set
            {
                this.pinPadCostField = value;
            }
        }
        
        /// <summary>
        /// PinDebit has neither a DefaultValue nor a Specified flag, so XmlSerializer writes it
        /// even when it is false.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PinDebit
        {
            get
            {
                return this.pinDebitField;
            }
            set
            {
                this.pinDebitField = value;
            }
        }
    }
}
