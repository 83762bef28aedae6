namespace AlternateVendor.Resources {
    /// <summary>
    ///   A strongly-typed resource class for the strings in StringResources.resx.
    /// </summary>
    internal class StringResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal StringResources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("AlternateVendor.Resources.StringResources", typeof(StringResources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>JSON key of the host's vendor list for the item.</summary>
        internal static string vendorDataEdlistKey {
            get {
                return ResourceManager.GetString("vendorDataEdlistKey", resourceCulture);
            }
        }
        
        /// <summary>JSON key of the stored vendor-item rows.</summary>
        internal static string vendorDataDBKey {
            get {
                return ResourceManager.GetString("vendorDataDBKey", resourceCulture);
            }
        }
        
        internal static string warningMoreThanFourVendors {
            get {
                return ResourceManager.GetString("warningMoreThanFourVendors", resourceCulture);
            }
        }
        
        internal static string warningTitle {
            get {
                return ResourceManager.GetString("warningTitle", resourceCulture);
            }
        }
        
        internal static string okButtonText {
            get {
                return ResourceManager.GetString("okButtonText", resourceCulture);
            }
        }
    }
}
