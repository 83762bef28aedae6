/*
 * Public static entry point that forwards calls to the uploader and context classes and swallows
 * every exception after tracing it, so callers never see a failure. The static constructor
 * initializes the uploader context on first use of any member, and SetUploaderContextUnInitialized
 * simply runs that same initialization again.
 */
using ManagedCommon.Utils.Tracing;
using System;
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader.Helper
{
    public static class EventUploaderAPI
    {
        
        static EventUploaderAPI()
        {
            Initialize();
        }

        public static void PutEvent(int eventTypeId, int eventId, string eventStr)
        {
            try
            {
                QBEventUploader.CurrentQBEventUploader.PutEvent(eventTypeId, eventId, eventStr);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error during PutEvent of EventUploaderAPI;" + ex.ToString());
            }
        }

        public static void RefreshCFMetaData()
        {
            try
            {
                QBEventUploaderContext.RefreshCFMetaData();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error during RefreshCFMetaData of EventUploaderAPI;" + ex.ToString());
            }
        }

        public static void CleanCFMetaData()
        {
            try
            {
                QBEventUploaderContext.CleanCFMetaData();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error during CleanCFMetaData of EventUploaderAPI;" + ex.ToString());
            }
        }

        public static bool IsQBNEnabled()
        {
            // Defaults to true, so a failure reading the config leaves QBN uploading on, while
            // IsNextGenTrackingEnabled defaults to false on failure.
            bool isQBNEnabled = true;
            try
            {
                isQBNEnabled = Factory.GetInstance<IUploaderConfig>().UploadToQBN;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error during reading the IsQBNEnabled info;" + ex.ToString());
            }

            return isQBNEnabled;
        }

        public static bool IsNextGenTrackingEnabled()
        {
            bool isNextGenTracking = false;
            try
            {
                isNextGenTracking = Factory.GetInstance<IUploaderConfig>().UploadToSplunk && IsTargettedUser();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error during reading the NextGenTrackingEnabled info;" + ex.ToString());
            }

            return isNextGenTracking;
        }

        private static bool IsTargettedUser()
        {
            var uploaderConfig = Factory.GetInstance<IUploaderConfig>();
            // Buckets users by the uid's hash code: with BucketSize 10, a hash of 40 leaves
            // remainder 0 and is targeted, while 41 or -7 is not. A BucketSize of 0 throws
            // DivideByZeroException, which IsNextGenTrackingEnabled catches and reports as false.
            return FactsEngineUid.Instance.GetUid().GetHashCode() % uploaderConfig.BucketSize == 0;
        }
            
        public static void SetUploaderContextUnInitialized()
        {
            Initialize();
        }

        private static void Initialize()
        {
            try
            {
                QBEventUploaderContext.Initialize();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error during Initialize of EventUploaderAPI;" + ex.ToString());
            }
        }
    }
}
