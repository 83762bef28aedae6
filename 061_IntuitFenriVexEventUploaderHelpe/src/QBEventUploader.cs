/*
 * Holds a lazily created single instance that owns the event queue and turns each PutEvent call
 * into an EventMapingId placed on that queue.
 */
using ManagedCommon.Utils.Tracing;
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader.Helper
{
    internal class QBEventUploader
    {
        private static QBEventUploader currentQBEventUploader = null;
        
        public static QBEventUploader CurrentQBEventUploader
        {
            get
            {
                if (currentQBEventUploader == null)
                {
                    currentQBEventUploader = new QBEventUploader();
                }
                return currentQBEventUploader;
            }
        }

        private IUploaderConfig uploaderConfig;
        private ICFMetadataProvider cfMetadataProvider;
        private EventUploadHandler eventUploadHandler;

        public QBEventUploader()
        {
            uploaderConfig = Factory.GetInstance<IUploaderConfig>();
            cfMetadataProvider = Factory.GetInstance<ICFMetadataProvider>();
            // When idle, the worker waits up to WaitingTimeToUpload, and it is woken early once
            // more than NumberOfEventsQueuedToUpload events are queued.
            eventUploadHandler = new EventUploadHandler(uploaderConfig.WaitingTimeToUpload, uploaderConfig.NumberOfEventsQueuedToUpload);        
        }

        public void PutEvent(int eventTypeId, int eventId, string eventStr)
        {
            // CompanyGUID is read at enqueue time, so an event keeps the GUID that was current
            // when it was put, even if the metadata changes before upload.
            eventUploadHandler.Enqueue(new EventMapingId(eventTypeId, eventId, eventStr, cfMetadataProvider.CompanyGUID));
        }
    }
}
