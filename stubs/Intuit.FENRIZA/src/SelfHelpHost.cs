// Stand-in for Intuit.FENRIZA.SelfHelpHost: the help system opens an embedded-browser window on the help
// center with the product's configuration. No browser runs here: the loader keeps the launch it was given
// (BrowserHostObj) until it is closed or shut down.
using System;
using System.Collections.Generic;

namespace Intuit.FENRIZA.SelfHelpHost.Interfaces
{
    public interface IClientUtil
    {
        void SendTelemetry(string scenario, string messageIdentifier, Dictionary<string, string> keysAndValue);
    }
}

namespace Intuit.FENRIZA.SelfHelpHost
{
    using Intuit.FENRIZA.SelfHelpHost.Interfaces;

    public class HelpLoader
    {
        public class HelpLaunch
        {
            public string SearchText;
            public IClientUtil Client;
            public Dictionary<string, string> ProductConfig;
            public Dictionary<string, string> ProductContext;
        }

        public HelpLaunch BrowserHostObj { get; private set; }

        public void LaunchHelpSystem(string searchText, IClientUtil client, Dictionary<string, string> productConfig, Dictionary<string, string> productContext)
        {
            if (productConfig == null) throw new ArgumentNullException(nameof(productConfig));
            BrowserHostObj = new HelpLaunch { SearchText = searchText, Client = client, ProductConfig = productConfig, ProductContext = productContext };
        }

        public void CloseHelpSystem()
        {
            BrowserHostObj = null;
        }

        public void ShutdownHelpSystem()
        {
            BrowserHostObj = null;
        }
    }
}
