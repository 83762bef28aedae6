/*
 * Works as a session over one company file: ValidateUserIdPwd stores the file, the login, the
 * parsed header and the status callback, and later calls use those fields instead of taking them
 * again. DiagnoseFileProblem fills the missing-name and duplicate-id lists. RepairCompanyFile,
 * IsFileFixable, GetResultForTracking and GetFileDiagnosticStatus then read those lists, so the
 * diagnosis has to run before them. Each database call opens its own connection with the stored
 * login and goes through Command, which binds the header's Guid first. Messages go to the log and
 * to the caller's callback through Status.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Sap.Data.SQLAnywhere;
using Utilities;

namespace DBRepairCore
{
    /// <summary>
    /// Checks and repairs a company file. Its header (CompanyFileHeader) names its rows in the database, reached
    /// through the SQL Anywhere client: users (qbfd_user), the name list (qbfd_name), transactions (qbfd_txn) and
    /// sync publications (qbfd_publication). Problems found: a login table without users (damaged login, repaired
    /// by writing the entered login again), transactions naming a name that is missing from the list (repaired by
    /// restoring the names as "Recovered name N"), and name ids used twice in the list (not repairable here:
    /// "Duplicate Name IDs", a rebuild is needed).
    /// </summary>
    public class DBRepairCore
    {
        /// <summary>
        /// Receives each status message; it may be null, and then messages go only to the log.
        /// </summary>
        public delegate void StatusUpdater(string message);

        /// <summary>
        /// Return codes of ValidateUserIdPwd and RepairLogin. Zero is returned for a missing
        /// header, for a damaged login, and when RepairLogin has nothing to repair.
        /// </summary>
        private const int ERROR_CANNOT_OPEN_COMPANY_FILE = 0;
        private const int LOGIN_SUCCESSFUL = 1;
        private const int ERROR_CANNOT_OPEN_COMPANY_FILE_INVALID_USER = -103;
        /// <summary>
        /// Returned by GetUncPathFromLocalPath when no network mount holds the path or the mount
        /// table cannot be read.
        /// </summary>
        private const int ERROR_NOT_A_NETWORK_PATH = 2250;

        private string m_file;
        private string m_user = "";
        private string m_password = "";
        private CompanyFileHeader m_header;
        private StatusUpdater m_status;
        /// <summary>
        /// Set only by ValidateUserIdPwd when the file has no user rows, and cleared by
        /// RepairLogin. DiagnoseFileProblem keeps whatever value it holds.
        /// </summary>
        private bool m_loginDamaged;
        /// <summary>
        /// Name ids used by transactions but missing from the name list, distinct and ascending, as
        /// found by the last diagnosis. Emptied once RepairCompanyFile restores them.
        /// </summary>
        private List<int> m_missingNames = new List<int>();
        /// <summary>
        /// List ids that occur more than once in the name list; they are reported but never
        /// repaired here.
        /// </summary>
        private List<int> m_duplicateIds = new List<int>();
        /// <summary>
        /// Set after a name restore and never cleared, so ShouldShowNameListFixMessage stays true
        /// for the life of this object.
        /// </summary>
        private bool m_namesRestored;
        private bool m_columnReorder;

        /// <summary>Opens the file with the login: LOGIN_SUCCESSFUL (1), the invalid-user error (-103) or 0 when it cannot be opened.</summary>
        public int ValidateUserIdPwd(StatusUpdater status, string file, string user, string password, string exePath)
        {
            m_status = status;
            m_file = file;
            // A null user or password becomes an empty string, so neither the connection string
            // nor the parameters get null.
            m_user = user ?? "";
            m_password = password ?? "";
            // Reset first, so a damaged login found for an earlier file does not carry over.
            m_loginDamaged = false;
            // Must come before any query, because Command takes the Guid from this header. A
            // missing file or a header without a Guid gives null.
            m_header = CompanyFileHeader.Read(file);
            if (m_header == null)
            {
                Status("Company file " + file + " cannot be opened: no readable header.");
                return ERROR_CANNOT_OPEN_COMPANY_FILE;
            }
            using (SAConnection con = Open())
            {
                // No user rows at all for this Guid means a damaged login rather than a wrong one;
                // RepairLogin depends on this flag.
                if (Count(con, "SELECT count(*) FROM qbfd_user WHERE file_guid = ?") == 0)
                {
                    m_loginDamaged = true;
                    Status("Company file " + file + " has no users: its login is damaged.");
                    return ERROR_CANNOT_OPEN_COMPANY_FILE;
                }
                // lower() on both sides makes the user name match regardless of case, while the
                // password must match exactly. The values bind after the Guid, user first, then
                // password.
                long match = Count(con, "SELECT count(*) FROM qbfd_user WHERE file_guid = ? AND lower(user_name) = lower(?) AND password = ?",
                    m_user, m_password);
                Status(match > 0 ? "Logged in to " + file + " as " + m_user : "Login of " + m_user + " refused.");
                return match > 0 ? LOGIN_SUCCESSFUL : ERROR_CANNOT_OPEN_COMPANY_FILE_INVALID_USER;
            }
        }

        /// <summary>Writes the login entered at ValidateUserIdPwd into the damaged login table.</summary>
        public int RepairLogin()
        {
            // Repairs only when ValidateUserIdPwd found a header but no users; otherwise it writes
            // nothing and returns 0.
            if (m_header == null || !m_loginDamaged)
            {
                return ERROR_CANNOT_OPEN_COMPANY_FILE;
            }
            using (SAConnection con = Open())
            {
                // The stored login becomes the single user row of this Guid, so the same login
                // passes the next validation.
                Execute(con, "INSERT INTO qbfd_user (file_guid, user_name, password) VALUES (?, ?, ?)", m_user, m_password);
            }
            m_loginDamaged = false;
            Status("Login repaired: user " + m_user + " written again.");
            return LOGIN_SUCCESSFUL;
        }

        /// <summary>"Success" when the file shows no problem, else "Failed".</summary>
        public string DiagnoseFileProblem(string file)
        {
            // Reuses the header from ValidateUserIdPwd for the same path. A different path reads
            // that file's header instead, but the stored login stays the same.
            if (m_header == null || m_file != file)
            {
                m_file = file;
                m_header = CompanyFileHeader.Read(file);
            }
            if (m_header == null)
            {
                return "Failed";
            }
            using (SAConnection con = Open())
            {
                // Lists each distinct name id used by a transaction of this Guid that has no name
                // row of the same Guid. For example, transactions naming 7, 7 and 12, where only
                // 12 is listed, give [7].
                m_missingNames = Ids(con, "SELECT DISTINCT t.name_id FROM qbfd_txn t WHERE t.file_guid = ? AND NOT EXISTS "
                    + "(SELECT 1 FROM qbfd_name n WHERE n.file_guid = t.file_guid AND n.list_id = t.name_id) ORDER BY t.name_id");
                // Grouping by list_id keeps the ids that have two or more rows, each reported
                // once.
                m_duplicateIds = Ids(con, "SELECT list_id FROM qbfd_name WHERE file_guid = ? GROUP BY list_id HAVING count(*) > 1 ORDER BY list_id");
            }
            Status("Diagnosis of " + file + ": " + GetResultForTracking());
            // All three checks must be clean for Success. A damaged login found earlier also fails
            // the diagnosis, although these queries do not test it.
            return m_missingNames.Count == 0 && m_duplicateIds.Count == 0 && !m_loginDamaged ? "Success" : "Failed";
        }

        /// <summary>Restores the missing names; "Success" when something was repaired.</summary>
        public string RepairCompanyFile(bool fix6130)
        {
            // Gives Failed when there is nothing to restore, either because no diagnosis ran or
            // because it found no missing names. A damaged login and duplicate ids are not handled
            // here.
            if (m_header == null || m_missingNames.Count == 0)
            {
                return "Failed";
            }
            using (SAConnection con = Open())
            {
                foreach (int id in m_missingNames)
                {
                    // Binds the Guid, then the id, then a placeholder name such as Recovered name
                    // 7, so transactions naming 7 find a row again.
                    Execute(con, "INSERT INTO qbfd_name (file_guid, list_id, name) VALUES (?, ?, ?)", id, "Recovered name " + id);
                }
            }
            Status("Repaired " + m_file + ": " + m_missingNames.Count + " missing name(s) restored.");
            m_namesRestored = true;
            // After clearing, a second call returns Failed and IsFileFixable returns false until a
            // new diagnosis finds more.
            m_missingNames.Clear();
            return "Success";
        }

        public bool IsFileFixable()
        {
            // Duplicate ids alone do not make the file fixable, because only the login and missing
            // names have a repair.
            return m_header != null && (m_loginDamaged || m_missingNames.Count > 0);
        }

        public bool ShouldShowNameListFixMessage()
        {
            return m_namesRestored;
        }

        public string GetResultForTracking()
        {
            // Adds one entry per problem in a fixed order. For example, a damaged login plus
            // missing ids 7 and 12 give Damaged login; Missing Names: 7,12.
            List<string> found = new List<string>();
            if (m_header == null)
            {
                found.Add("Cannot open file");
            }
            if (m_loginDamaged)
            {
                found.Add("Damaged login");
            }
            if (m_missingNames.Count > 0)
            {
                found.Add("Missing Names: " + string.Join(",", m_missingNames));
            }
            if (m_duplicateIds.Count > 0)
            {
                found.Add("Duplicate Name IDs: " + string.Join(",", m_duplicateIds) + " (Rebuild)");
            }
            return found.Count == 0 ? "No problem" : string.Join("; ", found);
        }

        public void GetFileDiagnosticStatus(string file, ref string problem, ref string solution)
        {
            problem = GetResultForTracking();
            // Duplicate ids come first in the solution because they need a rebuild. An empty
            // solution means no problem was found or the header could not be read.
            solution = m_duplicateIds.Count > 0 ? "Rebuild the data of the file or send it to support."
                : m_missingNames.Count > 0 || m_loginDamaged ? "Repair the file." : "";
        }

        public int GetPublications()
        {
            if (m_header == null)
            {
                return 0;
            }
            using (SAConnection con = Open())
            {
                // The count of publication rows for this Guid, narrowed to int.
                return (int)Count(con, "SELECT count(*) FROM qbfd_publication WHERE file_guid = ?");
            }
        }

        public void SetColumnReorderStat(bool fix)
        {
            m_columnReorder = fix;
        }

        public void GetCompanyFileInformation(ref string version, ref string release)
        {
            // Both values are empty without a header, and also for keys the header lacks, since
            // the indexer returns an empty string for them.
            version = m_header?["ProductVersion"] ?? "";
            release = m_header?["Release"] ?? "";
        }

        public void GetCFQBFlavour(ref string flavour)
        {
            flavour = m_header?["Flavour"] ?? "";
        }

        public void GetCFGUIDAndDBVersion(ref string guid, ref string dbVersion)
        {
            guid = m_header?.Guid ?? "";
            dbVersion = m_header?["DBVersion"] ?? "";
        }

        /// <summary>Whether the folder on the other machine can be reached.</summary>
        public static bool ConnectToRemoteMachine(string folder)
        {
            // Only tests that the folder exists as seen from this machine.
            return Directory.Exists(folder);
        }

        /// <summary>0 and the UNC form (\\server\share\rest) for a file on a mounted network share (/proc/mounts), else 2250.</summary>
        public static int GetUncPathFromLocalPath(string localPath, StringBuilder unc)
        {
            try
            {
                string full = Path.GetFullPath(localPath);
                // Each /proc/mounts line holds the source, the mount point and the type, separated
                // by spaces; the first matching mount wins.
                foreach (string line in File.ReadAllLines("/proc/mounts"))
                {
                    string[] f = line.Split(' ');
                    // Only CIFS, SMB or NFS mounts whose source starts with // count. The mount
                    // point is compared with a trailing slash, so /mnt/data does not match
                    // /mnt/database.
                    if (f.Length > 2 && (f[2] == "cifs" || f[2].StartsWith("nfs") || f[2] == "smbfs") && f[0].StartsWith("//")
                        && full.StartsWith(f[1].TrimEnd('/') + "/"))
                    {
                        // For example, source //server/share mounted at /mnt/data with path
                        // /mnt/data/co/file.qbw gives //server/share/co/file.qbw. Each slash then
                        // becomes a backslash: \\server\share\co\file.qbw.
                        unc.Append((f[0] + full.Substring(f[1].TrimEnd('/').Length)).Replace('/', '\\'));
                        return 0;
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
            }
            return ERROR_NOT_A_NETWORK_PATH;
        }

        private SAConnection Open()
        {
            // Logs in with the login stored by ValidateUserIdPwd and opens the company file itself
            // as the database. The caller disposes the connection.
            SAConnection con = new SAConnection("UID=" + m_user + ";PWD=" + m_password + ";DBF=" + m_file + ";CON=QBFD");
            con.Open();
            return con;
        }

        private DbCommand Command(SAConnection con, string sql, object[] values)
        {
            SACommand cmd = new SACommand(sql, con);
            // The Guid is added before any other value, so it fills the first ? of every statement
            // here, each of which starts with file_guid.
            cmd.Parameters.AddWithValue("guid", m_header.Guid);
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("p" + i, values[i]);
            }
            return cmd;
        }

        private long Count(SAConnection con, string sql, params object[] values)
        {
            using (DbCommand cmd = Command(con, sql, values))
            {
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        private void Execute(SAConnection con, string sql, params object[] values)
        {
            using (DbCommand cmd = Command(con, sql, values))
            {
                cmd.ExecuteNonQuery();
            }
        }

        private List<int> Ids(SAConnection con, string sql)
        {
            List<int> ids = new List<int>();
            using (DbCommand cmd = Command(con, sql, new object[0]))
            using (DbDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    // Each row's first column becomes an int id, in the order the query returns
                    // the rows.
                    ids.Add(Convert.ToInt32(r.GetValue(0)));
                }
            }
            return ids;
        }

        private void Status(string message)
        {
            Logger.WriteToFileInfo(message);
            m_status?.Invoke(message);
        }
    }
}
