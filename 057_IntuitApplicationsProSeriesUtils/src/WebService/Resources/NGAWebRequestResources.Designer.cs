namespace Intuit.Applications.ProSeries.Utils.WebService.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class NGAWebRequestResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal NGAWebRequestResources() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Intuit.Applications.ProSeries.Utils.WebService.Resources.NGAWebRequestResources", typeof(NGAWebRequestResources).Assembly);
                }
                return resourceMan;
            }
        }

        public static string SuccessReturn {
            get {
                return ResourceManager.GetString("SuccessReturn", resourceCulture);
            }
        }

        public static string DefaultErrorReturn {
            get {
                return ResourceManager.GetString("DefaultErrorReturn", resourceCulture);
            }
        }

        public static string UnsupportedYearError {
            get {
                return ResourceManager.GetString("UnsupportedYearError", resourceCulture);
            }
        }

        public static string ServerErrorMessageHeader {
            get {
                return ResourceManager.GetString("ServerErrorMessageHeader", resourceCulture);
            }
        }

        public static string UserErrorMessageHeader {
            get {
                return ResourceManager.GetString("UserErrorMessageHeader", resourceCulture);
            }
        }

        public static string UserErrorMessageAdditionalInfo {
            get {
                return ResourceManager.GetString("UserErrorMessageAdditionalInfo", resourceCulture);
            }
        }
    }
}
