// Stands in for ROAHelper's second hydration helpers (ROAHelper.Utils.HydrationV2: the hydrated-URL core), which the features bridge (040)
// imports. Declarations only so far.
namespace ROAHelper.Utils.HydrationV2
{
    public static class Core
    {
    }
}
