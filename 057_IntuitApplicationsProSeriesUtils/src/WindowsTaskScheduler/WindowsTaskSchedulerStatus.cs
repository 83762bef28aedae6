/*
 * States a scheduled task can report; eError is zero, so it is the default value.
 */
using Intuit.Applications.ProSeries.Utils.WindowsTaskScheduler.Interfaces;

namespace Intuit.Applications.ProSeries.Utils.WindowsTaskScheduler
{
    public enum WindowsTaskSchedulerStatus
    {
        eError = 0,
        eReady = 1,
        eDisabled = 2,
        eRunning = 3,
        eUnknown = 4
    }
}
