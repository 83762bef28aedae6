// Stands in for SQL Anywhere's SAFactory, the ADO.NET provider factory (invariant name Sap.Data.SQLAnywhere)
// with its Entity Framework services (SAProviderServices). SQL Anywhere's setup registers the factory in
// machine.config; the stand-in is not installed, so its first use adds the same row to this process's
// provider table (DbProviderFactories), unless a configuration file has it already.
// Mono's System.Data.Entity is built without the schema files (System.Data.Resources.*.xsd) that its
// metadata loader reads for every model and provider manifest; the EntityFramework package's assembly
// carries the same files under the same names, so a failed look-up there is pointed at it.
using System;
using System.Data;
using System.Data.Common;
using System.Reflection;

namespace Sap.Data.SQLAnywhere
{
    public sealed class SAFactory : DbProviderFactory, IServiceProvider
    {
        public const string InvariantName = "Sap.Data.SQLAnywhere";

        public static readonly SAFactory Instance = new SAFactory();

        static SAFactory()
        {
            AppDomain.CurrentDomain.ResourceResolve += (sender, e) =>
                e.Name.StartsWith("System.Data.Resources.", StringComparison.Ordinal) && e.RequestingAssembly == typeof(DbProviderServices).Assembly
                    ? Assembly.Load("EntityFramework, Version=6.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089")
                    : null;
            foreach (DataRow row in DbProviderFactories.GetFactoryClasses().Rows)
            {
                if (InvariantName.Equals(row["InvariantName"]))
                {
                    return;
                }
            }
            // The runtime keeps the table it read from the configuration files and hands out copies; the
            // row goes into the table it keeps, as a machine.config entry would have put it there.
            MethodInfo table = typeof(DbProviderFactories).GetMethod("GetProviderTable", BindingFlags.NonPublic | BindingFlags.Static);
            ((DataTable)table.Invoke(null, null)).Rows.Add("SQL Anywhere Data Provider", ".Net Framework Data Provider for SQL Anywhere",
                InvariantName, typeof(SAFactory).AssemblyQualifiedName);
        }

        private SAFactory()
        {
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(DbProviderServices) ? SAProviderServices.Instance : null;
        }
    }
}
