using FENRIZA.Selrirex.Telemetry.Interfaces;
using System.Runtime.InteropServices;

namespace FENRIZA.Selrirex.Telemetry
{
    /// <summary>
    /// Only for COM interface usage.
    /// Use this to log case service data. call Append method for each subscriber/field and then
    /// call CaseServiceInfoDispatch to send data to Service.
    /// Method can be accessed by Selrirex application as follows.
    /// ICaseServiceInfo caseSvcInfo = new CaseServiceInfo();
    /// caseSvcInfo.AppendAdditionalInfo("autosave.description1", "000001");
    /// caseSvcInfo.CaseServiceInfoDispatch();
    /// </summary>
    [ComVisible(true)]
    [Guid("8D58212D-7CED-4CF7-B310-A912A2C15072")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICaseServiceInfo))]
    public class CaseServiceInfo : ICaseServiceInfo
    {
        /// <summary>
        /// Each builder call may return a new object, so the field is reassigned every time to keep
        /// the chain.
        /// </summary>
        private ITelemetryPayload payload;

        public CaseServiceInfo()
        {
            payload = new TelemetryPayload()
            .WithScenario("diagnostics")
            .WithMessageIdentifier("ecaseinfo");
        }

        public void AppendAdditionalInfo(string key, string value, bool isHashed = false)
        {
            if (isHashed)
            {
                // If WithKeyAndHashedValue returns an ITelemetryPayload that is not a
                // TelemetryPayload, the cast yields null and later calls throw.
                payload = payload.WithKeyAndHashedValue(key, value) as TelemetryPayload;
            }
            else
            {
                payload = payload.WithKeyAndValue(key, value) as TelemetryPayload;

            }
        }

        public void CaseServiceInfoDispatch()
        {
            // After dispatch the field holds whatever Dispatch returns, so appending or
            // dispatching again depends on that result.
            payload = payload.Dispatch() as TelemetryPayload;
        }
    }
}
