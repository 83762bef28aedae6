/*
 * Outcome of a load; a provider starts at InvalidProviderStatus.
 */
namespace Intuit.FenriVex.RecommendationsLib.Interfaces
{
    public enum ProviderStatus
    {
        InvalidProviderStatus,
        InvalidRecParameter,
        Succeeded,
        Failed
    }
}
