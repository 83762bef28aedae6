/*
 * Exposes one per-session service object that covers five contracts: chunked transfer of byte
 * payloads, writeback of XML changes to a company file, company file authorization, service
 * metadata, and conflict notification. A writeback session has to start first; it turns
 * credentials into an identity handle and derives the app name and id that every later apply call
 * hands to the request processor. For large payloads, CreateChunkedPayloads reserves a request id
 * and a response id in the payload store. The client writes the request through OpenWrite,
 * AddPayloadChunk and CloseWriter, then calls ApplyWritebackChangesInChunkedSession, which parks
 * the response under the response id for OpenRead and ReadPayloadChunk to return. Every failure
 * leaves as a typed FaultException.
 */
namespace Intuit.CynoRen.SyncManagerProxy.ProxyService
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.ServiceModel;
    using System.Text;
    using Intuit.CynoRen.QBBridge;
    using Intuit.CynoRen.SyncManagerProxy.AuthManagement;
    using Intuit.CynoRen.SyncManagerProxy.Common;
    using Intuit.CynoRen.SyncManagerProxy.Common.Interfaces;
    using Intuit.CynoRen.SyncManagerProxy.Common.RequestProcessor;
    using Intuit.CynoRen.SyncManagerProxy.NotifyQB;
    using Intuit.CynoRen.SyncManagerProxy.RequestProcessor;
    using Intuit.CynoRen.SyncManagerServiceCommonTypes;

    /// <summary>
    /// PerSession gives each client session its own instance, and Single concurrency runs its calls
    /// one at a time, so the open reader, writer, identity handle and session list are per-client
    /// state that needs no locking.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Single)]
    internal class ServiceImplementation :
        IChunkedPayloadTransfer,
        IWritebackRequestHandler,
        IServiceMetadata,
        ICompanyFileAuthorization,
        ISyncInteraction
    {
        /// <summary>
        /// Buffer size for each ReadPayloadChunk call; a reply is never longer than this.
        /// </summary>
        private const int PayloadReadChunkSize = 4096;
        /// <summary>
        /// Limits checked in characters, not bytes, by ValidateUserNamePasswordLength before QB
        /// credentials are protected.
        /// </summary>
        private const int MaxUsernameLength = 28;
        private const int MaxPasswordLength = 16;
        /// <summary>
        /// SDKDiagnosticInfo strings longer than this many characters are cut to this length before
        /// a chunked result is returned.
        /// </summary>
        private const int MaxSDKDiagnosticInfoLength = 4096;

        /// <summary>
        /// Filled in the constructor from GetImplementedServices and only read afterwards by
        /// IsServiceSupported.
        /// </summary>
        private readonly HashSet<string> implementedServiceIdentifiers = new HashSet<string>();

        /// <summary>
        /// Set by either BeginWritebackSession overload, used by every apply call and by log lines,
        /// and reset to empty by EndWritebackSession.
        /// </summary>
        private string pathToCompanyFile;
        /// <summary>
        /// Native handle returned by IdentityHandleProvider; it is released and set to zero in
        /// EndWritebackSession, and its hex form becomes part of appName.
        /// </summary>
        private IntPtr identityHandle;
        /// <summary>
        /// appName and appId stay null until ComputeSDKIds runs, so any apply call made before a
        /// writeback session begins passes nulls to SetSDKIds.
        /// </summary>
        private string appName;
        private string appId;
        /// <summary>
        /// Guards against adding the Closed handler more than once per instance.
        /// </summary>
        private bool instanceClosedNotificationSubscribed;
        private ILogger logger;

        #region ChunkedPayload

        /// <summary>
        /// At most one writer and one reader can be open at once; the Ensure helpers enforce this
        /// and the Close methods reset the fields to null.
        /// </summary>
        private PayloadAssembler payloadWriter;
        private PayloadSplitter payloadReader;

        public void BeginTransferSession()
        {
        }

        /// <summary>
        /// Fails if a writer is already open, so a client must call CloseWriter before starting the
        /// next payload.
        /// </summary>
        public void OpenWrite(int payloadId)
        {
            try
            {
                this.EnsureNoWriter();

                // The assembler receives a callback that stores the finished byte array under
                // payloadId; the shown code itself never writes to the store here.
                this.payloadWriter = new PayloadAssembler(payload => this.AddPayloadToStore(payloadId, payload));
            }
            catch (Exception e)
            {
                this.HandlePayloadException(e);
            }
        }

        /// <summary>
        /// count is handed to the assembler together with the buffer, so only part of a buffer can
        /// be appended; calling this without OpenWrite faults.
        /// </summary>
        public void AddPayloadChunk(byte[] payloadChunk, Int32 count)
        {
            try
            {
                this.EnsureWriter();

                this.payloadWriter.AddChunk(payloadChunk, count);
            }
            catch (Exception e)
            {
                this.HandlePayloadException(e);
            }
        }

        /// <summary>
        /// Closing when no writer is open does nothing, so repeated calls are harmless; the field
        /// is cleared only after Close returns without throwing.
        /// </summary>
        public void CloseWriter()
        {
            try
            {
                if (this.payloadWriter != null)
                {
                    this.payloadWriter.Close();
                    this.payloadWriter = null;
                }
            }
            catch (Exception e)
            {
                this.HandlePayloadException(e);
            }
        }

        /// <summary>
        /// The whole stored payload is fetched up front and the splitter hands it back in slices on
        /// each ReadPayloadChunk call.
        /// </summary>
        public void OpenRead(Int32 payloadId)
        {
            try
            {
                this.EnsureNoReader();

                var payload = this.GetPayloadForId(payloadId);

                this.payloadReader = new PayloadSplitter(payload);
            }
            catch (Exception e)
            {
                this.HandlePayloadException(e);
            }
        }

        /// <summary>
        /// Each call returns at most 4096 bytes; a read of 1000 bytes gives a 1000-byte array, and
        /// a read of 0 gives an empty array.
        /// </summary>
        public byte[] ReadPayloadChunk()
        {
            Byte[] chunkRead = new byte[PayloadReadChunkSize];

            try
            {
                this.EnsureReader();

                var actualReadCount = this.payloadReader.ReadChunk(chunkRead);
                // The array is trimmed only when the read is short, so a full read returns the
                // original 4096-byte buffer without copying it.
                if (actualReadCount < PayloadReadChunkSize)
                {
                    chunkRead = chunkRead.Take(actualReadCount).ToArray();
                }
            }
            catch (Exception e)
            {
                this.HandlePayloadException(e);
            }

            // HandlePayloadException always throws, so this line is reached only after a
            // successful read.
            return chunkRead; // chunk size might be less than requested size
        }

        /// <summary>
        /// Mirrors CloseWriter: a no-op when nothing is open, and the field is nulled only after
        /// Close succeeds.
        /// </summary>
        public void CloseReader()
        {
            try
            {
                if (this.payloadReader != null)
                {
                    this.payloadReader.Close();
                    this.payloadReader = null;
                }
            }
            catch (Exception e)
            {
                this.HandlePayloadException(e);
            }
        }

        public void EndTransferSession()
        {
        }

        /// <summary>
        /// The four guards throw plain exceptions, which the calling method's catch turns into a
        /// GenericFault.
        /// </summary>
        private void EnsureNoWriter()
        {
            if (this.payloadWriter != null)
            {
                throw new Exception("A payload writer is already open");
            }
        }

        private void EnsureWriter()
        {
            if (this.payloadWriter == null)
            {
                throw new Exception("A payload writer is not open");
            }
        }

        private void EnsureNoReader()
        {
            if (this.payloadReader != null)
            {
                throw new Exception("A payload reader is already open");
            }
        }

        private void EnsureReader()
        {
            if (this.payloadReader == null)
            {
                throw new Exception("A payload reader is not open");
            }
        }

        /// <summary>
        /// The store comes from the Factory on each call, so the shown code holds no reference to
        /// it between calls.
        /// </summary>
        private byte[] GetPayloadForId(Int32 payloadId)
        {
            var writebackPayloadStore = Factory.GetInstance<IWritebackPayloadStore>();
            return writebackPayloadStore.GetPayload(payloadId);
        }

        /// <summary>
        /// Always throws; the fault keeps only the message and ToString text of the original
        /// exception.
        /// </summary>
        private void HandlePayloadException(Exception ex)
        {
            GenericFault fault = new GenericFault(ex.Message, ex.ToString());
            throw new FaultException<GenericFault>(fault, ex.Message);
        }

        private void AddPayloadToStore(int payloadId, byte[] payload)
        {
            var store = Factory.GetInstance<IWritebackPayloadStore>();
            store.SetPayload(payloadId, payload);
        }

        #endregion

        #region Writeback

        /// <summary>
        /// Credentials for the OAuth path come from the credential store, keyed by realm id and
        /// OAuth credentials, as saved by AuthorizeCompanyFileForOAuth.
        /// </summary>
        public void BeginWritebackSession(string pathToCompanyFile, string realmId, OAuthCredentials oAuthCredentials)
        {
            try
            {
                logger.LogInfo("IWritebackRequestHandler", "Starting writeback session using oAuthCredentials for company file: {0}; Realm:{1}",
                                pathToCompanyFile, realmId);
                this.pathToCompanyFile = pathToCompanyFile;

                // Do not log any secret materials (username, password)
                string autogeneratedUsername = Guid.NewGuid().ToString();
                // A fresh GUID per session acts twice: its UTF-8 bytes are the entropy passed to
                // the protection calls, and its text becomes part of appName.
                byte[] autoGeneratedProtectKey = Encoding.UTF8.GetBytes(autogeneratedUsername);

                this.identityHandle = this.GetCredentials(realmId, oAuthCredentials, autoGeneratedProtectKey);
                // The handle is printed as uppercase hex with no prefix; a handle value of
                // 305419896 gives "12345678".
                string identityHandleAsString = this.identityHandle.ToInt64().ToString("X", CultureInfo.InvariantCulture);
                // Must run after the identity handle is obtained, because the app name embeds the
                // handle's text.
                this.ComputeSDKIds(autogeneratedUsername, identityHandleAsString);
            }
            catch (Exception ex)
            {
                this.HandleWritebackException(ex);
            }
        }

        /// <summary>
        /// Here the caller sends the credentials directly; they are length-checked, then protected
        /// in place before the identity handle is requested.
        /// </summary>
        public void BeginWritebackSessionWithQBCredentials(string pathToCompanyFile, QBCredentials credentials)
        {
            try
            {
                logger.LogInfo("IWritebackRequestHandler", "Starting writeback session using QB credentials for company file: {0}", pathToCompanyFile);
                // This runs before any state changes, so rejected credentials leave
                // pathToCompanyFile and the handle as they were.
                this.ValidateUserNamePasswordLength(credentials);
                this.pathToCompanyFile = pathToCompanyFile;

                // Do not log any secret materials (username, password)
                string autogeneratedUsername = Guid.NewGuid().ToString();
                byte[] autoGeneratedProtectKey = Encoding.UTF8.GetBytes(autogeneratedUsername);

                this.identityHandle = this.GetCredentials(credentials, autoGeneratedProtectKey);
                string identityHandleAsString = this.identityHandle.ToInt64().ToString("X", CultureInfo.InvariantCulture);
                this.ComputeSDKIds(autogeneratedUsername, identityHandleAsString);
            }
            catch (Exception ex)
            {
                this.HandleWritebackException(ex);
            }
        }

        /// <summary>
        /// Only the length of the XML is logged, never its content; a null string is logged as
        /// "null" and is still passed on to the processor.
        /// </summary>
        public QBSDKServiceResult ApplyWritebackChanges(string qbXmlChangesToApply)
        {
            logger.LogInfo("IWritebackRequestHandler", "Applying writeback changes for company file: {0}; Length of QBXML changes:{1}",
                            this.pathToCompanyFile,
                            qbXmlChangesToApply == null ? "null" : qbXmlChangesToApply.Length.ToString());
            QBSDKServiceResult qbSDKResultToReturnClient = null;

            IQBSDKRequestProcessor requestProcessor;

            try
            {
                // The processor gets this session's app id and name before ApplyChanges so the
                // changes are applied under the identity set up in BeginWritebackSession.
                requestProcessor = Factory.GetInstance<IQBSDKRequestProcessor>();
                // Def 230634 dCR 213919: Need to pass SDKIds to QBSDKRequestProcessor module
                requestProcessor.SetSDKIds(this.appId, this.appName);

                qbSDKResultToReturnClient = requestProcessor.ApplyChanges(this.pathToCompanyFile, qbXmlChangesToApply);

               logger.LogInfo("IWritebackRequestHandler", "Completed applying writeback changes for company file: {0}",
                                this.pathToCompanyFile);
            }
            catch (Exception ex)
            {
                this.HandleWritebackException(ex);
            }

            // Stays null only when the processor returns null, because every failure path throws.
            return qbSDKResultToReturnClient;
        }

        /// <summary>
        /// The Closed subscription is set up before any ids are allocated, so every session
        /// recorded here is cleaned up when the instance context closes.
        /// </summary>
        public ChunkedSession CreateChunkedPayloads()
        {
            SubscribeToInstanceClosedNotification();

            ChunkedSession session = null;

            try
            {
                var payloadStore = Factory.GetInstance<IWritebackPayloadStore>();
                // Two separate ids are taken from the store: one for the request the client writes
                // and one for the response the client reads back.
                session = new ChunkedSession
                {
                    RequestId = payloadStore.CreateNewPayloadId(),
                    ResponseId = payloadStore.CreateNewPayloadId()
                };
                // Recorded so that instanceContext_Closed can clear both payloads even if the
                // client never calls DestroyChunkedPayloads.
                chunkedSessionsCreated.Add(session);
            }
            catch (Exception ex)
            {
                this.HandleWritebackException(ex);
            }

            return session;
        }

        /// <summary>
        /// Expects the client to have already written the XML into session.RequestId through the
        /// chunked writer and to read the result afterwards from session.ResponseId.
        /// </summary>
        public QBSDKServiceResult ApplyWritebackChangesInChunkedSession(ChunkedSession session, string ianaEncodingName)
        {
            logger.LogInfo("IWritebackRequestHandler", "Applying chunked writeback changes for company file: {0}",
                            this.pathToCompanyFile);
            QBSDKServiceResult qbSDKResultToReturnClient = null;
            string qbXMLChanges = string.Empty;

            try
            {
                IQBSDKRequestProcessor requestProcessor = Factory.GetInstance<IQBSDKRequestProcessor>();
                requestProcessor.SetSDKIds(this.appId, this.appName);

                // A null or empty name means UTF-8, and an unknown name throws inside the try, so
                // it comes back as a GenericFault.
                Encoding encoding = GetEncoding(ianaEncodingName);

                // The same encoding decodes the request and later encodes the response, so both
                // sides of the session use one character set.
                qbXMLChanges = GetQBXMLFromPayloadStore(session.RequestId, encoding);

                logger.LogInfo("IWritebackRequestHandler", "Applying chunked writeback changes chunked for company file: {0}; Length of QBXML changes:{1}",
                                this.pathToCompanyFile,
                                qbXMLChanges == null ? "null" : qbXMLChanges.Length.ToString());

                qbSDKResultToReturnClient = requestProcessor.ApplyChanges(this.pathToCompanyFile, qbXMLChanges);

                // Moves the response text out of the returned object and into the store under
                // ResponseId, so the reply itself carries only status and trimmed diagnostics.
                PrepareSDKResultForChunkedPayloads(qbSDKResultToReturnClient, session.ResponseId, encoding);

                logger.LogInfo("IWritebackRequestHandler", "Completed applying chunked writeback changes chunked for company file: {0}",
                                this.pathToCompanyFile);
            }
            catch (Exception ex)
            {
                this.HandleWritebackException(ex);
            }

            return qbSDKResultToReturnClient;
        }

        /// <summary>
        /// Removes both payloads but leaves the session in chunkedSessionsCreated; clearing them
        /// again when the session closes is expected, as the comment below notes.
        /// </summary>
        public void DestroyChunkedPayloads(ChunkedSession session)
        {
            var store = Factory.GetInstance<IWritebackPayloadStore>();
            store.ClearPayload(session.RequestId);
            store.ClearPayload(session.ResponseId); // might already be removed
        }

        /// <summary>
        /// Releases the native identity handle, then clears the path and handle; appName and appId
        /// are left as they were.
        /// </summary>
        public void EndWritebackSession()
        {
            try
            {
                logger.LogInfo("IWritebackRequestHandler", "Ending writeback session for company file: {0}", this.pathToCompanyFile);
                IdentityHandleProvider.ClearIdentityHandle(identityHandle);
                this.pathToCompanyFile = String.Empty;
                this.identityHandle = System.IntPtr.Zero;
            }
            catch (Exception ex)
            {
                this.HandleWritebackException(ex);
            }
        }

        // Def 212055: QBXMLRP2 must fix their whole username whitelist and add a way to allow allows for longer passwords
        // Summary: Password length that contains 17 or more characters fails if the second character is a space
        // Related CR: 169385 (Industry Connector Phase 3)
        private void ValidateUserNamePasswordLength(QBCredentials credentials)
        {
            // Username and Password are byte arrays here; the limits count the characters they
            // decode to as UTF-8, so an ASCII password of 17 bytes counts as 17 and is rejected.
            int usernameLength = Encoding.UTF8.GetCharCount(credentials.Username);
            int passwordLength = Encoding.UTF8.GetCharCount(credentials.Password);

            // Only the two lengths are logged, and the RequestProcessorException becomes a
            // RequestProcessorFault in HandleWritebackException.
            if (usernameLength > MaxUsernameLength || passwordLength > MaxPasswordLength)
            {
                logger.LogError("IWritebackRequestHandler", 
                                "Username or Password length greater than accepted length. UserName length = {0} Password length = {1}",
                                usernameLength,
                                passwordLength);

                throw new RequestProcessorException("Username or Password length greater than accepted length",
                                                    RequestProcessorException.ErrorCode.QBUsernameOrPasswordInvalid);
            }
        }

        /// <summary>
        /// The credentials object is changed in place: after this call its Username and Password
        /// hold protected bytes, not the originals.
        /// </summary>
        private IntPtr GetCredentials(QBCredentials credentials, byte[] protectKey)
        {
            this.EncryptCredentials(credentials, protectKey);
            return IdentityHandleProvider.GetIdentityHandle(credentials);
        }

        /// <summary>
        /// Each field is protected with DPAPI for the current user, with the session key as extra
        /// entropy, and each plaintext array is zeroed once it has been replaced.
        /// </summary>
        private void EncryptCredentials(QBCredentials credentials, byte[] protectKey)
        {
            byte[] cleartext = null;

            try
            {
                cleartext = credentials.Username;
                credentials.Username = ProtectedData.Protect(cleartext, protectKey, DataProtectionScope.CurrentUser);
                // The username plaintext is zeroed at once; cleartext then points to the password
                // array, which the finally block zeroes whether or not protection succeeds.
                ClearArray(cleartext);

                cleartext = credentials.Password;
                credentials.Password = ProtectedData.Protect(cleartext, protectKey, DataProtectionScope.CurrentUser);
            }
            catch (CryptographicException e)
            {
                // DPAPI failures become a CFAuthorizationException, which HandleWritebackException
                // maps to an AuthorizeAccessFault.
                throw new CFAuthorizationException(CompanyFileAuthorizationStatusCodes.ProtectedDataApiFailure, e.Message, e);
            }
            finally
            {
                // If the username protection threw, cleartext still points to the username array,
                // so that array is the one zeroed here.
                if (cleartext != null)
                {
                    ClearArray(cleartext);
                }
            }
        }

        /// <summary>
        /// The protection key is passed to the store together with the lookup keys; the resulting
        /// credentials go straight to IdentityHandleProvider.
        /// </summary>
        private IntPtr GetCredentials(string realmId, OAuthCredentials oAuthCredentials, byte[] protectKey)
        {
            ICredentialStore credentialStore = Factory.GetInstance<ICredentialStore>();

            QBCredentials credentials = credentialStore.GetCredentials(realmId, oAuthCredentials, protectKey);
            return IdentityHandleProvider.GetIdentityHandle(credentials);
        }

        /// <summary>
        /// For example, a GUID text of 36 characters and a handle of "1A2B" give "SMWriteback_"
        /// plus the GUID, an underscore and "1A2B", 53 characters in all.
        /// </summary>
        private void ComputeSDKIds(string guid, string identityHandleAsString)
        {
            appName = string.Format("SMWriteback_{0}_{1}", guid, identityHandleAsString);

            // Create the SDK App Id
            using (SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider())
            {
                byte[] appNameBytes = Encoding.UTF8.GetBytes(appName);
                byte[] hashBytes = sha.ComputeHash(appNameBytes);
                // SHA-1 yields 20 bytes, so appId is always a 28-character Base64 string, and it
                // changes whenever the GUID or the handle changes.
                appId = Convert.ToBase64String(hashBytes);
            }
        }

        /// <summary>
        /// Always throws. Each exception type is checked in turn and mapped to its own fault type,
        /// keeping the error code of authorization, processor and COM errors, with anything else
        /// ending up in a GenericFault.
        /// </summary>
        private void HandleWritebackException(Exception ex)
        {
            logger.LogInfo("IWritebackRequestHandler", "Error occurred in writeback request handler for company file: {0}; Error:{1}",
                            this.pathToCompanyFile, ex.ToString());

            if (ex is CFAuthorizationException)
            {
                CFAuthorizationException cae = ex as CFAuthorizationException;
                AuthorizeAccessFault caefault = new AuthorizeAccessFault(cae.ErrorCode, cae.Message, cae.ToString());
                throw new FaultException<AuthorizeAccessFault>(caefault, ex.Message);
            }
            else if (ex is RequestProcessorException)
            {
                RequestProcessorException rpe = ex as RequestProcessorException;
                RequestProcessorFault rpfault = new RequestProcessorFault(rpe.Error, rpe.Message, rpe.ToString());
                throw new FaultException<RequestProcessorFault>(rpfault, ex.Message);
            }
            else if (ex is System.Runtime.InteropServices.COMException)
            {
                System.Runtime.InteropServices.COMException ce = ex as System.Runtime.InteropServices.COMException;
                COMFault commfault = new COMFault(ce.ErrorCode, ex.Message, ex.ToString());
                throw new FaultException<COMFault>(commfault, ex.Message);
            }
            else
            {
                GenericFault genericFault = new GenericFault(ex.Message, ex.ToString());

                throw new FaultException<GenericFault>(genericFault, ex.Message);
            }
        }

        /// <summary>
        /// Decodes the whole stored request at once into one string.
        /// </summary>
        private string GetQBXMLFromPayloadStore(int payloadId, Encoding encoding)
        {
            string qbXMLChanges = string.Empty;
            var payloadStore = Factory.GetInstance<IWritebackPayloadStore>();
            // This StreamReader constructor also detects byte order marks, so a BOM at the start
            // of the payload takes priority over the requested encoding.
            using (var ms = new MemoryStream(payloadStore.GetPayload(payloadId)))
            {
                using (var sr = new StreamReader(ms, encoding))
                {
                    qbXMLChanges = sr.ReadToEnd();
                }
            }
            return qbXMLChanges;
        }

        /// <summary>
        /// A null result is passed through untouched, which leaves nothing stored under the
        /// response id for the client to read.
        /// </summary>
        private void PrepareSDKResultForChunkedPayloads(QBSDKServiceResult sdkResult, int payloadId, Encoding encoding)
        {
            if (null == sdkResult)
            {
                return;
            }

            var payloadStore = Factory.GetInstance<IWritebackPayloadStore>();

            // A null or empty response is stored as an empty byte array, so the response id always
            // has a payload once a result exists.
            string sdkResultPayload = string.IsNullOrEmpty(sdkResult.SDKResponse) ? String.Empty : sdkResult.SDKResponse;
            // note: we don't leave copies of QBXML in memory, the diagnostic info will log the content result on error, 
            // if the content would be needed, it should be added to the interface
            payloadStore.SetPayload(payloadId, encoding.GetBytes(sdkResultPayload));
            // The response is blanked only after it has been stored, so the client has to read it
            // through the chunked reader.
            sdkResult.SDKResponse = String.Empty;

            // diagnostic results may be very log but not entirely necessary, truncate if needed
            if (!string.IsNullOrEmpty(sdkResult.SDKDiagnosticInfo) && (sdkResult.SDKDiagnosticInfo.Length > MaxSDKDiagnosticInfoLength))
            {
                // A 10000-character diagnostic string is cut to its first 4096 characters; strings
                // at or under the limit are kept whole.
                sdkResult.SDKDiagnosticInfo = sdkResult.SDKDiagnosticInfo.Substring(0, MaxSDKDiagnosticInfoLength);
            }
        }

        /// <summary>
        /// Called on each CreateChunkedPayloads; the flag makes only the first call subscribe.
        /// </summary>
        private void SubscribeToInstanceClosedNotification()
        {
            if (this.instanceClosedNotificationSubscribed)
            {
                return;
            }

            OperationContext context = OperationContext.Current;
            InstanceContext instanceContext = context.InstanceContext;
            // The handler runs when the WCF instance context for this session closes, which covers
            // clients that disconnect without cleaning up.
            instanceContext.Closed += this.instanceContext_Closed;
            this.instanceClosedNotificationSubscribed = true;
        }

        /// <summary>
        /// Clears both payloads of every session created on this instance, including ones already
        /// destroyed, then empties the list so nothing is cleared twice.
        /// </summary>
        private void instanceContext_Closed(object sender, EventArgs e)
        {
            var payloadStore = Factory.GetInstance<IWritebackPayloadStore>();
            foreach (var session in this.chunkedSessionsCreated)
            {
                payloadStore.ClearPayload(session.RequestId);
                payloadStore.ClearPayload(session.ResponseId); // might already be removed
            }

            this.chunkedSessionsCreated.Clear();
        }

        /// <summary>
        /// Overwrites each element with its default value in place; a null array is ignored.
        /// </summary>
        private static void ClearArray<T>(T[] decryptedContent)
        {
            if (decryptedContent != null)
            {
                for (int i = 0; i < decryptedContent.Length; i++)
                {
                    decryptedContent[i] = default(T);
                }
            }
        }

        private static Encoding GetEncoding(string ianaEncodingName)
        {
            if (string.IsNullOrEmpty(ianaEncodingName))
            {
                ianaEncodingName = "utf-8";
            }
            // Encoding.GetEncoding throws for names it does not recognize; callers rely on their
            // catch to turn that into a fault.
            return Encoding.GetEncoding(ianaEncodingName);
        }

        /// <summary>
        /// Although declared here, this initializer runs before the constructor body, like every
        /// field initializer, so the list exists before any call.
        /// </summary>
        private List<ChunkedSession> chunkedSessionsCreated = new List<ChunkedSession>();

        #endregion

        /// <summary>
        /// The logger must be set here, because the writeback and authorization methods use it
        /// without checking for null.
        /// </summary>
        public ServiceImplementation()
        {
            logger = Factory.GetInstance<ILogger>();

            foreach (ImplementedService implementedService in ServiceImplementation.GetImplementedServices())
            {
                this.implementedServiceIdentifiers.Add(implementedService.ServiceIdentifier);
            }
        }

        #region IServiceMetadata Members

        /// <summary>
        /// A static method returning one fixed flag value, with no per-session state involved.
        /// </summary>
        public static int GetFeatures()
        {
            // generally we don't record "functions", but this is from the beginning and we can't remove it since interface is in VA
            return ProxyFeatures.ChunkedPayloadTransfer;
        }

        /// <summary>
        /// Each entry pairs an identifier, the contract type and an address suffix; the identifiers
        /// are what IsServiceSupported matches against.
        /// </summary>
        public static IList<ImplementedService> GetImplementedServices()
        {
            return new List<ImplementedService>
                       {
                           new ImplementedService("CompanyFileAuthorization",
                               typeof (ICompanyFileAuthorization),
                               "CompanyFileAuthorization"),
                           new ImplementedService("WritebackRequestHandler",
                               typeof (IWritebackRequestHandler),
                               "WritebackRequestHandler"),
                           new ImplementedService("SyncInteraction",
                               typeof (ISyncInteraction),
                               "SyncInteraction"),
                           new ImplementedService("ChunkedPayloadTransfer",
                               typeof (IChunkedPayloadTransfer),
                               "ChunkedPayloadTransfer"),
                           new ImplementedService("ServiceMetadata",
                               typeof (IServiceMetadata),
                               "ServiceMetadata")
                       };

            // VA server itself has hardcoded knowledge of metadata service's identifier
        }

        /// <summary>
        /// Exact, case-sensitive match against the identifiers: "ChunkedPayloadTransfer" is
        /// supported, "chunkedpayloadtransfer" is not.
        /// </summary>
        public bool IsServiceSupported(String serviceName)
        {
            return implementedServiceIdentifiers.Contains(serviceName);
        }

        #endregion

        #region ICompanyFileAuthorization Members

        /// <summary>
        /// Succeeds only when the given path is the company file currently open; fresh credentials
        /// are then created and returned to the caller, and only their lengths are logged.
        /// </summary>
        public QBCredentials AuthorizeCompanyFileForSync(string pathToCompanyFile)
        {
            QBCredentials qbCreds;

            try
            {
                ServiceImplementation.EnsureCompanyFileIsOpenInQB(pathToCompanyFile);
                qbCreds = this.GetNewQBCredentialsFromQB();

                logger.LogInfo("ICompanyFileAuthorization",
                                "Company file {0} authorized for sync; Credential Provider version:{1}UsernameLength:{2} PasswordLength:{3}",
                                pathToCompanyFile,
                                qbCreds.CredentialProviderVersion,
                                qbCreds.Username.Length,
                                qbCreds.Password.Length);
            }
            catch (CFAuthorizationException cae)
            {
                // CFAuthorizationException keeps its own error code; the general catch below maps
                // every other failure to UnexpectedError.
                logger.LogError("ICompanyFileAuthorization", "An error occurred while authorizing the company file for sync; Error:{0}", cae.ToString());

                AuthorizeAccessFault fault = new AuthorizeAccessFault(cae.ErrorCode, cae.Message, cae.ToString());
                throw new FaultException<AuthorizeAccessFault>(fault, cae.Message);
            }
            catch (Exception e)
            {
                logger.LogError("ICompanyFileAuthorization", "An error occurred while authorizing the company file for sync; Error:{0}", e.ToString());

                AuthorizeAccessFault fault = new AuthorizeAccessFault(CompanyFileAuthorizationStatusCodes.UnexpectedError, e.Message, e.ToString());
                throw new FaultException<AuthorizeAccessFault>(fault, e.Message);
            }

            return qbCreds;
        }

        /// <summary>
        /// Unlike the sync variant, the new credentials are not returned but saved in the
        /// credential store under the realm id and OAuth credentials, where BeginWritebackSession
        /// later looks them up.
        /// </summary>
        public void AuthorizeCompanyFileForOAuth(string pathToCompanyFile, string realmId, OAuthCredentials oAuthCredentials)
        {
            try
            {
                ServiceImplementation.EnsureCompanyFileIsOpenInQB(pathToCompanyFile);

                var qbCredentials = this.GetNewQBCredentialsFromQB();
                StoreCredentials(realmId, oAuthCredentials, qbCredentials);

                logger.LogInfo("ICompanyFileAuthorization",
                                "Company file {0} authorized for OAuth; Credential Provider version:{1}UsernameLength:{2} PasswordLength:{3}",
                                pathToCompanyFile,
                                qbCredentials.CredentialProviderVersion,
                                qbCredentials.Username.Length,
                                qbCredentials.Password.Length);
            }
            catch (CFAuthorizationException cae)
            {
                logger.LogError("ICompanyFileAuthorization", "An error occurred while authorizing the company file for OAuth; Error:{0}", cae.ToString());

                AuthorizeAccessFault fault = new AuthorizeAccessFault(cae.ErrorCode, cae.Message, cae.ToString());
                throw new FaultException<AuthorizeAccessFault>(fault, cae.Message);
            }
            catch (Exception e)
            {
                logger.LogError("ICompanyFileAuthorization", "An error occurred while authorizing the company file for OAuth; Error:{0}", e.ToString());

                AuthorizeAccessFault fault = new AuthorizeAccessFault(CompanyFileAuthorizationStatusCodes.UnexpectedError, e.Message, e.ToString());
                throw new FaultException<AuthorizeAccessFault>(fault, e.Message);
            }
        }

        /// <summary>
        /// Requires the same open company file as authorization, then deletes the users through the
        /// credential provider.
        /// </summary>
        public void DeauthorizeCompanyFileForOAuth(string pathToCompanyFile, string realmId, OAuthCredentials oAuthCredentials)
        {
            try
            {
                ServiceImplementation.EnsureCompanyFileIsOpenInQB(pathToCompanyFile);

                DeleteSyncManagerUsers();

                logger.LogInfo("ICompanyFileAuthorization",
                                "Company file {0} deauthorized for sync",
                                pathToCompanyFile);
            }
            catch (CFAuthorizationException cae)
            {
                logger.LogError("ICompanyFileAuthorization", "An error occurred while deauthorizing the company file; Error:{0}", cae.ToString());

                AuthorizeAccessFault fault = new AuthorizeAccessFault(cae.ErrorCode, cae.Message, cae.ToString());
                throw new FaultException<AuthorizeAccessFault>(fault, cae.Message);
            }
            catch (Exception e)
            {
                logger.LogError("ICompanyFileAuthorization", "An error occurred while deauthorizing the company file; Error:{0}", e.ToString());

                AuthorizeAccessFault fault = new AuthorizeAccessFault(CompanyFileAuthorizationStatusCodes.UnexpectedError, e.Message, e.ToString());
                throw new FaultException<AuthorizeAccessFault>(fault, e.Message);
            }
        }

        private void StoreCredentials(string realmId, OAuthCredentials oAuthCredentials, QBCredentials qbCredentials)
        {
            ICredentialStore credentialStore = Factory.GetInstance<ICredentialStore>();
            credentialStore.StoreCredentials(realmId, qbCredentials, oAuthCredentials);
        }

        /// <summary>
        /// The paths are compared ordinally and ignoring case, so "C:\Data\A.QBW" matches
        /// "c:\data\a.qbw", but differently formed paths to the same file do not.
        /// </summary>
        private static void EnsureCompanyFileIsOpenInQB(string pathToCompanyFile)
        {
            IQBInstanceState qbState = Factory.GetInstance<IQBInstanceState>();

            string pathCompanyFileOpen = qbState.GetPathCompanyFileOpen();

            if (String.Compare(pathToCompanyFile, pathCompanyFileOpen, StringComparison.OrdinalIgnoreCase) != 0)
            {
                throw new CFAuthorizationException(CompanyFileAuthorizationStatusCodes.CompanyFileIsNotOpen,
                                                   "The company file to be authorized must be open in FenriVex.");
            }
        }

        /// <summary>
        /// Each call asks the provider for a new set of credentials rather than reusing earlier
        /// ones.
        /// </summary>
        private QBCredentials GetNewQBCredentialsFromQB()
        {
            IQBCredentialProvider qbCredentialProvider = Factory.GetInstance<IQBCredentialProvider>();
            return qbCredentialProvider.CreateNew();
        }

        private void DeleteSyncManagerUsers()
        {
            IQBCredentialProvider qbCredentialProvider = Factory.GetInstance<IQBCredentialProvider>();
            qbCredentialProvider.DeleteSyncManagerUsers();
        }

        #endregion
        #region ISyncInteraction Members

        /// <summary>
        /// Field by field copy; ConflictUrlText feeds ConflictToolText, and no null check is done,
        /// so a null argument throws inside the caller's try.
        /// </summary>
        private NotifyQB.SMConflictResolutionInfo ConvertConflictInfo(DataConflictResolutionInfo dataConflictResolutionInformation)
        {
            NotifyQB.SMConflictResolutionInfo sMConflictResolutionInfo = new NotifyQB.SMConflictResolutionInfo();

            sMConflictResolutionInfo.ConflictMessage = dataConflictResolutionInformation.ConflictMessage;
            sMConflictResolutionInfo.ConflictToolText = dataConflictResolutionInformation.ConflictUrlText;
            sMConflictResolutionInfo.ConflictToolUrl = dataConflictResolutionInformation.ConflictToolUrl;
            // The enums are converted by numeric value, so both sides must keep the same
            // underlying values for each member.
            sMConflictResolutionInfo.LinkAction = (NotifyQB.LinkAction)dataConflictResolutionInformation.LinkAction;
            sMConflictResolutionInfo.ShowIcon = (NotifyQB.ShowIcon)dataConflictResolutionInformation.ShowIcon;
           
            return sMConflictResolutionInfo;
        }

        /// <summary>
        /// Any failure, including a null argument, is logged and returned as a GenericFault.
        /// </summary>
        public void NotifyDataConflicts(DataConflictResolutionInfo dataConflictResolutionInformation)
        {
            try
            {
                NotifyQB.SMConflictResolutionInfo sMConflictResolutionInfo = ConvertConflictInfo(dataConflictResolutionInformation);
                NotifyQB.ISyncInteractionNativeMethods syncInteractionMethods = Factory.GetInstance<NotifyQB.ISyncInteractionNativeMethods>();
                syncInteractionMethods.NotifyConflictsToQB(sMConflictResolutionInfo);

                logger.LogInfo("ISyncInteraction", "Success in notifying conflicts to QB", dataConflictResolutionInformation.ToString());

            }
            catch (Exception e)
            {
                logger.LogError("ISyncInteraction", "An error occured while Notifying conflicts to QB; Error:{0}", e.ToString());

                GenericFault fault = new GenericFault(e.Message, e.ToString());
                throw new FaultException<GenericFault>(fault, e.Message);
            }
        }

        /// <summary>
        /// Hands the request to the native methods with no arguments; failures become a
        /// GenericFault.
        /// </summary>
        public void RefreshMyApps()
        {
            try
            {
                NotifyQB.ISyncInteractionNativeMethods syncInteractionMethods = Factory.GetInstance <NotifyQB.ISyncInteractionNativeMethods>();
                syncInteractionMethods.RefreshMyApps();
            }
            catch (Exception e)
            {
                logger.LogError("ISyncInteraction", "An error occured while RefreshMyApps in QB; Error:{0}", e.ToString());

                GenericFault fault = new GenericFault(e.Message, e.ToString());
                throw new FaultException<GenericFault>(fault, e.Message);
            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// Immutable after construction, because the setters are private.
        /// </summary>
        public class ImplementedService
        {
            public String ServiceIdentifier { get; private set; }
            public Type ImplementedContract { get; private set; }
            public String PathSuffixForAddress { get; private set; }

            public ImplementedService(String serviceIdentifier, Type implementedContract, String pathSuffixForAddress)
            {
                this.ServiceIdentifier = serviceIdentifier;
                this.ImplementedContract = implementedContract;
                this.PathSuffixForAddress = pathSuffixForAddress;
            }
        }

        #endregion
    }
}
