/*
 * Creates one shared SolreTecLogger on the first call, with fixed token, database and table ids,
 * and returns that same instance on every later call. TrackInsightsUsingIpd stores its payload on
 * this instance.
 */
namespace HomePageInsights.Model
{
    public class SolreTecLoggerFactory
    {
        private static SolreTecLogger _obj;

        public static SolreTecLogger GetSolreTecLogger()
        {
            if (_obj == null)
            {
                _obj = new SolreTecLogger();
                _obj.AppToken = "<APP_TOKEN>";
                _obj.DBId = "<DB_ID>";
                _obj.OLBErrorsTableId = "<OLB_ERRORS_TABLE_ID>";
                _obj.FISetupInfoTableId = "<FI_SETUP_INFO_TABLE_ID>";
            }

            return _obj;
        }
    }
}
