/*
 * Builds the JavaScript that is injected into a page to hydrate it, and decides which hydration
 * flavour applies. An instance holds a hydrator type, a message type and a logger. The type comes
 * from the constructor and can be replaced by the override methods, from auth config, a message
 * field or DCE values; most of these accept a new type only when its auth type passes the
 * compatibility check. getHydratorScript is the main path: it reads a script location from DCE (or
 * a default), downloads the script into a static cache shared by all instances under a lock, and
 * falls back to built-in JavaScript. It then substitutes the hydrated URL from the auth provider
 * and, for partial and notify, the logged-in user name and realm. The identity and domain checks
 * return booleans for the caller to decide whether hydration goes ahead.
 */
namespace FenriVex.Browser.ODHydrator
{
    using System;
    using System.Linq;
    using FenriVex.Browser.AuthUtils;
    using FenriVex.Browser.Utils;
    using System.Net;
    using System.Text;

    /// <summary>
    /// Each hydrator type belongs to a family (QBDT or payments), which fixes its auth type, and to
    /// a flavour (full, partial or notify), which fixes which script is used and which markers are
    /// replaced. NONE and NotSet match no family or flavour predicate.
    /// </summary>
    internal sealed class ODHydratorConfig
    {
        //The default location of full hydration script
        private static string _fullHydrationScriptDefault = "https://download.example/OIIMFA/ODFullHydrator.js";
        //Hydration script read from server
        private static string _fullHydrationScript = null;

        //The default location of partial hydration script
        private static string _partialHydrationScriptDefault = "https://download.example/OIIMFA/ODPartialHydrator.js";
        //Hydration script read from server
        private static string _partialHydrationScript = null;

        //The default location of notify hydration script
        private static string _notifyHydrationScriptDefault = "https://download.example/OIIMFA/ODNotifyHydrator.js";
        //Hydration script read from server
        private static string _notifyHydrationScript = null;

        //The default location of full login hydration script
        private static string _fullLoginHydrationScriptDefault = "https://download.example/OIIMFA/ODFullLoginHydrator.js";
        //Hydration script read from server
        private static string _fullLoginHydrationScript = null;

        //Lock to prevent hydration script from multiple threads
        private static Object _hydrationScriptLock = new Object();

        /// <summary>
        /// Shared by every method for logging and tracking; the constructors store it without a
        /// null check, so callers must pass a usable logger.
        /// </summary>
        private QBBrowserLogger m_qbBrowserLogger ;
        /// <summary>
        /// Mutable: the checkCompatibilityAndOverride methods replace it after construction, so
        /// predicate results and the script chosen can change over the object's life.
        /// </summary>
        private HydratorType m_hydratorType;
        /// <summary>
        /// Only LOGIN_AND_HYDRATE changes behaviour, by selecting the login variant of the full
        /// script and its own cache and DCE key.
        /// </summary>
        private MessageType m_messageType;

        /// <summary>
        /// Takes the hydrator type as given; the string constructor below is the one that maps
        /// unknown input to NotSet.
        /// </summary>
        public ODHydratorConfig(HydratorType hydratorType,MessageType messageType, QBBrowserLogger qbBrowserLogger)
        {
            m_hydratorType = hydratorType ;
            m_qbBrowserLogger = qbBrowserLogger;
            m_messageType = messageType;
        }

        /// <summary>
        /// Built-in full script, used when nothing can be downloaded. It makes sure a 1x1 IMG with
        /// id dynImageId exists and sets its src to the hydration marker, which updateContent swaps
        /// for the hydrated URL, so the browser requests that URL as an image load.
        /// </summary>
        private static string _hydrationScriptFull = "(function() \r\n" +
                                                    "{\r\n" +
                                                        "var imageWin = window.document.getElementById('dynImageId');  " +
                                                        "if(null == imageWin){\r\n" +
                                                        "var dynImage = window.document.createElement('IMG');\r\n" +
                                                        "dynImage.setAttribute('id', 'dynImageId');\r\n" +
                                                        "dynImage.setAttribute('width', '1');\r\n" +
                                                        "dynImage.setAttribute('height','1');\r\n" +
                                                        "window.document.body.appendChild(dynImage);\r\n" +
                                                        "imageWin = window.document.getElementById('dynImageId');\r\n" +
                                                        "}\r\n" +
                                                        "var hydratedURL = '" + ODHydratorCommon.HydrationMarker + "';\r\n" +
                                                        "if (imageWin != null)\r\n" +
                                                        "{\r\n" +
                                                            "imageWin.src = hydratedURL;\r\n" +
                                                        "}\r\n" +
                                                        "else\r\n" +
                                                        "{\r\n" +
                                                            "alert('dynImageId is NULL');\r\n" +
                                                        "}\r\n" +
                                                    "})();";

        //Script used for login and hydrate flow
        private static string _loginHydrationScriptFull = "(function() \r\n" +
                                                    "{\r\n" +
                                                        "var imageWin = window.document.getElementById('dynImageId');  " +
                                                        "if(null == imageWin){\r\n" +
                                                        "var dynImage = window.document.createElement('IMG');\r\n" +
                                                        "dynImage.setAttribute('id', 'dynImageId');\r\n" +
                                                        "dynImage.setAttribute('width', '1');\r\n" +
                                                        "dynImage.setAttribute('height','1');\r\n" +
                                                        "window.document.body.appendChild(dynImage);\r\n" +
                                                        "imageWin = window.document.getElementById('dynImageId');\r\n" +
                                                        "if( imageWin.addEventListener ) { imageWin.addEventListener('load', function() {window.notifyODLoginHydrationCompleted();});}\r\n" +
                                                        "else { imageWin.attachEvent('onload', function() {window.notifyODLoginHydrationCompleted();}); }\r\n" +
                                                        "}\r\n" +
                                                        "var hydratedURL = '" + ODHydratorCommon.HydrationMarker + "';\r\n" +
                                                        "if (imageWin != null)\r\n" +
                                                        "{\r\n" +
                                                            "imageWin.src = hydratedURL;\r\n" +
                                                        "}\r\n" +
                                                        "else\r\n" +
                                                        "{\r\n" +
                                                            "window.notifyODLoginHydrationFailed();\r\n" +
                                                        "}\r\n" +
                                                    "})();";


        //Script used for partial hydration flow
        private static string _hydrationScriptPartial = "(function() {" +
                                                             "window.notifyDoHydrationWithURL('" + ODHydratorCommon.LoggedInUserMarker +
                                                             "','" + ODHydratorCommon.LoggedInRealmMarker +
                                                             "','" + ODHydratorCommon.HydrationMarker + "');})();";

        //Script used for notify hydration flow
        private static string _hydrationScriptNotify = "(function() {" +
                                                             "window.notifyDoHydration('" + ODHydratorCommon.LoggedInUserMarker +
                                                             "','" + ODHydratorCommon.LoggedInRealmMarker + "');})();";
        //Initialize hydratorConfig from a string.
        public ODHydratorConfig(string hydratorType, MessageType messageType, QBBrowserLogger qbBrowserLogger)
        {
            // Enum.TryParse is case-sensitive here and also accepts numeric strings, so "3" parses
            // even if no member has that value. On failure it leaves the default enum value, which
            // is why NotSet is set explicitly.
            if (!Enum.TryParse(hydratorType, out m_hydratorType))
            {
                m_hydratorType = HydratorType.NotSet;
            }
            m_qbBrowserLogger = qbBrowserLogger;
            m_messageType = messageType;
        }

        public override string ToString()
        {
            // Used in logs; reports only the hydrator type, not the message type.
            return string.Format("Hydrator Type = {0}",m_hydratorType.ToString());
        }

        // Check if it is QBDT - OII Hydrator type
        public bool isQBDTOIIHydrator()
        {
            // True for the three QBDT types; these map to AuthType.QBDT_OII in
            // getAuthTypeForHydrator.
            return (m_hydratorType == HydratorType.QBDT_OII_FULL ||
                    m_hydratorType == HydratorType.QBDT_OII_NOTIFY ||
                    m_hydratorType == HydratorType.QBDT_OII_PARTIAL);
        }

        // Check if it is Payments - OII Hydrator type
        public bool isPaymentsHydrator()
        {
            // True for the three payments types; these map to AuthType.PAYMENTS_OII.
            return (m_hydratorType == HydratorType.PAYMENTS_OII_FULL ||
                    m_hydratorType == HydratorType.PAYMENTS_OII_NOFIFY ||
                    m_hydratorType == HydratorType.PAYMENTS_OII_PARTIAL);
        }

        // Check if it is "Notify" Hydrator type
        public bool isNotifyHydrator()
        {
            // Notify scripts carry no URL marker, so getHydratorScript never fetches a hydrated
            // URL for these types.
            return (m_hydratorType == HydratorType.PAYMENTS_OII_NOFIFY ||
                    m_hydratorType == HydratorType.QBDT_OII_NOTIFY);
        }

        // Check if it is "Partial" Hydrator type
        public bool isPartialHydrator()
        {
            // Partial is the only flavour that needs both the hydrated URL and the user identity
            // substituted.
            return (m_hydratorType == HydratorType.PAYMENTS_OII_PARTIAL ||
                    m_hydratorType == HydratorType.QBDT_OII_PARTIAL);
        }

        // Check if it is "Full" Hydrator type
        public bool isFullHydrator()
        {
            // Full scripts get only the hydrated URL; they contain no identity markers.
            return (m_hydratorType == HydratorType.PAYMENTS_OII_FULL ||
                    m_hydratorType == HydratorType.QBDT_OII_FULL);
        }

        public HydratorType getHydratorType()
        {
            return m_hydratorType;
        }

        public bool isNoneHydrator()
        {
            return m_hydratorType == HydratorType.NONE;
        }

        public bool isNotSetHydrator()
        {
            return m_hydratorType == HydratorType.NotSet;
        }

        public AuthType getAuthTypeForHydrator()
        {
            // Uses the current type, which may have been replaced by an override since
            // construction.
            return getAuthTypeForHydrator(m_hydratorType);
        }
        //This checks if AuthConfig passed is compatible with the Hydrator type
        public bool isCompatibleAuthConfig(ODAuthConfig authConfig)
        {
            // The compatibility rule itself lives in ODAuthConfig.isCompatible; this only supplies
            // the auth type of the current hydrator.
            return authConfig.isCompatible(getAuthTypeForHydrator());
        }

        // This checks if Hydrator Type passed is compatible with the Hydrator type
        public bool isCompatibleHydratorType(HydratorType hydratorType)
        {
            // Wraps the candidate's auth type in an ODAuthConfig so the same isCompatible rule
            // compares two auth types. For example, a QBDT partial candidate against a QBDT full
            // current type compares QBDT_OII with QBDT_OII. NONE and NotSet candidates both map to
            // AuthType.NONE.
            var authConf = new ODAuthConfig(getAuthTypeForHydrator(hydratorType));
            return authConf.isCompatible(getAuthTypeForHydrator(m_hydratorType));
        }

        /// <summary>
        /// Returns the downloaded bytes decoded as ASCII, or defaultData when the location is
        /// empty, the download throws, or the result is empty. Exceptions are logged and tracked,
        /// not rethrown, so a network failure still yields a usable script.
        /// </summary>
        private string downloadScriptData(string location,string defaultData)
        {
            String scriptData = null;
            m_qbBrowserLogger.Info(string.Format("Entering downloadScriptData from {0}",location));
            if (!String.IsNullOrEmpty(location))
            {
                try
                {
                    // DownloadData is synchronous, and this runs inside readScriptFromLocation's
                    // lock, so other threads asking for any script wait until it finishes.
                    WebClient scriptDownloader = new WebClient();

                    Byte[] sctipt = scriptDownloader.DownloadData(location);
                    if (null != sctipt)
                    {
                        scriptData = Encoding.ASCII.GetString(sctipt);
                    }
                }
                catch (Exception excep)
                {
                    ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, 
                                        string.Format("Exception {0} during reading script ",excep.ToString()), true, true);
                }
            }
            //If no script data, use the default content available in this dll
            if (string.IsNullOrEmpty(scriptData))
            {
                scriptData = defaultData;
            }
            m_qbBrowserLogger.Info(string.Format("Exiting downloadScriptData from {0}", location));
            return scriptData;
        }

        /// <summary>
        /// Lazily fills one static cache per flavour; the lock makes the check-then-download step
        /// atomic, so concurrent callers trigger a single download per cache. The caches are keyed
        /// by flavour and message type, not by location, so once a cache is filled the location
        /// argument no longer affects the result. Returns null for types with no flavour.
        /// </summary>
        private string readScriptFromLocation(string location)
        {
            String hydrationScript = null;
            lock (_hydrationScriptLock)
            {
                if (isFullHydrator())
                {
                    // Login-and-hydrate keeps its own cache, so the plain full script and the
                    // login variant never overwrite each other.
                    if (m_messageType == MessageType.LOGIN_AND_HYDRATE)
                    {
                        if (string.IsNullOrEmpty(_fullLoginHydrationScript))
                        {
                            _fullLoginHydrationScript = downloadScriptData(location, _loginHydrationScriptFull);
                        }
                        hydrationScript = _fullLoginHydrationScript;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(_fullHydrationScript))
                        {
                            _fullHydrationScript = downloadScriptData(location, _hydrationScriptFull);
                        }
                        hydrationScript = _fullHydrationScript;
                    }
                }
                else if (isPartialHydrator())
                {
                    if (string.IsNullOrEmpty(_partialHydrationScript))
                    {
                        _partialHydrationScript = downloadScriptData(location, _hydrationScriptPartial);
                    }
                    hydrationScript = _partialHydrationScript;
                }
                else if (isNotifyHydrator())
                {
                    if (string.IsNullOrEmpty(_notifyHydrationScript))
                    {
                        _notifyHydrationScript = downloadScriptData(location, _hydrationScriptNotify);
                    }
                    hydrationScript = _notifyHydrationScript;
                }
            }
            return hydrationScript;
        }

        /// <summary>
        /// Looks up the script location in the DCE hydrator section under the given key; an empty
        /// value falls back to the default location before the cached read.
        /// </summary>
        private string getContentForHydration(string dceNameForLocation, string defaultLocation)
        {
            ProxyToQB proxyToQB = new ProxyToQB();
            string hydratorContentLocation = proxyToQB.GetValueFromDCE(ODHydratorCommon.HydratorSection,dceNameForLocation);
            if (string.IsNullOrEmpty(hydratorContentLocation))
            {
                hydratorContentLocation = defaultLocation;
            }
            return readScriptFromLocation(hydratorContentLocation);
        }

        /// <summary>
        /// Edits the script in place through ref. When a URL insert is requested but the URL is
        /// empty, the content becomes null, which getHydratorScript returns as "no script". Replace
        /// changes every occurrence of the marker.
        /// </summary>
        private void updateContent(ref string hydrationContent, string hydratedURL,bool insertHydratedURL,bool replaceIdentity)
        {
            if (insertHydratedURL)
            {
                //Empty hydratedURL will cause hydration to fail
                if (!string.IsNullOrEmpty(hydratedURL))
                {
                    hydrationContent = hydrationContent.Replace(ODHydratorCommon.HydrationMarker, hydratedURL);
                }
                else
                {
                    hydrationContent = null;
                }
            }
            if (replaceIdentity)
            {
                // Runs even after the content was nulled above; replaceUserIdentity then logs an
                // empty-content error and leaves it null.
                replaceUserIdentity(ref hydrationContent);
            }
        }

        /// <summary>
        /// Maps a type's family to its auth type; NONE, NotSet and any value outside both families
        /// give AuthType.NONE. For example, PAYMENTS_OII_PARTIAL gives PAYMENTS_OII. The log is
        /// skipped only for NONE.
        /// </summary>
        public AuthType getAuthTypeForHydrator(HydratorType hydratorType)
        {
            AuthType authType = AuthType.NONE;
            if (hydratorType != HydratorType.NONE)
            {
                if (hydratorType == HydratorType.PAYMENTS_OII_FULL || hydratorType == HydratorType.PAYMENTS_OII_NOFIFY || hydratorType == HydratorType.PAYMENTS_OII_PARTIAL)
                {
                    authType = AuthType.PAYMENTS_OII;
                }
                if (hydratorType == HydratorType.QBDT_OII_FULL || hydratorType == HydratorType.QBDT_OII_NOTIFY || hydratorType == HydratorType.QBDT_OII_PARTIAL)
                {
                    authType = AuthType.QBDT_OII;
                }
                m_qbBrowserLogger.Info(string.Format("Returning AuthType = {0} for HydratorType = {1}", authType.ToString(),hydratorType.ToString()));
            }
            return authType;
        }

        /// <summary>
        /// Resolves provider, then auth util, then asks it to hydrate urlForHydration. Any missing
        /// piece or exception leaves the result null; a null or empty result is tracked as a
        /// hydration error before returning.
        /// </summary>
        private string getHydratedURL(string urlForHydration)
        {
            m_qbBrowserLogger.Info("Entering getHydratedURL");
            string hydratedURL = null;
            // The provider depends on the current hydrator type, so an override applied earlier
            // changes which auth source hydrates the URL.
            var authProvider = AuthProviderCreator.GetAuthProvider(getAuthTypeForHydrator());
            if (authProvider != null)
            {
                try
                {
                    var oiiaAuthHandler = AuthFactory.GetAuthUtil(authProvider);
                    if (oiiaAuthHandler != null)
                    {
                        hydratedURL = oiiaAuthHandler.GetHydratedURL(urlForHydration);
                        m_qbBrowserLogger.Info(string.Format("Returning Hydrated URL for URL = {0}", urlForHydration));
                    }
                    else
                    {
                        m_qbBrowserLogger.Error(string.Format("Failed to get AuthHandler for Hydrate Type = = {0} ", m_hydratorType.ToString()));
                    }
                }
                catch (Exception excep)
                {
                    ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger,
                                     string.Format("Exception {0} occured while getting Hydrated URL for = {1}",
                                     excep.ToString(), urlForHydration), true, true);
                }
            }
            else
            {
                m_qbBrowserLogger.Error(string.Format("Failed to get AuthProvider for Hydrate Type = = {0} ", m_hydratorType.ToString()));
            }
            if (string.IsNullOrEmpty(hydratedURL))
            {
                ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger,
                 string.Format("Not ODHydrating. Reason:Hydration-Error. Failed to get Hydrated URL for = {0}",
                     urlForHydration), true, true);
            }
            m_qbBrowserLogger.Info("Exiting getHydratedURL");
            return hydratedURL;
        }

        /// <summary>
        /// Replaces the user and realm markers with the logged-in identity. If the auth util does
        /// not implement IAuthUserIdentity, the content is set to null so no script is injected. If
        /// no provider is found, the content is returned unchanged.
        /// </summary>
        private void replaceUserIdentity(ref string hydratedContent)
        {
            var authProvider = AuthProviderCreator.GetAuthProvider(getAuthTypeForHydrator());
            if (authProvider != null)
            {
                if (!string.IsNullOrEmpty(hydratedContent))
                {
                    // The as-cast yields null rather than throwing when the auth util does not
                    // implement IAuthUserIdentity.
                    var userIdentityProvider = AuthFactory.GetAuthUtil(authProvider) as IAuthUserIdentity;
                    if (userIdentityProvider != null)
                    {
                        hydratedContent = hydratedContent.Replace(ODHydratorCommon.LoggedInUserMarker, userIdentityProvider.getLoggedInUserName());
                        hydratedContent = hydratedContent.Replace(ODHydratorCommon.LoggedInRealmMarker, userIdentityProvider.getLoggedInUserRealm());
                    }
                    else
                    {
                        ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger,
                            string.Format("Not ODHydrating. Reason:NoUserIdentity. Failed to get IAuthUserIdentity for Hydrate Type = {0}",
                            m_hydratorType.ToString()),true,true);
                        hydratedContent = null;
                    }
                }
                else
                {
                    m_qbBrowserLogger.Error("Empty Hydration content is sent for User Identity Replacement");
                }
            }
            else
            {
                m_qbBrowserLogger.Error(string.Format("Failed to get AuthProvider for Hydrate Type = = {0} ", m_hydratorType.ToString()));
            }
        }

        /// <summary>
        /// Returns the finished script or null. Notify types only get identity substitution. Full
        /// and partial types need a URL: with isURLHydratedAlready false, urlInfo is sent through
        /// the auth util first; with true it is inserted as given. Example: a payments partial
        /// config reads the script from the PartialHydrationScriptName location, hydrates urlInfo,
        /// replaces the URL marker, then the user and realm markers.
        /// </summary>
        public string getHydratorScript(string urlInfo, bool isURLHydratedAlready = false)
        {
            m_qbBrowserLogger.Info("Entering getHydratorScript");
            string hydratorScript = null;
            string hydratedURL = null;
            if (isNotifyHydrator())
            {
                hydratorScript = getContentForHydration(ODHydratorCommon.NotifyHydrationScriptName, _notifyHydrationScriptDefault);
                // A null URL with insertHydratedURL false leaves the content alone, so only
                // identity markers are replaced.
                updateContent(ref hydratorScript, null, false, true);
            }
            else
            {
                if (isFullHydrator())
                {
                    // The message type picks both the DCE key and the default location, matching
                    // the cache readScriptFromLocation chooses for the same message type.
                    hydratorScript = getContentForHydration((m_messageType== MessageType.LOGIN_AND_HYDRATE
                                                                                ? ODHydratorCommon.FullLoginHydratorScriptName
                                                                                : ODHydratorCommon.FullHydrationScriptName),
                                                            (m_messageType == MessageType.LOGIN_AND_HYDRATE ?
                                                            _fullLoginHydrationScriptDefault: _fullHydrationScriptDefault));
                }
                else if (isPartialHydrator())
                {
                    hydratorScript = getContentForHydration(ODHydratorCommon.PartialHydrationScriptName, _partialHydrationScriptDefault);
                }

                // NONE and NotSet types match neither branch and arrive here with a null script,
                // so they are tracked as NoContent.
                if (!string.IsNullOrEmpty(hydratorScript))
                {                    
                    if (!isURLHydratedAlready)
                    {
                        hydratedURL = getHydratedURL(urlInfo);
                    }
                    else
                    {
                        m_qbBrowserLogger.Info("Not getting hydrated URL. isURLHydratedAlready is set to true");
                        hydratedURL = urlInfo;
                    }
                    // isPartialHydrator() decides identity replacement, so full scripts keep any
                    // user or realm markers unreplaced.
                    updateContent(ref hydratorScript, hydratedURL, true, isPartialHydrator());
                }
                else
                {
                    ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, 
                                    "Not ODHydrating. Reason:NoContent. Failed to read hydration content", true, true);
                }
            }
            m_qbBrowserLogger.Info("Exiting getHydratorScript");
            return hydratorScript;
        }

        // Function to optionally override the existing HydratorType with the passed in HydratorType (if new HydratorType is compatible with AuthType). 
        public void checkCompatibilityAndOverride(HydratorType hydratorType)
        {
            // A NONE or NotSet config is never overridden here, even by a compatible type, so the
            // auth-config overload is the way to move off NotSet.
            if (!isNoneHydrator() && !isNotSetHydrator() && isCompatibleHydratorType(hydratorType))
            {
                m_qbBrowserLogger.Info(string.Format("Overriding hydrator type = {0} with hydrator type = {1}",
                    m_hydratorType.ToString(), hydratorType.ToString()));
                m_hydratorType = hydratorType;
            }
            else
            {
                m_qbBrowserLogger.Warning(string.Format("Not Overriding hydrator type = {0} with hydrator type = {1}",
                    m_hydratorType.ToString(), hydratorType.ToString()));
            }
        }

        // Function to optionally override the existing HydratorType with the AuthType
        public void checkCompatibilityAndOverride(ODAuthConfig authConfig)
        {
            // NONE auth leaves the type untouched. NotSet adopts the auth config's default type. A
            // set but incompatible type becomes NONE, which makes getHydratorScript return null
            // from then on.
            if (!authConfig.isNoneAuth())
            {
                if (isNotSetHydrator())
                {
                    HydratorType type =  authConfig.getDefaultHydratorTypeForAuth();
                    m_qbBrowserLogger.Info(string.Format("Overriding Hydrator Type = {0} with auth hydrator type = {1}",
                         m_hydratorType.ToString(), type.ToString()));
                    m_hydratorType = type;
                }
                else if (!isCompatibleAuthConfig(authConfig))
                {
                    m_hydratorType = HydratorType.NONE;
                    m_qbBrowserLogger.Error(string.Format("Incorrect Configuration Hydrator Type = {0} with auth hydrator type = {1}",
                    m_hydratorType.ToString(), authConfig.getAuthType().ToString()));
                }
            }
        }

        /// <summary>
        /// Compares the logged-in user names of both configs' auth sources, ignoring case, so
        /// "Alice" matches "alice". A missing provider, identity interface or name on either side
        /// counts as a mismatch and is tracked.
        /// </summary>
        public bool isMatchingIdentity(ODHydratorConfig hydratorConfig)
        {
            bool bMatch = false;

            var authProviderOld = AuthProviderCreator.GetAuthProvider(getAuthTypeForHydrator());
            var authProviderNew = AuthProviderCreator.GetAuthProvider(hydratorConfig.getAuthTypeForHydrator());

            if (authProviderOld != null && authProviderNew != null)
            {
                var userIdentityProvider1 = AuthFactory.GetAuthUtil(authProviderOld) as IAuthUserIdentity;
                var userIdentityProvider2 = AuthFactory.GetAuthUtil(authProviderNew) as IAuthUserIdentity;
                if (userIdentityProvider1 != null && userIdentityProvider2 != null)
                {
                    string user1Name = userIdentityProvider1.getLoggedInUserName();
                    string user2Name = userIdentityProvider2.getLoggedInUserName();
                    if (!string.IsNullOrEmpty(user1Name) && !string.IsNullOrEmpty(user2Name))
                    {
                        // string.Compare with ignoreCase true uses the current culture's casing
                        // rules.
                        bMatch = (string.Compare(user1Name, user2Name,true) == 0);
                    }
                }
            }
            if (!bMatch)
            {
                ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger,
                    "Not ODHydrating. Reason:Identity Match Failed.", true, true);
            }
            return bMatch;
        }

        /// <summary>
        /// Returns false for a null message or no provider. Returns true when the message carries
        /// no sender name, so hydration continues. Returns false when a sender is present but no
        /// logged-in user name is found.
        /// </summary>
        public bool isMatchingIdentity(ODHydrationMsg message)
        {
            bool bMatch = false;
            if (message != null)
            {
                var authProvider = AuthProviderCreator.GetAuthProvider(getAuthTypeForHydrator());
                if (authProvider != null)
                {
                    var senderName = message.getValueFromMessage(ODHydratorCommon.SenderUserName);
                    if (!string.IsNullOrEmpty(senderName))
                    {
                        var userIdentityProvider = AuthFactory.GetAuthUtil(authProvider) as IAuthUserIdentity;
                        string loggedInUser = userIdentityProvider.getLoggedInUserName();
                        if (!string.IsNullOrEmpty(loggedInUser))
                        {
                            bMatch = (string.Compare(senderName, loggedInUser,true) == 0);
                        }
                        m_qbBrowserLogger.Info(string.Format("Identities of hydrators are {0} with sender", 
                                                            (bMatch)?"matching" : "not matching"));
                    }
                    else
                    {
                        m_qbBrowserLogger.Info("No SenderUser Name available for identity comparison. Continuing Hydration");
                        bMatch = true;
                    }
                }
                else
                {
                    m_qbBrowserLogger.Error(string.Format("No Identity available for hydrator {0}. Not hydrating", m_hydratorType.ToString()));
                }
            }
            else
            {
                m_qbBrowserLogger.Error("NULL Message. Invalid Arguments. Not hydrating");
            }
            return bMatch;
        }

        /// <summary>
        /// The DCE value, or the default list when it is empty, is a comma-separated domain list;
        /// the host is valid if any entry matches. Entries are not trimmed, so a space after a
        /// comma becomes part of that domain.
        /// </summary>
        public bool isValidDomainForHydration(string host)
        {
            bool isvalid = false;
            ProxyToQB proxyToQB = new ProxyToQB();
            var value = proxyToQB.GetValueFromDCE(ODHydratorCommon.HydratorSection, ODHydratorCommon.DomainWhileList);
            if (string.IsNullOrEmpty(value))
            {
                value = ODHydratorCommon.DefaultValidDomains;
            }
            var validDomains = value.Split(',');
            foreach (var domain in validDomains)
            {
                if (isHostInDomain(host, domain))
                {
                    isvalid = true;
                    break;
                }
            }
            string messageLog = null;
            if (!isvalid)
            {
                messageLog = string.Format("Invalid Domain {0} sent for hydration", host);

            }
            else
            {
                messageLog = string.Format("Valid Domain {0} sent for hydration", host);
            }
            // The validity flag is passed negated, so it is set only for an invalid domain.
            ODHydratorCommon.logtrackMessageFromODHydrator(m_qbBrowserLogger, messageLog, !isvalid, true);
            return isvalid;
        }

        // A host belongs to a domain if it is the domain itself or one of its subdomains
        private static bool isHostInDomain(string host, string domain)
        {
            // For domain "foo.bar", the host "foo.bar" or "x.foo.bar" matches but "xfoo.bar" does
            // not, because the suffix check adds a leading dot. For ".foo.bar", only subdomains
            // match, since the exact-match branch is skipped.
            if (string.IsNullOrEmpty(host) || string.IsNullOrEmpty(domain))
            {
                return false;
            }
            if (domain.StartsWith(".", StringComparison.Ordinal))
            {
                return host.EndsWith(domain, StringComparison.OrdinalIgnoreCase);
            }
            return string.Equals(host, domain, StringComparison.OrdinalIgnoreCase) ||
                   host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Walks the names in ODHydratorCommon.HydratorTypes in order. Each name's DCE value is a
        /// comma-separated plugin-ID list, and the loop stops at the first list containing pluginId
        /// whose name also parses as a HydratorType.
        /// </summary>
        private HydratorType getHydratorTypeFromDCE(string pluginId)
        {
            HydratorType hydratorType = HydratorType.NotSet;
            ProxyToQB proxyToQB = new ProxyToQB();
            string pluginIdDCE = null;
            foreach (string hydrator in ODHydratorCommon.HydratorTypes)
            {
                pluginIdDCE = proxyToQB.GetValueFromDCE(ODHydratorCommon.HydratorSection, hydrator);
                if (!string.IsNullOrEmpty(pluginIdDCE))
                {
                    // Matching is exact and case-sensitive, with no trimming, so " id" with a
                    // leading space does not match "id".
                    if (pluginIdDCE.Split(',').Contains(pluginId))
                    {
                        if (Enum.TryParse(hydrator, out hydratorType))
                        {
                            m_qbBrowserLogger.Info(string.Format("Hydrator type provided in DCE for Plugin = {0} is {1}", pluginId, hydrator));
                            break;
                        }
                    }
                }
            }
            m_qbBrowserLogger.Info(string.Format("Returning DCE Hydrator = {0}", hydratorType.ToString()));
            return hydratorType;
        }

        /// <summary>
        /// The null-conditional call makes a null message behave like one without the key. A
        /// missing or unparsable value gives NotSet.
        /// </summary>
        private HydratorType getHydratorTypeFromMessage(ODHydrationMsg message)
        {
            HydratorType hydratorType = HydratorType.NotSet;
            var msgHydratorTypeString = message?.getValueFromMessage(ODHydratorCommon.MsgTargetHydratorKeyName);
            if (!string.IsNullOrEmpty(msgHydratorTypeString))
            {
                if (!Enum.TryParse(msgHydratorTypeString, out hydratorType))
                {
                    hydratorType = HydratorType.NotSet;
                }
            }
            m_qbBrowserLogger.Info(string.Format("Returning Message Hydrator = {0}", hydratorType.ToString()));
            return hydratorType;
        }

        /// <summary>
        /// A NotSet candidate maps to AuthType.NONE, so whether it replaces the current type
        /// depends on how ODAuthConfig.isCompatible treats NONE. Unlike the HydratorType overload,
        /// a NotSet current type can be replaced here.
        /// </summary>
        public void checkCompatibilityAndOverrideFromMessage(ODHydrationMsg message)
        {            
            if (!isNoneHydrator())
            {
                HydratorType newHydratorType = getHydratorTypeFromMessage(message);
                if (isCompatibleHydratorType(newHydratorType))
                {
                    m_qbBrowserLogger.Info(string.Format("Overriding Plugin Hydrator Type = {0} with Message hydrator type = {1}",
                         m_hydratorType.ToString(), newHydratorType.ToString()));
                    m_hydratorType = newHydratorType;
                }
            }
        }

        // Function to optionally override the existing HydratorType (computed based on DCE) with DCE Provided Hydrator Type
        public void checkCompatibilityAndOverrideFromDCE(string pluginID)
        {
            // Same rule as the message override, with the candidate taken from the DCE plugin-ID
            // lists; a NONE config is left as is.
            if (!isNoneHydrator())
            {
                HydratorType newHydratorType = getHydratorTypeFromDCE(pluginID);
                if (isCompatibleHydratorType(newHydratorType))
                {
                    m_qbBrowserLogger.Info(string.Format("Overriding Plugin Hydrator Type = {0} with DCE hydrator type = {1}",
                         m_hydratorType.ToString(), newHydratorType.ToString()));
                    m_hydratorType = newHydratorType;
                }
            }
        }

    }
}
