// Stand-in for the report-template catalogue web service behind SolreTec.Net.Wrapper.WebUrl: an HTTP
// listener on 127.0.0.1 that keeps the catalogue in memory. POST /report stores a template record
// (<params> with the metadata and the zipped, Base64-encoded preview and template) and answers its new
// id; GET /metadata lists the records of a country; GET /reporttemplate?reportid=n sends the template's
// zip; POST /review adds a review to a record; POST /feedback keeps a note for the admin (title, description,
// username and useremail given, else refused). Replies are
// <response><errcode>0</errcode>...</response>, errcode 1 with errtext when a request is refused.
// Run alone: mono SolreTecCatalogue.exe <port>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace SolreTecCatalogue
{
    public class CatalogueServer : IDisposable
    {
        private static readonly string[] RequiredFields = { "title", "description", "username", "useremail", "reportcategory",
            "calendartype", "applicableindustries", "countrycode", "daterange", "reportpreview", "reporttemplate" };

        // what a feedback note must carry (the fields the client sends)
        private static readonly string[] FeedbackFields = { "title", "description", "username", "useremail" };

        private readonly HttpListener _listener = new HttpListener();
        private readonly List<XElement> _reports = new List<XElement>();
        private readonly List<XElement> _feedback = new List<XElement>();

        public string Url { get; }

        public CatalogueServer(int port)
        {
            Url = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        public static void Main(string[] args)
        {
            using (var server = new CatalogueServer(int.Parse(args[0])))
            {
                Console.WriteLine("Catalogue at " + server.Url + "; Enter stops it.");
                Console.ReadLine();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // listener closed
            }

            HttpListenerResponse response = context.Response;
            try
            {
                lock (_reports)
                {
                    byte[] body = Handle(context.Request, response);
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
            catch (Exception ex)
            {
                response.StatusCode = 500;
                byte[] body = Encoding.UTF8.GetBytes(ex.Message);
                response.OutputStream.Write(body, 0, body.Length);
            }
            response.Close();
        }

        private byte[] Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string api = request.Url.AbsolutePath.Trim('/');
            XElement data = request.HttpMethod == "POST" ? XElement.Load(request.InputStream) : null;
            XElement report = FindReport(data != null ? (string)data.Element("reportid") : request.QueryString["reportid"]);

            switch (api)
            {
                case "metadata":
                    var list = new XElement("Reports", _reports
                        .Where(r => (string)r.Element("countrycode") == request.QueryString["countrycode"])
                        .Select(r => new XElement("report", r.Elements().Where(e => e.Name != "reporttemplate"))));
                    return Encoding.UTF8.GetBytes(list.ToString(SaveOptions.DisableFormatting));

                case "reporttemplate":
                    if (report == null)
                    {
                        response.StatusCode = 404;
                        return new byte[0];
                    }
                    report.SetElementValue("downloadcount", (int)report.Element("downloadcount") + 1);
                    response.ContentType = "application/zip";
                    return Convert.FromBase64String((string)report.Element("reporttemplate"));

                case "report":
                    string missing = RequiredFields.FirstOrDefault(f => string.IsNullOrEmpty((string)data.Element(f)));
                    if (missing != null)
                        return Reply(1, "Missing " + missing);
                    int id = _reports.Count + 1;
                    _reports.Add(new XElement("report", new XElement("reportid", id), new XElement("downloadcount", 0),
                        data.Elements(), new XElement("reviews")));
                    return Reply(0, null, new XElement("reportid", id));

                case "review":
                    if (report == null)
                        return Reply(1, "No report " + (string)data.Element("reportid"));
                    XElement reviews = report.Element("reviews");
                    reviews.Add(new XElement("review", new XElement("reviewid", reviews.Elements().Count() + 1),
                        data.Element("description"), data.Element("username"), data.Element("rating"),
                        new XElement("date", DateTime.UtcNow.ToString("yyyy-MM-dd"))));
                    return Reply(0, null);

                case "feedback":
                    string absent = FeedbackFields.FirstOrDefault(f => string.IsNullOrEmpty((string)data.Element(f)));
                    if (absent != null)
                        return Reply(1, "Missing " + absent);
                    _feedback.Add(data);
                    return Reply(0, null);
            }
            response.StatusCode = 404;
            return new byte[0];
        }

        private XElement FindReport(string reportId)
        {
            return _reports.FirstOrDefault(r => (string)r.Element("reportid") == reportId);
        }

        private static byte[] Reply(int errcode, string errtext, params XElement[] content)
        {
            var reply = new XElement("response", new XElement("errcode", errcode), content);
            if (errtext != null)
                reply.Add(new XElement("errtext", errtext));
            return Encoding.UTF8.GetBytes(reply.ToString(SaveOptions.DisableFormatting));
        }
    }
}
