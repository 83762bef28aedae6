/*
 * Argument guards that throw ArgumentNullException carrying the given name, plus a reader for an
 * XML child element's text.
 */
using System;
using System.Xml.Linq;

namespace Intuit.FenriVex.RecommendationsLib
{
    internal class CommonUtils
    {
        public static void EnsureNotNull(string id, string parameterName)
        {
            // Whitespace-only strings also fail, so "  " throws just as null does.
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentNullException(parameterName);
            }
        }

        public static string GetStringValueOfChildElement(XElement parent, string childElementName)
        {
            // Returns null rather than throwing when the child element is absent.
            return parent.Element(childElementName) == null ? null : parent.Element(childElementName).Value;
        }

        public static void EnsureNotNull<T>(T obj, string objName)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(objName);
            }
        }
    }
}
