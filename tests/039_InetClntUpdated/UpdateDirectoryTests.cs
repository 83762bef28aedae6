/*
 * Tests for the update-directory code, working on fixed-width request and reply text.
 * ICSCalcFileDigest gives a file's name and MD5, and ICSBuildUDHeader builds the request text.
 * TransportFunctions.SendPostData posts a request to a local HttpListener and saves the reply in a
 * file, and ICSUnpackUDReply splits a reply file into SQFUpdInfo entries, writing each part's
 * bytes to a temp file. Summary and Part build reply text field by field, TempFile stores it,
 * Unpack wraps the unpack call and its ref arguments, and Contents reads an entry's extracted
 * file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using InetClntUpdated.Transport;
using InetClntUpdated.UpdateDirectory;
using InetClntUpdated.Utils;
using Xunit;
using QFError = InetClntUpdated.Utils.CommonEnumAndConstants.QFError;

namespace Tests.InetClntUpdated
{
    public class UpdateDirectoryTests
    {
        /// <summary>
        /// In the data of a part with status "u", this text comes right before the URL that the
        /// entry reports.
        /// </summary>
        private const string Marker = "FAE2DC21-9646-11d4-96CF-0050DABDA427";

        /// <summary>
        /// Left-pads with zeros, for example Num(7, 3) is "007"; a number with more digits than
        /// width is not cut.
        /// </summary>
        private static string Num(int n, int width) { return n.ToString().PadLeft(width, '0'); }

        private static string Summary(int parts, QFError transError, int partialOffset)
        {
            // The result is 133 characters: "AUS" and two 10-digit fields (23), then the same
            // 110-character layout as the request summary, with the part count in 3 digits,
            // transError in 5 digits and partialOffset in the last 8.
            return "AUS" + Num(0, 10) + Num(0, 10) + "QFN" + Num(0, 8) + "110" + "04" + "01" + Num(parts, 3) + "02" + "21" + "002"
                + "CUST1".PadLeft(32) + Num((int)transError, 5) + Num(2700, 5) + "".PadLeft(32) + Num(partialOffset, 8);
        }

        // One update reply part: the common part header, the 118-byte reply data header, then the file bytes.
        private static string Part(string status, string name, string data)
        {
            // The part header is 52 characters, as its "052" says, and its 8-digit field counts
            // what follows: the 118-character reply data header, as its "118" says, plus the data,
            // so "FI list v2" gives 128.
            return "052" + Num(118 + data.Length, 8) + "01" + "03" + "01" + Num(1, 10) + Num(0, 5) + "".PadLeft(20)
                + "118" + "01" + "FIDIR".PadRight(20) + status.PadRight(2) + name.PadRight(25) + Num(data.Length, 8)
                + IcsUpDir.CalculateMD5Hash(data) + "00" + Num(0, 8) + Num(0, 8) + Num(0, 8) + data;
        }

        private static string TempFile(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Only the returned error is passed back; err and tempDir are dropped, and a null list
        /// becomes an empty one so tests can call Single or Empty.
        /// </summary>
        private static List<CommonStructs.SQFUpdInfo> Unpack(string replyFile, bool allowPartial, ref QFError result, string prevTransFile = null)
        {
            QFError err = QFError.ICNoError;
            string tempDir = "";
            var info = new CommonStructs.SQFUpdDownload();
            result = IcsUpDir.ICSUnpackUDReply(replyFile, allowPartial, ref err, ref tempDir, prevTransFile, ref info);
            return info.SqfUpdInfo ?? new List<CommonStructs.SQFUpdInfo>();
        }

        private static string Contents(CommonStructs.SQFUpdInfo entry)
        {
            // TempFileName is a name relative to the system temp folder.
            return File.ReadAllText(Path.Combine(Path.GetTempPath(), entry.TempFileName));
        }

        [Fact]
        public void FileDigestIsTheNameAndTheMd5OfTheText()
        {
            var dig = new CommonStructs.SQFUpdFileDig();
            // "abc" gives its MD5 in upper-case hex.
            Assert.Equal(QFError.ICNoError, IcsUpDir.ICSCalcFileDigest(ref dig, TempFile("abc")));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", dig.FileDigest);
            // For a missing file the result code is ignored: the name is still the last segment of
            // the path, and the digest is the fixed value asserted.
            IcsUpDir.ICSCalcFileDigest(ref dig, "/nonexistent/fidir.txt");
            Assert.Equal(new[] { "fidir.txt", "D41D8CD98F00B204E9800998ECF8427E" }, new[] { dig.FileName, dig.FileDigest });
        }

        [Fact]
        public void RequestHeaderHoldsTheSummaryAndOneEntryPerFile()
        {
            var digests = new List<CommonStructs.SQFUpdFileDig> { new CommonStructs.SQFUpdFileDig { FileName = "fidir.txt", FileDigest = "900150983CD24FB0D6963F7D28E17F72" } };
            var dataHeader = new CommonStructs.SQFDataHeader { AppID = CommonEnumAndConstants.QFAppID.QFFenriVex, SubAppID = CommonEnumAndConstants.QFSubAppID.QFFenriVexVersion1, PlatformID = CommonEnumAndConstants.QFPlatformID.QFWin32, CustomerID = "CUST1", AppIDVersion = 2700 };
            QFError err = QFError.ICError;
            int size = 0;

            string request = IcsUpDir.ICSBuildUDHeader(ref err, ref size, digests, 1, "FIDIR", null, null, dataHeader, null);

            // The lengths add up: 052 and 057 match the 52 and 57 characters of their fixed
            // fields, 114 is 57 plus one 57-character file entry, and 276 is everything after
            // "AUC01" (110 + 52 + 114).
            string expected = "DATA=AUC01" + "QFN" + Num(276, 8) + "110" + "04" + "00" + "001" + "02" + "21" + "002" + "CUST1".PadLeft(32) + Num(0, 5) + Num(2700, 5) + "".PadLeft(32) + Num(0, 8)
                + "052" + Num(114, 8) + "01" + "03" + "00" + Num(0, 10) + Num(0, 5) + "".PadLeft(20)
                + "057" + "02" + "FIDIR".PadRight(20) + Num(0, 8) + "".PadLeft(20) + Num(1, 4) + "fidir.txt".PadRight(25) + "900150983CD24FB0D6963F7D28E17F72";
            Assert.Equal(QFError.ICNoError, err);
            Assert.Equal(expected, request);
            // size is set to the full length of the request, the "DATA=" prefix included.
            Assert.Equal(expected.Length, size);
        }

        [Fact]
        public void PostedRequestGetsAReplyThatUnpacksIntoUpdateEntries()
        {
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            // Port 0 lets the system pick a free port, which is read and released so HttpListener
            // can take it.
            string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/updir/"; l.Stop();
            var listener = new HttpListener(); listener.Prefixes.Add(url); listener.Start();
            var server = Task.Run(() =>
            {
                var ctx = listener.GetContext();
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                // The reply has two parts: a new file with its data and an unchanged one with no
                // data.
                byte[] reply = Encoding.ASCII.GetBytes(Summary(2, QFError.ICNoError, 0) + Part("n", "fidir.txt", "FI list v2") + Part("s", "banks.txt", ""));
                ctx.Response.ContentLength64 = reply.Length;
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close(); listener.Close();
                return ctx.Request.HttpMethod + " " + body;
            });

            // 13 is the length of the posted text.
            string replyFile = new TransportFunctions().SendPostData(url, "DATA=AUC01QFN", "application/x-www-form-urlencoded", 10000, 13);
            QFError result = QFError.ICError;
            var entries = Unpack(replyFile, false, ref result);

            // Waiting first makes sure the server task has finished before its Result is read.
            Assert.True(server.Wait(10000));
            Assert.Equal("POST DATA=AUC01QFN", server.Result);
            Assert.Equal(QFError.ICNoError, result);
            Assert.Equal(new[] { CommonEnumAndConstants.updReplyStatus.UpdReplyStatusNew, CommonEnumAndConstants.updReplyStatus.UpdReplyStatusSame }, entries.Select(e => e.Status).ToArray());
            Assert.Equal(new[] { "fidir.txt", IcsUpDir.CalculateMD5Hash("FI list v2") }, new[] { entries[0].UpdFileDig.FileName, entries[0].UpdFileDig.FileDigest });
            Assert.Equal("FI list v2", Contents(entries[0]));
        }

        [Fact]
        public void AnOutsourcedPartGivesTheUrlAfterTheMarker()
        {
            QFError result = QFError.ICError;
            // For an outsourced part, TempFileName holds the URL after the marker rather than a
            // file, and the entry's error marks its check as deferred.
            var entry = Unpack(TempFile(Summary(1, QFError.ICNoError, 0) + Part("u", "big.dat", Marker + "http://127.0.0.1/big.dat")), false, ref result).Single();
            Assert.Equal(new[] { "http://127.0.0.1/big.dat", QFError.ICVerifyDeferred.ToString() }, new[] { entry.TempFileName, entry.AuError.ToString() });
        }

        [Fact]
        public void APartialDownloadIsJoinedOntoThePreviousFile()
        {
            string whole = Summary(1, QFError.ICNoError, 0) + Part("n", "fidir.txt", "first half, second half");
            // The whole reply is 326 characters (133 summary + 52 + 118 + 23 data), so cut is 315
            // and the download carries only the last 11, "second half".
            int cut = whole.Length - "second half".Length;
            string previous = TempFile(whole.Substring(0, cut));
            // The download's summary gives the offset 315 at which its bytes continue the previous
            // file.
            string download = TempFile(Summary(1, QFError.ICNoError, cut) + whole.Substring(cut));

            QFError result = QFError.ICError;
            var entries = Unpack(download, false, ref result, previous);

            Assert.Equal(QFError.ICNoError, result);
            var entry = entries.Single();
            // The previous file is extended in place to the whole reply before it is unpacked.
            Assert.Equal(whole, File.ReadAllText(previous));
            Assert.Equal("first half, second half", Contents(entry));
        }

        [Fact]
        public void ACompleteReplyIsUnpackedItselfWhenAPreviousFileIsGiven()
        {
            string previous = TempFile(Summary(1, QFError.ICNoError, 0) + Part("n", "fidir.txt", "FI list v1"));
            // The download's offset is 0, so it is unpacked on its own and the v1 file is not
            // used.
            string download = TempFile(Summary(1, QFError.ICNoError, 0) + Part("n", "fidir.txt", "FI list v2"));

            QFError result = QFError.ICError;
            var entry = Unpack(download, false, ref result, previous).Single();

            Assert.Equal(QFError.ICNoError, result);
            Assert.Equal("FI list v2", Contents(entry));
        }

        [Fact]
        public void AServerOutOfMemoryErrorStillGivesThePartsOnlyWhenPartialProcessingIsAllowed()
        {
            // The summary carries the server's no-memory error while its part is still complete.
            string reply = TempFile(Summary(1, QFError.ICNoMemory, 0) + Part("n", "fidir.txt", "FI list"));
            QFError result = QFError.ICError;

            // Without partial processing no entries come out; with it the part is extracted, and
            // the error is returned both times.
            Assert.Empty(Unpack(reply, false, ref result));
            Assert.Equal(QFError.ICNoMemory, result);
            Assert.Equal("FI list", Contents(Unpack(reply, true, ref result).Single()));
            Assert.Equal(QFError.ICNoMemory, result);
        }
    }
}
