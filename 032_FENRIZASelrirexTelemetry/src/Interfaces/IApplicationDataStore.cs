using System.Collections.Generic;

namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    /// <summary>
    /// Application values handed in by the host ("applicationversion", "hfid", "datapath", ...).
    /// </summary>
    public interface IApplicationDataStore
    {
        void AddApplicationInfo(string key, string value);

        string GetAppInfoValueByKey(string key);

        IDictionary<string, string> GetApplicationInfo();
    }
}
