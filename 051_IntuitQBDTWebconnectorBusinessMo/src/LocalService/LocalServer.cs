/*
 * Runs a background thread that waits for text requests on a QBMessaging channel, passes each one
 * to the responder given at construction, and writes the serialized ServiceResponse back. Start
 * opens the channel and launches the thread; Dispose stops the loop and closes the channel.
 */
using System;
using System.Threading;
using Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel;
using Intuit.QBDT.Webconnector.Logger;
using Newtonsoft.Json;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService
{
    /// <summary>
    /// Serves the local commands of the host's bridge: each request read from the messaging channel goes to the
    /// responder, and its ServiceResponse goes back as JSON.
    /// </summary>
    public class LocalServer : ILocalServer
    {
        private readonly Func<string, ServiceResponse> responder;
        private QBMessaging messaging;
        private Thread listener;
        private volatile bool stopped;

        public LocalServer(Func<string, ServiceResponse> responder)
        {
            this.responder = responder;
        }

        public void Start(QBMessaging messaging = null)
        {
            // Uses the argument if given, then a channel kept from an earlier call, and only then
            // creates a new one.
            this.messaging = messaging ?? this.messaging ?? new QBMessaging();
            if (listener != null)
            {
                // A repeated Start while the listener exists neither reopens the channel nor
                // starts a second thread.
                return;
            }
            if (!this.messaging.Open())
            {
                // Throwing here leaves listener null, so Start can be tried again.
                throw new InvalidOperationException("Failed to open the local command channel");
            }
            listener = new Thread(Listen) { IsBackground = true, Name = "LocalServer" };
            listener.Start();
            Log.Info("Local server started");
        }

        private void Listen()
        {
            while (!stopped)
            {
                // The 200 ms wait makes the loop check stopped at least that often, which lets
                // Dispose's two-second Join normally see the thread end.
                string request = messaging.WaitForRequest(TimeSpan.FromMilliseconds(200));
                if (request == null)
                {
                    continue;
                }
                ServiceResponse response;
                try
                {
                    response = responder(request);
                }
                catch (Exception e)
                {
                    Log.Error("Failed to process local command", e);
                    // An exception from the responder becomes an error response, so the bridge
                    // still gets a reply and the loop keeps running.
                    response = new ServiceResponse { HResult = e.HResult, StatusCode = ResponseStatusCodes.StatusError, Message = e.Message };
                }
                try
                {
                    messaging.Reply(JsonConvert.SerializeObject(response));
                }
                catch (Exception e)
                {
                    // A failed reply is only logged; the loop goes on to the next request.
                    Log.Error("Failed to reply to local command", e);
                }
            }
        }

        public void Dispose()
        {
            // Listen reads this volatile flag on every pass.
            stopped = true;
            listener?.Join(TimeSpan.FromSeconds(2));
            listener = null;
            // The channel is closed even when Join timed out.
            messaging?.Dispose();
        }
    }
}
