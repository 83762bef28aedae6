// Stand-in for Intuit.FENRIZA.WidgetLoader: opens a web widget (WidgetURL) in an embedded-browser window
// with the product's configuration. No browser runs here: a launch needs a configuration with a URL and
// then completes.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Intuit.FENRIZA.WidgetLoader.Helpers
{
    public class ProductConfig
    {
        public string ProductName { get; set; }
        public string TaxYear { get; set; }
        public string OIIAppId { get; set; }
        public string AppToken { get; set; }
        public string Environment { get; set; }
        public string CAN { get; set; }
        public string RealmID { get; set; }
        public string UserName { get; set; }
        public string UserIdPseudonym { get; set; }
        public Dictionary<string, string> Context { get; set; }
        public string WidgetName { get; set; }
        public string WidgetDisplayName { get; set; }
        public string WidgetURL { get; set; }
        public int DefaultHeight { get; set; }
        public int DefaultWidth { get; set; }
        public bool IsHydrationNeeded { get; set; }
        public bool ShowModal { get; set; }
    }
}

namespace Intuit.FENRIZA.WidgetLoader.Interfaces
{
    using Intuit.FENRIZA.WidgetLoader.Helpers;

    public interface IWidgetLoader
    {
        void InitializeConfig(ProductConfig config);
        Task LaunchWidgetAsync();
    }
}

namespace Intuit.FENRIZA.WidgetLoader
{
    using Intuit.FENRIZA.WidgetLoader.Helpers;
    using Intuit.FENRIZA.WidgetLoader.Interfaces;

    public class WidgetLoader : IWidgetLoader
    {
        public ProductConfig Config { get; private set; }

        public void InitializeConfig(ProductConfig config)
        {
            Config = config ?? throw new ArgumentNullException(nameof(config));
        }

        public Task LaunchWidgetAsync()
        {
            if (Config == null || string.IsNullOrEmpty(Config.WidgetURL))
                throw new InvalidOperationException("The widget has no configuration or URL.");
            return Task.CompletedTask;
        }
    }
}
