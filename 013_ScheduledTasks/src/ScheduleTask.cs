namespace ScheduledTasks
{
    /// <summary>
    /// A piece of work that a schedule runs when it is due
    /// </summary>
    public abstract class ScheduleTask
    {
        protected ScheduleTask()
        {
            ID = -1;
        }

        /// <summary>
        /// Returns/Sets the ID of the task
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Runs the task
        /// </summary>
        /// <returns>false when the task could not be run at all</returns>
        public abstract bool Execute();

        /// <summary>
        /// Whether the last run of the task did all its work
        /// </summary>
        public abstract bool IsSuccess();
    }
}
