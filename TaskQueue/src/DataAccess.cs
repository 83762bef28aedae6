using System;
using System.Data.Metadata.Edm;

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
    /// metadata of the task model (none is embedded: the entity path needs a store provider for
    /// SQL Anywhere, which no served package has, so the workspace holds no model).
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
                workspace = new MetadataWorkspace();
            }
        }
    }
}
