// Stand-in for the host's qbXML request processor COM interop (Interop.QBXMLRP2): the preference object and the
// enumerations its callers pass. The preferences are kept for the connection they were set on.
namespace Interop.QBXMLRP2
{
    public enum QBFileMode
    {
        qbFileOpenSingleUser,
        qbFileOpenMultiUser,
        qbFileOpenDoNotCare
    }

    public enum QBXMLRPPersonalDataPrefType
    {
        pdpOptional,
        pdpRequired,
        pdpNotNeeded
    }

    public enum QBXMLRPUnattendedModePrefType
    {
        umpOptional,
        umpRequired
    }

    public class AuthPreferences
    {
        public int AuthFlags { get; private set; }
        public QBXMLRPPersonalDataPrefType PersonalDataPref { get; private set; }
        public QBXMLRPUnattendedModePrefType UnattendedModePref { get; private set; }

        public void PutAuthFlags(int authFlags)
        {
            AuthFlags = authFlags;
        }

        public void PutPersonalDataPref(QBXMLRPPersonalDataPrefType pref)
        {
            PersonalDataPref = pref;
        }

        public void PutUnattendedModePref(QBXMLRPUnattendedModePrefType pref)
        {
            UnattendedModePref = pref;
        }
    }
}
