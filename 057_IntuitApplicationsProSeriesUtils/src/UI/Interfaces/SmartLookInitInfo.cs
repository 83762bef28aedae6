/*
 * Holds startup settings for a hosted component: product name, product year and a target
 * environment that defaults to Production. SetEnvironment converts a text setting into the nested
 * enum by member name, so an unrecognised name throws from Enum.Parse.
 */
namespace Intuit.Applications.ProSeries.Utils.UI.Interfaces
{
    public class SmartLookInitInfo
    {
        public SmartLookInitInfo()
        {
            ProductName = "ProSeries";
            ProductYear = "";
            Environment = Utils.UI.Interfaces.SmartLookInitInfo.EnvironmentEnum.Production;
        }

        public string ProductName { get; set; }
        public string ProductYear { get; set; }
        public void SetEnvironment(string environment)
        {
            this.Environment = (SmartLookInitInfo.EnvironmentEnum)System.Enum.Parse(typeof(SmartLookInitInfo.EnvironmentEnum), environment);
        }
        public SmartLookInitInfo.EnvironmentEnum Environment { get; set; }

        public enum EnvironmentEnum
        {
            EndToEnd,
            Production,
            Performance,
            QualityAssurance
        }
    }
}
