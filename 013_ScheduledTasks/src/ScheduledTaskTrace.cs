namespace ScheduledTasks
{
    /// <summary>
    /// Interface the user of the scheduler implements to receive its trace
    /// </summary>
    public interface IScheduledTaskTrace
    {
        void Info(string message);
        void Error(string message);
        void Debug(string message);
        void Warning(string message);
    }

    /// <summary>
    /// Trace of the scheduler: hands each message to the trace set by the user of the scheduler, if any
    /// </summary>
    public static class ScheduledTaskTrace
    {
        /// <summary>
        /// Returns/Sets the trace that receives the messages
        /// </summary>
        public static IScheduledTaskTrace Trace { get; set; }

        public static void Info(string message)
        {
            if (Trace != null)
                Trace.Info(message);
        }

        public static void Error(string message)
        {
            if (Trace != null)
                Trace.Error(message);
        }
    }
}
