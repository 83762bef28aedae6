using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ManagedCommon.Utils.Tracing;

namespace HBServiceEngine
{
    /// <summary>
    /// Starts the HomeBase services: loads each plug-in assembly the finder lists, makes its
    /// service through the assembly's IQBServiceCreator and initialises it with a callback that keeps
    /// the service's tiles. The HomeBase view shows GetServiceMetaData() and hands a tile's click to
    /// GetService(serviceID).Execute(subTypeID).
    /// </summary>
    public class QBServiceManager
    {
        private static readonly object instanceLock = new object();
        private static QBServiceManager instance;

        private readonly IQBServiceFinder finder;
        private readonly object servicesLock = new object();
        private readonly List<IQBService> services = new List<IQBService>();
        private readonly Dictionary<IQBService, List<srvMetaData>> tiles = new Dictionary<IQBService, List<srvMetaData>>();

        /// <summary>Raised when a service reported new tiles, and after the services are unloaded.</summary>
        public event EventHandler ServicesUpdated;

        public QBServiceManager(IQBServiceFinder finder)
        {
            this.finder = finder;
        }

        /// <summary>The engine of the HomeBase folder beside this assembly.</summary>
        public static QBServiceManager Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new QBServiceManager(new QBServiceFinder());
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Loads the plug-ins not loaded yet. A plug-in that fails to load is logged and left out.
        /// </summary>
        public void LoadServices()
        {
            lock (servicesLock)
            {
                if (services.Count > 0)
                {
                    return;
                }
                foreach (string dll in finder.GetServiceDllNames() ?? new List<string>())
                {
                    try
                    {
                        Assembly plugin = Assembly.LoadFrom(dll);
                        foreach (Type type in LoadableTypes(plugin).Where(t => t.IsClass && !t.IsAbstract && typeof(IQBServiceCreator).IsAssignableFrom(t)))
                        {
                            IQBService service = ((IQBServiceCreator)Activator.CreateInstance(type)).CreateService();
                            services.Add(service);
                            service.Init(list => OnWorkCompleted(service, list));
                        }
                    }
                    catch (Exception e)
                    {
                        TraceMessage.Error("HomeBase :: QBServiceManager could not load " + dll + " : " + e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// The plug-in's types that load. Where WPF is absent (Mono) a plug-in's views do not, and GetTypes gives
        /// the others with the error; the creator and service are among them.
        /// </summary>
        private static IEnumerable<Type> LoadableTypes(Assembly plugin)
        {
            try
            {
                return plugin.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>The tiles of the loaded services, in the order the services were loaded.</summary>
        public List<srvMetaData> GetServiceMetaData()
        {
            lock (servicesLock)
            {
                return services.Where(s => tiles.ContainsKey(s)).SelectMany(s => tiles[s]).ToList();
            }
        }

        /// <summary>The loaded service whose tiles carry serviceID, or null.</summary>
        public IQBService GetService(string serviceID)
        {
            lock (servicesLock)
            {
                return services.FirstOrDefault(s => tiles.ContainsKey(s) && tiles[s].Any(t => t.serviceID == serviceID));
            }
        }

        /// <summary>Drops the services and their tiles; later reports of a dropped service are ignored.</summary>
        public void UnloadServices()
        {
            lock (servicesLock)
            {
                services.Clear();
                tiles.Clear();
            }
            RaiseServicesUpdated();
        }

        private void OnWorkCompleted(IQBService service, List<srvMetaData> list)
        {
            lock (servicesLock)
            {
                if (!services.Contains(service))
                {
                    return;
                }
                tiles[service] = list == null ? new List<srvMetaData>() : new List<srvMetaData>(list);
            }
            RaiseServicesUpdated();
        }

        private void RaiseServicesUpdated()
        {
            EventHandler handler = ServicesUpdated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
