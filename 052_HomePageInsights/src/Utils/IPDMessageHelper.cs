/*
 * Reads placement-configuration XML along fixed element paths and performs HTTP GET calls. One
 * routine adds a value attribute to each AceVariable element, using values fetched from QBProxy.
 * Another takes the first HTMLWidgetConfiguration and builds a request uri and post data from it.
 * A third returns a response body. Every routine catches its own exceptions, logs them, and
 * returns an empty string or false instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace HomePageInsights.Utils
{
    class IPDMessageHelper
    {

#region Static Field

        public static string url = string.Empty;

#endregion

#region Static Function

        /// <summary>
        ///  This method will include the ACE Value in a xml string.  
        /// </summary>
        /// <param name="xmlString">Input XML</param>
        #region FillACEVariablesInXML 

        public static String FillACEVariablesInXML(String xmlString)
        {
            String retVal = String.Empty;
            try
            {
                XDocument xdoc = XDocument.Parse(xmlString);

                // A missing level in this chain yields an empty sequence, so the document comes
                // back reformatted but otherwise unchanged.
                var xAceVariableList = from c in xdoc.Elements("PlacementConfigurationDB").Elements("PlacementList").Elements("Placement").Elements("PlacementConfiguration").Elements("WidgetConfiguration").Elements("HTMLWidgetConfiguration").Elements("AceVariableList").Elements("AceVariable")
                                       select c;


                foreach (var val in xAceVariableList)
                {
                    // A variable without a name attribute makes .Value throw, and the catch then
                    // turns the whole result into an empty string.
                    var strval = QBProxy.GetACEValue(val.Attribute("name").Value);
                    
                    if (strval == string.Empty)
                    {
                        strval = "invalid variable";
                    }
                    XAttribute xAttr = new XAttribute("value", strval);
                    // Adding a value attribute to an element that already has one throws, which
                    // also empties the result.
                    val.Add(xAttr);
                }

                
                // XDocument.ToString omits any XML declaration.
                retVal = xdoc.ToString();

            }
            catch (Exception ex)
            {
                // Any failure discards values already attached, so callers see only an empty
                // string.
                retVal = string.Empty;

                ManagedCommon.Utils.Tracing.TraceMessage.Error("IPDMessageHelper::FillACEVariablesInXML - Unable to parse XML file " + ex);
            }

            return retVal;
        }

        #endregion

        /// <summary>
        /// This will send http get request and return the response body as a string.
        /// </summary>
        /// <param name="uri"></param>
        #region SendHttpGetRequest

        public static String SendHttpGetRequest(String uri, Int32 timeOut)
        {
            String retVal = string.Empty;
            try
            {
                HttpWebRequest _webRequest = (HttpWebRequest)WebRequest.Create(uri);

                _webRequest.ContentType = "*/*";
                _webRequest.Method = "GET";
                // HttpWebRequest.Timeout is in milliseconds.
                _webRequest.Timeout = timeOut;

                // GetResponse throws for error status codes, so error response bodies are never
                // returned, only an empty string.
                using (WebResponse response = _webRequest.GetResponse())
                {
                    using (StreamReader _streamReader = new StreamReader(response.GetResponseStream()))
                    {
                        retVal = _streamReader.ReadToEnd();

                    }
                }




            }
            catch (Exception ex)
            {
                retVal = string.Empty;
                ManagedCommon.Utils.Tracing.TraceMessage.Error("IPDMessageHelper::SendHttpGetRequest - Unable to get http response" + ex);
            }

            return retVal;
        }


        #endregion

        public static Boolean PopulateUriAndPostData(String xmlDataString,out String Uri,out String postData)
        {
            Boolean retVal = false;
            try
            {
                                    

                // First throws when no HTMLWidgetConfiguration exists, giving false with both
                // outputs empty.
                XElement xEle = ((from c in XDocument.Parse(xmlDataString).Elements("PlacementConfigurationDB").Elements("PlacementList").Elements("Placement").Elements("PlacementConfiguration").Elements("WidgetConfiguration").Elements("HTMLWidgetConfiguration")
                                  select c).First());
                xEle.Attribute("uri").Value = xEle.Attribute("uri").Value + "?src=HomePageInsights";

                Uri = xEle.Attribute("uri").Value;
                


                // Serializing after the edit means the post data carries the suffixed uri; only
                // this element is sent, not the whole document.
                postData = "<?xml version=\"1.0\" ?>" + xEle.ToString();

                retVal = true;
            }
            catch (Exception ex)
            {
                // Both out parameters must be assigned on every path, so failure sets them to
                // empty strings.
                postData = String.Empty;
                Uri = String.Empty;

                ManagedCommon.Utils.Tracing.TraceMessage.Error("IPDMessageHelper::SendHttpGetRequest - Unable to get http response" + ex);
            }
            return retVal;
        }


#endregion

    }
}
