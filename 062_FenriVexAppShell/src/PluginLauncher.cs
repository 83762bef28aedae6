/*
 * Turns a plugin's metadata and a launch context into the object passed to the host's
 * LaunchBrowser. It copies the runtime props into an ExpandoObject and adds a BrowserInstanceId.
 * When present, it adds a NativeCallbackId read from the JSON context, a JsObjects map and a
 * CallbackId. Each launch uses a new launcher.
 */
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;
using System.Linq;

namespace FenriVex.AppShell
{
    // Encapsulates launching the plugin. The variables used to launch the plugin are captures in PluginMetaData.
    // But once launched, the variables may have to morph a bit based on the army of callbacks we have.
    // That's the role of the PluginLauncher. It's a transient class - used and discarded. 
    internal class PluginLauncher
    {
        private IAppShellHost _appShellHost;
        private AppshellIdGenerator _appshellIdGenerator;

        public PluginLauncher(IAppShellHost appShellHost) 
        {
            _appShellHost = appShellHost;
            _appshellIdGenerator = AppshellIdGenerator.Instance;
        }

        public void LaunchPlugin(PluginMetaData plugin, string context)
        {
            var browserParams = GetBrowserParams(plugin, context);
            _appShellHost.LaunchBrowser(browserParams);
        }

        private object GetBrowserParams(PluginMetaData plugin, string context)
        {
            PluginRuntimeHelper pluginRuntimeHelper = new PluginRuntimeHelper(plugin, context);
            // EnvironmentHelper returns these props unchanged, so browserParams starts as a copy
            // of PluginRuntimeHelper's output.
            dynamic runtimeProps = pluginRuntimeHelper.ResolveRuntimeProps();

            EnvironmentHelper environmentHelper = new EnvironmentHelper(_appShellHost);
            runtimeProps = environmentHelper.ResolveEnvironmentProps(runtimeProps);

            dynamic browserParams = new ExpandoObject();

            IDictionary<string, object> browserParamsDict = browserParams as IDictionary<string, object>;
            foreach (var item in runtimeProps)
            {
                // Add throws on a duplicate key, so runtime props must not already hold
                // BrowserInstanceId or NativeCallbackId; those keys are added later.
                browserParamsDict.Add(item.Key, item.Value);
            }

            AddCustomRuntimeProps(ref browserParamsDict);

            if (!string.IsNullOrEmpty(context))
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                // Errors reported through this handler are marked handled rather than thrown. A
                // bad context then yields null or a partial result, and the ?. access below
                // tolerates null.
                settings.Error += (sender, args) =>
                {
                    args.ErrorContext.Handled = true;
                };

                dynamic jObject = JsonConvert.DeserializeObject(context, settings);
                string requestId = jObject?.NativeCallbackId;
                // NativeCallbackId is added only when the JSON context has a non-empty
                // NativeCallbackId value.
                if (!string.IsNullOrEmpty(requestId))
                {
                    browserParamsDict.Add("NativeCallbackId", requestId);
                }
            }

            // JsObjects is set only when the plugin has at least one JS object; the host returns a
            // string-to-string map for them.
            if (plugin.JSObjects.Count() > 0)
            {
                browserParams.JsObjects = _appShellHost.RegisterJSObjects(plugin.JSObjects);
            }

            if (plugin.Callback != null)
            {
                // A new instance of the stored callback's type is created for each launch and
                // registered with the host; the returned id becomes CallbackId. The type needs a
                // parameterless constructor.
                browserParams.CallbackId = _appShellHost.RegisterCallback(System.Activator.CreateInstance(plugin.Callback.GetType()));
            }

            return browserParams;
        }

        // Add all the additional props to be passed for legacy launchBrowser.
        private void AddCustomRuntimeProps(ref IDictionary<string, object> browserParamsDict)
        {
            string browserInstanceId = null;
            if (_appshellIdGenerator != null)
            {
                browserInstanceId = _appshellIdGenerator.getID();
            }
            // BrowserInstanceId is always added, with a null value when no generator is held.
            browserParamsDict.Add("BrowserInstanceId", browserInstanceId);
        }
    }
}
