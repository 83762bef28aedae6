/*
 * Finds per-service DLLs under a HomeBase folder beside the executing assembly. Each service is
 * expected to live in its own subfolder holding a DLL with the same name as that folder. It can
 * list all such paths or build the path for one named service. Neither method checks that the DLL
 * file exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace HBServiceEngine
{
    public class QBServiceFinder : IQBServiceFinder
    {
        public List<string> GetServiceDllNames()
        {
            try
            {
                List<string> serviceAssemblies = new List<string>();
                
                // If HomeBase is missing, GetDirectories throws, which the catch below turns into
                // a null result.
                DirectoryInfo smf = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\HomeBase\");

                foreach (var di in smf.GetDirectories())
                {
                    // A subfolder named "Billing" yields "...\HomeBase\Billing\Billing.dll",
                    // whether or not that file is there.
                    serviceAssemblies.Add(di.FullName + @"\" + di.Name + ".dll");
                }

                return serviceAssemblies;
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error while loading " + e.Message);
            }

            // Callers must handle null, which is distinct from an empty list when HomeBase exists
            // but has no subfolders.
            return null;
        }

        public string GetServiceAssemblyPath(string serviceName)
        {
            var servicePath = string.Empty;

            // A null or empty name yields an empty string rather than a path.
            if (string.IsNullOrEmpty(serviceName))
            {
                return servicePath;
            }

            servicePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            servicePath = servicePath + @"\HomeBase\" + serviceName + @"\" + serviceName + ".dll";

            return servicePath;
        }
    }
}
