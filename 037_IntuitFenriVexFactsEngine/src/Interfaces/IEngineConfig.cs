/*
 * Read-only engine settings: on/off switches, a log level, several time spans, a diagnostics file
 * path and a reporter token. The interface has only getters, so nothing can change settings
 * through it.
 */
namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    using System;

    /// <summary>
    /// Engine settings, read from the FactsEngineConfig element by EngineConfig.FromXML.
    /// </summary>
    public interface IEngineConfig
    {
        bool IsEngineTurnedOn { get; }
        LogLevel LogLevel { get; }
        TimeSpan QueryTimeOut { get; }
        TimeSpan UploadFrequency { get; }
        string DiagnosticsFilePath { get; }
        TimeSpan WaitTimeAfterFileOpen { get; }
        TimeSpan ThrottleTimeFactEvaluation { get; }
        bool IsEvaluationTimeTurnedOn { get; }
        bool IsMultiUserSupportForFactsTurnedOn { get; }
        string AnalyticsReporterToken { get; }
    }
}
