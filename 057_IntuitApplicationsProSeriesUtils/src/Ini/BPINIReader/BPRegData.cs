/*
 * Maps one EFIN's registration fields in a bank product INI file to string properties. The
 * constructor rejects an empty EFIN and opens the given file or a default one. It then builds a
 * table pairing each field enum value with an INI entry whose section is the EFIN, and reads every
 * entry at once. Each property gets or sets the cached Value of its entry, so setters change only
 * memory until Write sends every entry back through the INI accessor. Read reloads all entries,
 * replacing any unsaved changes.
 */
using System;
using System.Collections.Generic;
using Intuit.Applications.ProSeries.Utils.Ini.Interfaces;

namespace Intuit.Applications.ProSeries.Utils.Ini.BPINIReader
{
    public class BPRegData
    {
        /// <summary>
        /// Section name shared by every entry of this object; set once in the constructor and never
        /// null or empty.
        /// </summary>
        public readonly string EFIN;

        #region Private Data Members

        /// <summary>
        /// Reader and writer for the file chosen in the constructor; both Read and Write go through
        /// it.
        /// </summary>
        private IINIAccess iniAccess;

        /// <summary>
        /// Every enum value needs an entry here, because each property indexes it directly and a
        /// missing key throws KeyNotFoundException.
        /// </summary>
        private IDictionary<BPRegistrationField, INIEntry> members;

        #endregion

        /// <summary>
        /// Keys for the member table; a new value also needs an entry in InitMemberMap and a
        /// property to reach it.
        /// </summary>
        public enum BPRegistrationField
        {
            eValid,
            eOwnerCoName,
            eOwnerAddress,
            eOwnerCity,
            eOwnerState,
            eOwnerZip,
            eOwnerPhone,
            eOwnerFax,
            eOwnerEIN,
            eOwnerSSN,
            eOwnerDOB,
            eOwnerFirstName,
            eOwnerLastName,
            eOwnerEmailAddress,
            eOwnerStateOfIncorporation,
            eComplete,
            
        }        

        #region Public Members

        /// <summary>
        /// Backed by key BPEntry11 in the EFIN section; like every property here, it returns the
        /// value from the last Read or setter, not the file's current content.
        /// </summary>
        public string Valid
        {
            get => members[BPRegistrationField.eValid].Value;
            set => members[BPRegistrationField.eValid].Value = value;
        }

        public string OwnerCoName
        {
            get => members[BPRegistrationField.eOwnerCoName].Value;
            set => members[BPRegistrationField.eOwnerCoName].Value = value;
        }

        public string OwnerAddress
        {
            get => members[BPRegistrationField.eOwnerAddress].Value;
            set => members[BPRegistrationField.eOwnerAddress].Value = value;
        }

        public string OwnerCity
        {
            get => members[BPRegistrationField.eOwnerCity].Value;
            set => members[BPRegistrationField.eOwnerCity].Value = value;
        }

        public string OwnerState
        {
            get => members[BPRegistrationField.eOwnerState].Value;
            set => members[BPRegistrationField.eOwnerState].Value = value;
        }

        public string OwnerZip
        {
            get => members[BPRegistrationField.eOwnerZip].Value;
            set => members[BPRegistrationField.eOwnerZip].Value = value;
        }

        public string OwnerPhone
        {
            get => members[BPRegistrationField.eOwnerPhone].Value;
            set => members[BPRegistrationField.eOwnerPhone].Value = value;
        }

        public string OwnerFax
        {
            get => members[BPRegistrationField.eOwnerFax].Value;
            set => members[BPRegistrationField.eOwnerFax].Value = value;
        }

        /// <summary>
        /// Stored under a numbered key, BPEntry8, as are SSN (BPEntry9) and DOB (BPEntry10), while
        /// most other owner fields use RegOwner keys.
        /// </summary>
        public string OwnerEIN
        {
            get => members[BPRegistrationField.eOwnerEIN].Value;
            set => members[BPRegistrationField.eOwnerEIN].Value = value;
        }

        public string OwnerSSN
        {
            get => members[BPRegistrationField.eOwnerSSN].Value;
            set => members[BPRegistrationField.eOwnerSSN].Value = value;
        }

        public string OwnerDOB
        {
            get => members[BPRegistrationField.eOwnerDOB].Value;
            set => members[BPRegistrationField.eOwnerDOB].Value = value;
        }

        public string OwnerFirstName
        {
            get => members[BPRegistrationField.eOwnerFirstName].Value;
            set => members[BPRegistrationField.eOwnerFirstName].Value = value;
        }

        public string OwnerLastName
        {
            get => members[BPRegistrationField.eOwnerLastName].Value;
            set => members[BPRegistrationField.eOwnerLastName].Value = value;
        }

        public string OwnerEmailAddress
        {
            get => members[BPRegistrationField.eOwnerEmailAddress].Value;
            set => members[BPRegistrationField.eOwnerEmailAddress].Value = value;
        }
        public string OwnerStateOfIncorporation
        {
            get => members[BPRegistrationField.eOwnerStateOfIncorporation].Value;
            set => members[BPRegistrationField.eOwnerStateOfIncorporation].Value = value;
        }

        /// <summary>
        /// Its entry is the only one in the table built with false as the last INIEntry argument.
        /// </summary>
        public string Complete
        {
            get => members[BPRegistrationField.eComplete].Value;
            set => members[BPRegistrationField.eComplete].Value = value;
        }

        #endregion

        #region Public Constructor

        /// <summary>
        /// Order matters: the table must exist before Read fills it. For example, new
        /// BPRegData("123456") reads section 123456 of the default bank product INI file.
        /// </summary>
        public BPRegData(string EFIN, string bankProductIniPath = null)
        {
            // A null or empty EFIN is rejected because it becomes the section name of every entry.
            if (string.IsNullOrEmpty(EFIN))
                throw new ArgumentException("EFIN cannot be empty.");

			this.EFIN = EFIN;
			// A null path falls back to INI.BankProductIniPath.
			this.iniAccess = new INIAccess(bankProductIniPath ?? INI.BankProductIniPath);
            InitMemberMap();
            Read();
        }

        /// <summary>
        /// Builds a fresh table, replacing any earlier one; Add throws on a duplicate key, so each
        /// field is listed once.
        /// </summary>
        private void InitMemberMap()
        {
            members = new Dictionary<BPRegistrationField, INIEntry>();
            members.Add(BPRegistrationField.eValid, new INIEntry(EFIN, "BPEntry11", true, true, true));
            members.Add(BPRegistrationField.eOwnerCoName, new INIEntry(EFIN, "RegOwnerCoName", true, false, true));
            members.Add(BPRegistrationField.eOwnerAddress, new INIEntry(EFIN, "RegOwnerAddress", true, false, true));
            members.Add(BPRegistrationField.eOwnerCity, new INIEntry(EFIN, "RegOwnerCity", true, false, true));
            members.Add(BPRegistrationField.eOwnerState, new INIEntry(EFIN, "RegOwnerState", true, false, true));
            members.Add(BPRegistrationField.eOwnerZip, new INIEntry(EFIN, "RegOwnerZip", true, false, true));
            members.Add(BPRegistrationField.eOwnerPhone, new INIEntry(EFIN, "RegOwnerPhone", true, false, true));
            members.Add(BPRegistrationField.eOwnerFax, new INIEntry(EFIN, "RegOwnerFax", true, false, true));
            members.Add(BPRegistrationField.eOwnerEIN, new INIEntry(EFIN, "BPEntry8", true, true, true));
            members.Add(BPRegistrationField.eOwnerSSN, new INIEntry(EFIN, "BPEntry9", true, true, true));
            members.Add(BPRegistrationField.eOwnerDOB, new INIEntry(EFIN, "BPEntry10", true, true, true));
            members.Add(BPRegistrationField.eOwnerFirstName, new INIEntry(EFIN, "RegOwnerFName", true, false, true));
            members.Add(BPRegistrationField.eOwnerLastName, new INIEntry(EFIN, "RegOwnerLName", true, false, true));
            members.Add(BPRegistrationField.eOwnerEmailAddress, new INIEntry(EFIN, "RegOwnerEmail", true, false, true));
            members.Add(BPRegistrationField.eOwnerStateOfIncorporation, new INIEntry(EFIN, "RegOwnerStateOfIncorporation", true, false, true));
            members.Add(BPRegistrationField.eComplete, new INIEntry(EFIN, "RegComplete", true, false, false));            
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Overwrites each cached Value with what the accessor returns, discarding changes made
        /// through setters since the last Write.
        /// </summary>
        public void Read()
        {
            foreach (INIEntry ie in members.Values)
            {
                string value = iniAccess.ReadValue(ie);
                ie.Value = value;
            }
        }

        /// <summary>
        /// Writes every entry, changed or not, in the dictionary's enumeration order.
        /// </summary>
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
