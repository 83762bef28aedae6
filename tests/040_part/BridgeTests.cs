/*
 * Calls Module1 from the interop assembly, reached through an extern alias, with the pointer
 * arguments a native host would pass, and checks that a zip made from a folder extracts to the
 * same file.
 */
extern alias FeaturesInterop;

using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using Bridge = FeaturesInterop::Module1;

namespace Tests.FeaturesInteropTests
{
    // Module1's functions as the native host calls them (the host's part: example/BridgeHost).
    public unsafe class BridgeTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "fibridge-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ZipArchiveMadeByTheBridgeExtractsToTheSameFiles()
        {
            Directory.CreateDirectory(Path.Combine(dir, "src"));
            File.WriteAllText(Path.Combine(dir, "src", "notes.txt"), "backup of the company file");
            string zip = Path.Combine(dir, "out.zip");
            // CreateZipArchive takes ANSI strings, so these go into unmanaged memory that the
            // finally block frees even if an assertion fails.
            IntPtr zipText = Marshal.StringToHGlobalAnsi(zip), srcText = Marshal.StringToHGlobalAnsi(Path.Combine(dir, "src")), password = Marshal.StringToHGlobalAnsi("");
            try
            {
                Assert.True(Bridge.CreateZipArchive(null, (sbyte*)zipText, (sbyte*)srcText, (sbyte*)password));
                // ExtractZipArchive takes UTF-16 paths instead; fixed pins the strings, and the
                // pointers are valid only inside this block.
                fixed (char* archive = zip, outFolder = Path.Combine(dir, "x"))
                {
                    Assert.NotEqual(-1, Bridge.ExtractZipArchive(null, archive, outFolder, 1));
                }
                Assert.Equal("backup of the company file", File.ReadAllText(Path.Combine(dir, "x", "notes.txt")));
            }
            finally
            {
                Marshal.FreeHGlobal(zipText);
                Marshal.FreeHGlobal(srcText);
                Marshal.FreeHGlobal(password);
            }
        }
    }
}
