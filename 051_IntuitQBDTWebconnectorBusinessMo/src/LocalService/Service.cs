using Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel;
using System;
using System.Collections.Generic;
using System.Text;
using Intuit.QBDT.Webconnector.Logger;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using System.Net.Sockets;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService
{
    /// <summary>
    /// This service class implemented the IService interface and exposes the Local Service and performs the requested
    /// </summary>
    public class Service : IService
    {
        ILocalServer server;
        /// <summary>
        /// Keys must match the Command string sent by the UI exactly, since the default comparer is
        /// ordinal and case-sensitive. Dictionary.Add throws on a duplicate key, so each command
        /// name can be registered only once.
        /// </summary>
        IDictionary<string, Func<ServiceCommand, ServiceResponse>> commandHandlers = new Dictionary<string, Func<ServiceCommand, ServiceResponse>>();

        /// <summary>
        /// Constructor for the service class.
        /// </summary>
        public Service()
        {
            //Intialize local server to serve/respond outstanding message request between WPF UI and Rsocket WSS listen service.
            server = new LocalServer(this.RequestReponder);
            //Register handles to handle all local command request from webconnector UI
            RegisterCommandHandlers();
        }

        /// <summary>
        /// Starts the service operation
        /// </summary>
        public void Start()
        {
            // Called without an argument, so the server receives the default null messaging
            // instance.
            server.Start();
        }

        /// <summary>
        /// OnCreateWssConnection Action which can be defined in request response handler for web service create connection
        /// </summary>
        public Func<CreateWssConnectionRequest, ServiceResponse> OnCreateWssConnection
        {
            // Left null until set. While unset, the CreateWssConnectionRequest command returns a
            // null response instead of a Failure response.
            get;
            set;
        }

        /// <summary>
        /// OnSubscribeApp Action which can be defined in request response handler for web service subscribe to connection
        /// </summary>
        public Func<SubscribeAppRequest, ServiceResponse> OnSubscribeApp
        {
            // While null, SubscribeAppRequest commands return a null response.
            get;
            set;
        }

        /// <summary>
        /// OnUnSubscribeApp Action which can be defined in request response handler for web service unsubscribe to connection
        /// </summary>
        public Func<UnSubscribeAppRequest, ServiceResponse> OnUnSubscribeApp
        {
            // While null, UnSubscribeAppRequest commands return a null response.
            get;
            set;
        }

        /// <summary>
        /// OnQueryWssConnection Action which can be defined in request response handler for web service query connection
        /// </summary>
        public Func<QueryWssConnectionRequest, ServiceResponse> OnQueryWssConnection
        {
            // While null, QueryWssConnectionRequest commands return a null response.
            get;
            set;
        }

        /// <summary>
        /// OnTerminateWssConnection Action which can be defined in request response handler for web service terminate connection
        /// </summary>
        public Func<TerminateWssConnectionRequest, ServiceResponse> OnTerminateWssConnection
        {
            // While null, TerminateWssConnectionRequest commands return a null response.
            get;
            set;
        }

        /// <summary>
        /// OnReconnectWssConnection Action which can be defined in request response handler for web service reconnect connection
        /// </summary>
        public Func<ReconnectWssConnectionRequest, ServiceResponse> OnReconnectWssConnection
        {
            // While null, ReconnectWssConnectionRequest commands return a null response.
            get;
            set;
        }

        /// <summary>
        /// Function that respond to all the request received
        /// </summary>
        /// <param name="request"> Represents the local command/request to be handled by the underlying protocol. </param>
        /// <returns> Returns the protocol specific message response data. </returns>
        ServiceResponse RequestReponder(string request)
        {
            //deserialize the string to request command
            ServiceCommand command = JsonConvert.DeserializeObject<ServiceCommand>(request);
            // Exceptions from deserializing or routing are not caught here. Only the per-command
            // handlers turn exceptions into Failure responses.
            return RouteCommand(command);
        }

        /// <summary>
        /// Register each event handler for respective service command to be preformed.
        /// </summary>
        void RegisterCommandHandlers()
        {
            // Calling this method a second time would throw, because Add rejects keys that already
            // exist. Each key names the request type its handler deserializes the payload into.
            commandHandlers.Add("CreateWssConnectionRequest", this.CreateWssConnection);
            commandHandlers.Add("SubscribeAppRequest", this.SubscribeApp);
            commandHandlers.Add("UnSubscribeAppRequest", this.UnSubscribeApp);
            commandHandlers.Add("QueryWssConnectionRequest", this.QueryWssConnection);
            commandHandlers.Add("TerminateWssConnectionRequest", this.TerminateWssConnection);
            commandHandlers.Add("ReconnectWssConnectionRequest", this.ReconnectWssConnection);
        }

        /// <summary>
        /// Facade function to iterate through event handler and call the registered event handler to perform the request.
        /// </summary>
        /// <param name="cmd"> Represents the local command/request to be handled by the underlying protocol. </param>
        /// <returns> Returns the protocol specific message response data. </returns>
        ServiceResponse RouteCommand(ServiceCommand cmd)
        {
            //sanity check to check for command handlers existence.
            if (commandHandlers.ContainsKey(cmd.Command))
            {
                //trigger/invoke the command handler and get the response object.
                return commandHandlers[cmd.Command].Invoke(cmd);
            }
            else
            {
                // An unregistered command name gets a Failure response with no HResult, so HResult
                // keeps its default value.
                return new ServiceResponse()
                {
                    StatusCode = ResponseStatusCodes.StatusError,
                    Message = "Unsupported Command",
                };
            }
        }

        /// <summary>
        /// Create connection handler for the web service.
        /// It creates connection for the given application certificate, creates connection to web service,
        /// test the connection to be alive and returns the connection details.
        /// </summary>
        /// <param name="request"> Represents the command object containing create connection request. </param>
        /// <returns> Returns the response data model object to be sent, back to the caller. </returns>
        ServiceResponse CreateWssConnection(ServiceCommand request)
        {
            // Stays null when no OnCreateWssConnection delegate is assigned, and null is what gets
            // returned.
            ServiceResponse servResp = null;
            try
            {
                // The payload is turned back into JSON text and then read as the typed request. A
                // null Payload throws here, and the catch below turns that into a Failure
                // response.
                CreateWssConnectionRequest createReq = JsonConvert.DeserializeObject<CreateWssConnectionRequest>(request.Payload.ToString());
                // Copied to a local so the null check and the call use the same delegate, even if
                // the property is reassigned in between.
                Func<CreateWssConnectionRequest, ServiceResponse> handler = this.OnCreateWssConnection;

                if (handler != null)
                {
                    //trigger/invoke the command handler and get the response object.
                    servResp = handler(createReq);
                }

                return servResp;
            }
            catch (Exception e)
            {
                // Catches exceptions from deserialization and from the delegate alike. Both are
                // logged and returned as Failure with the exception's HResult and message.
                Log.Error(String.Format("Exception occured while processing CreateWssConnection command, {0}", e.Message));
                return new ServiceResponse()
                {
                    HResult = e.HResult,
                    StatusCode = ResponseStatusCodes.StatusError,
                    Message = e.Message
                };
            }
        }

        /// <summary>
        /// Subscribe connection handler for the web service.
        /// It subscribes to connection for the given connection Identifier
        /// </summary>
        /// <param name="request"> Represents the command object containing subscription request. </param>
        /// <returns> Returns the response data model object to be sent, back to the caller. </returns>
        ServiceResponse SubscribeApp(ServiceCommand request)
        {
            // Same flow as CreateWssConnection: null response when no delegate is set, Failure
            // response on any exception.
            ServiceResponse servResp = null;
            try
            {
                SubscribeAppRequest subscribeReq = JsonConvert.DeserializeObject<SubscribeAppRequest>(request.Payload.ToString());
                Func<SubscribeAppRequest, ServiceResponse> handler = this.OnSubscribeApp;

                if (handler != null)
                {
                    //trigger/invoke the command handler and get the response object.
                    servResp = handler(subscribeReq);
                }

                return servResp;
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Exception occured while processing SubscribeApp command, {0}", e.Message));
                return new ServiceResponse()
                {
                    StatusCode = ResponseStatusCodes.StatusError,
                    HResult = e.HResult,
                    Message = e.Message,
                };
            }
        }

        /// <summary>
        /// UnSubscribe connection handler for the web service.
        /// It un-subscribes to connection for the given connection Identifier
        /// </summary>
        /// <param name="request"> Represents the command object containing un-subscription request. </param>
        /// <returns> Returns the response data model object to be sent, back to the caller. </returns>
        ServiceResponse UnSubscribeApp(ServiceCommand request)
        {
            // Same flow as CreateWssConnection: null response when no delegate is set, Failure
            // response on any exception.
            ServiceResponse servResp = null;
            try
            {
                UnSubscribeAppRequest unsubscribeReq = JsonConvert.DeserializeObject<UnSubscribeAppRequest>(request.Payload.ToString());
                Func<UnSubscribeAppRequest, ServiceResponse> handler = this.OnUnSubscribeApp;

                if (handler != null)
                {
                    //trigger/invoke the command handler and get the response object.
                    servResp = handler(unsubscribeReq);
                }

                return servResp;
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Exception occured while processing UnSubscribeApp command, {0}", e.Message));
                return new ServiceResponse()
                {
                    StatusCode = ResponseStatusCodes.StatusError,
                    HResult = e.HResult,
                    Message = e.Message,
                };
            }
        }

        /// <summary>
        /// Query connection handler for the web service.
        /// It query's the connection status for the given connection Identifier
        /// </summary>
        /// <param name="request"> Represents the command object containing query connection request. </param>
        /// <returns> Returns the response data model object to be sent, back to the caller. </returns>
        ServiceResponse QueryWssConnection(ServiceCommand request)
        {
            // Same flow as CreateWssConnection: null response when no delegate is set, Failure
            // response on any exception.
            ServiceResponse servResp = null;
            try
            {
                QueryWssConnectionRequest queryReq = JsonConvert.DeserializeObject<QueryWssConnectionRequest>(request.Payload.ToString());
                Func<QueryWssConnectionRequest, ServiceResponse> handler = this.OnQueryWssConnection;

                if (handler != null)
                {
                    //trigger/invoke the command handler and get the response object.
                    servResp = handler(queryReq);
                }

                return servResp;
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Exception occured while processing QueryWssConnection command, {0}", e.Message));
                return new ServiceResponse()
                {
                    StatusCode = ResponseStatusCodes.StatusError,
                    HResult = e.HResult,
                    Message = e.Message,
                };
            }
        }

        /// <summary>
        /// Terminate connection handler for the web service.
        /// It terminates the connection for the given connection Identifier and received details.
        /// </summary>
        /// <param name="request"> Represents the command object containing terminate connection request. </param>
        /// <returns> Returns the response data model object to be sent, back to the caller. </returns>
        ServiceResponse TerminateWssConnection(ServiceCommand request)
        {
            // Same flow as CreateWssConnection: null response when no delegate is set, Failure
            // response on any exception.
            ServiceResponse servResp = null;
            try
            {
                TerminateWssConnectionRequest terminateReq = JsonConvert.DeserializeObject<TerminateWssConnectionRequest>(request.Payload.ToString());
                Func<TerminateWssConnectionRequest, ServiceResponse> handler = this.OnTerminateWssConnection;

                if (handler != null)
                {
                    //trigger/invoke the command handler and get the response object.
                    servResp = handler(terminateReq);
                }

                return servResp;
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Exception occured while processing TerminateWssConnection command, {0}", e.Message));
                return new ServiceResponse()
                {
                    StatusCode = ResponseStatusCodes.StatusError,
                    HResult = e.HResult,
                    Message = e.Message,
                };
            }
        }

        /// <summary>
        /// Reconnect connection handler for the web service.
        /// It reconnect the connection for the given connection Identifier and received details.
        /// </summary>
        /// <param name="request"> Represents the command object containing reconnect connection request. </param>
        /// <returns> Returns the response data model object to be sent, back to the caller. </returns>
        ServiceResponse ReconnectWssConnection(ServiceCommand request)
        {
            // Same flow as CreateWssConnection: null response when no delegate is set, Failure
            // response on any exception.
            ServiceResponse servResp = null;
            try
            {
                ReconnectWssConnectionRequest reconnectReq = JsonConvert.DeserializeObject<ReconnectWssConnectionRequest>(request.Payload.ToString());
                Func<ReconnectWssConnectionRequest, ServiceResponse> handler = this.OnReconnectWssConnection;

                if (handler != null)
                {
                    //trigger/invoke the command handler and get the response object.
                    servResp = handler(reconnectReq);
                }

                return servResp;
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Exception occured while processing ReconnectWssConnection command, {0}", e.Message));
                return new ServiceResponse()
                {
                    StatusCode = ResponseStatusCodes.StatusError,
                    HResult = e.HResult,
                    Message = e.Message,
                };
            }
        }
    }

    /// <summary>
    /// Platform invoke declarations for Kernel32 and Crypt32. The attribute skips the runtime's
    /// unmanaged-code permission demand on each call.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class Win32Native
    {
        /// <summary>
        /// Kept as an int, so it is compared against handle values converted to int, not against
        /// IntPtr directly.
        /// </summary>
        internal const int INVALID_HANDLE_VALUE = -1;
        internal const int ERROR_INVALID_HANDLE = 6;

        //
        // Creates named shared memory
        //
        [DllImport("Kernel32.dll", SetLastError = true)]
        internal static extern IntPtr CreateFileMapping(
            IntPtr hFile,
            IntPtr secAttributes,
            ProtectionLevel dwProtect,
            int dwMaximumSizeHigh,
            int dwMaximumSizeLow,
            String lpName);

        //
        // Releases resources held 
        //
        [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool
        CloseHandle(IntPtr handle);

        //
        //  Maps physical memory to virtual mem()
        //
        [DllImport("Kernel32.dll", SetLastError = true, ExactSpelling = true)]
        internal static extern IntPtr
        MapViewOfFile(
            IntPtr hFileMappingObject,
            FileMap dwDesiredAccess,
            int dwFileOffsetHigh,
            int dwFileOffsetLow,
            int dwNumberOfBytesToMap);

        //
        // Unmaps physical memory to virtual memory (buffer)
        //
        [DllImport("Kernel32.dll", SetLastError = true, ExactSpelling = true)]
        internal static extern bool
        UnmapViewOfFile(IntPtr map);
        //
        // Opens a named shared memory is present .
        //
        [DllImport("Kernel32.dll", SetLastError = true)]
        internal static extern IntPtr
        OpenFileMapping(
            FileMap dwDesiredAccess,
            bool bInheritHandle,
            String lpName);

        //
        // Get Last Error
        //
        [DllImport("Kernel32.dll")]
        internal static extern uint
        GetLastError();

        [DllImport("Kernel32.dll")]
        internal static extern void CopyMemory(IntPtr dest, IntPtr source, int size);

        /// <summary>
        /// Passing the CryptProtectDataFlags values as a uint matches the native DWORD parameter.
        /// The API allocates the output blob, and that memory is freed with LocalFree.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool CryptProtectData(
            ref DATA_BLOB pDataIn,
            [MarshalAs(UnmanagedType.LPWStr)] string szDataDescr,
            ref DATA_BLOB pOptionalEntropy,
            IntPtr pvReserved,
            IntPtr pPromptStruct,
            CryptProtectDataFlags dwFlags,
            [In, Out] ref DATA_BLOB pDataOut
        );
        /// <summary>
        /// On success, pDataOut.pbData points to memory allocated by the API, which must be
        /// released with LocalFree.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool CryptUnprotectData(
            ref DATA_BLOB pDataIn,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder szDataDescr,
            ref DATA_BLOB pOptionalEntropy,
            IntPtr pvReserved,
            IntPtr pPromptStruct,
            CryptProtectDataFlags dwFlags,
            [In, Out] ref DATA_BLOB pDataOut
        );

        [DllImport("Kernel32.dll", SetLastError = true)]
        internal static extern IntPtr LocalFree(IntPtr hMem);

        /// <summary>
        /// Bound to the RtlFillMemory export, because the managed name FillMemory is not the entry
        /// point.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "RtlFillMemory")]
        internal static extern void FillMemory(IntPtr pMem, int size, byte value);

        /// <summary>
        /// Windows page-protection values passed as the protection argument of CreateFileMapping.
        /// They must stay equal to the native constants.
        /// </summary>
        internal enum ProtectionLevel
        {
            PAGE_NOACCESS = 0x1,
            PAGE_READONLY = 0x02,
            PAGE_READWRITE = 0x04,
            PAGE_WRITECOPY = 0x08,
            PAGE_EXECUTE = 0x10,
        }

        /// <summary>
        /// Access rights for MapViewOfFile and OpenFileMapping. FILE_MAP_ALL_ACCESS (0xf001F)
        /// already contains the read (0x4) and write (0x2) bits.
        /// </summary>
        internal enum FileMap
        {
            FILE_MAP_READ = 0x4,
            FILE_MAP_WRITE = 0x2,
            FILE_MAP_COPY = 0x1,
            FILE_MAP_ALL_ACCESS = 0xf001F,
        }

        /// <summary>
        /// Field order and types must match the native blob layout: byte count first, then the data
        /// pointer.
        /// </summary>
        internal struct DATA_BLOB
        {
            public int cbData;
            public IntPtr pbData;
        }

        /// <summary>
        /// Flags, so values can be combined. For example, 0x01 | 0x04 gives 0x05.
        /// </summary>
        [Flags]
        internal enum CryptProtectDataFlags : uint
        {
            CRYPTPROTECT_UI_FORBIDDEN = 0x01,
            CRYPTPROTECT_LOCAL_MACHINE = 0x04,
            CRYPTPROTECT_CRED_SYNC = 0x08,
            CRYPTPROTECT_AUDIT = 0x10,
            CRYPTPROTECT_NO_RECOVERY = 0x20,
            CRYPTPROTECT_VERIFY_PROTECTION = 0x40,
            CRYPTPROTECT_CRED_REGENERATE = 0x80,
        }

        internal enum StdHandle
        {
            STD_INPUT_HANDLE = -10, // 0xFFFFFFF6 in Int32
            STD_OUTPUT_HANDLE = -11, // 0xFFFFFFF5 in Int32
            STD_ERROR_HANDLE = -12, // 0xFFFFFFF4 in Int32
        }
    }
}
