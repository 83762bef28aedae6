/*
 * Reads and writes e-filing settings in an EFIN INI file through static helpers that share one
 * cached accessor. Each public static method first stores its path argument, when given, in a
 * static field, so a path passed once holds for later calls that omit it; otherwise
 * INI.EFileIniPath is used. EFINs are stored as a count plus numbered entries. Ack tokens live in
 * a section named for the EFIN, and audit assist enrollments pair numbered CAN entries with
 * numbered enrollment entries. AuditAssistEnrollmentsPersister converts those pairs to and from
 * FirmEnrollment objects.
 */
#region

using System.Collections.Generic;
using Intuit.Applications.ProSeries.Utils.Ini.Interfaces;

#endregion

namespace Intuit.Applications.ProSeries.Utils.Ini.EFINIReader
{
    public class FirmEnrollment
    {
		public string CAN;
		public string AAEnrollment;
		public const string kAAEnrollmentFirmLevel		= "FirmLevel";
        public const string kAAEnrollmentReturnLevel	= "ReturnLevel";
        public const string kAAEnrollmentNotEnrolled	= "NotEnrolled";
		public const string kAAEnrollmentUnknown		= "Unknown";
	}

	/// <summary>
	/// Virtual methods wrap the static enrollment helpers for callers that work with FirmEnrollment
	/// lists.
	/// </summary>
	public class AuditAssistEnrollmentsPersister
	{
		public virtual List<FirmEnrollment> ReadAuditAssistEnrollments( string efiniFile = null)
		{
			List<FirmEnrollment> firmEnrollments = new List<FirmEnrollment>();
			 
			// Keys are CANs and values are enrollment strings, with empty enrollments already
			// replaced by Unknown.
			Dictionary<string, string> enrollmentsDict  = EFINReadWrite.ReadAuditAssistEnrollments( efiniFile);

			foreach (KeyValuePair<string, string> entry in enrollmentsDict)
			{
				FirmEnrollment enrollment = new FirmEnrollment();
				enrollment.CAN = entry.Key;
				enrollment.AAEnrollment = entry.Value;
				firmEnrollments.Add(enrollment);
			}
			return firmEnrollments;
		}

		public virtual void WriteAuditAssistEnrollments( List<FirmEnrollment> firmEnrollments, string efiniFile = null)
		{
			Dictionary<string, string> enrollmentsDict = new Dictionary<string, string>();
			foreach (FirmEnrollment enrollment in firmEnrollments)
			{
				// Add throws if two enrollments share a CAN or if a CAN is null.
				enrollmentsDict.Add( enrollment.CAN, enrollment.AAEnrollment);
			} 
			EFINReadWrite.WriteAuditAssistEnrollments( enrollmentsDict, efiniFile);
		}

	}
	public class EFINReadWrite
    {
        #region Private Data Members

        private const string EFILING_SECTION = "EFiling";
        private const string EFENTRY = "EFEntry";
        private const string EFENTRYCOUNT = "EFEntryCount";
        private const string EFCANENTRY = "EFCANEntry";
		private const string EFAAENROLLMENTENTRY = "EFAAEnrollmentEntry";

		private const string AAFIRMENROLLMENTUNKNOWN = "Unknown";

        private const string ACK_TOKEN = "AckToken";
        private const string COUNT_SUFFIX = "Count";

        /// <summary>
        /// Set by any public static method given a non-null path and kept for later calls that pass
        /// none.
        /// </summary>
        private static string _iniPath;

        #endregion

        #region Public Methods

        private static INIAccess _iniAccess;
        private static string _iniAccessPath;

        /// <summary>
        /// Created on first use from the path set at that time, then reused until the path changes.
        /// </summary>
        private static INIAccess INIAccessor
        {
            // Rebuilds the accessor whenever the effective path differs from the one it was built
            // for.
            get
            {
                var path = _iniPath ?? INI.EFileIniPath;
                if (_iniAccess == null || _iniAccessPath != path)
                {
                    _iniAccess = new INIAccess(path);
                    _iniAccessPath = path;
                }
                return _iniAccess;
            }
        }

        public static void WriteEFINs(List<string> efins, string iniPath = null)
        {
            _iniPath = iniPath ?? _iniPath;
            // The count is written first. Entries are numbered from 1, so three EFINs become
            // EFEntry1 to EFEntry3, and entries numbered above the new count are left as they are.
            INIAccessor.WriteValue(new INIEntry(EFILING_SECTION, EFENTRYCOUNT, false, false, true) { Value = efins.Count.ToString() });
            var i = 0;
            // Because the increment comes before use, the first key is EFEntry1.
            efins.ForEach(efin => INIAccessor.WriteValue(new INIEntry(EFILING_SECTION, $"{EFENTRY}{++i}", false, true, true) { Value = efin }));
        }

        public static void DeleteEFINs(List<string> efins, string iniPath = null)
        {
            _iniPath = iniPath ?? _iniPath;
            // Each EFIN is written as the value of an entry with a null key in the EFiling
            // section.
            efins.ForEach(efin => INIAccessor.WriteValue(new INIEntry(EFILING_SECTION, null, false, true, true) { Value = efin }));
        }

        public static void WriteEFINAckToken(string efin, string ackToken, string iniPath = null)
        {
            _iniPath = iniPath ?? _iniPath;
            INIAccessor.WriteValue(new INIEntry(efin, ACK_TOKEN, true, false, false) { Value = ackToken });
        }

        public static string ReadEFINAckToken(string efin, string iniPath = null)
        {
            _iniPath = iniPath ?? _iniPath;
            string ackToken = INIAccessor.ReadValue(new INIEntry(efin, ACK_TOKEN, true, false, false));
            // A missing or blank token reads as "0".
            if (string.IsNullOrWhiteSpace(ackToken))
                ackToken = "0";
            return ackToken;
        }

		public static Dictionary<string, string> ReadAuditAssistEnrollments(string efiniPath = null)
		{
			Dictionary<string, string> enrollments = new Dictionary<string, string>();
			_iniPath = efiniPath ?? _iniPath;
			// The stored count sets how many numbered slots are read. An empty count gives an
			// empty result, and a non-numeric one makes int.Parse throw.
			var entryCount = INIAccessor.ReadValue(new INIEntry(EFILING_SECTION, EFENTRYCOUNT, false, false, false));
			if (!string.IsNullOrEmpty( entryCount)) {
			    int count = int.Parse( entryCount);
			    for (int i = 1; i <= count; i++){
				    var can = INIAccessor.ReadValue(new INIEntry(EFILING_SECTION, EFCANENTRY + i.ToString(), false, true, false));
					// Slots with an empty CAN are skipped and a missing enrollment becomes
					// Unknown; a repeated CAN makes Add throw.
					if (!string.IsNullOrEmpty(can)){
						var enrollment = INIAccessor.ReadValue(new INIEntry(EFILING_SECTION, EFAAENROLLMENTENTRY + i.ToString(), false, false, false));
						enrollment = string.IsNullOrEmpty( enrollment) ? AAFIRMENROLLMENTUNKNOWN: enrollment;
						enrollments.Add(can, enrollment);
					}
				}
			}
			return enrollments;
		}

		public static void WriteAuditAssistEnrollments(Dictionary<string, string> enrollments, string efiniPath = null)
		{
			_iniPath = efiniPath ?? _iniPath;

			// Does nothing when no count is stored.
			var entryCount = INIAccessor.ReadValue(new INIEntry(EFILING_SECTION, EFENTRYCOUNT, false, false, false));
			if (string.IsNullOrEmpty( entryCount))
				return;
		    int count = int.Parse( entryCount);
			for (int i = 1; i <= count; i++)
			{
				var can = INIAccessor.ReadValue(new INIEntry(EFILING_SECTION, EFCANENTRY + i.ToString(), false, true, false));
				// Only slots whose CAN is a key in the map get an enrollment written; others are
				// unchanged. With CANs A and B in slots 1 and 2 and a map holding only B, just
				// EFAAEnrollmentEntry2 is written.
				if (enrollments.ContainsKey(can)) { 
					INIAccessor.WriteValue(new INIEntry(EFILING_SECTION, EFAAENROLLMENTENTRY + i.ToString(), false, false, true) { Value = enrollments[can] });
				}
			}
		}

		#endregion
	}
}
