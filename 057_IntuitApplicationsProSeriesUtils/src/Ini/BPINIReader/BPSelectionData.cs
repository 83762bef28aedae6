/*
 * Reads and writes three selection settings in the bank product INI file: two comma-separated EFIN
 * lists under SWSETTINGS and a master EFIN under SBInfo. Construction builds the entry table and
 * reads it at once. The list properties split or join the cached string, and Write saves every
 * entry, including the read-only master EFIN.
 */
using System.Collections.Generic;
using System.Linq;
using Intuit.Applications.ProSeries.Utils.Ini.Interfaces;

namespace Intuit.Applications.ProSeries.Utils.Ini.BPINIReader
{
    public class BPSelectionData
    {
        public enum BPSelection
        {
            eCheckedEFINS,
            eEFINsToTransmit,
            eMasterEFIN,
        }


        #region Private Constants
        private const string SW_CHECK_SETTINGS = "SWSETTINGS";
        private const string SBINFO_SETTINGS = "SBInfo";
        private IINIAccess iniAccess;

        private IDictionary<BPSelection, INIEntry> members;

        #endregion

        #region Public Properties

        public List<string> CheckedEFINS
        {
            // Null or empty yields a new empty list; otherwise the string is split on commas, so
            // "1,2" gives ["1","2"] and a trailing comma adds an empty last item.
            get => string.IsNullOrEmpty(members[BPSelection.eCheckedEFINS].Value) ? new List<string>() : members[BPSelection.eCheckedEFINS].Value.Split(',').ToList();
            // Joining an empty list stores an empty string; the change stays in memory until
            // Write.
            set => members[BPSelection.eCheckedEFINS].Value = string.Join(",", value);
        }

        public List<string> EFINsToTransmit
        {
            get => string.IsNullOrEmpty(members[BPSelection.eEFINsToTransmit].Value) ? new List<string>() : members[BPSelection.eEFINsToTransmit].Value.Split(',').ToList();
            set => members[BPSelection.eEFINsToTransmit].Value = string.Join(",", value);
        }

        /// <summary>
        /// Read-only through this class, but Write still writes its cached value back.
        /// </summary>
        public string MasterEFIN => members[BPSelection.eMasterEFIN].Value;

        #endregion

        #region Constructor
        /// <summary>
        /// A null path uses INI.BankProductIniPath; the internal constructor below accepts any
        /// IINIAccess, and both end in a Read.
        /// </summary>
        public BPSelectionData(string iniFilePath = null) : this(new INIAccess(iniFilePath ?? INI.BankProductIniPath))
        {

        }

        internal BPSelectionData(IINIAccess iniAccess)
        {
            this.iniAccess = iniAccess;
            InitMemberMap();
            Read();
        }

        private void InitMemberMap()
        {
            members = new Dictionary<BPSelection, INIEntry>();
            members.Add(BPSelection.eCheckedEFINS, new INIEntry(SW_CHECK_SETTINGS, "ChckEntry3", false, true, false));
            members.Add(BPSelection.eEFINsToTransmit, new INIEntry(SW_CHECK_SETTINGS, "ChckEntry4", false, true, false));
            members.Add(BPSelection.eMasterEFIN, new INIEntry(SBINFO_SETTINGS, "BPENTRY5", false, true, false));
        }

        #endregion

        #region Public Method
        public void Read()
        {
            foreach (INIEntry ie in members.Values)
            {
                string value = iniAccess.ReadValue(ie);
                ie.Value = value;
            }
        }

        public void Write()
        {
            foreach (INIEntry ie in members.Values)
            {
                iniAccess.WriteValue(ie);
            }
        }

        #endregion
    }
}
