/*
 * Builds a diagnostics payload describing the drive behind the application's data path and
 * dispatches it from a background thread. The thread reads the data path from
 * IApplicationDataStore and opens it through DirInfoExtension. It then records the local drive
 * type and format, or, when no ready drive-letter drive is found, queries remote protocol details;
 * each branch also fills the windowserror field. Every AppendAdditionalInfo call rebuilds the
 * payload field, and the payload is dispatched once at the end, including after open or query
 * errors.
 */
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace FENRIZA.Selrirex.Telemetry
{
    public class ServerInfo : IServerInfo
    {
        private ITelemetryPayload payload;
        private ILogger logger = Factory.GetInstance<ILogger>();

        public ServerInfo()
        {
            payload = new TelemetryPayload().WithScenario("diagnostics").WithMessageIdentifier("serverinfo");
        }

        public void AppendAdditionalInfo(string key, string value)
        {
            // The builder returns a payload that replaces the stored one, so added values survive
            // only through this field.
            payload = (payload.WithKeyAndValue(key, value)) as TelemetryPayload;
        }

        private static string GetPath(string filePath)
        {
            var datapath = string.Empty;
            try
            {
                IApplicationDataStore applicationDataStore = Factory.GetInstance<IApplicationDataStore>();
                datapath = applicationDataStore.GetAppInfoValueByKey(filePath);
            }
            catch (Exception ex)
            {
                LogError("Error while getting the path from appStore", ex);
            }
            // Empty when the store lookup failed; the error is already logged here.
            return datapath;
        }

        public void ReportServerProtocolDetailsToServiceAsync()
        {
            var thread = new Thread(() =>
            {
                try
                {
                    int error = 0;
                    var path = GetPath("datapath");
                    // An empty path from GetPath makes this constructor throw, so the outer catch
                    // logs the error and nothing is dispatched.
                    DirectoryInfo path_fi = new DirectoryInfo(path);
                    error = path_fi.OpenDirectory();
                    if (error == 0)
                    {
                        DriveInfo path_di = path_fi.GetDriveInfo();
                        // A null DriveInfo, meaning no drive letter, or a drive that is not ready
                        // falls through to the remote query, which reports datapathtype Network on
                        // success.
                        if (path_di != null && path_di.IsReady)
                        {
                            AppendAdditionalInfo("datapathtype", Convert.ToString(path_di.DriveType));
                            AppendAdditionalInfo("protocol", "NotApplicable");
                            AppendAdditionalInfo("flags", "NotApplicable");
                            AppendAdditionalInfo("windowserror", "NoError");
                            AppendAdditionalInfo("driveformat", path_di.DriveFormat);
                            logger.LogDebug("SERVERINFO", "Local drive is used as datapath");
                        }
                        else
                        {
                            FILE_REMOTE_PROTOCOL_INFORMATION finfo;
                            // Queries the handle opened above, which stays open until
                            // CloseDirectory below.
                            error = path_fi.TryGetRemoteProtocolInformation(out finfo);
                            if (error == 0)
                            {
                                // The protocol text is the protocol value, a space, then the
                                // major.minor version.
                                AppendAdditionalInfo("protocol", finfo.Protocol + " " + finfo.ProtocolMajorVersion + "." + finfo.ProtocolMinorVersion);
                                AppendAdditionalInfo("flags", finfo.Flags.ToString());
                                AppendAdditionalInfo("windowserror", "NoError");
                                AppendAdditionalInfo("driveformat", "NotApplicable");
                                AppendAdditionalInfo("datapathtype", "Network");
                                logger.LogDebug("SERVERINFO", "Network drive is used as datapath");
                            }
                            else
                            {
                                // The Win32 code goes in as decimal text; datapathtype, protocol
                                // and flags stay unset in this case.
                                AppendAdditionalInfo("windowserror", Convert.ToString(error));
                                logger.LogError("SERVERINFO", "Win32 Error occured while trying to get remote protocol");
                            }
                        }
                        // Runs only on the branch where the open succeeded; the returned code is
                        // not checked.
                        error = path_fi.CloseDirectory();
                    }
                    else
                    {
                        // The open failed, so there is no handle to close.
                        AppendAdditionalInfo("windowserror", Convert.ToString(error));
                        logger.LogError("SERVERINFO", "Win32 Error occured while trying to open datapath");
                    }
                    // Dispatched whether or not the drive queries succeeded, so error details are
                    // reported too.
                    payload = (payload.Dispatch()) as TelemetryPayload;
                }
                catch (Exception ex)
                {
                    LogError("Error while adding server information payload", ex);
                }
            });
            // A background thread does not keep the process alive, so a process exit does not wait
            // for the report to be sent.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        private static void LogError(string msg, Exception ex)
        {
            ILogger logger = Factory.GetInstance<ILogger>();
            logger.LogError("SERVERINFO", "{0}{1}", msg, ex.ToString());
        }
    }
}
