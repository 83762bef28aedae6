namespace Intuit.Sb.Cdm {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.intuit.com/sb/cdm/v2")]
    public partial class TemplateRefMapQuery : QueryBase {
        
        private TemplateRefParam[] templateRefParamField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TemplateRefParam")]
        public TemplateRefParam[] TemplateRefParam {
            get {
                return this.templateRefParamField;
            }
            set {
                this.templateRefParamField = value;
            }
        }
    }
}
