/*
 * Dispatch puts GetUid's result into the basic data under "uid".
 */
namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    public interface IApplicationUidProvider
    {
        string GetUid();

        void EnsureAvailable();
    }
}
