// Stands in for Spring.NET's Spring.Context (Spring.Core): IApplicationContext, ContextRegistry and the App.config
// section handlers. Only what the File Manager uses: the context named by <spring><context><resource uri="config://spring/objects"/>,
// whose <object id="..." type="Type, Assembly" singleton="true|false"/> entries are made on GetObject(id).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace Spring.Context
{
    public interface IApplicationContext
    {
        object GetObject(string name);
    }
}

namespace Spring.Context.Support
{
    public static class ContextRegistry
    {
        private static IApplicationContext _context;

        public static IApplicationContext GetContext()
        {
            if (_context == null)
            {
                var context = ConfigurationManager.GetSection("spring/context") as XmlElement;
                if (context == null)
                {
                    throw new ApplicationException("No context registered: the configuration has no spring/context section.");
                }
                _context = new XmlApplicationContext(context);
            }
            return _context;
        }
    }

    /// <summary>Hands the &lt;spring/context&gt; element to ContextRegistry.</summary>
    public class ContextHandler : IConfigurationSectionHandler
    {
        /// <summary>
        /// Returns the raw section, whereas Spring.NET's handler builds the context itself; here
        /// ContextRegistry.GetContext builds it from this element.
        /// </summary>
        public object Create(object parent, object configContext, XmlNode section)
        {
            return section;
        }
    }

    /// <summary>Hands the &lt;spring/objects&gt; element to the context.</summary>
    public class DefaultSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            return section;
        }
    }

    public class XmlApplicationContext : IApplicationContext
    {
        private const string _configPrefix = "config://";
        private readonly Dictionary<string, XmlElement> _definitions = new Dictionary<string, XmlElement>();
        private readonly Dictionary<string, object> _singletons = new Dictionary<string, object>();

        public XmlApplicationContext(XmlElement context)
        {
            foreach (XmlNode node in context.ChildNodes)
            {
                var resource = node as XmlElement;
                if (resource == null || resource.LocalName != "resource") continue;
                var uri = resource.GetAttribute("uri");
                if (!uri.StartsWith(_configPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ApplicationException("Only config:// resources are read: " + uri);
                }
                var objects = ConfigurationManager.GetSection(uri.Substring(_configPrefix.Length)) as XmlElement;
                if (objects == null) throw new ApplicationException("Missing configuration section " + uri);
                foreach (XmlNode child in objects.ChildNodes)
                {
                    var definition = child as XmlElement;
                    if (definition != null && definition.LocalName == "object")
                    {
                        _definitions[definition.GetAttribute("id")] = definition;
                    }
                }
            }
        }

        public object GetObject(string name)
        {
            object instance;
            if (_singletons.TryGetValue(name, out instance)) return instance;
            XmlElement definition;
            if (!_definitions.TryGetValue(name, out definition))
            {
                throw new ApplicationException("No object named '" + name + "' is defined.");
            }
            var type = Type.GetType(definition.GetAttribute("type"), true);
            // Only the parameterless constructor runs, and property or constructor-arg entries are
            // ignored, where Spring.NET injects them; singletons are made on first request here,
            // not when the context starts.
            instance = Activator.CreateInstance(type);
            if (definition.GetAttribute("singleton") != "false") _singletons[name] = instance;
            return instance;
        }
    }
}
