// Stands in for the native AXLBridge COM server's Handler class: the bridge through which Excel (048) asks the host
// for payroll data. Every Handler of the process is joined to the one bridge, as the server's objects are: a request
// made on any of them raises GenerateData on every Handler that has subscribers, and returns once they have run.
using System;
using System.Collections.Generic;

namespace AXLBridge
{
    public class Handler
    {
        private static readonly List<WeakReference> handlers = new List<WeakReference>();

        public event _IHandlerEvents_GenerateDataEventHandler GenerateData;

        public Handler()
        {
            lock (handlers)
            {
                handlers.Add(new WeakReference(this));
            }
        }

        /// <summary>The Excel side's request: the host writes the payroll data of the range to filePath.</summary>
        public void RequestData(string filePath, DateTime startDate, DateTime endDate)
        {
            List<Handler> live = new List<Handler>();
            lock (handlers)
            {
                handlers.RemoveAll(h => !h.IsAlive);
                foreach (WeakReference h in handlers)
                {
                    if (h.Target is Handler handler) live.Add(handler);
                }
            }
            foreach (Handler handler in live)
            {
                handler.GenerateData?.Invoke(filePath, startDate, endDate);
            }
        }
    }
}
