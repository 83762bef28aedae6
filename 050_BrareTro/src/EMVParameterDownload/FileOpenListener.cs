/*
 * Hooks the EMV parameter download onto company file open. When both the MAS check and the EMV
 * feature flag pass, one connection listener is registered with the EmvProcessor and the
 * processor's API lock is released. The next time the reader reports a USB connection, the
 * listener asks PTQTask to queue a download task and removes itself once that succeeds.
 */
using System;
using TaskQueue;

namespace BrareTro.EMVParameterDownload
{
    public class FileOpenListener
    {
        public static void OnFileOpen()
        {
            try
            {

                if((TaskQueue.QBProxy.Instance.IsMASEnable()) &&
                  (Utils.IsEmvFeatureEnabled()))
                {
                    EMVDeviceConnectionListener.Instance().Register();
                    EmvProcessor.Instance().ReleaseApiLock();
                }
            }
            catch (Exception) { /* suppress exceptions. */ }
        }

        public class EMVDeviceConnectionListener : EmvEventsListener
        {
            public readonly static string CONNECTION_LISTENER = "CONNECT_DEVICE_LISTENER";
            private static EMVDeviceConnectionListener listener = null;

            public PTQTask PTQTaskHandler { get; set; }
            public EmvProcessor EmvProcessor { get; set; }

            public EMVDeviceConnectionListener()
            {
                PTQTaskHandler = new PTQTask();
                EmvProcessor = BrareTro.EmvProcessor.Instance();
            }

            override public void onUsbConnected(EmvOperationType targetOperation)
            {
                bool brc = PTQTaskHandler.AddEMVParameterFileDownloadTask();
                // Unregistering only on success keeps the listener active, so a failed queue
                // attempt is tried again at the next USB connection.
                if(brc)
                {
                    EmvProcessor.UnregisterCustomEmvEventsListener(CONNECTION_LISTENER);
                }
            }

            public void Register()
            {
                EmvProcessor.RegisterCustomEmvEventsListener(CONNECTION_LISTENER, this);
            }
            
            public new static EMVDeviceConnectionListener Instance()
            {
                // Lazily created singleton, so each OnFileOpen registers the same instance under
                // the same key.
                if (listener == null)
                {
                    listener = new EMVDeviceConnectionListener();
                }
                return listener;
            }
        }
    }
}
