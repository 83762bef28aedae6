/*
 * Declares one read-only string property, PersistPathVersionIndependent.
 */
namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    public interface IApplicationInfo
    {
        string PersistPathVersionIndependent { get; }
    }
}
