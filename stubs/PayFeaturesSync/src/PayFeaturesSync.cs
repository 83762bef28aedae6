// Stands in for the pay features sync (PayFeaturesSync) (namespace PayFeaturesSync): a plain stand-in for the product's
// screen/service assembly that the features bridge (040) drives. Nothing is sent from here (no service): the
// request the host sets up and the freeing are recorded in ScreenCalls.log.
namespace PayFeaturesSync
{
    public static class PayFeaturesSync
    {
        public static void SetHttpWebRequestParams(string urlParams, string postData, string interval)
        {
            ScreenCalls.Record("PayFeaturesSync.SetHttpWebRequestParams", urlParams, interval);
        }

        public static void FreeAllResources()
        {
            ScreenCalls.Record("PayFeaturesSync.FreeAllResources");
        }
    }
}
