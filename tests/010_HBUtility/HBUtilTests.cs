using System;
using System.IO;
using HBUtility;
using Tests.HostStandIns;
using Xunit;

namespace Tests.HBUtility_010
{
    // HBUtil's INI readers against the host stand-in (FeaturesBridge GetQBDataFolder, Kernel32). IsAdmin and
    // IsSampleCoFile name WPF's MessageBox, so Mono cannot compile them (README, 010).
    public class HBUtilTests
    {
        [Fact]
        public void IniValuesComeFromCampsIniAndTheDataFoldersQbwIni()
        {
            string oldDir = Environment.CurrentDirectory;
            using (var host = new HostIni())
            {
                // DataFolder ends in a slash and points at the host folder itself, so the qbw.ini
                // written beside host.ini is the one GetValueFromINI opens.
                File.WriteAllText(host.Path_("host.ini"), "[Host]\nDataFolder=" + host.Folder + "/\n");
                File.WriteAllText(host.Path_("qbw.ini"), "[HomeBase]\nShowPayroll=1\n");
                Directory.CreateDirectory(host.Path_("HomeBase/Common"));
                File.WriteAllText(host.Path_("HomeBase/Common/camps.ini"), "[Campaign]\nName=spring\n");
                try
                {
                    Environment.CurrentDirectory = host.Folder;
                    Assert.Equal("spring", HBUtil.IniReadValue("Campaign", "Name"));
                    Assert.Equal("", HBUtil.IniReadValue("Campaign", "Missing"));
                }
                finally
                {
                    // The current directory is process-wide, so it is put back in finally even
                    // when an assertion fails.
                    Environment.CurrentDirectory = oldDir;
                }
                // These calls run after the directory is restored, so they reach qbw.ini only
                // through host.ini.
                Assert.Equal("1", HBUtil.GetValueFromINI("HomeBase", "ShowPayroll"));
                Assert.Equal("", HBUtil.GetValueFromINI("HomeBase", "Missing"));
            }
        }
    }
}
