// using QBSeedPubCommon;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;

namespace FenriVex.AppShell
{
    /// <summary>
    /// Avoid repeated code for reflection tasks.
    /// </summary>
    class ReflectionHelper
    {
        /// <summary>
        /// Get types with attribute.
        /// </summary>
        internal static List<Type> GetTypesWithAttribute(Assembly assembly, Type attribute)
        {
            var types = new List<Type>();
            // GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot be
            // loaded.
            foreach (Type type in assembly.GetTypes())
            {
                if (Attribute.IsDefined(type, attribute))
                {
                    types.Add(type);
                }
            }
            return types;
        }
        /// <summary>
        /// AppShellPlugin attribute is converted into Expando object.
        /// </summary>
        internal static void ConvertAttributeToExpando(AppShellPlugin pluginAttribute, ref dynamic pluginAttributesExpando)
        {
            var pluginprops = pluginAttributesExpando as IDictionary<string, Object>;
            // DeclaredOnly skips props inherited from the attribute's base types, including
            // Attribute.TypeId. A derived attribute contributes only its own props.
            foreach (var field in pluginAttribute.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
                                        BindingFlags.DeclaredOnly))
                pluginprops.Add(field.Name, field.GetValue(pluginAttribute));
        }
        /// <summary>
        /// This check is used by RuntimeProps to see if Plugin has implemented any 'overrides'.
        /// </summary>
        internal static bool HasPublicProps(Type type)
        {
            // DeclaredOnly means inherited props are not counted, so only props added by the
            // plugin class itself count as overloads.
            var zeroProps = type.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
            return zeroProps.Count() > 0;
        }
        /// <summary>
        /// Set string property if exists.
        /// </summary>
        internal static bool SetStringProperty(object obj, string propName, string propValue)
        {
            // GetProperty throws AmbiguousMatchException when the name matches more than one
            // property, for example one hidden with new.
            var prop = obj.GetType().GetProperty(propName);
            if (prop != null) {
                // SetValue throws if the property has no setter or is not of type string.
                prop.SetValue(obj, propValue);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Check if object contains a property.
        /// </summary>
        internal static bool HasProp(object obj, string propName)
        {
            var prop = obj.GetType().GetProperty(propName);
            return (prop != null);
        }
        /// <summary>
        /// Get a string property if exists, otherwise return default value.
        /// </summary>
        internal static string GetStringProperty(object obj, string propName, string defaultValue)
        {
            var prop = obj.GetType().GetProperty(propName);
            if (prop != null) {
                // An existing prop of a non-string type returns null here, not the default value.
                var value = (prop.GetValue(obj) as string);
                return value;
            }
            return (defaultValue as string);
        }
        /// <summary>
        /// Return an instance of the given type as an object.
        /// </summary>
        internal static object CreateObject(Type type)
        {
            // Requires a public parameterless constructor; otherwise this throws.
            return Activator.CreateInstance(type);
        }
    }
}
