using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RequestReponseHandler
{
    /// <summary>
    /// Represents the request and response handler interface that works as facade
    /// for request sending and response receiveing mechanism
    /// </summary>
    public interface IResponseHandler
    {
        /// <summary>
        /// Validates the response for correctness, validitity and duplication checks
        /// </summary>
        /// <param name="remoteConnection">socket instance of the response</param>
        /// <param name="channelId"></param>
        /// <param name="data">message as a string</param>
        /// <returns>tru if all checks of response are valid</returns>
        bool Validate(IRemoteConnection remoteConnection, string channelId, string data);
    }
}
