/*
 * Settings exposed by an adapter, all read-only except two. They cover administrator and
 * workstation identity, many folder, file and INI paths, short and long tax-year text, product
 * flavor, database type and migration state, service URLs and a few flags. Only HardwareCollected
 * and BGUpdaterTaskCreateCount have setters, so they are the only values callers can write back
 * through this interface. Several flag-like values, such as PerfLoggingEnabled, are typed as
 * strings.
 */
using Intuit.Applications.ProSeries.Utils.Ini.Enums;

namespace Intuit.Applications.ProSeries.Utils.Ini.Interfaces
{
    public interface IINIAdapter
    {
        string Admin { get; }
        string WorkStationName { get; }
        string WorkStationID { get; }

        string PerfLoggingEnabled { get; }
        string CYProPrdListINI { get; } 
        string CurrentYearINI { get; }
        INI.ProSeriesFlavor Flavor { get; }
        string EngineFolder { get; }
        string TaxYearShort { get; }
        string TaxYearLong { get; }
        string DataFolder { get; }
        DatabaseType DatabaseType { get; }
        DataMigrated DataMigrated { get; }
        string HomeBaseFolder { get; }
        string ConversionDirectory { get; }
        string CommonFilesFolder { get; }
        string FormPathFolder { get; }
        string EFileIniPath { get;}
        string AppDataPath { get;}
        string BankProductIniPath { get; }
        string OlacIniPath { get; }

        int HardwareCollected { get; set; }
        string PDFFileDirectory { get; }
        bool SignaturePadDebug { get; }

        string EventBusUrl { get; }

        string DataDepotPath { get; }
        int BGUpdaterTaskCreateCount { get; set; }
        string TelemetryClsUrl { get; }
        string ExperimentationUrl { get; }
        bool Use64BitEmailClient { get; }
    }
}
