/*
 * Holds the settings for one authorization request, with a default for every field, plus two
 * static endpoints read from configuration. A caller can supply a complete authorization URL,
 * which PAUTHelper.GetAuthorizationURI then uses as is. Otherwise that method builds the URL from
 * the property, partner, redirect, scope, hint, prompt and custom fields. Each setter stores a
 * value only when it differs from the current one, which has the same effect as a plain
 * assignment. The static endpoint getters read configuration again on every access rather than
 * reusing an earlier result.
 */
using ManagedCommon.Log;
using ManagedCommon.Utils.Tracing;
using PAuthHelper.Utils;

namespace PAuthHelper.Model
{
    public class PAUTHOptions
    {
        /// <summary>
        /// Empty means not given, and GetAuthorizationURI then assembles the URL from the other
        /// fields. Any non-empty value replaces all of them.
        /// </summary>
        string m_CompleteAuthorizationUrl = string.Empty;
        string m_IntuitProperty = "qbdt";
        string m_PartnerUID = "bririvio";
        /// <summary>
        /// GetAuthorizationURI passes this through HttpUtility.UrlEncode before putting it in
        /// offering_redirect_uri.
        /// </summary>
        string m_RedirectURL = "com.fenrivexdesktop.app://oauth2redirect";
        /// <summary>
        /// GetAuthorizationURI percent-escapes this and leaves it out when it is empty or only
        /// whitespace.
        /// </summary>
        string m_AuthorizationScopes = string.Empty;
        string m_LoginHint = string.Empty;
        string m_Prompt = string.Empty;
        string m_CustomQueryParam = string.Empty;
        bool m_useIEbrowser = true;
        string m_BrowserWindowTitle = string.Empty;
        /// <summary>
        /// Static fields are shared by every instance, and each getter overwrites them on every
        /// read, so they hold only the last value resolved.
        /// </summary>
        private static string pauthAuthURL = string.Empty;
        private static string pauthTokenURL = string.Empty;

        public PAUTHOptions() { }

        public PAUTHOptions(string completeAuthorizationUrl)
        {
            m_CompleteAuthorizationUrl = completeAuthorizationUrl;
        }

        public string COMPLETE_PAUTH_AUTHORIZATION_URL
        {
            get
            {
                return m_CompleteAuthorizationUrl;
            }
            set
            {
                if (value != m_CompleteAuthorizationUrl)
                {
                    m_CompleteAuthorizationUrl = value;
                }
            }
        }

        /// <summary>
        /// Finds the authorization endpoint in three steps: the PAUTH section of the config engine,
        /// then the environment base URL stored under PAUTH_AUTHORIZATION, then the built-in
        /// constant. A null or empty result at one step moves on to the next, so the constant is
        /// used only when both configured sources are empty.
        /// </summary>
        internal static string PAUTH_AUTHORIZATION_URL
        {
            get
            {
                // Check for config value.
                pauthAuthURL = ManagedConfigEngine.ConfigEngine.Instance.GetValue("PAUTH", "PAUTH_AUTHORIZATION_URL");

                if (string.IsNullOrEmpty(pauthAuthURL))
                {
                    pauthAuthURL = PAuthHelper.Utils.Helper.GetConfigValue("PAUTH_AUTHORIZATION");
                    if (string.IsNullOrEmpty(pauthAuthURL))
                    {
                        //Use hard
                        pauthAuthURL = ConstAndStatics.PAUT_AUTHORIZATION_URL;
                    }
                }
                return pauthAuthURL;        
            }
        }

        public string INTUIT_PROPERTY
        {
            get
            {
                return m_IntuitProperty;
            }
            set
            {
                if (value != m_IntuitProperty)
                {
                    m_IntuitProperty = value;
                }
            }
        }

        public string PARTNER_UID
        {
            get
            {
                return m_PartnerUID;
            }
            set
            {
                if (value != m_PartnerUID)
                {
                    m_PartnerUID = value;
                }
            }
        }

        public string RedirectURL
        {
            get
            {
                return m_RedirectURL;
            }
            set
            {
                if (value != m_RedirectURL)
                {
                    m_RedirectURL = value;
                }
            }
        }

        public string AuthorizationScopes
        {
            get
            {
                return m_AuthorizationScopes;
            }
            set
            {
                if (value != m_AuthorizationScopes)
                {
                    m_AuthorizationScopes = value;
                }
            }
        }

        public string LOGIN_HINT
        {
            get
            {
                return m_LoginHint;
            }
            set
            {
                if (value != m_LoginHint)
                {
                    m_LoginHint = value;
                }
            }
        }
        
        /// <summary>
        /// Uses the same three-step lookup as the authorization endpoint: the PAUTH_TOKEN_URL key,
        /// then the PAUTH_TOKEN base URL, then the token constant. PAUTHelper appends either a
        /// response_token query or a token id path to the result.
        /// </summary>
        internal static string PAUTH_TOKEN_URL
        {
            get
            {
                // Check for config value.
                pauthTokenURL = ManagedConfigEngine.ConfigEngine.Instance.GetValue("PAUTH", "PAUTH_TOKEN_URL");

                if (string.IsNullOrEmpty(pauthTokenURL))
                {
                    pauthTokenURL = PAuthHelper.Utils.Helper.GetConfigValue("PAUTH_TOKEN");
                    if (string.IsNullOrEmpty(pauthTokenURL))
                    {
                        //Use hard
                        pauthTokenURL = ConstAndStatics.PAUT_TOKEN_URL;
                    }
                }
                return pauthTokenURL;        
            }
        }

        public string PROMPT
        {
            get
            {
                return m_Prompt;
            }
            set
            {
                if (value != m_Prompt)
                {
                    m_Prompt = value;
                }
            }
        }

        /// <summary>
        /// GetAuthorizationURI appends this to the assembled URL exactly as given, with no
        /// separator, so the value must start with its own ampersand, e.g. "&amp;x=1".
        /// </summary>
        public string CUSTOM_QUERY_PARAM
        {
            get
            {
                return m_CustomQueryParam;
            }
            set
            {
                if (value != m_CustomQueryParam)
                {
                    m_CustomQueryParam = value;
                }
            }
        }

        public bool USE_IE_BROWSER
        {
            get
            {
                return m_useIEbrowser;
            }
            set
            {
                if (value != m_useIEbrowser)
                {
                    m_useIEbrowser = value;
                }
            }
        }

        public string BrowserWindowTitle
        {
            get
            {
                return m_BrowserWindowTitle;
            }
            set
            {
                if (value != m_BrowserWindowTitle)
                {
                    m_BrowserWindowTitle = value;
                }
            }
        }
    }
}
