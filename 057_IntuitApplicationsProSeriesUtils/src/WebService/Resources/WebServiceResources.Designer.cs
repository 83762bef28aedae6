namespace Intuit.Applications.ProSeries.Utils.WebService.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class WebServiceResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal WebServiceResources() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Intuit.Applications.ProSeries.Utils.WebService.Resources.WebServiceResources", typeof(WebServiceResources).Assembly);
                }
                return resourceMan;
            }
        }

        public static string AuthKeyGenSvcIniEntryKey {
            get {
                return ResourceManager.GetString("AuthKeyGenSvcIniEntryKey", resourceCulture);
            }
        }

        public static string AuthKeyGenSvcPrdURL {
            get {
                return ResourceManager.GetString("AuthKeyGenSvcPrdURL", resourceCulture);
            }
        }

        public static string AuthKeyGenSvcTimeOutEntryKey {
            get {
                return ResourceManager.GetString("AuthKeyGenSvcTimeOutEntryKey", resourceCulture);
            }
        }

        public static string AuthKeyGenSvcTimeOut {
            get {
                return ResourceManager.GetString("AuthKeyGenSvcTimeOut", resourceCulture);
            }
        }
    }
}
