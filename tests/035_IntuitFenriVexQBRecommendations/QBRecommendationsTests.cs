/*
 * Tests QBRecommendationConfig.Initialize and the recommendations providers it enables. Each test
 * writes a host.ini that QBHOST_INI points to, with a DataFolder and any extra sections, plus an
 * optional access-points file under Components/messages. Initialize reads these to set the library
 * context, and the consumer factory then creates a provider by access-point id. One test answers
 * the fingerprint request with a one-shot HttpListener on loopback and checks the path, query and
 * body it got. The constructor resets the static library context, so no test sees a context left
 * by another.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Intuit.FenriVex.QBRecommendations;
using Intuit.FenriVex.RecommendationsLib;
using ManagedCommon.Utils.Tracing;
using Xunit;
using ConsumerFactory = Intuit.FenriVex.RecommendationsLib.Consumer.Factory;

namespace Tests.QBRecommendations
{
    // Each test gets a data folder and $QBHOST_INI of its own, as the host hands them to the plug-in.
    public class QBRecommendationsTests : IDisposable
    {
        /// <summary>
        /// One access point, HomePage, with two sources: the message database under context
        /// HomePageButtons, and the fingerprint server under context home, passing Industry from
        /// the [ACE] section.
        /// </summary>
        private const string AccessPoints =
            "<AccessPoints><FingerPrintsRequestTimeOutInSec>10</FingerPrintsRequestTimeOutInSec>" +
            "<AccessPointConfiguration AccessPointId='HomePage'>" +
            "<RecommendationSource Name='MessageDB'><Context Id='HomePageButtons'/></RecommendationSource>" +
            "<RecommendationSource Name='FingerPrints'><Context Id='home'/><Parameter Name='Industry' Source='ACE'/></RecommendationSource>" +
            "</AccessPointConfiguration></AccessPoints>";

        /// <summary>
        /// A complete button context; the first test expects each element to land in one
        /// MessageData property.
        /// </summary>
        private const string Button = "<ButtonContext><LabelText>Set up payroll</LabelText><Action>qbcmd:payroll</Action><Key>pr1</Key>" +
            "<ImagePath>payroll.png</ImagePath><ButtonVisibility>TRUE</ButtonVisibility><ToolTip>Payroll</ToolTip><Position>2</Position></ButtonContext>";

        private readonly string folder = Path.Combine(Path.GetTempPath(), "qbreco_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Restored in Dispose, since the variable is process-wide.
        /// </summary>
        private readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");

        public QBRecommendationsTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "Components", "messages"));
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(folder, "host.ini"));
            // The context is static, so a reset keeps one test's Initialize from leaking into the
            // next.
            LibraryContext.ResetContext();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A null accessPoints leaves the access-points file absent.
        /// </summary>
        private void SetUpHost(string accessPoints, string otherSections)
        {
            File.WriteAllText(Path.Combine(folder, "host.ini"), "[Host]\nDataFolder=" + folder + "\n" + otherSections);
            if (accessPoints != null)
            {
                File.WriteAllText(Path.Combine(folder, "Components", "messages", "QBAccessPointsConfig.mcm"), accessPoints);
            }
        }

        // Answers one POST on 127.0.0.1 and hands back the path, query and body it got.
        private static Task<string> ServeOnce(out string prefix, string reply)
        {
            // Port 0 lets the OS pick a free port; the listener is stopped again only to free that
            // port for HttpListener.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            prefix = "http://127.0.0.1:" + port + "/";
            // HttpListener prefixes must end with a slash, as this one does.
            var listener = new HttpListener(); listener.Prefixes.Add(prefix); listener.Start();
            return Task.Run(() =>
            {
                // Blocks until the first request; only that one is served before the listener
                // closes.
                var ctx = listener.GetContext();
                // Path and query, a space, then the body: e.g. "/fp/home?as=xml" followed by the
                // posted parameters.
                string got = ctx.Request.Url.PathAndQuery + " " + new StreamReader(ctx.Request.InputStream).ReadToEnd();
                byte[] body = Encoding.UTF8.GetBytes(reply);
                // No keep-alive and an explicit length, so the client reads the whole reply and
                // the connection ends.
                ctx.Response.KeepAlive = false;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close(); listener.Close();
                return got;
            });
        }

        [Fact]
        public void InitializeConfiguresTheAccessPointsAndMessageDbAnswersTheContext()
        {
            // The [MsgDB] key matches the access point's MessageDB context id, so the button list
            // is found.
            SetUpHost(AccessPoints, "[MsgDB]\nHomePageButtons=<Buttons>" + Button + "</Buttons>\n");

            QBRecommendationConfig.Initialize();
            var provider = ConsumerFactory.CreateRecommendationsProviderInstance("HomePage");
            provider.LoadRecommendations();

            // ButtonVisibility TRUE becomes Takeover true, ImagePath becomes Creative, ToolTip
            // becomes Product, and Position stays the string "2".
            var r = Assert.IsType<MessageData>(Assert.Single(provider.Recommendations));
            Assert.Equal(new object[] { "Set up payroll", "qbcmd:payroll", "pr1", "payroll.png", "Payroll", "2", true },
                         new object[] { r.Content, r.Action, r.Key, r.Creative, r.Product, r.Position, r.Takeover });
        }

        [Fact]
        public void WithNothingInTheMessageDbTheFingerprintServerGetsTheAceParameters()
        {
            string prefix;
            var server = ServeOnce(out prefix, "<recommendations><recommendation><id>f1</id><action>open</action>" +
                "<content>Try time tracking</content></recommendation></recommendations>");
            // With no [MsgDB] section, the fingerprint source is used; the context id home is
            // appended to the configured host, giving /fp/home.
            SetUpHost(AccessPoints, "[ACE]\nIndustry=Restaurants & bars\n[BaseURLs]\nFingerprintServerHost=" + prefix + "fp/\n");

            QBRecommendationConfig.Initialize();
            var provider = (RecommendationsProvider)ConsumerFactory.CreateRecommendationsProviderInstance("HomePage");
            provider.LoadRecommendations();

            // Ten seconds, the same as the configured request timeout.
            Assert.True(server.Wait(10000));
            // The Industry value is URL-encoded: space becomes %20 and & becomes %26.
            Assert.Equal("/fp/home?as=xml u.ace.Industry=Restaurants%20%26%20bars", server.Result);
            Assert.Equal("f1", Assert.Single(provider.Recommendations).Id);
        }

        [Fact]
        public void FromXmlDropsAButtonContextWithoutLabelTextActionOrKey()
        {
            // Three contexts lack, in turn, LabelText, Action, and a non-blank Key; only the full
            // button is kept.
            string xml = "<Buttons>" + Button +
                "<ButtonContext><Action>a</Action><Key>k1</Key></ButtonContext>" +
                "<ButtonContext><LabelText>l</LabelText><Key>k2</Key></ButtonContext>" +
                "<ButtonContext><LabelText>l</LabelText><Action>a</Action><Key> </Key></ButtonContext></Buttons>";

            Assert.Equal("pr1", Assert.Single(MessageData.FromXml(xml)).Key);
        }

        [Fact]
        public void WithoutAccessPointsInitializeLogsAnErrorAndLeavesNoContext()
        {
            // No access-points file at all.
            SetUpHost(null, "");
            QBRecommendationConfig.Initialize();
            Assert.Throws<Exception>(() => LibraryContext.CurrentContext);

            // An access-points file with no access point in it.
            SetUpHost("<AccessPoints/>", "");
            QBRecommendationConfig.Initialize();
            Assert.Throws<Exception>(() => LibraryContext.CurrentContext);
            // The failed Initialize is logged as an error rather than thrown.
            Assert.Contains("[ERROR] Error during initializing recommendation library context;System.Exception: No access points configured",
                            File.ReadAllText(TraceMessage.LogFile));
        }
    }
}
