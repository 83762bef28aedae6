using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace Tests.HostStandIns
{
    // crypt32 data protection, declared as 051's Win32Native declares it.
    public class CryptTests
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DATA_BLOB
        {
            public int cbData;
            public IntPtr pbData;
        }

        [DllImport("Crypt32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool CryptProtectData(ref DATA_BLOB pDataIn, [MarshalAs(UnmanagedType.LPWStr)] string szDataDescr, ref DATA_BLOB pOptionalEntropy,
            IntPtr pvReserved, IntPtr pPromptStruct, uint dwFlags, [In, Out] ref DATA_BLOB pDataOut);

        [DllImport("Crypt32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool CryptUnprotectData(ref DATA_BLOB pDataIn, [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder szDataDescr, ref DATA_BLOB pOptionalEntropy,
            IntPtr pvReserved, IntPtr pPromptStruct, uint dwFlags, [In, Out] ref DATA_BLOB pDataOut);

        [DllImport("Kernel32.dll", SetLastError = true)]
        private static extern IntPtr LocalFree(IntPtr hMem);

        private static DATA_BLOB Blob(byte[] bytes)
        {
            var blob = new DATA_BLOB { cbData = bytes.Length, pbData = Marshal.AllocHGlobal(bytes.Length) };
            Marshal.Copy(bytes, 0, blob.pbData, bytes.Length);
            return blob;
        }

        private static byte[] Bytes(DATA_BLOB blob)
        {
            var bytes = new byte[blob.cbData];
            Marshal.Copy(blob.pbData, bytes, 0, blob.cbData);
            return bytes;
        }

        [Fact]
        public void ProtectedDataUnprotectsOnlyWithTheSameEntropy()
        {
            var plain = Blob(Encoding.UTF8.GetBytes("Server=127.0.0.1;Password=s3cret"));
            var entropy = Blob(Encoding.UTF8.GetBytes("seed"));
            var otherEntropy = Blob(Encoding.UTF8.GetBytes("other"));
            var protectedBlob = new DATA_BLOB();
            var result = new DATA_BLOB();

            Assert.True(CryptProtectData(ref plain, "conn", ref entropy, IntPtr.Zero, IntPtr.Zero, 1, ref protectedBlob));
            Assert.DoesNotContain("s3cret", Encoding.UTF8.GetString(Bytes(protectedBlob)));

            Assert.False(CryptUnprotectData(ref protectedBlob, new StringBuilder(), ref otherEntropy, IntPtr.Zero, IntPtr.Zero, 1, ref result));
            Assert.True(CryptUnprotectData(ref protectedBlob, new StringBuilder(), ref entropy, IntPtr.Zero, IntPtr.Zero, 1, ref result));
            Assert.Equal("Server=127.0.0.1;Password=s3cret", Encoding.UTF8.GetString(Bytes(result)));
            LocalFree(result.pbData);
            LocalFree(protectedBlob.pbData);
        }
    }
}
