namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// WSS Status Notification values
    /// </summary>
    public enum WebSocketStatus
    {
        /// <summary>
        /// Connecting is 0 and is the default value. Unknown comes last with the value 4.
        /// </summary>
        Connecting = 0,
        Open,
        Closing,
        Closed,
        Unknown
    }

    /// <summary>
    /// WSS Status ModifierStatus sent as notification response, in case of subcribe / unsubscribe request
    /// </summary>
    public enum WebSocketStatusModifier
    {
        /// <summary>
        /// Unset is 0, meaning neither Enabled nor Disabled was sent.
        /// </summary>
        Unset = 0,
        Enabled,
        Disabled
    }

}
