using System;
using System.Collections.Generic;
using System.Threading;
using ManagedCommon.Utils.Tracing;

namespace Intuit.FenriVex.EventUploader.Helper
{
    /// <summary>
    /// Queues events and processes them one at a time on a background worker thread that exits
    /// after an idle timeout.
    /// </summary>
    class EventUploadHandler
    {
        private TimeSpan workerThreadTimeout;
        private int workerThreadEventCount;
        private Queue<EventMapingId> messageQueue = new Queue<EventMapingId>();
        private ManualResetEvent messageAvailable = new ManualResetEvent(false);
        private ManualResetEvent threadRunning = new ManualResetEvent(false);
        private Thread workerThread;

        public EventUploadHandler(TimeSpan workerThreadTimeout, int workerThreadEventCount)
        {
            this.workerThreadTimeout = workerThreadTimeout;
            this.workerThreadEventCount = workerThreadEventCount;
        }

        public void Enqueue(EventMapingId message)
        {
            lock (messageQueue)
            {
                messageQueue.Enqueue(message);

                // Notify that a new message is available
                if (messageQueue.Count > this.workerThreadEventCount)
                {
                    messageAvailable.Set();
                }

                // After enqueueing make sure worker thread runs
                EnsureRunningThread();
            }
        }

        private void EnsureRunningThread()
        {
            // threadRunning is checked and set under the queue lock in Enqueue, so only one worker
            // is started at a time.
            if (!threadRunning.WaitOne(0, false))
            {
                workerThread = new Thread(WorkerThreadProc);
                // The worker runs in STA.
                workerThread.SetApartmentState(ApartmentState.STA);
                // Background, so a pending queue never keeps the process alive.
                workerThread.IsBackground = true;
                workerThread.Start();
                threadRunning.Set();
            }
        }

        private void WorkerThreadProc()
        {
            try
            {
                while (true)
                {
                    // Process all available messages
                    EventMapingId message = GetMessage();
                    if (message != null)
                    {
                        HandleMessage(message);
                    }
                    // Waiting for new message
                    else if (!WaitForMessages())
                    {
                        // No new message arrived

                        // Check if we can exit the worker thread
                        if (WorkerThreadCanExit())
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the worker; threadRunning is cleared under the queue lock, as
                // in WorkerThreadCanExit, so the next Enqueue starts a new worker.
                lock (messageQueue) { threadRunning.Reset(); }
                TraceMessage.Error("Error during Handling the Event message in WorkerThreadProc();" + ex.ToString());
            }
        }

        private EventMapingId GetMessage()
        {
            EventMapingId message = null;
            lock (messageQueue)
            {
                if (messageQueue.Count > 0)
                {
                    message = messageQueue.Dequeue();
                }
                else
                {
                    // No message in queue -> reset event
                    messageAvailable.Reset();
                }
            }
            return message;
        }


        private void HandleMessage(EventMapingId message)
        {
            message.Process();
        }

        private bool WaitForMessages()
        {
            if (messageAvailable.WaitOne(this.workerThreadTimeout, false))
            {
                return true;
            }
            return false;
        }

        private bool WorkerThreadCanExit()
        {
            lock (messageQueue)
            {
                // If the message queue is empty, then we can exit
                if (messageQueue.Count == 0)
                {
                    // Cleared under the queue lock, so an Enqueue racing with the exit starts a
                    // new worker instead of leaving the event unprocessed.
                    threadRunning.Reset();
                    return true;
                }
            }

            // Otherwise continue working
            return false;
        }

    }
}
