using System;
using System.Threading;
using Intuit.QBDT.Webconnector.BusinessModel.Core;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Storage;
using Intuit.QBDT.Webconnector.BusinessModel.Core.TrackingHelper;
using Intuit.QBDT.Webconnector.BusinessModel.RemoteService;
using Intuit.QBDT.Webconnector.BusinessModel.Services;
using Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService;
using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;
using Intuit.QBDT.Webconnector.Logger;

namespace Intuit.QBDT.Webconnector.Application
{
    /// <summary>
    /// The Web Connector program: the local command service for the host's bridge, and a connection to the cloud
    /// for every enabled realm of the configuration. Runs until Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Log.Attach(new FileLogger(LogLevel.Debug));
            Log.Attach(new ConsoleLogger(LogLevel.Info));
            Log.Info(string.Format("Web Connector starting ({0})", string.Join(" ", args)));

            var config = new ConfigurationManager(new BinaryFileStorage(IDNConfig.GetQBConfigurationFilePath()));
            config.AppToken = Constants.AppToken;
            config.OfferingId = Constants.OfferingId;
            new LogTrackingHelper(config);

            var connectionData = new RemoteConnectionData
            {
                URl = System.Configuration.ConfigurationManager.AppSettings["ICEUrl"],
                AuthProviderType = "OAuth2",
                ConfigurationManager = config
            };
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };

            using (var remoteConnections = new RemoteConnectionCollection(new RemoteConnectionFactory(), connectionData))
            using (var worker = new RealmSink(config, new Service(), remoteConnections))
            {
                worker.Start();
                remoteConnections.Initialize();
                Log.Info("Web Connector running");
                stop.WaitOne();
            }
            Log.Info("Web Connector stopped");
            return 0;
        }
    }
}
