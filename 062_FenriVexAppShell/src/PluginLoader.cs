/*
 * Builds plugin metadata from an assembly. It finds the types marked as plugins, JS objects and
 * callbacks, then pairs each plugin with the JS objects and callback that name its id or, for JS
 * objects, no id. Each plugin's attribute values are resolved against config once here, not per
 * launch. A plugin whose loading throws is logged and left out, and the others still load.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Dynamic;

namespace FenriVex.AppShell
{
    // Loads the dll and builds internal metadata state of all classes in the dll.

    internal class PluginLoader
    {
        private IAppShellHost _appShellHost;

        public PluginLoader (IAppShellHost appShellHost)
        {
            _appShellHost = appShellHost;
        }
        public void LoadPlugins(Assembly pluginAssembly, ref Dictionary<string, PluginMetaData> pluginMap)
        {
            // All three type lists are gathered once and shared by every plugin in the loop.
            var types = ReflectionHelper.GetTypesWithAttribute(pluginAssembly, typeof(AppShellPlugin));

            var jsObjects = ReflectionHelper.GetTypesWithAttribute(pluginAssembly, typeof(AppShellJSObject));

            var callbacks = ReflectionHelper.GetTypesWithAttribute(pluginAssembly, typeof(AppShellCallback));

            foreach (var type in types)
            {
                try 
                {
                    PluginMetaData pluginMetaData = LoadPlugin(type, jsObjects, callbacks);
                    // Add throws if the id is already present, case-insensitively, so a later
                    // plugin with a duplicate id is logged and skipped.
                    pluginMap.Add(pluginMetaData.Id, pluginMetaData);
                }
                catch (Exception ex)
                {
                    _appShellHost.Log(LogLevel.Error, "Exceptin while loading plugin - " + type.Name + ". Details:" + ex.ToString());
                }
            }
        }

        private PluginMetaData LoadPlugin(Type pluginClass, List<Type> jsObjectClasses, List<Type> callbackClasses)
        {
            var pluginAttribute = pluginClass.GetCustomAttribute(typeof(AppShellPlugin)) as AppShellPlugin;

            // Find all js_objects that match this plugin either by Pluginid, or 
            // no pluginId in the JSObjectAttribute, which implies its used for all plugins
            // This is the right place for this to be done. During runtime lookup is not required.
            var pluginJSObjects = FindJSObjectsForPlugin(pluginAttribute.PluginId, jsObjectClasses);

            // there can be only upto one callback per plugin
            var pluginCallback = FindCallbackForPlugin(pluginAttribute.PluginId, callbackClasses);

            // LoadPlugin and CreatePluginMetadata each read the AppShellPlugin attribute from the
            // class, so the id used for matching and the stored Id come from the same attribute.
            return CreatePluginMetadata(pluginClass, pluginJSObjects, pluginCallback);
        }

        private PluginMetaData CreatePluginMetadata(Type pluginClass, List<Type> pluginJSObjects, Type pluginCallback) 
        {
            PluginMetaData pluginMetaData = new PluginMetaData();

            pluginMetaData.PluginClass = pluginClass;

            AppShellPlugin appShellPlugin = pluginClass.GetCustomAttribute(typeof(AppShellPlugin)) as AppShellPlugin;
            pluginMetaData.Id = appShellPlugin.PluginId;

            dynamic allAttributeProps = new ExpandoObject();
            // This expando is then passed to LookupConfig. For each string value it reads config
            // from section appshell_<lowercased id>, keyed by the property name, with the
            // attribute value as the default.
            ReflectionHelper.ConvertAttributeToExpando(appShellPlugin, ref allAttributeProps);

            PluginConfigHelper pluginConfigHelper = new PluginConfigHelper(_appShellHost);
            pluginConfigHelper.LookupConfig(pluginMetaData.Id, ref allAttributeProps);

            pluginMetaData.props = allAttributeProps;
            
            foreach (Type jsObject in pluginJSObjects)
            {
                var jsObjectAttribute = jsObject.GetCustomAttribute(typeof(AppShellJSObject)) as AppShellJSObject;

                // Uniqueness will be asserted here
                if (pluginMetaData.Id == jsObjectAttribute.PluginId)
                {
                    // JSObjects is keyed by JSName with the default comparer. Two matching types
                    // with the same JSName make Add throw, for example a shared one and a
                    // plugin-specific one both named "x". The whole plugin is then logged and
                    // skipped.
                    pluginMetaData.JSObjects.Add(jsObjectAttribute.JSName, jsObject);
                }
                else if (jsObjectAttribute.PluginId == String.Empty)
                {
                    // An empty PluginId marks a JS object shared by every plugin; this repeats the
                    // filter in FindJSObjectsForPlugin.
                    pluginMetaData.JSObjects.Add(jsObjectAttribute.JSName, jsObject);
                }
            }

            if (pluginCallback != null)
            {
                // One callback instance is created at load time. Its type needs a parameterless
                // constructor, or the plugin fails to load.
                pluginMetaData.Callback = System.Activator.CreateInstance(pluginCallback);
            }

            return pluginMetaData;
        }

        private Type FindCallbackForPlugin(string pluginId, List<Type> callbackClasses)
        {
            foreach (Type callback in callbackClasses)
            {
                var jsObjectAttribute = callback.GetCustomAttribute(typeof(AppShellCallback)) as AppShellCallback;
                // The first matching type in the list wins, so any later callback for the same
                // plugin id is ignored.
                if (jsObjectAttribute != null && jsObjectAttribute.PluginId == pluginId)
                {
                    return callback;
                }
            }
            return null;
        }

        private List<Type> FindJSObjectsForPlugin(string pluginId, List<Type> jsObjectClasses)
        {
            List<Type> pluginJSObjects = new List<Type>();

            foreach (Type jsObject in jsObjectClasses)
            {
                var jsObjectAttribute = jsObject.GetCustomAttribute(typeof(AppShellJSObject)) as AppShellJSObject;
                if (jsObjectAttribute != null)
                {
                    // The match uses exact string equality, so a JS object whose PluginId differs
                    // from the plugin's only in letter case is not attached.
                    if (jsObjectAttribute.PluginId == pluginId || jsObjectAttribute.PluginId == String.Empty)
                        pluginJSObjects.Add(jsObject);
                }
            }

            return pluginJSObjects;
        }
    }
}
