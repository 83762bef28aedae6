namespace HomePageInsights.DataAccess
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// Data access without a company file (DataAccessType.mock): each query view answers the rows
    /// put in for it with SetData, or no rows.
    /// </summary>
    public class MockDataAccess : IDataAccess
    {
        private readonly Dictionary<InsightsQueryView, DataTable> _data = new Dictionary<InsightsQueryView, DataTable>();

        public void SetData(InsightsQueryView view, DataTable rows)
        {
            lock (_data)
            {
                _data[view] = rows;
            }
        }

        public IDataReader FetchData(QueryItem queryItem)
        {
            DataTable rows;
            lock (_data)
            {
                if (!_data.TryGetValue(queryItem.QueryView, out rows))
                {
                    rows = new DataTable();
                }
            }
            return rows.CreateDataReader();
        }
    }
}
