/*
 * Returns a new IDataAccess for the requested DataAccessType: a MockDataAccess for mock, and a
 * RealDataAccess for real or for any other value.
 */
namespace HomePageInsights.DataAccess
{
    public class DataAccessFactory
    {
        public static IDataAccess GetDataAccessObj(DataAccessType type)
        {
            switch (type)
            {
                case DataAccessType.real:
                    return new RealDataAccess();
                case DataAccessType.mock:
                    return new MockDataAccess();
                default:
                    return new RealDataAccess();
            }
        }
    }
}
