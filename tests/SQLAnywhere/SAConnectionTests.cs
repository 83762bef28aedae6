/*
 * Exercises the SQL Anywhere ADO.NET surface: positional ? parameters, two readers open on one
 * connection, messages sent from one connection to another, the sa_conn_info connection list, IF
 * NOT EXISTS batches, disconnect error codes, LIST and Transact-SQL IF. Connections are named
 * through CON, and ConnectionNumber turns a name into a connection number, so one connection can
 * address or watch another. GUID suffixes keep rows, tables and connection names apart on the
 * shared server.
 */
using System;
using System.Data;
using System.Threading;
using Sap.Data.SQLAnywhere;
using Xunit;

namespace Tests.SQLAnywhere
{
    // Needs the PostgreSQL server of stubs/Sap.Data.SQLAnywhere/start-pg.sh (.ci/run starts it).
    public class SAConnectionTests
    {
        /// <summary>
        /// The CON value becomes the name listed by sa_conn_info. The handler is attached before
        /// Open so a message arriving right after connecting is not missed.
        /// </summary>
        private static SAConnection Open(string name, SAInfoMessageEventHandler onMessage = null)
        {
            var conn = new SAConnection("UID=dba;PWD=sql;ENG=QB_test;DBF=C:\\company.qbw;CON=" + name);
            if (onMessage != null)
            {
                conn.InfoMessage += onMessage;
            }
            conn.Open();
            return conn;
        }

        private static int ConnectionNumber(SAConnection conn, string name)
        {
            using (var cmd = new SACommand("SELECT Number FROM sa_conn_info() WHERE Name LIKE ?", conn))
            {
                cmd.Parameters.AddWithValue("name", name);
                using (SADataReader reader = cmd.ExecuteReader())
                {
                    // Takes the first matching row, or -1 when no connection has that name.
                    return reader.Read() ? reader.GetInt32(0) : -1;
                }
            }
        }

        [Fact]
        public void QueryWithParametersRoundTrips()
        {
            // A fresh user per run means no rows are left over from earlier runs.
            string user = "user" + Guid.NewGuid().ToString("N");
            using (SAConnection conn = Open("QB_test"))
            {
                foreach (string value in new[] { "On", "Off" })
                {
                    // The second insert hits the same key (Popup, user), so ON EXISTING UPDATE
                    // overwrites "On" with "Off" instead of adding a row.
                    new SACommand(string.Format("INSERT INTO QBIM_Prefs (prefs_name,prefs_user_name,prefs_value) ON EXISTING UPDATE VALUES ('Popup','{0}','{1}');", user, value), conn).ExecuteNonQuery();
                }
                using (var cmd = new SACommand("SELECT prefs_value, count(*) OVER () FROM QBIM_Prefs WHERE prefs_name = ? AND prefs_user_name = ?", conn))
                {
                    // The ? placeholders are filled in the order the parameters are added, so name
                    // must come before user.
                    cmd.Parameters.AddWithValue("name", "Popup");
                    cmd.Parameters.AddWithValue("user", user);
                    using (SADataReader reader = cmd.ExecuteReader())
                    {
                        Assert.True(reader.Read());
                        Assert.Equal("Off", reader.GetString(0));
                        // count(*) OVER () counts every matched row, so 1 proves the upsert left a
                        // single row.
                        Assert.Equal(1, reader.GetInt32(1));
                    }
                }
            }
        }

        [Fact]
        public void QueryRunsWhileAnotherReaderIsOpen()
        {
            // 014 and 052 leave a reader open and run the next query on the same connection
            using (SAConnection conn = Open("QB_test"))
            {
                SACommand first = conn.CreateCommand();
                first.CommandText = "SELECT 1, 'one'";
                // This reader is deliberately left open while the second command runs.
                SADataReader open = first.ExecuteReader(CommandBehavior.SingleResult);
                open.Read();
                SACommand second = conn.CreateCommand();
                second.CommandText = "SELECT 2, 'two'";
                SADataReader next = second.ExecuteReader(CommandBehavior.SingleResult);
                next.Read();

                // Both readers still return their own current rows.
                Assert.Equal("one", open[1]);
                Assert.Equal("two", next[1]);
            }
        }

        [Fact]
        public void MessageReachesOtherConnectionsInfoMessage()
        {
            string received = null;
            var arrived = new ManualResetEventSlim();
            string name = "QB_Messaging/" + Guid.NewGuid().ToString("N");
            using (SAConnection receiver = Open(name, (sender, e) => { received = e.Message; arrived.Set(); }))
            using (SAConnection sender = Open("QB_test"))
            {
                int number = ConnectionNumber(sender, name);
                // The text goes in as a format argument, so its braces are not read by
                // string.Format. In SQL, '' becomes one quote and the doubled backslash becomes
                // one, which gives the expected string below.
                new SACommand(string.Format("message '{0}' to client for connection {1} immediate", "it''s \\\\ {\"subj\":1}", number), sender).ExecuteNonQuery();

                // Delivery to the other connection is asynchronous, so the test waits up to five
                // seconds for the handler.
                Assert.True(arrived.Wait(5000));
                Assert.Equal("it's \\ {\"subj\":1}", received);
            }
        }

        [Fact]
        public void ConnectionListFollowsOpenAndClose()
        {
            string name = "QB_Messaging/" + Guid.NewGuid().ToString("N");
            using (SAConnection other = Open("QB_test"))
            {
                // Not in a using block, so it can be closed mid-test and the list checked
                // afterwards.
                SAConnection conn = Open(name);
                using (var cmd = new SACommand("select connection_property('Number'), connection_property('DBNumber')", conn))
                using (SADataReader reader = cmd.ExecuteReader())
                {
                    reader.Read();
                    // The number a connection reports for itself matches what another connection
                    // finds for its name.
                    Assert.Equal(reader.GetInt32(0), ConnectionNumber(other, name));
                }
                conn.Close();
                // After Close, the name disappears from the list.
                Assert.Equal(-1, ConnectionNumber(other, name));
            }
        }

        [Fact]
        public void CreateTableIfAbsentRunsAndFillReadsRows()
        {
            using (SAConnection conn = Open("QB_test"))
            {
                // 045 QBMsgPrefs's statement: the table is there (any case), so nothing is created
                new SACommand("IF (NOT EXISTS (SELECT 1 FROM systable WHERE table_name = 'QBIM_Prefs')) THEN CREATE TABLE QBAdminGroup.QBIM_Prefs (  prefs_name      varchar(256) NOT NULL,  prefs_user_name varchar(256) NOT NULL,  prefs_value     varchar(256) NOT NULL,  PRIMARY KEY (prefs_name,prefs_user_name)); GRANT ALL ON QBAdminGroup.QBIM_Prefs TO QBAdminGroup FROM QBAdminGroup; GRANT SELECT,INSERT,DELETE,UPDATE ON QBAdminGroup.QBIM_Prefs TO QBUserGroup FROM QBAdminGroup; END IF;", conn).ExecuteNonQuery();

                string table = "sa_test_" + Guid.NewGuid().ToString("N");
                // The unique temporary table is created and filled with 7 only when absent, so
                // Fill below has exactly one row.
                new SACommand("IF (NOT EXISTS (SELECT 1 FROM systable WHERE table_name = '" + table + "')) THEN CREATE TEMPORARY TABLE " + table + " (v int); INSERT INTO " + table + " VALUES (7); GRANT SELECT ON " + table + " TO QBUserGroup FROM QBAdminGroup; END IF;", conn).ExecuteNonQuery();
                var ds = new DataSet();
                using (var adapter = new SADataAdapter("SELECT v FROM " + table, conn))
                {
                    Assert.Equal(1, adapter.Fill(ds));
                }
                // Equal compares against a boxed int here, so this also checks that the column
                // comes back as Int32.
                Assert.Equal(7, ds.Tables[0].Rows[0][0]);
            }
        }

        [Fact]
        public void LostConnectionGivesDisconnectCodes()
        {
            using (SAConnection conn = Open("QB_test"))
            using (SAConnection other = Open("QB_test"))
            {
                // connection_property returns text, so it is parsed.
                int number = int.Parse((string)new SACommand("select connection_property('Number')", conn).ExecuteScalar());
                var kill = new SACommand("SELECT pg_terminate_backend(?)", other);
                // The connection number is passed as the server process id to terminate, typed as
                // Integer.
                kill.Parameters.AddWithValue("pid", (long)number).SADbType = SADbType.Integer;
                kill.ExecuteNonQuery();

                // The first command after the kill reports the lost connection (-308). Any later
                // use reports a connection that is no longer open (-101), so this order matters.
                var lost = Assert.Throws<SAException>(() => new SACommand("SELECT 1", conn).ExecuteScalar());
                Assert.Equal(-308, lost.NativeError);
                var closed = Assert.Throws<SAException>(() => new SACommand("SELECT 1", conn).ExecuteScalar());
                Assert.Equal(-101, closed.NativeError);
            }
        }

        [Fact]
        public void ListWithoutDelimiterAndTransactSqlIfWithoutElse()
        {
            using (SAConnection conn = Open("QB_test"))
            {
                // LIST's default delimiter is a comma; an IF ... BEGIN ... END batch without ELSE leaves the table empty
                Assert.Equal("1,2", new SACommand("SELECT LIST(DISTINCT x) FROM (VALUES (2), (1), (2)) AS v (x)", conn).ExecuteScalar());
                // count(*) comes back as a long, hence 0L.
                Assert.Equal(0L, new SACommand("CREATE TABLE #t (n int) IF 1 = 0 BEGIN INSERT INTO #t VALUES (1) END SELECT count(*) FROM #t", conn).ExecuteScalar());
            }
        }
    }
}
