using System;

namespace Intuit.FenriVex.EventUploader.Interface
{
    /// <summary>
    /// This interface will define all the parameters that will get used while uploading the offline Events
    /// </summary>
    public interface IUploaderConfig
    {
        
        /// <summary>
        /// Gets the diagnostics file path.
        /// </summary>
        string DiagnosticsFilePath { get; }

        /// <summary>
        /// Gets the waiting time to upload.
        /// </summary>
        /// <value>
        /// The waiting time to upload.
        /// </value>
        TimeSpan WaitingTimeToUpload { get; }

        /// <summary>
        /// Gets the number of events that needs to be queued before we upload.
        /// </summary>
        /// <value>
        /// The number of events queued to upload.
        /// </value>
        int NumberOfEventsQueuedToUpload { get; }

        /// <summary>
        /// Gets a value indicating whether [upload to splunk].
        /// </summary>
        /// <value>
        /// <c>true</c> if [upload to splunk]; otherwise, <c>false</c>.
        /// </value>
        bool UploadToSplunk { get; }

        /// <summary>
        /// Gets a value indicating whether [upload to QBN].
        /// </summary>
        /// <value>
        /// <c>true</c> if [upload to QBN]; otherwise, <c>false</c>.
        /// </value>
        bool UploadToQBN { get; }

        /// <summary>
        /// Gets the size of the bucket.
        /// </summary>
        /// <value>
        /// The size of the bucket.
        /// </value>
        int BucketSize { get; }

        /// <summary>
        /// Gets the analytics reporter token.
        /// </summary>
        /// <value>
        /// The analytics reporter token.
        /// </value>
        string AnalyticsReporterToken { get; }

    }
}
