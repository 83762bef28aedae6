/*
 * Client for a report-template web service rooted at WebUrl. It fetches the template index,
 * downloads one template file, and submits new templates, reviews and feedback. Each public
 * request method builds a StringDictionary of parameters and adds the client version when the
 * constructor was given one. It then either sends the parameters as a GET query string through
 * sendGetCommand, or wraps them with Params2Xml into a params document that sendCommand POSTs.
 * Replies are XML, and success means the response element's errcode child is "0". Each constructor
 * also installs the instance as the process-wide certificate policy, and the request methods log
 * failures and return an empty string, false or 0 instead of throwing.
 */
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace SolreTec.Net
{
    public class Wrapper: ICertificatePolicy
    {
        /// <summary>
        /// Each call appends "/" and the API name, so a WebUrl ending in a slash would produce a
        /// double slash. When it is null or empty, sendCommand and sendGetCommand return an empty
        /// string without sending anything.
        /// </summary>
        public string WebUrl { get; set; }

        private UTF8Encoding _encoding = new UTF8Encoding();
        /// <summary>
        /// Stays empty unless passed to the constructor; when non-empty, it is sent as the
        /// fenrivexversion parameter with every request.
        /// </summary>
        private string _ClientVersion = string.Empty;
        /// <summary>
        /// Initializes the wrapper class
        /// </summary>
        public Wrapper()
        {
            // ServicePointManager.CertificatePolicy is static, so the most recently constructed
            // Wrapper decides server certificate acceptance for every WebRequest-based call in the
            // process, not only for this instance's calls.
            ServicePointManager.CertificatePolicy = this;
        }

        /// <summary>
        /// Initializes the wrapper class
        /// </summary>
        public Wrapper(string _clientVersion)
        {
            _ClientVersion = _clientVersion;
            ServicePointManager.CertificatePolicy = this;
        }

        /// <summary>
        /// Verify the certificate against revocation list
        /// </summary>
        /// <param name="srvPoint"></param>
        /// <param name="certificate"></param>
        /// <param name="request"></param>
        /// <param name="certificateProblem"></param>
        /// <returns></returns>
        public bool CheckValidationResult(ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            // A certificate is accepted only if the framework reported no problem
            // (certificateProblem 0) and a chain can also be built for it. That build checks
            // revocation online for every certificate except the root and allows up to one minute
            // to fetch revocation data. Any nonzero problem code is rejected without building a
            // chain.
            TraceMessage.Debug("Entering CheckValidationResult()");
            //Return True if the server certificate is ok
            bool _isValid = false;
            if (certificateProblem == 0x0)
            {
                X509Chain _certificateChain = new X509Chain();
                _certificateChain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
                _certificateChain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                _certificateChain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                _certificateChain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                _isValid = _certificateChain.Build((X509Certificate2)certificate);
            }

            TraceMessage.Debug(string.Format("Certificate valid: {0}. CertificateProblem: {1}", _isValid, certificateProblem));
            return _isValid;
        }

        //METHODS
        /// <summary>
        /// Takes a collection of key->values 
        /// Returns a formatted XML doc
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string Params2Xml(StringDictionary data)
        {
            // Builds one child per key under a params root, with no XML declaration or whitespace.
            // For example, keys title = "Q1" and rating = "5" become
            // <params><title>Q1</title><rating>5</rating></params>, in the dictionary's
            // enumeration order. Null or empty data yields <params />, and a null value makes
            // SetElementValue leave that child out.
            XDocument _xmlRequest = new XDocument();
            XElement _xmlCommand = new XElement("params");
            if (data != null && data.Count > 0)
            {
                foreach (string key in data.Keys)
                {
                    _xmlCommand.SetElementValue(key, data[key]);
                }
            }
            _xmlRequest.Add(_xmlCommand);

            return _xmlRequest.ToString(SaveOptions.DisableFormatting);
        }

        /// Send a web request to the destination server
        /// </summary>
        /// <param name="cmdName">Name of the service</param>
        /// <param name="xmlRequest">XML Request</param>
        /// <returns>XML Response</returns>
        private string sendCommand(string cmdName, string xmlRequest)
        {
            if (string.IsNullOrEmpty(WebUrl))
            {
                return string.Empty;
            }

            // UploadData without a method argument POSTs the UTF-8 bytes of the request to
            // WebUrl/cmdName, and the reply bytes are decoded as UTF-8 too.
            string _url = string.Format("{0}/{1}", WebUrl, cmdName);
            TraceMessage.Debug(string.Format("Sending request to {0}", _url));
            string _xmlResponse = string.Empty;
            using (WebClient _webClient = new WebClient())
            {
                try
                {
                    byte[] _ResponseData = _webClient.UploadData(_url, _encoding.GetBytes(xmlRequest));
                    _xmlResponse = _encoding.GetString(_ResponseData);
                }
                catch (Exception ex)
                {
                    // Network and HTTP errors end here, and callers receive an empty string.
                    // Callers that parse it then fail in XDocument.Load and report failure through
                    // their own catch.
                    TraceMessage.Error(string.Format("Exception in sendCommand(). Error: {0}", ex.Message));
                    _xmlResponse = string.Empty;
                }
            }

            TraceMessage.Debug("sendCommand() completed.");
            return _xmlResponse;
        }

        /// Send a web request to the destination server
        /// </summary>
        /// <param name="cmdName">Name of the service</param>
        /// <param name="data">Query parameters</param>
        /// <returns>XML Response</returns>
        private string sendGetCommand(string cmdName, StringDictionary data)
        {
            if (string.IsNullOrEmpty(WebUrl))
            {
                return string.Empty;
            }
            string _xmlResponse = string.Empty;
            using (WebClient _webClient = new WebClient())
            {
                try
                {
                    StringBuilder _serverCmd = new StringBuilder();
                    _serverCmd.AppendFormat("{0}/{1}", WebUrl, cmdName);
                    // data must not be null, because data.Count would then throw, and the catch
                    // below turns that into an empty response.
                    if (data.Count > 0)
                    {
                        _serverCmd.Append("?"); //First parameter
                        int _count = 0;
                        foreach (string key in data.Keys)
                        {
                            if (_count > 0)
                            {
                                _serverCmd.Append("&"); //Subsequent parameters
                            }
                            // Only values are URL-encoded and keys are used as they are, which
                            // works because every ReportMetaData key is plain lowercase letters.
                            // For example, a token of "a b" gives "?token=a+b", and a second key
                            // continues with "&indexversion=...". Parameter order follows the
                            // dictionary's enumeration, not the order of Add calls.
                            _serverCmd.AppendFormat("{0}={1}", key, HttpUtility.UrlEncode(data[key]));
                            _count++;
                        }
                    }
                    // The trace records only the path, not the query string with its parameter
                    // values.
                    TraceMessage.Debug(string.Format("GET: {0}/{1}", WebUrl, cmdName));
                    _xmlResponse = _webClient.DownloadString(_serverCmd.ToString());
                }
                catch (Exception ex)
                {
                    TraceMessage.Error(string.Format("Exception in sendGetCommand(). Error: {0}", ex.Message));
                    _xmlResponse = string.Empty;
                }
            }

            TraceMessage.Debug("sendGetCommand() completed.");
            return _xmlResponse;
        }

        /// <summary>
        /// Retrieve all templates from the destination server
        /// </summary>
        /// <param name="_Token"></param>
        /// <param name="_cacheVersion"></param>
        /// <param name="_countryCode"></param>
        /// <returns></returns>
        public string GetTemplates(string _Token, string _cacheVersion, string _countryCode)
        {
            string _xmlResponse = string.Empty;
            try
            {
                // Sends token, indexversion and countrycode as a GET to the metadata API and
                // returns the reply XML unparsed. An empty string means WebUrl was unset or the
                // request failed.
                StringDictionary _cmd = new StringDictionary();
                _cmd.Add(ReportMetaData.Token, _Token);
                _cmd.Add(ReportMetaData.LocalCacheVersion, _cacheVersion);
                _cmd.Add(ReportMetaData.CountryCode, _countryCode);
                if (!string.IsNullOrEmpty(_ClientVersion))
                {
                    _cmd.Add(ReportMetaData.FenriVexVersion, _ClientVersion);
                }
                _xmlResponse = sendGetCommand(Apis.DoQuery, _cmd);
            }
            catch
            {
                _xmlResponse = string.Empty;
            }
            return _xmlResponse;
        }

        /// <summary>
        /// Retrieve specific template from the destination server
        /// </summary>
        /// <param name="_recordNum"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool DownloadTemplate(string _recordNum, string path)
        {
            bool _result = false;
            TraceMessage.Debug(string.Format("Downloading report for record# {0}", _recordNum));
            try
            {
                StringDictionary _cmd = new StringDictionary();
                _cmd.Add(ReportMetaData.ReportId, _recordNum.Substring(2)); //strip the two-character prefix
                if (!string.IsNullOrEmpty(_ClientVersion))
                {
                    _cmd.Add(ReportMetaData.FenriVexVersion, _ClientVersion);
                }
                StringBuilder _serverCmd = new StringBuilder();
                // The URL is built here directly rather than through sendGetCommand, and the id is
                // not URL-encoded. For example, a record number "AB17" becomes reportid=17, while
                // a null or one-character record number makes Substring throw and the method
                // return false.
                _serverCmd.AppendFormat("{0}/{1}?{2}={3}", WebUrl, Apis.DownloadReport, ReportMetaData.ReportId, _recordNum.Substring(2)); //strip the two-character prefix
                if (!string.IsNullOrEmpty(_ClientVersion))
                {
                    _serverCmd.AppendFormat("&{0}={1}", ReportMetaData.FenriVexVersion, _ClientVersion);
                }
                // The download goes to a sibling file named path + ".zip". Utils.UnzipToFile then
                // writes that archive's first entry to path, after which the .zip file is deleted.
                string _zipFile = path + ".zip";
                using (WebClient _webClient = new WebClient())
                {
                    _webClient.DownloadFile(_serverCmd.ToString(), _zipFile);
                }
                // DownloadFile throws on HTTP errors, so true is returned only after a completed
                // download has also been unpacked.
                if (File.Exists(_zipFile))
                {
                    Utils.UnzipToFile(_zipFile, path);
                    File.Delete(_zipFile);
                    _result = true;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(string.Format("Exception in DownloadTemplate(). Error: {0}", ex.Message));
                _result = false;
            }
            TraceMessage.Debug(string.Format("Download status: {0}", _result));

            return _result;
        }

        /// <summary>
        /// Adds a review for the specified report in the database
        /// </summary>
        /// <param name="rid"></param>
        /// <param name="desc"></param>
        /// <param name="user"></param>
        /// <param name="rating"></param>
        /// <returns></returns>
        public bool AddReview(string rid, string desc, string user, string rating)
        {
            bool _result = false;
            try
            {
                StringDictionary _cmd = new StringDictionary();
                _cmd.Add(ReportMetaData.ReportId, rid);
                _cmd.Add(Reviews.Description, desc);
                _cmd.Add(Reviews.UserName, user);
                _cmd.Add(Reviews.Rating, rating);
                if (!string.IsNullOrEmpty(_ClientVersion))
                {
                    _cmd.Add(ReportMetaData.FenriVexVersion, _ClientVersion);
                }
                // The review is POSTed as params XML to the review API. Success requires a
                // response root with an errcode child equal to exactly "0". An empty reply,
                // another root or a missing errcode throws while parsing or navigating and yields
                // false.
                string _xmlCmd = Params2Xml(_cmd);
                string _xmlResponse = sendCommand(Apis.AddReview, _xmlCmd);
                StringReader _reader = new StringReader(_xmlResponse);
                XDocument _xmlDoc = XDocument.Load(_reader);
                _result = _xmlDoc.Element(ReportMetaData.ServerResponseRootTag).Element(ReportMetaData.ErrorCode).Value == "0";
            }
            catch
            {
                _result = false;
            }
            return _result;
        }

        /// <summary>
        /// Adds a new record to the database
        /// XML String input with the following tags:
        /// Title, Description, UserName, UserEmail, ReportCategory, CalendarType, ApplicableIndustries, CountryCode, DateRange
        /// ReportPreview, ReportTemplate (complete file paths)
        /// </summary>
        /// <param name="_data"></param>
        /// <returns></returns>
        public int AddRecord(string _data)
        {
            TraceMessage.Debug("Entering AddRecord()");
            Int32 _id = 0;
            // Each of these must be a child of the metadata root in _data. If one is missing,
            // Element returns null, the .Value access throws, and the method returns 0.
            string[] _reqFields = {
                                      ReportMetaData.Title,
                                      ReportMetaData.Description,
                                      ReportMetaData.UserName,
                                      ReportMetaData.UserEmail,
                                      ReportMetaData.ReportCategory,
                                      ReportMetaData.CalendarType,
                                      ReportMetaData.ApplicableIndustries,
                                      ReportMetaData.CountryCode
                                  };
            try
            {
                XDocument _xmlDoc = XDocument.Parse(_data);
                StringDictionary _cmd = new StringDictionary();
                foreach (string element in _reqFields)
                {
                    _cmd.Add(element, _xmlDoc.Element("metadata").Element(element).Value);
                }
                if (!string.IsNullOrEmpty(_ClientVersion))
                {
                    _cmd.Add(ReportMetaData.FenriVexVersion, _ClientVersion);
                }
                // The caller supplies only the numeric id, and the full label from DateRangesList
                // is what gets sent. FindIndex takes the first entry starting with the prefix, so
                // "3" becomes "ID: 3 : This Month". Because of list order, "1" matches "ID: 1 :
                // Today" before "ID: 10 ...". An id not in the list gives index -1, the indexing
                // throws, and the method returns 0.
                string DateRangeValue = "ID: ";
                DateRangeValue += _xmlDoc.Element("metadata").Element(ReportMetaData.DateRange).Value;
                int _drIndex = Array.FindIndex(DateRangesList,(w) => w.StartsWith(DateRangeValue));
                _cmd.Add(ReportMetaData.DateRange, DateRangesList[_drIndex]);

                // ReportPreview and ReportTemplate hold file paths. Each file is zipped and
                // Base64-encoded by Utils.EncodeFile, and a missing or unreadable file makes the
                // method return 0 before any request is sent.
                string _preview = _xmlDoc.Element("metadata").Element(ReportMetaData.ReportPreview).Value;
                _preview = Utils.EncodeFile(_preview);
                if (string.IsNullOrEmpty(_preview)) return 0;
                string _template = _xmlDoc.Element("metadata").Element(ReportMetaData.ReportTemplate).Value;
                _template = Utils.EncodeFile(_template);
                if (string.IsNullOrEmpty(_template)) return 0;
                _cmd.Add(ReportMetaData.ReportPreview, _preview);
                _cmd.Add(ReportMetaData.ReportTemplate, _template);
                string _cmdXml = Params2Xml(_cmd);
                string _xmlResponse = sendCommand(Apis.AddRecord, _cmdXml);
                // The id returned is the reportid from a reply whose errcode is "0". An empty
                // reply, a nonzero errcode or a non-numeric reportid leaves _id at 0, so 0 is the
                // result of every failure path.
                if (!string.IsNullOrEmpty(_xmlResponse))
                {
                    StringReader _reader = new StringReader(_xmlResponse);
                    XDocument _doc = XDocument.Load(_reader);
                    if (_doc.Element(ReportMetaData.ServerResponseRootTag).Element(ReportMetaData.ErrorCode).Value == "0")
                    {
                        Int32.TryParse(_doc.Element(ReportMetaData.ServerResponseRootTag).Element(ReportMetaData.ReportId).Value, out _id);
                    }
                }
                TraceMessage.Debug(string.Format("New template record# {0}", _id));
            }
            catch (Exception ex)
            {
                _id = 0;
                TraceMessage.Error(string.Format("Error while adding record. Error: {0}", ex.Message));
            }

            TraceMessage.Debug("Exiting AddRecord()");
            return _id;
        }

        /// <summary>
        /// Adds a note for admin to look into
        /// </summary>
        /// <param name="_data"></param>
        /// <returns></returns>
        public bool ReportFeedback(string _data)
        {
            // As in AddRecord, each field must be a child of a metadata root. The four values,
            // plus the client version, are POSTed to the feedback API. Success means errcode "0"
            // in the reply, and any parse, network or missing-element error returns false.
            string[] _reqFields = { ReportMetaData.Title, ReportMetaData.Description, ReportMetaData.UserName, ReportMetaData.UserEmail };
            bool _result = false;
            try
            {
                StringDictionary _cmd = new StringDictionary();
                XDocument xDoc = XDocument.Parse(_data);
                foreach (string element in _reqFields)
                {
                    _cmd.Add(element, xDoc.Element("metadata").Element(element).Value);
                }
                if (!string.IsNullOrEmpty(_ClientVersion))
                {
                    _cmd.Add(ReportMetaData.FenriVexVersion, _ClientVersion);
                }
                string _xmlCmd = Params2Xml(_cmd);
                string _xmlResponse = sendCommand(Apis.ReportAbuse, _xmlCmd);
                StringReader _reader = new StringReader(_xmlResponse);
                XDocument _xmlDoc = XDocument.Load(_reader);

                _result = _xmlDoc.Element(ReportMetaData.ServerResponseRootTag).Element(ReportMetaData.ErrorCode).Value == "0";
            }
            catch (Exception ex)
            {
                TraceMessage.Error(string.Format("Error while adding record. Error: {0}",ex.Message));
                _result = false;
            }
            return _result;
        }
        /// <summary>
        /// Each entry has the form "ID: n : label". AddRecord finds an entry by the prefix "ID: "
        /// plus the caller's id and sends the whole string as the daterange value, so these labels
        /// and their order shape the request. The array is public and writable, so changes made
        /// elsewhere affect every later AddRecord.
        /// </summary>
        public static string[] DateRangesList = {
            "ID: 0 : All",
            "ID: 1 : Today",
            "ID: 2 : This Week",
            "ID: 3 : This Month",
            "ID: 4 : This Fiscal/Calendar/Tax Quarter",
            "ID: 5 : This Fiscal/Calendar/Tax Year",
            "ID: 6 : This Fiscal/Calendar/Tax Year-to-date",
            "ID: 7 : Yesterday",
            "ID: 8 : Last Week",
            "ID: 9 : Last Month",
            "ID: 10 : Last Fiscal/Calendar/Tax Quarter",
            "ID: 11 : Last Fiscal/Calendar/Tax Year",
            "ID: 12 : Last Fiscal/Calendar/Tax Year-to-date",
            "ID: 13 : Custom",
            "ID: 14 : Next Week",
            "ID: 15 : Next 4 Weeks",
            "ID: 16 : Next Month",
            "ID: 17 : Next Fiscal/Calendar/Tax Quarter",
            "ID: 18 : Next Fiscal/Calendar/Tax Year",
            "ID: 19 : This Week-to-date",
            "ID: 20 : This Month-to-date",
            "ID: 21 : This Fiscal/Calendar/Tax Quarter-to-date",
            "ID: 22 : Last Week-to-date",
            "ID: 23 : Last Month-to-date",
            "ID: 24 : Last Fiscal/Calendar/Tax Quarter-to-date",
            "ID: 56 : This Fiscal/Calendar/Tax Year-to-Last Month" };
    }
}
