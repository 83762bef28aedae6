// Stands in for SQL Anywhere's SADataAdapter: fills a DataSet from an SACommand's rows.
using System.Data.Common;

namespace Sap.Data.SQLAnywhere
{
    public sealed class SADataAdapter : DbDataAdapter
    {
        public SADataAdapter(string selectCommandText, SAConnection selectConnection)
        {
            SelectCommand = new SACommand(selectCommandText, selectConnection);
        }
    }
}
