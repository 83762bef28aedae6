/*
 * Sends tracking records and LogOLBError records off the UI thread. TrackInsightsUsingIpd and
 * LogOLBError build a string dictionary, store it in payload, and start a new BackgroundWorker.
 * DoWork joins the pairs as key=value separated by commas and posts them through QBProxy, and
 * RunWorkerCompleted detaches the handlers and clears payload. Static members hold the
 * session-wide sequence counter and a stopwatch for time between tab switches. sendCommand,
 * Authenticate, addRecordToTable and Params2Xml form an XML-over-HTTP path that renews the ticket
 * on two error codes. ReadPapyrusConfiguration reads the posting URL and logging switch from
 * configuration XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using HomePageInsights.Utils;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Model
{
    /// <summary>
    /// Sends tracking records on a BackgroundWorker; payload holds the pending record, which each
    /// worker is started with.
    /// </summary>
    public class SolreTecLogger
    {
        private const string qbUrl = "https://tracking.example";
        #region private members
        private Dictionary<string, string> payload;
        private string apptoken = string.Empty;
        private string dbid = string.Empty;
        private string _oLBErrorsTableId = string.Empty;
        private string _fISetupInfoTableId = string.Empty;
        private string ticket = string.Empty;
        private string tableId = string.Empty;
        private System.ComponentModel.BackgroundWorker bgWorker;
        private string papyrusURL = "https://reports.example/fspserver/api/v1.0/bankfeeds";
        /// <summary>
        /// Stays true unless ReadPapyrusConfiguration reads a LoggingEnabled value of zero, a
        /// negative value, or unparsable text. While it is false, DoWork posts nothing.
        /// </summary>
        private bool loggingEnabled = true;
        private QBProxy _proxyToQb = new QBProxy();
        #endregion

        public static long SequenceNumber = 1;
        public static long SessionId = 0;

        public SolreTecLogger()
        {
        }

        #region public properties
        public string AppToken
        {
            get { return apptoken; }
            set { apptoken = value; }
        }

        public string DBId
        {
            get { return dbid; }
            set { dbid = value; }
        }

        public string Ticket
        {
            get { return ticket; }
            set { ticket = value; }
        }

        public string OLBErrorsTableId
        {
            get { return _oLBErrorsTableId; }
            set { _oLBErrorsTableId = value; }
        }

        public string FISetupInfoTableId
        {
            get { return _fISetupInfoTableId; }
            set { _fISetupInfoTableId = value; }
        }
        #endregion

        #region SolreTec Operations
        public void LogOLBError(string fiName, int bid, int channelType, string errorCode, string tpAccountId, string description, string tpCustomerId, string tpCompanyId)
        {
            try
            {
                // Bid is 0 in current case..But still keep the code in place in case we decide to enable this in future
                this.payload = new Dictionary<string, string>();
                string FI = string.Empty;
                // Channel 0 is labelled "DC" and every other value "WC". For example, bid 0,
                // fiName "Bank" and channel 1 give "[WC]:[0]:Bank".
                string channelTypeString = (channelType == 0) ? "DC" : "WC";
                FI = string.Format("[{2}]:[{0}]:{1}", bid.ToString(), fiName, channelTypeString);
                this.payload.Add("FI", FI);

                // A null errorCode throws here. The outer catch logs the exception and nothing is
                // sent.
                this.payload.Add("ErrorCode", errorCode.ToString());
                // The match is a substring test, so a code such as "E9999" also includes the
                // description.
                if (errorCode.ToString().Contains("8888") || errorCode.ToString().Contains("9999"))
                {
                    this.payload.Add("Description", description);
                }
                this.payload.Add("CompanyFileId", tpCompanyId);

                // A fresh worker is created each call, so the IsBusy check is always false here; a
                // second call before completion replaces payload, but not the one of the running worker.
                bgWorker = new System.ComponentModel.BackgroundWorker();
                bgWorker.WorkerReportsProgress = true;
                bgWorker.WorkerSupportsCancellation = true;
                if (!bgWorker.IsBusy)
                {
                    ExecuteAsync(DoWork, RunWorkerCompleted, bgWorker);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("SolreTecLogger::LogOLBError - LogOLBError" + ex);
            }
        }

        private static Stopwatch _timerStopwatch = new Stopwatch();

        /// <summary>
        /// Restarts the stopwatch from zero. It is called after tab clicks, after resets, and after
        /// each elapsed-time read.
        /// </summary>
        public static void ResetActiveTimer()
        {
            _timerStopwatch.Reset();
            _timerStopwatch.Start();
        }

        /// <summary>
        /// Returns whole seconds as an invariant string and drops the fractional part; for example,
        /// 1 min 5.9 s gives "65". Whole days are ignored because only Hours, Minutes and Seconds
        /// are summed. The stopwatch then restarts, so the next call measures from this point.
        /// </summary>
        public static string GetElappedTime()
        {
            _timerStopwatch.Stop();
            var ts = _timerStopwatch.Elapsed;
            string secondsElapsed = (ts.Hours * 3600 + ts.Minutes * 60 + ts.Seconds).ToString(System.Globalization.CultureInfo.InvariantCulture);
            ResetActiveTimer();
            return secondsElapsed;
        }

        public static void ResetSequenceNumber()
        {
            SequenceNumber = 1;
        }

        /// <summary>
        /// Id 0 logs the time spent and then a HomePage tab click. Id 1 logs an Insights tab click.
        /// Any other id, including the default 2, logs nothing. Every path that does not throw
        /// restarts the timer, so the next interval is measured from this switch.
        /// </summary>
        public static void LogInsightsTabClickInfo(int id = 2)
        {
            try
            {
                switch (id)
                {
                    case 0:
                        // The inner try keeps a failure in the time-spent record from blocking the
                        // tab-click record that follows it.
                        try
                        {
                            // Time spent on HP/Insights, only relevant for switching from HomePage to Insights.
                            var trackingInfo = new TrackingInfo()
                            {
                                TrackingEvent = EventType.TimeSpentEvent,
                                GraphCarouselIndex = InsightsRepository.Instance.CarouselControlIndex,
                            };
                            TrackInsightsUsingIpd(trackingInfo);
                        }
                        catch (Exception exception)
                        {
                            TraceMessage.Error("SolreTecLogger::LogInsightsTabClickInfo Tracking Exception: " + exception);
                        }

                        TrackInsightsUsingIpd(new TrackingInfo { TrackingEvent = EventType.HomePageTabClicked });
                        break;
                    case 1:
                        TrackInsightsUsingIpd(new TrackingInfo { TrackingEvent = EventType.InsightsTabClicked });
                        break;
                    default:
                        break;
                }
                ResetActiveTimer();
            }
            catch (Exception exception)
            {
                TraceMessage.Error("SolreTecLogger::LogInsightsTabClickInfo - " + exception);
            }
        }

        public static void ResetTracker()
        {
            try
            {
                SolreTecLogger.ResetActiveTimer();
                SolreTecLogger.ResetSequenceNumber();
            }
            catch (Exception exception)
            {
                TraceMessage.Error("SolreTecLogger::ResetTracker exception - " + exception);
            }
        }

        /// <summary>
        /// Returns the dictionary handed to the worker. It returns null when GetDictionary returns
        /// null or when an exception is caught.
        /// </summary>
        public static Dictionary<string, string> TrackInsightsUsingIpd(TrackingInfo info)
        {
            try
            {
                var instance = SolreTecLoggerFactory.GetSolreTecLogger();
                // The shared singleton's payload is replaced; the worker is started with it.
                instance.payload = info.GetDictionary();
                if (instance.payload == null)
                {
                    return null;
                }

                // We should offload Tracking and not slow down UI thread.
                instance.bgWorker = new System.ComponentModel.BackgroundWorker()
                {
                    WorkerReportsProgress = true,
                    WorkerSupportsCancellation = true,
                };
                if (!instance.bgWorker.IsBusy)
                {
                    instance.ExecuteAsync(instance.DoWork, instance.RunWorkerCompleted, instance.bgWorker);
                    return instance.payload;
                }
            }
            catch (Exception exception)
            {
                TraceMessage.Error("TrackInsightsUsingIpd: Exception tracking data: " + exception);
            }
            return null;
        }
        #endregion

        #region private functions

        // Reference API link: http://www.solretec.com/db/main?a=dbpage&pagename=xml_api.htm#API_AddRecord
        private string sendCommand(string cmdName, string xmlRequest, string target)
        {
            // The target becomes the path segment after /db/: "main" for authentication, or a
            // table id when adding records.
            string request = string.Format("{0}/db/{1}", qbUrl, target);
            string rt = string.Empty;
            // The loop retries up to three times after a re-authentication. Any other nonzero
            // error code ends it with rt still empty.
            int retryCount = 0;
            try
            {
                do
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(request);
                    req.Method = "POST";
                    req.ContentType = "application/xml";
                    req.Headers.Add("SOLRETEC-ACTION", cmdName);
                    // ASCII encoding turns any non-ASCII character in the request into '?'.
                    byte[] reqData = Encoding.ASCII.GetBytes(xmlRequest);
                    Stream outStream = req.GetRequestStream();
                    outStream.Write(reqData, 0, reqData.Length);
                    outStream.Close();

                    // DTD processing is prohibited, so a response containing a DTD throws. The
                    // catch below then leaves the result empty.
                    XDocument resultNode = XDocument.Load(new XmlTextReader(req.GetResponse().GetResponseStream()) { DtdProcessing = DtdProcessing.Prohibit });

                    // int.Parse throws when the errcode element is missing or not numeric, which
                    // also ends with an empty result.
                    int errcode = int.Parse(resultNode.Element("qdbapi").Element("errcode").Value);

                    if (errcode == 0)
                    {
                        rt = resultNode.ToString(SaveOptions.DisableFormatting);
                        break;
                    }

                    // Error codes 22 and 4 trigger re-authentication. When it succeeds, the new
                    // ticket replaces the ticket element of the request before the request is sent
                    // again.
                    if ((errcode == 22 || errcode == 4) && Authenticate("tracker@example.com", "<PASSWORD>"))
                    {
                        // Update request with new tricket
                        var sr = new StringReader(xmlRequest);
                        resultNode = XDocument.Load(sr);
                        resultNode.Root.SetElementValue("ticket", Ticket);
                        // The rebuilt XML is stored back in xmlRequest, so the next pass posts the
                        // updated ticket.
                        xmlRequest = resultNode.ToString(SaveOptions.DisableFormatting);
                        retryCount++;
                        continue;
                    }

                    break;
                } while (retryCount < 3);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("SolreTecLogger::sendCommand - " + ex);
            }
            return rt;
        }

        private bool Authenticate(string userName, string password)
        {
            bool rt = false;

            try
            {
                StringDictionary sd = new StringDictionary();

                sd.Add("username", userName);
                sd.Add("password", password);
                // Asks for a ticket that lasts 8 hours.
                sd.Add("hours", "8");

                string sResult = this.sendCommand("API_Authenticate", Params2Xml(sd, false), "main");

                if (string.IsNullOrEmpty(sResult) == false)
                {
                    var sr = new StringReader(sResult);
                    XDocument resultNode = XDocument.Load(sr);

                    if (resultNode.Element("qdbapi").Element("errcode").Value == "0")
                    {
                        // Writes the field behind Ticket, which sendCommand reads when it rebuilds
                        // a retried request.
                        this.ticket = resultNode.Element("qdbapi").Element("ticket").Value;
                        rt = true;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("SolreTecLogger::Authenticate - " + ex);
            }

            return rt;
        }

        //Reference API link: http://www.solretec.com/db/main?a=dbpage&pagename=xml_api.htm#API_AddRecord
        private int addRecordToTable(string tableId, StringDictionary data)
        {
            // Stays 0 on any failure. Otherwise it holds the rid parsed from a successful
            // response.
            int rt = 0; // Create a new record
            try
            {
                string sResult = this.sendCommand("API_AddRecord", Params2Xml(data, true), tableId);

                if (string.IsNullOrEmpty(sResult) == false)
                {
                    var sr = new StringReader(sResult);
                    XDocument resultNode = XDocument.Load(sr);

                    if (resultNode.Element("qdbapi").Element("errcode").Value == "0")
                    {
                        int.TryParse(resultNode.Element("qdbapi").Element("rid").Value, out rt);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("SolreTecLogger::addRecordToTable - " + ex);
            }
            return rt;
        }

        /// <summary>
        /// Builds XML in one of two shapes under a Tracker root. With bFieldNames, each pair
        /// becomes a field element whose name attribute is the key. Without it, each key becomes
        /// its own child element. StringDictionary stores its keys in lowercase, so those names
        /// come out lowercase.
        /// </summary>
        private string Params2Xml(StringDictionary data, bool bFieldNames)
        {
            XDocument request = new XDocument();
            XElement root = new XElement("Tracker");

            if (data != null && data.Count > 0)
            {
                foreach (string key in data.Keys)
                {
                    if (bFieldNames)
                    {
                        root.Add(new XElement("field", new XAttribute("name", key), data[key]));
                    }
                    else
                    {
                        root.SetElementValue(key, data[key]);
                    }
                }
            }
            request.Add(root);
            // Requests that carry a password key are not traced. Every other request is logged at
            // info level.
            if (data == null || !data.ContainsKey("password"))
            {
                TraceMessage.Info("Tracking Info: " + request.ToString(SaveOptions.DisableFormatting));
            }
            return request.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Asks QBProxy for the configuration with a 5000-character buffer, and asks again with a
        /// buffer of the returned size when that size is larger. It then scans the XML for the text
        /// of WebserviceUrl and LoggingEnabled elements. For example, a LoggingEnabled value of 1
        /// enables posting, and 0 disables it.
        /// </summary>
        private void ReadPapyrusConfiguration()
        {
            StringBuilder buffer = new StringBuilder(5000);
            int size = _proxyToQb.GetPapyrusConfigForBankFeeds(buffer, 5000);
            if (size > 5000)
            {
                buffer = new StringBuilder(size);
                _proxyToQb.GetPapyrusConfigForBankFeeds(buffer, size);
            }
            string configNodeString = buffer.ToString();
            buffer = null;
            // Load xml
            XmlReader reader = XmlReader.Create(new StringReader(configNodeString));
            while (reader.Read())
            {
                if (reader.IsStartElement("WebserviceUrl"))
                {
                    reader.Read();
                    papyrusURL = reader.Value;
                }
                if (reader.IsStartElement("LoggingEnabled"))
                {
                    reader.Read();
                    int isLoggingEnabled;
                    int.TryParse(reader.Value, out isLoggingEnabled);
                    loggingEnabled = (isLoggingEnabled > 0);
                }
            }
            return;
        }

        // Executes the specified workerFunc function
        protected virtual void ExecuteAsync(System.ComponentModel.DoWorkEventHandler workerFunc,
          System.ComponentModel.RunWorkerCompletedEventHandler runWorkerCompletedFunc,
          System.ComponentModel.BackgroundWorker bgWorker)
        {
            // Removing the handlers before adding them keeps a reused worker from holding them
            // twice. Removing a handler that is not attached has no effect.
            ReleaseAsync(workerFunc, runWorkerCompletedFunc, bgWorker);
            bgWorker.DoWork += workerFunc;
            bgWorker.RunWorkerCompleted += runWorkerCompletedFunc;
            // payload is passed as the worker argument, so DoWork uses the dictionary captured at
            // this moment even if payload is replaced or cleared before it runs.
            bgWorker.RunWorkerAsync(payload);
        }

        // Releases the specified background worker function
        protected virtual void ReleaseAsync(System.ComponentModel.DoWorkEventHandler workerFunc,
            System.ComponentModel.RunWorkerCompletedEventHandler runWorkerCompletedFunc,
          System.ComponentModel.BackgroundWorker bgWorker)
        {
            try
            {
                bgWorker.DoWork -= workerFunc;
                bgWorker.RunWorkerCompleted -= runWorkerCompletedFunc;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("SolreTecLogger::ReleaseAsync - " + ex);
            }
        }

        // Called by the background worker while running the background thread
        private void DoWork(Object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                if (loggingEnabled)
                {
                    // Falls back to the payload field only when the argument is not a dictionary.
                    // For example, {Event=X, Sequence=3} is posted as "Event=X,Sequence=3".
                    string input = string.Join(",", ((e.Argument as Dictionary<string, string>) ?? payload).Select(x => x.Key + "=" + x.Value).ToArray());
                    e.Result = _proxyToQb.PostInsightsLogsToIPD(input);
                }
            }
            catch (Exception ex)
            {
                // Catching the exception here means the completed handler sees e.Error as null.
                // The exception object becomes e.Result instead.
                e.Result = ex;
                TraceMessage.Error("SolreTecLogger::DoWork - " + ex);
            }
        }

        // Called by the background worker at the end of execution
        private void RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Detaches the handlers from the worker that finished, which is the sender, and falls
            // back to the current bgWorker field if the sender is not a worker.
            this.ReleaseAsync(this.DoWork, this.RunWorkerCompleted, (sender as System.ComponentModel.BackgroundWorker) ?? this.bgWorker);
            tableId = string.Empty;
            // This also clears a newer payload stored by a later call. That later worker is
            // unaffected, because it was started with its own dictionary as its argument.
            payload = null;
        }
        #endregion
    }
}
