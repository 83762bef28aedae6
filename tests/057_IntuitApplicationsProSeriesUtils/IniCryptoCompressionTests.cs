/*
 * Covers the INI value helper, string and file encryption in CryptoUtil, GZip stream compression,
 * GUID shortening to base 62, and path masking. Each test is independent: those touching disk use
 * a new GUID-named temp path, and the rest work on in-memory strings and streams. The assertions
 * pin down edge behaviour callers rely on. Blank INI values read as null, a cache file that fails
 * to decrypt is deleted, and malformed GUID input raises ArgumentException.
 */
using System;
using System.IO;
using Intuit.Applications.ProSeries.Utils;
using Intuit.Applications.ProSeries.Utils.Compression;
using Intuit.Applications.ProSeries.Utils.Encryption;
using Intuit.Applications.ProSeries.Utils.Masking;
using Xunit;

namespace Tests.ProSeriesUtils
{
    public class IniCryptoCompressionTests
    {
        /// <summary>
        /// Each call gives a distinct path that does not exist yet, so no test sees another's file.
        /// </summary>
        private static string TempPath(string name) =>
            Path.Combine(Path.GetTempPath(), "psutils_" + Guid.NewGuid().ToString("N") + "_" + name);

        [Fact]
        public void IniWriteValueThenGetValueRoundTrips()
        {
            string file = TempPath("ProWin21.INI");
            INI.WriteValue(file, INI.kSecOnline, "EventBusUrl", "http://127.0.0.1:9000/bus");
            // A single space is stored here so the read below can show that a blank value comes
            // back as null, ignoring the default passed in.
            INI.WriteValue(file, INI.kSecOnline, "Blank", " ");

            Assert.Equal("http://127.0.0.1:9000/bus", INI.GetValue(file, INI.kSecOnline, "EventBusUrl"));
            // A key that was never written returns the supplied default.
            Assert.Equal("fallback", INI.GetValue(file, INI.kSecOnline, "Missing", "fallback"));
            Assert.Null(INI.GetValue(file, INI.kSecOnline, "Blank", "fallback"));

            // Writing null removes the key, so the following read, with no default, gives null.
            INI.WriteValue(file, INI.kSecOnline, "EventBusUrl", null);
            Assert.Null(INI.GetValue(file, INI.kSecOnline, "EventBusUrl"));
        }

        [Fact]
        public void CryptoUtilRoundTripsStringsAndFiles()
        {
            var crypto = new CryptoUtil(1000);
            // Decryption succeeds only with the same password and salt strings that were used to
            // encrypt.
            string secret = crypto.encrypt("EFIN 123456", "pass", "salt-salt");
            Assert.NotEqual("EFIN 123456", secret);
            Assert.Equal("EFIN 123456", crypto.decrypt(secret, "pass", "salt-salt"));

            string plain = TempPath("plain.txt"), sealedFile = TempPath("sealed.bin"), opened = TempPath("opened.txt");
            File.WriteAllText(plain, "line one\nline two");
            crypto.encryptFile(plain, sealedFile, "pass", "salt-salt");
            crypto.decryptFile(sealedFile, opened, "pass", "salt-salt");
            Assert.Equal("line one\nline two", File.ReadAllText(opened));

            string cache = TempPath("cache.dat");
            // The write and the read must be given the same trailing arguments; the next test uses
            // a different pair for both calls.
            Assert.True(crypto.WriteEncryptedTextToFile(cache, "{\"forms\":3}", "pass", "salt-salt", 2, 0));
            Assert.Equal("{\"forms\":3}", crypto.ReadDecryptedTextFromFile(cache, "pass", "salt-salt", 2, 0));
        }

        [Fact]
        public void CryptoUtilDeletesAFileThatDoesNotDecrypt()
        {
            var crypto = new CryptoUtil(1000);
            string cache = TempPath("cache.dat");
            crypto.WriteEncryptedTextToFile(cache, "text", "pass", "salt-salt", 1, 0);

            // A wrong password makes the read return null instead of throwing, and the cache file
            // is deleted as a side effect.
            Assert.Null(crypto.ReadDecryptedTextFromFile(cache, "wrong", "salt-salt", 1, 0));
            Assert.False(File.Exists(cache));
        }

        [Fact]
        public void GZipCompressionRoundTripsStreamsAndFiles()
        {
            // Five thousand identical characters compress to very little, so the packed stream
            // must be under 200 bytes.
            var original = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(new string('x', 5000) + "end"));
            MemoryStream packed = GZipCompression.Compress(original);
            Assert.True(packed.Length < 200);
            Assert.Equal(new string('x', 5000) + "end", new StreamReader(GZipCompression.Decompress(packed)).ReadToEnd());

            string file = TempPath("data.gz");
            // The compressed bytes go to disk so that DeCompressFile can read them back and return
            // the text.
            File.WriteAllBytes(file, GZipCompression.Compress(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("form data"))).ToArray());
            Assert.Equal("form data", GZipCompression.DeCompressFile(file));
        }

        [Fact]
        public void GuidCompressionRoundTripsAndRejectsNonHex()
        {
            string guid = "{0F8FAD5B-D9CB-469F-A165-70867728950E}";
            string short62 = GuidCompression.CompressGuidToBase62(guid);
            // The compressed form always has the length CompressedGuidBase62Length. Decompressing
            // returns the 32 hex digits in upper case, without the braces and dashes of the input.
            Assert.Equal(GuidCompression.CompressedGuidBase62Length, short62.Length);
            Assert.Equal("0F8FAD5BD9CB469FA16570867728950E", GuidCompression.UncompressGuidToBase16(short62));

            // A G in the last place is not a hex digit, and a short string cannot be decompressed;
            // both cases throw ArgumentException.
            Assert.Throws<ArgumentException>(() => GuidCompression.CompressGuidToBase62("0F8FAD5BD9CB469FA16570867728950G"));
            Assert.Throws<ArgumentException>(() => GuidCompression.UncompressGuidToBase16("tooShort"));
        }

        [Fact]
        public void MaskPathHidesFoldersAndNameButKeepsRootSeparatorsAndExtension()
        {
            // Each folder and the file name become one asterisk per character, while the root
            // slash, the separators and the .pdf extension stay. For example, smith has five
            // letters and becomes *****.
            Assert.Equal("/****/*****/*******.pdf", PathMaskingUtil.MaskPath("/data/smith/Return1.pdf"));
            Assert.Equal("*******.pdf", PathMaskingUtil.MaskPath("Return1.pdf"));
            // A path containing a NUL character masks to an empty string, whereas a null path
            // returns null.
            Assert.Equal("", PathMaskingUtil.MaskPath("bad\0path"));
            Assert.Null(PathMaskingUtil.MaskPath(null));
        }
    }
}
