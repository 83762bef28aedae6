/*
 * Dispatch merges these values into basic data, overriding matching application keys.
 */
using System.Collections.Generic;

namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    public interface IPIIStore
    {
        void AddPIIInfo(string key, string value);

        IDictionary<string, string> GetPIIInfo();
    }
}
