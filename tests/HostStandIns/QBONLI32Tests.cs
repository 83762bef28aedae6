using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace Tests.HostStandIns
{
    // QBONLI32.DLL preferences and company GUID, declared as 052's QBProxy declares them.
    public class QBONLI32Tests
    {
        [DllImport("QBONLI32.DLL")]
        private static extern void ReadPreferencesFromDB([MarshalAs(UnmanagedType.LPStr)] string prefName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder prefValue, bool bEncrypt);

        [DllImport("QBONLI32.DLL")]
        private static extern void WritePreferencesToDB([MarshalAs(UnmanagedType.LPStr)] string prefName, [MarshalAs(UnmanagedType.LPStr)] string prefValue, bool bEncrypt);

        [DllImport("QBONLI32.DLL")]
        private static extern void GetUserDBPreferences([MarshalAs(UnmanagedType.LPStr)] string prefName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder prefValue);

        [DllImport("QBONLI32.DLL")]
        private static extern void GetCompanyFileGuid([MarshalAs(UnmanagedType.BStr)] ref string prefName);

        [Fact]
        public void PreferencesPersistAndGuidComesFromTheSettings()
        {
            using (new HostIni("CompanyGuid={0A1B2C3D-0000-4000-8000-123456789ABC}"))
            {
                var value = new StringBuilder(4096);

                ReadPreferencesFromDB("Insights_FirstLaunch", value, false);
                Assert.Equal("", value.ToString());
                WritePreferencesToDB("Insights_FirstLaunch", "0", false);
                ReadPreferencesFromDB("Insights_FirstLaunch", value, false);
                Assert.Equal("0", value.ToString());
                GetUserDBPreferences("Insights_FirstLaunch", value);
                Assert.Equal("", value.ToString());

                string guid = string.Empty;
                GetCompanyFileGuid(ref guid);
                Assert.Equal("{0A1B2C3D-0000-4000-8000-123456789ABC}", guid);
            }
        }
    }
}
