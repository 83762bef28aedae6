namespace FenriVexFileManager.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ErrorMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ErrorMessages() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("FenriVexFileManager.Properties.ErrorMessages", typeof(ErrorMessages).Assembly);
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
        
        internal static string CaptionError {
            get {
                return ResourceManager.GetString("CaptionError", resourceCulture);
            }
        }
        
        internal static string CaptionFileOpenError {
            get {
                return ResourceManager.GetString("CaptionFileOpenError", resourceCulture);
            }
        }
        
        internal static string CaptionPlatformNotSupported {
            get {
                return ResourceManager.GetString("CaptionPlatformNotSupported", resourceCulture);
            }
        }
        
        internal static string CaptionUpdateError {
            get {
                return ResourceManager.GetString("CaptionUpdateError", resourceCulture);
            }
        }
        
        internal static string MessageCreateBackupError {
            get {
                return ResourceManager.GetString("MessageCreateBackupError", resourceCulture);
            }
        }
        
        internal static string MessageMultipleFilesSelectedToOpen {
            get {
                return ResourceManager.GetString("MessageMultipleFilesSelectedToOpen", resourceCulture);
            }
        }
        
        internal static string MessageOtherFenriVexRunning {
            get {
                return ResourceManager.GetString("MessageOtherFenriVexRunning", resourceCulture);
            }
        }
        
        internal static string MessageWindowFrontError {
            get {
                return ResourceManager.GetString("MessageWindowFrontError", resourceCulture);
            }
        }
    }
}
