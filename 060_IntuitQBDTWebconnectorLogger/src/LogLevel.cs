/*
 * Severity order: lower values are more severe, and LoggerBase filters entries by comparing these
 * values.
 */
namespace Intuit.QBDT.Webconnector.Logger
{
    public enum LogLevel
    {
        Error,
        Warning,
        Info,
        Debug,
        Tracking
    }
}
