using Intuit.Applications.ProSeries.UtilsIni;

namespace Intuit.Applications.ProSeries.Utils.Ini.Interfaces
{
    /// <summary>
    /// Reads and writes INIEntry values of one INI file through WinINI, encrypting the section name
    /// and the value where the entry says so.
    /// </summary>
    public class INIAccess : IINIAccess
    {
        private readonly string iniPath;
        private readonly IWinINI winINI = new WinINI();
        private readonly ICrypter crypter = new BitsFlipCrypter();

        public INIAccess(string iniPath)
        {
            this.iniPath = iniPath;
        }

        /// <summary>
        /// A null key removes the whole section, a null value removes the key (the private-profile rules).
        /// </summary>
        public void WriteValue(INIEntry entry)
        {
            string value = entry.ValueEncrypted ? crypter.EncryptValue(entry.Value) : entry.Value;
            winINI.WriteString(SectionName(entry), entry.Key, value, iniPath);
        }

        /// <summary>
        /// A missing value reads as an empty string.
        /// </summary>
        public string ReadValue(INIEntry entry)
        {
            string value = winINI.GetString(SectionName(entry), entry.Key, "", INI.kMaxStringLength, iniPath);
            return entry.ValueEncrypted ? crypter.DecryptValue(value) : value;
        }

        private string SectionName(INIEntry entry)
        {
            return entry.SectionEncrypted ? crypter.EncryptValue(entry.Section) : entry.Section;
        }
    }
}
