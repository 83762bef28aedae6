/*
 * Represents one named parameter together with its source, parsed from the Name and Source
 * attributes of a Parameter element. FromXElement catches every exception from reading and
 * construction, logs a warning and returns null instead.
 */
namespace Intuit.FenriVex.RecommendationsLib
{
    using System;
    using System.Xml.Linq;
    using Intuit.FenriVex.RecommendationsLib.Interfaces;

    public class Parameter
    {
        public Parameter(string name, string source)
        {
            CommonUtils.EnsureNotNull(name, "Name");
            CommonUtils.EnsureNotNull(source, "Source");

            this.Name = name;
            this.Source = source;
        }

        public string Name { get; private set; }

        public string Source { get; private set; }

        public static Parameter FromXElement(XElement xElement)
        {
            var logger = Factory.GetInstance<ILogger>();
            Parameter param = null;
            try
            {
                var name = GetStringValueOfAttribute(xElement, "Name");
                var source = GetStringValueOfAttribute(xElement, "Source");
                // A missing attribute yields null, which goes to the constructor's EnsureNotNull
                // checks.
                param = new Parameter(name, source);
            }
            catch (Exception ex)
            {
                logger.LogWarning("AccessPointConfiguration", "Not able to create Parameter", ex.ToString());
            }

            // Null when construction failed; RecommendationSource keeps such nulls in its
            // parameter list.
            return param;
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
