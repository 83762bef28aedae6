using System;
using System.IO;
using HomePageInsights.Model;
using HomePageInsights.Utils;
using Xunit;

namespace Tests.HomePageInsightsTests
{
    /// <summary>
    /// The host's part: its settings (QBHOST_INI) with the company and user preferences file that the
    /// QBONLI32 stand-in keeps, and the product INI that FeaturesBridge reads ([INSIGHTS]).
    /// The views and the repository hold WPF types, which Mono cannot load; these run the models that load.
    /// </summary>
    public class HomePageInsightsTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, so preferences and logs from one test never reach
        /// another.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "hpi_" + Guid.NewGuid().ToString("N"));
        private readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");

        public HomePageInsightsTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(dir, "host.ini"));
            // DataFolder and LogFolder both point at dir, which is where Prefs and the
            // HostCalls.log reads below look.
            File.WriteAllText(Path.Combine(dir, "host.ini"), "[Host]\nDataFolder=" + dir + "\nLogFolder=" + dir + "\n");
        }

        public void Dispose()
        {
            // Restores the previous value; if the variable was unset, restoring null removes it
            // again.
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// An empty string when nothing has been written yet, so a Contains check fails plainly
        /// instead of throwing for a missing file.
        /// </summary>
        private string Prefs => File.Exists(Path.Combine(dir, "HostPrefs.ini")) ? File.ReadAllText(Path.Combine(dir, "HostPrefs.ini")) : string.Empty;

        [Fact]
        public void CarouselCustomisationIsSavedToTheUserPrefsAndReadBack()
        {
            // First start: nothing saved, the five default widgets are written to the user preferences.
            Assert.Equal(5, CarouselModel.GetNumberOfCarouselControlsFromDb());
            // The default list has five entries, each set to 1, matching the count above.
            Assert.Contains("HomepageInsightsCarouselCustomization=PAndL=1;PYIncome=1;TopCustomers=1;BusinessGrowth=1;NetProfitMargin=1", Prefs);

            // A customisation saved by the customize dialog is read back; names that are no widget drop out.
            QBProxy.WriteUserDBPreferences(StaticConstants.HomepageInsightsCarouselCustom, "IETrend=1;Unknown=1;PYExpenseComparison=1");
            // Of the three names only IETrend and PYExpenseComparison are widgets, so the count is
            // 2.
            Assert.Equal(2, CarouselModel.GetNumberOfCarouselControlsFromDb());
            // ValidatePrefs keeps the valid names in their order and drops Unknown.
            Assert.Equal("IETrend=1;PYExpenseComparison=1", CarouselModel.ValidatePrefs(QBProxy.ReadUserDBPreferences(StaticConstants.HomepageInsightsCarouselCustom)));
        }

        [Fact]
        public void CarouselFromTheProductIniWhenItSaysSo()
        {
            // With PREFFROMINI=1 the product INI becomes the source of the carousel list.
            File.WriteAllText(Path.Combine(dir, "QBW.INI"), "[INSIGHTS]\nPREFFROMINI=1\nENABLENPM=1\n");
            // Four widgets are expected here; compared with the five defaults, the written list
            // lacks BusinessGrowth.
            Assert.Equal(4, CarouselModel.GetNumberOfCarouselControlsFromDb());
            Assert.Contains("HomepageInsightsCarouselCustomization=PAndL=1;PYIncome=1;TopCustomers=1;NetProfitMargin=1", Prefs);
        }

        [Fact]
        public void IncomeTrackerShowsTheLastSessionsFiguresFromTheCompanyPrefs()
        {
            // The company section holds the last session's figures as strings; there is no paid
            // count key, only the PaidInvoiceAMountString amount.
            File.WriteAllText(Path.Combine(dir, "HostPrefs.ini"), "[Company]\nOpenInvoiceCountString=3\nOpenInvoiceAmountString=1234.5\n" +
                "OverdueInvoiceCountString=1\nOverdueInvoiceAmountString=200\nPaidInvoiceAMountString=75.25\n");
            var model = new IncomeTrackerModel();
            model.Initialize();

            Assert.Equal(3, model.IncomeTrackerOpenInvoiceData.Count);
            Assert.Equal(1234.5m, model.IncomeTrackerOpenInvoiceData.Amount);
            Assert.Equal(1, model.IncomeTrackerOverdueInvoiceData.Count);
            Assert.Equal(200m, model.IncomeTrackerOverdueInvoiceData.Amount);
            // No paid count was written, so the count is 0 while the amount is still read.
            Assert.Equal(0, model.IncomeTrackerPaidInvoiceData.Count);
            Assert.Equal(75.25m, model.IncomeTrackerPaidInvoiceData.Amount);
        }
    
        [Fact]
        public void DrillDownReachesTheHostReportCallsAndClearsTheAccessFlag()
        {
            // As TopCustomersBySalesModel does for a clicked customer bar: widget 1046, command 1, date filter, customer.
            QBProxy.LaunchCustomizedReport(1046, 1, 3, "42");
            QBProxy.ReleaseHPD();

            string calls = File.ReadAllText(Path.Combine(dir, "HostCalls.log"));
            // The date filter 3 is passed inside the widget's preferences XML.
            Assert.Contains("HPD SetPreferences 1046 <Preferences><FilterApplied><Filter><Id>0</Id><Value>3</Value></Filter></FilterApplied></Preferences> 0", calls);
            Assert.Contains("HPD GetData 1046", calls);
            Assert.Contains("HPD ExecuteCommand 1046 1 42", calls);
            Assert.Contains("HPD CleanupWidget 1046", calls);
            Assert.Contains("HPD ReleaseController", calls);
            // After the drill-down and the release, the user access preference reads 0.
            Assert.Equal("0", QBProxy.ReadUserDBPreferences("Insights_UserAccess"));
        }
    
        [Fact]
        public void DominantColourAveragesOnlyTheColouredPixels()
        {
            // Two coloured pixels and two white ones. Averaging all four would give R =
            // (200+200+255+255)/4 = 227.5, so the exact 200, 100, 50 shows that the white pixels
            // were left out.
            using (var chart = new System.Drawing.Bitmap(2, 2))
            {
                chart.SetPixel(0, 0, System.Drawing.Color.FromArgb(200, 100, 50));
                chart.SetPixel(0, 1, System.Drawing.Color.FromArgb(200, 100, 50));
                chart.SetPixel(1, 0, System.Drawing.Color.White);
                chart.SetPixel(1, 1, System.Drawing.Color.White);
                var colour = ImageSerializer.GetDominantColor(chart);
                Assert.Equal(new[] { 200, 100, 50 }, new int[] { colour.R, colour.G, colour.B });
            }
        }

        [Fact]
        public void PdfTheHostDidNotWriteIsReportedAsNotSaved()
        {
            // As InsightsMainUserControl.PrintAsPdf hands over its XPS; the host stand-in answers failure.
            string xps = Path.Combine(dir, "Insights.xps"), pdf = Path.Combine(dir, "Insights.pdf");
            File.WriteAllText(xps, "xps");
            Assert.False(QBProxy.PrintXPSToPDF(xps, pdf));
            // The host call is still logged with both paths.
            Assert.Contains("QBDomain SaveXPSAsPDF " + xps + " " + pdf, File.ReadAllText(Path.Combine(dir, "HostCalls.log")));
        }
    
        [Fact]
        public void IpdPlacementIsFetchedFilledWithAceValuesAndTurnedIntoThePost()
        {
            // The ACE value that fills the placement's CompanyType variable.
            File.AppendAllText(Path.Combine(dir, "host.ini"), "[ACE]\nCompanyType=Retail\n");
            var listener = new System.Net.HttpListener();
            // Binding to port 0 lets the system pick a free port; the probe is stopped so
            // HttpListener can take that port.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);   // a free port
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            try
            {
                string ipdUri = "http://127.0.0.1:" + port + "/ipd";
                // Handles a single request, answering any path with the same placement XML. Its
                // widget URI points back at /ipd and its variable list names CompanyType and
                // Missing.
                listener.BeginGetContext(ar =>
                {
                    var context = listener.EndGetContext(ar);
                    byte[] body = System.Text.Encoding.UTF8.GetBytes("<PlacementConfigurationDB><PlacementList><Placement><PlacementConfiguration><WidgetConfiguration>" +
                        "<HTMLWidgetConfiguration uri=\"" + ipdUri + "\"><AceVariableList><AceVariable name=\"CompanyType\"/><AceVariable name=\"Missing\"/></AceVariableList>" +
                        "</HTMLWidgetConfiguration></WidgetConfiguration></PlacementConfiguration></Placement></PlacementList></PlacementConfigurationDB>");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }, null);

                // As InsightsMainUserControl.PopulateAceVariableList and NavigateToIpdUrl chain them.
                string filled = IPDMessageHelper.FillACEVariablesInXML(IPDMessageHelper.SendHttpGetRequest("http://127.0.0.1:" + port + "/placement", 5000));
                Assert.True(IPDMessageHelper.PopulateUriAndPostData(filled, out string uri, out string postData));

                Assert.Equal(ipdUri + "?src=HomePageInsights", uri);
                // Line breaks are removed first, so the check holds however the XML is laid out.
                Assert.StartsWith("<?xml version=\"1.0\" ?><HTMLWidgetConfiguration", postData.Replace("\r", "").Replace("\n", ""));
                Assert.Contains("name=\"CompanyType\" value=\"Retail\"", postData);
                // A variable that has no value in the ACE settings is filled with invalid
                // variable.
                Assert.Contains("name=\"Missing\" value=\"invalid variable\"", postData);
            }
            finally
            {
                // Stops the listener whether or not the request was served.
                listener.Close();
            }
        }
    }
}
