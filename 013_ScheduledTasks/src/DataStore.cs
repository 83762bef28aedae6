using System.Collections.Generic;

namespace ScheduledTasks
{
    /// <summary>
    /// This abstract class defines the interface that all classes
    /// that have to persist their scheduling information in physical
    /// form will implement.
    /// </summary>
    public abstract class DataStore
    {
        /// <summary>
        /// Initialization method to be called before
        /// any other method is used
        /// </summary>
        /// <returns>True if success. False otherwise</returns>
        public abstract bool Initialize();

        /// <summary>
        /// Method to be called to add a new schedule to the datastore
        /// </summary>
        /// <param name="schedule">Schedule to be added</param>
        /// <returns>True if success. False otherwise</returns>
        public abstract bool AddSchedule(Schedule schedule);

        /// <summary>
        /// Given the ID of a schedule, this method will retrieve its
        /// corresponding schedule
        /// </summary>
        /// <param name="scheduleId">ID of the schedule to be retrieved</param>
        /// <returns>The schedule. Null incase of an error</returns>
        public abstract Schedule GetSchedule(int scheduleId);

        /// <summary>
        /// Given a schedule, this method will update the schedule in
        /// the datastore. A scheduleId needs to exist in the schedule object
        /// for this method to work.
        /// </summary>
        /// <param name="schedule">Schedule to be updated</param>
        /// <returns>True if success, False otherwise</returns>
        public abstract bool UpdateSchedule(Schedule schedule);

        /// <summary>
        /// Given the idea of the schedule to be deleted, this 
        /// method will remove it from the datastore
        /// </summary>
        /// <param name="scheduleId">ScheduleId to be removed</param>
        /// <returns>True if success, False otherwise</returns>
        public abstract bool DeleteSchedule(int scheduleId);

        /// <summary>
        /// Returns a list of all the existing schedules
        /// </summary>
        /// <returns>List of schedules. null incase of an error</returns>
        public abstract List<Schedule> GetAllSchedules();

        /// <summary>
        /// Checks to see if a certain schedule exists in the datastore
        /// </summary>
        /// <param name="scheduleId">ID of the schedule to be looked for</param>
        /// <returns>True if schedule exists. False otherwise</returns>
        public abstract bool HasSchedule(int scheduleId);
    }
}
