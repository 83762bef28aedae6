/*
 * Parses a semicolon-separated database connection string into user, password, engine and file
 * values. It then rebuilds a second connection string from them in UserID/Password/servername
 * form, with or without a DatabaseFile part. The constructor runs the whole parse, so the object
 * is filled on return. IsValid becomes true only when parsing finishes without an exception.
 */
using System;

namespace BrareTro.DataAccess
{
    public class DbConnectionData
    {
        public string Uid { get; set; }
        public string Password { get; set; }
        public string FileName { get; set; }
        public string DataEngine { get; set; }
        public string SybaseConnection { get; set; }
        public string QbConnString { get; set; }
        public bool IsValid { get; set; }
        public DbConnectionData(string dbConnectionString, bool callFromQb)
        {
            IsValid = false;
            Uid = Password = FileName = DataEngine = string.Empty;
            this.QbConnString = dbConnectionString;
            ProcessConnection(dbConnectionString, callFromQb);

        }

        private void ProcessConnection(string con, bool callFromQb)
        {
            // For each segment only the first matching key below is taken, using a
            // case-insensitive substring test, and a later segment with the same key overwrites an
            // earlier one. For example, UID=u1;ENG="e1";DBF=f.db gives Uid u1, DataEngine e1 and
            // FileName f.db.
            String[] param = con.Split(';');
            var qt = '"'.ToString();
            foreach (String p in param)
            {
                if (p.ToUpper().Contains("UID="))
                {
                    // All the text after the first '=' is kept; quotes are removed.
                    Uid = p.Split(new[] { '=' }, 2)[1].Replace(qt, "");
                }
                else if (p.ToUpper().Contains("PWD="))
                {
                    Password = p.Split(new[] { '=' }, 2)[1].Replace(qt, "");
                }
                else if (p.ToUpper().Contains("ENG=") || p.ToUpper().Contains("SERVERNAME"))
                {
                    DataEngine = p.Split(new[] { '=' }, 2)[1].Replace(qt, "");
                }
                else if (p.ToUpper().Contains("DBF="))
                {
                    FileName = p.Split(new[] { '=' }, 2)[1].Replace(qt, "");
                }
            }

            // With callFromQb set, the file name is left out even when a DBF= segment was present.
            if (callFromQb)
            {
                SybaseConnection = "UserID=" + Uid + ";Password=" + Password + ";servername=" + DataEngine + "";
            }
            else
            {
                SybaseConnection = "UserID=" + Uid + ";Password="
                            + Password + ";servername=" + DataEngine + ";DatabaseFile="
                            + FileName + ";";
            }
            IsValid = true;
        }


    }
}
