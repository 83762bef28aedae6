// Stands in for the SQL Anywhere server's own statements: carries out on PostgreSQL, in their
// plainest form, the ones the parts send that PostgreSQL does not know. Everything else is sent as
// written.
// - MESSAGE 'text' TO CLIENT FOR CONNECTION n [IMMEDIATE]: pg_notify on the channel sa_message_n,
//   which raises InfoMessage on connection n (SAConnection).
// - INSERT INTO t (columns) ON EXISTING UPDATE VALUES (...): INSERT ... ON CONFLICT ON CONSTRAINT
//   <primary key of t> DO UPDATE SET each listed column.
// - IF condition THEN statements END IF: the same IF in a PL/pgSQL DO block; a GRANT ... FROM
//   grantor in it loses the grantor clause (the connection's role grants).
// - ? parameters: numbered Npgsql parameters, taken from the command's parameters in order.
// - LIST(x [, delimiter [ORDER BY ...]]): string_agg of x as text (',' without a delimiter);
//   CURRENT DATE/TIME/TIMESTAMP: current_date, ...; the table hint WITH (FASTFIRSTROW) is dropped.
// - Transact-SQL batches: #t is the temporary table pg_temp.t; IF condition BEGIN statement END
//   [ELSE BEGIN statement END] (no THEN) runs in a DO block between the batch's other statements.
// sa_conn_info(), connection_property() and systable are PostgreSQL objects made by schema.sql.
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace Sap.Data.SQLAnywhere
{
    internal static class SqlAnywhereDialect
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;
        private static readonly Regex Message = new Regex(@"^\s*MESSAGE\s+'((?:[^']|'')*)'\s+TO\s+CLIENT\s+FOR\s+CONNECTION\s+(\d+)(?:\s+IMMEDIATE)?\s*;?\s*$", Options);
        private static readonly Regex InsertOnExisting = new Regex(@"^\s*INSERT\s+INTO\s+([\w.""]+)\s*\(([^)]*)\)\s*ON\s+EXISTING\s+UPDATE\s+(VALUES\s*\(.*?)\s*;?\s*$", Options);
        private static readonly Regex IfBlock = new Regex(@"^\s*IF\b.*\bEND\s+IF\s*;?\s*$", Options);
        private static readonly Regex GrantFrom = new Regex(@"(\bGRANT\s[^;]*?)\s+FROM\s+\w+(?=\s*;)", Options);
        private static readonly Regex List = new Regex(@"\bLIST\s*\(\s*(DISTINCT\s+)?([\w.""]+)\s*([,)])", Options);
        private static readonly Regex CurrentDate = new Regex(@"\bCURRENT\s+(DATE|TIME|TIMESTAMP)\b", Options);
        private static readonly Regex FastFirstRow = new Regex(@"\s+WITH\s*\(\s*FASTFIRSTROW\s*\)", Options);
        private static readonly Regex TempTable = new Regex(@"(?<![\w'""#])#(?=[A-Za-z_])", Options);
        private static readonly Regex TsqlIf = new Regex(@"\bIF\s+((?:(?!\bTHEN\b).)+?)\s+BEGIN\s+(.+?)\s+END(?:\s+ELSE\s+BEGIN\s+(.+?)\s+END)?\b", Options);
        // SQL Anywhere string literals: '' is a quote, \\ a backslash
        private static readonly Regex LiteralEscape = new Regex(@"''|\\\\");

        internal static NpgsqlCommand Translate(string sql, CommandType type, SAParameterCollection parameters, NpgsqlConnection pg)
        {
            var cmd = new NpgsqlCommand { Connection = pg, CommandType = type };
            Match m = Message.Match(sql);
            if (m.Success)
            {
                cmd.CommandText = "SELECT pg_notify(@channel, @message)";
                cmd.Parameters.AddWithValue("channel", SAConnection.Channel(int.Parse(m.Groups[2].Value)));
                cmd.Parameters.AddWithValue("message", LiteralEscape.Replace(m.Groups[1].Value, e => e.Value.Substring(1)));
                return cmd;
            }

            m = InsertOnExisting.Match(sql);
            if (m.Success)
            {
                string key;
                using (var query = new NpgsqlCommand("SELECT conname FROM pg_constraint WHERE conrelid = to_regclass(@table) AND contype = 'p'", pg))
                {
                    query.Parameters.AddWithValue("table", m.Groups[1].Value);
                    key = query.ExecuteScalar() as string;
                }
                if (key == null)
                {
                    throw new SAException("ON EXISTING UPDATE needs a primary key on table '" + m.Groups[1].Value + "'", -1);
                }
                var sets = m.Groups[2].Value.Split(',').Select(c => c.Trim() + " = EXCLUDED." + c.Trim());
                sql = string.Format("INSERT INTO {0} ({1}) {2} ON CONFLICT ON CONSTRAINT \"{3}\" DO UPDATE SET {4}",
                                    m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, key.Replace("\"", "\"\""), string.Join(", ", sets));
            }
            else if (IfBlock.IsMatch(sql))
            {
                sql = "DO $sa$ BEGIN " + GrantFrom.Replace(sql.Trim().TrimEnd(';'), "$1") + "; END $sa$";
            }
            else if (type == CommandType.Text)
            {
                sql = List.Replace(sql, e => "string_agg(" + e.Groups[1].Value + "(" + e.Groups[2].Value + ")::text" + (e.Groups[3].Value == ")" ? ", ',')" : ","));
                sql = FastFirstRow.Replace(CurrentDate.Replace(sql, "current_$1"), string.Empty);
                sql = TsqlIf.Replace(TempTable.Replace(sql, "pg_temp."), e => "; DO $sa$ BEGIN IF " + e.Groups[1].Value + " THEN " + e.Groups[2].Value +
                                     "; ELSE " + (e.Groups[3].Success ? e.Groups[3].Value : "NULL") + "; END IF; END $sa$; ").Trim().Trim(';');
            }

            // ? outside quotes becomes @p1, @p2, ...
            var text = new StringBuilder();
            int count = 0;
            char quote = '\0';
            foreach (char c in type == CommandType.Text ? sql : string.Empty)
            {
                if (quote != '\0')
                {
                    quote = c == quote ? '\0' : quote;
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '?')
                {
                    text.Append("@p").Append(++count);
                    continue;
                }
                text.Append(c);
            }
            cmd.CommandText = type == CommandType.Text ? text.ToString() : sql;
            for (int i = 0; i < parameters.Count; i++)
            {
                cmd.Parameters.Add(parameters[i].ToNpgsql(count > 0 ? "p" + (i + 1) : parameters[i].ParameterName));
            }
            return cmd;
        }
    }
}
