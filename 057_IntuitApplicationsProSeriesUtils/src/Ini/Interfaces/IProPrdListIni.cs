/*
 * Reports whether a given ProPrdListFeatures value is enabled.
 */
using Intuit.Applications.ProSeries.Utils.Ini.Enums;


namespace Intuit.Applications.ProSeries.Utils.Ini.Interfaces
{
    public interface IProPrdListINI
    {
        bool IsFeatureEnabled(ProPrdListFeatures eFeature);
    }
}
