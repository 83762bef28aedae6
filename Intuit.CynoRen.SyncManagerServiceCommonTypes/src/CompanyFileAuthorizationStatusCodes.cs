namespace Intuit.CynoRen.SyncManagerServiceCommonTypes
{
    /// <summary>
    /// Why authorizing a company file for sync failed (AuthorizeAccessFault.ErrorCode).
    /// </summary>
    public enum CompanyFileAuthorizationStatusCodes
    {
        CompanyFileIsNotOpen = 1,
        InternalErrorOccurred,
        ProtectedDataApiFailure,
        UnexpectedError
    }
}
