/*
 * Sends Error entries, and Tracking entries when tracking is enabled, to a cloud logging service
 * through CLSCLientLibrary clients. Write replaces the base level filter. WriteLog then routes
 * entries under the instance lock: Error goes to LogLED and Tracking goes to LogTracking. Each of
 * these creates its static client through the facade on first use, builds log-data and metadata
 * dictionaries, and sends them. Exceptions raised while sending are caught in WriteLog and do not
 * reach the caller of Log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using CLSCLientLibrary;
using CLSCLientLibrary.Interface;
using Intuit.QBDT.Webconnector.Logger;

namespace Intuit.QBDT.Webconnector.Logger
{
    public class SplunkLogger : LoggerBase
    {
        /// <summary>
        /// The clients are static and created lazily: the LED client by the first LogLED call and
        /// the TRACKING client by the first LogTracking call. Each keeps its own app context and
        /// is shared by every instance.
        /// </summary>
        static ICloudLoggingService s_clsClient = null;
        static ICloudLoggingService s_clsTrackingClient = null;
        /// <summary>
        /// Shared by all instances and replaced by every constructor; it is read only while one of
        /// the clients is still null.
        /// </summary>
        static ICloudLoggerFacade s_clFacade = null;
        const string LOGDATA_LOG_LEVEL = "LogLevel";
        const string LOGDATA_MSG = "Message";
        const string LOGDATA_CALLER_CLASS = "CallerClass";
        const string LOGDATA_FUNCNAME = "MethodName";
        const string LOGDATA_PROJECTNAME = "ProjectName";
        const string LOGDATA_APPNAME = "AppName";
        const string LOGDATA_ERRORSEVERITY = "ErrorSeverity";
        /// <summary>
        /// Passed as the token when either client is created.
        /// </summary>
        const string LOG_TOKEN = "LOG_TOKEN_PLACEHOLDER";

        /// <summary>
        /// Set by the constructor; when false, WriteLog drops Tracking entries.
        /// </summary>
        private bool IsTrackingEnabled { get; set; }
        public string FileName { get; private set; }

        public SplunkLogger(LogLevel level, bool isTrackingEnabled) : base(level)
        {
            IsTrackingEnabled = isTrackingEnabled;
            // The facade is assigned here, so a SplunkLogger must be constructed before either
            // client can be created.
            s_clFacade = new CloudLoggerFacade();
        }

        protected override void WriteLog(LoggerEventArgs args)
        {
            lock (this)
            {
                try
                {
                    // Only Error, the first LogLevel value, compares below Warning, so this branch
                    // handles Error entries and the next one handles Tracking.
                    if (args.Level.CompareTo(LogLevel.Warning) < 0)
                    {
                        LogLED(args.Level,Thread.CurrentThread.ManagedThreadId.ToString(), args.CallerClass, args.CallerName, args.Message);
                    }
                    else if(IsTrackingEnabled && args.Level == LogLevel.Tracking)
                    {
                        LogTracking(args);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void HandleSplunkResponse(CLSResponse response)
        {
        }

        private void LogLED(LogLevel errorLevel, string threadID, string callerClass, string callerName, string message, bool isAsync = true)
        {
            try
            {
                if (s_clsClient == null)
                {
                    // The config file is read from the executing assembly's directory, and the
                    // client is created with app context LED; later calls reuse it.
                    s_clsClient = s_clFacade.GetLoggingService(LOG_TOKEN, "qbdt", "LED", string.Format(@"{0}\CLSLibraryConfig.xml", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)));
                }

                // Log data carries the level, message, caller file, method and a fixed project
                // name; metadata carries only the fixed app name.
                IDictionary<string, string> logdataDict = new Dictionary<string, string>();
                logdataDict.Add(LOGDATA_LOG_LEVEL, errorLevel.ToString());
                logdataDict.Add(LOGDATA_MSG, message);
                logdataDict.Add(LOGDATA_CALLER_CLASS, callerClass);
                logdataDict.Add(LOGDATA_FUNCNAME, callerName);
                logdataDict.Add(LOGDATA_PROJECTNAME, "QBWC3.0");
                IDictionary<string, string> metadataDict = new Dictionary<string, string>();
                metadataDict.Add(LOGDATA_APPNAME, "WebConnector3.0");
                if (isAsync)
                {
                    s_clsClient.LogAsync("", MessageType.LED, logdataDict, metadataDict, new Action<CLSResponse>(this.HandleSplunkResponse));
                }
                else
                {
                    CLSResponse iLogResp = s_clsClient.LogSync("", MessageType.LED, logdataDict, metadataDict);
                    HandleSplunkResponse(iLogResp);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike LogLED, this sends no caller class or method name, and the entry's key-value
        /// pairs become the metadata.
        /// </summary>
        private void LogTracking(LoggerEventArgs args, bool isAsync = true)
        {
            try
            {
                if (s_clsTrackingClient == null)
                {
                    s_clsTrackingClient = s_clFacade.GetLoggingService(LOG_TOKEN, "qbdt", "TRACKING", string.Format(@"{0}\CLSLibraryConfig.xml", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)));
                }
                IDictionary<string, string> logdataDict = new Dictionary<string, string>();
                logdataDict.Add(LOGDATA_LOG_LEVEL, args.Level.ToString());
                logdataDict.Add(LOGDATA_MSG, args.Message);
                logdataDict.Add(LOGDATA_PROJECTNAME, "QBWC3.0");
                IDictionary<string, string> metadataDict = null;
                // When pairs are given, the caller's dictionary itself is used, so the AppName
                // added below also appears in it for the caller and for any later handler.
                if (args.KeyValueSearchPair == null)
                {
                    metadataDict = new Dictionary<string, string>();
                }
                else
                    metadataDict = args.KeyValueSearchPair;
                // A caller-supplied AppName is kept; only a missing one is filled in, so this Add
                // never meets a duplicate key.
                if(!metadataDict.ContainsKey(LOGDATA_APPNAME))
                {
                    metadataDict.Add(LOGDATA_APPNAME, "WebConnector3.0");
                }                
                if (isAsync)
                {
                    s_clsTrackingClient.LogAsync("", MessageType.TRACKING, logdataDict, metadataDict, new Action<CLSResponse>(this.HandleSplunkResponse));
                }
                else
                {
                    CLSResponse iLogResp = s_clsTrackingClient.LogSync("", MessageType.TRACKING, logdataDict, metadataDict);
                    HandleSplunkResponse(iLogResp);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Skips the base level check: Error and Tracking entries reach WriteLog whatever Level the
        /// constructor received, and all other levels are dropped. For example, with Level Debug, a
        /// Warning is still not sent.
        /// </summary>
        public override void Write(LoggerEventArgs args)
        {
            if (args.Level.CompareTo(LogLevel.Warning) < 0 || args.Level == LogLevel.Tracking)
            {
                WriteLog(args);
            }
        } 
    }
}
