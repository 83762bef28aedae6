/*
 * Builds AccessPointConfiguration objects from AccessPointConfiguration elements, each holding an
 * AccessPointId attribute and the RecommendationSource entries found beneath it. The constructor
 * passes the id to CommonUtils.EnsureNotNull and throws on a null or empty source list. Nothing
 * here catches exceptions, so one that occurs while building any element leaves
 * FromXElementToAccessPointList.
 */
namespace Intuit.FenriVex.RecommendationsLib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class AccessPointConfiguration
    {
        public AccessPointConfiguration(string accessPointId, IList<RecommendationSource> recommendationSources)
        {
            CommonUtils.EnsureNotNull(accessPointId, "AccessPointId");
            this.EnsureNoSource(recommendationSources, "RecommendationSources");
            this.AccessPointId = accessPointId;
            this.RecommendationSources = recommendationSources;
        }

        public string AccessPointId { get; private set; }

        public IList<RecommendationSource> RecommendationSources { get; private set; }

        public static IList<AccessPointConfiguration> FromXElementToAccessPointList(XElement serializedAPConfigList)
        {
            // Descendants matches at any depth below the given element, not only direct children.
            return serializedAPConfigList.Descendants("AccessPointConfiguration")
                .Select(apConfig => FromXElement(apConfig))
                .Where(r => r != null)
                .ToList();
        }

        private static AccessPointConfiguration FromXElement(XElement xElement)
        {
            var accessPointId = GetStringValueOfAttribute(xElement, "AccessPointId");
            IList<RecommendationSource> recommendationSources = null;

            // Each source comes from RecommendationSource.FromXElement; the Where filter removes
            // any null result before the constructor's count check.
            recommendationSources = xElement.Descendants("RecommendationSource")
                .Select(recSouce => RecommendationSource.FromXElement(recSouce))
                .Where(r => r != null)
                .ToList();

            return new AccessPointConfiguration(accessPointId, recommendationSources);
        }

        private static string GetStringValueOfAttribute(XElement xElement, string attributeName)
        {
            // Returns null for a missing attribute, so the constructor's EnsureNotNull check sees
            // it under the AccessPointId name.
            if (null == xElement.Attribute(attributeName))
            {
                return null;
            }

            return xElement.Attribute(attributeName).Value;
        }

        private void EnsureNoSource(IList<RecommendationSource> recommendationSources, string parameterName)
        {
            if (recommendationSources == null)
            {
                throw new ArgumentNullException(parameterName);
            }

            // An empty list is rejected with the same ArgumentNullException as a null one, so
            // every access point needs at least one source.
            if (recommendationSources.Count == 0)
            {
                throw new ArgumentNullException(parameterName);
            }
        }
    }
}
