using Newtonsoft.Json.Linq;

namespace FenriVex.AppShell.Plugins
{
    /// <summary>
    /// The payments user management (account centre) window (050 PaymentsIdentityManager.LaunchAccountCenterPlugin).
    /// Its launch context gives the hydrated URL, the window size and the display mode:
    /// {"url":"...","height":600,"width":800,"displayMode":"MODAL"|"MDI","unscopedForCORE":1}; those win over the
    /// config section appshell_accountcenterplugin, which gives the rest (sign-in kind, title ...).
    /// </summary>
    [AppShellPlugin("AccountCenterPlugin", "", "", "")]
    public class AccountCenterPlugin
    {
        private string _contextJson;
        private JObject _context;

        /// <summary>Set by the shell before any value is read.</summary>
        public string Context
        {
            get { return _contextJson; }
            set { _contextJson = value; _context = string.IsNullOrEmpty(value) ? null : JObject.Parse(value); }
        }

        public string Url { get { return Text("url"); } }

        public string WindowType { get { return Text("displayMode"); } }

        public string Height { get { return WholeNumber("height"); } }

        public string Width { get { return WholeNumber("width"); } }

        private string Text(string key)
        {
            JToken token = _context == null ? null : _context[key];
            return token == null ? null : (string)token;
        }

        // The sizes come as numbers (WPF sizes, 800.0); the browser takes whole numbers.
        private string WholeNumber(string key)
        {
            JToken token = _context == null ? null : _context[key];
            return token == null ? null : ((long)System.Math.Round((double)token)).ToString();
        }
    }
}
