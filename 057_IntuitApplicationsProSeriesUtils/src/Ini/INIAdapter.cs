using Intuit.Applications.ProSeries.Utils;
using Intuit.Applications.ProSeries.Utils.Ini.Interfaces;

namespace Intuit.Applications.ProSeries.UtilsIni
{
    /// <summary>
    /// Instance view of the static INI settings, so callers can take an IINIAdapter.
    /// </summary>
    public class INIAdapter : IINIAdapter
    {
        public string Admin => INI.Admin;
        public string WorkStationName => INI.WorkStationName;
        public string WorkStationID => INI.WorkStationID;
        public string PerfLoggingEnabled => INI.PerfLoggingEnabled;
        public string CYProPrdListINI => INI.CYProPrdListINI;
        public string CurrentYearINI => INI.CurrentYearINI;
        public INI.ProSeriesFlavor Flavor => INI.Flavor;
        public string EngineFolder => INI.EngineFolder;
        public string TaxYearShort => INI.TaxYearShort;
        public string TaxYearLong => INI.TaxYearLong;
        public string DataFolder => INI.DataFolder;
        public DatabaseType DatabaseType => INI.DatabaseType;
        public DataMigrated DataMigrated => INI.DataMigrated;
        public string HomeBaseFolder => INI.HomeBaseFolder;
        public string ConversionDirectory => INI.ConversionDirectory;
        public string CommonFilesFolder => INI.CommonFilesFolder;
        public string FormPathFolder => INI.FormPathFolder;
        public string EFileIniPath => INI.EFileIniPath;
        public string AppDataPath => INI.AppDataPath;
        public string BankProductIniPath => INI.BankProductIniPath;
        public string OlacIniPath => INI.OlacIniPath;
        public int HardwareCollected { get => INI.HardwareCollected; set => INI.HardwareCollected = value; }
        public string PDFFileDirectory => INI.PDFFileDirectory;
        public bool SignaturePadDebug => INI.SignaturePadDebug;
        public string EventBusUrl => INI.EventBusUrl;
        public string DataDepotPath => INI.DataDepotPath;
        public int BGUpdaterTaskCreateCount { get => INI.BGUpdaterTaskCreateCount; set => INI.BGUpdaterTaskCreateCount = value; }
        public string TelemetryClsUrl => INI.TelemetryClsUrl;
        public string ExperimentationUrl => INI.ExperimentationUrl;
        public bool Use64BitEmailClient => INI.Use64BitEmailClient;
    }
}
