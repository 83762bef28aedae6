using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// A request pushed by the cloud for this company: who sent it, where the answer goes, and its payload.
    /// </summary>
    public class RemoteData
    {
        public string TransactionId { get; set; }
        public string ReplyTo { get; set; }
        public string BizId { get; set; }
        public string RealmId { get; set; }
        public DateTime TimeStamp { get; set; }
        public string OperationType { get; set; }
        /// <summary>The app a ProcessRequest is for (its channel on the connection).</summary>
        public string AppId { get; set; }
        public string Payload { get; set; }
    }
}

namespace Intuit.QBDT.Webconnector.qbxml
{
    /// <summary>
    /// The answer to a RemoteData request, published back to its ReplyTo.
    /// </summary>
    public class Reply
    {
        public string TransactionId { get; set; }
        public string ReplyTo { get; set; }
        public string RealmId { get; set; }
        public string Payload { get; set; }
    }
}
