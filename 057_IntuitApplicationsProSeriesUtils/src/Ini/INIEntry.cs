namespace Intuit.Applications.ProSeries.Utils.Ini.Interfaces
{
    /// <summary>
    /// One value of an INI file: where it lives, how it is stored, and the value itself.
    /// </summary>
    public class INIEntry
    {
        public readonly string Section;
        public readonly string Key;
        /// <summary>The section name is stored encrypted (callers set it where the section is an EFIN).</summary>
        public readonly bool SectionEncrypted;
        /// <summary>The value is stored encrypted (EFINs, EIN, SSN, date of birth, ...).</summary>
        public readonly bool ValueEncrypted;
        /// <summary>
        /// The last flag: callers set it on most writes and clear it on EFINReadWrite's reads, but the code does
        /// not show what it means, so it is only kept here and nothing acts on it.
        /// </summary>
        public readonly bool LastFlag;

        public string Value { get; set; }

        public INIEntry(string section, string key, bool sectionEncrypted, bool valueEncrypted, bool lastFlag)
        {
            Section = section;
            Key = key;
            SectionEncrypted = sectionEncrypted;
            ValueEncrypted = valueEncrypted;
            LastFlag = lastFlag;
        }
    }
}
