/*
 * Parses an XML access point list into a case-insensitive lookup of AccessPointConfiguration
 * objects keyed by AccessPointId. It also reads a fingerprint-service timeout from the same
 * document. FromXml is the only way to fill the collection: it creates an empty instance and calls
 * LoadAccessPoints, which sets the timeout first and then hands element parsing to
 * AccessPointConfiguration. GetValueOfChildElement turns a child element's text into a typed value
 * and falls back to a default when the text is absent or fails to convert.
 */
namespace Intuit.FenriVex.RecommendationsLib
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using Intuit.FenriVex.RecommendationsLib.Interfaces;

    public class AccessPointCollection
    {
        /// <summary>
        /// Used when the timeout element is missing, empty or not an integer.
        /// </summary>
        private static readonly TimeSpan DefaultFingerprintServerTimeout = TimeSpan.FromSeconds(5);

        private Dictionary<string, AccessPointConfiguration> accessPoints;

        public AccessPointCollection()
        {
            // Ordinal ignore-case keys, so "Main" and "MAIN" address the same entry.
            this.accessPoints = new Dictionary<string, AccessPointConfiguration>(StringComparer.OrdinalIgnoreCase);
        }

        public TimeSpan FingerprintServerTimeout { get; private set; }

        public static AccessPointCollection FromXml(string accessPointConfigurationList)
        {
            var accessPointCollection = new AccessPointCollection();
            accessPointCollection.LoadAccessPoints(accessPointConfigurationList);
            return accessPointCollection;
        }

        public AccessPointConfiguration GetAccessPointById(string accessPointId)
        {
            // An id that was never loaded throws KeyNotFoundException from the dictionary indexer.
            return this.accessPoints[accessPointId];
        }

        public int GetNoOfAccessPoints()
        {
            return this.accessPoints.Count;
        }

        private void LoadAccessPoints(string accessPointConfigurationList)
        {
            var accessPointsRoot = XDocument.Parse(accessPointConfigurationList);
            // Example: a FingerPrintsRequestTimeOutInSec value of "12" gives 12 seconds, while
            // "abc" makes int.Parse throw, which is logged and yields the 5 second default.
            this.FingerprintServerTimeout = this.GetValueOfChildElement<TimeSpan>(
                accessPointsRoot.Element("AccessPoints"),
                "FingerPrintsRequestTimeOutInSec",
                DefaultFingerprintServerTimeout,
                (str) => TimeSpan.FromSeconds(int.Parse(str, CultureInfo.InvariantCulture)));

            var accessPointList = AccessPointConfiguration.FromXElementToAccessPointList(accessPointsRoot.Element("AccessPoints"));
            for (var i = 0; i < accessPointList.Count(); i++)
            {
                // Indexer assignment rather than Add, so a repeated id (compared ignoring case)
                // replaces the earlier entry instead of throwing.
                this.accessPoints[accessPointList[i].AccessPointId] = accessPointList[i];
            }
        }

        private T GetValueOfChildElement<T>(XElement parent, string childElementName, T defaultValue, Func<string, T> converter)
        {
            var valueString = CommonUtils.GetStringValueOfChildElement(parent, childElementName);

            // Null or empty text skips the converter entirely, so no warning is logged for an
            // absent element.
            if (string.IsNullOrEmpty(valueString))
            {
                return defaultValue;
            }

            T result = defaultValue;
            var logger = Factory.GetInstance<ILogger>();
            try
            {
                result = converter(valueString);
            }
            catch (Exception ex)
            {
                logger.LogWarning("AccessPointColection", "An error occurred while reading value for element:{0}; Defaulting to {1}; Error:{2}", childElementName, defaultValue, ex.ToString());
            }

            return result;
        }
    }
}
