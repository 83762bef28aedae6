/*
 * Two named data-access modes: real and mock.
 */
namespace HomePageInsights.DataAccess
{
    public enum DataAccessType
    {
        real,mock
    }
}
