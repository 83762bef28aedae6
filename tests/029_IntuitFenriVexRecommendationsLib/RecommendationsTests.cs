/*
 * Tests the recommendations library in four ways. The consumer factory yields the real provider
 * when the library sits beside it and a dummy otherwise. Access points are read from XML with
 * defaults, and the library context insists on having them. Loading posts parameters to a one-shot
 * local HTTP server and parses its reply. SetUpContext initializes the context with the access
 * points, an engine creator for source "FP" and a fetcher for parameter source "Company"; the
 * provider that the factory creates afterwards posts to that server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Intuit.FenriVex.RecommendationsLib;
using Intuit.FenriVex.RecommendationsLib.Interfaces;
using Xunit;
using ConsumerFactory = Intuit.FenriVex.RecommendationsLib.Consumer.Factory;

namespace Tests.Recommendations
{
    public class RecommendationsTests
    {
        /// <summary>
        /// {0} takes the timeout text. The HomePage access point has one source, FP, with context
        /// id "home" and one parameter, Industry, fetched from source Company.
        /// </summary>
        private const string AccessPoints =
            "<AccessPoints><FingerPrintsRequestTimeOutInSec>{0}</FingerPrintsRequestTimeOutInSec>" +
            "<AccessPointConfiguration AccessPointId='HomePage'><RecommendationSource Name='FP'><Context Id='home'/>" +
            "<Parameter Name='Industry' Source='Company'/></RecommendationSource></AccessPointConfiguration></AccessPoints>";

        private class CompanyFetcher : IParameterFetcher
        {
            /// <summary>
            /// Fills the parameter the access point asks for with a fixed value.
            /// </summary>
            public void GetParameterValues(IDictionary<string, string> parameters) { parameters["Industry"] = "Restaurants"; }
        }

        // Answers one POST on 127.0.0.1 with the given reply and hands back what was posted to which path.
        private static Task<string> ServeOnce(out string prefix, string reply)
        {
            // Port 0 yields a free port, which is released and reused for the HttpListener prefix.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            prefix = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener(); listener.Prefixes.Add(prefix); listener.Start();
            return Task.Run(() =>
            {
                var ctx = listener.GetContext();
                // Records the path and the posted body, joined by "?"; the request's own query is
                // not kept.
                string got = ctx.Request.Url.AbsolutePath + "?" + new StreamReader(ctx.Request.InputStream).ReadToEnd();
                byte[] body = Encoding.UTF8.GetBytes(reply);
                // A set length and no keep-alive let the client read the whole reply before the
                // listener closes.
                ctx.Response.KeepAlive = false;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close(); listener.Close();
                return got;
            });
        }

        [Fact]
        public void FactoryReturnsTheProviderFromRecommendationsLib()
        {
            var provider = ConsumerFactory.CreateRecommendationsProviderInstance("HomePage");
            Assert.Equal("Intuit.FenriVex.RecommendationsLib.RecommendationsProvider", provider.GetType().FullName);
            Assert.Same(typeof(RecommendationsProvider).Assembly, provider.GetType().Assembly);
        }

        private static void SetUpContext(string timeout, string serviceUri)
        {
            var accessPoints = AccessPointCollection.FromXml(string.Format(AccessPoints, timeout));
            new LibraryContext()
                .WithAccessPointCollection(accessPoints)
                .AddRecommendationEngineCreator("FP", () => new FPRecommendationEngine(serviceUri + "rec/{0}", accessPoints.FingerprintServerTimeout))
                .AddParameterFetcherCreator("Company", () => new CompanyFetcher())
                .Initialize();
        }

        [Fact]
        public void LoadRecommendationsPostsTheParametersAndReadsTheReply()
        {
            string prefix;
            var server = ServeOnce(out prefix, "<recommendations><recommendation><id>r1</id><action>open</action>" +
                "<content>Try payroll</content><score>0.75</score><takeover>true</takeover></recommendation></recommendations>");
            SetUpContext("10", prefix);
            // Adds a parameter besides the fetched Industry. AddKeyValuePair returns the provider,
            // so the call chains.
            var provider = ConsumerFactory.CreateRecommendationsProviderInstance("HomePage").AddKeyValuePair("Region", "West x(1)");
            int modified = 0;
            ((RecommendationsProvider)provider).RecommendationsModified += (s, e) => modified++;

            provider.LoadRecommendations();

            Assert.True(server.Wait(10000));
            // The parameters are posted form-style, fetched ones before added ones. The space and
            // parentheses in "West x(1)" become %20, %28 and %29.
            Assert.Equal("/rec/home?Industry=Restaurants&Region=West%20x%281%29", server.Result);
            var r = Assert.Single(provider.Recommendations);
            // Score 0.75 is read as a float, and takeover true surfaces as the Visibility text
            // "True".
            Assert.Equal(new object[] { "r1", "open", "Try payroll", 0.75f, "True" }, new object[] { r.Id, r.Action, r.Content, r.Score, r.Visibility });
            // The event fires once for the one load.
            Assert.Equal(1, modified);
        }

        [Fact]
        public void ABadReplyLeavesNoRecommendationsAndReportsFailed()
        {
            string prefix;
            // A reply that is not XML.
            var server = ServeOnce(out prefix, "not xml");
            SetUpContext("10", prefix);
            var provider = (RecommendationsProvider)ConsumerFactory.CreateRecommendationsProviderInstance("HomePage");

            provider.LoadRecommendations();

            Assert.True(server.Wait(10000));
            Assert.Equal(ProviderStatus.Failed, provider.Status);
            Assert.Empty(provider.Recommendations);
        }

        [Fact]
        public void AccessPointsAreReadFromXmlWithDefaults()
        {
            // "soon" is not a number, so the five-second default stays.
            var accessPoints = AccessPointCollection.FromXml(string.Format(AccessPoints, "soon"));
            Assert.Equal(TimeSpan.FromSeconds(5), accessPoints.FingerprintServerTimeout);
            // Access point ids match without regard to case.
            var source = Assert.Single(accessPoints.GetAccessPointById("homepage").RecommendationSources);
            Assert.Equal(new[] { "home", "FP", "Industry", "Company" },
                         new[] { source.Id, source.RecommendationSourceName, source.ParameterIdentifiers[0].Name, source.ParameterIdentifiers[0].Source });
            Assert.Equal(TimeSpan.FromSeconds(10), AccessPointCollection.FromXml(string.Format(AccessPoints, "10")).FingerprintServerTimeout);
        }

        [Fact]
        public void LibraryContextNeedsAccessPointsBeforeItIsPublished()
        {
            // Clears any context an earlier test set up.
            LibraryContext.ResetContext();
            Assert.Throws<ArgumentNullException>(() => new LibraryContext().Initialize());
            // With no initialized context, CurrentContext throws a plain Exception, and
            // Assert.Throws needs that exact type.
            Assert.Throws<Exception>(() => LibraryContext.CurrentContext);
        }

        [Fact]
        public void WithoutRecommendationsLibBesideItTheFactoryGivesTheDummyProvider()
        {
            // A copy of the consumer library in a folder of its own finds no RecommendationsLib.dll beside it.
            string dir = Path.Combine(Path.GetTempPath(), "reclib_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string copy = Path.Combine(dir, "IntuitFenriVexRecommendationsLib.dll");
            // LoadFile loads this copy as a separate assembly, so its factory looks for the
            // library beside the copy rather than beside the tests.
            File.Copy(typeof(ConsumerFactory).Assembly.Location, copy);
            var factory = Assembly.LoadFile(copy).GetType(typeof(ConsumerFactory).FullName);

            object provider = factory.GetMethod("CreateRecommendationsProviderInstance").Invoke(null, new object[] { "HomePage" });

            Assert.Equal("Intuit.FenriVex.RecommendationsLib.Consumer.DummyRecommendationsProvider", provider.GetType().FullName);
        }
    }
}
