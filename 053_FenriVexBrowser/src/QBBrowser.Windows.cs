using System.Dynamic;
using System.Windows.Interop;
using FenriVex.Browser.Utils;
using FenriVex.Browser.Validators;
using FenriVex.Browser.Views;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace FenriVex.Browser
{
    /// <summary>The facade's windows: the modal browser and the callout, opened over the host's main window.</summary>
    public partial class QBBrowser
    {
        /// <summary>The browser options the host passes as JSON (URL, WINDOWTYPE, AUTH, HEIGHT, WIDTH …).</summary>
        internal static ExpandoObject ParseOptions(string browserParams)
        {
            return JsonConvert.DeserializeObject<ExpandoObject>(browserParams, new ExpandoObjectConverter());
        }

        /// <summary>Options checked for the window type; a missing or wrong one raises QBBrowserException.</summary>
        internal static ExpandoObject ValidatedOptions(string browserParams, WINDOW_TYPE windowType)
        {
            ExpandoObject options = ParseOptions(browserParams);
            new BrowserParamValidator(windowType).Validate(options);
            return options;
        }

        /// <summary>The three configuration sets the platform starts with; a LogLevel that is not a number raises QBBrowserException.</summary>
        internal static void ValidateConfig(QBHostConfigAdapter config)
        {
            foreach (string json in new[] { config.GetQBBrowserConfig(), config.GetBrowserCoreConfig(), config.GetBrowserEngineConfig() })
            {
                new ConfigValidator().Validate(ParseOptions(json));
            }
        }

        public void LaunchAsModalWindow(string browserParams)
        {
            ShowModal(new QBModalBrowser(ValidatedOptions(browserParams, WINDOW_TYPE.MODAL), _logger));
        }

        public void LaunchAsModalCallOut(string browserParams, string refRect)
        {
            QBModalBrowser window = new QBModalBrowser(ValidatedOptions(browserParams, WINDOW_TYPE.CALLOUT), _logger);
            window.setCallOut(refRect);
            ShowModal(window);
        }

        private static void ShowModal(QBModalBrowser window)
        {
            new WindowInteropHelper(window).Owner = ProxyToQB.GetQBMainWindow();
            window.ShowDialog();
        }
    }
}
