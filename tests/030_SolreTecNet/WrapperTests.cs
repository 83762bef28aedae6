/*
 * Exercises the catalogue client Wrapper against a CatalogueServer that one shared fixture starts
 * on a free loopback port, next to a scratch folder holding a preview and a template file. Each
 * test builds its metadata XML through the fixture, so every record it adds points at those two
 * files by full path. The ids returned by AddRecord then feed DownloadTemplate and AddReview, so
 * each test adds its own record first. One server serves the whole class, so listings are checked
 * for a test's own title rather than compared whole.
 */
using SolreTec.Net;
using SolreTecCatalogue;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tests.SolreTecNet
{
    /// <summary>
    /// xUnit creates this once for all WrapperTests and disposes it after them; Dispose stops the
    /// server, then deletes the folder along with everything the tests wrote there, such as
    /// copy.qbr, sales.zip and unzipped.qbr.
    /// </summary>
    public class CatalogueFixture : IDisposable
    {
        public readonly CatalogueServer Server;
        /// <summary>
        /// A GUID-based name under the temp path, so repeated or parallel runs get separate
        /// folders.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "solretec-" + Guid.NewGuid().ToString("N"));

        public CatalogueFixture()
        {
            // Binding to port 0 lets the operating system choose a free port; the probe is stopped
            // at once so CatalogueServer can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new CatalogueServer(port);
            // Both files must exist before any test calls AddRecord, since the metadata names them
            // by path and the uploaded template is what DownloadTemplate later returns.
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "preview.txt"), "preview of the sales report");
            File.WriteAllText(Path.Combine(Folder, "sales.qbr"), "<template>Sales by rep</template>");
        }

        /// <summary>
        /// Builds the document AddRecord takes; the title is concatenated without escaping, so
        /// titles must avoid XML special characters. The daterange of 1 is what GetTemplates later
        /// shows expanded.
        /// </summary>
        public string Metadata(string title)
        {
            return "<metadata><title>" + title + "</title><description>Sales by rep</description><username>ann</username>" +
                "<useremail>ann@example.com</useremail><reportcategory>Sales</reportcategory><calendartype>Fiscal</calendartype>" +
                "<applicableindustries>Retail</applicableindustries><countrycode>US</countrycode><daterange>1</daterange>" +
                "<reportpreview>" + Path.Combine(Folder, "preview.txt") + "</reportpreview>" +
                "<reporttemplate>" + Path.Combine(Folder, "sales.qbr") + "</reporttemplate></metadata>";
        }

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    public class WrapperTests : IClassFixture<CatalogueFixture>
    {
        private readonly CatalogueFixture _catalogue;
        private readonly Wrapper _client;

        public WrapperTests(CatalogueFixture catalogue)
        {
            _catalogue = catalogue;
            // xUnit constructs WrapperTests anew for each test, so each test gets its own Wrapper
            // while all of them reach the one fixture server.
            _client = new Wrapper("29.0") { WebUrl = catalogue.Server.Url };
        }

        [Fact]
        public void AddRecordUploadsTheTemplateAndRefusesMissingTitle()
        {
            // A positive id means the record was stored. Removing the title makes AddRecord return
            // 0 rather than throw; the Replace only matches because the title was built as exactly
            // Sales.
            Assert.True(_client.AddRecord(_catalogue.Metadata("Sales by rep")) > 0);
            Assert.Equal(0, _client.AddRecord(_catalogue.Metadata("Sales").Replace("<title>Sales</title>", "")));
        }

        [Fact]
        public void GetTemplatesListsTheCountrysRecords()
        {
            _client.AddRecord(_catalogue.Metadata("Listed report"));

            // Only the country code filters the listing here: US returns the records, while CA,
            // having none, yields the empty element.
            string catalogue = _client.GetTemplates("token", "0", "US");

            Assert.StartsWith("<Reports>", catalogue);
            Assert.Contains("<title>Listed report</title>", catalogue);
            // The stored daterange 1 comes back as its id followed by its label.
            Assert.Contains("<daterange>ID: 1 : Today</daterange>", catalogue);
            Assert.Equal("<Reports />", _client.GetTemplates("token", "0", "CA"));
        }

        [Fact]
        public void DownloadTemplateUnzipsToThePath()
        {
            // The id is passed with an ST prefix; the test expects the unzipped template at path
            // and no leftover .zip file beside it.
            int id = _client.AddRecord(_catalogue.Metadata("Downloaded report"));
            string path = Path.Combine(_catalogue.Folder, "copy.qbr");

            Assert.True(_client.DownloadTemplate("ST" + id, path));
            Assert.Equal("<template>Sales by rep</template>", File.ReadAllText(path));
            Assert.False(File.Exists(path + ".zip"));
        }

        [Fact]
        public void ReviewAndFeedbackReturnTheReplysErrorCode()
        {
            int id = _client.AddRecord(_catalogue.Metadata("Reviewed report"));

            // Both calls return true only when the reply's error code means success; id 999 is
            // assumed not to exist, and feedback with an empty description is refused.
            Assert.True(_client.AddReview(id.ToString(), "Useful", "bob", "5"));
            Assert.False(_client.AddReview("999", "Useful", "bob", "5"));
            Assert.True(_client.ReportFeedback("<metadata><title>Spam</title><description>Not a report</description>" +
                "<username>bob</username><useremail>bob@example.com</useremail></metadata>"));
            Assert.False(_client.ReportFeedback("<metadata><title>Spam</title><description></description>" +
                "<username>bob</username><useremail>bob@example.com</useremail></metadata>"));   // refused: errcode 1
        }

        [Fact]
        public void UtilsRoundTrips()
        {
            string template = Path.Combine(_catalogue.Folder, "sales.qbr");
            string zip = Path.Combine(_catalogue.Folder, "sales.zip");
            string copy = Path.Combine(_catalogue.Folder, "unzipped.qbr");

            // EncodeFile yields Base64 of a zip archive, so writing the decoded bytes gives a file
            // UnzipToFile can expand; Decode is expected to turn that same string straight back
            // into the template text.
            File.WriteAllBytes(zip, Convert.FromBase64String(Utils.EncodeFile(template)));
            Utils.UnzipToFile(zip, copy);

            Assert.Equal(File.ReadAllText(template), File.ReadAllText(copy));
            Assert.Equal(File.ReadAllText(template), Utils.Decode(Utils.EncodeFile(template)));
            // Non-ASCII characters check that both helpers use the same multibyte text encoding,
            // so the round trip keeps every character.
            Assert.Equal("Grüße € ok", Utils.DecodeBase64(Utils.EncodeToBase64("Grüße € ok")));
        }
    }
}
