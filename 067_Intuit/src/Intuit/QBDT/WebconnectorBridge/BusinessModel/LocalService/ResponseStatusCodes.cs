/*
 * Status codes carried in a ServiceResponse that comes back over the local channel.
 */
namespace Intuit.QBDT.WebconnectorBridge.BusinessModel.LocalService
{
    public enum ResponseStatusCodes
    {
        StatusSuccess = 0,
        StatusError = 1,
        StatusTimeout = 2,
        SessionTimedOut = 401,
    }
}
