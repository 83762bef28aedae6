/*
 * Checks the facts engine end to end and checks its config and definition parsing on their own.
 * Three tests each reset the company and start a FactsEngineHost, then send a status with the file
 * open before calling RunNow. They then check fact values, the uploads caught by the host's
 * listener, and the rows stored in the upload table. The other three call EngineConfig.FromXML on
 * inline XML and FactDefinitionProvider on a temporary encrypted file, with no host or database.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CLSCLientLibrary.Crypto;
using Intuit.FenriVex.FactsEngine;
using Intuit.FenriVex.FactsEngine.Interfaces;
using Xunit;

namespace Tests.FactsEngine
{
    // The engine jobs need the PostgreSQL server of stubs/Sap.Data.SQLAnywhere/start-pg.sh (.ci/run starts it).
    public class FactsEngineTests
    {
        /// <summary>
        /// The values are asserted as soon as RunNow returns, so evaluation is expected to have
        /// finished by then; only the upload is waited for, up to 5 seconds.
        /// </summary>
        [Fact]
        public void RunNowEvaluatesStoresAndUploadsTheFacts()
        {
            FactsEngineHost.NewCompany();
            using (var host = new FactsEngineHost())
            {
                host.Engine.NotifyQBStatus(FactsEngineHost.Status(cfOpen: true));
                host.Engine.RunNow();

                // The definition's dot in Customers.Count appears as an underscore in fact keys
                // and upload fields.
                Assert.Equal("3", host.Engine.GetFactValue("Customers_Count"));
                Assert.Equal("Clark", host.Engine.GetFactValue("Customers_Newest"));
                NameValueCollection post;
                Assert.True(host.Posts.TryTake(out post, 5000));
                Assert.Equal("NextGenIPD", post["message"]);
                Assert.Equal(FactsEngineHost.CompanyGuid, post["CompanyGUID"]);
                // Comes from the version attribute of the Facts element the host encrypted.
                Assert.Equal("7", post["FactDefinitionVersion"]);
                Assert.Equal("3", post["Customers_Count"]);
                // The failing query's fact is still uploaded, with the marker value instead of a
                // result.
                Assert.Equal("__Failed", post["Broken"]);
                Assert.Equal("3", FactsEngineHost.Sql("SELECT FactValue FROM ABMCFactsUploadingToServer WHERE FactKey = ?", "Customers_Count"));
            }
        }

        /// <summary>
        /// The first host evaluates, stores and uploads, and is disposed before the second starts,
        /// so the second is a fresh engine.
        /// </summary>
        [Fact]
        public void AnotherUserWithinTheUploadPeriodReadsTheFactsFromTheCompanyFile()
        {
            FactsEngineHost.NewCompany();
            using (var first = new FactsEngineHost())
            {
                first.Engine.NotifyQBStatus(FactsEngineHost.Status(cfOpen: true));
                first.Engine.RunNow();
            }
            // A fourth customer means a fresh evaluation would give "4"; getting "3" and no post
            // shows the stored values within the 60-minute period were used.
            FactsEngineHost.Sql("INSERT INTO fe037_customer (name) VALUES ('Dixon')");

            using (var second = new FactsEngineHost())
            {
                second.Engine.NotifyQBStatus(FactsEngineHost.Status(cfOpen: true));
                second.Engine.RunNow();

                Assert.Equal("3", second.Engine.GetFactValue("Customers_Count"));
                Assert.Equal(0, second.Posts.Count);
            }
        }

        [Fact]
        public void ClosingTheCompanyFileAbortsARun()
        {
            FactsEngineHost.NewCompany();
            // The 30-second throttle keeps the run going well past the 10-second wait below, so
            // finishing in time shows the close aborted it.
            using (var host = new FactsEngineHost(throttleSeconds: 30))
            {
                host.Engine.NotifyQBStatus(FactsEngineHost.Status(cfOpen: true));
                // RunNow blocks, so it runs on a task while this thread sends the close.
                Task run = Task.Run(() => host.Engine.RunNow());
                Thread.Sleep(1000);
                host.Engine.NotifyQBStatus(FactsEngineHost.Status(cfOpen: false));

                Assert.True(run.Wait(TimeSpan.FromSeconds(10)));
                // Neither a value, nor an upload, nor a stored row may survive the aborted run.
                Assert.Null(host.Engine.GetFactValue("Customers_Count"));
                Assert.Equal(0, host.Posts.Count);
                Assert.Null(FactsEngineHost.Sql("SELECT FactValue FROM ABMCFactsUploadingToServer WHERE FactKey = ?", "Customers_Count"));
            }
        }

        [Fact]
        public void FromXMLReadsTheConfigElement()
        {
            // Second and minute elements become TimeSpans, and "error" maps to LogLevel.Error.
            IEngineConfig config = EngineConfig.FromXML(
                "<FactsEngineConfig><FactsEngineTurnedOn>true</FactsEngineTurnedOn><QueryTimeOutInSeconds>20</QueryTimeOutInSeconds>" +
                "<LogLevel>error</LogLevel><UploadFrequencyInMin>90</UploadFrequencyInMin><DiagnosticsFilePath>/tmp/d.xml</DiagnosticsFilePath>" +
                "<ThrottleTimeFactEvaluationInSeconds>2</ThrottleTimeFactEvaluationInSeconds><EvaluationTimeTurnedOn>true</EvaluationTimeTurnedOn>" +
                "<EnableFactEngineForMultiUser>true</EnableFactEngineForMultiUser><Token>tk</Token></FactsEngineConfig>");

            Assert.True(config.IsEngineTurnedOn);
            Assert.Equal(TimeSpan.FromSeconds(20), config.QueryTimeOut);
            Assert.Equal(LogLevel.Error, config.LogLevel);
            Assert.Equal(TimeSpan.FromMinutes(90), config.UploadFrequency);
            Assert.Equal("/tmp/d.xml", config.DiagnosticsFilePath);
            Assert.Equal(TimeSpan.FromSeconds(2), config.ThrottleTimeFactEvaluation);
            Assert.True(config.IsEvaluationTimeTurnedOn);
            Assert.True(config.IsMultiUserSupportForFactsTurnedOn);
            Assert.Equal("tk", config.AnalyticsReporterToken);
        }

        [Fact]
        public void FromXMLRaisesShortTimeoutsAndKeepsDefaultsForBadValues()
        {
            // "yes" does not count as true, a 1-second query timeout is raised to 5 seconds, the
            // unparsable frequency keeps the 24-hour default, and the missing LogLevel stays
            // Warning.
            IEngineConfig config = EngineConfig.FromXML(
                "<FactsEngineConfig><FactsEngineTurnedOn>yes</FactsEngineTurnedOn><QueryTimeOutInSeconds>1</QueryTimeOutInSeconds>" +
                "<UploadFrequencyInMin>soon</UploadFrequencyInMin></FactsEngineConfig>");

            Assert.False(config.IsEngineTurnedOn);
            Assert.Equal(TimeSpan.FromSeconds(5), config.QueryTimeOut);
            Assert.Equal(TimeSpan.FromHours(24), config.UploadFrequency);
            Assert.Equal(LogLevel.Warning, config.LogLevel);
        }

        [Fact]
        public void ReloadingTheDefinitionsKeepsOneCopyOfEach()
        {
            string path = Path.GetTempFileName();
            // Of three definitions only "a" is expected in the list; the one named
            // dbFactDefinitionVersion and the one without a SourceType are not.
            File.WriteAllBytes(path, new CryptUtil().EncryptData(Encoding.ASCII.GetBytes(
                "<Facts version=\"3\">" +
                "<Fact><Identifier><Name>dbFactDefinitionVersion</Name></Identifier><SourceType><Name>SQL</Name></SourceType></Fact>" +
                "<Fact><Identifier><Name>NoSource</Name></Identifier></Fact>" +
                "<Fact><Identifier><Name>a</Name></Identifier><SourceType><Name>SQL</Name><IsQBClientInfo>true</IsQBClientInfo></SourceType><Query>q</Query></Fact>" +
                "</Facts>")));
            var provider = new FactDefinitionProvider(path);

            Assert.Single(provider.FactDefinitionsList);
            // Reloading must replace the list, not append to it.
            provider.ReloadDefinitions();
            Assert.Single(provider.FactDefinitionsList);
            Assert.Equal("3", provider.Version);
            Assert.True(provider.FactDefinitionsList[0].IsQBClientInfo);
            File.Delete(path);
        }
    }
}
