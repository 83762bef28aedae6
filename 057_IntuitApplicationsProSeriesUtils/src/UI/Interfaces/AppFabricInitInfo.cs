/*
 * Holds the startup settings handed to a hosted component: product identity, credentials, user and
 * realm identifiers, and a target environment. The constructor gives every string property a
 * non-null default and sets the environment to Production, while ProductCode is not stored but
 * derived from IsBasic on each read.
 */
namespace Intuit.Applications.ProSeries.Utils.UI.Interfaces
{
    public class AppFabricInitInfo
    {
        public AppFabricInitInfo()
        {
            ProductName = "ProSeries";
            AppId = "";
            AppToken = "";
            UserIdPseudonym = "";
            Environment = Utils.UI.Interfaces.AppFabricInitInfo.EnvironmentEnum.Production;
            CAN = "";
            AuthId = "";
            AuthKey = "";
            RealmId = "";
            UserName = "";

            ProductSKU = "";
        }

        public string ProductName { get; set; }
        public string AppId { get; set; }
        public string AppToken { get; set; }
        public string ProductCode
        {
            get
            {
                // IsBasic is never set by the constructor and defaults to false, so a new instance
                // reports "07".
                return IsBasic ? "11" : "07";
            }
        }

        public void SetEnvironment(string environment)
        {
            // Enum.Parse matches member names case-sensitively and also accepts numeric text such
            // as "1"; an unknown name throws ArgumentException.
            this.Environment = (AppFabricInitInfo.EnvironmentEnum)System.Enum.Parse(typeof(AppFabricInitInfo.EnvironmentEnum), environment);
        }
        public AppFabricInitInfo.EnvironmentEnum Environment { get; set; }

        public enum EnvironmentEnum
        {
            EndToEnd,
            Production,
            Performance,
            QualityAssurance
        }

        public string CAN { get; set; }
        public string AuthId { get; set; }
        public string AuthKey { get; set; }
        public string RealmId { get; set; }
        public string UserName { get; set; }
        public string UserIdPseudonym { get; set; }
        public bool IsBasic { get; set; }

        public string ProductSKU { get; set; }

    }
}
