/*
 * Lists the three outcomes a response can report: success, error or timeout.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel
{
    public enum ResponseStatusCodes
    {
        StatusSuccess,
        StatusError,
        StatusTimeout
    }
}
