using System;
using System.Data.Metadata.Edm;
using System.Reflection;
using System.Runtime.CompilerServices;
using Sap.Data.SQLAnywhere;

namespace TaskQueue.DataAccess
{
    /// <summary>The host's company database connection string, as handed to the task queue.</summary>
    public class DbConnectionData
    {
        public string QbConnString { get; set; }

        public bool IsValid { get; set; }

        public DbConnectionData(string dbConnectionString, bool callFromQb)
        {
            QbConnString = dbConnectionString ?? string.Empty;
            IsValid = dbConnectionString != null;
        }
    }

    /// <summary>
    /// The task table's connection: the host's connection string without pooling, and the entity
    /// metadata of the task model (PTQModel.csdl/.ssdl/.msl, embedded in this assembly) on the
    /// SQL Anywhere provider.
    /// </summary>
    public class TQDataAccessLayer
    {
        public string Connection { get; set; }

        public MetadataWorkspace workspace { get; set; }

        public TQDataAccessLayer(DbConnectionData connData)
        {
            if (connData.IsValid)
            {
                Connection = string.Format("{0}{1}", connData.QbConnString, ";Pooling=false");
                // The store metadata names the SQL Anywhere provider, which its factory registers for the
                // process when first loaded.
                RuntimeHelpers.RunClassConstructor(typeof(SAFactory).TypeHandle);
                workspace = new MetadataWorkspace(new[] { "res://TaskQueue/" }, new[] { Assembly.GetExecutingAssembly() });
            }
        }
    }
}
