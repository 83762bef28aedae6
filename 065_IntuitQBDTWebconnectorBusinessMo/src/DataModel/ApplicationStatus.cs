/*
 * Pairs an Application with a numeric status code and message.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel
{
    public class ApplicationStatus
    {
        public Application AppInfo { get; set; }
        public int StatusCode { get; set; }
        public string Message { get; set; }
    }
}
