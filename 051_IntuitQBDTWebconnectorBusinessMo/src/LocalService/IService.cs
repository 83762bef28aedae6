using Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel;
using System;
namespace Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService
{
    /// <summary>
    /// This represent the IService interface that exposes the Local Service.
    /// It is completely abstract and do not uses any implementation
    /// </summary>
    public interface IService
    {
        /// <summary>
        /// Exposes the Start Service Operation
        /// </summary>
        void Start();

        /// <summary>
        /// OnCreateWssConnection Action which can be defined in request response handler for web service create connection
        /// </summary>
        Func<CreateWssConnectionRequest, ServiceResponse> OnCreateWssConnection
        {
            // Service reads this once per command. When it is null, the command's response is
            // null.
            get;
            set;
        }

        /// <summary>
        /// OnSubscribeApp Action which can be defined in request response handler for web service subscribe to connection
        /// </summary>
        Func<SubscribeAppRequest, ServiceResponse> OnSubscribeApp
        {
            // When left null, SubscribeAppRequest commands get a null response.
            get;
            set;
        }

        /// <summary>
        /// OnUnSubscribeApp Action which can be defined in request response handler for web service unsubscribe to connection
        /// </summary>
        Func<UnSubscribeAppRequest, ServiceResponse> OnUnSubscribeApp
        {
            // When left null, UnSubscribeAppRequest commands get a null response.
            get;
            set;
        }

        /// <summary>
        /// OnQueryWssConnection Action which can be defined in request response handler for web service query connection
        /// </summary>
        Func<QueryWssConnectionRequest, ServiceResponse> OnQueryWssConnection
        {
            // When left null, QueryWssConnectionRequest commands get a null response.
            get;
            set;
        }

        /// <summary>
        /// OnTerminateWssConnection Action which can be defined in request response handler for web service terminate connection
        /// </summary>
        Func<TerminateWssConnectionRequest, ServiceResponse> OnTerminateWssConnection
        {
            // When left null, TerminateWssConnectionRequest commands get a null response.
            get;
            set;
        }

        /// <summary>
        /// OnReconnectWssConnection Action which can be defined in request response handler for web service reconnect connection
        /// </summary>
        Func<ReconnectWssConnectionRequest, ServiceResponse> OnReconnectWssConnection
        {
            // When left null, ReconnectWssConnectionRequest commands get a null response.
            get;
            set;
        }
    }
}
