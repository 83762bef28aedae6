namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    using System;

    /// <summary>
    /// Common fields copied from incoming remote data for event handlers.
    /// </summary>
    public class BaseEventArgs
    {
        /// <summary>
        /// Gets or sets the transcation id.
        /// </summary>
        /// <value>The transcation id.</value>
        public string TranscationId { get; set; }

        /// <summary>
        /// Gets or sets the reply to.
        /// </summary>
        /// <value>The reply to.</value>
        public string ReplyTo { get; set; }

        /// <summary>
        /// Gets or sets the biz id.
        /// </summary>
        /// <value>The biz id.</value>
        public string BizId { get; set; }

        /// <summary>
        /// Gets or sets the realm id.
        /// </summary>
        /// <value>The realm id.</value>
        public string RealmId { get; set; }

        /// <summary>
        /// Gets or sets the source time stamp.
        /// </summary>
        /// <value>The source time stamp.</value>
        public DateTime SourceTimeStamp { get; set; }

        /// <summary>
        /// Initializes from the specified data.
        /// </summary>
        /// <param name="data">The remote data.</param>
        public void Initialize(RemoteData data)
        {
            this.TranscationId = data.TransactionId;
            this.ReplyTo = data.ReplyTo;
            this.BizId = data.BizId;
            this.SourceTimeStamp = data.TimeStamp;
            // A null or empty RealmId keeps the previous value, so an instance reused across
            // messages may carry an older realm.
            if (!string.IsNullOrEmpty(data.RealmId))
            {
                this.RealmId = data.RealmId;
            }
        }
    }
}
