/*
 * Links one connection to the rest of the app. Initialize attaches OnMessage to the connection's
 * topic listener. Each message's Data is parsed as JSON RemoteData and dispatched on OperationType
 * to one of three events. Reply publishes a Reply back through the same connection, keyed by its
 * transaction id. Dispose detaches the listener, so events fire only between Initialize and
 * Dispose.
 */
using System;
using Intuit.QBDT.Webconnector.BusinessModel.Core;
using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;
using Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler;
using Intuit.QBDT.Webconnector.Logger;
using Intuit.QBDT.Webconnector.qbxml;
using Newtonsoft.Json;

namespace Intuit.QBDT.Webconnector.BusinessModel.RemoteService
{
    /// <summary>
    /// Turns the requests the cloud pushes on one connection into events by their operation type
    /// (Register, ProcessRequest, AppWSSStatus), and publishes the replies on that connection.
    /// </summary>
    public class RemoteDataHandler : IRemoteDataHandler
    {
        private readonly IRemoteConnection connection;

        public event EventHandler<RemoteProcessRequestedEventArgs> ProcessRequested;

        public event EventHandler<RemoteRegistrationRequestedEventArgs> RegistrationRequested;

        public event EventHandler<RemoteStatusRequestedEventArgs> WSSStatusRequested;

        public RemoteDataHandler(IRemoteConnection connection)
        {
            this.connection = connection;
        }

        public void Initialize()
        {
            connection.ConnectionTopicListner += OnMessage;
        }

        public void Reply(Reply msg)
        {
            // The reply and a new PublishEventRequest are both sent as JSON strings.
            connection.Publish(msg.TransactionId, JsonConvert.SerializeObject(msg), JsonConvert.SerializeObject(new PublishEventRequest()));
        }

        private void OnMessage(object sender, MessageReceivedEventArgs args)
        {
            // Malformed JSON throws out of this listener. A JSON null gives null data, which falls
            // through to the default case and is only logged.
            RemoteData data = JsonConvert.DeserializeObject<RemoteData>(args.Data);
            switch (data?.OperationType)
            {
                case Constants.RegisterOperation:
                    var registration = new RemoteRegistrationRequestedEventArgs { Payload = data.Payload };
                    registration.Initialize(data);
                    RegistrationRequested?.Invoke(this, registration);
                    break;
                case Constants.ProcessRequestOperation:
                    // Only process requests carry the AppId. Registrations carry just the payload,
                    // and status requests carry neither.
                    var process = new RemoteProcessRequestedEventArgs { AppId = data.AppId, Payload = data.Payload };
                    process.Initialize(data);
                    ProcessRequested?.Invoke(this, process);
                    break;
                case Constants.AppWSSStatusOperation:
                    var status = new RemoteStatusRequestedEventArgs();
                    status.Initialize(data);
                    WSSStatusRequested?.Invoke(this, status);
                    break;
                default:
                    Log.Warning(string.Format("Unknown operation {0} from RealmId: {1}", data?.OperationType, connection.ConnectionId));
                    break;
            }
        }

        public void Dispose()
        {
            connection.ConnectionTopicListner -= OnMessage;
        }
    }
}
