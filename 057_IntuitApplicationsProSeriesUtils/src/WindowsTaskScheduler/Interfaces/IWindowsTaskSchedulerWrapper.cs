/*
 * Contract for managing scheduled tasks by name: read a task's WindowsTaskSchedulerStatus, enable
 * or disable it, or create it to run a command line hourly or every given number of minutes.
 */
using Intuit.Applications.ProSeries.Utils.WindowsTaskScheduler.Interfaces;

namespace Intuit.Applications.ProSeries.Utils.WindowsTaskScheduler.Interfaces
{
    public interface IWindowsTaskSchedulerWrapper
    {
        WindowsTaskSchedulerStatus GetStatus(string taskName);
        void EnableTask(string taskName, bool bEnable);
        void CreateHourlyTask(string taskName, string processAndArgs);
        void CreateMinutelyTask(string taskName, string processAndArgs, int periodInMinutes);
    }
}
