// The SPA (payments service agreement) eligibility check and migration that the features bridge (040) runs for
// e-invoicing: each is a REST call to the payments service, whose URL is a service setting of the host
// ([SBSSettings] SPA.Eligibility / SPA.Migration through ProxyToQB, as the EMV parameter download's), signed with the
// payments sign-in and the company's id; the answer goes to the host (native main thread) as SPAEligibilityStatus /
// SPAMigrationStatus. SPAMigrator runs one task at a time in the background, cancellable.
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json.Linq;

namespace BrareTro
{
    /// <summary>The eligibility check's request: GET on the eligibility service.</summary>
    public class EligibilityModel : ISPATaskModel
    {
        public const string URL_KEY = "SPA.Eligibility";

        public EligibilityModel()
        {
            Url = new ProxyToQB().GetSBSSettingsParameterFor(URL_KEY);
        }

        public string Url { get; private set; }

        public string Method { get { return "GET"; } }

        public string Body { get { return null; } }
    }

    /// <summary>The migration's request: POST on the migration service.</summary>
    public class MigrationModel : ISPATaskModel
    {
        public const string URL_KEY = "SPA.Migration";

        public MigrationModel()
        {
            Url = new ProxyToQB().GetSBSSettingsParameterFor(URL_KEY);
        }

        public string Url { get; private set; }

        public string Method { get { return "POST"; } }

        public string Body { get { return null; } }
    }

    /// <summary>Builds a task's web request: the payments sign-in's headers and the company's id (Company-Id).</summary>
    public class WebRequestFactory : IWebRequestFactory
    {
        public WebRequest MakeWebRequest(ISPATaskModel model)
        {
            if (string.IsNullOrEmpty(model.Url))
            {
                throw new InvalidOperationException("No service URL for " + model.GetType().Name);
            }
            WebHeaderCollection headers;
            if (!BrareTroSignInAdapter.Instance.GetWebRequestHeaders(out headers))
            {
                throw new InvalidOperationException("Not signed in to payments");
            }
            var request = (HttpWebRequest)WebRequest.Create(model.Url);
            request.Method = model.Method;
            request.Headers.Add(headers);
            request.Headers.Add("Company-Id", TaskQueue.QBProxy.GetCompanyFileAuthId());
            request.Accept = "application/json";
            if (model.Body != null)
            {
                byte[] body = Encoding.UTF8.GetBytes(model.Body);
                request.ContentType = "application/json";
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            else if (model.Method != "GET")
            {
                request.ContentLength = 0;
            }
            return request;
        }
    }

    /// <summary>Sends the request; the answer's body (an HTTP error throws its WebException).</summary>
    public class WebResponseGenerator : IWebResponseGenerator
    {
        public string GetWebResponse(WebRequest webrequest)
        {
            using (WebResponse response = webrequest.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }

    /// <summary>Hands the eligibility answer to the host, which takes it on to its main thread.</summary>
    public class EligibilityTaskNativeMainThreadCommunicator
    {
        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnSPAEligibilityStatus")]
        private static extern void NativeOnSPAEligibilityStatus(ref SPAEligibilityStatus status);

        public virtual void Communicate(SPAEligibilityStatus status)
        {
            NativeOnSPAEligibilityStatus(ref status);
        }
    }

    /// <summary>Hands the migration answer to the host, which takes it on to its main thread.</summary>
    public class MigrationTaskNativeMainThreadCommunicator
    {
        [DllImport("FeaturesBridge.DLL", EntryPoint = "OnSPAMigrationStatus")]
        private static extern void NativeOnSPAMigrationStatus(ref SPAMigrationStatus status);

        public virtual void Communicate(SPAMigrationStatus status)
        {
            NativeOnSPAMigrationStatus(ref status);
        }
    }

    /// <summary>A SPA task: one REST call and its answer handed to the host.</summary>
    public abstract class SPARestCallEngine
    {
        /// <summary>Status handed to the host when the call failed or was cancelled.</summary>
        public const string STATUS_FAILED = "FAILED";

        protected readonly ISPATaskModel model;
        private readonly IWebRequestFactory webRequestFactory;
        private readonly IWebResponseGenerator webResponseGenerator;

        protected SPARestCallEngine(ISPATaskModel model, IWebRequestFactory webRequestFactory, IWebResponseGenerator webResponseGenerator)
        {
            this.model = model;
            this.webRequestFactory = webRequestFactory;
            this.webResponseGenerator = webResponseGenerator;
        }

        /// <summary>Makes the call (aborted when cancelled; timeout in ms) and hands the answer, or the failure, to the host.</summary>
        public void Run(CancellationToken token, int timeoutMs)
        {
            JObject answer = null;
            try
            {
                token.ThrowIfCancellationRequested();
                WebRequest request = webRequestFactory.MakeWebRequest(model);
                request.Timeout = timeoutMs;
                using (token.Register(request.Abort))
                {
                    answer = JObject.Parse(webResponseGenerator.GetWebResponse(request));
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(GetType().Name + ": " + ex.Message);
                answer = null;
            }
            if (token.IsCancellationRequested)
            {
                answer = null;
            }
            Communicate(answer);
        }

        protected static string Field(JObject answer, string name)
        {
            JToken value = answer == null ? null : answer[name];
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>Hands the answer (null when the call failed) to the host.</summary>
        protected abstract void Communicate(JObject answer);
    }

    public class SPAEligbilityRestCallEngine : SPARestCallEngine
    {
        private readonly EligibilityTaskNativeMainThreadCommunicator communicator;

        public SPAEligbilityRestCallEngine(EligibilityModel model, IWebRequestFactory webRequestFactory, IWebResponseGenerator webResponseGenerator,
            EligibilityTaskNativeMainThreadCommunicator communicator)
            : base(model, webRequestFactory, webResponseGenerator)
        {
            this.communicator = communicator;
        }

        protected override void Communicate(JObject answer)
        {
            communicator.Communicate(new SPAEligibilityStatus
            {
                status = answer == null ? STATUS_FAILED : Field(answer, "status"),
                ipnlogin = Field(answer, "ipnlogin"),
                qbms = Field(answer, "qbms"),
                ipn = Field(answer, "ipn"),
            });
        }
    }

    public class SPAMigrationRestCallEngine : SPARestCallEngine
    {
        private readonly MigrationTaskNativeMainThreadCommunicator communicator;

        public SPAMigrationRestCallEngine(MigrationModel model, IWebRequestFactory webRequestFactory, IWebResponseGenerator webResponseGenerator,
            MigrationTaskNativeMainThreadCommunicator communicator)
            : base(model, webRequestFactory, webResponseGenerator)
        {
            this.communicator = communicator;
        }

        protected override void Communicate(JObject answer)
        {
            communicator.Communicate(new SPAMigrationStatus
            {
                realmId = Field(answer, "realmId"),
                emailAddress = Field(answer, "emailAddress"),
                status = answer == null ? STATUS_FAILED : Field(answer, "status"),
                orderId = Field(answer, "orderId"),
                merchantAccountNumber = Field(answer, "merchantAccountNumber"),
            });
        }
    }

    /// <summary>Runs the SPA tasks one at a time; the running one can be cancelled.</summary>
    public class SPAMigrator
    {
        /// <summary>The call's timeout: [SPA] TimeoutSeconds of the host's qbw.ini, else 100 s (the web request's own).</summary>
        private const int DefaultTimeoutSeconds = 100;

        private static readonly SPAMigrator instance = new SPAMigrator();
        private readonly object sync = new object();
        private CancellationTokenSource cancellation;
        private Task running;

        public static SPAMigrator Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Starts the task in the background (or runs it here when runSynchronously); a task still running is
        /// cancelled first. The host is told of a start it refuses (not signed in, no URL) through the task's answer.
        /// </summary>
        public void InvokeSPATask(SPARestCallEngine engine, CancellationTokenSource cts, ProxyToQB proxyToQB, IIniFileReader iniFileReader, bool runSynchronously)
        {
            int timeoutMs = (int)iniFileReader.GetPrivateProfileInt("SPA", "TimeoutSeconds", DefaultTimeoutSeconds) * 1000;
            CancellationToken token = cts.Token;
            Action run = () =>
            {
                try
                {
                    engine.Run(token, timeoutMs);
                }
                catch (Exception ex)
                {
                    proxyToQB.LogErrorMessage("SPA task " + engine.GetType().Name + " failed: " + ex.Message);
                }
            };
            lock (sync)
            {
                if (cancellation != null)
                {
                    cancellation.Cancel();
                }
                cancellation = cts;
                if (!runSynchronously)
                {
                    running = Task.Run(run);
                    return;
                }
                running = null;
            }
            run();
        }

        /// <summary>Cancels the running task: its call is aborted and the host gets FAILED.</summary>
        public void Cancel()
        {
            lock (sync)
            {
                if (cancellation != null)
                {
                    cancellation.Cancel();
                }
            }
        }

        /// <summary>Forgets the last task; its cancellation source is freed once the task has finished.</summary>
        public void CleanUp()
        {
            lock (sync)
            {
                CancellationTokenSource cts = cancellation;
                if (cts != null)
                {
                    if (running != null)
                    {
                        running.ContinueWith(t => cts.Dispose());
                    }
                    else
                    {
                        cts.Dispose();
                    }
                }
                running = null;
                cancellation = null;
            }
        }
    }
}
