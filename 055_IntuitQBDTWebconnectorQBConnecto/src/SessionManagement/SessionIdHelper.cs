/*
 * Builds session keys and reads qbXML iterator attributes to decide whether a session is created,
 * kept or ended around iterator requests and replies. Each parser looks only at the first element
 * inside QBXMLMsgsRq or QBXMLMsgsRs. On any exception it logs and falls back to its defaults, so
 * parse errors do not propagate to callers.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using Intuit.QBDT.Webconnector.Logger;

namespace Intuit.QBDT.Webconnector.QBConnector.SessionManagement
{
    // Different strings used in parsing request/response
    public static class SessionIdHelper
    {
        private const string Iterator = "iterator";
        private const string QBXMLMsgRequest = "QBXMLMsgsRq";
        private const string QBXMLMsgResponse = "QBXMLMsgsRs";
        private const string IteratorID = "iteratorID";
        private const string IteratorStart = "Start";
        private const string IteratorContinue = "Continue";
        private const string IteratorStop = "Stop";
        private const string QBXMLMsgsResponse = "QBXMLMsgsRs";
        private const string IteratorRemainingCount = "iteratorRemainingCount";

        /// <summary>
        /// Concatenates with no separator; for example AppId "App" and RealmId "R1" give "AppR1",
        /// and an empty RealmId leaves just the AppId.
        /// </summary>
        public static string GetSessionId(QBConnectionData data)
        {
            return $"{data.AppId}{data.RealmId}";
        }

        /// <summary>
        /// Returns (endSession, createNewSession, iteratorId). No iterator attribute or a parse
        /// failure gives (true, false, ""). Start gives (true, true, "") and Continue gives (false,
        /// true, id). Stop gives (false, false, id), where id is null if the iteratorID attribute
        /// is missing.
        /// </summary>
        public static (bool,bool,string) StartNewSessionValue(string strReq)
        {
            bool endSession = true;
            bool createNewSession = false;
            string retiteratorId = "";

            try
            {

                // Element finds QBXMLMsgsRq only as a direct child of the root; if it is absent,
                // the HasElements call throws and the catch returns the defaults.
                XElement xmlreq = XElement.Parse(strReq).Element(QBXMLMsgRequest);

                if (xmlreq.HasElements)
                {

                    // Descendants runs in document order, so First is the first request element,
                    // whose attributes carry the iterator mode.
                    var xmlreqRoot = xmlreq.Descendants().First();
                    var xmlreqvalue = xmlreqRoot.Attribute(Iterator);


                    if (xmlreqvalue != null)
                    {
                        // if new iterator request is sent, a new session needs to be created
                        if (xmlreqvalue.Value == IteratorStart)
                        {
                            createNewSession = true;
                        }

                        // if Iterator is continuing for an iterator request is sent, 
                        // use the existing session and don't end the session
                        else if (xmlreqvalue.Value == IteratorContinue)
                        {
                            createNewSession = true;
                            retiteratorId = xmlreqRoot.Attribute(IteratorID)?.Value;
                            endSession = false;
                        }

                        // if Iterator is finished for an iterator request is sent, 
                        // use the existing session and don't end the session
                        else if (xmlreqvalue.Value == IteratorStop)
                        {
                            retiteratorId = xmlreqRoot.Attribute(IteratorID)?.Value;
                            endSession = false;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Error("StartNewSessionValue: Error", ex);
            }

            return (endSession, createNewSession, retiteratorId);
        }

        /// <summary>
        /// Leaves endSession unchanged when there is no iteratorRemainingCount or the reply cannot
        /// be parsed. Otherwise "25" sets false and "0" sets true, while a non-numeric count throws
        /// FormatException into the catch.
        /// </summary>
        public static void EndSessionValue(string strRes, ref bool endSession)
        {
            try
            {
                XElement xmlres = XElement.Parse(strRes).Element(QBXMLMsgsResponse);

                if (xmlres.HasElements)
                {
                    var xmlresvalue = xmlres.Descendants().First().Attribute(IteratorRemainingCount);

                    if (xmlresvalue != null)
                    {
                        if (Int32.Parse(xmlresvalue.Value) != 0)
                        {
                            // if Iterator is continuing don't end the session
                            endSession = false;
                        }
                        else if(Int32.Parse(xmlresvalue.Value) == 0)
                        {
                            // if Iterator is done, end the session
                            endSession = true;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Error("EndSessionValue: Error", ex);
            }
        }

        /// <summary>
        /// Overwrites retiteratorId only when the first reply element has an iteratorID attribute,
        /// so a caller's earlier value survives replies without one.
        /// </summary>
        public static void ExtractIteratorId(string xmlresponse, ref string retiteratorId)
        {
            try
            {
                XElement xmlres = XElement.Parse(xmlresponse).Element(QBXMLMsgResponse);

                if (xmlres.HasElements)
                {
                    var xmlresvalue = xmlres.Descendants().First().Attribute(IteratorID);

                    if (xmlresvalue != null)
                    {
                       retiteratorId = xmlresvalue.Value;
                       Log.Debug($"IteratorID in response {retiteratorId}");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception", ex);
            }
        }
    }
}
