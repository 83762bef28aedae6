namespace Intuit.Sb.Cdm {
    using System.Xml.Serialization;
    
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.intuit.com/sb/cdm/v2", IsNullable=false)]
    public partial class VendorCredit : CdmBase {
        
        private VendorCreditHeader headerField;
        
        private VendorCreditLine[] lineField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public VendorCreditHeader Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Line", Order=1)]
        public VendorCreditLine[] Line {
            get {
                return this.lineField;
            }
            set {
                this.lineField = value;
            }
        }
    }
}
