/*
 * Builds an EntityConnection over an SAConnection, using a database connection string that is
 * fetched once through ProxyToQb. CloseConnections closes and disposes what GetEntityConnection
 * created, so the two calls are meant to be used as a pair.
 */
using System.Data.EntityClient;
using ManagedCommon.Utils;
using BrareTro.DataAccess;
using Sap.Data.SQLAnywhere;

namespace BrareTro
{
    internal class DBConnectionHelper
    {
        public const string webHeaderData = "Intuit:NetworkAdapter:PaymentsWebHeaderData";
        public const string webHeaderKData = "Intuit:NetworkAdapter:PaymentsWebHeaderKData";
        private string dbConnectionString = null;
        private readonly ProxyToQb _proxyToQB = new ProxyToQb();
        private BrareTroDataAccessLayer _dataLayer;
        private SAConnection sqlConnection = null;

        public void GetEntityConnection(out EntityConnection entityConnection)
        {
            // Each call builds a new data layer and a new SAConnection and overwrites both fields,
            // so CloseConnections reaches only the SAConnection from the latest call.
            _dataLayer = new BrareTroDataAccessLayer(new DbConnectionData(GetDBConnectionString(), true));
            sqlConnection = new SAConnection(_dataLayer.Connection);
            entityConnection = new EntityConnection(_dataLayer.workspace, sqlConnection);
        }

        private string GetDBConnectionString()
        {
            // The proxy is asked only on the first call, and the result is cached for the lifetime
            // of this helper.
            if (null == dbConnectionString)
                dbConnectionString = string.Copy(_proxyToQB.GetDbConnectionString());

            return dbConnectionString;
        }

        public void CloseConnections(ref EntityConnection entityConnection)
        {
            if (null != entityConnection)
            {
                // The entity connection is closed before the store connection it wraps is closed.
                entityConnection.Close();

                entityConnection.Dispose();
            }

            if (null != sqlConnection)
            {
                sqlConnection.Close();
                sqlConnection.Dispose();
            }
        }
    }
}
