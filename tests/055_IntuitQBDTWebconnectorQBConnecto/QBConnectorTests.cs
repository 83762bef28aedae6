/*
 * Tests the connector's session manager, company-file lock and session-id helpers. Each test class
 * instance creates a temp directory holding an empty company file and an upper-case owner GUID,
 * and Data builds connection data with a new app id on every call. Sessions come from the manager
 * returned by GetSessionManager and are driven by request XML built by Rq and sent through
 * ProcessRequest; Rs picks out the single response element. Lock tests read and write the AppLock
 * data extension through that same request path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Exceptions;
using Intuit.QBDT.Webconnector.Logger;
using Intuit.QBDT.Webconnector.QBConnector;
using Intuit.QBDT.Webconnector.QBConnector.SessionManagement;
using Xunit;

namespace Tests.QBConnector
{
    public class QBConnectorTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "qbconn_" + Guid.NewGuid().ToString("N"));
        private readonly ISessionManager sm = SessionManager.GetSessionManager();
        /// <summary>
        /// Requests carry the owner id wrapped in braces; the tripled braces in the interpolated
        /// strings below emit literal braces around the value.
        /// </summary>
        private readonly string owner = Guid.NewGuid().ToString().ToUpper();

        public QBConnectorTests()
        {
            Directory.CreateDirectory(dir);
            // An empty file is enough for NewSession, and the company name reported later is the
            // file name without its extension.
            File.WriteAllText(Path.Combine(dir, "Sample.QBW"), "");
        }

        public void Dispose() => Directory.Delete(dir, true);

        private QBConnectionData Data(string file = "Sample.QBW") =>
            new QBConnectionData("INTUIT_WC3_" + Guid.NewGuid().ToString("N"), "Test App", 0.ToAuthFlag(), owner) { CompanyFilepath = Path.Combine(dir, file) };

        private static string Rq(string body) =>
            $"<?xml version=\"1.0\"?><?qbxml version=\"13.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\">{body}</QBXMLMsgsRq></QBXML>";

        /// <summary>
        /// Single throws unless the response holds exactly one message element, so each request
        /// sent through Rq must contain exactly one request.
        /// </summary>
        private static XElement Rs(string response) => XElement.Parse(response).Element("QBXMLMsgsRs").Elements().Single();

        /// <summary>
        /// Reads the value of the one data extension the company returns for this owner; Single
        /// fails if there are none or more than one.
        /// </summary>
        private string LockValue(ISession s) =>
            Rs(s.ProcessRequest(Rq($"<CompanyQueryRq><OwnerID>{{{owner}}}</OwnerID></CompanyQueryRq>")))
                .Element("CompanyRet").Elements("DataExtRet").Single().Element("DataExtValue").Value;

        /// <summary>
        /// Overwrites the AppLock value directly, so a test can set any lock state, such as another
        /// machine's name.
        /// </summary>
        private void WriteLock(ISession s, string value) =>
            s.ProcessRequest(Rq($"<DataExtModRq><DataExtMod><OwnerID>{{{owner}}}</OwnerID><DataExtName>AppLock</DataExtName>" +
                                $"<OtherDataExtType>Company</OtherDataExtType><DataExtValue>{value}</DataExtValue></DataExtMod></DataExtModRq>"));

        [Fact]
        public void SessionIsSharedPerAppAndRealmAndEndsAtTheLastReference()
        {
            QBConnectionData data = Data();
            string key = SessionIdHelper.GetSessionId(data);

            SessionPerApp first = sm.NewSession(data);
            // A second NewSession with the same data returns the same object and counts a second
            // reference.
            Assert.Same(first, sm.NewSession(data));
            Assert.Equal(2, first.RefCount);
            Assert.Equal(Path.Combine(dir, "Sample.QBW"), sm.GetCurrentCompanyFileName(key));

            XElement rs = Rs(sm.ProcessRequest(key, Rq("<CompanyQueryRq requestID=\"7\" />")));
            Assert.Equal("0", (string)rs.Attribute("statusCode"));
            // The requestID attribute is echoed from the request.
            Assert.Equal("7", (string)rs.Attribute("requestID"));
            Assert.Equal("Sample", rs.Element("CompanyRet").Element("CompanyName").Value);

            // The first EndSession only drops one of the two references, so the session stays
            // valid until the second.
            sm.EndSession(key);
            Assert.True(sm.IsValidSessionID(key));
            sm.EndSession(key);
            Assert.False(sm.IsValidSessionID(key));
            // A request under an ended session key returns an empty string rather than throwing.
            Assert.Equal("", sm.ProcessRequest(key, Rq("<CompanyQueryRq />")));
        }

        [Fact]
        public void MissingCompanyFileRaisesTheComErrorAndStoresNoSession()
        {
            QBConnectionData data = Data("Missing.QBW");
            // A missing company file surfaces as COMException from NewSession, and nothing is left
            // registered under its key.
            Assert.Throws<COMException>(() => sm.NewSession(data));
            Assert.False(sm.IsValidSessionID(SessionIdHelper.GetSessionId(data)));
        }

        [Fact]
        public void InitializeLockCreatesTheDefinitionAndRecordOnce()
        {
            ISession s = sm.NewSession(Data()).Session;
            Assert.False(s.IsLockInitialized());

            // Calling InitializeLock twice must not duplicate anything: afterwards there is one
            // definition, and the record reads UNLOCKED: with an empty machine part.
            s.InitializeLock();
            s.InitializeLock();

            Assert.True(s.IsLockInitialized());
            Assert.Single(Rs(s.ProcessRequest(Rq($"<DataExtDefQueryRq><OwnerID>{{{owner}}}</OwnerID></DataExtDefQueryRq>"))).Elements("DataExtDefRet"));
            Assert.Equal("UNLOCKED:", LockValue(s));
        }

        [Fact]
        public void LockWritesTheMachineAndDisposeUnlocks()
        {
            ISession s = sm.NewSession(Data()).Session;
            s.InitializeLock();

            using (IQBLock qbLock = new QBFactory().CreateQBLock(s))
            {
                // While the lock is held the value is LOCKED: followed by this machine's name;
                // disposing the lock writes UNLOCKED: back.
                Assert.Equal("LOCKED:" + Environment.MachineName, LockValue(s));
                // The same machine takes its own lock again without a failure.
                using (new QBLock(s)) { }
            }

            Assert.Equal("UNLOCKED:", LockValue(s));
        }

        [Fact]
        public void LockHeldByAnotherMachineOrNotSetUpThrows()
        {
            ISession s = sm.NewSession(Data()).Session;
            // Without InitializeLock there is no lock record, and constructing QBLock throws.
            Assert.Throws<QBFileLockException>(() => new QBLock(s));

            s.InitializeLock();
            WriteLock(s, "LOCKED:OTHER-PC");
            // A lock naming another machine makes QBLock throw and leaves the stored value
            // unchanged.
            Assert.Throws<QBFileLockException>(() => new QBLock(s));
            Assert.Equal("LOCKED:OTHER-PC", LockValue(s));

            // A value without a machine part is no other machine's lock.
            WriteLock(s, "LOCKED");
            // A bare LOCKED value, with no colon or machine part, is taken over, so Locked is
            // true.
            Assert.True(new QBLock(s).Locked);
        }

        [Theory]
        [InlineData("Start", true, true, "")]
        [InlineData("Continue", false, true, "IT1")]
        [InlineData("Stop", false, false, "IT1")]
        [InlineData(null, true, false, "")]
        public void IteratorAttributeDecidesTheSession(string iterator, bool endSession, bool createNew, string iteratorId)
        {
            // Rows without an iterator add no attributes; the others add that iterator with
            // iteratorID IT1. Per the rows, the tuple is (end session, create new, iterator id):
            // Start gives true, true and an empty id; Continue gives false, true, IT1; Stop gives
            // false, false, IT1; no iterator gives true, false and an empty id.
            string attrs = iterator == null ? "" : $" iterator=\"{iterator}\" iteratorID=\"IT1\"";
            Assert.Equal((endSession, createNew, iteratorId), SessionIdHelper.StartNewSessionValue(Rq($"<CustomerQueryRq{attrs}><MaxReturned>5</MaxReturned></CustomerQueryRq>")));
        }

        [Fact]
        public void RemainingCountAndIteratorIdAreReadFromTheResponse()
        {
            string Res(int remaining) => $"<QBXML><QBXMLMsgsRs><CustomerQueryRs statusCode=\"0\" iteratorRemainingCount=\"{remaining}\" iteratorID=\"IT9\" /></QBXMLMsgsRs></QBXML>";
            bool end = true;
            // A remaining count of 3 sets end to false, and a count of 0 sets it back to true.
            SessionIdHelper.EndSessionValue(Res(3), ref end);
            Assert.False(end);
            SessionIdHelper.EndSessionValue(Res(0), ref end);
            Assert.True(end);

            string id = "";
            // The iteratorID attribute of the response element is copied into id.
            SessionIdHelper.ExtractIteratorId(Res(0), ref id);
            Assert.Equal("IT9", id);
        }

        [Fact]
        public void ParseErrorsAreLoggedWithTheirTextUnderTheCallingMethod()
        {
            var logger = new ListLogger();
            // Log is attached to through its type, so the logger is detached in finally even when
            // the assertion fails; otherwise it would keep receiving later events.
            Log.Attach(logger);
            try
            {
                // Unparsable input does not throw: the helper logs the error and returns true,
                // false and an empty id.
                Assert.Equal((true, false, ""), SessionIdHelper.StartNewSessionValue("not xml"));
            }
            finally
            {
                Log.Dettach(logger);
            }

            // The error event names the helper method as its caller and includes the exception
            // type name in its message.
            LoggerEventArgs e = logger.Events.Single(a => a.Level == LogLevel.Error);
            Assert.Equal("StartNewSessionValue", e.CallerName);
            Assert.Contains("XmlException", e.Message);
        }

        private class ListLogger : ILogger
        {
            public readonly List<LoggerEventArgs> Events = new List<LoggerEventArgs>();
            public void Initialize() { }
            public void Write(LoggerEventArgs args) => Events.Add(args);
            public void Dispose() { }
        }
    }
}
