namespace TaskQueue
{
    /// <summary>The kinds of queued task; stored in tq_task_queue.task_type by name.</summary>
    public enum TASK_TYPE
    {
        NONE = 0,
        EMV_PARAMETER_UPDATE = 1,
        /// <summary>Downloads the company's payments activity (a payments task).</summary>
        DOWNLOAD = 2,
        /// <summary>Checks the company's eligibility for rebilling (a payments task).</summary>
        REBILL_ELIGIBILITY = 3,
        /// <summary>Instant funding of payments deposits (a payments task).</summary>
        INSTANT_FUNDING = 4,
    }

    /// <summary>Whom a task belongs to: the company file, a user, or one machine.</summary>
    public enum TASK_OWNER_TYPE
    {
        COMPANY_SPECIFIC = 0,
        USER_SPECIFIC = 1,
        MACHINE_SPECIFIC = 2,
    }

    /// <summary>The table a task's linked entity lives in.</summary>
    public enum LINKED_ENTITY_TYPE
    {
        NONE = 0,
    }

    public static class TaskHelper
    {
        public static string GetTaskTypeString(TASK_TYPE taskType)
        {
            return taskType.ToString();
        }

        public static string GetTaskOwnerTypeAsString(TASK_OWNER_TYPE ownerType)
        {
            return ownerType.ToString();
        }
    }
}
