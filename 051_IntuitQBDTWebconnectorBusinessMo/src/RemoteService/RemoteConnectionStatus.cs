namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// The state of a remote connection's web socket.
    /// </summary>
    public class RemoteConnectionStatus
    {
        public WebSocketStatus State { get; private set; } = WebSocketStatus.Unknown;

        public void ChangeState(WebSocketStatus state)
        {
            State = state;
        }

        public bool IsOpen()
        {
            return State == WebSocketStatus.Open;
        }
    }
}
