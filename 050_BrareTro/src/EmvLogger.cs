using ManagedCommon.Utils.Tracing;

namespace BrareTro
{
    /// <summary>The reader code's log: the host's trace log.</summary>
    public class EmvLogger : IEmvLogger
    {
        public void Info(string str) { TraceMessage.Info(str); }

        public void Warning(string str) { TraceMessage.Warning(str); }

        public void Error(string str) { TraceMessage.Error(str); }
    }
}
