using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace Tests.HostStandIns
{
    // FileMovement.DLL, declared as 059's FileManagement declares it.
    public class FileMovementTests
    {
        [DllImport("FileMovement.DLL")]
        private static extern void GetINIList([MarshalAs(UnmanagedType.LPStr)] string iniLoc, [MarshalAs(UnmanagedType.LPStr)] string destinationFile, bool onlyProgFiles, [Out] StringBuilder iniList);

        [DllImport("FileMovement.dll")]
        private static extern bool MoveFiles(string sourceFile, string destinationFile, string iniFile, string commonDataDirectory);

        [Fact]
        public void ProgramFilesCompanyFilesAreListedAndMoved()
        {
            using (var host = new HostIni())
            {
                string progFiles = Directory.CreateDirectory(host.Path_("ProgramFiles")).FullName;
                string dest = Directory.CreateDirectory(host.Path_("Companies")).FullName;
                string inProg = Path.Combine(progFiles, "Rock Castle.QBW");
                File.WriteAllText(inProg, "company");
                host.Write("ProgramFilesFolder=" + progFiles);
                string ini = host.Path_("product.ini");
                File.WriteAllText(ini, "[FileList]\nFile1=" + inProg + "\nFile2=" + host.Path_("elsewhere.qbw") + "\nFile3=" + Path.Combine(progFiles, "notes.txt") + "\n");

                var all = new StringBuilder(4096);
                GetINIList(ini, dest + "\\*.qbw", false, all);
                Assert.Equal(inProg + "|" + host.Path_("elsewhere.qbw") + "|", all.ToString());
                var onlyProg = new StringBuilder(4096);
                GetINIList(ini, dest + "\\*.qbw", true, onlyProg);
                Assert.Equal(inProg + "|", onlyProg.ToString());

                string moved = Path.Combine(dest, "Rock Castle.QBW");
                Assert.True(MoveFiles(inProg, moved, ini, host.Folder));
                Assert.False(File.Exists(inProg));
                Assert.Equal("company", File.ReadAllText(moved));
                Assert.Contains("File1=" + moved, File.ReadAllText(ini));
                Assert.False(MoveFiles(inProg, moved, ini, host.Folder));
            }
        }
    }
}
