using Intuit.Applications.ProSeries.Utils;
using Intuit.Applications.ProSeries.Utils.Ini.Interfaces;

namespace Intuit.Applications.ProSeries.UtilsIni
{
    /// <summary>
    /// Reads the customer's account data from Olac.ini (INI.OlacIniPath).
    /// </summary>
    public class OlacIniReader
    {
        public class OlacData : IOlacData
        {
            private const string OLAC_SECTION = "Olac";
            private readonly IWinINI _ini;

            /// <summary>
            /// A null reader reads through WinINI.
            /// </summary>
            public OlacData(IWinINI ini)
            {
                _ini = ini ?? new WinINI();
            }

            public string CustomerNumber => Read("CustomerNumber");
            public string PrimaryFirmZipCode => Read("PrimaryFirmZipCode");
            public string BillingZipCode => Read("BillingZipCode");
            public string RealmId => Read("RealmId");

            private string Read(string key)
            {
                return _ini.GetString(OLAC_SECTION, key, "", INI.kMaxStringLength, INI.OlacIniPath);
            }
        }
    }
}
