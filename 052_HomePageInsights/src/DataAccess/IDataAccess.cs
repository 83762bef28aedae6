/*
 * Contract that runs a QueryItem and returns its rows as an IDataReader.
 */
using System.Data;

namespace HomePageInsights.DataAccess
{
    public interface IDataAccess
    {
        IDataReader FetchData(QueryItem queryItem);     
    }    
}
