/*
 * Feature identifiers stored as ushort, queried through IProPrdListINI.IsFeatureEnabled.
 */
namespace Intuit.Applications.ProSeries.Utils.Ini.Enums
{
    public enum ProPrdListFeatures : ushort
    {
        eTelemetry = 68
    }
}
