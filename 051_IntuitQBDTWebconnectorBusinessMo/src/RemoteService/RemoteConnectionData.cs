using System;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// What every remote connection is built with: the cloud endpoint, the auth provider type, the
    /// configuration, the keep-alive interval and the serializer of the messages.
    /// </summary>
    public class RemoteConnectionData
    {
        public string URl { get; set; }

        public string AuthProviderType { get; set; }

        public IConfigurationManager ConfigurationManager { get; set; }

        public TimeSpan KeepAliveInterval { get; set; } = TimeSpan.FromSeconds(20);

        public ISerializer<string> Serializer { get; set; } = new StringSerializer();
    }
}
