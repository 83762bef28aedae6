using System;
using ManagedConfigEngine;

namespace WebmailOAuthHelper.Model
{
    /// <summary>
    /// Partner-auth options for one webmail provider. The provider's partner id, scopes and user-info URL come
    /// from the config engine (section "PAUTH", keys "&lt;TYPE&gt;_PARTNER_UID", "&lt;TYPE&gt;_SCOPES",
    /// "&lt;TYPE&gt;_USER_INFO_URL"), else the defaults below; the service URLs are 031's.
    /// </summary>
    public class PAUTHOptions : PAuthHelper.Model.PAUTHOptions
    {
        public PAUTHOptions(EmailType emailType)
        {
            EmailType = emailType;
            string type = emailType.ToString();
            PARTNER_UID = ReadConfig(type + "_PARTNER_UID", type.ToLowerInvariant());
            switch (emailType)
            {
                case EmailType.GMAIL:
                    AuthorizationScopes = ReadConfig(type + "_SCOPES", "https://mail.google.com/ openid email");
                    UserInfoURL = ReadConfig(type + "_USER_INFO_URL", "https://openidconnect.googleapis.com/v1/userinfo");
                    break;
                case EmailType.YAHOO:
                    AuthorizationScopes = ReadConfig(type + "_SCOPES", "mail-w openid");
                    UserInfoURL = ReadConfig(type + "_USER_INFO_URL", "https://api.login.yahoo.com/openid/v1/userinfo");
                    break;
                default:
                    AuthorizationScopes = ReadConfig(type + "_SCOPES", "https://outlook.office.com/SMTP.Send offline_access openid email");
                    UserInfoURL = ReadConfig(type + "_USER_INFO_URL", "https://graph.microsoft.com/oidc/userinfo");
                    break;
            }
        }

        public EmailType EmailType { get; private set; }

        /// <summary>
        /// The provider's OpenID user-info endpoint, asked for the signed-in account's e-mail address.
        /// </summary>
        public string UserInfoURL { get; set; }

        public static new string PAUTH_TOKEN_URL
        {
            get { return PAuthHelper.Model.PAUTHOptions.PAUTH_TOKEN_URL; }
        }

        private static string ReadConfig(string key, string defaultValue)
        {
            string value = ConfigEngine.Instance.GetValue("PAUTH", key);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
