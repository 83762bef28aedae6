/*
 * Wires the Web Connector together and then blocks: logging first, then the stored configuration
 * with the app token and offering id, the cloud connection settings, and three disposable workers
 * that share one connection collection. Main returns 0 once Ctrl+C sets the stop event and the
 * workers have been disposed.
 */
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
using Intuit.QBDT.Webconnector.QBConnector;
using Intuit.QBDT.Webconnector.QBConnector.SessionManagement;
using Intuit.QBDT.Webconnector.qbxml;

namespace Intuit.QBDT.Webconnector.Application
{
    /// <summary>
    /// The Web Connector program: the local command service for the host's bridge, a connection to the cloud for
    /// every enabled realm of the configuration, and the qbXML requests the cloud pushes answered through the host's
    /// request processor. Runs until Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Loggers are attached before anything else so that configuration and startup messages
            // are recorded; the file logger is given Debug and the console logger Info.
            Log.Attach(new FileLogger(LogLevel.Debug));
            Log.Attach(new ConsoleLogger(LogLevel.Info));
            Log.Info(string.Format("Web Connector starting ({0})", string.Join(" ", args)));

            var config = new ConfigurationManager(new BinaryFileStorage(IDNConfig.GetQBConfigurationFilePath()));
            config.AppToken = Constants.AppToken;
            config.OfferingId = Constants.OfferingId;
            // Built only for what its constructor does with the configuration; the instance is not
            // kept.
            new LogTrackingHelper(config);

            // ICEUrl is read from the application's configuration file through
            // System.Configuration, not from the ConfigurationManager created above.
            var connectionData = new RemoteConnectionData
            {
                URl = System.Configuration.ConfigurationManager.AppSettings["ICEUrl"],
                AuthProviderType = "OAuth2",
                ConfigurationManager = config
            };
            var stop = new ManualResetEvent(false);
            // Setting e.Cancel keeps the process alive on Ctrl+C, so the using blocks below still
            // dispose the workers; the handler only releases the wait.
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };

            var factory = new RemoteConnectionFactory();
            // The three are disposed in reverse order: the qbXML sink, then the realm sink, then
            // the connection collection they both use.
            using (var remoteConnections = new RemoteConnectionCollection(factory, connectionData))
            using (var worker = new RealmSink(config, new Service(), remoteConnections))
            using (var requests = new QBXMLSink(config, remoteConnections, factory, SessionManager.GetSessionManager(), new QBFactory()))
            {
                worker.Start();
                requests.Start();
                // Both sinks are already started when Initialize brings the connections up.
                remoteConnections.Initialize();
                Log.Info("Web Connector running");
                stop.WaitOne();
            }
            Log.Info("Web Connector stopped");
            return 0;
        }
    }
}
