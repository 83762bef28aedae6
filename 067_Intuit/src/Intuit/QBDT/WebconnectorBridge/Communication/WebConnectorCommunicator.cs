/*
 * Sends requests from this bridge to the Web Connector process and reads back its replies through
 * one shared-memory channel held by a single lazily created instance. Each request method builds a
 * request object, wraps it in a ServiceCommand with a command string, serializes it with
 * Newtonsoft.Json, and passes it with a ServiceResponse by ref to the channel, which writes the
 * reply into it. Static helpers locate the executable under Common Files, check whether it is
 * running, and start it. OpenAppAndCreateCommunicationChannel combines them so the process is up
 * before the channel is created. Most methods catch exceptions, log them, and turn them into an
 * error ServiceResponse or false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ManagedCommon.Utils.Tracing;
using Intuit.QBDT.WebconnectorBridge.BusinessModel.LocalService;
using Intuit.QBDT.WebconnectorBridge.Decoder;
using Newtonsoft.Json;
using Intuit.QBDT.WebconnectorBridge.Communication.SharedMemory;
using WebConnectorBridge;
using WebConnectorBridge.Constants;

namespace Intuit.QBDT.WebconnectorBridge.Communication
{
    /// <summary>
    /// Interface to communicate between dotnet bridge and cpp
    /// </summary>
    public class WebConnectorCommunicator
    {
        /// <summary>
        /// Set on the first getInstance call and reused afterwards, so every caller shares one
        /// channel.
        /// </summary>
        private static WebConnectorCommunicator m_sObj = null;
        /// <summary>
        /// Constructed here, but opened only by CreateCommunicationChannel, which
        /// OpenAppAndCreateCommunicationChannel and QueryWssConnection call.
        /// </summary>
        private ICommunication m_CommunicationChannel = new SharedMemoryCommunication();
        public static WebConnectorCommunicator getInstance()
        {
            if (m_sObj == null)
            {
                m_sObj = new WebConnectorCommunicator();
            }
            return m_sObj;
        }

        ~WebConnectorCommunicator()
        {
            // Need to close channel when object is destroyed
            // if it is not NULL
            if (null != m_CommunicationChannel)
            {
                m_CommunicationChannel.CloseCommunicationChannel();
            }
        }

        /// <summary>
        /// Returns only success or failure; on failure the whole ServiceResponse is logged as JSON.
        /// This overload has no try/catch, so serialization or channel exceptions reach the caller;
        /// the OAuthAndRealmData overload catches them.
        /// </summary>
        public bool CreateWssConnection(string realmId, string companyFilepath, string idSlot)
        {
            CreateWssConnectionRequest createWssRequest = new CreateWssConnectionRequest();
            createWssRequest.RealmId = realmId;
            createWssRequest.CompanyFilepath = companyFilepath;
            // The slot value goes through Base64CodecHelper.EncodeBase64 before serialization, as
            // it also does in ReconnectWssConnection and TransferAppRequest.
            createWssRequest.IdSlot = Base64CodecHelper.EncodeBase64(idSlot);
            ServiceCommand commandObj = new ServiceCommand
            {
                Command = ServiceConstants.CreateWssConnectionRequest,
                Payload = createWssRequest
            };

            // Produces JSON shaped like
            // {"Command":"CreateWssConnectionRequest","Payload":{"RealmId":...,"CompanyFilepath":...,"IdSlot":...}}.
            string command = JsonConvert.SerializeObject(commandObj);

            ServiceResponse serviceResponse = new ServiceResponse();
            m_CommunicationChannel.SendMessage(command, ref serviceResponse);
            // Anything other than StatusSuccess counts as failure, including a response the
            // channel left at its StatusError default.
            if (ResponseStatusCodes.StatusSuccess != serviceResponse.StatusCode)
            {
                TraceMessage.Error(string.Format(
                    "WC_3_0_ERROR : Failed to create wss connection : {0}",
                    JsonConvert.SerializeObject(serviceResponse))
                    );

                return false;
            }

            return true;
        }

        /// <summary>
        /// Any exception while building or sending is logged and copied into the response (message
        /// and HResult) instead of being thrown, so callers only need to check StatusCode.
        /// </summary>
        public ServiceResponse ReconnectWssConnection(string realmId, string idSlot, string appId, string companyFilePath, string appName)
        {
            ServiceResponse serviceResponse = new ServiceResponse();
            try
            {
                ReconnectWssConnectionRequest reconnectWssConnectionRequest = new ReconnectWssConnectionRequest();
                reconnectWssConnectionRequest.RealmId = realmId;
                reconnectWssConnectionRequest.AppInfo.Id = appId;
                reconnectWssConnectionRequest.IdSlot = Base64CodecHelper.EncodeBase64(idSlot);
                reconnectWssConnectionRequest.CompanyFilepath = companyFilePath;
                reconnectWssConnectionRequest.AppInfo.Id = appId;
                reconnectWssConnectionRequest.AppInfo.Name = appName;

                ServiceCommand commandObj = new ServiceCommand
                {
                    Command = ServiceConstants.ReconnectWssConnectionRequest,
                    Payload = reconnectWssConnectionRequest
                };
                string command = JsonConvert.SerializeObject(commandObj);


                m_CommunicationChannel.SendMessage(command, ref serviceResponse);
            }
            catch (Exception e)
            {
                TraceMessage.Error("WC_3_0_ERROR : WebConnectorCommunicator :: Exception in ReconnectWssConnection:" + e.Message);
                serviceResponse.StatusCode = ResponseStatusCodes.StatusError;
                serviceResponse.Message = e.Message;
                serviceResponse.HResult = e.HResult;
            }
            return serviceResponse;
        }

        /// <summary>
        /// Sends no IdSlot or file path; the app is identified by id and name, and wssUid goes into
        /// AppInfo.Uid. AppInfo is created here because SubscribeAppRequest leaves it null.
        /// </summary>
        public ServiceResponse SubscribeApp(string realmId, string appId, string appName, string wssUid)
        {
            ServiceResponse subscribeAppRes = new ServiceResponse();
            try
            {
                SubscribeAppRequest subscribeAppRequest = new SubscribeAppRequest();
                subscribeAppRequest.RealmId = realmId;
                subscribeAppRequest.AppInfo = new Application();
                subscribeAppRequest.AppInfo.Id = appId;
                subscribeAppRequest.AppInfo.Name = appName;
                subscribeAppRequest.AppInfo.Uid = wssUid;

                ServiceCommand commandObj = new ServiceCommand
                {
                    Command = ServiceConstants.SubscribeAppRequest,
                    Payload = subscribeAppRequest
                };

                string command = JsonConvert.SerializeObject(commandObj);
                m_CommunicationChannel.SendMessage(command, ref subscribeAppRes);
            }
            catch (Exception e)
            {
                TraceMessage.Error("WC_3_0_ERROR : WebConnectorCommunicator :: Exception in SubscribeApp:" + e.Message);
                subscribeAppRes.StatusCode = ResponseStatusCodes.StatusError;
                subscribeAppRes.Message = e.Message;
                subscribeAppRes.HResult = e.HResult;
            }
            return subscribeAppRes;
        }

        /// <summary>
        /// removeApp is sent unchanged as the RemoveApp flag; errors come back in the response, as
        /// in SubscribeApp.
        /// </summary>
        public ServiceResponse UnSubscribeApp(string realmId, string appId, bool removeApp)
        {
            ServiceResponse unSubscribeAppRes = new ServiceResponse();
            try
            {
                UnSubscribeAppRequest unSubscribeAppRequest = new UnSubscribeAppRequest();
                unSubscribeAppRequest.RealmId = realmId;
                unSubscribeAppRequest.AppId = appId;
                unSubscribeAppRequest.RemoveApp = removeApp;

                ServiceCommand commandObj = new ServiceCommand
                {
                    Command = ServiceConstants.UnSubscribeAppRequest,
                    Payload = unSubscribeAppRequest
                };

                string command = JsonConvert.SerializeObject(commandObj);
                m_CommunicationChannel.SendMessage(command, ref unSubscribeAppRes);
            }
            catch (Exception e)
            {
                TraceMessage.Error("WC_3_0_ERROR : WebConnectorCommunicator :: Exception in UnSubscribeApp:" + e.Message);
                unSubscribeAppRes.StatusCode = ResponseStatusCodes.StatusError;
                unSubscribeAppRes.Message = e.Message;
                unSubscribeAppRes.HResult = e.HResult;
            }
            return unSubscribeAppRes;
        }

        /// <summary>
        /// Maps OAuth2SourceSlot to the idSlot argument and turns any exception, including one from
        /// a null data, into a logged false.
        /// </summary>
        public bool CreateWssConnection(OAuthAndRealmData data)
        {
            try
            {
                return CreateWssConnection(data.RealmId, data.FilePath, data.OAuth2SourceSlot);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("WC_3_0_ERROR : WebConnectorCommunicator :: Exception in CreateWssConnection:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sends the literal command ConnectionAlive, which has no constant in ServiceConstants.
        /// For realm 123 the message is {"Command":"ConnectionAlive","Payload":{"RealmId":"123"}}.
        /// The result is true only on StatusSuccess, and any exception gives false.
        /// </summary>
        public bool IsConnectionAlive(string realm_id)
        {
            try
            {
                ServiceCommand commandObj = new ServiceCommand();
                commandObj.Command = "ConnectionAlive";
                ConnectionAlive connection_alive = new ConnectionAlive();
                connection_alive.RealmId = realm_id;
                commandObj.Payload = connection_alive;
                string command = JsonConvert.SerializeObject(commandObj);


                ServiceResponse serviceResponse = new ServiceResponse();
                m_CommunicationChannel.SendMessage(command, ref serviceResponse);
                return serviceResponse.StatusCode == ResponseStatusCodes.StatusSuccess;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("WC_3_0_ERROR : WebConnectorCommunicator :: Exception in IsConnectionAlive:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Starts the executable through the shell with the single argument manual and returns
        /// Process.Start's result, which is false when no new process was started. Exceptions are
        /// not caught here.
        /// </summary>
        public static bool OpenExe(string filePath)
        {
            Process pr = new Process();
            pr.StartInfo.FileName = filePath;
            pr.StartInfo.UseShellExecute = true;
            pr.StartInfo.Arguments = "manual";
            return pr.Start();
        }

        /// <summary>
        /// Matches running processes by the file name without extension, across all sessions,
        /// unlike isWCProcessRunningAsCurrentUser. Any exception is logged and reported as not
        /// running.
        /// </summary>
        private bool IsWC3ExeRunning()
        {
            bool isRunning = false;
            try
            {
                string exePath = getWebConnectorExePath();
                if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exePath)).Length > 0)
                {
                    isRunning = true;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("WC_3_0_ERROR : WebConnectorCommunicator :: Exception in IsWC3ExeRunning:" + ex.Message);
            }
            return isRunning;
        }

        /// <summary>
        /// If no matching process runs in this session, this starts one and sleeps GetExeInitTime
        /// seconds (10 by default) before the channel is created. A failed start returns false
        /// without creating the channel. When the process already runs, only the channel is
        /// created.
        /// </summary>
        public bool OpenAppAndCreateCommunicationChannel()
        {
            bool success = false;
            try
            {
                if (!isWCProcessRunningAsCurrentUser())
                {
                    success = OpenExe(getWebConnectorExePath());
                    if (!success)
                    {
                        return success;
                    }

                    Thread.Sleep(TimeSpan.FromSeconds(DCEConfigHelper.GetExeInitTime()));
                }

                success = CreateCommunicationChannel();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("WC_3_0_ERROR : WebConnectorCommunicator :: Exception in OpenAppAndCreateCommunicationChannel:" + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// Returns the name of the first process matching the executable's file name. It returns
        /// null when the path is empty, no process runs, or a lookup throws;
        /// isWCProcessRunningAsCurrentUser treats null or empty as not running.
        /// </summary>
        public static string getWebConnectorProcessName()
        {
            string processName = null;
            try
            {
                string exeFullPath = getWebConnectorExePath();

                if (!string.IsNullOrEmpty(exeFullPath))
                {
                    Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeFullPath));

                    if (processes != null && processes.Length > 0)
                    {
                        processName = processes[0].ProcessName; //should be only 1 process
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("WC_3_0_ERROR : WebConnectorCommunicator :: Exception in getWebConnectorProcessName:" + ex.Message);
            }
            return processName;
        }

        public static bool isWCProcessRunningAsCurrentUser()
        {
            bool isRunning = false;
            try
            {
                string processName = getWebConnectorProcessName();

                if (!string.IsNullOrEmpty(processName))
                {
                    // Compares session ids with this process, so a copy running in another Windows
                    // session is not counted.
                    int currentSessionID = Process.GetCurrentProcess().SessionId;

                    isRunning = Process.GetProcessesByName(processName)
                                .Where<Process>(p => p.SessionId == currentSessionID)
                                .Any();
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("WC_3_0_ERROR : WebConnectorCommunicator :: Exception in isWCProcessRunningAsCurrentUser:" + ex.Message);
            }
            return isRunning;
        }

        /// <summary>
        /// Appends RelativeExePath to the Common Files folder and, in a 64-bit process, points the
        /// result at the Program Files (x86) tree.
        /// </summary>
        public static string getWebConnectorExePath()
        {
            string exePath = string.Empty;

            try
            {
                // CommonProgramFiles follows the process bitness, so a 64-bit process gets the
                // 64-bit folder here.
                // Full form: the started program finds its .config beside it (under Mono a backslash path leaves it unread).
                exePath = Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + ServiceConstants.RelativeExePath);
            }
            catch( Exception ex)
            {
                TraceMessage.Error("QBDTAppstoreAsyncBusinessLogic::getWebConnectorExePath some problem occured :" + ex.Message);

                //fallback lets roll with something
                if (Environment.Is64BitOperatingSystem)
                {
                    // Taken only when the lookup above throws; these constants are joined as they
                    // are, without GetFullPath.
                    exePath = ServiceConstants.CommonFilesPathX64 + ServiceConstants.RelativeExePath;
                }
                else
                {
                    exePath = ServiceConstants.CommonFilesPathX86 + ServiceConstants.RelativeExePath;
                }
            }

            // In a 64-bit process, C:\Program Files\Common Files\Intuit\... becomes C:\Program
            // Files (x86)\Common Files\Intuit\...; a 32-bit process keeps the path it got.
            if (!string.IsNullOrEmpty(exePath) && Environment.Is64BitProcess)
            {
                // compatiblity
                if (!exePath.Contains(ServiceConstants.ProgramFilesX86))
                {
                     // The Contains check is needed because Program Files is a substring of
                     // Program Files (x86), and replacing inside an x86 path would give Program
                     // Files (x86) (x86). Replace changes every occurrence in the string.
                     exePath = exePath.Replace(
                        ServiceConstants.ProgramFilesX64,
                        ServiceConstants.ProgramFilesX86
                        );
                }
            }

            return exePath; 
        }

        /// <summary>
        /// Opens the channel. QueryWssConnection calls this before every send, and
        /// OpenAppAndCreateCommunicationChannel calls it after making sure the executable runs.
        /// </summary>
        public bool CreateCommunicationChannel()
        {
            return m_CommunicationChannel.CreateCommunicationChannel();
        }

        public ServiceResponse QueryWssConnection(string realmId, bool includeAppStatus = false)
        {
            ServiceResponse querWssConnectionRes = new ServiceResponse();
            try
            {
                QueryWssConnectionRequest QueryWssConnectionRequest = new QueryWssConnectionRequest
                {
                    RealmId = realmId,
                    IncludeAppStatus = includeAppStatus
                };

                ServiceCommand commandObj = new ServiceCommand
                {
                    Command = ServiceConstants.QueryWssConnectionRequest,
                    Payload = QueryWssConnectionRequest
                };

                string command = JsonConvert.SerializeObject(commandObj);

                // Checks for the executable first, so a missing process gets an answer at once
                // with WC3ExeNotRunning and HResult 1 and no message is sent. The channel is
                // created again before each query.
                if (true == IsWC3ExeRunning())
                {
                    CreateCommunicationChannel();
                    // Passes the Timer lock and send timeouts (1 and 3 from ServiceConstants)
                    // explicitly; the other requests in this class use the overload without them.
                    m_CommunicationChannel.SendMessage(command, ref querWssConnectionRes, ServiceConstants.TimerLockWaitTimeout, ServiceConstants.TimerSendMsgWaitTimeout);
                }
                else
                {
                    querWssConnectionRes.StatusCode = ResponseStatusCodes.StatusError;
                    querWssConnectionRes.Message = ServiceConstants.WC3ExeNotRunning;
                    querWssConnectionRes.HResult = ServiceConstants.WC3ExeNotRunningHResult;
                }

            }
            catch (Exception ex)
            {
                TraceMessage.Error("WC_3_0_ERROR : WebConnectorCommunicator :: Exception in OnQueryWssConnection:" + ex.Message);
                querWssConnectionRes.StatusCode = ResponseStatusCodes.StatusError;
                querWssConnectionRes.Message = ex.Message;
                querWssConnectionRes.HResult = ex.HResult;
            }
            return querWssConnectionRes;
        }

        /// <summary>
        /// Same shape as ReconnectWssConnection but sent under the TransferAppRequest command.
        /// AppInfo already exists from AppConnectionRequest, so Id and Name are set on it directly.
        /// </summary>
        public ServiceResponse TransferAppRequest(string realmId, string companyFilePath, string idSlot, string appId, string appName)
        {

            ServiceResponse transferAppResponse = new ServiceResponse();
            try
            {
                TransferAppRequest transferAppRequest = new TransferAppRequest();

                transferAppRequest.RealmId = realmId;
                transferAppRequest.CompanyFilepath = companyFilePath;
                transferAppRequest.AppInfo.Id = appId;
                transferAppRequest.AppInfo.Name = appName;
                transferAppRequest.IdSlot = Base64CodecHelper.EncodeBase64(idSlot);

                ServiceCommand commandObj = new ServiceCommand
                {
                    Command = ServiceConstants.TransferAppRequest,
                    Payload = transferAppRequest
                };

                string command = JsonConvert.SerializeObject(commandObj);

                m_CommunicationChannel.SendMessage(command, ref transferAppResponse);
            }
            catch (Exception ex)
            {
                TraceMessage.Error(string.Format("WC_3_0_ERROR : WebConnectorCommunicator :: Exception in TransferAppRequest: {0}", ex.Message));
                transferAppResponse.StatusCode = ResponseStatusCodes.StatusError;
                transferAppResponse.Message = ex.Message;
                transferAppResponse.HResult = ex.HResult;
            }

            return transferAppResponse;
        }
    }
}
