/*
 * Exposes the stored OAuth values as properties. Url is kept per instance, while every other
 * property reads Settings.Default on each get, so an existing instance sees later verifier or
 * token saves.
 */
using OAuthHelper.Properties;

namespace OAuthHelper
{
    public class OAuthData
    {

        /// <summary>
        /// OAuthLib sets this to the grant-page URL before it opens a browser.
        /// </summary>
        private string m_url;
        public string Url
        {
            get { return m_url; }
            set { m_url = value; }
        }

        public string Verifier //read only
        {
            get { return Settings.Default.VERIFIER_CODE; }
            // The empty setter discards assignments, as do the other read-only setters; change
            // values through Settings.Default, as SetVerifierCode does.
            set {  }
        }

        public string ConsumerKey //read only
        {
            get { return Settings.Default.CONSUMER_KEY; }
            set {  }
        }

        public string ConsumerSecret //read only
        {
            get { return Settings.Default.CONSUMER_SECRET; }
            set {  }
        }
        
        public string AccessTokenSecret //read only
        {
            get { return Settings.Default.ACCESS_TOKEN_SECRET; }
            set {  }
        }

        public string AccessToken //read only
        {
            get { return Settings.Default.ACCESS_TOKEN; }
            set {  }
        }

        public string AppToken //read only
        {
            get { return Settings.Default.APP_TOKEN; }
            set {  }
        }


    }
}
