/*
 * Sends JSON requests across a named shared-memory region and reads back a JSON reply, which is
 * deserialized into a ServiceResponse. CreateCommunicationChannel must succeed before either
 * SendMessage overload runs, because it creates the QBSharedMemory object and loads the timeouts
 * used by the two-argument overload. Each send takes the region's lock and waits for the source
 * signal to show the channel is idle. It then clears that signal, writes the request, signals the
 * destination, and waits for the source signal again as the sign that a reply is in memory.
 * Failures do not escape as exceptions: they are traced and written into the response's StatusCode
 * and Message.
 */
using System;
using ManagedCommon.Utils.Tracing;
using ManagedCommon.Utils.SharedMemory;
using Intuit.QBDT.WebconnectorBridge.BusinessModel.LocalService;
using Newtonsoft.Json;
using WebConnectorBridge;

namespace Intuit.QBDT.WebconnectorBridge.Communication.SharedMemory
{
    public class SharedMemoryCommunication : ICommunication
    {
        /// <summary>
        /// Null until CreateCommunicationChannel opens the region. It is set back to null when
        /// opening fails or throws, so a later call retries.
        /// </summary>
        QBSharedMemory m_SharedMemory = null;

        #region IDisposable Support
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes a second Dispose a no-op, so the region is closed through
            // this path at most once.
            if (!disposed)
            {
                if (disposing)
                {
                    m_SharedMemory?.Close();
                }

                disposed = true;
            }
        }
        #endregion


        /// <summary>
        /// Seconds to wait for the lock and, separately, for the channel to become idle. It is read
        /// from configuration only when the region is created.
        /// </summary>
        private int lockWaitTimeOut;
        /// <summary>
        /// Seconds to wait for the reply after the request is signaled. Only the two-argument
        /// SendMessage uses it.
        /// </summary>
        private int sendMessageWaitTimeOut;

        public void CloseCommunicationChannel()
        {
            // The reference is kept after closing, so a later CreateCommunicationChannel finds it
            // non-null and returns true without opening the region again.
            m_SharedMemory?.Close();
        }

        /// <summary>
        /// Idempotent: once the channel has been opened, later calls return true without reopening
        /// it. Any exception is traced and reported as false.
        /// </summary>
        public bool CreateCommunicationChannel()
        {
            bool openMemoryStatus = true;

            try
            {
                if (m_SharedMemory == null)
                {
                    m_SharedMemory = new QBSharedMemory("QBWCSharedMemory",
                                                        "QBWCSharedMemory",
                                                        "QBWCSharedMemoryQBDT",
                                                        "QBWCSharedMemoryWC",
                                                        DCEConfigHelper.GetMemorySize());
                    // Timeouts are loaded only while m_SharedMemory is null, so configuration
                    // changes take effect only when the object is created again.
                    lockWaitTimeOut = DCEConfigHelper.GetLockWaitTimeoutInSeconds();
                    sendMessageWaitTimeOut = DCEConfigHelper.GetSendMsgWaitTimeoutInSeconds();

                    openMemoryStatus = m_SharedMemory.Open();
                    if (!openMemoryStatus)
                    {
                        // Dropping the unopened object lets the next call try to open again,
                        // instead of returning true for a region that never opened.
                        m_SharedMemory = null;
                    }
                }
            }
            catch (Exception e)
            {
                openMemoryStatus = false;
                m_SharedMemory = null;
                TraceMessage.Error("WC_3_0_ERROR : SharedMemoryCommunication :: Exception in CreateCommunicationChannel:" + e.Message);
            }

            return openMemoryStatus;
        }

        /// <summary>
        /// Uses the configured timeouts. The worst-case wait is lockWaitTimeOut twice plus
        /// sendMessageWaitTimeOut; for example, 5 + 5 + 30 = 40 seconds when those are 5 and 30.
        /// </summary>
        public void SendMessage(string json, ref ServiceResponse response)
        {
            // The flags record what must be undone if an exception interrupts the exchange: the
            // held lock, and a source signal that was cleared or consumed but not yet set again.
            bool needToUnlockSharedMemoryResource = false, needToSignalResponseWaitRelease = false;
            try
            {
                // If the channel was never opened, m_SharedMemory is null, so this call throws and
                // control ends in the catch branch with StatusError.
                if (m_SharedMemory.Lock(TimeSpan.FromSeconds(lockWaitTimeOut)))
                {
                    needToUnlockSharedMemoryResource = true;

                    //Check if communication channel is not busy and is ready or not
                    if (m_SharedMemory.WaitForSourceSignal(TimeSpan.FromSeconds(lockWaitTimeOut)))
                    {
                        // Clearing the source signal marks the channel busy until SignalSource
                        // sets it again.
                        m_SharedMemory.ResetSourceSignal();
                        needToSignalResponseWaitRelease = true;
                        // The destination signal is cleared before writing, so the peer is woken
                        // only after the new request is fully in memory.
                        m_SharedMemory.ResetDestinationSignal();
                        m_SharedMemory.PutInMemory(json);
                        m_SharedMemory.SignalDestination();
                        // Once the destination is signaled, setting the source signal is the
                        // peer's job, so the flag is dropped while waiting for the reply.
                        needToSignalResponseWaitRelease = false;

                        // The source signal being set again is taken as the sign that the peer has
                        // written its reply.
                        if (m_SharedMemory.WaitForSourceSignal(TimeSpan.FromSeconds(sendMessageWaitTimeOut)))
                        {
                            needToSignalResponseWaitRelease = true;

                            // The reply is read with the Encrypted data-security option, while
                            // PutInMemory wrote the request with no option given.
                            string responseStr = m_SharedMemory.RetrieveFromMemory(QBSharedMemory.DataSecurity.Encrypted);
                            // The deserialized object replaces the caller's response reference, so
                            // fields set on the old object are not carried over.
                            response = JsonConvert.DeserializeObject<ServiceResponse>(responseStr);
                            // Setting the source signal after reading returns the channel to idle
                            // for the next sender.
                            m_SharedMemory.SignalSource();
                        }
                        else
                        {
                            // These status writes modify the object the caller passed in, so they
                            // need a non-null response.
                            response.StatusCode = ResponseStatusCodes.StatusTimeout;
                            response.Message = "OperationTimeout";
                            TraceMessage.Warning("WC_3_0_WARNING : SharedMemoryCommunication :: SendMessage : Request Timedout");
                        }
                    }
                    else
                    {
                        // Reached when the idle wait times out. It reports the same StatusError
                        // and message as a failed lock; only the trace text differs.
                        response.StatusCode = ResponseStatusCodes.StatusError;
                        response.Message = "CommunicationChannelBusy";
                        TraceMessage.Warning("WC_3_0_WARNING : SharedMemoryCommunication :: SendMessage : Communication channel is busy on previous task or exe is not responding");
                    }

                    // Every non-exception path that acquired the lock releases it here; the catch
                    // branch covers the rest.
                    m_SharedMemory.Unlock();
                }
                else
                {
                    response.StatusCode = ResponseStatusCodes.StatusError;
                    response.Message = "CommunicationChannelBusy";
                    TraceMessage.Warning("WC_3_0_WARNING : SharedMemoryCommunication :: SendMessage : Communication channel is busy");
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("WC_3_0_ERROR : SharedMemoryCommunication :: Exception in SendMessage:" + e.Message);
                response.StatusCode = ResponseStatusCodes.StatusError;
                response.Message = e.Message;
                // Only on this path is the exception's HResult written into the response.
                response.HResult = e.HResult;

                //Release all locks
                if (needToUnlockSharedMemoryResource)
                {
                    m_SharedMemory.Unlock();
                }
                // If writing the request or reading or parsing the reply threw, the source signal is restored so the
                // channel does not stay blocked for later senders.
                if (needToSignalResponseWaitRelease)
                {
                    m_SharedMemory.SignalSource();
                }
            }
        }

        /// <summary>
        /// Same exchange as the two-argument overload, but with caller-supplied seconds.
        /// lockWaitTimeoutInSeconds bounds both the lock wait and the idle wait, and
        /// msgTimeoutInSeconds bounds the reply wait; the configured fields are not used.
        /// </summary>
        public void SendMessage(string json, ref ServiceResponse response, int lockWaitTimeoutInSeconds, int msgTimeoutInSeconds)
        {
            bool needToUnlockSharedMemoryResource = false, needToSignalResponseWaitRelease = false;
            try
            {
                if (m_SharedMemory.Lock(TimeSpan.FromSeconds(lockWaitTimeoutInSeconds)))
                {
                    needToUnlockSharedMemoryResource = true;

                    //Check if communication channel is not busy and is ready or not
                    if (m_SharedMemory.WaitForSourceSignal(TimeSpan.FromSeconds(lockWaitTimeoutInSeconds)))
                    {
                        m_SharedMemory.ResetSourceSignal();
                        needToSignalResponseWaitRelease = true;
                        m_SharedMemory.ResetDestinationSignal();
                        m_SharedMemory.PutInMemory(json);
                        m_SharedMemory.SignalDestination();
                        needToSignalResponseWaitRelease = false;

                        if (m_SharedMemory.WaitForSourceSignal(TimeSpan.FromSeconds(msgTimeoutInSeconds)))
                        {
                            needToSignalResponseWaitRelease = true;

                            string responseStr = m_SharedMemory.RetrieveFromMemory(QBSharedMemory.DataSecurity.Encrypted);
                            response = JsonConvert.DeserializeObject<ServiceResponse>(responseStr);
                            m_SharedMemory.SignalSource();
                        }
                        else
                        {
                            response.StatusCode = ResponseStatusCodes.StatusTimeout;
                            response.Message = "OperationTimeout";
                            TraceMessage.Warning("WC_3_0_WARNING : SharedMemoryCommunication :: SendMessage : Request Timedout");
                        }
                    }
                    else
                    {
                        response.StatusCode = ResponseStatusCodes.StatusError;
                        response.Message = "CommunicationChannelBusy";
                        TraceMessage.Warning("WC_3_0_WARNING : SharedMemoryCommunication :: SendMessage : Communication channel is busy on previous task or exe is not responding");
                    }

                    m_SharedMemory.Unlock();
                }
                else
                {
                    response.StatusCode = ResponseStatusCodes.StatusError;
                    response.Message = "CommunicationChannelBusy";
                    TraceMessage.Warning("WC_3_0_WARNING : SharedMemoryCommunication :: SendMessage : Communication channel is busy");
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("WC_3_0_ERROR : SharedMemoryCommunication :: Exception in SendMessage:" + e.Message);
                response.StatusCode = ResponseStatusCodes.StatusError;
                response.Message = e.Message;
                response.HResult = e.HResult;

                //Release all locks
                if (needToUnlockSharedMemoryResource)
                {
                    m_SharedMemory.Unlock();
                }
                if (needToSignalResponseWaitRelease)
                {
                    m_SharedMemory.SignalSource();
                }
            }
        }
    }
}
