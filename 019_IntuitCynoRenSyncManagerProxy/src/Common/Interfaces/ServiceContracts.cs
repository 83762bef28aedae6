/*
 * Declares the WCF contracts for company file authorization, write-back sessions, chunked payload
 * transfer, service discovery and sync interaction. Operations list the fault types they may send
 * back, so a client can catch AuthorizeAccessFault, RequestProcessorFault, COMFault or
 * GenericFault as typed faults. The write-back and transfer contracts allow sessions. On a binding
 * that supports them, one client's calls can reach one service instance, as paired operations such
 * as OpenWrite and CloseWriter need.
 */
using System;
using System.ServiceModel;
using Intuit.CynoRen.SyncManagerProxy.Common.RequestProcessor;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;

namespace Intuit.CynoRen.SyncManagerProxy.Common.Interfaces
{
    /// <summary>
    /// Authorizing the company file open in this desktop instance for sync.
    /// </summary>
    [ServiceContract]
    public interface ICompanyFileAuthorization
    {
        /// <summary>
        /// The only authorization call that returns something: the QBCredentials for the company
        /// file at the given path; refusals come back as AuthorizeAccessFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AuthorizeAccessFault))]
        QBCredentials AuthorizeCompanyFileForSync(string pathToCompanyFile);

        /// <summary>
        /// Takes the realm and OAuth credentials beside the path and returns nothing; the
        /// deauthorize operation below takes the same three arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AuthorizeAccessFault))]
        void AuthorizeCompanyFileForOAuth(string pathToCompanyFile, string realmId, OAuthCredentials oAuthCredentials);

        [OperationContract]
        [FaultContract(typeof(AuthorizeAccessFault))]
        void DeauthorizeCompanyFileForOAuth(string pathToCompanyFile, string realmId, OAuthCredentials oAuthCredentials);
    }

    /// <summary>
    /// A write-back session: the qbXML changes the sync manager applies to the open company file.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed)]
    public interface IWritebackRequestHandler
    {
        /// <summary>
        /// Starts the session from a realm and OAuth credentials; the next operation starts it from
        /// QBCredentials instead and can also fail with RequestProcessorFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AuthorizeAccessFault))]
        [FaultContract(typeof(GenericFault))]
        void BeginWritebackSession(string pathToCompanyFile, string realmId, OAuthCredentials oAuthCredentials);

        [OperationContract]
        [FaultContract(typeof(AuthorizeAccessFault))]
        [FaultContract(typeof(RequestProcessorFault))]
        [FaultContract(typeof(GenericFault))]
        void BeginWritebackSessionWithQBCredentials(string pathToCompanyFile, QBCredentials credentials);

        /// <summary>
        /// The qbXML travels in this one message; the result holds the response and diagnostics,
        /// and COMFault is among the declared faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RequestProcessorFault))]
        [FaultContract(typeof(COMFault))]
        [FaultContract(typeof(GenericFault))]
        QBSDKServiceResult ApplyWritebackChanges(string qbXmlChangesToApply);

        [OperationContract]
        [FaultContract(typeof(GenericFault))]
        ChunkedSession CreateChunkedPayloads();

        /// <summary>
        /// Chunked counterpart of ApplyWritebackChanges: takes a ChunkedSession as returned by
        /// CreateChunkedPayloads and the IANA name of the payload's text encoding.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RequestProcessorFault))]
        [FaultContract(typeof(COMFault))]
        [FaultContract(typeof(GenericFault))]
        QBSDKServiceResult ApplyWritebackChangesInChunkedSession(ChunkedSession session, string ianaEncodingName);

        /// <summary>
        /// Has no fault contract, so no typed fault is declared for it.
        /// </summary>
        [OperationContract]
        void DestroyChunkedPayloads(ChunkedSession session);

        [OperationContract]
        [FaultContract(typeof(GenericFault))]
        void EndWritebackSession();
    }

    /// <summary>
    /// Moving a payload in chunks: written to the proxy's payload store, or read out of it.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed)]
    public interface IChunkedPayloadTransfer
    {
        /// <summary>
        /// BeginTransferSession and EndTransferSession declare no faults; the open, add, read and
        /// close operations between them may send GenericFault.
        /// </summary>
        [OperationContract]
        void BeginTransferSession();

        [OperationContract]
        [FaultContract(typeof(GenericFault))]
        void OpenWrite(int payloadId);

        [OperationContract]
        [FaultContract(typeof(GenericFault))]
        void AddPayloadChunk(byte[] payloadChunk, Int32 count);

        [OperationContract]
        [FaultContract(typeof(GenericFault))]
        void CloseWriter();

        [OperationContract]
        [FaultContract(typeof(GenericFault))]
        void OpenRead(Int32 payloadId);

        [OperationContract]
        [FaultContract(typeof(GenericFault))]
        byte[] ReadPayloadChunk();

        [OperationContract]
        [FaultContract(typeof(GenericFault))]
        void CloseReader();

        [OperationContract]
        void EndTransferSession();
    }

    /// <summary>
    /// Which of these services the proxy implements.
    /// </summary>
    [ServiceContract]
    public interface IServiceMetadata
    {
        [OperationContract]
        bool IsServiceSupported(String serviceName);
    }

    /// <summary>
    /// Asking the desktop to show data conflicts and to refresh its apps section.
    /// </summary>
    [ServiceContract]
    public interface ISyncInteraction
    {
        [OperationContract]
        [FaultContract(typeof(GenericFault))]
        void NotifyDataConflicts(DataConflictResolutionInfo dataConflictResolutionInformation);

        [OperationContract]
        [FaultContract(typeof(GenericFault))]
        void RefreshMyApps();
    }
}
