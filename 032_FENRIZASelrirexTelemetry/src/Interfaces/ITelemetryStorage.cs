/*
 * Declares no members, so it carries no contract beyond its type.
 */
namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    public interface ITelemetryStorage
    {
    }
}
