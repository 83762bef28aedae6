using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace Tests.HostStandIns
{
    // kernel32 INI profile functions, declared as 057's INI.cs and 010's HBUtil declare them.
    public class IniProfileTests
    {
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern long GetPrivateProfileString(string section, string key, string defval, StringBuilder val, int size, string filePath);

        [DllImport("Kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileStringHB(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [Fact]
        public void WrittenValuesReadBackAndOtherKeysStay()
        {
            using (var host = new HostIni())
            {
                string file = host.Path_("qfm.ini");
                File.WriteAllText(file, "[Other]\nKeep=1\n[TotalNumberOfQFMinstanceLessThan2017]\nInstances=1\n");

                Assert.NotEqual(0, WritePrivateProfileString("TotalNumberOfQFMinstanceLessThan2017", "Instances", "3", file));
                Assert.NotEqual(0, WritePrivateProfileString("New", "Name", "Größe", file.Replace('/', '\\')));

                var value = new StringBuilder(256);
                Assert.Equal(1, GetPrivateProfileString("TotalNumberOfQFMinstanceLessThan2017", "Instances", "", value, 256, file));
                Assert.Equal("3", value.ToString());
                GetPrivateProfileStringHB("new", "name", "", value, 256, file);
                Assert.Equal("Größe", value.ToString());
                GetPrivateProfileString("Other", "Keep", "", value, 256, file);
                Assert.Equal("1", value.ToString());
                GetPrivateProfileString("Other", "Missing", "fallback", value, 256, file);
                Assert.Equal("fallback", value.ToString());
            }
        }
    }
}
