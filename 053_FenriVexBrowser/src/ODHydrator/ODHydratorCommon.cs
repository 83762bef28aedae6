/*
 * Holds the string keys used across the hydration code: the settings section and key names, the
 * keys of hydration messages, text markers, the control option names clients set, script names and
 * a fallback hydration URL. Each is kept in a private static field and exposed through a read-only
 * static property, so code elsewhere refers to these names and never to the literals.
 * logtrackMessageFromODHydrator adds a common prefix to a message, logs it as info or error, and
 * can also track it.
 */
using BrowserCore;

namespace FenriVex.Browser.ODHydrator
{
    // ODHydratorCommon class wraps various constants which are used in the ODHydrate logic in QBBrowser
    internal sealed class ODHydratorCommon
    {
        // sections in DCU
        private static string _odHydratorSection = "ODHydrator";
        // The values of the message that BrowserControl receives to identify the ODHydratorType. 
        // Also used as the section names in the DCU for OD HydratorConfig for

        private static string[] _odHydrationTypes = { "QBDT_OII_FULL", "QBDT_OII_PARTIAL", "QBDT_OII_NOTIFY",
                                               "PAYMENTS_OII_FULL", "PAYMENTS_OII_PARTIAL", "PAYMENTS_OII_NOTIFY",
                                               "NONE"};


        // domain whitelist section name
        private static string _domainWhiteList = "DomainWhiteList";
        /// <summary>
        /// Exposed as DefaultValidDomains; it holds one domain suffix, written with a leading dot.
        /// </summary>
        private static string _defaultValidDomains = ".vendor.example";

        // HydrationMsg Keys
        private static string _msgTargetHydratorKeyName = "targetHydratorType";
        /// <summary>
        /// Read by ODControlConfig.getHydratedContentWithProvidedURL, which has no fallback when
        /// the key is absent.
        /// </summary>
        private static string _msgHydratedURLKeyName = "targetHydratedURL";
        /// <summary>
        /// Read first in ODControlConfig.getHydrationContent; only when it is missing or empty do
        /// the plugin option, settings value and constant URL apply.
        /// </summary>
        private static string _msgTargetURLForHydration = "targetURLForHydration";
        /// <summary>
        /// This key and the two after it are exposed as SenderUserName, ODAuthHelperConfig and
        /// ODAuthHelperVersion, without the Msg prefix the URL keys have.
        /// </summary>
        private static string _msgSenderUserName = "senderOIIUserName";
        private static string _msgODAuthHelperConfig = "odAuthHelperConfig";
        private static string _msgODAuthHelperVersion = "odAuthHelperVersion";
        // Markers
        private static string _hydrationMarker = "##HYDRATIONMARKER##";
        /// <summary>
        /// Like the hydration marker, these are delimited by double hashes so they can't clash with
        /// ordinary text.
        /// </summary>
        private static string _loggedInUserMarker = "##LOGGEDINUSERMARKER##";
        private static string _loggedInRealmMarker = "##LOGGEDINREALMMARKER##";

        // Defaults for Hydration from Client
        private static string _urlForHydration = "https://download.vendor.example/OIIMFA/singpix.jpg";
        /// <summary>
        /// Key read from the ODHydrator section; the constant URL above is used only when the
        /// lookup gives nothing.
        /// </summary>
        private static string _urlForHydrationKey = "URLForHydration";

        // Param Markers
        private static string _pluginODHydratorURLAttrib = "ODHydrationURL";
        // Client to identify the plugin calling Hydration.
        private static string _pluginName = "PluginId";
        // Client to identify the Control's authentication type.
        private static string _authBrowserParam = "Auth";
        // Client to identify which hydration type they want to hydrate to the target Control
        private static string _hydratorBrowserParam = "Hydrator";

        // Script Names
        private static string _fullLoginHydrationScriptName = "FullLoginHydrationScript";
        /// <summary>
        /// FullHydrationScriptName is a different name from FullLoginHydrationScriptName above,
        /// which is exposed as FullLoginHydratorScriptName.
        /// </summary>
        private static string _fullHydrationScriptName = "FullHydrationScript";
        private static string _partialHydrationScriptName = "PartialHydrationScript";
        private static string _notifyHydrationScriptName = "NotifyHydrationScript";

        //LogMessage helper. log/errors messages originated from ODHydrator
        public static void logtrackMessageFromODHydrator(QBBrowserLogger logger, string message, bool isFailure, bool shouldTrack)
        {
            // A null logger or null message drops the call with nothing logged or tracked.
            if (logger != null && message != null)
            {
                // For example, "odAuthFailed called for X" becomes "ODHydrator Message:
                // odAuthFailed called for X".
                string trackMessage = null;

                // Prepend the message identifier necessary for OD logging code to action the message
                trackMessage = string.Format("ODHydrator Message: {0}", message);

                // Log the message as INFO or ERROR
                if (isFailure)
                {
                    logger.Error(trackMessage);
                }
                else
                {
                    logger.Info(trackMessage);
                }

                // Track if requested
                if (shouldTrack)
                {
                    // Tracking is separate from the level, so one message can be both written as
                    // an error and tracked.
                    logger.Track(trackMessage);
                }
            }
        }

        // Public getters
        public static string HydratorSection
        {
            get
            {
                return _odHydratorSection;
            }
        }

        /// <summary>
        /// The seven names cover the full, partial and notify kinds for QBDT_OII and PAYMENTS_OII,
        /// plus NONE.
        /// </summary>
        public static string[] HydratorTypes
        {
            get
            {
                return _odHydrationTypes;
            }
        }

        /// <summary>
        /// The property is spelled DomainWhileList while the field and its value say
        /// DomainWhiteList; callers use the property name as written.
        /// </summary>
        public static string DomainWhileList
        {
            get
            {
                return _domainWhiteList;
            }
        }

        public static string DefaultValidDomains
        {
            get
            {
                return _defaultValidDomains;
            }
        }

        public static string MsgTargetHydratorKeyName
        {
            get
            {
                return _msgTargetHydratorKeyName;
            }
        }

        /// <summary>
        /// Returns "targetHydratedURL"; it is not MsgURLForHydration, which returns
        /// "targetURLForHydration", and the two are read by different getters in ODControlConfig.
        /// </summary>
        public static string MsgTargetHydratedURLKeyName
        {
            get
            {
                return _msgHydratedURLKeyName;
            }
        }

        public static string HydrationMarker
        {
            get
            {
                return _hydrationMarker;
            }
        }

        public static string URLForHydration
        {
            get
            {
                return _urlForHydration;
            }
        }

        public static string URLForHydrationKey
        {
            get
            {
                return _urlForHydrationKey;
            }
        }

        public static string PluginODHydrationURL
        {
            get
            {
                return _pluginODHydratorURLAttrib;
            }
        }

        public static string PluginName
        {
            get
            {
                return _pluginName;
            }
        }

        public static string LoggedInUserMarker
        {
            get
            {
                return _loggedInUserMarker;
            }
        }

        public static string LoggedInRealmMarker
        {
            get
            {
                return _loggedInRealmMarker;
            }
        }

        public static string SenderUserName
        {
            get
            {
                return _msgSenderUserName;
            }
        }

        public static string FullHydrationScriptName
        {
            get
            {
                return _fullHydrationScriptName;
            }
        }

        public static string PartialHydrationScriptName
        {
            get
            {
                return _partialHydrationScriptName;
            }
        }

        public static string NotifyHydrationScriptName
        {
            get
            {
                return _notifyHydrationScriptName;
            }
        }

        /// <summary>
        /// Named FullLoginHydratorScriptName although its field is _fullLoginHydrationScriptName.
        /// </summary>
        public static string FullLoginHydratorScriptName
        {
            get
            {
                return _fullLoginHydrationScriptName;
            }
        }

        public static string ODAuthHelperConfig
        {
            get
            {
                return _msgODAuthHelperConfig;
            }
        }

        public static string ODAuthHelperVersion
        {
            get
            {
                return _msgODAuthHelperVersion;
            }
        }

        /// <summary>
        /// Gives "Auth", which differs only in case from QBBrowserParam.AUTHTYPE, "AUTH";
        /// ODControlConfig.getAuth reads this one.
        /// </summary>
        public static string AuthName
        {
            get
            {
                return _authBrowserParam;
            }
        }

        public static string HydratorTypeName
        {
            get
            {
                return _hydratorBrowserParam;
            }
        }

        /// <summary>
        /// Gives the first URL source tried by ODControlConfig.getHydrationContent.
        /// </summary>
        public static string MsgURLForHydration
        {
            get
            {
                return _msgTargetURLForHydration;
            }
        }
    }
}
