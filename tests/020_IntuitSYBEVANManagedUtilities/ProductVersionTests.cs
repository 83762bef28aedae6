/*
 * Checks that ProductVersion's Major, Minor, BuildNumber and BuildPatch equal the four
 * file-version parts of its assembly, as FileVersionInfo reports them.
 */
using System.Diagnostics;
using Intuit.SYBEVAN.ManagedUtilities;
using Xunit;

namespace Tests.ManagedUtilities
{
    public class ProductVersionTests
    {
        [Fact]
        public void PartsComeFromTheAssemblyFileVersion()
        {
            var file = FileVersionInfo.GetVersionInfo(typeof(ProductVersion).Assembly.Location);
            var v = new ProductVersion();
            Assert.Equal(new[] { file.FileMajorPart, file.FileMinorPart, file.FileBuildPart, file.FilePrivatePart },
                         new[] { v.Major, v.Minor, v.BuildNumber, v.BuildPatch });
        }
    }
}
