/*
 * Reads or writes one string by section and key in the file at filepath.
 */
namespace Intuit.Applications.ProSeries.Utils.Ini.Interfaces
{
    public interface IWinINI
    {
        void WriteString(string section, string key, string value, string filepath);
        string GetString(string section, string key, string defaultVal, int maxLength, string filepath);
    }
}
