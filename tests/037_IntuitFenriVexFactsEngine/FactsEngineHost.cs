/*
 * Builds an isolated environment for one facts-engine test and tears it down again. The
 * constructor writes host.ini and points $QBHOST_INI at it, encrypts the engine config and three
 * fact definitions into the data folder, and starts an HTTP listener on a free loopback port. It
 * then writes that listener's URL into the client-library config and only after that creates the
 * AppDomain that runs the engine. Each form body the engine posts is parsed and queued in Posts,
 * where tests wait for it. The static Sql and NewCompany helpers work on the shared database
 * directly and need no host. Dispose undoes the setup in reverse: it unloads the engine, closes
 * the listener, restores the variable and deletes the folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CLSCLientLibrary.Crypto;
using Intuit.FenriVex.FactsEngine.API;
using Sap.Data.SQLAnywhere;

namespace Tests.FactsEngine
{
    /// <summary>
    /// One host for a test: data folder with the encrypted engine config and fact definitions (same
    /// CryptUtil), the CLS library config naming an upload server on 127.0.0.1, $QBHOST_INI, a company
    /// table in the database, and an AppDomain whose FactsEngine.API.dll has FactsEngine.Helpers.dll
    /// beside it, as the host loads them.
    /// </summary>
    internal sealed class FactsEngineHost : IDisposable
    {
        /// <summary>
        /// Written into host.ini; the upload test expects it back in the posted CompanyGUID field.
        /// </summary>
        public const string CompanyGuid = "{0C8F3A52-6E1D-4B7A-9F2C-5D4E3B2A1F60}";
        /// <summary>
        /// Sql uses this string, and Status hands the same string to the engine, so the tests read
        /// exactly the rows the engine wrote.
        /// </summary>
        public const string ConnectionString = "UID=dba;PWD=sql;ENG=QB_facts;DBF=company.qbw;CON=FactsEngine";
        /// <summary>
        /// A new GUID per host keeps the files of successive hosts apart; Dispose deletes the
        /// folder.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "facts_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled on the listener's thread pool callback, one entry per request, and drained by
        /// tests with TryTake timeouts.
        /// </summary>
        public readonly BlockingCollection<NameValueCollection> Posts = new BlockingCollection<NameValueCollection>();
        /// <summary>
        /// A proxy to an object living in domain, so every call crosses the AppDomain boundary.
        /// </summary>
        public readonly FactsEngineCaller Engine;
        readonly HttpListener listener = new HttpListener();
        readonly AppDomain domain;
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the value before
        /// the constructor overwrites it (possibly null, which Dispose restores by removing the
        /// variable).
        /// </summary>
        readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");

        /// <summary>
        /// throttleSeconds becomes ThrottleTimeFactEvaluationInSeconds; the abort test passes 30 to
        /// keep a run busy long enough to close the file under it.
        /// </summary>
        public FactsEngineHost(int throttleSeconds = 0)
        {
            string messages = Path.Combine(Folder, "Components", "messages");
            Directory.CreateDirectory(messages);
            File.WriteAllText(Path.Combine(Folder, "host.ini"), "[Host]\nDataFolder=" + Folder + "\nCompanyGuid=" + CompanyGuid + "\nVersion=34.0 R5\n");
            // The process environment is shared by all AppDomains, so setting it here, before the
            // domain exists, lets the engine inside it find host.ini.
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(Folder, "host.ini"));
            // UploadFrequencyInMin is 60; the second-user test relies on a later host falling
            // inside that period.
            Encrypt(Path.Combine(messages, "FactsEngineConfig.xml"),
                "<FactsEngineConfig><FactsEngineTurnedOn>true</FactsEngineTurnedOn><UploadFrequencyInMin>60</UploadFrequencyInMin>" +
                "<ThrottleTimeFactEvaluationInSeconds>" + throttleSeconds + "</ThrottleTimeFactEvaluationInSeconds>" +
                "<DiagnosticsFilePath>" + Path.Combine(Folder, "diag.xml") + "</DiagnosticsFilePath><Token>test-token</Token></FactsEngineConfig>");
            // The second fact has no Description or Group; the third one's query fails.
            Encrypt(Path.Combine(messages, "FactDefinitions.xml"),
                "<Facts version=\"7\">" +
                "<Fact><Identifier><Name>Customers.Count</Name><Description>Customers</Description><Group>Lists</Group></Identifier>" +
                "<SourceType><Name>SQL</Name></SourceType><Query>SELECT count(*) FROM fe037_customer</Query></Fact>" +
                "<Fact><Identifier><Name>Customers.Newest</Name></Identifier>" +
                "<SourceType><Name>SQL</Name></SourceType><Query>SELECT max(name) FROM fe037_customer</Query></Fact>" +
                "<Fact><Identifier><Name>Broken</Name></Identifier><SourceType><Name>SQL</Name></SourceType><Query>SELECT x FROM fe037_missing</Query></Fact>" +
                "</Facts>");

            // Binding port 0 makes the OS pick a free loopback port; the probe is stopped so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/log/";
            probe.Stop();
            // The same URL, with the trailing slash HttpListener prefixes require, is written
            // below as ApiGatewayUrl, so the engine posts here.
            listener.Prefixes.Add(url);
            listener.Start();
            // Accepting starts before the engine is created, so no early upload is missed.
            listener.BeginGetContext(OnRequest, null);
            // Unlike the two files above, this config is written as plain text.
            File.WriteAllText(Path.Combine(messages, "CLSLibraryConfig.xml"),
                "<CLSLibraryConfig><APIClient><Name>qbdt</Name><ApiKey>k1</ApiKey><RequestHeader>Authorization</RequestHeader>" +
                "<RequestHeaderValue>Intuit_APIKey intuit_apikey={APIKey}</RequestHeaderValue><ApiGatewayUrl>" + url + "</ApiGatewayUrl></APIClient></CLSLibraryConfig>");

            // ApplicationBase makes the new domain resolve the engine assemblies from the folder
            // EngineFolder found.
            domain = AppDomain.CreateDomain("FactsEngine", null, new AppDomainSetup { ApplicationBase = EngineFolder() });
            // Loads the test assembly into the new domain by path and returns a transparent proxy;
            // the cast works because FactsEngineCaller derives from MarshalByRefObject.
            Engine = (FactsEngineCaller)domain.CreateInstanceFromAndUnwrap(typeof(FactsEngineCaller).Assembly.Location, typeof(FactsEngineCaller).FullName);
        }

        /// <summary>
        /// Only CFOpen varies; the abort test sends false to signal that the company file closed
        /// mid-run.
        /// </summary>
        public static Dictionary<string, string> Status(bool cfOpen)
        {
            return new Dictionary<string, string>
            {
                { "APIVersion", "1" }, { "ConnectionString", ConnectionString }, { "OptInStatus", "true" }, { "CFOpen", cfOpen ? "true" : "false" },
                { "MultiUserMode", "false" }, { "ServerMode", "false" }, { "ControlledRelease", "false" }, { "IPDFactsEnabledForMultiUser", "false" }
            };
        }

        /// <summary>Runs SQL on the company database.</summary>
        public static object Sql(string sql, params object[] values)
        {
            // Each call opens and disposes its own connection, so calls share no transaction.
            using (var conn = new SAConnection(ConnectionString))
            {
                conn.Open();
                using (var cmd = new SACommand(sql, conn))
                {
                    // Values are added in order as p0, p1, …; the tests' statements use one
                    // positional ? placeholder.
                    for (int i = 0; i < values.Length; i++)
                    {
                        cmd.Parameters.AddWithValue("p" + i, values[i]);
                    }
                    // Returns the first column of the first row; the abort test expects null when
                    // no row matches.
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>A company with three customers, whose facts were never evaluated.</summary>
        public static void NewCompany()
        {
            // IF NOT EXISTS plus the delete makes this repeatable; the three rows give
            // Customers.Count 3 and Customers.Newest Clark.
            Sql("CREATE TABLE IF NOT EXISTS fe037_customer (name text)");
            Sql("DELETE FROM fe037_customer");
            Sql("INSERT INTO fe037_customer (name) VALUES ('Adams'), ('Baker'), ('Clark')");
            // The second-user test shows a stored run is read instead of re-evaluating, so
            // leftover rows from an earlier test would change results.
            Sql("DELETE FROM ABMCFactsUploadingToServer");
            Sql("DELETE FROM ABMCFactsEngineRun");
        }

        /// <summary>
        /// The folder holding FactsEngine.API.dll with FactsEngine.Helpers.dll beside it: the tests' own
        /// output when it has both, else the helper project's output.
        /// </summary>
        static string EngineFolder()
        {
            // Walks up from the test assembly's folder; at each level it checks the folder itself,
            // then the helper project's build output, and the first hit wins. At the root, Parent
            // is null and the loop ends in the throw.
            string own = Path.GetDirectoryName(typeof(FactsEngineHost).Assembly.Location);
            for (var dir = new DirectoryInfo(own); dir != null; dir = dir.Parent)
            {
                foreach (string candidate in new[] { dir.FullName, Path.Combine(dir.FullName, "FactsEngine.Helpers", "bin", "Debug", "net48") })
                {
                    if (File.Exists(Path.Combine(candidate, "FactsEngine.Helpers.dll")))
                    {
                        return candidate;
                    }
                }
            }
            throw new FileNotFoundException("FactsEngine.Helpers.dll is not built");
        }

        void Encrypt(string path, string xml)
        {
            // Uses the same CryptUtil the engine decrypts with; text is encoded as ASCII.
            File.WriteAllBytes(path, new CryptUtil().EncryptData(Encoding.ASCII.GetBytes(xml)));
        }

        void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            try
            {
                // The next accept is armed right after this one completes, so a second request is
                // served while this one is handled.
                ctx = listener.EndGetContext(ar);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                // EndGetContext throws once Dispose closes the listener, which ends the accept
                // chain.
                return; // stopped
            }
            using (var reader = new StreamReader(ctx.Request.InputStream))
            {
                // The body is queued before the reply is written.
                Posts.Add(ParseForm(reader.ReadToEnd()));
            }
            // Every request gets the same reply, whatever its body.
            byte[] reply = Encoding.UTF8.GetBytes("status=ok&count=1");
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }

        static NameValueCollection ParseForm(string body)
        {
            var form = new NameValueCollection();
            // Splits on & and then at the first =, turning + into a space before unescaping so an
            // encoded %2B stays a plus: "a=1+2&b" gives a="1 2" and b="". An empty body yields one
            // entry with empty name and value, and a repeated key is appended, so the indexer
            // returns its values comma-joined.
            foreach (string pair in body.Split('&'))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                form.Add(Uri.UnescapeDataString(parts[0].Replace('+', ' ')), parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : "");
            }
            return form;
        }

        public void Dispose()
        {
            // The engine is unloaded first so it stops before the listener closes and its folder
            // disappears.
            AppDomain.Unload(domain);
            listener.Close();
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            // An IOException from the delete is swallowed so Dispose never throws; the folder may
            // then stay behind.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    /// <summary>The host's calls into FactsEngine.API, made inside the host's AppDomain.</summary>
    public sealed class FactsEngineCaller : MarshalByRefObject
    {
        public void NotifyQBStatus(Dictionary<string, string> status)
        {
            // Engine state held in statics lives per AppDomain, so each host's unloaded domain
            // takes its engine state with it.
            FactsEngineAPI.NotifyQBStatus(status);
        }

        public void RunNow()
        {
            FactsEngineAPI.RunNow();
        }

        public string GetFactValue(string factIdentifier)
        {
            return FactsEngineAPI.GetFactValueProvider().GetFactValue(factIdentifier);
        }
    }
}
