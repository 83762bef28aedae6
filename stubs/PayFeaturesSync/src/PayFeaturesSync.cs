// Stands in for the pay features sync (PayFeaturesSync) (namespace PayFeaturesSync): a plain stand-in for the product's
// screen/service assembly that the features bridge (040) drives. It keeps the request the host sets up (URL
// parameters, post data, interval) until its resources are freed; nothing is sent from here (no service), the set-up
// and the freeing are recorded in ScreenCalls.log.
namespace PayFeaturesSync
{
    public static class PayFeaturesSync
    {
        public static string UrlParams { get; private set; }

        public static string PostData { get; private set; }

        public static string Interval { get; private set; }

        public static void SetHttpWebRequestParams(string urlParams, string postData, string interval)
        {
            UrlParams = urlParams;
            PostData = postData;
            Interval = interval;
            ScreenCalls.Record("PayFeaturesSync.SetHttpWebRequestParams", urlParams, interval);
        }

        public static void FreeAllResources()
        {
            UrlParams = PostData = Interval = null;
            ScreenCalls.Record("PayFeaturesSync.FreeAllResources");
        }
    }
}
