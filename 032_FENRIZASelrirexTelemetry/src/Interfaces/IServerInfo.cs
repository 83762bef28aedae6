/*
 * Declares key/value appending and an asynchronous report of protocol details.
 */
namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    public interface IServerInfo
    {
        void AppendAdditionalInfo(string key, string value);

        void ReportServerProtocolDetailsToServiceAsync();
    }
}
