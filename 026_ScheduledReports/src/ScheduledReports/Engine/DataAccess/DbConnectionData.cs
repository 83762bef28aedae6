/*
 * Splits a semicolon-separated connection string into user id, password, engine and database file
 * values, keeping the whole input unchanged in QbConnString. The constructor blanks the parsed
 * fields first, then one pass over the segments fills whichever keys appear.
 */
using System;
namespace ScheduledReports.Engine.DataAccess
{
    public class DbConnectionData
    {
        public DbConnectionData(string dbConnectionString, bool callFromQb)
        {
            IsValid = false;
           
            // Keys absent from the string leave these values empty rather than null, while
            // SybaseConnection is never assigned and stays null.
            FileName = DataEngine = Password = Uid = string.Empty;
            QbConnString = dbConnectionString;
            ProcessConnection(dbConnectionString, callFromQb);
        }

        private void ProcessConnection(string con, bool callFromQb)
        {
            // Segments are matched by case-insensitive substring, so "eng=srv" and
            // "ServerName=srv" both set DataEngine, and a later matching segment overwrites an
            // earlier one.
            string[] conns = con.Split(';');
            string quote = '"'.ToString();
            foreach (string s in conns)
            {
                if (s.ToUpper().Contains("UID="))
                {
                    // All the text after the first "=" is kept, and double quotes
                    // are removed, so UID="dba" gives dba.
                    Uid = s.Split(new[] { '=' }, 2)[1].Replace(quote,"");
                }
                else if (s.ToUpper().Contains("PWD="))
                {
                    Password = s.Split(new[] { '=' }, 2)[1].Replace(quote, "");
                }
                else if (s.ToUpper().Contains("ENG=") || s.ToUpper().Contains("SERVERNAME"))
                {
                    DataEngine = s.Split(new[] { '=' }, 2)[1].Replace(quote, "");
                }
                else if (s.ToUpper().Contains("DBF="))
                {
                    FileName = s.Split(new[] { '=' }, 2)[1].Replace(quote, "");
                }
              
            }
            // IsValid turns true whenever the loop finishes, even if no key matched.
            IsValid = true;
        }

        public string Uid { get; set; }

        public string Password { get; set; }

        public string FileName { get; set; }

        public string DataEngine { get; set; }

        public string SybaseConnection { get; set; }

        public string QbConnString { get; set; }

        public bool IsValid { get; set; }
    }
}
