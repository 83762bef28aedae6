/*
 * Wraps one database connection that serves as a messaging endpoint: text is sent to other
 * connections by their server number, and text sent to this one arrives through the provider's
 * InfoMessage event and is passed to a registered callback on a background thread. Init rewrites
 * the caller's connection string so the connection name either carries the QB_Messaging prefix,
 * which GetUserList searches for, or does not. Connect then opens the connection, reads its own
 * connection number and database number, and finds the parent application's connection by name.
 * Commands on the shared SAConnection run under connectionAccessLock, and SQL errors that report a
 * lost connection are forwarded to the disconnect handler given at construction.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Sap.Data.SQLAnywhere;
using System.Data;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    /// <summary>
    /// Receives the text of one incoming message; it is called on a background thread created for
    /// that message.
    /// </summary>
    public delegate void MessageReceivedHandler(string msg);
    /// <summary>
    /// Called with no arguments when a database command fails with the disconnect or not-connected
    /// error code.
    /// </summary>
    public delegate void DatabaseDisconnectHandler();

    /// <summary>
    /// Connect and Disconnect take no lock; only the send, user-list and SQL methods take
    /// connectionAccessLock.
    /// </summary>
    internal sealed class DBConnection
    {
        /// <summary>
        /// Native error codes checked in HandleDatabaseErrors; either one makes it call the
        /// disconnect handler.
        /// </summary>
        private static readonly int DB_DISCONNECT_ERROR_CODE = -308;
        private static readonly int DB_NOT_CONNECTED_ERROR_CODE = -101;
        /// <summary>
        /// Native error code that SqlRead maps to kNotFound instead of kError, without calling
        /// HandleDatabaseErrors.
        /// </summary>
        private static readonly int DB_DATA_NOT_FOUND_ERROR_CODE = 100;
        /// <summary>
        /// Connection-name prefix that marks a connection as a messaging participant; GetUserList
        /// matches names that start with it.
        /// </summary>
        private static readonly string QBMessagingID = "QB_Messaging";
        /// <summary>
        /// Value written to the AppInfo parameter of connections marked for receiving.
        /// </summary>
        private static readonly string QBIPCId = "QB_IPC";
        /// <summary>
        /// Rewritten connection string used by Connect; while it is empty, Connect does nothing.
        /// </summary>
        private string dbConnString = String.Empty;
        private bool connected = false;
        /// <summary>
        /// Name comes from the uid parameter of the original string, and Id is set to the server
        /// connection number once Connect succeeds.
        /// </summary>
        private QBMsgAddressee me = new QBMsgAddressee();
        /// <summary>
        /// Created by Connect when null, and disposed and set back to null by Disconnect.
        /// </summary>
        private SAConnection saConn;
        /// <summary>
        /// When true, Connect subscribes OnMessageReceived to the InfoMessage event before opening.
        /// </summary>
        private bool connForMessage = false;
        /// <summary>
        /// The con value of the caller's original string; when it is non-empty, Connect fails
        /// unless a connection whose name starts with it is found.
        /// </summary>
        private String parentAppConnString = String.Empty;
        /// <summary>
        /// Server connection number of the parent application, or -1 while it is unknown or the
        /// lookup failed.
        /// </summary>
        private int parentAppConnID = -1;
        /// <summary>
        /// Stays -1 until FetchConnectionProperties succeeds; the sa_conn_info queries use it to
        /// stay within this database.
        /// </summary>
        private int myDBNumber = -1;
        /// <summary>
        /// Copied into me.Id by Connect so GetUserList can leave this connection out.
        /// </summary>
        private int myConnectionID = -1;
        /// <summary>
        /// Set through SetMessageCallback and read on the per-message background threads.
        /// </summary>
        private MessageReceivedHandler imMsgHandler;
        private DatabaseDisconnectHandler databaseDisconnHandler;
        /// <summary>
        /// Serializes commands on saConn across the threads that call SendMessage, GetUserList,
        /// SqlRead and SqlWrite.
        /// </summary>
        private Object connectionAccessLock = new Object();

        public DBConnection(String connString, bool markConnectionForReceiving, DatabaseDisconnectHandler dbDisconnHandler)
        {
            Init(connString, markConnectionForReceiving, dbDisconnHandler);
        }

        /// <summary>
        /// Inits the specified conn string.
        /// </summary>
        /// <param name="connString">The conn string.</param>
        /// <param name="markConnectionForReceiving">if set to <c>true</c> [mark conn for receiving].</param>
        private void Init(String connString, bool markConnectionForReceiving, DatabaseDisconnectHandler dbDisconnHandler)
        {
            databaseDisconnHandler = dbDisconnHandler;
            // The parent name and user name are read from the original string before it is
            // rewritten, because the rewrite replaces the con parameter; me.Name must also be set
            // before MarkConnectionForMessaging, which builds the new name from it.
            parentAppConnString = GetConnectionNameFromConnString(connString);
            me.Name = GetUserNameFromConnString(connString);

            if (markConnectionForReceiving)
            {
                dbConnString = MarkConnectionForMessaging(connString);
                connForMessage = true;
            }
            else
            {
                // Without marking, con becomes a slash followed by the user name, so the name
                // lacks the QB_Messaging prefix and GetUserList does not list this connection.
                dbConnString = StripConnectionName(connString);
            }
        }

        /// <summary>
        /// Marks the connection for messaging.
        /// </summary>
        /// <param name="conn">The conn.</param>
        private string MarkConnectionForMessaging(String conn)
        {
            // Example: with user name Bob the con value becomes QB_Messaging/Bob, which the LIKE
            // 'QB_Messaging%' filter in GetUserList matches.
            String newConn = ReplaceConnectionParam(conn, "con", String.Format("{0}/{1}", QBMessagingID, me.Name));
            newConn = ReplaceConnectionParam(newConn, "AppInfo", QBIPCId);
            return newConn;
        }

        /// <summary>
        /// Strips the name of the connection.
        /// </summary>
        /// <param name="conn">The conn.</param>
        private string StripConnectionName(String conn)
        {
            return ReplaceConnectionParam(conn, "con", String.Format("/{0}", me.Name));
        }

        /// <summary>
        /// Returns the text after tokenName up to the next semicolon or the end of the string, or
        /// an empty string when the token is absent. The search runs on a lowercased copy, so
        /// tokenName must be lowercase, as every caller passes it, while the returned value keeps
        /// its case. Example: "UID=4142;con=App1" with "uid=" gives "4142".
        /// </summary>
        private String GetTokenFromConnString(String conn, String tokenName)
        {
            String token = String.Empty;
            String lowerConn = conn.ToLower();
            int tokenNamePos = lowerConn.IndexOf(tokenName);
            int tokenValueStartingPos = tokenNamePos + tokenName.Length;

            if (tokenNamePos != -1)
            {
                int tokenValueEndPos = conn.IndexOf(";", tokenValueStartingPos);
                if (tokenValueEndPos == -1)
                {
                    token = conn.Substring(tokenValueStartingPos, conn.Length - tokenValueStartingPos);
                }
                else
                {
                    token = conn.Substring(tokenValueStartingPos, tokenValueEndPos - tokenValueStartingPos);
                }

                // Quotes are checked on each side separately, so a single leading or trailing
                // double quote is removed even when it has no partner.
                if (token[0] == '\"')
                {
                    token = token.Remove(0, 1);
                }

                if (token[token.Length - 1] == '\"')
                {
                    token = token.Remove(token.Length - 1);
                }
            }

            return token;
        }

        /// <summary>
        /// Replaces or adds param=newParam, finding the old pair without regard to case. When
        /// found, the new pair moves to the front and the rest follows with the old pair removed:
        /// "uid=x;con=App;dbf=a.db" with con and "Q/Bob" gives "con=Q/Bob;uid=x;dbf=a.db". When
        /// absent, ";param=newParam" is appended to the end.
        /// </summary>
        private String ReplaceConnectionParam(String conn, String param, String newParam)
        {
            String paramToken = param + "=";
            var result = String.Empty;
            int startingIndex = conn.IndexOf(paramToken, System.StringComparison.InvariantCultureIgnoreCase);

            if (startingIndex != -1)
            {
                int endingPosCon = conn.IndexOf(";", startingIndex + paramToken.Length);
                if (endingPosCon == -1)
                {
                    // When the old pair is last and has no trailing semicolon, only the text
                    // before it follows the new pair.
                    result = String.Format("{0}={1};{2}", param, newParam, conn.Substring(0, startingIndex));
                }
                else
                {
                    result = String.Format("{0}={1};{2}{3}", param, newParam, 
                                                conn.Substring(0, startingIndex),
                                                conn.Substring(endingPosCon + 1, conn.Length - endingPosCon - 1));
                }
            }
            else
            {
                result = String.Format("{0};{1}={2}", conn, param, newParam);
            }

            return result;
        }

        /// <summary>
        /// Falls back to "Unknown" when there is no uid value; otherwise the value goes through
        /// DecodeHexString, which returns non-hex text unchanged, so "4142" becomes "AB" while a
        /// plain name such as "Bob" stays as it is.
        /// </summary>
        private String GetUserNameFromConnString(String conn)
        {
            String user = GetTokenFromConnString(conn, "uid=");
            if ((String.Compare(user, String.Empty) == 0))
            {
                user = "Unknown";
            }
            else
            {
                user = HexEncoder.DecodeHexString(user);
            }

            return user;
        }

        private String GetConnectionNameFromConnString(String conn)
        {
            return GetTokenFromConnString(conn, "con=");
        }

        private String GetCompanyFileNameFromConnString(String conn)
        {
            return GetTokenFromConnString(conn, "dbf=");
        }

        /// <summary>
        /// Doubles each single quote so the text stays inside the quoted literal of the statement
        /// built in SendMessage; "it's" becomes "it''s".
        /// </summary>
        private String EscapeSingleQuote(string msg)
        {
            return msg.Replace("'", "''");
        }

        /// <summary>
        /// Doubles each backslash, so a\b becomes a\\b.
        /// </summary>
        private String EscapeBackslash(string msg)
        {
            return msg.Replace("\\", "\\\\");
        }

        public Boolean Connected
        {
            get { return connected; }
        }

        public QBMsgAddressee ConnectionUser
        {
            get { return me; }
        }

        public int ParentAppConnID
        {
            get { return parentAppConnID; }
        }

        /// <summary>
        /// Has effect only before Connect. It rewrites the connection string and sets
        /// connForMessage, so Connect attaches the InfoMessage handler.
        /// </summary>
        public void MarkConnectionForReceiving()
        {
            if (!connected)
            {
                dbConnString = MarkConnectionForMessaging(dbConnString);
                connForMessage = true;
            }
        }

        /// <summary>
        /// Does nothing when already connected or when the rewritten string is empty. Otherwise it
        /// opens the connection, records this connection's number and database number, and, when
        /// the original string named a connection, looks up the parent's number. Any failed step
        /// closes what was opened and throws InvalidOperationException, leaving Connected false.
        /// </summary>
        public void Connect()
        {
            if (!connected)
            {
                if (saConn == null)
                {
                    saConn = new SAConnection();
                }

                if (dbConnString.Length != 0)
                {
                    bool success = true;
                    saConn.ConnectionString = dbConnString;

                    if (connForMessage)
                    {
                        // Removing before adding keeps a single subscription when Connect is
                        // retried on the same SAConnection after a failed Open.
                        saConn.InfoMessage -= OnMessageReceived;
                        saConn.InfoMessage += OnMessageReceived;
                    }

                    try
                    {
                        saConn.Open();
                        connected = true;
                    }
                    catch (Exception e)
                    {
                        Logger.WriteToLog("DB: Can not open connection to database.", e);
                        success = false;
                    }

                    // The && short-circuit means FetchConnectionProperties runs only after a
                    // successful Open.
                    if (success && FetchConnectionProperties())
                    {
                        me.Id = this.myConnectionID;
                    }
                    else
                    {
                        success = false;
                    }

                    if (success && (parentAppConnString != string.Empty))
                    {
                        parentAppConnID = -1;
                        try
                        {
                            // The parent is the first connection in this database whose name
                            // begins with the original con value; with con=App1 the bound pattern
                            // is App1%. The database number is formatted into the text while the
                            // name pattern is passed as a parameter.
                            using (SACommand cmd = new SACommand(String.Format("SELECT Number FROM sa_conn_info() WHERE Name LIKE ? AND DBNumber = {0}", myDBNumber), saConn))
                            {
                                cmd.Parameters.AddWithValue("parentConnName", parentAppConnString + "%");
                                using (SADataReader result = cmd.ExecuteReader())
                                {
                                    if (result.Read())
                                    {
                                        parentAppConnID = result.GetInt32(0);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.WriteToLog("Exception while retrieving parent connection ID", e);
                        }

                        // A missing parent counts as a connection failure, including when the
                        // lookup query threw.
                        if (parentAppConnID == -1)
                        {
                            Logger.WriteToLog("DB: Could not retrieve parent application information.");
                            success = false;
                        }
                        else
                        {
                            Logger.WriteToLog("Parent app connection id: {0}", parentAppConnID);
                        }
                    }

                    if (!success)
                    {
                        // connected is true only if Open succeeded, so Disconnect runs only when
                        // there is something to close.
                        if (connected)
                        {
                            Disconnect();
                        }

                        throw new InvalidOperationException("DB: Can not successfully connect to the database.");
                    }
                }
            }
        }

        /// <summary>
        /// A Close failure is logged and followed by a half-second pause. The finally block always
        /// disposes the SAConnection and clears both it and the connected flag, so the next Connect
        /// builds a new one.
        /// </summary>
        public void Disconnect()
        {
            if (connected)
            {
                try
                {
                    saConn.Close();
                }
                catch (Exception e)
                {
                    Logger.WriteToLog("DB: Can not disconnect from database.", e);
                    Thread.Sleep(500);
                }
                finally
                {
                    saConn.Dispose();
                    saConn = null;

                    connected = false;
                }
            }
        }

        /// <summary>
        /// The entry point of thread for return info messages
        /// </summary>
        private void MessageReturnThreadProc(object msg)
        {
            // A null handler means the message is only logged at debug level and then dropped.
            string message = msg as string;
            Logger.DebugWriteToLog("Received message: '{0}'", message);

            if (imMsgHandler != null)
            {
                imMsgHandler(message);
            }
        }

        private void OnMessageReceived(object sender, Sap.Data.SQLAnywhere.SAInfoMessageEventArgs e)
        {
            Logger.DebugWriteToLog("Receiving message");
            // Each message gets its own background thread, so the provider's event returns at
            // once. Because the threads are separate, two quick messages can reach the handler in
            // either order, and being background threads they do not keep the process alive.
            Thread msgRturnThread = new Thread(MessageReturnThreadProc)
            {
                IsBackground = true
            };
            msgRturnThread.Start(e.Message);
        }

        /// <summary>
        /// Logs every SAException it is given; only the disconnect and not-connected codes call the
        /// disconnect handler, which then runs on the calling thread, inside connectionAccessLock
        /// when the caller holds it.
        /// </summary>
        private void HandleDatabaseErrors(SAException e)
        {
            Logger.WriteToLog(String.Format("DB: Database operation error - Error Code: {0}, Source: {1}", e.NativeError, e.Source), e);

            if (e.NativeError == DB_DISCONNECT_ERROR_CODE || e.NativeError == DB_NOT_CONNECTED_ERROR_CODE)
            {
                databaseDisconnHandler();
            }
        }

        public void SetMessageCallback(MessageReceivedHandler msgProc)
        {
            imMsgHandler = msgProc;
        }

        /// <summary>
        /// Does nothing when not connected. The escaped text is placed in a MESSAGE ... TO CLIENT
        /// FOR CONNECTION ... IMMEDIATE statement addressed to server connection connID; a
        /// receiving connection marked for messages gets it through InfoMessage. An SAException is
        /// logged and passed to HandleDatabaseErrors rather than thrown.
        /// </summary>
        public void SendMessage(String msg, int connID)
        {
            Logger.DebugWriteToLog("Sending message");
            if (connected)
            {
                lock (connectionAccessLock)
                {
                    Logger.DebugWriteToLog("Sending message, connection lock obtained");
                    try
                    {
                        msg = EscapeBackslash(EscapeSingleQuote(msg));
                        Logger.DebugWriteToLog("Sent message: '{0}'", msg);
                        using (SACommand cmd = new SACommand(String.Format("message '{0}' to client for connection {1} immediate", msg, connID), saConn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (SAException e)
                    {
                        Logger.WriteToLog("DB: Can not send message.");

                        HandleDatabaseErrors(e);
                    }
                }
            }
        }

        /// <summary>
        /// Lists messaging connections in this database, namely those whose names start with
        /// QB_Messaging, with Id as the server connection number and Name as the hex-decoded user
        /// id. Returns an empty list when not connected; on a database error it calls
        /// HandleDatabaseErrors and then throws InvalidOperationException.
        /// </summary>
        public IList<QBMsgAddressee> GetUserList(bool includeSelfInUserList)
        {
            IList<QBMsgAddressee> users = new List<QBMsgAddressee>();
            Logger.DebugWriteToLog("Getting user list");
            lock(connectionAccessLock)
            {
                if (connected)
                {
                    Logger.DebugWriteToLog("Getting user list, connection lock obtained");
                    try
                    {
                        String queryString = String.Format("SELECT Number,UserId FROM sa_conn_info() WHERE Name LIKE '{0}%' AND DBNumber = {1}", QBMessagingID, myDBNumber);
                        if (!includeSelfInUserList)
                        {
                            // me.Id holds the number set by Connect, so with the flag false this
                            // connection is left out of the list.
                            queryString = String.Format("{0} AND Number <> {1}", queryString, me.Id);
                        }

                        using (SACommand comm = new SACommand(queryString, saConn))
                        using (SADataReader dr = comm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                QBMsgAddressee user = new QBMsgAddressee();
                                user.Id = dr.GetInt32(0);
                                user.Name = HexEncoder.DecodeHexString(dr.GetString(1));
                                users.Add(user);
                            }
                        }
                    }
                    catch (SAException e)
                    {
                        Logger.WriteToLog("DB: Can not get the user list.");
                        HandleDatabaseErrors(e);
                        throw new InvalidOperationException("Cannot get the user list via connections", e);
                    }
                }
            }

            return users;
        }

        /// <summary>
        /// Gives back the first column of the first row as a string. result stays empty when there
        /// are no rows, the value is NULL, or SqlRead fails, and the error code is SqlRead's code
        /// unchanged.
        /// </summary>
        internal SqlErrorId SqlReadString(string sql, out string result)
        {
            result = String.Empty;
            SqlErrorId errorCode = SqlErrorId.kSuccess;
            DataSet ds = null;

            errorCode = SqlRead(sql, out ds);

            if (ds != null)
            {
                if(errorCode == SqlErrorId.kSuccess)
                {
                    DataTableReader reader = ds.CreateDataReader();

                    if (reader.HasRows && reader.Read())
                    {
                        if (reader.FieldCount > 0 && reader.IsDBNull(0) == false)
                        {
                            result = reader.GetString(0);
                        }
                    }

                    if (!reader.IsClosed)
                    {
                        reader.Close();
                    }

                    reader.Dispose();
                }

                ds.Dispose();
            }

            return errorCode;
        }

        /// <summary>
        /// Always hands back a DataSet, which is empty when not connected or on error. Zero filled
        /// rows and native error 100 both give kNotFound; other SAExceptions give kError and go to
        /// HandleDatabaseErrors; other exception types propagate to the caller.
        /// </summary>
        internal SqlErrorId SqlRead(string sql, out DataSet results)
        {
            results = new DataSet();
            SqlErrorId error = SqlErrorId.kSuccess;

            if (connected)
            {

                SADataAdapter dataAdapter = null;

                lock (connectionAccessLock)
                {
                    try
                    {
                        Logger.DebugWriteToLog("Executing SQL: '{0}'", sql);
                        dataAdapter = new SADataAdapter(sql, saConn);

                        if (dataAdapter.Fill(results) == 0)
                        {
                            error = SqlErrorId.kNotFound;
                        }
                    }
                    catch (SAException e)
                    {
                        if (e.NativeError == DB_DATA_NOT_FOUND_ERROR_CODE)
                        {
                            // No Row Found
                            Logger.WriteToLog("DB Warning: Row not found");
                            error = SqlErrorId.kNotFound;
                        }
                        else
                        {
                            Logger.WriteToLog("DB Error: Error executing sql query");
                            error = SqlErrorId.kError;
                            HandleDatabaseErrors(e);
                        }
                    }
                    finally
                    {
                        if (dataAdapter != null)
                        {
                            dataAdapter.Dispose();
                        }
                    }
                }
            }
            else
            {
                error = SqlErrorId.kNotConnected;
            }

            return error;
        }

        /// <summary>
        /// Runs a non-query under the lock and returns kSuccess whatever the number of affected
        /// rows. An SAException gives kError after HandleDatabaseErrors, and a closed connection
        /// gives kNotConnected.
        /// </summary>
        internal SqlErrorId SqlWrite(string sql)
        {
            SqlErrorId error = SqlErrorId.kSuccess;

            if (connected)
            {
                SACommand sqlcmd = null;
                lock(connectionAccessLock)
                {
                    try
                    {
                        Logger.DebugWriteToLog("Executing SQL: '{0}'", sql);
                        sqlcmd = new SACommand(sql, saConn);
                        sqlcmd.ExecuteNonQuery();
                    }
                    catch (SAException e)
                    {
                        Logger.WriteToLog("DB Error: Error executing sql write");
                        error = SqlErrorId.kError;
                        HandleDatabaseErrors(e);
                    }
                    finally
                    {
                        if (sqlcmd != null)
                        {
                            sqlcmd.Dispose();
                        }
                    }
                }
            }
            else
            {
                error = SqlErrorId.kNotConnected;
            }

            return error;
        }

        /// <summary>
        /// Resets both numbers to -1 first, so a failure leaves them at -1, then reads
        /// connection_property('Number') and ('DBNumber') in one query. Only SAException is caught,
        /// and it returns false.
        /// </summary>
        private bool FetchConnectionProperties()
        {
            myConnectionID = -1;
            myDBNumber = -1;

            try
            {
                using (SACommand cmd = new SACommand("select connection_property('Number'), connection_property('DBNumber')", saConn))
                using (SADataReader reader = cmd.ExecuteReader())
                {
                    reader.Read();
                    myConnectionID = reader.GetInt32(0);
                    myDBNumber = reader.GetInt32(1);
                }
            }
            catch (SAException e)
            {
                Logger.WriteToLog("DB: Can not get my connection properties.");
                HandleDatabaseErrors(e);
                return false;
            }

            return true;
        }
    }
}
