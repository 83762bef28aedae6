namespace StatementModel.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class StyleResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StyleResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("StatementModel.Properties.StyleResources", typeof(StyleResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string StyleAccountGroupLabel {
            get {
                return ResourceManager.GetString("StyleAccountGroupLabel", resourceCulture);
            }
        }
        
        public static string StyleAccountLabel {
            get {
                return ResourceManager.GetString("StyleAccountLabel", resourceCulture);
            }
        }
        
        public static string StyleAccountSubGroupLabel {
            get {
                return ResourceManager.GetString("StyleAccountSubGroupLabel", resourceCulture);
            }
        }
        
        public static string StyleAmounts {
            get {
                return ResourceManager.GetString("StyleAmounts", resourceCulture);
            }
        }
        
        public static string StyleAmountsC {
            get {
                return ResourceManager.GetString("StyleAmountsC", resourceCulture);
            }
        }
        
        public static string StyleAmountsCDU {
            get {
                return ResourceManager.GetString("StyleAmountsCDU", resourceCulture);
            }
        }
        
        public static string StyleAmountsCU {
            get {
                return ResourceManager.GetString("StyleAmountsCU", resourceCulture);
            }
        }
        
        public static string StyleAmountsDU {
            get {
                return ResourceManager.GetString("StyleAmountsDU", resourceCulture);
            }
        }
        
        public static string StyleAmountsU {
            get {
                return ResourceManager.GetString("StyleAmountsU", resourceCulture);
            }
        }
        
        public static string StyleColumnHeader {
            get {
                return ResourceManager.GetString("StyleColumnHeader", resourceCulture);
            }
        }
        
        public static string StyleDefault {
            get {
                return ResourceManager.GetString("StyleDefault", resourceCulture);
            }
        }
        
        public static string StyleFooter1 {
            get {
                return ResourceManager.GetString("StyleFooter1", resourceCulture);
            }
        }
        
        public static string StyleFooter2 {
            get {
                return ResourceManager.GetString("StyleFooter2", resourceCulture);
            }
        }
        
        public static string StyleFooter3 {
            get {
                return ResourceManager.GetString("StyleFooter3", resourceCulture);
            }
        }
        
        public static string StyleGroupSubTotalAmounts {
            get {
                return ResourceManager.GetString("StyleGroupSubTotalAmounts", resourceCulture);
            }
        }
        
        public static string StyleGroupSubTotalAmountsC {
            get {
                return ResourceManager.GetString("StyleGroupSubTotalAmountsC", resourceCulture);
            }
        }
        
        public static string StyleGroupSubTotalAmountsCDU {
            get {
                return ResourceManager.GetString("StyleGroupSubTotalAmountsCDU", resourceCulture);
            }
        }
        
        public static string StyleGroupSubTotalAmountsCU {
            get {
                return ResourceManager.GetString("StyleGroupSubTotalAmountsCU", resourceCulture);
            }
        }
        
        public static string StyleGroupSubTotalAmountsDU {
            get {
                return ResourceManager.GetString("StyleGroupSubTotalAmountsDU", resourceCulture);
            }
        }
        
        public static string StyleGroupSubTotalAmountsU {
            get {
                return ResourceManager.GetString("StyleGroupSubTotalAmountsU", resourceCulture);
            }
        }
        
        public static string StyleGroupSubTotalLabel {
            get {
                return ResourceManager.GetString("StyleGroupSubTotalLabel", resourceCulture);
            }
        }
        
        public static string StyleGroupSubTotalPercent {
            get {
                return ResourceManager.GetString("StyleGroupSubTotalPercent", resourceCulture);
            }
        }
        
        public static string StyleGroupSubTotalPercentDU {
            get {
                return ResourceManager.GetString("StyleGroupSubTotalPercentDU", resourceCulture);
            }
        }
        
        public static string StyleGroupSubTotalPercentU {
            get {
                return ResourceManager.GetString("StyleGroupSubTotalPercentU", resourceCulture);
            }
        }
        
        public static string StyleGroupTotalAmounts {
            get {
                return ResourceManager.GetString("StyleGroupTotalAmounts", resourceCulture);
            }
        }
        
        public static string StyleGroupTotalAmountsC {
            get {
                return ResourceManager.GetString("StyleGroupTotalAmountsC", resourceCulture);
            }
        }
        
        public static string StyleGroupTotalAmountsCDU {
            get {
                return ResourceManager.GetString("StyleGroupTotalAmountsCDU", resourceCulture);
            }
        }
        
        public static string StyleGroupTotalAmountsCU {
            get {
                return ResourceManager.GetString("StyleGroupTotalAmountsCU", resourceCulture);
            }
        }
        
        public static string StyleGroupTotalAmountsDU {
            get {
                return ResourceManager.GetString("StyleGroupTotalAmountsDU", resourceCulture);
            }
        }
        
        public static string StyleGroupTotalAmountsU {
            get {
                return ResourceManager.GetString("StyleGroupTotalAmountsU", resourceCulture);
            }
        }
        
        public static string StyleGroupTotalLabel {
            get {
                return ResourceManager.GetString("StyleGroupTotalLabel", resourceCulture);
            }
        }
        
        public static string StyleGroupTotalPercent {
            get {
                return ResourceManager.GetString("StyleGroupTotalPercent", resourceCulture);
            }
        }
        
        public static string StyleGroupTotalPercentDU {
            get {
                return ResourceManager.GetString("StyleGroupTotalPercentDU", resourceCulture);
            }
        }
        
        public static string StyleGroupTotalPercentU {
            get {
                return ResourceManager.GetString("StyleGroupTotalPercentU", resourceCulture);
            }
        }
        
        public static string StyleHeader1 {
            get {
                return ResourceManager.GetString("StyleHeader1", resourceCulture);
            }
        }
        
        public static string StyleHeader2 {
            get {
                return ResourceManager.GetString("StyleHeader2", resourceCulture);
            }
        }
        
        public static string StyleHeader3 {
            get {
                return ResourceManager.GetString("StyleHeader3", resourceCulture);
            }
        }
        
        public static string StyleHeader4 {
            get {
                return ResourceManager.GetString("StyleHeader4", resourceCulture);
            }
        }
        
        public static string StyleHeaderFooterLeft {
            get {
                return ResourceManager.GetString("StyleHeaderFooterLeft", resourceCulture);
            }
        }
        
        public static string StyleHeaderFooterRight {
            get {
                return ResourceManager.GetString("StyleHeaderFooterRight", resourceCulture);
            }
        }
        
        public static string StylePercent {
            get {
                return ResourceManager.GetString("StylePercent", resourceCulture);
            }
        }
        
        public static string StylePercentDU {
            get {
                return ResourceManager.GetString("StylePercentDU", resourceCulture);
            }
        }
        
        public static string StylePercentU {
            get {
                return ResourceManager.GetString("StylePercentU", resourceCulture);
            }
        }
        
        public static string StyleSectionHeader {
            get {
                return ResourceManager.GetString("StyleSectionHeader", resourceCulture);
            }
        }
        
        public static string StyleSubtotalAmounts {
            get {
                return ResourceManager.GetString("StyleSubtotalAmounts", resourceCulture);
            }
        }
        
        public static string StyleSubtotalAmountsC {
            get {
                return ResourceManager.GetString("StyleSubtotalAmountsC", resourceCulture);
            }
        }
        
        public static string StyleSubtotalAmountsCDU {
            get {
                return ResourceManager.GetString("StyleSubtotalAmountsCDU", resourceCulture);
            }
        }
        
        public static string StyleSubtotalAmountsCU {
            get {
                return ResourceManager.GetString("StyleSubtotalAmountsCU", resourceCulture);
            }
        }
        
        public static string StyleSubtotalAmountsDU {
            get {
                return ResourceManager.GetString("StyleSubtotalAmountsDU", resourceCulture);
            }
        }
        
        public static string StyleSubtotalAmountsU {
            get {
                return ResourceManager.GetString("StyleSubtotalAmountsU", resourceCulture);
            }
        }
        
        public static string StyleSubtotalLabel {
            get {
                return ResourceManager.GetString("StyleSubtotalLabel", resourceCulture);
            }
        }
        
        public static string StyleSubtotalPercent {
            get {
                return ResourceManager.GetString("StyleSubtotalPercent", resourceCulture);
            }
        }
        
        public static string StyleSubtotalPercentDU {
            get {
                return ResourceManager.GetString("StyleSubtotalPercentDU", resourceCulture);
            }
        }
        
        public static string StyleSubtotalPercentU {
            get {
                return ResourceManager.GetString("StyleSubtotalPercentU", resourceCulture);
            }
        }
        
        public static string StyleTotalAmounts {
            get {
                return ResourceManager.GetString("StyleTotalAmounts", resourceCulture);
            }
        }
        
        public static string StyleTotalAmountsC {
            get {
                return ResourceManager.GetString("StyleTotalAmountsC", resourceCulture);
            }
        }
        
        public static string StyleTotalAmountsCU {
            get {
                return ResourceManager.GetString("StyleTotalAmountsCU", resourceCulture);
            }
        }
        
        public static string StyleTotalAmountsDU {
            get {
                return ResourceManager.GetString("StyleTotalAmountsDU", resourceCulture);
            }
        }
        
        public static string StyleTotalAmountsP {
            get {
                return ResourceManager.GetString("StyleTotalAmountsP", resourceCulture);
            }
        }
        
        public static string StyleTotalAmountsU {
            get {
                return ResourceManager.GetString("StyleTotalAmountsU", resourceCulture);
            }
        }
        
        public static string StyleTotalLabel {
            get {
                return ResourceManager.GetString("StyleTotalLabel", resourceCulture);
            }
        }
        
        public static string StyleTotalPercent {
            get {
                return ResourceManager.GetString("StyleTotalPercent", resourceCulture);
            }
        }
        
        public static string StyleTotalPercentP {
            get {
                return ResourceManager.GetString("StyleTotalPercentP", resourceCulture);
            }
        }
        
        public static string StyleTotalPercentU {
            get {
                return ResourceManager.GetString("StyleTotalPercentU", resourceCulture);
            }
        }
    }
}
