using System;
// using QBSeedPubCommon;
using System.Dynamic;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace FenriVex.AppShell
{
    /// <summary>
    /// This class resolves runtime plugin props.
    ///
    /// How it works: Developer as option can add 'Overloaded' props in the attribute part of their implemenation,
    /// this is done by deriving from the property they want to overload and adding public settable properties.
    /// In that case the public settable property wins over the expando value.
    /// </summary>
    class PluginRuntimeHelper
    {
        string _context;
        PluginMetaData _plugin;

        public PluginRuntimeHelper(PluginMetaData plugin, string context)
        {
            _plugin = plugin;
            _context = context;
        }

        public ExpandoObject ResolveRuntimeProps()
        {
            // With no declared public instance props on the plugin class, no instance is built and
            // a shallow copy of the declared props is returned.
            if (this.HasRuntimeOverloads() == false)
                return CloneExpando(_plugin.props);

            var pluginObject = ReflectionHelper.CreateObject(_plugin.PluginClass);
            // Context is set before any prop is read, so getters can vary their value by context;
            // a class without a Context property is left unset.
            ReflectionHelper.SetStringProperty(pluginObject, "Context", _context);
            return GetRuntimeProps(pluginObject);
        }

        ExpandoObject GetRuntimeProps(object pluginObject)
        {
            dynamic props = new ExpandoObject();
            var dictionary = props as IDictionary<string, Object>;
            foreach (var pair in _plugin.props)
            {
                var propName = (string)pair.Key;
                // Missing props fall back to the declared value, but an existing prop whose value
                // is null or not a string yields null.
                var dynamicProp = ReflectionHelper.GetStringProperty(pluginObject, propName, pair.Value as string);
                // Keys come from the declared props, so the result has exactly the declared keys;
                // extra public props on the class are not added.
                dictionary.Add(propName, dynamicProp);
            }
            return props;
        }

        bool HasRuntimeOverloads()
        {
            return ReflectionHelper.HasPublicProps(_plugin.PluginClass);
        }

        ExpandoObject CloneExpando(ExpandoObject original)
        {
            var clone = new ExpandoObject();
            var dOriginal = original as IDictionary<string, object>;
            var dClone = clone as IDictionary<string, object>;
            foreach (var pair in dOriginal)
                dClone.Add(pair);
            return clone;
        }

    }
}
