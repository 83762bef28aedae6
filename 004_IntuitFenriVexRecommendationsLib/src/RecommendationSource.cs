/*
 * Describes one recommendation source of an access point: an id taken from its Context child, a
 * Name attribute, and the Parameter elements beneath it. AccessPointConfiguration calls
 * FromXElement once for each RecommendationSource element.
 */
namespace Intuit.FenriVex.RecommendationsLib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Intuit.FenriVex.RecommendationsLib.Interfaces;

    public class RecommendationSource
    {
        public RecommendationSource(string id, string recommendationSourceName, IList<Parameter> parameterIdentifiers)
        {
            CommonUtils.EnsureNotNull(id, "Id");
            CommonUtils.EnsureNotNull(recommendationSourceName, "RecommendationSourceName");

            this.Id = id;
            this.ParameterIdentifiers = parameterIdentifiers;
            this.RecommendationSourceName = recommendationSourceName;
        }

        public string Id { get; private set; }

        public string RecommendationSourceName { get; private set; }

        public IList<Parameter> ParameterIdentifiers { get; private set; }

        public static RecommendationSource FromXElement(XElement xElement)
        {
            // Without a Context child, Element returns null and the attribute lookup throws
            // NullReferenceException, which propagates to the caller.
            var id = GetStringValueOfAttribute(xElement.Element("Context"), "Id");
            var name = GetStringValueOfAttribute(xElement, "Name");
            // Not filtered, so a Parameter element that fails to parse leaves a null entry in the
            // list.
            var parameters = xElement.Descendants("Parameter").Select<XElement, Parameter>(param => Parameter.FromXElement(param)).ToList();

            return new RecommendationSource(id, name, parameters);
        }

        private static string GetStringValueOfAttribute(XElement xElement, string attributeName)
        {
            if (null == xElement.Attribute(attributeName))
            {
                return null;
            }

            return xElement.Attribute(attributeName).Value;
        }
    }
}
