/*
 * Fetches recommendations by POSTing form-encoded parameters to the fingerprint service and
 * parsing the XML reply into FPRecommendation items, then sends click feedback back over the same
 * transport. GetRecommendations builds the URL from a format string, encodes the parameters and
 * calls the replaceable PostToServiceHandler. It then wires each result's feedback delegate to
 * PostFeedbackAsync. The encoded body is kept in postContent, so a later click posts the body of
 * the most recent GetRecommendations call to the feedback URI. Feedback runs on a BackgroundWorker
 * so a click does not wait for the network.
 */
namespace Intuit.FenriVex.RecommendationsLib
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Text;
    using Intuit.FenriVex.RecommendationsLib.Consumer;
    using Intuit.FenriVex.RecommendationsLib.Interfaces;

    public class FPRecommendationEngine : IRecommendationEngine
    {
        /// <summary>
        /// 30000 ms, used only for feedback posts; recommendation requests use the constructor's
        /// timeout.
        /// </summary>
        private readonly int defaultTimeoutForPostingFeedback = (int)TimeSpan.FromSeconds(30).TotalMilliseconds;
        private string fingerPrintsServiceUri;
        private TimeSpan fingerPrintsServiceTimeout;
        private ILogger logger;
        /// <summary>
        /// Shared between requests and feedback, and overwritten on each GetRecommendations call.
        /// </summary>
        private string postContent;
        /// <summary>
        /// Takes URI, timeout in milliseconds and request body, and returns the response text; it
        /// defaults to PostToServiceHandlerDefault and can be swapped through
        /// SetPostToServiceHandler.
        /// </summary>
        private Func<string, int, string, string> PostToServiceHandler;

        public FPRecommendationEngine(string fingerPrintsServiceUri, TimeSpan fingerPrintsServiceTimeout)
        {
            CommonUtils.EnsureNotNull(fingerPrintsServiceUri, "FingerPrintsServiceUri");
            CommonUtils.EnsureNotNull(fingerPrintsServiceTimeout, "FingerPrintsServiceTimeout");

            this.fingerPrintsServiceUri = fingerPrintsServiceUri;
            this.fingerPrintsServiceTimeout = fingerPrintsServiceTimeout;
            this.logger = Factory.GetInstance<ILogger>();
            this.PostToServiceHandler = this.PostToServiceHandlerDefault;
        }

        /// <summary>
        /// Fixed value; GetRecommendations blocks on a synchronous HTTP call.
        /// </summary>
        public EngineThreadSupport ThreadSupport { get { return EngineThreadSupport.BackGround; } }

        public void SetPostToServiceHandler(Func<string, int, string, string> postToServiceHandler)
        {
            this.PostToServiceHandler = postToServiceHandler;
        }

        public virtual ProviderStatus GetRecommendations(string recommendationContextId, IDictionary<string, string> reParameters, out IList<Recommendation> recommendations)
        {
            var providerStatus = ProviderStatus.InvalidProviderStatus;
            recommendations = null;
            CommonUtils.EnsureNotNull(recommendationContextId, "RecommendationContextId");
            // Runs before the try, so exceptions from the null check or URI formatting reach the
            // caller instead of becoming ProviderStatus.Failed.
            var serviceUri = this.GetServiceUri(recommendationContextId);
            // Example: a 5 second TimeSpan becomes 5000 ms; the cast truncates fractional
            // milliseconds.
            var timeout = (int)this.fingerPrintsServiceTimeout.TotalMilliseconds;

            try
            {
                this.postContent = ConvertDictionaryToPostContent(reParameters);

                var response = this.PostToServiceHandler(serviceUri, timeout, this.postContent);

                recommendations = this.ConvertToRecommendations(response);

                providerStatus = ProviderStatus.Succeeded;

                this.logger.LogInfo("FPRecommendationEngine", "Number of Recommendations received from FingerPrints :{0}", recommendations.Count.ToString());
            }
            catch (Exception ex)
            {
                // Any failure in posting, reading or parsing ends here; recommendations stays null
                // when the post or the parse threw.
                providerStatus = ProviderStatus.Failed;
                this.logger.LogError("FPRecommendationEngine", "Error : Error in getting Recommendations from FingerPrints; Exception:{0}", ex.ToString());
            }

            return providerStatus;
        }

        private string GetServiceUri(string recommendationContextId)
        {
            // The configured URI is a format string: "svc/{0}" with context id "abc" gives
            // "svc/abc".
            return string.Format(this.fingerPrintsServiceUri, recommendationContextId);
        }

        private void PostFeedbackAsync(string feedbackUri)
        {
            try
            {
                var worker = new BackgroundWorker();
                // The lambda captures feedbackUri; PostFeedback catches its own exceptions, so
                // errors on the worker thread are only logged.
                worker.DoWork += (sender, args) =>
                {
                    this.PostFeedback(feedbackUri);
                };

                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                this.logger.LogError("FPRecommendationEngine", "Error in creating BackgroundWorker; Exception:{0}", ex.ToString());
            }
        }

        private void PostFeedback(string feedbackUri)
        {
            try
            {
                this.logger.LogInfo("FPRecommendationEngine", "Posting feedback URI starts...", null);
                // The response text is discarded; only the start, the end or an error is logged.
                this.PostToServiceHandler(feedbackUri, this.defaultTimeoutForPostingFeedback, this.postContent);
                this.logger.LogInfo("FPRecommendationEngine", "Posting feedback URI end.", null);
            }
            catch (Exception ex)
            {
                this.logger.LogError("FPRecommendationEngine", "Error Posting feedback URI; Exception:{0}", ex.ToString());
            }
        }

        private string PostToServiceHandlerDefault(string serviceUri, int timeout, string postContent)
        {
            string response = null;

            var request = WebRequest.Create(serviceUri) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // HttpWebRequest.Timeout is in milliseconds; a non-success HTTP status makes
            // GetResponse throw WebException, which the caller handles.
            request.Timeout = timeout;

            using (var stream = request.GetRequestStream())
            {
                byte[] requestBody = Encoding.UTF8.GetBytes(postContent);
                stream.Write(requestBody, 0, requestBody.Length);
            }

            using (var webResponse = request.GetResponse())
            {
                using (var reader = new StreamReader(webResponse.GetResponseStream()))
                {
                    response = reader.ReadToEnd();
                }
            }
            return response;
        }

        private IList<Recommendation> ConvertToRecommendations(string response)
        {
            IList<Recommendation> recommendations = FPRecommendation.FromXml(response);
            foreach (Recommendation rec in recommendations)
            {
                FPRecommendation fprec = rec as FPRecommendation;
                if (fprec != null)
                {
                    // The method group converts to Action<string>, tying each item's OnClick to
                    // this engine instance and its current postContent.
                    fprec.SetFeedbackDelegate(this.PostFeedbackAsync);
                }
            }

            return recommendations;
        }

        private static string ConvertDictionaryToPostContent(IDictionary<string, string> postParameters)
        {
            if (postParameters == null || postParameters.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<string, string> param in postParameters)
            {
                // Example: { q: "x y", n: "1" } builds "q=x%20y&n=1&" before the trim; a null or
                // empty value yields "key=". Pairs follow the dictionary's enumeration order.
                stringBuilder.AppendFormat("{0}={1}&", EscapeDataString(param.Key), EscapeDataString(param.Value));
            }
            // Drops the separator after the last pair; escaped values never end in a raw '&'.
            return stringBuilder.ToString().TrimEnd('&');
        }

        private static readonly string[] UriRfc3986CharsToEscape = new[] { "!", "*", "'", "(", ")" };

        private static string EscapeDataString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // Escape the string as Data, which will take care of reserved chars.
            var result = new StringBuilder(Uri.EscapeDataString(value));

            // Uri.EscapeDataString() does not escape the reserved chars listed below.
            // These chars should be escaped when used as data.
            //       !  *  '  (  )
            // ref : http://tools.ietf.org/html/rfc3986#section-2.2
            for (int i = 0; i < UriRfc3986CharsToEscape.Length; ++i)
            {
                // Example: "a(b)!" becomes "a%28b%29%21" whether or not the runtime's
                // Uri.EscapeDataString already escaped these characters.
                result.Replace(UriRfc3986CharsToEscape[i], Uri.HexEscape(UriRfc3986CharsToEscape[i][0]));
            }

            return result.ToString();
        }
    }
}
