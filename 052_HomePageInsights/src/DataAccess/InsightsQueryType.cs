/*
 * Two ways a query runs: plain query text or stored procedure.
 */
namespace HomePageInsights.DataAccess
{
    public enum InsightsQueryType
    {
        ExecQuery,
        ExecSp
    }
    
}
