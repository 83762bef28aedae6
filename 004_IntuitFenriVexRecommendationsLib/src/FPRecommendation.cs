/*
 * Parses a recommendation list returned by the fingerprint service into FPRecommendation objects
 * and carries each item's click-feedback hook. FromXml selects every recommendation element and
 * FromXElement reads its child values to build an instance. An element that throws is logged and
 * dropped rather than failing the whole list. After parsing, the owning engine installs a feedback
 * delegate through SetFeedbackDelegate, and OnClick then hands the item's feedback URI to that
 * delegate.
 */
namespace Intuit.FenriVex.RecommendationsLib
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using Intuit.FenriVex.RecommendationsLib.Consumer;
    using Intuit.FenriVex.RecommendationsLib.Interfaces;

    public class FPRecommendation : Recommendation
    {
        private Action<string> feedbackDelegate;

        public override void OnClick()
        {
            // Does nothing unless both the feedback URI and a delegate are present, so an item
            // without a url element is inert on click.
            if (this.FeedbackUri != null && this.feedbackDelegate != null)
            {
                this.feedbackDelegate(this.FeedbackUri.ToString());
            }
        }

        public void SetFeedbackDelegate(Action<string> feedbackDelegate)
        {
            this.feedbackDelegate = feedbackDelegate;
        }

        public static IList<Recommendation> FromXml(string serializedRecommendationList)
        {
            var xDocumentRecommendations = XDocument.Parse(serializedRecommendationList);
            return xDocumentRecommendations.Descendants("recommendation")
                .Select(recommendation => FromXElement(recommendation))
                .Where(r => r != null)
                .ToList();
        }

        private static Recommendation FromXElement(XElement xElement)
        {
            var logger = Factory.GetInstance<ILogger>();
            Recommendation recommendation = null;
            try
            {
                var id = CommonUtils.GetStringValueOfChildElement(xElement, "id");
                var action = CommonUtils.GetStringValueOfChildElement(xElement, "action");
                var content = CommonUtils.GetStringValueOfChildElement(xElement, "content");
                var creative = CommonUtils.GetStringValueOfChildElement(xElement, "creative");
                var product = CommonUtils.GetStringValueOfChildElement(xElement, "product");
                var score = FloatFromChildElement(xElement, "score", 0f);
                var takeOver = BoolFromChildElement(xElement, "takeover", false);
                var feedbackUriString = CommonUtils.GetStringValueOfChildElement(xElement, "url");
                Uri url = null;
                // A blank url leaves the URI null; a relative or malformed one makes the Uri
                // constructor throw, which drops the whole recommendation.
                if (!string.IsNullOrWhiteSpace(feedbackUriString))
                {
                    url = new Uri(feedbackUriString);
                }

                recommendation = new FPRecommendation(id, action, content, creative, product, score, takeOver, url);
            }
            catch (Exception ex)
            {
                // Any exception from reading values or constructing the item is logged here, and
                // the method returns null for this element.
                logger.LogError("Recommendation", "Error during creating Recommendation :{0}", ex.ToString());
            }

            return recommendation;
        }

        public FPRecommendation(string id, string action, string content, string creative)
        {
            CommonUtils.EnsureNotNull(id, "id");
            CommonUtils.EnsureNotNull(action, "action");
            CommonUtils.EnsureNotNull(content, "content");

            this.Id = id;
            this.Action = action;
            this.Content = content;
            this.Creative = creative;
            this.Score = 0f;
            this.Takeover = false;
            // ImagePath mirrors Creative, just as the longer constructor makes ToolTip mirror
            // Product and sets Visibility to Takeover's text, "True" or "False".
            this.ImagePath = this.Creative;
        }

        public FPRecommendation(string id, string action, string content, string creative, string product, float score, bool takeover, Uri feedbackUri)
            : this(id, action, content, creative)
        {
            this.Product = product;
            this.Score = score;
            this.Takeover = takeover;
            this.FeedbackUri = feedbackUri;
            this.ToolTip = this.Product;
            this.Visibility = this.Takeover.ToString();
        }

        private static float FloatFromChildElement(XElement recommendation, string childElementName, float defaultValue)
        {
            var stringValue = CommonUtils.GetStringValueOfChildElement(recommendation, childElementName);

            float value = defaultValue;

            if (!string.IsNullOrEmpty(stringValue))
            {
                // Invariant culture: "0.75" parses as 0.75 while "0,75" fails; on failure TryParse
                // writes 0, which equals the default passed here.
                float.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }

            return value;
        }

        private static bool BoolFromChildElement(XElement recommendation, string childElementName, bool defaultValue)
        {
            var stringValue = CommonUtils.GetStringValueOfChildElement(recommendation, childElementName);

            bool value = defaultValue;

            if (!string.IsNullOrEmpty(stringValue))
            {
                // bool.TryParse accepts "true" or "False" in any casing; "1" or "yes" fail and
                // yield false.
                bool.TryParse(stringValue, out value);
            }

            return value;
        }
    }
}
