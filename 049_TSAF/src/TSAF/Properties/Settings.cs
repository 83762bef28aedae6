using System.Configuration;

namespace TSAF.Properties
{
    /// <summary>
    /// Application settings of TSAF. The host overrides them in its .config
    /// (applicationSettings/TSAF.Properties.Settings); the default points at this machine.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://127.0.0.1/PABPPasswordReset/PABPPassword.asmx")]
        public string TSAF_PABPPasswordReset_PABPPassword
        {
            get { return (string)this["TSAF_PABPPasswordReset_PABPPassword"]; }
        }
    }
}
